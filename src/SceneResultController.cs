/*
 * Runs the result screen after a stage as a per-frame state machine. Awake fills a table of
 * handlers indexed by eStatus, and Update calls the handler for m_status each frame. Starting from
 * REQUEST_VALUE, request states start a server call and hand off to a wait state that polls it.
 * Non-members mostly use local GuestUserDataManager data instead of server calls. A failure stores
 * the error code, message and a retry state, then parks in NETWORK_ERROR, where OnGUI shows the
 * dialog. After the result animation, button callbacks chain popups for broken items,
 * achievements, the raid boss, a full treasure box or low time, then fade out to the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// MonoBehaviour on the result screen object. It also needs UIResultScore, UIRaidBoss,
/// UISubWindowBig and UIQuit on the same object, and scene objects named "Screen", "TutorialSystem"
/// and "MainSystem". Awake must finish before the first Update, because Update calls through
/// m_update_main without checking it.
/// </summary>
public class SceneResultController : MonoBehaviour
{
    /// <summary>
    /// Each value is an index into m_update_main, and Awake assigns a handler for every value below
    /// NUM. A new value needs its own entry there, or Update would call a null slot. Network steps
    /// come in REQUEST/WAIT pairs. A wait state either moves forward or sets m_retry_status to its
    /// request state and enters NETWORK_ERROR.
    /// </summary>
    public enum eStatus
	{
		/// <summary>
		/// First state of the server chain. Start sets it before the first Update runs, even though
		/// the m_status field is declared with FADEIN.
		/// </summary>
		REQUEST_VALUE = 0,
        WAIT_VALUE,
        REQUEST_AREA_RESULT,
        WAIT_AREA_RESULT,
        REQUEST_LEVEL_UP,
        WAIT_LEVEL_UP,
        REQUEST_USED_HELPER,
        WAIT_USED_HELPER,
        REQUEST_RAID_BOSS_EXIST,
        WAIT_RAID_BOSS_EXIST,
        REQUEST_APPEAR,
        WAIT_APPEAR,
        REQUEST_RAID_BOSS,
        WAIT_RAID_BOSS,
        REQUEST_EQUIP_ITEM,
        WAIT_EQUIP_ITEM,
        REQUEST_EQUIP_ITEM_OUT,
        WAIT_EQUIP_ITEM_OUT,
        REQUEST_QUEST,
        WAIT_QUEST,
        REQUEST_ITEM_HISTORY,
        WAIT_ITEM_HISTORY,
        // アチーブメント追加
        CHECK_ADD_ACHIEVEMENT_PRESENT,//アチーブメントプレゼントの追加を含んでいるかチェック先
        REQUEST_ADD_ACHIEVEMENT_PRESENT,
        WAIT_ADD_ACHIEVEMENT_PRESENT,
        REQUEST_ACHIEVEMENT_UPDATE,
        WAIT_ACHIEVEMENT_UPDATE,
        // アチーブメント関連終わり
        UPDATE_PLAYINGDATE,// プレイ日数リセーットAPIコール
        REQUEST_LOGINBONUS,//ログインボーナスリクエスト
        WAIT_LOGINBONUS,//ログインボーナス待ち
        REQUEST_CHECK_TREASURE,
        WAIT_CHECK_TREASURE,
        REQUEST_SET_KING_MODE,
        WAIT_SET_KING_MODE,
        REQUEST_RANKING_RECORD,
        WAIT_RANKING_RECORD,
        REQUEST_TUTORIAL,
        WAIT_TUTORIAL,
		/// <summary>
		/// Presentation states start here. They are reached once the server chain ends with a
		/// fade-in, either from the ranking steps or from a skipped network error.
		/// </summary>
		FADEIN,
        ANIMATION,
        WAIT,
        WAIT_ACHIEVEMENT,
        TUTORIAL_1,
        TUTORIAL_2A,
        TUTORIAL_2B,
        TUTORIAL_2C,
        TUTORIAL_2D,
        TUTORIAL_3,
        NEW_RECORD_1,
        NEW_RECORD_2,
        DESTROY_ITEM_IN,
        DESTROY_ITEM_OUT,
        RAID_BOSS_IN,
        ACHIEVEMENT_IN,
        ACHIEVEMENT_OUT,
        CHECK_NEXT_IN,
        CHECK_NEXT_OUT,
		FADEOUT,
        NETWORK_ERROR,

		/// <summary>
		/// Length of the handler table; it is not a state and has no handler.
		/// </summary>
		NUM,
	}
	
	/// <summary>
	/// Signature shared by every state handler. A handler takes no arguments and moves the machine
	/// forward only by writing m_status.
	/// </summary>
	private delegate void UpDateMain();
    /// <summary>
    /// An equipped item whose durability reached zero or below. UpdateRequestEquipItem records it,
    /// and SetDestroyItemProc lists it by the name that ItemDataManager returns for its type and
    /// id.
    /// </summary>
    struct DestroyItemInfo
    {
        public uint type;
        public string id;

        public DestroyItemInfo(uint i_type,string i_id)
        {
            type = i_type;
            id   = i_id;
        }
    }
	
	/// <summary>
	/// Selects the handler Update runs. Button callbacks check it too: most clicks count only in
	/// WAIT, and ClickButtonSubBig also accepts WAIT_ACHIEVEMENT.
	/// </summary>
	private eStatus                 m_status = eStatus.FADEIN; // 状態
    /// <summary>
    /// State that OnGUI restores when the error dialog asks for a retry. Some steps point it at
    /// themselves rather than at a request state, such as UPDATE_PLAYINGDATE and NEW_RECORD_1.
    /// </summary>
    private eStatus                 m_retry_status = eStatus.FADEIN; // リトライ時の状態
    /// <summary>
    /// Error code from the last failed call. OnGUI passes it to ErrorDialog and compares it with
    /// RETRY_UNMATCH.
    /// </summary>
    private int                     m_error_code;       // エラーコード
	private string                  m_error_mes = string.Empty; // エラーメッセージ
	/// <summary>
	/// Scene that UpdateFadeout loads. The Goto methods set it, and UpdateFadeout replaces it with
	/// "LoginBonus" after handing the original value to LoginBonusDataManager.
	/// </summary>
	private string 				    m_next_scene = string.Empty; // 次のシーン名
    /// <summary>
    /// Name of the result button pressed before a popup opened. When the popup closes, its exit
    /// handlers and the raid boss "no" button use it to finish the navigation that button asked
    /// for.
    /// </summary>
    private string                  m_btn_name = string.Empty; // ボタン名
	/// <summary>
	/// Handler table filled in Awake and indexed by (int)m_status.
	/// </summary>
	private UpDateMain[]            m_update_main; // 状態更新のメイン
    /// <summary>
    /// True when the raid boss appear call reports an appearance in this result. It makes the
    /// result buttons show the raid boss panel before leaving the scene.
    /// </summary>
    private bool                    m_discovery; // 発見
    /// <summary>
    /// Set from the achievement count that UpdateRequestAddAchievementPresent reads. It makes the
    /// result buttons show the achievement popup before the raid boss panel or navigation.
    /// </summary>
    private bool                    m_is_get_achievement; // アチーブメント獲得
    /// <summary>
    /// True when the treasure check reports state 2. Only the next-area button reads it, and it
    /// then shows a warning instead of moving on.
    /// </summary>
    private bool                    m_max_treasure; // 宝箱最大
    /// <summary>
    /// Amount from UserDataManager.GetNewRecordRM for the rank just reached. UpdateAnimation passes
    /// it to the new record sub window.
    /// </summary>
    private int                     m_new_record_rm;
    /// <summary>
    /// Rank from ScoreManager.JudgeRank for this play. It is sent to the area result API, saved as
    /// the stage's clear status, and compared with m_rank_old.
    /// </summary>
    private UserDataManager.eClearStatus m_clear_rank = UserDataManager.eClearStatus.NONE;
    /// <summary>
    /// Rank currently being rewarded in the new record present loop. It starts at m_clear_rank and
    /// CheckUnderRank lowers it one step at a time.
    /// </summary>
    private UserDataManager.eClearStatus m_rank_new = UserDataManager.eClearStatus.NONE;
    /// <summary>
    /// Stored clear rank for this stage before this result was saved. It is read before
    /// SetClearStatus overwrites it, and it is where the present loop stops.
    /// </summary>
    private UserDataManager.eClearStatus m_rank_old = UserDataManager.eClearStatus.NONE;
    /// <summary>
    /// Set in Start when the tutorial advance state is Intro, and the next flag when it is Equip.
    /// The two compare the same value, so at most one of them is true. Either flag zeroes the stage
    /// fields in the area result and routes the chain through REQUEST_TUTORIAL.
    /// </summary>
    private bool                    m_is_tutorial1; // チュートリアル1回目
    private bool                    m_is_tutorial2; // チュートリアル2回目

    private AchievementDataManager  m_achive_manager; // アチーブメントマネージャー
	private GaiaRankingManager		m_ranking_manager; // ランキングマネージャー
    private ScoreManager            m_score_manager; // スコアマネージャー
    private TimeManager             m_time_manager; // タイムマネージャー
    private ScreenManager           m_screen; // 画面マネージャー
    private SoundManager            m_sound_manager; // サウンドマネージャー
    private LoginBonusAPIManager    m_login_bonus_api_manager; // ログインボーナスapiマネージャー

    private UIResultScore           m_ui; // UI
    private UIRaidBoss              m_ui_raid_boss; // UIレイドボス
    private UISubWindowBig          m_ui_destroy_item; // UI壊れたアイテム表示
    private TutorialWindowGame      m_tutorial_window; // チュートリアルウインドウ
    private TutorialSubWindow       m_tutorial_sub_window; // チュートリアル用サブウインドウ
    private UIConnecting            m_ui_connecting; // UI接続中
    private UIQuit                  m_ui_quit; // UIやめる

    /// <summary>
    /// One present API instance shared by the level-up box, the tutorial reward and the new record
    /// rewards. Each of those steps replaces it before use, except the tutorial retry, which calls
    /// it again.
    /// </summary>
    private addPresent              m_add_present_api;  // プレゼント付与API
    /// <summary>
    /// Items for the present being granted. It is filled by the second tutorial pass or by each new
    /// record step, and it is read again when a request is resent.
    /// </summary>
    private itemDataList[]           m_tutorial_present_item; // チュートリアルプレゼントデータ
    private string                  m_tutorial_present_type_id = "PRE00012"; // チュートリアルプレゼントデータ種類id
    private getValueData            m_value_api; // 値取得API
    private writeUsedHelper         m_used_helper_api; // 使用者登録API
    private areaResult              m_area_result_api; // クリア報酬API
    private appearRaidBoss          m_appear_api; // レイドボス出現API
    private getActiveRaidBossData   m_raid_boss_api; // レイドボス情報取得API
    private setEquipItemDurability  m_equip_item_api; // 装備、耐久度登録API
    private equipItem               m_change_item_api; // 装備する
    /// <summary>
    /// Four history requests, one each for the gun, sword, guard and treasure item types. They run
    /// at the same time and are polled together.
    /// </summary>
    private getItemHistoryListFromType m_gun_history_api; // ビストリ取得
    private getItemHistoryListFromType m_swd_history_api; // ビストリ取得
    private getItemHistoryListFromType m_grd_history_api; // ビストリ取得
    private getItemHistoryListFromType m_trs_history_api; // ビストリ取得
    private updateQuest             m_quest_api; // クエストAPI
    private setTutorialData         m_api_tutorial; // チュートリアルフラグAPI
    /// <summary>
    /// Created at most once, so the debug appear request is not re-sent on the frames spent waiting
    /// for it.
    /// </summary>
    private debugAppearRaidBoss     m_api_debug_raid;
    private checkTreasureMax        m_treasure_api;
    private setPiratesKingModeEnd   m_set_king_mode_api;

    private setAchievementList      m_api_set_acv;
    /// <summary>
    /// Snapshot of the achievements gained in this result. SetGetAchievementProc reads its names to
    /// fill the medal popup.
    /// </summary>
    private AchievementDataManager.AcquisitionAchievementInfo m_acq_achive_info;

    /// <summary>
    /// Null until UpdateRequestEquipItem first runs. IsExistDestroyItem treats null the same as an
    /// empty list.
    /// </summary>
    private List<DestroyItemInfo>   m_list_destroy_item; // 壊れたアイテム情報

    // プレイ日数リセーットマネージャー
    private UpdatePlayingDateAPIManager m_playingdate_api_mgr;

    /// <summary>
    /// Builds the handler table. This has to happen before Update can run. The playing-date manager
    /// is created here, while the other managers are set up in Start.
    /// </summary>
    void Awake ()
	{
        //プレイ日数リセーットマネージャーの設定
        m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
        m_playingdate_api_mgr.Initialize();

		// 状態更新のメイン 初期化
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		// Each slot is indexed by casting the enum value, so the order of these lines does not
		// matter. Only a missing assignment would matter.
		m_update_main[(int)eStatus.REQUEST_VALUE        ] = UpdateRequestValue;
		m_update_main[(int)eStatus.WAIT_VALUE           ] = UpdateWaitValue;
		m_update_main[(int)eStatus.REQUEST_AREA_RESULT  ] = UpdateRequestAreaResult;
		m_update_main[(int)eStatus.WAIT_AREA_RESULT     ] = UpdateWaitAreaResult;
		m_update_main[(int)eStatus.REQUEST_LEVEL_UP     ] = UpdateRequestLevelUp;
		m_update_main[(int)eStatus.WAIT_LEVEL_UP        ] = UpdateWaitLevelUp;
        m_update_main[(int)eStatus.REQUEST_USED_HELPER  ] = UpdateRequestUsedHelper;
        m_update_main[(int)eStatus.WAIT_USED_HELPER     ] = UpdateWaitUsedHelper;
        m_update_main[(int)eStatus.REQUEST_RAID_BOSS_EXIST  ] = UpdateRequestRaidBossExist;
        m_update_main[(int)eStatus.WAIT_RAID_BOSS_EXIST     ] = UpdateWaitRaidBossExist;
		m_update_main[(int)eStatus.REQUEST_APPEAR       ] = UpdateRequestAppear;
		m_update_main[(int)eStatus.WAIT_APPEAR          ] = UpdateWaitAppear;
		m_update_main[(int)eStatus.REQUEST_RAID_BOSS    ] = UpdateRequestRaidBoss;
		m_update_main[(int)eStatus.WAIT_RAID_BOSS       ] = UpdateWaitRaidBoss;
        m_update_main[(int)eStatus.REQUEST_EQUIP_ITEM   ] = UpdateRequestEquipItem;
        m_update_main[(int)eStatus.WAIT_EQUIP_ITEM      ] = UpdateWaitEquipItem;
        m_update_main[(int)eStatus.REQUEST_EQUIP_ITEM_OUT   ] = UpdateRequestEquipItemOut;
        m_update_main[(int)eStatus.WAIT_EQUIP_ITEM_OUT      ] = UpdateWaitEquipItemOut;
        m_update_main[(int)eStatus.REQUEST_QUEST        ] = UpdateRequestQuest;
        m_update_main[(int)eStatus.WAIT_QUEST           ] = UpdateWaitQuest;
        m_update_main[(int)eStatus.REQUEST_ITEM_HISTORY ] = UpdateRequestItemHistory;
        m_update_main[(int)eStatus.WAIT_ITEM_HISTORY    ] = UpdateWaitItemHistory;

        // アチーブメント追加
        m_update_main[(int)eStatus.CHECK_ADD_ACHIEVEMENT_PRESENT    ] = UpdateCheckAddAchievementPresent;
        m_update_main[(int)eStatus.REQUEST_ADD_ACHIEVEMENT_PRESENT  ] = UpdateRequestAddAchievementPresent;
        m_update_main[(int)eStatus.WAIT_ADD_ACHIEVEMENT_PRESENT     ] = UpdateWaitAddAchievementPresent;
        m_update_main[(int)eStatus.REQUEST_ACHIEVEMENT_UPDATE       ] = UpdateRequestAchievementUpdate;
        m_update_main[(int)eStatus.WAIT_ACHIEVEMENT_UPDATE          ] = UpdateWaitAchievementUpdate;
        // アチーブメント関連終わり

        // プレイ日数カウントNダイヤ付与確認処理を追加
        m_update_main[(int)eStatus.UPDATE_PLAYINGDATE               ] = UpdatePlayingDate;

        m_update_main[(int)eStatus.REQUEST_LOGINBONUS               ] = UpdateRequestLoginBonus;
        m_update_main[(int)eStatus.WAIT_LOGINBONUS                  ] = UpdateWaitLoginBonus;
        m_update_main[(int)eStatus.REQUEST_CHECK_TREASURE   ] = UpdateRequestCheckTreasure;
        m_update_main[(int)eStatus.WAIT_CHECK_TREASURE      ] = UpdateWaitCheckTreasure;
        m_update_main[(int)eStatus.REQUEST_SET_KING_MODE    ] = UpdateRequestSetKingMode;
        m_update_main[(int)eStatus.WAIT_SET_KING_MODE       ] = UpdateWaitSetKingMode;
        m_update_main[(int)eStatus.REQUEST_RANKING_RECORD   ] = UpdateRequestRankingRecord;
        m_update_main[(int)eStatus.WAIT_RANKING_RECORD      ] = UpdateWaitRankingRecord;
        m_update_main[(int)eStatus.REQUEST_TUTORIAL     ] = UpdateRequestTutorial;
        m_update_main[(int)eStatus.WAIT_TUTORIAL        ] = UpdateWaitTutorial;
        
        // Presentation and popup handlers. Most of them only poll an animation or window and then
        // change m_status.
        m_update_main[(int)eStatus.FADEIN               ] = UpdateFadein;
        m_update_main[(int)eStatus.ANIMATION            ] = UpdateAnimation;
        m_update_main[(int)eStatus.WAIT                 ] = UpdateWait;
        m_update_main[(int)eStatus.WAIT_ACHIEVEMENT     ] = UpdateWaitAchievement;
        m_update_main[(int)eStatus.TUTORIAL_1           ] = UpdateTutorial_1;
        m_update_main[(int)eStatus.TUTORIAL_2A          ] = UpdateTutorial_2a;
        m_update_main[(int)eStatus.TUTORIAL_2B          ] = UpdateTutorial_2b;
        m_update_main[(int)eStatus.TUTORIAL_2C          ] = UpdateTutorial_2c;
        m_update_main[(int)eStatus.TUTORIAL_2D          ] = UpdateTutorial_2d;
        m_update_main[(int)eStatus.TUTORIAL_3           ] = UpdateTutorial_3;
        m_update_main[(int)eStatus.NEW_RECORD_1         ] = UpdateNewRecord_1;
        m_update_main[(int)eStatus.NEW_RECORD_2         ] = UpdateNewRecord_2;
        m_update_main[(int)eStatus.DESTROY_ITEM_IN] = UpdateDestroyItemIn;
        m_update_main[(int)eStatus.DESTROY_ITEM_OUT] = UpdateDestroyItemOut;
        m_update_main[(int)eStatus.ACHIEVEMENT_IN] = UpdateAchievementIn;
        m_update_main[(int)eStatus.ACHIEVEMENT_OUT] = UpdateAchievementOut;
        m_update_main[(int)eStatus.CHECK_NEXT_IN] = UpdateCheckNextIn;
        m_update_main[(int)eStatus.CHECK_NEXT_OUT] = UpdateCheckNextOut;
        m_update_main[(int)eStatus.RAID_BOSS_IN] = UpdateRaidBossIn;
        
        m_update_main[(int)eStatus.FADEOUT              ] = UpdateFadeout;
        // NETWORK_ERROR has an empty handler. The dialog and the retry or skip decision are
        // handled in OnGUI.
        m_update_main[(int)eStatus.NETWORK_ERROR        ] = UpdateNetworkError;
	}

	// Use this for initialization
	private void Start () {
        // マネージャーの外部設定
        m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
        // Singletons are cached for the whole scene. ClickButton still fetches ScoreManager again
        // before showing the ranking board.
        m_score_manager = ScoreManager.GetInstance();
        m_achive_manager = AchievementDataManager.GetInstance();
        m_ranking_manager = GaiaRankingManager.GetInstance();
        m_time_manager = TimeManager.GetInstance();
        m_sound_manager = SoundManager.GetInstance();
        // Login bonus work is driven later by UpdateRequestLoginBonus. The same instance is
        // checked again in UpdateFadeout to decide whether to detour to the login bonus scene.
        m_login_bonus_api_manager = new LoginBonusAPIManager();
        m_login_bonus_api_manager.Initialize();

        // UIの外部設定
        m_ui = GetComponent("UIResultScore") as UIResultScore;
        // The raid boss panel is set up in its RESULT screen mode. Its HP and time are filled only
        // if UpdateWaitRaidBoss runs.
        m_ui_raid_boss = GetComponent("UIRaidBoss") as UIRaidBoss;
        m_ui_raid_boss.Initialize(UIRaidBoss.eScreen.RESULT);
        // One UISubWindowBig window is shared by the broken item, achievement, full treasure box
        // and low time popups. The handler it reports to is chosen by each Set...Proc method.
        m_ui_destroy_item = GetComponent("UISubWindowBig") as UISubWindowBig;
        m_ui_destroy_item.Initialize();
        // Both tutorial windows live on the "TutorialSystem" object. The sub window is also used
        // for new record rewards outside the tutorial.
        m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowGame>();
        m_tutorial_window.Initialize();
        m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
        m_tutorial_sub_window.Initialize();
        // The connecting indicator and the quit UI are looked up with a null check here.
        m_ui_connecting = GetComponent<UIConnecting>();
        if (m_ui_connecting != null)
        {
            m_ui_connecting.Initialize();
        }
        m_ui_quit = GetComponent<UIQuit>();
        if (m_ui_quit != null)
        {
            m_ui_quit.Initialize();
        }

        m_discovery = false;
        m_is_get_achievement = false;
        m_score_manager.SetIsLoseTipsVisible();

        // 設定
        m_is_tutorial1 = m_score_manager.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Intro;
        // The two tutorial flags are fixed at Start. Later tutorial advance changes made by the
        // tutorial states do not change them during this scene.
        m_is_tutorial2 = m_score_manager.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Equip;
        // チュートリアル2回目はレベルアップとする
        if (m_is_tutorial2)
        {
            m_score_manager.LevelUpFlag = true;
        }

        CustomDebug.Log("Result : Start");

        // Starts the server chain on the first Update.
        m_status = eStatus.REQUEST_VALUE;
 	}
	// Update is called once per frame
    private void Update()
    {
        // The quit UI goes first each frame. When it reports true, no state handler runs that
        // frame, so every step pauses while it is active.
        if (m_ui_quit.UpdateQuit() == true)
        {
            return;
        }

        // Runs the handler for the current state. A handler that changes m_status takes effect on
        // the next frame, not in this one.
        m_update_main[(int)m_status]();
    }

	// 状態更新
    private void UpdateRequestValue()
    {
        // Only members call the server. Guests still pass through WAIT_VALUE, which reads their
        // values from GuestUserDataManager.
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_value_api = new getValueData();
            m_value_api.request(UserDataManager.GetInstance().UserID);
            m_ui_connecting.StartDispConnecting();
        }

        // Entered for guests too, so both paths share the response handling in the wait step.
        m_status = eStatus.WAIT_VALUE;
    }

    /// <summary>
    /// Loads the stored clear rank for every stage from the server for members, or from local data
    /// for guests, into UserDataManager. UpdateWaitAreaResult can then read the old rank of the
    /// stage just played.
    /// </summary>
    private void UpdateWaitValue()
    {
        // req_complete is true at once for guests. For members it stays false until the request
        // finishes, and the handler returns early on every frame before that.
        bool req_complete = false;
        bool mem_flag = GameDataManager.GetInstance().MembershipFlag;
        if (mem_flag == true)
        {
            if (m_value_api.isComplete() == true)
            {
                req_complete = true;
            }
        }
        else
        {
            req_complete = true;
        }

        if (req_complete == false)
        {
            return;
        }

        valueData res;
        if (mem_flag == true)
        {
            if (m_value_api.isError() == true)
            {
                CustomDebug.Log("[E] getValueData : " + m_value_api.GetErrorCode);
                m_error_code = m_value_api.GetErrorCode;
                m_error_mes = m_value_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_VALUE;
                m_status = eStatus.NETWORK_ERROR;
                m_ui_connecting.EndDisp();
                return;
            }
            res = m_value_api.getResponse();
        }
        else
        {
            res = GuestUserDataManager.GetInstance().ValueData;
        }
        // Every entry overwrites the clear status of one stage, area and level. An empty list
        // changes nothing.
        List<valueDataList> list = res.valueDataList;
        UserDataManager user_data = UserDataManager.GetInstance();
        for (int i = 0; i < list.Count; ++i)
        {
            // The response's stageId becomes the first SetClearStatus argument and its areaId the
            // second. This is the same order as StageNum and AreaNum in the calls below.
            int nAreaId = (int)list[i].stageId;
            int nMapId = (int)list[i].areaId;
            int nLevel = (int)list[i].level;
            int nValueNum = (int)list[i].valueId;
            // The server sends a valueId. ConvertClearRank turns it into the eClearStatus stored
            // locally.
            user_data.SetClearStatus(nAreaId, nMapId, nLevel, UserDataManager.ConvertClearRank(nValueNum));
        }
        // With NextTutorial set, the area result, level-up and tutorial steps are skipped and the
        // chain goes straight to the helper step. UpdateRequestUsedHelper then skips its own call
        // for the same flag.
        if (m_score_manager.NextTutorial == true)
        {
            m_status = eStatus.REQUEST_USED_HELPER;
        }
        else
        {
            m_status = eStatus.REQUEST_AREA_RESULT;
        }

        CustomDebug.Log("Result : Value");
    }

	/// <summary>
	/// Builds the reward report for this play from ScoreManager. Members send it, and guests store
	/// it in GuestUserDataManager for the wait step to apply.
	/// </summary>
	private void UpdateRequestAreaResult () 
	{
        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
		string user_id = user_data.UserID;
		
		// APIに渡すデータの生成
		m_area_result_api = new areaResult();
		areaResult.requestData request;
		request.userId 			= user_id;
		request.mobileId		= user_data.MobileID;
		request.guildId 		= user_data.GuildID;
		request.stageId			= (uint)m_score_manager.StageNum;
		request.areaId			= (uint)m_score_manager.AreaNum;
		request.level			= (uint)m_score_manager.StageLevel;
		// Only negative times are raised to 1. Other values are cast to uint, which drops the
		// fraction: 12.7 is sent as 12 and 0.3 is sent as 0.
		if (m_score_manager.ClearTimeServer < 0f)
		{
			// マイナス値防止
			request.clearTime = 1;
		}
		else
		{
			request.clearTime = (uint)m_score_manager.ClearTimeServer;
		}
		
		// Kept in a field so UpdateWaitAreaResult can compare it with the old rank and save it,
		// and so the achievement and new record steps can read it.
		m_clear_rank                = m_score_manager.JudgeRank();
        request.resultValue     = (uint)UserDataManager.ChangeSendData(m_clear_rank);
        request.bombUseCount    = GameDataManager.GetInstance().BombUseCount;
        request.winGM           = (uint)m_score_manager.GameMoney;
        request.winExp          = (uint)m_score_manager.Experience;
        request.winGuildPoint   = (uint)m_score_manager.GuildPoint;
        
        // GetItem indexes 1 to 7 fill the seven win fields in the order written. Index 7 is the
        // winTreasureMap value that the Goto methods later test for the map detour.
        request.winTreasureGold     = (uint)m_score_manager.GetItem(1);
        request.winTreasureSilver   = (uint)m_score_manager.GetItem(2);
        request.winTreasureCopper   = (uint)m_score_manager.GetItem(3);
        request.winKeyGold          = (uint)m_score_manager.GetItem(4);
        request.winKeySilver        = (uint)m_score_manager.GetItem(5);
        request.winKeyCopper        = (uint)m_score_manager.GetItem(6);
        request.winTreasureMap      = (uint)m_score_manager.GetItem(7);
        // The clear flag is sent as 1 or 0.
        request.isClear             = (uint)(m_score_manager.ClearFlag == true ? 1 : 0);

        CustomDebug.Log("ClearTime : " + m_score_manager.ClearTime);
        CustomDebug.Log("ClearTimeServer : " + m_score_manager.ClearTimeServer);

        // In either tutorial pass the stage, area, level and result value are sent as 0. Rewards,
        // clear time and the clear flag are still sent.
        if (m_is_tutorial1 == true || m_is_tutorial2 == true)
        {
            request.stageId         = 0;
            request.areaId          = 0;
            request.level           = 0;
            request.resultValue     = 0;

            // 1回目は銅の宝箱を消して送る
            if (m_is_tutorial1 == true)
            {
                request.winTreasureCopper   = 0;
            }
        }
        // Guests keep the request locally. UpdateWaitAreaResult then calls UpdateAreaResult to
        // build the response from it.
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_area_result_api.request(request);
        }
        else
        {
            GuestUserDataManager.GetInstance().AreaResultRequest = request;
        }

        // The connecting indicator is shown only when a server call was made.
        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
        
        // Both members and guests wait in WAIT_AREA_RESULT. For guests it finishes on its first
        // frame unless a score save is still running.
        m_status = eStatus.WAIT_AREA_RESULT;
	}
	
	/// <summary>
	/// Applies the area result: level-up flag, map present name and remaining time. It then works
	/// out whether a new record was set, saves the clear rank outside the tutorials, deletes any
	/// saved score and moves on to the level-up step. Nothing is applied while SaveDataManager is
	/// still saving a score.
	/// </summary>
	private void UpdateWaitAreaResult () 
	{
        // 保存中は待つ
        if (SaveDataManager.GetInstance().IsSavingScore() == true)
        {
            return;
        }

        // A server error leaves req_complete false and switches to NETWORK_ERROR inside this
        // frame, so none of the response handling below runs.
        bool req_complete = false;
        bool mem_flag = GameDataManager.GetInstance().MembershipFlag;
        if (mem_flag == true)
        {
            if (m_area_result_api.isComplete() == true)
            {
                if (m_area_result_api.isError() == true)
                {
                    eErrorCode code = (eErrorCode)m_area_result_api.GetErrorCode;
                    CustomDebug.Log("fail AreaResult:" + code);
                    m_error_code = m_area_result_api.GetErrorCode;
                    m_error_mes = m_area_result_api.GetErrorMessage;
                    m_retry_status = eStatus.REQUEST_AREA_RESULT;
                    m_status = eStatus.NETWORK_ERROR;
                    m_ui_connecting.EndDisp();
                }
                else
                {
                    req_complete = true;
                }
            }
        }
        else
        {
            req_complete = true;
        }

        // Reached at most once per request, because this block moves m_status to REQUEST_LEVEL_UP.
        if (req_complete == true)
        {
            // ユーザデータ
            UserDataManager user_data = UserDataManager.GetInstance();
            areaResult.responseData response;
            if (mem_flag == true)
            {
                response = m_area_result_api.getResponse();
            }
            else
            {
                // For guests the response is computed locally and saved right away, so a retry or
                // skip later does not repeat the local update.
                response = GuestUserDataManager.GetInstance().UpdateAreaResult();
                GuestUserDataManager.GetInstance().Save(true);
            }

            // LevelUpFlag is replaced by the server or local response here, so
            // UpdateRequestLevelUp decides from this value.
            m_score_manager.LevelUpFlag = response.isUpLevel;
            m_score_manager.MapPresentMember = response.feverGuildMemberName;
            // This remaining time feeds TimeManager. ClickButton later compares it with 10 before
            // allowing the next area.
            m_time_manager.SetTime(response.restTime);
            CustomDebug.Log("restTime : " + response.restTime);

            // Tutorials never count as a new record, so NEW_RECORD_1 is not entered for them.
            if (m_is_tutorial1 == true || m_is_tutorial2 == true)
            {
                m_score_manager.NewRecordFlag = false;
            }
            else
            {
                // 旧ランクを取得
                m_rank_old = user_data.GetClearStatus(m_score_manager.StageNum, m_score_manager.AreaNum, m_score_manager.StageLevel);
                // The first call compares the old rank with the new one, and a positive result
                // means an improvement. The amount is then recalculated for the new rank alone.
                // Example: old RANK_B, new RANK_S gives a positive value, so m_new_record_rm
                // becomes the S amount and m_rank_new becomes RANK_S.
                m_new_record_rm = user_data.GetNewRecordRM(m_rank_old, m_clear_rank);
                if (0 < m_new_record_rm)
                {
                    m_score_manager.NewRecordFlag = true;
                    m_new_record_rm = user_data.GetNewRecordRM(m_clear_rank); // 上位ランク取得
                    m_rank_new = m_clear_rank; // 上位ランク取得
                }
                else
                {
                    m_score_manager.NewRecordFlag = false;
                }
            }

            // This has to follow the old rank lookup above. Saving first would make m_rank_old
            // equal the new rank and hide the new record.
            if (m_is_tutorial1 == false && m_is_tutorial2 == false)
            {
                // ステージクリア情報を保存する
                user_data.SetClearStatus(m_score_manager.StageNum, m_score_manager.AreaNum, m_score_manager.StageLevel, m_clear_rank);
            }

            // セーブデータがあったら削除する
            SaveDataManager.GetInstance().DeleteScore();

            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }

            // Every successful area result continues to the level-up step. Guests also pass
            // through it, and it returns at once for them.
            m_status = eStatus.REQUEST_LEVEL_UP;

            CustomDebug.Log("Result : AreaResult");
        }
	}

    /// <summary>
    /// Grants the level-up present box to members whose area result reported a level up. Guests and
    /// plays without a level up skip the call.
    /// </summary>
    private void UpdateRequestLevelUp()
    {
        // Both the skip path and the success path go to REQUEST_TUTORIAL during a tutorial and to
        // REQUEST_USED_HELPER otherwise.
        if (GameDataManager.GetInstance().MembershipFlag == false || m_score_manager.LevelUpFlag == false)
        {
            if (m_is_tutorial1 == true || m_is_tutorial2 == true)
            {
                m_status = eStatus.REQUEST_TUTORIAL;
            }
            else
            {
                m_status = eStatus.REQUEST_USED_HELPER;
            }
            return;
        }

        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        // A single present of one box item is sent under a fixed present type id. Both ids are
        // passed as they stand.
        itemDataList[] present_item = new itemDataList[1];
        present_item[0] = new itemDataList();
        present_item[0].itemType = (uint)PresentDataManager.eItemType.ITEM_TYPE;
        present_item[0].itemId = "BOX00001";
        present_item[0].itemCount = 1;

        // A new instance is made for each attempt, so a retry from NETWORK_ERROR sends a fresh
        // request.
        m_add_present_api = new addPresent();
        m_add_present_api.request(user_id, "PRE00028", (uint)present_item.Length, present_item);

        m_ui_connecting.StartDispConnecting();

        m_status = eStatus.WAIT_LEVEL_UP;
    }

    /// <summary>
    /// Polls the level-up present. The connecting indicator is hidden before the error check, so it
    /// is cleared on both outcomes.
    /// </summary>
    private void UpdateWaitLevelUp()
    {
        if (m_add_present_api.isComplete() == false)
        {
            return;
        }
        m_ui_connecting.EndDisp();
        if (m_add_present_api.isError() == true)
        {
            m_error_code = m_add_present_api.GetErrorCode;
            m_error_mes = m_add_present_api.GetErrorMessage;
            m_retry_status = eStatus.REQUEST_LEVEL_UP;
            m_status = eStatus.NETWORK_ERROR;
            CustomDebug.Log("[E] addPresent:" + m_error_code);
            return;
        }

        // Same routing as the skip path in UpdateRequestLevelUp, so tutorials continue in
        // REQUEST_TUTORIAL.
        if (m_is_tutorial1 == true || m_is_tutorial2 == true)
        {
            m_status = eStatus.REQUEST_TUTORIAL;
        }
        else
        {
            m_status = eStatus.REQUEST_USED_HELPER;
        }

        CustomDebug.Log("Result : LevelUp");
    }

    /// <summary>
    /// Records use of the helper taken into this play. It is skipped for guests, when no helper was
    /// used, when HelperID is empty, or when NextTutorial is set.
    /// </summary>
    private void UpdateRequestUsedHelper()
    {
        // The conditions are checked in order. A guest, zero uses, an empty id or NextTutorial
        // each jump straight to the raid boss existence check.
        if (GameDataManager.GetInstance().MembershipFlag == false || GameDataManager.GetInstance().HelperUseCount == 0 || GameDataManager.GetInstance().HelperID.Length == 0 || m_score_manager.NextTutorial == true)
        {
            m_status = eStatus.REQUEST_RAID_BOSS_EXIST;
            return;
        }
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        m_used_helper_api = new writeUsedHelper();
        m_used_helper_api.request(user_id, GameDataManager.GetInstance().HelperID);

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
        m_status = eStatus.WAIT_USED_HELPER;
    }

    /// <summary>
    /// Polls the helper record. Success moves to the raid boss existence check, and failure keeps
    /// this step as the retry target. The indicator is hidden either way.
    /// </summary>
    private void UpdateWaitUsedHelper()
    {
        if (m_used_helper_api.isComplete() == true)
        {
            if (m_used_helper_api.isError() == false)
            {
                m_status = eStatus.REQUEST_RAID_BOSS_EXIST;
                CustomDebug.Log("[I] writeUsedHelper complete. helper_id:" + GameDataManager.GetInstance().HelperID);
            }
            else
            {
                eErrorCode code = (eErrorCode)m_used_helper_api.GetErrorCode;
                CustomDebug.Log("fail UsedHelper:" + code);
                m_error_code = m_used_helper_api.GetErrorCode;
                m_error_mes = m_used_helper_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_USED_HELPER;
                m_status = eStatus.NETWORK_ERROR;
            }

            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }

        }
    }

	
    /// <summary>
    /// Starts the raid boss existence check. Guests skip it and cannot discover a raid boss in this
    /// result.
    /// </summary>
    private void UpdateRequestRaidBossExist()
    {
        if (GameDataManager.GetInstance().MembershipFlag == false)
        {
            m_discovery = false;
            m_status = eStatus.REQUEST_EQUIP_ITEM;
            return;
        }

        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        m_raid_boss_api = new getActiveRaidBossData();
        m_raid_boss_api.request(user_id);

        m_status = eStatus.WAIT_RAID_BOSS_EXIST;

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
    }

    /// <summary>
    /// Decides whether to try for a new raid boss appearance. If one is already active, discovery
    /// stays false and the appear call is skipped.
    /// </summary>
    private void UpdateWaitRaidBossExist()
    {
        if (m_raid_boss_api.isComplete() == false)
        {
            return;
        }

        if (m_raid_boss_api.isError() == true)
        {
            CustomDebug.Log("[E] getActiveRaidBossData : " + m_raid_boss_api.GetErrorCode);
            m_error_code = m_raid_boss_api.GetErrorCode;
            m_error_mes = m_raid_boss_api.GetErrorMessage;
            m_retry_status = eStatus.REQUEST_RAID_BOSS_EXIST;
            m_status = eStatus.NETWORK_ERROR;
            return;
        }

        getActiveRaidBossData.responseData response = m_raid_boss_api.getResponse();

        // The existence field is compared with 0x31 rather than read as a bool. Any other value
        // counts as no active boss.
        bool exist = response.isExist == 0x31 ? true : false;

        // Both branches hide the connecting indicator below. The error return above does not reach
        // that code.
        if (exist == true)
        {
            m_discovery = false;
            m_status = eStatus.REQUEST_EQUIP_ITEM;
        }
        else
        {
            m_status = eStatus.REQUEST_APPEAR;
        }

        CustomDebug.Log("Result : RaidBossExist " + exist);
        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }
    }

    /// <summary>
    /// Asks the server whether a raid boss appears. This happens only for members where
    /// user_data.IsClear(0, 4) holds. Otherwise discovery is false and the chain moves to the
    /// equipment step.
    /// </summary>
    private void UpdateRequestAppear()
    {
        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        // 出現確率を計算
        // ハードをクリアしているか
        bool flag = false;
        // The appear call needs membership and IsClear(0, 4), with those exact arguments.
        if (GameDataManager.GetInstance().MembershipFlag == true && user_data.IsClear(0, 4) == true)
        {
            flag = true;
        }
        if (flag == true)
        {
            m_appear_api = new appearRaidBoss();
            m_appear_api.request(user_id);

            m_status = eStatus.WAIT_APPEAR;
        }
        else
        {
            m_discovery = false;
            m_status = eStatus.REQUEST_EQUIP_ITEM;
        }
        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
    }

    /// <summary>
    /// Reads whether the raid boss appeared. When the debug setting find_raidboss is on and it did
    /// not appear, a debug appear request runs and its result replaces the normal one.
    /// </summary>
    private void UpdateWaitAppear()
    {
        if (m_appear_api.isComplete() == false)
        {
            return;
        }

        // The indicator is hidden before the error check, so both outcomes clear it.
        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }

        if (m_appear_api.isError() == true)
        {
            CustomDebug.Log("[E] appearRaidBoss : " + m_appear_api.GetErrorCode);
            m_error_code = m_appear_api.GetErrorCode;
            m_error_mes = m_appear_api.GetErrorMessage;
            m_retry_status = eStatus.REQUEST_APPEAR;
            m_status = eStatus.NETWORK_ERROR;
            return;
        }

        appearRaidBoss.responseData response = m_appear_api.getResponse();
        // The appear response's isAppear is used directly as a bool. The debug response below is
        // instead compared with 0x31.
        m_discovery = response.isAppear;

        // デバッグに見つけられる設定が入っていたら結果を問わないようにする
        if (GameDataManager.GetInstance().DebugData.find_raidboss == true && m_discovery == false)
        {
            // This handler runs again from the top each frame. While the debug request is pending
            // it re-reads the normal response, reaches this block and returns. If the debug call
            // fails, m_discovery keeps the normal result.
            if (m_api_debug_raid == null)
            {
                // ユーザデータ
                UserDataManager user_data = UserDataManager.GetInstance();
                string user_id = user_data.UserID;

                m_api_debug_raid = new debugAppearRaidBoss();
                m_api_debug_raid.request(user_id);
            }
            // レスポンスを待つ
            if (m_api_debug_raid.isComplete() == true)
            {
                // 結果をそのまま上書き
                if (m_api_debug_raid.isError() == false)
                {
                    // Only a successful debug response overrides the result.
                    bool appear = (m_api_debug_raid.getResponse().isAppear == 0x31) ? true : false;
                    m_discovery = appear;
                }
            }
            else
            {
                return;
            }
        }

        // A discovered boss needs its details fetched before the equipment step. Otherwise the
        // chain goes straight to the equipment step.
        if (m_discovery == true)
        {
            m_status = eStatus.REQUEST_RAID_BOSS;
        }
        else
        {
            m_status = eStatus.REQUEST_EQUIP_ITEM;
        }
        CustomDebug.Log("Result : Appear");
    }

    /// <summary>
    /// Fetches the active raid boss again, this time to fill the battle data and the raid boss
    /// panel. It reuses the same API type and field as the existence check.
    /// </summary>
    private void UpdateRequestRaidBoss()
    {
        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        m_raid_boss_api = new getActiveRaidBossData();
        m_raid_boss_api.request(user_id);

        m_status = eStatus.WAIT_RAID_BOSS;

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
    }

    /// <summary>
    /// Copies the boss id and max HP into ScoreManager for the battle scene that GotoRaidBoss leads
    /// to. It also sets the panel's HP and time before the panel is ever shown.
    /// </summary>
    private void UpdateWaitRaidBoss()
    {
        if (m_raid_boss_api.isComplete() == false)
        {
            return;
        }

        if (m_raid_boss_api.isError() == true)
        {
            CustomDebug.Log("[E] getActiveRaidBossData : " + m_raid_boss_api.GetErrorCode);
            m_error_code = m_raid_boss_api.GetErrorCode;
            m_error_mes = m_raid_boss_api.GetErrorMessage;
            m_retry_status = eStatus.REQUEST_RAID_BOSS;
            m_status = eStatus.NETWORK_ERROR;
            return;
        }

        getActiveRaidBossData.responseData response = m_raid_boss_api.getResponse();
        m_score_manager.BattleStageRaidBossID = response.uniqueId;
        m_score_manager.BattleStageRaidBossMaxHP = response.maxHP;

        // UI設定
        m_ui_raid_boss.SetHp((int)response.restHP, (int)response.maxHP);
        // The rest time is cast to int for the panel only. TimeManager is not changed here.
        m_ui_raid_boss.SetTime((int)response.restTime);

        m_status = eStatus.REQUEST_EQUIP_ITEM;

        CustomDebug.Log("Result : RaidBoss");
        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }
    }
	
	/// <summary>
	/// Builds one durability record per filled gun slot plus the sword and armor. It notes items
	/// whose durability is zero or below and strips them from EquipData. Members send the records,
	/// and guests apply them locally.
	/// </summary>
	private void UpdateRequestEquipItem () 
	{
		// ユーザデータ
		UserDataManager user_data = UserDataManager.GetInstance();
		string user_id = user_data.UserID;

        // Created on the first visit. A later visit reuses the same list.
        if (m_list_destroy_item == null)
        {
            m_list_destroy_item = new List<DestroyItemInfo>();
        }
		
		// APIに渡すデータの生成
        GameDataManager game_data = GameDataManager.GetInstance();
        // Sword and armor are always included. Each non-empty gun slot adds one, so guns in slots
        // 0 and 2 give 4 records in the order gun0, gun2, sword, armor.
        uint data_num = 2; // +剣と防具

        // 発射器サイズによって発射器の数が異なるので判定
        if (game_data.EquipData.EquipGunId0 != string.Empty)
        {
            data_num++; // 発射器枠（個別識別子として使う）
        }
        if (game_data.EquipData.EquipGunId1 != string.Empty)
        {
            data_num++; // 発射器枠（個別識別子として使う）
        }
        if (game_data.EquipData.EquipGunId2 != string.Empty)
        {
            data_num++; // 発射器枠（個別識別子として使う）
        }

        // ここから実際のデータ格納
        int index = 0;
        // One broken flag per gun slot. The gun ids are cleared only after every record has been
        // built.
        bool[] destroy_check = new bool[3]; // 壊れたフラグ
        equipData equip = game_data.EquipData;
        // Sized from the same three emptiness tests used below, so index ends exactly at data_num
        // - 1 on the armor record.
        durabilitySetData[] request = new durabilitySetData[data_num];
        if (game_data.EquipData.EquipGunId0 != string.Empty)
        {
            request[index] = new durabilitySetData();
            request[index].itemType = (uint)PresentDataManager.eItemType.GUN_TYPE;
            request[index].itemId = equip.EquipGunId0;
            request[index].index = 0;
            // Slot 0 has no earlier slot to duplicate, so its durability is always read from
            // position 0 of its array.
            request[index].durability = equip.GunDurability0[0];

            // 壊れたか判定
            if (request[index].durability <= 0 && request[index].itemId != "GUN00000")
            {
                // A gun whose id equals "GUN00000" is never listed as broken. The same rule
                // applies to "SWD00000" and "GRD00000" below.
                m_list_destroy_item.Add(new DestroyItemInfo(request[index].itemType, request[index].itemId));
                destroy_check[0] = true;
            }

            index++;
        }
        if (game_data.EquipData.EquipGunId1 != string.Empty)
        {
            request[index] = new durabilitySetData();
            request[index].itemType = (uint)PresentDataManager.eItemType.GUN_TYPE;
            request[index].itemId = equip.EquipGunId1;
            request[index].index = 0;
            // The index field tells apart copies of the same gun in several slots, and it also
            // selects which durability value is read. If gun1 has the same id as gun0, its index
            // is 1 and GunDurability1[1] is used.
            if (equip.EquipGunId1 == equip.EquipGunId0)
            {
                // 重複していたら個別IDを調整
                request[index].index++;
            }
            // The array position matches the index sent, so the server record and the local
            // durability refer to the same copy.
            request[index].durability = equip.GunDurability1[request[index].index];

            // 壊れたか判定
            if (request[index].durability <= 0 && request[index].itemId != "GUN00000")
            {
                m_list_destroy_item.Add(new DestroyItemInfo(request[index].itemType, request[index].itemId));
                destroy_check[1] = true;
            }

            index++;
        }
        if (game_data.EquipData.EquipGunId2 != string.Empty)
        {
            request[index] = new durabilitySetData();
            request[index].itemType = (uint)PresentDataManager.eItemType.GUN_TYPE;
            request[index].itemId = equip.EquipGunId2;
            request[index].index = 0;
            // Each earlier slot holding the same id adds one. With all three slots holding the
            // same gun, gun2 gets index 2. With only gun1 matching, it gets index 1.
            if (equip.EquipGunId2 == equip.EquipGunId0)
            {
                // 重複していたら個別IDを調整
                request[index].index++;
            }
            // Checked separately from the gun0 test, so the two matches add up instead of
            // replacing each other.
            if (equip.EquipGunId2 == equip.EquipGunId1)
            {
                // 重複していたら個別IDを調整
                request[index].index++;
            }
            // Reads the durability position chosen by the duplicate count above.
            request[index].durability = equip.GunDurability2[request[index].index];

            // 壊れたか判定
            if (request[index].durability <= 0 && request[index].itemId != "GUN00000")
            {
                m_list_destroy_item.Add(new DestroyItemInfo(request[index].itemType, request[index].itemId));
                destroy_check[2] = true;
            }
            
            index++;
        }
        // The sword record is always added, even when EquipSwordId0 is empty.
        request[index] = new durabilitySetData();
        request[index].itemType = (uint)PresentDataManager.eItemType.SWORD_TYPE;
        request[index].itemId = equip.EquipSwordId0;
        request[index].index = 0;
        request[index].durability = equip.SwordDurability0[0];
        
        // 壊れたか判定
        if (request[index].durability <= 0 && request[index].itemId != "SWD00000")
        {
            m_list_destroy_item.Add(new DestroyItemInfo(request[index].itemType, request[index].itemId));
            // The record above already holds the broken sword's id, so it is sent with the old id.
            // Only EquipData is switched to "SWD00000" here.
            equip.EquipSwordId0 = "SWD00000";
        }

        index++;
        request[index] = new durabilitySetData();
        request[index].itemType = (uint)PresentDataManager.eItemType.GUARD_TYPE;
        request[index].itemId = equip.EquipArmorId0;
        request[index].index = 0;
        request[index].durability = equip.ArmorDurability0[0];
        
        // 壊れたか判定
        if (request[index].durability <= 0 && request[index].itemId != "GRD00000")
        {
            m_list_destroy_item.Add(new DestroyItemInfo(request[index].itemType, request[index].itemId));
            // Same handling as the sword: the armor record keeps the broken id, and EquipData
            // switches to "GRD00000".
            equip.EquipArmorId0 = "GRD00000";
        }
        
        // 必要であれば発射器装備をリセットする
        if (destroy_check[0] == true)
        {
            // This has to wait until all records are built. The gun blocks above test these ids
            // for emptiness and duplicates, and clearing gun0 earlier would change the index given
            // to gun1 and gun2.
            equip.EquipGunId0 = string.Empty;
        }
        if (destroy_check[1] == true)
        {
            equip.EquipGunId1 = string.Empty;
        }
        if (destroy_check[2] == true)
        {
            equip.EquipGunId2 = string.Empty;
        }

        // 装備、耐久度を登録（ゲストはローカルへ保存）
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            // data_num matches the array length.
            m_equip_item_api = new setEquipItemDurability();
            m_equip_item_api.request(user_id, data_num, request);
        }
        else
        {
            // Guests apply the records and the updated EquipData locally and save at once.
            // UpdateWaitEquipItem then does not wait on anything for them.
            GuestUserDataManager.GetInstance().UpdateEquip(equip, request);
            GuestUserDataManager.GetInstance().Save(true);
        }
		
		m_status = eStatus.WAIT_EQUIP_ITEM;

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
	}
	
	/// <summary>
	/// Guests go from here straight to the treasure check, skipping the equipment resend, quests,
	/// histories, achievements, playing date and login bonus. Members wait for the durability call.
	/// </summary>
	private void UpdateWaitEquipItem () 
	{
        // Guests are handled before m_equip_item_api is read, because it is never created for
        // them.
        if (GameDataManager.GetInstance().MembershipFlag == false)
        {
            m_status = eStatus.REQUEST_CHECK_TREASURE;
            CustomDebug.Log("Result : EquipItem");
            return;
        }

		// While the request is pending the handler returns before reaching the EndDisp at the
		// bottom, so the indicator stays visible.
		if (m_equip_item_api.isComplete() == false)
		{
			return;
		}
		
		if (m_equip_item_api.isError() == true)
		{
			m_error_code = m_equip_item_api.GetErrorCode;
            m_error_mes = m_equip_item_api.GetErrorMessage;
			m_retry_status = eStatus.REQUEST_EQUIP_ITEM;
			m_status = eStatus.NETWORK_ERROR;
			CustomDebug.Log("fail EquipItem [" + (eErrorCode)m_equip_item_api.GetErrorCode + "] : " + m_equip_item_api.GetErrorMessage);
		}
		else
		{
			// 装備処理完了
            if (IsExistDestroyItem() == true)
            {
                // When something broke, the stripped EquipData is sent again through equipItem
                // before the quest step.
                m_status = eStatus.REQUEST_EQUIP_ITEM_OUT;
            }
            else
            {
                m_status = eStatus.REQUEST_QUEST;
            }
			CustomDebug.Log("Result : EquipItem");
		}
        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }
	}

    /// <summary>
    /// Sends the current equipment set after broken items were removed. Empty gun slots are sent as
    /// the empty strings UpdateRequestEquipItem left there.
    /// </summary>
    private void UpdateRequestEquipItemOut()
    {
        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        // APIに渡すデータの生成
        m_change_item_api = new equipItem();
        // This is the same EquipData object UpdateRequestEquipItem changed, so it already holds
        // the replacement sword and armor ids.
        equipData equip = GameDataManager.GetInstance().EquipData;
        m_change_item_api.request(
            user_id,
            equip.GunSlotCount,
            equip.EquipSwordId0,
            equip.EquipArmorId0,
            equip.EquipGunId0,
            equip.EquipGunId1,
            equip.EquipGunId2);
        
        m_status = eStatus.WAIT_EQUIP_ITEM_OUT;

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
    }

    /// <summary>
    /// Polls the equipment resend. The indicator is hidden before the error check, and failure
    /// retries only this resend.
    /// </summary>
    private void UpdateWaitEquipItemOut()
    {
        if (m_change_item_api.isComplete() == false)
        {
            return;
        }

        // Hidden before the error check so both outcomes clear it.
        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }

        if (m_change_item_api.isError() == true)
        {
            CustomDebug.Log("[E] equipItem : " + m_change_item_api.GetErrorCode);
            m_error_code = m_change_item_api.GetErrorCode;
            m_error_mes = m_change_item_api.GetErrorMessage;
            m_retry_status = eStatus.REQUEST_EQUIP_ITEM_OUT;
            m_status = eStatus.NETWORK_ERROR;
            return;
        }

        m_status = eStatus.REQUEST_QUEST;
        CustomDebug.Log("Result : EquipItemOut");
    }
	
	/// <summary>
	/// Reports this play's kill and pickup counts to the quest API. It is skipped for guests.
	/// </summary>
	private void UpdateRequestQuest () 
	{
        if (GameDataManager.GetInstance().MembershipFlag == false)
        {
            m_status = eStatus.REQUEST_ITEM_HISTORY;
            return;
        }
        // ユーザデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;
		
		// APIに渡すデータの生成
		updateQuest.targetList[] target_list = new updateQuest.targetList[6];
		// Six targets, one per counter in ScoreManager, each tagged with its QuestDataManager
		// target type.
		target_list[0] = new updateQuest.targetList();
		target_list[0].targetType = (uint)QuestDataManager.eTarget.ENEMY;
		target_list[0].progressCount = m_score_manager.CountEnemy;
		target_list[1] = new updateQuest.targetList();
		target_list[1].targetType = (uint)QuestDataManager.eTarget.SKELETON;
		target_list[1].progressCount = m_score_manager.CountSkeleton;
		target_list[2] = new updateQuest.targetList();
		target_list[2].targetType = (uint)QuestDataManager.eTarget.FLYING;
		target_list[2].progressCount = m_score_manager.CountBat;
		target_list[3] = new updateQuest.targetList();
		target_list[3].targetType = (uint)QuestDataManager.eTarget.TREASURE;
		target_list[3].progressCount = m_score_manager.CountTreasure;
		target_list[4] = new updateQuest.targetList();
		target_list[4].targetType = (uint)QuestDataManager.eTarget.QTE;
		target_list[4].progressCount = m_score_manager.CountQte;
		target_list[5] = new updateQuest.targetList();
		target_list[5].targetType = (uint)QuestDataManager.eTarget.BARREL;
		target_list[5].progressCount = m_score_manager.CountBarrel;

        // The request is a local struct filled field by field.
        updateQuest.requestData request;
		request.userId = user_id;
		// Must equal the length of target_list. Both are 6 here.
		request.targetListCount = 6;
		request.targetList = target_list;

        m_quest_api = new updateQuest();
        m_quest_api.request(request);

        m_status = eStatus.WAIT_QUEST;

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
	}
	
	/// <summary>
	/// Polls the quest update. A response with isAchievementEdge adds one to the daily quest count
	/// that the achievement check later reads.
	/// </summary>
	private void UpdateWaitQuest()
    {
		if (m_quest_api.isComplete() == false)
		{
			return;
		}
		
		// クエスト完了
		if (m_quest_api.isError() == true)
		{
			m_error_code = m_quest_api.GetErrorCode;
            m_error_mes = m_quest_api.GetErrorMessage;
			m_retry_status = eStatus.REQUEST_QUEST;
			m_status = eStatus.NETWORK_ERROR;
			eErrorCode error_code = (eErrorCode)m_quest_api.GetErrorCode;
			CustomDebug.Log("fail Quest:" + error_code);
			return;
		}
		updateQuest.responseData response = m_quest_api.getResponse();
		// Adds only 1 per result, however many quests finished.
		if (response.isAchievementEdge == true)
		{
			// デイリークエスト完了でアチーブメント達成判定が変わった
			m_achive_manager.ClearDailyQuestNum += 1;
		}
		// The item history step comes next, and it passes the totals on to the achievement
		// manager.
		m_status = eStatus.REQUEST_ITEM_HISTORY;
		CustomDebug.Log("Result : Quest");
        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }

	}

    /// <summary>
    /// Starts four history requests at once, one per item type. Guests skip them.
    /// </summary>
    private void UpdateRequestItemHistory()
    {
        if (GameDataManager.GetInstance().MembershipFlag == false)
        {
            m_status = eStatus.REQUEST_CHECK_TREASURE;
            return;
        }

        // ユーザーデータ
        UserDataManager user_data = UserDataManager.GetInstance();
        string user_id = user_data.UserID;

        // New instances each time, so a retry sends all four again even if only one failed.
        m_gun_history_api = new getItemHistoryListFromType();
        m_swd_history_api = new getItemHistoryListFromType();
        m_grd_history_api = new getItemHistoryListFromType();
        m_trs_history_api = new getItemHistoryListFromType();
        m_gun_history_api.request(user_id, (uint)PresentDataManager.eItemType.GUN_TYPE);
        m_swd_history_api.request(user_id, (uint)PresentDataManager.eItemType.SWORD_TYPE);
        m_grd_history_api.request(user_id, (uint)PresentDataManager.eItemType.GUARD_TYPE);
        m_trs_history_api.request(user_id, (uint)PresentDataManager.eItemType.TREASURE);
        m_status = eStatus.WAIT_ITEM_HISTORY;

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
    }

    /// <summary>
    /// Waits for all four history requests. Gun, sword and guard counts add up to the equipment
    /// total, and the treasure count becomes the artifact total. Example: 3, 2, 1 and 4 entries
    /// give equip 6 and artifact 4.
    /// </summary>
    private void UpdateWaitItemHistory()
    {
        // Nothing is read until all four are done. One slow request holds back the others'
        // results.
        if (m_gun_history_api.isComplete() == true && m_swd_history_api.isComplete() == true && m_grd_history_api.isComplete() == true && m_trs_history_api.isComplete())
        {
            // A failed request adds nothing. It only marks NETWORK_ERROR, and a later failure in
            // this frame replaces the stored code and message.
            int equip = 0;
            int artifact = 0;
            // 取得数を獲得
            int count = GetItemHistoryCount(m_gun_history_api);
            if (count != -1)
            {
                equip += count;
            }
            else
            {
                eErrorCode code = (eErrorCode)m_gun_history_api.GetErrorCode;
                CustomDebug.Log("fail GunHistory:" + code);
                m_error_code = m_gun_history_api.GetErrorCode;
                m_error_mes = m_gun_history_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_ITEM_HISTORY;
                m_status = eStatus.NETWORK_ERROR;
            }
            count = GetItemHistoryCount(m_swd_history_api);
            if (count != -1)
            {
                equip += count;
            }
            else
            {
                eErrorCode code = (eErrorCode)m_swd_history_api.GetErrorCode;
                CustomDebug.Log("fail SwdHistory:" + code);
                m_error_code = m_swd_history_api.GetErrorCode;
                m_error_mes = m_swd_history_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_ITEM_HISTORY;
                m_status = eStatus.NETWORK_ERROR;
            }
            count = GetItemHistoryCount(m_grd_history_api);
            if (count != -1)
            {
                equip += count;
            }
            else
            {
                eErrorCode code = (eErrorCode)m_grd_history_api.GetErrorCode;
                CustomDebug.Log("fail GrdHistory:" + code);
                m_error_code = m_grd_history_api.GetErrorCode;
                m_error_mes = m_grd_history_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_ITEM_HISTORY;
                m_status = eStatus.NETWORK_ERROR;
            }
            count = GetItemHistoryCount(m_trs_history_api);
            if (count != -1)
            {
                artifact += count;
            }
            else
            {
                eErrorCode code = (eErrorCode)m_trs_history_api.GetErrorCode;
                CustomDebug.Log("fail TrsHistory:" + code);
                m_error_code = m_trs_history_api.GetErrorCode;
                m_error_mes = m_trs_history_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_ITEM_HISTORY;
                m_status = eStatus.NETWORK_ERROR;
            }
            // m_status is WAIT_ITEM_HISTORY on entry, so it equals NETWORK_ERROR only when a
            // request failed above. In that case the totals are not stored.
            if (m_status != eStatus.NETWORK_ERROR)
            {
                // Boxを取得したときの開封達成アチーブメントのみはここでアチーブメント処理を挟んでいる
                m_achive_manager.GetEquipNum = equip;
                m_achive_manager.GetArtifactNum = artifact;
                
                //+++++++クリア使用アチーブメント追加
                m_status = eStatus.CHECK_ADD_ACHIEVEMENT_PRESENT;
                CustomDebug.Log("Result : ItemHistory");
            }
        }
    }

    // アチーブメント追加
    private void UpdateCheckAddAchievementPresent()
    {
        // チュートリアルクリア特別対応
        if (m_score_manager.NextTutorial == false)
        {
            // なんども入らない様に前のフラグをチェック
            if (m_achive_manager.GetClearAchievement(AchievementDataManager.eAcievementFlag.CLEAR_RANK_S) == false)
            {
                // The CLEAR_RANK_S flag is set only on an S clear, and only if it was not already
                // set. It is skipped when NextTutorial is set.
                if (m_clear_rank == UserDataManager.eClearStatus.RANK_S)
                {
                    m_achive_manager.SetClearAchievement(AchievementDataManager.eAcievementFlag.CLEAR_RANK_S, true);
                }
            }
        }
        // The second tutorial pass sets END_TUTORIAL on every visit. Repeating it does not change
        // the flag.
        if (m_is_tutorial2 == true)
        {
            m_achive_manager.SetClearAchievement(AchievementDataManager.eAcievementFlag.END_TUTORIAL, true);
        }
        // Runs after both flags above are written in this frame.
        m_achive_manager.CheckClearAchievementInResult();
        
        m_status = eStatus.REQUEST_ADD_ACHIEVEMENT_PRESENT;
        return;
    }
    /// <summary>
    /// Reads the achievements gained in this result and sends the full achievement list in one
    /// request. Members and guests both reach this step.
    /// </summary>
    private void UpdateRequestAddAchievementPresent()
    {
        // A fresh API object each visit, so a retry starts a new request.
        m_api_set_acv = new setAchievementList();
        // アチーブメント結果を取得
        m_acq_achive_info = m_achive_manager.GetAcquisitionAchievementInfo();
        // テキスト表示用の変数を初期化
        uint achive_num = (uint)m_acq_achive_info.achieve_count;
        // The popup flag follows the count alone. A count of 0 clears it, so a retry that finds
        // nothing also turns the popup off.
        if (achive_num > 0)
        {
            m_is_get_achievement = true;
        }
        else
        {
            m_is_get_achievement = false;
        }

        // ここでアチーブメント通信を使う前に
        // ＜＜＜新しくCopyデータバッファに取り直す＞＞＞
        m_achive_manager.CopyAchievementDataToUpdateAchievementData();

        // Built with new, so any field not set below keeps its default value.
        setAchievementList.requestData request;
        request = new setAchievementList.requestData();
        request.userId = UserDataManager.GetInstance().UserID;
        // One slot per achievement type.
        request.list = new setAchievementList.achievementData[(int)AchievementDataManager.eAcievementType.NUM];
        // The list needs one entry for every type from 0 to NUM-1, in type order.
        for (int index = 0; index < (int)AchievementDataManager.eAcievementType.NUM; ++index)
        {
            // 新しく取ってきたデータをもとにセットする
            setAchievementList.achievementData data = m_achive_manager.GetUpdateAchievementData((AchievementDataManager.eAcievementType)index);
            // Copyデータバッファから取り直したデータを渡す
            request.list[index] = data;

        }
        //プレゼント付与もオンラインの処理なので一緒に行う
        //プレゼント付与
        m_api_set_acv.request(request);
        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
        m_status = eStatus.WAIT_ADD_ACHIEVEMENT_PRESENT;
    }
    /// <summary>
    /// Polls the achievement list request. On success it marks the present as complete and prepares
    /// the achievement update that REQUEST_ACHIEVEMENT_UPDATE runs.
    /// </summary>
    private void UpdateWaitAddAchievementPresent()
    {
        // プレゼント付与完了待ち
        if (m_api_set_acv.isComplete() == false)
        {
            return;
        }
        // Called without the null check used elsewhere, before the error check, so both outcomes
        // hide the indicator.
        m_ui_connecting.EndDisp();
        if (m_api_set_acv.isError() == true)
        {
            m_error_code = m_api_set_acv.GetErrorCode;
            m_error_mes = m_api_set_acv.GetErrorMessage;
            m_retry_status = eStatus.REQUEST_ADD_ACHIEVEMENT_PRESENT;
            m_status = eStatus.NETWORK_ERROR;
            eErrorCode code = (eErrorCode)m_api_set_acv.GetErrorCode;
            CustomDebug.Log("fail UpdateWaitAddAchievementPresent:" + code);
            return;
        }

        // 次状態変更しないまえに実行
        m_achive_manager.SetAddPresentComplete();

        CustomDebug.Log("Result : AddAchievementPresent");

        // The manager is told about completion and prepared for the next step within this frame.
        // REQUEST_ACHIEVEMENT_UPDATE on the next frame finds it ready.
        m_status = eStatus.REQUEST_ACHIEVEMENT_UPDATE;
        // Prepares the update sequence that the REQUEST/WAIT_ACHIEVEMENT_UPDATE pair then drives.
        m_achive_manager.InitSetAchievementAPIAreaResult();
    }

    /// <summary>
    /// Starts the next call of the achievement update. WAIT_ACHIEVEMENT_UPDATE returns here until
    /// the manager reports every call complete.
    /// </summary>
    private void UpdateRequestAchievementUpdate()
    {
        m_achive_manager.StartSetAchievementAPI();
        m_status = eStatus.WAIT_ACHIEVEMENT_UPDATE;
        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }
    }

    /// <summary>
    /// Runs the REQUEST/WAIT loop over the achievement update calls. It moves on to the playing
    /// date step only when IsCompleteAllSetAchievementAPI is true.
    /// </summary>
    private void UpdateWaitAchievementUpdate()
    {
        if (m_achive_manager.IsCompleteSetAchievementAPI() == true)
        {
            if (m_achive_manager.IsErrorSetAchievementAPI() == false)
            {
                // A call that succeeded with more remaining sends the machine back to
                // REQUEST_ACHIEVEMENT_UPDATE for the next one.
                if (m_achive_manager.IsCompleteAllSetAchievementAPI() == true)
                {
                    // プレイ日数リセーットの処理に移行する
                    m_status = eStatus.UPDATE_PLAYINGDATE;
                    CustomDebug.Log("Result : AchievementUpdate");
                }
                else
                {
                    m_status = eStatus.REQUEST_ACHIEVEMENT_UPDATE;
                }


            }
            else
            {
                // The error comes from the manager rather than an API object, so a fixed
                // ACHIEVEMENT_API code and a message containing the manager status are stored. A
                // retry resumes at REQUEST_ACHIEVEMENT_UPDATE, not at the list request.
                m_error_code = (int)eErrorCode.ACHIEVEMENT_API;
                m_error_mes = "SetAchievementAPI Error:Status = " + m_achive_manager.GetStatusSetAchievementAPI();
                m_retry_status = eStatus.REQUEST_ACHIEVEMENT_UPDATE;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("fail AchievementUpdate:");
            }
        }
        return;
    }

    /// <summary>
    /// Drives the playing date manager once per frame until it reports completion or an error. The
    /// manager keeps its own progress between frames.
    /// </summary>
    private void UpdatePlayingDate()
    {

        // Called every frame the state is active. The completion and error checks below read the
        // state it leaves.
        m_playingdate_api_mgr.UpdatePlayingDate();
        if (m_playingdate_api_mgr.IsCompleteUpdatePlayingDate() == true)
        {
            m_status = eStatus.REQUEST_LOGINBONUS;
            CustomDebug.Log("Result : UpdatePlayingDate");
        }
        else
        {
            if (m_playingdate_api_mgr.IsErrorUpdatePlayingDate() == true)
            {
                eErrorCode code = (eErrorCode)m_playingdate_api_mgr.GetErrorCode();
                CustomDebug.Log("fail UpdatePlayingDate ErrorCode:" + code);
                m_error_code = m_playingdate_api_mgr.GetErrorCode();
                m_error_mes = m_playingdate_api_mgr.GetErrorMessage();
                m_retry_status = eStatus.UPDATE_PLAYINGDATE;
                // The manager is restarted before entering NETWORK_ERROR. Retrying this state then
                // runs the manager again from its start.
                m_playingdate_api_mgr.ReStart();
                m_status = eStatus.NETWORK_ERROR;
                if (m_ui_connecting != null)
                {
                    m_ui_connecting.EndDisp();
                }
            }

        }

    }

    /// <summary>
    /// Drives the login bonus manager once per frame. It hands off to WAIT_LOGINBONUS on completion
    /// or on error, and that state decides which one happened.
    /// </summary>
    private void UpdateRequestLoginBonus()
    {
        m_login_bonus_api_manager.UpdateLoginBonus();
        // Either outcome leaves this state. The error itself is only reported in the next frame by
        // UpdateWaitLoginBonus.
        if (m_login_bonus_api_manager.IsCompleteUpdateLoginBonus() == true || m_login_bonus_api_manager.IsErrorUpdateLoginBonus() == true)
        {
            m_status = eStatus.WAIT_LOGINBONUS;
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();

            }
        }
    }

    /// <summary>
    /// Turns the login bonus result into the next step. Without an error the chain goes to the
    /// treasure check. With an error, retry reruns REQUEST_LOGINBONUS.
    /// </summary>
    private void UpdateWaitLoginBonus()
    {
        if (m_login_bonus_api_manager.IsErrorUpdateLoginBonus() == false)
        {
            m_status = eStatus.REQUEST_CHECK_TREASURE;
            CustomDebug.Log("Result : Login Bonus");
        }
        else
        {
            eErrorCode code = (eErrorCode)m_login_bonus_api_manager.GetErrorCode();
            CustomDebug.Log("fail Login Bonus:" + code);
            m_error_code = m_login_bonus_api_manager.GetErrorCode();
            m_error_mes = m_login_bonus_api_manager.GetErrorMessage();
            m_retry_status = eStatus.REQUEST_LOGINBONUS;
            m_status = eStatus.NETWORK_ERROR;
        }
    }


    /// <summary>
    /// Asks whether the treasure box store is full. Members call the server, and guests are
    /// answered locally in the wait step.
    /// </summary>
    private void UpdateRequestCheckTreasure()
    {
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_treasure_api = new checkTreasureMax();
            checkTreasureMax.requestData request;
            request = new checkTreasureMax.requestData();
            request.userId = UserDataManager.GetInstance().UserID;
            m_treasure_api.request(request);

            m_ui_connecting.StartDispConnecting();
        }
        m_status = eStatus.WAIT_CHECK_TREASURE;
    }

    /// <summary>
    /// Reads the treasure state from the server or GuestUserDataManager. Only state 2 sets
    /// m_max_treasure, and any other value clears it.
    /// </summary>
    private void UpdateWaitCheckTreasure()
    {
        bool req_complete = false;
        bool mem_flag = GameDataManager.GetInstance().MembershipFlag;
        if (mem_flag == true)
        {
            if (m_treasure_api.isComplete() == true)
            {
                req_complete = true;
            }
        }
        else
        {
            req_complete = true;
        }

        if (req_complete == false)
        {
            return;
        }

        checkTreasureMax.responseData response;
        if (mem_flag == true)
        {
            if (m_treasure_api.isError() == true)
            {
                CustomDebug.Log("[E] checkTreasureMax : " + m_treasure_api.GetErrorCode);
                m_error_code = m_treasure_api.GetErrorCode;
                m_error_mes = m_treasure_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_CHECK_TREASURE;
                m_status = eStatus.NETWORK_ERROR;
                m_ui_connecting.EndDisp();
                return;
            }
            response = m_treasure_api.getResponse();
        }
        else
        {
            // Guests get a local answer in the same response shape, so the test below is shared.
            response = GuestUserDataManager.GetInstance().CheckTreasureMax();
        }

        // 宝箱最大は2
        m_max_treasure = response.state == 2 ? true : false;

        m_ui_connecting.EndDisp();
        // m_max_treasure is used later by ClickButton for Btn_NexrArea.
        m_status = eStatus.REQUEST_SET_KING_MODE;
        CustomDebug.Log("Result : checkTreasureMax max:" + m_max_treasure);
    }

    /// <summary>
    /// Sends the king mode end call for every member. Guests send nothing.
    /// </summary>
    private void UpdateRequestSetKingMode()
    {
        UserDataManager user_data = UserDataManager.GetInstance();
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_set_king_mode_api = new setPiratesKingModeEnd();
            setPiratesKingModeEnd.requestData request;
            request = new setPiratesKingModeEnd.requestData();
            request.userId = user_data.UserID;
            m_set_king_mode_api.request(request);

            m_ui_connecting.StartDispConnecting();
        }
        m_status = eStatus.WAIT_SET_KING_MODE;
    }

    /// <summary>
    /// For a member with KingModeFlag set, waits for the king mode call and clears KingModeFlag on
    /// success. In every other case the step passes on its first frame.
    /// </summary>
    private void UpdateWaitSetKingMode()
    {
        bool req_complete = false;
        bool mem_flag = GameDataManager.GetInstance().MembershipFlag;
        bool king_mode_flag = m_score_manager.KingModeFlag;
        // Completion and errors are read only when both flags are true. In any other case the step
        // passes at once.
        if (mem_flag == true && king_mode_flag == true)
        {
            if (m_set_king_mode_api.isComplete() == true)
            {
                req_complete = true;
            }
        }
        else
        {
            req_complete = true;
        }

        if (req_complete == false)
        {
            return;
        }

        if (mem_flag == true && king_mode_flag == true)
        {
            if (m_set_king_mode_api.isError() == true)
            {
                CustomDebug.Log("[E] setPiratesKingModeEnd : " + m_set_king_mode_api.GetErrorCode);
                m_error_code = m_set_king_mode_api.GetErrorCode;
                m_error_mes = m_set_king_mode_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_SET_KING_MODE;
                m_status = eStatus.NETWORK_ERROR;
                m_ui_connecting.EndDisp();
                return;
            }
            // 完了
            m_score_manager.KingModeFlag = false;
            CustomDebug.Log("Result : setPiratesKingModeEnd");

        }

        // Reached on success or when nothing was polled. It always leads to the ranking step.
        m_ui_connecting.EndDisp();
        m_status = eStatus.REQUEST_RANKING_RECORD;
    }

    /// <summary>
    /// Posts this play's score to the ranking only for members who have finished the tutorial.
    /// Everyone else starts the fade-in straight away.
    /// </summary>
    private void UpdateRequestRankingRecord()
    {
        // メンバーチェック
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            // チュートリアル終了後のみ送信
            if (m_score_manager.IsEndTutorialAdvance() == true)
            {
                // ランキング記録送信
                m_ranking_manager.RequestPostRankingScore(m_score_manager.StageNum, m_score_manager.AreaNum, m_score_manager.StageLevel, m_score_manager.ResultScore);
            }
            // フェードインへ
            else
            {
                // The fade is started here, and FADEIN waits until the screen stops playing it
                // before starting the result animation.
                m_screen.Fadein();
                m_status = eStatus.FADEIN;
                return;
            }
        }
        // フェードインへ
        else
        {
            m_screen.Fadein();
            m_status = eStatus.FADEIN;
            return;
        }

        if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_ui_connecting.StartDispConnecting();
        }

        m_status = eStatus.WAIT_RANKING_RECORD;
    }

    /// <summary>
    /// Polls the ranking post. Success hides the indicator and starts the fade-in. Failure stores
    /// the fixed RANKING_API code and the task status as the message, and retries the post.
    /// </summary>
    private void UpdateWaitRankingRecord()
    {
        // 待ち
        if (m_ranking_manager.isCompletePostScoreTask() == true)
        {
            if (m_ranking_manager.isErrorPostScoreTask() == false)
            {
                m_ui_connecting.EndDisp();
                
                // フェードインへ
                m_screen.Fadein();
                m_status = eStatus.FADEIN;
                CustomDebug.Log("Result : UpdateWaitRankingRecord");
            }
            else
            {
                // There is no API error code here, so a fixed code and a message built from the
                // task status stand in for the dialog.
                m_error_code = (int)eErrorCode.RANKING_API;
                m_error_mes = "PostRankingAPI Error:Status = " + m_ranking_manager.getStatusPostScoreTask();
                m_retry_status = eStatus.REQUEST_RANKING_RECORD;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("fail UpdateWaitRankingRecord:");
            }
        }

    }
    
	/// <summary>
	/// Saves the current tutorial advance and once-flags to the server for members, or locally for
	/// guests. WAIT_TUTORIAL then acts on the advance state.
	/// </summary>
	private void UpdateRequestTutorial () 
	{
        setTutorialData.requestData request;
		request = new setTutorialData.requestData();
		request.userId = UserDataManager.GetInstance().UserID;
		request.tutorialStep = (uint)m_score_manager.TutorialStateAdvance;
        request.tutorialFlag = (uint)m_score_manager.TutorialStateOnce;
        // The request is built for both paths and only sent to the server for members.
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            m_api_tutorial = new setTutorialData();
            m_api_tutorial.request(request);

            if (m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag == true)
            {
                m_ui_connecting.StartDispConnecting();
            }
        }
        else
        {
            // Guests store the data and save locally. WAIT_TUTORIAL waits until the save has
            // finished.
            GuestUserDataManager.GetInstance().SetTutorialData(request);
            GuestUserDataManager.GetInstance().Save(false);
        }
		
		m_status = eStatus.WAIT_TUTORIAL;
	}
	
	/// <summary>
	/// Waits for the tutorial save. On completion, Battle1 goes straight to the treasure scene, End
	/// re-enables the result buttons, and any other state only waits.
	/// </summary>
	private void UpdateWaitTutorial() 
	{
        bool req_complete = false;
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            if (m_api_tutorial.isComplete() == true)
            {
                if (m_api_tutorial.isError() == false)
                {
                    req_complete = true;
                }
                else
                {
                    m_error_code = m_api_tutorial.GetErrorCode;
                    m_error_mes = m_api_tutorial.GetErrorMessage;
                    m_retry_status = eStatus.REQUEST_TUTORIAL;
                    m_status = eStatus.NETWORK_ERROR;
                    CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode);
                }
            }
        }
        else
        {
            // Guests count as complete once the local save has finished.
            if (GuestUserDataManager.GetInstance().IsDataSaving == false)
            {
                req_complete = true;
            }
        }
		
		if (req_complete == true)
		{
			// In the first tutorial pass, UpdateTutorial_1 set Battle1 before rerunning the chain.
			// That makes this the point where the pass leaves for the treasure scene without a
			// button press.
			if (m_score_manager.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Battle1)
			{
                GotoTresure();
			}
            else if (m_score_manager.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.End)
            {
                // After the second pass the result buttons were disabled by UpdateAnimation, so
                // they are turned back on here.
                m_ui.SetValidButtonColision(true);

                m_status = eStatus.WAIT;
            }
			else
			{
				m_status = eStatus.WAIT;
			}
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
		}
		
	}
	
	/// <summary>
	/// Left empty on purpose. OnGUI shows the error and moves m_status to the retry state, or to
	/// FADEIN when the step is skipped.
	/// </summary>
	private void UpdateNetworkError()
    {

    }


	/// <summary>
	/// Waits for the screen fade started by the ranking steps or OnGUI, then starts the result
	/// animation.
	/// </summary>
	private void UpdateFadein () 
	{
		if (m_screen.IsPlaying() == false)
		{
			// 演出開始
			m_status = eStatus.ANIMATION;
		}
	}

	/// <summary>
	/// Advances the score animation each frame. When it ends, it picks the first tutorial, the
	/// second tutorial, the new record reward for members, or plain waiting.
	/// </summary>
	private void UpdateAnimation()
    {
        m_ui.UpdateAnim();
        if (m_ui.IsEndAllAnim() == true)
        {
            // The tutorial branches turn off the result buttons and open the tutorial window. The
            // rest of the pass is driven by the TUTORIAL states.
            if (m_is_tutorial1 == true)
            {
                m_ui.SetValidButtonColision(false);
                m_tutorial_window.SetMessage(TutorialWindowGame.eMess.GAME_SENSE);
                m_status = eStatus.TUTORIAL_1;
                m_tutorial_window.StartSub();
            }
            else if (m_is_tutorial2 == true)
            {
                m_ui.SetValidButtonColision(false);
                m_tutorial_window.SetMessage(TutorialWindowGame.eMess.GAME_LEVELUP);
                m_status = eStatus.TUTORIAL_2A;
                m_tutorial_window.StartSub();
            }
            else if (m_score_manager.NewRecordFlag == true && GameDataManager.GetInstance().MembershipFlag == true) // ゲストはハイスコアメッセージを出さない
            {
                // The new record branch shows the reward for m_clear_rank. The presents themselves
                // are granted step by step from NEW_RECORD_1.
                m_ui.SetValidButtonColision(false);
                m_tutorial_sub_window.SetMoneyRM(m_new_record_rm);
                // GetRankId gives the sub window the present id for the rank reached.
                m_tutorial_sub_window.StartSub2(GetRankId(m_clear_rank));
                m_status = eStatus.NEW_RECORD_1;
            }
            else
            {
                m_status = eStatus.WAIT;
            }
        }
    }

	/// <summary>
	/// Idle state. Only the button callbacks, which require WAIT, move on from here.
	/// </summary>
	private void UpdateWait()
    {
		
	}
	
	private void UpdateWaitAchievement()
	{
        // アチーブ演出中
	}

    /// <summary>
    /// Waits for the first tutorial message to close. It then sets the advance state to Battle1 and
    /// reruns the server chain from REQUEST_AREA_RESULT, which ends in UpdateWaitTutorial moving on
    /// to the treasure scene.
    /// </summary>
    private void UpdateTutorial_1()
    {
        if (m_tutorial_window.UpdateSub() == TutorialWindowBase.eStatus.NONE)
        {
            // This has to be set before the chain reruns, because UpdateRequestTutorial saves this
            // value and UpdateWaitTutorial branches on it.
            m_score_manager.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.Battle1;
            m_status = eStatus.REQUEST_AREA_RESULT;
        }
    }

    /// <summary>
    /// Shows the second message of the second tutorial pass once the first message closes.
    /// </summary>
    private void UpdateTutorial_2a()
    {
        if (m_tutorial_window.UpdateSub() == TutorialWindowBase.eStatus.NONE)
        {
            m_tutorial_window.SetMessage(TutorialWindowGame.eMess.GAME_LETGO);
            m_tutorial_window.StartSub();
            m_status = eStatus.TUTORIAL_2B;
        }
    }

    /// <summary>
    /// When the second message closes, builds the tutorial reward and shows it in the sub window.
    /// The reward is one item of type 3 with id "ITM00000", count 1, and 2000 game money.
    /// </summary>
    private void UpdateTutorial_2b()
    {
        if (m_tutorial_window.UpdateSub() == TutorialWindowBase.eStatus.NONE)
        {
            // The reward is kept in a field, so UpdateTutorial_2c and the retry in
            // UpdateTutorial_2d send exactly the same items.
            m_tutorial_present_item = new itemDataList[2];
            m_tutorial_present_item[0] = new itemDataList();
            m_tutorial_present_item[0].itemType = 3;
            m_tutorial_present_item[0].itemId = "ITM00000";
            m_tutorial_present_item[0].itemCount = 1;
            m_tutorial_present_item[1] = new itemDataList();
            m_tutorial_present_item[1].itemType = (uint)PresentDataManager.eItemType.GAMEMONEY;
            m_tutorial_present_item[1].itemId = "GMN00000";
            m_tutorial_present_item[1].itemCount = 2000;

            // The item's display name comes from the ItemDataManager on the "MainSystem" object,
            // looked up by type and id.
            string name = GameObject.Find("MainSystem").GetComponent<ItemDataManager>().GetItemListEntity((int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId).m_name;
            m_tutorial_sub_window.SetItemName(name);
            m_tutorial_sub_window.SetItemNum(m_tutorial_present_item[0].itemCount);
            m_tutorial_sub_window.SetMoney(2000);
            m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
            m_status = eStatus.TUTORIAL_2C;
        }
    }

    /// <summary>
    /// When the reward window closes, members request the present, and guests add each item locally
    /// and save.
    /// </summary>
    private void UpdateTutorial_2c()
    {
        if (m_tutorial_sub_window.UpdateSub() == TutorialWindowBase.eStatus.NONE)
        {
            // Members get one present request with both items under m_tutorial_present_type_id.
            if (GameDataManager.GetInstance().MembershipFlag == true)
            {
                m_add_present_api = new addPresent();
                m_add_present_api.request(UserDataManager.GetInstance().UserID, m_tutorial_present_type_id, (uint)m_tutorial_present_item.Length, m_tutorial_present_item);
            }
            else
            {
                uint size = (uint)m_tutorial_present_item.Length;
                for (int i = 0; i < size; i++)
                {
                    GuestUserDataManager.GetInstance().AddItem(m_tutorial_present_item[i].itemType, m_tutorial_present_item[i].itemId, m_tutorial_present_item[i].itemCount);
                }
                GuestUserDataManager.GetInstance().Save(false);
            }
            m_status = eStatus.TUTORIAL_2D;
        }
    }

    /// <summary>
    /// Waits for the tutorial reward to be stored. It then sets the advance state to End and reruns
    /// the chain from REQUEST_AREA_RESULT, which ends in UpdateWaitTutorial re-enabling the
    /// buttons.
    /// </summary>
    private void UpdateTutorial_2d()
    {
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            if (m_add_present_api.isComplete() == false)
            {
                return;
            }
            if (m_add_present_api.isError() == true)
            {
                // A failed present is sent again with the same items, and the state keeps polling.
                // No error dialog is shown here.
                m_add_present_api.request(UserDataManager.GetInstance().UserID, m_tutorial_present_type_id, (uint)m_tutorial_present_item.Length, m_tutorial_present_item);
                return;
            }
        }
        else
        {
            if (GuestUserDataManager.GetInstance().IsDataSaving == true)
            {
                return;
            }
        }

        // Set before the rerun so the tutorial save and UpdateWaitTutorial see End.
        m_score_manager.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
        m_status = eStatus.REQUEST_AREA_RESULT;
    }

    /// <summary>
    /// Waits for the raid boss tutorial message to close. It then marks that once-only tutorial as
    /// done and saves it through REQUEST_TUTORIAL.
    /// </summary>
    private void UpdateTutorial_3()
    {
        if (m_tutorial_window.UpdateSub() == TutorialWindowBase.eStatus.NONE)
        {
            // チュートリアル終了
            m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.RaidBoss);
            m_status = eStatus.REQUEST_TUTORIAL;
        }
    }

    /// <summary>
    /// Once the new record sub window closes, members request the money present for m_rank_new.
    /// Guests get no present, and both move on to NEW_RECORD_2.
    /// </summary>
    private void UpdateNewRecord_1()
    {
        if (m_tutorial_sub_window.UpdateSub() == TutorialWindowBase.eStatus.NONE)
        {
            if (GameDataManager.GetInstance().MembershipFlag == true)
            {
                UserDataManager user_data = UserDataManager.GetInstance();
                m_tutorial_present_item = new itemDataList[1];
                m_tutorial_present_item[0] = new itemDataList();
                m_tutorial_present_item[0].itemType = (uint)PresentDataManager.eItemType.MONEY;
                m_tutorial_present_item[0].itemId = "RMN00000";
                // The count comes from GetNewRecordRM for the rank being rewarded on this round
                // and is cast to ushort.
                m_tutorial_present_item[0].itemCount = (ushort)user_data.GetNewRecordRM(m_rank_new);

                m_add_present_api = new addPresent();
                // Each rank has its own present id from GetRankId, so each round of the loop is a
                // separate present.
                string pre_id = GetRankId(m_rank_new);
                m_add_present_api.request(UserDataManager.GetInstance().UserID, pre_id, (uint)m_tutorial_present_item.Length, m_tutorial_present_item);

                m_ui_connecting.StartDispConnecting();
            }


            m_status = eStatus.NEW_RECORD_2;
        }
    }

    /// <summary>
    /// Waits for the new record present. It then steps m_rank_new down one rank and loops back to
    /// NEW_RECORD_1 until m_rank_old is reached. It ends by re-enabling the buttons and returning
    /// to WAIT.
    /// </summary>
    private void UpdateNewRecord_2()
    {
        // プレゼント付与はゲスト時は何もしない
        if (GameDataManager.GetInstance().MembershipFlag == true)
        {
            if (m_add_present_api.isComplete() == false)
            {
                return;
            }
            if (m_add_present_api.isError() == true)
            {
                m_error_code = m_add_present_api.GetErrorCode;
                m_error_mes = m_add_present_api.GetErrorMessage;
                m_retry_status = eStatus.NEW_RECORD_1;
                m_status = eStatus.NETWORK_ERROR;
                m_ui_connecting.EndDisp();
                return;
            }

            // Example: old RANK_B, new RANK_S. The S present is granted, then the rank lowers to
            // A, which is not B, so the A present follows. Lowering then gives B and the loop
            // ends.
            if (CheckUnderRank() == true)
            {
                m_status = eStatus.NEW_RECORD_1;
                return;
            }
            m_ui_connecting.EndDisp();
        }
        m_ui.SetValidButtonColision(true);
        m_status = eStatus.WAIT;
    }

    /// <summary>
    /// Waits for the broken item popup to finish opening, then idles in WAIT until
    /// ClickButtonSubBig moves to DESTROY_ITEM_OUT.
    /// </summary>
    private void UpdateDestroyItemIn()
    {
        // 変形が終わったら次へ
        if (m_ui_destroy_item.IsEndInAnim() == true)
        {
            m_status = eStatus.WAIT;
        }
    }
    /// <summary>
    /// When the broken item popup has closed, continues the same order ClickButton uses:
    /// achievement popup, then raid boss panel, then the saved button's scene.
    /// </summary>
    private void UpdateDestroyItemOut()
    {
        // 変形が終わったら次へ
        if (m_ui_destroy_item.IsEndOutAnim() == true)
        {
            // The broken item check is not repeated, so this popup appears once per button press.
            if (m_is_get_achievement == true)
            {
               //アチーブメント獲得
                SetGetAchievementProc(m_btn_name);
            }
            else if (m_discovery == true)
            {
                // 見つけた
                SetDiscoveryRaidBoss(m_btn_name);
            }
            else
            {
                // Only the three result button names lead anywhere. Any other saved name leaves
                // the machine in DESTROY_ITEM_OUT.
                if (m_btn_name == "Btn_MainMenu")
                {
                    // メインメニューへ遷移する
                    GotoMainMenu();
                }
                else if (m_btn_name == "Btn_Treasure")
                {
                    // 宝箱へ遷移する
                    GotoTresure();
                }
                else if (m_btn_name == "Btn_NexrArea")
                {
                    // 次へ遷移する
                    GotoNextArea();
                }
            }
        }
    }
    /// <summary>
    /// Waits for the achievement popup to open, then parks in WAIT_ACHIEVEMENT. ClickButtonSubBig
    /// tells it apart from the broken item popup by that state.
    /// </summary>
    private void UpdateAchievementIn()
    {
        // 変形が終わったら次へ
        if (m_ui_destroy_item.IsEndInAnim() == true)
        {
            m_status = eStatus.WAIT_ACHIEVEMENT;
        }
    }

    /// <summary>
    /// When the achievement popup has closed, shows the raid boss panel if one was discovered, or
    /// otherwise goes where the saved button asked.
    /// </summary>
    private void UpdateAchievementOut()
    {
        if (m_ui_destroy_item.IsEndOutAnim() == true)
        {
            if (m_discovery == true)
            {
                // 見つけた
                SetDiscoveryRaidBoss(m_btn_name);
            }
            else
            {
                if (m_btn_name == "Btn_MainMenu")
                {
                    // メインメニューへ遷移する
                    GotoMainMenu();
                }
                else if (m_btn_name == "Btn_Treasure")
                {
                    // 宝箱へ遷移する
                    GotoTresure();
                }
                else if (m_btn_name == "Btn_NexrArea")
                {
                    // 次へ遷移する
                    GotoNextArea();
                }
            }
        }
    }

    /// <summary>
    /// Waits for the full treasure box or low time warning to open, then waits for
    /// ClickButtonCheckNext.
    /// </summary>
    private void UpdateCheckNextIn()
    {
        // 変形が終わったら次へ
        if (m_ui_destroy_item.IsEndInAnim() == true)
        {
            m_status = eStatus.WAIT;
        }
    }
    /// <summary>
    /// When the warning closes, returns to WAIT with the buttons re-enabled, without moving to
    /// another scene. The next-area press that raised the warning is dropped.
    /// </summary>
    private void UpdateCheckNextOut()
    {
        // 変形が終わったら次へ
        if (m_ui_destroy_item.IsEndOutAnim() == true)
        {
            // The result screen stays up, so the player can choose another button.
            m_status = eStatus.WAIT;
            m_ui.SetValidButtonColision(true);
        }
    }

    /// <summary>
    /// Waits for the raid boss panel to open. It then shows the raid boss tutorial once if it is
    /// still needed, or otherwise waits for the fight or skip buttons.
    /// </summary>
    private void UpdateRaidBossIn()
    {
        // 変形が終わったら次へ
        if (m_ui_raid_boss.IsEndInAnim() == true)
        {
            // TUTORIAL_3 marks the once-only tutorial as done, so this branch is taken only until
            // that flag is saved.
            if (IsNeedTutorial_RaidBoss() == true)
            {
                RequestTutorialWindow_RaidBoss();
                m_status = eStatus.TUTORIAL_3;
            }
            else
            {
                m_status = eStatus.WAIT;
            }
        }
    }

	/// <summary>
	/// Waits for the fade-out to finish, then loads the chosen scene. When a login bonus was
	/// granted, it loads "LoginBonus" and passes the chosen scene on through LoginBonusDataManager.
	/// </summary>
	private void UpdateFadeout()
	{
        if (m_screen.IsPlaying() == false)
		{
            //プレイ日数処理が行われた場合は
            // プレゼントフラグを見てボーナスへ遷移
            if (m_login_bonus_api_manager.IsGetLoginBonus() == true)
            {
                // NextScene has to be stored before m_next_scene is overwritten on the next line,
                // or the login bonus scene would lose where to go afterwards.
                LoginBonusDataManager.GetInstance().PlayingDays = m_login_bonus_api_manager.GetPlayingDays();
                LoginBonusDataManager.GetInstance().NextScene = m_next_scene;
                m_next_scene = "LoginBonus";
            }

            // Achievement checking is set back to the in-game check type before every scene change
            // from here.
            AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_GAME;

            // シーン遷移
            Application.LoadLevel(m_next_scene);
		}
	}
	
	/// <summary>
	/// Returns the number of history entries, or -1 when the request failed. The caller uses -1 to
	/// tell a failure apart from an empty history, which returns 0.
	/// </summary>
	private int GetItemHistoryCount(getItemHistoryListFromType i_api)
	{
		if (i_api.isError() == false)
		{
			List<itemHistoryData> response = i_api.getResponse();
			
			return response.Count;
		}
		// -1 marks failure. A successful request cannot give a negative count.
		return -1;
	}

    // ボタンコールバック
    private void ClickButton(GameObject obj)
    {
        // Clicks count only while idle in WAIT. That covers animation, network steps and open
        // popups.
        if (m_status != eStatus.WAIT)
        {
            return;
        }
        // 終了処理中は不可
        if (QuitSaveBehaviour.GetInstance().DispWindow == true)
        {
            return;
        }

        string name = obj.name;
        // The ranking button only opens the board and does not leave the screen.
        if (name == "Btn_Ranking")
        {
            // ランキングボード表示
            m_score_manager = ScoreManager.GetInstance();
            // The board is shown for the stage, area and level just played.
            GaiaRankingManager.GetInstance().DispRankingBoard(m_score_manager.StageNum, m_score_manager.AreaNum, m_score_manager.StageLevel);
            m_sound_manager.PlaySe(SoundManager.eSound.OK);
        }
        else if (name == "Btn_MainMenu")
        {
            // Main menu and treasure use the same priority: broken items, then achievements, then
            // the raid boss panel, then the scene. Each popup's exit handler continues down this
            // order.
            if(IsExistDestroyItem() == true)
            {
                // 壊れたアイテムを告げる
                SetDestroyItemProc(name);
            }
            else if (m_is_get_achievement == true)
            {
                //アチーブメント獲得テキスト出現
                SetGetAchievementProc(name);
            }
            else if (m_discovery == true)
            {
                // 見つけた
                SetDiscoveryRaidBoss(name);
            }
            else
            {
                // メインメニューへ遷移する
                GotoMainMenu();
            }
            m_sound_manager.PlaySe(SoundManager.eSound.OK);
        }
        else if (name == "Btn_Treasure")
        {
            if (IsExistDestroyItem() == true)
            {
                // 壊れたアイテムを告げる
                SetDestroyItemProc(name);
            }
            else if (m_is_get_achievement == true)
            {
                //アチーブメント獲得テキスト出現
                SetGetAchievementProc(name);
            }
            else if (m_discovery == true)
            {
                // 見つけた
                SetDiscoveryRaidBoss(name);
            }
            else
            {
                // 宝箱へ遷移する
                GotoTresure();
            }
            m_sound_manager.PlaySe(SoundManager.eSound.OK);
        }
        else if (name == "Btn_NexrArea")
        {
            // The next area button checks two more things first: a full treasure box, then a
            // remaining time under 10. Example: with no full box and 8.5 left, the low time
            // warning opens. With 10 or more it falls through to the shared order.
            if (m_max_treasure == true)
            {
                // 宝箱最大
                SetMaxTreasureProc(name);
            }
            else if (10f > m_time_manager.GetTime())
            {
                // 残り時間少なくて
                SetLessTimeProc(name);
            }
            else if (IsExistDestroyItem() == true)
            {
                // 壊れたアイテムを告げる
                SetDestroyItemProc(name);
            }
            else if (m_is_get_achievement == true)
            {
                //アチーブメント獲得テキスト出現
                SetGetAchievementProc(name);
            }
            else if (m_discovery == true)
            {
                // 見つけた
                SetDiscoveryRaidBoss(name);
            }
            else
            {
                // 次へ遷移する
                GotoNextArea();
            }
            m_sound_manager.PlaySe(SoundManager.eSound.OK);
        }
    }

    /// <summary>
    /// Close button of the shared big window. WAIT means the broken item popup is open and
    /// WAIT_ACHIEVEMENT means the achievement popup is open, so each close goes to its own exit
    /// state.
    /// </summary>
    private void ClickButtonSubBig(GameObject obj)
    {
        // Any other state ignores the click, including the opening states of the window.
        if (m_status != eStatus.WAIT && m_status != eStatus.WAIT_ACHIEVEMENT)
        {
            return;
        }
        // 終了処理中は不可
        if (QuitSaveBehaviour.GetInstance().DispWindow == true)
        {
            return;
        }

        if (obj.name == "Btn_Ok")
        {
            m_ui_destroy_item.ClickButtonOk();

            // The state is tested after ClickButtonOk, so the close animation is already running
            // when the exit state starts polling it.
            if (m_status == eStatus.WAIT)
            {
                m_status = eStatus.DESTROY_ITEM_OUT;
            }
            else
            {
                m_status = eStatus.ACHIEVEMENT_OUT;
            }
        }
    }

    /// <summary>
    /// Raid boss panel buttons. "Btn_Tatakau" leaves for the raid boss battle. "Btn_Tatakawanai"
    /// goes where the saved result button asked.
    /// </summary>
    private void ClickButtonRaidBoss(GameObject obj)
    {
        if (m_status != eStatus.WAIT)
        {
            return;
        }
        // 終了処理中は不可
        if (QuitSaveBehaviour.GetInstance().DispWindow == true)
        {
            return;
        }

        if (obj.name == "Btn_Tatakau")
        {
            // ボスへ遷移する
            GotoRaidBoss();
            m_sound_manager.PlaySe(SoundManager.eSound.OK);
        }
        else if (obj.name == "Btn_Tatakawanai")
        {
            // Any saved name other than main menu or treasure, including an empty one, falls
            // through to the next area.
            if (m_btn_name == "Btn_MainMenu")
            {
                // メインメニューへ遷移する
                GotoMainMenu();
            }
            else if (m_btn_name == "Btn_Treasure")
            {
                // 宝箱へ遷移する
                GotoTresure();
            }
            else
            {
                // 次へ遷移する
                GotoNextArea();
            }
            m_sound_manager.PlaySe(SoundManager.eSound.OK);
        }
    }

    /// <summary>
    /// Close button of the full treasure box and low time warnings. It starts the close animation
    /// and lets CHECK_NEXT_OUT return to WAIT.
    /// </summary>
    private void ClickButtonCheckNext(GameObject obj)
    {
        if (m_status != eStatus.WAIT)
        {
            return;
        }
        // 終了処理中は不可
        if (QuitSaveBehaviour.GetInstance().DispWindow == true)
        {
            return;
        }

        if (obj.name == "Btn_Ok")
        {
            m_ui_destroy_item.ClickButtonOk();
            // The next area is not started here. The player has to press a button again.
            m_status = eStatus.CHECK_NEXT_OUT;
        }
    }


    /// <summary>
    /// True while the once-only raid boss tutorial is still marked as needed in ScoreManager.
    /// </summary>
    private bool IsNeedTutorial_RaidBoss()
    {
        return m_score_manager.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.RaidBoss);
    }

    /// <summary>
    /// Opens the tutorial window with the raid boss message. TUTORIAL_3 waits for it to close.
    /// </summary>
    private void RequestTutorialWindow_RaidBoss()
    {
        m_tutorial_window.SetMessage(TutorialWindowGame.eMess.GAME_RAIDBOSS);
        m_tutorial_window.StartSub();
    }

    /// <summary>
    /// Checked by the result buttons and by UpdateWaitEquipItem to decide whether to resend
    /// equipment and show the broken item popup.
    /// </summary>
    private bool IsExistDestroyItem()
    {
        // リストが存在し、数が1以上ならある
        return m_list_destroy_item != null && m_list_destroy_item.Count > 0;
    }

    /// <summary>
    /// Opens the broken item popup with one line per listed item. It saves the button name so
    /// DESTROY_ITEM_OUT can continue.
    /// </summary>
    private void SetDestroyItemProc(string i_name)
    {
        // 名前を記録
        m_btn_name = i_name;

        m_ui_destroy_item.SetText(UISubWindowBig.eMessageType.DESTROY_ITEM);

        // 壊れたアイテムを列挙する
        ItemDataManager item_data = ItemDataManager.GetInstance();
        // Each broken item adds one line, so the same item broken in two gun slots appears twice.
        foreach (DestroyItemInfo itemInfo in m_list_destroy_item)
        {
            ItemDataBase data = item_data.GetItemListEntity((int)itemInfo.type, itemInfo.id);
            // Items with no ItemDataManager entry are left out of the text and do not stop the
            // popup.
            if (data == null)
            {
                continue;
            }
            m_ui_destroy_item.AddText(data.m_name + "\n");
        }

        // Routes the window's close button to the broken item handling.
        m_ui_destroy_item.RegistButtonCallbackFunctionDestroyItem();
        m_ui_destroy_item.StartSubBig();
        // UIのボタン入力を無効にする
        m_ui.SetValidButtonColision(false);
        m_status = eStatus.DESTROY_ITEM_IN;
    }

    /// <summary>
    /// Opens the achievement medal popup. The first achievement name becomes the title and the
    /// medal count is the number of names.
    /// </summary>
    private void SetGetAchievementProc(string i_name)
    {
        // 名前を記録
        m_btn_name = i_name;

        m_ui_destroy_item.SetText(UISubWindowBig.eMessageType.GET_ACHIEVEMENT);
        m_ui_destroy_item.MedalPicON(); // メダル情報のピクチャーを表示にする。
        // Counts the names while taking only the first as the title. Example: three names give the
        // first name as title and SetMedalNum(3). With no names the title is not set and the count
        // is 0.
        int i = 0;
        // アチーブメントメダル描画開始（タイトル名は1つ目のみ）
        foreach (string achive in m_acq_achive_info.achieve_name)
        {
            if (i == 0)
            {
                m_ui_destroy_item.SetMedalTitle(achive);
            }
            i++;
        }
        // The number of names is used as the count, not achieve_count.
        m_ui_destroy_item.SetMedalNum(i);
        m_ui_destroy_item.StartSubBig();
        m_ui.SetValidButtonColision(false);
        m_sound_manager.PlaySe(SoundManager.eSound.NEW_RECORD);
        m_status = eStatus.ACHIEVEMENT_IN;
    }

    /// <summary>
    /// Opens the full treasure box warning. Its close button is routed to ClickButtonCheckNext by
    /// name.
    /// </summary>
    private void SetMaxTreasureProc(string i_name)
    {
        // 名前を記録
        m_btn_name = i_name;

        m_ui_destroy_item.SetText(UISubWindowBig.eMessageType.MORE_TREASURE);
        m_ui_destroy_item.StartSubBigMoreTreasure();
        // Routed by method name, so renaming ClickButtonCheckNext would break this link.
        m_ui_destroy_item.RegistButtonCallbackFunction("ClickButtonCheckNext");
        m_ui.SetValidButtonColision(false);
        m_status = eStatus.CHECK_NEXT_IN;
    }

    /// <summary>
    /// Opens the low time warning. It shares the CHECK_NEXT states and ClickButtonCheckNext with
    /// the full treasure box warning.
    /// </summary>
    private void SetLessTimeProc(string i_name)
    {
        // 名前を記録
        m_btn_name = i_name;

        m_ui_destroy_item.SetText(UISubWindowBig.eMessageType.LESS_TIME_RESULT);
        m_ui_destroy_item.StartSubBigLessTimeResult();
        m_ui_destroy_item.RegistButtonCallbackFunction("ClickButtonCheckNext");
        m_ui.SetValidButtonColision(false);
        m_status = eStatus.CHECK_NEXT_IN;
    }

    /// <summary>
    /// Shows the raid boss panel. It saves the button name so "Btn_Tatakawanai" can continue where
    /// that button asked.
    /// </summary>
    private void SetDiscoveryRaidBoss(string i_name)
    {
        // 名前を記録
        m_btn_name = i_name;

        // 見つけた
        m_status = eStatus.RAID_BOSS_IN;
        m_ui.SetValidButtonColision(false);
        m_ui_raid_boss.PlayInAnim();
        // Remaining time is restored as the panel appears, before the player chooses whether to
        // fight.
        m_time_manager.RecoverTime();
        m_sound_manager.PlaySe(SoundManager.eSound.SKELETON_ROAR_RAID_BOSS);
    }

    /// <summary>
    /// Starts the fade-out toward the treasure scene. When GetItem(7) is above 0, it goes through
    /// "MapFindCheck" and stores "Treasure" as the scene to reach afterwards. UpdateFadeout loads
    /// the scene once the fade ends.
    /// </summary>
    private void GotoTresure()
    {
        
        m_status = eStatus.FADEOUT;
        // Index 7 is the value sent as winTreasureMap. All four Goto methods use it to decide on
        // the "MapFindCheck" detour.
        if (m_score_manager.GetItem(7) > 0)
        {
            m_next_scene = "MapFindCheck";
            m_score_manager.MapFindNextScene = "Treasure";
        }
        else
        {
            m_next_scene = "Treasure";    
        }
        
        m_score_manager.NextRaidBoss = false;
        m_screen.Fadeout();
    }

    /// <summary>
    /// Starts the fade-out toward "MainMenu", with the same "MapFindCheck" detour rule as
    /// GotoTresure.
    /// </summary>
    private void GotoMainMenu()
    {
        m_status = eStatus.FADEOUT;
        m_score_manager.NextRaidBoss = false;
        if (m_score_manager.GetItem(7) > 0)
        {
            m_next_scene = "MapFindCheck";
            m_score_manager.MapFindNextScene = "MainMenu";
        }
        else
        {
            m_next_scene = "MainMenu";
        }
        
        m_screen.Fadeout();
    }

    /// <summary>
    /// Starts the fade-out toward "Equip" for the next area. It sets Next, clears NextRaidBoss and
    /// NextTutorial, and applies the same detour rule.
    /// </summary>
    private void GotoNextArea()
    {
        m_status = eStatus.FADEOUT;
        // SetNextScene runs before the flags below are changed.
        m_score_manager.SetNextScene();
        m_score_manager.Next = true;
        m_score_manager.NextRaidBoss = false;
        m_score_manager.NextTutorial = false;
        if (m_score_manager.GetItem(7) > 0)
        {
            m_next_scene = "MapFindCheck";
            m_score_manager.MapFindNextScene = "Equip";
        }
        else
        {
            m_next_scene = "Equip";  
        }
        
        m_screen.Fadeout();
    }

    /// <summary>
    /// Same target and detour as GotoNextArea, but NextRaidBoss is set so the following scenes lead
    /// to the raid boss battle. That battle uses the boss id and HP stored by UpdateWaitRaidBoss.
    /// </summary>
    private void GotoRaidBoss()
    {
        m_score_manager.Next = true;
        // This flag is the only difference from GotoNextArea's settings, which clears it.
        m_score_manager.NextRaidBoss = true;
        m_score_manager.NextTutorial = false;
        m_status = eStatus.FADEOUT;
        if (m_score_manager.GetItem(7) > 0)
        {
            m_next_scene = "MapFindCheck";
            m_score_manager.MapFindNextScene = "Equip";
        }
        else
        {
            m_next_scene = "Equip";    
        }
        
        m_screen.Fadeout();
        
    }
    
    // ランキング名を取る
    private string GetRankId(UserDataManager.eClearStatus i_status)
    {
        // IDはPushNotifyの送信IDと一緒に設定しておく
        string pre_id = string.Empty;
        // S, A, B and C each map to a fixed present id. A status whose int value is 0 has its own
        // id, and any other value leaves pre_id empty.
        if (i_status == UserDataManager.eClearStatus.RANK_S)
        {
            pre_id = "PRE00029";
        }
        else if (i_status == UserDataManager.eClearStatus.RANK_A)
        {
            pre_id = "PRE00030";
        }
        else if (i_status == UserDataManager.eClearStatus.RANK_B)
        {
            pre_id = "PRE00031";
        }
        else if (i_status == UserDataManager.eClearStatus.RANK_C)
        {
            pre_id = "PRE00032";
        }
        else if ((int)i_status == 0)
        {
            pre_id = "PRE00033";
        }
        // The same id serves as the new record present type and as the sub window id.
        return pre_id;
    }

    // ひとつ下のランクを取る
    private bool CheckUnderRank()
    {
        // 一つさがって取得してみる
        if (m_rank_new == UserDataManager.eClearStatus.RANK_S)
        {
            // Steps down one rank per call: S to A, A to B, B to C, C to D. A status with int
            // value 0 becomes NONE, and any other value is left as it is.
            m_rank_new = UserDataManager.eClearStatus.RANK_A;
        }
        else if (m_rank_new == UserDataManager.eClearStatus.RANK_A)
        {
            m_rank_new = UserDataManager.eClearStatus.RANK_B;
        }
        else if (m_rank_new == UserDataManager.eClearStatus.RANK_B)
        {
            m_rank_new = UserDataManager.eClearStatus.RANK_C;
        }
        else if (m_rank_new == UserDataManager.eClearStatus.RANK_C)
        {
            m_rank_new = UserDataManager.eClearStatus.RANK_D;
        }
        else if ((int)m_rank_new == 0)
        {
            m_rank_new = UserDataManager.eClearStatus.NONE;
        }
        // 旧ランクに達するまで続ける
        if (m_rank_new != m_rank_old)
        {
            // True while the lowered rank is still not the old rank, which sends NEW_RECORD_2 back
            // for another present. Example: new S with old C gives presents for S, A and B.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the network error dialog only while in NETWORK_ERROR. It chooses between a retry,
    /// going back to the main menu on RETRY_UNMATCH, and skipping the rest of the chain to the
    /// result fade-in.
    /// </summary>
    void OnGUI() 
    {
        // Every other state leaves OnGUI straight away.
        if (m_status != eStatus.NETWORK_ERROR)
        {
            return;
        }

        // 終了処理中は不可
        if (QuitSaveBehaviour.GetInstance().DispWindow == true)
        {
            return;
        }
        
        // A true result is acted on here. A false result only hides the connecting indicator while
        // the dialog stays up.
        if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
        {
            // On RETRY_UNMATCH, the saved score is deleted and the scene goes straight to
            // "MainMenu" without fading, with NextRaidBoss cleared and achievement checking set to
            // the in-game type.
            if (m_error_code == (uint)eErrorCode.RETRY_UNMATCH)
            {
                // セーブ情報が残っていると残り続けてレベルが上がり続けるので、抹消する。
                SaveDataManager.GetInstance().DeleteScore();

                // ランキングスコアは送信していないので、初期化してメインメニューに戻る
                m_score_manager.NextRaidBoss = false;
                AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_GAME;
                Application.LoadLevel("MainMenu");
            }
            else
            {
                // Any other code retries from the state stored by the failing step.
                m_status = m_retry_status;
            }
        }
        else
        {
            // Hides the indicator while the dialog is showing.
            m_ui_connecting.EndDisp();
        }
        // Skipping jumps to the result presentation, leaving out every step that has not run. The
        // saved score is deleted only when the area result step was the one that failed.
        if (ErrorDialog.NetworkErrorSkip() == true)
        {
            // セーブ情報が残っていると残り続けてレベルが上がり続けるので、抹消する。
            if (m_retry_status == eStatus.REQUEST_AREA_RESULT)
            {
                // エリア報酬の処理時だけ特別に処理をスキップ可能
                SaveDataManager.GetInstance().DeleteScore();
            }
            // フェードインへ
            m_screen.Fadein();
            // The fade-in was started above, and FADEIN waits for it before starting the result
            // animation.
            m_status = eStatus.FADEIN;
        }
    }
}
