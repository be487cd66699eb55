/*
 * Runs the treasure box screen as a frame-driven state machine. Awake maps every eStatus value to
 * an init and an update handler, Start gathers the scene objects and starts the menu and box-list
 * loads, and Update calls the handler for m_status each frame. A state change sets m_status and
 * then calls that state's init at once, while m_next_status names where a shared step, such as a
 * load or a dialog intro, goes next. Taps reach the same machine through the button callbacks.
 * Members are served by polled request objects, guests by local saved data, and OnGUI runs the
 * error dialog and retry.
 */
using UnityEngine;

/************************************************************************************************/
/*! 
 *  @file   TreasureSceneController.cs
 *  @brief  宝箱画面のコントローラー
 *  @date   2013/07/17
 */
/************************************************************************************************/
public class TreasureSceneController : MonoBehaviour
{
	/************************************************************/
	/*!
	 *  定数定義
	 */
	/************************************************************/
	/*!
	 *  @brief  管理状態
	 */
	public enum eStatus
	{
		/// <summary>
		/// Each value indexes both m_init_main and m_update_main, which Awake fills; NUM is only
		/// their length, so a new state must be added before NUM and given both handlers, or
		/// calling it hits an empty array slot.
		/// </summary>
		FADEIN,								/*!< @brief フェードイン */
		FADEOUT,							/*!< @brief フェードアウト */

		/// <summary>
		/// The tutorial runs TUTORIAL1, then normal MAIN use until the opened item is shown, then
		/// TUTORIAL2A for members or TUTORIAL2B for guests, then TUTORIAL3 and TUTORIAL4, ending in
		/// a fade-out to the "Equip" scene.
		/// </summary>
		TUTORIAL1,							/*!< @brief チュートリアル、宝箱説明 */
		TUTORIAL2A,							/*!< @brief チュートリアル、宝箱の中身の追加 */
		TUTORIAL2B,							/*!< @brief チュートリアル、宝箱の中身の追加 */
		TUTORIAL3,							/*!< @brief チュートリアル、宝箱表示後の説明 */
		TUTORIAL4,							/*!< @brief チュートリアル、宝箱が見えた時の遷移を通常に戻すチェック*/

		MAIN,								/*!< @brief メイン処理 */
		BACK,								/*!< @brief 戻る処理 */

		/// <summary>
		/// The three *_START states share InitSubStart and UpdateSubStart, which read m_status to
		/// choose the dialog content and then move to the paired state stored in m_next_status once
		/// the dialog intro finishes.
		/// </summary>
		SUB_SELL_START,						/*!< @brief 開始 売却 */
		SUB_SELL,							/*!< @brief 販売処理 */

		SUB_NO_KEY_START,					/*!< @brief 開始 キー不足 */
		SUB_NO_KEY,							/*!< @brief キー不足処理 */

		SUB_OPEN_START,						/*!< @brief 開始 開封 */
		SUB_OPEN,							/*!< @brief 開封 */

		SUB_GET_ITEM_IN,					/*!< @brief 宝箱からの入手物 入場 */
		SUB_GET_ITEM,						/*!< @brief 宝箱からの入手物 */

		SUB_END,							/*!< @brief 終了 */

		/// <summary>
		/// These four states always run in this order, and the last one hands over to
		/// SUB_GET_ITEM_IN, so the reward dialog appears only after the box effect has been torn
		/// down.
		/// </summary>
		TREASURE_BOX_OPEN_START_FADEOUT,	/*!< @brief 宝箱開封開始 フェードアウト */
		TREASURE_BOX_OPEN_START_FADEIN,		/*!< @brief 宝箱開封開始 フェードイン */
		TREASURE_BOX_OPEN,					/*!< @brief 宝箱開封中 */
		TREASURE_BOX_OPEN_END_FADEOUT,		/*!< @brief 宝箱開封終了 フェードアウト */

		/// <summary>
		/// The load states finish by entering m_next_status; the sell and get-item loads both pass
		/// through this state, so the box list is refreshed before their follow-up state runs.
		/// </summary>
		TREASURE_DATA_COMMUNICATION,		/*!< @brief 宝箱情報通信 */

		SELL_COMMUNICATION,					/*!< @brief 販売通信 */

		GET_ITEM_COMMUNICATION,				/*!< @brief 入手物通信 */

		GET_MENU,							/*!< @brief メニュー情報通信 */

		GET_ITEM_TUTORIAL,					/*!< @brief チュートリアル時のアイテム付与処理 */

		/// <summary>
		/// Both handlers for this state are empty; OnGUI shows the error dialog while m_status
		/// holds this value and, when the dialog returns true, re-enters m_retry_status.
		/// </summary>
		NETWORK_ERORR,						/*!< @brief ネットワークエラー処理 */

		NUM
	}

	/*!
	 *  @brief  宝箱の種類
	 */
	public enum eTreasureType
	{
		/// <summary>
		/// NONE sits below zero so that BRONZE, SILVER and GOLD take 0, 1 and 2, the same integers
		/// the box-effect switch and the box item ID choice use.
		/// </summary>
		NONE	= -1,
		
		/// <summary>
		/// Bronze is 0, which is also the type the tutorial always opens.
		/// </summary>
		BRONZE,
		SILVER,
		GOLD,
		
		NUM
	}


	// エラーコード
	int m_error_code = 0;
	// エラーメッセージ
	string m_error_mes = string.Empty;
	// 復帰処理
	eStatus m_retry_status;

	/*!
	 *  定数:
	 */
	private const float TREASURE_OPEN_SE_PLAY_ANM_TIME = 0.48f;						//! 開封SEを流し始める時間
	/// <summary>
	/// Counted in seconds by m_elpasedTime during TREASURE_BOX_OPEN only, so the fade-in before it
	/// is not included; at 60 frames per second this is about 120 frames.
	/// </summary>
	public const float OPEN_TREASURE_BOX_TIME = 2.0f;								//! 宝箱開封時間

	/************************************************************/

	private delegate void InitMainFunc();				//!< 初期処理の関数の型
	private delegate void UpDateMain();					//!< メイン処理の関数の型

	/// <summary>
	/// Before any call of m_init_main[(int)m_status]() this must already hold the target state,
	/// since some init handlers, such as InitSubStart, read it instead of setting it.
	/// </summary>
	private eStatus m_status;							//!< 現在の状態
	/// <summary>
	/// Set to FADEIN in Start, to SUB_END by a sell confirm and to TREASURE_BOX_OPEN_START_FADEOUT
	/// by an open confirm; UpdateTreasureDataCommunication and UpdateSubStart jump to it.
	/// </summary>
	private eStatus m_next_status;						//!< 次の状態
	
	// 処理関数
	private InitMainFunc[] m_init_main;					//!< 状態対応初期関数配列
	private UpDateMain[] m_update_main;					//!< 状態対応処理関数配列

	/// <summary>
	/// Read only by UpdateFadeout; set to "MainMenu" by the back path, "Shop" by the no-key confirm
	/// and "Equip" at the end of the tutorial.
	/// </summary>
	private string m_next_scene		= string.Empty;		//!< 次に遷移するシーンの名前
		
	private string m_user_id		= string.Empty;		//!< ユーザーID

	/// <summary>
	/// Written by InitSellCommunication and InitGetItemCommunication, and read again by their
	/// update handlers for the guest path.
	/// </summary>
	private string m_use_item_id	= string.Empty;		//!< 使ったアイテムのID

	private ScreenManager m_screen;						//!< フェードを管理しているクラス
	private TimeManager m_time_manager;					//!< 時間を管理しているクラス
	private UserDataManager m_user_data;				//!< ユーザーデータを管理しているクラス
	private ScoreManager m_score_manager;				//!< スコアを管理しているクラス

	private UITreasureConsole m_ui_console;				//!< コンソール表示を管理しているクラス
	private UITreasure m_ui_treasure;					//!< 宝箱表示を管理しているクラス
	private UITreasureSub m_ui_treasure_sub;			//!< 宝箱サブウィンドウ表示を管理しているクラス
	private TutorialWindowMenu m_tutorial_window;		//!< チュートリアルのウィンドウを管理するクラス
	private TutorialArrow m_tutorial_arrow;				//!< チュートリアル矢印を管理するクラス
	
	// 宝箱開封演出に使うオブジェクト
	private GameObject			m_open_treasure_box_stage;		//!< シーン内に配置した、宝箱開封演出に必要になる演出物を格納するゲームオブジェクト
	private GameObject			m_bronze_box_obj;					//!< 演出上使う銅箱のゲームオブジェクト
	private Animation			m_bronze_box_anm;					//!< 演出上使う銅箱アニメーション
	private ParticleSystem		m_bronze_box_particle_system;		//!< 演出上使う銅箱パーティクル

	private GameObject			m_silver_box_obj;					//!< 演出上使う銀箱のゲームオブジェクト
	private Animation			m_silver_box_anm;					//!< 演出上使う銀箱アニメーション
	private ParticleSystem		m_silver_box_particle_system;		//!< 演出上使う銀箱パーティクル

	private GameObject			m_gold_box_obj;						//!< 演出上使う金箱のゲームオブジェクト
	private Animation			m_gold_box_anm;						//!< 演出上使う金箱アニメーション
	private ParticleSystem		m_gold_box_particle_system;			//!< 演出上使う金箱パーティクル

	private Animation			m_photon_anm;						//!< 演出上使うフォトンアニメーション
	private ParticleSystem		m_photon_particle_system;			//!< 演出上使うフォトンパーティクル

	private ParticleSystem		m_ray_particle_system;				//!< 演出上使うレイパーティクル

