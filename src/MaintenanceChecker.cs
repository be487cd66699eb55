using UnityEngine;
using System;


/// <summary>
/// Singleton that survives scene loads. Awake builds a table of update handlers indexed by eState.
/// </summary>
public class MaintenanceChecker : MonoBehaviour
{
	//------------------
	// My variables
	private delegate void UpdateMain();
	private UpdateMain[] m_update_main;

	// static parameters
	const int TIME_SPARE = 5 * 60; // 5 minute

	// define
	public enum eState{
		IDLE = 0,
		MAINTENANCE_CHECK,
		MAINTENANCE_CHECK_WAIT,
		ERROR,
		NUM,
	};
	

	private getMaintenanceFlag m_getMaintenanceFlag = new getMaintenanceFlag();

	private string m_error_mes = string.Empty;

	private eState m_state = eState.IDLE;
	private int m_error_code;

	private bool m_is_metenance = false;
	private bool m_is_check_comp = false;



	private DateTime m_check_date;
	private UInt32 m_rest_time;

	private bool m_is_pause;
		

	//------------------
	//

	/// <summary>
	/// External call methods
	/// </summary>
	private void OnApplicationPause()
	{
	}




	/// <summary>
	/// static variables
	/// </summary>
	private static MaintenanceChecker s_instance = null;
	
	public static MaintenanceChecker GetInstance()
	{
		return s_instance;
	}

	

	/// <summary>
	/// MonoBehaviourクラスからの継承
	/// </summary>
	private void Awake( ) 
	{
		if (s_instance == null) {
			s_instance = this;
			// The table is sized by NUM, so any new state must be declared before NUM and given a
			// handler here. Otherwise its slot stays null.
			m_update_main = new UpdateMain[(int)eState.NUM];
			m_update_main[(int)eState.IDLE]					= UpdateIdle;
			m_update_main[(int)eState.MAINTENANCE_CHECK]	= UpdateCheck;
			m_update_main[(int)eState.MAINTENANCE_CHECK_WAIT]	= UpdateCheckWait;
			m_update_main[(int)eState.ERROR]				= UpdateError;

			DontDestroyOnLoad (gameObject);
		} else if (this != s_instance) {
			GameObject.Destroy (gameObject);
			return ;
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// 各ステータスの更新
	//
	/// <summary>
	/// UpdateIdle
	/// </summary>
	private void UpdateIdle()
	{
		// nothing to do.
	}

	/// <summary>
	/// UpdateCheck
	/// </summary>
	private void UpdateCheck()
	{
		// The request is sent once, and the state moves to MAINTENANCE_CHECK_WAIT so the next
		// frame does not send it again.
		m_getMaintenanceFlag.request();
		
		CustomDebug.Log("[I] check maintenance start.");

		m_state = eState.MAINTENANCE_CHECK_WAIT;

	}
	
	/// <summary>
	/// UpdateCheckWait
	/// </summary>
	private void UpdateCheckWait()
	{
	}
	
	/// <summary>
	/// UpdateError
	/// </summary>
	private void UpdateError()
	{
	}
	
	/// <summary>
	/// Is check end.
	/// Check(Network) End Or Error
	/// </summary>
	public bool IsEndCheck()
	{
		// Counts as finished in IDLE or ERROR. MAINTENANCE_CHECK and MAINTENANCE_CHECK_WAIT count
		// as still in progress.
		return (m_state==eState.IDLE || m_state==eState.ERROR );
	}

	/// <summary>
	/// Is the error.
	/// </summary>
	public bool IsError()
	{
		return m_state == eState.ERROR;
	}

	/// <summary>
	/// Gets the error code.
	/// </summary>
	/// <returns>The error code.</returns>
	public int GetErrorCode()
	{
		return m_error_code;
	}

	public string GetErrorMessage()
	{
		return m_error_mes;
	}
	/// <summary>
	/// Request this instance.
	/// </summary>
	public void Request()
	{
	}
	
	/// <summary>
	/// Is the maintenance.
	/// </summary>
	public bool IsMaintenance()
	{
		return false;
	}
}
