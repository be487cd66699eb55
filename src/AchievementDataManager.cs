/*
 * Tracks game achievements in a single persistent Unity object and keeps them in step with a
 * remote achievement service. Two bitmasks in m_achiev_data hold state, one bit per
 * eAcievementType index: one for cleared and one for reward already granted. Counters feed the
 * check methods, which write per-achievement progress into m_achiev_info and set clear bits when
 * thresholds are reached. Sending works one achievement at a time: an InitSetAchievementAPI* call
 * marks which entries still need sending, then StartSetAchievementAPI and
 * IsCompleteSetAchievementAPI are repeated until IsCompleteAllSetAchievementAPI is true.
 * m_update_acv_data is a per-achievement buffer that copies state to and from the local flags and
 * counters.
 */
using UnityEngine;
using System;

public class AchievementDataManager : MonoBehaviour
{
	//************************************************************************
	//固定変数
	//************************************************************************
	const string s_filename = "achievement.dat";
	/// <summary>
	/// Thresholds that turn a counter into a clear bit. CLEAR_RANK_NUM1 and CLEAR_RANK_NUM2 are
	/// compared against the rank-clear count in CheckClearALLStageRank. The others are compared
	/// against their matching counters in the Check* methods.
	/// </summary>
	const int GET_EQUIP_NUM1 = 51;
	const int GET_ARTIFACT_NUM1 = 6;
	const int QTE_SUCCESS_NUM1 = 50;
	const int QTE_SUCCESS_NUM2 = 500;
	const int QTE_SUCCESS_NUM3 = 1000;
	const int KILL_ENEMY_NUM1 = 100;
	const int KILL_ENEMY_NUM2 = 1000;
	const int KILL_ENEMY_NUM3 = 5000;
	const int KILL_BOSS_NUM1 = 20;
	const int GET_TREASURE_NUM1 = 10;
	const int GET_TREASURE_NUM2 = 100;
	const int CLEAR_DAILY_QUEST_NUM1 = 30;
	const int CLEAR_RANK_NUM1 = 36;
	const int CLEAR_RANK_NUM2 = 48;

	//************************************************************************
	//アチーブメント定義
	//************************************************************************
	public enum eAcievementFlag
	{
		/// <summary>
		/// Each flag is bit N, where N is the eAcievementType value of the same achievement, so a
		/// flag can be built from a type index as 1 &lt;&lt; index. InitializeData and the bitmask
		/// loops rely on this. The highest type, 30, gives 1 &lt;&lt; 30, which still fits in the
		/// positive range of int.
		/// </summary>
		NONE					= 0,
		END_TUTORIAL			= 1 << (int)eAcievementType.END_TUTORIAL,
		//エリアクリア
		CLEAR_STAGE1			= 1 << (int)eAcievementType.CLEAR_STAGE1,
		CLEAR_STAGE2			= 1 << (int)eAcievementType.CLEAR_STAGE2,
		CLEAR_STAGE3			= 1 << (int)eAcievementType.CLEAR_STAGE3,
		CLEAR_STAGE4			= 1 << (int)eAcievementType.CLEAR_STAGE4,
		//ランククリア
		CLEAR_ALL_RANK_S		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_S,
		CLEAR_ALL_RANK_A		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_A,
		CLEAR_ALL_RANK_B		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_B,
		CLEAR_ALL_RANK_C		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_C,
		CLEAR_ALL_RANK_D		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_D,
		CLEAR_RANK_S			= 1 << (int)eAcievementType.CLEAR_RANK_S,
		GET_EQUIP_NUM			= 1 << (int)eAcievementType.GET_EQUIP_NUM,
		GET_ARTIFACT_NUM		= 1 << (int)eAcievementType.GET_ARTIFACT_NUM,
		QTE_SUCCESS_NUM1		= 1 << (int)eAcievementType.QTE_SUCCESS_NUM1,
		QTE_SUCCESS_NUM2		= 1 << (int)eAcievementType.QTE_SUCCESS_NUM2,
		QTE_SUCCESS_NUM3		= 1 << (int)eAcievementType.QTE_SUCCESS_NUM3,
		KILL_ENEMY_NUM1			= 1 << (int)eAcievementType.KILL_ENEMY_NUM1,
		KILL_ENEMY_NUM2			= 1 << (int)eAcievementType.KILL_ENEMY_NUM2,
		KILL_ENEMY_NUM3			= 1 << (int)eAcievementType.KILL_ENEMY_NUM3,
		KILL_BOSS_NUM			= 1 << (int)eAcievementType.KILL_BOSS_NUM1,
		KILL_RAID_BOSS			= 1 << (int)eAcievementType.KILL_RAID_BOSS,
		DURABILITY_ZERO			= 1 << (int)eAcievementType.DURABILITY_ZERO,
		GET_TREASURE_NUM1		= 1 << (int)eAcievementType.GET_TREASURE_NUM1,
		GET_TREASURE_NUM2		= 1 << (int)eAcievementType.GET_TREASURE_NUM2,
		CLEAR_DAILY_QUEST_NUM	= 1 << (int)eAcievementType.CLEAR_DAILY_QUEST_NUM1,
		GET_TREASURE_RANK_S		= 1 << (int)eAcievementType.GET_TREASURE_RANK_S,
		//ランククリア(全ステージ)
		CLEAR_ALL_RANK_S2		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_S2,
		CLEAR_ALL_RANK_A2		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_A2,
		CLEAR_ALL_RANK_B2		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_B2,
		CLEAR_ALL_RANK_C2		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_C2,
		CLEAR_ALL_RANK_D2		= 1 << (int)eAcievementType.CLEAR_ALL_RANK_D2,
	}

	/// <summary>
	/// Index of each achievement. Every c* table and both per-type arrays are read by this value,
	/// so the tables must list entries in exactly this order.
	/// </summary>
	public enum eAcievementType
	{
		END_TUTORIAL = 0,
		CLEAR_STAGE1,
		CLEAR_STAGE2,
		CLEAR_STAGE3,
		CLEAR_STAGE4,
		CLEAR_ALL_RANK_S,			//全ステージS
		CLEAR_ALL_RANK_A,			//全ステージA
		CLEAR_ALL_RANK_B,			//全ステージB
		CLEAR_ALL_RANK_C,			//全ステージC
		CLEAR_ALL_RANK_D,			//全ステージD
		CLEAR_RANK_S,				//Sランクを36以上クリア
		GET_EQUIP_NUM,				//51種類以上装備を取得
		GET_ARTIFACT_NUM,			//6種類のオーラを手に入れる
		QTE_SUCCESS_NUM1,			//QTEを50回成功させよ
		QTE_SUCCESS_NUM2,			//QTEを500回成功させよ
		QTE_SUCCESS_NUM3,			//QTEを1000回成功させよ
		KILL_ENEMY_NUM1,			//一般モンスターを100匹倒せ
		KILL_ENEMY_NUM2,			//一般モンスターを1000匹倒せ
		KILL_ENEMY_NUM3,			//一般モンスターを5000匹倒せ
		KILL_BOSS_NUM1,				//ボスを20匹倒せ
		KILL_RAID_BOSS,				//ドラゴンを倒せ
		DURABILITY_ZERO,			//耐久力がなくならないクリア
		GET_TREASURE_NUM1,			//宝箱を10以上開ける
		GET_TREASURE_NUM2,			//宝箱を100以上開ける
		CLEAR_DAILY_QUEST_NUM1,		//デイリークエストを30以上クリア
		GET_TREASURE_RANK_S,		//全ての宝人形をゲット
		CLEAR_ALL_RANK_S2,			//Sランクを48以上クリア
		CLEAR_ALL_RANK_A2,			//Aランクを48以上クリア
		CLEAR_ALL_RANK_B2,			//Bランクを48以上クリア
		CLEAR_ALL_RANK_C2,			//Cランクを48以上クリア
		CLEAR_ALL_RANK_D2,			//Dランクを48以上クリア

		/// <summary>
		/// Entry count, 31. It sizes every per-type array. It is also the "no entry" result of
		/// GetTypeNotSetAchievementAPI and the upper bound of every range check.
		/// </summary>
		NUM
	}

