/*
 * Wraps the Gaia ranking service in one persistent object that starts asynchronous score posts and
 * ranking fetches. Gaia calls back into it, and the callbacks store each response in a field that
 * the polling methods read. Callers start a request, then poll the matching completion and error
 * methods until a response arrives. Starting a request clears the previous response, so polling
 * reflects only the latest call. In debug builds the polling methods report immediate success with
 * an empty status, and ranking fetches are not sent.
 */
using UnityEngine;

public class GaiaRankingManager : GaiaCallbackMonoBehaviour {
	/// <summary>
	/// Null until the GetScore callback delivers a response, so null means the fetch is still
	/// pending or was never started.
	/// </summary>
	private GaiaCallback.Result_GetScore mGetScore;
	private GaiaCallback.Result_PostScore mPostScore;

	private string mAPIURL;
	private string mAPIParameter;

	private static GaiaRankingManager s_instance;
	/// <summary>
	/// Static, so it stays true for the rest of the process and the field reset in Awake runs only
	/// once.
	/// </summary>
	private static bool m_is_initialize = false;
	public bool IsInitialize { get { return m_is_initialize; } }
	
	// 初期化したインスタンスを返す
	public static GaiaRankingManager GetInstance()
	{
		return s_instance;
	}

	// Use this for initialization
	void Awake() {
		// The first instance becomes the singleton and survives scene loads. Any later copy
		// destroys its own GameObject and returns, so only one object stores Gaia responses.
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else if (this != s_instance) {
			Destroy (this.gameObject);
			return;
		}
		if( IsInitialize )return;
		m_is_initialize = true;
		mGetScore = null;
		mPostScore = null;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// スコアを登録
	public void startPostScore(string i_category, int i_score)
	{
		// Registers this object so Gaia routes the post response to the PostScore override below.
		Gaia.SetCallback(this);
		{
			CustomDebug.Log("startPostScore:i_category = " + i_category);
		}
		// Clearing the old result first makes isCompletePostScoreTask return false until this
		// request's response arrives.
		mPostScore = null;
		Gaia.Async.PostScore(i_score.ToString(), i_category);
	}

	// サーバーからのレスポンスが帰ってきているのか確認する
	public bool isCompletePostScoreTask()
	{
		if (Debug.isDebugBuild)
		{
			return true;
		}
		if (mPostScore == null)
		{
			return false;
		}
		return true;
	}

	// サーバーからのレスポンスがエラーじゃないのか確認する
	public bool isErrorPostScoreTask()
	{
		if (Debug.isDebugBuild)
		{
			return false;
		}
		if (mPostScore != null)
		{
			// Any status other than "Succeed" or "Start" counts as an error; a missing response
			// counts as no error.
			if (mPostScore.GetStatus() == "Succeed" || mPostScore.GetStatus() == "Start")
			{
				return false;
			}
			return true;
		}
		return false;
	}

	// サーバーからのレスポンスのステータスを返す
	public string getStatusPostScoreTask()
	{
		if (Debug.isDebugBuild)
		{
			return string.Empty;
		}
		if (mPostScore != null)
		{
			return mPostScore.GetStatus();
		}
		return string.Empty;
	}

	// デバッグ用にログを表示
	public void DebuggetStatus()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		if (mPostScore != null)
		{
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetResult());
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetId());
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetScore());
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetIshigh());
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetItemsPerPage());
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetStartIndex());
			CustomDebug.Log("DebuggetStatus():mPostScore.GetStatus() = " + mPostScore.GetTotalResults());
		}
	}

	// ランキングデータの取得
	public void startRankingRequestGet(string i_category)
	{
		Gaia.SetCallback(this);
		mGetScore = null;
		// In debug builds nothing is sent and mGetScore stays null; the polling methods return
		// before reading it.
		if (!Debug.isDebugBuild)
		{
			Gaia.Async.GetScore(i_category);
		}
	}

	// サーバーからのレスポンスが帰ってきているのか確認する
	public bool isCompleteGetRankingTask()
	{
		if (Debug.isDebugBuild)
		{
			return true;
		}
		if (mGetScore == null)
		{
			return false;
		}
		return true;
	}

	// サーバーからのレスポンスのステータスを返す
	public string getStatusGetRankingTask()
	{
		if (Debug.isDebugBuild)
		{
			return string.Empty;
		}

		if (mGetScore != null)
		{
			return mGetScore.GetStatus();
		}

		return string.Empty;
	}

	// デバッグ用にログを表示
	public void getResponseGetRankingTask()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		if (mGetScore != null)
		{
			CustomDebug.Log("DebuggetStatus():mGetScore.GetStatus() = " + mGetScore.GetResult());
			CustomDebug.Log("DebuggetStatus():mGetScore.GetStatus() = " + mGetScore.GetId());
			CustomDebug.Log("DebuggetStatus():mGetScore.GetStatus() = " + mGetScore.GetScore());
			CustomDebug.Log("DebuggetStatus():mGetScore.GetStatus() = " + mGetScore.GetUpdated());
		}
	}

	// サーバーからのレスポンスのステータスが違うかを確かめる
	public bool isErrorGetRankingTask()
	{
		if (Debug.isDebugBuild)
		{
			return false;
		}

		if (mGetScore != null)
		{
			CustomDebug.Log("isErrorGetRankingTask():mGetScore.GetStatus() = " + mGetScore.GetStatus());

			if (mGetScore.GetStatus() == "Succeed" || mGetScore.GetStatus() == "Start")
			{

				return false;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Invoked through Gaia's callback when the post finishes; storing the result is what ends the
	/// polling loop.
	/// </summary>
	protected override void PostScore(GaiaCallback.Result_PostScore iResult)
	{
		mPostScore = iResult;
	}

	protected override void GetScore(GaiaCallback.Result_GetScore iResult)
	{
		mGetScore = iResult;
	}

	// ランキング表示
	public void DispRankingBoard(int i_stg, int i_area, int i_lv)
	{
		// Indices are shifted to one-based, so stage 0, area 2, level 1 gives "1_3_2ScoreRanking".
		string category = string.Format("{0}_{1}_{2}ScoreRanking", i_stg + 1, i_area + 1, i_lv + 1);
		Gaia.ShowLeaderBoardCategory(category);
	}

	// ランキング登録リクエスト送信
	public void RequestPostRankingScore(int i_stg, int i_area, int i_lv, int i_score)
	{
		// Uses the same format as DispRankingBoard, so a posted score goes to the board that
		// method shows for the same indices.
		string category = string.Format("{0}_{1}_{2}ScoreRanking", i_stg + 1, i_area + 1, i_lv + 1);
		startPostScore(category, i_score);
	}
}
