/*
 * Sends and reads achievement progress through the Gaia REST API, using a persistent singleton and
 * a poll-for-result pattern. A caller calls startAchievementApiRequestPost or
 * startAchievementApiRequestGet. The start call registers this object as the Gaia callback target
 * and clears the stored result. The Gaia callback later stores the result through the
 * ApiRequestPost or ApiRequestGet override. Callers poll the isComplete, isError and getStatus
 * methods until the result arrives. In debug builds no request is sent, and the poll methods
 * report an immediate error-free completion.
 */
using UnityEngine;
using System.Collections;	// コルーチン
using System;				// String操作

public class GaiaAchievementAPIManager : GaiaCallbackMonoBehaviour
{
	private static GaiaAchievementAPIManager s_instance = null;
	private GaiaCallback.Result_ApiRequestPost mApiRequestPost = null;					// サーバー処理を行うときに返す結果を受け取るとき
	private GaiaCallback.Result_ApiRequestGet mApiRequestGet = null;
	private string mAPIURL = string.Empty;												// サーバー処理を行うときにURLを入れておく
	private string mAPIParameter = string.Empty;

	/// <summary>
	/// This flag is static, so the field reset in Awake runs only for the first instance created in
	/// the process.
	/// </summary>
	private static bool m_is_initialize = false;

	public bool IsInitialize { get {return m_is_initialize;} }

