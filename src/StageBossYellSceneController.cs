/*
 * Runs the boss "yell" screen as a state machine. Awake fills two delegate tables indexed by
 * eStatus, one with init handlers and one with per-frame handlers, and Update calls the handler
 * for the current m_status each frame. Start first fetches the yell list, then fades in, then
 * either runs a four-step tutorial (window, present window, present request, tutorial-state
 * request) or goes straight to MAIN. Picking a list entry sends a yell, stores the result text,
 * fetches the list again and then shows the sub panel until OK is pressed. A failed request moves
 * to NET_ERROR, where OnGUI shows the error dialog and later returns to the state saved in
 * m_back_status.
 */
using UnityEngine;

/// <summary>
/// ボスにエールシーンコントローラクラス
/// </summary>
public class StageBossYellSceneController : MonoBehaviour
{
	////////////////////////////////////////////////////////////////
	// 定義
	////////////////////////////////////////////////////////////////
	private delegate void InitMainFunc();
	/// <summary>
	/// Handler signature for each entry of the per-frame table; UpdateMain is also the name of a
	/// method of UIStageBossYell called every frame.
	/// </summary>
	private delegate void UpDateMain();

	/// <summary>
	/// ステータス
	/// </summary>
	public enum eStatus
	{
		FADEIN,				// フェードイン
		TUTORIAL_1,			// チュートリアル１
		TUTORIAL_2,			// チュートリアル２
		TUTORIAL_3,			// チュートリアル３
		TUTORIAL_4,			// チュートリアル４
		MAIN,				// メイン
		BACK,				// 戻る
		FADEOUT,			// フェードアウト
		SUB_START,			// サブ開始
		SUB,				// サブ
		SUB_END,			// サブ終了
		GET_YELL_DATA,		// エールデータ取得
		YELLING,			// エール送信
		NET_ERROR,			// ネットワークエラー
		/// <summary>
		/// Count of states, used as the length of both handler tables, so it must stay last and
		/// every state above it needs an entry in each table.
		/// </summary>
		NUM,
	};

	/// <summary>
	/// エラー情報
	/// </summary>
	private int m_error_code;
	/// <summary>
	/// Filled from whichever request failed and handed to ErrorDialog.NetworkErrorDisp in OnGUI.
	/// </summary>
	private string m_error_mes = string.Empty;


	////////////////////////////////////////////////////////////////
	// 変数
	////////////////////////////////////////////////////////////////
	private eStatus m_status;
	private eStatus m_next_status;		// ネットワーク通信後に遷移するステータス
	/// <summary>
	/// State to return to after a network error; InitNetError copies the current status into it,
	/// while the tutorial request checks set it directly.
	/// </summary>
	private eStatus m_back_status;
	private InitMainFunc[] m_init_main;
	private UpDateMain[] m_update_main;
	private ScreenManager m_screen;
	private TimeManager m_time_manager;
	private UserDataManager m_user_data;
	private ScoreManager m_score_manager;
	private GameDataManager m_game_data_manager;
	private SoundManager m_sound_manager;
	private UIStageBossYellConsole m_ui_console;
	private UIStageBossYell m_ui_stage_boss_yell;
	private UIStageBossYellSub m_ui_stage_boss_yell_sub;
	private UIConnecting m_ui_connecting;
	private UIQuit m_ui_quit;
	private string m_next_scene = string.Empty;
	/// <summary>
	/// Last known bomb charge; it stays 0 if the game data manager is missing, and a yell result is
	/// compared against it to pick the success text.
	/// </summary>
	private uint m_cur_bomb_charge = 0;


