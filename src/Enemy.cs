/*
 * Base component for enemies that runs an ordered array of timed actions (cAction) when
 * UpdateAction is called. Each call passes a start delay, a one-time activation, and then the
 * damage, down and QTE hooks, before calling the init and update delegates registered for the
 * current action type. Subclasses fill m_init_action and m_update_action by eActType index,
 * override the virtual damage, down and QTE hooks, and load clips through LoadAnimByType and
 * LoadAnim. Awake records the original HP, start delay, position and action times so ReActive can
 * restore them. Start leaves the component disabled with its colliders off until activation.
 * Shared helpers move toward a target or the main camera, hold a clip at a frame while a wait runs
 * out, and damage the player at an attack frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// エネミー基底クラス
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// ダメージアニメーションのクロスフェードにかける時間
    /// </summary>
    protected const float		DMG_ANM_CF_TIME	= 0.2f;
    /// <summary>
    /// ダメージアニメーションで再生するレイヤー(上半身用なので2...)
    /// </summary>
    protected const int			DMG_ANM_LAYER	= 2;

    /// <summary>
    /// The integer of each value is the index into ANIM_PATH used by LoadAnim, and its name becomes
    /// the clip name passed to AddClip, so the order of the values from QTE_ATK00 to DANCE01 must
    /// match the order of the path table.
    /// </summary>
    public enum eAnimType
    {
        QTE_ATK00 = 0,
        QTE_ATK00_SD,
        QTE_ATK01,
        QTE_ATK01_SD,
        QTE_ATK02,
        QTE_ATK02_SD,
        BASE,
        BASE_GN,
        BASE_SD,
        D_SHOOT,
        LAND_GUN,
        LAND_SWORD,
        LAND_SWORD_SD,
        L_SHOOT,
        R_SHOOT,
        SHOOT,
        SWORD_RUN,
        THROW,
        WALK,
        WALK_GN,
        WALK_SD,
        SKE_RUN,
        CLIM_GUN,
        CLIM_SWORD,
        DAMAGE00,
        DAMAGE00_GN,
        DAMAGE00_SD,
        DAMAGE01,
        DAMAGE01_GN,
        DAMAGE01_SD,
        DOWN00,
        DOWN00_GN,
        DOWN00_SD,
        DOWN01,
        DOWN01_GN,
        DOWN01_SD,
        BROKEN,
        BROKEN_GN,
        BROKEN_SD,
        DANCE00,
        DANCE01,

        BAT_BASE,
        BAT_MOVE,
        BAT_DAMAGE,
        BAT_DOWN,

        BOSS_ATK00,
        BOSS_ATK01,
        BOSS_ATK02,
        BOSS_BASE,
        BOSS_CALL,
        BOSS_DAMAGE,
        BOSS_DOWN,
        BOSS_L_JUMP,
        BOSS_L_MOVE,
        BOSS_QTE_DAMAGE,
        BOSS_R_JUMP,
        BOSS_R_MOVE,
        BOSS_SHOOT,
        BOSS_START,
        BOSS_LR_MOVE,

        BOSS2_START,
        BOSS2_BASE,
        BOSS2_L_MOVE,
        BOSS2_R_MOVE,
        BOSS2_RUN,
        BOSS2_ATK00,
        BOSS2_ATK01,
        BOSS2_ATK02,
        BOSS2_DAMAGE,
        BOSS2_QTE_DAMAGE,
        BOSS2_DOWN,
        BOSS2_JUMP,
        BOSS2_LANDING,

        BOSS3_START,
        BOSS3_START_SK,
        BOSS3_START_TR,
        BOSS3_BASE,
        BOSS3_MOVE,
        BOSS3_MOVE_SK,
        BOSS3_MOVE_TR,
        BOSS3_DROP_SK,
        BOSS3_DROP_TR,
        BOSS3_CALL,
        BOSS3_ATK00,
        BOSS3_ATK01,
        BOSS3_ATK02,
        BOSS3_ATK03,
        BOSS3_DAMAGE,
        BOSS3_QTE_DAMAGE,
        BOSS3_DOWN00,
        BOSS3_DOWN01,

        BOSS4_START,
        BOSS4_BASE,
        BOSS4_ATK_00,
        BOSS4_ATK_01,
        BOSS4_SHOT_00,
        BOSS4_SHOT_01,
        BOSS4_SHOT_02,
        BOSS4_HAND_ATK_00,
        BOSS4_HAND_ATK_01,
        BOSS4_HAND_ATK_02,
        BOSS4_DAMAGE,
        BOSS4_QTE_DAMAGE,
        BOSS4_DOWN,
        BOSS4_EYE_00,
        BOSS4_EYE_01,
        BOSS4_EYE_02,
        RAID_BOSS1_RUN,
        RAID_BOSS1_ATK,
        RAID_BOSS1_BASE,
        RAID_BOSS1_CALL,
        RAID_BOSS1_DAMAGE,
        RAID_BOSS1_DOWN,
        RAID_BOSS1_JUMP,
        RAID_BOSS1_SHOOT,
        RAID_BOSS1_START,
        RAID_BOSS1_LR_MOVE,

        /// <summary>
        /// Counts the values and is not a real animation.
        /// </summary>
        NUM
    }

    /// <summary>
    /// エネミー状態
    /// </summary>
    public enum eStatus
    {
        IDLE,			// 待機
        MOVE,			// 移動
        /// <summary>
        /// UpdateAction sends DAMAGE to OverUpdateDamage and DOWN to OverUpdateDown before any
        /// action delegate runs.
        /// </summary>
        DAMAGE,			// ダメージ
        DOWN,			// 撃破
        ATTACK_PRE,     // 攻撃準備
        ATTACK,			// 攻撃
        LEAVE,		    // 退去
    };

    /// <summary>
    /// QTEの状態
    /// </summary>
    public enum eQTEState
    {
        /// <summary>
        /// OverUpdateQTE steps a normal enemy through START, WAIT, ATTACK and LEAVE, and WAIT only
        /// ends when outside code sets ATTACK.
        /// </summary>
        START,
        WAIT,
        ATTACK,
        LEAVE,
        /// <summary>
        /// The BOSS_ states form a separate path: BOSS_START freezes the BOSS_ATK01 clip,
        /// OverStopQteBoss(false) moves the boss to BOSS_ATTACK, and BOSS_LEAVE clears m_is_qte
        /// once the BOSS_START clip has finished.
        /// </summary>
        BOSS_START,
        BOSS_WAIT,
        BOSS_ATTACK,
        BOSS_LEAVE,
    }

    /// <summary>
	/// 行動の種類
	/// </summary>
	public enum eActType
    {
        /// <summary>
        /// Values index m_init_action and m_update_action, which are sized by NUM, so each type
        /// used in an enemy's m_act needs both delegates assigned before UpdateAction reaches it.
        /// </summary>
        QTE_ATK00,
        QTE_ATK01,
        QTE_ATK02,
        BASE,
        D_SHOOT,
        LANDING,
        L_SHOOT,
        R_SHOOT,
        SHOOT,
        THROW,
        WALK,
        RUN,
        CLIM,
        DANCE00,
        DANCE01,

        SKE_ACT1,
        SKE_ACT2,
        SKE_ACT3,
        SKE_ACT4,
        SKE_ACT5,

        BAT_BASE,
        BAT_MOVE,
        BAT_DAMAGE,
        BAT_DOWN,
        BAT_DESTROY,
        BAT_ACT1,
        BAT_ACT2,
        BAT_ACT3,
        BAT_ACT4,

        BOSS_ATK,
        BOSS_BASE,
        BOSS_CALL,
        BOSS_L_JUMP,
        BOSS_L_MOVE,
        BOSS_R_JUMP,
        BOSS_R_MOVE,
        BOSS_SHOOT,
        BOSS_START,
        BOSS_ACT1,
        BOSS_ACT2,
        BOSS_ACT3,
        BOSS_ACT4,
        BOSS_ACT5,

        BOSS2_START,
        BOSS2_BASE,
        BOSS2_L_MOVE,
        BOSS2_R_MOVE,
        BOSS2_ATK00,
        BOSS2_ATK01,
        BOSS2_ATK02,
        BOSS2_JUMP,
        BOSS2_LANDING,
        BOSS2_ACT1,
        BOSS2_ACT2,
        BOSS2_ACT3,
        BOSS2_ACT4,
        BOSS2_ACT5,

        BOSS3_START,
        BOSS3_START_SK,
        BOSS3_START_TR,
        BOSS3_BASE,
        BOSS3_MOVE,
        BOSS3_MOVE_SK,
        BOSS3_MOVE_TR,
        BOSS3_DROP_SK,
        BOSS3_DROP_TR,
        BOSS3_CALL,
        BOSS3_ATK,
        BOSS3_MOVE_UP,
        BOSS3_ACT1,
        BOSS3_ACT2,
        BOSS3_ACT3,
        BOSS3_ACT4,

        BOSS4_START,
        BOSS4_BASE,
        BOSS4_ATK_00,
        BOSS4_ATK_01,
        BOSS4_SHOT,
        BOSS4_HAND_ATK,
        BOSS4_ACT1,
        BOSS4_ACT2,
        BOSS4_ACT3,
        BOSS4_ACT4,
        BOSS4_ACT5,

        RAID_BOSS1_ATK,
        RAID_BOSS1_BASE,
        RAID_BOSS1_CALL,
        RAID_BOSS1_JUMP,
        RAID_BOSS1_SHOOT,
        RAID_BOSS1_START,
        RAID_BOSS1_LAND,
        RAID_BOSS1_ACT1,
        RAID_BOSS1_ACT2,
        RAID_BOSS1_ACT3,
        RAID_BOSS1_ACT4,
        RAID_BOSS1_ACT5,

		/// <summary>
		/// Sizes the delegate tables; UpdateAction returns early when the current type equals NUM.
		/// </summary>
		NUM
	}

	/// <summary>
	/// 行動
	/// </summary>
	[System.Serializable]
	public class cAction
	{
		public eActType		type;			// アニメタイプ
		public float		time;			// 時間(Animationの時間と同期した方がいいかも)
		/// <summary>
		/// Copy of time taken by Init. SetOriginTime writes it back on reactivation, because
		/// DecActTime counts time down to zero in place.
		/// </summary>
		private float       origin_time;
		public Vector3		target_pos;		// プレイヤー以外を追う場合のターゲット
		public bool			is_target_pos;	// ターゲットを追うかどうか
		/// <summary>
		/// Copied into work_time at the start of a wait or attack, so pur_time itself stays
		/// unchanged when the action is repeated.
		/// </summary>
		public float		pur_time;		// 攻撃を待機させる時間
		[HideInInspector]
		public float		work_time;		// 攻撃を待機させる時間の作業用
		[HideInInspector]
		public bool			b_atk;			// 一回攻撃させたか

		/// <summary>
		/// Sets every field to zero, false or BASE.
		/// </summary>
		private cAction()
		{
			type		= eActType.BASE;
			time		= 0f;
			target_pos.Set(0f, 0f, 0f);
			is_target_pos = false;
			pur_time	= 0f;
			work_time	= 0f;
			b_atk		= false;
			origin_time = 0f;
		}

		/// <summary>
		/// Called for every action from SetOriInfo in Awake; clears the attack flag and records the
		/// configured time as the value to restore.
		/// </summary>
		public void			Init()
		{
			b_atk = false;
            origin_time = time;
		}

		/// <summary>
		/// Restarts the countdown that DecPurTime reduces, using the configured pur_time.
		/// </summary>
		public void			SetPurTimeToWorkTime()
		{
			work_time = pur_time;
		}

		/// <summary>
		/// Counts work_time down by the frame time and clamps it at zero, e.g. 0.05 left with a 0.1
		/// frame gives 0 rather than -0.05, so callers can test for &lt;= 0.
		/// </summary>
		public void			DecPurTime()
		{
			work_time -= Time.deltaTime;
			if (work_time <= 0f)
			{
				work_time = 0f;
			}
		}
        /// <summary>
        /// Undoes the countdown done by DecActTime; ReActive calls it on every action.
        /// </summary>
        public void SetOriginTime()
        {
            time = origin_time;
        }
	}


    [SerializeField]
    public enum	eType
    {
        IDLE,			// 待機
        MOVE,			// 移動
    };

    /// <summary>
    /// 種類ごとの初期化等の処理アクション
    /// </summary>
    protected delegate void InitializeAction();
    /// <summary>
    /// 種類ごとのアップデート毎に呼び出す処理アクション
    /// </summary>
    protected delegate void UpDateAction();

    /// <summary>
    /// エネミータイプ
    /// </summary>
    [HideInInspector]
    public enum eEnemyType
    {
        SKELETON,
        BAT,
        BOSS,
    }

    /// <summary>
    ///モデルタイプ
    /// </summary>
    public enum eIdleType
    {
        BASE,
        DANCE1,
        DANCE2
    }

    /// <summary>
    /// m_hp is copied into m_ori_hp in Awake, restored from it by ReActive, and set to 0 by
    /// Disappear.
    /// </summary>
    public int			m_hp			= 100;		// 体力
    public int			m_score			= 100;		// スコア
    public int			m_money			= 5;		// お金
    public int          m_guild_point   = 2;        // ギルドポイント
    public int          m_exp           = 2;        // 経験値
    public int			m_atk			= 2;		// 攻撃力
    public float		m_speed			= 1f;		// 移動速度
    public eStatus		m_status;					// 状態
    /// <summary>
    /// Ordered list of actions that m_cr_act_index walks forward without wrapping; most accessors
    /// index it directly, so it needs at least one element.
    /// </summary>
    public cAction[]	m_act;						// 行動情報配列
    public eIdleType    m_idle_type;                // 待機タイプ
    /// <summary>
    /// While true, UpdateAction hands each frame to OverUpdateQTE instead of the action delegates
    /// and ignores Pause.
    /// </summary>
    public bool			m_is_qte		= false;	// QTEになるかどうか
    public bool			m_coli_damage;
    public bool			m_coli_qte		= true;

    [HideInInspector]
    public int			m_cr_act_index;				// 現在の行動情報
    /// <summary>
    /// UpdateAction counts this delay down first and does nothing else until it reaches zero.
    /// </summary>
    public float 		m_start_act_time;			// 開始アクションタイムデフォルトは0秒
    [HideInInspector]
    public bool			m_b_act;					// 行動動作判定
    [HideInInspector]
    public bool			m_b_pause;					// ポーズ中かどうか
    [HideInInspector]
    public int			m_step;						// ステップ
    protected float		m_timer;					// タイマー
    protected bool		m_is_play_damage_mot = true;	// ダメージモーション再生
    /// <summary>
    /// In the boss QTE path, OverUpdateQTE moves the enemy back to this position when the attack
    /// clip ends.
    /// </summary>
    protected Vector3	m_tmp;						// 一時保存用の変数
    public eQTEState	m_qte_state;				// QTEの状態
    /// <summary>
    /// Makes the current action's init delegate run once; StartNextAct and ReActive clear it so the
    /// next frame runs init again.
    /// </summary>
    protected bool		m_b_init_act;				// 初期化したかどうか
    protected CharacterController		m_char_ctrl;						// キャラクターコントローラー
    /// <summary>
    /// Set by InitalizeAction on the first frame after the start delay. ReActive leaves it set and
    /// instead re-enables the controller and colliders itself.
    /// </summary>
    protected bool		m_b_init_enemy;				// 敵の初期化したかどうか
    protected bool      m_disable_damage;           // ダメージを受けない
    /// <summary>
    /// Default radius of IsMoveEnd's overlap sphere around the target point.
    /// </summary>
    protected float m_move_end_col_radius = 0.7f;		// 移動してきて終了と判断する際の範囲
    protected int		m_ori_hp			= 100;		// 体力(初期値)
    protected Vector3	m_ori_transe		= Vector3.zero;		// 座標(初期値)
    protected float		m_ori_st_act_time;			// 開始アクションタイム(初期値)
    protected bool		m_is_set_data_from_csv	= true;	// CSVのデータを使用する
    /// <summary>
    /// Delegate tables indexed by (int)eActType. Awake creates them with NUM null slots, and
    /// UpdateAction calls the slot for CurrentType, so subclasses must fill the slots they use.
    /// </summary>
    protected InitializeAction[]	m_init_action;
    protected UpDateAction[]		m_update_action;

    protected GameObject	m_gun_fire_eff_prefab;			// 銃エフェクトのプレハブ
    protected Transform		m_gun_fire_eff_parent_trns;
    /// <summary>
    /// Types already passed to LoadAnimByType by LoadUseAnim, so a type shared by several actions
    /// loads its clips once.
    /// </summary>
    protected List<eActType>	m_list_add_act_type;		// 追加済みの行動リスト

    /// <summary>
    /// アニメーションのリソースパス
    /// </summary>
    protected string[] ANIM_PATH = new string[]
    {
        "Common/Model/ske_attack_00",
        "Common/Model/ske_attack_00_sd",
        "Common/Model/ske_attack_01",
        "Common/Model/ske_attack_01_sd",
        "Common/Model/ske_attack_02",
        "Common/Model/ske_attack_02_sd",
        "Common/Model/ske_base",
        "Common/Model/ske_base_gn",
        "Common/Model/ske_base_sd",
        "Common/Model/ske_down_shoot",
        "Common/Model/ske_landing_gun",
        "Common/Model/ske_landing_sword",
        "Common/Model/ske_landing_sword_sd",
        "Common/Model/ske_left_shoot",
        "Common/Model/ske_right_shoot",
        "Common/Model/ske_shoot",
        "Common/Model/ske_sword_run",
        "Common/Model/ske_throw",
        "Common/Model/ske_walk",
        "Common/Model/ske_walk_gn",
        "Common/Model/ske_walk_sd",
        "Common/Model/ske_run",
        "Common/Model/ske_climbing_gun",
        "Common/Model/ske_climbing_sword",
        "Common/Model/ske_damage_00",
        "Common/Model/ske_damage_00_gn",
        "Common/Model/ske_damage_00_sd",
        "Common/Model/ske_damage_01",
        "Common/Model/ske_damage_01_gn",
        "Common/Model/ske_damage_01_sd",
        "Common/Model/ske_down_00",
        "Common/Model/ske_down_00_gn",
        "Common/Model/ske_down_00_sd",
        "Common/Model/ske_down_01",
        "Common/Model/ske_down_01_gn",
        "Common/Model/ske_down_01_sd",
        "Common/Model/ske_broken",
        "Common/Model/ske_broken_gn",
        "Common/Model/ske_broken_sd",
        "Common/Model/ske_dance_00",
        "Common/Model/ske_dance_01",
    };

    /// <summary>
    /// Stays BOSS until changed through EnemyType.
    /// </summary>
    private eEnemyType m_enemy_type = eEnemyType.BOSS;

    /// <summary>
    /// エネミーの種類
    /// </summary>
    public eEnemyType EnemyType {
        get { return m_enemy_type; }
        set { m_enemy_type = value; }
    }

    /// <summary>
    /// 動いてきて終了と判定する場合の判定の大きさ取得取得
    /// </summary>
    public float MoveEndColRadius {
        get { return m_move_end_col_radius; }
        set { m_move_end_col_radius = value; }
    }

    /// <summary>
    /// ダメージを受けなくする
    /// </summary>
    public bool DisableDamage
    {
        get { return m_disable_damage; }
        set { m_disable_damage = value; }
    }

    // 体力取得取得
    public int		HP
	{
		get { return m_hp; }
		set { m_hp = value; }
	}

    public int		AttackPower
	{
		get { return m_atk; }
		set { m_atk = value; }
	}

    /// <summary>
    /// 状態取得取得
    /// </summary>
    public eStatus	Status
	{
		get { return m_status; }
		set { m_status = value; }
	}

    /// <summary>
    /// 切り離したときにCheckActに入らなくする
    /// </summary>
    public bool IsNotActCheck
    {
        get { return m_is_not_active_check; }
        set { m_is_not_active_check = value; }
    }

    /// <summary>
    /// ダメージモーションを再生するかどうか
    /// </summary>
    public bool IsPlayDamageMotion
    {
        get { return m_is_play_damage_mot; }
        set { m_is_play_damage_mot = value; }
    }

    /// <summary>
    /// 表示状態取得
    /// </summary>
    /// <returns></returns>
    public bool IsVisible() { return m_b_visible;}

    /// <summary>
    /// 強制的に表示状態を切り替え
    /// </summary>
    /// <param name="i_b_visible"></param>
    public virtual void OverSetVisible(bool i_b_visible)
    {
        // Toggles only the renderers cached in Awake, so renderers added as children later are not
        // affected.
        m_b_visible = i_b_visible;
        foreach (var renderer in m_all_skin_mesh_renderer)
        {
            renderer.enabled = i_b_visible;
        }
        foreach (var renderer in m_all_mesh_renderer)
        {
            renderer.enabled = i_b_visible;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void		Awake()
	{
        // One slot per action type, each null until assigned.
        m_init_action = new InitializeAction[(int)eActType.NUM];
        m_update_action = new UpDateAction[(int)eActType.NUM];

        m_is_not_active_check = false;

        // Cached once for OverSetVisible; GetComponentsInChildren without includeInactive skips
        // inactive children.
        m_all_skin_mesh_renderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        m_all_mesh_renderer = gameObject.GetComponentsInChildren<MeshRenderer>();

        // Runs before Start, so the stored position, HP and action times are the values from the
        // scene or prefab.
        SetOriInfo();
    }

    void        Start()
    {
        // Update is empty, so per-frame work happens only when UpdateAction is called; until then
        // the enemy stays disabled and cannot be hit.
        enabled = false;
        DisableCollider(ColliderType.All, true);
    }

    /// <summary>
    /// アップデート
    /// </summary>
    void		Update()
	{
	}

    public void UpdateAction()
    {
        // Checks run in a fixed order: NUM type, inactive, pause, start delay, one-time
        // activation, action timer, damage, down, QTE, then the delegates. A frame that returns
        // early skips every later step, so during a 1.5 s start delay neither the action time nor
        // the delegates advance.
        if (CurrentType == eActType.NUM)
        {
            return;
        }
        // 動作中か
        if (!m_b_act)
        {
            return;
        }

        // ポーズ中かチェック
        if (Pause && !this.m_is_qte)
        {
            // A paused enemy keeps updating only while in a QTE.
            return;
        }

        // 開始時間を減らす
        if (StartActTime > 0f)
        {
            // The delay is decremented and rechecked in the same frame, so the frame on which it
            // reaches zero carries on into the rest of the update.
            DecStartActTime();
            if (StartActTime > 0f)
            {
                return;
            }
        }

        // 初期化
        if (!m_b_init_enemy)
        {
            // Runs once per enemy, on the first frame after the delay has elapsed.
            InitalizeAction();
        }

        // 行動開始時間を減らす
        DecActTime();

        // ダメージ
        if (Status == eStatus.DAMAGE)
        {
            // Damage and down come before the QTE check, so a damaged enemy in a QTE is handled by
            // OverUpdateDamage.
            OverUpdateDamage();
            return;
        }
        // 撃破
        else if (Status == eStatus.DOWN)
        {
            OverUpdateDown();
            return;
        }

        // QTEステートか
        if (m_is_qte)
        {
            OverUpdateQTE();
            return;
        }

        // 初期化アクション
        if (!m_b_init_act)
        {
            // The init delegate runs on the first frame of each action, and the update delegate
            // runs on that same frame and every later one.
            m_init_action[(int)CurrentType]();
            m_b_init_act = true;
        }
        // アップデート
        m_update_action[(int)CurrentType]();
    }

	/// <summary>
	/// オリジナル情報を保存
	/// </summary>
    protected void SetOriInfo()
	{
		// Snapshot read back by ReActive; Init on each action also copies its time into
		// origin_time.
		m_ori_hp						= this.m_hp;
		m_ori_st_act_time				= m_start_act_time;
		m_ori_transe					= transform.position;

		// act情報のデータを保存
		foreach(var o in m_act)
		{
			o.Init();
		}
	}


    /// <summary>
    /// 初期化
    /// </summary>
    void InitalizeAction()
    {
        // Turns the enemy on when its delay ends: the character controller, the EnemyController
        // visibility flag and both collider groups. It requires an EnemyController on the same
        // object.
        m_char_ctrl.enabled = true;
        m_b_init_enemy = true;
        EnemyController enemy_cont = GetComponent<EnemyController>();
        enemy_cont.IsVisible = true;
        DisableCollider(ColliderType.All, false);
    }

    /// <summary>
	/// 現在のアクションの時間が終了しているかチェック
	/// </summary>
    public bool IsActEnd {
        // True once DecActTime has brought the current action's time down to its clamp at zero.
        get { return (m_act[m_cr_act_index].time <= 0f) ? true : false; }
    }

    /// <summary>
    /// 現在のアクションの終了時間
    /// </summary>
    public float ActTime {
        set { m_act[m_cr_act_index].time	= value; }
    }

    /// <summary>
    /// 現在のアクションの終了時間をデクリメント
    /// </summary>
    public void DecActTime()
    {
        // Out-of-range indexes are ignored here, while the other accessors index m_act directly.
        if ((m_cr_act_index < 0) || (m_cr_act_index >= m_act.Length))
        {
            return;
        }
        
        // Example: a time of 2.0 at 60 fps loses about 0.0167 per frame, reaches 0 after roughly
        // 120 frames, and then stays clamped.
        m_act[m_cr_act_index].time -= Time.deltaTime;
        if (m_act[m_cr_act_index].time < 0f)
        {
            m_act[m_cr_act_index].time = 0f;
        }
    }

    /// <summary>
    /// 開始時間の取得
    /// </summary>
    public float StartActTime {
        get { return m_start_act_time; }
    }

    /// <summary>
    /// 開始動作を行ってもいい状態かチェック
    /// </summary>
    public bool IsStartAct {
        // True once the start delay has counted down to zero.
        get { return m_start_act_time > 0f ? false : true; }
    }

    /// <summary>
    /// 開始時間のデクリメント
    /// </summary>
    public void DecStartActTime()
    {
        // Clamped at zero so the StartActTime > 0 tests in UpdateAction are exact.
        m_start_act_time -= Time.deltaTime;
        if (m_start_act_time < 0f)
        {
            m_start_act_time = 0f;
        }
    }

    /// <summary>
	/// 次の行動があるかチェック
	/// </summary>
    public bool IsNextAct {
        // False on the last entry: with 3 actions, index 2 gives 3 >= 3, so StartNextAct stays on
        // index 2.
        get { return m_cr_act_index + 1 >= m_act.Length ? false : true; }
    }

    /// <summary>
    /// 目標座標を使用するかどうかフラグ取得取得
    /// </summary>
    public bool IsTargetPos {
        // When false, UpdateMove and IsMoveEnd aim at the main camera instead of TargetPos.
        get { return m_act[m_cr_act_index].is_target_pos;}
        set { m_act[m_cr_act_index].is_target_pos = value; }
    }

    /// <summary>
    /// 目標座標を使用するかどうか取得取得
    /// </summary>
    public Vector3 TargetPos {
        get { return m_act[m_cr_act_index].target_pos; }
        set { m_act[m_cr_act_index].target_pos = value; }
    }

    /// <summary>
    /// 移動速度取得取得
    /// </summary>
    public float Speed {
        get { return m_speed; }
        set { m_speed = value; }
    }

    /// <summary>
    /// 現在のアクション情報の残り時間
    /// </summary>
    public float CurrentActPurTime {
        // Remaining wait set by SetPurTimeToWorkTime and reduced by DecPurTime, not the configured
        // pur_time.
        get { return m_act[m_cr_act_index].work_time; }
    }

    /// <summary>
    /// 攻撃したかフラグ取得取得
    /// </summary>
    public bool CurrentActAtkFlag
    {
        get { return m_act[m_cr_act_index].b_atk; }
        set { m_act[m_cr_act_index].b_atk = value; }
    }

    /// <summary>
    /// 現在のアクションタイプ取得取得
    /// </summary>
    public virtual eActType CurrentType
    {
        // Virtual; UpdateAction reads it to choose both delegate slots, so an override changes
        // which delegates run.
        get { return m_act[m_cr_act_index].type; }
        set { m_act[m_cr_act_index].type = value; }
    }

    /// <summary>
    /// 現在のアクション情報取得
    /// </summary>
    public cAction CurrentAct
	{
		get { return m_act[m_cr_act_index]; }
	}

    /// <summary>
    /// 次のアクションを開始
    /// </summary>
	protected void StartNextAct(bool b_plus_index)
	{
		// Cleared even when the index does not move, so passing false reruns the current action's
		// init delegate next frame, and passing true on the last action does the same.
		m_b_init_act = false;

		if (!b_plus_index)
		{
			return;
		}

		// 次がなければ何もしない
		if (!IsNextAct)
		{
			return;
		}

		// 次の行動を開始
		m_cr_act_index++;
	}

    /// <summary>
    /// ポーズ状態取得取得
    /// </summary>
    public bool Pause
    {
        get { return m_b_pause; }
        set { m_b_pause = value; }
    }

    /// <summary>
    /// 再稼働
    /// </summary>
    public virtual void ReActive()
    {
        // Restores the snapshot from SetOriInfo and resets control, QTE and visibility state so
        // the same object can run again. Action times return to their originals, while attack
        // flags and m_b_init_enemy keep their values.
        m_hp						= m_ori_hp;
        m_start_act_time			= m_ori_st_act_time;
        this.transform.position		= m_ori_transe;
        m_b_act = true;
        this.m_status = eStatus.IDLE;
        this.m_cr_act_index			= 0;
        this.m_b_pause				= false;
        m_step						= 0;
        m_timer						= 0f;
        this.m_tmp					= Vector3.zero;
        this.m_is_qte				= false;
        this.m_qte_state			= eQTEState.START;
        m_b_init_act				= false;
        m_disable_damage            = false;
        m_is_play_damage_mot        = true;
        m_b_visible                 = true;

        m_char_ctrl.enabled           = true;
        DisableCollider(ColliderType.All, false);

        OverSetVisible(true);
        // actのtimeをもとに戻す
        foreach (var act in m_act)
        {
            act.SetOriginTime();
        }
    }


    /// <summary>
    /// QTE指定に被ダメージ演出を行うかのときに使用(継承先で処理させる)
    /// </summary>
    public virtual void		OverInitDamage()
	{
		// Status is set after InitDamage, so an overriding InitDamage still sees the previous
		// status.
		InitDamage();
		Status = eStatus.DAMAGE;
	}

    /// <summary>
    /// QTE仕様に被ダメージ演出を行うかのときに使用(継承先で処理させる)
    /// </summary>
    public virtual void OverUpdateDamage()
	{
		// When UpdateDamage reports the damage finished, the status returns to IDLE and the next
		// UpdateAction resumes the action delegates. The base UpdateDamage returns true at once,
		// so base damage lasts one frame.
		if (UpdateDamage())
		{
			SetStateFromAct();
		}
	}

    /// <summary>
    /// 撃破状態更新
    /// </summary>
    void		OverUpdateDown()
	{
        // The base UpdateDown returns true, so without an override the enemy disappears on its
        // first down frame.
        if (UpdateDown())
        {
            Disappear();
        }
	}

    /// <summary>
    /// 消える(このオブジェクトばいばい)デフォルトでは無効にするだけなので継承された先でDestroy
    /// </summary>
    public virtual void Disappear()
    {
        // Reverses InitalizeAction, stops UpdateAction through m_b_act and disables the component;
        // the GameObject itself is kept.
        m_char_ctrl.enabled = false;
        EnemyController enemy_cont = GetComponent<EnemyController>();
        enemy_cont.IsVisible = false;
        m_b_act = false;
        m_hp = 0;
        DisableCollider(ColliderType.All, true);
        enabled = false;
    }

    /// <summary>
    /// 敵のコライダーのオンオフを切り替えます
    /// </summary>
    /// <param name="i_type"></param>
    /// <param name="i_disable"></param>
    public void DisableCollider(ColliderType i_type, bool i_disable)
    {
        // Colliders are looked up on every call. The mask picks groups by tag, e.g. All (3) has
        // both bits, so Enemy_Damage and Enemy_Shield colliders switch, while colliders with other
        // tags are left alone.
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        if (colliders == null || colliders.Length == 0)
        {
            return;
        }
        // Inverted because the parameter means disable while Collider.enabled means on.
        bool see = !i_disable;
        foreach (var coll in colliders)
        {
            if (((i_type & ColliderType.Damage) != 0) && coll.tag.Equals("Enemy_Damage"))
            {
                coll.enabled = see;
            }
            else if ((((i_type & ColliderType.Shield) != 0)) && coll.tag.Equals("Enemy_Shield"))
            {
                coll.enabled = see;
            }
        }
    }

    /// <summary>
    /// Bit flags where All equals Damage | Shield, tested with &amp; in DisableCollider.
    /// </summary>
    public enum ColliderType
    {
        Damage = 1,
        Shield = 2,
        All    = 3,
    }

    /// <summary>
    /// QTE更新
    /// </summary>
    public virtual void OverUpdateQTE()
	{
        // アニメーション名取得
        string anm_name = GetQTEAnimName();

        // START plays the QTE clip until its frame (time × 30) reaches GetQTEAnimStopFram, then
        // freezes it; with the base stop frame of 0 it freezes on the first update.
        if (m_qte_state == eQTEState.START)
        {
            // 責め中
            animation[anm_name].speed = 1f;

            // バグ対策
            // 責め対象Frmになったら待機にする
            if (animation[anm_name].time * 30f >= GetQTEAnimStopFram())
            {
                animation[anm_name].speed = 0;
                m_qte_state = eQTEState.WAIT;
            }
        }
        else if (m_qte_state == eQTEState.WAIT)
        {
            // 基本何もしない(外部から攻撃の許可があるまで待機)
        }
        else if (m_qte_state == eQTEState.ATTACK)
        {
            // 攻撃終了したら退去へ移行
            if (!is_animation_playing(anm_name))
            {
                // Once the attack clip has finished, the status becomes LEAVE and the leave clip
                // plays.
                m_status = eStatus.LEAVE;
                animation.Play(GetLeaveAnimName());
                m_qte_state = eQTEState.LEAVE;
            }
        }
        else if (m_qte_state == eQTEState.LEAVE)
        {
            // Copying the camera height onto the enemy position makes this a horizontal distance.
            // Beyond twice the player's QTE range, the enemy is marked down, its parent EnemyGroup
            // is notified, its first skinned mesh is hidden and the component is disabled.
            Vector3 player_pos = transform.position;
            Vector3 camera_pos = Camera.main.transform.position;
            player_pos.y = camera_pos.y;
            // 遠くにいったら消す
            Player player = GameObject.Find("Player").GetComponent<Player>();
            if (Vector3.Distance(player_pos, camera_pos) > player.m_qte_range * 2.0f)
            {
                m_status = eStatus.DOWN;
                EnemyGroup enemy_group = this.transform.parent.GetComponent<EnemyGroup>();
                enemy_group.Down();
                // 強制的に非表示
                SkinnedMeshRenderer body_mesh_renderer = this.GetComponentInChildren<SkinnedMeshRenderer>();
                body_mesh_renderer.enabled = false;
                m_is_qte = false;
                enabled = false;
            }

            // 走り去るまでは前を向く
            Vector3 move = this.transform.forward * m_speed * Time.deltaTime;
            // The step is still applied on the frame the enemy is marked down.
            this.transform.Translate(move);
        }
        else if (m_qte_state == eQTEState.BOSS_START)
        {
            // アニメーションストップ
            animation["BOSS_ATK01"].speed = 0.0f;
            // Only freezes the clip; the boss then waits until OverStopQteBoss(false) moves it to
            // BOSS_ATTACK.
            m_qte_state = eQTEState.BOSS_WAIT;
        }
        else if (m_qte_state == eQTEState.BOSS_WAIT)
        {

        }
        else if (m_qte_state == eQTEState.BOSS_ATTACK)
        {
            // 攻撃終了後切替
            if (!is_animation_playing("BOSS_ATK02"))
            {
                // After the attack clip ends, the boss cross-fades to its start clip and is put
                // back at m_tmp facing the camera.
                m_qte_state = eQTEState.BOSS_LEAVE;
                animation.CrossFade("BOSS_START");
                SetPosition(m_tmp, true);
            }
        }
        else if (m_qte_state == eQTEState.BOSS_LEAVE)
        {
            if (!is_animation_playing("BOSS_START"))
            {
                // Clearing m_is_qte hands control back to the action delegates on the next
                // UpdateAction.
                m_is_qte = false;
            }
        }
	}

    /// <summary>
    /// Statusをアクションから設定
    /// </summary>
    protected void SetStateFromAct()
    {
        // Only resets the status to IDLE; the current action index is not touched.
        m_status		= eStatus.IDLE;
    }

    /// <summary>
    /// ダメージ初期化
    /// </summary>
    public virtual void		InitDamage()
	{
	}

    /// <summary>
    /// ダメージ更新
    /// </summary>
    public virtual bool		UpdateDamage()
	{
		return true;
	}

    /// <summary>
    /// QTE条件がダメージモーションだったときにQTEを起動させます
    /// </summary>
    public virtual void		StartQteIfTheDamageMotion()
	{

	}

    /// <summary>
    /// 撃破初期化
    /// </summary>
    public virtual void		InitDown()
	{
	}

    /// <summary>
    /// 撃破更新
    /// </summary>
    public virtual bool		UpdateDown()
	{
        return true;
	}

    /// <summary>
    /// 止める
    /// </summary>
    public virtual void		Stop()
	{
    }

    /// <summary>
    /// QTE攻撃アニメーション再生
    /// </summary>
    public virtual void		PlayAnimQTEAttack()
	{

	}

	/// <summary>
	/// 待機開始(待機させる時間がある種類のとき)
	/// </summary>
	protected void		StartWaitByPurTime()
	{
		// Pairs with UpdateWaitByPurTime: arms the wait countdown and clears the flag that marks
		// the wait as done.
		CurrentAct.SetPurTimeToWorkTime();
		CurrentActAtkFlag = false;
	}

	/// <summary>
	/// 時間経過時の待機(待機させる時間がある種類のとき)
	/// </summary>
	protected void		UpdateWaitByPurTime(string i_anim_name, float i_wait_frm)
	{
		// 攻撃する前のモーションが再生されたら
		if ((animation[i_anim_name].time >= (i_wait_frm / 30f)) && !CurrentActAtkFlag)
		{
			// 残り時間を減らす
			animation[i_anim_name].speed = 0;
			// Once the clip reaches i_wait_frm (30 frames per second, e.g. frame 15 is 0.5 s), it
			// is held at speed 0 while the wait counts down, then resumed and flagged so this
			// block does not run again for this action.
			CurrentAct.DecPurTime();
			if (CurrentActPurTime <= 0f)
			{
				animation[i_anim_name].speed = 1;
				CurrentActAtkFlag = true;
			}
		}
	}

	/// <summary>
	/// 攻撃開始(モーションと攻撃タイミングが異なるもの)
	/// </summary>
	protected void		AttackStart()
	{
		// Same setup as StartWaitByPurTime, done before UpdateAttack.
		CurrentAct.SetPurTimeToWorkTime();
		CurrentActAtkFlag = false;
	}

    /// <summary>
	/// 攻撃更新(モーションと攻撃タイミングが異なるもの)
	/// </summary>
	protected void		UpdateAttack(string i_anim_name, float i_atk_frm)
	{
        // トリガーが 0.1だと実際には0.1ぬるので、0.1以下になるフレームで呼んだつもりが時には飛んでしまいます。
        float anim_frm = (float) System.Math.Round(i_atk_frm / 30f, 5);

		// 攻撃フレームに鳴ったら攻撃させる
		if ((animation[i_anim_name].time >= anim_frm) && !CurrentActAtkFlag)
		{
            // 残り時間を減らす
			animation[i_anim_name].speed = 0;
			// Example: an i_atk_frm of 3 gives 0.1 s after rounding to five decimals. The clip is
			// held there until the wait runs out, then resumes, and the player is damaged once.
			CurrentAct.DecPurTime();
			if (CurrentActPurTime <= 0f)
			{
				animation[i_anim_name].speed = 1;
				CurrentActAtkFlag = true;

				// プレイヤーにダメージを与える(攻撃の種類に応じて押しのけモーションを再生するかが変わるので個々で記述)
				PlayerController player_cont = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
				ArtifactManager art_manager = ArtifactManager.GetInstance();
				float guard_rate = art_manager.GetArtifactEffect(ArtifactManager.eArtifact.CORAL).rate;
				// Damage comes from DamageCalc using this enemy, the player's active guard and the
				// CORAL artifact rate; it needs a GameObject named Player with a PlayerController.
				player_cont.PlayerDamage(DamageCalc.EnemyToPlayer(this, player_cont.GetPlayerEquip().GetActiveGuard(), guard_rate));
			}
            else {
                // While the wait is still running, the clip time is pinned to the attack frame, so
                // a first-frame overshoot is pulled back.
                animation[i_anim_name].time = anim_frm;
            }
		}
	}

	/// <summary>
	/// 移動更新
	/// </summary>
	/// <param name="is_lookat_player"></param>
	public void			UpdateMove(bool is_lookat_player, bool is_gravity)
	{
        // The target is TargetPos or the camera; with is_gravity its height is replaced by the
        // enemy's, so turning and moving stay level.
        Vector3 target_pos;
        if (IsTargetPos)
        {
            target_pos = TargetPos;
        }
        else
        {
            target_pos = Camera.main.transform.position;
        }
        if (is_gravity)
        {
            target_pos.y = transform.position.y;
        }

		Vector3 look_at = target_pos;
		// When looking at the player, the enemy turns toward the camera at its own height while
		// still moving toward the target.
		if (is_lookat_player)
		{
			look_at = Camera.main.transform.position;
            look_at.y = transform.position.y;
		}
		// 回転
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation, 
													Quaternion.LookRotation(look_at - 
													this.transform.position),	
													Time.deltaTime * 5f);

		// Otherwise the velocity is forward × speed. When looking at the player it is the full
		// offset to the target times speed, so it shrinks near the target, e.g. 4 units away at
		// speed 1 gives 4 per second and 1 unit gives 1.
		Vector3 move = this.transform.forward * m_speed;
		if (is_lookat_player)
		{
			move		= (target_pos - this.transform.position) * m_speed;
		}

        // CharacterController.Move takes a per-frame displacement, hence the deltaTime; SimpleMove
        // takes a velocity, ignores its y part and applies gravity itself.
        if (!is_gravity)
        {
            m_char_ctrl.Move(move * Time.deltaTime);
        }
        else
        {
            m_char_ctrl.SimpleMove(move);
        }
	}

    // 移動が終了したかを判定
    public bool IsMoveEnd(bool is_gravity) {return IsMoveEnd(is_gravity, m_move_end_col_radius); }
	/// <summary>
	/// Arrival means this component's own collider is among the hits of an overlap sphere of the
	/// given radius at the target point; colliders on child objects do not count.
	/// </summary>
	public bool	IsMoveEnd(bool is_gravity, float i_col_radius)
	{
        Vector3 target_pos;
        if (IsTargetPos)
        {
            target_pos = TargetPos;
        }
        else
        {
            target_pos = Camera.main.transform.position;
        }
        if (is_gravity)
        {
            target_pos.y = transform.position.y;
        }

        bool is_ret = false;
	    // 指定の判定の大きさ分
        foreach (var col in Physics.OverlapSphere(target_pos, i_col_radius))
        {
            // 自身に衝突
            if (col == this.collider)
            {
                is_ret = true;
                break;
            }
        }

        return is_ret;
	}

    /// <summary>
    /// 座標を設定
    /// </summary>
    /// <param name="i_pos"></param>
    /// <param name="is_lookat_player"></param>
    protected void		SetPosition(Vector3 i_pos, bool is_lookat_player)
	{
        // Teleports by setting the transform directly and, if asked, snaps to face the camera
        // rather than blending.
        Vector3 target_pos = Camera.main.transform.position;
        target_pos.y = transform.position.y;

		// 指定座標に移動
        Vector3 pos = i_pos;
		this.transform.position = pos;

		// カメラの方向を向く(必要なら)
		if (is_lookat_player)
		{
			this.transform.rotation = Quaternion.LookRotation(target_pos - 
													this.transform.position);
		}
	}

	/// <summary>
	/// プレイヤーを注視(回転のみ)
	/// </summary>
	/// <param name="i_speed"></param>
	protected void		UpdateLookAtPlayer(float i_speed)
	{
        // Unlike UpdateMove, this keeps the camera's height, so the enemy can tilt up or down;
        // i_speed scales the per-frame blend, e.g. 5 at 60 fps blends about 8% per frame.
        Vector3 target_pos = Camera.main.transform.position;
		// 回転
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation, 
													Quaternion.LookRotation(target_pos - 
													this.transform.position),	
													Time.deltaTime * i_speed);
	}

    /// <summary>
    /// QTEモーションを設定
    /// </summary>
    public virtual void QteMotionSet()
    {
    }

	/// <summary>
	/// 指定のidのアニメーションが動いているかチェック(アニメーション終了の1フレームがありループ禁止のため)
	/// </summary>
	/// <param name="i_node_id"></param>
	public bool			is_animation_playing(string i_anm_name)
	{
		// IsPlaying alone is not used as the answer: a non-looping clip counts as playing only
		// while its time is below its length, so the frame where time has reached the end returns
		// false.
		if (animation.IsPlaying(i_anm_name))
		{
			if (i_anm_name == null)
			{
				return false;
			}
			if (animation[i_anm_name] == null)
			{
				return false;
			}

			if (animation[i_anm_name].wrapMode == WrapMode.Loop)
			{
				return true;
			}
			if (animation[i_anm_name].time < animation[i_anm_name].length)
			{
				return true;
			}
		}
		return false;
	}

    public float GetAnimationTime(string i_name) { return animation[i_name].time ; }
    public float GetAnimationLength( string i_name ) { return animation[ i_name ].length; } 
	/// <summary>
	/// ボスストップQTE指定フラグを設定
	/// </summary>
	/// <param name="i_flag"></param>
	public virtual void OverStopQteBoss(bool i_flag)
    {
		// Only false has an effect: it releases the boss from BOSS_WAIT into BOSS_ATTACK.
		if (!i_flag)
		{
			m_qte_state = eQTEState.BOSS_ATTACK;
		}
	}

    /// <summary>
    /// 現在のアニメーションのフレームを指定(フレームは時間に足すこと事)
    /// </summary>
    /// <returns></returns>
    public float GetCurAnimFrm(string i_anim_name)
    {
        // Converts clip time to frames at 30 per second; a null name gives 0.
        if (i_anim_name == null)
        {
            return 0.0f;
        }
        return animation[i_anim_name].time * 30f;
    }

	/// <summary>
    /// QTE演出に使うアニメーションの読み込み
    /// </summary>
	protected void LoadUseAnim()
    {
		// 使う予定のアニメーションを読み込む
		foreach(var action in this.m_act)
		{
            // Walks m_act in order and calls LoadAnimByType once per distinct type, recording each
            // one; types already recorded by an earlier call are skipped as well.
            eActType act_type = action.type;
		    if(	IsAddActList(act_type))
            {
				continue;
			}
            
			m_list_add_act_type.Add(act_type);

			// 追加
			LoadAnimByType(act_type);
		}
	}

    /// <summary>
    /// 行動の種類に対応するアニメーションを読み込む(継承先で処理させる)
    /// </summary>
    /// <param name="i_type"></param>
    protected virtual void LoadAnimByType(eActType i_type)
    {
    }

    /// <summary>
    /// 行動リストに追加済みかどうか判定
    /// </summary>
    /// <param name="i_act"></param>
    /// <returns></returns>
	private bool IsAddActList(eActType i_act)
    {
		// Linear scan; the list holds at most one entry per action type.
		bool b = false;
		foreach(var t in m_list_add_act_type)
		{
			if (t == i_act)
			{
				b = true;
				break;
			}
		}

		return b;
	}

    /// <summary>
    /// いま必要なアニメーションの型に対応するアニメーションを取得
    /// </summary>
    /// <param name="i_anim_type"></param>
	protected virtual void LoadAnim(eAnimType i_anim_type)
    {
        // Loads the prefab at this type's path and adds its clip under the enum name, e.g. BASE
        // uses index 6 and is added as clip BASE, which is the name other methods use to look it
        // up.
        eAnimType anim_type = i_anim_type;

        GameObject prefab = Resources.Load(ANIM_PATH[(int)anim_type]) as GameObject;
        animation.AddClip(prefab.animation.clip, anim_type.ToString());
	}

    /// <summary>
    /// QTEで使用するアニメーション名を取得
    /// </summary>
    /// <returns></returns>
    public virtual string GetQTEAnimName() { return "QTE_ATK00"; }
    /// <summary>
    /// QTE中の責めアニメーションが止まるフレーム数
    /// </summary>
    /// <returns></returns>
    public virtual float GetQTEAnimStopFram() { return 0.0f; }
    /// <summary>
    /// QTE中に逃げるときのアニメーション名を取得
    /// </summary>
    /// <returns></returns>
    public virtual string GetLeaveAnimName() { return "SKE_RUN"; }

	/// <summary>
	/// 銃エフェクトを再生リクエスト
	/// </summary>
	/// <param name="i_node_name"></param>
	protected void 		ReqGunFireEffect(string i_node_name)
	{
		// Returns without an effect prefab or node name, or when no child transform has that name;
		// the first match in hierarchy order is used.
		if (m_gun_fire_eff_prefab == null)
		{
			return;
		}
		
		if (i_node_name == null)
		{
			return;
		}

		// ノードを検索
		Transform fire = null;
		Transform[] trs = GetComponentsInChildren<Transform>();
		foreach(Transform tr in trs)
		{
			if (tr.name == i_node_name)
			{
				fire = tr;
				break;
			}
		}
		if (fire == null)
		{
			return;
		}

		// 再生
		GameObject go = Instantiate(m_gun_fire_eff_prefab) as GameObject;
		
		// The prefab's own local rotation is reapplied under the fire node, so the effect takes
		// the node's position and orientation plus its authored offset.
		Quaternion local = go.transform.localRotation;
		
		go.transform.position		= fire.position;
		go.transform.rotation		= fire.rotation;
		go.transform.localScale		= fire.lossyScale;

		// 発射ノードの子にする
		go.transform.parent			= fire;
		go.transform.localRotation	= local;

		// 親子関係解除
		go.transform.parent	= null;
		
		// エフェクト終了時の挙動をセット
		AutoDestructParticleSystemObject[] particles = go.GetComponentsInChildren<AutoDestructParticleSystemObject>();
		// An effect with no AutoDestructParticleSystemObject anywhere in it gets one added on its
		// root.
		if ((particles == null) || (particles.Length <= 0))
		{
			go.AddComponent<AutoDestructParticleSystemObject>();
		}
		// After unparenting, the scale is set again to the node's world scale.
		go.transform.localScale = fire.lossyScale;
	}

    /// <summary>
    /// Exposed through IsNotActCheck and cleared in Awake.
    /// </summary>
    public bool m_is_not_active_check;

    /// <summary>
    /// Holds the last value passed to OverSetVisible or set by ReActive, returned by IsVisible.
    /// </summary>
    protected bool m_b_visible;
    protected SkinnedMeshRenderer[] m_all_skin_mesh_renderer;
    protected MeshRenderer[] m_all_mesh_renderer;

	// ポーズ解除時の呼び出し
    public virtual void AfterResume() { }
}