	/// <summary>
	/// Set when the open dialog is confirmed, and used as 0, 1 or 2 to pick which box model plays
	/// and which reward sound sounds; 0 is forced during the tutorial.
	/// </summary>
	private int					m_open_treasure_box_type;				// 今回開く宝箱のタイプ(tTREASURE_BOX_TYPEを使用)
	/// <summary>
	/// Reset to 0 in InitTreasureBoxOpen and grown by Time.deltaTime each frame until it reaches
	/// OPEN_TREASURE_BOX_TIME.
	/// </summary>
	private float				m_elpasedTime;							//!< 宝箱演出時間計測用

	/// <summary>
	/// State of the chosen box's clip, read only for its playback time; it stays null when no box
	/// animation was found, which skips the open sound.
	/// </summary>
	private AnimationState		m_box_anm_state;						//!< 宝箱アニメーション状態
	/// <summary>
	/// Cleared on each effect start so the open sound plays once even though two update handlers
	/// test for it.
	/// </summary>
	private bool				m_play_open_se;							//!< 宝箱開封SE用フラグ


	/*!
	 * @brief スクリーン画像切り替え用.
	 */ 
	private UISprite m_screen_sprite;
	/// <summary>
	/// Taken from the screen panel sprite in Start and put back before ordinary fades, after the
	/// white sprite was used for the effect fades.
	/// </summary>
	private string m_screen_original_sprite_name;
	/// <summary>
	/// Swapped in for the fade-out that ends the box effect and for the fade-in of the reward
	/// dialog, so that hand-over passes through white.
	/// </summary>
	private const string m_screen_white_sprite_name = "Screen_White";

	SoundManager m_snd_manager;

	// 回線接続アイコン
	UIConnecting m_ui_connecting;
	//Quitダイアログ
	UIQuit m_ui_quit;

	// api
	useTreasure				m_api_use_treasure;
	sellItem				m_api_sell_treasure;
	/// <summary>
	/// Filled from the member API response, from the guest data, or with the fixed tutorial item in
	/// InitGetItemTutorial; nulled at each open request so an earlier result is never shown again.
	/// </summary>
	treasureBoxItemData		m_get_item_data;
	addEquipItem			m_api_add_equip_item;



	// チュートリアル
	private setTutorialData		m_api_tutorial;

	// メニューAPI
	private startMainMenu		m_api_menu;


	/*!
	 *  @brief  初期化
	 *  @param  none
	 *  @retval none
	 */
	void Awake()
	{
		// 状態初期化
		m_status = eStatus.FADEIN;
		
		// 初期化用の配列に各状態の初期設定の関数を代入
		m_init_main = new InitMainFunc[(int)eStatus.NUM]; 
		// FADEIN and FADEOUT come first; every other state's handlers are also assigned below, so
		// any eStatus value other than NUM can be dispatched.
		m_init_main[(int)eStatus.FADEIN] = new InitMainFunc(InitFadein);
		m_init_main[(int)eStatus.FADEOUT] = new InitMainFunc(InitFadeout);
		m_init_main[(int)eStatus.TUTORIAL1] = new InitMainFunc(InitTutorial1);
		m_init_main[(int)eStatus.TUTORIAL2A] = new InitMainFunc(InitTutorial2A);
		m_init_main[(int)eStatus.TUTORIAL2B] = new InitMainFunc(InitTutorial2B);
		m_init_main[(int)eStatus.TUTORIAL3] = new InitMainFunc(InitTutorial3);
		m_init_main[(int)eStatus.TUTORIAL4] = new InitMainFunc(InitTutorial4);
		m_init_main[(int)eStatus.MAIN] = new InitMainFunc(InitMain);
		m_init_main[(int)eStatus.BACK] = new InitMainFunc(InitBack);
		m_init_main[(int)eStatus.SUB_SELL_START] = new InitMainFunc(InitSubStart);
		m_init_main[(int)eStatus.SUB_SELL] = new InitMainFunc(InitSubSell);
		m_init_main[(int)eStatus.SUB_NO_KEY_START] = new InitMainFunc(InitSubStart);
		m_init_main[(int)eStatus.SUB_NO_KEY] = new InitMainFunc(InitSubNoKey);
		m_init_main[(int)eStatus.SUB_OPEN_START] = new InitMainFunc(InitSubStart);
		m_init_main[(int)eStatus.SUB_OPEN] = new InitMainFunc(InitSubOpen);
		m_init_main[(int)eStatus.SUB_GET_ITEM_IN] = new InitMainFunc(InitSubGetItemIn);
		m_init_main[(int)eStatus.SUB_GET_ITEM] = new InitMainFunc(InitSubGetItem);
		m_init_main[(int)eStatus.SUB_END] = new InitMainFunc(InitSubEnd);
		m_init_main[(int)eStatus.TREASURE_BOX_OPEN_START_FADEOUT] = new InitMainFunc(InitTreasureBoxOpenStartFadeout);
		m_init_main[(int)eStatus.TREASURE_BOX_OPEN_START_FADEIN] = new InitMainFunc(InitTreasureBoxOpenStartFadein);
		m_init_main[(int)eStatus.TREASURE_BOX_OPEN] = new InitMainFunc(InitTreasureBoxOpen);
		m_init_main[(int)eStatus.TREASURE_BOX_OPEN_END_FADEOUT] = new InitMainFunc(InitTreasureBoxOpenEndFadeout);
		m_init_main[(int)eStatus.TREASURE_DATA_COMMUNICATION] = new InitMainFunc(InitTreasureDataCommunication);
		m_init_main[(int)eStatus.SELL_COMMUNICATION] = new InitMainFunc(InitSellCommunication);
		m_init_main[(int)eStatus.GET_ITEM_COMMUNICATION] = new InitMainFunc(InitGetItemCommunication);
		m_init_main[(int)eStatus.GET_MENU] = new InitMainFunc(InitGetMenu);
		m_init_main[(int)eStatus.GET_ITEM_TUTORIAL] = new InitMainFunc(InitGetItemTutorial);
		m_init_main[(int)eStatus.NETWORK_ERORR] = new InitMainFunc(InitNetworkError);

		// メイン処理用の配列に、各状態のメイン処理の関数を代入
		m_update_main = new UpDateMain[(int)eStatus.NUM]; 
		m_update_main[(int)eStatus.FADEIN] = new UpDateMain(UpdateFadein);
		m_update_main[(int)eStatus.FADEOUT] = new UpDateMain(UpdateFadeout);
		m_update_main[(int)eStatus.TUTORIAL1] = new UpDateMain(UpdateTutorial1);
		m_update_main[(int)eStatus.TUTORIAL2A] = new UpDateMain(UpdateTutorial2A);
		m_update_main[(int)eStatus.TUTORIAL2B] = new UpDateMain(UpdateTutorial2B);
		m_update_main[(int)eStatus.TUTORIAL3] = new UpDateMain(UpdateTutorial3);
		m_update_main[(int)eStatus.TUTORIAL4] = new UpDateMain(UpdateTutorial4);	
		m_update_main[(int)eStatus.MAIN] = new UpDateMain(UpdateMain);
		m_update_main[(int)eStatus.BACK] = new UpDateMain(UpdateBack);
		m_update_main[(int)eStatus.SUB_SELL_START] = new UpDateMain(UpdateSubStart);
		m_update_main[(int)eStatus.SUB_SELL] = new UpDateMain(UpdateSubSell);
		m_update_main[(int)eStatus.SUB_NO_KEY_START] = new UpDateMain(UpdateSubStart);
		m_update_main[(int)eStatus.SUB_NO_KEY] = new UpDateMain(UpdateSubNoKey);
		m_update_main[(int)eStatus.SUB_OPEN_START] = new UpDateMain(UpdateSubStart);
		m_update_main[(int)eStatus.SUB_OPEN] = new UpDateMain(UpdateSubOpen);
		m_update_main[(int)eStatus.SUB_GET_ITEM_IN] = new UpDateMain(UpdateSubGetItemIn);
		m_update_main[(int)eStatus.SUB_GET_ITEM] = new UpDateMain(UpdateSubGetItem);
		m_update_main[(int)eStatus.SUB_END] = new UpDateMain(UpdateSubEnd);
		m_update_main[(int)eStatus.TREASURE_BOX_OPEN_START_FADEOUT] = new UpDateMain(UpdateTreasureBoxOpenStartFadeout);
		m_update_main[(int)eStatus.TREASURE_BOX_OPEN_START_FADEIN] = new UpDateMain(UpdateTreasureBoxOpenStartFadein);
		m_update_main[(int)eStatus.TREASURE_BOX_OPEN] = new UpDateMain(UpdateTreasureBoxOpen);
		m_update_main[(int)eStatus.TREASURE_BOX_OPEN_END_FADEOUT] = new UpDateMain(UpdateTreasureBoxOpenEndFadeout);
		m_update_main[(int)eStatus.TREASURE_DATA_COMMUNICATION] = new UpDateMain(UpdateTreasureDataCommunication);
		m_update_main[(int)eStatus.SELL_COMMUNICATION] = new UpDateMain(UpdateSellCommunication);
		m_update_main[(int)eStatus.GET_ITEM_COMMUNICATION] = new UpDateMain(UpdateGetItemCommunication);
		m_update_main[(int)eStatus.GET_MENU] = new UpDateMain(UpdateGetMenu);
		m_update_main[(int)eStatus.GET_ITEM_TUTORIAL] = new UpDateMain(UpdateGetItemTutorial);
		m_update_main[(int)eStatus.NETWORK_ERORR] = new UpDateMain(UpdateNetworkError);

		// These three request objects are created once and reused for every request; addEquipItem
		// and setTutorialData are created fresh at each request instead.
		m_api_use_treasure			= new useTreasure();
		m_api_sell_treasure			= new sellItem();
		m_api_menu					= new startMainMenu();
	}
	