	//////////////////////////////////////////////////////////////////////////
	// チュートリアル関連 //
	//////////////////////////////////////////////////////////////////////////
	// チュートリアルウィンドウ
	private TutorialWindowMenu m_tutorial_window;
	// チュートリアルサブウィンドウ
	private TutorialSubWindow m_tutorial_sub_window;
	// ぷれぜんとAPIで使用する
	//プレゼント情報
	private addPresent		m_add_present_api;
	//share.cs・・・ぷれぜんと内容物
	private itemDataList[]	m_tutorial_present_item;
	//プレゼントタイプ
	//お試しプレゼント型ID
	private string			m_tutorial_present_type_id = "PRE00027";
	// ステータス更新api
	private setTutorialData m_api_tutorial;
	//////////////////////////////////////////////////////////////////////////
	// チュートリアル関連 //
	//////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// Start replaces this with GET_YELL_DATA, so FADEIN is only the value before Start runs.
		m_status = eStatus.FADEIN;

		/*
		 * 初期化処理を設定
		 */
		m_init_main = new InitMainFunc[(int)eStatus.NUM];
		// Each init handler also writes its own state into m_status, so callers may set m_status
		// either before or through the call.
		m_init_main[(int)eStatus.FADEIN] = InitFadein;
		m_init_main[(int)eStatus.TUTORIAL_1] = InitTutorial_1;
		m_init_main[(int)eStatus.TUTORIAL_2] = InitTutorial_2;
		m_init_main[(int)eStatus.TUTORIAL_3] = InitTutorial_3;
		m_init_main[(int)eStatus.TUTORIAL_4] = InitTutorial_4;
		m_init_main[(int)eStatus.MAIN] = InitMain;
		m_init_main[(int)eStatus.BACK] = InitBack;
		m_init_main[(int)eStatus.FADEOUT] = InitFadeout;
		m_init_main[(int)eStatus.SUB_START] = InitSubStart;
		m_init_main[(int)eStatus.SUB] = InitSub;
		m_init_main[(int)eStatus.SUB_END] = InitSubEnd;
		m_init_main[(int)eStatus.GET_YELL_DATA] = InitGetYellData;
		m_init_main[(int)eStatus.YELLING] = InitYelling;
		m_init_main[(int)eStatus.NET_ERROR] = InitNetError;

		/*
		 * 更新処理を設定
		 */
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		// A state with no entry here would throw when Update indexes the table, so both tables
		// must be filled for every state.
		m_update_main[(int)eStatus.FADEIN] = UpdateFadein;
		m_update_main[(int)eStatus.TUTORIAL_1] = UpdateTutorial_1;
		m_update_main[(int)eStatus.TUTORIAL_2] = UpdateTutorial_2;
		m_update_main[(int)eStatus.TUTORIAL_3] = UpdateTutorial_3;
		m_update_main[(int)eStatus.TUTORIAL_4] = UpdateTutorial_4;
		m_update_main[(int)eStatus.MAIN] = UpdateMain;
		m_update_main[(int)eStatus.BACK] = UpdateBack;
		m_update_main[(int)eStatus.FADEOUT] = UpdateFadeout;
		m_update_main[(int)eStatus.SUB_START] = UpdateSubStart;
		m_update_main[(int)eStatus.SUB] = UpdateSub;
		m_update_main[(int)eStatus.SUB_END] = UpdateSubEnd;
		m_update_main[(int)eStatus.GET_YELL_DATA] = UpdateGetYellData;
		m_update_main[(int)eStatus.YELLING] = UpdateYelling;
		m_update_main[(int)eStatus.NET_ERROR] = UpdateNetError;
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
		//////////////////////////////////////////////////////////////////////////
		// チュートリアル系
		//////////////////////////////////////////////////////////////////////////
		// チュートリアルウィンドウ
		m_tutorial_window =
			GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
		// Both tutorial components are looked up on the same "TutorialSystem" object and must
		// exist there, since neither lookup is null-checked.
		m_tutorial_window.Initialize();
		// チュートリアルサブウィンドウ
		m_tutorial_sub_window =
			GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
		m_tutorial_sub_window.Initialize();
		//////////////////////////////////////////////////////////////////////////
		// システム
		//////////////////////////////////////////////////////////////////////////
		m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		m_user_data = UserDataManager.GetInstance();
		m_time_manager = TimeManager.GetInstance();
		m_score_manager = ScoreManager.GetInstance();
		m_game_data_manager = GameDataManager.GetInstance();
		m_user_data.Initialize();
		m_time_manager.Initialize();
		m_score_manager.Initialize();
		m_ui_console = GetComponent("UIStageBossYellConsole") as UIStageBossYellConsole;
		m_ui_stage_boss_yell = GetComponent("UIStageBossYell") as UIStageBossYell;
		m_ui_stage_boss_yell_sub = GetComponent("UIStageBossYellSub") as UIStageBossYellSub;
		m_ui_connecting = GetComponent<UIConnecting>();
		m_ui_quit = GetComponent<UIQuit>();
		m_ui_console.Initialize();
		m_ui_stage_boss_yell.Initialize();
		m_ui_stage_boss_yell_sub.Initialize();

