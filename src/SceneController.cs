/*
 * Runs a startup scene as a per-frame state machine. Awake fills a delegate table indexed by
 * eStatus, and Update calls the entry for the current m_status unless the quit handler takes the
 * frame. The normal path fades in, fetches startup news for members, shows it in the UIStartUpInfo
 * web window after a delay, then fades out, requests the login bonus and loads a result scene.
 * While the tutorial is unfinished, GotoNextStatus instead routes through the prologue, the
 * tutorial intro and saving tutorial progress, or loads a tutorial scene. Network failures wait in
 * NETWORK_ERROR until OnGUI restores the stored retry state, and ClickButton and ClickButtonSkip
 * change state from outside Update.
 */
using UnityEngine;
public class SceneController : MonoBehaviour
{
	/// <summary>
	/// Values are also indexes into m_update_main, so NUM must stay last because it sizes the
	/// table, and any new state needs a handler assigned in Awake before Update can dispatch it.
	/// </summary>
	public enum eStatus
	{
		FADEIN=0,		//	フェードイン
		REQUEST_NEWS,	//	お知らせ中身取得リクエスト送信
		WAIT_NEWS,		//	お知らせ中身レスポンス待ち
		INFO_IN,		//	お知らせイン
		MAIN,			//	お知らせメイン

		INFO_OUT,		//	お知らせアウト
		FADEOUT,		//	フェードアウト

		REQUEST_LOGINBONUS,
		WAIT_LOGINBONUS,
		FAIL_LOGINBONUS,

		GOTO_NEXT,

		TUTORIAL_INTRO,

		TUTORIAL_REQUEST,

		TUTORIAL_WAIT,

		PROLOGUE_FADE,

		PROLOGUE,

		NETWORK_ERROR,

		RANK_IN,
		RANK_MAIN,
		RANK_OUT,

		NUM,
	}

	private delegate void UpDateMain();

	private eStatus						m_status;
	/// <summary>
	/// State that OnGUI restores once the error dialog returns true; it is always set together with
	/// m_error_code and m_error_mes just before entering NETWORK_ERROR.
	/// </summary>
	private eStatus						m_retry_status;
	private UpDateMain[]				m_update_main;
	private	string						m_error_mes = string.Empty;	
	private int							m_error_code;
	private ScreenManager 				m_screen ;
	private SoundManager 				m_sound ;							//	サウンドマネージャークラス
	/// <summary>
	/// Shared by INFO_IN, FADEOUT and RANK_IN: each adds Time.deltaTime until it exceeds
	/// m_wait_time, so at 60 fps a 2.0 second wait takes just over 120 frames.
	/// </summary>
	private float						m_timer;
	private float						m_wait_time		= 2.0f;				//	待機タイム
	/// <summary>
	/// Marks that the delay has passed; it and m_timer are cleared only on the no-news branch of
	/// INFO_IN and when INFO_OUT or RANK_OUT finish, which is what lets FADEOUT start its own wait
	/// from zero.
	/// </summary>
	private bool						m_timer_flag;
	/// <summary>
	/// Set only by ClickButtonSkip and not cleared after Awake; UpdatePrologue treats it the same
	/// as a finished scroll.
	/// </summary>
	private bool						m_skip_flag;
	private UIStartUpInfo 				m_ui_info ;							//	お知らせ画面クラス
	private TutorialTitleWindow 		m_tutorial_window; 					// チュートリアルウィンドウ
	private setTutorialData				m_api_tutorial;

	private LoginBonusAPIManager		m_login_bonus_api_manager;