	// インスタンスの取得.
	public static GaiaAchievementAPIManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later duplicate object
	/// before it can reset shared state.
	/// </summary>
	void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != s_instance)
		{
			Destroy(gameObject);
			return;
		}

		if (IsInitialize) return;
		m_is_initialize = true;
		mApiRequestPost = null;
		mApiRequestGet = null;
		mAPIURL = string.Empty;
		mAPIParameter = string.Empty;
	}	// void Awake()

	void Start ()
	{
	}

	void Update ()
	{
	}

	//*****************************************************************************************コールバック系*****************************************************************************************
	// サーバ処理を呼ぶときはこれを通りましょう
	// first:protected override void ApiRequestPost(GaiaCallback.Result_ApiRequestPost iResult) -> これがサーバー処理を呼ぶ関数
	// second:mApiRequestPost = null;								  -> mApiRequestPostによって結果分岐が可能、これを書かないと初回以外、mApiRequestPostが前と同じ状態のままでサーバ処理ができない
	// third: Gaia.Async.ApiRequestPost(mAPIURL, mAPIParameter);      -> http通信を実際に行う
	// fourth:時間がたった後mApiRequestPost = iResultで結果が入る
	public void startAchievementApiRequestPost( string ahchievement_id, int i_clear_task_num )
	{
		// サーバーとの通信を行うときの決まり文句
		Gaia.SetCallback(this);
		CustomDebug.Log("GaiaAchievementAPIManager i_clear_task_num = " + i_clear_task_num);
		// The same URL is built for both POST and GET. It targets the current user's own
		// achievements for this app and asks for JSON.
		mAPIURL = Gaia.GetResourceString("restful_api_url") + Gaia.GetResourceString("api_endpoint_achievement") + "@me/@self/@app?format=json"; 
		CustomDebug.Log("GaiaAchievementAPIManager mAPIURL = " + mAPIURL);
		var json = ahchievement_id;
		// The body is built by string concatenation. For id "a1" and 3 cleared tasks it becomes
		// {"id":"a1","clearTaskNo":"1,2,3"}. With 0 tasks it becomes
		// {"id":"a1","clearTaskNo":"0"}.
		string strJson = "{\"id\":\"" + json + "\","; 
		string taskString = "\"clearTaskNo\":\""; 
		if (i_clear_task_num != 0)
		{
			// Appends task numbers 1 through i_clear_task_num. A comma follows each number except
			// the last, which closes the string and the object.
			for (int task = 0; task < i_clear_task_num; task++)
			{
				int temp_NO = task +1;
				taskString = taskString + temp_NO.ToString();
				// clearTask 1から完了したところまで送る
				if (temp_NO != i_clear_task_num)
				{
					taskString = taskString + ",";
				}
				else taskString = taskString + "\"}";
			}
		}
		else taskString = taskString + "0\"}";
		strJson = strJson + taskString;
		mAPIParameter = strJson;
		CustomDebug.Log("GaiaAchievementAPIManager mAPIParameter = " + mAPIParameter);
		// Cleared before the request so that isCompleteSetAchievementTask reports false until the
		// new callback arrives. Otherwise a previous result would look like the new one.
		mApiRequestPost = null;
		// サーバーとの通信開始(ApiRequestPost()は、protected override void ApiRequestPost(GaiaCallback.Result_ApiRequestPost iResult))
		if(!Debug.isDebugBuild )
		{
			Gaia.Async.ApiRequestPost(mAPIURL, mAPIParameter);
			CustomDebug.Log("GaiaAchievementAPIManager Start ApiRequestPost");
		}
	}

	// NULLチェック
	public bool isCompleteSetAchievementTask()
	{
		// In debug builds no request is sent, so completion is reported at once.
		if( Debug.isDebugBuild ) return true;
		if( mApiRequestPost == null ) return false;
		return true;
	}

	// エラー処理
	public bool isErrorSetAchievementTask()
	{
		if( Debug.isDebugBuild ) return false;
		if( mApiRequestPost != null )
		{
			// Only "Succeed" and "Start" count as non-errors. Any other status string is treated
			// as an error, and a missing result is not an error.
			if (mApiRequestPost.GetStatus() == "Succeed" || mApiRequestPost.GetStatus() == "Start") return false;
			return true;	
		}
		return false;
	}

	public string getStatusSetAchievementTask()
	{
		if( Debug.isDebugBuild ) return string.Empty;
		if( mApiRequestPost != null ) return mApiRequestPost.GetStatus();
		return string.Empty;
	}

	public void DebuggetStatus()
	{
		if( Debug.isDebugBuild ) return;
		if( mApiRequestPost != null )
		{
			CustomDebug.Log("GaiaAchievementAPIManager DebuggetStatus():mApiRequestPost.GetStatus() = " + mApiRequestPost.GetStatus());
			CustomDebug.Log("GaiaAchievementAPIManager DebuggetStatus():mApiRequestPost.GetHttpStatus() = " + mApiRequestPost.GetHttpStatus());
			CustomDebug.Log("GaiaAchievementAPIManager DebuggetStatus():mApiRequestPost.GetJsonString() = " + mApiRequestPost.GetJsonString());
		}
	}

	/// <summary>
	/// Follows the same sequence as the POST: register the callback, clear the stored result, then
	/// send the request outside debug builds only.
	/// </summary>
	public void startAchievementApiRequestGet()
	{
		Gaia.SetCallback(this);
		mAPIURL = Gaia.GetResourceString("restful_api_url") + Gaia.GetResourceString("api_endpoint_achievement") + "@me/@self/@app?format=json"; 
		mApiRequestGet = null;
		CustomDebug.Log("GaiaAchievementAPIManager startAchievementApiRequestGet() mAPIURL = " + mAPIURL);
		if(!Debug.isDebugBuild )
		{
			Gaia.Async.ApiRequestGet(mAPIURL);
			CustomDebug.Log("GaiaAchievementAPIManager Start ApiRequestGet");
		}
	}

	public bool isCompleteGetAchievementTask()
	{
		if( Debug.isDebugBuild ) return true;
		if( mApiRequestGet == null ) return false;
		return true;
	}

	public string getStatusGetAchievementTask()
	{
		if( Debug.isDebugBuild ) return string.Empty;
		if( mApiRequestGet != null ) return mApiRequestGet.GetStatus();
		return string.Empty;
	}

	/// <summary>
	/// Unlike the other getters, this has no debug-build shortcut. In a debug build the GET result
	/// is never filled, so it logs and returns an empty string.
	/// </summary>
	public string getResponseGetAchievementTask()
	{
		if( mApiRequestGet != null )
		{
			// JSON
			var json = mApiRequestGet.GetJsonString();
			return json;
		}
		CustomDebug.Log("GaiaAchievementAPIManager [E] getResponseGetAchievementTask():mApiRequestGet = null ");
		return string.Empty;
	}

	public bool isErrorGetAchievementTask()
	{
		if( Debug.isDebugBuild ) return false;
		if( mApiRequestGet != null )
		{
			CustomDebug.Log("GaiaAchievementAPIManager isErrorSetAchievementTask():mApiRequestGet.GetStatus() = " + mApiRequestGet.GetStatus());
			if (mApiRequestGet.GetStatus() == "Succeed" || mApiRequestGet.GetStatus() == "Start") return false;
			return true;	
		}
		return false;
	}

	// これがない限りなにも起こらない
	protected override void ApiRequestPost(GaiaCallback.Result_ApiRequestPost iResult)
	{
		// The only place a POST result is stored, which is why polling depends on Gaia calling
		// back into this object.
		mApiRequestPost = iResult;
	}	// protected override void ApiRequestPost(GaiaCallback.Result_ApiRequestPost iResult)

	protected override void ApiRequestGet(GaiaCallback.Result_ApiRequestGet iResult)
	{
		mApiRequestGet = iResult;
	}	// protected override void ApiRequestGet(GaiaCallback.Result_ApiRequestGet iResult)
}	// public class GaiaAchievementAPIManager : GaiaCallbackMonoBehaviour
