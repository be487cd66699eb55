/*
 * Holds one play session's results and navigation state in static fields behind instance
 * accessors, so every copy of the component reads and writes the same values. Awake keeps the
 * first instance alive across scene loads, destroys later ones, and runs Initialize once to zero
 * the score and stage fields. During a stage, points go in through the Add methods, and most of
 * those gains double while the fever or king flag is set. CalculateRankJudgeScore samples the
 * scene's scorable objects, then CalcResultScore and JudgeRank turn clear time and total score
 * into a result score and a clear rank. Scene-name helpers build the next stage name from the
 * stage, area and tutorial or raid flags.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Indexes the collected-item counts in m_item. NUM counts the real entries and sizes the
	/// array, so any new item must go before it.
	/// </summary>
	public enum eItem
	{
		SANDGLASS,	// 砂時計
		GOLD_BOX,	// 金の思い出箱
		SILVER_BOX,	// 銀の思い出箱
		BRONZE_BOX,	// 銅の思い出箱
		GOLD_KEY,	// 金の鍵
		SILVER_KEY,	// 銀の鍵
		BRONZE_KEY,	// 銅の鍵
		MAP,		// 周辺マップ
		NUM
	}

	/// <summary>
	/// Main tutorial steps in order. IsNeedTutorialOnce compares with &lt;, so End must stay the
	/// last and highest value.
	/// </summary>
	public enum eTutorialStateAdvance
	{
		None = 0,
		Intro,
		Battle1,
		Tresure,
		Equip,
		Battle2,
		End,
	}

	/// <summary>
	/// Bit flags for one-shot tutorials. Each value is a separate bit, so finished ones combine
	/// with | in m_tutorial_state_once. A new entry needs the next unused power of two.
	/// </summary>
	public enum eTutorialStateOnce
	{
		None		= 0x00,
		Guild	= 0x01,
		Ranking		= 0x02,
		Shop		= 0x04,
		DailyQuest	= 0x08,
		Profile		= 0x10,
		Information	= 0x20,
		Stage		= 0x40,
		Fever		= 0x80,
		RaidBoss	= 0x100,
		Yell		= 0x200,
	}

	/// <summary>
	/// Shared instance returned by GetInstance. The first Awake sets it, and nothing here clears
	/// it.
	/// </summary>
	private static ScoreManager s_instance = null;
	/// <summary>
	/// Static, so Initialize does its work once per process rather than once per component.
	/// </summary>
	private static bool	m_is_initialize = false;

	public string	BattleStageBossID
	{
		get { return m_battle_stage_boss_id; }
		set { m_battle_stage_boss_id = value; }
	}

	public int		BattleStageBossStage
	{
		get { return m_battle_stage_boss_stage; }
		set { m_battle_stage_boss_stage = value; }
	}
	public float		BattleStageBossTime
	{
		get { return m_battle_stage_boss_time; }
		set { m_battle_stage_boss_time = value; }
	}
	/// <summary>
	/// Zeroes the boss fight timer so that AddBattleStageBossTime accumulates from a fresh start.
	/// </summary>
	public void ClearBattleStageBosseTime()
	{
		m_battle_stage_boss_time = 0;
	}
	/// <summary>
	/// Adds the delta and returns the running total, so the caller gets the new elapsed time in one
	/// call.
	/// </summary>
	public float AddBattleStageBossTime( float i_delta )
	{
		m_battle_stage_boss_time += i_delta;
		return m_battle_stage_boss_time;
	}

	public uint	BattleStageRaidBossID
	{
		get { return m_battle_raid_boss_id; }
		set { m_battle_raid_boss_id = value; }
	}

	public uint	BattleStageRaidBossMaxHP
	{
		get { return m_battle_raid_boss_max_hp; }
		set { m_battle_raid_boss_max_hp = value; }
	}

	private static string		m_map_present_member = string.Empty;

	public string MapPresentMember
	{
		get { return m_map_present_member; }
		set { m_map_present_member = value; }
	}

	/// <summary>
	/// Starts at -1. InitializeScore and InitializeStage never touch it, so it keeps its last value
	/// for the rest of the process.
	/// </summary>
	private static int			m_prev_scene_select_treasure	= -1;

	public int PrevSceneSelectTreasure
	{
		get { return m_prev_scene_select_treasure; }
		set { m_prev_scene_select_treasure = value; }
	}

	// 世界のボスのHP
	private static int[]			m_boss_hp		= new int[ 4 ];

	/// <summary>
	/// Valid stage indexes are 0 to 3, matching the four-element arrays. Out-of-range reads return
	/// 0 and out-of-range writes are ignored. None of the three boss HP arrays is reset by
	/// InitializeScore or InitializeStage.
	/// </summary>
	public int GetBossHp(int i_stage_num)
	{
		if ( i_stage_num < 0 || i_stage_num >= 4) {
			return 0;
		}
		return m_boss_hp[ i_stage_num ];
	}
	public void SetBossHp( int i_stage_num, int i_hp )
	{
		if ( i_stage_num < 0 || i_stage_num >= 4) {
			return;
		}
		m_boss_hp[ i_stage_num ] = i_hp;
	}

	// 世界のボスの最大HP
	private static int[]			m_boss_max		= new int[ 4 ];
	// 世界のボスの初期HP
	private static int[]			m_boss_first	= new int[ 4 ];

	public int GetBossMaxHp(int i_stage_num)
	{
		if ( i_stage_num < 0 || i_stage_num >= 4) {
			return 0;
		}
		return m_boss_max[ i_stage_num ];
	}
	public void SetBossMaxHp( int i_stage_num, int i_hp )
	{
		if ( i_stage_num < 0 || i_stage_num >= 4) {
			return;
		}
		m_boss_max[ i_stage_num ] = i_hp;
	}
	public int GetBossFirstHp( int i_stage_num )
	{
		if ( i_stage_num < 0 || i_stage_num >= 4) {
			return 0;
		}
		return m_boss_first[ i_stage_num ];
	}
	/// <summary>
	/// Stores the value read back by GetBossFirstHp, with the same 0 to 3 range guard.
	/// </summary>
	public void SetBossFistHp( int i_stage_num, int i_hp )
	{
		if ( i_stage_num < 0 || i_stage_num >= 4) {
			return;
		}
		m_boss_first[ i_stage_num ] = i_hp;
	}


	
	// チュートリアル実行状態（出現しているボス演出など）
	private static eTutorialStateAdvance		m_tutorial_state_advance		= eTutorialStateAdvance.None;
	// チュートリアル終了状態（一度実行したら終了するチュートリアル群）
	private static eTutorialStateOnce			m_tutorial_state_once			= eTutorialStateOnce.None;



	// ================================================================
	public bool IsEndTutorialAdvance()
	{
		return (m_tutorial_state_advance == eTutorialStateAdvance.End );
	}

	public bool IsNoneTutorialAdvance()
	{
		return (m_tutorial_state_advance == eTutorialStateAdvance.None );
	}

	public bool CheckTutorialStateAdvance( eTutorialStateAdvance i_state )
	{
		return m_tutorial_state_advance == i_state;
	}

	public eTutorialStateAdvance TutorialStateAdvance
	{
		get { return m_tutorial_state_advance; }
		set { m_tutorial_state_advance = value; }
	}

	public int GetTutorialStateAdvance()
	{
		return (int)m_tutorial_state_advance;
	}
	/// <summary>
	/// Casts without a range check, so any int is stored, including ones that match no named step.
	/// </summary>
	public void SetTutorialStateAdvance( int i_state )
	{
		m_tutorial_state_advance = (eTutorialStateAdvance)i_state;
	}

	public eTutorialStateOnce TutorialStateOnce
	{
		get { return m_tutorial_state_once; }
		set { m_tutorial_state_once = value; }
	}

	public int GetTutorialStateOnce()
	{
		return (int)m_tutorial_state_once;
	}
	/// <summary>
	/// Replaces the whole bit set. Use SetEndTutorialOnce to add one flag without clearing the
	/// others.
	/// </summary>
	public void SetTutorialStateOnce( int i_state )
	{
		m_tutorial_state_once = (eTutorialStateOnce)i_state;
	}

	public bool IsNeedTutorialOnce( eTutorialStateOnce i_state )
	{
		// Relies on enum order: every step before End, None included, counts as still inside the
		// main tutorial.
		if ( m_tutorial_state_advance < eTutorialStateAdvance.End ) {
			return false;// メインチュートリアルが終了してから動く
		}
		// Example: with Guild and Shop finished the mask is 0x05. Asking for Shop gives 0x05 &
		// 0x04 = 0x04, so false; asking for Ranking gives 0, so true. Passing None yields true
		// whenever the main tutorial has ended.
		bool ret = ( m_tutorial_state_once & i_state) == eTutorialStateOnce.None;
		return ret;
	}

	/// <summary>
	/// OR-ing makes repeat calls harmless: marking an already finished tutorial again changes
	/// nothing.
	/// </summary>
	public void SetEndTutorialOnce( eTutorialStateOnce i_state )
	{
		m_tutorial_state_once = m_tutorial_state_once | i_state;
	}


	// ステージに登場した敵の数


	/// ステージに登場した敵の数
	private static uint			m_count_enemy	= 0;
	/// <summary>
	/// This counter and the five below are plain stores. Nothing in this class increments them, and
	/// InitializeScore sets all six back to zero.
	/// </summary>
	public uint CountEnemy
	{
		get { return m_count_enemy; }
		set { m_count_enemy = value; }
	}

	/// ステージに登場した骸骨の数
	private static uint			m_count_skeleton	= 0;
	public uint CountSkeleton
	{
		get { return m_count_skeleton; }
		set { m_count_skeleton = value; }
	}

	/// ステージに登場したコウモリの数
	private static uint			m_count_bat	= 0;
	public uint CountBat
	{
		get { return m_count_bat; }
		set { m_count_bat = value; }
	}
	
	/// ステージに登場した宝箱の数
	private static uint			m_count_treasure	= 0;
	public uint CountTreasure
	{
		get { return m_count_treasure; }
		set { m_count_treasure = value; }
	}
	
	/// ステージに登場したQTEの数
	private static uint			m_count_qte	= 0;
	public uint CountQte
	{
		get { return m_count_qte; }
		set { m_count_qte = value; }
	}
	
	/// ステージに登場したたるの数
	private static uint			m_count_barrel	= 0;
	public uint CountBarrel
	{
		get { return m_count_barrel; }
		set { m_count_barrel = value; }
	}

	/// リザルトで出す冒険力
	private static int			m_result_score;

	/// <summary>
	/// Written by CalcResultScore from TotalScore. Until that runs, it holds the previous
	/// calculation's value, or zero after InitializeScore.
	/// </summary>
	public int ResultScore
	{
		get { return m_result_score; }
		set { m_result_score = value; }
	}

	/// 総合冒険力
	private static int			m_total_score;

	public int TotalScore
	{
		get { return m_total_score; }
		set { m_total_score = value; }
	}

	/// <summary>
	/// 冒険力を加算する
	/// </summary>
	/// <param name="i_value">加算する値</param>
	public void AddScore( int i_value )
	{
		// No fever or king multiplier applies here, unlike guild points, experience and game
		// money.
		m_total_score += i_value;
	}

	/// クリアタイム
	private static float		m_clear_time;

	public float ClearTime
	{
		get { return m_clear_time; }
		set { m_clear_time = value; }
	}
	
	/// サーバクリアタイム
	private static float		m_clear_time_server;

	public float ClearTimeServer
	{
		get { return m_clear_time_server; }
		set { m_clear_time_server = value; }
	}
	
	/// ギルド拠点ポイント
	private static int			m_guild_point;

	public int GuildPoint
	{
		get { return m_guild_point; }
		set { m_guild_point = value; }
	}

	/// <summary>
	/// ギルドポイントを加算する
	/// </summary>
	/// <param name="i_value">加算する値</param>
	public void AddGuildPoint( int i_value )
	{
		// Non-members gain no guild points at all, so the multiplier below is reached only for
		// members.
		if( !GameDataManager.GetInstance().MembershipFlag ){
			return;
		};

		// フィーバー or キング状態の場合ボーナス
		if( m_king_mode_flag || m_fever_flag ){
			// Example: 7 points during fever become (int)(7 * 2.0f) = 14. The cast truncates any
			// fractional product toward zero.
			m_guild_point += (int)((float)i_value * FEVER_GP_RATIO);
		}else{
			m_guild_point += i_value;
		}
	}

	/// 経験値
	private static int			m_experience;

	public int Experience
	{
		get { return m_experience; }
		set { m_experience = value; }
	}

	/// <summary>
	/// 経験値を加算する
	/// </summary>
	/// <param name="i_value">加算する値</param>
	public void AddExperience( int i_value )
	{
		// フィーバー or キング状態の場合ボーナス
		if( m_king_mode_flag || m_fever_flag ){
			// Same doubling as guild points, but without the membership check.
			m_experience += (int)((float)i_value * FEVER_EXP_RATIO);
		}else{
			m_experience += i_value;
		}
	}

	/// <summary>
	/// All three bonus ratios are 2.0. They apply when either the king mode or the fever flag is
	/// set, and the two flags do not stack.
	/// </summary>
	private const float FEVER_GP_RATIO = 2.0f;		// フィーバー中のギルドポイントボーナス
	private const float FEVER_EXP_RATIO = 2.0f;		// フィーバー中の経験値ボーナス
	private const float FEVER_GM_RATIO = 2.0f;		// フィーバー中のゲームマネーボーナス

	/// ゲームマネー
	private static int			m_game_money;

	public int GameMoney
	{
		get { return m_game_money; }
		set { m_game_money = value; }
	}
	
	/// ゲームマネーを加算する
	public void AddGamemoney( int i_value )
	{
		// フィーバー or キング状態の場合ボーナス
		if(m_king_mode_flag || m_fever_flag){
			m_game_money += (int)((float)i_value * FEVER_GM_RATIO);
		}else{
			m_game_money += i_value;
		}
	}
	
	/// 獲得アイテム
	private static int[]		m_item;
	
	/// <summary>
	/// Adds i_num to the stored count instead of replacing it, so a negative i_num lowers it.
	/// Indexes outside 0 to NUM-1 are ignored. It needs InitializeScore to have run, because that
	/// allocates m_item.
	/// </summary>
	public void SetItem( int i_index, int i_num )
	{
		// 引数の判定
		if( i_index < 0 || eItem.NUM <= (eItem)i_index ) {
			return;
		}
		m_item[i_index] += i_num;
	}
	public int GetItem( int i_index )
	{
		// 引数の判定
		if( i_index < 0 || eItem.NUM <= (eItem)i_index ) {
			// -1 marks an invalid index, which keeps it distinct from a valid count of zero.
			return -1;
		}
		return m_item[i_index];
	}
	
	/// クリアフラグ
	private static bool			m_clear_flag;

	public bool ClearFlag
	{
		get { return m_clear_flag; }
		set { m_clear_flag = value; }
	}
	
	/// レベルアップフラグ
	private static bool			m_level_up_flag;

	public bool LevelUpFlag
	{
		get { return m_level_up_flag; }
		set { m_level_up_flag = value; }
	}
	
	/// 新記録フラグ
	private static bool			m_new_record_flag;

	public bool NewRecordFlag
	{
		get { return m_new_record_flag; }
		set { m_new_record_flag = value; }
	}

	/// <summary>
	/// InitializeStage does not reset this, unlike the king mode flag. A fever set earlier keeps
	/// doubling gains until cleared through FeverFlag.
	/// </summary>
	private static bool			m_fever_flag;

	/// フィーバーフラグ
	public bool FeverFlag
	{
		get { return m_fever_flag; }
		set { m_fever_flag = value; }
	}

	/// キングモードフラグ
	private static bool			m_king_mode_flag;

	public bool KingModeFlag
	{
		get { return m_king_mode_flag; }
		set { m_king_mode_flag = value; }
	}
	
	/// ステージシーン移動
	private static int			m_stage_num;

	public int StageNum
	{
		get { return m_stage_num; }
		set { m_stage_num = value; }
	}

	/// エリアシーン移動
	private static int			m_area_num;

	public int AreaNum
	{
		get { return m_area_num; }
		set { m_area_num = value; }
	}

	/// ステージレベル移動
	private static int			m_stage_level;

	public int StageLevel
	{
		get { return m_stage_level; }
		set { m_stage_level = value; }
	}
	
	/// 次のシーン
	private static bool			m_is_next_scene;

	public bool Next
	{
		get { return m_is_next_scene; }
		set { m_is_next_scene = value; }
	}
	
	/// 次のレイドボス
	private static bool			m_is_next_raid;

	public bool NextRaidBoss
	{
		get { return m_is_next_raid; }
		set { m_is_next_raid = value; }
	}

	/// マップから遷移した際に戻るシーンの名称
	private static string		m_map_find_next_scene;

	public string MapFindNextScene
	{
		get { return m_map_find_next_scene; }
		set { m_map_find_next_scene = value; }
	}

	private static bool			m_is_lose_tips_visible;

	public bool IsLoseTipsVisible
	{
		get { return m_is_lose_tips_visible; }
		set { m_is_lose_tips_visible = value; }
	}

	private const int RANK_NUM = 4;
	/// <summary>
	/// Clear-time thresholds with one row per area index stage*15 + level*5 + area, so the 60 rows
	/// cover stages 0 to 3, levels 0 to 2 and areas 0 to 4. Each row has RANK_NUM columns, falling
	/// from left to right. JudgeRank picks the first column the clear time exceeds, and
	/// CalcResultScore uses the last column as its base time.
	/// </summary>
	private float[,] RANK_CALC_TIME = 
	{
		{ 32.0f, 26.0f, 21.0f, 20.0f },
		{ 36.0f, 30.0f, 25.0f, 23.0f },
		{ 48.0f, 40.0f, 33.0f, 31.0f },
		{ 64.0f, 53.0f, 44.0f, 41.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 35.0f, 29.0f, 24.0f, 22.0f },
		{ 39.0f, 32.0f, 26.0f, 24.0f },
		{ 47.0f, 39.0f, 32.0f, 30.0f },
		{ 64.0f, 53.0f, 44.0f, 41.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 56.0f, 46.0f, 38.0f, 36.0f },
		{ 58.0f, 48.0f, 40.0f, 38.0f },
		{ 161.0f, 134.0f, 111.0f, 105.0f },
		{ 219.0f, 182.0f, 151.0f, 143.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 48.0f, 40.0f, 33.0f, 31.0f },
		{ 57.0f, 47.0f, 39.0f, 37.0f },
		{ 72.0f, 60.0f, 50.0f, 47.0f },
		{ 83.0f, 69.0f, 57.0f, 54.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 62.0f, 51.0f, 42.0f, 40.0f },
		{ 71.0f, 59.0f, 49.0f, 46.0f },
		{ 86.0f, 71.0f, 59.0f, 56.0f },
		{ 111.0f, 92.0f, 76.0f, 72.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 116.0f, 96.0f, 80.0f, 76.0f },
		{ 179.0f, 149.0f, 124.0f, 118.0f },
		{ 222.0f, 185.0f, 154.0f, 146.0f },
		{ 262.0f, 218.0f, 181.0f, 172.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 90.0f, 75.0f, 62.0f, 59.0f },
		{ 94.0f, 78.0f, 65.0f, 61.0f },
		{ 89.0f, 74.0f, 62.0f, 59.0f },
		{ 101.0f, 84.0f, 70.0f, 66.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 94.0f, 78.0f, 65.0f, 61.0f },
		{ 144.0f, 120.0f, 100.0f, 95.0f },
		{ 118.0f, 98.0f, 82.0f, 78.0f },
		{ 137.0f, 114.0f, 95.0f, 90.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 136.0f, 113.0f, 94.0f, 89.0f },
		{ 242.0f, 201.0f, 167.0f, 159.0f },
		{ 223.0f, 186.0f, 155.0f, 147.0f },
		{ 344.0f, 287.0f, 239.0f, 227.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 80.0f, 66.0f, 54.0f, 52.0f },
		{ 108.0f, 89.0f, 73.0f, 70.0f },
		{ 105.0f, 87.0f, 71.0f, 68.0f },
		{ 108.0f, 89.0f, 73.0f, 70.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 100.0f, 82.0f, 68.0f, 65.0f },
		{ 144.0f, 119.0f, 98.0f, 94.0f },
		{ 129.0f, 107.0f, 88.0f, 84.0f },
		{ 163.0f, 135.0f, 111.0f, 106.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
		{ 201.0f, 175.0f, 144.0f, 137.0f },
		{ 259.0f, 215.0f, 177.0f, 168.0f },
		{ 171.0f, 142.0f, 117.0f, 111.0f },
		{ 289.0f, 239.0f, 197.0f, 187.0f },
		{ 25.0f, 20.0f, 18.0f, 16.0f },
	};

	/// <summary>
	/// Score-fraction bounds for JudgeRank. A fraction below 0.1 gives score rank 0, below 0.4
	/// gives 1, below 0.6 gives 2 and below 0.9 gives 3; 0.9 or more gives 4.
	/// </summary>
	private float[] RANK_CALC_SCORE =
	{
		0.1f,
		0.4f,
		0.6f,
		0.9f,
	};

	/// 次のチュートリアル
	private static bool			m_is_next_tutorial;

	public bool NextTutorial
	{
		get { return m_is_next_tutorial; }
		set { m_is_next_tutorial = value; }
	}

	/// <summary>
	/// Upper and lower score totals written by CalculateRankJudgeScore and cleared by
	/// InitializeStage. JudgeRank ignores the score part unless high exceeds low.
	/// </summary>
	private static int m_rank_judge_score_high = 0;
	private static int m_rank_judge_score_low = 0;
	
	/// 戦闘バトルステージのボスのエネミーID
	private static string		m_battle_stage_boss_id;

	/// 戦闘バトルステージのボスが色違いの時の色情報
	private static int m_battle_stage_boss_stage;

	/// 戦闘バトルステージのボス戦闘時間
	private static float		m_battle_stage_boss_time;

	/// 戦闘バトルステージのボスのレイドID
	private static uint			m_battle_raid_boss_id;

	/// 戦闘バトルステージのレイドボスの最大HP
	private static uint			m_battle_raid_boss_max_hp;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ScoreManager"/> is initialize.
	/// </summary>
	/// <value><c>true</c> if is initialize; otherwise, <c>false</c>.</value>
	public bool IsInitialize
	{
		get { return m_is_initialize; }
		private set { m_is_initialize = value; }
	}

	/// <summary>
	/// The first instance registers itself and survives scene loads. Any later copy destroys its
	/// GameObject and returns before reaching Initialize.
	/// </summary>
	void Awake() {
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != s_instance) {
			// ２つ目以降のは無い。
			Destroy(gameObject);
			return;
		}
		// 初期化呼び出し（どのシーンで開始してもDontDestroyを行う。）
		Initialize();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Returns null until some ScoreManager has run Awake.
	/// </summary>
	public static ScoreManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Guarded by the static flag, so a second call, even from another instance, leaves current
		// values untouched. Call InitializeScore directly to clear per-play results.
		if (this.IsInitialize) {
			return;
		}
		this.IsInitialize = true;

		this.InitializeScore();
		this.InitializeStage();
	}
	/// <summary>
	/// スコア情報を初期化する。
	/// </summary>
	public void	InitializeScore()
	{
		// スコア情報の初期化
		m_total_score = 0;
		m_result_score = 0;
		m_clear_time = 0.0f;
		m_clear_time_server = 0.0f;
		m_guild_point = 0;
		m_experience = 0;
		m_game_money = 0;
		// Allocates a fresh array, so item counts from the previous play are discarded.
		m_item = new int[(int)eItem.NUM];
		for(int i = 0; i < (int)eItem.NUM; i++) {
			m_item[i] = 0;
		}
		m_clear_flag = false;
		m_level_up_flag = false;
		m_new_record_flag = false;

		// 統計情報の初期化
		m_count_enemy = 0;		// 敵の数
		m_count_skeleton = 0;	// 骸骨の数
		m_count_bat = 0;		// コウモリの数
		m_count_treasure = 0;	// 宝箱の数
		m_count_qte = 0;		// QTEの数
		m_count_barrel = 0;		// たるの数
	}
	/// <summary>
	/// ステージ情報を初期化する。
	/// </summary>
	void	InitializeStage()
	{
		// 入力値の初期化
		m_stage_num = 0;
		m_area_num = 0;
		m_stage_level = 0;
		m_king_mode_flag = false;

		m_is_next_scene	= false;
		m_is_next_raid = false;
		m_is_next_tutorial	= false;
		m_map_find_next_scene = string.Empty;
		m_is_lose_tips_visible	= false;

		// 出力値の初期化
		m_rank_judge_score_high	= 0;
		m_rank_judge_score_low	= 0;
		m_battle_stage_boss_id	= string.Empty;
		m_battle_stage_boss_stage = -1;
		m_battle_stage_boss_time = 0;
		m_battle_raid_boss_id	= 0;
		// Resets only the main tutorial step. The one-shot flags in m_tutorial_state_once survive
		// until ResetTutorial.
		m_tutorial_state_advance = eTutorialStateAdvance.None;
	}

	/// <summary>
	/// ステージシーン名を取得する
	/// </summary>
	/// <returns>ステージシーン名称</returns>
	public static string GetStageSceneName()
	{
		// Raid takes priority over tutorial, which takes priority over a normal stage. Example:
		// stage 0, area 2 gives st 1 and ar 3, padded to 01 and 03, so the name is Stage0103. A
		// tutorial at area 0 gives Tuto0001.
		if (m_is_next_raid)
		{
			// レイドボス
			return "Raid0001";
		}
		else if ( m_is_next_tutorial ) 
		{
			// チュートリアルステージ
			return "Tuto000" + (m_area_num + 1).ToString();
		}
		else
		{
			// ステージ
			int st = m_stage_num + 1;
			int ar = m_area_num + 1;
			string scene_name = st.ToString();
			string area_name = ar.ToString();
			if (st < 10) scene_name = "0" + scene_name;
			if (ar < 10) area_name = "0" + area_name;
			
			string ret = "Stage" + scene_name + area_name;
			return ret;
		}
	}

	/// <summary>
	/// ステージシーン名を取得する
	/// </summary>
	/// <returns>ステージシーン名称</returns>
	public static string GetAssetBundleStageSceneName()
	{
		// Same choice order as GetStageSceneName, but with numeric names. Raid gives 10001, a
		// tutorial at area 0 gives 20001, and stage 0, area 2 gives 00103 through the D2 padding.
		if ( m_is_next_raid ) {
			// レイドボス
			return "10001";
		} else if ( m_is_next_tutorial ) {
			// チュートリアルステージ
			return "2" +  string.Format("{0:D4}", m_area_num + 1);
		} else {
			// ステージ
			return  "0" + string.Format("{0:D2}{1:D2}", m_stage_num + 1, m_area_num + 1);
		}
	}

	// シーンを次に進める
	public void SetNextScene()
	{
		// Steps through five areas per stage and four stages, wrapping back to the start, and
		// leaves the stage level as it is. Example: stage 1 area 4 becomes stage 2 area 0, and
		// stage 3 area 4 wraps to stage 0 area 0.
		int st = m_stage_num;
		int ar = m_area_num;

		// 次のシーンを求める
		++ar;
		// エリア数が5なら
		if (ar >= 5)
		{
			ar = 0;
			++st;
			// ステージ数が4なら
			if (st >= 4)
			{
				st = 0;
			}
		}

		m_stage_num = st;
		m_area_num = ar;
	}
	
	/// <summary>
	/// リザルトで表示する冒険力を計算する
	/// </summary>
	public void CalcResultScore()
	{
		// Set first, so tutorials and uncleared runs report the plain total.
		ResultScore = TotalScore;

		if( m_is_next_tutorial ){
			return;
		}
		if (!m_clear_flag) return;
		
		// 現在のエリア
		int area = m_stage_num * 3 * 5 + m_stage_level * 5 + m_area_num;
		
		// ランク数
		int rank = (int)RANK_NUM;
		
		// 最後のランクの基準タイム
		float rank1 = RANK_CALC_TIME[ area , rank - 1 ];
		
		// クリアタイムによるスコアの増減の割合
		float time_bonus = ( m_clear_time - rank1 ) / rank1;
		
		// タイムボーナスを一度２倍に
		if ( time_bonus < 0 )
		{
			// Only times under the base are doubled. Each second saved below the base raises the
			// multiplier twice as much as a second over the base lowers it.
			time_bonus *= 2.0f;
		}
		
		// Worked example with row 0 and base 20: a time of 30 gives a bonus of 0.5 and a
		// multiplier of 1.5. A time of 15 gives -0.25, doubled to -0.5, so 2.5. A time of 40 or
		// more is held at 1.0. For non-negative times the multiplier runs from 1 up to 4 at a time
		// of zero.
		float time_percent = 2.0f - time_bonus;
		
		// 下限値を１にしておく
		if ( time_percent <= 1.0f )
		{
			time_percent = 1.0f;
		}
		
		// スコアに倍率をかける
		ResultScore = ( int )( TotalScore * time_percent );
	}

	/// <summary>
	/// クリアランクを求める
	/// </summary>
	/// <returns>クリアランク</returns>
	public UserDataManager.eClearStatus JudgeRank()
	{
		// Tutorial runs always get RANK_S, checked before the clear flag.
		if( m_is_next_tutorial ){
			return UserDataManager.eClearStatus.RANK_S;
		}

		// クリアの判定
		if (!m_clear_flag) return UserDataManager.eClearStatus.NONE;

		int rank_index;

		// 現在のエリア
		int area = m_stage_num * 3 * 5 + m_stage_level * 5 + m_area_num;
		int rank = RANK_NUM;

		// クリアランクを判定する
		for ( rank_index = 0; rank_index < RANK_NUM; rank_index++ )
		{
			// The time rank is the first column whose threshold the clear time exceeds; if none is
			// exceeded, rank stays at RANK_NUM. Example on row 0 {32, 26, 21, 20}: 30 s exceeds
			// 26, giving 1, while 19 s exceeds none, giving 4.
			if ( m_clear_time > RANK_CALC_TIME[ area , rank_index ] )
			{
				rank = rank_index;
				break;
			}
		}
		rank_index = rank;
	
		if ( m_rank_judge_score_high > m_rank_judge_score_low )
		{
			int high_score = m_rank_judge_score_high;
			int low_score = m_rank_judge_score_low;

			int now_score = TotalScore;

			int next_rank = RANK_NUM;
			// Fraction of the score range earned above the low total. Example: low 100, high 300
			// and total 200 give 0.5, which first falls below 0.6, so the score rank is 2.
			float score_percent = (float)( now_score - low_score ) / (float)( high_score - low_score );
			for ( int key = 0; key < RANK_NUM; key++ )
			{
				if ( score_percent < RANK_CALC_SCORE[ key ] ) {
					next_rank = key;
					break;
				}
			}

			// スコアのランクが低い
			if ( rank_index < next_rank )
			{
				rank = rank_index;
			}
			else
			{
				rank = next_rank;
			}
		}
		
		// The integer from 0 to RANK_NUM is cast directly, so eClearStatus values must line up
		// with these indexes.
		return (UserDataManager.eClearStatus)rank;
	}

	/// <summary>
	/// ステージランクを判定する為のスコア計算
	/// </summary>
	public void CalculateRankJudgeScore() {
		// Must run while the stage objects are still in the scene, because it finds them by tag,
		// and FindGameObjectsWithTag returns only active objects. The high total adds every enemy,
		// barrel, treasure box and stone score. The low total counts only enemies whose
		// m_is_not_active_check is false.
		int jdg_score_high = 0;
		int jdg_score_low = 0;

		// 撃破した骸骨
		GameObject[] all_enemy = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject ene in all_enemy)
		{
			Enemy enemy = ene.GetComponent<Enemy>();
			if (enemy != null)
			{
				jdg_score_high += enemy.m_score;
				if (!enemy.m_is_not_active_check)
				{
					jdg_score_low += enemy.m_score;
				}
			}
		}

		// たる
		GameObject[] all_barrel = GameObject.FindGameObjectsWithTag("barrel");
		foreach (GameObject barrel in all_barrel)
		{
			// Barrels, treasure boxes and stones are scored through OsoController, so tagged
			// objects without one add nothing.
			OsoController obj = barrel.GetComponent<OsoController>();
			if (obj != null)
			{
				jdg_score_high += obj.GetScore();
			}
		}

		// 宝箱
		GameObject[] all_Treasure = GameObject.FindGameObjectsWithTag("treasurebox");
		foreach (GameObject treasure in all_Treasure)
		{
			OsoController obj = treasure.GetComponent<OsoController>();
			if (obj != null)
			{
				jdg_score_high += obj.GetScore();
			}
		}

		// 巨大な岩の判定
		GameObject[] all_stone = GameObject.FindGameObjectsWithTag("stone");
		foreach (GameObject stone in all_stone)
		{
			OsoController obj = stone.GetComponent<OsoController>();
			if (obj != null)
			{
				jdg_score_high += obj.GetScore();
			}
		}

		m_rank_judge_score_high = jdg_score_high;
		m_rank_judge_score_low = jdg_score_low;
	}

	/// <summary>
	/// チュートリアル関連の値を初期化する
	/// </summary>
	public void ResetTutorial()
	{
		// Clears both the main step and every one-shot flag, so all tutorials are offered again.
		m_tutorial_state_advance = ScoreManager.eTutorialStateAdvance.None;
		m_tutorial_state_once = ScoreManager.eTutorialStateOnce.None;
	}

	/// <summary>
	/// 戦闘画面に戻った際に戦闘不能テロップが表示されるかチェックする
	/// </summary>
	public void SetIsLoseTipsVisible()
	{
		// 戦闘不能状態で戦闘画面に戻った
		IsLoseTipsVisible = ClearFlag ? false: true;
	}
}
