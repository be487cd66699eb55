/*
 * Runs the notices-and-presents scene as a per-frame state machine: Update calls the handler
 * stored in m_update_main at index m_status, and each handler polls one pending API call or
 * animation before moving to the next state. Startup requests the news list, then the present
 * list, then updates the playing date and fades in. If needed, it then runs a four-step tutorial
 * that grants a present and saves tutorial flags, and settles in MAIN. Sub-window and list clicks
 * act only in MAIN and start read or receive requests or sub-window animations. Each network
 * failure records its error, switches to NET_ERROR and stores m_back_status so OnGUI can reissue
 * that request on retry; the Back button fades out and loads MainMenu.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/**
 * @file InfoSceneController.cs
 * 
 * @brief ゲーム内で使用するお知らせシーンを管理するクラスです。
 * 
 * @data 2015/11/26
 */
public class InfoSceneController : MonoBehaviour
{
	/**
	 * @brief シーンの状態遷移リスト
	 */
	public enum eStatus : int {
		/// <summary>
		/// Values double as indices into m_update_main, so every state from INIT to NET_ERROR needs
		/// a handler assigned in Awake, and NUM must stay last because it sizes that array.
		/// </summary>
		INIT = 0,
		INIT2,
		UPDATE_PLAYINGDATE,
		FADEIN,
        TUTORIAL_1,
        TUTORIAL_2,
        TUTORIAL_3,
        TUTORIAL_4,
		MAIN,
		SUB_START,
		SUB,
		WAIT_READ,
		WAIT_RECEIVE,
		SUB_END,
		FADEOUT,
		NET_ERROR,

		NUM,
	}

	/// <summary>
	/// Awake overwrites this with INIT before the first Update runs.
	/// </summary>
	eStatus m_status = eStatus.MAIN;	// 現在の状態
	/// <summary>
	/// Meaningful only while m_status is NET_ERROR: it names the state whose request OnGUI reissues
	/// and then returns to.
	/// </summary>
	eStatus m_back_status = eStatus.MAIN;	// 戻先の状態

	int m_error_code;						// 通信の戻りエラー番号
	string m_error_mes = string.Empty;		// 通信の戻りエラーメッセージ
	/// <summary>
	/// Sent with every API request this scene makes; filled in Start.
	/// </summary>
	string m_user_id = string.Empty;		// ユーザーID

	delegate void UpDateMain();				// 呼び出し関数のデリゲート
	/// <summary>
	/// Indexed by (int)m_status; Update invokes the entry directly, so a state with no assigned
	/// handler would throw on a null delegate.
	/// </summary>
	UpDateMain[]	m_update_main;

	// データ管理変数
	ScreenManager			m_screen;
	TimeManager				m_time_manager;
	UserDataManager			m_user_data;
	SoundManager			m_sound_manager;

	// UI
	private UIInfo				m_ui_info;
	private UIInfoSub			m_ui_sub;
	private UIInfoConsole		m_ui_console;
	private UIConnecting		m_ui_connecting;
	private UIQuit				m_ui_quit;

	private getNewsUserList		m_api_news_list;		// お知らせ一覧取得API
	private getPresentList		m_api_present_list;		// プレゼント一覧取得API
	private setNewsUserRead		m_api_news_read;		// お知らせ既読設定API
	private receivePresent		m_api_receive;			// プレゼント受け取りAPI

    private TutorialWindowMenu  m_tutorial_window;
    private TutorialSubWindow   m_tutorial_sub_window;

    private addPresent          m_add_present_api;      // 初回プレゼントメール設定API
    private ScoreManager        m_score_mng;
    /// <summary>
    /// Built by RequestTutorialSubWindow and reused by RequestTutorialNetwork, so the sub-window
    /// step must run before the network step.
    /// </summary>
    private itemDataList[]       m_tutorial_present_item;
    /// <summary>
    /// Kept in one field so the tutorial sub-window and the addPresent request use the same present
    /// type.
    /// </summary>
    private string              m_tutorial_present_type_id = "PRE00018";
    private setTutorialData     m_api_tutorial;

    /// <summary>
    /// Drives the playing-date update that runs between loading the lists and the fade-in.
    /// </summary>
    private UpdatePlayingDateAPIManager m_playingdate_api_mgr;      // /** １周回った後の更新用のManager */