	private getStartupNews				m_api_startup_news;
	private getStartupNews.responseData	m_startup_news_data;
	private UIConnecting 				m_ui_connecting ;
	private UIQuit 						m_ui_quit ;
	private Prologue					m_prologue;

//	初期化処理
	void Awake()
	{
		m_status = eStatus.FADEIN ;
		m_timer = 0.0f;
		m_timer_flag = false;
		m_skip_flag = false;

		// Sized by NUM so every eStatus value up to RANK_OUT has a slot.
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.FADEIN]      = new UpDateMain(UpdateFadein);
		m_update_main[(int)eStatus.REQUEST_NEWS]= new UpDateMain(UpdateRequestNews);
		m_update_main[(int)eStatus.WAIT_NEWS]   = new UpDateMain(UpdateWaitNews);
		m_update_main[(int)eStatus.INFO_IN]     = new UpDateMain(UpdateInfoIn);
		m_update_main[(int)eStatus.MAIN]        = new UpDateMain(UpdateMain);

		m_update_main[(int)eStatus.INFO_OUT]    = new UpDateMain(UpdateInfoOut);
		m_update_main[(int)eStatus.FADEOUT]     = new UpDateMain(UpdateFadeout);
		
		m_update_main[(int)eStatus.REQUEST_LOGINBONUS]   = new UpDateMain(UpdateRequestLoginBonus);
		m_update_main[(int)eStatus.WAIT_LOGINBONUS]   = new UpDateMain(UpdateWaitLoginBonus);
		m_update_main[(int)eStatus.FAIL_LOGINBONUS]  = new UpDateMain(UpdateFailLoginBonus);

		m_update_main[(int)eStatus.GOTO_NEXT]   =  new UpDateMain(UpdateGotoNext);

		m_update_main[(int)eStatus.TUTORIAL_INTRO]   =  new UpDateMain(UpdateTutorialIntro);

		m_update_main[(int)eStatus.TUTORIAL_REQUEST]   =  new UpDateMain(UpdateTutorialRequest);

		m_update_main[(int)eStatus.TUTORIAL_WAIT]   =  new UpDateMain(UpdateTutorialWait);

		m_update_main[(int)eStatus.PROLOGUE_FADE]   =  new UpDateMain(UpdatePrologueFade);

		m_update_main[(int)eStatus.PROLOGUE]   =  new UpDateMain(UpdatePrologue);

		m_update_main[(int)eStatus.NETWORK_ERROR]  = new UpDateMain(UpdateNetWorkError);

