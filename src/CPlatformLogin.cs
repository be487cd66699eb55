/*
 * Wraps two asynchronous Gaia requests behind a start-then-poll interface: one fetches the user's
 * own basic info and the other runs a platform login. Callers call Initialize once to register
 * this object for callbacks. They then call a start method and poll the isConnect or status
 * getters each frame until the matching callback override stores a non-null result. Each start
 * method clears its result field first, so polling reports in-progress until a fresh reply
 * arrives. In debug builds no callback is registered and no request is sent, so nothing here fills
 * the fields and the getters keep reporting PROCCESS or empty strings.
 */
using UnityEngine;
using GaiaTypes;
using GaiaCallback;
using System;

public class CPlatformLogin : GaiaCallbackMonoBehaviour {
    /// <summary>
    /// Outcome of the user-info request as reported by getUserInfoStatus: PROCCESS while no reply
    /// is stored, SUCCESS when the reply lists at least one person, FAILED when it lists none.
    /// </summary>
    public enum eUserState
    {
        SUCCESS,
        FAILED,
        PROCCESS,
    }

    /// <summary>
    /// Platform login outcome mapped from the reply's code string by getPlatformStatus; PROCCESS
    /// covers both "no reply yet" and a reply whose code matches none of the three known strings.
    /// </summary>
    public enum eLoginState
    {
        SUCCESS,
        FAILED,
        CLOSED,
        PROCCESS,
    }

    /// <summary>
    /// Set only by the callback overrides below and cleared by the start methods; null means no
    /// reply has arrived since the last start.
    /// </summary>
    private GaiaCallback.Result_People          mPeopleResult;
    private GaiaCallback.Result_PlatformLogin   mPlatformLogin;

    /// <summary>
    /// GameObject初期化時に呼ばれる関数
    /// </summary>
    void Awake()
    {

    }

    /// <summary>
    /// Must run before the start methods in release builds, because registering this object with
    /// Gaia is what lets the overrides receive replies.
    /// </summary>
    public void Initialize()
    {
        // デバック時は、挙動に影響を出すためGAIAコールバックは登録しない
        if(UnityEngine.Debug.isDebugBuild == false)
        {
            mPeopleResult = null;
            mPlatformLogin = null;
            Gaia.SetCallback(this);
        }

    }

    /// <summary>
    /// ユーザー情報を取得する
    /// </summary>
    public void startUserInfo()
    {
        UnityEngine.Debug.Log("CPlatformLogin.cs startUserInfo() come into");

        // Cleared even in debug builds so a reply from an earlier call is never reported as the
        // result of this one.
        mPeopleResult = null;
        if(UnityEngine.Debug.isDebugBuild == false)
        {
            Gaia.Async.GetUserBasicInfoSelf();
        }
    }

    public void startPlatformCheck()
    {
        mPlatformLogin = null;
        if(UnityEngine.Debug.isDebugBuild == false)
        {
            Gaia.Async.PlatformLogin();
        }

    }

    /// <summary>
    /// サーバから情報が取れたら、Callbackからデータを代入する
    /// </summary>
    public bool isConnectUserInfo()
    {
        if (mPeopleResult == null)
        {
            return false;
        }
        return true;
    }

    public bool isConnectPlatform()
    {
        if (mPlatformLogin == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// For example, a reply holding two people gives SUCCESS and a reply with an empty array gives
    /// FAILED; with no reply the result is PROCCESS.
    /// </summary>
    public eUserState getUserInfoStatus()
    {
        if(mPeopleResult != null)
        {
            if (mPeopleResult.GetPeoples().Length > 0)
            {
                return eUserState.SUCCESS;
            }
            else
            {
                return eUserState.FAILED;
            }
        }
        return eUserState.PROCCESS;
    }

    public eLoginState getPlatformStatus()
    {
        if( mPlatformLogin != null)
        {
            // Codes are compared as exact strings, so any other code falls through to PROCCESS
            // just like a missing reply.
            if(mPlatformLogin.GetCode() == "WindowClose")
            {
                return eLoginState.CLOSED;
            }
            else if(mPlatformLogin.GetCode() == "LoginSuccess")
            {
                return eLoginState.SUCCESS;
            }
            else if(mPlatformLogin.GetCode() == "LoginFailed")
            {
                return eLoginState.FAILED;
            }
        }
        return eLoginState.PROCCESS;
    }

    /// <summary>
    /// Returns the first person's id, or String.Empty both before the reply arrives and when it
    /// lists nobody; getUserInfoStatus tells those two cases apart.
    /// </summary>
    public String getUserID()
    {
        if( mPeopleResult != null)
        {
            UnityEngine.Debug.Log("CPlatformLogin.cs getUserID() come into");

            GaiaTypes.PeopleData[] idolPeoples = mPeopleResult.GetPeoples();
            if (idolPeoples.Length > 0)
            {
                return idolPeoples[0].GetId();
            }
        }
        return String.Empty;
    }
    
    public String getUserName()
    {
        if( mPeopleResult != null)
        {
            GaiaTypes.PeopleData[] idolPeoples = mPeopleResult.GetPeoples();
            CustomDebug.Log("num = " +idolPeoples.Length);
            if(idolPeoples.Length > 0)
            {
                return idolPeoples[0].GetDisplayName();
            }
        }
        return String.Empty;
    }


    // Callback
    protected override void GetUserBasicInfoSelf(GaiaCallback.Result_GetUserBasicInfoSelf iResult)
    {
        // The reply is kept in the Result_People field, so the getters read it through GetPeoples.
        mPeopleResult = iResult;
    }

    protected override void PlatformLogin(GaiaCallback.Result_PlatformLogin iResult)
    {
        // Stored as-is; getPlatformStatus interprets its code.
        mPlatformLogin = iResult;
    }
}