	/*!
	 *  @brief  開始時処理
	 *  @param  none
	 *  @retval none
	 */
	void Start ()
	{
		// チュートリアル関連
		m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
		// The tutorial window and arrow both come from the "TutorialSystem" object, and the window
		// is initialized here before any tutorial state uses it.
		m_tutorial_window.Initialize();
		m_tutorial_arrow = GameObject.Find("TutorialSystem").GetComponent<TutorialArrow>();

		// 画面演出
		m_screen			= GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		
		// ユーザーデータ
		m_user_data			= UserDataManager.GetInstance();
		// These singletons are initialized further down, after the user ID has been resolved.
		m_time_manager		= TimeManager.GetInstance();
		m_score_manager		= ScoreManager.GetInstance();

		// 回線接続アイコン
		m_ui_connecting = GetComponent("UIConnecting") as UIConnecting;
		m_ui_connecting.Initialize();

		// Quitウィンドウ
		m_ui_quit = GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();

		// Sound
		m_snd_manager = SoundManager.GetInstance();


		// The ID is read from the user data when present; the check below falls back to the
		// singleton whenever the result is null or empty.
		if (m_user_data == null)
		{
			CustomDebug.Log("Shop: Start() : m_user_data==null");
			// If there is no user data, or its ID is empty, the ID comes from UserDataManager.
			m_user_id = null;
		}
		else
		{
			m_user_id = m_user_data.UserID;
		}

		// ユーザーIDがなければ、グローバル定義からコピー
		if (m_user_id == null || m_user_id == string.Empty)
		{
			m_user_id	= UserDataManager.GetInstance().UserID;
		}

		// The three managers are reset here, once per scene start, before any load writes into
		// them.
		m_user_data.Initialize();
		m_time_manager.Initialize();
		m_score_manager.Initialize();

		// 画面演出用変数の初期化		
		GameObject panel_obj = GameObject.Find("Screen/Screen_Camera/Screen_Anchor/Screen_Panel");

		// A missing panel or sprite leaves m_screen_sprite null, and every sprite swap below
		// checks for that, so fades still run without the white swap.
		if (panel_obj != null)
		{
			m_screen_sprite = panel_obj.GetComponentInChildren<UISprite>();
			if (m_screen_sprite != null)
			{
				m_screen_original_sprite_name = m_screen_sprite.spriteName;
			}
		}

		m_ui_console = ( GetComponent("UITreasureConsole") as UITreasureConsole );
		m_ui_treasure = ( GetComponent("UITreasure") as UITreasure );
		m_ui_treasure_sub = ( GetComponent("UITreasureSub") as UITreasureSub );
		
		m_ui_console.Initialize();
		m_ui_treasure.Initialize();
		m_ui_treasure_sub.Initialize();

		// 宝箱開封演出用
		m_open_treasure_box_stage		= GameObject.Find("OpenTreasureBoxStage");
		m_bronze_box_obj				= GameObject.Find("OpenTreasureBoxStage/OpenableTreasurebox");

		if ( m_bronze_box_obj != null )
		{
			Animation[] bronze_anms = m_bronze_box_obj.GetComponentsInChildren<Animation>();
			m_bronze_box_anm = null;
			// Keeps the last child Animation that has a clip; for example, with three children
			// where the second and third have clips, the third one is kept.
			foreach ( Animation anm in bronze_anms )
			{
				if ( anm.clip != null )
				{
					m_bronze_box_anm = anm;
				}
			}
			m_bronze_box_particle_system	= m_bronze_box_obj.GetComponentInChildren<ParticleSystem>();
		}

		m_silver_box_obj				= GameObject.Find("OpenTreasureBoxStage/OpenableTreasureboxSilver");

		if ( m_silver_box_obj != null )
		{
			Animation[] silver_anms = m_silver_box_obj.GetComponentsInChildren<Animation>();
			m_silver_box_anm = null;
			foreach ( Animation anm in silver_anms )
			{
				if ( anm.clip != null )
				{
					m_silver_box_anm = anm;
				}
			}
			m_silver_box_particle_system	= m_silver_box_obj.GetComponentInChildren<ParticleSystem>();
		}

		m_gold_box_obj					= GameObject.Find("OpenTreasureBoxStage/OpenableTreasureboxGold");

		if ( m_gold_box_obj != null )
		{
			Animation[] gold_anms = m_gold_box_obj.GetComponentsInChildren<Animation>();
			m_gold_box_anm = null;
			foreach ( Animation anm in gold_anms )
			{
				if ( anm.clip != null )
				{
					m_gold_box_anm = anm;
				}
			}
			m_gold_box_particle_system		= m_gold_box_obj.GetComponentInChildren<ParticleSystem>();
		}

		// Photon and ray effects are shared by all box types and use the first matching child
		// component found.
		GameObject photon_obj			= GameObject.Find("OpenTreasureBoxStage/Photon");

		if ( photon_obj != null )
		{
			m_photon_anm					= photon_obj.GetComponentInChildren<Animation>();
			m_photon_particle_system		= photon_obj.GetComponentInChildren<ParticleSystem>();
		}

		GameObject ray_obj				= GameObject.Find("OpenTreasureBoxStage/Ray_Particle_System");

		if ( ray_obj != null )
		{
			m_ray_particle_system			= ray_obj.GetComponentInChildren<ParticleSystem>();
		}

		// All effects are stopped and their particles cleared at start, so nothing plays until
		// InitTreasureBoxOpenStartFadein turns them on.
		if ( m_bronze_box_anm != null )
		{
			m_bronze_box_anm.Stop();
		}

		if ( m_bronze_box_particle_system != null )
		{
			m_bronze_box_particle_system.Stop();
			m_bronze_box_particle_system.Clear();
		}
		if ( m_silver_box_anm != null )
		{
			m_silver_box_anm.Stop();
		}

		if ( m_silver_box_particle_system != null )
		{
			m_silver_box_particle_system.Stop();
			m_silver_box_particle_system.Clear();
		}

		if ( m_gold_box_anm != null )
		{
			m_gold_box_anm.Stop();
		}

		if ( m_gold_box_particle_system != null )
		{
			m_gold_box_particle_system.Stop();
			m_gold_box_particle_system.Clear();
		}

		if ( m_photon_anm != null )
		{
			m_photon_anm.Stop();
		}

		if ( m_photon_particle_system != null )
		{
			m_photon_particle_system.Stop();
			m_photon_particle_system.Clear();
		}

		if ( m_ray_particle_system != null )
		{
			m_ray_particle_system.Stop();
			m_ray_particle_system.Clear();
		}

		// The whole effect stage stays hidden until an open begins and is hidden again when the
		// effect ends.
		if ( m_open_treasure_box_stage != null )
		{
			m_open_treasure_box_stage.SetActiveRecursively( false );
		}

		m_open_treasure_box_type = 0;

		// チュートリアル中だったら
		if( IsTutorial() )
		{
			// In the tutorial the back and sell buttons are dimmed to half brightness and the
			// dialog's No button is disabled, so only the scripted open path is offered.
			m_ui_treasure.SetBackButtonColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
			m_ui_treasure.SetSellButtonColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
			m_ui_treasure_sub.DisableNoButton();
		}


		// 開始時処理を遷移
		m_status		= eStatus.GET_MENU;
		m_next_status	= eStatus.FADEIN;
		// Startup runs GET_MENU first; when it succeeds it enters TREASURE_DATA_COMMUNICATION,
		// which then enters m_next_status FADEIN, so the screen fades in only after both loads are
		// done.
		m_init_main[(int)m_status]();
	}


	/*!
	 *  @brief  更新
	 *  @param  none
	 *  @retval none
	 */
	void Update()
	{
		// While the quit dialog handles this frame, the state handler and the UI parts are all
		// skipped.
		if ( m_ui_quit.UpdateQuit() )
		{
			return;
		}

		// メイン処理
		m_update_main[(int)m_status]();

		// サブパーツ
		m_ui_treasure.UpdateMain();
		// The UI parts update after the state handler, so a state change made this frame is
		// already in place when they run.
		m_ui_treasure_sub.UpdateSub();

		m_ui_console.UpdateConsole();
	}

	#region フェードイン処理
	/*!
	 *  @brief  フェードイン初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitFadein()
	{
		//画面演出。
		if ( m_screen_sprite != null )
		{
			// The original sprite is restored first, since an earlier effect fade may have left
			// the white one set.
			m_screen_sprite.spriteName = m_screen_original_sprite_name;
		}

		m_screen.Fadein();
		m_status = eStatus.FADEIN;
	}


	/*!
	 *  @brief  フェードイン処理
	 *  @param  none
	 *  @retval none
	 */
	void UpdateFadein()
	{
		// フェードインが終わったらタップ状態チェックに遷移
		if( !m_screen.IsPlaying() )
		{
			// After the fade-in the tutorial goes to its explanation window, and every other case
			// goes to MAIN, which opens the buttons.
			if( IsTutorial() )
			{
				m_status = eStatus.TUTORIAL1;
			}
			else
			{
				m_status = eStatus.MAIN;
			}
				
			m_init_main[(int)m_status]();
		}
	}
	#endregion

	#region フェードアウト処理
	/*!
	 *  @brief  フェードアウト初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitFadeout()
	{
		//画面演出。
		if ( m_screen_sprite != null )
		{
			m_screen_sprite.spriteName = m_screen_original_sprite_name;
		}

		// Buttons, dragging and dialog buttons are all locked here, so no tap can start another
		// state while the scene is leaving.
		m_screen.Fadeout();

		m_ui_treasure.SetBtnCollisionFlag( false );
		m_ui_treasure.SetForceDragDisable( true );

		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );
		
		m_status = eStatus.FADEOUT;
	}


	/*!
	 *  @brief  フェードアウト処理
	 *  @param  none
	 *  @retval none
	 */
	void UpdateFadeout()
	{
		// フェードが終了したらシーン遷移
		if( !m_screen.IsPlaying() )
		{
			// Loads whichever scene was stored in m_next_scene before this fade-out began.
			Application.LoadLevel( m_next_scene );
		}
	}
	#endregion