	/// <summary>
	/// Selects which achievements InitSetAchievementAPIMainMenu leaves unsent, based on the screen
	/// the main menu was entered from. InitializeData sets CHECK_DEFAULT.
	/// </summary>
	public enum eAcievementCheckType
	{
		CHECK_NOTHING = 0,
		CHECK_SHOP,
		CHECK_INFO,
		CHECK_GAME,
		CHECK_TREASURE,
		CHECK_DEFAULT
		
	}

	//アチーブメント情報
	[Serializable]
	public struct AchievementInfo
	{
		/// <summary>
		/// entag_id is the id posted to the API by StartSetAchievementAPI. acv_id is matched by the
		/// string-based flag methods and by the update buffer.
		/// </summary>
		public string entag_id;
		public string acv_id;
		public eAcievementFlag acv_flag;
		public string name;					//アチーブメント名
		/// <summary>
		/// For QTE_SUCCESS_NUM2/3 and KILL_ENEMY_NUM2/3 the task total is 100, and progress is
		/// stored as a percentage rather than a raw count (see CalcAchievementClearTaskNum).
		/// </summary>
		public int all_task_num;			//クリアタスクの総数
		public int clear_task_num;			//クリア済みタスクの数
	}

	//アチーブメントセーブデータ
	[Serializable]
	public struct AchievementData
	{
		/// <summary>
		/// Both ints are bitmasks indexed by type. A set bit in is_add_present means the reward for
		/// that achievement counts as handed out, so GetAcquisitionAchievementInfo skips it.
		/// </summary>
		public int clear_achievement;		//アチーブメントのフラグ
		public int is_add_present;			//アチーブメントのプレゼント付与フラグ
		public int qte_success_num;			//QTE成功回数
		public int kill_enemy_num;			//一般モンスター討伐回数
		public int kill_boss_num;			//ボスモンスター討伐回数
		public int get_treasure_num;		//宝箱開けた回数
		public int clear_daily_quest_num;	//デイリークエストクリア回数
		public bool is_grd_durability_max_from_start;	//耐久力が削られず最大のままのクリアフラグ
	}
	
	[Serializable]
	public struct AcquisitionAchievementInfo
	{
		/// <summary>
		/// achieve_name and acv_id are parallel arrays with achieve_count entries in ascending type
		/// order.
		/// </summary>
		public int achieve_count;			//報酬を獲得したアチーブメントの数
		public string[] achieve_name;		//報酬を獲得したアチーブメント名
		public string[] acv_id;				//報酬を獲得したアチーブメントId
	}

	//************************************************************************
	//変数
	//************************************************************************
	string[] cAcievementEntagId = new string[]{ "296", "297", "298", "299", "300", "301", "302", "303", "304",
													"305", "306", "307", "308", "309", "310", "311", "312",
													"313", "314", "315", "316", "317", "318", "319", "320",
													"321", "366", "367", "368", "369", "370"};
	
	/// <summary>
	/// cAcievementEntagId, cAcievementId, cAcievementName and cAcievementAllTaskNum each hold 31
	/// entries, one per eAcievementType in order. Adding an achievement means adding a matching
	/// entry to every table and to both enums.
	/// </summary>
	string[] cAcievementId = new string[]{ "ACV0000", "ACV0001", "ACV0002", "ACV0003", "ACV0004", "ACV0005", "ACV0006", "ACV0007", "ACV0008",
													"ACV0009", "ACV0010", "ACV0011", "ACV0012", "ACV0013", "ACV0014", "ACV0015", "ACV0016",
													"ACV0017", "ACV0018", "ACV0019", "ACV0020", "ACV0021", "ACV0022", "ACV0023", "ACV0024",
													"ACV0025", "ACV0026", "ACV0027", "ACV0028", "ACV0029", "ACV0030"};
													
	string[] cAcievementName = new string[]{ "见习海盗", "海盗中的霸主", "港口的霸主", "无人岛的霸主", "火山岛的霸主", "完美的海盗", "白金海盗", "黄金海盗", "白银海盗",
												"青铜海盗", "超级无敌海盗", "武器专家", "技法专家", "见习武士", "武林至尊", "剑圣", "最佳新秀", "骷髅猎人", "骷髅猎杀专家", "巨人杀戮者", "刺客 ",
												"法师", "超级刺客", "无敌刺客", "任务大师", "黄金猎人", "完美船长", "白金船长", "黄金船长", "白银船长", "青铜船长"};
	
	//総タスク数
	int[] cAcievementAllTaskNum = new int[]{ 1, 5, 5, 5, 5, 36, 36, 36, 36, 36,
														1, 51, 6, 50, 100, 100,
														100, 100, 100, 20, 1, 1,
														10, 100, 30, 1, 48, 48, 48, 48, 48};

	//アチーブメント情報
	AchievementInfo[] m_achiev_info;

	//アチーブメントデータ
	AchievementData m_achiev_data;

	//装備品獲得数(1回のみの実績付与なので、持ったままにしておく)
	int m_get_equip_num;
	/// <summary>
	/// Neither this nor m_get_equip_num is part of AchievementData. Their values come in through
	/// the properties or through CopyUpdateAchievementDataToAchievementData.
	/// </summary>
	int m_get_artifact_num;

	//API送信管理用
	GaiaAchievementAPIManager	m_achiev_api;
	/// <summary>
	/// True means the entry is already sent, or does not need sending, in the current send round.
	/// The lowest false index is the next one to post.
	/// </summary>
	bool[] m_is_set_achievementAPI;
	/// <summary>
	/// Per-type buffer in the set-request format. It holds achievementId, a count and isClear as
	/// 0/1.
	/// </summary>
	setAchievementList.achievementData[] m_update_acv_data;
	/// <summary>
	/// Read only by InitSetAchievementAPIMainMenu.
	/// </summary>
	eAcievementCheckType m_check_type;

	UserDataManager m_userdata_manager;

	/// <summary>
	/// Static, so after the first Initialize the flag stays set for the rest of the run, and later
	/// Initialize calls do nothing.
	/// </summary>
	static bool m_is_initialize = false;
	static AchievementDataManager	s_instance	= null;


	//************************************************************************
	//作成
	//************************************************************************
	static public AchievementDataManager GetInstance()
	{
		return s_instance;
	}

	//************************************************************************
	//処理
	//************************************************************************
	void Awake()
	{
		// First instance becomes the singleton and survives scene loads. Every later copy, for
		// example from reloading a scene that contains one, destroys itself before Initialize
		// runs.
		if (s_instance == null) 	//第一に呼び出された。
		{
			s_instance = this;
			//シーンが更新されても破棄しない。
			DontDestroyOnLoad(gameObject);
		}
		else {						//第二以降に呼びだされた場合
			if( this != s_instance ) //新しいものとインスタンスが違う。
			{
				Destroy( gameObject );	//新しい物の方を破棄。
				return;
			}
		}
		
		// Runs in Awake, so the tables and arrays exist before any other object's Start can call
		// in.
		Initialize();
	}

	void Start()
	{
		// Both references are fetched in Start rather than Awake. The Result checks (stage and
		// rank queries) and all API calls therefore need Start to have run first.
		m_userdata_manager = UserDataManager.GetInstance();
		m_achiev_api = GaiaAchievementAPIManager.GetInstance();
	}

	void Update()
	{
	}
	
	
	/// <summary>
	/// Counters are plain get/set with no clamping. Check methods and CalcAchievementClearTaskNum
	/// handle thresholds and limits.
	/// </summary>
	public eAcievementCheckType CheckType
	{
		set{ m_check_type = value; }
		get{ return m_check_type;}
	}
	
	public int GetEquipNum
	{
		set{ m_get_equip_num = value; }
		get{ return m_get_equip_num; }
	}
	
	public int GetArtifactNum
	{
		set{ m_get_artifact_num = value; }
		get{ return m_get_artifact_num;}
	}
	
	public int QteSuccessNum
	{
		set { m_achiev_data.qte_success_num = value; }
		get { return m_achiev_data.qte_success_num; }
	}
	
	public int KillEnemyNum
	{
		set { m_achiev_data.kill_enemy_num = value; }
		get { return m_achiev_data.kill_enemy_num; }
	}
	
