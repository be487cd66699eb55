/*
 * Drives one QTE round as a three-state machine: START prepares the next stroke between a marker
 * pair, MAIN waits for QteSCInputLine to report it finished, and END counts it and advances.
 * QteStart resets the counters and calls QteSCData.Setup before enabling Update, and Update stops
 * once every step's stroke count is met.
 */
using UnityEngine;

public class QteSCInputCheck : MonoBehaviour {

	private QteSCData m_QteSCData;
	private QteSCInputLine m_qteLine;
	private QteSCTargetMark m_qteMark;
	private int m_qteMarkIndex;
	private int m_qteIndex;
	private int m_qteSuccessNum;
	
	private eState m_state = eState.END;
	
	public enum eState{
		START = 0,
		MAIN,
		END,
	};
	
	void Start () {
		
		m_qteIndex = 0;
		m_state = eState.END;
		
		m_QteSCData = GetComponent( "QteSCData" ) as QteSCData;
		m_qteLine = GetComponent( "QteSCInputLine" ) as QteSCInputLine;
		m_qteMark = GetComponent( "QteSCTargetMark" ) as QteSCTargetMark;
		
		this.enabled = false;
	}
	
	void Awake () {
	}
	
	void Update () {
		
		if( IsSuccess )
			return;
		
		UpdateLine( 2 );
	}
	
	void UpdateLine( int i_markPassNum ){
		
		bool flagContinue = false;
		
		switch( m_state ){
			
		case eState.START:
			{
				int index1 = 0, index2 = 0;
				// Strokes alternate direction: with m_qteMarkIndex 0, even counts run from marker
				// 0 to 1 and odd counts from 1 to 0.
				if (( m_qteSuccessNum & 1)  == 0 )
				{    
					index1 = m_qteMarkIndex;
					index2 = index1 + 1;
				}
				else
				{
						index2 = m_qteMarkIndex;
						index1 = index2 + 1;
				}
				if( 0 == m_qteSuccessNum ){
					// 現在のontroleの位置を設定
					m_QteSCData.SetupNextTarget( index1,
					                             index2,
					                             m_QteSCData.actionData.number[ m_qteIndex ] );
					
					// 線の判定開始
					m_qteLine.QteSCInputLineStart();
				}
				else{
					// 現在のcontroleの位置をキープし、線をセット
					QteSCTargetMark.TargetMarkData data = m_qteMark.GetTargetMarkData();
					// Later strokes keep the mark where the previous one ended: its position is
					// saved, SetupNextTarget moves it, and it is restored, and Continue treats it
					// as already held.
					Vector3 pos = data.panel.transform.localPosition;
					
					// 現在のontroleの位置を設定
					m_QteSCData.SetupNextTarget( index1,
					                             index2,
					                             m_QteSCData.actionData.number[ m_qteIndex ] );
					
					m_qteMark.SetPos( pos.x, pos.y );
					
					// 線の判定開始
					m_qteLine.QteSCInputLineContinue();
				}
				
				m_state = eState.MAIN;
			}
			break;
			
		case eState.MAIN:
			if( m_qteLine.IsQteSCInputLineEnd ){
				
				QteSCInputLineEnd();
			}
			break;
			
		case eState.END:
			m_qteLine.QteSCInputLineEnd();
			// For example, with number {3} the strokes run 0→1, 1→0, 0→1; the third brings the
			// count to 3, so the step advances, the mark index moves by two and IsSuccess turns
			// true.
			if((( m_qteSuccessNum ) += 1)>= m_QteSCData.actionData.number[ m_qteIndex ] ){
				m_qteLine.QteMarkColorReset();
				m_qteSuccessNum = 0;
				m_qteIndex ++;
				m_qteMarkIndex += i_markPassNum;
			}
			else{
				flagContinue = true;
			}
			
			m_state = eState.START;
			
			break;
		}
		
		// An unfinished step recurses at once, so START runs in the same frame.
		if( flagContinue ){
			UpdateLine( i_markPassNum );
		}
		
	}
	
	public void Clear(){
		m_qteIndex = 0;
		m_qteMarkIndex = 0;
		m_qteSuccessNum = 0;
		m_state = eState.START;
	}
	
	public void QteSCInputLineEnd() {
	
		m_state = eState.END;
	}
	
	public void QteSCInputTouchEnd() {
	
		m_state = eState.END;
	}
	
	public bool IsSuccess{ get{ return ( m_qteIndex >= m_QteSCData.actionData.number.Length )?true:false; }}
	
	public int GetInputLeft(){
		
		if( IsSuccess )
			return 0;
		
		return m_QteSCData.actionData.number[ m_qteIndex ] - m_qteSuccessNum;
	}
	
	public void QteStart(){
		
		Clear();
		
		m_QteSCData.Setup();
		
		this.enabled = true;
	}
	
	public void QteEnd(){
		
		this.enabled = false;
		
		m_qteLine.QteSCInputLineEnd();
	}
}