	#region チュートリアル処理
	/*!
	 *  @brief  チュートリアル-宝箱説明初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitTutorial1()
	{
		// Shows the first tutorial message; UpdateTutorial1 polls the window until it reports
		// NONE.
		m_tutorial_window.SetMessage( TutorialWindowMenu.eMess.MENU_TREASURE1 );
		m_tutorial_window.StartSub();
	}
	
	/*!
	 *  @brief  チュートリアル-宝箱説明処理
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTutorial1()
	{
		switch( m_tutorial_window.UpdateSub() )
		{
		case TutorialWindowBase.eStatus.FADEOUT:
		case TutorialWindowBase.eStatus.FADEIN:
		case TutorialWindowBase.eStatus.DISP:
			break;

		// The window is closed, so normal input is enabled through InitMain first, and only then
		// are the other buttons locked; the opposite order would have InitMain re-enable them.
		case TutorialWindowBase.eStatus.NONE:
			m_status = eStatus.MAIN;
			m_init_main[(int)m_status]();
			
			//宝箱に触れれるようにして、Zerelソードの宝箱だけ可視化。
			m_ui_treasure.SetNonTreasureBtnCollisionFlag( false );
			// The bronze key count is set to 1 so the bronze box counts as openable and
			// ClickButtonList sends it to the open dialog.
			m_ui_treasure.SetBronzeKey( 1 );

			// 矢印表示
			m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.OPEN_BOX1);
			break;
		}
	}

	// チュートリアル時のアイテムを宝箱から単体で追加
	void InitTutorial2A()
	{
		// Sends the tutorial item, built in InitGetItemTutorial, to the server for members; a
		// retry re-enters this init and sends the request again.
		m_api_add_equip_item	= new addEquipItem();

		//呼び出し
		m_api_add_equip_item.request(m_user_id, m_get_item_data.ItemType, m_get_item_data.ItemId, m_get_item_data.ItemCount);

		// 通信中ダイアログ表示開始
		m_ui_connecting.StartDispConnecting();
	}

	void UpdateTutorial2A()
	{
		//レスポンス受取可能?
		if (m_api_add_equip_item.isComplete() == false)
		{
			return;
		}

		// Nothing happens until the request completes; on an error the code and message are kept
		// and NETWORK_ERORR is entered with TUTORIAL2A as the retry target.
		if (m_api_add_equip_item.isError() == true)
		{
			//エラーコードを保存
			m_error_code = m_api_add_equip_item.GetErrorCode;
			m_error_mes = m_api_add_equip_item.GetErrorMessage;
			m_retry_status = eStatus.TUTORIAL2A;
			m_status = eStatus.NETWORK_ERORR;

			CustomDebug.Log("[ERROR] addEquipItem : err=" + m_api_add_equip_item.GetErrorCode + "(" + (eErrorCode)m_api_add_equip_item.GetErrorCode + ")");
		}
		else
		{
			// 通信中ダイアログ表示終了
			m_ui_connecting.EndDisp();

			// 次のステータスに遷移
			m_status = eStatus.TUTORIAL3;
			m_init_main[(int)m_status]();
		}
	}

	// チュートリアル時(Guest)のアイテムを宝箱から単体で追加
	void InitTutorial2B()
	{
		// 追加
		GuestUserDataManager.GetInstance().AddItem( m_get_item_data.ItemType, m_get_item_data.ItemId, m_get_item_data.ItemCount );

		// 保存
		GuestUserDataManager.GetInstance().Save(false);
	}

	/// <summary>
	/// The guest grant and save already finished inside InitTutorial2B, so this moves on to
	/// TUTORIAL3 on the first frame.
	/// </summary>
	void UpdateTutorial2B()
	{
		// 次のステータスに遷移
		m_status = eStatus.TUTORIAL3;
		m_init_main[(int)m_status]();
	}

	/*!
	 *  @brief  チュートリアル-宝箱説明後、遷移確認初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitTutorial3()
	{
		// Shows the second tutorial message once the item has been granted.
		m_tutorial_window.SetMessage( TutorialWindowMenu.eMess.MENU_TREASURE2 );
		m_tutorial_window.StartSub();
	}

	/*!
	 *  @brief  チュートリアル-宝箱説明後、遷移確認処理
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTutorial3()
	{
		switch( m_tutorial_window.UpdateSub() )
		{
		case TutorialWindowBase.eStatus.FADEOUT:
		case TutorialWindowBase.eStatus.FADEIN:
		case TutorialWindowBase.eStatus.DISP:
			break;

		case TutorialWindowBase.eStatus.NONE:
			// The end of the tutorial leads to the "Equip" scene.
			m_next_scene = "Equip";
			
			// Advancing the tutorial state makes IsTutorial false from here on, since it checks
			// only for Battle1; TUTORIAL4 then saves this new step.
			m_score_manager.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.Tresure;
			m_status = eStatus.TUTORIAL4;
			m_init_main[(int)m_status]();
			break;
		}
	}


	/*!
	 *  @brief  チュートリアル-宝箱説明後、セーブ初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitTutorial4()
	{
		// 保存するデータを生成
		setTutorialData.requestData data = new setTutorialData.requestData();
		// The saved step and flag are read from the score manager after TUTORIAL3 advanced it.
		data.userId				= m_user_id;
		data.tutorialStep		= (uint)m_score_manager.TutorialStateAdvance;
		data.tutorialFlag		= (uint)m_score_manager.TutorialStateOnce;

		// Members save through the API and wait for a reply; guests store the data locally and
		// save, so UpdateTutorial4 finishes them at once.
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			// チュートリアルデータをセーブ
			m_api_tutorial = new setTutorialData();
			m_api_tutorial.request(data);

			// 通信中ダイアログ表示開始
			m_ui_connecting.StartDispConnecting();
		}
		else
		{
			// ゲストデータに格納
			GuestUserDataManager.GetInstance().SetTutorialData(data);

			// ゲストデータを保存
			GuestUserDataManager.GetInstance().Save(false);
		}
	}


	/*!
	 *  @brief  チュートリアル-宝箱説明後、セーブ処理
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTutorial4()
	{
		// データセット完了状態
		bool is_data_set_complete = false;

		// For members, nothing happens until the request completes; an error routes to
		// NETWORK_ERORR with TUTORIAL4 as the retry target, which rebuilds and resends the data.
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			// レスポンス受取可能?
			if (m_api_tutorial.isComplete())
			{
				if (m_api_tutorial.isError())
				{
					m_error_code = m_api_tutorial.GetErrorCode;
					m_error_mes = m_api_tutorial.GetErrorMessage;
					m_retry_status = eStatus.TUTORIAL4;
					m_status = eStatus.NETWORK_ERORR;
					CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode);
				}
				else
				{
					is_data_set_complete = true;
				}
			}
		}
		else
		{
			is_data_set_complete = true;
		}
		
		// The connecting icon is hidden on both paths, then the fade-out to m_next_scene starts.
		if (is_data_set_complete)
		{
			// 通信中ダイアログ表示終了
			m_ui_connecting.EndDisp();

			// 次の画面へ遷移
			m_status = eStatus.FADEOUT;
			m_init_main[(int)m_status]();
		}
		return;
	}
	#endregion

	
	#region 通信エラー

	/// <summary>
	/// This state does its work in OnGUI, which shows the error dialog and retries m_retry_status.
	/// </summary>
	void InitNetworkError()
	{
	}

	void UpdateNetworkError()
	{
	}

	#endregion

	#region メイン処理
	/*!
	 *  @brief  メイン処理の初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitMain()
	{
		// Reopens the box list buttons and dragging that fades, dialogs and the back path lock.
		m_ui_treasure.SetBtnCollisionFlag( true );
		m_ui_treasure.SetForceDragDisable( false );

		m_status = eStatus.MAIN;
	}
	
	
	/*!
	 *  @brief  メイン処理の更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateMain()	
	{
	}
	#endregion




	#region 戻る処理
	/*!
	 *  @brief  戻る初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitBack()
	{
		// Locks the buttons for the single frame that UpdateBack runs before the fade-out.
		m_ui_treasure.SetBtnCollisionFlag( false );
		m_ui_treasure.SetForceDragDisable( true );

		m_status = eStatus.BACK;
	}


	/*!
	 *  @brief  戻る処理の更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateBack()	
	{
		// 次のシーンへ遷移
		m_snd_manager.PlaySe( SoundManager.eSound.CANCEL );
		
		// UpdateBack acts on its first frame: it plays the cancel sound and starts the fade-out to
		// the main menu.
		m_next_scene = "MainMenu";
		m_status = eStatus.FADEOUT;
		m_init_main[(int)m_status]();
	}
	#endregion




	#region サブ表示開始処理

	/*! 
	 *  @brief  サブ社表示開始初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubStart()
	{
		// m_status must already be one of the *_START states here, since the switch below chooses
		// the dialog content from it.
		m_ui_treasure_sub.InitStartSub();

		// ボタン抑止
		m_ui_treasure.SetBtnCollisionFlag( false );
		m_ui_treasure.SetForceDragDisable( true );

		// ステータスによって確認内容を生成
		switch( m_status )
		{
		// Selling shows the dialog with Yes and No visible but not yet tappable; InitSubSell
		// enables them after the intro ends.
		case eStatus.SUB_SELL_START:
			{
				// 販売
				int sell_price = 0;
				string item_id = null;
				switch( m_ui_treasure.GetSelectTreasureBoxType() )
				{
				// Box types 0, 1 and 2 map to these item IDs; any other value leaves item_id null.
				case 0: item_id = "BOX00000"; break;
				case 1: item_id = "BOX00001"; break;
				case 2: item_id = "BOX00002"; break;
				default: break;
				}
				// The sale price comes from the item table; when no entry is found the dialog
				// shows a price of 0.
				ItemDataBase item = ItemDataManager.GetInstance().GetItemListEntity((int)ItemDataManager.EItemDataTable.eBOX, item_id);
				if (item != null)
				{
					sell_price = item.m_sell_price_gm;
				}


				m_ui_treasure_sub.DisableOkButton();
				m_ui_treasure_sub.SetValidYesNoButtonVisible( true );
				m_ui_treasure_sub.SetValidYesNoButtonCollision( false );

				m_ui_treasure_sub.SetSellDispInfo( m_ui_treasure.GetSelectTreasureBoxType() , sell_price);
	
				// UpdateSubStart enters this state once the dialog intro animation ends.
				m_next_status = eStatus.SUB_SELL;
			}
			break;

		case eStatus.SUB_NO_KEY_START:
			{
				// キー不足表示
				m_ui_treasure_sub.DisableOkButton();
				m_ui_treasure_sub.SetValidYesNoButtonVisible( true );
				m_ui_treasure_sub.SetValidYesNoButtonCollision( false );

				m_ui_treasure_sub.SetNoKeyDispInfo( m_ui_treasure.GetSelectTreasureBoxType() );

				m_next_status = eStatus.SUB_NO_KEY;
			}
			break;

		case eStatus.SUB_OPEN_START:
			{
				// 開封
				if( IsTutorial() )
				{
					// チュートリアル
					m_ui_treasure_sub.DisableOkButton();
					// In the tutorial only Yes becomes tappable later; No stays visible, dimmed
					// and untappable, and the arrow points at the Yes button.
					m_ui_treasure_sub.SetValidYesButtonVisible( true );
					m_ui_treasure_sub.SetValidYesButtonCollision( false );
					
					m_ui_treasure_sub.SetValidNoButtonVisible( true );
					m_ui_treasure_sub.SetValidNoButtonCollision( false );
					m_ui_treasure_sub.SetNoButtonColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));

					// 矢印表示
					m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.OPEN_BOX2);
				}
				else
				{
					m_ui_treasure_sub.DisableOkButton();
					m_ui_treasure_sub.SetValidYesNoButtonVisible( true );
					m_ui_treasure_sub.SetValidYesNoButtonCollision( false );
				}
				
				// The dialog text is built from the box type selected in the list.
				m_ui_treasure_sub.SetOpenDispInfo( m_ui_treasure.GetSelectTreasureBoxType() );
				
				m_next_status = eStatus.SUB_OPEN;
			}
			break;
		
		default:
			break;
		}
	}


	/*!
	 *  @brief  サブ社表示開始更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubStart()	
	{
		// 開始演出処理が終わったら、ステータス継続処理
		if( m_ui_treasure_sub.IsEndUpdate() )
		{
			// Waits for the dialog intro, then enters the paired state saved in m_next_status;
			// that state's init turns the dialog buttons on.
			m_ui_treasure_sub.InitDoSub();

			// 次のステータスを開始
			m_status = m_next_status;

			// ステータスによって反映処理呼び出し
			switch( m_status )
			{
			case eStatus.SUB_SELL_START:
				m_ui_treasure_sub.SetValidYesNoButtonCollision( true );
				m_next_status = eStatus.SUB_SELL;
				break;

			case eStatus.SUB_NO_KEY_START:
				m_ui_treasure_sub.SetValidYesNoButtonCollision( true );
				m_next_status = eStatus.SUB_NO_KEY;
				break;

			case eStatus.SUB_OPEN_START:
				
				if( IsTutorial() )
				{
					m_ui_treasure_sub.SetValidYesButtonCollision( true );
				}
				else
				{
					m_ui_treasure_sub.SetValidYesNoButtonCollision( true );
				}

				m_next_status = eStatus.SUB_OPEN;
				break;
			
			default:
				break;
			}

			m_init_main[(int)m_status]();
		}
	}

	#endregion


	#region サブ表示終了処理
	/*! 
	 *  @brief  サブ社表示終了初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubEnd()
	{
		// Input on the dialog is cut while its closing animation plays.
		m_ui_treasure_sub.InitEndSub();
		
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );

		m_status = eStatus.SUB_END;
	}

	/*!
	 *  @brief  サブ社表示終了更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubEnd()	
	{
		// サブ演出終了処理が終わったら、ステータス継続処理
		if( m_ui_treasure_sub.IsEndUpdate() )
		{
			// After the close animation, the tutorial goes on to grant the item, for members
			// through the server and for guests locally; every other case returns to MAIN.
			m_ui_treasure_sub.InitNoneSub();
			
			if( IsTutorial() )
			{
				if (GameDataManager.GetInstance().MembershipFlag)
				{
					m_status = eStatus.TUTORIAL2A;
				}
				else
				{
					m_status = eStatus.TUTORIAL2B;
				}
			}
			else
			{
				m_status = eStatus.MAIN;
			}
			
			m_init_main[(int)m_status]();
		}
	}
	#endregion
	

	
	#region 販売処理
	/*!
	 *  @brief  販売処理初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubSell()
	{
		// The answer arrives through ClickButton: Yes starts the sale and No closes the dialog,
		// which is why UpdateSubSell has nothing to do.
		m_ui_treasure_sub.SetValidYesNoButtonCollision( true );

		m_status = eStatus.SUB_SELL;
	}

	/*!
	 *  @brief  販売処理更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubSell()	
	{
	}
	#endregion





	#region キー不足処理
	/*!
	 *  @brief  キー不足処理初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubNoKey()
	{
		// Here Yes leads to the shop and No closes the dialog, both through ClickButton.
		m_ui_treasure_sub.SetValidYesNoButtonCollision( true );

		m_status = eStatus.SUB_NO_KEY;
	}

	/*!
	 *  @brief  キー不足処理更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubNoKey()
	{
	}
	#endregion






	#region 開封処理
	/*!
	 *  @brief  開封処理初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubOpen()
	{
		// In the tutorial only Yes is enabled, keeping the dimmed No button untappable.
		if( IsTutorial() )
		{
			// チュートリアル中だったら
			m_ui_treasure_sub.SetValidYesButtonCollision( true );
		}
		else
		{
			m_ui_treasure_sub.SetValidYesNoButtonCollision( true );
		}
		
		m_status = eStatus.SUB_OPEN;
	}

	/*!
	 *  @brief  開封処理更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubOpen()
	{
	}
	#endregion






	#region 入手物処理

	/*!
	 *  @brief  宝箱から手に入れた物表示処理の初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubGetItemIn()
	{
		// The Yes and No buttons are swapped for OK, and OK stays untappable until the dialog
		// intro and the fade-in have both finished.
		m_ui_treasure_sub.InitSwitchIn();
		m_ui_treasure_sub.DisableYesNoButton();
		m_ui_treasure_sub.SetValidOkButtonVisible( true );
		m_ui_treasure_sub.SetValidOkButtonCollision( false );

		if( m_user_data != null )
		{
			// Item details are shown only when both the user data and the item result exist;
			// otherwise the dialog still opens with its sound and fade.
			if( m_get_item_data != null )
			{
				// 入手したアイテムリストを取得する。
				bool is_new = false;
				// The result marks new items with the value 1, and any other value is shown as not
				// new.
				if(m_get_item_data.IsNewItem == 1)
				{
					is_new = true;
				}
				
				// 入手したアイテムの表示(Itemはindex化できないようなのでタイプ分けて記述)
				m_ui_treasure_sub.SetGetItemDispInfo(m_get_item_data.ItemType, m_get_item_data.ItemId, is_new);
			}
		}

		if( m_snd_manager != null )
		{
			// Bronze (0) and silver (1) play the small reward sound, gold (2) plays the large one,
			// and any other type plays nothing.
			switch( m_open_treasure_box_type )
			{
			case 0:
			case 1:
			m_snd_manager.PlaySe( SoundManager.eSound.GET_REWARD_SMALL );
			break;

			case 2:
				m_snd_manager.PlaySe( SoundManager.eSound.GET_REWARD_LARGE );
			break;

			default:
			break;
			}
		}

		//画面演出。
		if ( m_screen_sprite != null )
		{
			// Fades in from the white sprite, matching the white fade-out that ended the box
			// effect.
			m_screen_sprite.spriteName = m_screen_white_sprite_name;
		}
		m_screen.Fadein();
		
		m_status = eStatus.SUB_GET_ITEM_IN;
	}

	/*!
	 *  @brief  宝箱から手に入れた物表示処理の更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubGetItemIn()
	{
		// Both the dialog intro and the screen fade must be finished before OK is enabled.
		if( m_ui_treasure_sub.IsEndUpdate() && m_screen.IsPlaying() == false )
		{
			m_ui_treasure_sub.InitDoSub();
			
			m_status = eStatus.SUB_GET_ITEM;
			// 即時実行
			m_init_main[(int)m_status]();
		}
	}

	/*!
	 *  @brief  宝箱から手に入れた物処理の初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitSubGetItem()
	{
		// OK is the only button open now; ClickButton accepts it only in SUB_GET_ITEM.
		m_ui_treasure_sub.SetValidOkButtonCollision( true );
		
		m_status = eStatus.SUB_GET_ITEM;
	}

	/*!
	 *  @brief  宝箱から手に入れた物処理の更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateSubGetItem()
	{
	}
	#endregion





	#region 宝箱開封演出



	/*!
	 *  @brief  宝箱演出の初期化(演出開始時フェードアウト)
	 *  @param  none
	 *  @retval none
	 */
	void InitTreasureBoxOpenStartFadeout()
	{
		// ボタン抑止
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		// Dialog input is cut before the screen fades out for the box effect.
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );
		