	public int KillBossNum
	{
		set { m_achiev_data.kill_boss_num = value; }
		get { return m_achiev_data.kill_boss_num; }
	}
	
	public int GetTreasureNum
	{
		set { m_achiev_data.get_treasure_num = value; }
		get { return m_achiev_data.get_treasure_num; }
	}
	
	public int ClearDailyQuestNum
	{
		set { m_achiev_data.clear_daily_quest_num = value; }
		get { return m_achiev_data.clear_daily_quest_num; }
	}
	
	public bool IsGrdDurabilityMaxFromStart
	{
		set { m_achiev_data.is_grd_durability_max_from_start = value; }
		get { return m_achiev_data.is_grd_durability_max_from_start; }
	}
	
	/// <summary>
	/// AchievementData is a struct, so the getter returns a copy and the setter replaces both
	/// bitmasks and all counters at once.
	/// </summary>
	public AchievementData AchieveData
	{
		set { m_achiev_data = value; }
		get { return m_achiev_data; }
	}
	
	public bool IsInitialize
	{
		get{ return m_is_initialize;}
	}
	
	public string getNameForType( eAcievementType i_type )
	{
		// Type values outside 0..30 return the literal "NONE" instead of indexing the table.
		if( i_type < eAcievementType.END_TUTORIAL || i_type >= eAcievementType.NUM )
		{
			return "NONE";
		}
			
		return cAcievementName[(int)i_type];
	}
		
	public string getAchievementIdForType( eAcievementType i_type )
	{
		if( i_type < eAcievementType.END_TUTORIAL || i_type >= eAcievementType.NUM )
		{
			return "NONE";
		}
			
		return cAcievementId[(int)i_type];
	}
	
	//************************************************************************
	//アチーブメント
	//************************************************************************
	public void Initialize()
	{
		// The guard makes repeat calls no-ops, so counters and flags loaded later are not reset.
		if( IsInitialize == true ){	return;	}
		m_is_initialize = true;
		
		InitializeData();
		
	}
	
	//初期情報設定
	private void InitializeData()
	{
		// Starts with all bits off and all counters zero. new AchievementData() also leaves
		// is_grd_durability_max_from_start false.
		m_achiev_data = new AchievementData();
		m_get_equip_num = 0;
		m_get_artifact_num = 0;
		
		m_achiev_data.clear_achievement = 0;
		m_achiev_data.is_add_present = 0;
		m_achiev_data.qte_success_num = 0;
		m_achiev_data.kill_enemy_num = 0;
		m_achiev_data.kill_boss_num = 0;
		m_achiev_data.get_treasure_num = 0;
		m_achiev_data.clear_daily_quest_num = 0;
		
		// Builds the per-type info from the constant tables, with progress starting at 0.
		m_achiev_info = new AchievementInfo[(int)eAcievementType.NUM];
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_achiev_info[i].entag_id = cAcievementEntagId[i];
			m_achiev_info[i].acv_id = cAcievementId[i];
			// Same value as the eAcievementFlag member for type i. For example, i = 12 gives 4096,
			// which is GET_ARTIFACT_NUM.
			m_achiev_info[i].acv_flag = (eAcievementFlag)( 1 << i );
			m_achiev_info[i].name = cAcievementName[i];
			m_achiev_info[i].all_task_num = cAcievementAllTaskNum[i];
			m_achiev_info[i].clear_task_num = 0;
		}
		
		// Every type starts unsent. A send round begun without another InitSetAchievementAPI* call
		// would post all 31 entries.
		m_is_set_achievementAPI = new bool[ (int)eAcievementType.NUM ];
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_is_set_achievementAPI[ i ] = false;
		}
		
		// The buffer must be allocated before InitUpdateAchievementDataAPI writes into it.
		m_update_acv_data = new setAchievementList.achievementData[ (int)eAcievementType.NUM ];
		InitUpdateAchievementDataAPI();
		
		m_check_type = eAcievementCheckType.CHECK_DEFAULT;
	}
	
	//アチーブメントチェック関数
