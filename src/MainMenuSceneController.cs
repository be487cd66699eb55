/*
 * Runs the main menu scene as a per-frame state machine. Update looks up the handler for m_status
 * in a delegate table built in Awake and calls it, while button callbacks, console requests and
 * the OnGUI error dialog move m_status between states. On entry, members send one combined main
 * menu request and guests are filled from locally stored data. The news request follows, then the
 * panels finish their out animations, the screen fades in, and NextStatus chains the fever
 * tutorial, an achievement dialog and an artifact notice before the map takes input. The map
 * scrolls by drag and flick, map buttons need one tap to highlight and a second to act, and open
 * sub panels disable the map. Failed requests store an error and a return state so OnGUI can
 * re-send them, and a paid-stage check is polled every frame after the state handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainMenuSceneController : MonoBehaviour {
	/// <summary>
	/// Error code and message copied from whichever request failed last. OnGUI passes them to
	/// ErrorDialog while m_status is NET_ERROR.
	/// </summary>
	private int m_error_code;
	private string m_error_mes = string.Empty;
	
	/// <summary>
	/// Each value indexes m_update_main, so NUM must stay last and each value before it needs a
	/// handler assigned in Awake. A state left without one would make Update invoke a null
	/// delegate. The *_OUT values wait for a closing animation before returning to MAIN or SUB.
	/// </summary>
	public enum eStatus
	{
		MAIN_MENU_API,
		WAIT_MAIN_MENU_API,
		REQUEST_OTHER,
		WAIT_OTHER,
		INIT,
		FADEIN,
		MAIN,
		SUB,
		TUTORIAL1,
		TUTORIAL2,
		TUTORIAL3,
		TUTORIAL4,
		TUTORIAL_FEVER_1,
		TUTORIAL_FEVER_2,
		AREA_IN,
		TUTORIAL_RAID_BOSS_1,
		TUTORIAL_RAID_BOSS_2,
		RAID_BOSS_REQUEST,
		RAID_BOSS_IN,
		TUTORIAL_DAILY_QUEST_1,
		TUTORIAL_DAILY_QUEST_2,
		TUTORIAL_DAILY_QUEST_3,
		TUTORIAL_DAILY_QUEST_4,
		FINISH_NOTICE_ARTIFACT_1,
		FINISH_NOTICE_ARTIFACT_2,
		DAILY_QUEST_REQUEST,
		DAILY_QUEST_IN,
		SUB_WINDOW_BIG_IN,
		AREA_OUT,
		RAID_BOSS_OUT,
		DAILY_QUEST_OUT,
		SUB_WINDOW_BIG_OUT,
		SUB_WINDOW_GUEST_OUT,
		SUB_WINDOW_SANDGLASS_OUT,
		SUB_WINDOW_TREASURE_OUT,
		SUB_WINDOW_TIME_OUT,
		SUB_WINDOW_TIME_RAID_OUT,
		SUB_WINDOW_ACHIEVEMENT_OUT,
		SUB_WINDOW_RENAME_OUT,
		PAYSTAGE,
		PAYSTAGE_WAIT,
		FADEOUT,
		NET_ERROR,
		DEBUG_RESET,
		NUM
	}
	/// <summary>
	/// m_status picks this frame's handler. m_back_status is the state the error dialog resumes.
	/// m_next_status is where Update moves once a console request (sandglass use or rename)
	/// succeeds. Awake replaces the FADEIN start value of m_status with MAIN_MENU_API.
	/// </summary>
	private eStatus m_status = eStatus.FADEIN;
	private eStatus m_back_status = eStatus.FADEIN;
	private eStatus m_next_status = eStatus.FADEIN;
	
	/// <summary>
	/// Handler table indexed by (int)eStatus, so a state change takes effect on the next Update
	/// without any switch.
	/// </summary>
	private delegate void UpDateMain();
	private UpDateMain[] m_update_main;
	/// <summary>
	/// MAX_SPEED caps flick movement per frame. TOUCH_FRAME_COUNT is both the length of the touch
	/// history m_pos and the factor applied to the chosen per-frame delta. MAX_CAMERA_MOVE bounds
	/// the map panel's x to the range -470 to 0.
	/// </summary>
	private const float MAX_SPEED = 30.0f;
	private const int TOUCH_FRAME_COUNT = 5;
	private const float MAX_CAMERA_MOVE = 470.0f;
	private GameObject m_map_panel;
	private ScreenManager m_screen;
	private UserDataManager m_user_data;
	private TimeManager m_time_manager;
	private ScoreManager m_score_manager;
	private SoundManager m_sound_manager;
	private NewsManager m_news_manager;
	/// <summary>
	/// Position of the last tracked touch; each drag frame moves the map by the x difference from
	/// it.
	/// </summary>
	private Vector3 m_pos_prev;
	
	private string m_next_scene;
	/// <summary>
	/// True while a touch that began in MAIN is being followed, so a release is only treated as a
	/// flick after a tracked touch.
	/// </summary>
	private bool m_touch_flag;
	/// <summary>
	/// Flick distance still to travel. The sign gives the direction, and UpdateMain consumes 10% of
	/// it per frame.
	/// </summary>
	private float m_flick;
	/// <summary>
	/// Recent touch positions with the newest at the last index; drag frames shift the entries one
	/// slot toward index 0.
	/// </summary>
	private Vector3[] m_pos;
	
	private UIMainMenu m_ui_menu;
	private UIAreaLevelSelect m_ui_select;
	private UIRaidBoss m_ui_raid_boss;
	private UIDailyQuest m_ui_quest;
	private UISubWindowBig m_ui_sub_big;
	
	private UIAttention m_ui_attention;
	private UIConnecting m_ui_connecting;
	private UIQuit m_ui_quit;
	
	private UIArtifact m_ui_artifact;
	
	/// <summary>
	/// One map button: the root object that owns the collider and receives clicks, the highlight
	/// sprite shown while it is selected, and the label animation played on highlight. disp is
	/// false when the button is hidden and must stay disabled.
	/// </summary>
	private struct sButton
	{
		public GameObject obj;
		public UISprite sprite;
		public Animation anim;
		public bool disp;
	};
	
	/// <summary>
	/// Names in eButton order from SHOP to COMPASS. Start builds hierarchy paths from them; index 1
	/// gives "map_Anchor/map_Panel/Btn_Stage1" with the "Icon_Stage1_ov" and "Text_Stage1"
	/// children.
	/// </summary>
	private string[] BUTTON_TEXT = {
		"Shop",
		"Stage1",
		"Stage2",
		"Stage3",
		"Stage4",
		"DailyQuest",
		"Guild",
		"Profile",
		"Ranking",
		"Record",
		"Treasure",
		"Compass"
	};
	
	/// <summary>
	/// Values below NUM (12) index m_button and BUTTON_TEXT. RAIDBOSS to RENAME continue at 12 to
	/// 17 and are console controls that PushButton routes to UIMainMenu; PushButton loops up to
	/// ALL_NUM (18), and PLUSMANAGER equals 19.
	/// </summary>
	public enum eButton
	{
		SHOP = 0,
		STAGE1,				// "通常ステージ1",
		STAGE2,				// "通常ステージ2",
		STAGE3,				// "通常ステージ3",
		STAGE4,				// "通常ステージ4",
		DAILYQUEST,			// "イベントステージ",
		GUILD,				// "ギルド",
		PROFILE,			// "プロフィール",
		RANKING,			// "ランキング",
		RECORD,				// "記録",
		TRESURE,			// "秘宝",
		COMPASS,			// "コンパス",
		NUM,
		
		RAIDBOSS = NUM,
		STAGEBOSS,
		LETTER,
		SANDGLASS,
		SOUNDMANAGER,
		RENAME,
		ALL_NUM = 18,
		
		PLUSMANAGER = NUM + 7,
	}
	
	/// <summary>
	/// Sized to eButton.NUM in Start, so only the twelve map buttons have entries here.
	/// </summary>
	private sButton[] m_button;
	private UIPanel m_arrow_right;
	private UIPanel m_arrow_left;
	/// <summary>
	/// Arrow visibility saved by StartSubWindow and restored by EndSubWindow, so closing a panel
	/// shows the arrows the map had before.
	/// </summary>
	private bool m_arrow_r_flag = true;
	private bool m_arrow_l_flag = true;
	/// <summary>
	/// Four entries each, one per stage button from Btn_Stage1 to Btn_Stage4.
	/// </summary>
	private UISprite[] m_boss_icon;
	private UIPanel[]  m_fever;
	private GameObject m_tap_effect;
	/// <summary>
	/// Zero-based stage and level of the stage boss that can be challenged, or -1 when none.
	/// mGetStageBoss sets them and StartAreaSelect reads them.
	/// </summary>
	private int m_boss_stage_id = -1;
	private int m_boss_level_id = -1;
	
	/// <summary>
	/// m_raid_boss makes the raid boss dialog open the raid boss panel when it closes. m_appear
	/// holds raidFlag from the main menu data and is only compared with the active raid boss reply
	/// for a warning log.
	/// </summary>
	private bool m_raid_boss = false;
	private bool m_appear = false;
	private string m_user_id = string.Empty;
	
	/// <summary>
	/// Item ID of the first pending artifact notice; RequestFinishNoticeArtifact sends it back.
	/// </summary>
	private string m_artifact_id = string.Empty;
	
	/// <summary>
	/// News texts used by SetDataNews: m_str_not_member for guests, m_str_not_guild when a member
	/// has no news, and m_str_guild_news as the prefix of each news line.
	/// </summary>
	public string m_str_not_member = string.Empty;
	public string m_str_not_guild = string.Empty;
	public string m_str_guild_news = string.Empty;
	/// <summary>
	/// Name of the control tapped last; IsSecondTouch compares the next tap against it.
	/// </summary>
	private string m_str_button = string.Empty;
	
	/// <summary>
	/// Visibility of each attention mark, saved when a sub window opens so EndSubWindow can restore
	/// it.
	/// </summary>
	private bool[] m_attention_flag;
	/// <summary>
	/// When true, CheckGotoStage reports TREASURE_MAX and stage entry shows the MORE_TREASURE
	/// dialog instead.
	/// </summary>
	private bool m_max_treasure = false;
	private uint m_guild_id;
	private bool m_is_guild_leader = false;
	/// <summary>
	/// Set when the guild member state is HOLIDAY. It already lights the guild mark, so the later
	/// guild request and greeting checks return early.
	/// </summary>
	private bool m_guild_flag = false;
	/// <summary>
	/// Guard that pairs StartSubWindow with EndSubWindow, so nested opens don't overwrite the saved
	/// arrow and attention state.
	/// </summary>
	private bool m_is_sub_window = false;
	/// <summary>
	/// True only while the last first tap was on Btn_Compass; OnGUI's debug branch reads it.
	/// </summary>
	private bool m_disp_version = false;
	
	/// <summary>
	/// Pending artifact notice. NextStatus shows it, and UpdateFinishNoticeArtifact_2 clears it.
	/// </summary>
	private bool m_is_artifact = false;
	
	/// <summary>
	/// The raid boss and quest request objects are created once in Awake and reused. The debug,
	/// artifact and tutorial request objects are created anew for each request.
	/// </summary>
	private getActiveRaidBossData m_api_raidboss;
	private getQuest m_api_quest;
	private feverData m_fever_data;
	
	private addUserGmRm m_add_money_api;
	private debugResetGmRm m_reset_money_api;
	private debugResetKeyCount m_reset_key_api;
	private debugResetTutorial m_reset_tutorial_api;
	private debugResetClearData m_reset_clear_data_api;
	private finishNoticeArtifact m_api_finish;
	
	private AchievementDataManager m_achive_manager;
	
	private TutorialWindowMenu m_tutorial_window;
	private TutorialSubWindow m_tutorial_sub_window;
	private addPresent m_add_present_api;
	/// <summary>
	/// Present built by RequestTutorialSubWindow or RequestTutorialSubWindow_DailyQuest and sent by
	/// the matching network step, together with m_tutorial_present_type_id.
	/// </summary>
	private itemDataList[] m_tutorial_present_item;
	private string m_tutorial_present_type_id = "PRE00019";
	/// <summary>
	/// State OnGUI resumes after a failed setTutorialData. Four flows share
	/// UpdateSetTutorialNetwork, which always records TUTORIAL4 as the back state, so this field
	/// holds the real flow's state: TUTORIAL4, TUTORIAL_DAILY_QUEST_4, TUTORIAL_RAID_BOSS_2 or
	/// TUTORIAL_FEVER_2.
	/// </summary>
	private eStatus m_status_tutorial = eStatus.FADEIN;
	private setTutorialData m_api_tutorial;
	
	private UpdatePlayingDateAPIManager m_playingdate_api_mgr;
	
	/// <summary>
	/// Set by getAchievementData when the acquisition count is above zero, so NextStatus opens the
	/// achievement dialog. m_acq_achive_info supplies the names that SetGetAchievementProc shows.
	/// </summary>
	private bool m_is_get_achievement = false;
	private AchievementDataManager.AcquisitionAchievementInfo m_acq_achive_info;
	
	/// <summary>
	/// Minimum value of TimeManager.GetTime needed to enter a stage or fight the raid boss. A value
	/// of 9.5, for example, leads to the LESS_TIME dialogs instead.
	/// </summary>
	public const float GOTO_STAGE_TIME = 10.0F;
	
	private Tips m_tips;
	
	/// <summary>
	/// Result of CheckGotoStage, checked in this order: TREASURE_MAX first, then TIME_LESS.
	/// </summary>
	public enum eCheckStatus
	{
		OK,
		TREASURE_MAX,
		TIME_LESS,
	}
	
	/// <summary>
	/// Virtual 2D screen size that UpdateDebug uses to turn mouse pixels into panel coordinates.
	/// </summary>
	private const float s_2d_screen_width = 854.0f;
	private const float s_2d_screen_height = 480.0f;
	
	/// <summary>
	/// Runs before Start. It sets the first state, allocates the touch history and the reused
	/// request objects, and fills the handler table that Update indexes.
	/// </summary>
	void Awake()
	{
		// 最初はAPIリクエスト状態
		m_status = eStatus.MAIN_MENU_API;
		
		// タッチ状態初期化
		m_touch_flag = false;
		m_flick = 0.0f;
		// Five slots, filled by touch-begin and shifted by drag frames in UpdateMain.
		m_pos = new Vector3[TOUCH_FRAME_COUNT];
		
		m_api_raidboss = new getActiveRaidBossData();
		m_api_quest = new getQuest();
		
		m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
		m_playingdate_api_mgr.Initialize();
		
		// 状態に伴う関数呼び出しテーブル
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		// Only the index matters here, not the order of assignment; each state needs exactly one
		// binding.
		m_update_main[(int)eStatus.MAIN_MENU_API] 				= UpdateMainMenuAPI;
		m_update_main[(int)eStatus.WAIT_MAIN_MENU_API] 			= UpdateWaitMainMenuAPI;
		m_update_main[(int)eStatus.REQUEST_OTHER]				= UpdateRequestOther;
		m_update_main[(int)eStatus.WAIT_OTHER]					= UpdateWaitOther;
		m_update_main[(int)eStatus.INIT] 						= UpdateInit;
		m_update_main[(int)eStatus.FADEIN] 						= UpdateFadein;
		m_update_main[(int)eStatus.MAIN] 						= UpdateMain;
		m_update_main[(int)eStatus.SUB] 						= UpdateSub;
		m_update_main[(int)eStatus.TUTORIAL1] 					= UpdateTutorial1;
		m_update_main[(int)eStatus.TUTORIAL2] 					= UpdateTutorial2;
		m_update_main[(int)eStatus.TUTORIAL3] 					= UpdateTutorial3;
		m_update_main[(int)eStatus.TUTORIAL4] 					= UpdateTutorial4;
		m_update_main[(int)eStatus.TUTORIAL_FEVER_1] 			= UpdateTutorial_Fever_1;
		m_update_main[(int)eStatus.TUTORIAL_FEVER_2] 			= UpdateTutorial_Fever_2;
		m_update_main[(int)eStatus.AREA_IN] 					= UpdateAreaIn;
		m_update_main[(int)eStatus.TUTORIAL_RAID_BOSS_1] 		= UpdateTutorial_RaidBoss_1;
		m_update_main[(int)eStatus.TUTORIAL_RAID_BOSS_2] 		= UpdateTutorial_RaidBoss_2;
		m_update_main[(int)eStatus.RAID_BOSS_REQUEST] 			= UpdateRaidBossRequest;
		m_update_main[(int)eStatus.RAID_BOSS_IN] 				= UpdateRaidBossIn;
		m_update_main[(int)eStatus.TUTORIAL_DAILY_QUEST_1] 		= UpdateTutorial_DailyQuest_1;
		m_update_main[(int)eStatus.TUTORIAL_DAILY_QUEST_2] 		= UpdateTutorial_DailyQuest_2;
		m_update_main[(int)eStatus.TUTORIAL_DAILY_QUEST_3] 		= UpdateTutorial_DailyQuest_3;
		m_update_main[(int)eStatus.TUTORIAL_DAILY_QUEST_4] 		= UpdateTutorial_DailyQuest_4;
		m_update_main[(int)eStatus.FINISH_NOTICE_ARTIFACT_1] 	= UpdateFinishNoticeArtifact_1;
		m_update_main[(int)eStatus.FINISH_NOTICE_ARTIFACT_2] 	= UpdateFinishNoticeArtifact_2;
		m_update_main[(int)eStatus.DAILY_QUEST_REQUEST]			= UpdateDailyQuestRequest;
		m_update_main[(int)eStatus.DAILY_QUEST_IN]				= UpdateDailyQuestIn;
		m_update_main[(int)eStatus.SUB_WINDOW_BIG_IN]			= UpdateSubWindowBigIn;
		m_update_main[(int)eStatus.AREA_OUT] 					= UpdateAreaOut;
		m_update_main[(int)eStatus.RAID_BOSS_OUT] 				= UpdateRaidBossOut;
		m_update_main[(int)eStatus.DAILY_QUEST_OUT] 			= UpdateDailyQuestOut;
		m_update_main[(int)eStatus.SUB_WINDOW_BIG_OUT] 			= UpdateSubWindowBigOut;
		m_update_main[(int)eStatus.SUB_WINDOW_GUEST_OUT] 		= UpdateSubWindowGuestOut;
		m_update_main[(int)eStatus.SUB_WINDOW_SANDGLASS_OUT] 	= UpdateSubWindowSandglassOut;
		m_update_main[(int)eStatus.SUB_WINDOW_RENAME_OUT] 		= UpdateSubWindowRenameOut;
		m_update_main[(int)eStatus.SUB_WINDOW_TREASURE_OUT] 	= UpdateSubWindowTreasureOut;
		m_update_main[(int)eStatus.SUB_WINDOW_TIME_OUT] 		= UpdateSubWindowTimeOut;
		m_update_main[(int)eStatus.SUB_WINDOW_TIME_RAID_OUT]	= UpdateSubWindowTimeRaidOut;
		m_update_main[(int)eStatus.SUB_WINDOW_ACHIEVEMENT_OUT]	= UpdateSubWindowAchievementOut;
		m_update_main[(int)eStatus.PAYSTAGE]	= UpdatePayStage;
		m_update_main[(int)eStatus.PAYSTAGE_WAIT]	= UpdatePayStageWait;
		m_update_main[(int)eStatus.FADEOUT] 					= UpdateFadeout;
		m_update_main[(int)eStatus.NET_ERROR]					= UpdateNetError;	
		m_update_main[(int)eStatus.DEBUG_RESET]					= UpdateDebugReset;
		
		// BGM再生
		BgmManager.GetInstance().StartBGM("MainMenu");
	}
	
	/// <summary>
	/// Finds UI objects by hierarchy path, sets up the managers and panels, and leaves every input
	/// disabled until the fade-in ends. GameObject.Find returns null for a missing path, and the
	/// chained GetComponent then throws, so these paths must match the scene.
	/// </summary>
	void Start () {
		changeName = GameObject.Find("mainmenu_console/console_Anchor/console_base/Sprite (change_name)").GetComponent<UISprite>();
		// The rename badge stays visible until ClickButtonRename stores 1 under "ChangedName".
		if(!PlayerPrefs.HasKey("ChangedName") || PlayerPrefs.GetInt("ChangedName")==0){
			changeName.enabled = true;
		}else{
			changeName.enabled = false;
		}
		
		input_Label = GameObject.Find("SubWindow_Big_Panel/window/Input/Label_Input_Text1").GetComponent<UILabel>();
		input_BG = GameObject.Find("SubWindow_Big_Panel/window/Input/Input_Back").GetComponent<UISlicedSprite>();
		
		input= GameObject.Find("SubWindow_Big_Panel/window/Input");
		// The rename input field stays hidden until ClickButtonRename opens it.
		input.SetActive(false);
		
		m_map_panel = GameObject.Find("map_Anchor/map_Panel");
		
		// ScreenManager drives the fades that UpdateInit, UpdateFadein, InitFadeout and
		// UpdateFadeout wait on.
		m_screen = (ScreenManager)GameObject.Find("Screen").GetComponent("ScreenManager");
		
		m_achive_manager = AchievementDataManager.GetInstance();
		m_user_data = UserDataManager.GetInstance();
		m_time_manager = TimeManager.GetInstance();
		
		m_score_manager = ScoreManager.GetInstance();
		m_sound_manager = SoundManager.GetInstance();
		m_ui_menu = (UIMainMenu)GetComponent("UIMainMenu");
		m_ui_select = (UIAreaLevelSelect)GetComponent("UIAreaLevelSelect");
		m_ui_raid_boss = (UIRaidBoss)GetComponent("UIRaidBoss");
		m_ui_quest = (UIDailyQuest)GetComponent("UIDailyQuest");
		m_ui_sub_big = (UISubWindowBig)GetComponent("UISubWindowBig");
		
		m_ui_attention = (UIAttention)GetComponent("UIAttention");
		m_ui_connecting = (UIConnecting)GetComponent("UIConnecting");
		m_ui_quit = (UIQuit)GetComponent("UIQuit");
		
		m_ui_artifact = (UIArtifact)GetComponent("UIArtifact");
		// Artifact icons are set up here; getUsingItemList later reveals the ones in use.
		m_ui_artifact.Initialize();
		
		m_news_manager = new NewsManager();
		m_news_manager.Initialize();
		
		m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
		m_tutorial_window.Initialize();
		m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
		m_tutorial_sub_window.Initialize();
		
		// For the twelve map buttons, this finds the root object, its "_ov" highlight sprite and
		// its text animation, then routes clicks to ClickButton on "System/Scene".
		int num = (int)eButton.NUM;
		m_button = new sButton[num];
		string obj_name = "map_Anchor/map_Panel/Btn_";
		string disp_name = string.Empty;
		
		// ボタンにメッセージを設定
		GameObject scene = GameObject.Find("System/Scene");
		for(int i = 0; i < num; i++)
		{
			disp_name = obj_name + BUTTON_TEXT[i];
			m_button[i].obj = GameObject.Find(disp_name);
			disp_name = obj_name + BUTTON_TEXT[i] + "/Icon_" + BUTTON_TEXT[i] + "_ov";	// _ov、付ける所間違えないよう設定できた！
			m_button[i].sprite = (UISprite)GameObject.Find(disp_name).GetComponent("UISprite");
			disp_name = obj_name + BUTTON_TEXT[i] + "/Text_" + BUTTON_TEXT[i];
			m_button[i].anim = GameObject.Find(disp_name).animation;
			m_button[i].disp = true;
			
			UICommon.SetButtonMessage(m_button[i].obj, scene, "ClickButton");
		}
		
		// スライドする矢印
		m_arrow_right = (UIPanel)GameObject.Find("console_Anchor/Arrow").GetComponent("UIPanel");
		m_arrow_left = (UIPanel)GameObject.Find("Arrow_L").GetComponent("UIPanel");
		// The left arrow starts hidden; UpdateMain switches both arrows on and off as the map
		// reaches either end.
		m_arrow_left.enabled = false;
		
		// ステータス
		m_user_data.Initialize();
		
		// タイム初期化
		m_time_manager.Initialize();
		
		// スコア初期化
		m_score_manager.Initialize();
		
		// コンソール初期化
		m_ui_menu.Initialize();
		// The raid boss console button stays off until getActiveRaidBossData reports a boss.
		m_ui_menu.SetRaidboss(false);
		
		// The stage boss console button is offered to members only.
		if (GameDataManager.GetInstance().MembershipFlag)
		{
			m_ui_menu.SetStageboss(true);
		}
		else
		{
			m_ui_menu.SetStageboss(false);
		}	
		
		// エリア選択初期化
		m_ui_select.Initialize();
		// The three panels start their out animations here, so UpdateInit can wait for all of them
		// to finish before fading in.
		m_ui_select.EndArea();
		
		// レイドボス初期化
		m_ui_raid_boss.Initialize(UIRaidBoss.eScreen.MAIN_MENU);
		m_ui_raid_boss.PlayOutAnim();
		
		// 日付変更クエスト初期化
		m_ui_quest.Initialize();
		m_ui_quest.PlayOutAnim();
		
		// 汎用サブウィンドウ
		m_ui_sub_big.Initialize();
		
		// One saved visibility flag per attention mark, used by StartSubWindow and EndSubWindow.
		m_attention_flag = new bool[(int)UIAttention.eAttention.NUM];
		m_ui_attention.Initialize();	
		
		// 通信インジケータ
		m_ui_connecting.Initialize();
		
		// 終了ダイアログ
		m_ui_quit.Initialize();
		
		// ボスアイコン、フィーバーエフェクト
		int stage_num = 4;
		m_boss_icon = new UISprite[stage_num];
		m_fever = new UIPanel[stage_num];
		for(int i = 0; i < stage_num; i++)
		{
			disp_name = "Btn_Stage" + (i+1) + "/Boss_Stage" + (i+1) + "/Icon_Boss";
			m_boss_icon[i] = (UISprite)GameObject.Find(disp_name).GetComponent("UISprite");
			disp_name = "Btn_Stage" + (i+1) + "/Fever_Stage" + (i+1);
			m_fever[i] = (UIPanel)GameObject.Find(disp_name).GetComponent("UIPanel");
			
			SetVisibleBossIcon(i, false);
			SetFever(i, false);
		}
		m_tap_effect = GameObject.Find("TapEffect_Panel");
		// The tap effect is placed around (9999, 9999) before PlayTapEffect centres it, so its
		// first playback happens far from the visible area.
		PlayTapEffect(new Vector3(9999.0f, 9999.0f, 0.0f));
		
		// 強調ボタン
		PushButton(-1);
		
		// 最初は無効
		SetValidButtonAll(false);
		m_ui_select.SetButtonCollision(false);
		m_ui_quest.SetButtonCollision(false);
		
		// 企画部門ロゴ
		UIPanel logo = (UIPanel)GameObject.Find("entaglogo_Anchor/entaglogo_Panel").GetComponent("UIPanel");
		logo.enabled = false;
		
		// 会員もしくは準会員の場合
		if(GameDataManager.GetInstance().MembershipFlag )
		{
			// ユーザーID取得
			m_user_id = m_user_data.UserID;
			if( m_user_id == null || m_user_id == string.Empty )
			{
				m_user_id = UserDataManager.GetInstance().UserID;
			}
			
			// 通信インジケータ表示
			m_ui_connecting.StartDispConnecting();
		}
		m_guild_flag = false;
		
		m_is_get_achievement = false;
		
		// Tipsクラス初期化
		m_tips = GetComponent<Tips>();
		if(m_tips != null)
		{
			m_tips.Initialize();
			// The lose tips show once: StartDispLoseTips clears the ScoreManager flag, and
			// UpdateInit hides them before the fade-in.
			if(m_score_manager.IsLoseTipsVisible == true)
			{
				StartDispLoseTips();
			}
		}
	}
	
	/// <summary>
	/// Order per frame: an open quit dialog swallows the whole frame, then pending console
	/// requests, then the state handler, then the paid-stage check.
	/// </summary>
	void Update () {
		// 終了ダイアログ
		if( m_ui_quit.UpdateQuit() )
		{
			return;
		}
		
		// ステータスコンソール(砂時計消費待ち)
		UIConsoleBase.eStatus con_ret = m_ui_menu.UpdateConsole();
		// The console is waiting on a sandglass request. On NONE (success) the count is refreshed,
		// the window is closed with ClickButtonYes, and the state becomes the m_next_status stored
		// by the click handler. On ERROR the state goes to NET_ERROR with SUB as the back state,
		// which OnGUI uses to re-send the request.
		if( con_ret == UIConsoleBase.eStatus.REQ_SANDGLASS )
		{
			con_ret = m_ui_menu.IsApiComplete();
			if(con_ret == UIConsoleBase.eStatus.NONE)
			{
				m_ui_menu.SetSandglassNum(m_user_data.Sandglass);
				m_ui_sub_big.ClickButtonYes();
				m_status = m_next_status;
				
				if( GameDataManager.GetInstance().MembershipFlag )
				{
					m_ui_connecting.EndDisp();
				}
			}
			else if(con_ret == UIConsoleBase.eStatus.ERROR)
			{
				m_error_code = m_main_menu_api.GetErrorCode;
				m_error_mes = m_main_menu_api.GetErrorMessage;
				
				m_back_status = MainMenuSceneController.eStatus.SUB;
				m_status = MainMenuSceneController.eStatus.NET_ERROR;
				
				m_ui_connecting.EndDisp();
			}
			// While a console request is pending, neither the state handler nor updateLevelIfPay
			// runs.
			return;
		}else if( con_ret == UIConsoleBase.eStatus.REQ_RENAME )
		{
			con_ret = m_ui_menu.IsRenameApiComplete();
			if(con_ret == UIConsoleBase.eStatus.NONE)
			{
				m_ui_menu.SetUserName(m_user_data.UserName);
				m_ui_sub_big.ClickButtonYes();
				m_status = m_next_status;
				
				if( GameDataManager.GetInstance().MembershipFlag )
				{
					m_ui_connecting.EndDisp();
				}
			}
			else if(con_ret == UIConsoleBase.eStatus.ERROR)
			{
				m_error_code = m_main_menu_api.GetErrorCode;
				m_error_mes = m_main_menu_api.GetErrorMessage;
				
				m_back_status = MainMenuSceneController.eStatus.SUB;
				m_status = MainMenuSceneController.eStatus.NET_ERROR;
				
				m_ui_connecting.EndDisp();
			}
			return;
		}
		
		// Calls the handler bound to the current state in Awake.
		m_update_main[(int)m_status]();
		// Runs after the handler in every frame that reaches here, so a payment result can
		// pre-empt the state the handler just set.
		updateLevelIfPay();
	}
	
	/// <summary>
	/// Guests never reach the main menu API: their sections are filled locally, then they go
	/// straight to the news request. For members this sends one combined request and waits in
	/// WAIT_MAIN_MENU_API.
	/// </summary>
	private void UpdateMainMenuAPI()
	{
		if(!GameDataManager.GetInstance().MembershipFlag )
		{
			// Guests have no reply: the sections with a guest branch read GuestUserDataManager.
			mainMenuApi.responseData guest_data = new mainMenuApi.responseData();
			mStartMainMenu(guest_data);
			this.getValueData(guest_data);
			this.getFeverData(guest_data);
			mCheckTreasureMax(guest_data);
			mGetStageBoss(guest_data);
			m_status = eStatus.REQUEST_OTHER;
			return;
		}
		m_main_menu_api = new mainMenuApi();
		mainMenuApi.requestData request;
		request		= new mainMenuApi.requestData();
		request.userId			= m_user_id;
		request.targetUserId	= m_user_id;
		// getAchievementData also records whether new achievements were acquired, which NextStatus
		// reads after the fade-in.
		request.list    = new mainMenuApi.achievementData[(int)AchievementDataManager.eAcievementType.NUM];
		request.list    = getAchievementData();
		request.count   = 20;
		request.page    = 1;
		m_main_menu_api.request(request);
		m_status = eStatus.WAIT_MAIN_MENU_API;
	}
	
	private void UpdateWaitMainMenuAPI()
	{
		// Polled each frame until the combined reply arrives; Start already raised the connecting
		// indicator.
		if( !m_main_menu_api.isComplete() )
		{
			return;
		}
		
		m_ui_connecting.EndDisp();
		
		// エラーの場合は
		if( m_main_menu_api.isError())
		{
			m_error_code = m_main_menu_api.GetErrorCode;
			m_error_mes  = m_main_menu_api.GetErrorMessage;
			
			m_back_status = eStatus.MAIN_MENU_API;
			m_status = eStatus.NET_ERROR;
			
			eErrorCode code = (eErrorCode)m_main_menu_api.GetErrorCode;
			CustomDebug.Log("fail AddPresent:" + code);
				
			return;
		}
		
		CustomDebug.Log("Result : UpdateWaitMainMenuAPI");
			
		mainMenuApi.responseData responseData;		
		responseData = new mainMenuApi.responseData();
		responseData = m_main_menu_api.getResponse();
		CustomDebug.Log("Result : UpdatePlayingDate");
		// The order matters. getGuildMemberData sets m_guild_flag and m_is_guild_leader before
		// getRequestGuildList and getGreetedList read them. mStartMainMenu sets m_appear before
		// getActiveRaidBossData compares it. getValueData ends by hiding locked stage buttons.
		this.getItemHistoryList(responseData);
		CustomDebug.Log("Result : getItemHistoryList");
		this.getGuildMemberData(responseData);
		CustomDebug.Log("Result : getGuildMemberData");		
		CustomDebug.Log("Result : setAchievementList");
		mStartMainMenu(responseData);
		CustomDebug.Log("Result : startMainMenu");		
		this.getValueData(responseData);
		this.getFeverData(responseData);
		CustomDebug.Log("Result : getFeverData");
		this.getActiveRaidBossData(responseData);
		CustomDebug.Log("Result : getActiveRaidBossData");
		this.getUsingItemList(responseData);
		CustomDebug.Log("Result : getUsingItemList");
		mCheckTreasureMax(responseData);
		CustomDebug.Log("Result : checkTreasureMax");
		this.getRequestGuildList(responseData);
		CustomDebug.Log("Result : getRequestGuildList");
		this.getGreetedList(responseData);
		CustomDebug.Log("Result : getGreetedList");
		mGetStageBoss(responseData);
		CustomDebug.Log("Result : getStageBoss");
		this.getNowTime(responseData);
		CustomDebug.Log("Result : getNowTime");
		this.getNoticeArtifactList(responseData);
		CustomDebug.Log("Result : getNoticeArtifactList");
		
		// Next comes the news request, for members and guests alike.
		m_status = eStatus.REQUEST_OTHER;
	}
	
	/// <summary>
	/// Copies each achievement's ID, count and clear flag from the manager's update copy into the
	/// request array, after noting whether any achievements were acquired.
	/// </summary>
	private mainMenuApi.achievementData[] getAchievementData()
	{
		m_acq_achive_info = m_achive_manager.GetAcquisitionAchievementInfo();
		uint achieve_count = (uint)m_acq_achive_info.achieve_count;
		
		if(achieve_count > 0)
		{
			m_is_get_achievement = true;
		}
		else
		{
			m_is_get_achievement = false;
		}
		
		// The update copy must be refreshed before the loop reads it with
		// GetUpdateAchievementData.
		m_achive_manager.CopyAchievementDataToUpdateAchievementData();
		
		// The array has 31 slots and the loop fills the first NUM of them.
		mainMenuApi.achievementData[] rTempData = new mainMenuApi.achievementData[31];
		
		for(int i = 0; i < (int)AchievementDataManager.eAcievementType.NUM; i++)
		{				
			setAchievementList.achievementData temp_data = m_achive_manager.GetUpdateAchievementData((AchievementDataManager.eAcievementType)i);
			mainMenuApi.achievementData addData;
			addData 		   = new mainMenuApi.achievementData();
			addData.achievementId = temp_data.achievementId;
			addData.count         = temp_data.count;
			addData.isClear       = temp_data.isClear;
			
			rTempData[i] 	   = addData;
			 
		}
		return rTempData;
	}
	
	/// <summary>
	/// Counts distinct item IDs in the history by their three-character prefix: GUN, SWD and GRD
	/// count as equipment, TRS as artifacts. For example, a history of GUN001, GUN001, TRS002 gives
	/// equip 1 and artifact 1.
	/// </summary>
	private void getItemHistoryList(mainMenuApi.responseData responseData)
	{
		int equip_num = 0;
		int artifact_num = 0;
		
		List<string> set_artifact = new List<string>();
		List<string> set_equip = new List<string>();

		int num = responseData.getItemHistoryListData_.list.Count;
		for(int i = 0; i < num; i++)
		{
			// Substring(0, 3) throws for an ID shorter than three characters.
			string pre = responseData.getItemHistoryListData_.list[i].ItemId.Substring(0, 3);
			
			if( pre == "GUN" || pre == "SWD" || pre == "GRD" )
			{
				if(!set_equip.Contains(responseData.getItemHistoryListData_.list[i].ItemId))
				{
					set_equip.Add(responseData.getItemHistoryListData_.list[i].ItemId);
					equip_num++;
				}
			}
			else if( pre == "TRS" )
			{
				if(!set_artifact.Contains(responseData.getItemHistoryListData_.list[i].ItemId))
				{
					set_artifact.Add(responseData.getItemHistoryListData_.list[i].ItemId);
					artifact_num++;
				}
			}
		}
		
		// The counts reach the achievement manager only when no request has put the scene into
		// NET_ERROR.
		if( m_status != MainMenuSceneController.eStatus.NET_ERROR)
		{
			// 装備・アーティファクト所持状態を実績マネージャにセット
			m_achive_manager.GetEquipNum = equip_num;
			m_achive_manager.GetArtifactNum = artifact_num;
			
			CustomDebug.Log("Result : PrevAchievement equip_num:" + equip_num + " artifact_num:" + artifact_num);
		}
	}
	
	private void getGuildMemberData(mainMenuApi.responseData responseData)
	{
		// The player counts as leader only when the position equals LEADER; the guild ID is kept
		// whatever the position.
		m_is_guild_leader = responseData.getGuildMemberData_.position == (uint)GlobalDefine.eGuildMemberPosition.LEADER ? true : false;
		m_guild_id = responseData.getGuildMemberData_.guildId;
		
		// ギルド休暇中はNEWWS更新
		if( responseData.getGuildMemberData_.state == (uint)GlobalDefine.eStateType.HOLIDAY )
		{
			m_guild_flag = true;
			m_ui_attention.SetVisible((int)UIAttention.eAttention.GUILD, true);
		}
	}
	
	/// <summary>
	/// For guests, copies the locally kept values into the reply object first, so one path updates
	/// the console and UserDataManager for both kinds of user.
	/// </summary>
	private void mStartMainMenu(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
		}else
		{
			startMainMenu.responseData data;
			data = new startMainMenu.responseData();
			
			data = GuestUserDataManager.GetInstance().UpdateMainMenu();
			
			responseData.startMainMenuData_.userName = 		data.userName;
			responseData.startMainMenuData_.restTime = 		data.restTime;
			responseData.startMainMenuData_.timeMax = 		data.timeMax;
			responseData.startMainMenuData_.restHealTime = 	data.restHealTime;
			responseData.startMainMenuData_.level = 		data.level;
			responseData.startMainMenuData_.exp = 			data.exp;
			responseData.startMainMenuData_.nextExp = 		data.nextExp;
			responseData.startMainMenuData_.pastExp = 		data.pastExp;
			responseData.startMainMenuData_.gm = 			data.gm;
			responseData.startMainMenuData_.rm = 			data.rm;
			responseData.startMainMenuData_.bombCharge = 	data.bombCharge;
			responseData.startMainMenuData_.bombCount = 	data.bombCount;
			responseData.startMainMenuData_.timeSandCount = data.timeSandCount;
			responseData.startMainMenuData_.infoFlag = 		data.infoFlag;
			responseData.startMainMenuData_.presentFlag = 	data.presentFlag;
			responseData.startMainMenuData_.raidFlag = 		data.raidFlag;
		}
		
		m_ui_menu.SetUserName(responseData.startMainMenuData_.userName);
		m_ui_menu.SetTimeNow((int)responseData.startMainMenuData_.restTime);
		m_ui_menu.SetTimeMax((int)responseData.startMainMenuData_.timeMax);
		m_ui_menu.SetRecovery((int)responseData.startMainMenuData_.restHealTime);
		m_ui_menu.SetLevel(responseData.startMainMenuData_.level);
		m_ui_menu.SetGameMoney((int)responseData.startMainMenuData_.gm);
		m_ui_menu.SetRealMoney((int)responseData.startMainMenuData_.rm);
		m_ui_menu.SetSandglassNum((int)responseData.startMainMenuData_.timeSandCount);
		
		bool infoFlag = responseData.startMainMenuData_.infoFlag;
		bool presentFlag = responseData.startMainMenuData_.presentFlag;
		// The letter icon lights up when either info or a present is waiting.
		if(infoFlag || presentFlag)
		{
			m_ui_attention.SetVisible((int)UIAttention.eAttention.INFO, true);
			m_ui_menu.SetLetter(UIConsoleBase.eStatusIcon.ON);
		}
		else
		{
			m_ui_menu.SetLetter(UIConsoleBase.eStatusIcon.OFF);
		}
		
		bool raidFlag = responseData.startMainMenuData_.raidFlag;
		m_appear = raidFlag;
		
		// UserDataManager must be filled before SetLevelBar reads GetNextLevelRate from it.
		m_user_data.Level = responseData.startMainMenuData_.level;
		m_user_data.ExpTotal = (int)responseData.startMainMenuData_.exp;
		m_user_data.ExpNext = (int)responseData.startMainMenuData_.nextExp;
		m_user_data.ExpNow = (int)responseData.startMainMenuData_.pastExp;
		m_user_data.GameMoney = (int)responseData.startMainMenuData_.gm;
		m_user_data.RealMoney = (int)responseData.startMainMenuData_.rm;
		m_user_data.Sandglass = (int)responseData.startMainMenuData_.timeSandCount;
		m_user_data.UserName = responseData.startMainMenuData_.userName;
		
		m_time_manager.SetTime((int)responseData.startMainMenuData_.restTime);
		m_time_manager.SetMaxTime((int)responseData.startMainMenuData_.timeMax);
		
		m_ui_menu.SetLevelBar(m_user_data.GetNextLevelRate());
		
		m_ui_menu.SetSandglass(UIConsoleBase.eStatusIcon.ON);
		m_ui_menu.SetSoundManager(UIConsoleBase.eStatusIcon.ON);
		
		// バトルでのボム回復係数を設定
		GameDataManager gdm = GameDataManager.GetInstance();
		// The bomb charge factor is kept in GameDataManager for later battles.
		gdm.BombCharge = responseData.startMainMenuData_.bombCharge;

	}
	
	/// <summary>
	/// Guests take FeverData from local storage. A feverFlag of 1 lights the fever effect on
	/// feverStageId, which SetFever ignores outside 0 to 3. m_fever_data is kept for
	/// StartAreaSelect and IsNeedTutorial_Fever.
	/// </summary>
	private void getFeverData(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
		}else
		{
			responseData.getFeverData_.data = GuestUserDataManager.GetInstance().FeverData;
		}
		
		m_fever_data = new feverData();
		m_fever_data = responseData.getFeverData_.data;
		
		if( responseData.getFeverData_.data.feverFlag == 1 )
		{
			SetFever(responseData.getFeverData_.data.feverStageId, true);
		}
		CustomDebug.Log("getFeverData flag : " + responseData.getFeverData_.data.feverFlag + " stage : " + responseData.getFeverData_.data.feverStageId + " area : " + responseData.getFeverData_.data.feverAreaId);
	}
	
	/// <summary>
	/// Members only. isExist is compared with the character '0', and any other character means a
	/// boss exists. The boss ID and maximum HP are stored so UpdateRaidBossRequest can tell later
	/// whether the same boss is still active.
	/// </summary>
	private void getActiveRaidBossData(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			bool flag = responseData.getActiveRaidBossData_.isExist == '0' ? false : true;
			
			if( m_appear != flag)
			{
				CustomDebug.Log("[W] m_appear != responseData.getActiveRaidBossData_.isExist");
			}
			m_ui_menu.SetRaidboss(flag);
			if( flag )
			{
				m_score_manager.BattleStageRaidBossID = responseData.getActiveRaidBossData_.uniqueId;
				m_score_manager.BattleStageRaidBossMaxHP = responseData.getActiveRaidBossData_.maxHP;
			}
			CustomDebug.Log("getActiveRaidBossData exist : " + flag);
		}
	}
	
	/// <summary>
	/// Members only. Each of the six listed item IDs reveals one artifact icon; other IDs are
	/// ignored, and guests get no icons.
	/// </summary>
	private void getUsingItemList(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			int num = responseData.getUsingItemListData_.list.Count;
			for(int i = 0; i < num; i ++)
			{
				if( responseData.getUsingItemListData_.list[i].ItemId == "TRS00000" )
				{
					m_ui_artifact.SetVisible(ArtifactManager.eArtifact.SKULL, true);
				}
				else if( responseData.getUsingItemListData_.list[i].ItemId == "TRS00001" )
				{
					m_ui_artifact.SetVisible(ArtifactManager.eArtifact.CHALICE, true);
				}
				else if( responseData.getUsingItemListData_.list[i].ItemId == "TRS00002" )
				{
					m_ui_artifact.SetVisible(ArtifactManager.eArtifact.COMPASS, true);
				}
				else if( responseData.getUsingItemListData_.list[i].ItemId == "TRS00003" )
				{
					m_ui_artifact.SetVisible(ArtifactManager.eArtifact.CROWN, true);
				}
				else if( responseData.getUsingItemListData_.list[i].ItemId == "TRS00004" )
				{
					m_ui_artifact.SetVisible(ArtifactManager.eArtifact.AUBE, true);
				}
				else if( responseData.getUsingItemListData_.list[i].ItemId == "TRS00005" )
				{
					m_ui_artifact.SetVisible(ArtifactManager.eArtifact.CORAL, true);
				}
				
			}
			
			
		}
	}
	
	/// <summary>
	/// Guests get the state from local storage. m_max_treasure is true only when the state equals
	/// MAX.
	/// </summary>
	private void mCheckTreasureMax(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
		}else
		{
			checkTreasureMax.responseData data;
			data = new checkTreasureMax.responseData();
			
			data = GuestUserDataManager.GetInstance().CheckTreasureMax();
			responseData.checkTreasureMaxData_.state = data.state;
		}
		
		m_max_treasure = responseData.checkTreasureMaxData_.state == (uint)GlobalDefine.eTreasureState.MAX ? true : false;
		CustomDebug.Log("Result : checkTreasureMax max:" + m_max_treasure);
	}
	
	/// <summary>
	/// A leader with at least one pending request gets the guild mark, unless the holiday state
	/// already set it.
	/// </summary>
	private void getRequestGuildList(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			if( m_guild_flag )
			{
				return;
			}
			
			if( m_is_guild_leader && 0 < responseData.getRequestGuildListData_.listCount )
			{
				
				m_ui_attention.SetVisible((int)UIAttention.eAttention.GUILD, true);
				
			}
		}
	}
	
	/// <summary>
	/// Any new greeting lights the guild mark; this is skipped when the holiday state already set
	/// it.
	/// </summary>
	private void getGreetedList(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			if( m_guild_flag )
			{
				return;
			}
			
			if( 0 < responseData.getGreetedListData_.newGreetedCount )
			{
				
				m_ui_attention.SetVisible((int)UIAttention.eAttention.GUILD, true);
				
			}
		}
	}
	
	/// <summary>
	/// Guests get the boss from local storage. bossId is read as a three-digit stage field and a
	/// two-digit level field, each made zero-based.
	/// </summary>
	private void mGetStageBoss(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
		}else
		{
			getStageBoss.responseData data;
			data 	= new getStageBoss.responseData();
			data    = GuestUserDataManager.GetInstance().GetStageBoss();
			
			responseData.getStageBossData_.isEnableChallenge = 		data.isEnableChallenge;
			responseData.getStageBossData_.bossId 			 = 		data.bossId;
		}
		
		if( responseData.getStageBossData_.isEnableChallenge )
		{
			string str = responseData.getStageBossData_.bossId;
			// For example, characters 3 to 5 reading "002" and characters 6 to 7 reading "03" give
			// stage 1 and level 2. Substring throws for an ID shorter than eight characters, and
			// int.Parse throws for non-digits.
			m_boss_stage_id = int.Parse( str.Substring(3, 3) ) - 1;
			m_boss_level_id = int.Parse( str.Substring(6, 2) ) - 1;
		}
		else
		{
			m_boss_stage_id = -1;
			m_boss_level_id = -1;
		}
		
		// Called with -1 when no boss can be challenged; SetVisibleBossIcon ignores that value.
		SetVisibleBossIcon(m_boss_stage_id, true);
		
		CustomDebug.Log("Result : StageBoss " + m_boss_stage_id + " " + m_boss_level_id);
	}
	
	/// <summary>
	/// The reply's seconds are added to the Unix epoch and shifted by the whole hours that the "%z"
	/// format of the epoch value yields. The result drives the shop's new-item mark.
	/// </summary>
	private void getNowTime(mainMenuApi.responseData responseData)
	{
		DateTime std_time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime tm = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime tmp = tm.AddSeconds(responseData.getNowTimeData_.second);
		int timezoneoffset = Int32.Parse(tm.ToString("%z"));
		std_time = tmp.AddHours(timezoneoffset);
		
		m_ui_attention.SetVisible((int)UIAttention.eAttention.SHOP, IsShopNewItem(std_time));
		
		CustomDebug.Log("Result : Now Time " + std_time.ToString("yyyyMMddHHmm"));
	}
	
	/// <summary>
	/// Members only. Only the first pending notice is handled on each entry to the menu.
	/// </summary>
	private void getNoticeArtifactList(mainMenuApi.responseData responseData)
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			uint num = responseData.getNoticeArtifactListData_.noticeCount;
			if( 0 < num )
			{
				m_is_artifact = true;
				m_artifact_id = responseData.getNoticeArtifactListData_.noticeList[0].itemId;
				CustomDebug.Log("artifact_id : " + m_artifact_id);
			}
			else
			{
				m_is_artifact = false;
				m_artifact_id = string.Empty;
			}	
		}
		
		CustomDebug.Log("Result : Notice Artifact");
	}
	
	/// <summary>
	/// Members read the reply and guests read local storage. Records with isClear equal to 1 are
	/// stored with their converted rank. Values 1 to 5 map to D, C, B, A and S only for the log,
	/// which prints 1-based IDs; other values log NONE.
	/// </summary>
	private void getValueData(mainMenuApi.responseData responseData)
	{
		valueData data;
		
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			data = responseData.getValueData_.data;
		}else
		{
			data = GuestUserDataManager.GetInstance().ValueData;
		}
		
		
		List<valueDataList> list = data.valueDataList;
		for(int i = 0; i < list.Count; i++)
		{
			int stage_id = (int)list[i].stageId;
			int area_id  = (int)list[i].areaId;
			int level_id = (int)list[i].level;
			int status = (int)list[i].isClear;
			int value = (int)list[i].valueId;
			if( status == 1 )
			{
				m_user_data.SetClearStatus(stage_id, area_id, level_id, UserDataManager.ConvertClearRank(value));
			}
			
			// 現在保存されているランクをデバッグ表示
			string rlog = "NONE";
			if(value == 1)
			{
				rlog = "D";
			}
			else if(value == 2)
			{
				rlog = "C";
			}
			else if(value == 3)
			{
				rlog = "B";
			}
			else if(value == 4)
			{
				rlog = "A";
			}
			else if(value == 5)
			{
				rlog = "S";
			}
			
			CustomDebug.Log("stage" + (stage_id+1) + " area" + (area_id+1) + " level" + (level_id+1) + "[" + rlog + "]");
		}
		
		
		// Runs after the clear data is stored, because SetStageVisible reads it to hide locked
		// stages.
		SetStageVisible();
		SetEventStageVisible();
	}
	
	/// <summary>
	/// Sends the news request and waits in WAIT_OTHER.
	/// </summary>
	private void UpdateRequestOther()
	{
		RequestNews();
		
		m_ui_connecting.StartDispConnecting();
		
		m_status = eStatus.WAIT_OTHER;	
	}
	
	/// <summary>
	/// On error, REQUEST_OTHER becomes the back state so a retry sends the news request again; on
	/// success the news is shown and INIT waits for the panels.
	/// </summary>
	private void UpdateWaitOther()
	{
		if( IsCompleteOther() == false )
		{
			return;
		}
		
		m_ui_connecting.EndDisp();
		
		if( IsErrorOther() )
		{
			m_back_status = eStatus.REQUEST_OTHER;
			m_status = eStatus.NET_ERROR;
			
			return;
		}
		
		SetDataNews();		
		m_status = eStatus.INIT;
	}
	
	/// <summary>
	/// Advances the news manager with UpdateNews on each call before asking whether it finished.
	/// </summary>
	private bool IsCompleteOther()
	{
		m_news_manager.UpdateNews();
		if( false == m_news_manager.IsCompleteUpdateNews() )
		{
			return false;
		}
		
		return true;
	}
	
	private bool IsErrorOther()
	{
		if( m_news_manager.IsErrorUpdateNews() )
		{
			m_error_code = m_news_manager.GetErrorCode();
			m_error_mes = m_news_manager.GetErrorMessage();
			return true;
		}
		
		return false;
	}
	
	private void RequestMainMenu()
	{
	}
	
	private void RequestRaidBoss()
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			m_api_raidboss.request(m_user_id);	// 引数userIdいらない
		}
	}
	
	private void RequestNews()
	{	
		m_news_manager.Request();
	}
	
	private void SetDataRaidBoss()
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			getActiveRaidBossData.responseData data = m_api_raidboss.getResponse();
			bool flag = data.isExist == '0' ? false : true;
			
			if( m_appear != flag )
			{
				CustomDebug.Log("[W] m_appear != data.isExist");
			}
			m_ui_menu.SetRaidboss(flag);
			if( flag )
			{
				m_score_manager.BattleStageRaidBossID = data.uniqueId;
				m_score_manager.BattleStageRaidBossMaxHP = data.maxHP;
			}
			CustomDebug.Log("raidboss exist : " + flag);
		}
	}
	
	/// <summary>
	/// Members with no news see m_str_not_guild, and each news line is otherwise prefixed with
	/// m_str_guild_news. Guests always see m_str_not_member.
	/// </summary>
	private void SetDataNews()
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			List<string> news = m_news_manager.GetNewsString();
			if( news.Count <= 0 )
			{
				m_ui_menu.SetNewsStr(m_str_not_guild);
			}
			for(int i = 0; i < news.Count; i++)
			{
				m_ui_menu.SetNewsStr(m_str_guild_news + news[i]);
			}
		}
		else
		{
			m_ui_menu.SetNewsStr(m_str_not_member);
		}
	}
	
	/// <summary>
	/// Waits until the area, raid boss and quest panels, told in Start to play their out
	/// animations, have all finished. Then it hides the lose tips and fades in.
	/// </summary>
	private void UpdateInit()
	{
		if( m_ui_select.IsEndOutAnim() && m_ui_raid_boss.IsEndOutAnim() && m_ui_quest.IsEndOutAnim()  )
		{
			EndDispLoseTips();
			m_screen.Fadein();
			m_status = eStatus.FADEIN;
		}
	}
	
	/// <summary>
	/// Once the fade ends, the area and quest panels take input again, and NextStatus decides which
	/// dialog, if any, comes before MAIN.
	/// </summary>
	private void UpdateFadein()
	{
		if( !m_screen.IsPlaying() )
		{
			m_ui_select.SetButtonCollision(true);
			m_ui_quest.SetButtonCollision(true);
			
			NextStatus();
		}
	}
	
	/// <summary>
	/// Sorts the first touch into three cases. Began resets the history and plays the tap effect.
	/// Ended, after a tracked touch, computes a flick. Any other touch drags the map. With no
	/// touch, a flick in progress keeps moving.
	/// </summary>
	private void UpdateMain()
	{
		// タッチ開始と終わりを判定するフラグ
		bool tmp_down = false;
		bool tmp_up = false;
		Vector3 pos = Vector3.zero;
		if( 0 < Input.touchCount && Input.GetTouch(0).phase == TouchPhase.Began )
		{
			m_pos_prev = Input.GetTouch(0).position;
			m_flick = 0.0f;
			m_touch_flag = true;
			// Older slots are set to zero and skipped by the release loop, so a touch that lasts
			// only a frame or two doesn't produce a delta from the origin.
			for(int i = 0; i < TOUCH_FRAME_COUNT-1; i++)
			{
				m_pos[i] = Vector3.zero;
			}
			m_pos[TOUCH_FRAME_COUNT-1] = m_pos_prev;
			
			PlayTapEffect(Input.GetTouch(0).position);
		}
		else if( m_touch_flag && 0 < Input.touchCount && Input.GetTouch(0).phase == TouchPhase.Ended )
		{
			pos = Input.GetTouch(0).position;
			tmp_up = true;
			m_touch_flag = false;
		}
		else if(Input.touchCount > 0)
		{
			pos = Input.GetTouch(0).position;
			tmp_down = true;
			// Dragging cancels any flick still moving the map.
			m_flick = 0.0f;	
			m_touch_flag = true;		
		}
		
		// マップの位置を取得しておく
		Vector3 map_pos = m_map_panel.transform.localPosition;
		// ドラッグ開始
		if( tmp_down )
		{
			// A negative move slides the map left, clamped at -470; the right arrow hides at the
			// limit and the left arrow shows. A positive move mirrors this at 0.
			float move = pos.x - m_pos_prev.x;
			if( move < 0.0f )
			{
				Vector3 tmp = m_map_panel.transform.localPosition;
				tmp.x += move;
				if(tmp.x < -MAX_CAMERA_MOVE)
				{

					tmp.x = -MAX_CAMERA_MOVE;
					m_arrow_right.enabled = false;
				}else
				{
					m_arrow_right.enabled = true;
				}
				m_arrow_left.enabled = true;
				m_map_panel.transform.localPosition = tmp;
			}else if(0.0f < move )
			{
				Vector3 tmp = m_map_panel.transform.localPosition;
				tmp.x += move;
				if( 0.0f < tmp.x )
				{
					tmp.x = 0.0f;
					m_arrow_left.enabled = false;
				}
				else
				{
					m_arrow_left.enabled = true;
				}
				m_arrow_right.enabled = true;
				m_map_panel.transform.localPosition = tmp;
			}
			
			m_pos_prev = pos;
			
			// Shifts the history one slot toward index 0 and appends the current position, keeping
			// the last five samples.
			for(int i = 0; i < TOUCH_FRAME_COUNT-1; i++)
			{
				m_pos[i] = m_pos[i + 1];
			}
			m_pos[TOUCH_FRAME_COUNT-1] = m_pos_prev;
			
		}
		else if( tmp_up )
		{
			m_flick = 0.0f;
			float sub = 0.0f;
			// Walks from the newest pair to the oldest. A negative delta replaces the value when
			// it is smaller and a positive one when it is larger. For example, with history x
			// values 0, 100, 92, 80 and 70, the deltas are -10, then -12, then -8, and the pair
			// with the zero slot is skipped, giving -12 and then -60 after the multiply.
			for(int i = TOUCH_FRAME_COUNT-1; 0 < i; i--)
			{
				if( m_pos[i-1].x == 0.0f)
				{
					continue;
				}
				sub = m_pos[i].x - m_pos[i-1].x;
				if(sub < 0.0f)
				{
					if(sub < m_flick)
					{
						m_flick = sub;
					}
				}
				else if(0.0f < sub)
				{
					if(m_flick < sub)
					{
						m_flick = sub;
					}
				}
			}
			m_flick *= TOUCH_FRAME_COUNT;
		}

		// フリック時
		if( m_flick < 0.0f )
		{
			Vector3 tmp = m_map_panel.transform.localPosition;
			
			float move = m_flick * 0.1f;
			if(MAX_SPEED < -move)
			{
				move = -MAX_SPEED;
			}
			tmp.x += move;
			m_flick -= move;
			
			if(-0.5f < m_flick)
			{
				m_flick = 0.0f;
			}
			
			if(tmp.x < -MAX_CAMERA_MOVE)
			{	

				tmp.x = -MAX_CAMERA_MOVE;
				m_arrow_right.enabled = false;
				m_flick = 0.0f;
			}else
			{
				m_arrow_right.enabled = true;
			}
			m_arrow_left.enabled = true;
			m_map_panel.transform.localPosition = tmp;
		}
		else if( 0.0f < m_flick )
		{
			Vector3 tmp = m_map_panel.transform.localPosition;
			
			float move = m_flick * 0.1f;
			if(MAX_SPEED < move)
			{
				move = MAX_SPEED;
			}
			tmp.x += move;
			m_flick -= move;
			
			if(m_flick < 0.5f)
			{
				m_flick = 0.0f;
			}
			
			if( 0.0f < tmp.x )
			{
				tmp.x = 0.0f;
				m_arrow_left.enabled = false;
				m_flick = 0.0f;
			}
			else
			{
				m_arrow_left.enabled = true;
			}
			m_arrow_right.enabled = true;
			m_map_panel.transform.localPosition = tmp;
		}
		
		// マップの移動量を取得する
		Vector3 tmp_pos = m_map_panel.transform.localPosition;
		MoveTapEffect(tmp_pos.x - map_pos.x);
		m_ui_attention.SetPosition((int)UIAttention.eAttention.SHOP, tmp_pos.x - map_pos.x);
		m_ui_attention.SetPosition((int)UIAttention.eAttention.GUILD, tmp_pos.x - map_pos.x);
		
		// Debug money controls, active only in debug builds.
		UpdateDebug();
	}
	
	/// <summary>
	/// SUB has nothing to do each frame; click handlers on the open panel move the state on.
	/// </summary>
	private void UpdateSub()
	{
	}
	
	/// <summary>
	/// Stage tutorial order: window, present window, present request, then saving the tutorial
	/// state (TUTORIAL1 to TUTORIAL4).
	/// </summary>
	private void UpdateTutorial1()
	{
		if(UpdateTutorialWindow())
		{
			RequestTutorialSubWindow();
			m_status = eStatus.TUTORIAL2;
		}
	}
	
	private void UpdateTutorial2()
	{
		if(UpdateTutorialSubWindow())
		{
			RequestTutorialNetwork();
			m_status = eStatus.TUTORIAL3;
		}
	}

	private void UpdateTutorial3()
	{
		if(UpdateTutorialNetwork())
		{
			RequestSetTutorialNetwork();
			m_status = eStatus.TUTORIAL4;
		}
	}
	
	
	private void UpdateTutorial4()
	{
		if(UpdateSetTutorialNetwork())
		{
			// The tutorial ends with the area panel still open, so the state is SUB and not MAIN.
			m_status = eStatus.SUB;
			
			// チュートリアル終了
			m_ui_select.SetButtonCollision(true);
		}
	}
	
	/// <summary>
	/// After the area panel's in animation, either the one-time stage tutorial starts with the
	/// panel's buttons disabled, or the panel just waits in SUB.
	/// </summary>
	private void UpdateAreaIn()
	{
		if(m_ui_select.IsEndInAnim())
		{
			if( IsNeedTutorial() )
			{
				RequestTutorialWindow();
				m_status = eStatus.TUTORIAL1;
				
				m_ui_select.SetButtonCollision(false);
			}
			else
			{
				m_status = eStatus.SUB;
			}
		}
	}
	
	/// <summary>
	/// The result code is -1 when a boss exists and its ID matches the stored one, 0 when no boss
	/// exists, and 1 when a different boss exists, in which case the new ID and HP are stored.
	/// StartRaidBoss picks the dialog or the panel from it.
	/// </summary>
	private void UpdateRaidBossRequest()
	{
		if( !m_api_raidboss.isComplete() )
		{
			return;
		}
		
		
		// エラーの場合は
		if( m_api_raidboss.isError() )
		{
			CustomDebug.Log("[E] getActiveRaidBossData ErrorCode : " + m_api_raidboss.GetErrorCode);
			
			m_error_code = m_api_raidboss.GetErrorCode;
			m_error_mes  = m_api_raidboss.GetErrorMessage;
			
			m_back_status = eStatus.RAID_BOSS_REQUEST;
			m_status = eStatus.NET_ERROR;
			
			m_ui_connecting.EndDisp();
			
			return;
		}
		
		m_ui_connecting.EndDisp();
		
		// ボス情報を更新
		getActiveRaidBossData.responseData bossdata = m_api_raidboss.getResponse();
		m_ui_raid_boss.SetHp((int)bossdata.restHP, (int)bossdata.maxHP);
		m_ui_raid_boss.SetMember((int)bossdata.joinCount);
		m_ui_raid_boss.SetTime((int)bossdata.restTime);
		
		int ret = -1;
		if( bossdata.isExist == '0' )
		{
			ret = 0;
		}
		else
		{
			// uidは現在保持している場合は問題ない。
			if( m_score_manager.BattleStageRaidBossID != bossdata.uniqueId )
			{
				ret = 1;
				m_score_manager.BattleStageRaidBossID = bossdata.uniqueId;
				m_score_manager.BattleStageRaidBossMaxHP = bossdata.maxHP;
			}
		}
		
		StartRaidBoss(ret);
	}
	
	/// <summary>
	/// After the raid panel's in animation, the one-time raid tutorial may run with its buttons
	/// disabled.
	/// </summary>
	private void UpdateRaidBossIn()
	{
		if(m_ui_raid_boss.IsEndInAnim())
		{
			if( IsNeedTutorial_RaidBoss() )
			{
				RequestTutorialWindow_RaidBoss();
				
				m_ui_raid_boss.SetButtonCollision(false);
				
				m_status = eStatus.TUTORIAL_RAID_BOSS_1;
			}
			else
			{
				m_status = eStatus.SUB;
			}
		}
	}
	
	private void UpdateTutorial_RaidBoss_1()
	{
		if(UpdateTutorialWindow_RaidBoss())
		{
			// The flag is marked done before RequestSetTutorialNetwork, so the saved tutorial
			// flags include it.
			m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.RaidBoss);
			RequestSetTutorialNetwork();
			m_status = eStatus.TUTORIAL_RAID_BOSS_2;
		}
	}
	
	private void UpdateTutorial_RaidBoss_2()
	{
		if(UpdateSetTutorialNetwork())
		{
			m_ui_raid_boss.SetButtonCollision(true);
			
			m_status = eStatus.SUB;
		}
	}
	
	private void UpdateTutorial_Fever_1()
	{
		if(UpdateTutorialWindow_Fever())
		{
			// Marked done before saving, so the next NextStatus call no longer sees the fever
			// tutorial as needed.
			m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Fever);
			RequestSetTutorialNetwork();
			m_status = eStatus.TUTORIAL_FEVER_2;
		}
	}
	
	private void UpdateTutorial_Fever_2()
	{
		if(UpdateSetTutorialNetwork())
		{
			// Returns to the NextStatus chain, which goes on to the achievement or artifact
			// dialogs.
			NextStatus();
		}
	}

	/// <summary>
	/// Daily quest tutorial order: window, present window, present request, then saving the
	/// tutorial state.
	/// </summary>
	private void UpdateTutorial_DailyQuest_1()
	{
		if(UpdateTutorialWindow_DailyQuest())
		{
			RequestTutorialSubWindow_DailyQuest();
			m_status = eStatus.TUTORIAL_DAILY_QUEST_2;
		}
	}
	
	private void UpdateTutorial_DailyQuest_2()
	{
		if(UpdateTutorialSubWindow_DailyQuest())
		{
			RequestTutorialNetwork_DailyQuest();
			m_status = eStatus.TUTORIAL_DAILY_QUEST_3;
		}
	}
	
	private void UpdateTutorial_DailyQuest_3()
	{
		if(UpdateTutorialNetwork_DailyQuest())
		{
			RequestSetTutorialNetwork();
			m_status = eStatus.TUTORIAL_DAILY_QUEST_4;
		}
	}
	
	private void UpdateTutorial_DailyQuest_4()
	{
		if(UpdateSetTutorialNetwork())
		{
			// The quest panel stays open, so the state is SUB and its buttons are enabled again.
			m_status = eStatus.SUB;
			
			// チュートリアル終了
			m_ui_quest.SetButtonCollision(true);
		}
	}
	
	/// <summary>
	/// Waits for the artifact notice to be confirmed, then closes the big window with
	/// ClickButtonOk. On error, FINISH_NOTICE_ARTIFACT_1 becomes the back state so OnGUI re-sends
	/// the request.
	/// </summary>
	private void UpdateFinishNoticeArtifact_1()
	{
		if( !m_api_finish.isComplete() )
		{
			return;
		}
		
		if( m_api_finish.isError() )
		{
			CustomDebug.Log("[E] finishNoticeArtifact ErrorCode : " + m_api_finish.GetErrorCode);
			m_error_code = m_api_finish.GetErrorCode;
			m_error_mes  = m_api_finish.GetErrorMessage;
			
			m_back_status = eStatus.FINISH_NOTICE_ARTIFACT_1;
			m_status = eStatus.NET_ERROR;
			
			m_ui_connecting.EndDisp();
			
			return;
		}
		m_ui_connecting.EndDisp();
		
		m_ui_sub_big.ClickButtonOk();
		
		m_status = eStatus.FINISH_NOTICE_ARTIFACT_2;
	}
	
	/// <summary>
	/// Clearing m_is_artifact before NextStatus stops the notice from being offered again.
	/// </summary>
	private void UpdateFinishNoticeArtifact_2()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			m_is_artifact = false;
			
			NextStatus();
		}
	}
	
	/// <summary>
	/// Fills the quest panel from the reply and the local quest data, then plays its in animation.
	/// On error, DAILY_QUEST_REQUEST becomes the back state so OnGUI re-sends the request.
	/// </summary>
	private void UpdateDailyQuestRequest()
	{
		if( !m_api_quest.isComplete() )
		{
			return;
		}
		
		// エラーの場合は
		if( m_api_quest.isError() )
		{
			CustomDebug.Log("[E] getQuest ErrorCode : " + m_api_quest.GetErrorCode);
			m_error_code = m_api_quest.GetErrorCode;
			m_error_mes = m_api_quest.GetErrorMessage;
			
			m_back_status = eStatus.DAILY_QUEST_REQUEST;
			m_status = eStatus.NET_ERROR;
			
			m_ui_connecting.EndDisp();
			
			return;
		}
		
		m_ui_connecting.EndDisp();
		
		// クエスト情報を更新
		getQuest.responseData quest_data = m_api_quest.getResponse();
		
		// クエストタイトル
		Debug.Log("getQuest.responseData data questId : " + quest_data.questId);
		// The returned quest data is used without a null check.
		QuestDataBase quest = QuestDataManager.GetInstance().GetQuestData(quest_data.questId);
		m_ui_quest.SetText(quest.m_title);
		Debug.Log("quest.m_title : " + quest.m_title);
		
		// An achieved quest shows its target as the score. For example, target 10 and progress 4
		// show 4/10 until the quest is achieved, then 10/10.
		int num = (int)(quest_data.isAchievement ? quest.m_target_count : quest_data.progressCount);
		Debug.Log("num : " + num);
		m_ui_quest.SetScore(num, (int)quest.m_target_count);
		Debug.Log("quest.m_target_count : " + (int)quest.m_target_count);

		m_ui_quest.SetComplete(quest_data.isAchievement);
		
		// 処理
		StartDailyQuest();
	}
	
	private void UpdateDailyQuestIn()
	{
		if(m_ui_quest.IsEndInAnim())
		{
			if( IsNeedTutorial_DailyQuest() )
			{
				RequestTutorialWindow_DailyQuest();
				m_status = eStatus.TUTORIAL_DAILY_QUEST_1;
				
				m_ui_quest.SetButtonCollision(false);
			}
			else
			{
				m_status = eStatus.SUB;
			}
		}
	}
	
	/// <summary>
	/// The window becomes fully opaque once its in animation ends; SUB then waits for a button.
	/// </summary>
	private void UpdateSubWindowBigIn()
	{
		if(m_ui_sub_big.IsEndInAnim())
		{
			m_ui_sub_big.SetAlpha(1.0f, string.Empty);
			m_status = eStatus.SUB;
		}
	}
	
	/// <summary>
	/// Each panel-closing state waits for its out animation, then restores the map via EndSubWindow
	/// and returns to MAIN.
	/// </summary>
	private void UpdateAreaOut()
	{
		if(m_ui_select.IsEndOutAnim())
		{
			EndSubWindow();
			m_status = eStatus.MAIN;
		}
	}
	
	private void UpdateRaidBossOut()
	{
		if(m_ui_raid_boss.IsEndOutAnim())
		{
			EndSubWindow();
			m_status = eStatus.MAIN;
		}
	}
	
	private void UpdateDailyQuestOut()
	{
		if(m_ui_quest.IsEndOutAnim())
		{
			EndSubWindow();
			m_status = eStatus.MAIN;
		}
	}
	
	/// <summary>
	/// After the RAIDBOSS_DEAD_AND_MORE dialog, m_raid_boss opens the raid panel for the new boss
	/// instead of returning to the map.
	/// </summary>
	private void UpdateSubWindowBigOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			if(m_raid_boss)
			{
				m_raid_boss = false;
				m_ui_raid_boss.PlayInAnim();
				m_status = eStatus.RAID_BOSS_IN;
			}
			else
			{
				EndSubWindow();
				m_status = eStatus.MAIN;
			}
		}
	}
	
	private void UpdateSubWindowRenameOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
				EndSubWindow();
				m_status = eStatus.MAIN;
		}
	}
	
	/// <summary>
	/// Also used to close the guest invitation and payment dialogs. Only a Yes answer leaves the
	/// scene, by loading "InitialCheck".
	/// </summary>
	private void UpdateSubWindowGuestOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			if( m_ui_sub_big.GetSelect() == UISubWindowBig.eRetType.SELECT_YES)
			{
				Application.LoadLevel("InitialCheck");
			}
			else
			{
				EndSubWindow();
				m_status = eStatus.MAIN;
			}
		}
	}
	
	/// <summary>
	/// After a successful sandglass use the map returns. A Yes on GOTO_SHOP fades to the shop, and
	/// any No returns to the map.
	/// </summary>
	private void UpdateSubWindowSandglassOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			if( m_ui_sub_big.GetSelect() == UISubWindowBig.eRetType.SELECT_YES )
			{
				if(m_ui_sub_big.GetText() == UISubWindowBig.eMessageType.CHECK_SANDGLASS)
				{
					EndSubWindow();
					m_status = eStatus.MAIN;
				}
				else if(m_ui_sub_big.GetText() == UISubWindowBig.eMessageType.GOTO_SHOP)
				{
					InitFadeout("Shop");
				}
			}
			else
			{
				EndSubWindow();
				m_status = eStatus.MAIN;
			}
		}
	}
	
	private void UpdateSubWindowTreasureOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			EndSubWindow();
			m_status = eStatus.MAIN;
		}
	}
	
	private void UpdateSubWindowTimeOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			EndSubWindow();
			m_status = eStatus.MAIN;
		}
	}
	
	/// <summary>
	/// Goes back to SUB with the raid panel still open and its buttons enabled again.
	/// </summary>
	private void UpdateSubWindowTimeRaidOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			m_status = eStatus.SUB;
			m_ui_raid_boss.SetButtonCollision(true);
		}
	}

	/// <summary>
	/// Clears the achievement flag before NextStatus so the dialog isn't shown twice.
	/// </summary>
	private void UpdateSubWindowAchievementOut()
	{
		if(m_ui_sub_big.IsEndOutAnim())
		{
			m_ui_sub_big.SetAlpha(0.0f, string.Empty);
			
			m_is_get_achievement = false;
			
			NextStatus();
		}
	}
	
	/// <summary>
	/// Waits for the fade-out started by InitFadeout, then loads the scene it stored.
	/// </summary>
	private void UpdateFadeout()
	{
		if( !m_screen.IsPlaying() )
		{
			Application.LoadLevel( m_next_scene );
		}
	}
	
	/// <summary>
	/// Nothing runs per frame; OnGUI shows the dialog and picks the next state.
	/// </summary>
	private void UpdateNetError()
	{

	}
	
	/// <summary>
	/// Members wait for all three reset requests. If any fails, the state just returns to MAIN
	/// without resetting local data. Guests reset keys, tutorial and values in local storage and
	/// save. Both then clear local tutorial and clear flags and hide the stage buttons again.
	/// </summary>
	private void UpdateDebugReset()
	{
		if( GameDataManager.GetInstance().MembershipFlag )
		{
			if( false == m_reset_key_api.isComplete() ||
				false == m_reset_tutorial_api.isComplete() ||
				false == m_reset_clear_data_api.isComplete() )
			{
				return;
			}

			if( m_reset_key_api.isError() ||
				m_reset_tutorial_api.isError() ||
				m_reset_clear_data_api.isError() )
			{
				CustomDebug.Log("[E] debugReset");
				m_status = eStatus.MAIN;
				return;
			}
			else
			{				
				m_score_manager.ResetTutorial();
				m_user_data.ResetClearFlag();
			}
		}
		else
		{
			GuestUserDataManager gdm = GuestUserDataManager.GetInstance();
			gdm.ResetKey();
			
			setTutorialData.requestData request;
			request = new setTutorialData.requestData();
			request.tutorialStep = 0;
			request.tutorialFlag = 0;
			gdm.SetTutorialData(request);

			gdm.ResetValue();

			gdm.Save(false);
			
			m_score_manager.ResetTutorial();
			m_user_data.ResetClearFlag();
		}

		CustomDebug.Log("[I] DebugReset");
		
		SetStageVisible();
		
		m_status = eStatus.MAIN;
	}
	
	// ボタンやタップの成功（引数は成功したオブジェクト）
	private void ClickButton(GameObject obj)
	{
		// Clicks are dropped while the entry requests run, during INIT, while the error dialog is
		// up, and while the quit dialog is shown. Open sub windows also keep these buttons'
		// colliders off.
		if( m_status == eStatus.MAIN_MENU_API ||
			m_status == eStatus.WAIT_MAIN_MENU_API ||
			m_status == eStatus.REQUEST_OTHER ||
			m_status == eStatus.WAIT_OTHER ||
			m_status == eStatus.INIT ||
			m_status == eStatus.NET_ERROR )
		{
			return;
		}
		
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			// All three shop entries use the SHOP highlight slot and differ only in the static
			// UIShop fields they set before loading the Shop scene.
			case "Btn_Shop" : {
				if( IsSecondTouch( (int)eButton.SHOP, name) )
				{
					UIShop.gmrm = 0;
					InitFadeout("Shop");
					
					if( m_score_manager != null )
					{
						m_score_manager.PrevSceneSelectTreasure = -1;
					}
				}
			}break;
			
			case "Button_Plus_GM" : {
				if( IsSecondTouch( (int)eButton.SHOP, name) )
				{
					UIShop.gmrm = 1;
					UIShop.m_sel_category = (int)UIShop.eButton.JFQ;
					InitFadeout("Shop");
					
					if( m_score_manager != null )
					{
						m_score_manager.PrevSceneSelectTreasure = -1;
					}
				}
			}break;
			
			case "Button_Plus_RM" : {
				if( IsSecondTouch( (int)eButton.SHOP, name) )
				{
					UIShop.gmrm = 2;
					UIShop.m_sel_category = (int)UIShop.eButton.CHARGE;
					InitFadeout("Shop");
					
					if( m_score_manager != null )
					{
						m_score_manager.PrevSceneSelectTreasure = -1;
					}
				}
			}break;
			
			// Stage 1 needs no payment check; only the treasure and time checks apply before the
			// area panel opens.
			case "Btn_Stage1" : {
				if( IsSecondTouch( (int)eButton.STAGE1, name) )
				{
					eCheckStatus status = CheckGotoStage();
					if( status == eCheckStatus.TREASURE_MAX )
					{
						StartSubBig(UISubWindowBig.eMessageType.MORE_TREASURE);
					}
					else if( status == eCheckStatus.TIME_LESS )
					{
						StartSubBig(UISubWindowBig.eMessageType.LESS_TIME);
					}
					else
					{
						StartAreaSelect(0);
					}
				}
			}break;
			
			case "Btn_Stage2" : {
				if( IsSecondTouch( (int)eButton.STAGE2, name) )
				{
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						// stageNum is the zero-based stage index, kept in a field so
						// updateLevelIfPay can open StartAreaSelect(stageNum) once payment is
						// confirmed.
						stageNum = 1;
						checkIfPayment(stageNum);
					}
					else
					{
						StartGuestInvitation();
					}
				}
			}break;
			
			case "Btn_Stage3" : {
				if( IsSecondTouch( (int)eButton.STAGE3, name) )
				{
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						stageNum = 2;
						checkIfPayment(stageNum);
					}
					else
					{
					
						StartGuestInvitation();
					}
				}
			}break;
			
			case "Btn_Stage4" : {
				if( IsSecondTouch( (int)eButton.STAGE4, name) )
				{
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						UnityEngine.Debug.Log( "Btn_Stage4 MembershipFlag"  );
						stageNum = 3;
						checkIfPayment(stageNum);
					}
					else
					{
						UnityEngine.Debug.Log( "Btn_Stage4 StartGuestInvitation"  );
					
						StartGuestInvitation();
					}
				}
			}break;
			
			// Members open the daily quest request; guests and every other member-only button get
			// the invitation dialog.
			case "Btn_DailyQuest" : {
				if( IsSecondTouch( (int)eButton.DAILYQUEST, name) )
				{
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						StartDailyQuestRequest();
					}
					else
					{
						StartGuestInvitation();
					}
				}
			}break;
			
			case "Btn_Guild" : {
				if( IsSecondTouch( (int)eButton.GUILD, name) )
				{
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						InitFadeout("Guild");
					}
					else
					{
						StartGuestInvitation();
					}
				}
			}break;
			
			case "Btn_Profile" : {
				if( IsSecondTouch( (int)eButton.PROFILE, name) )
				{
					
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						InitFadeout("Profile");
					}
					else
					{
						StartGuestInvitation();
					}
				}
			}break;
			
			case "Btn_Ranking" : {
				if( IsSecondTouch( (int)eButton.RANKING, name) )
				{
					if (GameDataManager.GetInstance().MembershipFlag )
					{
						InitFadeout("Ranking");
					}
					else
					{
						StartGuestInvitation();
					}
				}
			}break;
			
			case "Btn_Record" : {
				if( IsSecondTouch( (int)eButton.RECORD, name) )
				{
					// Clears the three Next flags before loading Equip, unlike Btn_Start in the
					// area panel, which sets Next.
					m_score_manager.Next = false;
					m_score_manager.NextRaidBoss = false;
					m_score_manager.NextTutorial = false;
					
					InitFadeout("Equip");
				}
			}break;
			
			case "Btn_Treasure" : {
				if( IsSecondTouch( (int)eButton.TRESURE, name) )
				{
					InitFadeout("Treasure");
				}
			}break;
			
			case "Btn_Compass" : {
				if( IsSecondTouch( (int)eButton.COMPASS, name) )
				{
					// Opens a help page under the server address in a web dialog, and does nothing
					// when no address is set.
					GlobalDefine globalDefine = GlobalDefine.GetInstance();
					if(globalDefine != null && globalDefine.ServerAddress != null)
					{
						string addr = globalDefine.ServerAddress + "/data/html/help/HELP0000.html";
						Gaia.StartDialogWebViewer(addr);
					}
				}
			}break;
			
			// Sends the raid boss request, which also opens the sub window state before the reply
			// arrives.
			case "RaidBoss_Button" : {
				if( IsSecondTouch( (int)eButton.RAIDBOSS, name) )
				{
					StartRaidBossRequest();
				}
			}break;
			
			case "StageBoss_Button" : {
				if( IsSecondTouch( (int)eButton.STAGEBOSS, name) )
				{
					InitFadeout("StageBossYell");
				}
			}break;
			
		}
	}
	
	private void ClickButtonSandglass(GameObject i_obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		// With no sandglass left, the dialog offers the shop instead. IsSecondTouch also refuses
		// this button when time is already at its maximum.
		if( IsSecondTouch( (int)eButton.SANDGLASS, "Sandglass_Button" ) )
		{
			if( m_user_data.Sandglass <= 0 )
			{
				StartSubBig(UISubWindowBig.eMessageType.GOTO_SHOP);
			}
			else
			{
				StartSubBig(UISubWindowBig.eMessageType.CHECK_SANDGLASS);
			}
		}
	}
	
	private void ClickButtonSoundManager(GameObject i_obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		if( IsSecondTouch( (int)eButton.SOUNDMANAGER, "SoundManager_Button" ) )
		{
			StartSubBig(UISubWindowBig.eMessageType.SHOW_SOUNDMANAGER_SLIDER);
		}
	}
	
	private UILabel input_Label;
	private UISlicedSprite input_BG;
	private GameObject input;
	
	private void ClickButtonRename(GameObject i_obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		if( IsSecondTouch( (int)eButton.RENAME, "Rename_Button" ) )
		{
			
			// Shows the input with the current name, then opens the rename window; the console
			// sends the rename later from ClickButtonSubBigRename.
			input.SetActive(true);
			
			input_Label.text = m_user_data.UserName;

			
			StartSubBig(UISubWindowBig.eMessageType.SHOW_RENAME);
			
			// Storing 1 keeps the rename badge hidden in later Start calls as well.
			PlayerPrefs.SetInt("ChangedName",1);
			if(changeName.enabled){
				changeName.enabled = false;	
			}

		}
	}
	
	/// <summary>
	/// Only the quit-dialog check runs here.
	/// </summary>
	private void ClickButtonPlusManager(GameObject i_obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
	}
	
	private UISprite changeName;
	private void ClickButtonLetter(GameObject i_obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		// Guests get the invitation dialog; members fade to the Info scene.
		if( IsSecondTouch( (int)eButton.LETTER, i_obj.name ) )
		{
			if( !GameDataManager.GetInstance().MembershipFlag )
			{
				StartGuestInvitation();
				return;
			}
			InitFadeout("Info");
		}
	}
	
	/// <summary>
	/// The first tap highlights the control and remembers its name and returns false. A tap on the
	/// same name returns true with the OK sound. The name isn't cleared on success, so a further
	/// tap on the same control also succeeds.
	/// </summary>
	private bool IsSecondTouch(int i_button, string i_name)
	{
		// 2度目のタップであれば成功
		if( m_str_button == i_name )
		{
			// Sandglass is refused with the cancel sound while remaining time is at its maximum.
			if( m_str_button == "Sandglass_Button" &&
				m_time_manager.GetMaxTime() <= m_time_manager.GetTime() )
			{
				// 残り行動回数が最大値であれば失敗
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
				return false;
			}
			
			m_sound_manager.PlaySe(SoundManager.eSound.OK);
			return true;
		}
		
		// ボタンを強調（アニメーション再生）
		PushButton(i_button);
		m_str_button = i_name;
		// A first tap on any other control clears the debug flag.
		if(m_str_button == "Btn_Compass")
		{
			m_disp_version = true;
		}
		else
		{
			m_disp_version = false;
		}
		return false;
	}
	
	/// <summary>
	/// Only the BoxCollider is switched; an object without one is left unchanged.
	/// </summary>
	private void SetValidButton(GameObject i_button, bool i_valid)
	{
		BoxCollider col = (BoxCollider)i_button.GetComponent("BoxCollider");
		if( col != null )
		{
			col.enabled = i_valid;
		}
	}
	
	/// <summary>
	/// Buttons with disp false are skipped, so hidden stage buttons stay disabled when the rest are
	/// enabled again. The console controls are always switched.
	/// </summary>
	private void SetValidButtonAll(bool i_valid)
	{
		for(int i = 0; i < (int)eButton.NUM; i++)
		{
			if( !m_button[i].disp )
			{
				continue;
			}
			
			SetValidButton(m_button[i].obj, i_valid);
		}
		
		m_ui_menu.SetRaidbossCollision(i_valid);
		m_ui_menu.SetStagebossCollision(i_valid);
		m_ui_menu.SetValidLetter(i_valid);
		m_ui_menu.SetValidSandglass(i_valid);
		m_ui_menu.SetValidSoundManager(i_valid);
		m_ui_menu.SetValidRename(i_valid);
		m_ui_menu.SetValidPlusButtonTwo(i_valid);
	}
	
	/// <summary>
	/// Switches the collider and every child sprite, hiding a locked stage button entirely.
	/// </summary>
	private void SetValidButtonStage(GameObject i_button, bool i_valid)
	{
		BoxCollider col = (BoxCollider)i_button.GetComponent("BoxCollider");
		if( col != null )
		{
			col.enabled = i_valid;
		}
		
		UISprite[] sprite = i_button.GetComponentsInChildren<UISprite>();
		foreach(UISprite s in sprite)
		{
			s.enabled = i_valid;
		}
	}		
	
	/// <summary>
	/// The matching index starts its highlight and every other index stops. Indices 0 to 11 use
	/// m_button sprites and animations, while 12 to 17 are console controls. -1 matches nothing and
	/// stops them all.
	/// </summary>
	private void PushButton(int i_num)
	{
		int num = (int)eButton.ALL_NUM;
		
		for(int i = 0; i < num; i++)
		{
			if( i == i_num )
			{
				if(i == (int)eButton.RAIDBOSS)
				{
					m_ui_menu.ClickRaidboss();
				}
				else if(i == (int)eButton.STAGEBOSS)
				{
					m_ui_menu.ClickStageboss();
				}
				else if(i == (int)eButton.LETTER)
				{
					m_ui_menu.ClickLetter();
				}
				else if(i == (int)eButton.SANDGLASS)
				{
					m_ui_menu.ClickSandglass();
				}
				else if(i == (int)eButton.SOUNDMANAGER)
				{
					m_ui_menu.ClickSoundManager();
				}
				else if(i == (int)eButton.RENAME)
				{
					m_ui_menu.ClickRename();
				}
				else
				{
					m_button[i].sprite.enabled = true;
					m_button[i].anim.Play();	
				}
			}
			else
			{
				if(i == (int)eButton.RAIDBOSS)
				{
					m_ui_menu.StopRaidboss();
				}
				else if(i == (int)eButton.STAGEBOSS)
				{
					m_ui_menu.StopStageboss();
				}
				else if(i == (int)eButton.LETTER)
				{
					m_ui_menu.StopLetter();
				}
				else if(i == (int)eButton.SANDGLASS)
				{
					m_ui_menu.StopSandglass();
				}
				else if(i == (int)eButton.SOUNDMANAGER)
				{
					m_ui_menu.StopSoundManager();
				}
				else if(i == (int)eButton.RENAME)
				{
					m_ui_menu.StopRename();
				}
				else
				{
					m_button[i].sprite.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// King mode suppresses the fever area. Otherwise the fever area is passed only when fever is
	/// on for this stage, and -1 means none.
	/// </summary>
	private void StartAreaSelect(int i_stage)
	{
		bool king_mode = false;
		int fever_area = -1;
		if(m_score_manager.KingModeFlag)
		{
			king_mode = true;
		}
		else if(m_fever_data.feverFlag == 1 && m_fever_data.feverStageId == i_stage)
		{
			fever_area = m_fever_data.feverAreaId;
		}

		// Three levels per stage. For example, boss stage 1 and level 2 give [false, false, true]
		// for stage 1 and all false for the other stages.
		int num = 3;
		bool[] boss = new bool[num];
		for(int i = 0; i < num; i++)
		{
			if(i_stage == m_boss_stage_id && i == m_boss_level_id)
			{
				boss[i] = true;
			}
			else
			{
				boss[i] = false;
			}
		}

		m_ui_select.StartArea(i_stage, fever_area, boss, king_mode);
		StartSubWindow();
		m_status = eStatus.AREA_IN;
	}
	
	/// <summary>
	/// Also the retry path from OnGUI. The sub window opens now, before the reply arrives.
	/// </summary>
	private void StartRaidBossRequest()
	{
		m_api_raidboss.request(m_user_id);	// 引数userIdいらない
		m_ui_connecting.StartDispConnecting();
		
		StartSubWindow();
		m_status = eStatus.RAID_BOSS_REQUEST;
	}
	
	/// <summary>
	/// 0 shows RAIDBOSS_DEAD, and 1 shows RAIDBOSS_DEAD_AND_MORE with m_raid_boss set so the panel
	/// opens after the dialog. Any other value opens the raid panel at once.
	/// </summary>
	private void StartRaidBoss(int i_ret)
	{
		if(i_ret == 0)
		{
			m_raid_boss = false;
			
			StartSubBig(UISubWindowBig.eMessageType.RAIDBOSS_DEAD);
		}
		else if(i_ret == 1)
		{
			m_raid_boss = true;
			
			StartSubBig(UISubWindowBig.eMessageType.RAIDBOSS_DEAD_AND_MORE);
		}
		else
		{
			m_ui_raid_boss.PlayInAnim();
			m_status = eStatus.RAID_BOSS_IN;	
		}
	}
	
	private void StartGuestInvitation()
	{
		StartSubBig(UISubWindowBig.eMessageType.GUEST_INVITATION);
	}
	
	/// <summary>
	/// Also the retry path from OnGUI. The quest panel plays in only after UpdateDailyQuestRequest
	/// gets the reply.
	/// </summary>
	private void StartDailyQuestRequest()
	{
		getQuest.requestData data;
		data.userId = m_user_id;
		m_api_quest.request(data);
		m_ui_connecting.StartDispConnecting();
		
		StartSubWindow();
		m_status = eStatus.DAILY_QUEST_REQUEST;
	}

	private void StartDailyQuest()
	{
		m_ui_quest.PlayInAnim();
		m_status = eStatus.DAILY_QUEST_IN;
	}
	
	/// <summary>
	/// Sets the text, then starts the variant for the message type. GET_ACHIEVEMENT also fills the
	/// medal title and count and plays a sound. Every type ends in SUB_WINDOW_BIG_IN.
	/// </summary>
	private void StartSubBig(UISubWindowBig.eMessageType i_type)
	{
		m_ui_sub_big.SetText(i_type);
		if(i_type == UISubWindowBig.eMessageType.GUEST_INVITATION)
		{
			m_ui_sub_big.StartSubBigGuestInvitation();
		}
		else if(i_type == UISubWindowBig.eMessageType.CHECK_SANDGLASS || i_type == UISubWindowBig.eMessageType.GOTO_SHOP)
		{
			m_ui_sub_big.StartSubBigSandglass();
		}
		else if(i_type == UISubWindowBig.eMessageType.SHOW_SOUNDMANAGER_SLIDER)
		{
			m_ui_sub_big.StartSubBigSoundManager();
		}
		else if(i_type == UISubWindowBig.eMessageType.SHOW_RENAME)
		{
			m_ui_sub_big.StartSubBigRename();
		}
		else if(i_type == UISubWindowBig.eMessageType.MORE_TREASURE)
		{
			m_ui_sub_big.StartSubBigMoreTreasure();
		}
		else if(i_type == UISubWindowBig.eMessageType.LESS_TIME)
		{
			m_ui_sub_big.StartSubBigLessTime();
		}
		else if(i_type == UISubWindowBig.eMessageType.LESS_TIME_RAID_BOSS)
		{
			m_ui_sub_big.StartSubBigLessTimeRaidBoss();
		}
		else if(i_type == UISubWindowBig.eMessageType.GET_ACHIEVEMENT)
		{
			SetGetAchievementProc();
			m_ui_sub_big.StartSubBigGetAchievement();
			m_sound_manager.PlaySe(SoundManager.eSound.NEW_RECORD);
		}
		else if(i_type == UISubWindowBig.eMessageType.GET_NOTICE_ARTIFACT)
		{
			m_ui_sub_big.StartSubBigGetNoticeArtifact();
			m_sound_manager.PlaySe(SoundManager.eSound.GET_REWARD_LARGE);
		}
		else
		{
			m_ui_sub_big.StartSubBig();
		}
		StartSubWindow();
		m_status = eStatus.SUB_WINDOW_BIG_IN;
	}
	
	/// <summary>
	/// A second call while open returns at once. The first call saves the arrow and attention-mark
	/// visibility, hides them with the news, and disables every button.
	/// </summary>
	private void StartSubWindow()
	{
		if(m_is_sub_window)
		{
			return;
		}
		m_is_sub_window = true;
		
		m_ui_menu.SetNewsVisible(false);
		
		m_arrow_r_flag = m_arrow_right.enabled;
		m_arrow_l_flag = m_arrow_left.enabled;
		m_arrow_right.enabled = false;
		m_arrow_left.enabled = false;
		
		for(int i = 0; i < (int)UIAttention.eAttention.NUM; i++)
		{
			m_attention_flag[i] = m_ui_attention.GetVisible(i);
			m_ui_attention.SetVisible(i, false);
		}
		
		SetValidButtonAll(false);
	}
	
	/// <summary>
	/// Restores what StartSubWindow saved and enables the buttons again; a call with no open window
	/// does nothing.
	/// </summary>
	private void EndSubWindow()
	{
		if(m_is_sub_window == false)
		{
			return;
		}
		m_is_sub_window = false;
		
		// タップされたことにして暴発を防ぐ
		m_pos_prev = Input.mousePosition;
		
		m_ui_menu.SetNewsVisible(true);
		
		m_arrow_right.enabled = m_arrow_r_flag;
		m_arrow_left.enabled = m_arrow_l_flag;
		
		for(int i = 0; i < (int)UIAttention.eAttention.NUM; i++)
		{
			m_ui_attention.SetVisible(i, m_attention_flag[i]);
		}
		SetValidButtonAll(true);
	}
	
	/// <summary>
	/// Buttons go off before the fade so nothing else can change m_next_scene before UpdateFadeout
	/// loads it.
	/// </summary>
	private void InitFadeout(string i_next_scene)
	{
		SetValidButtonAll(false);
		
		m_next_scene = i_next_scene;
		m_status = eStatus.FADEOUT;
		m_screen.Fadeout();
	}
	
	/// <summary>
	/// Stages outside 0 to 3, including -1 for no boss, are ignored.
	/// </summary>
	private void SetVisibleBossIcon(int i_stage, bool i_visible)
	{
		if( i_stage < 0 || 4 <= i_stage )
		{
			return;
		}
		
		m_boss_icon[i_stage].enabled = i_visible;
	}
	
	/// <summary>
	/// Stages outside 0 to 3 are ignored. Otherwise this plays or stops the panel animation and
	/// every child sprite animation, then enables or disables the panel.
	/// </summary>
	private void SetFever(int i_stage, bool i_visible)
	{
		if( i_stage < 0 || 4 <= i_stage )
		{
			return;
		}
		
		// アニメーション制御
		UISprite[] sprite_list = m_fever[i_stage].gameObject.GetComponentsInChildren<UISprite>();
		if( i_visible )
		{
			m_fever[i_stage].animation.Play();
			
			foreach( UISprite sprite in sprite_list )
			{
				if(sprite.animation != null)
				{
					sprite.animation.Play();
				}
			}
		}
		else
		{
			m_fever[i_stage].animation.Stop();
			
			foreach( UISprite sprite in sprite_list )
			{
				if(sprite.animation != null)
				{
					sprite.animation.Stop();
				}
			}
		}
		m_fever[i_stage].enabled = i_visible;
	}
	
	/// <summary>
	/// Lights the fever effect on each stage whose button is shown; button index i + 1 maps stage 0
	/// to STAGE1. It never turns effects off.
	/// </summary>
	private void SetFeverKingMode()
	{
		// ステージは
		for(int i = 0; i < 4; i++)
		{
			int button = i + 1;
			
			if( m_button[button].disp == false )
			{
				continue;
			}
			
			
			// アニメーション制御
			UISprite[] sprite_list = m_fever[i].gameObject.GetComponentsInChildren<UISprite>();
			m_fever[i].animation.Play();
			
			foreach( UISprite sprite in sprite_list )
			{
				if(sprite.animation != null)
				{
					sprite.animation.Play();
				}
			}

			m_fever[i].enabled = true;
		}	
	}
	
	private void PushGaldatixButton(GameObject obj)
	{
	}
	
	/// <summary>
	/// Handles the area select panel. Back clears the selection in ScoreManager and closes the
	/// panel. Start stores the chosen stage, area and level and fades to Equip with Next set.
	/// </summary>
	private void ClickButtonAreaLevel(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			// 戻る
			case "Btn_Back" : {
				m_ui_select.EndArea();
				m_score_manager.StageNum = 0;
				m_score_manager.AreaNum = 0;
				m_score_manager.StageLevel = 0;
				m_status = eStatus.AREA_OUT;
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
			}break;
			
			// ランキング
			case "Btn_Ranking" : {
				GaiaRankingManager.GetInstance().DispRankingBoard(
					m_ui_select.Stage,
					m_ui_select.Area,
					m_ui_select.Level);
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
			}break;
			
			// 開始
			case "Btn_Start" : {
				m_ui_select.SetButtonCollision(false);
				InitFadeout("Equip");
				
				m_score_manager.StageNum = (int)m_ui_select.Stage;
				m_score_manager.AreaNum  = (int)m_ui_select.Area;
				m_score_manager.StageLevel = (int)m_ui_select.Level;
				m_score_manager.Next = true;
				m_score_manager.NextRaidBoss = false;
				m_score_manager.NextTutorial = false;
				
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
			}break;
			
			// エリア選択
			case "Btn_Area1" : {
				if( m_ui_select.ClickButtonArea(0, true) )
				{
					m_ui_select.SetButtonRankingControl(true);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			case "Btn_Area2" : {
				if( m_ui_select.ClickButtonArea(1, true) )
				{
					m_ui_select.SetButtonRankingControl(true);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			case "Btn_Area3" : {
				if( m_ui_select.ClickButtonArea(2, true) )
				{
					m_ui_select.SetButtonRankingControl(true);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			case "Btn_Area4" : {
				if( m_ui_select.ClickButtonArea(3, true) )
				{
					m_ui_select.SetButtonRankingControl(true);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			// Area 5 is the only area that turns the ranking control off.
			case "Btn_Area5" : {
				if( m_ui_select.ClickButtonArea(4, true) )
				{
					m_ui_select.SetButtonRankingControl(false);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			// レベル選択
			case "Btn_Level1" : {
				if( m_ui_select.ClickButtonLevel(0, true) )
				{
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			case "Btn_Level2" : {
				if( m_ui_select.ClickButtonLevel(1, true) )
				{
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
			
			case "Btn_Level3" : {
				if( m_ui_select.ClickButtonLevel(2, true) )
				{
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
				}
			}break;
		}
	}
	
	private void ClickButtonRaidBoss(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Back" : {
				m_ui_raid_boss.PlayOutAnim();
				m_status = eStatus.RAID_BOSS_OUT;
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
			}break;
			
			case "Btn_Tatakau" : {
				// Fights only when remaining time is at least GOTO_STAGE_TIME; otherwise the time
				// dialog appears over the raid panel, whose buttons are disabled.
				if(GOTO_STAGE_TIME <= m_time_manager.GetTime())
				{
					m_ui_raid_boss.SetButtonCollision(false);
					InitFadeout("Equip");
					m_score_manager.Next = true;
					m_score_manager.NextRaidBoss = true;
					m_score_manager.NextTutorial = false;
				}
				else
				{
					StartSubBig(UISubWindowBig.eMessageType.LESS_TIME_RAID_BOSS);
					m_ui_raid_boss.SetButtonCollision(false);
				}
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
			}break;
		}
	}
	
	private void ClickButtonQuest(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Back" : {
				m_ui_quest.PlayOutAnim();
				m_status = eStatus.DAILY_QUEST_OUT;
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
			}break;
		}
	}
	
	/// <summary>
	/// Yes and No both lead to SUB_WINDOW_GUEST_OUT, which reads the choice through GetSelect.
	/// </summary>
	private void ClickButtonSubBig(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Ok" : {
				m_ui_sub_big.ClickButtonOk();
				m_status = eStatus.SUB_WINDOW_BIG_OUT;
			}break;
			
			case "Btn_Yes" : {
				m_ui_sub_big.ClickButtonYes();
				m_status = eStatus.SUB_WINDOW_GUEST_OUT;
			}break;
			
			case "Btn_No" : {
				m_ui_sub_big.ClickButtonNo();
				m_status = eStatus.SUB_WINDOW_GUEST_OUT;
			}break;
			
		}
	}
	
	/// <summary>
	/// Yes on CHECK_SANDGLASS starts the console request and stores SUB_WINDOW_SANDGLASS_OUT in
	/// m_next_status; Update moves there when the request succeeds. Yes on GOTO_SHOP fades to the
	/// shop.
	/// </summary>
	private void ClickButtonSubBigSandglass(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		// consoleでエラーが発生している場合は何もしない
		if( m_status == eStatus.NET_ERROR )
		{
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Yes" : {
				if( m_ui_sub_big.GetText() == UISubWindowBig.eMessageType.CHECK_SANDGLASS )
				{
					m_ui_sub_big.SetButtonCollision(false);
					m_ui_menu.ClickButtonSandglassUse();
					m_next_status = eStatus.SUB_WINDOW_SANDGLASS_OUT;
					if( GameDataManager.GetInstance().MembershipFlag )
					{
						m_ui_connecting.StartDispConnecting();
					}
				}
				else if( m_ui_sub_big.GetText() == UISubWindowBig.eMessageType.GOTO_SHOP )
				{
					m_ui_sub_big.SetButtonCollision(false);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
					InitFadeout("Shop");
				}
			}break;
			
			case "Btn_No" : {
				m_ui_sub_big.ClickButtonNo();
				m_status = eStatus.SUB_WINDOW_SANDGLASS_OUT;
			}break;
			
		}
	}
	
	private void ClickButtonSubBigSoundManager(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Ok" : {
				m_ui_sub_big.ClickButtonOk();
				m_status = eStatus.SUB_WINDOW_BIG_OUT;
			}break;
			
		}
	}
	/// <summary>
	/// Yes stores the typed name under "UserUpdateName" before asking the console to send the
	/// rename, and Update moves to SUB_WINDOW_RENAME_OUT on success.
	/// </summary>
	private void ClickButtonSubBigRename(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		// consoleでエラーが発生している場合は何もしない
		if( m_status == eStatus.NET_ERROR )
		{
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Yes" : {
				if( m_ui_sub_big.GetText() == UISubWindowBig.eMessageType.SHOW_RENAME )
				{
					PlayerPrefs.SetString("UserUpdateName",input_Label.text);
					
					m_ui_sub_big.SetButtonCollision(false);
					m_ui_menu.ClickButtonRenameUse();
					m_next_status = eStatus.SUB_WINDOW_RENAME_OUT;
					if( GameDataManager.GetInstance().MembershipFlag )
					{
						m_ui_connecting.StartDispConnecting();
					}
					input.SetActive(true);
				}
			}break;
			
			case "Btn_No" : {
				m_ui_sub_big.ClickButtonNo();
				input.SetActive(true);
				m_status = eStatus.SUB_WINDOW_BIG_OUT;
			}break;
			
		}
	}
	
	private void ClickButtonSubBigTreasure(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Ok" : {
				m_ui_sub_big.ClickButtonOk();
				m_status = eStatus.SUB_WINDOW_TREASURE_OUT;
			}break;
		}
	}
	
	/// <summary>
	/// Yes uses a sandglass through the console when one is left, with SUB_WINDOW_TIME_OUT as the
	/// state after success, and otherwise fades to the shop.
	/// </summary>
	private void ClickButtonSubBigTime(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		// consoleでエラーが発生している場合は何もしない
		if( m_status == eStatus.NET_ERROR )
		{
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Yes" : {
				if(0 < m_user_data.Sandglass)
				{
					m_ui_sub_big.SetButtonCollision(false);
					m_ui_menu.ClickButtonSandglassUse();
					m_next_status = eStatus.SUB_WINDOW_TIME_OUT;
					if( GameDataManager.GetInstance().MembershipFlag )
					{
						m_ui_connecting.StartDispConnecting();
					}
				}
				else
				{
					m_ui_sub_big.SetButtonCollision(false);
					m_sound_manager.PlaySe(SoundManager.eSound.OK);
					InitFadeout("Shop");
				}
			}break;
			
			case "Btn_No" : {
				m_ui_sub_big.ClickButtonNo();
				m_status = eStatus.SUB_WINDOW_TIME_OUT;
			}break;
			
		}
	}
	
	/// <summary>
	/// Closing this dialog returns to the raid panel through SUB_WINDOW_TIME_RAID_OUT.
	/// </summary>
	private void ClickButtonSubBigTimeRaidBoss(GameObject obj)
	{
		// consoleでエラーが発生している場合は何もしない
		if( m_status == eStatus.NET_ERROR )
		{
			return;
		}
		
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Ok" : {
				m_ui_sub_big.ClickButtonOk();
				m_status = eStatus.SUB_WINDOW_TIME_RAID_OUT;
			}break;
			
		}
	}
	
	private void ClickButtonSubBigTGetAchievement(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Ok" : {
				m_ui_sub_big.ClickButtonOk();
				m_status = eStatus.SUB_WINDOW_ACHIEVEMENT_OUT;
			}break;
		}
	}
	
	/// <summary>
	/// The first acquired name becomes the medal title, and the count is the number of names; three
	/// names, for example, show the first name with 3.
	/// </summary>
	private void SetGetAchievementProc()
	{
		m_ui_sub_big.SetText(UISubWindowBig.eMessageType.GET_ACHIEVEMENT);
		m_ui_sub_big.MedalPicON();
		int count = 0;
		foreach(string achive_name in m_acq_achive_info.achieve_name)
		{
			if(count == 0)
			{
				m_ui_sub_big.SetMedalTitle(achive_name);
			}
			count++;
		}
		m_ui_sub_big.SetMedalNum(count);
	}
	
	/// <summary>
	/// Confirming sends the finish request and waits in FINISH_NOTICE_ARTIFACT_1.
	/// </summary>
	private void ClickButtonSubBigGetNoticeArtifact(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		// consoleでエラーが発生している場合は何もしない
		if( m_status == eStatus.NET_ERROR )
		{
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Ok" : {
				m_ui_sub_big.SetButtonCollision(false);
				RequestFinishNoticeArtifact();
				m_status = eStatus.FINISH_NOTICE_ARTIFACT_1;
			}break;
		}
	}
	
	// エフェクト開始
	private void PlayTapEffect(Vector3 i_pos)
	{
		// Converts a screen pixel to coordinates centred on the screen; on a 1280x720 screen, a
		// touch at (640, 360) gives (0, 0).
		Vector3 pos = i_pos;
		pos.x -= Screen.width * 0.5f;
		pos.y -= Screen.height * 0.5f;
		
		m_tap_effect.transform.localPosition = pos;
		m_tap_effect.animation.Stop();
		m_tap_effect.animation.Play();
	}
	
	// エフェクト追従
	private void MoveTapEffect(float i_move)
	{
		// Shifts the effect by the map's movement this frame so it stays under the tapped spot.
		Vector3 pos = m_tap_effect.transform.localPosition;
		pos.x += i_move;
		m_tap_effect.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Covers buttons STAGE2 to STAGE4 (i from 1 to 3). Each button's disp comes from IsClear(i -
	/// 1, 4), and guests always get false. Hidden buttons lose their collider and sprites; shown
	/// ones aren't switched back here.
	/// </summary>
	private void SetStageVisible()
	{
		for(int i = 1; i < (int)eButton.STAGE4; i++)
		{
			int button = i + 1;
			m_button[button].disp = m_user_data.IsClear(i-1, (int)eButton.STAGE4);
			
			if(!GameDataManager.GetInstance().MembershipFlag )
			{
				m_button[button].disp = false;
			}

			print (m_button[button].disp);
			if( m_button[button].disp == false )
			{
				SetValidButtonStage(m_button[button].obj, false);
			}
		}
	}
	
	private void SetEventStageVisible()
	{
	}
	
	/// <summary>
	/// Priority order: fever tutorial, achievement dialog, artifact notice, then MAIN. Each
	/// dialog's closing state calls this again after clearing its flag, so the chain ends at MAIN.
	/// </summary>
	private void NextStatus()
	{
		if( IsNeedTutorial_Fever() )
		{
			StartSubWindow();
			RequestTutorialWindow_Fever();
			m_status = eStatus.TUTORIAL_FEVER_1;
		}
		else if( m_is_get_achievement )
		{
			StartSubBig(UISubWindowBig.eMessageType.GET_ACHIEVEMENT);
		}
		else if( m_is_artifact)
		{
			StartSubBig(UISubWindowBig.eMessageType.GET_NOTICE_ARTIFACT);
		}
		else
		{
			EndSubWindow();
			SetValidButtonAll(true);
			
			m_status = eStatus.MAIN;
		}
	}
	
	/// <summary>
	/// Treasure at maximum is checked before remaining time.
	/// </summary>
	private eCheckStatus CheckGotoStage()
	{
		eCheckStatus status = eCheckStatus.OK;

		if(m_max_treasure)
		{
			status = eCheckStatus.TREASURE_MAX;
		}
		else if(m_time_manager.GetTime() < GOTO_STAGE_TIME)
		{
			status = eCheckStatus.TIME_LESS;
		}
		
		return status;
	}
	
	// ショップ更新チェック
	private bool IsShopNewItem(DateTime i_now_time)
	{
		// Dates are compared as numbers in "yyyyMMddHHmm" form, which sort in time order. An item
		// counts as new when the current time is within its start and end dates and it started
		// less than 24 hours ago.
		string now_str = i_now_time.ToString("yyyyMMddHHmm");
		const int LIMIT_TIME = -24;
		string limit_str = string.Empty;

		DateTime tmp = i_now_time.AddHours(LIMIT_TIME);
		limit_str = tmp.ToString("yyyyMMddHHmm");
		
		ItemDataManager data_mgr = ItemDataManager.GetInstance();
		// Checks item categories 0 to 3, then item set list 0, and returns at the first new entry.
		int[] cat_list = new int[] { 0, 1, 2, 3 };
		
		for(int i = 0; i < cat_list.Length; i++)
		{
			Dictionary<string, ItemDataBase> list = data_mgr.GetItemList(cat_list[i]);
			
			Dictionary<string, ItemDataBase>.KeyCollection key = list.Keys;
			foreach (string v in key) 
			{
				UIShop.sShopData data;
				data.item = list[v];
				
				if(long.Parse(now_str) < data.item.m_start_date )
				{
					continue;
				}
				
				if(data.item.m_end_date < long.Parse(now_str) )
				{
					continue;
				}
				
				if(long.Parse(limit_str) < data.item.m_start_date )
				{
					return true;
				}
			}
		}
		
		ItemSetDataManager set_mgr = ItemSetDataManager.GetInstance();
		Dictionary<string, ItemSetDataBase> set_list = new Dictionary<string, ItemSetDataBase>();
		set_list = set_mgr.GetItemSetList(0);
		
		Dictionary<string, ItemSetDataBase>.KeyCollection set_key = set_list.Keys;
		foreach (string v in set_key) 
		{
			UIShop.sShopData data;
			data.set_item = set_list[v];
			
			if(long.Parse(now_str) < data.set_item.m_start_date )
			{
				continue;
			}
			
			if(data.set_item.m_end_date < long.Parse(now_str) )
			{
				continue;
			}
			
			if(long.Parse(limit_str) < data.set_item.m_start_date )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Only NET_ERROR does anything here. When ErrorDialog reports that the dialog was answered,
	/// the request for m_back_status is sent again and the state resumes.
	/// </summary>
	private void OnGUI()
	{
		// デバッグ用
		if(m_disp_version)
		{
		}
				
		// エラーの場合
		if( m_status == eStatus.NET_ERROR )
		{
			if( QuitSaveBehaviour.GetInstance().DispWindow )
			{
				// 終了ダイアログ出現中はクリックさせない
				return;
			}
			if( ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes) )
			{
				// Requests that need arguments are rebuilt here. The default case just returns to
				// the back state, whose handler sends the request again, as MAIN_MENU_API and
				// REQUEST_OTHER do.
				switch( m_back_status )
				{
					case eStatus.RAID_BOSS_REQUEST :
						StartRaidBossRequest();
						break;
					case eStatus.DAILY_QUEST_REQUEST :
						StartDailyQuestRequest();
						break;
					case eStatus.TUTORIAL3 :
						RequestTutorialNetwork();
						m_status = m_back_status;
						m_ui_connecting.StartDispConnecting();
						break;
					// UpdateSetTutorialNetwork always records TUTORIAL4, so the real flow's state
					// comes from m_status_tutorial.
					case eStatus.TUTORIAL4 :
						RequestSetTutorialNetwork();
						m_status = m_status_tutorial;
						m_ui_connecting.StartDispConnecting();
						break;
					case eStatus.TUTORIAL_DAILY_QUEST_3 :
						RequestTutorialNetwork_DailyQuest();
						m_status = m_back_status;
						m_ui_connecting.StartDispConnecting();
						break;
					case eStatus.FINISH_NOTICE_ARTIFACT_1 :
						RequestFinishNoticeArtifact();
						m_status = m_back_status;
						m_ui_connecting.StartDispConnecting();
						break;
					case eStatus.SUB :
						// The console request that failed is sent again: the rename, or the sandglass use.
						if( m_next_status == eStatus.SUB_WINDOW_RENAME_OUT )
						{
							m_ui_menu.ClickButtonRenameUse();
						}
						else
						{
							m_ui_menu.ClickButtonSandglassUse();
						}
						m_status = m_back_status;
						m_ui_connecting.StartDispConnecting();
						break;
					default :
						m_status = m_back_status;
						m_ui_connecting.StartDispConnecting();
						break;				
				}
				
			}
			return;
		}
	}
	
	/// <summary>
	/// Debug builds only. A click is mapped to 854x480 panel coordinates and tested against boxes
	/// beside the "Maney(RM)" object: one adds 1000 money, the other resets money to zero.
	/// </summary>
	private void UpdateDebug()
	{
		if( Debug.isDebugBuild && Input.GetMouseButtonDown(0) )
		{
			Vector3 pos = Input.mousePosition;
			// For example, on a 1280x720 screen a click at (1280, 720) maps to (427, 240).
			pos.x = (pos.x - Screen.width * 0.5f) * (s_2d_screen_width / Screen.width);
			pos.y = (pos.y - Screen.height * 0.5f) * (s_2d_screen_height / Screen.height);	
			Vector3 tmp = GameObject.Find("Maney(RM)").transform.localPosition;
			if(pos.x >= tmp.x-10 && pos.x <= tmp.x+80 && pos.y >= tmp.y-40 && pos.y <= tmp.y+12)
			{
				if( GameDataManager.GetInstance().MembershipFlag )
				{
					// A new add request is sent only when none is pending and no reset request is
					// still running; the local totals change right away.
					bool request_api = false;
					
					// 通信していないか、前回のAPIコールが終了しているか、を判断 
					if(m_add_money_api == null)
					{
						request_api = true;
					}
					else if(m_add_money_api.isComplete())
					{
						request_api = true;
					}
					
					// リセット中はAPIコールしない
					if( request_api && m_reset_money_api != null && !m_reset_money_api.isComplete() )
					{
						request_api = false;
					}
					
					if( request_api )
					{
						addUserGmRm.requestData request;
						request			  = new addUserGmRm.requestData();
						request.userId	  = m_user_id;
						request.gameMoney = 1000;
					 	request.realMoney = 1000;	
						m_add_money_api = new addUserGmRm();
						m_add_money_api.request(request);
						
						m_user_data.RealMoney += 1000;
						m_ui_menu.SetRealMoney(m_user_data.RealMoney);
						m_user_data.GameMoney += 1000;
						m_ui_menu.SetGameMoney(m_user_data.GameMoney);
					}
				}
				else if( !GuestUserDataManager.GetInstance().IsDataSaving )
				{
					GuestUserDataManager.GetInstance().AddItem( (uint)GuestUserDataManager.eResourceType.GM, "GMN00000", (uint)1000 );
					GuestUserDataManager.GetInstance().Save(false);

					m_user_data.GameMoney += 1000;
					m_ui_menu.SetGameMoney(m_user_data.GameMoney);
				}

			}
			else if(pos.x >= tmp.x-30 && pos.x <= tmp.x-15 && pos.y >= tmp.y-40 && pos.y <= tmp.y+12)
			{
				if( GameDataManager.GetInstance().MembershipFlag )
				{
					// A reset is sent only when no reset is pending and no add request is still
					// running.
					bool request_api = false;
					
					// 通信していないか、前回のAPIコールが終了しているか、を判断 
					if(m_reset_money_api == null)
					{
						request_api = true;
					}
					else if(m_reset_money_api.isComplete())
					{
						request_api = true;
					}
					
					// リセット中はAPIコールしない
					if( request_api && m_add_money_api != null && !m_add_money_api.isComplete() )
					{
						request_api = false;
					}
					
					if( request_api )
					{
						m_reset_money_api = new debugResetGmRm();
						m_reset_money_api.request(m_user_id);
						
						m_user_data.RealMoney = 0;
						m_ui_menu.SetRealMoney(m_user_data.RealMoney);
						m_user_data.GameMoney = 0;
						m_ui_menu.SetGameMoney(m_user_data.GameMoney);
					}
				}
				else if( !GuestUserDataManager.GetInstance().IsDataSaving )
				{
					m_user_data.GameMoney = 0;
					m_ui_menu.SetGameMoney(m_user_data.GameMoney);
				}
			}
		}
	}

	/// <summary>
	/// True until ScoreManager marks the stage tutorial done.
	/// </summary>
	private bool IsNeedTutorial()
	{
		return m_score_manager.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.Stage);
	}
	
	/// <summary>
	/// Records TUTORIAL4 as the resume state for a failed setTutorialData in this flow.
	/// </summary>
	private void RequestTutorialWindow()
	{
		m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_STAGE);
		m_tutorial_window.StartSub();
		m_status_tutorial = eStatus.TUTORIAL4;
	}
	
	/// <summary>
	/// True once the window reports NONE or any status not listed; FADEIN, DISP and FADEOUT keep
	/// the caller waiting.
	/// </summary>
	private bool UpdateTutorialWindow()
	{
		TutorialWindowBase.eStatus status = m_tutorial_window.UpdateSub();
		
		switch(status)
		{
			case TutorialWindowBase.eStatus.NONE :
				return true;
			case TutorialWindowBase.eStatus.FADEOUT :
				return false;
			case TutorialWindowBase.eStatus.FADEIN :
				return false;
			case TutorialWindowBase.eStatus.DISP :
				return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Builds a single present of type 3 with count 1, looks up its display name through
	/// ItemDataManager, and opens the present window.
	/// </summary>
	private void RequestTutorialSubWindow()
	{
		m_tutorial_present_item    = new itemDataList[1];
		m_tutorial_present_item[0] = new itemDataList();
		m_tutorial_present_item[0].itemType  = 3;
		m_tutorial_present_item[0].itemId    = "ITM00004";
		m_tutorial_present_item[0].itemCount = 1;
		m_tutorial_present_type_id = "PRE00019";
		
		string name = GameObject.Find("MainSystem").GetComponent<ItemDataManager>().GetItemListEntity( (int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId).m_name;
		m_tutorial_sub_window.SetItemName(name);
		m_tutorial_sub_window.SetItemNum((int)m_tutorial_present_item[0].itemCount);
		m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
	}
	
	private bool UpdateTutorialSubWindow()
	{
		TutorialWindowBase.eStatus status = m_tutorial_sub_window.UpdateSub();
		
		switch(status)
		{
			case TutorialWindowBase.eStatus.NONE :
				return true;
			case TutorialWindowBase.eStatus.FADEOUT :
				return false;
			case TutorialWindowBase.eStatus.FADEIN :
				return false;
			case TutorialWindowBase.eStatus.DISP :
				return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Members send the present with addPresent and show the indicator. Guests get the items added
	/// to local storage at once.
	/// </summary>
	private void RequestTutorialNetwork()
	{
		string user_id = UserDataManager.GetInstance().UserID;
		uint n = (uint)m_tutorial_present_item.Length;
		
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			m_add_present_api = new addPresent();
			m_add_present_api.request(user_id, m_tutorial_present_type_id, n, m_tutorial_present_item);
			m_ui_connecting.StartDispConnecting();
		}
		else
		{
			for(int i = 0; i < n; ++i)
			{
				GuestUserDataManager.GetInstance().AddItem(
					m_tutorial_present_item[i].itemType,
					m_tutorial_present_item[i].itemId,
					m_tutorial_present_item[i].itemCount);
			}
		}
	}
	
	/// <summary>
	/// The stage tutorial is marked done only after the present is delivered; on error, TUTORIAL3
	/// becomes the back state so OnGUI re-sends the present.
	/// </summary>
	private bool UpdateTutorialNetwork()
	{
		if(GameDataManager.GetInstance().MembershipFlag )
		{
			if( !m_add_present_api.isComplete() )
			{
				return false;
			}
			
			// エラーの場合は
			if( m_add_present_api.isError() )
			{
				m_error_code = m_add_present_api.GetErrorCode;
				m_error_mes  = m_add_present_api.GetErrorMessage;
				
				m_back_status = eStatus.TUTORIAL3;
				m_status = eStatus.NET_ERROR;
				
				m_ui_connecting.EndDisp();
				
				return false;
			}
		
			m_ui_connecting.EndDisp();
		}
		
		m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Stage);
		
		return true;
	}
	
	/// <summary>
	/// Sends the advance step and the one-time flags from ScoreManager, so any SetEndTutorialOnce
	/// must happen before this call. Guests store the data locally and start saving.
	/// </summary>
	private void RequestSetTutorialNetwork()
	{
		setTutorialData.requestData request;
		request             = new setTutorialData.requestData();
		request.userId       = m_user_data.UserID;
		request.tutorialStep = (uint)(int)m_score_manager.TutorialStateAdvance;
		request.tutorialFlag = (uint)(int)m_score_manager.TutorialStateOnce;
		
		if( GameDataManager.GetInstance().MembershipFlag )
		{
			m_api_tutorial = new setTutorialData();
			m_api_tutorial.request(request);
			m_ui_connecting.StartDispConnecting();
		}
		else
		{
			GuestUserDataManager.GetInstance().SetTutorialData(request);
			GuestUserDataManager.GetInstance().Save(false);
		}
	}
	
	/// <summary>
	/// Members wait for the reply; on error, TUTORIAL4 becomes the back state, which OnGUI swaps
	/// for m_status_tutorial. Guests wait until the local save ends.
	/// </summary>
	private bool UpdateSetTutorialNetwork()
	{
		if(GameDataManager.GetInstance().MembershipFlag )
		{
			if( !m_api_tutorial.isComplete() )
			{
				return false;
			}
			
			if( m_api_tutorial.isError() )
			{
				m_error_code = m_api_tutorial.GetErrorCode;
				m_error_mes  = m_api_tutorial.GetErrorMessage;
				
				m_back_status = eStatus.TUTORIAL4;
				m_status = eStatus.NET_ERROR;
				
				CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode );
				
				return false;
			}
			
			m_ui_connecting.EndDisp();
		}
		else
		{
			if( GuestUserDataManager.GetInstance().IsDataSaving )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True until ScoreManager marks the daily quest tutorial done.
	/// </summary>
	private bool IsNeedTutorial_DailyQuest()
	{
		return m_score_manager.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.DailyQuest);
	}
	
	/// <summary>
	/// Records TUTORIAL_DAILY_QUEST_4 as the resume state for a failed setTutorialData in this
	/// flow.
	/// </summary>
	private void RequestTutorialWindow_DailyQuest()
	{
		m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_DAILY);
		m_tutorial_window.StartSub();
		m_status_tutorial = eStatus.TUTORIAL_DAILY_QUEST_4;
	}
	
	private bool UpdateTutorialWindow_DailyQuest()
	{
		TutorialWindowBase.eStatus status = m_tutorial_window.UpdateSub();
		
		switch(status)
		{
			case TutorialWindowBase.eStatus.NONE :
				return true;
			case TutorialWindowBase.eStatus.FADEOUT :
				return false;
			case TutorialWindowBase.eStatus.FADEIN :
				return false;
			case TutorialWindowBase.eStatus.DISP :
				return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Same present as the stage tutorial but a different present type ID.
	/// </summary>
	private void RequestTutorialSubWindow_DailyQuest()
	{
		m_tutorial_present_item    = new itemDataList[1];
		m_tutorial_present_item[0] = new itemDataList();
		m_tutorial_present_item[0].itemType  = 3;
		m_tutorial_present_item[0].itemId    = "ITM00004";
		m_tutorial_present_item[0].itemCount = 1;
		m_tutorial_present_type_id = "PRE00016";
		
		string name = GameObject.Find("MainSystem").GetComponent<ItemDataManager>().GetItemListEntity( (int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId).m_name;
		m_tutorial_sub_window.SetItemName(name);
		m_tutorial_sub_window.SetItemNum((int)m_tutorial_present_item[0].itemCount);
		m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
	}
	
	private bool UpdateTutorialSubWindow_DailyQuest()
	{
		TutorialWindowBase.eStatus status = m_tutorial_sub_window.UpdateSub();
		
		switch(status)
		{
			case TutorialWindowBase.eStatus.NONE :
				return true;
			case TutorialWindowBase.eStatus.FADEOUT :
				return false;
			case TutorialWindowBase.eStatus.FADEIN :
				return false;
			case TutorialWindowBase.eStatus.DISP :
				return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Has no guest branch; in ClickButton only members can open the daily quest.
	/// </summary>
	private void RequestTutorialNetwork_DailyQuest()
	{
		m_add_present_api = new addPresent();
		string user_id = UserDataManager.GetInstance().UserID;
		uint n = (uint)m_tutorial_present_item.Length;
		m_add_present_api.request(user_id, m_tutorial_present_type_id, n, m_tutorial_present_item);
		m_ui_connecting.StartDispConnecting();
	}
	
	/// <summary>
	/// Marks the daily quest tutorial done after delivery; on error, TUTORIAL_DAILY_QUEST_3 becomes
	/// the back state so OnGUI re-sends the present.
	/// </summary>
	private bool UpdateTutorialNetwork_DailyQuest()
	{
		if( !m_add_present_api.isComplete() )
		{
			return false;
		}
		
		// エラーの場合は
		if( m_add_present_api.isError() )
		{
			m_error_code = m_add_present_api.GetErrorCode;
			m_error_mes  = m_add_present_api.GetErrorMessage;
			
			m_back_status = eStatus.TUTORIAL_DAILY_QUEST_3;
			m_status = eStatus.NET_ERROR;
			
			m_ui_connecting.EndDisp();
			
			return false;
		}
		
		m_ui_connecting.EndDisp();
		
		m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.DailyQuest);
		
		return true;
	}
	
	private bool IsNeedTutorial_RaidBoss()
	{
		return m_score_manager.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.RaidBoss);
	}
	
	/// <summary>
	/// Records TUTORIAL_RAID_BOSS_2 as the resume state for a failed setTutorialData in this flow.
	/// </summary>
	private void RequestTutorialWindow_RaidBoss()
	{
		m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_RAIDBOSS);
		m_tutorial_window.StartSub();
		m_status_tutorial = eStatus.TUTORIAL_RAID_BOSS_2;
	}

	private bool UpdateTutorialWindow_RaidBoss()
	{
		TutorialWindowBase.eStatus status = m_tutorial_window.UpdateSub();
		
		switch(status)
		{
			case TutorialWindowBase.eStatus.NONE :
				return true;
			case TutorialWindowBase.eStatus.FADEOUT :
				return false;
			case TutorialWindowBase.eStatus.FADEIN :
				return false;
			case TutorialWindowBase.eStatus.DISP :
				return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// False when no fever data has arrived or fever is off; otherwise true until ScoreManager
	/// marks the fever tutorial done.
	/// </summary>
	private bool IsNeedTutorial_Fever()
	{
		if( m_fever_data == null )
		{
			return false;
		}
		if( m_fever_data.feverFlag == 0)
		{
			return false;
		}
		return m_score_manager.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.Fever);
	}
	
	/// <summary>
	/// Records TUTORIAL_FEVER_2 as the resume state for a failed setTutorialData in this flow.
	/// </summary>
	private void RequestTutorialWindow_Fever()
	{
		m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_FEVER);
		m_tutorial_window.StartSub();
		m_status_tutorial = eStatus.TUTORIAL_FEVER_2;
	}
	
	private bool UpdateTutorialWindow_Fever()
	{
		TutorialWindowBase.eStatus status = m_tutorial_window.UpdateSub();
		
		switch(status)
		{
			case TutorialWindowBase.eStatus.NONE :
				return true;
			case TutorialWindowBase.eStatus.FADEOUT :
				return false;
			case TutorialWindowBase.eStatus.FADEIN :
				return false;
			case TutorialWindowBase.eStatus.DISP :
				return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Also the retry path from OnGUI; a new request object is built each time with the stored
	/// artifact ID.
	/// </summary>
	private void RequestFinishNoticeArtifact()
	{
		m_api_finish = new finishNoticeArtifact();
		finishNoticeArtifact.requestData request;
		request = new finishNoticeArtifact.requestData();
		request.userId = m_user_id;
		request.itemId = m_artifact_id;
		m_api_finish.request(request);
		m_ui_connecting.StartDispConnecting();
	}
	
	//----------------Tips-------------------------
	private void StartDispLoseTips()
	{
		// The integer form of Random.Range excludes the maximum, so one of the five tip types 12
		// to 16 is shown.
		int tips_id = UnityEngine.Random.Range(12,17);
		m_tips.SetVisible((Tips.eType)tips_id, true);
		m_score_manager.IsLoseTipsVisible = false;
	}
	
	private void EndDispLoseTips()
	{
		if(m_tips != null)
		{
			m_tips.InVisibleAll();
		}
	}
	
	/// <summary>
	/// Members send three reset requests that UpdateDebugReset waits on together; guests reset
	/// locally in that state.
	/// </summary>
	private void DebugReset()
	{
		if( GameDataManager.GetInstance().MembershipFlag )
		{
			m_reset_key_api = new debugResetKeyCount();
			m_reset_key_api.request(m_user_id);

			m_reset_tutorial_api = new debugResetTutorial();
			m_reset_tutorial_api.request(m_user_id);

			m_reset_clear_data_api = new debugResetClearData();
			m_reset_clear_data_api.request(m_user_id);
		}
		
		m_status = eStatus.DEBUG_RESET;
	}
	
	
	/// <summary>
	/// Yes goes to PAYSTAGE when at least 200 real money is held, and otherwise shows the
	/// not-enough dialog. No closes the dialog and clears every payment field so the check starts
	/// fresh next time.
	/// </summary>
	private void ClickButtonSubBigPaymentDialog(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Yes" : {
				if(UserDataManager.GetInstance().RealMoney >= 200)
				{
					m_status = eStatus.PAYSTAGE;
				}
				else
				{
					m_ui_sub_big.StartSubBigPaymentNotEnoughDialog();
					m_status = eStatus.SUB_WINDOW_BIG_IN;
				}
			}break;
			
			case "Btn_No" : {
				SetValidButtonAll(true);
				m_ui_sub_big.ClickButtonNo();
				m_status = eStatus.SUB_WINDOW_GUEST_OUT;
				m_api_check_Item_IsPay = null;
				levelIsPay = false;
				showPayDialogFlag = false;
				nowPayLevel = null;
			}break;
			
		}
	}
	
	/// <summary>
	/// Yes fades to the shop; No closes the dialog through the guest-out state.
	/// </summary>
	private void ClickButtonSubBigPaymentNotEnoughDialog(GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			// 終了ダイアログ出現中はクリックさせない
			return;
		}
		
		string name = obj.name;
		switch(name)
		{
			case "Btn_Yes" : {
				InitFadeout("Shop");
			}break;
			
			case "Btn_No" : {
				SetValidButtonAll(true);
				m_ui_sub_big.ClickButtonNo();
				m_status = eStatus.SUB_WINDOW_GUEST_OUT;
			}break;
			
		}
	}
	
	
	
	/// <summary>
	/// Codes matched against the check reply; only Success (1) lets the stage open.
	/// </summary>
	private enum PayState : int
	{
		Faild = 0,
		Success,
		Waiting,
		Other,
	}
	
	/// <summary>
	/// Clears earlier payment state and asks whether the level item for stage index 1, 2 or 3 is
	/// paid. Other values send nothing, which leaves the field null and the poll idle.
	/// </summary>
	private void checkIfPayment(int nextStageNum) {
		UnityEngine.Debug.Log( "checkIfPayment"  );
		UnityEngine.Debug.Log( "***Next Stage Is: " + nextStageNum  );
		
		levelIsPay = false;
		showPayDialogFlag = false;
		nowPayLevel = null;
		
		switch(nextStageNum)
		{
			case 1:	
			{
				m_api_check_Item_IsPay = new checkItemIsPay();
				m_api_check_Item_IsPay.request(m_user_id, (uint)9, "LEV00002");
				break;
			}
			case 2:
			{
				m_api_check_Item_IsPay = new checkItemIsPay();
				m_api_check_Item_IsPay.request(m_user_id, (uint)9, "LEV00003");
				break;
			}  
			case 3:
			{
				m_api_check_Item_IsPay = new checkItemIsPay();
				m_api_check_Item_IsPay.request(m_user_id, (uint)9, "LEV00004");
				break;
			}   
			default:
				break;
		}
	}
	
	/// <summary>
	/// Each frame it first reads an external pay result flag: 1 resets the flag and opens the stage
	/// the same way an already-paid stage would, and 0 resets the flag and clears the payment
	/// state. Then it polls the check request: a Success reply opens the stage, and any other
	/// finished reply shows the payment dialog once.
	/// </summary>
	private void updateLevelIfPay() 
	{
		int isPaySuccess = Gaia.CheckIsPaySuccess();
		
		if(isPaySuccess == 1)
		{
			Gaia.ReSetIsPaySuccessFlag();
			
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;
			
			eCheckStatus status = CheckGotoStage();
			if( status == eCheckStatus.TREASURE_MAX )
			{
				StartSubBig(UISubWindowBig.eMessageType.MORE_TREASURE);
			}
			else if( status == eCheckStatus.TIME_LESS )
			{
				StartSubBig(UISubWindowBig.eMessageType.LESS_TIME);
			}
			else
			{
				StartAreaSelect(stageNum);
			}
		}
		else if(isPaySuccess == 0)
		{
			Gaia.ReSetIsPaySuccessFlag();
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;
		}
		
		if(m_api_check_Item_IsPay != null && !levelIsPay) 
		{
			// Guests count as complete at once with a reply of 0, so they get the payment dialog.
			bool is_complete = false;
			if(GameDataManager.GetInstance().MembershipFlag )
			{
				UnityEngine.Debug.Log("MainMenuSceneController MembershipFlag");
				if(m_api_check_Item_IsPay.isComplete()) 
				{
					UnityEngine.Debug.Log("MainMenuSceneController isComplete");
					// A failed check only logs here; the request stays stored and is checked again
					// next frame.
					if(m_api_check_Item_IsPay.isError()) 
					{
						UnityEngine.Debug.Log("MainMenuSceneController checkIfPayment: " + m_api_check_Item_IsPay.GetErrorMessage);
					}
					else 
					{
						is_complete = true;
					}
				}
			}
			else
			{
				is_complete = true;
			}
			UnityEngine.Debug.Log("MainMenuSceneController is_complete: " + is_complete);
			
			if(is_complete) {
				uint res_isPay = 0;
				if(GameDataManager.GetInstance().MembershipFlag )
				{
					res_isPay = m_api_check_Item_IsPay.getResponse();
				}
				
				UnityEngine.Debug.Log("MainMenuSceneController isPayResult: " + res_isPay);
				
				if(res_isPay == (uint)PayState.Success) 
				{
					levelIsPay = true;
				}
				
				if(levelIsPay) 
				{
					m_api_check_Item_IsPay = null;
					levelIsPay = false;
					showPayDialogFlag = false;
					nowPayLevel = null;
					
					eCheckStatus status = CheckGotoStage();
					if( status == eCheckStatus.TREASURE_MAX )
					{
						StartSubBig(UISubWindowBig.eMessageType.MORE_TREASURE);
					}
					else if( status == eCheckStatus.TIME_LESS )
					{
						StartSubBig(UISubWindowBig.eMessageType.LESS_TIME);
					}
					else
					{
						StartAreaSelect(stageNum);
					}
				}
				else if(!showPayDialogFlag) 
				{
					SetValidButtonAll(false);
					m_ui_sub_big.StartSubBigPaymentDialog();
					m_status = eStatus.SUB_WINDOW_BIG_IN;
					showPayDialogFlag = true;
				}
			}
		}
	}
	
	//購入api
	private checkItemIsPay m_api_check_Item_IsPay;
	/// <summary>
	/// Payment state for the pending stage: levelIsPay marks a confirmed purchase, and
	/// showPayDialogFlag marks that the dialog was opened. All of them are reset together.
	/// </summary>
	private bool levelIsPay;
	private bool showPayDialogFlag;
	private string nowPayLevel;
	/// <summary>
	/// Combined main menu request. Update also reads its error after a failed console request.
	/// </summary>
	private mainMenuApi m_main_menu_api;
	
	private PayStage m_pay_stage_api;
	/// <summary>
	/// Zero-based stage index chosen in ClickButton, used for the purchase request and for
	/// StartAreaSelect after payment.
	/// </summary>
	private int stageNum;
	
	/// <summary>
	/// Members only: builds the purchase request for stageNum when the new request object reports
	/// complete, then waits in PAYSTAGE_WAIT.
	/// </summary>
	private void UpdatePayStage()
	{
		if(GameDataManager.GetInstance().MembershipFlag )
		{
			m_pay_stage_api = new PayStage();			
			bool is_complete = false;			
			if(m_pay_stage_api.isComplete())
			{
				is_complete = true;
			}
			
			if(is_complete)
			{
				PayStage.requestData req_data_PayStage;
				req_data_PayStage = new PayStage.requestData();
				req_data_PayStage.userId = UserDataManager.GetInstance().UserID;
				req_data_PayStage.stageNum = stageNum;
				m_pay_stage_api.request(req_data_PayStage);
			}
			
			m_status = eStatus.PAYSTAGE_WAIT;
		}
		
	}
	
	/// <summary>
	/// On completion the client adjusts its own totals: real money goes down by 200 and game money
	/// up by 2000, so 500 RM and 100 GM become 300 and 2100. It also adds one to the stored
	/// "BombCount" and closes the window.
	/// </summary>
	private void UpdatePayStageWait()
	{
		if(GameDataManager.GetInstance().MembershipFlag )
		{
			bool is_complete = false;
			
			if(m_pay_stage_api.isComplete()) {
				UnityEngine.Debug.Log("isComplete");
				is_complete = true;
			}
				
			if(is_complete) {
				UserDataManager.GetInstance().RealMoney = UserDataManager.GetInstance().RealMoney -200;
				UserDataManager.GetInstance().GameMoney = UserDataManager.GetInstance().GameMoney +2000;
				m_ui_menu.SetRealMoney(UserDataManager.GetInstance().RealMoney);
				m_ui_menu.SetGameMoney(UserDataManager.GetInstance().GameMoney);
				PlayerPrefs.SetInt("BombCount",PlayerPrefs.GetInt("BombCount")+1);
				
				PayStage.responseData responseData;
				responseData = new PayStage.responseData();
				responseData = m_pay_stage_api.getResponse();
				
				m_status = eStatus.SUB_WINDOW_BIG_OUT;
				SetValidButtonAll(true);
			}
		}
		
	}
}