		//画面演出。
		if ( m_screen_sprite != null )
		{
			m_screen_sprite.spriteName = m_screen_original_sprite_name;
		}

		m_screen.Fadeout();

		m_status = eStatus.TREASURE_BOX_OPEN_START_FADEOUT;
	}

	/*!
	 *  @brief  宝箱演出の更新(演出開始時フェードアウト)
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTreasureBoxOpenStartFadeout()
	{
		// When the fade-out ends the effect stage is set up behind the dark screen at once.
		if( m_screen.IsPlaying() == false )
		{
			m_status = eStatus.TREASURE_BOX_OPEN_START_FADEIN;
			// 即時実行
			m_init_main[(int)m_status]();
		}
	}

	/*!
	 *  @brief  宝箱演出の初期化(演出開始時フェードイン)
	 *  @param  none
	 *  @retval none
	 */
	void InitTreasureBoxOpenStartFadein()
	{
		// 宝箱演出開始
		if( m_open_treasure_box_stage != null )
		{
			// The stage is shown first, then exactly one box model is turned on according to
			// m_open_treasure_box_type and the other two are hidden.
			m_open_treasure_box_stage.SetActiveRecursively( true );
		}

		Animation anim = null;

		// For example, type 2 hides bronze and silver and plays gold; a type outside 0 to 2 shows
		// no box and leaves anim null.
		switch( m_open_treasure_box_type )
		{
		case 0:
			if ( m_bronze_box_obj != null )
			{
				m_bronze_box_obj.SetActiveRecursively( true );
				
				if ( m_bronze_box_anm != null )
				{
					m_bronze_box_anm.Play();
				}

				if ( m_bronze_box_particle_system != null )
				{
					m_bronze_box_particle_system.Play();
				}

				anim = m_bronze_box_anm;
			}

			if ( m_silver_box_obj != null )
			{
				m_silver_box_obj.SetActiveRecursively( false );
			}

			if ( m_gold_box_obj != null )
			{
				m_gold_box_obj.SetActiveRecursively( false );
			}
			break;

		case 1:
			if ( m_bronze_box_obj != null )
			{
				m_bronze_box_obj.SetActiveRecursively( false );
			}

			if ( m_silver_box_obj != null )
			{
				m_silver_box_obj.SetActiveRecursively( true );
				
				if ( m_silver_box_anm != null )
				{
					m_silver_box_anm.Play();
				}

				if ( m_silver_box_particle_system != null )
				{
					m_silver_box_particle_system.Play();
				}

				anim = m_silver_box_anm;
			}

			if ( m_gold_box_obj != null )
			{
				m_gold_box_obj.SetActiveRecursively( false );
			}
			break;

		case 2:
			if ( m_bronze_box_obj != null )
			{
				m_bronze_box_obj.SetActiveRecursively( false );
			}
			
			if ( m_silver_box_obj != null )
			{
				m_silver_box_obj.SetActiveRecursively( false );
			}

			if ( m_gold_box_obj != null )
			{
				m_gold_box_obj.SetActiveRecursively( true );
				
				if ( m_gold_box_anm != null )
				{
					m_gold_box_anm.Play();
				}

				if ( m_gold_box_particle_system != null )
				{
					m_gold_box_particle_system.Play();
				}

				anim = m_gold_box_anm;
			}
			break;

		default:
			break;
		}

		// Photon and ray effects play for every box type.
		if ( m_photon_anm != null )
		{
			m_photon_anm.Play();
		}

		if ( m_photon_particle_system != null )
		{
			m_photon_particle_system.Play();
		}

		if ( m_ray_particle_system != null )
		{
			m_ray_particle_system.Play();
		}

		// 開封SEのタイミング計測用にアニメーション状態を取得
		if ( anim != null )
		{
			// The state is looked up under the clip's own name so its playback time can be read
			// each frame.
			m_box_anm_state = anim[ anim.clip.name ];
		}
		else
		{
			m_box_anm_state = null;
		}
		
		m_play_open_se	= false;	// 宝箱開封SE未プレイ

		//画面演出。
		if ( m_screen_sprite != null )
		{
			m_screen_sprite.spriteName = m_screen_original_sprite_name;
		}
		// The fade-in runs while the box animation plays, so the open sound may start during this
		// fade.
		m_screen.Fadein();
		
		m_status = eStatus.TREASURE_BOX_OPEN_START_FADEIN;

	}

	/*!
	 *  @brief  宝箱演出の更新(演出開始時フェードイン)
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTreasureBoxOpenStartFadein()
	{
		// The open sound plays once the box clip has run at least TREASURE_OPEN_SE_PLAY_ANM_TIME
		// seconds; with a 0.48 s threshold, a clip at 0.5 s triggers it here, and the flag stops
		// it from playing again.
		if ( m_box_anm_state != null &&
			 m_play_open_se == false &&
			 m_box_anm_state.time >= TREASURE_OPEN_SE_PLAY_ANM_TIME )
		{
			if ( m_snd_manager != null )
			{
				m_snd_manager.PlaySe( SoundManager.eSound.TREASURE_OPEN );
			}

			m_play_open_se	= true;	// 宝箱開封SEをプレイ済みにする。
		}

		// 開封フェードインが終わったら、開封演出へ遷移
		if( m_screen.IsPlaying() == false )
		{
			// The open phase begins once the fade-in is done; any sound not yet played is still
			// checked there.
			m_status = eStatus.TREASURE_BOX_OPEN;
			// 即時実行
			m_init_main[(int)m_status]();
		}
	}

	/*!
	 *  @brief  宝箱演出の初期化(演出時)
	 *  @param  none
	 *  @retval none
	 */
	void InitTreasureBoxOpen()
	{
		// The timer starts at zero here, so only time spent in TREASURE_BOX_OPEN counts toward the
		// two-second limit.
		m_elpasedTime = 0;

		m_status = eStatus.TREASURE_BOX_OPEN;
	}

	/*!
	 *  @brief  宝箱演出の更新(演出時)
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTreasureBoxOpen()
	{
		// The same one-time sound check runs here, in case the clip had not yet reached the
		// threshold when the fade-in ended.
		m_elpasedTime += Time.deltaTime;

		if ( m_box_anm_state != null &&
			 m_play_open_se == false &&
			 m_box_anm_state.time >= TREASURE_OPEN_SE_PLAY_ANM_TIME )
		{
			if ( m_snd_manager != null )
			{
				m_snd_manager.PlaySe( SoundManager.eSound.TREASURE_OPEN );
			}

			m_play_open_se	= true;	// 宝箱開封SEをプレイ済みにする。
		}

		// For example, with frames of about 0.016 s the timer passes 2.0 after about 125 frames,
		// and the white fade-out begins.
		if ( m_elpasedTime >= OPEN_TREASURE_BOX_TIME )
		{
			// 開封演出終了フェードアウトに遷移
			m_status = eStatus.TREASURE_BOX_OPEN_END_FADEOUT;
			// 即時実行
			m_init_main[(int)m_status]();
		}
	}

	/*!
	 *  @brief  宝箱演出の初期化(演出終了時フェードアウト)
	 *  @param  none
	 *  @retval none
	 */
	void InitTreasureBoxOpenEndFadeout()
	{
		//画面演出。
		if ( m_screen_sprite != null )
		{
			// The effect ends by fading out to white; InitSubGetItemIn fades back in from white
			// for the reward dialog.
			m_screen_sprite.spriteName = m_screen_white_sprite_name;
		}
		m_screen.Fadeout();
		
		m_status = eStatus.TREASURE_BOX_OPEN_END_FADEOUT;
	}

	/*!
	 *  @brief  宝箱演出の更新(演出終了時フェードアウト)
	 *  @param  none
	 *  @retval none
	 */
	void UpdateTreasureBoxOpenEndFadeout()
	{

		// Fadeoutが終了
		if( m_screen.IsPlaying() == false )
		{
			// Once the screen is covered, every box, photon and ray effect is stopped and cleared
			// whichever type was played, so the next open starts from a clean stage.
			if ( m_bronze_box_anm != null )
			{
				m_bronze_box_anm.Stop();
			}

			if ( m_bronze_box_particle_system != null )
			{
				m_bronze_box_particle_system.Stop();
				m_bronze_box_particle_system.Clear();
			}

			if ( m_silver_box_anm != null )
			{
				m_silver_box_anm.Stop();
			}

			if ( m_silver_box_particle_system != null )
			{
				m_silver_box_particle_system.Stop();
				m_silver_box_particle_system.Clear();
			}
			
			if ( m_gold_box_anm != null )
			{
				m_gold_box_anm.Stop();
			}

			if ( m_gold_box_particle_system != null )
			{
				m_gold_box_particle_system.Stop();
				m_gold_box_particle_system.Clear();
			}

			if ( m_photon_anm != null )
			{
				m_photon_anm.Stop();
			}

			if ( m_photon_particle_system != null )
			{
				m_photon_particle_system.Stop();
				m_photon_particle_system.Clear();
			}

			if ( m_ray_particle_system != null )
			{
				m_ray_particle_system.Stop();
				m_ray_particle_system.Clear();
			}

			if ( m_open_treasure_box_stage != null )
			{
				// Hiding the stage again returns the scene to the same state Start left it in.
				m_open_treasure_box_stage.SetActiveRecursively( false );
			}

			// 宝箱演出終了状態に遷移
			m_status = eStatus.SUB_GET_ITEM_IN;
			// 即時実行
			m_init_main[(int)m_status]();
		}
	}
	#endregion



	#region 宝箱情報通信処理

	void InitTreasureDataCommunication()
	{
		// ボタン抑止
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		// Dialog input is cut while the box list reloads; the load itself is started and polled
		// through UITreasure.
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );

		// 情報取得開始
		m_ui_treasure.StartTreasureData(m_user_id);

		// 会員の場合通信ダイアログが表示される
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			// 通信中ダイアログ表示開始
			m_ui_connecting.StartDispConnecting();
		}


		m_status = eStatus.TREASURE_DATA_COMMUNICATION;
	}

	void UpdateTreasureDataCommunication()
	{
		// HTTP処理完了
		if (m_ui_treasure.IsTreasureDataEnd())
		{
			// エラー処理
			if (!m_ui_treasure.IsTreasureDataError())
			{
				// 通信中ダイアログ表示終了
				m_ui_connecting.EndDisp();
				
				// データ更新
				m_ui_treasure.UpdateTreasureDataList();


				// 次のステータスがフェードインの場合はボタン抑止
				if( m_next_status == eStatus.FADEIN )
				{
					// For the startup path the list stays locked during the fade-in, and InitMain
					// unlocks it afterward.
					m_ui_treasure.SetBtnCollisionFlag( false );
				}

				// 次のステータスに遷移
				m_status = m_next_status;
				// The next state is whatever the caller stored in m_next_status before this load
				// began.
				m_init_main[(int)m_status]();
			}
			else
			{
				//エラーコードを保存
				m_error_code			= m_ui_treasure.GetTreasureDataErrorCode();
				m_error_mes				= m_ui_treasure.GetTreasureDataErrorMessage();
				// A retry re-enters this state and restarts the box list load.
				m_retry_status			= eStatus.TREASURE_DATA_COMMUNICATION;
				m_status				= eStatus.NETWORK_ERORR;

				CustomDebug.Log( "[ERROR] UpdateTreasureDataCommunication : err=" + m_ui_treasure.GetTreasureDataErrorCode() + "(" + (eErrorCode)m_ui_treasure.GetTreasureDataErrorCode() + ")" );
			}
		}
	}
	#endregion
	
	
	#region 販売通信処理
	void InitSellCommunication()
	{
		// ボタン抑止
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );
		
		// 売却する宝箱のID
		int box_type = m_ui_treasure.GetSelectTreasureBoxType();
		// Box type 1 maps to "BOX00001", 2 to "BOX00002", and any other value to "BOX00000"; the
		// sale is always for a count of 1.
		string item_id = "BOX00000";
		if( box_type == 1 ) item_id="BOX00001";
		else if( box_type == 2 ) item_id="BOX00002";
		m_use_item_id = item_id;
		
		// レスポンスを生成
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			// 呼び出し
			m_api_sell_treasure.request(m_user_id, (uint)ItemDataManager.EItemDataTable.eBOX, m_use_item_id, 1);

			// 通信中ダイアログ表示開始
			m_ui_connecting.StartDispConnecting();
		}
		
		// Guests send no request; their sale is done locally in UpdateSellCommunication.
		m_status = eStatus.SELL_COMMUNICATION;
	}

	void UpdateSellCommunication()
	{
		// データセット完了状態
		bool is_data_set_complete = false;

		// 会員の場合ネットワーク処理
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			//レスポンス受取可能?
			if (m_api_sell_treasure.isComplete())
			{
				// An error keeps the code and message and routes to NETWORK_ERORR; a retry re-runs
				// InitSellCommunication, which sends the sale request again.
				if (m_api_sell_treasure.isError())
				{
					//エラーコードを保存
					m_error_code			= m_api_sell_treasure.GetErrorCode;
					m_error_mes				= m_api_sell_treasure.GetErrorMessage;
					m_retry_status			= eStatus.SELL_COMMUNICATION;
					m_status				= eStatus.NETWORK_ERORR;

					CustomDebug.Log("[ERROR] UpdateSellCommunication : err=" + m_api_sell_treasure.GetErrorCode + "(" + (eErrorCode)m_api_sell_treasure.GetErrorCode + ")");
				}
				else
				{
					is_data_set_complete = true;
				}
			}
		}
		else
		{
			// ゲストはデータセット完了状態へ
			is_data_set_complete = true;
		}

		// データセットが完了したら処理
		if (is_data_set_complete)
		{
			// The earned amount comes from the server reply for members, or from the guest data,
			// which is then saved.
			uint cur_pay_value = 0;

			// 売却額を取得
			if (GameDataManager.GetInstance().MembershipFlag)
			{
				// レスポンスを取得する
				cur_pay_value = m_api_sell_treasure.getResponse();
			}
			else
			{
				// ゲスト用のユーザーデータから必要な情報を掜い取る
				cur_pay_value	= GuestUserDataManager.GetInstance().SellItem((uint)ItemDataManager.EItemDataTable.eBOX, m_use_item_id, 1);

				// 変更したユーザーデータを保存する
				GuestUserDataManager.GetInstance().Save(false);
			}

			// キャラクター情報に取得した金額を設定する。
			m_user_data.GameMoney += (int)cur_pay_value;
			// The money is added to the local user data and shown at once, before the box list
			// reload that follows.
			m_ui_console.SetGameMoney( m_user_data.GameMoney );

			if ( m_snd_manager != null )
			{
				m_snd_manager.PlaySe( SoundManager.eSound.BUY );
			}
			
			
			// 情報を更新して戻る。
			m_status = eStatus.TREASURE_DATA_COMMUNICATION;
			// The list reload then enters m_next_status, which the sell confirm set to SUB_END, so
			// the dialog closes after the refresh.
			m_init_main[(int)m_status]();
		}
	}
	#endregion
	
	
	#region 入手物通信処理
	void InitGetItemCommunication()
	{
		// ボタン抑止
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );
		
		// 開封する宝箱のID
		int box_type = m_ui_treasure.GetSelectTreasureBoxType();
		// The item ID is chosen the same way as for a sale, and one box of that ID is used.
		string item_id = "BOX00000";
		if( box_type == 1 ) item_id="BOX00001";
		else if( box_type == 2 ) item_id="BOX00002";
		m_use_item_id = item_id;
		
		// レスポンスを生成
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			// 呼び出し
			m_api_use_treasure.request(m_user_id, m_use_item_id);

			// 通信中ダイアログ表示開始
			m_ui_connecting.StartDispConnecting();
		}

		m_status = eStatus.GET_ITEM_COMMUNICATION;
		// The previous result is cleared, so the reward dialog cannot show old data.
		m_get_item_data = null;
	}

	void UpdateGetItemCommunication()
	{
		// データセット完了状態
		bool is_data_set_complete = false;

		// 会員の場合ネットワーク処理
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			//レスポンス受取可能?
			if (m_api_use_treasure.isComplete())
			{
				if (m_api_use_treasure.isError())
				{
					//エラーコードを保存
					m_error_code			= m_api_use_treasure.GetErrorCode;
					m_error_mes				= m_api_use_treasure.GetErrorMessage;
					m_retry_status			= eStatus.GET_ITEM_COMMUNICATION;
					m_status				= eStatus.NETWORK_ERORR;

					CustomDebug.Log("[ERROR] UpdateGetItemCommunication : err=" + m_api_use_treasure.GetErrorCode + "(" + (eErrorCode)m_api_use_treasure.GetErrorCode + ")");
				}
				else
				{
					is_data_set_complete = true;
				}
			}
		}
		else
		{
			// ゲストはデータセット完了状態へ
			is_data_set_complete = true;
		}

		// データセットが完了したら処理
		if (is_data_set_complete)
		{
			// The result comes from the server reply for members, or from the guest data, which is
			// saved right after.
			m_get_item_data = null;

			// 入手物を取得
			if (GameDataManager.GetInstance().MembershipFlag)
			{
				// レスポンスを取得する
				m_get_item_data = m_api_use_treasure.getResponse();
			}
			else
			{
				// ゲスト用のユーザーデータから必要な情報を掜い取る
				m_get_item_data		= GuestUserDataManager.GetInstance().UseTresure( m_use_item_id );

				// 変更したユーザーデータを保存する
				GuestUserDataManager.GetInstance().Save(false);
			}

			// 情報を更新して戻る。
			m_status = eStatus.TREASURE_DATA_COMMUNICATION;
			// The list reload goes next to m_next_status, which the open confirm set to
			// TREASURE_BOX_OPEN_START_FADEOUT, so the box effect starts after the list is updated.
			m_init_main[(int)m_status]();

			// 宝箱開封数を加算する
			AchievementDataManager mng = AchievementDataManager.GetInstance();
			// The opened-box count is raised once each time a result is received, after the reload
			// has been started.
			mng.GetTreasureNum ++;
			
		}
	}
	#endregion






	#region メニュー情報通信処理
	void InitGetMenu()
	{
		// ボタン抑止
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );

		// 会員の場合通信ダイアログが表示される
		if( GameDataManager.GetInstance().MembershipFlag )
		{
			// Members request the menu data; guests skip the request and read it locally in
			// UpdateGetMenu.
			m_api_menu.request(m_user_id);

			// 通信中ダイアログ表示開始
			m_ui_connecting.StartDispConnecting();
		}

		m_status = eStatus.GET_MENU;
	}

	void UpdateGetMenu()
	{
		// データセット完了状態
		bool is_data_set_complete = false;

		// 会員の場合ネットワーク処理
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			//レスポンス受取可能?
			if (m_api_menu.isComplete())
			{
				if (m_api_menu.isError())
				{
					//エラーコードを保存
					m_error_code			= m_api_menu.GetErrorCode;
					m_error_mes				= m_api_menu.GetErrorMessage;
					m_retry_status			= eStatus.GET_MENU;
					// A retry re-runs InitGetMenu, which sends the menu request again.
					m_status				= eStatus.NETWORK_ERORR;

					CustomDebug.Log( "[ERROR] UpdateGetMenu : err=" + m_api_menu.GetErrorCode + "(" + (eErrorCode)m_api_menu.GetErrorCode + ")" );
				}
				else
				{
					is_data_set_complete = true;
				}
			}
		}
		else
		{
			// ゲストはデータセット完了状態へ
			is_data_set_complete = true;
		}

		// データセットが完了したら処理
		if (is_data_set_complete)
		{
			// Both sources return the same response type, so the display and the user data are
			// filled the same way for members and guests.
			startMainMenu.responseData data = null;
			
			// 取得を開始
			if (GameDataManager.GetInstance().MembershipFlag)
			{
				// レスポンスを取得する
				data = m_api_menu.getResponse();
			}
			else
			{
				// ゲスト用データから情報を更新
				data = GuestUserDataManager.GetInstance().UpdateMainMenu();
			}

			// ユーザ情報表示に渡す
			m_ui_console.SetUserName( data.userName );
			// The response values are cast to int for the console display.
			m_ui_console.SetTimeNow( (int)data.restTime );
			m_ui_console.SetTimeMax( (int)data.timeMax );
			m_ui_console.SetRecovery( (int)data.restHealTime );
			m_ui_console.SetLevel( (int)data.level );
			m_ui_console.SetGameMoney( (int)data.gm );
			m_ui_console.SetRealMoney( (int)data.rm );
			m_ui_console.SetSandglassNum( (int)data.timeSandCount );

			// ユーザ情報に反映
			m_user_data.Level		= data.level;
			// The user data singleton is overwritten with the loaded values so that later steps,
			// such as a sale adding money, build on them.
			m_user_data.ExpTotal	= (int)data.exp;
			m_user_data.ExpNext		= (int)data.nextExp;
			m_user_data.ExpNow		= (int)data.pastExp;
			m_user_data.GameMoney	= (int)data.gm;
			m_user_data.RealMoney	= (int)data.rm;
			m_user_data.Sandglass	= (int)data.timeSandCount;
			m_user_data.UserName	= data.userName;

			// 時間反映
			TimeManager time		= TimeManager.GetInstance();
			// The remaining and maximum time are also pushed into the time manager.
			time.SetTime(			(int)data.restTime );
			time.SetMaxTime(		(int)data.timeMax );

			// レベルバー更新
			m_ui_console.SetLevelBar( m_user_data.GetNextLevelRate() );

			// 情報を更新して戻る
			m_status = eStatus.TREASURE_DATA_COMMUNICATION;
			// At startup m_next_status is FADEIN, so after the box list loads the screen fades in.
			m_init_main[(int)m_status]();
		}
	}
	#endregion




	#region チュートリアル時のアイテム付与処理

	/*!
	 *  @brief  チュートリアル時のアイテム付与 初期化
	 *  @param  none
	 *  @retval none
	 */
	void InitGetItemTutorial()
	{
		// チュートリアル時に入手するアイテム
		m_get_item_data						= new treasureBoxItemData();
		// The tutorial item is fixed, one "GUN20000" marked as new, and nothing is sent at this
		// point; it is granted after display, in TUTORIAL2A or TUTORIAL2B.
		m_get_item_data.ItemType			= (uint)ItemDataManager.EItemDataTable.eGUN;
		m_get_item_data.ItemId				= "GUN20000";
		m_get_item_data.ItemCount			= 1;
		m_get_item_data.IsNewItem			= 1;

		// ボタン抑止
		m_ui_treasure_sub.SetValidOkButtonCollision( false );
		// Dialog input is cut before the effect's fade-out begins on the next frame.
		m_ui_treasure_sub.SetValidYesNoButtonCollision( false );
	}


	/*!
	 *  @brief  チュートリアル時のアイテム付与 更新
	 *  @param  none
	 *  @retval none
	 */
	void UpdateGetItemTutorial()
	{
		// 開封演出開始へ遷移
		m_status = eStatus.TREASURE_BOX_OPEN_START_FADEOUT;
		// On its first frame this state goes on to the box effect, skipping any server request.
		m_init_main[(int)m_status]();
	}
	#endregion




	

	#region ボタン選択処理

	/*
	 *  @brief  ボタンが押された時の処理 通常ボタン
	 *  @param  button : ボタンオブジェクト
	 *  @retval none
	 */
	void ClickButton( GameObject button )
	{
		// Quitダイアログが出ていたら処理しない
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// Taps are ignored while the quit dialog is shown.
			return;
		}

		// Buttons are told apart only by their GameObject name, so these strings must match the
		// scene's object names.
		string name = button.name;
		switch (name)
		{
		case "Btn_Back":
			// The back path locks input and leaves for the main menu on the next frame.
			m_status = eStatus.BACK;
			m_init_main[(int)m_status]();
			break;
		
		case "Btn_Sale":
		case "Btn_Not_Sale":
		{
			// Both sale buttons are handed to UITreasure, which switches sell mode; that mode then
			// decides what ClickButtonList opens.
			m_ui_treasure.ClickSellButton( button );
			break;
		}

		case "Btn_Yes":
			switch( m_status )
			{
			// Confirming a sale closes the dialog through SUB_END, after the sale and the list
			// reload have finished.
			case eStatus.SUB_SELL:
				//表示中明細切り替え
				m_snd_manager.PlaySe( SoundManager.eSound.OK );
				m_next_status = eStatus.SUB_END;
				m_status = eStatus.SELL_COMMUNICATION;
				m_init_main[(int)m_status]();
				break;

			case eStatus.SUB_NO_KEY:
				m_snd_manager.PlaySe( SoundManager.eSound.OK );

				// Confirming the no-key dialog goes to the shop and stores the selected box type
				// in the score manager for that scene.
				m_next_scene = "Shop";
				if( m_score_manager != null )
				{
					m_score_manager.PrevSceneSelectTreasure = m_ui_treasure.GetSelectTreasureBoxType();
				}
				
				m_status = eStatus.FADEOUT;
				m_init_main[(int)m_status]();
				break;
			
			case eStatus.SUB_OPEN:
				m_snd_manager.PlaySe( SoundManager.eSound.OK );
			
				// In the tutorial the arrow is hidden, the bronze effect is forced, and the fixed
				// tutorial item is used instead of a server request.
				if( IsTutorial() )
				{
					// 矢印表示
					m_tutorial_arrow.DispEnd();
					
					//チュートリアル時はZEREL剣の宝箱だけを開封
					m_open_treasure_box_type = 0;

					// 取得
					m_status = eStatus.GET_ITEM_TUTORIAL;
				}
				else
				{
					// Outside the tutorial the selected type picks the effect, and the open
					// request runs before the effect starts.
					m_open_treasure_box_type = m_ui_treasure.GetSelectTreasureBoxType();
					m_next_status = eStatus.TREASURE_BOX_OPEN_START_FADEOUT;
					
					// アイテムを持ってくる
					m_status = eStatus.GET_ITEM_COMMUNICATION;
				}
				m_init_main[(int)m_status]();
				break;			
			
			default:
				// A Yes in any other state simply closes the dialog.
				m_status = eStatus.SUB_END;
				m_init_main[(int)m_status]();
				break;
			}
			break;

		case "Btn_No":
			// In the tutorial No only plays the cancel sound and leaves the dialog open; otherwise
			// it closes the dialog.
			if( IsTutorial() )
			{
				//チュートリアル中
				m_snd_manager.PlaySe( SoundManager.eSound.CANCEL );
			}
			else
			{
				// 表示中明細切り替え
				m_snd_manager.PlaySe( SoundManager.eSound.CANCEL );
				m_status = eStatus.SUB_END;
				m_init_main[(int)m_status]();
			}

			break;

		case "Btn_Ok":
			// OK is acted on only while the reward dialog is waiting, and it closes that dialog.
			if( m_status == eStatus.SUB_GET_ITEM )
			{
				m_snd_manager.PlaySe( SoundManager.eSound.OK );

				m_status = eStatus.SUB_END;
				m_init_main[(int)m_status]();
			}
			break;
		}
	}


	/*!
	 *  @brief  ボタンが押された時の処理 一覧ボタン
	 *  @param  button : ボタンオブジェクト
	 *  @retval none
	 */
	void ClickButtonList( GameObject button )
	{
		// Quitダイアログが出ていたら処理しない
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			return;
		}

		bool is_btn_click;

		// UITreasure decides whether the tap selected a box; when it did not, the state is left
		// unchanged.
		is_btn_click = m_ui_treasure.ClickList( button );

		if( is_btn_click )
		{
			// Sell mode opens the sell dialog; otherwise the box's openable check chooses between
			// the open dialog and the no-key dialog.
			if( m_ui_treasure.GetSellMode() )
			{
				m_status = eStatus.SUB_SELL_START;
			}
			else
			{
				// In the tutorial the bronze key set in UpdateTutorial1 is what lets this check
				// pass.
				if( m_ui_treasure.IsSelectTreasureBoxOpenable() )
				{
					m_status = eStatus.SUB_OPEN_START;
				}
				else
				{
					m_status = eStatus.SUB_NO_KEY_START;
				}
			}
			m_init_main[(int)m_status]();
		}
	}


	/*!
	 *  @brief  チュートリアルかどうか
	 *  @return bool
	 */
	private bool IsTutorial()
	{
		// Only the Battle1 step counts as the tutorial here; once TUTORIAL3 advances the step,
		// this returns false.
		return ( m_score_manager.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Battle1 );
	}

	#endregion

	/*!
	 *  @brief  OnGUI
	 *  @param  none
	 *  @retval none
	 */
	void OnGUI()
	{
		// ネットワークエラー
		if( m_status == eStatus.NETWORK_ERORR )
		{
			// Quitダイアログが出ていたら処理しない
			if( QuitSaveBehaviour.GetInstance().DispWindow )
			{
				// The error dialog waits while the quit dialog is shown.
				return;
			}

			//共通エラーダイアログの表示と次のステータス取得
			if( ErrorDialog.NetworkErrorDisp( m_error_code , m_error_mes ) == true )
			{
				//ステータス移行
				m_status = m_retry_status;
				// When the dialog returns true, the failed step's init runs again and resends its
				// request.
				m_init_main[(int)m_status]();
				return;
			}
			else
			{
				// 通信中ダイアログ表示終了
				m_ui_connecting.EndDisp();
				// When it returns false the connecting icon is hidden and the state stays
				// NETWORK_ERORR, so the dialog is checked again on later OnGUI calls.
				return;
			}
		}
	}
}