#region CheckAchievementInMainMenu	
	//////////////////////////////////////////////////
	//アチーブメントチェック関数
	//////////////////////////////////////////////////
	//アチーブメントフラグ全てOff
	public void SetAllClearAchievementOff()
	{
		// Clears only the cleared bitmask. Reward bits and counters are kept.
		m_achiev_data.clear_achievement = 0;
	}

	//アチーブメントフラグ取得・設定(Idで指定)
	public void SetClearAchievement( string i_acv_id, bool i_value )
	{
		// Linear search by acv_id. An id not in the table matches nothing and leaves the mask
		// unchanged.
		foreach( AchievementInfo info in m_achiev_info )
		{
			if( info.acv_id == i_acv_id )
			{
				SetClearAchievement( info.acv_flag, i_value );
				break;
			}
		}
	}
	
	//アチーブメントフラグ取得・設定
	public void SetClearAchievement( eAcievementFlag i_ach_type, bool i_value )
	{
		// Sets or clears one bit. For example, a mask of 0b101 with CLEAR_STAGE1 (0b10) and true
		// becomes 0b111; with false it returns to 0b101.
		if( true == i_value )
		{
			m_achiev_data.clear_achievement = m_achiev_data.clear_achievement | (int)i_ach_type;
		}
		else
		{
			// A combined flag value would set or clear several bits in one call.
			m_achiev_data.clear_achievement = m_achiev_data.clear_achievement & (~(int)i_ach_type);
		}
	}
		
	//アチーブメントフラグ取得(Idで指定)
	public bool GetClearAchievement( string i_acv_id )
	{
		bool is_clear = false;
		foreach( AchievementInfo info in m_achiev_info )
		{
			if( info.acv_id == i_acv_id )
			{
				is_clear = GetClearAchievement( info.acv_flag );
				break;
			}
		}
		return is_clear;
	}
	
	//アチーブメントフラグ取得
	public bool GetClearAchievement( eAcievementFlag i_ach_type )
	{
		// True if any bit of the argument is set. Passing NONE always gives false.
		int ret = m_achiev_data.clear_achievement & (int)i_ach_type;
		if( 0 != ret )
		{
			return true;
		}
		return false;
	}
	
	//アチーブメントプレゼントフラグ全てOff
	public void SetAllClearIsAddPresentOff()
	{
		// Resets every reward bit, so every cleared achievement will be listed again by
		// GetAcquisitionAchievementInfo.
		m_achiev_data.is_add_present = 0;
	}

	//アチーブメントプレゼントフラグ取得・設定(Idで指定)
	public void SetIsAddPresent( string i_acv_id, bool i_value )
	{
		foreach( AchievementInfo info in m_achiev_info )
		{
			if( info.acv_id == i_acv_id )
			{
				SetIsAddPresent( info.acv_flag, i_value );
				break;
			}
		}
	}
	
	//アチーブメントプレゼントフラグ取得・設定
	public void SetIsAddPresent( eAcievementFlag i_ach_type, bool i_value )
	{
		if( true == i_value )
		{
			m_achiev_data.is_add_present = m_achiev_data.is_add_present | (int)i_ach_type;
		}
		else
		{
			m_achiev_data.is_add_present = m_achiev_data.is_add_present & (~(int)i_ach_type);
		}
	}
		
	//アチーブメントプレゼントフラグ取得
	public bool GetIsAddPresent( eAcievementFlag i_ach_type )
	{
		int ret = m_achiev_data.is_add_present & (int)i_ach_type;
		if( 0 != ret )
		{
			return true;
		}
		return false;
	}
	
	//獲得したアチーブメントを取得
	public AcquisitionAchievementInfo GetAcquisitionAchievementInfo()
	{
		// Lists achievements that are cleared but not yet rewarded. The first pass fills a 31-slot
		// name array and leaves nulls elsewhere; the second pass packs the non-null slots into
		// arrays sized by the count.
		uint is_count = 0;
		var achieve_name = new string[ (int)eAcievementType.NUM ];
		eAcievementFlag acv_flag = eAcievementFlag.NONE;

		for( uint i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			// Bit for type i. The loop walks all 31 types in order.
			int target = 1 << (int)i;
			acv_flag = (eAcievementFlag)target;
			if( GetIsAddPresent( acv_flag ) )
			{
				continue;
			}	

			// Example: cleared mask 0b1001 and reward mask 0b0001. Type 0 is skipped by the
			// continue above, and type 3 is recorded, so is_count ends at 1.
			if( !GetIsAddPresent( acv_flag ) && GetClearAchievement( acv_flag ) )
			{
				achieve_name[i] = getNameForType((eAcievementType)i);
				is_count += 1;
			}
		}
		AcquisitionAchievementInfo info = new AcquisitionAchievementInfo();
		// Arrays are sized exactly to the count, so an empty result gives zero-length arrays, not
		// null.
		info.achieve_name = new string[ is_count ];
		info.acv_id = new string[ is_count ];

		// tmp_num walks the packed arrays. It cannot exceed is_count, because both passes test the
		// same set of slots.
		int tmp_num = 0;
        for ( int i = 0; i < (int)eAcievementType.NUM; ++i )
        {
            if ( null != achieve_name[ i ] )
            {
				info.achieve_name[ tmp_num ] = achieve_name[ i ];
				info.acv_id[ tmp_num ] = getAchievementIdForType( (eAcievementType)i );
				tmp_num += 1;
            }
		}
		
		// Nothing here changes the reward bits. Calling SetAddPresentComplete afterwards keeps the
		// same achievements from being listed again.
		info.achieve_count = (int)is_count;
		
		return info;
	}
	
	//クリア済みのアチーブメントプレゼントフラグを全て完了に設定
	public void SetAddPresentComplete()
	{
		// Sets the reward bit for every cleared achievement. Uncleared ones and bits already set
		// stay as they are.
		eAcievementFlag acv_flag = eAcievementFlag.NONE;

		for( uint i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			int target = 1 << (int)i;
			acv_flag = (eAcievementFlag)target;
			if( GetIsAddPresent( acv_flag ) )
			{
				continue;
			}	

			// Only reached for bits whose reward flag is off, so this copies the clear bit into
			// the reward mask.
			if( !GetIsAddPresent( acv_flag ) && GetClearAchievement( acv_flag ) )
			{
				SetIsAddPresent(acv_flag, true);
			}
		}
	}
	
	//デバッグ用現状アチーブメントプレゼントを未完了に設定
	public void DebugAddPresentComplete()
	{
		// Clears both bits for every type, then marks the first two types as cleared and not
		// rewarded. They will then appear in the next GetAcquisitionAchievementInfo result.
		eAcievementFlag acv_flag = eAcievementFlag.NONE;

		for( uint i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			int target = 1 << (int)i;
			acv_flag = (eAcievementFlag)target;
			SetClearAchievement(acv_flag, false);
			SetIsAddPresent(acv_flag, false);
		}

		// Bits 0 and 1 are END_TUTORIAL and CLEAR_STAGE1.
		for( uint i = 0; i < 2; ++i )
		{
			int target = 1 << (int)i;
			acv_flag = (eAcievementFlag)target;
			SetClearAchievement(acv_flag, true);
			SetIsAddPresent(acv_flag, false);
		}
	}
	
	
	//////////////////////////////////////////////////
	//以下固有アチーブメントチェック関数
	//////////////////////////////////////////////////
	//メインメニューで保存する必要があるデータのチェク
	public void CheckClearAchievementInMainMenu()
	{
		//チュートリアルクリア
		if( GetClearAchievement( eAcievementFlag.END_TUTORIAL ) )
		{
			// Tutorial progress comes only from the already stored clear bit: 1 of 1 if set, else
			// 0. Nothing here sets that bit.
			CalcAchievementClearTaskNum( eAcievementType.END_TUTORIAL, 1 );
		}
		else
		{
			CalcAchievementClearTaskNum( eAcievementType.END_TUTORIAL, 0 );
		}
		//装備品取得
		CheckGetEquipNum();
		//オーラを手に入れる
		CheckGetArtifactNum();
		//宝箱をたくさん開ける
		CheckGetTreasureNum();
	}
	
	//リザルトで保存する必要があるデータのチェク
	public void CheckClearAchievementInResult()
	{
		//エリアクリア
		for( int i = 0; i < 4; ++i )
		{
			// Stages 0 to 3 map to CLEAR_STAGE1 to CLEAR_STAGE4 in CheckClearStage. This and the
			// rank checks read m_userdata_manager, so Start must have run.
			CheckClearStage( i );
		}
		//全エリアSクリア
		CheckClearALLStageRank( UserDataManager.eClearStatus.RANK_S );
		//全エリアAクリア
		CheckClearALLStageRank( UserDataManager.eClearStatus.RANK_A );
		//全エリアBクリア
		CheckClearALLStageRank( UserDataManager.eClearStatus.RANK_B );
		//全エリアCクリア
		CheckClearALLStageRank( UserDataManager.eClearStatus.RANK_C );
		//全エリアDクリア
		CheckClearALLStageRank( UserDataManager.eClearStatus.RANK_D );
		//Sランクを36以上クリア(全エリア対象)
		if( GetClearAchievement( eAcievementFlag.CLEAR_RANK_S ) )
		{
			// As with the tutorial, these single-task achievements only mirror their stored clear
			// bit as progress 1 or 0. The bit is set by code outside these checks.
			CalcAchievementClearTaskNum( eAcievementType.CLEAR_RANK_S, 1 );
		}
		else
		{
			CalcAchievementClearTaskNum( eAcievementType.CLEAR_RANK_S, 0 );
		}
		//オーラを手に入れる
		CheckGetArtifactNum();
		//QTE成功回数確認
		CheckQteSuccessNum();
		//一般モンスター討伐数確認
		CheckKillEnemyNum();
		//ボスキャラ討伐数確認
		CheckKillBossNum();
		//レイドボス討伐確認
		if( GetClearAchievement( eAcievementFlag.KILL_RAID_BOSS ) )
		{
			CalcAchievementClearTaskNum( eAcievementType.KILL_RAID_BOSS, 1 );
		}
		else
		{
			CalcAchievementClearTaskNum( eAcievementType.KILL_RAID_BOSS, 0 );
		}
		//耐久力がなくならないクリア
		if( GetClearAchievement( eAcievementFlag.DURABILITY_ZERO ) )
		{
			CalcAchievementClearTaskNum( eAcievementType.DURABILITY_ZERO, 1 );
		}
		else
		{
			CalcAchievementClearTaskNum( eAcievementType.DURABILITY_ZERO, 0 );
		}
		//デイリークエストのクリア回数数確認
		CheckClearDailyQuestNum();
		//宝箱S達成
		if( GetClearAchievement( eAcievementFlag.GET_TREASURE_RANK_S ) )
		{
			CalcAchievementClearTaskNum( eAcievementType.GET_TREASURE_RANK_S, 1 );
		}
		else
		{
			CalcAchievementClearTaskNum( eAcievementType.GET_TREASURE_RANK_S, 0 );
		}
	}

	//クリア済みの回数を取得
	private int GetClearAreaNum( int i_stage )
	{
		// Counts cleared areas 0 to 4 of one stage, so the result is 0 to 5.
		int is_clear = 0;
		for( int cnt_a = 0; cnt_a < 5; ++cnt_a )
		{	
			if( m_userdata_manager.IsClear( i_stage, cnt_a ) ){
				is_clear += 1;
			}
		}
		return is_clear;
	}

	//全エリアクリア
	private bool CheckClearAllAreaRank( UserDataManager.eClearStatus i_rank )
	{
		// Result is true only if every stage/area/difficulty combination is cleared in the rank.
		// Once false it stays false; the break leaves only the innermost loop, so the other areas
		// are still queried.
		bool is_clear = true;
		for( int cnt_s = 0; cnt_s < 4; ++cnt_s )
		{
			for( int cnt_a = 0; cnt_a < 5; ++cnt_a )
			{
				for( int cnt_d = 0; cnt_d < 3; ++cnt_d )
				{	
					bool ret = m_userdata_manager.IsClearInRank( cnt_s, cnt_a, cnt_d, i_rank );
					if( !ret )
					{
						is_clear = false;
						break;
					}
				}
			}		
		}
		return is_clear;
	}
	
	//クリア済みの回数を取得
	private int GetClearAreaNumRank( UserDataManager.eClearStatus i_rank )
	{
		// Counts cleared combinations over 4 stages, areas 0 to 3 and 3 difficulties, so the
		// largest count is 48, equal to CLEAR_RANK_NUM2.
		int is_clear = 0;
		for( int cnt_s = 0; cnt_s < 4; ++cnt_s )
		{
			for( int cnt_a = 0; cnt_a < 4; ++cnt_a )
			{
				for( int cnt_d = 0; cnt_d < 3; ++cnt_d )
				{	
					bool ret = m_userdata_manager.IsClearInRank( cnt_s, cnt_a, cnt_d, i_rank );
					if( ret )
					{
						is_clear += 1;
					}
				}
			}		
		}
		return is_clear;
	}

	//ステージ毎のクリア判定
	private void CheckClearStage( int i_stage )
	{
		// Stage 0 and any value outside 1..3 keep the CLEAR_STAGE1 flag and type, while
		// GetClearAreaNum still counts the areas of the given i_stage.
		eAcievementFlag flag = eAcievementFlag.CLEAR_STAGE1;
		eAcievementType type = eAcievementType.CLEAR_STAGE1;
		switch ( i_stage )
		{
		case 0:
			break;
		case 1:
			flag = eAcievementFlag.CLEAR_STAGE2;
			type = eAcievementType.CLEAR_STAGE2;
			break;
		case 2:
			flag = eAcievementFlag.CLEAR_STAGE3;
			type = eAcievementType.CLEAR_STAGE3;
			break;
		case 3:
			flag = eAcievementFlag.CLEAR_STAGE4;
			type = eAcievementType.CLEAR_STAGE4;
			break;
		}

		// A cleared stage keeps full progress (5) and skips the area query, so a set bit is never
		// turned off here.
		if( GetClearAchievement( flag ) )
		{
			CalcAchievementClearTaskNum( type, cAcievementAllTaskNum[ (int)type ] );
			return;
		}
		
		//クリア数確認
		int is_clear = GetClearAreaNum( i_stage );
		
		// The bit is set only when all 5 areas are cleared; otherwise it is actively turned off.
		// For example, 3 areas cleared leaves the bit off and progress at 3.
		if( is_clear == 5 )
		{
			SetClearAchievement( flag, true );	//クリア
		}
		else
		{
			SetClearAchievement( flag, false );
		}
		
		//アチーブメントクリアタスクの更新
		CalcAchievementClearTaskNum( type, is_clear );
	}
	
	//クリアステージ数
	private void CheckClearALLStageRank( UserDataManager.eClearStatus i_rank )
	{
		// RANK_S has no case below and uses these initial values, as does any other rank. S, A, B,
		// C and D each update two achievements: the 36-clear type and the 48-clear "2" type.
		eAcievementFlag flag = eAcievementFlag.CLEAR_ALL_RANK_S;
		eAcievementType type = eAcievementType.CLEAR_ALL_RANK_S;
		eAcievementFlag flag2 = eAcievementFlag.CLEAR_ALL_RANK_S2;
		eAcievementType type2 = eAcievementType.CLEAR_ALL_RANK_S2;

		switch ( i_rank )
		{
		case UserDataManager.eClearStatus.RANK_A:
			flag = eAcievementFlag.CLEAR_ALL_RANK_A;
			type = eAcievementType.CLEAR_ALL_RANK_A;
			flag2 = eAcievementFlag.CLEAR_ALL_RANK_A2;
			type2 = eAcievementType.CLEAR_ALL_RANK_A2;
			break;
		case UserDataManager.eClearStatus.RANK_B:
			flag = eAcievementFlag.CLEAR_ALL_RANK_B;
			type = eAcievementType.CLEAR_ALL_RANK_B;
			flag2 = eAcievementFlag.CLEAR_ALL_RANK_B2;
			type2 = eAcievementType.CLEAR_ALL_RANK_B2;
			break;
		case UserDataManager.eClearStatus.RANK_C:
			flag = eAcievementFlag.CLEAR_ALL_RANK_C;
			type = eAcievementType.CLEAR_ALL_RANK_C;
			flag2 = eAcievementFlag.CLEAR_ALL_RANK_C2;
			type2 = eAcievementType.CLEAR_ALL_RANK_C2;
			break;
		case UserDataManager.eClearStatus.RANK_D:
			flag = eAcievementFlag.CLEAR_ALL_RANK_D;
			type = eAcievementType.CLEAR_ALL_RANK_D;
			flag2 = eAcievementFlag.CLEAR_ALL_RANK_D2;
			type2 = eAcievementType.CLEAR_ALL_RANK_D2;
			break;
		}
		
		// Only when both bits are set are the counts skipped and both progress values pinned at
		// their totals (36 and 48).
		if( GetClearAchievement( flag ) && GetClearAchievement( flag2 ) )
		{
			CalcAchievementClearTaskNum( type, cAcievementAllTaskNum[ (int)type ] );
			CalcAchievementClearTaskNum( type2, cAcievementAllTaskNum[ (int)type2 ] );
			return;
		}

		//ランククリア数確認
		int is_clear = GetClearAreaNumRank( i_rank );
		// Bits are only ever set here, never cleared. For example, 40 clears sets the 36-clear bit
		// but not the 48-clear bit.
		if( is_clear >= CLEAR_RANK_NUM1 )
		{
			SetClearAchievement( flag, true );	//クリア
		}
		if( is_clear >= CLEAR_RANK_NUM2 )
		{
			SetClearAchievement( flag2, true );	//クリア
		}

		//アチーブメントクリアタスクの更新
		CalcAchievementClearTaskNum( type, is_clear );
		// Both types get the same raw count, and each is clamped to its own total. For example, 40
		// clears gives progress 36 and 40.
		CalcAchievementClearTaskNum( type2, is_clear );
		
	}
	
	//装備品取得数
	private void CheckGetEquipNum()
	{
		//アチーブメントクリアタスクの更新
		CalcAchievementClearTaskNum( eAcievementType.GET_EQUIP_NUM, GetEquipNum );
		// Progress is refreshed before the early return, so it stays current even after the bit is
		// set.
		if( GetClearAchievement( eAcievementFlag.GET_EQUIP_NUM ) )
		{
			return;
		}

		// 51 or more distinct pieces of equipment set the bit. It is not cleared again if the
		// count later drops.
		if( GetEquipNum >= GET_EQUIP_NUM1 )
		{
			//クリア
			SetClearAchievement( eAcievementFlag.GET_EQUIP_NUM, true );	
		}
	}
	
	//オーラを手に入れる
	private void CheckGetArtifactNum()
	{
		//アチーブメントクリアタスクの更新
		CalcAchievementClearTaskNum( eAcievementType.GET_ARTIFACT_NUM, GetArtifactNum );		
		if( GetClearAchievement( eAcievementFlag.GET_ARTIFACT_NUM ) )
		{
			return;
		}

		if( GetArtifactNum >= GET_ARTIFACT_NUM1 )
		{
			//クリア
			SetClearAchievement( eAcievementFlag.GET_ARTIFACT_NUM, true );	
		}
	}

	//QTE成功回数確認
	private void CheckQteSuccessNum()
	{
		// One counter drives three tiers. CalcAchievementClearTaskNum stores the first tier as a
		// raw count capped at 50, and tiers 2 and 3 as percentages of 500 and 1000.
		CalcAchievementClearTaskNum( eAcievementType.QTE_SUCCESS_NUM1, QteSuccessNum );
		CalcAchievementClearTaskNum( eAcievementType.QTE_SUCCESS_NUM2, QteSuccessNum );
		CalcAchievementClearTaskNum( eAcievementType.QTE_SUCCESS_NUM3, QteSuccessNum );
		// Each tier's bit is set independently the first time its threshold is reached. For
		// example, 600 successes set tiers 1 and 2 and leave tier 3 at 60 percent.
		if( !GetClearAchievement( eAcievementFlag.QTE_SUCCESS_NUM1 ) && ( QteSuccessNum >= QTE_SUCCESS_NUM1 ) ){
			SetClearAchievement( eAcievementFlag.QTE_SUCCESS_NUM1, true );	//クリア
		}
		if( !GetClearAchievement( eAcievementFlag.QTE_SUCCESS_NUM2 ) && ( QteSuccessNum >= QTE_SUCCESS_NUM2 ) ){
			SetClearAchievement( eAcievementFlag.QTE_SUCCESS_NUM2, true );	//クリア
		}
		if( !GetClearAchievement( eAcievementFlag.QTE_SUCCESS_NUM3 ) && ( QteSuccessNum >= QTE_SUCCESS_NUM3 ) ){
			SetClearAchievement( eAcievementFlag.QTE_SUCCESS_NUM3, true );	//クリア
		}
	}
	
	//一般モンスター討伐数確認
	private void CheckKillEnemyNum()
	{
		CalcAchievementClearTaskNum( eAcievementType.KILL_ENEMY_NUM1, KillEnemyNum );
		CalcAchievementClearTaskNum( eAcievementType.KILL_ENEMY_NUM2, KillEnemyNum );
		CalcAchievementClearTaskNum( eAcievementType.KILL_ENEMY_NUM3, KillEnemyNum );
		if( !GetClearAchievement( eAcievementFlag.KILL_ENEMY_NUM1 ) && ( KillEnemyNum >= KILL_ENEMY_NUM1 ) ){
			SetClearAchievement( eAcievementFlag.KILL_ENEMY_NUM1, true );	//クリア
		}
		if( !GetClearAchievement( eAcievementFlag.KILL_ENEMY_NUM2 ) && ( KillEnemyNum >= KILL_ENEMY_NUM2 ) ){
			SetClearAchievement( eAcievementFlag.KILL_ENEMY_NUM2, true );	//クリア
		}
		if( !GetClearAchievement( eAcievementFlag.KILL_ENEMY_NUM3 ) && ( KillEnemyNum >= KILL_ENEMY_NUM3 ) ){
			SetClearAchievement( eAcievementFlag.KILL_ENEMY_NUM3, true );	//クリア
		}
	}
	
	//ボスキャラ討伐数確認
	private void CheckKillBossNum()
	{
		// Boss count is stored raw, capped at 20. The bit is set from 20 kills.
		CalcAchievementClearTaskNum( eAcievementType.KILL_BOSS_NUM1, KillBossNum );
		if( !GetClearAchievement( eAcievementFlag.KILL_BOSS_NUM ) && ( KillBossNum >= KILL_BOSS_NUM1 ) ){
			SetClearAchievement( eAcievementFlag.KILL_BOSS_NUM, true );	//クリア
		}
	}
	
	//宝箱をたくさん開ける
	private void CheckGetTreasureNum()
	{
		//アチーブメントクリアタスクの更新
		CalcAchievementClearTaskNum( eAcievementType.GET_TREASURE_NUM1, GetTreasureNum );		
		CalcAchievementClearTaskNum( eAcievementType.GET_TREASURE_NUM2, GetTreasureNum );		
		// 10 and 100 opened chests set the two bits. Both progress values are raw counts, capped
		// at 10 and 100.
		if( !GetClearAchievement( eAcievementFlag.GET_TREASURE_NUM1 ) && ( GetTreasureNum >= GET_TREASURE_NUM1 ) )
		{
			//クリア
			SetClearAchievement( eAcievementFlag.GET_TREASURE_NUM1, true );	
		}
		if( !GetClearAchievement( eAcievementFlag.GET_TREASURE_NUM2 ) && ( GetTreasureNum >= GET_TREASURE_NUM2 ) )
		{
			//クリア
			SetClearAchievement( eAcievementFlag.GET_TREASURE_NUM2, true );	
		}
	}
	
	//デイリークエストのクリア回数数確認
	private void CheckClearDailyQuestNum()
	{
		// Raw count capped at 30. The bit is set from 30 clears.
		CalcAchievementClearTaskNum( eAcievementType.CLEAR_DAILY_QUEST_NUM1, ClearDailyQuestNum );		
		if( !GetClearAchievement( eAcievementFlag.CLEAR_DAILY_QUEST_NUM ) && ( ClearDailyQuestNum >= CLEAR_DAILY_QUEST_NUM1 ) ){
			SetClearAchievement( eAcievementFlag.CLEAR_DAILY_QUEST_NUM, true );	//クリア
		}
	}