		// The connecting indicator and quit handler are optional here, and most later uses of
		// m_ui_connecting check for null.
		if (m_ui_connecting != null)
		{
			m_ui_connecting.Initialize();
		}
		if (m_ui_quit != null)
		{
			m_ui_quit.Initialize();
		}

		// お知らせデータを管理しているゲームデータマネージャからボムチャージを取得
		if (m_game_data_manager != null)
		{
			// Copies the stored charge so the first yell result can be compared with it.
			m_cur_bomb_charge = m_game_data_manager.BombCharge;
		}

		m_sound_manager = SoundManager.GetInstance();

		// エールデータリストを取得
		m_status = eStatus.GET_YELL_DATA;
		// The list is fetched before the screen fades in; when the fetch completes,
		// UpdateGetYellData moves to this saved FADEIN state.
		m_next_status = eStatus.FADEIN;
		m_init_main[(int)m_status]();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// バックキー
		if (m_ui_quit.UpdateQuit())
		{
			// While the quit handling reports true, the console, the state handler and the yell UI
			// update are all skipped for that frame.
			return;
		}

		// コンソール更新
		m_ui_console.UpdateConsole();

		// Runs the handler for the current state; handlers may change m_status, which takes effect
		// on the next frame.
		m_update_main[(int)m_status]();
		// メイン更新
		m_ui_stage_boss_yell.UpdateMain();
	}

	/// <summary>
	/// フェードイン初期化
	/// </summary>
	void InitFadein()
	{
		m_screen.Fadein();
		m_status = eStatus.FADEIN;
	}

	/// <summary>
	/// フェードイン更新
	/// </summary>
	void UpdateFadein()
	{
		// Waits for the fade to finish before choosing between the tutorial and the main state.
		if (!m_screen.IsPlaying())
		{
			//////////////////////////////////////////////////////////////////////
			// チュートリアル
			//////////////////////////////////////////////////////////////////////
			if (IsNeedTutorial())
			{
				RequestTutorialWindow();
				m_status = eStatus.TUTORIAL_1;
				m_init_main[(int)m_status]();
				// Console input stays disabled for the whole tutorial and is enabled again in
				// UpdateTutorial_4.
				m_ui_console.SetValidLetter(false);
			}
			else
			{
				m_status = eStatus.MAIN;
				m_init_main[(int)m_status]();
			}
		}
	}

	/// <summary>
	/// チュートリアル１初期化
	/// </summary>
	void InitTutorial_1()
	{
	}

	/// <summary>
	/// チュートリアル１更新
	/// </summary>
	void UpdateTutorial_1()
	{
		// TUTORIAL_1 waits for the first window to close, then opens the present window; the empty
		// init handlers mean these steps set m_status without calling the table.
		if (UpdateTutorialWindow())
		{
			RequestTutorialSubWindow();
			m_status = eStatus.TUTORIAL_2;
		}
	}

	/// <summary>
	/// チュートリアル２初期化
	/// </summary>
	void InitTutorial_2()
	{
	}

	/// <summary>
	/// チュートリアル２更新
	/// </summary>
	void UpdateTutorial_2()
	{
		// When the present window closes, the present request is sent and its completion is polled
		// in TUTORIAL_3.
		if (UpdateTutorialSubWindow())
		{
			RequestTutorialNetwork();
			m_status = eStatus.TUTORIAL_3;
		}
	}

	/// <summary>
	/// チュートリアル３初期化
	/// </summary>
	void InitTutorial_3()
	{
	}

	/// <summary>
	/// チュートリアル３更新
	/// </summary>
	void UpdateTutorial_3()
	{
		// After the present request succeeds, the tutorial-state request is sent; a failure
		// instead moves to NET_ERROR from inside UpdateTutorialNetwork.
		if (UpdateTutorialNetwork())
		{
			RequestSetTutorialNetwork();
			m_status = eStatus.TUTORIAL_4;
		}
	}

	/// <summary>
	/// チュートリアル４初期化
	/// </summary>
	void InitTutorial_4()
	{
	}

	/// <summary>
	/// チュートリアル４更新
	/// </summary>
	void UpdateTutorial_4()
	{
		// Reaching this point means both tutorial requests succeeded; the connecting indicator is
		// hidden and normal input returns.
		if (UpdateSetTutorialNetwork())
		{
			m_ui_connecting.EndDisp();
			m_status = eStatus.MAIN;
			m_init_main[(int)m_status]();
			m_ui_console.SetValidLetter(true);
		}
	}

	/// <summary>
	/// メイン初期化
	/// </summary>
	private void InitMain()
	{
		// ボタン当たり判定オン
		m_ui_stage_boss_yell.SetBtnCollisionFlag(true);

		// ドラッグ無効フラグをセット
		m_ui_stage_boss_yell.SetForceDragDisable(false);

		// MAIN does no per-frame work; it only waits for the button and list callbacks.
		m_status = eStatus.MAIN;
	}

	/// <summary>
	/// メイン更新
	/// </summary>
	private void UpdateMain()
	{
	}

	/// <summary>
	/// 戻る初期化
	/// </summary>
	private void InitBack()
	{
		// ボタン当たり判定オフ
		m_ui_stage_boss_yell.SetBtnCollisionFlag(false);

		// ドラッグ無効フラグをセット
		m_ui_stage_boss_yell.SetForceDragDisable(true);

		m_status = eStatus.BACK;
	}

	/// <summary>
	/// 戻る更新
	/// </summary>
	private void UpdateBack()
	{
		// BACK lasts a single frame: it picks the main menu as the target and starts the fade-out
		// right away.
		m_next_scene = "MainMenu";

		m_status = eStatus.FADEOUT;
		m_init_main[(int)m_status]();
	}

	/// <summary>
	/// フェードアウト初期化
	/// </summary>
	private void InitFadeout()
	{
		m_screen.Fadeout();

		// ボタン当たり判定オフ
		m_ui_stage_boss_yell.SetBtnCollisionFlag(false);

		// ドラッグ無効フラグをセット
		m_ui_stage_boss_yell.SetForceDragDisable(true);

		m_status = eStatus.FADEOUT;
	}

	/// <summary>
	/// フェードアウト更新
	/// </summary>
	private void UpdateFadeout()
	{
		if (!m_screen.IsPlaying())
		{
			// Clears the achievement check type before the scene changes.
			AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_NOTHING;
			// Loads the scene chosen earlier, set only by UpdateBack in this class.
			Application.LoadLevel(m_next_scene);
		}
	}

	////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// サブ開始初期化
	/// </summary>
	private void InitSubStart()
	{
		// サブ開始
		m_ui_stage_boss_yell_sub.StartSub();
		// SUB_START waits in its update handler for the panel's in-animation to end.
		m_status = eStatus.SUB_START;
	}

	/// <summary>
	/// サブ開始更新
	/// </summary>
	private void UpdateSubStart()
	{
		// trueならサブ開始演出終了
		if (m_ui_stage_boss_yell_sub.IsEndInAnim())
		{
			// サブ開始演出終了したらα値を1.0fに設定
			m_ui_stage_boss_yell_sub.SetAlpha(1.0f, string.Empty);

			// ステータスをサブとし、初期化処理を呼ぶ
			m_status = eStatus.SUB;
			// Alpha is forced to full once the animation ends, and then the OK button is enabled
			// in InitSub.
			m_init_main[(int)m_status]();
		}
	}

	/// <summary>
	/// サブ初期化
	/// </summary>
	private void InitSub()
	{
		// OKボタンの当たり判定有効
		m_ui_stage_boss_yell_sub.SetValidOkButtonCollision(true);

		m_status = eStatus.SUB;
	}

	/// <summary>
	/// サブ更新
	/// </summary>
	private void UpdateSub()
	{
	}

	/// <summary>
	/// サブ終了初期化
	/// </summary>
	private void InitSubEnd()
	{
		// Okボタンの処理
		m_ui_stage_boss_yell_sub.ClickButtonOk();
		// OKボタンの当たり判定無効
		m_ui_stage_boss_yell_sub.SetValidOkButtonCollision(false);

		m_status = eStatus.SUB_END;
	}

	/// <summary>
	/// サブ終了更新
	/// </summary>
	private void UpdateSubEnd()
	{
		// trueならサブ終了演出終了
		if (m_ui_stage_boss_yell_sub.IsEndOutAnim())
		{
			// サブ終了演出終了したらα値を0.0に設定
			m_ui_stage_boss_yell_sub.SetAlpha(0.0f, string.Empty);

			// ステータスをメインとし、初期化処理を呼ぶ
			m_status = eStatus.MAIN;
			// After the out-animation the panel is made fully transparent and control returns to
			// MAIN.
			m_init_main[(int)m_status]();
		}
	}

	/// <summary>
	/// エールデータ取得初期化
	/// </summary>
	private void InitGetYellData()
	{
		// OKボタンの当たり判定無効
		m_ui_stage_boss_yell_sub.SetValidOkButtonCollision(false);

		// The OK button stays disabled while the fetch runs so the sub panel cannot be closed
		// mid-request.
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}

		// エールデータ取得開始
		m_ui_stage_boss_yell.StartGetYellData();

		m_status = eStatus.GET_YELL_DATA;
	}

	/// <summary>
	/// エールデータ取得更新
	/// </summary>
	private void UpdateGetYellData()
	{
		// エラーが発生したかどうか
		if (m_ui_stage_boss_yell.IsGetYellDataError())
		{
			// The error code is cast to eErrorCode only so the log shows its name.
			CustomDebug.Log("[I] GetYellDataList : err_code = " + m_ui_stage_boss_yell.GetGetYellDataErrorCode() + "(" + (eErrorCode)m_ui_stage_boss_yell.GetGetYellDataErrorCode());

			m_error_code = m_ui_stage_boss_yell.GetGetYellDataErrorCode();
			m_error_mes = m_ui_stage_boss_yell.GetGetYellDataErrorMessage();

			// m_status is still GET_YELL_DATA here, so InitNetError saves it as the state to
			// retry.
			InitNetError();
		}
		// エールデータリストの取得終了
		else if (m_ui_stage_boss_yell.IsGetYellDataAllComplete())
		{
			CustomDebug.Log("[I] GetYellDataList : All Complete.");

			if (m_ui_connecting != null)
			{
				m_ui_connecting.EndDisp();
			}

			// The list view is refreshed only after every part of the fetch is complete.
			m_ui_stage_boss_yell.UpdateYellDataList();

			// ネットワーク通信後に遷移するステータス
			m_status = m_next_status;
			// Goes to FADEIN after the first fetch, or to SUB_START after a yell, since
			// ClickButtonList sets m_next_status to SUB_START.
			m_init_main[(int)m_status]();


		}
		// 取得中
		else
		{
		}
	}

	/// <summary>
	/// エール送信初期化
	/// </summary>
	void InitYelling()
	{
		// OKボタンの当たり判定無効
		m_ui_stage_boss_yell_sub.SetValidOkButtonCollision(false);

		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}

		// 送信開始
		m_ui_stage_boss_yell.StartYelling();

		m_status = eStatus.YELLING;
	}

	/// <summary>
	/// エール送信更新
	/// </summary>
	void UpdateYelling()
	{
		// エラーが発生したかどうか
		if (m_ui_stage_boss_yell.IsYellingError())
		{
			// The error code is cast to eErrorCode only so the log shows its name.
			CustomDebug.Log("[I] Yelling : err_code = " + m_ui_stage_boss_yell.GetYellingErrorCode() + "(" + (eErrorCode)m_ui_stage_boss_yell.GetYellingErrorCode() + ")");

			m_error_code = m_ui_stage_boss_yell.GetYellingErrorCode();
			m_error_mes = m_ui_stage_boss_yell.GetYellingErrorMessage();

			InitNetError();
		}
		// 終了
		else if (m_ui_stage_boss_yell.IsYellingEnd())
		{
			CustomDebug.Log("[I] Yelling : Complete.");

			UIStageBossYell.sYellResult result = m_ui_stage_boss_yell.GetYellResult();

			// 成功
			if (result.b_result)
			{
				// ボムチャージがある場合
				if (result.after_bomb_charge != m_cur_bomb_charge)
				{
					// For example, with a stored charge of 3 and a result of 5, the panel text
					// gets 3 and 5 and the stored charge becomes 5.
					uint before_bomb_charge = m_cur_bomb_charge;
					m_cur_bomb_charge = result.after_bomb_charge;

					// お知らせデータを管理しているゲームデータマネージャにボムチャージ数を設定
					if (m_game_data_manager != null)
					{
						m_game_data_manager.BombCharge = m_cur_bomb_charge;
					}

					// エール成功メッセージのセット
					m_ui_stage_boss_yell_sub.SetSuccessText(result.target_name, before_bomb_charge, m_cur_bomb_charge);
				}
				// ボムチャージが無い場合
				else
				{
					// Same charge before and after the yell, so only the target name is shown.
					m_ui_stage_boss_yell_sub.SetSuccessNoChargeText(result.target_name);
				}
			}
			// 失敗
			else
			{
				// エール失敗メッセージのセット
				m_ui_stage_boss_yell_sub.SetFailedText(result.target_name);
			}

			if (m_ui_connecting != null)
			{
				m_ui_connecting.EndDisp();
			}

			// エールデータ取得ステータスを経由の戻る
			m_status = eStatus.GET_YELL_DATA;
			// The yell result text is set now but shown later: the list is fetched again, and that
			// fetch ends in SUB_START, which opens the panel.
			m_init_main[(int)m_status]();
		}
		// 取得中
		else
		{
		}
	}

	/// <summary>
	/// ネットワークエラー初期化
	/// </summary>
	private void InitNetError()
	{
		if (m_ui_connecting != null)
		{
			m_ui_connecting.EndDisp();
		}

		// 通信処理を開始したステータスを保存
		m_back_status = m_status;

		// InitNetError is called directly instead of through the table, and it must run before
		// m_status changes so the right state is saved.
		m_status = eStatus.NET_ERROR;
	}

	/// <summary>
	/// ネットワークエラー更新
	/// </summary>
	private void UpdateNetError()
	{
		// OnGUI()で処理する
	}

	////////////////////////////////////////////////////////////////
	// コールバック関数 //
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// ボタン押下時コールバック
	/// </summary>
	/// <param name="obj"></param>
	private void ClickButton(GameObject obj)
	{
		//============================================================
		// 終了確認ダイアログ表示中の操作を無効にする
		//============================================================
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			// Button presses are ignored while the quit dialog is shown.
			return;
		}


		switch (obj.name)
		{
			// 戻る
			case "Btn_Back":
				// Back is handled in whatever state is current, since no status check comes before
				// it.
				m_status = eStatus.BACK;
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
				m_init_main[(int)m_status]();
				break;
			// Okボタン
			case "Btn_Ok":
				// OK only closes the panel when it is fully open, so presses during its animations
				// do nothing.
				if (m_status == eStatus.SUB)
				{
					m_status = eStatus.SUB_END;
					m_init_main[(int)m_status]();
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// エールリストボタン押下時コールバック
	/// </summary>
	/// <param name="obj"></param>
	private void ClickButtonList(GameObject obj)
	{
		//============================================================
		// 終了確認ダイアログ表示中の操作を無効にする
		//============================================================
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}


		// trueならエールを送信する
		bool b = m_ui_stage_boss_yell.ClickList(obj);

		// ClickList returns true when the pressed entry should send a yell.
		if (b)
		{
			// 送信ステータスに移行
			m_status = eStatus.YELLING;
			// 送信終了時にサブ開始ステータスに移行する
			m_next_status = eStatus.SUB_START;
			// The yell starts now; after it ends, the list fetch finishes in SUB_START because of
			// the value set just above.
			m_init_main[(int)m_status]();
		}
	}

	/// <summary>
	/// OnGUI
	/// </summary>
	void OnGUI()
	{
		// OnGUI draws only during a network error, and also holds off while the quit dialog is
		// shown.
		if (m_status != eStatus.NET_ERROR)
		{
			return;
		}

		//============================================================
		// 終了確認ダイアログ表示中の操作を無効にする
		//============================================================
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}


		// When the dialog returns true, the failed work is retried and the saved state is
		// restored.
		if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
		{
			switch (m_back_status)
			{
				//------------------------

				case eStatus.GET_YELL_DATA:
					// A list fetch is resumed through the yell UI's retry call instead of a fresh
					// start.
					m_ui_stage_boss_yell.RetryGetYellData();

					if (m_ui_connecting != null)
					{
						m_ui_connecting.StartDispConnecting();
					}
				break;

				//------------------------

				case eStatus.YELLING:
					// A failed yell is simply sent again with StartYelling.
					m_ui_stage_boss_yell.StartYelling();

					if (m_ui_connecting != null)
					{
						m_ui_connecting.StartDispConnecting();
					}
				break;

				//------------------------
				default:
				// Tutorial states need no call here: restoring TUTORIAL_2 or TUTORIAL_3 lets that
				// state's update handler send its request again once its check passes.
				break;
			}

			// ステータスを戻す
			m_status = m_back_status;
		}
	}

	////////////////////////////////////////////////////////////////
	// チュートリアル //
	////////////////////////////////////////////////////////////////
	private bool IsNeedTutorial()
	{
		// True when the one-time yell tutorial has not been marked done in the score manager.
		return m_score_manager.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.Yell);
	}

	private void RequestTutorialWindow()
	{
		// チュートリアルウィンドウ起動
		m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_YELL);
		m_tutorial_window.StartSub();
	}

	private bool UpdateTutorialWindow()
	{
		// Returns false while the window is fading in, shown or fading out; any other status,
		// including NONE, counts as finished.
		switch (m_tutorial_window.UpdateSub())
		{
		case TutorialWindowBase.eStatus.DISP:
		case TutorialWindowBase.eStatus.FADEIN:
		case TutorialWindowBase.eStatus.FADEOUT:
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
		// Builds the single present item, which is shown in the sub window and later sent with the
		// present request.
		m_tutorial_present_item = new itemDataList[1];
		m_tutorial_present_item[0] = new itemDataList();
		m_tutorial_present_item[0].itemType = 3;
		m_tutorial_present_item[0].itemId = "ITM00004";
		m_tutorial_present_item[0].itemCount = 1;


		// Item name lookup on the "MainSystem" object, using the item type and id set above.
		string item_name = GameObject.Find ("MainSystem").GetComponent<ItemDataManager> ().GetItemListEntity ((int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId).m_name;
		m_tutorial_sub_window.SetItemName(item_name);
		m_tutorial_sub_window.SetItemNum(m_tutorial_present_item[0].itemCount);
		// The present type id is passed to the window here and sent again in
		// RequestTutorialNetwork.
		m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
	}

	/// <summary>
	/// Same rule as UpdateTutorialWindow, applied to the present window.
	/// </summary>
	private bool UpdateTutorialSubWindow()
	{
		switch (m_tutorial_sub_window.UpdateSub())
		{
		case TutorialWindowBase.eStatus.DISP:
		case TutorialWindowBase.eStatus.FADEIN:
		case TutorialWindowBase.eStatus.FADEOUT:
			return false;

		case TutorialWindowBase.eStatus.NONE:
			break;

		default:
			break;
		}

		return true;
	}

	/// <summary>
	/// プレゼント取得リクエスト
	/// </summary>
	private void RequestTutorialNetwork()
	{
		//プレゼント取得 //////////////////////////////////////////////////////////////////////////
		//プレゼントAPI
		m_add_present_api = new addPresent();
		
		//引数
		string playerID = UserDataManager.GetInstance().UserID;
		// Count equals the array length, 1 for the array built in RequestTutorialSubWindow.
		uint itemCount = (uint)m_tutorial_present_item.Length;
		m_add_present_api.request(playerID, m_tutorial_present_type_id, itemCount, m_tutorial_present_item);

		m_ui_connecting.StartDispConnecting();
	}

	/// <summary>
	/// プレゼント取得 更新
	/// </summary>
	/// <returns>true&完了</returns>
	private bool UpdateTutorialNetwork()
	{
		//通信中なら
		if (m_add_present_api.isComplete() == false)
		{
			// Keeps TUTORIAL_3 polling until the request completes.
			return false;
		}

		//エラーなら
		if ( m_add_present_api.isError() )
		{
			// エラー値を保存
			m_error_code = m_add_present_api.GetErrorCode;
			m_error_mes = m_add_present_api.GetErrorMessage;

			// 通信処理を開始したステータスを決めて遷移
			m_back_status = eStatus.TUTORIAL_2;
			// Status is set directly, not through InitNetError, so the saved state is TUTORIAL_2
			// and a retry goes back through the present window check.
			m_status = eStatus.NET_ERROR;

			CustomDebug.Log("[W] failed add present request. ErrorCode:" + (eErrorCode)m_add_present_api.GetErrorCode );
			return false;
		}

		//プレゼント受取済み
		m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Yell);


		// The yell tutorial is marked done only after a successful present request, before the
		// tutorial-state request reads the score manager.
		return true;
	}

	/// <summary>
	/// チュートリアルステータス更新リクエスト
	/// </summary>
	private void RequestSetTutorialNetwork()
	{
		//ステータス取得 //////////////////////////////////////////////////////////////////////////
		//ステータスAPI
		m_api_tutorial = new setTutorialData();
		
		//引数プレイヤーIDを渡す
		setTutorialData.requestData request;
		request = new setTutorialData.requestData();

		request.userId = m_user_data.UserID;
		// These values are read after SetEndTutorialOnce has run in UpdateTutorialNetwork, so any
		// change that call made is included.
		request.tutorialStep = (uint)m_score_manager.TutorialStateAdvance;
		request.tutorialFlag = (uint)m_score_manager.TutorialStateOnce;
		
		//api通信
		m_api_tutorial.request(request);
		
		
		//////////////////////////////////////////////////////////////////////////
		//通信中
		m_ui_connecting.StartDispConnecting();
	}

	/// <summary>
	/// チュートリアルステータス更新 更新
	/// </summary>
	/// <returns>true&完了</returns>
	private bool UpdateSetTutorialNetwork()
	{
		//通信完了
		if( m_api_tutorial.isComplete() )
		{
			// A completed request can still carry an error; the saved state TUTORIAL_3 makes a
			// retry run UpdateTutorialNetwork again and then resend this request.
			if ( m_api_tutorial.isError() )
			{
				// エラー値を保存
				m_error_code = m_api_tutorial.GetErrorCode;
				m_error_mes = m_api_tutorial.GetErrorMessage;

				// 通信処理を開始したステータスを決めて遷移
				m_back_status = eStatus.TUTORIAL_3;
				m_status = eStatus.NET_ERROR;

				CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode );
				return false;
			}
			
		}
		else
		{
			// Returns false while the request is still running or after an error, and true only
			// when it completed without error.
			return false;
		}
		
		return true;
	}
}