	/**
	 * @brief 起動時に呼び出されます。
	 */
	void Awake() {
		m_status = eStatus.INIT;

        m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
        m_playingdate_api_mgr.Initialize();

		// APIクラスの取得
		m_api_news_list		= new getNewsUserList();
		m_api_present_list	= new getPresentList();
		m_api_news_read		= new setNewsUserRead();
		m_api_receive		= new receivePresent();
		
		// 関数ポインタ配列の初期化
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.INIT]			= this.UpdateInit;
		m_update_main[(int)eStatus.INIT2]			= this.UpdateInit2;
		m_update_main[(int)eStatus.UPDATE_PLAYINGDATE]			= this.UpdatePlayingDate;
		m_update_main[(int)eStatus.FADEIN]			= this.UpdateFadein;
        m_update_main[(int)eStatus.TUTORIAL_1]      = this.UpdateTutorial_1;
        m_update_main[(int)eStatus.TUTORIAL_2]      = this.UpdateTutorial_2;
        m_update_main[(int)eStatus.TUTORIAL_3]     = this.UpdateTutorial_3;
        m_update_main[(int)eStatus.TUTORIAL_4]     = this.UpdateTutorial_4;
		m_update_main[(int)eStatus.MAIN]			= this.UpdateMain;
		m_update_main[(int)eStatus.SUB_START]		= this.UpdateSubStart;
		m_update_main[(int)eStatus.SUB]				= this.UpdateSub;
		m_update_main[(int)eStatus.WAIT_READ]		= this.UpdateWaitRead;
		m_update_main[(int)eStatus.WAIT_RECEIVE]	= this.UpdateWaitReceive;
		m_update_main[(int)eStatus.SUB_END]			= this.UpdateSubEnd;
		m_update_main[(int)eStatus.FADEOUT]			= this.UpdateFadeout;
		m_update_main[(int)eStatus.NET_ERROR]		= this.UpdateNetError;
	}

	/**
	 * @brief 初回のフレーム更新直前に呼び出されます。
	 */
	void Start () {
        // チュートリアルウィンドウの取得
        m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
        // Both tutorial components are read from the object named TutorialSystem; if either is
        // missing, GetComponent returns null and the Initialize call throws.
        m_tutorial_window.Initialize();
        // チュートリアルサブウィンドウの取得
        m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
        m_tutorial_sub_window.Initialize();

		// スクリーンクラスの取得
		m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		// データ管理クラスの取得
		m_user_data	= UserDataManager.GetInstance();
		m_time_manager = TimeManager.GetInstance();
		m_sound_manager	= SoundManager.GetInstance();
        m_score_mng = ScoreManager.GetInstance();
		// 初期化
		m_user_data.Initialize();
		m_time_manager.Initialize();

		// UIクラスの取得
		m_ui_info		= this.GetComponent("UIInfo") as UIInfo;
		m_ui_sub		= this.GetComponent("UIInfoSub") as UIInfoSub;
		m_ui_console	= this.GetComponent("UIInfoConsole") as UIInfoConsole;
		m_ui_connecting	= this.GetComponent("UIConnecting") as UIConnecting;
		m_ui_quit		= this.GetComponent("UIQuit") as UIQuit;
		// 初期化
		m_ui_info.Initialize();
		m_ui_sub.Initialize();
		m_ui_console.Initialize();
		m_ui_connecting.Initialize();
		m_ui_quit.Initialize();
		m_user_id = m_user_data.UserID;
		// An empty user ID means the server check has not filled it, so the UserDataManager ID is
		// used for every request in this scene.
		if (m_user_id == null || m_user_id == string.Empty) {	// サーバー情報がチェックされていない場合は、
			m_user_id = UserDataManager.GetInstance().UserID;		// パラメータのID値を使用
		}

		// API発行
		m_api_news_list.request(m_user_id);
		m_ui_connecting.StartDispConnecting();

		// サブ画面の起動
		m_ui_info.StartSub();
	}

	/**
	 * @brief 毎フレーム呼び出されます。
	 */
	void Update () {
		// 終了演出中の場合は抜ける
		if (m_ui_quit.UpdateQuit()) {
			// While the quit sequence is playing, neither the console nor the state handler runs,
			// so pending requests are not polled during that time.
			return;
		}

		// 部屋数コンソールの更新
		m_ui_console.UpdateConsole();

		// 状態によって処理分岐
		m_update_main[(int)m_status]();
	}

	/**
	 * @brief 初期化更新関数
	 */
	private void UpdateInit() {
		// Each wait handler follows this pattern: return until the call completes, treat isError
		// as the failure path, and only log a nonzero result code without treating it as a
		// failure.
		if (!m_api_news_list.isComplete()) {
			return;
		}
		if (m_api_news_list.isError()) {
			CustomDebug.Log("[E] getNewsUserList ErrorCode: " + m_api_news_list.GetErrorCode);
			m_error_code	= m_api_news_list.GetErrorCode;
			m_error_mes		= m_api_news_list.GetErrorMessage;
			m_status	= eStatus.NET_ERROR;
			// A retry from OnGUI reissues the news-list request and resumes in this state.
			m_back_status	= eStatus.INIT;
			m_ui_connecting.EndDisp();
			return;
		}
		int result = m_api_news_list.getResult();
		if (result != 0) {
			CustomDebug.Log("[W] getNewsUserList result: " + result);
		}

		// responseリストを取得
		List<newsUserData> response_list = m_api_news_list.getResponse();
		// ソート
		response_list.Sort(SortDataNews);
		// ディクショナリに変換して渡す
		int list_size = response_list.Count;
		CustomDebug.Log("news_list_count : " + list_size);
		Dictionary<string, newsUserData> list_data = new Dictionary<string, newsUserData>();
		for (int i = 0; i < list_size; ++i) {
			// UniqueId is the key, so two entries with the same id would make Add throw
			// ArgumentException.
			list_data.Add(response_list[i].UniqueId, response_list[i]);
		}
		m_ui_info.SetNewsListData(list_data);

		// プレゼント一覧取得リクエスト
		m_api_present_list.request(m_user_id, 200, 0);
		m_status = eStatus.INIT2;
	}

	/**
	 * @brief 初期化更新関数2
	 */
	private void UpdateInit2() {
		if (!m_api_present_list.isComplete()) {
			return;
		}
		if (m_api_present_list.isError()) {
			CustomDebug.Log("[E] getPresentList ErrorCode: " + m_api_present_list.GetErrorCode);
			m_error_code	= m_api_present_list.GetErrorCode;
			m_error_mes		= m_api_present_list.GetErrorMessage;
			m_status	= eStatus.NET_ERROR;
			m_back_status	= eStatus.INIT2;
			m_ui_connecting.EndDisp();
			return;
		}
		int result = m_api_present_list.getResult();
		if (result != 0) {
			CustomDebug.Log("[W] getPresentList result: " + result);
		}

		// responseリストを取得
		List<presentList> response_list = m_api_present_list.getResponse();
		// ソート
		response_list.Sort(SortDataPresent);
		// ディクショナリに変換して渡す
		int list_size = response_list.Count;
		CustomDebug.Log("present_list_count : " + list_size);
		Dictionary<string, presentList> list_data = new Dictionary<string, presentList>();
		for (int i = 0; i < list_size; ++i) {
			// Keyed by presentId converted to a string; a repeated id would make Add throw.
			list_data.Add(response_list[i].presentId.ToString(), response_list[i]);
		}
		m_ui_info.SetPresentListData(list_data);
		// SetList runs only after both the news data set in UpdateInit and the present data set
		// here are in place.
		m_ui_info.SetList();
		m_status = eStatus.UPDATE_PLAYINGDATE;
	}

    //*
    //* １周回ってきた後に写す際、遊んだ時間更新する。
    private void UpdatePlayingDate()
    {
        // Called every frame in this state, with completion and error checked after each call.
        m_playingdate_api_mgr.UpdatePlayingDate();

        if(m_playingdate_api_mgr.IsCompleteUpdatePlayingDate() == true){
            // The fade-in starts only after the playing-date update succeeds, and the connecting
            // indicator is hidden at the same moment.
            m_screen.Fadein();

            m_status = eStatus.FADEIN;
            m_ui_connecting.EndDisp();

            CustomDebug.Log("Result : UpdatePlayingDate");
        }
        else if(m_playingdate_api_mgr.IsErrorUpdatePlayingDate() == true){
            m_error_code	= m_playingdate_api_mgr.GetErrorCode();
            m_error_mes		= m_playingdate_api_mgr.GetErrorMessage();
            m_status	= eStatus.NET_ERROR;
            m_back_status	= eStatus.UPDATE_PLAYINGDATE;

            // The manager is restarted before entering NET_ERROR because OnGUI has no retry case
            // for this state: it only restores the state, and the next UpdatePlayingDate call
            // begins again.
            m_playingdate_api_mgr.ReStart();
            m_ui_connecting.EndDisp();

            CustomDebug.Log("fail UpdatePlayingDate ErrorCode:" + (eErrorCode)m_error_code);
        }
    }

	/**
	 * @brief フェードイン更新関数
	 */
	private void UpdateFadein() {
		// Waits for the fade to finish and checks once whether the tutorial is needed; both
		// branches end with EndSub on m_ui_info before reaching MAIN.
		if (!m_screen.IsPlaying()) {
            if (IsNeedTutorial() == true)
            {
                RequestTutorialWindow();
                m_status = eStatus.TUTORIAL_1;
            }
            else
            {
                m_status = eStatus.MAIN;

                // サブ画面アニメーションの起動
                m_ui_info.EndSub();
            }
		}
	}

    /**
	 * @brief チュートリアル更新関数１
	 */
    private void UpdateTutorial_1()
    {
        // Each tutorial state waits until its step reports done, then issues the next step's
        // request in the same frame before switching state, so the next handler always has
        // something to poll.
        if (UpdateTutorialWindow() == true)
        {
            RequestTutorialSubWindow();
            m_status = eStatus.TUTORIAL_2;
        }
    }

    /**
	 * @brief チュートリアル更新関数２
	 */
    private void UpdateTutorial_2()
    {
        if (UpdateTutorialSubWindow() == true)
        {
            // Sends the present grant only after the sub-window showing that present has closed.
            RequestTutorialNetwork();
            m_status = eStatus.TUTORIAL_3;
        }
    }

    /**
	 * @brief チュートリアル更新関数３
	 */
    private void UpdateTutorial_3()
    {
        if (UpdateTutorialNetwork() == true)
        {
            // Saves the tutorial flags only after the grant has succeeded.
            RequestSetTutorialNetwork();
            m_status = eStatus.TUTORIAL_4;
        }
    }

    /**
	 * @brief チュートリアル更新関数４
	 */
    private void UpdateTutorial_4()
    {
        if (UpdateSetTutorialNetwork() == true)
        {
            m_status = eStatus.MAIN;

            // サブ画面アニメーションの起動
            m_ui_info.EndSub();
        }
    }


	/**
	 * @brief 未処理更新関数
	 */
	private void UpdateMain() {
		// 何もしない
	}

	/**
	 * @brief サブ画面開始アニメーション更新関数
	 */
	private void UpdateSubStart() {
		// Once the open animation ends, the sub-window is forced fully opaque and input is
		// accepted again in MAIN.
		if (m_ui_sub.IsEndInAnim()) {
			m_ui_sub.SetAlpha(1.0f, String.Empty);
			m_status = eStatus.MAIN;
		}
	}

	/**
	 * @brief サブ画面更新関数
	 */
	private void UpdateSub() {
		m_status = eStatus.MAIN;
	}

	/**
	 * @brief 既読設定レスポンス待ち更新関数
	 */
	private void UpdateWaitRead() {
		// Same completion and error pattern as UpdateInit; on success the read mark is applied to
		// the list before the sub-window closes.
		if (!m_api_news_read.isComplete()) {
			return;
		}
		if (m_api_news_read.isError()) {
			CustomDebug.Log("[E] setNewsUserRead code: " + m_api_news_read.GetErrorCode);
			m_error_code	= m_api_news_read.GetErrorCode;
			m_error_mes		= m_api_news_read.GetErrorMessage;
			m_status	= eStatus.NET_ERROR;
			m_back_status	= eStatus.WAIT_READ;
			m_ui_connecting.EndDisp();
			return;
		}
		int result = m_api_news_read.getResult();
		if (result != 0) {
			CustomDebug.Log("[W] setNewsUserRead result: " + result);
		}

		// 次画面に遷移する
		m_ui_info.SetNewsRead();
		m_ui_info.EndSub();
		m_ui_sub.ClickButtonRead();
		m_ui_connecting.EndDisp();	// 通信終了
		m_status = eStatus.SUB_END;
	}

	/**
	 * @brief プレゼント受取レスポンス待ち更新関数
	 */
	private void UpdateWaitReceive() {
		if (!m_api_receive.isComplete()) {
			return;
		}
		if (m_api_receive.isError()) {
			CustomDebug.Log("[E] receivePresent code: " + m_api_receive.GetErrorCode);
			m_error_code	= m_api_receive.GetErrorCode;
			m_error_mes		= m_api_receive.GetErrorMessage;
			m_status	= eStatus.NET_ERROR;
			m_back_status	= eStatus.WAIT_RECEIVE;
			m_ui_connecting.EndDisp();
			return;
		}
		int result = m_api_receive.getResult();
		if (result != 0) {
			CustomDebug.Log("[W] receivePresent result: " + result);
		}

		// 取得アイテム加算処理
		presentList present_data = m_ui_info.GetActivePresent();
		// itemListCount bounds the loop, so it must not exceed the length of itemList.
		for (uint i = 0; i < present_data.itemListCount; ++i) {
			itemDataList item = present_data.itemList[i];
			CustomDebug.Log("GET ITEM : " + item.itemId);
			// アイテム別処理
			if (item.itemId == "ITM00000") {
				m_user_data.Sandglass += (int)item.itemCount;
				m_ui_console.SetSandglassNum(m_user_data.Sandglass);
			} else if (item.itemId == "GMN00000") {
				m_user_data.GameMoney += (int)item.itemCount;
				m_ui_console.SetGameMoney(m_user_data.GameMoney);
			} else if (item.itemId == "RMN00000") {
				m_user_data.RealMoney += (int)item.itemCount;
				m_ui_console.SetRealMoney(m_user_data.RealMoney);
			}
		}

		// 次画面に遷移する
		m_ui_info.SetPresentReceive();
		m_ui_info.EndSub();
		m_ui_sub.ClickButtonReceive();
		m_ui_connecting.EndDisp();	// 通信終了
		m_status = eStatus.SUB_END;
	}

	/**
	 * @brief サブ画面終了アニメーション更新関数
	 */
	private void UpdateSubEnd() {
		// SUB_END is the common exit of every sub-window action; its alpha drops to 0 after the
		// close animation ends.
		if (m_ui_sub.IsEndOutAnim()) {
			m_ui_sub.SetAlpha(0.0f, String.Empty);
			m_status = eStatus.MAIN;
		}
	}

	/**
	 * @brief フェードアウト更新関数
	 */
	private void UpdateFadeout() {
		if (!m_screen.IsPlaying()) {
			// 実績演出チェック用の変数に状態をセットしつつメニュー画面に戻る
			AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_INFO;
			Application.LoadLevel("MainMenu");
		}
	}

	/**
	 * @brief 通信エラーウインドウ更新関数
	 */
	private void UpdateNetError() {
		// OnGUI内で処理
	}

	/**
	 * @brief ボタンをタッチしたら呼び出される
	 * @param[in] obj イベントが帰ってきたオブジェクト
	 */
	void ClickButton (GameObject obj) {
		// 終了保存ウインドウ表示中は受け付けない
		if (QuitSaveBehaviour.GetInstance().DispWindow) {
			return;
		}
		string obj_name = obj.name;
		switch(obj_name) {
			// ルームへ
		case "Btn_Back":
			// Leaving is allowed only from MAIN; the tab buttons below are not gated on state and
			// play the OK sound only when PlayTabButtonAnim returns true.
			if (m_status != eStatus.MAIN) {
				return;
			}
			m_screen.Fadeout();
			m_status = eStatus.FADEOUT;
			m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
			break;
			// お知らせタブ
		case "Btn_Letter":
			if (m_ui_info.PlayTabButtonAnim(0)) {
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
			}
			break;
			// プレゼントタブ
		case "Btn_Present":
			if (m_ui_info.PlayTabButtonAnim(1)) {
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
			}
			break;
		default:
			break;
		}
	}

	/**
	 * @brief ボタンをタッチしたら呼び出される
	 * @param[in] obj イベントが帰ってきたオブジェクト
	 */
	void ClickButtonSub (GameObject obj) {
		// Sub-window buttons are accepted only in MAIN, so clicks during the open animation or
		// while a request is pending are ignored.
		if (m_status != eStatus.MAIN) {
			return;
		}

		// 終了保存ウインドウ表示中は受け付けない
		if (QuitSaveBehaviour.GetInstance().DispWindow) {
			return;
		}
		string obj_name = obj.name;
		switch(obj_name) {
			// 戻る
		case "Btn_Back":
			// Back, Yes, No and Ok all close the sub-window without any network call and wait in
			// SUB_END for the close animation.
			m_ui_info.EndSub();
			m_ui_sub.ClickButtonBack();
			m_status = eStatus.SUB_END;
			m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
			break;
			// はい
		case "Btn_Yes":
			m_ui_info.EndSub();
			m_ui_sub.ClickButtonYes();
			m_status = eStatus.SUB_END;
			m_sound_manager.PlaySe(SoundManager.eSound.OK);
			break;
			// いいえ
		case "Btn_No":
			m_ui_info.EndSub();
			m_ui_sub.ClickButtonNo();
			m_status = eStatus.SUB_END;
			m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
			break;
			// OK
		case "Btn_Ok":
			m_ui_info.EndSub();
			m_ui_sub.ClickButtonOk();
			m_status = eStatus.SUB_END;
			m_sound_manager.PlaySe(SoundManager.eSound.OK);
			break;
			// 既読にする
		case "Btn_Kidoku":
		{
			newsUserData active_data = m_ui_info.GetActiveNews();

			// API発行
			uint[] ids = new uint[]{ uint.Parse(active_data.UniqueId) };
			m_api_news_read.request(m_user_id, ids);
			m_status = eStatus.WAIT_READ;
			m_sound_manager.PlaySe(SoundManager.eSound.OK);
			m_ui_connecting.StartDispConnecting();
		}
			break;
			// 受け取る
		case "Btn_Receive":
		{
			// UpdateWaitReceive reads GetActivePresent again later; ClickButtonList ignores clicks
			// outside MAIN, which keeps the selection fixed while WAIT_RECEIVE is pending.
			presentList active_data = m_ui_info.GetActivePresent();

			// API発行
			m_api_receive.request(m_user_id, active_data.presentId, 0);
			m_status = eStatus.WAIT_RECEIVE;
			m_sound_manager.PlaySe(SoundManager.eSound.OK);
			m_ui_connecting.StartDispConnecting();
		}
			break;
		default:
			break;
		}
	}

	/**
	 * @brief リストボタンをタッチしたら呼び出される
	 * @param[in] obj イベントが帰ってきたオブジェクト
	 */
	void ClickButtonList (GameObject obj) {
		if (m_status != eStatus.MAIN) {
			return;
		}

		// 終了保存ウインドウ表示中は受け付けない
		if (QuitSaveBehaviour.GetInstance().DispWindow) {
			return;
		}
		// ClickList returns NUM when the click opens no sub-window; any other value is passed to
		// SetButton.
		UIInfoSub.eButton sub_mode = m_ui_info.ClickList(obj);
		if (sub_mode != UIInfoSub.eButton.NUM) {
			m_status = eStatus.SUB_START;
			m_ui_info.StartSub();
			m_ui_sub.SetButton(sub_mode);
			newsUserData news_data = m_ui_info.GetActiveNews();
			presentList present_data = m_ui_info.GetActivePresent();
			// URL仕分け
			string url = "http://dev.example/api/debug/testPage.html";
			string server_address = GlobalDefine.GetInstance().ServerAddress;
			// News takes precedence: when a news item is active, its Url is appended to the server
			// address and the present is ignored.
			if (news_data != null) {
				url = server_address + news_data.Url;
			} else if (present_data != null) {
				string num_str = String.Empty;
				// トレードイベントは特例
				if (present_data.presentType == "PRE00007") {
					string item_id = present_data.itemList[0].itemId;
					if (item_id == "TRS00000") {
						num_str = "_0";
					} else if (item_id == "TRS00001") {
						num_str = "_1";
					} else if (item_id == "TRS00002") {
						num_str = "_2";
					} else if (item_id == "TRS00003") {
						num_str = "_3";
					} else if (item_id == "TRS00004") {
						num_str = "_4";
					} else if (item_id == "TRS00005") {
						num_str = "_5";
					}
				} else if (present_data.presentType == "PRE00020") {	// 4連Pt報酬の特例
					string item_id = present_data.itemList[0].itemId;
					if (item_id == "BOX00001") {
						num_str = "_0";
					} else if (item_id == "BOX00002") {
						num_str = "_1";
					}
				}
				url = server_address + "/data/html/present/" + present_data.presentType + num_str + ".html";
			}
			CustomDebug.Log("URL : " + url);
			m_ui_sub.LoadWebViewURL(url);
		}
	}

    /**
	 * @brief チュートリアル要求
	 */
    private bool IsNeedTutorial()
    {
        // UpdateTutorialNetwork marks this one-time tutorial as done once its present is granted.
        return m_score_mng.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.Information);
    }

    //*
    //* チュートリアル処理
    private void RequestTutorialWindow()
    {
        m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_INFO);
        m_tutorial_window.StartSub();
    }

    private bool UpdateTutorialWindow()
    {
        // Returns false while the window reports FADEOUT, FADEIN or DISP, and true for NONE or any
        // other status.
        TutorialWindowBase.eStatus sub_satus = m_tutorial_window.UpdateSub();

        switch (sub_satus)
        {
            case TutorialWindowBase.eStatus.FADEOUT:
			case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
            return false;

            case TutorialWindowBase.eStatus.NONE:
            break;

            default:
            break;
        }
        return true;
    }

    private void RequestTutorialSubWindow()
    {
        // Builds a one-item present with type 3 and count 1; it is used both for the displayed
        // name and later for the addPresent request.
        m_tutorial_present_item = new itemDataList[1];
        m_tutorial_present_item[0] = new itemDataList();
        m_tutorial_present_item[0].itemType = 3;
        m_tutorial_present_item[0].itemId = "ITM00004";
        m_tutorial_present_item[0].itemCount = 1;
        // The display name comes from the ItemDataManager on the MainSystem object, looked up by
        // item type and id.
        string item_name = GameObject.Find("MainSystem").GetComponent<ItemDataManager>().GetItemListEntity((int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId).m_name;
        m_tutorial_sub_window.SetItemName(item_name);
        m_tutorial_sub_window.SetItemNum(m_tutorial_present_item[0].itemCount);
        m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
    }

    private bool UpdateTutorialSubWindow()
    {
        TutorialWindowBase.eStatus sub_satus = m_tutorial_sub_window.UpdateSub();

        switch (sub_satus)
        {
            case TutorialWindowBase.eStatus.FADEOUT:
			case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
            return false;

            case TutorialWindowBase.eStatus.NONE:
            break;

            default:
            break;
        }
        return true;
    }

    private void RequestTutorialNetwork()
    {
        // A new addPresent is created on each call, so a retry from OnGUI sends a fresh request
        // instead of reusing the failed one.
        m_add_present_api = new addPresent();

        // ユーザーＩＤ取得
        string userid = m_user_id;

        // アイテム数計算
        uint item_num = (uint)m_tutorial_present_item.Length;

        m_add_present_api.request(userid, m_tutorial_present_type_id, item_num, m_tutorial_present_item);

        m_ui_connecting.StartDispConnecting();
    }

    private bool UpdateTutorialNetwork()
    {
        if (!m_add_present_api.isComplete())
        {
            return false;
        }
        if (m_add_present_api.isError())
        {
            m_error_code = m_add_present_api.GetErrorCode;
            m_error_mes = m_add_present_api.GetErrorMessage;
            m_status = eStatus.NET_ERROR;
            m_back_status = eStatus.TUTORIAL_3;
            m_ui_connecting.EndDisp();
            // Also returns false on error; since the state has already moved to NET_ERROR,
            // UpdateTutorial_3 does not advance.
            return false;
        }

        m_ui_connecting.EndDisp();

        // The one-time flag is set only after the grant succeeds, and RequestSetTutorialNetwork
        // then reads the updated flags.
        m_score_mng.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Information);
        return true;
    }

    private void RequestSetTutorialNetwork()
    {
        // API発行
        setTutorialData.requestData request;
        request = new setTutorialData.requestData();
        request.userId = m_user_id;
        // Both values are read after SetEndTutorialOnce, so the saved flags include the
        // Information tutorial.
        request.tutorialStep = (uint)m_score_mng.TutorialStateAdvance;
        request.tutorialFlag = (uint)m_score_mng.TutorialStateOnce;

        m_api_tutorial = new setTutorialData();
        m_api_tutorial.request(request);
        m_ui_connecting.StartDispConnecting();
    }

    private bool UpdateSetTutorialNetwork()
    {
        // Keeps returning false until the request completes; on error it records NET_ERROR with
        // TUTORIAL_4 as the retry state.
        if (m_api_tutorial.isComplete())
        {
            if (m_api_tutorial.isError())
            {
                m_error_code = m_api_tutorial.GetErrorCode;
                m_error_mes = m_api_tutorial.GetErrorMessage;
                m_status = eStatus.NET_ERROR;
			    m_back_status = eStatus.TUTORIAL_4;
                m_ui_connecting.EndDisp();
                CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode);
                return false;
            }
            else
            {
                m_ui_connecting.EndDisp();
                return true;
            }
        }
        return false;
    }

        

	/**
	 * @brief 通信エラー表示
	 */
	void OnGUI() {
		// Runs on every GUI event; the error dialog is drawn only in NET_ERROR.
		if (m_status != eStatus.NET_ERROR) {
			return;
		}

		// セーブ確認ウインドウが表示されている場合は、通信エラーは表示しない
		if (QuitSaveBehaviour.GetInstance().DispWindow) {
			return;
		}
		// When NetworkErrorDisp returns true, the request belonging to m_back_status is reissued
		// and the state returns to it.
		if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes)) {
			switch(m_back_status) {
			case eStatus.INIT: // リトライ
				m_api_news_list.request(m_user_id);
				break;
			case eStatus.INIT2:
				m_api_present_list.request(m_user_id, 200, 0);
				break;
			case eStatus.WAIT_READ: // 既読にする
			{
				// Re-reads the active news item, which cannot change while in NET_ERROR because
				// list clicks are ignored outside MAIN.
				newsUserData active_data = m_ui_info.GetActiveNews();
				// API発行
				uint[] ids = new uint[]{ uint.Parse(active_data.UniqueId) };
				m_api_news_read.request(m_user_id, ids);
			}
				break;
			case eStatus.WAIT_RECEIVE: // 受け取る
			{
				presentList active_data = m_ui_info.GetActivePresent();
				// API発行
				m_api_receive.request(m_user_id, active_data.presentId, 0);
			}
			break;
            case eStatus.TUTORIAL_3:
                RequestTutorialNetwork();
                break;
            case eStatus.TUTORIAL_4:
                RequestSetTutorialNetwork();
                break;
			default:
				break;
			}
			// Returning to the waiting state and showing the indicator again reverses the EndDisp
			// made when the error was recorded.
			m_status = m_back_status;
			m_ui_connecting.StartDispConnecting();
		}
	}

	/**
	 * @brief お知らせソート関数
	 * @param[in] i_l 比較左
	 * @param[in] i_r 比較右
	 * @note ソート条件
	 *		1.日付
	 *		(3.既読)
	 *		3.データid
	 */
	private static int SortDataNews(newsUserData i_l, newsUserData i_r) {
		// Orders by Date in descending order with empty dates last. For example, with two
		// non-empty dates the larger string comes first, and an empty Date is placed after any
		// non-empty one.
		string val_l = i_l.Date;
		string val_r = i_r.Date;
		// 片方空なら逆転
		if (val_l == String.Empty && val_r == String.Empty) {
			return 0;
		} else if (val_l == String.Empty) {
			return 1;
		} else if (val_r == String.Empty) {
			return -1;
		}
		// 文字列比較で正逆
		if (0 < val_l.CompareTo(val_r)) {
			return -1;
		}
		if (0 < val_r.CompareTo(val_l)) {
			return 1;
		}
		return 0;
	}

	/**
	 * @brief プレゼントソート関数
	 * @param[in] i_l 比較左
	 * @param[in] i_r 比較右
	 * @note ソート条件
	 *		1.日付
	 *		3.データid
	 */
	private static int SortDataPresent(presentList i_l, presentList i_r) {
		// Same ordering as SortDataNews, applied to receiptDate.
		string val_l = i_l.receiptDate;
		string val_r = i_r.receiptDate;
		// 片方空なら逆転
		if (val_l == String.Empty && val_r == String.Empty) {
			return 0;
		} else if (val_l == String.Empty) {
			return 1;
		} else if (val_r == String.Empty) {
			return -1;
		}
		// 文字列比較で正逆
		if (0 < val_l.CompareTo(val_r)) {
			return -1;
		}
		if (0 < val_r.CompareTo(val_l)) {
			return 1;
		}
		return 0;
	}
}
