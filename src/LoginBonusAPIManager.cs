/*
 * Runs a login bonus server request as a small state machine that the caller steps. Initialize
 * builds a table of handlers, one per status, and each UpdateLoginBonus call runs the handler for
 * the current status. REQUEST sends a getLoginBonus request carrying the current user ID and moves
 * to WAIT. WAIT polls that request and then stores the response and moves to END, or moves to
 * FAILED. The query methods read the status and the stored response, and Request restarts the
 * cycle unless a request is still in flight. Initialize must run before UpdateLoginBonus, because
 * the handler table stays null until then.
 */
using UnityEngine;

public class LoginBonusAPIManager
{
	//[ツールチップ:ステータス]
	public enum eStatus{
		REQUEST = 0			,	//[ツールチップ:リクエスト]
		WAIT				,	//[ツールチップ:待ち]
		FAILED				,	//[ツールチップ:失敗]
		END					,	//[ツールチップ:終了]
		NUM					,
	}
	
	private eStatus m_status;
	private  delegate void UpDateMain();
	private UpDateMain[] m_update_main;
	private getLoginBonus m_api;
	private getLoginBonus.responseData m_res_data;
	bool m_b_initialized = false;
	

	void Awake()
	{
    }
	
    void Start()
	{
	}
	

    void Update()
	{	
    }

	

	//[ツールチップ:初期化関数。]
	public void Initialize()
	{
		if(m_b_initialized){
			return;
		}
		// The table is indexed by the eStatus value, and NUM sizes it so that each real status has
		// one slot.
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.REQUEST] = UpdateRequest;
		m_update_main[(int)eStatus.WAIT]    = UpdateWait;
		m_update_main[(int)eStatus.FAILED]  = UpdateFailed;
		m_update_main[(int)eStatus.END]     = UpdateEnd;
		m_b_initialized = true;
		m_status = eStatus.REQUEST;		
	}
	
	

	//[ツールチップ:ログインボーナス取得更新。]
	public void UpdateLoginBonus()
	{
		// If Initialize has not run, m_update_main is null and this line throws a
		// NullReferenceException.
		m_update_main[(int)m_status]();
	}
	
	

	//[ツールチップ:ログインボーナス取得更新が、完了したかチェック]
	public bool IsCompleteUpdateLoginBonus()
	{
		return m_status == eStatus.END ? true : false;
	}
	
	

	//[ツールチップ:ログインボーナス取得更新に、エラーが発生したかチェック。]
	public bool IsErrorUpdateLoginBonus()
	{		
		return (m_status == eStatus.FAILED) ? true : false;
	}
	
	

	//[ツールチップ:エラーが起こったら、エラー番号を取得する(通信成功の場合は0)]
    public int GetErrorCode()
    {
        // m_api is still null when the failure came from a missing user ID before any request was
        // made, so the error code is 0 in that case.
        if (m_status == eStatus.FAILED && m_api != null)
            return m_api.GetErrorCode;
        return 0;
    }
	
	

	//[ツールチップ:エラーメッセージを取得する (正常の場合は"None")]
    public string GetErrorMessage()
    {
        if (m_status == eStatus.FAILED && m_api != null)
            return m_api.GetErrorMessage;
        return "None";
    }
	
	public bool IsGetLoginBonus()
	{
		if (m_status == eStatus.END) {
			// A bonusCount of 0 means the server granted no bonus. Before END, the method logs and
			// returns false instead.
			if(m_res_data.bonusCount != 0){
				//ボーナス有り
				return true;
			}else{
				//ボーナス無し
				return false;
			}
		}
		CustomDebug.Log("[E] IsGetLoginBonus():Update is not complete.");
		return false;		
	}
	
	//[ツールチップ:更新の再開(※待ち中は無効)]
	public void Request()
	{
		// A request in flight is never replaced. From FAILED or END, the status goes back to
		// REQUEST and the next UpdateLoginBonus sends a fresh request.
		if(m_status == eStatus.WAIT){
			return;
		}
		m_status = eStatus.REQUEST;
	}
	
	public ushort GetPlayingDays()
	{
		if( m_status == eStatus.END ){
			return m_res_data.playingDays;
		}
		CustomDebug.Log("[E] GetplayingDays():Update is not complete.");
		return 0;
	}
	
	
	
	void UpdateRequest()
	{		
		UserDataManager userdata = UserDataManager.GetInstance();
		string uid = userdata.UserID;
				
		// With no user ID, no API object is created and the status goes straight to FAILED.
		if(uid != null){

			getLoginBonus.requestData req;
			req.userId = uid;
			m_api = new getLoginBonus();
			m_api.request(req);
			m_status = eStatus.WAIT;
		}
		else{
			
			CustomDebug.Log("[E] UpdateLoginBonus:UserID is not found.");
			m_status = eStatus.FAILED;
		}
	}

	void UpdateWait()
	{
		// This is polled once per UpdateLoginBonus call, and the status stays WAIT until the
		// request reports it is complete.
		if (m_api.isComplete())
		{
			if (!m_api.isError()){
				m_res_data = m_api.getResponse();

				m_status = eStatus.END;
				CustomDebug.Log("Result : LoginBonus");

			}else {
				// The code is cast only so the log line shows it; GetErrorCode still reads the raw
				// value from m_api.
				eErrorCode errcode = (eErrorCode)m_api.GetErrorCode;
				CustomDebug.Log("fail UpdateLoginBonus:" + errcode);
				m_status = eStatus.FAILED;
			}
		}

	}
	
	/// <summary>
	/// The FAILED and END handlers do nothing, so these states hold until Request is called.
	/// </summary>
	void UpdateFailed()
	{		
	}

	void UpdateEnd()
	{		
	}

}
