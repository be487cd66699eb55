/*
 * Routes the result set through Results to the matching presentation: Play starts the success or
 * failure sequence, IsEnd reports when that sequence has finished, and End stops it and resets the
 * result to NONE. With NONE, Play only enables the component and IsEnd stays false.
 */
using UnityEngine;

public class QteSCInputResult : MonoBehaviour {

	public enum eResult{
		NONE = 0,
		SUCCESS,
		FAILURE,
	};
	
	private QteSCFailure m_QteSCFailure;
	private QteSCSuccess m_QteSCSuccess;
	private eResult m_result;
	
	void Start () {
		
		m_QteSCFailure = GetComponent( "QteSCFailure" ) as QteSCFailure;
		m_QteSCSuccess = GetComponent( "QteSCSuccess" ) as QteSCSuccess;
		
		this.enabled = false;
	}
	
	void Update () {
		
	}
	
	
	public eResult Results{ get{ return m_result; } set{ m_result = value; }}
	
	public void Play( ){
		switch( m_result ){
			case eResult.SUCCESS:
				m_QteSCSuccess.SuccessStart();
				break;
			case eResult.FAILURE:
				m_QteSCFailure.FailureStart();
				break;
		}
		
		this.enabled = true;
	}
	
	public void End(){
		switch( m_result ){
			case eResult.SUCCESS:
				m_QteSCSuccess.SuccessEnd();
				break;
			case eResult.FAILURE:
				m_QteSCFailure.FailureEnd();
				break;
		}
		
		// After this reset, a later Play starts no sequence until Results is set again.
		m_result = eResult.NONE;
		this.enabled = false;
	}
	
	public bool IsEnd{ get{ 
			
			bool flagEnd = false;
			
			switch( m_result ){
			case eResult.SUCCESS:
				if( m_QteSCSuccess.IsEnd )
					flagEnd = true;
				break;
			case eResult.FAILURE:
				if( m_QteSCFailure.IsEnd )
					flagEnd = true;
				break;
			}
			
			return flagEnd; 
		}}
	
}