		m_update_main[(int)eStatus.RANK_IN]     = new UpDateMain(UpdateRankIn);
		// RANK_MAIN shares the empty handler; it is left only through ClickButton.
		m_update_main[(int)eStatus.RANK_MAIN]     = new UpDateMain(UpdateMain);
		m_update_main[(int)eStatus.RANK_OUT]    = new UpDateMain(UpdateRankOut);
	}

	//	スタート
	void Start()
	{
		m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;	//	スクリーン強制取得
		m_sound = SoundManager.GetInstance();		//	サウンドマネージャー取得

		m_tutorial_window =  GameObject.Find("TutorialSystem").GetComponent("TutorialTitleWindow") as TutorialTitleWindow; 
		m_tutorial_window.Initialize();

		m_ui_info = GameObject.Find("System/Scene").GetComponent("UIStartUpInfo") as UIStartUpInfo;
		m_ui_info.Initialize();

		m_login_bonus_api_manager = new LoginBonusAPIManager();
		m_login_bonus_api_manager.Initialize();

		m_api_startup_news = new getStartupNews();

		m_ui_connecting = GetComponent("UIConnecting") as UIConnecting;
		m_ui_connecting.Initialize();

		m_ui_quit = GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();

		m_prologue = GetComponent<Prologue>();
		m_prologue.Initialize();

		// Starts the screen fade that UpdateFadein polls before the news request begins.
		m_screen.Fadein();
	}

	//	機能更新
	void  Update()
	{
		// 終了関連
		if(m_ui_quit.UpdateQuit())
		{
			// A true result from UpdateQuit skips the state handler, so no state advances on that
			// frame.
			return;
		}
		m_update_main[(int)m_status]();
	}

	//	フェードインチェック
	private void UpdateFadein()
	{
		if(!m_screen.IsPlaying()){
			m_status = eStatus.REQUEST_NEWS;
		}
	}

	//	お知らせ取得
	private void UpdateRequestNews()
	{
		//会員仕様ではなければ、リクエストを飛ばさない
		if(!GameDataManager.GetInstance().MembershipFlag)
		{
			// Non-members get a local response with isExist 0, so INFO_IN skips the window and
			// calls GotoNextStatus after the delay.
			m_startup_news_data = new getStartupNews.responseData();
			m_startup_news_data.isExist = 0;
			m_status = eStatus.INFO_IN;
			return;
		}

		m_api_startup_news.request();
		// Switching to WAIT_NEWS in the same frame keeps the request from being sent again on the
		// next frame.
		m_status = eStatus.WAIT_NEWS;
		m_ui_connecting.StartDispConnecting();
	}

	//	お知らせ取得レスポンス待ち
	private void UpdateWaitNews()
	{
		if (!m_api_startup_news.isComplete())
		{
			return;
		}
		// The connecting indicator is hidden on both success and error.
		m_ui_connecting.EndDisp();

		if (m_api_startup_news.isError())
		{
			CustomDebug.Log("[E] getStartupNews : " + (eErrorCode)m_api_startup_news.GetErrorCode);

			m_error_code = m_api_startup_news.GetErrorCode;
			m_error_mes = m_api_startup_news.GetErrorMessage;
			// Retrying REQUEST_NEWS sends a fresh request after the dialog closes.
			m_retry_status = eStatus.REQUEST_NEWS;
			m_status = eStatus.NETWORK_ERROR;
			return;
		}
		m_startup_news_data = m_api_startup_news.getResponse();
		CustomDebug.Log("[I] getStartupNews : " + m_startup_news_data.isExist);
		m_status = eStatus.INFO_IN;
	}

	//	お知らせウィンドウインアニメ
	private void UpdateInfoIn()
	{
		// Phase one waits out m_wait_time and, on the frame it passes, either opens the window and
		// loads the server address joined with the response url, or resets the timer and leaves
		// via GotoNextStatus; phase two polls the in animation.
		if(!m_timer_flag)
		{
			m_timer += Time.deltaTime;

			if(m_wait_time < m_timer)
			{
				m_timer_flag = true;

				//お知らせ情報が登録されていなければ、次シーンに移る
				if(m_startup_news_data.isExist == 1)
				{
					m_ui_info.StartInfo();
					string serverAddress = GlobalDefine.GetInstance().ServerAddress;
					string url 			 = string.Empty;
					url = serverAddress + m_startup_news_data.url;
					m_ui_info.LoadWebViewURL(url);
					CustomDebug.Log("URL : "+ m_startup_news_data.url);
				}else{
					m_timer = 0.0f;
					m_timer_flag = false;
					GotoNextStatus();
					return;
				}
			}
			return;
		}

		//ウェイト
		if(m_ui_info.IsEndInAnim())
		{
			// Forces full alpha because the animations can finish before IncrementAlpha reaches 1.
			m_ui_info.SetAlpha(1.0f, string.Empty);
			m_status = eStatus.MAIN;
		}
	}

	//	何もしない
	private void UpdateMain()
	{
	}

	//	お知らせウィンドウアウトアニメ
	private void UpdateInfoOut()
	{
		if(m_ui_info.IsEndOutAnim())
		{
			m_timer = 0.0f;
			m_timer_flag = false;
			m_ui_info.SetAlpha(0.0f, string.Empty);
			GotoNextStatus();
		}
	}

	//	フェードアウト
	private void UpdateFadeout()
	{
		// Same two-phase wait as INFO_IN: the delay first, then the screen fade, then the login
		// bonus request once the fade stops playing.
		if(!m_timer_flag)
		{
			m_timer += Time.deltaTime;

			if(m_wait_time < m_timer)
			{
				m_timer_flag = true;
				m_screen.Fadeout();
			}
			return;
		}

		if(!m_screen.IsPlaying())
		{
			m_status = eStatus.REQUEST_LOGINBONUS;
		}		
	}

	private void UpdateRequestLoginBonus()
	{
		// Non-members skip the login bonus API and go straight to GOTO_NEXT.
		if(!GameDataManager.GetInstance().MembershipFlag)
		{
			m_status = eStatus.GOTO_NEXT;
			return;
		}

		// UpdateLoginBonus runs on every frame in this state; the state moves on only once the
		// manager reports completion or an error.
		m_login_bonus_api_manager.UpdateLoginBonus();

		// 多重リクエストを防ぐために、即座に次のステータス処理に書き換えるロジックは避ける
		if(m_login_bonus_api_manager.IsCompleteUpdateLoginBonus() || m_login_bonus_api_manager.IsErrorUpdateLoginBonus())
		{
			m_status = eStatus.WAIT_LOGINBONUS;
		}
	}

	private void UpdateWaitLoginBonus()
	{
		// Any result that is not an error counts as success and goes to GOTO_NEXT.
		if(!m_login_bonus_api_manager.IsErrorUpdateLoginBonus())
		{
			m_status = eStatus.GOTO_NEXT;
			CustomDebug.Log("Result : Login Bonus");
			return;
		}

		eErrorCode errorCode = (eErrorCode)m_login_bonus_api_manager.GetErrorCode();

		CustomDebug.Log("fail Login Bonus:" + errorCode);

		m_error_code   = m_login_bonus_api_manager.GetErrorCode();
		m_error_mes    = m_login_bonus_api_manager.GetErrorMessage();
		// OnGUI also calls Request on the manager when it retries this state.
		m_retry_status = eStatus.REQUEST_LOGINBONUS;
		m_status       = eStatus.NETWORK_ERROR;
	}

	private void UpdateFailLoginBonus()
	{
	}

	// 次のシーンに進む
	private void UpdateGotoNext()
	{
		ScoreManager scoreManager = ScoreManager.GetInstance();
		SaveDataManager saveDataManager = SaveDataManager.GetInstance();

		// Any exception inside this block, whether from loading the saved score or from
		// GotoNextScene, falls back to loading MainMenu.
		try{
		saveDataManager.LoadScore();

		scoreManager.ClearFlag = false;

		// 討伐クエストあり
		if (scoreManager.NextRaidBoss)
		{
			// 討伐クエストあり（討伐クエストなので、第4エリアはない）
			GotoNextScene("BossResult");
		}
		else if (saveDataManager.ScoreData.areaId == 4)
		{
			GotoNextScene("BossResult");
		}
		else
		{
			GotoNextScene("Result");
		}

		}catch(System.Exception)
		{
			GotoNextScene("MainMenu");
		}
	}

	private void GotoNextScene(string i_next_scene)
	{
		string nextScene = i_next_scene;

		// When a login bonus was obtained, the LoginBonus scene loads instead and the real target
		// is stored for it, e.g. a request for Result stores NextScene "Result" and loads
		// "LoginBonus".
		if(m_login_bonus_api_manager.IsGetLoginBonus())
		{
			LoginBonusDataManager.GetInstance().PlayingDays = m_login_bonus_api_manager.GetPlayingDays();
			LoginBonusDataManager.GetInstance().NextScene = nextScene;
			nextScene = "LoginBonus";
		}

		Application.LoadLevel(nextScene);
	}

	// チュートリアル導入部
	private void UpdateTutorialIntro()
	{
		// UpdateSub drives the tutorial window every frame; only NONE records Intro progress and
		// moves on to saving it.
		switch(m_tutorial_window.UpdateSub())
		{
		case TutorialWindowBase.eStatus.FADEOUT:
			break;
		case TutorialWindowBase.eStatus.FADEIN: 
            break;
		case TutorialWindowBase.eStatus.DISP:
            break;
		case TutorialWindowBase.eStatus.NONE:
			// チュートリアル進行度の更新
			ScoreManager score = ScoreManager.GetInstance();
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.Intro;
			m_status = eStatus.TUTORIAL_REQUEST;
			break;
		}
	}

	// チュートリアル設定（API）
	private void UpdateTutorialRequest()
	{
		UnityEngine.Debug.Log ("SceneController UpdateTutorialRequest() come into");
		// チュートリアル進行度（API）
		ScoreManager score = ScoreManager.GetInstance();

        setTutorialData.requestData request;
        request = new setTutorialData.requestData();

		// リクエストの作成
		request.userId		= UserDataManager.GetInstance().UserID;
		request.tutorialStep= (uint)score.TutorialStateAdvance;
		request.tutorialFlag= (uint)score.TutorialStateOnce;

		// 会員判定によって処理を変更
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			// A new API object is created for each attempt, and the wait state polls that
			// instance.
			m_api_tutorial=new setTutorialData();
			m_api_tutorial.request(request);
			m_ui_connecting.StartDispConnecting();
		}
		else
		{
			// Guests store the progress locally, and the wait state polls IsDataSaving instead of
			// an API.
			GuestUserDataManager.GetInstance().SetTutorialData(request);
			GuestUserDataManager.GetInstance().Save(false);
		}

		m_status=eStatus.TUTORIAL_WAIT;
	}
	// チュートリアル設定（API）
	private void UpdateTutorialWait()
	{
		// Set only when the save has finished without error; on an API error the state becomes
		// NETWORK_ERROR and is_update stays false.
		bool is_update = false;

		// 会員判定によって処理を変更
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			if (m_api_tutorial.isComplete())
			{
				m_ui_connecting.EndDisp();

				if (!m_api_tutorial.isError())
				{
					is_update = true;
				}
				else
				{
					m_error_code    = m_api_tutorial.GetErrorCode;
					m_error_mes     = m_api_tutorial.GetErrorMessage;
					m_retry_status  = eStatus.TUTORIAL_REQUEST;
					m_status        = eStatus.NETWORK_ERROR;

					CustomDebug.Log("[W] failed set tutorial request. ErrorCode:"+(eErrorCode)m_api_tutorial.GetErrorCode);
				}
			}
		}else{
			if(!GuestUserDataManager.GetInstance().IsDataSaving)
			{
				is_update = true;
			}
		}

		if(is_update)
		{
			// Going through RANK_OUT reuses its wait for the out animation and its timer reset
			// before GotoNextStatus reads the updated progress.
			m_status = eStatus.RANK_OUT;
		}
	}

	// プロローグフェード
	private void UpdatePrologueFade()
	{
		// フェードアウトが終わったら、プロローグ表示
		if(!m_screen.IsPlaying())
		{
			// フェードイン
			m_screen.Fadein();

			// プロローグ表示イベント発火
			m_prologue.SetVisible(true);
			m_prologue.StartScroll();

			// 状態の変更
			m_status = eStatus.PROLOGUE;
		}
	}

	// プロローグの実行を待機
	private void UpdatePrologue()
	{
		// Either a skip or a finished scroll hides the prologue text, starts the tutorial window
		// and moves to TUTORIAL_INTRO.
		bool is_next_scene = false;

		// スキップ検査
		if(m_skip_flag)
		{
			is_next_scene = true;
		}

		// 終了検査
		if(m_prologue.IsFinishScroll())
		{
			is_next_scene = true;
		}

		// 遷移先があるならば次のシーンへ
		if(is_next_scene)
		{
			// 表示を消す
			m_prologue.SetVisibleText(false);

			m_tutorial_window.StartSub();

			// 状態の変更
			m_status = eStatus.TUTORIAL_INTRO;
		}
	}

	// ネットワークエラーダイアログ表示
	private void UpdateNetWorkError()
	{
		// OnGUIにある
	}
		
	//	ネットワークエラーダイアログ表示
	private void OnGUI()
	{
		// OnGUI can run several times per frame; it acts only in NETWORK_ERROR and while no
		// quit-save window is shown.
		if(m_status != eStatus.NETWORK_ERROR)
		{
			return;
		}
		
		if(QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// A true result restores the saved retry state.
		if(ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
		{
			m_status = m_retry_status;
			if(m_status == eStatus.REQUEST_LOGINBONUS)
			{
				m_login_bonus_api_manager.Request();
			}
		}
	}

	//	下のボタンはクリックされた
	private void ClickButton()
	{
		// Only accepted while a window is fully shown, in MAIN or RANK_MAIN; it starts the out
		// animation and picks INFO_OUT or RANK_OUT to match.
		if(m_status != eStatus.MAIN && m_status != eStatus.RANK_MAIN)
		{
			return;
		}

		// リクエスト中は押下できない
		if(QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		m_ui_info.ClickButtonOk();

		if(m_status == eStatus.MAIN)
		{
			m_status = eStatus.INFO_OUT;
		}else{
			m_status = eStatus.RANK_OUT;
		}

		m_sound.PlaySe(SoundManager.eSound.OK);
	}

	//	スキップボタンが押された
	private void ClickButtonSkip()
	{
		// Acts once; later presses return early.
		if(m_skip_flag)
		{
			return;
		}

		// リクエスト中は押下できない
		if(QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		m_skip_flag = true;

		m_sound.PlaySe(SoundManager.eSound.OK);
	}

	// 遷移先の状態に遷移させる
	private void GotoNextStatus()
	{
		// チュートリアル進行しない場合（通常遷移）
		ScoreManager score = ScoreManager.GetInstance();
		// A finished tutorial takes the normal fade-out path; otherwise the progress value selects
		// the next step, and a value with no case leaves m_status unchanged.
		if(score.IsEndTutorialAdvance())
		{
			// メインメニューフェード
			m_status = eStatus.FADEOUT;
			return;
		}

		switch(score.TutorialStateAdvance)
		{
		case ScoreManager.eTutorialStateAdvance.None:
			// プロローグ想定

			// プロローグフェードへ移動
			m_screen.Fadeout();

			// 処理移行
			m_status = eStatus.PROLOGUE_FADE;
			break;
		case ScoreManager.eTutorialStateAdvance.Intro:
			// 戦闘1想定
			score.AreaNum = 0;
			score.NextTutorial = true;

			Application.LoadLevel("StageInitialize");
			break;
		case ScoreManager.eTutorialStateAdvance.Battle1:
			// 宝箱のチュートリアル
			Application.LoadLevel("Treasure");
			break;
		case ScoreManager.eTutorialStateAdvance.Tresure:
			// 装備のチュートリアル
			Application.LoadLevel("Equip");
			break;
		case ScoreManager.eTutorialStateAdvance.Equip:
			// 戦闘2
			score.AreaNum = 1;
			score.NextTutorial = true;

			Application.LoadLevel("StageInitialize");
			break;
		case ScoreManager.eTutorialStateAdvance.Battle2:
			// 終わり
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			m_status = eStatus.TUTORIAL_REQUEST;
			break;
		}
	}

	//	ランキングウィンドウインアニメ
	private void UpdateRankIn()
	{
		// Same two-phase wait as INFO_IN, but it always opens a fixed ranking page path on the
		// server and has no skip branch.
		if(!m_timer_flag)
		{
			m_timer += Time.deltaTime;

			if(m_wait_time < m_timer)
			{
				m_timer_flag = true;
				m_ui_info.StartInfo();
				string serverAddress = GlobalDefine.GetInstance().ServerAddress;
				string url 			 = string.Empty;
				url = serverAddress + "/data/html/ranking/RANK0100.html";
				m_ui_info.LoadWebViewURL(url);
				CustomDebug.Log("URL : "+ url);
			}
			return;
		}

		//ウェイト
		if(m_ui_info.IsEndInAnim())
		{
			m_ui_info.SetAlpha(1.0f, string.Empty);
			m_status = eStatus.RANK_MAIN;
		}
	}

	//	ランキングウィンドウアウトアニメ
	private void UpdateRankOut()
	{
		// Clears the shared timer before GotoNextStatus so a later FADEOUT waits the full delay
		// again.
		if(m_ui_info.IsEndOutAnim())
		{
			m_timer = 0.0f;
			m_timer_flag = false;
			m_ui_info.SetAlpha(0.0f, string.Empty);
			GotoNextStatus();
		}
	}
}
