/*
 * Counts successful flicks for the critical QTE by stepping through a three-state cycle, one flick
 * at a time. QteStart resets the counters, calls Setup on the QteCriticalData and enables Update.
 * Each pass through START arms QteCriticalInputFlick for the current mark, MAIN waits for it to
 * report a hit, and END disarms it and moves both indices on. Once the count reaches QteNumber,
 * Update stops driving the cycle and IsSuccess reads true.
 */
using UnityEngine;

public class QteCriticalInputCheck : MonoBehaviour {

	public enum eState {
		START = 0,
		MAIN,
		END,
	};
	
	// Use this for initialization
	private void Start () {
		m_qteIndex		= 0;
		m_state			= eState.END;
	
		m_QteCriticalData = GetComponent("QteCriticalData") as QteCriticalData;
		
		m_qteTouch	   = GetComponent("QteCriticalInputFlick") as QteCriticalInputFlick;
	
		this.enabled	= false;													// Update更新を止める
	}
	
	private void Awake() {
	}
	
	// Update is called once per frame
	private void Update () {
		if(IsSuccess) {
			return;
		}
	
		UpdateTouch();
	}
	
	// Touch処理
	private void UpdateTouch() {
	
		// The switch runs one state per frame, so each flick spends at least one frame in START,
		// in MAIN and in END before the next mark is armed.
		switch(m_state) {
			case eState.START:
			
				m_qteTouch.QteCriticalInputFlickStart(m_qteMarkIndex);
				
				m_state = eState.MAIN;
				break;
				
			case eState.MAIN:
				
				if(m_qteTouch.IsQteCriticalInputFlickEnd) {
					QteCriticalInputFlickEnd();
				}	
				break;
				
			case eState.END:
				
				m_qteTouch.QteCriticalInputFlickEnd();
				
				m_qteIndex++;
				m_qteMarkIndex++;
				
				m_state = eState.START;
				break;
		}

	}
	
	//--------------------------------
	// 成功check Clear
	//--------------------------------
	public void Clear() {
		m_qteIndex			= 0;
		m_qteMarkIndex		= 0;
		m_state				= eState.START;
	}
	
	//--------------------------------
	// 線の終了
	//--------------------------------
	public void QteCriticalInputLineEnd() {
		m_state 			= eState.END;
	}
	
	//--------------------------------
	// Endflickさせる
	//--------------------------------
	public void QteCriticalInputFlickEnd() {
		m_state = eState.END;
	}
	
	//--------------------------------
	// 成功したか調べる
	//--------------------------------
	public bool IsSuccess {
 		get {
 			// With QteNumber 3, success comes after the third END step raises m_qteIndex to 3.
 			return (m_qteIndex >= m_QteCriticalData.QteNumber)? true : false;
 		}
   	}
	
	//--------------------------------
	// QTEをStartする
	//--------------------------------
	public void QteStart() {
		Clear();
		m_QteCriticalData.Setup();
		this.enabled = true;
	}
	
	//--------------------------------
	// QTEをEndする
	//--------------------------------
	public void QteEnd() {
		this.enabled = false;
		m_qteTouch.QteCriticalInputFlickEnd();
	}

	private QteCriticalData			m_QteCriticalData;						// CriticalDataへpoint
	private eState					m_state = eState.END;					// ステータス
	private int						m_qteIndex;								// 現在のflickONindex
	private int						m_qteMarkIndex;							// 現在のfrickONのmarkindex
	
	private QteCriticalInputFlick	m_qteTouch;								// flick手こね
}
