/*
 * Runs a flying boss as a set of actions, each an init and update method pair registered in Awake
 * into tables indexed by action type; each update finishes its action through EndBossAct. Start
 * loads and names the animation clips, then sets rewards and throw stats for the stage level.
 * Actions share m_local_state as a step counter, m_current_anim_name as the clip that the pause,
 * resume, time and end checks act on, and m_list_hold_obj as the projectiles carried at the hold
 * point. Carried items come from the public GenerateHoldItem and are removed when a drop action
 * throws fresh copies from the same generator. The attack action pauses its clip and starts a QTE
 * on the player, and the QTE overrides later resume the clip or end the act.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Boss3 : BossBase 
{
	/// <summary>
	/// Converts a frame count to seconds at 30 frames per second, so 12 frames gives 0.4 s and 18
	/// frames gives 0.6 s.
	/// </summary>
	private static float Frame2Time(float i_frame)
	{
		return (i_frame/30f);
	}

    private SoundManager m_snd_mgr;        // サウンドマネージャ
    /// <summary>
    /// Number of flap sounds already played in the current move action; the move updates use it to
    /// compute the next time at which the sound is due.
    /// </summary>
    private int m_se_play_step;            // 再生するSE

    /// <summary>
    /// Taken from this object in Awake and passed to the player when the attack action starts a
    /// QTE.
    /// </summary>
    private EnemyController m_enemy_ctrl;   // 手下の敵
    private PlayerController m_player_ctrl; // プレイヤー

	//---------------------------------------------

	private readonly int[] THROW_HP1 = new int[] { 150, 300, 450 };
	/// <summary>
	/// Skeleton throw stats and barrel throw stats (the ones ending in 2) are indexed by stage
	/// level like the reward tables; DropSK uses the first pair and DropTR the second.
	/// </summary>
	private readonly float[] THROW_DMG1 = new float[] { 5, 10, 15 };
	private readonly int    [] THROW_HP2 = new int[] { 100, 200, 300 };
	private readonly float[] THROW_DMG2 = new float[] { 5, 10, 15 };

	// Base : StageLevel 0 の値.
	private readonly int[] SCORE   = new int[]{ 15000 , 30000 , 45000 };
	/// <summary>
	/// All these tables have three entries, so SetBossParam needs a stage level of 0, 1 or 2.
	/// </summary>
	private readonly int[] GP      = new int[]{ 150 , 900 , 2600 };
	private readonly int[] EXP     = new int[]{ 300 , 2160 , 7800};
	private readonly int[] MONEY   = new int[]{ 75  , 450 , 1300};

	/// <summary>
	/// Copied into AttackPower by SetBossParam for the current stage level.
	/// </summary>
	private readonly int[] QTE_ATK     = new int[]{ 5 , 10 , 15};

	/// <summary>
	/// Hold 1.0 until SetBossParam replaces them in Start with the values for the stage level.
	/// </summary>
	private float m_throw_dmg1 = 1.0f;
	private float m_throw_dmg2 = 1.0f;

    //-------------------アニメーション補正時間

	private readonly float TIME_ANIM_BOSS_DROP_SK_RELEASE = Frame2Time(12.0f);
	/// <summary>
	/// 12 frames is 0.4 s into the drop clip, the point where the carried items are let go.
	/// </summary>
	private readonly float TIME_ANIM_BOSS_DROP_TR_RELEASE = Frame2Time(12.0f);
	/// <summary>
	/// 18 frames is 0.6 s into BOSS3_ATK02, the point where the clip is frozen and the QTE begins.
	/// </summary>
	private readonly float TIME_ANIM_BOSS_ATTACK_QTE      = Frame2Time(18.0f);

    //--------------------

    protected override  StageSceneController GetStageSceneCtrl()
    {
        // Gets the scene controller from the object named "GameSystem" as the Boss3 subtype.
        GameObject system_play = GameObject.Find("GameSystem");
        return system_play.GetComponent<Boss3StageSceneController>();
    }

    private Hold m_hold_state;
    /// <summary>
    /// Step counter for the multi-step actions (drop and attack); each of their init methods resets
    /// it to 0.
    /// </summary>
    private int m_local_state;

    /// <summary>
    /// Name of the clip last started through AnimationCrossFade. The damage clips are started with
    /// animation.CrossFade directly, so they never change this value, and the action steps keep
    /// following their own clip while a damage clip plays over it.
    /// </summary>
    private string m_current_anim_name = string.Empty;

	/// <summary>
	/// Passed as the first argument to UpdateMove by the start, move and move-up actions.
	/// </summary>
	private bool m_look_at_player;
	/** モデル向きをプレイヤーに向けるプロパティ */
	public bool LookAtPlayer
	{
		get { return m_look_at_player; }
		set { m_look_at_player = value; }
	}
    /** 保持情報のプロパティ */
	public Hold HoldState
	{
		get { return m_hold_state; }
		set { m_hold_state = value; }
	}

    private int m_call_child_enemy_num;
    private int m_throw_hp1;
	private int m_throw_hp2;

    public int CallChildEnemyNum
    {
        get { return m_call_child_enemy_num; }
        set { m_call_child_enemy_num = value; }
    }

    /// <summary>
    /// Upper bound of the random distance used when a released item aims around the camera.
    /// </summary>
    private float m_target_dist_range;
    public float TargetDistRange
    {
        get { return m_target_dist_range; }
        set { m_target_dist_range = value; }
    }

    /// <summary>
    /// Per-item placement data set in the inspector; each entry spawns one object, so the array
    /// length sets how many items are carried or thrown.
    /// </summary>
    public HoldItemData[] m_list_hold_skeleton;
    public HoldItemData[] m_list_hold_barrel;
    public ReleaseItemData[] m_list_release_skeleton;
    public ReleaseItemData[] m_list_release_barrel;

	[System.Serializable]
	public class HoldItemData
	{
		/// <summary>
		/// Position given to the generator for a carried item; rot is a set of Euler angles in
		/// degrees.
		/// </summary>
		public Vector3 pos;
		public Vector3 rot;
		public Vector3 scale;

		/// <summary>
		/// Defaults to zero position and rotation and unit scale.
		/// </summary>
		private HoldItemData()
		{
			pos = Vector3.zero;
			rot = Vector3.zero;
			scale = Vector3.one;
		}
	}
	[System.Serializable]
	public class ReleaseItemData
	{
		public Vector3 scale;
		public float speed;         // 速度.
		/// <summary>
		/// Offset added to the world position of "hold-point" to get the spawn point.
		/// </summary>
		public Vector3 start_pos;   
       
		/// <summary>
		/// When true the item aims at a random point around the camera and target_pos is not read;
		/// when false it aims at the boss position plus target_pos.
		/// </summary>
		public bool target_to_camera;
		public Vector3 target_pos;

		public Vector3 start_rot;
		/// <summary>
		/// Euler angles turned into the projectile's DeltaRot quaternion.
		/// </summary>
		public Vector3 delta_rot;
       
        public bool IsTargetToCamera
        {
            get { return target_to_camera; }
            set { target_to_camera = value; }
        }

		private ReleaseItemData()
		{
			scale		= Vector3.one;
			speed		= 0.0f;
			start_pos	= Vector3.zero;
            
			target_to_camera = false;
			target_pos	     = Vector3.zero;

			start_rot		 = Vector3.zero;
			delta_rot		 = Vector3.zero;
		}
	}

	// 状態リスト.
	public enum Hold
	{
		/// <summary>
		/// None is the value after a drop; GenerateHoldItem spawns nothing for it.
		/// </summary>
		None = 0,
		Barrel,
		Skeleton,
	}

    /// <summary>
    /// Projectiles spawned by GenerateHoldItem and still carried, kept so that ClearHoldObjList can
    /// remove them when the drop happens.
    /// </summary>
    private List<GameObject> m_list_hold_obj;

    void Awake()
    {
        m_char_ctrl = GetComponent<CharacterController>();

        m_enemy_ctrl = GetComponent<EnemyController>();
        // Finds the player by the object name "Player"; the attack action calls this controller to
        // start the QTE.
        m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();

        // Both tables are indexed by the eActType value, so every BOSS3 action registered below
        // must be less than 96. Actions without an entry stay null.
        m_init_action = new InitializeAction[96];
        m_update_action = new UpDateAction[96];

        // Each action type gets its own init and update pair, except that the three start
        // variants, the three move variants and the two drop variants differ only in their clip
        // and in what they throw.
        m_init_action[(int)eActType.BOSS3_START]		= new InitializeAction(InitActBoss3_Start);
        m_update_action[(int)eActType.BOSS3_START]	= new UpDateAction(UpdateActBoss3_Start);

        m_init_action[(int)eActType.BOSS3_START_SK]		= new InitializeAction(InitActBoss3_StartSK);
        m_update_action[(int)eActType.BOSS3_START_SK]	= new UpDateAction(UpdateActBoss3_StartSK);

        m_init_action[(int)eActType.BOSS3_START_TR]		= new InitializeAction(InitActBoss3_StartTR);
        m_update_action[(int)eActType.BOSS3_START_TR]	= new UpDateAction(UpdateActBoss3_StartTR);

        m_init_action[(int)eActType.BOSS3_BASE]		= new InitializeAction(InitActBoss3_Base);
        m_update_action[(int)eActType.BOSS3_BASE]		= new UpDateAction(UpdateActBoss3_Base);

        m_init_action[(int)eActType.BOSS3_MOVE]		= new InitializeAction(InitActBoss3_Move);
        m_update_action[(int)eActType.BOSS3_MOVE]		= new UpDateAction(UpdateActBoss3_Move);

        m_init_action[(int)eActType.BOSS3_MOVE_SK]		= new InitializeAction(InitActBoss3_MoveSK);
        m_update_action[(int)eActType.BOSS3_MOVE_SK]	= new UpDateAction(UpdateActBoss3_MoveSK);

        m_init_action[(int)eActType.BOSS3_MOVE_TR]		= new InitializeAction(InitActBoss3_MoveTR);
        m_update_action[(int)eActType.BOSS3_MOVE_TR]	= new UpDateAction(UpdateActBoss3_MoveTR);

        m_init_action[(int)eActType.BOSS3_DROP_SK]		= new InitializeAction(InitActBoss3_DropSK);
        m_update_action[(int)eActType.BOSS3_DROP_SK]	= new UpDateAction(UpdateActBoss3_DropSK);

        m_init_action[(int)eActType.BOSS3_DROP_TR]		= new InitializeAction(InitActBoss3_DropTR);
        m_update_action[(int)eActType.BOSS3_DROP_TR]	= new UpDateAction(UpdateActBoss3_DropTR);

        m_init_action[(int)eActType.BOSS3_CALL]		= new InitializeAction(InitActBoss3_Call);
        m_update_action[(int)eActType.BOSS3_CALL]      = new UpDateAction(UpdateActBoss3_Call);

        m_init_action[(int)eActType.BOSS3_ATK]		= new InitializeAction(InitActBoss3_Attack);
        m_update_action[(int)eActType.BOSS3_ATK]      = new UpDateAction(UpdateActBoss3_Attack);

        m_init_action[(int)eActType.BOSS3_MOVE_UP]		= new InitializeAction(InitActBoss3_MoveUP);
        m_update_action[(int)eActType.BOSS3_MOVE_UP]   = new UpDateAction(UpdateActBoss3_MoveUP);

        m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
        m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();

        // Room for five carried objects at first; the list grows if a hold list has more entries.
        m_list_hold_obj = new List<GameObject>(5);

        MoveEndColRadius = 0.5f;
    }

    void Start()
    {
        // アニメーション停止しておく
        animation.Stop();

        // Updateを止める
        enabled = false;


        // Entry i of this array feeds the i-th AddClip below, so the order must match the clip
        // names. The three start variants share one clip, as do the three move variants and the
        // two drop variants.
        GameObject[] objs = new GameObject[]
        {
            Resources.Load("Common/Model/Boss3/bos3_start") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_start") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_start") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_base") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_move") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_move") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_move") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_drop") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_drop") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_call") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_attack_00") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_attack_01") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_attack_02") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_attack_03") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_damage") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_qte_damage") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_down_00") as GameObject,
            Resources.Load("Common/Model/Boss3/bos3_down_01") as GameObject,
        };
        animation.AddClip(objs[0].animation.clip, "BOSS3_START");
        animation.AddClip(objs[1].animation.clip, "BOSS3_START_SK");
        animation.AddClip(objs[2].animation.clip, "BOSS3_START_TR");
        animation.AddClip(objs[3].animation.clip, "BOSS3_BASE");
        animation.AddClip(objs[4].animation.clip, "BOSS3_MOVE");
        animation.AddClip(objs[5].animation.clip, "BOSS3_MOVE_SK");
        animation.AddClip(objs[6].animation.clip, "BOSS3_MOVE_TR");
        animation.AddClip(objs[7].animation.clip, "BOSS3_DROP_SK");
        animation.AddClip(objs[8].animation.clip, "BOSS3_DROP_TR");
        animation.AddClip(objs[9].animation.clip, "BOSS3_CALL");
        animation.AddClip(objs[10].animation.clip, "BOSS3_ATK00");
        animation.AddClip(objs[11].animation.clip, "BOSS3_ATK01");
        animation.AddClip(objs[12].animation.clip, "BOSS3_ATK02");
        animation.AddClip(objs[13].animation.clip, "BOSS3_ATK03");
        animation.AddClip(objs[14].animation.clip, "BOSS3_DAMAGE");
        animation.AddClip(objs[15].animation.clip, "BOSS3_QTE_DAMAGE");
        animation.AddClip(objs[16].animation.clip, "BOSS3_DOWN00");
        animation.AddClip(objs[17].animation.clip, "BOSS3_DOWN01");

        // ClampForever holds the last frame once a clip ends instead of looping.
        animation["BOSS3_START"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_START_SK"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_START_TR"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_BASE"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_MOVE"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_MOVE_SK"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_MOVE_TR"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_DROP_SK"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_DROP_TR"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_CALL"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_ATK00"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_ATK01"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_ATK02"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_ATK03"].wrapMode = WrapMode.ClampForever;
        // The two damage clips play once, on layer 2, so they blend over the action clip on the
        // default layer rather than replacing it.
        animation["BOSS3_DAMAGE"].wrapMode = WrapMode.Once;
        animation["BOSS3_QTE_DAMAGE"].wrapMode = WrapMode.Once;
        animation["BOSS3_DOWN00"].wrapMode = WrapMode.ClampForever;
        animation["BOSS3_DOWN01"].wrapMode = WrapMode.ClampForever;
        
        animation["BOSS3_DAMAGE"].layer = 2;
        animation["BOSS3_QTE_DAMAGE"].layer = 2;

        // スケール値を初期化.
        transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);

        // 初期化処理をまとめて実行
        InitBossCommon();

        m_snd_mgr = SoundManager.GetInstance();

        // ステージレベルによるパラメータの変更.
        SetBossParam();
    }

    /**ステージレベルによるパラメータの変更.*/
    private void SetBossParam()
    {
        // With no ScoreManager the stage level falls back to 0, for example the reward values
        // 15000 score and 75 money.
        ScoreManager smgr = ScoreManager.GetInstance();
        int stage_level = 0;
        if ( smgr != null ){
            stage_level = smgr.StageLevel;
        }

        // Example: stage level 1 gives 30000 score, 450 money, 900 guild points, 2160 exp,
        // skeleton throws with 300 HP and 10 damage, and a QTE attack of 10.
        this.m_score        = this.SCORE[stage_level];
        this.m_money        = this.MONEY[stage_level];
        this.m_guild_point  = this.GP[stage_level];
        this.m_exp          = this.EXP[stage_level];
        this.m_throw_hp1    = this.THROW_HP1[stage_level];
        this.m_throw_dmg1   = this.THROW_DMG1[stage_level];
        this.m_throw_hp2    = this.THROW_HP2[stage_level];
        this.m_throw_dmg2   = this.THROW_DMG2[stage_level];

        this.AttackPower    = this.QTE_ATK[stage_level];
    }

    void Update()
    {

    }

    #region - ダメージ,ダウン -
    public override void InitDamage()
    {
        // ダメージモーション
        if (m_qte_state == Enemy.eQTEState.BOSS_WAIT)
        {
            animation.CrossFade("BOSS3_QTE_DAMAGE");
            animation.CrossFade("BOSS3_BASE");
        }
        else if (m_hp <= m_damege_hp &&
            IsPlayDamageMotion)
        {
            animation.CrossFade("BOSS3_DAMAGE");
        }

        // 次にダメージを受けるHPを決定
        UpdateDamageMotionHp();
    }

    public override bool UpdateDamage()
    {
        bool end = false;

        // Picks the clip with the same QTE check as InitDamage, so the end test watches the clip
        // that InitDamage started.
        string animname = "BOSS3_DAMAGE";
        if (m_qte_state == Enemy.eQTEState.BOSS_WAIT)
        {
            animname = "BOSS3_QTE_DAMAGE";
        }

        // Reports the end once the chosen clip is no longer playing.
        if (false == is_animation_playing(animname))
        {
            end = true;
        }

        return end;
    }

    public override void InitDown()
    {
        // アニメーション
        AnimationCrossFade("BOSS3_DOWN00");

        InitBossDead();

        // エフェクト
        string[] pointList = { "weak-point", "hold-point" };
        // Both effects are requested at both named points.
        foreach( string point in pointList ){
            ReqGunFireEffect(point);
            RequestBossDownEffect(point);
        }
    }

    public override bool UpdateDown()
    {
        bool end = false;

        Vector3 velocity = new Vector3(0f, 0f, 0f);
        // CharacterController.SimpleMove applies gravity, so a zero velocity lets the boss fall.
        m_char_ctrl.SimpleMove(velocity);

        // The down ends on landing, or when the local height reaches -10 or lower, so a boss with
        // no ground below still finishes.
        if (true == m_char_ctrl.isGrounded ||
            this.transform.localPosition.y <= -10.0f)
        {
            end = true;
        }

        return end;
    }

    public override void OverInitDamage()
    {
        Status = eStatus.DAMAGE;
        InitDamage();
    }

    public override void OverUpdateDamage()
    {
        // A hit during a QTE wait ends the whole boss action and clears the QTE once the damage
        // clip finishes; any other hit returns to the state of the current action.
        if (m_is_qte && m_qte_state == eQTEState.BOSS_WAIT)
        {
            if (UpdateDamage())
            {
                m_qte_state = eQTEState.WAIT;
                m_is_qte = false;
                EndBossAct();
            }
        }
        else
        {
            if (UpdateDamage())
            {
                SetStateFromAct();
            }
        }
    }
    #endregion

    #region - Update Act関数 -
    private void InitActBoss3_Start()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_START");

        CustomDebug.Log("InitActBoss3_Start");
    }

    private void UpdateActBoss3_Start()
    {
        // Movement and the end test run every frame; the flap sound restarts only when it is not
        // already playing, which keeps it looping for the whole action.
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.HUGE_FLAP) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }

        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_Start");
        }
    }

    private void InitActBoss3_StartSK()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_START_SK");

        CustomDebug.Log("InitActBoss3_StartSK");
    }

    private void UpdateActBoss3_StartSK()
    {
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.HUGE_FLAP) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }

        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdatActBoss3_StartSK");
        }
    }

    private void InitActBoss3_StartTR()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_START_TR");

        CustomDebug.Log("InitActBoss3_StartTR");
    }

    private void UpdateActBoss3_StartTR()
    {
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.HUGE_FLAP) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }

        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_StartTR");
        }
    }

    private void InitActBoss3_Base()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_BASE");

        CustomDebug.Log("InitActBoss3_Base");
    }

    private void UpdateActBoss3_Base()
    {
        // The base action does nothing until IsActEnd becomes true.
        if (IsActEnd)
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_Base");
        }
    }

    private void InitActBoss3_Move()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_MOVE");

        // Restarts the flap count so the first sound of this move falls due at 3 s.
        m_se_play_step = 0;

        CustomDebug.Log("InitActBoss3_Move");
    }

    private void UpdateActBoss3_Move()
    {
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null)
        {
            // The sound is due at 3 s plus one clip length per flap already played. With a 2 s
            // clip it plays when the clip time reaches 3, 5, 7 s and so on, once each, since the
            // counter moves the next threshold on.
            float timing = (3.0f + animation["BOSS3_MOVE"].length * m_se_play_step);
            if (animation["BOSS3_MOVE"].time >= timing)
            {
                m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
                ++m_se_play_step;
            }
        }

        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_Move");
        }
    }

    private void InitActBoss3_MoveSK()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_MOVE_SK");

        m_se_play_step = 0;

        CustomDebug.Log("InitActBoss3_MoveSK");
    }

    private void UpdateActBoss3_MoveSK()
    {
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null)
        {
            float timing = (3.0f + animation["BOSS3_MOVE_SK"].length * m_se_play_step);
            if (animation["BOSS3_MOVE_SK"].time >= timing)
            {
                m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
                ++m_se_play_step;
            }
        }

        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_MoveSK");
        }
    }

    private void InitActBoss3_MoveTR()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_MOVE_TR");

        m_se_play_step = 0;

        CustomDebug.Log("InitActBoss3_MoveTR");
    }

    private void UpdateActBoss3_MoveTR()
    {
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null)
        {
            float timing = (3.0f + animation["BOSS3_MOVE_TR"].length * m_se_play_step);
            if (animation["BOSS3_MOVE_TR"].time >= timing)
            {
                m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
                ++m_se_play_step;
            }
        }

        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_MoveTR");
        }
    }

    private void InitActBoss3_DropSK()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_DROP_SK");

        // Step 0 waits for the release time, step 1 for the clip end, and step 2 for the thrown
        // items to be gone.
        m_local_state = 0;

        CustomDebug.Log("InitActBoss3_DropSK");
    }

    private void UpdateActBoss3_DropSK()
    {
        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.HUGE_FLAP) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }

        switch (m_local_state)
        {
            case 0:
                // At 0.4 s the carried skeletons are removed and thrown copies are spawned in
                // their place, with the damage and HP for the stage level.
                if (AnimationGetTime() >= TIME_ANIM_BOSS_DROP_SK_RELEASE)
                {
                    ClearHoldObjList();
                    GenerateReleaseItem(Hold.Skeleton, m_throw_dmg1, m_throw_hp1);
                    HoldState = Hold.None;
                    CustomDebug.Log("UpdateActBoss3_DropSK:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 1:
                // アニメーションが終わったらアニメーションを止める.
                if (AnimationIsEnd())
                {
                    // Returns to the base clip while the thrown items are still in the air.
                    AnimationCrossFade("BOSS3_BASE");
                    CustomDebug.Log("UpdateActBoss3_DropSK:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 2:
                // 飛んでいる弾がなくなったら終了.
                if (IsNoExistObject("Boss3SkeletonThrow"))
                {
                    EndBossAct();
                    CustomDebug.Log("UpdateActBoss3_DropSK:" + m_local_state);
                    // Resets the step so the next use of this action starts again at the release
                    // step.
                    m_local_state = 0;
                }
                break;
        }
    }

    private void InitActBoss3_DropTR()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_DROP_TR");

        // Same three steps as the skeleton drop, but with barrels and the second set of throw
        // stats.
        m_local_state = 0;

        CustomDebug.Log("InitActBoss3_DropTR");
    }

    private void UpdateActBoss3_DropTR()
    {
        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.HUGE_FLAP) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }

        switch (m_local_state)
        {
            case 0:
                if (AnimationGetTime() >= TIME_ANIM_BOSS_DROP_TR_RELEASE)
                {
                    ClearHoldObjList();
                    GenerateReleaseItem(Hold.Barrel, m_throw_dmg2, m_throw_hp2);
                    HoldState = Hold.None;
                    CustomDebug.Log("UpdateActBoss3_DropTR:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 1:
                // アニメーションが終わったらアニメーションを止める.
                if (AnimationIsEnd())
                {
                    AnimationCrossFade("BOSS3_BASE");
                    CustomDebug.Log("UpdateActBoss3_DropTR:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 2:
                // 飛んでいる弾がなくなったら終了.
                if (IsNoExistObject("Boss3BarrelThrow"))
                {
                    EndBossAct();
                    CustomDebug.Log("UpdateActBoss3_DropTR:" + m_local_state);
                    m_local_state = 0;
                }
                break;
        }
    }

    private void InitActBoss3_Call()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_CALL");

        if (m_snd_mgr != null)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.QUETZALCOATL_ROAR);
        }

        // Calls the child enemies of the group for the current stage level; the update keeps the
        // roar sound going until IsCallEnemyAct reports false for the same group.
        CallEnemy(this.GetGroupNameChildren());

        CustomDebug.Log("InitActBoss3_DropCall");
    }

    private void UpdateActBoss3_Call()
    {
        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.QUETZALCOATL_ROAR) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.QUETZALCOATL_ROAR);
        }

        if (false == IsCallEnemyAct(this.GetGroupNameChildren()) )
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_Call");
        }
    }

    private void InitActBoss3_Attack()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        // アニメーション
        AnimationCrossFade("BOSS3_ATK00");

        if (m_snd_mgr != null)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }

        // Step 0 waits for the wind-up clip, step 1 flies at the player, step 2 freezes the dive
        // and starts the QTE, and step 3 idles while the QTE overrides take over.
        m_local_state = 0;

        CustomDebug.Log("InitActBoss3_Attack");
    }

    private void UpdateActBoss3_Attack()
    {
        switch(m_local_state)
        {
            case 0:
                if (AnimationIsEnd())
                {
                    if (m_snd_mgr != null)
                    {
                        m_snd_mgr.PlaySe(SoundManager.eSound.NOSE_DIVING);
                    }
                    AnimationCrossFade("BOSS3_ATK01");
                    CustomDebug.Log("UpdateActBoss3_Attack:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 1:
                // Always turns to the player here, whatever LookAtPlayer holds, and uses an end
                // distance of 1.0 for the approach.
                UpdateMove(true, false);
                if (IsMoveEnd(false, 1.0f))
                {
                    AnimationCrossFade("BOSS3_ATK02");
                    CustomDebug.Log("UpdateActBoss3_Attack:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 2:
                // QTE発生
                if (AnimationGetTime() >= TIME_ANIM_BOSS_ATTACK_QTE)
                {
                    // Freezing BOSS3_ATK02 by setting its speed to 0 keeps the boss in pose during
                    // the QTE; OverStopQteBoss resumes it through the same stored clip name.
                    AnimationPause();
                    m_player_ctrl.EventStartQte(m_enemy_ctrl);
                    CustomDebug.Log("UpdateActBoss3_Attack:" + m_local_state);

                    ++m_local_state;
                }
                break;
            case 3:
                // Step 3 does nothing; the action ends through OverUpdateQTE or OverUpdateDamage
                // once the QTE resolves.
                break;
        }
    }

    private void InitActBoss3_MoveUP()
    {
        IsPlayDamageMotion = false;

        m_char_ctrl.enabled = true;

        AnimationCrossFade("BOSS3_ATK03");

        CustomDebug.Log("InitActBoss3_MoveUP");
    }

    private void UpdateActBoss3_MoveUP()
    {
        UpdateMove(LookAtPlayer, false);

        if (m_snd_mgr != null && m_snd_mgr.IsSePlaying(SoundManager.eSound.HUGE_FLAP) == false)
        {
            m_snd_mgr.PlaySe(SoundManager.eSound.HUGE_FLAP);
        }
        
        if (IsMoveEnd(false))
        {
            EndBossAct();
            CustomDebug.Log("UpdateActBoss3_MoveUP");
        }
    }

    #endregion

    /// <summary>
    /// Returns true when no active object has the name, or when the one found has no
    /// ProjectileBase. Only the first match found is checked.
    /// </summary>
    private bool IsNoExistObject(string i_name)
    {
        GameObject obj = GameObject.Find(i_name);

        if (obj == null)
        {
            return true;
        }

        return (obj.GetComponent<ProjectileBase>() == null);
    }

    /// <summary>
    /// Every action clip must start through here so that pause, resume, time and end checks use the
    /// right clip.
    /// </summary>
    private void AnimationCrossFade(string i_name)
    {
        animation.CrossFade(i_name);
        m_current_anim_name = i_name;
    }

    private void AnimationPause()
    {
        animation[m_current_anim_name].speed = 0.0f;
    }

    private void AnimationResume()
    {
        animation[m_current_anim_name].speed = 1.0f;
    }

    private bool AnimationIsEnd()
    {
        return ( !is_animation_playing(m_current_anim_name) );
    }

	private float AnimationGetTime()
	{
		return GetAnimationTime(m_current_anim_name);
	}

    public void GenerateHoldItem(Hold i_type)
	{
		HoldItemData[]		holdList = null;
		// Max is only a starting value; the default branch returns before it could be used.
		Boss3ThrowGenerator.ID	gid      = Boss3ThrowGenerator.ID.Max;

		switch( i_type ){
            case Hold.Barrel:
                holdList = m_list_hold_barrel;
                gid = Boss3ThrowGenerator.ID.Barrel;
                break;
            case Hold.Skeleton:
                holdList = m_list_hold_skeleton;
                gid = Boss3ThrowGenerator.ID.Skeleton;
                break;
            default:
                return;
		}

		if( holdList == null ){
            return ;
		}
		
		Boss3ThrowGenerator gen = GameObject.Find("Boss3ThrowGenerator").GetComponent<Boss3ThrowGenerator>();

		ProjectileBase	projectile	= null;
		GameObject		thrower		= null;

        // Carried items are attached to the "hold-point" object, or to the boss itself when that
        // object is not found.
        GameObject obj = GameObject.Find("hold-point");
        if (obj == null)
        {
            obj = this.gameObject;
        }

		// Each entry is spawned at its own placement, recorded for ClearHoldObjList, made
		// unbreakable with DisableBreak and attached with Stay.
		foreach( HoldItemData holdData in holdList )
		{
			thrower		= gen.Generate(gid, holdData.pos, Quaternion.Euler(holdData.rot), holdData.scale);
			m_list_hold_obj.Add(thrower);
			projectile	= thrower.GetComponent<ProjectileBase>();
			
			projectile.DisableBreak = true;
			projectile.Stay(obj);
		}
	}

    private void GenerateReleaseItem(Hold i_type, float i_damage, int i_hp)
	{
		ReleaseItemData[]	releaseList = null;
		Boss3ThrowGenerator.ID			gid      = Boss3ThrowGenerator.ID.Max;

		switch( i_type ){
            case Hold.Barrel:
                releaseList = m_list_release_barrel;
                gid = Boss3ThrowGenerator.ID.Barrel;
                break;
            case Hold.Skeleton:
                releaseList = m_list_release_skeleton;
                gid = Boss3ThrowGenerator.ID.Skeleton;
                break;
            default:
                return;
		}

		if( releaseList == null ){
            return ;
		}
		
		Boss3ThrowGenerator gen = GameObject.Find("Boss3ThrowGenerator").GetComponent<Boss3ThrowGenerator>();
		
		ProjectileStraight	projectile	= null;
		GameObject			thrower		= null;
		// Spawn points are offsets from the world position of "hold-point".
		Transform			point		= GameObject.Find("hold-point").transform;

		// Thrown items are not added to m_list_hold_obj; the drop actions track them only by
		// object name through IsNoExistObject.
		foreach( ReleaseItemData relData in releaseList )
		{
			thrower		= gen.Generate(gid, point.position+relData.start_pos, Quaternion.Euler(relData.start_rot), relData.scale);
			projectile	= thrower.GetComponent<ProjectileStraight>();

			if( relData.IsTargetToCamera )
			{
				// Picks a random radius from 0 up to TargetDistRange and a random angle from 0 up
				// to 360 around the camera.
				float distRange = UnityEngine.Random.Range(0, TargetDistRange);
				float angle = UnityEngine.Random.Range(0,360.0f);
				projectile.SetTargetToAroundCamera(distRange, angle);
			}else{
				projectile.TargetPos	= transform.position + relData.target_pos;
			}

			projectile.Speed		= relData.speed;
            projectile.PlayerDamage = i_damage;
	        // The float damage is truncated for AttackPower, so 5.0 gives 5 while PlayerDamage
	        // keeps the float value.
	        projectile.AttackPower	= (int)i_damage;
	        projectile.HP	        = i_hp;
			projectile.DeltaRot		= Quaternion.Euler(relData.delta_rot);

			projectile.Throw();
		}
	}

    private void ClearHoldObjList()
    {
        if (m_list_hold_obj == null)
        {
            return;
        }
        if (m_list_hold_obj.Count == 0)
        {
            return;
        }
        // Skips entries that were destroyed or carry no ProjectileBase, calls OnDisappear on the
        // rest, then empties the list so the next hold starts with no entries.
        foreach (GameObject obj in m_list_hold_obj)
        {
            if (obj == null)
            {
                continue;
            }
            if (obj.GetComponent<ProjectileBase>() == null)
            {
                continue;
            }
            obj.GetComponent<ProjectileBase>().OnDisappear();
        }
        m_list_hold_obj.Clear();
    }

	#region - QTE -
	
	/**
	 *  QTE更新処理.
	 */
	public override void OverUpdateQTE()
	{
		switch( m_qte_state )
		{
	    	case eQTEState.BOSS_START:
				// A new boss QTE moves straight to waiting on the next update.
				m_qte_state = eQTEState.BOSS_WAIT;
				break;
			case eQTEState.BOSS_WAIT:
				// アニメーションはパターンが少ないため、InitDamage()側で処理する.
				
				break;
			// After a failed QTE the resumed attack clip plays to its end, then the QTE is cleared
			// and the attack action ends.
			case eQTEState.BOSS_ATTACK:
				if (AnimationIsEnd())
				{
					m_qte_state = eQTEState.WAIT;
					m_is_qte = false;
					EndBossAct();
				}
				break;
			case eQTEState.BOSS_LEAVE:
				// On leaving, only the QTE flag is cleared once the clip ends; the action is not
				// ended here.
				if( AnimationIsEnd() ){
					m_is_qte = false;
				}
				break;
		}
	}
	/**
	 *  QTEのストップの処理.
	 */
	public override void OverStopQteBoss(bool i_flag)
	{
		// 失敗の場合は攻撃状態にしてアニメーションを再開する.
		if( i_flag == false ){
			// The resume acts on m_current_anim_name, which is BOSS3_ATK02 while the attack is
			// paused in step 3.
			m_qte_state = eQTEState.BOSS_ATTACK;
			AnimationResume();
		}
	}
	
	#endregion
	
	#region - 手下の呼び出し -

    /** 
     *  子供用のグループ名を返答するメソッド. 
     *  レベル別にグループがある.
     */
	public string GetGroupNameChildren()
	{
		ScoreManager smgr = ScoreManager.GetInstance();
		// Stage level 0 gives "L1GroupChildren", level 2 gives "L3GroupChildren".
		string name = "L" + (smgr.StageLevel + 1);
		name += "GroupChildren";
		return name;
	}

    #endregion
}
