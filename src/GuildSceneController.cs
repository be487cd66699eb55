/*
 * Runs the guild screen as a per-frame state machine. Update calls the handler stored in
 * m_update_main for the current eStatus. Each handler either starts a request on
 * GuildNetworkManager and moves to a waiting state, or polls the pending request until it reports
 * received or failed. Entering the scene runs a fixed chain of requests (bomb data, own member
 * data, own guild, join check, request existence, greetings, state clear, play date) before fading
 * in the top screen. Button and list taps arrive in ClickButton and ClickButtonList, which change
 * m_status and start requests; the results land in shared list and guild fields that ChangeScreen
 * copies into the panels. Pop-ups go through ShowSubScreen, DecideSubScreen and CloseSubScreen,
 * and a failed request is recorded in m_show_error so UpdateMain can report it and Retry can send
 * the same request again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildSceneController : MonoBehaviour
{
	/// <summary>
	/// Every value except NUM is an index into m_update_main, and NUM is that array's length. A new
	/// state needs a value placed before NUM and a handler assigned in Awake; a state left without
	/// a handler is skipped by the null check in Update.
	/// </summary>
	public enum eStatus
	{
		NONE = 0,
		INITIALIZE,
		INIT_BOMB,
		INIT_MYDATA, //自分のメンバデータ
		INIT_MYGUILD, //自分のギルド情報
		INIT_PROHIBITED,
		INIT_REQ_EXIST,
		INIT_CHECK_GREETED,
		INIT_CLEAR_GREETED,
		INIT_CLEAR_STATE,
		UPDATE_PLAYINGDATE,
		FADEIN,
		TUTORIAL_1,
		TUTORIAL_2,
		TUTORIAL_3,
		TUTORIAL_4,
		MAIN,
		SUB_START,
		SUB,
		SUB_END,
		WAIT_GUILD_LIST,
		WAIT_MEMBER,
		WAIT_REQ_LIST,//申請一覧
		WAIT_JOIN_REQ,
		WAIT_ACCEPT,
		WAIT_REJECT,
		WAIT_LEAVE,
		WAIT_EXPEL,
		WAIT_GREET,
		WAIT_EQUIP,
		WAIT_GUILD,
		WAIT_MEM_AVATAR,
		WAIT_REQ_AVATAR,
		FADEOUT,
		ERROR,
		NUM,
	};
	/// <summary>
	/// Signature of every per-state handler. Handlers take no arguments and pass results to one
	/// another through the fields of this class.
	/// </summary>
	private delegate void UpDateMain();
	/// <summary>
	/// Awake overwrites this with INITIALIZE, so the first Update runs the load chain rather than
	/// UpdateMain.
	/// </summary>
	private eStatus m_status = eStatus.MAIN;
	/// <summary>
	/// The state UpdateFadein switches to once the fade finishes. Fadein does not set it, so
	/// callers set it before fading in; a fade-in that follows UpdateFadeout reuses the value left
	/// from the previous time.
	/// </summary>
	private eStatus m_next_status;
	private UpDateMain[] m_update_main;
	/// <summary>
	/// Identifies the pop-up that is currently open; eNONE means none is open. DecideSubScreen
	/// switches on the stored value to decide what a Yes, No or OK press does.
	/// </summary>
	public enum ESubScreen
	{
		eNONE = -1,
		eLEAVE, //ギルド脱退
		eREQUEST, //ギルド加入申請
		eGREET, //あいさつ
		eGREET_MAX, //あいさつ回数満タン
		eEXPEL, //除名
		eACCEPT, //加入承認
		eFAILURE, //加入承認失敗
		eJOIN, //ギルド加入時
		eGREETED,
		eERROR,
	};
	/// <summary>
	/// eTOP uses the Guild1 base and the other three screens share the Guild2 base. eNONE hides
	/// both bases, and when UpdateFadeout reaches it, it triggers a full reload through INITIALIZE.
	/// </summary>
	public enum EScreen
	{
		eNONE = 0,
		eTOP,
		eLOOK_FOR,
		eMEMBER,
		eREQ_CHECK,
	};
	/// <summary>
	/// m_now_screen is assigned at the end of ChangeScreen. m_next_screen is the target chosen
	/// before a fade, and UpdateFadein or UpdateFadeout applies it.
	/// </summary>
	private EScreen m_now_screen;
	private EScreen m_next_screen;
	/// <summary>
	/// Result passed from the Yes, No and OK buttons into DecideSubScreen.
	/// </summary>
	public enum ESubResult
	{
		eOK = 0,
		eYES,
		eNO,
		eCANCEL,
	}
	private GameObject m_mainmenu_attention;
	private GameObject m_mainmenu_console;
	private ScreenManager m_screen;
	private GameObject m_fade_panel;
	private TimeManager m_time_manager;
	private UserDataManager m_user_data;

	private GuildNetworkManager m_network_mgr;
	private UIGuildConsole m_ui_console;
	private UIGuildMain m_ui_main;
	private UIGuildLookFor m_ui_look_for;
	private UIGuildMember m_ui_member;
	private UIGuildReqCheck m_ui_req_check;
	private UIGuildSub m_ui_sub;
	private UIConnecting m_ui_connecting;
	private UIQuit m_ui_quit;
	private UIPanel m_ui_attention;
	/// <summary>
	/// Panel of the current screen, chosen in ChangeScreen. It is null on eNONE, and EnableScreen,
	/// DisableScreen and ClickButtonList then skip it.
	/// </summary>
	private UIGuildBase m_ui_active;

	private GameObject m_base_main;
	private GameObject m_base_list;

	/// <summary>
	/// Set by the Back button on the top screen so that UpdateFadeout loads MainMenu instead of
	/// building another guild screen. m_goback_to_info is checked right after it and loads the Info
	/// scene.
	/// </summary>
	private bool m_goback_to_menu = false;
	private bool m_goback_to_info = false;
	/// <summary>
	/// False while a request or pop-up is pending. ClickButtonList ignores row taps while it is
	/// false; ClickButton does not read it.
	/// </summary>
	private bool m_is_enable_screen;
	/// <summary>
	/// m_is_join_prohibited holds the inverted GetJoinFlag result and, when true, hides the guild
	/// search button on the top screen. m_is_req_prohibited is true when the request list checked
	/// during loading was empty. While it is false, the top screen shows the attention mark beside
	/// the request button.
	/// </summary>
	private bool m_is_join_prohibited;
	private bool m_is_req_prohibited;
	/// <summary>
	/// Remembered so that EnableScreen and the fade-in code can restore the main menu attention
	/// object after DisableScreen hid it.
	/// </summary>
	private bool m_is_attention_enabled = false;
	/// <summary>
	/// Compared in ShowSubScreen so that asking for the pop-up that is already open does nothing.
	/// UpdateMain depends on this, because it asks for the error, join and greeted pop-ups again on
	/// every MAIN frame until their condition is cleared.
	/// </summary>
	private ESubScreen m_sub_screen = ESubScreen.eNONE;
	/// <summary>
	/// The failed request that is waiting to be reported. While it is not eNONE, UpdateMain shows
	/// the error pop-up before anything else; DecideSubScreen clears it when that pop-up is
	/// answered.
	/// </summary>
	private ENetworkError m_show_error = ENetworkError.eNONE;
	/// <summary>
	/// The request to send again. DecideSubScreen copies m_show_error here when a retryable error
	/// is confirmed, and UpdateMain passes it to Retry on the next MAIN frame and then clears it.
	/// </summary>
	private ENetworkError m_retry_flag = ENetworkError.eNONE;
	/// <summary>
	/// ShowSubScreen sets this only for error codes that fall to the default branch, so
	/// DecideSubScreen offers a retry just for those.
	/// </summary>
	private bool m_need_retry = false;

	/// <summary>
	/// Row index in the list of the current screen, or -1 when nothing is selected. ChangeScreen
	/// resets it, and each row removal clamps it to the new last index.
	/// </summary>
	private int m_list_select_no = -1;
	/// <summary>
	/// Set whenever a selection changes, so that the next MAIN frame calls LoadDetailData and
	/// fetches the equipment or guild details of the selected row if they are missing.
	/// </summary>
	private bool m_detail_load_flag = false;
	/// <summary>
	/// Stays at -1 until the first guild search. The page number sent in each guild list request is
	/// this value plus one.
	/// </summary>
	private int m_guild_list_page = -1;//0:1枚目 1:2枚目
	
	private MemberData m_my_member_data;
	private GuildData m_my_guild;
	private GuildListData m_guild_list_data;
	private List<GuildMemberData> m_member_list;
	private List<GuildRequestData> m_request_list;
	private GreetedData m_greeted_data;
	private List<AvatarData> m_avatar_list;

	/// <summary>
	/// Names the request that failed. It is stored in m_show_error and m_retry_flag, and Retry
	/// switches on it to send the same request again and return to the state that polls it.
	/// </summary>
	public enum ENetworkError
	{
		eNONE = 0,
		eMY_GUILD_DATA,
		eMEMBER_DATA,
		eMEMBER_LIST,
		eJOIN_LIST,
		eREQUEST_LIST,
		eREQUEST_GUILD,
		eACCEPT_REQUEST,
		eREJECT_REQUEST,
		eLEAVE_GUILD,
		eEXPEL_GUILD,
		eGREET_LIST,
		eGREET_USER,
		eEQUIP_LIST,
		eJOIN_GUILD_DATA,
		eJOIN_PROHIBITED,
		eREQ_EXIST,
		eBOMB_DATA,
		eCHECK_GREETED,
		eCLEAR_GREETED,
		eCLEAR_STATE,
		eMEM_AVATAR_LIST,
		eREQ_AVATAR_LIST,
	}
	/// <summary>
	/// Error code and message that OnGUI shows while in ERROR. Only the two tutorial requests fill
	/// them.
	/// </summary>
	private int m_error_code;

	private BombData m_bomb_data;

	private SoundManager m_sound_manager;

	private TutorialWindowMenu m_tutorial_window;
    private TutorialSubWindow m_tutorial_sub_window;
    private addPresent m_add_present_api;
    private ScoreManager m_score_mng;

    /// <summary>
    /// Present list built in RequestTutorialSubWindow. OnGUI sends it again, with
    /// m_tutorial_present_type_id, when the present request is retried.
    /// </summary>
    private itemDataList[] m_tutorial_present_item;
    private string m_tutorial_present_type_id = "PRE00013";

	/// <summary>
	/// Kept as a field so that OnGUI can call request again on the same object after an error.
	/// </summary>
	private setTutorialData m_api_tutorial;

	private UpdatePlayingDateAPIManager m_playingdate_api_mgr;

	/// <summary>
	/// The state OnGUI returns to after the error dialog finishes. The tutorial error paths set it
	/// to the step that failed.
	/// </summary>
	private eStatus m_retry_status = eStatus.FADEIN;
	private string m_error_mes = string.Empty;

	/// <summary>
	/// One row of the member list. m_equip_data stays null until LoadDetailData fetches it for the
	/// selected row. ChangeScreen fills the two greeting flags from the greeting and greeted id
	/// lists.
	/// </summary>
	public class GuildMemberData
	{
		public string m_user_id;
		public string m_name;
		public int m_level;
		public bool m_is_leader;
		public bool m_is_greeted;
		public bool m_is_be_greeted;
		public string m_avatar_url;
		public equipData m_equip_data;
	}

	//ギルド個別情報
	public class GuildData
	{
		/// <summary>
		/// UpdateMyGuild replaces this with the id taken from the member data after loading, so the
		/// own guild carries the id it was requested with.
		/// </summary>
		public uint m_guild_id;
		public string m_name;
		/// <summary>
		/// Kept up to date locally: accepting a request adds one and expelling removes one.
		/// IsAloneGuild treats exactly one member as alone, and the greeted pop-up chooses its
		/// message by whether the count is above one.
		/// </summary>
		public uint m_member_num;
		public uint m_member_max;
		public uint m_gp;
		public int m_rank;
		public int m_best_rank;
	}

	//人が加入しているギルド情報
	public class JoinGuildData
	{
		public uint m_guild_id;
		public string m_master_id;
		public string m_master_name;
		/// <summary>
		/// Null until the row is selected on the search screen and UpdateWaitGuild stores the
		/// loaded details on it.
		/// </summary>
		public GuildData m_guild_data;
	}

	//メンバ情報
	public class MemberData
	{
		public uint m_guild_id;
		public bool m_is_leader;
		/// <summary>
		/// While true, UpdateMain opens the join pop-up; DecideSubScreen clears it once that pop-up
		/// is confirmed.
		/// </summary>
		public bool m_is_join;
	}

	//申請中情報
	public class GuildRequestData
	{
		public string m_user_id;
		public string m_name;
		public int m_gun1_id;
		public int m_gun2_id;
		public int m_gun3_id;
		public int m_sword_id;
		public int m_armor_id;
		public int m_level;
		public string m_avatar_url;
		/// <summary>
		/// Filled on selection in the same way as member rows, then shown by the request panel.
		/// </summary>
		public equipData m_equip_data;
	}

	//爆弾情報
	public class BombData
	{
		/// <summary>
		/// m_have_num and m_charge form one total, have_num * 100 + charge. UpdateWaitGreet
		/// compares this total with the one the server returns after a greeting.
		/// </summary>
		public uint m_max_num;
		public uint m_have_num;
		public uint m_charge;
	}

	//ギルドリスト情報
	public class GuildListData
	{
		/// <summary>
		/// ClickButton compares this with 20: with more than 20 guilds, each search press fetches
		/// the other page instead of reusing the cached list.
		/// </summary>
		public uint m_total_count;
		public List<JoinGuildData> m_join_guild_list;
	}

	/// <summary>
	/// An m_new_count above zero opens the greeted pop-up from UpdateMain. A null m_greeted_list
	/// skips the clear-greeted request during loading and the be-greeted marking in ChangeScreen.
	/// </summary>
	public class GreetedData
	{
		public uint m_new_count;
		public string[] m_greeted_list;
	}

	/// <summary>
	/// Avatar URL for one user id. ChangeScreen matches it by id against member or request rows.
	/// </summary>
	public class AvatarData
	{
		public string m_user_id;
		public string m_url;
	}

	//////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// The handler table is built here, so it exists before Start and the first Update. The
		// play-date manager is set up early for the UPDATE_PLAYINGDATE step at the end of the load
		// chain.
		m_status = eStatus.INITIALIZE;

		//ステップ実行時間加算API用追加
		m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
		m_playingdate_api_mgr.Initialize();

		// Sized by NUM so every eStatus value can be indexed. Entries are assigned by enum index,
		// so the order of the assignments below does not matter.
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.NONE] = UpdateNone;
		m_update_main[(int)eStatus.INITIALIZE] = UpdateInitialize;
		m_update_main[(int)eStatus.INIT_BOMB] = UpdateBombData;
		m_update_main[(int)eStatus.INIT_MYDATA] = UpdateMyData;
		m_update_main[(int)eStatus.INIT_MYGUILD] = UpdateMyGuild;
		m_update_main[(int)eStatus.INIT_PROHIBITED] = UpdateProhibited;
		m_update_main[(int)eStatus.INIT_REQ_EXIST] = UpdateReqExist;
		m_update_main[(int)eStatus.INIT_CHECK_GREETED] = UpdateCheckGreeted;
		m_update_main[(int)eStatus.INIT_CLEAR_GREETED] = UpdateClearGreeted;
		m_update_main[(int)eStatus.INIT_CLEAR_STATE] = UpdateClearState;
		m_update_main[(int)eStatus.FADEIN] = UpdateFadein;
		m_update_main[(int)eStatus.TUTORIAL_1] = UpdateTutorial_1;
		m_update_main[(int)eStatus.TUTORIAL_2] = UpdateTutorial_2;
		m_update_main[(int)eStatus.TUTORIAL_3] = UpdateTutorial_3;
		m_update_main[(int)eStatus.TUTORIAL_4] = UpdateTutorial_4;
		m_update_main[(int)eStatus.UPDATE_PLAYINGDATE] = UpdatePlayingDate;
		m_update_main[(int)eStatus.MAIN] = UpdateMain;
		m_update_main[(int)eStatus.SUB_START] = UpdateSubStart;
		m_update_main[(int)eStatus.SUB] = UpdateSub;
		m_update_main[(int)eStatus.SUB_END] = UpdateSubEnd;
		m_update_main[(int)eStatus.WAIT_GUILD_LIST] = UpdateWaitGuildList;
		m_update_main[(int)eStatus.WAIT_MEMBER] = UpdateWaitMember;
		m_update_main[(int)eStatus.WAIT_REQ_LIST] = UpdateWaitReqList;
		m_update_main[(int)eStatus.WAIT_JOIN_REQ] = UpdateWaitJoinReq;
		m_update_main[(int)eStatus.WAIT_ACCEPT] = UpdateWaitAccept;
		m_update_main[(int)eStatus.WAIT_REJECT] = UpdateWaitReject;
		m_update_main[(int)eStatus.WAIT_LEAVE] = UpdateWaitLeave;
		m_update_main[(int)eStatus.WAIT_EXPEL] = UpdateWaitExpel;
		m_update_main[(int)eStatus.WAIT_GREET] = UpdateWaitGreet;
		m_update_main[(int)eStatus.WAIT_EQUIP] = UpdateWaitEquip;
		m_update_main[(int)eStatus.WAIT_GUILD] = UpdateWaitGuild;
		m_update_main[(int)eStatus.WAIT_MEM_AVATAR] = UpdateWaitMemAvatar;
		m_update_main[(int)eStatus.WAIT_REQ_AVATAR] = UpdateWaitReqAvatar;
		m_update_main[(int)eStatus.FADEOUT] = UpdateFadeout;
		// ERROR maps to an empty handler, so Update does nothing in that state; OnGUI shows the
		// dialog and chooses the state to return to.
		m_update_main[(int)eStatus.ERROR] = UpdateNetWorkError;
	}

	void UpdateNetWorkError()
	{
	}
	
	// Use this for initialization
	void Start()
	{
        //TutorialWindow初期化
        m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
        // Both tutorial components live on the same TutorialSystem object, and both are
        // initialized here before any tutorial state can run.
        m_tutorial_window.Initialize();

        //アイテム取得ウィンドウ取得
        m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
        m_tutorial_sub_window.Initialize();

        m_score_mng = ScoreManager.GetInstance();

		GameObject scene = GameObject.Find( "System/Scene" ) ;

		// Each path names a button whose UIButtonMessage is pointed at the System/Scene object and
		// the method name ClickButton, where the clicked object's name selects the action. Two
		// paths end in Btn_Back, so one case handles both and tells them apart by m_now_screen.
		string[]	egObjectPath =
		{
			"Guild1_Panel/Btn_Back",
			"Guild1_Panel/Btn_Member",
			"Guild1_Panel/Btn_Guild",
			"Guild1_Panel/Btn_taidan",
			"Guild1_Panel/Btn_Kakunin",
			"Btn_Nyudan",
			"Guild2_Base/Btn_Back",
			"MemberList/Btn_Ahoi",
			"MemberList/Btn_Jomei",
			"RequestGild/Btn_NotKyoka",
			"RequestGild/Btn_Kyoka",
			"Shop_Sub_Panel/window/Btn_Yes",
			"Shop_Sub_Panel/window/Btn_No",
			"Shop_Sub_Panel/window/Btn_Ok",
		} ;

		foreach( string path in egObjectPath )
		{
			UIButtonMessage msg = GameObject.Find( path ).GetComponent("UIButtonMessage") as UIButtonMessage;
			msg.target = scene;
			msg.functionName = "ClickButton" ;
		}

		//アイテム画像のロード用
		ItemDataManager item_data = ItemDataManager.GetInstance() ;
		item_data.LoadItemData() ;

		m_base_main = GameObject.Find("2D/Guild1");
		m_base_list = GameObject.Find("2D/Guild2");
		m_mainmenu_attention = GameObject.Find("2D/mainmenu_Attention");
		m_mainmenu_console = GameObject.Find("2D/mainmenu_console");
		m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		m_fade_panel = GameObject.Find("Screen_Anchor/Screen_Panel");
		m_user_data = UserDataManager.GetInstance();
		m_time_manager = TimeManager.GetInstance();
		m_user_data.Initialize();
		m_time_manager.Initialize();

		m_network_mgr = this.GetComponent("GuildNetworkManager") as GuildNetworkManager;
		m_ui_console = this.GetComponent("UIGuildConsole") as UIGuildConsole;
		m_ui_main = this.GetComponent("UIGuildMain") as UIGuildMain;
		m_ui_look_for = this.GetComponent("UIGuildLookFor") as UIGuildLookFor;
		m_ui_member = this.GetComponent("UIGuildMember") as UIGuildMember;
		m_ui_req_check = this.GetComponent("UIGuildReqCheck") as UIGuildReqCheck;
		m_ui_sub = this.GetComponent("UIGuildSub") as UIGuildSub;
		m_ui_connecting = this.GetComponent("UIConnecting") as UIConnecting;
		m_ui_quit = this.GetComponent("UIQuit") as UIQuit;
		// The attention mark starts hidden. ChangeScreen shows it beside the request button on the
		// top screen.
		m_ui_attention = GameObject.Find("Attention_Mark").GetComponent("UIPanel") as UIPanel;
		m_ui_console.Initialize();
		m_ui_main.Initialize();
		m_ui_look_for.Initialize();
		m_ui_member.Initialize();
		m_ui_req_check.Initialize();
		m_ui_sub.Initialize();
		m_ui_connecting.Initialize();
		m_ui_quit.Initialize();
		m_ui_attention.enabled = false;

		m_list_select_no = -1;
		// Starting on eNONE hides both bases while the load chain runs. The top screen is built
		// later, by the fade-in that UpdatePlayingDate starts.
		ChangeScreen(EScreen.eNONE);

		m_goback_to_menu = false;
		m_goback_to_info = false;

		m_sound_manager = SoundManager.GetInstance();
	}
	
	// Update is called once per frame
	void Update()
	{
		// While the quit window handles the frame, neither the console nor the state machine runs.
		if( m_ui_quit.UpdateQuit() ){
			return;
		}

		m_ui_console.UpdateConsole();

		if (m_update_main[(int)m_status] != null)
		{
			// Runs the handler of the current state. A handler may change m_status, and the new
			// state's handler first runs on the next frame.
			m_update_main[(int)m_status]();
		}

		// The connecting indicator follows the network manager's availability. UPDATE_PLAYINGDATE
		// forces it on because that step's request goes through m_playingdate_api_mgr rather than
		// the network manager checked here. The indicator is started or ended only when its shown
		// state has to change.
		bool is_disp = !m_network_mgr.IsAvailable;
        if (m_status == eStatus.UPDATE_PLAYINGDATE)
		{
			is_disp = true;
		}
		if (m_ui_connecting.IsDispConnecting())
		{
			if (!is_disp){
				m_ui_connecting.EndDisp();
			}
		}
		else
		{
			if (is_disp){
				m_ui_connecting.StartDispConnecting();
			}
		}
	}

	void UpdateNone()
	{
	}

	/// <summary>
	/// Start of the load chain. It is entered again after leaving the guild or backing out of a
	/// list screen. It hides the main menu UI and fade panel, then asks for bomb data; each later
	/// INIT step starts the next request only after the previous one succeeds.
	/// </summary>
	void UpdateInitialize()
	{
		//メインメニューUIの非表示
		m_mainmenu_attention.SetActiveRecursively(false);
		m_mainmenu_console.SetActiveRecursively(false);
		m_fade_panel.SetActiveRecursively(false);

		//一個目のリクエスト
		m_network_mgr.LoadBombData();
		m_status = eStatus.INIT_BOMB;
	}

	/// <summary>
	/// Every INIT handler follows this pattern. It waits while the network manager is busy. On
	/// success it stores the result, starts the next request and advances. On failure it records
	/// which step failed and drops to MAIN, where the error pop-up offers a retry of just that
	/// step.
	/// </summary>
	void UpdateBombData()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		//自分のメンバ情報取得
		if (m_network_mgr.IsBombDataRecieved)
		{
			m_bomb_data = m_network_mgr.GetBombData();
			m_network_mgr.LoadMemberData();
			m_status = eStatus.INIT_MYDATA;
		}
		else if (m_network_mgr.IsBombDataFailed)
		{
			m_show_error = ENetworkError.eBOMB_DATA;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateMyData()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		//自分のメンバ情報取得
		if (m_network_mgr.IsMemberDataRecieved)
		{
			m_my_member_data = m_network_mgr.GetMemberData();
			// The guild request needs the guild id from the member data, so this step cannot run
			// before the member data arrives.
			m_network_mgr.LoadGuildData(m_my_member_data.m_guild_id);
			m_status = eStatus.INIT_MYGUILD;
		}
		else if (m_network_mgr.IsMemberDataFailed)
		{
			m_show_error = ENetworkError.eMEMBER_DATA;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateMyGuild()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		//ギルド情報
		if (m_network_mgr.IsGuildDataRecieved)
		{
			m_my_guild = m_network_mgr.GetGuildData();
			m_my_guild.m_guild_id = m_my_member_data.m_guild_id;

			//加入禁止チェック
			m_network_mgr.CheckJoinGuild();
			m_status = eStatus.INIT_PROHIBITED;
		}
		else if (m_network_mgr.IsGuildDataFailed)
		{
			m_show_error = ENetworkError.eMY_GUILD_DATA;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateProhibited()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}


		//加入禁止チェック
		if (m_network_mgr.IsCheckJoinGuildRecieved)
		{
			m_is_join_prohibited = !m_network_mgr.GetJoinFlag();

			//申請中チェック
			m_network_mgr.LoadRequestList(m_my_guild.m_guild_id, 1, 1);
			m_status = eStatus.INIT_REQ_EXIST;
		}
		else if (m_network_mgr.IsCheckJoinGuildFailed)
		{
			m_show_error = ENetworkError.eJOIN_PROHIBITED;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateReqExist()
	{
		if(!m_network_mgr.IsAvailable){
			return;
		}

		//申請チェック
		if (m_network_mgr.IsRequestListRecieved)
		{
			List<GuildRequestData> request = m_network_mgr.GetRequestList();
			// Only whether the list is empty is used. A non-empty list means join requests are
			// pending, and m_is_req_prohibited false then lets ChangeScreen show the attention
			// mark next to the request button.
			if (0 < request.Count)
			{
				m_is_req_prohibited = false;
			}
			else
			{
				m_is_req_prohibited = true;
			}

			//あいさつをくれたかどうか確認
			m_network_mgr.LoadGreetedList();
			m_status = eStatus.INIT_CHECK_GREETED;
		}
		else if (m_network_mgr.IsRequestListFailed)
		{
			m_show_error = ENetworkError.eREQ_EXIST;
			m_status = eStatus.MAIN;
		}
	}

	//あいさつをくれたかどうか確認
	void UpdateCheckGreeted()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		//取得
		if (m_network_mgr.IsGetGreetedListRecieved)
		{
			m_greeted_data = m_network_mgr.GetGreetedList();
			// Without a greeted list, the clear-greeted request is skipped and the chain goes
			// straight to clearing member state.
			if( m_greeted_data.m_greeted_list != null ){
				m_network_mgr.RequestSetGreetedList(m_greeted_data.m_greeted_list);
				m_status = eStatus.INIT_CLEAR_GREETED;
			}
			else{
				m_network_mgr.RequestClearMemberState();
				m_status = eStatus.INIT_CLEAR_STATE;
			}
		}
		else if (m_network_mgr.IsGetGreetedListFailed)
		{
			m_show_error = ENetworkError.eCHECK_GREETED;
			m_status = eStatus.MAIN;
		}
	}

	//あいさつをクリア
	void UpdateClearGreeted()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		//取得
		if (m_network_mgr.IsSetGreetedListSucceeded)
		{
			m_network_mgr.RequestClearMemberState();
			m_status = eStatus.INIT_CLEAR_STATE;
		}
		else if (m_network_mgr.IsSetGreetedListFailed)
		{
			m_show_error = ENetworkError.eCLEAR_GREETED;
			m_status = eStatus.MAIN;
		}
	}

	//状態クリア
	void UpdateClearState()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		//取得
		if (m_network_mgr.IsClearMemberStateSucceeded)
		{
			m_status = eStatus.UPDATE_PLAYINGDATE;
		}
		else if (m_network_mgr.IsClearMemberStateFailed)
		{
			m_show_error = ENetworkError.eCLEAR_STATE;
			m_status = eStatus.MAIN;
		}
	}

	/// <summary>
	/// Calls the play-date manager every frame until it completes or reports an error. On
	/// completion it restores the main menu UI and fades in the top screen with MAIN as the
	/// follow-up state. On error it only logs and goes to MAIN without fading in, and no error
	/// pop-up is recorded.
	/// </summary>
	void UpdatePlayingDate()
	{
		m_playingdate_api_mgr.UpdatePlayingDate();
		if( m_playingdate_api_mgr.IsCompleteUpdatePlayingDate() )
		{
			//メインメニューUIの表示
			m_mainmenu_attention.SetActiveRecursively(m_is_attention_enabled);
			m_mainmenu_console.SetActiveRecursively(true);
			m_fade_panel.SetActiveRecursively(true);
			m_next_screen = EScreen.eTOP;
			m_next_status = eStatus.MAIN;
			Fadein();
	        CustomDebug.Log("Result : UpdatePlayingDate");
		}
		else if( m_playingdate_api_mgr.IsErrorUpdatePlayingDate() )
		{
        	eErrorCode error_code = (eErrorCode)m_playingdate_api_mgr.GetErrorCode();
        	CustomDebug.Log("fail UpdatePlayingDate ErrorCode:" + error_code);
			m_status = eStatus.MAIN;
		}
	}

	/// <summary>
	/// ChangeScreen runs on the first FADEIN frame if the target differs, so the new screen is
	/// built while the fade plays. Once m_screen stops playing, the screen is enabled and the state
	/// moves on. Reaching MAIN first goes through the one-time guild tutorial check.
	/// </summary>
	void UpdateFadein()
	{
		//画面切り替えタイミング
		if (m_now_screen != m_next_screen)
		{
			ChangeScreen(m_next_screen);
		}

		if (!m_screen.IsPlaying() && m_status != m_next_status)
		{
			EnableScreen();

            if (m_next_status == eStatus.MAIN)
			{
				//チュートリアルチェック
				if (IsNeedTutorial())
				{
					RequestTutorialWindow();
					m_status = eStatus.TUTORIAL_1;

					// ギルドシーンのみ、フェードが済んでいない段階でコンソールにアクセスすると例外が出るので、切ります
					m_ui_console.SetValidLetter(false);
				}
				else
				{
					m_status = eStatus.MAIN;
				}
			}
			else
			{
				m_status = m_next_status;
			}
		}
	}

    /// <summary>
    /// The tutorial runs as four states: the explanation window, the present window, the present
    /// request and the tutorial flag request. Each state advances when the previous one reports
    /// done.
    /// </summary>
    void UpdateTutorial_1()
    {
        if (UpdateTutorialWindow())
        {
            RequestTutorialSubWindow();
            m_status = eStatus.TUTORIAL_2;
        }
    }

    void UpdateTutorial_2()
    {
		if (UpdateTutorialSubWindow())
        {
            RequestTutorialNetwork();
            m_status = eStatus.TUTORIAL_3;
        }
	}

    void UpdateTutorial_3()
    {
		if (UpdateTutorialNetwork())
        {
            RequestSetTutorialNetwork();
            m_status = eStatus.TUTORIAL_4;
        }
    }

    void UpdateTutorial_4()
    {
    	if (UpdateSetTutorialNetwork())
        {
            // Console letters, switched off when the tutorial started, are enabled again only
            // after the tutorial flag has been saved.
            m_status = eStatus.MAIN;
            m_ui_console.SetValidLetter(true);
        }
    }

	/*==========================================================*/
	/*				通常動作									*/
	/*==========================================================*/
	void UpdateMain()
	{
		// Idle state that also dispatches pending work in priority order: an unreported error,
		// then a retry, then the join notice, then the greeted notice, then detail loading for a
		// new selection. The pop-up checks repeat on each MAIN frame until DecideSubScreen clears
		// their condition, and ShowSubScreen ignores repeats of the pop-up that is open.
		if (m_show_error != ENetworkError.eNONE)
		{
			ShowSubScreen(ESubScreen.eERROR);
		}
		else if (m_retry_flag != ENetworkError.eNONE)
		{
			// Retry moves m_status to the waiting state of the failed request. The flag is cleared
			// so that the request is not sent again when MAIN returns.
			Retry(m_retry_flag);
			m_retry_flag = ENetworkError.eNONE;
		}
		else if (m_my_member_data.m_is_join)
		{
			ShowSubScreen(ESubScreen.eJOIN);
		}
		else if (0 < m_greeted_data.m_new_count)
		{
			ShowSubScreen(ESubScreen.eGREETED);
		}
		else if (m_detail_load_flag)
		{
			LoadDetailData();
			m_detail_load_flag = false;
		}
	}

	/// <summary>
	/// After the pop-up's in-animation ends, its alpha is set to 1 so it stays fully shown, and the
	/// state returns to MAIN to wait for a button press.
	/// </summary>
	void UpdateSubStart()
	{
		//フェードインが終わったか調べる
		if (m_ui_sub.IsEndInAnim())
		{
			//表示に変更
			m_ui_sub.SetAlpha(1f, string.Empty);
			m_status = eStatus.MAIN;
		}
	}

	//サブ画面の動作
	void UpdateSub()
	{
		if (m_ui_sub.UpdateSub())
		{
			//終了
			m_status = eStatus.MAIN;
		}
	}

	//サブ画面の後始末
	void UpdateSubEnd()
	{
		if (m_ui_sub.IsEndOutAnim())
		{
			//非表示に変更
			m_ui_sub.SetAlpha(0f, string.Empty);

			// The screen is enabled again only when neither an error nor a retry is pending,
			// because UpdateMain will then open another pop-up or start a request.
			if (m_show_error == ENetworkError.eNONE &&
				m_retry_flag == ENetworkError.eNONE)
			{
				EnableScreen();
			}

			m_status = eStatus.MAIN;
		}
	}

	void UpdateWaitGuildList()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsGuildListRecieved)
		{
			//次の画面へ
			m_next_screen = EScreen.eLOOK_FOR;
			Fadeout();
		}
		else if (m_network_mgr.IsGuildListFailed)
		{
			m_show_error = ENetworkError.eJOIN_LIST;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateWaitMember()
	{
		// The member list can be requested from the greeted pop-up while that pop-up is closing,
		// so this waits for its out-animation before polling.
		if (!m_ui_sub.IsEndOutAnim())
		{
			return;
		}

		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsMemberListRecieved)
		{
			// The member list and the greeting list are fetched in sequence. The greeting request
			// starts on the first frame after the members arrive, and later frames wait for it.
			if (!m_network_mgr.IsGreetingListRequested)
			{
				m_network_mgr.LoadGreetingList();
			}
			else if (m_network_mgr.IsGreetingListRecieved)
			{
				List<GuildMemberData> member_list = m_network_mgr.GetMemberList();
				GuildMemberData self_data = new GuildMemberData();
				self_data.m_name = m_user_data.UserName;
				self_data.m_user_id = m_user_data.UserID;
				self_data.m_level = m_user_data.Level;
				self_data.m_is_leader = m_my_member_data.m_is_leader;
				// The own user is put at the head of this list so that its avatar is requested
				// too. ChangeScreen creates a separate self row when it builds the member screen.
				member_list.Insert(0, self_data);

				//アイコンのロード
				string[] user_list = new string[member_list.Count];
				int count = 0;
				foreach (GuildMemberData mem_data in member_list)
				{
					user_list[count] = mem_data.m_user_id;
					count++;
				}
				m_network_mgr.LoadAvatarList(user_list);
				m_status = eStatus.WAIT_MEM_AVATAR;
			}
			else if (m_network_mgr.IsGreetingListFailed)
			{
				m_show_error = ENetworkError.eGREET_LIST;
				m_status = eStatus.MAIN;
			}
		}
		else if (m_network_mgr.IsMemberListFailed)
		{
			m_show_error = ENetworkError.eMEMBER_LIST;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateWaitReqList()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsRequestListRecieved)
		{
			List<GuildRequestData> request_list = m_network_mgr.GetRequestList();
			// With no pending requests, the avatar request is skipped and the request screen opens
			// directly.
			if (0 < request_list.Count)
			{
				//アバターのリクエスト
				string[] user_list = new string[request_list.Count];
				int count = 0;
				foreach (GuildRequestData req_data in request_list)
				{
					user_list[count] = req_data.m_user_id;
					count++;
				}
				m_network_mgr.LoadAvatarList(user_list);
				m_status = eStatus.WAIT_REQ_AVATAR;
			}
			else
			{
				//次の画面へ
				m_next_screen = EScreen.eREQ_CHECK;
				Fadeout();
			}
		}
		else if (m_network_mgr.IsRequestListFailed)
		{
			m_show_error = ENetworkError.eREQUEST_LIST;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateWaitJoinReq()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsRequestGuildSucceeded)
		{
			m_status = eStatus.MAIN;
			CloseSubScreen();
			// The guild just applied to is removed from the search list and the selection is
			// clamped. With three rows and row 2 selected, the removal leaves two rows and row 1
			// is selected. With one row, the selection becomes -1 and no details are loaded.
			if (m_list_select_no != -1)
			{
				m_guild_list_data.m_join_guild_list.RemoveAt(m_list_select_no);
				m_ui_look_for.ChangeList(m_guild_list_data.m_join_guild_list);
				if (m_guild_list_data.m_join_guild_list.Count <= m_list_select_no)
				{
					m_list_select_no--;
				}
				if (0 <= m_list_select_no)
				{
					m_ui_look_for.SelectList(m_list_select_no);
					m_detail_load_flag = true;
				}
			}
		}
		else if (m_network_mgr.IsRequestGuildFailed)
		{
			m_show_error = ENetworkError.eREQUEST_GUILD;
			CloseSubScreen();
		}
	}

	void UpdateWaitAccept()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsAcceptRequestSucceeded)
		{
			// The result is shown in a pop-up. The request row is removed only when that pop-up is
			// confirmed in DecideSubScreen.
			ShowSubScreen(ESubScreen.eACCEPT);
		}
		else if (m_network_mgr.IsAcceptRequestFailed)
		{
			ShowSubScreen(ESubScreen.eFAILURE);
		}
	}

	void UpdateWaitReject()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsRejectRequestSucceeded)
		{
			EnableScreen();
			// Same removal and clamping as for a join request, applied to the request list.
			if (m_list_select_no != -1)
			{
				m_request_list.RemoveAt(m_list_select_no);
				m_ui_req_check.ChangeList(m_request_list);
				if (m_request_list.Count <= m_list_select_no)
				{
					m_list_select_no--;
				}
				if (0 <= m_list_select_no)
				{
					m_ui_req_check.SelectList(m_list_select_no);
					m_detail_load_flag = true;
				}


				//加入できないフラグを切り替え
				if( 0 > m_request_list.Count )
				{
					m_is_req_prohibited = true;
				}
			}
		}
		else if (m_network_mgr.IsRejectRequestFailed)
		{
			m_show_error = ENetworkError.eREJECT_REQUEST;
		}
		m_status = eStatus.MAIN;
	}

	void UpdateWaitLeave()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsLeaveGuildSucceeded)
		{
			//フェードアウト開始
			m_next_screen = EScreen.eNONE;
			// Fadeout below replaces this state with FADEOUT. The reload comes from the eNONE
			// target, which UpdateFadeout turns into INITIALIZE after the fade.
			m_status = eStatus.INITIALIZE;
			CloseSubScreen();
			Fadeout();
		}
		else if (m_network_mgr.IsLeaveGuildFailed)
		{
			m_show_error = ENetworkError.eLEAVE_GUILD;
			CloseSubScreen();
		}
	}

	void UpdateWaitExpel()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsExpelGuildSucceeded)
		{
			// The expelled member is removed and the selection clamped as in the other lists. The
			// guild's member count drops by one, so IsAloneGuild and the top screen reflect the
			// change.
			if (m_list_select_no != -1)
			{
				m_member_list.RemoveAt(m_list_select_no);
				m_ui_member.ChangeList(m_member_list);
				if (m_member_list.Count <= m_list_select_no)
				{
					m_list_select_no--;
				}
				//一番上が選択されている
				//あいさつ情報は更新しなくていいみたい
				m_ui_member.SelectList(m_list_select_no);
				m_detail_load_flag = true;
				m_my_guild.m_member_num--;
			}
			CloseSubScreen();
		}
		else
		{
			m_show_error = ENetworkError.eEXPEL_GUILD;
			CloseSubScreen();
		}
	}

	void UpdateWaitGreet()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsGreetUserSucceeded)
		{
			m_sound_manager.PlaySe( SoundManager.eSound.AHOY );
			
			//爆弾数上限チェック
			uint	bomb = m_network_mgr.GetGreetBombResult();
			// The greeting returns the new bomb total, and the stored total is have_num * 100 +
			// charge. For have_num 2, charge 30 and a returned 250, diff is 20, the pop-up shows
			// 30 before and 50 after, and the data becomes have_num 2 and charge 50. A diff of
			// zero shows the max pop-up instead.
			uint	diff = bomb - (m_bomb_data.m_charge + (m_bomb_data.m_have_num * 100));
			uint	plus = diff;

			uint	max_charge = m_bomb_data.m_charge;
			uint	now_charge = max_charge + plus;
			if (0 < plus)
			{
				//爆弾数上限表示
				m_bomb_data.m_have_num = bomb / 100;
				m_bomb_data.m_charge = bomb % 100;
				m_ui_sub.SetBombBefor(max_charge);
				m_ui_sub.SetBombAfter(now_charge);
				ShowSubScreen(ESubScreen.eGREET);
			}
			else
			{
				ShowSubScreen(ESubScreen.eGREET_MAX);
			}
		}
		else if (m_network_mgr.IsGreetUserFailed)
		{
			m_show_error = ENetworkError.eGREET_USER;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateWaitEquip()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsEquipListRecieved)
		{
			// The fetched equipment goes to the selected row of whichever list screen is current,
			// and that row's detail view is redrawn. On any other screen it is not stored.
			if (m_list_select_no != -1)
			{
				if (m_now_screen == EScreen.eMEMBER)
				{
					m_member_list[m_list_select_no].m_equip_data = m_network_mgr.GetEquipList();
					m_ui_member.SetMemberShow(m_member_list[m_list_select_no]);
				}
				else if (m_now_screen == EScreen.eREQ_CHECK)
				{
					m_request_list[m_list_select_no].m_equip_data = m_network_mgr.GetEquipList();
					m_ui_req_check.SetRequestShow(m_request_list[m_list_select_no]);
				}
			}
			EnableScreen();
		}
		else if (m_network_mgr.IsEquipListFailed)
		{
			m_show_error = ENetworkError.eEQUIP_LIST;
			m_status = eStatus.MAIN;
		}
		m_status = eStatus.MAIN;
	}

	void UpdateWaitGuild()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsGuildDataRecieved)
		{
			// The selected guild's details are cached on its row, so selecting that row again does
			// not send another request.
			if (m_list_select_no != -1)
			{
				m_guild_list_data.m_join_guild_list[m_list_select_no].m_guild_data = m_network_mgr.GetGuildData();
				m_ui_look_for.SetGuildShow(m_guild_list_data.m_join_guild_list[m_list_select_no]);
			}
			EnableScreen();
		}
		else if (m_network_mgr.IsGuildDataFailed)
		{
			m_show_error = ENetworkError.eJOIN_GUILD_DATA;
			m_status = eStatus.MAIN;
		}
		m_status = eStatus.MAIN;
	}

	void UpdateWaitMemAvatar()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsGetAvatarListRecieved)
		{
			// Avatar URLs are kept for ChangeScreen, which copies them onto rows by user id when
			// it builds the member or request screen after the fade-out.
			m_avatar_list = m_network_mgr.GetAvatarList();

			//次の画面へ
			m_next_screen = EScreen.eMEMBER;
			Fadeout();
		}
		else if (m_network_mgr.IsGetAvatarListFailed)
		{
			m_show_error = ENetworkError.eMEM_AVATAR_LIST;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateWaitReqAvatar()
	{
		if (!m_network_mgr.IsAvailable)
		{
			return;
		}

		if (m_network_mgr.IsGetAvatarListRecieved)
		{
			m_avatar_list = m_network_mgr.GetAvatarList();

			//次の画面へ
			m_next_screen = EScreen.eREQ_CHECK;
			Fadeout();
		}
		else if (m_network_mgr.IsGetAvatarListFailed)
		{
			m_show_error = ENetworkError.eREQ_AVATAR_LIST;
			m_status = eStatus.MAIN;
		}
	}

	void UpdateFadeout()
	{
		//フェードアウト終了を待つ
		if (m_screen.IsPlaying())
			return ;

		// Leaving the scene takes priority. Otherwise the next screen is built only while the
		// network manager is idle, and this state keeps polling until it is.
		if (m_goback_to_menu)
		{
			//メインメニュー
			AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_NOTHING;
			Application.LoadLevel("MainMenu");
		}
		else if (m_goback_to_info)
		{
			//Infoシーンへ
			Application.LoadLevel("Info");
		}
		else if (m_network_mgr.IsAvailable)
		{
			//サブ画面の初期化
			m_ui_sub.SetAlpha(0f, string.Empty);

			//通常のフェードアウト
			ChangeScreen(m_next_screen);

			// An eNONE target means a reload: the load chain restarts and fades the top screen in
			// when it ends.
			if (m_now_screen != EScreen.eNONE)
			{
				Fadein();
			}
			else
			{
				m_status = eStatus.INITIALIZE;
			}
		}
	}

	//入力ハンドル
	private void ClickButton(GameObject obj){
		// Button presses are ignored during the first three tutorial states.
		if( m_status == eStatus.TUTORIAL_1 ||
			m_status == eStatus.TUTORIAL_2 ||
			m_status == eStatus.TUTORIAL_3 ){
			return ;
		}

		//終了or中断画面表示中
		if( QuitSaveBehaviour.GetInstance().DispWindow ){
			return;
		}

		string name = obj.name ;

		switch (name)
		{
		case "Btn_Back":
			// Back on the top screen leaves for the main menu. On a list screen it fades out to
			// eNONE, which reloads all guild data and returns to the top screen.
			switch (m_now_screen)
			{
			case EScreen.eNONE:
			case EScreen.eTOP:
				m_goback_to_menu = true;
				Fadeout();
				m_sound_manager.PlaySe( SoundManager.eSound.CANCEL );
				break;

			case EScreen.eLOOK_FOR:
			case EScreen.eMEMBER:
			case EScreen.eREQ_CHECK:
				m_next_screen = EScreen.eNONE;
				m_status = eStatus.INITIALIZE;
				Fadeout();
				m_sound_manager.PlaySe( SoundManager.eSound.CANCEL );
				break;
			}
			break;

		//ギルルをさがす
		case "Btn_Guild":
			// The guild list request passes 20 and a page number. The first press loads page 1.
			// After that, the cached list is reused unless the total is above 20, in which case
			// each press flips m_guild_list_page between 0 and 1 and fetches page 2 or page 1. For
			// a total of 35, successive presses load pages 1, 2, 1.
			if (m_guild_list_data == null)
			{
				DisableScreen();
				m_network_mgr.LoadGuildList(m_my_member_data.m_guild_id, 20, 1);
				m_guild_list_page = 0;
				m_status = eStatus.WAIT_GUILD_LIST;
				m_sound_manager.PlaySe( SoundManager.eSound.OK );
			}
			else if (20 < m_guild_list_data.m_total_count)
			{
				DisableScreen();
				m_guild_list_page = (m_guild_list_page + 1) % 2;//交互に変わる
				m_guild_list_data = null;
				m_network_mgr.LoadGuildList(m_my_member_data.m_guild_id, 20, m_guild_list_page + 1);
				m_status = eStatus.WAIT_GUILD_LIST;
				m_sound_manager.PlaySe( SoundManager.eSound.OK );
			}
			else
			{
				//次の画面へ
				m_next_screen = EScreen.eLOOK_FOR;
				m_sound_manager.PlaySe( SoundManager.eSound.OK );
				Fadeout();
			}
			break;

		//メンバーリスト
		case "Btn_Member":
			// The cached member list is dropped so ChangeScreen rebuilds it from fresh data. The
			// greeting list is reset so UpdateWaitMember requests it again.
			m_member_list = null;
			m_network_mgr.ResetGreetingList();
			DisableScreen();
			m_network_mgr.LoadMemberList(m_my_member_data.m_guild_id);
			m_status = eStatus.WAIT_MEMBER;
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		//脱退する
		case "Btn_taidan":
			ShowSubScreen(ESubScreen.eLEAVE);
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		//加入申請を確認する
		case "Btn_Kakunin":
			m_request_list = null;
			DisableScreen();
			m_network_mgr.LoadRequestList(m_my_member_data.m_guild_id, 20, 1);
			m_status = eStatus.WAIT_REQ_LIST;
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		//ギルド加入の申請を出す
		case "Btn_Nyudan":
			ShowSubScreen(ESubScreen.eREQUEST);
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		//あいさつする
		case "Btn_Ahoi":
			// Greeting needs a selected member; UpdateWaitGreet handles the result.
			if (m_list_select_no != -1)
			{
				DisableScreen();
				m_network_mgr.GreetUser(m_member_list[m_list_select_no].m_user_id);
				m_status = eStatus.WAIT_GREET;
				m_sound_manager.PlaySe( SoundManager.eSound.OK );
			}
			break;

		//除名する
		case "Btn_Jomei":
			ShowSubScreen(ESubScreen.eEXPEL);
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		// Reject and accept act on the selected request row and the own guild's id. Without a
		// selection the press does nothing.
		case "Btn_NotKyoka":
			if (m_list_select_no != -1)
			{
				m_network_mgr.RejectRequest(m_request_list[m_list_select_no].m_user_id, m_my_guild.m_guild_id);
				DisableScreen();
				m_status = eStatus.WAIT_REJECT;
				m_sound_manager.PlaySe( SoundManager.eSound.CANCEL );
			}
			break;

		case "Btn_Kyoka":
			if (m_list_select_no != -1)
			{
				m_network_mgr.AcceptRequest(m_request_list[m_list_select_no].m_user_id, m_my_guild.m_guild_id);
				DisableScreen();
				m_status = eStatus.WAIT_ACCEPT;
				m_sound_manager.PlaySe( SoundManager.eSound.OK );
			}
			break;

		//ポップアップ用
		case "Btn_Yes":
			DecideSubScreen(ESubResult.eYES);
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;
		
		case "Btn_No":
			DecideSubScreen(ESubResult.eNO);
			m_sound_manager.PlaySe( SoundManager.eSound.CANCEL );
			break;

		case "Btn_Ok":
			DecideSubScreen(ESubResult.eOK);
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Handles taps on list rows. The active panel maps the tapped object to a row index, and
	/// LoadDetailData fetches that row's details if they are not cached. Taps are ignored while the
	/// screen is disabled or the quit window is shown.
	/// </summary>
	private void ClickButtonList(GameObject obj)
	{
		if (!m_is_enable_screen)
		{
			return;
		}

		//終了or中断画面表示中
		if( QuitSaveBehaviour.GetInstance().DispWindow ){
			return;
		}

		if (null != m_ui_active)
		{
			m_list_select_no = m_ui_active.ClickList(obj);
		}

		LoadDetailData();
	}

	//リスト選択時に、詳細情報が取得されていなければリクエスト
	private void LoadDetailData()
	{
		// Each screen caches details on its own rows: equipment for members and requests, guild
		// data for search results. Only the first selection of a row sends a request, and the
		// screen stays disabled until the result returns.
		int select = m_list_select_no;
		if (select < 0)
		{
			return;
		}

		if (m_now_screen == EScreen.eMEMBER)
		{
			if (m_member_list[select].m_equip_data == null)
			{
				m_network_mgr.LoadEquipList(m_member_list[select].m_user_id);
				m_status = eStatus.WAIT_EQUIP;

				DisableScreen();
			}
		}
		else if (m_now_screen == EScreen.eREQ_CHECK)
		{
			if (m_request_list[select].m_equip_data == null)
			{
				m_network_mgr.LoadEquipList(m_request_list[select].m_user_id);
				m_status = eStatus.WAIT_EQUIP;

				DisableScreen();
			}
		}
		else if (m_now_screen == EScreen.eLOOK_FOR)
		{
			if (m_guild_list_data.m_join_guild_list[select].m_guild_data == null)
			{
				m_network_mgr.LoadGuildData(m_guild_list_data.m_join_guild_list[select].m_guild_id);
				m_status = eStatus.WAIT_GUILD;

				DisableScreen();
			}
		}
	}

	/// <summary>
	/// Switches the visible screen in two passes. The first pass clears the old list, resets the
	/// selection, picks the active panel and, if the new screen's list is not cached, builds it
	/// from the network manager's latest results. The second pass shows the matching UI objects and
	/// fills them; the list screens select row 0 and flag its details for loading.
	/// </summary>
	private void ChangeScreen(EScreen i_new_screen)
	{
		//リストデータ削除とフォーカスクリア
		if (null != m_ui_active)
		{
			m_ui_active.DeleteList();
		}

		m_list_select_no = -1;

		switch (i_new_screen)
		{
		case EScreen.eNONE:
			m_ui_active = null;
			break;
		case EScreen.eTOP:
			m_ui_active = m_ui_main;
			break;
		case EScreen.eLOOK_FOR:
			m_ui_active = m_ui_look_for;

			//前のデータを引き継ぐ
			if (m_guild_list_data == null && m_network_mgr.IsGuildListRecieved)
			{
				m_guild_list_data = m_network_mgr.GetGuildList();
			}
			break;
		case EScreen.eMEMBER:
			//加入状況を取得していたら、前の状態を引き継ぐ
			if (m_member_list == null && m_network_mgr.IsMemberListRecieved && m_network_mgr.IsGreetingListRecieved)
			{
				//あいさつ状況を取得
				List<string>  greet_list = m_network_mgr.GetGreetingList();

				//メンバー情報設定
				m_member_list = m_network_mgr.GetMemberList();
				// The own user is inserted first when it is the leader or when the list is empty,
				// and second otherwise. With members A and B and a self that is not the leader,
				// the list becomes A, self, B.
				bool master_select = false;

				GuildMemberData self_data = new GuildMemberData();
				self_data.m_name = m_user_data.UserName;
				self_data.m_user_id = m_user_data.UserID;
				self_data.m_level = m_user_data.Level;
				self_data.m_is_leader = m_my_member_data.m_is_leader;

				// If the own user is the leader, no other row is marked as leader. Otherwise the
				// first row whose name equals the guild's name is marked.
				master_select = self_data.m_is_leader;
				if (self_data.m_is_leader || m_member_list.Count <= 0)
				{
					m_member_list.Insert(0, self_data);
				}
				else
				{
					m_member_list.Insert(1, self_data);
				}

				//リーダー設定
				//フラグを見て台数する
				foreach (GuildMemberData mem_data in m_member_list)
				{
					if( !master_select && m_my_guild.m_name == mem_data.m_name ){
						mem_data.m_is_leader = true ;
						master_select = true;
					}

					//自分はあいさつできないようにお願い
					if (mem_data.m_user_id == m_network_mgr.UserId)
					{
						mem_data.m_is_greeted = true;
						mem_data.m_is_be_greeted = true;
					}
					else
					{
						// m_is_greeted marks members found in the greeting list. m_is_be_greeted
						// marks those found in the greeted list loaded during scene start.
						foreach (string grated_id in greet_list)
						{
							if (grated_id == mem_data.m_user_id)
							{
								mem_data.m_is_greeted = true;
								break;
							}
						}

						//あいさつを渡されているかチェック
						if (m_greeted_data.m_greeted_list != null)
						{
							foreach (string greeted_id in m_greeted_data.m_greeted_list)
							{
								if (greeted_id == mem_data.m_user_id)
								{
									mem_data.m_is_be_greeted = true;
									break;
								}
							}
						}
					}

					//アバター設定
					if (m_avatar_list != null)
					{
						// Every matching avatar is applied, so with duplicate ids the last URL in
						// the avatar list wins.
						foreach (AvatarData avatar in m_avatar_list)
						{
							if (mem_data.m_user_id == avatar.m_user_id)
							{
								mem_data.m_avatar_url = avatar.m_url;
							}
						}
					}
				}
			}
			m_ui_active = m_ui_member;
			break;
		case EScreen.eREQ_CHECK:
			if (m_request_list == null && m_network_mgr.IsRequestListRecieved)
			{
				m_request_list = m_network_mgr.GetRequestList();

				//アバター設定
				foreach (GuildRequestData req_data in m_request_list)
				{
					if (m_avatar_list != null)
					{
						foreach (AvatarData avatar in m_avatar_list)
						{
							if (req_data.m_user_id == avatar.m_user_id)
							{
								req_data.m_avatar_url = avatar.m_url;
							}
						}
					}
				}
			}
			m_ui_active = m_ui_req_check;
			break;
		}
		// The attention mark is hidden on every change and shown again only by the top-screen
		// branch.
		m_ui_attention.enabled = false;

		//表示非表示
		switch (i_new_screen)
		{
		case EScreen.eNONE:
			m_base_main.SetActiveRecursively(false);
			m_base_list.SetActiveRecursively(false);
			break;
		case EScreen.eTOP:
			m_base_main.SetActiveRecursively(true);
			m_base_list.SetActiveRecursively(false);

			bool show_guild_list = false;
			bool show_member_list = false;
			bool show_request_list = false;
			bool show_leave = false;

			// Which top buttons appear: with no guild data, none. A one-member guild shows search
			// and requests, a leader shows members and requests, and other members see members and
			// leave. Search is hidden again afterwards when joining is prohibited.
			if (m_my_guild == null)
			{
				show_guild_list = false;
				show_member_list = false;
				show_request_list = false;
				show_leave = false;
			}
			else if (IsAloneGuild())
			{
				show_guild_list = true;
				show_member_list = false;
				show_request_list = true;
				show_leave = false;
			}
			else if (IsLeader())
			{
				show_guild_list = false;
				show_member_list = true;
				show_request_list = true;
				show_leave = false;
			}
			else
			{
				show_guild_list = false;
				show_member_list = true;
				show_request_list = false;
				show_leave = true;
			}
			if (show_guild_list && m_is_join_prohibited)
			{
				show_guild_list = false;
			}

			m_ui_main.SetGuildData(m_my_guild);
			m_ui_main.SetBombData(m_bomb_data);

			//ボタン色を戻す
			string[] button_list = {"Btn_Member", "Btn_Guild", "Btn_Back", "Btn_taidan", "Btn_Kakunin"};
			foreach (string target in button_list)
			{
				string obj_path = "Guild1_Panel/" + target;
				UIImageButton button = GameObject.Find(obj_path).GetComponent("UIImageButton") as UIImageButton;
				if (button.target != null)
				{
					button.target.spriteName = button.normalSprite;
					button.target.MakePixelPerfect();
				}
			}

			//見せる順番に右からボタンを並べる
			GameObject pos3 = GameObject.Find("Btn_Kakunin");
			GameObject pos2 = GameObject.Find("Btn_Member");
			GameObject pos1 = GameObject.Find("Btn_Guild");
			GameObject posn = GameObject.Find("Btn_taidan");
			Vector3 vec3 = pos3.transform.localPosition;
			Vector3 vec2 = pos2.transform.localPosition;
			Vector3 vec1 = pos1.transform.localPosition;
			// Requests and members start at x -160 and search at 160; when both members and
			// requests show, members moves to 160. A single visible button among these three is
			// centered at 0. For a leader, requests sit at -160 and members at 160. For a
			// one-member guild with joining prohibited, only requests show, at 0.
			vec3.x = -160;
			vec2.x = -160;
			vec1.x = 160;
			pos3.transform.localPosition = vec3;
			pos2.transform.localPosition = vec2;
			pos1.transform.localPosition = vec1;
			if (show_member_list && show_request_list)
			{
				Vector3 vec = pos2.transform.localPosition;
				vec.x = 160;
				pos2.transform.localPosition = vec;
			}

			//1メンバにしか出ない場合は真ん中へ
			if (show_request_list && !show_member_list && !show_guild_list)
			{
				Vector3 vec = pos3.transform.localPosition;
				vec.x = 0;
				pos3.transform.localPosition = vec;
			}
			else if (!show_request_list && show_member_list && !show_guild_list)
			{
				Vector3 vec = pos2.transform.localPosition;
				vec.x = 0;
				pos2.transform.localPosition = vec;
			}
			else if (!show_request_list && !show_member_list && show_guild_list)
			{
				Vector3 vec = pos1.transform.localPosition;
				vec.x = 0;
				pos1.transform.localPosition = vec;
			}


			//ボタンを表示非表示
			pos3.SetActiveRecursively(show_request_list);
			pos2.SetActiveRecursively(show_member_list);
			pos1.SetActiveRecursively(show_guild_list);
			posn.SetActiveRecursively(show_leave);

			//申請を確認するボタンが出ている時は加入禁止チェックアイコンを出す
			if (show_request_list && !m_is_req_prohibited)
			{
				// The attention mark is placed 132 units to the right of the request button, 8
				// below it and 1 lower in z.
				Vector3 vec3_a = pos3.transform.localPosition;
				vec3_a.x += (24 + 108);
				vec3_a.y -= 8;
				vec3_a.z -= 1;
				m_ui_attention.transform.localPosition = vec3_a;
				m_ui_attention.enabled = true;
				m_is_attention_enabled = true;
				m_mainmenu_attention.SetActiveRecursively(true);
			}
			else
			{
				m_is_attention_enabled = false;
				m_ui_attention.enabled = false;
				m_mainmenu_attention.SetActiveRecursively(false);
			}
			break;
		case EScreen.eLOOK_FOR:
			m_base_main.SetActiveRecursively(false);
			m_base_list.SetActiveRecursively(true);
			GameObject.Find("Guild2_Anchor/GuildList").SetActiveRecursively(true);
			GameObject.Find("Guild2_Anchor/MemberList").SetActiveRecursively(false);
			GameObject.Find("Guild2_Anchor/RequestGild").SetActiveRecursively(false);

			string[] ls_b = {"Guild2_Base/Btn_Back", "GuildList/Btn_Nyudan"};
			foreach (string target in ls_b)
			{
				UIImageButton button = GameObject.Find(target).GetComponent("UIImageButton") as UIImageButton;
				if (button.target != null)
				{
					button.target.spriteName = button.normalSprite;
					button.target.MakePixelPerfect();
				}
			}

			if (m_guild_list_data != null)
			{
				m_ui_look_for.ChangeList(m_guild_list_data.m_join_guild_list);
				// Row 0 is selected when the panel reports success, and its details load on the
				// next MAIN frame.
				if (m_ui_look_for.SelectList(0))
				{
					m_list_select_no = 0;
					m_detail_load_flag = true;
				}
			}
			else
			{
				m_ui_look_for.DeleteList();
			}
			break;
		case EScreen.eMEMBER:
			m_base_main.SetActiveRecursively(false);
			m_base_list.SetActiveRecursively(true);
			GameObject.Find("Guild2_Anchor/GuildList").SetActiveRecursively(false);
			GameObject.Find("Guild2_Anchor/MemberList").SetActiveRecursively(true);
			GameObject.Find("Guild2_Anchor/RequestGild").SetActiveRecursively(false);

			string[] mem_button_list = {"Guild2_Base/Btn_Back", "MemberList/Btn_Ahoi", "MemberList/Btn_Jomei"};
			foreach (string target in mem_button_list)
			{
				UIImageButton button = GameObject.Find(target).GetComponent("UIImageButton") as UIImageButton;
				if (button.target != null)
				{
					button.target.spriteName = button.normalSprite;
					button.target.MakePixelPerfect();
				}
			}

			m_ui_member.SetLeader(IsLeader());

			if (m_member_list != null)
			{
				m_ui_member.ChangeList(m_member_list);
				if (m_ui_member.SelectList(0))
				{
					m_list_select_no = 0;
					m_detail_load_flag = true;
				}
			}
			else
			{
				m_ui_member.DeleteList();
			}
			break;
		case EScreen.eREQ_CHECK:
			m_base_main.SetActiveRecursively(false);
			m_base_list.SetActiveRecursively(true);
			GameObject.Find("Guild2_Anchor/GuildList").SetActiveRecursively(false);
			// The request screen reuses the member list object, hiding its title and the greet and
			// expel buttons, and adds the request controls. The member screen turns those objects
			// back on by activating MemberList recursively.
			GameObject.Find("Guild2_Anchor/MemberList").SetActiveRecursively(true);
			GameObject.Find("Guild2_Anchor/RequestGild").SetActiveRecursively(true);
			GameObject.Find("Title_MemberList").SetActiveRecursively(false);
			GameObject.Find("Btn_Ahoi").SetActiveRecursively(false);
			GameObject.Find("Btn_Jomei").SetActiveRecursively(false);

			string[] req_button_list = {"Guild2_Base/Btn_Back", "RequestGild/Btn_Kyoka", "RequestGild/Btn_NotKyoka"};
			foreach (string target in req_button_list)
			{
				UIImageButton button = GameObject.Find(target).GetComponent("UIImageButton") as UIImageButton;
				if (button.target != null)
				{
					button.target.spriteName = button.normalSprite;
					button.target.MakePixelPerfect();
				}
			}

			if (m_request_list != null)
			{
				m_ui_req_check.ChangeList(m_request_list);
				if (m_ui_req_check.SelectList(0))
				{
					m_list_select_no = 0;
					m_detail_load_flag = true;
				}
			}
			else
			{
				m_ui_req_check.DeleteList();
			}
			break;
		}

		m_now_screen = i_new_screen;
	}

	/// <summary>
	/// Opens a pop-up. It picks the message and one or two buttons for the kind, fills in names or
	/// numbers, closes any other open pop-up first, then moves to SUB_START and disables the
	/// screen. Asking for the pop-up that is already open does nothing.
	/// </summary>
	private void ShowSubScreen(ESubScreen i_screen)
	{
		//同じなら何もしない
		if (i_screen == m_sub_screen)
		{
			return;
		}

		//別のサブ画面が表示されているなら一旦終了する
		if (m_sub_screen != ESubScreen.eNONE)
		{
			CloseSubScreen();
		}

		//サブ画面のデータをセットしてUpdateをセット
		bool two_button = false;
		UIGuildSub.EMsgId msg_id= UIGuildSub.EMsgId.eERROR_COMMON;
		switch (i_screen)
		{
		case ESubScreen.eLEAVE:
			two_button = true;
			msg_id = UIGuildSub.EMsgId.eLEAVE;
			if (null != m_my_guild)
			{
				m_ui_sub.SetGuildName(m_my_guild.m_name);
			}
			break;

		case ESubScreen.eREQUEST:
			two_button = true;
			msg_id = UIGuildSub.EMsgId.eREQUEST;
			if (m_list_select_no != -1)
			{
				m_ui_sub.SetGuildName(m_guild_list_data.m_join_guild_list[m_list_select_no].m_master_name);
			}
			break;

		case ESubScreen.eGREET:
			two_button = false;
			msg_id = UIGuildSub.EMsgId.eGREET;
			break;

		case ESubScreen.eGREET_MAX:
			two_button = false;
			msg_id = UIGuildSub.EMsgId.eGREET_MAX;
			break;

		case ESubScreen.eEXPEL:
			two_button = true;
			msg_id = UIGuildSub.EMsgId.eEXPEL;
			if (null != m_my_guild)
			{
				m_ui_sub.SetGuildName(m_my_guild.m_name);
			}
			if (m_list_select_no != -1)
			{
				m_ui_sub.SetMemeberName(m_member_list[m_list_select_no].m_name);
			}
			break;

		case ESubScreen.eACCEPT:
			two_button = false;
			msg_id = UIGuildSub.EMsgId.eACCEPT;
			if (m_list_select_no != -1)
			{
				m_ui_sub.SetApplicantName(m_request_list[m_list_select_no].m_name);
			}
			break;

		case ESubScreen.eFAILURE:
			two_button = false;
			msg_id = UIGuildSub.EMsgId.eFAILURE;
			if (m_list_select_no != -1)
			{
				m_ui_sub.SetApplicantName(m_request_list[m_list_select_no].m_name);
			}
			break;

		case ESubScreen.eJOIN:
			two_button = false;
			msg_id = UIGuildSub.EMsgId.eJOIN;
			m_ui_sub.SetGuildName(m_my_guild.m_name);
			break;

		case ESubScreen.eGREETED:
			// With more than one member, the greeted pop-up asks Yes or No, and Yes in
			// DecideSubScreen opens the member list. A lone member gets a single-button message.
			if (1 < m_my_guild.m_member_num)
			{
				two_button = true;
				msg_id = UIGuildSub.EMsgId.eGREETED;
			}
			else
			{
				two_button = false;
				msg_id = UIGuildSub.EMsgId.eGREETED_ALONE;
			}

			m_ui_sub.SetGreetedNum(m_greeted_data.m_new_count);
			break;
		case ESubScreen.eERROR:
			m_need_retry = false;
			two_button = false;
			// The listed guild and greeting error codes get a plain message with no retry. Any
			// other code allows a retry, and debug builds also get a No button.
			switch (m_network_mgr.LastError)
			{
			case eErrorCode.ERR_GUILD_NOT_FOUND:
				//リクエスト先ギルドが既に解散済み
				msg_id = UIGuildSub.EMsgId.eERROR_COMMON;
				m_ui_sub.SetErrorCode(m_network_mgr.LastError);
				break;

			case eErrorCode.ERR_GUILD_REQUEST_TOO_MANY:
				//申請 上限
				msg_id = UIGuildSub.EMsgId.eERROR_COMMON;
				m_ui_sub.SetErrorCode(m_network_mgr.LastError);
				break;

			case eErrorCode.ERR_GREETING_GREET_USER_GREETED:
				msg_id = UIGuildSub.EMsgId.eERROR_COMMON;
				m_ui_sub.SetErrorCode(m_network_mgr.LastError);
				break;

			case eErrorCode.ERR_GREETING_GREET_USER_USER_NO_GUILD_MEMBER:
			case eErrorCode.ERR_GREETING_GREET_USER_TARGET_NO_GUILD_MEMBER:
				//メンバーが退団済み
				msg_id = UIGuildSub.EMsgId.eERROR_GREET;
				m_ui_sub.SetErrorCode(m_network_mgr.LastError);
				if (m_list_select_no != -1)
				{
					m_ui_sub.SetMemeberName(m_member_list[m_list_select_no].m_name);
				}
				break;

			default:
				//メンテナンス中以外
				//リトライ許可
				m_need_retry = true;

				//デバッグビルドのみNOボタン表示
				two_button = Debug.isDebugBuild;

				msg_id = UIGuildSub.EMsgId.eERROR_RETRY;
				m_ui_sub.SetErrorCode(m_network_mgr.LastError);
				break;
			}
			break;
		}

		UIGuildSub.eSubWindowButton btn_id;
		if (two_button)
		{
			//ボタン二個表示
			btn_id = UIGuildSub.eSubWindowButton.YES_NO;
		}
		else
		{
			//ボタン一個表示
			btn_id = UIGuildSub.eSubWindowButton.OK;
		}
		// Maintenance replaces the message of any error pop-up; the retry setting chosen above is
		// kept.
		if (msg_id == UIGuildSub.EMsgId.eERROR_COMMON ||
			msg_id == UIGuildSub.EMsgId.eERROR_GREET ||
			msg_id == UIGuildSub.EMsgId.eERROR_RETRY)
		{
			if (m_network_mgr.LastError == eErrorCode.ERR_MAINTENANCE)
			{
				msg_id = UIGuildSub.EMsgId.eMAINTENANCE;
			}
		}
		m_status = eStatus.SUB_START;
		m_ui_sub.Show(msg_id, btn_id);

		DisableScreen();

		m_sub_screen = i_screen;
	}
	
	/// <summary>
	/// Applies the pressed button to the open pop-up. need_close stays true for choices that end
	/// the interaction, so the pop-up closes into SUB_END. It is cleared when a request is sent,
	/// which keeps the pop-up up while the waiting state runs; that state closes it.
	/// </summary>
	private void DecideSubScreen(ESubResult i_res)
	{
		bool need_close = true;
		m_ui_sub.ButtonDisabled();
		switch (m_sub_screen)
		{
		case ESubScreen.eLEAVE:
			if (i_res == ESubResult.eYES)
			{
				//脱退する処理
				m_network_mgr.LeaveGuild(m_my_guild.m_guild_id);
				m_status = eStatus.WAIT_LEAVE;
				need_close = false;
			}
			break;
		case ESubScreen.eREQUEST:
			if (i_res == ESubResult.eYES && m_list_select_no != -1)
			{
				//加入したいという申請を送る
				m_network_mgr.RequestGuild(m_guild_list_data.m_join_guild_list[m_list_select_no].m_guild_id);
				m_status = eStatus.WAIT_JOIN_REQ;
				need_close = false;
			}
			break;
		case ESubScreen.eGREET:
		case ESubScreen.eGREET_MAX:
			// Greet pop-ups mark the selected member as greeted locally, without fetching again,
			// and redraw the list and the member's detail view.
			m_member_list[m_list_select_no].m_is_greeted = true;
			m_ui_member.UpdateList();
			m_ui_member.SetMemberShow(m_member_list[m_list_select_no]);
			break;
		case ESubScreen.eEXPEL:
			if (i_res == ESubResult.eYES && m_list_select_no != -1)
			{
				//除名OKの場合は処理をする
				if (m_network_mgr.ExpelGuild(m_my_guild.m_guild_id, m_member_list[m_list_select_no].m_user_id))
				{
					DisableScreen();
					m_status = eStatus.WAIT_EXPEL;
					need_close = false;
				}
				else
				{
					m_show_error = ENetworkError.eEXPEL_GUILD;
				}
			}
			break;
		case ESubScreen.eACCEPT:
			// Whether accepted or failed, the applicant's row is removed with the same clamping as
			// elsewhere. With two rows and row 1 selected, one row remains and row 0 is selected.
			if (m_list_select_no != -1)
			{
				//メンバー一覧に1人加わる
				if (m_member_list != null)
				{
					// The member list is dropped so the new member appears the next time the
					// member screen is built. The member count is raised now for the top screen
					// layout and the greeted pop-up.
					m_member_list = null;
				}

				++m_my_guild.m_member_num;

				//申請リストから情報を消す
				m_request_list.RemoveAt(m_list_select_no);
				m_ui_req_check.ChangeList(m_request_list);
				if (m_request_list.Count <= m_list_select_no)
				{
					m_list_select_no--;
				}
				m_ui_req_check.SelectList(m_list_select_no);
				m_detail_load_flag = true;

				//加入できないフラグを切り替え
				if( 0 > m_request_list.Count )
				{
					m_is_req_prohibited = true;
				}
			}
			break;
		case ESubScreen.eFAILURE:
			if (m_list_select_no != -1)
			{
				//申請リストから情報を消す
				m_request_list.RemoveAt(m_list_select_no);
				m_ui_req_check.ChangeList(m_request_list);
				if (m_request_list.Count <= m_list_select_no)
				{
					m_list_select_no--;
				}
				m_ui_req_check.SelectList(m_list_select_no);
				m_detail_load_flag = true;

				
				//加入できないフラグを切り替え
				if( 0 > m_request_list.Count )
				{
					m_is_req_prohibited = true;
				}
			}
			break;
		case ESubScreen.eJOIN:
			m_my_member_data.m_is_join = false;
			break;
		case ESubScreen.eGREETED:
			//あいさつ数はクリア
			m_greeted_data.m_new_count = 0;

			// Yes closes the pop-up here and replaces SUB_END with WAIT_MEMBER, which waits for
			// the close animation before polling the member list.
			if (i_res == ESubResult.eYES)
			{
				//メンバリストへ
				need_close = false;
				CloseSubScreen();

				m_member_list = null;
				m_network_mgr.ResetGreetingList();
				DisableScreen();
				m_network_mgr.LoadMemberList(m_my_member_data.m_guild_id);
				m_status = eStatus.WAIT_MEMBER;
			}
			break;

		case ESubScreen.eERROR:
			// For retryable errors, OK or Yes schedules the retry. No, which only debug builds
			// offer, gives up; if the screen object is inactive, the top screen is rebuilt and
			// faded in.
			if (m_need_retry)
			{
				if (i_res != ESubResult.eNO)
				{
					//リトライ
					m_retry_flag = m_show_error;
				}
				else if (!m_screen.gameObject.active)
				{
					//画面がフェードアウトしていたらフェードインさせて審査を開始させる
					m_next_screen = EScreen.eTOP;
					m_next_status = eStatus.MAIN;
					ChangeScreen(EScreen.eTOP);

					//メインメニューUIの表示
					m_mainmenu_attention.SetActiveRecursively(m_is_attention_enabled);
					m_mainmenu_console.SetActiveRecursively(true);
					m_fade_panel.SetActiveRecursively(true);

					Fadein();
				}
				m_need_retry = false;
			}

			m_show_error = ENetworkError.eNONE;
			break;
		}

		if (need_close)
		{
			CloseSubScreen();
		}
	}

	/// <summary>
	/// Starts the pop-up's close and hands off to SUB_END, which hides the pop-up and enables the
	/// screen again after the animation. A caller that sets another state afterwards replaces
	/// SUB_END.
	/// </summary>
	private void CloseSubScreen()
	{
		m_ui_sub.Close();
		m_status = eStatus.SUB_END;
		m_sub_screen = ESubScreen.eNONE;
	}

	//リトライ処理
	private void Retry(ENetworkError i_error)
	{
		// Sends again the request named by the failed step and moves to the state that polls it,
		// using the current selection and cached ids. Retries of row actions depend on
		// m_list_select_no still pointing at the row of the failed attempt.
		switch (i_error)
		{
		case ENetworkError.eMY_GUILD_DATA:
			m_network_mgr.LoadGuildData(m_my_member_data.m_guild_id);
			m_status = eStatus.INIT_MYGUILD;
			break;
		case ENetworkError.eMEMBER_DATA:
			m_network_mgr.LoadMemberData();
			m_status = eStatus.INIT_MYDATA;
			break;
		case ENetworkError.eMEMBER_LIST:
			m_network_mgr.LoadMemberList(m_my_member_data.m_guild_id);
			m_status = eStatus.WAIT_MEMBER;
			break;
		case ENetworkError.eJOIN_LIST:
			m_network_mgr.LoadGuildList(m_my_member_data.m_guild_id, 20, m_guild_list_page + 1);
			m_status = eStatus.WAIT_GUILD_LIST;
			break;
		case ENetworkError.eREQUEST_LIST:
			m_network_mgr.LoadRequestList(m_my_member_data.m_guild_id, 20, 1);
			m_status = eStatus.WAIT_REQ_LIST;
			break;
		case ENetworkError.eREQUEST_GUILD:
			m_network_mgr.RequestGuild(m_guild_list_data.m_join_guild_list[m_list_select_no].m_guild_id);
			m_status = eStatus.WAIT_JOIN_REQ;
			break;
		case ENetworkError.eACCEPT_REQUEST:
			m_network_mgr.AcceptRequest(m_request_list[m_list_select_no].m_user_id, m_my_guild.m_guild_id);
			m_status = eStatus.WAIT_ACCEPT;
			break;
		case ENetworkError.eREJECT_REQUEST:
			m_network_mgr.RejectRequest(m_request_list[m_list_select_no].m_user_id, m_my_guild.m_guild_id);
			m_status = eStatus.WAIT_REJECT;
			break;
		case ENetworkError.eLEAVE_GUILD:
			m_network_mgr.LeaveGuild(m_my_guild.m_guild_id);
			m_status = eStatus.WAIT_LEAVE;
			break;
		case ENetworkError.eEXPEL_GUILD:
			m_network_mgr.ExpelGuild(m_my_guild.m_guild_id, m_member_list[m_list_select_no].m_user_id);
			m_status = eStatus.WAIT_EXPEL;
			break;
		case ENetworkError.eGREET_LIST:
			m_network_mgr.LoadGreetingList();
			m_status = eStatus.WAIT_MEMBER;
			break;
		case ENetworkError.eGREET_USER:
			m_network_mgr.GreetUser(m_member_list[m_list_select_no].m_user_id);
			m_status = eStatus.WAIT_GREET;
			break;
		case ENetworkError.eEQUIP_LIST:
			if (m_now_screen == EScreen.eMEMBER)
			{
				m_network_mgr.LoadEquipList(m_member_list[m_list_select_no].m_user_id);
				m_status = eStatus.WAIT_EQUIP;
			}
			else if (m_now_screen == EScreen.eREQ_CHECK)
			{
				m_network_mgr.LoadEquipList(m_request_list[m_list_select_no].m_user_id);
				m_status = eStatus.WAIT_EQUIP;
			}
			break;
		case ENetworkError.eJOIN_GUILD_DATA:
			m_network_mgr.LoadGuildData(m_guild_list_data.m_join_guild_list[m_list_select_no].m_guild_id);
			m_status = eStatus.WAIT_GUILD;
			break;
		case ENetworkError.eJOIN_PROHIBITED:
			// The retry sends the join check again and polls it in INIT_PROHIBITED.
			m_network_mgr.CheckJoinGuild();
			m_status = eStatus.INIT_PROHIBITED;
			break;
		case ENetworkError.eREQ_EXIST:
			m_network_mgr.LoadRequestList(m_my_guild.m_guild_id, 1, 1);
			m_status = eStatus.INIT_REQ_EXIST;
			break;
		case ENetworkError.eBOMB_DATA:
			m_network_mgr.LoadBombData();
			m_status = eStatus.INIT_BOMB;
			break;
		case ENetworkError.eCHECK_GREETED:
			m_network_mgr.LoadGreetedList();
			m_status = eStatus.INIT_CHECK_GREETED;
			break;
		case ENetworkError.eCLEAR_GREETED:
			m_network_mgr.RequestSetGreetedList(m_greeted_data.m_greeted_list);
			m_status = eStatus.INIT_CLEAR_GREETED;
			break;
		case ENetworkError.eCLEAR_STATE:
			m_network_mgr.RequestClearMemberState();
			m_status = eStatus.INIT_CLEAR_STATE;
			break;
		// The self row is rebuilt and put in front of the cached member list, as in
		// UpdateWaitMember, before avatars are requested again.
		case ENetworkError.eMEM_AVATAR_LIST:
			//保持しているメンバリストを使う
			List<GuildMemberData> member_list = m_network_mgr.GetMemberList();
			GuildMemberData self_data = new GuildMemberData();
			self_data.m_name = m_user_data.UserName;
			self_data.m_user_id = m_user_data.UserID;
			self_data.m_level = m_user_data.Level;
			self_data.m_is_leader = m_my_member_data.m_is_leader;
			member_list.Insert(0, self_data);

			//アイコンのロード
			string[] user_list = new string[member_list.Count];
			int count = 0;
			foreach (GuildMemberData mem_data in member_list)
			{
				user_list[count] = mem_data.m_user_id;
				count++;
			}
			m_network_mgr.LoadAvatarList(user_list);
			m_status = eStatus.WAIT_MEM_AVATAR;
			break;
		case ENetworkError.eREQ_AVATAR_LIST:
			//保持しているリクエストリストを使う
			List<GuildRequestData> request_list = m_network_mgr.GetRequestList();

			//アバターのリクエスト
			string[] req_user_list = new string[request_list.Count];
			int req_count = 0;
			foreach (GuildRequestData req_data in request_list)
			{
				req_user_list[req_count] = req_data.m_user_id;
				req_count++;
			}
			m_network_mgr.LoadAvatarList(req_user_list);
			m_status = eStatus.WAIT_REQ_AVATAR;
			break;
		}
	}

	/// <summary>
	/// Counterpart of DisableScreen. It enables the active panel's buttons and the console again,
	/// and restores the attention object to its remembered state rather than forcing it on.
	/// </summary>
	private void EnableScreen()
	{
		if( m_ui_active )
		{
			m_ui_active.ButtonEnabled();
		}
		m_mainmenu_attention.active = m_is_attention_enabled;
		m_mainmenu_console.active = true;
		m_is_enable_screen = true;
	}

	private void DisableScreen()
	{
		if( m_ui_active )
		{
			m_ui_active.ButtonDisabled();
		}
		m_mainmenu_attention.active = false;
		m_mainmenu_console.active = false;
		m_is_enable_screen = false;
	}

	/// <summary>
	/// Both fade helpers disable input before starting the fade. The screen is enabled again when
	/// UpdateFadein sees the fade end.
	/// </summary>
	private void Fadeout()
	{
		DisableScreen();
		m_status = eStatus.FADEOUT;
		m_screen.Fadeout();
	}
	
	private void Fadein()
	{
		DisableScreen() ;
		m_status = eStatus.FADEIN;
		m_screen.Fadein();
	}

	/// <summary>
	/// Missing guild data counts as alone; otherwise exactly one member does.
	/// </summary>
	private bool IsAloneGuild()
	{
		if (null != m_my_guild)
		{
			return (1 == m_my_guild.m_member_num);
		}
		return true;
	}

	private bool IsLeader()
	{
		if (null != m_my_member_data)
		{
			return m_my_member_data.m_is_leader;
		}
		return false;
	}
	
	#region TTUTORIAL
	private bool IsNeedTutorial()
	{
        return m_score_mng.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.Guild);
    }

    private void RequestTutorialWindow()
    {
        //TutorialWindow表示前に設定
        m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_GUILD);
        m_tutorial_window.StartSub();
    }

    /// <summary>
    /// Returns false while the window fades or is displayed, and true for NONE or any other status,
    /// which lets the tutorial move on.
    /// </summary>
    private bool UpdateTutorialWindow()
    {
        switch (m_tutorial_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                return false;
            case TutorialWindowBase.eStatus.NONE:
                break;
        }
        return true;
    }

    private void RequestTutorialSubWindow()
    {
        //１つしかもらえない
        m_tutorial_present_item = new itemDataList[1];

        m_tutorial_present_item[0] = new itemDataList();
        m_tutorial_present_item[0].itemType = 3;
        m_tutorial_present_item[0].itemId = "ITM00004";
        m_tutorial_present_item[0].itemCount = 1;

        // The item name shown in the present window is looked up through the ItemDataManager on
        // MainSystem by the present item's type and id.
        string	item_name = GameObject.Find("MainSystem").GetComponent< ItemDataManager >().GetItemListEntity( (int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId ).m_name;

        //必要情報格納
        m_tutorial_sub_window.SetItemName(item_name);
        m_tutorial_sub_window.SetItemNum(m_tutorial_present_item[0].itemCount);
        m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
    }

    private bool UpdateTutorialSubWindow()
    {
        switch (m_tutorial_sub_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                return false;
            case TutorialWindowBase.eStatus.NONE:
                break;
        }
        return true;
    }

    private void RequestTutorialNetwork()
    {
        //報酬取得
        m_add_present_api = new addPresent();
        string user_id = UserDataManager.GetInstance().UserID;
        // The present count sent is the array length, which is 1 here.
        uint pre_no = (uint)m_tutorial_present_item.Length;
        m_add_present_api.request(user_id, m_tutorial_present_type_id, pre_no, m_tutorial_present_item);
    }

    private bool UpdateTutorialNetwork()
    {
        if (!m_add_present_api.isComplete())
        {
            return false;
        }

        if (m_add_present_api.isError())
        {
            // エラー発生
            //ダイアログ
            CustomDebug.Log("[E] UpdateTutorialNetwork : " + m_add_present_api.GetErrorCode);
            // On error, the code and message are stored for OnGUI, the state becomes ERROR with
            // TUTORIAL_3 as the state to return to, and the connecting indicator ends. The
            // tutorial done flag is recorded only after the present request succeeds.
            m_error_code = m_add_present_api.GetErrorCode;
            m_error_mes = m_add_present_api.GetErrorMessage;
            m_status = eStatus.ERROR;
            m_retry_status = eStatus.TUTORIAL_3;
            m_ui_connecting.EndDisp();
            return false;
        }

        //Tutorial状態をゲーム側に記録
        m_score_mng.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Guild);
        return true;
    }

	private void RequestSetTutorialNetwork()
	{
        setTutorialData.requestData	request;
        request = new setTutorialData.requestData();
        request.userId = m_user_data.UserID;
        // ScoreManager's step and flags are read after SetEndTutorialOnce has run, so the guild
        // tutorial is included in what is sent.
        request.tutorialStep = (uint)m_score_mng.TutorialStateAdvance;
        request.tutorialFlag = (uint)m_score_mng.TutorialStateOnce;

        m_api_tutorial = new setTutorialData();
        m_api_tutorial.request(request);
	}

	private bool UpdateSetTutorialNetwork()
	{
		if (m_api_tutorial.isComplete())
		{
			if (m_api_tutorial.isError())
			{
				// エラー発生
				//ダイアログ
				CustomDebug.Log("[E] UpdateTutorialNetwork : " + m_api_tutorial.GetErrorCode);
				m_error_code = m_api_tutorial.GetErrorCode;
				m_error_mes = m_api_tutorial.GetErrorMessage;
				m_status = eStatus.ERROR;
				m_retry_status = eStatus.TUTORIAL_4;
				m_ui_connecting.EndDisp();
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}
    #endregion

    /// <summary>
    /// Shows the network error dialog only in ERROR, and not while the quit window is up. When
    /// NetworkErrorDisp returns true, the failed tutorial request is sent again on the existing API
    /// object, the connecting indicator is started, and the state returns to the step that polls
    /// that request.
    /// </summary>
    void OnGUI()
	{
		if (m_status != eStatus.ERROR)
			return ;

		if( QuitSaveBehaviour.GetInstance().DispWindow ){
			return;
		}

		if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
		{
			if (m_retry_status == eStatus.TUTORIAL_3)
			{
		        //報酬取得
		        string user_id = UserDataManager.GetInstance().UserID;
		        uint pre_no = (uint)m_tutorial_present_item.Length;
		        m_add_present_api.request(user_id, m_tutorial_present_type_id, pre_no, m_tutorial_present_item);

                m_ui_connecting.StartDispConnecting();
			}
			else if (m_retry_status == eStatus.TUTORIAL_4)
			{
		        setTutorialData.requestData	request;
		        request = new setTutorialData.requestData();
		        request.userId = m_user_data.UserID;
		        request.tutorialStep = (uint)m_score_mng.TutorialStateAdvance;
		        request.tutorialFlag = (uint)m_score_mng.TutorialStateOnce;
				m_api_tutorial.request(request);
				m_ui_connecting.StartDispConnecting();
			}

			m_status = m_retry_status;
		}
	}
}
