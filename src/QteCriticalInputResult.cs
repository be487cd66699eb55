/*
 * Holds the outcome of the critical QTE and routes the result effect to QteCriticalSuccess or
 * QteCriticalFailure, both fetched from the same GameObject. Results must be set before Play,
 * which starts the matching effect. IsEnd then polls that effect, and End stops it and clears the
 * result back to NONE.
 */
using UnityEngine;

public class QteCriticalInputResult : MonoBehaviour {
	
	public enum eResult {
		NONE = 0,
		SUCCESS,			// 成功
		FAILURE,			// 失敗
	};
	
	// Use this for initialization
	private void Start () {
		m_QteCriticalFailure	= GetComponent("QteCriticalFailure") as QteCriticalFailure;
		m_QteCriticalSuccess	= GetComponent("QteCriticalSuccess") as QteCriticalSuccess;
		this.enabled			= false;											// Update更新を止める
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	//--------------------------------
	// 結果を設定
	//--------------------------------
	public eResult Results {
		
		get {
			return m_result;
		}
		
		set {
			m_result = value;
		}
	}
	
	//--------------------------------
	// 演出するeResultincのSuccessorFailureを開始
	//--------------------------------
	public void Play() {
		// With NONE no effect starts, although Update is still enabled below.
		switch(m_result) {
			case eResult.SUCCESS:
				m_QteCriticalSuccess.SuccessStart();
				break;
			case eResult.FAILURE:
				m_QteCriticalFailure.FailureStart();
				break;
		}
		
		this.enabled = true;													// UpdateDepart!!!

	}
	
	//--------------------------------
	// 演出終わりを通知するcall-back
	//--------------------------------
	public void End() {

		switch(m_result) {
			case eResult.SUCCESS:
				m_QteCriticalSuccess.SuccessEnd();
				break;
			case eResult.FAILURE:
				m_QteCriticalFailure.FailureEnd();
				break;
		}
		
		// After this reset, Play and IsEnd act on nothing until Results is set again.
		m_result = eResult.NONE;
		
		this.enabled = false;													// Update更新を止める
	}
	
	public bool IsEnd {
		get {
			
			bool bResult = false;
			
			// For NONE the value stays false, so after End this never reports finished.
			switch(m_result) {
				case eResult.SUCCESS:
					if (m_QteCriticalSuccess.IsEnd) {
						bResult = true;
					}
				break;
					
				case eResult.FAILURE:
					if (m_QteCriticalFailure.IsEnd) {
						bResult = true;
					}
				break;
			}
			
			return bResult;
		}
	}
	
	private eResult					m_result;									// 結果
	private QteCriticalFailure		m_QteCriticalFailure;						// resultFailureへの参照
	private QteCriticalSuccess		m_QteCriticalSuccess;						// resultSuccessへの参照
}
