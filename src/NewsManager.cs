/*
 * Fetches guild announcement strings through a small state machine. Initialize builds a handler
 * table indexed by eStatus and starts in REQUEST. Each UpdateNews call runs the current state's
 * handler. REQUEST goes straight to END when the player has no guild; otherwise it sends a request
 * with the user ID and moves to WAIT. WAIT polls until the request completes, then stores the
 * announce list and moves to END, or moves to FAILED. END and FAILED do nothing, so the state
 * holds until Request sets REQUEST again.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsManager : MonoBehaviour
{
    public enum eStatus
    {
        REQUEST,
        WAIT,
        FAILED,
        END,
        /// <summary>
        /// NUM is not a state; it sizes the handler table, so a new state must be added above it
        /// and given a handler in Initialize.
        /// </summary>
        NUM,
    }

    delegate void UpDateMain();

    eStatus m_status;
    UpDateMain[] m_update_main;

    getAnnounceDataGuild m_api;
    List<string> m_news_string; // お知らせ用の文字列・リスト

    // 初期化フラグ
    bool m_b_initialized = false;

    public void Initialize()
    {
        if(m_b_initialized)	return;

        m_update_main = new UpDateMain[(int)eStatus.NUM];
        m_update_main[(int)eStatus.REQUEST] = this.UpdateRequest;
        m_update_main[(int)eStatus.WAIT]    = this.UpdateWait;
        m_update_main[(int)eStatus.FAILED]  = this.UpdateFailed;
        m_update_main[(int)eStatus.END]     = this.UpdateEnd;

        m_news_string = null;
        
        m_b_initialized = true;

        m_status = eStatus.REQUEST;
    }

    #region Public access

    // 更新
    public void UpdateNews()
    {
        // Runs only the current state's handler, and Initialize must have run first because the
        // table is built there.
        m_update_main[(int)m_status]();
    }

    // 更新完了したか？
    public bool IsCompleteUpdateNews()
    {
        return (m_status == eStatus.END || m_status == eStatus.FAILED) ? true : false;
    }

    // 更新失敗したか？
    public bool IsErrorUpdateNews()
    {
        return (m_status == eStatus.FAILED) ? true : false;
    }

    // APIエラーコード取得
    public int GetErrorCode()
    {
        // m_api is assigned once UpdateRequest has passed the guild check.
        return m_api.GetErrorCode;
    }

    // APIエラーメッセージ取得
    public string GetErrorMessage()
    {
        return m_api.GetErrorMessage;
    }

    // お知らせ用の文字列・リスト
    public List<string> GetNewsString()
    {
        // In END the stored list is returned, which is still null if passes so far ended for lack
        // of a guild; every other state gets a new empty list.
        if(m_status == eStatus.END){
            return m_news_string;
        }
        
        return new List<string>();
    }

    #endregion

    #region 更新

    // リクエスト
    public void Request()
    {
        m_status = eStatus.REQUEST;
    }
    
    // リクエスト
    void UpdateRequest()
    {
        //  ０）所属ギルドの有無
        // ----------------------------------------------
        // 所属の有無を取得する。
        // このアプリ・ゲームでは、ギルドはゲームプレイ中であっても切り替えが可能
        // なので、常に最新のものを取得し、その都度メンバーリストを取得する必要がある。
        if (!GameDataManager.GetInstance().MembershipFlag)
        {
            // ギルドに入っていないので行う処理はないです
            m_status = eStatus.END;
            return;
        }
        
        UserDataManager um = UserDataManager.GetInstance();// ユーザーデータ
        string userID=um.UserID;

        if (userID != null)
        {
            m_api=new getAnnounceDataGuild();
            m_api.request(userID);
            m_status = eStatus.WAIT;
        }
        else
        {
            CustomDebug.Log("[E] UserID is not found.");
            // m_api is still assigned here, so the error getters read from a request object that
            // was never sent.
            m_api = new getAnnounceDataGuild();
            m_status = eStatus.FAILED;
        }
    }

    // レスポンス待ち
    void UpdateWait()
    {
        if (!m_api.isComplete())
        {
            return;
        }
        
        if (!m_api.isError())
        {
            // 成功
            announceData dat = m_api.getResponse();
            m_news_string = dat.AnnounceList;

            m_status = eStatus.END;

            CustomDebug.Log("Result : NewsUpdate");
        }
        else {
            eErrorCode code = (eErrorCode)m_api.GetErrorCode;
            CustomDebug.Log("fail NewsUpdate:" + code);	// 失敗

            m_status = eStatus.FAILED;
        }
    }

    // 失敗
    void UpdateFailed()
    {
    }

    // 終了
    void UpdateEnd()
    {
    }

    #endregion

}
