/*
 * Runs the boss result scene as a per-frame state machine: Update calls the handler that m_status
 * selects from a delegate table built in Awake, and each handler either polls an API object or
 * moves m_status on. After a stage or raid boss fight it reports the result, then runs a chain of
 * server steps: level-up present, helper use, equipment durability, quests, item history,
 * achievements, playing days, login bonus and treasure limit. Guests skip some of these steps or
 * store them locally. It then fills the result UI and waits for buttons. A failed step parks in
 * NETWORK_ERROR, where OnGUI retries from m_retry_status or skips to SET_DATA. Going to the next
 * area may first run a paid-stage check and payment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handlers share the fields below. An API object that a REQUEST state creates is polled by the
/// matching WAIT state, so each WAIT handler assumes its REQUEST state has already run.
/// </summary>
public class SceneBossResultController : MonoBehaviour 
{
	/// <summary>
	/// Each value is an index into m_update_main, so every value below NUM needs a handler assigned
	/// in Awake. Otherwise Update would invoke a null delegate. Most network steps come as
	/// REQUEST/WAIT pairs: the first builds and sends, the second polls until complete.
	/// </summary>
	public enum eStatus
	{
		REQUEST_STAGE_BOSS_RESULT = 0,
		WAIT_STAGE_BOSS_RESULT,
		REQUEST_RAID_BOSS_RESULT,
		WAIT_RAID_BOSS_RESULT,
		REQUEST_LEVEL_UP,
		WAIT_LEVEL_UP,
		REQUEST_USED_HELPER,
		WAIT_USED_HELPER,
		REQUEST_EQUIP_ITEM,
		WAIT_EQUIP_ITEM,
		REQUEST_EQUIP_ITEM_OUT,
		WAIT_EQUIP_ITEM_OUT,
		REQUEST_QUEST,
		WAIT_QUEST,
		REQUEST_ITEM_HISTORY,
		WAIT_ITEM_HISTORY,
		CHECK_ADD_ACHIEVEMENT_PRESENT,
		REQUEST_ADD_ACHIEVEMENT_PRESENT,
		WAIT_ADD_ACHIEVEMENT_PRESENT,
		REQUEST_ACHIEVEMENT_UPDATE,	// トロフィ更新
		WAIT_ACHIEVEMENT_UPDATE,
		UPDATE_PLAYINGDATE,			// 累計プレイ日数更新
		REQUEST_LOGINBONUS,			// ログインボーナス
		WAIT_LOGINBONUS,
		REQUEST_CHECK_TREASURE,		// 宝物最大数チェック
		WAIT_CHECK_TREASURE,		// 宝物最大数チェック
		SET_DATA,
		FADEIN,
		ANIMATION,
		WAIT,
		WAIT_ACHIEVEMENT,
		DESTROY_ITEM_IN,
		DESTROY_ITEM_OUT,
		ACHIEVEMENT_IN,
		ACHIEVEMENT_OUT,
		CHECK_NEXT_IN,
		CHECK_NEXT_OUT,
		FADEOUT,
		NETWORK_ERROR,
		SUB_WINDOW_BIG_IN,		// 支払いしますか？
		SUB_WINDOW_GUEST_OUT,
		PAYSTAGE,				// 支払い中
		PAYSTAGE_WAIT,			// 支払い中
		/// <summary>
		/// NUM is not a state; it only sets the length of the handler table.
		/// </summary>
		NUM
	}
	
	/// <summary>
	/// Records one equipped item whose durability reached zero or less, as the itemType and ID sent
	/// to the durability API. The type is 0, 1 or 2 here, for gun, sword and armor slots.
	/// SetDestroyItemProc uses it to look up display names.
	/// </summary>
	struct DestroyItemInfo
	{
		public uint type;
		public string id;
		
		public DestroyItemInfo( uint i_type, string i_id ) { type = i_type; id = i_id; }
	};
	/// <summary>
	/// Compared with the integer returned by Gaia.CheckIsPaySuccess in updateLevelIfPay. Only
	/// Success and Faild trigger any action; Waiting, Other and any unlisted value leave the
	/// payment fields as they are.
	/// </summary>
	private enum PayState
	{
		Faild = 0,
		Success = 1,
		Waiting = 2,
		Other = 3
	}
	
	/// <summary>
	/// Code and message that OnGUI shows while in NETWORK_ERROR. Each failing step overwrites both,
	/// so in a step with several calls the last failure checked is the one shown.
	/// </summary>
	private int						m_error_code = 0;
	private string					m_error_mes = string.Empty;
	
	/// <summary>
	/// Scene that UpdateFadeout loads. GotoMainMenu or GotoNextArea sets it, and UpdateFadeout
	/// replaces it with the login bonus scene when a bonus was obtained.
	/// </summary>
	private string					m_next_scene = string.Empty;
	/// <summary>
	/// Start overwrites this initial value with one of the two boss result request states before
	/// the first Update.
	/// </summary>
	private eStatus					m_status = eStatus.SET_DATA;
	/// <summary>
	/// State OnGUI returns to when the error dialog asks for a retry. It is the state that starts
	/// the failed step, so the request is rebuilt and sent again rather than re-polled.
	/// </summary>
	private eStatus					m_retry_status = eStatus.FADEIN;
	/// <summary>
	/// Remaining boss time taken from the server (or guest) response and passed to the result UI in
	/// UpdateSetData.
	/// </summary>
	private float					m_boss_battle_time = 0;
	/// <summary>
	/// Only the stage boss response fills this; the raid path leaves it at zero.
	/// </summary>
	private int						m_yell_count = 0;

	/// <summary>
	/// Name of the result button that opened a dialog. The dialog's out-animation handlers read it
	/// to carry out that button's action once the window has closed.
	/// </summary>
	private string					m_btn_name = string.Empty;
	private delegate void UpdateMain();
	/// <summary>
	/// One delegate per eStatus value, indexed by the enum cast to int; Awake fills it and Update
	/// invokes it.
	/// </summary>
	private UpdateMain[]			m_update_main = null;
	
	private AchievementDataManager	m_achive_manager = null;

	private ScoreManager			m_score_manager = null;
	private TimeManager				m_time_manager = null;
	private UserDataManager				m_userdata_manager = null;


	private SoundManager			m_sound_manager = null;
	private LoginBonusAPIManager	m_login_bonus_api_manager = null;
	private ScreenManager			m_screen = null;
	private UIBossResultManager	m_ui = null;
	/// <summary>
	/// Both this field and m_ui_payment_dialog are obtained with GetComponent for UISubWindowBig on
	/// this GameObject. The destroy-item, achievement, warning and payment windows therefore all
	/// drive the same component.
	/// </summary>
	private UISubWindowBig			m_ui_destroy_item = null;
	private UISubWindowBig			m_ui_payment_dialog = null;

	private writeUsedHelper			m_used_helper_api = null;
	private resultStageBoss			m_result_stage_boss_api = null;
	private resultRaidBoss			m_result_raid_boss_api = null;
	private setEquipItemDurability	m_equip_item_api = null;
	private equipItem				m_change_item_api = null;
	/// <summary>
	/// The four history APIs are requested together in UpdateRequestItemHistory and counted only
	/// when all four have completed.
	/// </summary>
	private getItemHistoryListFromType	m_gun_history_api = null;
	private getItemHistoryListFromType	m_swd_history_api = null;
	private getItemHistoryListFromType	m_grd_history_api = null;
	private getItemHistoryListFromType	m_trs_history_api = null;
	private updateQuest				m_quest_api = null;
	private addPresent				m_add_present_api = null;
	private checkTreasureMax		m_treasure_api = null;
	private setAchievementList		m_api_set_acv = null;
	private UpdatePlayingDateAPIManager	m_playingdate_api_mgr = null;

	/// <summary>
	/// Clear status read before the stage result is sent. UpdateWaitStageBossResult may raise it to
	/// RANK_S, so this earlier copy is what UpdateSetData uses to detect a first S rank.
	/// </summary>
	private UserDataManager.eClearStatus	m_clear_status = UserDataManager.eClearStatus.NONE;

	private UIConnecting				m_ui_connecting = null;
	private UIQuit						m_ui_quit = null;

	/// <summary>
	/// Created lazily by UpdateRequestEquipItem. A null or empty list both mean no destroyed items,
	/// as IsExistDestroyItem checks.
	/// </summary>
	private List<DestroyItemInfo>		m_list_destroy_item = null;

	/// <summary>
	/// Set from the acquired-achievement count in UpdateRequestAddAchievementPresent. It decides
	/// whether an achievement window is shown before leaving the scene.
	/// </summary>
	private bool						m_is_get_achievement = false;

	/// <summary>
	/// Holds the achieved names that SetGetAchievementProc uses for the medal title and count.
	/// </summary>
	private AchievementDataManager.AcquisitionAchievementInfo	m_acq_achive_info;
	
	/// <summary>
	/// True when the treasure check returned state 2. While true, the next-area button only shows a
	/// warning window.
	/// </summary>
	private bool						m_max_treasure = false;




	/// <summary>
	/// Paid-stage check started by checkIfPayment and polled every frame by updateLevelIfPay. Null
	/// means no check is pending.
	/// </summary>
	private checkItemIsPay m_api_check_Item_IsPay = null;
	/// <summary>
	/// Set when the check reports the next stage as already paid; updateLevelIfPay then resets it
	/// and moves on.
	/// </summary>
	private bool levelIsPay = false;
	/// <summary>
	/// Keeps updateLevelIfPay from reopening the payment dialog on every frame while the same check
	/// object stays set.
	/// </summary>
	private bool showPayDialogFlag = false;
	private string nowPayLevel = null;
	/// <summary>
	/// Payment request used by UpdatePayStage and polled in UpdatePayStageWait.
	/// </summary>
	private PayStage m_pay_stage_api = null;
	
	
	/// <summary>
	/// Builds the handler table before Start runs. Start sets m_status, and the first Update
	/// dispatches through this table.
	/// </summary>
	void Awake()
	{
		// Created here rather than in Start, so the playing-date state exists before any handler
		// runs. Its ReStart is used after an error.
		m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
		m_playingdate_api_mgr.Initialize();

		m_update_main = new UpdateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.REQUEST_STAGE_BOSS_RESULT]		= UpdateRequestStageBossResult;
		m_update_main[(int)eStatus.WAIT_STAGE_BOSS_RESULT]			= UpdateWaitStageBossResult;
		m_update_main[(int)eStatus.REQUEST_RAID_BOSS_RESULT]		= UpdateRequestRaidBossResult;
		m_update_main[(int)eStatus.WAIT_RAID_BOSS_RESULT]			= UpdateWaitRaidBossResult;
		m_update_main[(int)eStatus.REQUEST_LEVEL_UP]				= UpdateRequestLevelUp;
		m_update_main[(int)eStatus.WAIT_LEVEL_UP]					= UpdateWaitLevelUp;
		m_update_main[(int)eStatus.REQUEST_USED_HELPER]				= UpdateRequestUsedHelper;
		m_update_main[(int)eStatus.WAIT_USED_HELPER]				= UpdateWaitUsedHelper;
		m_update_main[(int)eStatus.REQUEST_EQUIP_ITEM]				= UpdateRequestEquipItem;
		m_update_main[(int)eStatus.WAIT_EQUIP_ITEM]					= UpdateWaitEquipItem;
		m_update_main[(int)eStatus.REQUEST_EQUIP_ITEM_OUT]			= UpdateRequestEquipItemOut;
		m_update_main[(int)eStatus.WAIT_EQUIP_ITEM_OUT]				= UpdateWaitEquipItemOut;
		m_update_main[(int)eStatus.REQUEST_QUEST]					= UpdateRequestQuest;
		m_update_main[(int)eStatus.WAIT_QUEST]						= UpdateWaitQuest;
		m_update_main[(int)eStatus.REQUEST_ITEM_HISTORY]			= UpdateRequestItemHistory;
		m_update_main[(int)eStatus.WAIT_ITEM_HISTORY]				= UpdateWaitItemHistory;
		m_update_main[(int)eStatus.CHECK_ADD_ACHIEVEMENT_PRESENT]	= UpdateCheckAddAchievementPresent;
		m_update_main[(int)eStatus.REQUEST_ADD_ACHIEVEMENT_PRESENT]	= UpdateRequestAddAchievementPresent;
		m_update_main[(int)eStatus.WAIT_ADD_ACHIEVEMENT_PRESENT]	= UpdateWaitAddAchievementPresent;
		m_update_main[(int)eStatus.REQUEST_ACHIEVEMENT_UPDATE]		= UpdateRequestAchievementUpdate;
		m_update_main[(int)eStatus.WAIT_ACHIEVEMENT_UPDATE]			= UpdateWaitAchievementUpdate;		// トロフィ更新
		m_update_main[(int)eStatus.UPDATE_PLAYINGDATE]				= UpdatePlayingDate;	// 累計プレイ日数更新
		m_update_main[(int)eStatus.REQUEST_LOGINBONUS]				= UpdateRequestLoginBonus;		// ログインボーナス
		m_update_main[(int)eStatus.WAIT_LOGINBONUS]					= UpdateWaitLoginBonus;		// ログインボーナス
		m_update_main[(int)eStatus.REQUEST_CHECK_TREASURE]			= UpdateRequestCheckTreasure;	// 宝物最大数チェック
		m_update_main[(int)eStatus.WAIT_CHECK_TREASURE]				= UpdateWaitCheckTreasure;		// 宝物最大数チェック
		m_update_main[(int)eStatus.SET_DATA]						= UpdateSetData;
		m_update_main[(int)eStatus.FADEIN]							= UpdateFadein;
		m_update_main[(int)eStatus.ANIMATION]						= UpdateAnimation;
		m_update_main[(int)eStatus.WAIT]							= UpdateWait;
		m_update_main[(int)eStatus.WAIT_ACHIEVEMENT]				= UpdateWaitAchievement;
		m_update_main[(int)eStatus.DESTROY_ITEM_IN]					= UpdateDestroyItemIn;
		m_update_main[(int)eStatus.DESTROY_ITEM_OUT]				= UpdateDestroyItemOut;
		m_update_main[(int)eStatus.ACHIEVEMENT_IN]					= UpdateAchievementIn;
		m_update_main[(int)eStatus.ACHIEVEMENT_OUT]					= UpdateAchievementOut;
		m_update_main[(int)eStatus.CHECK_NEXT_IN]					= UpdateCheckNextIn;
		m_update_main[(int)eStatus.CHECK_NEXT_OUT]					= UpdateCheckNextOut;
		m_update_main[(int)eStatus.FADEOUT]							= UpdateFadeout;
		m_update_main[(int)eStatus.NETWORK_ERROR]					= UpdateNetworkError;
		m_update_main[(int)eStatus.SUB_WINDOW_BIG_IN]				= UpdateSubWindowBigIn;
		m_update_main[(int)eStatus.SUB_WINDOW_GUEST_OUT]			= UpdateSubWindowGuestOut;
		m_update_main[(int)eStatus.PAYSTAGE]						= UpdatePayStage;
		m_update_main[(int)eStatus.PAYSTAGE_WAIT]					= UpdatePayStageWait;

	}

	//=====================================================================

	void Start()
	{
		// Needs a GameObject named Screen carrying a ScreenManager; the fade steps and scene
		// changes depend on it.
		m_screen = GameObject.Find( "Screen" ).GetComponent( "ScreenManager" ) as ScreenManager;

		m_score_manager		= ScoreManager.GetInstance();
		m_time_manager		= TimeManager.GetInstance();

		m_sound_manager		= SoundManager.GetInstance();
		// The result UI and the sub-window components are looked up on this same GameObject.
		m_ui				= this.GetComponent( "UIBossResultManager" ) as UIBossResultManager;

		m_userdata_manager	= UserDataManager.GetInstance();
		m_achive_manager	= AchievementDataManager.GetInstance();

		// ログインボーナス
		m_login_bonus_api_manager = new LoginBonusAPIManager();
		m_login_bonus_api_manager.Initialize();

		// The destroy-item and payment dialogs below resolve to the same UISubWindowBig instance,
		// so Initialize runs on it twice.
		m_ui_destroy_item	= this.GetComponent( "UISubWindowBig" ) as UISubWindowBig;
		m_ui_destroy_item.Initialize();

		m_ui_payment_dialog = this.GetComponent("UISubWindowBig") as UISubWindowBig;
		m_ui_payment_dialog.Initialize();

		// Connecting indicator and quit dialog are optional here. Many handlers check the
		// indicator for null, but several call EndDisp or StartDispConnecting on it directly.
		m_ui_connecting = this.GetComponent<UIConnecting>();
		if( m_ui_connecting != null )
		{
			m_ui_connecting.Initialize();
		}

		m_ui_quit = this.GetComponent<UIQuit>();
		if( m_ui_quit != null )
		{
			m_ui_quit.Initialize();
		}

		// The raid flag chooses which result report runs first. Both paths converge at
		// REQUEST_LEVEL_UP.
		if( m_score_manager.NextRaidBoss )
		{
			m_status = eStatus.REQUEST_RAID_BOSS_RESULT;
		}
		else
		{
			m_status = eStatus.REQUEST_STAGE_BOSS_RESULT;
		}
		// No achievement window is pending until the achievement step runs.
		m_is_get_achievement = false;

		// Called on every entry to the scene, before any result is reported.
		m_score_manager.SetIsLoseTipsVisible();
	}

	//=====================================================================
	
	void Update () 
	{
		// 終了警告中なら、メイン
		if( m_ui_quit.UpdateQuit() )
		{
			// While the quit warning is open, neither the state handler nor the payment polling
			// runs this frame.
			return;
		}

		// Runs the current state's handler. A state change made inside it takes effect from the
		// next frame.
		m_update_main[(int)m_status]();

		// Runs every frame whatever the state, so a pending paid-stage check or a payment result
		// is handled even while m_status is WAIT or a dialog state.
		updateLevelIfPay();
		
	}

	//====================================================================
	void UpdateRequestStageBossResult()
	{
		// Builds the stage boss report from ScoreManager and GameDataManager values. Members send
		// it; guests only store it. Either way the state moves to WAIT_STAGE_BOSS_RESULT.
		string user_id = m_userdata_manager.UserID;

		m_result_stage_boss_api			= new resultStageBoss();
		GameDataManager gameData			= GameDataManager.GetInstance();
		resultStageBoss.requestData data	= new resultStageBoss.requestData();

		// A boss HP of zero or below counts as a kill throughout this class.
		int remain_hp = m_score_manager.GetBossHp(m_score_manager.StageNum);

		data.userId			= user_id;
		data.mobileId		= UserDataManager.GetInstance().MobileID;	// mobileID
		data.guildId		= m_userdata_manager.GuildID;
		data.bossId			= m_score_manager.BattleStageBossID;
		data.stageId		= (uint)m_score_manager.StageNum;
		data.areaId			= (uint)m_score_manager.AreaNum;
		data.level			= (uint)m_score_manager.StageLevel;
		// The unsigned field cannot hold a negative HP, so overkill is clamped. For example, a
		// remaining HP of -20 is sent as 0, which also selects resultValue 5 below.
		data.restBossHP		= (uint)( remain_hp >= 0 ? remain_hp : 0 );
		data.bombUseCount	= gameData.BombUseCount;
		data.winGM			= (uint)m_score_manager.GameMoney;
		data.winExp			= (uint)m_score_manager.Experience;
		data.winGuildPoint	= (uint)m_score_manager.GuildPoint;
		data.clearTime			= (uint)m_score_manager.ClearTimeServer;
		// resultValue is 5 only when the clamped HP is 0; any surviving boss sends 0.
		if( data.restBossHP == 0 )
		{
			data.resultValue = 5;
		}
		else
		{
			data.resultValue = 0;
		}

		// クリア状態の保存
		m_clear_status = m_userdata_manager.GetClearStatus(m_score_manager.StageNum, m_score_manager.AreaNum, m_score_manager.StageLevel);

		// Members send the report now. For guests, the stored request is turned into a response
		// later by GuestUserDataManager.UpdateBossResult in the wait state. The clear status read
		// above was captured before any update, for UpdateSetData.
		if(GameDataManager.GetInstance().MembershipFlag) {
			m_result_stage_boss_api.request( data );
		}
		else {
			//ゲストはここで受け取ったデータを配列に格納しておくだけにする
			GuestUserDataManager.GetInstance().BossResultRequest = data;
		}

		// The connecting indicator is shown only for members, matching the only case where a
		// request is actually in flight.
		m_status = eStatus.WAIT_STAGE_BOSS_RESULT;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}
	
	//=====================================================================
	void UpdateWaitStageBossResult()
	{
		// Waits for any score save in progress to finish before the result is processed.
		if( SaveDataManager.GetInstance().IsSavingScore() ){ return; }

		bool is_complete = false;

		// For members, the step is complete once the API finishes without error. Guests are
		// complete at once, since there is no request to wait for.
		if(GameDataManager.GetInstance().MembershipFlag) {
			if( !m_result_stage_boss_api.isComplete() ){ return; }

			if( m_result_stage_boss_api.isError() )
			{
				CustomDebug.Log("fail StageBossResult ["+m_result_stage_boss_api.GetErrorCode+"] : "+m_result_stage_boss_api.GetErrorMessage);
				
				m_error_code		= m_result_stage_boss_api.GetErrorCode;
				m_error_mes			= m_result_stage_boss_api.GetErrorMessage;
				// A retry re-enters the request state, which rebuilds and resends the whole
				// report.
				m_retry_status		= eStatus.REQUEST_STAGE_BOSS_RESULT;
				m_status			= eStatus.NETWORK_ERROR;
				
				m_ui_connecting.EndDisp();
			}
			else {
				is_complete = true;
			}
		}
		else {
			is_complete = true;
		}
		// Both member and guest data arrive as the same response type, so the code after this
		// point is shared.
		if(is_complete) {
			resultStageBoss.responseData data;
			if(GameDataManager.GetInstance().MembershipFlag) {
				data = m_result_stage_boss_api.getResponse();
			}
			else {
				data = GuestUserDataManager.GetInstance().UpdateBossResult();
				
				// The guest result is saved right after it is produced, before any further step
				// runs.
				GuestUserDataManager.GetInstance().Save( true );
			}
			
			// The remaining boss time, yell count, level-up flag and remaining play time come from
			// the response and feed UpdateSetData and the less-time check in ClickButton.
			m_boss_battle_time			= (float)data.restBossTime;
			m_yell_count				= (int)data.yellCount;
			m_score_manager.LevelUpFlag	= data.isUpLevel;
			m_time_manager.SetTime( (float)data.restTime );

			int remain_hp = m_score_manager.GetBossHp(m_score_manager.StageNum);
			// A killed boss records RANK_S for this stage, area and level. m_clear_status still
			// holds the status from before this update.
			if( remain_hp <= 0) {
				m_userdata_manager.SetClearStatus(m_score_manager.StageNum, m_score_manager.AreaNum, m_score_manager.StageLevel, UserDataManager.eClearStatus.RANK_S);
			}
			
			// The saved score is deleted only after a successful report. OnGUI also deletes it
			// when this step is skipped.
			SaveDataManager.GetInstance().DeleteScore();
			// Both boss paths continue with the level-up present step.
			m_status = eStatus.REQUEST_LEVEL_UP;
			
			if( m_ui_connecting != null ){
				m_ui_connecting.EndDisp();
			}
		}
	}
	
	//=====================================================================
	void UpdateRequestRaidBossResult()
	{
		// Builds the raid boss report. Unlike the stage path, it always calls the API and never
		// stores a guest copy.
		string user_id = m_userdata_manager.UserID;

		GameDataManager gameData			= GameDataManager.GetInstance();
		int remain_hp = m_score_manager.GetBossHp(m_score_manager.StageNum);
		int boss_max_hp = m_score_manager.GetBossFirstHp(m_score_manager.StageNum);
		
		m_result_raid_boss_api				= new resultRaidBoss();
		resultRaidBoss.requestData data		= new resultRaidBoss.requestData();
		
		data.userId			= user_id;
		data.mobileId		= UserDataManager.GetInstance().MobileID;	// mobileID
		data.uniqueId		= m_score_manager.BattleStageRaidBossID;
		// isKilled is sent as the character '1' or '0', not as a boolean.
		data.isKilled		= ( 0 >= remain_hp ) ? '1' : '0';
		data.elapsedTime	= (uint)m_score_manager.ClearTimeServer;
		// Damage is first HP minus remaining HP, floored at 0. Example: first HP 1000 and
		// remaining 250 gives 750; a remaining HP of -50 gives 1050.
		int giveDamage = (boss_max_hp - remain_hp);
		if( 0 < giveDamage ) {
			data.damage			= (uint)giveDamage;
		}else {
			data.damage			= 0;
		}
		data.bombUseCount	= gameData.BombUseCount;
		
		m_result_raid_boss_api.request( data );

		m_status = eStatus.WAIT_RAID_BOSS_RESULT;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}
	
	//=====================================================================
	void UpdateWaitRaidBossResult()
	{
		// Like the stage path, this waits for any score save to finish before polling the API.
		if( SaveDataManager.GetInstance().IsSavingScore() ){ return; }

		if( !m_result_raid_boss_api.isComplete() ){ return; }
		
		if( m_result_raid_boss_api.isError() )
		{
			CustomDebug.Log("fail RaidBossResult ["+(eErrorCode)m_result_raid_boss_api.GetErrorCode+"] : "+m_result_raid_boss_api.GetErrorMessage);
			
			m_error_code		= m_result_raid_boss_api.GetErrorCode;
			m_error_mes			= m_result_raid_boss_api.GetErrorMessage;
			// Retrying resends the full raid report from current ScoreManager values.
			m_retry_status		= eStatus.REQUEST_RAID_BOSS_RESULT;
			m_status			= eStatus.NETWORK_ERROR;
			
			m_ui_connecting.EndDisp();
		}
		else {
			// For raids, the server supplies the money, experience and guild point rewards, which
			// overwrite the ScoreManager values that UpdateSetData later displays.
			resultRaidBoss.responseData data = m_result_raid_boss_api.getResponse();
			
			m_boss_battle_time          = (float)data.restBossTime;
			m_score_manager.GameMoney   = (int)data.winGM;
			m_score_manager.Experience  = (int)data.winExp;
			m_score_manager.GuildPoint  = (int)data.winGuildPoint;
			// The level-up flag arrives as a character; only '1' counts as true.
			m_score_manager.LevelUpFlag = (data.isUpLevel == '1') ? true : false;
			m_time_manager.SetTime( (float)data.restTime );

			// 復帰用のデータ破棄
			SaveDataManager.GetInstance().DeleteScore();
			
			// The connecting indicator is closed below on both the success and error paths.
			m_status = eStatus.REQUEST_LEVEL_UP;
		}
		
		if( m_ui_connecting != null ){
			m_ui_connecting.EndDisp();
		}
	}

	//====================================================================
	void UpdateRequestLevelUp()
	{
		// 全レベルアップ時、レベルアッププレゼント
		if( GameDataManager.GetInstance().MembershipFlag && m_score_manager.LevelUpFlag )
		{
			// When a member levels up, one fixed present entry with item type 5 is requested under
			// the present ID passed below.
			itemDataList[] present_data = new itemDataList[]
			{
				new itemDataList() { itemType=5, itemId="BOX00001", itemCount=1 }
			};

			m_add_present_api = new addPresent();
			// The count argument is taken from the array length, so it stays correct if entries
			// are added.
			m_add_present_api.request(	m_userdata_manager.UserID, "PRE00028", (uint)present_data.Length, present_data );
			m_ui_connecting.StartDispConnecting();
			m_status = eStatus.WAIT_LEVEL_UP;
		}
		else
		{
			// Guests, and members without a level-up, skip straight to the helper step.
			m_status = eStatus.REQUEST_USED_HELPER;
		}
	}
		
	// 全レベルアップ時、レベルアッププレゼント
	//====================================================================
	void UpdateWaitLevelUp()
	{
		// Once the call finishes, the indicator closes before the error check, so it is closed on
		// both outcomes.
		if( !m_add_present_api.isComplete() ){ return; };

		m_ui_connecting.EndDisp();
		if( m_add_present_api.isError() )
		{
			m_error_code		= m_add_present_api.GetErrorCode;
			m_error_mes			= m_add_present_api.GetErrorMessage;
			// A retry sends the present request again.
			m_retry_status		= eStatus.REQUEST_LEVEL_UP;
			m_status			= eStatus.NETWORK_ERROR;
			
			CustomDebug.Log( "[E] addPresent:"+m_error_code );
			return;
		}

		m_status = eStatus.REQUEST_USED_HELPER;

		CustomDebug.Log( "Result : LevelUp" );
	}

	//====================================================================
	void UpdateRequestUsedHelper()
	{
		// The helper step is skipped for guests, when no helper was used, and when the helper ID
		// is empty. Any one of these is enough.
		if( !GameDataManager.GetInstance().MembershipFlag || GameDataManager.GetInstance().HelperUseCount==0 || GameDataManager.GetInstance().HelperID.Length==0 )
		{
			m_status = eStatus.REQUEST_EQUIP_ITEM;
			return;
		}

		UserDataManager curUserDataManager = UserDataManager.GetInstance();

		string user_id = curUserDataManager.UserID;
		
		m_used_helper_api = new writeUsedHelper();
		m_used_helper_api.request( user_id, GameDataManager.GetInstance().HelperID );
		
		m_status = eStatus.WAIT_USED_HELPER;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}

	//====================================================================
	void UpdateWaitUsedHelper()
	{
		// Nothing happens until the write finishes; both outcomes then close the indicator.
		if( m_used_helper_api.isComplete() ) {
			if( ! m_used_helper_api.isError() )
			{
				m_status = eStatus.REQUEST_EQUIP_ITEM;
				CustomDebug.Log( "Result : UsedHelper" );
			}
			else
			{
				eErrorCode check_error = (eErrorCode)m_used_helper_api.GetErrorCode;
				
				CustomDebug.Log( ("fail UsedHelper:"+check_error)  );
				
				m_error_code		= m_used_helper_api.GetErrorCode;
				m_error_mes			= m_used_helper_api.GetErrorMessage;
				m_retry_status		= eStatus.REQUEST_USED_HELPER;
				m_status			= eStatus.NETWORK_ERROR;
			}
			
			if( m_ui_connecting != null )
			{
				m_ui_connecting.EndDisp();
			}
		}
	}
	
	//====================================================================
	void UpdateRequestEquipItem()
	{
		// Sends the durability of every equipped item and records any item whose durability has
		// run out. Guns fill the first slots, then one sword and one armor entry follow, and
		// broken items are removed from the equipment data.
		string user_id = m_userdata_manager.UserID;

		if( m_list_destroy_item == null )
		{
			m_list_destroy_item = new List<DestroyItemInfo>();
		}

		GameDataManager gameData = GameDataManager.GetInstance();
		
		// The count starts at 2 for the sword and armor, plus one per non-empty gun slot. For
		// example, two guns gives num = 4 and the slots [gun, gun, sword, armor].
		uint num = 2;
		if( gameData.EquipData.EquipGunId0 != string.Empty ) { num++; }
		if( gameData.EquipData.EquipGunId1 != string.Empty ) { num++; }
		if( gameData.EquipData.EquipGunId2 != string.Empty ) { num++; }
		
		// Next free array slot. Despite the name, it keeps advancing through the sword entry too.
		int index_normalize_gun = 0;
		// Marks broken guns so their slots can be cleared after all guns are processed.
		bool[] is_gun_destroy = new bool[3];
		is_gun_destroy[0] = false;
		is_gun_destroy[1] = false;
		is_gun_destroy[2] = false;
		
		equipData item_data = gameData.EquipData;
		
		durabilitySetData[] item = new durabilitySetData[num];
		if( gameData.EquipData.EquipGunId0 != string.Empty )
		{
			item[index_normalize_gun] = new durabilitySetData();
			item[index_normalize_gun].itemType		= 0;
			item[index_normalize_gun].itemId		= item_data.EquipGunId0;
			item[index_normalize_gun].index			= 0;
			// Durability arrays are indexed by how many earlier slots hold the same gun ID. The
			// first slot therefore always reads index 0.
			item[index_normalize_gun].durability	= item_data.GunDurability0[ 0 ];
			if( item[index_normalize_gun].durability <= 0 && item[index_normalize_gun].itemId != "GUN00000" )
			{
				m_list_destroy_item.Add( new DestroyItemInfo( item[index_normalize_gun].itemType, item[index_normalize_gun].itemId ) );
				is_gun_destroy[0] = true;
			}
			index_normalize_gun++;
		}
		if( gameData.EquipData.EquipGunId1 != string.Empty ) { 
			item[index_normalize_gun] = new durabilitySetData();
			item[index_normalize_gun].itemType		= 0;
			item[index_normalize_gun].itemId		= item_data.EquipGunId1;
			item[index_normalize_gun].index			= 0;
			// When the same gun ID is equipped twice, the second copy reads the next durability
			// entry.
			if( item_data.EquipGunId1 == item_data.EquipGunId0 ) { item[index_normalize_gun].index++; }
			item[index_normalize_gun].durability	= item_data.GunDurability1[ item[index_normalize_gun].index ];
			if( item[index_normalize_gun].durability <= 0 && item[index_normalize_gun].itemId != "GUN00000" )
			{
				m_list_destroy_item.Add( new DestroyItemInfo( item[index_normalize_gun].itemType, item[index_normalize_gun].itemId ) );
				is_gun_destroy[1] = true;
			}
			index_normalize_gun++;
		}
		if( gameData.EquipData.EquipGunId2 != string.Empty ) { 
			item[index_normalize_gun] = new durabilitySetData();
			item[index_normalize_gun].itemType		= 0;
			item[index_normalize_gun].itemId		= item_data.EquipGunId2;
			item[index_normalize_gun].index			= 0;
			// Each earlier slot with the same ID adds one. If all three slots hold one ID, the
			// third reads index 2; if only slots 1 and 2 match, it reads index 1.
			if( item_data.EquipGunId2 == item_data.EquipGunId0 ) { item[index_normalize_gun].index++; }
			if( item_data.EquipGunId2 == item_data.EquipGunId1 ) { item[index_normalize_gun].index++; }
			item[index_normalize_gun].durability	= item_data.GunDurability2[ item[index_normalize_gun].index ];
			if( item[index_normalize_gun].durability <= 0 && item[index_normalize_gun].itemId != "GUN00000" )
			{
				m_list_destroy_item.Add( new DestroyItemInfo( item[index_normalize_gun].itemType, item[index_normalize_gun].itemId ) );
				is_gun_destroy[2] = true;
			}
			index_normalize_gun++;
		}

		// The sword entry takes the slot right after the last gun. A broken sword is replaced by
		// SWD00000 instead of being left empty.
		item[index_normalize_gun] = new durabilitySetData();
		item[index_normalize_gun].itemType		= 1;
		item[index_normalize_gun].itemId		= item_data.EquipSwordId0;
		item[index_normalize_gun].index			= 0;
		item[index_normalize_gun].durability	= item_data.SwordDurability0[ 0 ];
		// Items whose ID equals the fixed SWD00000, GUN00000 or GRD00000 ID for their slot are
		// never listed as destroyed, whatever their durability.
		if( item[index_normalize_gun].durability <= 0 && item[index_normalize_gun].itemId != "SWD00000" )
		{
			m_list_destroy_item.Add( new DestroyItemInfo( item[index_normalize_gun].itemType, item[index_normalize_gun].itemId ) );
			item_data.EquipSwordId0 = "SWD00000";
		}
		index_normalize_gun++;

		item[index_normalize_gun] = new durabilitySetData();
		item[index_normalize_gun].itemType		= 2;
		item[index_normalize_gun].itemId		= item_data.EquipArmorId0;
		item[index_normalize_gun].index			= 0;
		item[index_normalize_gun].durability	= item_data.ArmorDurability0[ 0 ];
		// The armor entry fills the last slot, index num - 1, and a broken armor is replaced by
		// GRD00000.
		if( item[index_normalize_gun].durability <= 0 && item[index_normalize_gun].itemId != "GRD00000" )
		{
			m_list_destroy_item.Add( new DestroyItemInfo( item[index_normalize_gun].itemType, item[index_normalize_gun].itemId ) );
			item_data.EquipArmorId0 = "GRD00000";
		}

		// Gun slots are cleared only now, because the duplicate-ID comparisons above still need
		// the original IDs.
		if( is_gun_destroy[0] ) { item_data.EquipGunId0 = string.Empty; }
		if( is_gun_destroy[1] ) { item_data.EquipGunId1 = string.Empty; }
		if( is_gun_destroy[2] ) { item_data.EquipGunId2 = string.Empty; }
		
		// Members send the durabilities; guests apply the equipment data and durabilities locally
		// and save at once.
		if(GameDataManager.GetInstance().MembershipFlag) {
			m_equip_item_api = new setEquipItemDurability();
			m_equip_item_api.request(	user_id, num, item );
		}
		else {
			GuestUserDataManager.GetInstance().UpdateEquip( item_data, item );
			
			GuestUserDataManager.GetInstance().Save( true );
		}
		
		m_status = eStatus.WAIT_EQUIP_ITEM;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}
	
	//====================================================================
	void UpdateWaitEquipItem()
	{
		// Guests have no request to wait on. They go straight to the item history state, which in
		// turn sends them on to the treasure check.
		if(!GameDataManager.GetInstance().MembershipFlag) {
			m_status		= eStatus.REQUEST_ITEM_HISTORY;
			CustomDebug.Log( "Result : EquipItem" );
			return;
		}
		if( !m_equip_item_api.isComplete() ){ return; }
		
		if( m_equip_item_api.isError() )
		{
			m_error_code		= m_equip_item_api.GetErrorCode;
			m_error_mes			= m_equip_item_api.GetErrorMessage;
			m_retry_status		= eStatus.REQUEST_EQUIP_ITEM;
			m_status			= eStatus.NETWORK_ERROR;
			
			CustomDebug.Log("fail EquipItem ["+m_equip_item_api.GetErrorCode+"] : "+m_equip_item_api.GetErrorMessage);
		}
		else {
			
			// If anything broke, the updated loadout must be sent with the equip API before the
			// quest step. Otherwise the quest step follows directly.
			if( IsExistDestroyItem() )
			{
				m_status		= eStatus.REQUEST_EQUIP_ITEM_OUT;
			}
			else
			{
				m_status		= eStatus.REQUEST_QUEST;
			}
			
			CustomDebug.Log( "Result : EquipItem" );
			
			if( m_ui_connecting != null )
			{
				m_ui_connecting.EndDisp();
			}
		}
	}

	//====================================================================
	void UpdateRequestEquipItemOut()
	{
		// Sends the equipment as it is after UpdateRequestEquipItem cleared broken guns and
		// replaced a broken sword or armor.
		UserDataManager curUserDataManager = UserDataManager.GetInstance();

		string user_id = curUserDataManager.UserID;
		
		m_change_item_api = new equipItem();
		
		equipData data = GameDataManager.GetInstance().EquipData;
		
		m_change_item_api.request(	user_id, data.GunSlotCount, data.EquipSwordId0, data.EquipArmorId0,
		                          data.EquipGunId0, data.EquipGunId1, data.EquipGunId2 );
		
		m_status = eStatus.WAIT_EQUIP_ITEM_OUT;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}
	
	//====================================================================
	void UpdateWaitEquipItemOut()
	{
		// The indicator closes before the error check, so both outcomes close it.
		if( !m_change_item_api.isComplete() ){ return; }
		
		if( m_ui_connecting != null )
		{
			m_ui_connecting.EndDisp();
		}
		if( m_change_item_api.isError() )
		{
			CustomDebug.Log( "[E] equipItem : "+m_change_item_api.GetErrorCode);
			
			m_error_code		= m_change_item_api.GetErrorCode;
			m_error_mes			= m_change_item_api.GetErrorMessage;
			m_retry_status		= eStatus.REQUEST_EQUIP_ITEM_OUT;
			m_status			= eStatus.NETWORK_ERROR;

			return;
		}

		m_status = eStatus.REQUEST_QUEST;

		CustomDebug.Log( "Result : EquipItemOut" );
	}

	//====================================================================
	void UpdateRequestQuest()
	{
		// Quest progress is reported only for members.
		if( !GameDataManager.GetInstance().MembershipFlag ) {
			m_status = eStatus.REQUEST_ITEM_HISTORY;
			return;
		}

		UserDataManager curUserDataManager = UserDataManager.GetInstance();

		string user_id = curUserDataManager.UserID;
		
		// Six progress targets with types 0 to 5, filled from the ScoreManager counters;
		// targetListCount below must match this length.
		updateQuest.targetList[] target_list_data = new updateQuest.targetList[6];
		target_list_data[0] = new updateQuest.targetList();
		target_list_data[0].targetType			= 0;
		target_list_data[0].progressCount		= m_score_manager.CountEnemy;
		target_list_data[1] = new updateQuest.targetList();
		target_list_data[1].targetType			= 1;
		target_list_data[1].progressCount		= m_score_manager.CountSkeleton;
		target_list_data[2] = new updateQuest.targetList();
		target_list_data[2].targetType			= 2;
		target_list_data[2].progressCount		= m_score_manager.CountBat;
		target_list_data[3] = new updateQuest.targetList();
		target_list_data[3].targetType			= 3;
		target_list_data[3].progressCount		= m_score_manager.CountTreasure;
		target_list_data[4] = new updateQuest.targetList();
		target_list_data[4].targetType			= 4;
		target_list_data[4].progressCount		= m_score_manager.CountQte;
		target_list_data[5] = new updateQuest.targetList();
		target_list_data[5].targetType			= 5;
		target_list_data[5].progressCount		= m_score_manager.CountBarrel;
		
		updateQuest.requestData request_data;
		request_data.userId						= user_id;
		request_data.targetListCount			= 6;
		request_data.targetList					= target_list_data;
		
		m_quest_api = new updateQuest();
		m_quest_api.request( request_data );
		
		m_status = eStatus.WAIT_QUEST;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}
	
	//====================================================================
	void UpdateWaitQuest()
	{
		if( !m_quest_api.isComplete() ){ return; }
		
		if( m_ui_connecting != null )
		{
			m_ui_connecting.EndDisp();
		}
		if( m_quest_api.isError() )
		{
			m_error_code		= m_quest_api.GetErrorCode;
			m_error_mes			= m_quest_api.GetErrorMessage;
			m_retry_status		= eStatus.REQUEST_QUEST;
			m_status			= eStatus.NETWORK_ERROR;
			
			eErrorCode check_error = (eErrorCode)m_quest_api.GetErrorCode;
			
			CustomDebug.Log( "fail Quest:"+check_error );

			return;
		}

		// A response flag adds one to the cleared daily quest count kept by the achievement
		// manager, which feeds the achievement checks that follow.
		if( m_quest_api.getResponse().isAchievementEdge ) 
		{
			m_achive_manager.ClearDailyQuestNum++;
		}

		m_status = eStatus.REQUEST_ITEM_HISTORY;
		
		CustomDebug.Log( "Result : Quest" );
	}
	
	//====================================================================
	void UpdateRequestItemHistory()
	{
		// Guests skip item history and the whole achievement, playing-date and login-bonus chain,
		// going straight to the treasure check.
		if( !GameDataManager.GetInstance().MembershipFlag ) {
			m_status = eStatus.REQUEST_CHECK_TREASURE;
			return;
		}

		UserDataManager curUserDataManager = UserDataManager.GetInstance();

		string user_id = curUserDataManager.UserID;
		
		// Fresh API objects per request, so a retry after an error starts all four lookups again.
		m_gun_history_api = new getItemHistoryListFromType();
		m_swd_history_api = new getItemHistoryListFromType();
		m_grd_history_api = new getItemHistoryListFromType();
		m_trs_history_api = new getItemHistoryListFromType();

		m_gun_history_api.request(		user_id, 0 );
		m_swd_history_api.request(		user_id, 1 );
		m_grd_history_api.request(		user_id, 2 );
		// Item types 0, 1 and 2 are summed as equipment below, and type 4 is counted separately as
		// artifacts.
		m_trs_history_api.request(		user_id, 4 );
		
		m_status = eStatus.WAIT_ITEM_HISTORY;
		if(m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag) {
			m_ui_connecting.StartDispConnecting();
		}
	}

	//====================================================================
	void UpdateWaitItemHistory()
	{
		// Counts are read only when all four lookups have finished, in one frame.
		if( m_gun_history_api.isComplete() && m_swd_history_api.isComplete() && m_grd_history_api.isComplete() && m_trs_history_api.isComplete() )
		{
			int num_equip = 0, num_artifact = 0, num_output = 0;

			// Each count is -1 on error. Example: 3 guns, 2 swords, 1 armor and 4 type-4 items
			// give num_equip 6 and num_artifact 4.
			num_output = GetItemHistoryCount( m_gun_history_api );
			if( num_output != -1 ) { num_equip += num_output; }
			else {
				eErrorCode check_error = (eErrorCode)m_gun_history_api.GetErrorCode;
				
				CustomDebug.Log( "fail GunHistory:"+check_error );
				m_error_code		= m_gun_history_api.GetErrorCode;
				m_error_mes			= m_gun_history_api.GetErrorMessage;
				m_retry_status		= eStatus.REQUEST_ITEM_HISTORY;
				m_status			= eStatus.NETWORK_ERROR;
			}

			num_output = GetItemHistoryCount( m_swd_history_api );
			if( num_output != -1 ) { num_equip += num_output; }
			else {
				eErrorCode check_error = (eErrorCode)m_swd_history_api.GetErrorCode;
				
				CustomDebug.Log( "fail SwdHistory:"+check_error );
				m_error_code		= m_swd_history_api.GetErrorCode;
				m_error_mes			= m_swd_history_api.GetErrorMessage;
				m_retry_status		= eStatus.REQUEST_ITEM_HISTORY;
				m_status			= eStatus.NETWORK_ERROR;
			}
			
			num_output = GetItemHistoryCount( m_grd_history_api );
			if( num_output != -1 ) { num_equip += num_output; }
			else {
				eErrorCode check_error = (eErrorCode)m_grd_history_api.GetErrorCode;
				
				CustomDebug.Log( "fail GrdHistory:"+check_error );
				m_error_code		= m_grd_history_api.GetErrorCode;
				m_error_mes			= m_grd_history_api.GetErrorMessage;
				m_retry_status		= eStatus.REQUEST_ITEM_HISTORY;
				m_status			= eStatus.NETWORK_ERROR;
			}

			num_output = GetItemHistoryCount( m_trs_history_api );
			if( num_output != -1 ) { num_artifact += num_output; }
			else {
				eErrorCode check_error = (eErrorCode)m_trs_history_api.GetErrorCode;
				
				CustomDebug.Log( "fail TrsHistory:"+check_error );
				m_error_code		= m_trs_history_api.GetErrorCode;
				m_error_mes			= m_trs_history_api.GetErrorMessage;
				m_retry_status		= eStatus.REQUEST_ITEM_HISTORY;
				m_status			= eStatus.NETWORK_ERROR;
			}

			if( m_ui_connecting != null )
			{
				m_ui_connecting.EndDisp();
			}

			// Any failed lookup sets NETWORK_ERROR, and the error code and message of the last
			// failure checked remain. The totals are stored only when all four succeeded.
			if( m_status != eStatus.NETWORK_ERROR )
			{
				m_achive_manager.GetEquipNum = num_equip;
				m_achive_manager.GetArtifactNum = num_artifact;

				m_status = eStatus.CHECK_ADD_ACHIEVEMENT_PRESENT;

				CustomDebug.Log( "Result : ItemHistory" );
			}
		}
	}
	
	//====================================================================
	void UpdateCheckAddAchievementPresent()
	{
		// Checks which achievements are cleared after this battle, before the acquired list is
		// read in the next state.
		m_achive_manager.CheckClearAchievementInResult();

		m_status = eStatus.REQUEST_ADD_ACHIEVEMENT_PRESENT;
	}

	//====================================================================
	void UpdateRequestAddAchievementPresent()
	{
		m_api_set_acv = new setAchievementList();

		// Read before the update data is copied, so m_acq_achive_info reflects achievements gained
		// in this result.
		m_acq_achive_info = m_achive_manager.GetAcquisitionAchievementInfo();

		// Any acquired achievement means an achievement window is shown before leaving the scene.
		uint acv_num = (uint)m_acq_achive_info.achieve_count;
		if( acv_num > 0 )
		{
			m_is_get_achievement = true;
		}
		else
		{
			m_is_get_achievement = false;
		}


		m_achive_manager.CopyAchievementDataToUpdateAchievementData();

		setAchievementList.requestData data = new setAchievementList.requestData();
		data.userId = UserDataManager.GetInstance().UserID;
		// Sends 31 entries, one for each eAcievementType value from 0 to 30, in enum order.
		data.list = new setAchievementList.achievementData[ 31 ];
		for( int i = 0; i < 31; ++i )
		{
			setAchievementList.achievementData tempAchivData = m_achive_manager.GetUpdateAchievementData( (AchievementDataManager.eAcievementType)i );
			data.list[ i ] = tempAchivData;
		}

		m_api_set_acv.request( data );

		// The request is sent whatever the membership flag; only the indicator depends on it.
		if( m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag )
		{
			m_ui_connecting.StartDispConnecting();
		}

		m_status = eStatus.WAIT_ADD_ACHIEVEMENT_PRESENT;
	}

	//====================================================================
	void UpdateWaitAddAchievementPresent()
	{
		if( !m_api_set_acv.isComplete() ){ return; }

		m_ui_connecting.EndDisp();
		if( m_api_set_acv.isError() )
		{
			m_error_code		= m_api_set_acv.GetErrorCode;
			m_error_mes			= m_api_set_acv.GetErrorMessage;
			m_retry_status		= eStatus.REQUEST_ADD_ACHIEVEMENT_PRESENT;
			m_status			= eStatus.NETWORK_ERROR;
			
			eErrorCode check_error = (eErrorCode)m_api_set_acv.GetErrorCode;
			
			CustomDebug.Log( "fail UpdateWaitAddAchievementPresent:"+check_error  );
			
			return;
		}

		// Marks the present step complete in the manager, then prepares the batched update that
		// the next states run.
		m_achive_manager.SetAddPresentComplete();

		CustomDebug.Log( "Result : AddAchievementPresent" );


		m_status = eStatus.REQUEST_ACHIEVEMENT_UPDATE;

		m_achive_manager.InitSetAchievementAPIBossResult();
	}

	//====================================================================
	void UpdateRequestAchievementUpdate()
	{
		// Starts one batch of the achievement update API. The wait state loops back here until the
		// manager reports all batches done.
		m_achive_manager.StartSetAchievementAPI();

		m_status = eStatus.WAIT_ACHIEVEMENT_UPDATE;
		if( m_ui_connecting != null && GameDataManager.GetInstance().MembershipFlag )
		{
			m_ui_connecting.StartDispConnecting();
		}
	}

	//====================================================================
	void UpdateWaitAchievementUpdate()
	{
		if( m_achive_manager.IsCompleteSetAchievementAPI() )
		{
			if( !m_achive_manager.IsErrorSetAchievementAPI() )
			{
				// A finished batch either ends the loop or sends the state back to request the
				// next batch.
				if( m_achive_manager.IsCompleteAllSetAchievementAPI() )
				{
					m_status = eStatus.UPDATE_PLAYINGDATE;
					CustomDebug.Log( "Result : AchievementUpdate" );	
				}
				else
				{
					m_status = eStatus.REQUEST_ACHIEVEMENT_UPDATE;
				}
			}
			else
			{
				// This failure has no API error code of its own, so a fixed code and a message
				// with the manager's status are shown instead.
				m_error_code = 1610678276;
				m_error_mes = "SetAchievementAPI Error:Status = " + m_achive_manager.GetStatusSetAchievementAPI();
				m_retry_status		= eStatus.REQUEST_ACHIEVEMENT_UPDATE;
				m_status			= eStatus.NETWORK_ERROR;

				CustomDebug.Log( "fail AchievementUpdate:" );
			}
		}
	}

	//====================================================================
	void UpdatePlayingDate()
	{
		// The manager is advanced on every frame spent in this state and then polled; this state
		// has no separate request step.
		m_playingdate_api_mgr.UpdatePlayingDate();

		if( m_playingdate_api_mgr.IsCompleteUpdatePlayingDate() )
		{
			m_status = eStatus.REQUEST_LOGINBONUS;

			CustomDebug.Log( "Result : UpdatePlayingDate" );
		}
		else if( m_playingdate_api_mgr.IsErrorUpdatePlayingDate() )
		{
			eErrorCode check_error = (eErrorCode)m_playingdate_api_mgr.GetErrorCode();
			
			CustomDebug.Log( "fail UpdatePlayingDate ErrorCode:"+check_error );
			
			m_error_code		= m_playingdate_api_mgr.GetErrorCode();
			m_error_mes			= m_playingdate_api_mgr.GetErrorMessage();
			m_retry_status		= eStatus.UPDATE_PLAYINGDATE;
			
			// The manager is restarted before the retry state is entered, so the retry begins a
			// new update instead of reading the failed one.
			m_playingdate_api_mgr.ReStart();
			
			m_status			= eStatus.NETWORK_ERROR;
			
			if( m_ui_connecting != null )
			{
				m_ui_connecting.EndDisp();
			}
		}
	}

	
	//====================================================================
	void UpdateRequestLoginBonus()
	{
		// ログインボーナス
		m_login_bonus_api_manager.UpdateLoginBonus();

		// Like the playing-date step, the manager is advanced every frame. Once it completes or
		// fails, the outcome is judged in WAIT_LOGINBONUS.
		if( m_login_bonus_api_manager.IsCompleteUpdateLoginBonus() || m_login_bonus_api_manager.IsErrorUpdateLoginBonus() )
		{
			m_status			= eStatus.WAIT_LOGINBONUS;
			if( m_ui_connecting != null )
			{
				m_ui_connecting.EndDisp();
			}
		}
	}
	
	//====================================================================
	void UpdateWaitLoginBonus()
	{
		// Any state of the manager other than error counts as success here.
		if( !m_login_bonus_api_manager.IsErrorUpdateLoginBonus() )
		{
			m_status = eStatus.REQUEST_CHECK_TREASURE;

			CustomDebug.Log( "Result : Login Bonus" );
		}
		else
		{
			eErrorCode check_error = (eErrorCode)m_login_bonus_api_manager.GetErrorCode();
			
			CustomDebug.Log( "fail Login Bonus:"+check_error );
			
			m_error_code		= m_login_bonus_api_manager.GetErrorCode();
			m_error_mes			= m_login_bonus_api_manager.GetErrorMessage();
			m_retry_status		= eStatus.REQUEST_LOGINBONUS;
			
			m_status			= eStatus.NETWORK_ERROR;
		}
	}
	
	//====================================================================
	void UpdateRequestCheckTreasure()
	{
		// Only members call the API; guests get their answer from GuestUserDataManager in the wait
		// state.
		if(GameDataManager.GetInstance().MembershipFlag) {
			m_treasure_api = new checkTreasureMax();
			
			checkTreasureMax.requestData _req = new checkTreasureMax.requestData();
			
			_req.userId		= UserDataManager.GetInstance().UserID;
			
			m_treasure_api.request( _req );
			
			m_ui_connecting.StartDispConnecting();
		}
		
		m_status = eStatus.WAIT_CHECK_TREASURE;
	}
	
	//====================================================================
	void UpdateWaitCheckTreasure()
	{
		// Guests are complete at once; members wait for the API to finish.
		bool is_complete = false;
		bool is_member = GameDataManager.GetInstance().MembershipFlag;
		if(is_member) {
			if( m_treasure_api.isComplete() ){ is_complete = true; }
		}
		else {
			is_complete = true;
		}

		if(!is_complete) {
			return;
		}

		checkTreasureMax.responseData res;
		if(is_member) {
			if( m_treasure_api.isError() )
			{
				CustomDebug.Log( "[E] checkTreasureMax : "+m_treasure_api.GetErrorCode);

				m_error_code		= m_treasure_api.GetErrorCode;
				m_error_mes			= m_treasure_api.GetErrorMessage;
				m_retry_status		= eStatus.REQUEST_CHECK_TREASURE;
				m_status			= eStatus.NETWORK_ERROR;
				
				m_ui_connecting.EndDisp();

				return;
			}
			res = m_treasure_api.getResponse();
		}
		else {
			// The guest check returns the same response type, so the state test below is shared.
			res = GuestUserDataManager.GetInstance().CheckTreasureMax();
		}
			// State 2 marks the treasure limit as reached, which later blocks the next-area button
			// with a warning.
			m_max_treasure = ( res.state == 2 ) ? true : false;
			
			m_ui_connecting.EndDisp();
			m_status = eStatus.SET_DATA;

			CustomDebug.Log( "Result : checkTreasureMax max:"+m_max_treasure  );
	}


	//====================================================================
	void UpdateSetData()
	{
		// Collects what the result UI shows and chooses the stage or raid layout. This is also the
		// target of the error dialog's skip, so it only reads values that are already set.
		bool is_raid_boss = m_score_manager.NextRaidBoss;
		if( !is_raid_boss )
		{
			// The stage recorded for a later boss retry is -1 when the stage was cleared,
			// otherwise the current stage.
			m_score_manager.BattleStageBossStage = ( m_score_manager.ClearFlag ) ? ( -1 ) : ( m_score_manager.StageNum );
			m_score_manager.AddBattleStageBossTime( m_score_manager.ClearTime );

			bool is_level_up			= m_score_manager.LevelUpFlag;
			bool is_rank_s				= ( m_score_manager.GetBossHp( m_score_manager.StageNum ) <= 0 ) ? true : false;
			int  stage					= m_score_manager.StageNum;
			int  area					= m_score_manager.AreaNum;
			int  level					= m_score_manager.StageLevel;
			bool is_rank_s_limite		= false;
			// Stage 3 is flagged as rank-S-limited, and that flag alone rules out a first-S-rank
			// result.
			if( stage == 3 ) { is_rank_s_limite = true; }

			bool is_first_rank_s		= false;

			// A first S rank needs all of these: a stage other than 3, a killed boss, level 0, no
			// clear status before this battle, and membership.
			if( !is_rank_s_limite && is_rank_s && level == 0 && m_clear_status == UserDataManager.eClearStatus.NONE && GameDataManager.GetInstance().MembershipFlag )
			{
				is_first_rank_s = true;
			}


			float  boss_battle_time		= m_boss_battle_time;
			// The stage layout takes the boss max HP from ScoreManager per stage. The raid layout
			// below uses the raid boss max HP from the raid data.
			int    boss_max_hp			= m_score_manager.GetBossMaxHp( m_score_manager.StageNum );
			int    boss_hp				= m_score_manager.GetBossHp( m_score_manager.StageNum );
			long   get_guild_point		= m_score_manager.GuildPoint;
			int    get_experience		= m_score_manager.Experience;
			int    get_money			= m_score_manager.GameMoney;

			m_ui.SetBossResultData( is_level_up, is_rank_s, is_first_rank_s, is_rank_s_limite, stage, area, level, boss_battle_time, boss_max_hp, boss_hp, get_guild_point, get_experience, get_money, m_yell_count );
			m_ui.SetBossType( UIBossResultManager.eDispBossType.STAGE );
		}
		else
		{
			bool   is_level_up			= m_score_manager.LevelUpFlag;
			bool   is_rank_s			= ( m_score_manager.GetBossHp( m_score_manager.StageNum )  <= 0 ) ? true : false;

			float  boss_battle_time		= m_boss_battle_time;
			int    boss_max_hp			= (int)m_score_manager.BattleStageRaidBossMaxHP;
			int    boss_hp				= m_score_manager.GetBossHp( m_score_manager.StageNum );
			int    get_experience		= m_score_manager.Experience;
			int    get_money			= m_score_manager.GameMoney;
			long    get_guild_point		= m_score_manager.GuildPoint;

			m_ui.SetRaidBossResultData( is_level_up, is_rank_s, boss_battle_time, boss_max_hp, boss_hp, get_experience, get_money, get_guild_point );
			m_ui.SetBossType( UIBossResultManager.eDispBossType.RAID );
		}

		// The fade starts here and UpdateFadein polls it, so the animation state begins only after
		// the screen is visible.
		m_screen.Fadein();
		m_status = eStatus.FADEIN;
	}

	//====================================================================
	void UpdateNetworkError()
	{
	}
	//====================================================================
	void UpdateFadein()
	{
		// Moves on once the screen fade has stopped playing.
		if( !m_screen.IsPlaying() )
		{
			m_status = eStatus.ANIMATION;
		}
	}

	//====================================================================
	void UpdateAnimation()
	{
		// Advances the result animations every frame until all have ended, then waits for buttons.
		m_ui.UpdateAnim();
		
		if( m_ui.IsEndAllAnim() )
		{
			m_status = eStatus.WAIT;
		}
	}
	
	//====================================================================
	void UpdateWait()
	{
	}
	
	//====================================================================
	void UpdateWaitAchievement()
	{
	}

	/// <summary>
	/// Entered from SetDestroyItemProc. Once the window has opened it returns to WAIT, where
	/// ClickButtonDestroyItem accepts Btn_Ok.
	/// </summary>
	void UpdateDestroyItemIn()
	{
		if( m_ui_destroy_item.IsEndInAnim() )
		{
			m_status = eStatus.WAIT;
		}
	}

	/// <summary>
	/// Once the destroy window has closed, an acquired achievement is shown next under the same
	/// button name. Otherwise the stored button's action runs.
	/// </summary>
	void UpdateDestroyItemOut()
	{
		if( m_ui_destroy_item.IsEndOutAnim() )
		{
			if( m_is_get_achievement )
			{
				SetGetAchievementProc( m_btn_name );
			}
			else
			{
				switch( m_btn_name )
				{
				case "Btn_MainMenu":
					GotoMainMenu();
					break;
					
				case "Btn_NexrArea":
					Debug.Log("SceneBossResultController UpdateDestroyItemOut");
					m_status = eStatus.WAIT;
					// Returns to WAIT first, so the result screen stays interactive while
					// updateLevelIfPay polls the paid-stage check.
					checkIfPayment( m_score_manager.StageNum + 1);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Entered from SetGetAchievementProc; waits in WAIT_ACHIEVEMENT, the only state
	/// ClickButtonGetAchievement accepts.
	/// </summary>
	void UpdateAchievementIn()
	{
		if( m_ui_destroy_item.IsEndInAnim() )
		{
			m_status = eStatus.WAIT_ACHIEVEMENT;
		}
	}

	/// <summary>
	/// After the achievement window closes, the stored button action runs. For the next area that
	/// means the paid-stage check.
	/// </summary>
	void UpdateAchievementOut()
	{
		if( m_ui_destroy_item.IsEndOutAnim() )
		{
			switch( m_btn_name )
			{
			case "Btn_MainMenu":
				GotoMainMenu();
				break;
				
			case "Btn_NexrArea":
				Debug.Log("SceneBossResultController UpdateAchievementOut");
				m_status = eStatus.WAIT;
				checkIfPayment( m_score_manager.StageNum + 1);
				break;
			}
		}
	}

	/// <summary>
	/// Used by the max-treasure and low-time warnings. The window opens and control goes back to
	/// WAIT so ClickButtonCheckNext can accept Btn_Ok.
	/// </summary>
	void UpdateCheckNextIn()
	{
		if( m_ui_destroy_item.IsEndInAnim() )
		{
			m_status = eStatus.WAIT;
		}
	}

	/// <summary>
	/// Closing a warning only returns to WAIT, so the next-area action is not taken and the result
	/// screen stays.
	/// </summary>
	void UpdateCheckNextOut()
	{
		if( m_ui_destroy_item.IsEndOutAnim() )
		{
			m_status = eStatus.WAIT;
		}
	}
	
	//====================================================================
	void UpdateFadeout()
	{
		// Waits for the fade-out to end before loading a scene.
		if( !m_screen.IsPlaying() )
		{
			// When a login bonus was obtained, the bonus scene is loaded first, and the intended
			// scene is passed to LoginBonusDataManager so it can follow.
			if( m_login_bonus_api_manager.IsGetLoginBonus() )
			{
				LoginBonusDataManager.GetInstance().PlayingDays	= m_login_bonus_api_manager.GetPlayingDays();
				LoginBonusDataManager.GetInstance().NextScene	= m_next_scene;
				m_next_scene									= "LoginBonus";
			}

			// Achievement checking is reset before any scene change.
			AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_NOTHING;

			Application.LoadLevel( m_next_scene );
		}
	}

	/// <summary>
	/// Returns the number of history entries, or -1 when the API reported an error. The caller only
	/// uses it on completed APIs.
	/// </summary>
	int GetItemHistoryCount( getItemHistoryListFromType i_api )
	{
		if( !i_api.isError() )
		{
			List<itemHistoryData> history = i_api.getResponse();
			return history.Count;
		}

		return -1;
	}

	/// <summary>
	/// Result screen buttons. A button is acted on only in WAIT and while the quit-save window is
	/// closed, so clicks during animations, dialogs or network steps are ignored.
	/// </summary>
	void ClickButton( GameObject obj)
	{
		if( m_status != eStatus.WAIT ){ return; }
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }

		string name = obj.name;
		switch( obj.name )
		{
		case "Btn_MainMenu":
			// For the main menu, broken items are announced first, then achievements; with
			// neither, it leaves directly.
			if( IsExistDestroyItem() )
			{
				SetDestroyItemProc( name );
			}
			else if( m_is_get_achievement )
			{
				SetGetAchievementProc( name );
			}
			else
			{
				GotoMainMenu();
			}
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;
		case "Btn_NexrArea":
			Debug.Log("wo ca lei ! ");
			
			// Checks run in priority order: treasure limit, remaining time under 10, broken items,
			// acquired achievements, and only then the paid-stage check for the next stage.
			if( m_max_treasure )
			{
				SetMaxTreasureProc( name );
			}
			else if( m_time_manager.GetTime() < 10f )
			{
				SetLessTimeProc( name );
			}
			else if( IsExistDestroyItem() )
			{
				SetDestroyItemProc( name );
			}
			else if( m_is_get_achievement )
			{
				SetGetAchievementProc( name );
			}
			else
			{
				Debug.Log("SceneBossResultController ClickButton");
				// StageNum + 1 is the next stage; checkIfPayment either starts a payment check or
				// goes straight to the next area.
				checkIfPayment( m_score_manager.StageNum + 1);
			}

			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Btn_Ok of the destroy window starts its close animation. UpdateDestroyItemOut then carries
	/// out the stored button action.
	/// </summary>
	void ClickButtonDestroyItem( GameObject obj )
	{
		if( m_status != eStatus.WAIT ){ return; }
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }

		switch( obj.name )
		{
		case "Btn_Ok":
			m_ui_destroy_item.ClickButtonOk();
			m_status			= eStatus.DESTROY_ITEM_OUT;
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Accepted only in WAIT_ACHIEVEMENT, the state UpdateAchievementIn leaves the screen in.
	/// </summary>
	void ClickButtonGetAchievement( GameObject obj )
	{
		if( m_status != eStatus.WAIT_ACHIEVEMENT ){ return; }
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }
		
		switch( obj.name )
		{
		case "Btn_Ok":
			m_ui_destroy_item.ClickButtonOk();
			m_status			= eStatus.ACHIEVEMENT_OUT;
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// Closes a warning window. It plays no sound, unlike the other Ok handlers.
	/// </summary>
	void ClickButtonCheckNext( GameObject obj )
	{
		if( m_status != eStatus.WAIT ){ return; }
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }

		switch( obj.name )
		{
		case "Btn_Ok":
			m_ui_destroy_item.ClickButtonOk();
			m_status			= eStatus.CHECK_NEXT_OUT;
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// True only for a created, non-empty list. The list is never emptied in this class, so once an
	/// item broke the destroy window is offered on each button press.
	/// </summary>
	bool IsExistDestroyItem()
	{
		if( m_list_destroy_item != null )
		{
			if( m_list_destroy_item.Count > 0 )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Remembers the button, lists each broken item's name on its own line, opens the window and
	/// points its Ok button at ClickButtonDestroyItem.
	/// </summary>
	void SetDestroyItemProc( string i_name )
	{
		m_btn_name = i_name;

		m_ui_destroy_item.SetText( UISubWindowBig.eMessageType.DESTROY_ITEM );

		ItemDataManager item_manager = ItemDataManager.GetInstance();

		foreach( DestroyItemInfo item in m_list_destroy_item )
		{
			ItemDataBase database = item_manager.GetItemListEntity( (int)item.type, item.id );
			// Items with no entry in ItemDataManager are left out of the text without error.
			if( database == null ) { continue; }
			m_ui_destroy_item.AddText( database.m_name+"\n" );
		}

		m_ui_destroy_item.StartSubBig();
		m_ui_destroy_item.RegistButtonCallbackFunctionDestroyItem();
		m_status = eStatus.DESTROY_ITEM_IN;
	}

	
	//=============================================================
	void SetGetAchievementProc( string i_name )
	{
		m_btn_name = i_name;

		m_ui_destroy_item.SetText( UISubWindowBig.eMessageType.GET_ACHIEVEMENT );
		m_ui_destroy_item.MedalPicON();

		int count = 0;
		// Only the first name becomes the title, while all names are counted. Example: three names
		// gives the first as title and a medal count of 3.
		foreach( string str in m_acq_achive_info.achieve_name )
		{
			if( count == 0 )
			{
				m_ui_destroy_item.SetMedalTitle( str );
			}
			count++;
		}
		m_ui_destroy_item.SetMedalNum( count );

		m_ui_destroy_item.StartSubBig();
		m_ui_destroy_item.RegistButtonCallbackFunctionGetAchievement();

		// The sound plays when the window opens, before the fade-in ends.
		m_sound_manager.PlaySe( SoundManager.eSound.NEW_RECORD );
		m_status = eStatus.ACHIEVEMENT_IN;
	}

	//=============================================================
	void SetMaxTreasureProc( string i_name )
	{
		// Warns that the treasure limit is reached; the window's Ok goes to ClickButtonCheckNext,
		// which only closes it.
		m_btn_name = i_name;

		m_ui_destroy_item.SetText( UISubWindowBig.eMessageType.MORE_TREASURE );
		m_ui_destroy_item.StartSubBigMoreTreasure();
		m_ui_destroy_item.RegistButtonCallbackFunction( "ClickButtonCheckNext" );
		m_status = eStatus.CHECK_NEXT_IN;
	}

	/// <summary>
	/// Same flow as the treasure warning, for a remaining time under 10.
	/// </summary>
	void SetLessTimeProc( string i_name )
	{
		m_btn_name = i_name;
		
		m_ui_destroy_item.SetText( UISubWindowBig.eMessageType.LESS_TIME_RESULT );
		m_ui_destroy_item.StartSubBigLessTimeResult();
		m_ui_destroy_item.RegistButtonCallbackFunction( "ClickButtonCheckNext" );
		m_status = eStatus.CHECK_NEXT_IN;
	}

	/// <summary>
	/// Clears the raid flag so the next battle does not start with a raid result, then fades out;
	/// UpdateFadeout loads MainMenu.
	/// </summary>
	void GotoMainMenu()
	{
		m_status		= eStatus.FADEOUT;
		
		m_next_scene = "MainMenu";

		m_score_manager.NextRaidBoss = false;

		m_screen.Fadeout();
	}
	
	/// <summary>
	/// Sets up the next stage's equip scene: clears the raid and tutorial flags, advances the
	/// stage, resets the area to 0 and fades out.
	/// </summary>
	void GotoNextArea()
	{
		m_status		= eStatus.FADEOUT;
		
		m_next_scene = "Equip";
		
		m_score_manager.Next = true;
		m_score_manager.NextRaidBoss = false;
		m_score_manager.NextTutorial = false;

		m_score_manager.StageNum++;
		// Stages wrap after 3: StageNum 3 becomes 4 and is reset to 0.
		if( m_score_manager.StageNum >= 4 )
		{
			m_score_manager.StageNum = 0;
		}

		m_score_manager.AreaNum = 0;
		
		m_screen.Fadeout();
	}

	/// <summary>
	/// Draws the network error dialog every GUI pass while in NETWORK_ERROR. Retry returns to
	/// m_retry_status; skip jumps to SET_DATA.
	/// </summary>
	void OnGUI()
	{
		if( m_status != eStatus.NETWORK_ERROR ){ return; }
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }
		
		if( ErrorDialog.NetworkErrorDisp( m_error_code, m_error_mes ) )
		{
			// For this error code, retrying is not offered: the saved score is dropped and
			// MainMenu is loaded directly.
			if( m_error_code == 196617 )
			{
				SaveDataManager.GetInstance().DeleteScore();
				
				m_score_manager.NextRaidBoss = false;
				
				Application.LoadLevel( "MainMenu" );
			}
			else
			{
				m_status = m_retry_status;
			}
		}
		else {
			// While the dialog has not yet returned an answer, the connecting indicator is closed
			// on every pass.
			m_ui_connecting.EndDisp();
		}
		
		if( ErrorDialog.NetworkErrorSkip() )
		{
			// Skipping a boss result report drops the saved score, as a successful report does.
			// Skipping any later step keeps it.
			if( (int)m_retry_status == (int)eStatus.REQUEST_STAGE_BOSS_RESULT || m_retry_status == eStatus.REQUEST_RAID_BOSS_RESULT )
			{
				SaveDataManager.GetInstance().DeleteScore();
			}
			
			// Skipping shows the result with whatever values were collected before the failure.
			m_status = eStatus.SET_DATA;
		}
	}


	/// <summary>
	/// Payment dialog buttons. Yes with a RealMoney of at least 200 starts payment; with less, the
	/// not-enough window opens. No resets the check state and closes the window.
	/// </summary>
	void ClickButtonSubBigPaymentDialog( GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }

		string name = obj.name;
		switch( obj.name )
		{
		case "Btn_Yes":
			// The 200 threshold matches the amount UpdatePayStageWait deducts on success.
			if (UserDataManager.GetInstance().RealMoney >= 200){
				m_status = eStatus.PAYSTAGE;
			}else{
				m_ui_payment_dialog.StartSubBigPaymentNotEnoughDialogInStage();
				m_status			= eStatus.SUB_WINDOW_BIG_IN;
			}
			break;
		case "Btn_No":
			// Clearing the check fields stops updateLevelIfPay from polling or reopening the
			// dialog; the close animation then returns to WAIT.
			m_ui_payment_dialog.ClickButtonNo();
			m_status			= eStatus.SUB_WINDOW_GUEST_OUT;
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;
			break;
		default:
			break;
		}
	}


	/// <summary>
	/// The Ok of the not-enough window resets the same fields as No, so the player ends back on the
	/// result screen.
	/// </summary>
	void ClickButtonSubBigPaymentNotEnoughDialog( GameObject obj)
	{
		if( QuitSaveBehaviour.GetInstance().DispWindow ){ return; }		
		string name = obj.name;
		switch( obj.name )
		{
		case "Btn_Ok":
			m_ui_payment_dialog.ClickButtonNo();
			m_status			= eStatus.SUB_WINDOW_GUEST_OUT;
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;
			break;
		default:
			break;
		}
	}



	/// <summary>
	/// Resets the payment flags, then starts a paid-stage check for next stages 1 to 3. Any other
	/// stage number skips the check and goes straight to the next area.
	/// </summary>
	void checkIfPayment(int nextStageNum){
		Debug.Log ("***Next Stage Is: " + nextStageNum);
		levelIsPay = false;
		showPayDialogFlag = false;
		nowPayLevel = null;
		// Example: from StageNum 0 the next stage is 1, which checks LEV00002. From StageNum 3 the
		// next stage is 4, which takes the default branch.
		switch (nextStageNum) {
		case 1:
			m_api_check_Item_IsPay = new checkItemIsPay();
			m_api_check_Item_IsPay.request(m_userdata_manager.UserID, 9, "LEV00002");
			break;
		case 2:
			m_api_check_Item_IsPay = new checkItemIsPay();
			m_api_check_Item_IsPay.request(m_userdata_manager.UserID, 9, "LEV00003");
			break;
		case 3:
			m_api_check_Item_IsPay = new checkItemIsPay();
			m_api_check_Item_IsPay.request(m_userdata_manager.UserID, 9, "LEV00004");
			break;
		default:
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;
			GotoNextArea();
			break;
		}
	}

	/// <summary>
	/// The payment window stays at full opacity once opened. The state changes only when a dialog
	/// button handler sets it.
	/// </summary>
	void UpdateSubWindowBigIn()
	{
		if( m_ui_payment_dialog.IsEndInAnim() )
		{
			m_ui_payment_dialog.SetAlpha( 1.0f, string.Empty );
		}
	}

	/// <summary>
	/// After the payment window closes, its opacity is set to 0 and the result screen accepts
	/// buttons again.
	/// </summary>
	void UpdateSubWindowGuestOut()
	{
		if( m_ui_payment_dialog.IsEndOutAnim() )
		{
			m_ui_payment_dialog.SetAlpha( 0.0f, string.Empty );
			m_status = eStatus.WAIT;
		}

	}


	/// <summary>
	/// Runs every frame from Update. It first handles a finished purchase reported by Gaia, then
	/// polls the paid-stage check. An already paid stage leads to the next area; otherwise the
	/// payment dialog opens once.
	/// </summary>
	void updateLevelIfPay(){
		bool is_complete = false;
		// The success and failure flags are reset after reading, so each result is handled once.
		switch (Gaia.CheckIsPaySuccess ()) {
		case (int)PayState.Success:
			Gaia.ReSetIsPaySuccessFlag();
			///取得
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;		
			///取得
			GotoNextArea ();							
			break;
		// A failed purchase clears the check state and leaves the screen in its current state.
		case (int)PayState.Faild:
			Gaia.ReSetIsPaySuccessFlag ();
			///不要かもしれないが一応セット
			m_api_check_Item_IsPay = null;
			levelIsPay = false;
			showPayDialogFlag = false;
			nowPayLevel = null;				
			
			break;
		default:
			break;
		}


		// Polling runs only while a check is pending and no paid result has been handled yet.
		if(m_api_check_Item_IsPay != null && !levelIsPay) {
			if(GameDataManager.GetInstance().MembershipFlag) {
				Debug.Log("SceneBossResultController MembershipFlag");
				if( m_api_check_Item_IsPay.isComplete() ){ 
					Debug.Log("SceneBossResultController isComplete");
					if( m_api_check_Item_IsPay.isError() ){						
						Debug.Log( "SceneBossResultController updateLevelIfPay: "+m_api_check_Item_IsPay.GetErrorMessage);
					}else {
						is_complete = true;
					}
				}
			}else {
				// Guests never call getResponse, so isPayResult stays 0 and the payment dialog is
				// always shown for them.
				is_complete = true;
			}
			Debug.Log("SceneBossResultController is_complete: " + is_complete);
			if(is_complete) {
				// A response of 1 means the stage is already paid; any other value leads to the
				// dialog.
				uint isPayResult = 0;
				if(GameDataManager.GetInstance().MembershipFlag) {
					isPayResult = m_api_check_Item_IsPay.getResponse();
				}
				Debug.Log("SceneBossResultController isPayResult: " + isPayResult);
				if (isPayResult == 1){
					levelIsPay = true;
				}

				// Clears all check state before leaving, so the fade-out frames do not poll again.
				if(levelIsPay) {	
					m_api_check_Item_IsPay = null;
					levelIsPay = false;
					showPayDialogFlag = false;
					nowPayLevel = null;
					GotoNextArea();
				}
				// 支払い確認画面を表示する
				else if(!showPayDialogFlag) {
					// showPayDialogFlag stays true until a dialog button resets it, so this branch
					// runs once per check.
					m_ui_payment_dialog.StartSubBigPaymentDialog();
					m_status = eStatus.SUB_WINDOW_BIG_IN;
					showPayDialogFlag = true;
				}
			}
		}
	}
	
	/// <summary>
	/// For members, creates the payment request for the next stage, StageNum + 1, and moves to the
	/// wait state. For guests this handler changes nothing.
	/// </summary>
	private void UpdatePayStage()
	{
		if(GameDataManager.GetInstance().MembershipFlag) {
			m_pay_stage_api = new PayStage();
			bool is_end = false;
			if(m_pay_stage_api.isComplete()){
				is_end = true;
			}
			if(is_end){
				PayStage.requestData _req = new PayStage.requestData();
				_req.userId = UserDataManager.GetInstance().UserID;
				_req.stageNum = m_score_manager.StageNum+1;
				m_pay_stage_api.request(_req);
			}
			m_status = eStatus.PAYSTAGE_WAIT;
		}
	}
	
	/// <summary>
	/// Polls the payment request. An error offers a retry from PAYSTAGE; success applies the
	/// purchase locally and goes to the next area.
	/// </summary>
	private void UpdatePayStageWait()
	{
		if(GameDataManager.GetInstance().MembershipFlag) {
			bool is_end = false;
			if(m_pay_stage_api.isComplete()){
				Debug.Log("isComplete");
				is_end = true;
			}

			if(is_end) {
				if( m_pay_stage_api.isError() )
				{
					CustomDebug.Log( "[E] PayStage : "+m_pay_stage_api.GetErrorCode);

					m_error_code		= m_pay_stage_api.GetErrorCode;
					m_error_mes			= m_pay_stage_api.GetErrorMessage;
					m_retry_status		= eStatus.PAYSTAGE;
					m_status			= eStatus.NETWORK_ERROR;

					return;
				}

				// On success, 200 RealMoney is deducted, 2000 GameMoney added and the BombCount
				// pref raised by one, before the response is read and the scene changes.
				UserDataManager.GetInstance().RealMoney -= 200;
				UserDataManager.GetInstance().GameMoney += 2000;
				PlayerPrefs.SetInt("BombCount", PlayerPrefs.GetInt("BombCount") + 1);
				
				PayStage.responseData _res = new PayStage.responseData();
				_res = m_pay_stage_api.getResponse();
				GotoNextArea();
			}
		}
	}
}