#endregion CheckAchievementInMainMenu

	//①現状のアチーブメント取得時のタスク数を返す
	public AchievementInfo GetAchievementClearTask( eAcievementType i_type )
	{
		// Out-of-range types fall back to the END_TUTORIAL entry. The struct is returned by value,
		// so changing it does not change m_achiev_info.
		if( i_type < eAcievementType.END_TUTORIAL || i_type >= eAcievementType.NUM )
		{
			return m_achiev_info[(int)eAcievementType.END_TUTORIAL];
		}
			
		return m_achiev_info[(int)i_type];
	}

	//②クリア済みタスク数を登録
	private void CalcAchievementClearTaskNum( eAcievementType i_type, int i_num )
	{
		// Turns a raw value into stored progress. Most types keep the raw count; four types are
		// converted to a percentage of their threshold. The result is then capped at the type's
		// total.
		int num = i_num;

		//パーセント計算で切り捨てが発生する実績のタスク数を修正する
		float fi_num = (float)i_num;
		
		switch( i_type )
		{
		// Example: 250 successes gives 250 / 500 * 100 = 50. For KILL_ENEMY_NUM3, 1234 kills gives
		// 24.68, which the int cast cuts down to 24.
		case eAcievementType.QTE_SUCCESS_NUM2:
			fi_num = fi_num / QTE_SUCCESS_NUM2 * 100.0f;
			num = (int)fi_num;
			break;
		case eAcievementType.QTE_SUCCESS_NUM3:
			fi_num = fi_num / QTE_SUCCESS_NUM3 * 100.0f;
			num = (int)fi_num;
			break;
		case eAcievementType.KILL_ENEMY_NUM2:
			fi_num = fi_num / KILL_ENEMY_NUM2 * 100.0f;
			num = (int)fi_num;
			break;
		case eAcievementType.KILL_ENEMY_NUM3:
			fi_num = fi_num / KILL_ENEMY_NUM3 * 100.0f;
			num = (int)fi_num;
			break;
		default:
			//1クリック=1タスクなら何も行わない
			//100クリック=1タスクぐらいなら、ここでパーセント計算して数値を修正する
			break;
		}

		// Values above the total are capped. A negative input passes through unchanged.
		if( num > cAcievementAllTaskNum[ (int)i_type ] )
		{
			num = cAcievementAllTaskNum[ (int)i_type ];
		}
		// Stored progress is what StartSetAchievementAPI posts for this type.
		m_achiev_info[(int)i_type].clear_task_num = num;
	}
	
	//③最初アチーブメントセット何もせず終わるぱたーん
	public void InitSetAchievementAPI()
	{
		// Marks every type unsent, so the next round posts all 31 entries in type order.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_is_set_achievementAPI[ i ] = false;
		}
	}

	//③-2-1メインメニューで行う最初アチーブメントセット
	public void InitSetAchievementAPIMainMenu()
	{
		// Marks all types as done first. The branch for the entry screen then marks just the types
		// to post, and CHECK_NOTHING leaves nothing to send.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_is_set_achievementAPI[ i ] = true;
		}
		// Any value not listed, including CHECK_DEFAULT, takes the default branch.
		switch( CheckType )
		{
		case eAcievementCheckType.CHECK_NOTHING:
			break;
		case eAcievementCheckType.CHECK_GAME:
			//ゲーム→戻る→メインメニュー
			InitSetAchievementAPIMainMenuFromResult();
			break;
		case eAcievementCheckType.CHECK_INFO:
			//Info→メインメニュー
			InitSetAchievementAPIMainMenuFromInfo();
			break;
		case eAcievementCheckType.CHECK_SHOP:
			//Shop→購入成功→メインメニュー
			InitSetAchievementAPIMainMenuFromShop();
			break;
		case eAcievementCheckType.CHECK_TREASURE:
			//Treasure→メインメニュー
			InitSetAchievementAPIMainMenuFromTresure();
			break;
		default:
			InitSetAchievementAPIMainMenuFromDefault();
			break;
		}
	}
	
	//③-2-2-1メインメニューで行う最初アチーブメントセット→ショップの場合
	public void InitSetAchievementAPIMainMenuFromShop()
	{
		//装備取得数
		m_is_set_achievementAPI[ (int)eAcievementType.GET_EQUIP_NUM ] = false;
	}

	//③-2-2-2メインメニューで行う最初アチーブメントセット→インフォの場合
	public void InitSetAchievementAPIMainMenuFromInfo()
	{
		//装備取得数
		m_is_set_achievementAPI[ (int)eAcievementType.GET_EQUIP_NUM ] = false;
		//オーラを手に入れた回数
		m_is_set_achievementAPI[ (int)eAcievementType.GET_ARTIFACT_NUM ] = false;
	}

	//③-2-2-3メインメニューで行う最初アチーブメントセット→宝箱の場合
	public void InitSetAchievementAPIMainMenuFromTresure()
	{
		//装備取得数
		m_is_set_achievementAPI[ (int)eAcievementType.GET_EQUIP_NUM ] = false;
		//宝箱をたくさん開ける
		m_is_set_achievementAPI[ (int)eAcievementType.GET_TREASURE_NUM1 ] = false;
		// The three shop, info and treasure variants only reopen entries. They rely on
		// InitSetAchievementAPIMainMenu having marked everything done first, and on their own they
		// would add entries to the current round.
		m_is_set_achievementAPI[ (int)eAcievementType.GET_TREASURE_NUM2 ] = false;
	}

	//③-3-1.ゲーム→戻るの場合
	public void InitSetAchievementAPIMainMenuFromResult()
	{
		//メインメニューで行わない実績
		m_is_set_achievementAPI[ (int)eAcievementType.END_TUTORIAL ] = false;
	}
	
	//③-3-2.デフォルトの場合
	public void InitSetAchievementAPIMainMenuFromDefault()
	{
		//装備取得数
		m_is_set_achievementAPI[ (int)eAcievementType.GET_EQUIP_NUM ] = false;
		//オーラを手に入れた回数
		m_is_set_achievementAPI[ (int)eAcievementType.GET_ARTIFACT_NUM ] = false;
		//宝箱をたくさん開ける
		m_is_set_achievementAPI[ (int)eAcievementType.GET_TREASURE_NUM1 ] = false;
		// The default case reopens the union of the main-menu achievements plus END_TUTORIAL.
		m_is_set_achievementAPI[ (int)eAcievementType.GET_TREASURE_NUM2 ] = false;

		//メインメニューで行わない実績
		m_is_set_achievementAPI[ (int)eAcievementType.END_TUTORIAL ] = false;
	}

	//③-2-3リザルト→ボス部屋で行う最初アチーブメントセット
	public void InitSetAchievementAPIBossResult()
	{
		// Boss-result round: everything is marked done, then stage, combat and daily-quest types
		// are reopened for posting.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_is_set_achievementAPI[ i ] = true;
		}

		//エリアクリア実績
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_STAGE1 ] = false;
		// Rank groups and GET_TREASURE_RANK_S stay marked done in this round. They are reopened
		// only by InitSetAchievementAPIAreaResult.
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_STAGE2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_STAGE3 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_STAGE4 ] = false;
		//戦闘系実績
		m_is_set_achievementAPI[ (int)eAcievementType.QTE_SUCCESS_NUM1 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.QTE_SUCCESS_NUM2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.QTE_SUCCESS_NUM3 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_ENEMY_NUM1 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_ENEMY_NUM2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_ENEMY_NUM3 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_BOSS_NUM1 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_RAID_BOSS ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.DURABILITY_ZERO ] = false;
		//クエスト系実績
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_DAILY_QUEST_NUM1 ] = false;
	}
	
	//③-2-4リザルト→エリアで行う最初アチーブメントセット
	public void InitSetAchievementAPIAreaResult()
	{
		// Area-result round: ranks, combat counters, durability, daily quests and
		// GET_TREASURE_RANK_S are reopened. Stage clears and KILL_BOSS_NUM1 stay marked done.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_is_set_achievementAPI[ i ] = true;
		}

		//全エリアランク実績
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_S ] = false;
		// All ten rank types, plus CLEAR_RANK_S, are posted together because
		// CheckClearALLStageRank updates them as pairs.
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_A ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_B ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_C ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_D ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_S2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_A2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_B2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_C2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_ALL_RANK_D2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_RANK_S ] = false;
		//戦闘系実績
		m_is_set_achievementAPI[ (int)eAcievementType.QTE_SUCCESS_NUM1 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.QTE_SUCCESS_NUM2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.QTE_SUCCESS_NUM3 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_ENEMY_NUM1 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_ENEMY_NUM2 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.KILL_ENEMY_NUM3 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.DURABILITY_ZERO ] = false;
		//クエスト系、リザルト→エリアでのみ行う実績
		m_is_set_achievementAPI[ (int)eAcievementType.CLEAR_DAILY_QUEST_NUM1 ] = false;
		m_is_set_achievementAPI[ (int)eAcievementType.GET_TREASURE_RANK_S ] = false;
	}
	
	//③-3現在API実行が終わっていないアチーブメントのタイプを取得
	public eAcievementType GetTypeNotSetAchievementAPI()
	{
		// Returns the lowest unsent index, so posts go out in ascending type order. It returns NUM
		// when nothing is left.
		eAcievementType ret = eAcievementType.NUM;
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			if( m_is_set_achievementAPI[ i ] != true )
			{
				ret = (eAcievementType)i;
				break;
			}
		}
		return ret;
	}
	
	//③-4全てのアチーブメント登録が完了したか？
	public bool IsCompleteAllSetAchievementAPI()
	{
		// True when no entry is left to send.
		return ( GetTypeNotSetAchievementAPI() == eAcievementType.NUM ) ? true : false;
	}
	
	//④アチーブメント登録処理開始
	public void StartSetAchievementAPI()
	{
		// Does nothing once every entry is sent, so it can be called again safely after the last
		// completion.
		if( IsCompleteAllSetAchievementAPI() )
		{
			return;
		}
		
		//現在API実行が終わっていないアチーブメントのタイプを取得
		eAcievementType type = GetTypeNotSetAchievementAPI();
		// Sends the entag id with the stored progress from m_achiev_info. The check methods must
		// have run first, or progress will be the initial 0.
		AchievementInfo info = GetAchievementClearTask( type );
		// Only one request is started per call. The caller polls IsCompleteSetAchievementAPI
		// before calling again.
		m_achiev_api.startAchievementApiRequestPost( info.entag_id, info.clear_task_num );
	}
	
	//④-1セッターの情報が完了したか？アチーブメント1個完了、IsCompleteAllSetAchievementAPIでGetTypeNotSetAchievementAPIで返すenum値がNUMならセット完了
	public bool IsCompleteSetAchievementAPI()
	{
		// On completion, marks the lowest unsent type as sent. This assumes it is the type
		// StartSetAchievementAPI just posted, which holds only if the sent flags are not changed
		// between the two calls.
		bool ret = m_achiev_api.isCompleteSetAchievementTask();
		if( ret )
		{
			eAcievementType not_set_type = GetTypeNotSetAchievementAPI();
			// After an error the type stays unsent, so the next StartSetAchievementAPI posts the
			// same entry again.
			if( !IsErrorSetAchievementAPI() && not_set_type != eAcievementType.NUM )
			{
				m_is_set_achievementAPI[ (int)not_set_type ] = true;
			}
		}
		return ret;
	}
	
	//④-2セッターの情報がエラーになったか？
	public bool IsErrorSetAchievementAPI()
	{
		// Passes the API manager's error state straight through. IsCompleteSetAchievementAPI also
		// reads it to decide whether to mark the entry sent.
		return m_achiev_api.isErrorSetAchievementTask();
	}
	
	//④-3セッターのメッセージ取得(デバック用)
	public string GetStatusSetAchievementAPI()
	{
		return m_achiev_api.getStatusSetAchievementTask();
	}

	//⑤アチーブメント取得処理開始
	public void StartGetAchievementAPI()
	{
		// Only starts the fetch. Results are read back through the API manager, and entries are
		// fed to SetUpdateAchievementData one at a time.
		m_achiev_api.startAchievementApiRequestGet();
	}
	
	//⑥ゲッターの情報が完了したか？
	public bool IsCompleteGetAchievementAPI()
	{
		// Completion and error are separate queries. Check IsErrorGetAchievementAPI before using
		// fetched data.
		bool ret = m_achiev_api.isCompleteGetAchievementTask();
		return ret;
	}
	
	//⑦ゲッターの情報がエラーになったか？
	public bool IsErrorGetAchievementAPI()
	{
		return m_achiev_api.isErrorGetAchievementTask();
	}

	//⑧ゲッターのメッセージ取得(デバック用)
	public string GetStatusGetAchievementAPI()
	{
		return m_achiev_api.getStatusGetAchievementTask();
	}

	//***********************************************************************
	//アチーブメントセッター上書き用
	//***********************************************************************
	//更新用アチーブメントデータの初期化
	private void InitUpdateAchievementDataAPI()
	{
		// Resets each entry to its table id with zero count and not cleared. Ids come from
		// cAcievementId, so entry i always matches type i.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_update_acv_data[ i ].achievementId = cAcievementId[ i ];
			m_update_acv_data[ i ].count = 0;
			m_update_acv_data[ i ].isClear = 0;
		}
	}
	
	//更新用アチーブメントデータの設定
	public void SetUpdateAchievementData( getAchievementList.achievementData i_acv_data )
	{
		// Finds the entry whose id matches the fetched record and copies its count and clear state
		// into it. An unknown id changes nothing.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			if( m_update_acv_data[ i ].achievementId == i_acv_data.achievementId )
			{
				m_update_acv_data[ i ].count = i_acv_data.count;
				// The fetched record holds a bool, but the update entry stores 1 or 0.
				int is_clear = ( i_acv_data.isClear == true ) ? 1 : 0;
				m_update_acv_data[ i ].isClear = is_clear;
				break;
			}
		}
	}
	//更新用アチーブメントデータ取得
	public setAchievementList.achievementData GetUpdateAchievementData( eAcievementType i_type )
	{
		// The loop stops with i equal to the type value whenever it is in range, so in-range types
		// return their own entry. Any other value reaches NUM and returns entry 0.
		int i = 0;
		for(; i < (int)eAcievementType.NUM; ++i )
		{
			if( (int)i_type == i )
			{
				break;
			}
		}
		if( i != (int)eAcievementType.NUM )
		{
			return m_update_acv_data[ i ];
		}

		return m_update_acv_data[ 0 ];
	}
	
	//更新用アチーブメントデータをアチーブメントデータにコピー
	public void CopyUpdateAchievementDataToAchievementData()
	{
		// Applies the buffer to local state. Every type's clear bit is overwritten, so a local bit
		// that is set with isClear 0 in the buffer is turned off.
		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			setAchievementList.achievementData update_data = m_update_acv_data[ i ];
			// Only isClear equal to 1 counts as cleared. Any other stored value is read as not
			// cleared.
			bool bClear = ( update_data.isClear == 1 ) ? true : false;
			SetClearAchievement( update_data.achievementId, bClear );
			// The reward bit follows the clear bit, so achievements cleared in the buffer are
			// treated as already rewarded and are not listed by GetAcquisitionAchievementInfo.
			SetIsAddPresent( update_data.achievementId, bClear );
			// Types that share a counter write it once per entry in type order, so the last entry
			// wins. For QTE, the QTE_SUCCESS_NUM3 count replaces the values from tiers 1 and 2.
			switch( (eAcievementType)i )
			{
				case eAcievementType.GET_EQUIP_NUM:				//装備品獲得数(1回のみの実績付与なので、持ったままにしておく)
					GetEquipNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:GetEquipNum = " + GetEquipNum );
					break;
				case eAcievementType.GET_ARTIFACT_NUM:			//装備品が手に入るかどうかをメインメニューで確認
					GetArtifactNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:GetArtifactNum = " + GetArtifactNum );
					break;
				case eAcievementType.QTE_SUCCESS_NUM1:
				case eAcievementType.QTE_SUCCESS_NUM2:
				case eAcievementType.QTE_SUCCESS_NUM3:
					// Counters are set without clamping. The next check pass recomputes progress
					// and can set clear bits from them.
					QteSuccessNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:QteSuccessNum = " + QteSuccessNum );
					break;
				case eAcievementType.KILL_ENEMY_NUM1:
				case eAcievementType.KILL_ENEMY_NUM2:
				case eAcievementType.KILL_ENEMY_NUM3:
					KillEnemyNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:KillEnemyNum = " + KillEnemyNum );
					break;
				case eAcievementType.KILL_BOSS_NUM1:
					KillBossNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:KillBossNum = " + KillBossNum );
					break;
				case eAcievementType.GET_TREASURE_NUM1:
				case eAcievementType.GET_TREASURE_NUM2:
					GetTreasureNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:GetTreasureNum = " + GetTreasureNum );
					break;
				case eAcievementType.CLEAR_DAILY_QUEST_NUM1:
					ClearDailyQuestNum = update_data.count;
				CustomDebug.Log( "CopyUpdateAchievementDataToAchievementData() Achievement:ClearDailyQuestNum = " + ClearDailyQuestNum );
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Fills the buffer from local state for the set requests: clear state from the cleared
	/// bitmask, counts from the shared counters.
	/// </summary>
	public void CopyAchievementDataToUpdateAchievementData()
	{
		// Resetting first means types with no counter case below send a count of 0.
		InitUpdateAchievementDataAPI();

		for( int i = 0; i < (int)eAcievementType.NUM; ++i )
		{
			m_update_acv_data[ i ].achievementId = cAcievementId[ i ];
			// Looks up the clear bit by id string. Because cAcievementId[i] is entry i's own id,
			// this reads bit i.
			int iClear = ( GetClearAchievement( cAcievementId[ i ] ) == true ) ? 1 : 0;
			m_update_acv_data[ i ].isClear = iClear;
			// Types that share a counter all get the same raw count in their entries. For example,
			// QTE_SUCCESS_NUM1 to NUM3 each carry QteSuccessNum, not the percentage kept in
			// m_achiev_info.
			switch( (eAcievementType)i )
			{
			case eAcievementType.GET_EQUIP_NUM:				//装備品獲得数(1回のみの実績付与なので、持ったままにしておく)
				m_update_acv_data[ i ].count = GetEquipNum;
				CustomDebug.Log( "Achievement:GetEquipNum = " + GetEquipNum );
				break;
			case eAcievementType.GET_ARTIFACT_NUM:			//装備品が手に入るかどうかをメインメニューで確認
				m_update_acv_data[ i ].count = GetArtifactNum;
				CustomDebug.Log( "Achievement:GetArtifactNum = " + GetArtifactNum );
				break;
			case eAcievementType.QTE_SUCCESS_NUM1:
			case eAcievementType.QTE_SUCCESS_NUM2:
			case eAcievementType.QTE_SUCCESS_NUM3:
				m_update_acv_data[ i ].count = QteSuccessNum;
				CustomDebug.Log( "Achievement:QteSuccessNum = " + QteSuccessNum );
				break;
			case eAcievementType.KILL_ENEMY_NUM1:
			case eAcievementType.KILL_ENEMY_NUM2:
			case eAcievementType.KILL_ENEMY_NUM3:
				m_update_acv_data[ i ].count = KillEnemyNum;
				CustomDebug.Log( "Achievement:KillEnemyNum = " + KillEnemyNum );
				break;
			case eAcievementType.KILL_BOSS_NUM1:
				m_update_acv_data[ i ].count = KillBossNum;
				CustomDebug.Log( "Achievement:KillBossNum = " + KillBossNum );
				break;
			case eAcievementType.GET_TREASURE_NUM1:
			case eAcievementType.GET_TREASURE_NUM2:
				m_update_acv_data[ i ].count = GetTreasureNum;
				CustomDebug.Log( "Achievement:GetTreasureNum = " + GetTreasureNum );
				break;
			case eAcievementType.CLEAR_DAILY_QUEST_NUM1:
				m_update_acv_data[ i ].count = ClearDailyQuestNum;
				CustomDebug.Log( "Achievement:ClearDailyQuestNum = " + ClearDailyQuestNum );
				break;
			default:
				break;
			}
		}
	}

}
