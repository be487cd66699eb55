/*
 * Drives one play-date update request as a small state machine that is advanced by repeated
 * polling. Initialize fills a delegate table indexed by eStatus, and each UpdatePlayingDate call
 * runs the handler for the current state. REQUEST sends the request and moves to WAIT; WAIT polls
 * the API object until it finishes and then moves to END or FAILED. END and FAILED do nothing, so
 * callers check IsComplete/IsError and may call ReStart to try again. Initialize must run before
 * the first UpdatePlayingDate, since the table is empty until then.
 */
using UnityEngine;

// プレイ中日更新のAPIを発行するクラス
public class UpdatePlayingDateAPIManager
{
    public enum eStatus {
        REQUEST = 0,
        WAIT,
        FAILED,
        END,
        NUM
    }
    private delegate void UpDateMain();

    //! メンバ変数
    private eStatus m_status;
    private UpDateMain[] m_update_main;
    private updatePlayingDate m_api;
    private bool m_b_initialized = false;

    public UpdatePlayingDateAPIManager(){
    }

    /*! 初期化
        @param	none.
        @retval	none.
    */
    public void Initialize()
    {
        // A second call returns here, so it neither rebuilds the table nor resets the current
        // state.
        if(m_b_initialized){
            return;
        }
        // NUM sizes the table with one slot per real state, so each state value indexes its own
        // handler.
        m_update_main = new UpDateMain[(int)eStatus.NUM];
        m_update_main[(int)eStatus.REQUEST] = UpdateRequest;
        m_update_main[(int)eStatus.WAIT]    = UpdateWait;
        m_update_main[(int)eStatus.FAILED]  = UpdateFailed;
        m_update_main[(int)eStatus.END]     = UpdateEnd;

        m_b_initialized = true;
        m_status = eStatus.REQUEST;
    }

    /*! 更新処理
        @param	none.
        @retval	none.
    */
    public void UpdatePlayingDate()
    {
        m_update_main[(int)m_status]();
    }

    /*! 処理終了確認
        @param	none
        @retval	true	正常終了
        @retval	false	異常終了or進行中
    */
    public bool IsCompleteUpdatePlayingDate()
    {
        return (m_status == eStatus.END) ? true : false;
    }

    /*! 処理異常確認
        @param	none
        @retval	true	異常終了
        @retval	false	正常or進行中
    */
    public bool IsErrorUpdatePlayingDate()
    {
        return (m_status == eStatus.FAILED) ? true : false;
    }

    /*! エラーコード取得
        @param	none.
        @retval	エラーコード(NONE = 0)
    */
    public int GetErrorCode()
    {
        // Outside FAILED this reports 0 without touching the API object.
        if(m_status != eStatus.FAILED){
            return 0;
        }
        return m_api.GetErrorCode;
    }

    /*! エラーメッセージ取得
        @param	none.
        @retval	エラーメッセージ(NONEなら"NONE")
    */
    public string GetErrorMessage()
    {
        if(m_status != eStatus.FAILED){
            return "NONE";
        }
        return m_api.GetErrorMessage;
    }

    /*! 再処理
        @param	none
        @retval	none
    */
    public void ReStart()
    {
        // Only the state is reset, and the next UpdatePlayingDate call creates and sends a fresh
        // request object.
        m_status = eStatus.REQUEST;
    }

    //! 下請け
    //! UpdateRequest
    private void UpdateRequest()
    {
        //! 非会員の場合は更新処理を行わない
        GameDataManager gm = GameDataManager.GetInstance();
        // Non-members finish at once without any request, so IsComplete turns true after the first
        // update.
        if(!gm.MembershipFlag){
            m_status = eStatus.END;
            return;
        }

        UserDataManager udm = UserDataManager.GetInstance();
        string user_id = udm.UserID;
		Debug.Log ("UpdatePlayingDateAPIManager.cs UpdateRequest() user_id = " + user_id);	//debug log
        if(user_id != null){
            updatePlayingDate.requestData rd;
            rd.userId = user_id;
            m_api = new updatePlayingDate();
            m_api.request(rd);
            m_status = eStatus.WAIT;
        } else {
            CustomDebug.Log("[E] UserID is not found.");
            m_status = eStatus.FAILED;
        }
    }

    //! UpdateWait
    private void UpdateWait()
    {
        // Polled on every call and left in WAIT until the API reports completion.
        if(m_api.isComplete()){
            if(!m_api.isError()){
                m_status = eStatus.END;
                CustomDebug.Log("Result : UpdatePlayingDate");
            } else {
                eErrorCode ecode = (eErrorCode)m_api.GetErrorCode;
                CustomDebug.Log("fail UpdatePlayingDate:" + ecode);
                m_status = eStatus.FAILED;
            }
        }
    }

    //! UpdateFailed
    private void UpdateFailed()
    {
    }

    //! UpdateEnd
    private void UpdateEnd()
    {
    }
}
