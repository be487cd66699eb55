/*
 * Drives a flying raid boss as a set of actions, each an init/update method pair that Awake stores
 * in the action tables under its eActType index. Start loads one clip per animation type from
 * prefabs, sets their wrap modes and layers, and reads stage-level throw stats. The drop actions
 * replace the props the boss holds with thrown projectiles built from inspector-set data. The
 * attack action flies at the player, pauses its clip and hands control to the player's QTE.
 * OverStopQteBoss and OverUpdateQTE then finish that action through m_qte_state and m_is_qte.
 * Every clip started through AnimationCrossFade is recorded in m_current_anim_name, which the
 * pause, resume, end and time helpers read.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @title 襲撃ボス３用のクラス
 */
public class RaidBoss3 : BossBase {
	private SoundManager m_snd_mgr = null;	//!< サウンドマネージャ.
	/// <summary>
	/// Counts the flaps already played in the current move action; each move init resets it to 0 so
	/// the schedule restarts from the first flap.
	/// </summary>
	private int m_se_play_step = 0;			//!< SE再生ステップ.
	private EnemyController m_enemy_ctrl;
	private PlayerController m_player_ctrl;


	// ホールド状態.
	public enum Hold {
		/// <summary>
		/// None makes both item generators return at once without creating anything.
		/// </summary>
		None = 0,
		Barrel,		//!< 樽.
		Skeleton	//!< スケルトン.
	};

	/**
	 * @brief ホールドアイテムの情報構造体.
	 */
	[System.Serializable]
	public class HoldItemData {
		/// <summary>
		/// Offset and rotation handed straight to the generator, then the projectile is told to
		/// stay at the hold point.
		/// </summary>
		public Vector3 pos;	//!< 位置.
		public Vector3 rot;	//!< 回転.
		public Vector3 scale;	//!< 大きさ.

		/// <summary>
		/// Instances come only from the serialized arrays below; the private constructor keeps code
		/// here from building one.
		/// </summary>
		private HoldItemData() {
			pos = Vector3.zero;
			rot = Vector3.zero;
			scale = Vector3.one;
		}
	};

	/**
	 * @brief リリースアイテムの情報構造体.
	 */
	[System.Serializable]
	public class ReleaseItemData {
		public Vector3 scale;		//!< 大きさ.
		public float speed;			//!< 移動速度.
		/// <summary>
		/// Added to the hold point's world position to get the spawn position.
		/// </summary>
		public Vector3 start_pos;	//!< 初期位置.
		public bool target_to_camera; //!< カメラ方向にターゲットをセットするか?
		/// <summary>
		/// Used only when target_to_camera is false, as an offset from the boss's own position at
		/// release time.
		/// </summary>
		public Vector3 target_pos;	//!< ターゲット位置.
		public Vector3 start_rot;	//!< 初期回転.
		/// <summary>
		/// Converted to a quaternion and given to the projectile as DeltaRot, which changes the
		/// path it follows.
		/// </summary>
		public Vector3 delta_rot;	//!< 回転量.

		private ReleaseItemData() {
			scale = Vector3.one;
			speed = 0.0f;
			start_pos = Vector3.zero;
			target_to_camera = false;
			target_pos = Vector3.zero;
			start_rot = Vector3.zero;
			delta_rot = Vector3.zero;
		}

		/**
		 * @brief カメラ方向にターゲットをセットするか?
		 */
		public bool IsTargetToCamera {
			get { return target_to_camera; }
			set { target_to_camera = value; }
		}
	};

	/// <summary>
	/// Each entry spawns one held object, so the array length sets how many props the boss carries.
	/// </summary>
	public HoldItemData[] m_list_hold_skeleton;	//!< ホールドアイテム(スケルトン).
	public HoldItemData[] m_list_hold_barrel;		//!< ホールドアイテム(樽).
	/// <summary>
	/// Each entry spawns one thrown projectile when a drop action reaches its release time.
	/// </summary>
	public ReleaseItemData[] m_list_release_skeleton;	//!< リリースアイテム(スケルトン).
	public ReleaseItemData[] m_list_release_barrel;		//!< リリースアイテム(樽).

	/// <summary>
	/// Set only by AnimationCrossFade; InitDamage calls animation.CrossFade directly, so damage
	/// clips never replace the action clip tracked here.
	/// </summary>
	private string m_current_anim_name = string.Empty;	//!< 再生中または再生直前のアニメーション名.
	/// <summary>
	/// Holds the props spawned by GenerateHoldItem until ClearHoldObjList makes them disappear at
	/// release.
	/// </summary>
	private List<GameObject> m_list_hold_obj = null;	//!< ホールドしているオブジェクトリスト.
	private bool m_look_at_player = false;				//!< プレイヤーを見続けるか?
	private Hold m_hold_state = RaidBoss3.Hold.None;	//!< 保持している状態.
	/// <summary>
	/// Step counter for the multi-step drop and attack actions; their init methods reset it to 0.
	/// </summary>
	private int m_local_state = 0;						//!< ローカル状態.
	private int m_call_child_enemy_num = 0;				//!< 子モブ召喚の現在の数.
	/// <summary>
	/// Upper bound of the random distance around the camera used for camera-targeted throws; 0 puts
	/// every such target at distance 0.
	/// </summary>
	private float m_target_dist_range = 0.0f;		//!< ターゲットの位置までの距離幅.
	/// <summary>
	/// Assumes 30 frames per second, so 12 frames gives 0.4 s and 18 frames gives 0.6 s.
	/// </summary>
	static private float Frame2Time(float i_frame) { return (float)i_frame / (float)30.0f; }	//!< フレームを秒に変換する.

	// WORKAROUND
	// ハードコードしているので、この方法は辞めた方が良い、最終調整の段階でパラメータを調整したため
	private int[] THROW_HP1 = { 150, 300, 450 };
	private float[] THROW_DMG1 = { 5.0f, 10.0f, 15.0f };
	/// <summary>
	/// SetBossParam fills the set ending in 1 from the first two tables, and the skeleton drop uses
	/// it.
	/// </summary>
	private int m_throw_hp1 = 0;		//!< 投擲物の体力.
	private float m_throw_dmg1 = 1.0f;	//!< 投擲物のダメージ量.
	private int[] THROW_HP2 = { 100, 200, 300 };
	private float[] THROW_DMG2 = { 5.0f, 10.0f, 15.0f };
	/// <summary>
	/// SetBossParam fills the set ending in 2 from THROW_HP2 and THROW_DMG2, and the barrel drop
	/// uses it.
	/// </summary>
	private int m_throw_hp2 = 0;		//!< 投擲物の体力.
	private float m_throw_dmg2 = 1.0f;	//!< 投擲物のダメージ量.
	/// <summary>
	/// Copied into AttackPower by the stage level.
	/// </summary>
	private int[] QTE_ATK ={ 5, 10, 15 };

	//=============================================================================================
	// 定数群.
	//=============================================================================================
	private float TIME_ANIM_BOSS_DROP_SK_RELEASE = Frame2Time( 12.0f ); //!< Dropアニメの時の骨を投げる時間[秒].
	/// <summary>
	/// Compared with the DROP_TR clip time; once the clip passes 0.4 s the barrels are released.
	/// </summary>
	private float TIME_ANIM_BOSS_DROP_TR_RELEASE = Frame2Time( 12.0f ); //!< Dropアニメの時の樽を投げる時間[秒].
	/// <summary>
	/// Once the ATK02 clip passes 0.6 s, the clip is frozen and the player's QTE begins.
	/// </summary>
	private float TIME_ANIM_BOSS_ATTACK_QTE = Frame2Time( 18.0f ); //!< QTE出る時間[秒].
	//=============================================================================================

	/**
	 * @brief 属性プロパティ
	 */
	public bool LookAtPlayer {
		get { return m_look_at_player; }
		set { m_look_at_player = value; }
	}

	/**
	 * @brief 属性プロパティ
	 */
	public Hold HoldState {
		get { return m_hold_state; }
		set { m_hold_state = value; }
	}

	/**
	 * @brief 属性プロパティ
	 */
	public int CallChildEnemyNum {
		get { return m_call_child_enemy_num; }
		set { m_call_child_enemy_num = value; }
	}

	/**
	 * @brief 属性プロパティ
	 */
	public float TargetDistRange {
		get { return m_target_dist_range; }
		set { m_target_dist_range = value; }
	}

	/**
	 * @brief 起動処理.
	 */
	void Awake() {
		//コンポーネント取得
		m_char_ctrl = GetComponent<CharacterController>();
		// These two controllers are passed to the player's QTE start during the attack action;
		// Find needs an object named Player in the scene when Awake runs.
		m_enemy_ctrl = GetComponent<EnemyController>();
		m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();

		// アクションテーブル初期化.
		m_init_action = new Enemy.InitializeAction[(int)Enemy.eActType.NUM];
		// Both tables have one slot per eActType; only the BOSS3 slots are filled here, so the
		// others stay null.
		m_update_action = new Enemy.UpDateAction[(int)Enemy.eActType.NUM];
		m_init_action[(int)Enemy.eActType.BOSS3_START] = InitActBoss3_Start;
		m_update_action[(int)Enemy.eActType.BOSS3_START] = UpdateActBoss3_Start;
		m_init_action[(int)Enemy.eActType.BOSS3_START_SK] = InitActBoss3_StartSK;
		m_update_action[(int)Enemy.eActType.BOSS3_START_SK] = UpdateActBoss3_StartSK;
		m_init_action[(int)Enemy.eActType.BOSS3_START_TR] = InitActBoss3_StartTR;
		m_update_action[(int)Enemy.eActType.BOSS3_START_TR] = UpdateActBoss3_StartTR;
		m_init_action[(int)Enemy.eActType.BOSS3_BASE] = InitActBoss3_Base;
		m_update_action[(int)Enemy.eActType.BOSS3_BASE] = UpdateActBoss3_Base;
		m_init_action[(int)Enemy.eActType.BOSS3_MOVE] = InitActBoss3_Move;
		m_update_action[(int)Enemy.eActType.BOSS3_MOVE] = UpdateActBoss3_Move;
		m_init_action[(int)Enemy.eActType.BOSS3_MOVE_SK] = InitActBoss3_MoveSK;
		m_update_action[(int)Enemy.eActType.BOSS3_MOVE_SK] = UpdateActBoss3_MoveSK;
		m_init_action[(int)Enemy.eActType.BOSS3_MOVE_TR] = InitActBoss3_MoveTR;
		m_update_action[(int)Enemy.eActType.BOSS3_MOVE_TR] = UpdateActBoss3_MoveTR;
		m_init_action[(int)Enemy.eActType.BOSS3_DROP_SK] = InitActBoss3_DropSK;
		m_update_action[(int)Enemy.eActType.BOSS3_DROP_SK] = UpdateActBoss3_DropSK;
		m_init_action[(int)Enemy.eActType.BOSS3_DROP_TR] = InitActBoss3_DropTR;
		m_update_action[(int)Enemy.eActType.BOSS3_DROP_TR] = UpdateActBoss3_DropTR;
		m_init_action[(int)Enemy.eActType.BOSS3_CALL] = InitActBoss3_Call;
		m_update_action[(int)Enemy.eActType.BOSS3_CALL] = UpdateActBoss3_Call;
		m_init_action[(int)Enemy.eActType.BOSS3_ATK] = InitActBoss3_Attack;
		m_update_action[(int)Enemy.eActType.BOSS3_ATK] = UpdateActBoss3_Attack;
		m_init_action[(int)Enemy.eActType.BOSS3_MOVE_UP] = InitActBoss3_MoveUP;
		m_update_action[(int)Enemy.eActType.BOSS3_MOVE_UP] = UpdateActBoss3_MoveUP;

		//レンダラーの取得
		m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();

		// 5 is only the starting capacity; the list grows if the hold arrays hold more entries.
		m_list_hold_obj = new List<GameObject>(5);

		// 当たり判定後半のサイズを調整.
		MoveEndColRadius = 0.5f;
	}

	/**
	 * @brief 開始処理.
	 */
	void Start() {
		// Stopping the clip and disabling the component freeze the boss until something outside
		// this file enables it again.
		animation.Stop();
		this.enabled = false;

		// モデルの取得.
		const string MODEL_ROOT = "Common/Model/RaidBoss3/";
		// Indexed by the eAnimType of the clip each model gives. Several clips share one prefab but are
		// registered under different names. BOSS3_ATK01 and BOSS3_ATK02 have clips but no action entries.
		GameObject[] obj_list = new GameObject[(int)Enemy.eAnimType.NUM];
		// The three start variants share one prefab clip but get separate names, so each can be
		// crossfaded and tracked on its own.
		obj_list[(int)Enemy.eAnimType.BOSS3_START] = Resources.Load( MODEL_ROOT + "ride3_start" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_START_SK] = Resources.Load( MODEL_ROOT + "ride3_start" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_START_TR] = Resources.Load( MODEL_ROOT + "ride3_start" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_BASE] = Resources.Load( MODEL_ROOT + "ride3_base" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_MOVE] = Resources.Load( MODEL_ROOT + "ride3_move" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_MOVE_SK] = Resources.Load( MODEL_ROOT + "ride3_move" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_MOVE_TR] = Resources.Load( MODEL_ROOT + "ride3_move" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_DROP_SK] = Resources.Load( MODEL_ROOT + "ride3_drop" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_DROP_TR] = Resources.Load( MODEL_ROOT + "ride3_drop" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_CALL] = Resources.Load( MODEL_ROOT + "ride3_call" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_ATK00] = Resources.Load( MODEL_ROOT + "ride3_attack_00" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_ATK01] = Resources.Load( MODEL_ROOT + "ride3_attack_01" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_ATK02] = Resources.Load( MODEL_ROOT + "ride3_attack_02" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_ATK03] = Resources.Load( MODEL_ROOT + "ride3_attack_03" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_DAMAGE] = Resources.Load( MODEL_ROOT + "ride3_damage" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_QTE_DAMAGE] = Resources.Load(MODEL_ROOT + "ride3_QTE_damage") as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_DOWN00] = Resources.Load( MODEL_ROOT + "ride3_down_00" ) as GameObject;
		obj_list[(int)Enemy.eAnimType.BOSS3_DOWN01] = Resources.Load( MODEL_ROOT + "ride3_down_01" ) as GameObject;

		// アニメーション登録&設定.
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_START].animation.clip, "BOSS3_START" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_START_SK].animation.clip, "BOSS3_START_SK" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_START_TR].animation.clip, "BOSS3_START_TR" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_BASE].animation.clip, "BOSS3_BASE" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_MOVE].animation.clip, "BOSS3_MOVE" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_MOVE_SK].animation.clip, "BOSS3_MOVE_SK" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_MOVE_TR].animation.clip, "BOSS3_MOVE_TR" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_DROP_SK].animation.clip, "BOSS3_DROP_SK" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_DROP_TR].animation.clip, "BOSS3_DROP_TR" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_CALL].animation.clip, "BOSS3_CALL" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_ATK00].animation.clip, "BOSS3_ATK00" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_ATK01].animation.clip, "BOSS3_ATK01" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_ATK02].animation.clip, "BOSS3_ATK02" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_ATK03].animation.clip, "BOSS3_ATK03" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_DAMAGE].animation.clip, "BOSS3_DAMAGE" );
		animation.AddClip(obj_list[(int)Enemy.eAnimType.BOSS3_QTE_DAMAGE].animation.clip, "BOSS3_QTE_DAMAGE");
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_DOWN00].animation.clip, "BOSS3_DOWN00" );
		animation.AddClip( obj_list[(int)Enemy.eAnimType.BOSS3_DOWN01].animation.clip, "BOSS3_DOWN01" );
		animation[ "BOSS3_START" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_START_SK" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_START_TR" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_BASE" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_MOVE" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_MOVE_SK" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_MOVE_TR" ].wrapMode = WrapMode.Loop;
		// ClampForever holds the last frame, so the drop steps that follow see the clip as
		// finished without it looping back to the throw.
		animation[ "BOSS3_DROP_SK" ].wrapMode = WrapMode.ClampForever;
		animation[ "BOSS3_DROP_TR" ].wrapMode = WrapMode.ClampForever;
		animation[ "BOSS3_CALL" ].wrapMode = WrapMode.Loop;
		animation[ "BOSS3_ATK00" ].wrapMode = WrapMode.ClampForever;
		animation[ "BOSS3_ATK01" ].wrapMode = WrapMode.Loop;
		// ClampForever keeps ATK02 on its last pose, so AnimationResume can play it out after the
		// QTE pause.
		animation[ "BOSS3_ATK02" ].wrapMode = WrapMode.ClampForever;
		animation[ "BOSS3_ATK03" ].wrapMode = WrapMode.Loop;
		// Once makes the damage clip stop by itself, which is what UpdateDamage waits for.
		animation[ "BOSS3_DAMAGE" ].wrapMode = WrapMode.Once;
		animation["BOSS3_QTE_DAMAGE"].wrapMode = WrapMode.Once;
		animation[ "BOSS3_DOWN00" ].wrapMode = WrapMode.ClampForever;
		animation[ "BOSS3_DOWN01" ].wrapMode = WrapMode.Loop;

		// レイヤー設定.
		animation[ "BOSS3_DAMAGE" ].layer = 2;
		// Layer 2 plays the damage clips above the layer-0 action clips, and CrossFade only stops
		// clips on its own layer, so the action clip keeps playing underneath.
		animation["BOSS3_QTE_DAMAGE"].layer = 2;

		// Doubles the boss's size on every axis.
		transform.localScale = new Vector3(2.0f,2.0f,2.0f);

		// Called only after all clips are registered.
		InitBossCommon();

		//	サウンド関連.
		m_snd_mgr = SoundManager.GetInstance();

		// ステージ情報の取得.
		SetBossParam();
	}

	/**
	 * @brief ボスのパラメータを設定する
	 */
	void SetBossParam() {
		// Falls back to level 0 when no ScoreManager exists.
		int stage_level = 0;
		ScoreManager sm = ScoreManager.GetInstance();
		if( sm != null ) {
			stage_level = sm.StageLevel;
		}

		// StageLevel must be 0, 1 or 2, because every table has three entries; at level 1
		// skeletons get 300 HP and 10 damage, barrels 200 HP and 10 damage, and AttackPower
		// becomes 10.
		m_throw_hp1 = THROW_HP1[stage_level];
		m_throw_dmg1 = THROW_DMG1[stage_level];

		m_throw_hp2 = THROW_HP2[stage_level];
		m_throw_dmg2 = THROW_DMG2[stage_level];
		AttackPower = QTE_ATK[stage_level];
	}

	/**
	 * @brief 更新処理.
	 */
	void Update() {
	}

	/**
	 * @brief ステージシーンコントローラーを取得する
	 */
	protected override StageSceneController GetStageSceneCtrl() {
		// Requires an object named GameSystem that carries a Boss3StageSceneController.
		return GameObject.Find("GameSystem").GetComponent<Boss3StageSceneController>();
	}

	/**
	 * @brief ダメージ初期処理.
	 */
	public override void InitDamage() {
		// During a QTE wait the layer-2 QTE damage clip plays over BASE, and BASE is crossfaded in
		// on layer 0 so the boss stays idle under it.
		if (m_qte_state == eQTEState.BOSS_WAIT) {
			animation.CrossFade("BOSS3_QTE_DAMAGE");
			animation.CrossFade("BOSS3_BASE");
		} else if( m_hp <= m_damege_hp && IsPlayDamageMotion ) {
			// Init actions set IsPlayDamageMotion to false, so this line runs only when some other
			// code has set that flag to true.
			animation.CrossFade( "BOSS3_DAMAGE" );
		}

		// ダメージモーション関連.
		UpdateDamageMotionHp();
	}

	/**
	 * @brief ダメージ更新処理.
	 */
	public override bool UpdateDamage() {
		bool result = false;
		// UpdateDamage must pick the same clip that InitDamage chose, so both test the QTE state
		// the same way.
		string anim_name = "BOSS3_DAMAGE";
		if (m_qte_state == eQTEState.BOSS_WAIT) {
			anim_name = "BOSS3_QTE_DAMAGE";
		}
		// Damage ends on the first frame the chosen clip is no longer playing.
		if( is_animation_playing( anim_name ) == false ) {
			result = true;
		}
		return result;
	}

	/**
	 * @brief ダウン初期処理.
	 */
	public override void InitDown() {
		// BOSS3_DOWN00 is ClampForever, so the boss stays in its final down pose while it falls.
		AnimationCrossFade( "BOSS3_DOWN00" );

		// ボスの死亡処理.
		InitBossDead();

		// Fire and death effects play once at each bone named here.
		string[] BONE_POINTS = {
					"weak-point",	// 弱点ポイント.
					"hold-point",	// ホールドポイント.
				};

		foreach( string bone_name in BONE_POINTS ) {
			// 炎エフェクト(マーキングの兼ね合いで、ここから呼び出す).
			ReqGunFireEffect( bone_name );

			// 死んだエフェクト再生.
			RequestBossDownEffect( bone_name );
		}
	}

	/**
	 * @brief ダウン更新処理.
	 */
	public override bool UpdateDown() {
		bool result = false;

		// 落下.
		// 移動ベクトル
		Vector3 movement = new Vector3( 0.0f, 0.0f, 0.0f );
		// SimpleMove adds gravity itself, so a zero vector makes the boss drop until it lands.
		m_char_ctrl.SimpleMove( movement );

		// ダウン.
		if( m_char_ctrl.isGrounded || (this.transform.localPosition.y <= -10.0f) ) {
			result = true;
		}

		return result;
	}

	/**
	 * @brief 被ダメージ処理設定初期化処理.
	 */
	public override void OverInitDamage() {
		// The status is set before InitDamage runs, so the damage flow sees the DAMAGE state.
		Status = eStatus.DAMAGE;
		InitDamage();
	}

	/**
	 * @brief 被ダメージ処理設定更新処理.
	 */
	public override void OverUpdateDamage() {
		// A hit taken while the boss waits in a QTE ends the QTE and the whole current boss act,
		// not just the damage motion.
		if (m_is_qte && m_qte_state == eQTEState.BOSS_WAIT) {
			if (UpdateDamage()) {
				m_qte_state = eQTEState.WAIT;
				m_is_qte = false;
				EndBossAct();
			}
		} else if (UpdateDamage()) {
			// Outside a QTE the boss goes back to the state its current action calls for.
			SetStateFromAct();
		}
	}

	#region 行動関数.
	/**
	 * @brief 開始(飛行物なし)の初期処理.
	 */
	void InitActBoss3_Start() {
		// Every init clears this flag, so none of these actions plays the normal damage clip when
		// the boss is hit.
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_START" );
		CustomDebug.Log( "InitActBoss3_Start" );
	}

	/**
	 * @brief 開始(飛行物なし)の更新処理.
	 */
	void UpdateActBoss3_Start() {
		UpdateMove( LookAtPlayer, false );

		if( m_snd_mgr != null &&
			m_snd_mgr.IsSePlaying( SoundManager.eSound.HUGE_FLAP ) == false ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
		}

		// 移動終了後半.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_Start" );
		}
	}

	/**
	 * @brief 開始(骸骨フライあり)の初期処理.
	 */
	void InitActBoss3_StartSK() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_START_SK" );
		CustomDebug.Log( "InitActBoss3_StartSK" );
	}

	/**
	 * @brief 開始(骸骨フライあり)の更新処理.
	 */
	void UpdateActBoss3_StartSK() {
		UpdateMove( LookAtPlayer, false );

		if( m_snd_mgr != null &&
			m_snd_mgr.IsSePlaying( SoundManager.eSound.HUGE_FLAP ) == false ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
		}

		// 移動終了後半.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdatActBoss3_StartSK" );
		}
	}

	/**
	 * @brief 開始(樽フライあり)の初期処理.
	 */
	void InitActBoss3_StartTR() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_START_TR" );
		CustomDebug.Log( "InitActBoss3_StartTR" );
	}

	/**
	 * @brief 開始(樽フライあり)の更新処理.
	 */
	void UpdateActBoss3_StartTR() {
		UpdateMove( LookAtPlayer, false );

		if( m_snd_mgr != null &&
			m_snd_mgr.IsSePlaying( SoundManager.eSound.HUGE_FLAP ) == false ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
		}

		// 移動終了後半.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_StartTR" );
		}
	}

	/**
	 * @brief 基本の初期処理.
	 */
	void InitActBoss3_Base() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_BASE" );
		CustomDebug.Log( "InitActBoss3_Base" );
	}

	/**
	 * @brief 基本の更新処理.
	 */
	void UpdateActBoss3_Base() {
		// IsActEnd is set outside this file; this action only idles until then.
		if( IsActEnd ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_Base" );
		}
	}

	/**
	 * @brief 移動(骸骨飛行物なし)の初期処理.
	 */
	void InitActBoss3_Move() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_MOVE" );
		m_se_play_step = 0;
		CustomDebug.Log( "InitActBoss3_Move" );
	}

	/**
	 * @brief 移動(骸骨飛行物なし)の更新処理.
	 */
	void UpdateActBoss3_Move() {
		UpdateMove( LookAtPlayer, false );

		// SEの再生.
		if( m_snd_mgr != null ) {
			// The threshold rises by one clip length per flap, and the clip's time keeps counting
			// past its length; with a 2 s clip, flaps sound at 3, 5, 7 s and so on.
			float play_time = 3.0f + ( animation[ "BOSS3_MOVE" ].length * m_se_play_step );
			if( animation[ "BOSS3_MOVE" ].time >= play_time ) {
				m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
				++m_se_play_step;
			}
		}

		// 移動終了後半.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_Move" );
		}
	}

	/**
	 * @brief 移動(骸骨飛行物あり)の初期処理.
	 */
	void InitActBoss3_MoveSK() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_MOVE_SK" );
		m_se_play_step = 0;
		CustomDebug.Log( "InitActBoss3_MoveSK" );
	}

	/**
	 * @brief 移動(骸骨飛行物あり)の更新処理.
	 */
	void UpdateActBoss3_MoveSK() {
		UpdateMove( LookAtPlayer, false );

		// SEの再生.
		if( m_snd_mgr != null ) {
			// Same flap schedule as the plain move, timed from the MOVE_SK clip.
			float play_time = 3.0f + ( animation[ "BOSS3_MOVE_SK" ].length * m_se_play_step );
			if( animation[ "BOSS3_MOVE_SK" ].time >= play_time ) {
				m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
				++m_se_play_step;
			}
		}

		// 移動終了後半.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_MoveSK" );
		}
	}

	/**
	 * @brief 移動(樽飛行物あり)の初期処理.
	 */
	void InitActBoss3_MoveTR() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_MOVE_TR" );
		m_se_play_step = 0;
		CustomDebug.Log( "InitActBoss3_MoveTR" );
	}

	/**
	 * @brief 移動(樽飛行物あり)の更新処理.
	 */
	void UpdateActBoss3_MoveTR() {
		UpdateMove( LookAtPlayer, false );

		// SEの再生.
		if( m_snd_mgr != null ) {
			// Same flap schedule, timed from the MOVE_TR clip.
			float play_time = 3.0f + ( animation[ "BOSS3_MOVE_TR" ].length * m_se_play_step );
			if( animation[ "BOSS3_MOVE_TR" ].time >= play_time ) {
				m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
				++m_se_play_step;
			}
		}

		// 移動終了後半.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_MoveTR" );
		}
	}

	/**
	 * @brief 投擲(骸骨兵)の初期処理.
	 */
	void InitActBoss3_DropSK() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_DROP_SK" );
		// Starts the three-step sequence: release, wait for the clip to end, wait for the thrown
		// skeletons to go.
		m_local_state = 0;
		CustomDebug.Log( "InitActBoss3_DropSK" );
	}

	/**
	 * @brief 投擲(骸骨兵)の更新処理.
	 */
	void UpdateActBoss3_DropSK() {
		// SEの再生.
		if( m_snd_mgr != null ) {
			if( m_snd_mgr.IsSePlaying( SoundManager.eSound.HUGE_FLAP ) == false ) {
				m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
			}
		}

		switch( m_local_state ) {
		case 0:	// 飛ばす.
			if( AnimationGetTime() >= TIME_ANIM_BOSS_DROP_SK_RELEASE ) {
				// The held copies are removed in the same frame the thrown ones spawn, so the boss
				// never shows both.
				ClearHoldObjList();
				GenerateReleaseItem(RaidBoss3.Hold.Skeleton, m_throw_dmg1, m_throw_hp1);
				HoldState = RaidBoss3.Hold.None;
				CustomDebug.Log("UpdateActBoss3_DropSK:" + m_local_state);
				m_local_state++;
			}
			break;
		case 1: // アニメーション終了.
			// With ClampForever, the wait here depends on is_animation_playing telling a clamped
			// clip from a running one.
			if( AnimationIsEnd() ) {
				AnimationCrossFade( "BOSS3_BASE" );
				CustomDebug.Log("UpdateActBoss3_DropSK:" + m_local_state);
				m_local_state++;
			}
			break;
		case 2: // 投げた骸骨兵が消えるのを待つ.
			// Only the first object with this name is checked; the act ends once that object is
			// gone or no longer carries a ProjectileBase.
			if( IsNoExistObject( "Boss3SkeletonThrow" ) ) {
				EndBossAct();
				CustomDebug.Log("UpdateActBoss3_DropSK:" + m_local_state);
				// Resetting the step lets the next drop action start from release even if its init
				// is skipped.
				m_local_state = 0;
			}
			break;
		}
	}

	/**
	 * @brief 投擲(樽)の初期処理.
	 */
	void InitActBoss3_DropTR() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_DROP_TR" );
		m_local_state = 0;
		CustomDebug.Log( "InitActBoss3_DropTR" );
	}

	/**
	 * @brief 投擲(樽)の更新処理.
	 */
	void UpdateActBoss3_DropTR() {
		// SEの再生.
		if( m_snd_mgr != null ) {
			if( m_snd_mgr.IsSePlaying( SoundManager.eSound.HUGE_FLAP ) == false ) {
				m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
			}
		}

		switch( m_local_state ) {
		case 0:	// 飛ばす.
			if( AnimationGetTime() >= TIME_ANIM_BOSS_DROP_TR_RELEASE ) {
				ClearHoldObjList();
				// Barrels use the THROW_HP2 and THROW_DMG2 set, not the skeleton set.
				GenerateReleaseItem(RaidBoss3.Hold.Barrel, m_throw_dmg2, m_throw_hp2);
				HoldState = RaidBoss3.Hold.None;
				CustomDebug.Log("UpdateActBoss3_DropTR:" + m_local_state);
				m_local_state++;
			}
			break;
		case 1: // アニメーション終了.
			if( AnimationIsEnd() ) {
				AnimationCrossFade( "BOSS3_BASE" );
				CustomDebug.Log("UpdateActBoss3_DropTR:" + m_local_state);
				m_local_state++;
			}
			break;
		case 2: // 投げた樽が消えるのを待つ.
			if( IsNoExistObject( "Boss3BarrelThrow" ) ) {
				EndBossAct();
				CustomDebug.Log("UpdateActBoss3_DropTR:" + m_local_state);
				m_local_state = 0;
			}
			break;
		}
	}

	/**
	 * @brief 召喚の初期処理.
	 */
	void InitActBoss3_Call() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_CALL" );

		if (m_snd_mgr != null) {
			m_snd_mgr.PlaySe( SoundManager.eSound.QUETZALCOATL_ROAR );
		}

		// 子モブ召喚.
		CallEnemy(GetGroupNameChildren());
		CustomDebug.Log("InitActBoss3_DropCall");
	}

	/**
	 * @brief 召喚の更新処理.
	 */
	void UpdateActBoss3_Call() {
		// SEの再生.
		if( m_snd_mgr != null ) {
			if (m_snd_mgr.IsSePlaying(SoundManager.eSound.QUETZALCOATL_ROAR) == false) {
				m_snd_mgr.PlaySe(SoundManager.eSound.QUETZALCOATL_ROAR);
			}
		}

		// The roar repeats until the called group's act is over, and then the boss act ends.
		if (!IsCallEnemyAct(GetGroupNameChildren())) {
			EndBossAct();
			CustomDebug.Log("UpdateActBoss3_Call");
		}
	}

	/**
	 * @brief 攻撃の初期処理
	 */
	void InitActBoss3_Attack() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_ATK00" );

		// SEの再生.
		if( m_snd_mgr != null ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
		}

		// Step 0 waits for ATK00, step 1 flies to the target, step 2 triggers the QTE, and step 3
		// idles until the QTE code ends the act.
		m_local_state = 0;
		CustomDebug.Log( "InitActBoss3_Attack" );
	}

	/**
	 * @brief 攻撃の更新処理
	 */
	void UpdateActBoss3_Attack() {
		switch( m_local_state ) {
		case 0:
			if( AnimationIsEnd() ) {
				// SEの再生.
				if( m_snd_mgr != null ) {
					m_snd_mgr.PlaySe( SoundManager.eSound.NOSE_DIVING );
				}
				AnimationCrossFade( "BOSS3_ATK01" );
				CustomDebug.Log("UpdateActBoss3_Attack:" + m_local_state);
				m_local_state++;
			}
			break;

		case 1:
			// true makes the boss keep facing the player on the dive, whatever LookAtPlayer is set
			// to.
			UpdateMove( true, false );
			// 目的地に近づいたら待機モーション.
			if( IsMoveEnd( false, 1.0f ) ) {
				AnimationCrossFade( "BOSS3_ATK02" );
				CustomDebug.Log("UpdateActBoss3_Attack:" + m_local_state);
				m_local_state++;
			}
			break;


		case 2:
			
			if( AnimationGetTime() >= TIME_ANIM_BOSS_ATTACK_QTE ) {
				// Speed 0 freezes ATK02 mid-clip; only OverStopQteBoss(false) resumes it.
				AnimationPause();
				// Runs once, because the step then moves to 3.
				m_player_ctrl.EventStartQte( m_enemy_ctrl );
				CustomDebug.Log("UpdateActBoss3_Attack:" + m_local_state);
				m_local_state++;
			}
			break;

		case 3:
			// Nothing happens here; OverUpdateQTE ends the act after the QTE.
			break;
		}
	}

	/**
	 * @brief プレイヤーを追い落とした場合の上昇の初期処理
	 */
	void InitActBoss3_MoveUP() {
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = true;
		AnimationCrossFade( "BOSS3_ATK03" );
		CustomDebug.Log( "InitActBoss3_MoveUP" );
	}

	/**
	 * @brief プレイヤーを追い落とした場合の上昇の更新処理
	 */
	void UpdateActBoss3_MoveUP() {
		UpdateMove( LookAtPlayer, false );

		// SEの再生.
		if( m_snd_mgr != null &&
			m_snd_mgr.IsSePlaying( SoundManager.eSound.HUGE_FLAP ) == false ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.HUGE_FLAP );
		}

		// ATK03 loops, so this action ends by reaching its move target and not by its clip.
		if( IsMoveEnd( false ) ) {
			EndBossAct();
			CustomDebug.Log( "UpdateActBoss3_MoveUP" );
		}
	}
	#endregion

	#region 投げ物以外共用関数: 主にアニメーション関連.
	/**
	 * @brief 指定の名前のObjectが無いか?
	 */
	bool IsNoExistObject( string i_name ) {
		GameObject obj = GameObject.Find( i_name );
		if( obj == null ) {
			return true;
		}

		// An object with the name but no ProjectileBase counts as absent.
		return ( obj.GetComponent<ProjectileBase>() == null );
	}

	/**
	 * @brief アニメーションのクロスフェード
	 */
	void AnimationCrossFade( string i_name ) {
		animation.CrossFade( i_name );
		m_current_anim_name = i_name;
	}

	/**
	 * @brief アニメーションの一時停止
	 */
	void AnimationPause() {
		// Acts on the last clip started through AnimationCrossFade; the indexer needs that name to
		// be a registered clip, so it fails while m_current_anim_name is still empty.
		animation[ m_current_anim_name ].speed = 0.0f;
	}

	/**
	 * @brief アニメーションの再開
	 */
	void AnimationResume() {
		animation[ m_current_anim_name ].speed = 1.0f;
	}

	/**
	 * @brief アニメーションは終了したか?
	 */
	bool AnimationIsEnd() {
		// True once the tracked clip has stopped playing, which is how the drop and attack steps
		// move on.
		return ( !is_animation_playing(m_current_anim_name) );
	}

	/**
	 * @brief アニメーションの再生時間
	 */
	float AnimationGetTime() {
		// Returns the time of the tracked clip in seconds, to compare with the Frame2Time
		// constants.
		return GetAnimationTime(m_current_anim_name);
	}
	#endregion


	#region ホールドアイテム生成.
	/**
	 * @brief ホールドアイテムの生成
	 */
	public void GenerateHoldItem(RaidBoss3.Hold i_type) {
		// The hold and release lists for the same type share one generator ID, so held props and
		// thrown props come from the same prefab.
		HoldItemData[] info_list = null;
		Boss3ThrowGenerator.ID id = Boss3ThrowGenerator.ID.Max;

		// アイテム受け取り、GeneratorのID取得.
		switch( i_type ) {
		case RaidBoss3.Hold.Barrel:
			info_list = m_list_hold_barrel;
			id = Boss3ThrowGenerator.ID.Barrel;
			break;

		case RaidBoss3.Hold.Skeleton:
			info_list = m_list_hold_skeleton;
			id = Boss3ThrowGenerator.ID.Skeleton;
			break;

		default:
			return;
		}

		// 良く分からないけど nullチェックしとく.
		if( info_list == null ) {
			return;
		}

		// 生成器取得.
		Boss3ThrowGenerator generator = GameObject.Find( "Boss3ThrowGenerator" ).GetComponent<Boss3ThrowGenerator>();
		ProjectileBase projectile = null;
		GameObject obj = null;

		// ホールドポイント取得(ない場合、nullポイントにポジションをセットする).
		GameObject hold_point = GameObject.Find( "hold-point" );
		if( hold_point == null ) {
			// With no hold-point object, items stay on the boss's own object.
			hold_point = gameObject;
		}

		// 情報リスト分生成、要素数は固定していない事に注意.
		foreach( HoldItemData data in info_list ) {
			// The generated object must carry a ProjectileBase, because the next lines use it
			// without a check.
			obj = generator.Generate( id, data.pos, Quaternion.Euler( data.rot ), data.scale );
			// Every spawned object is recorded so ClearHoldObjList can remove it at release time.
			m_list_hold_obj.Add( obj );	// 配列で持っておく、破棄する為.
			projectile = obj.GetComponent<ProjectileBase>();
			// Held props cannot be broken while the boss carries them.
			projectile.DisableBreak = true;	// 壊れない設定.
			projectile.Stay( hold_point );
		}
	}
	#endregion

	#region リリースアイテム生成.
	/**
	 * @brief リリースアイテムの生成
	 */
	private void GenerateReleaseItem(RaidBoss3.Hold i_type, float i_damage, int i_hp) {
		ReleaseItemData[] info_list = null;
		Boss3ThrowGenerator.ID id = Boss3ThrowGenerator.ID.Max;

		// アイテム受け取り、GeneratorのID取得.
		switch( i_type ) {
		case RaidBoss3.Hold.Barrel:
			info_list = m_list_release_barrel;
			id = Boss3ThrowGenerator.ID.Barrel;
			break;

		case RaidBoss3.Hold.Skeleton:
			info_list = m_list_release_skeleton;
			id = Boss3ThrowGenerator.ID.Skeleton;
			break;

		default:
			return;
		}

		// 良く分からないけど nullチェックしとく.
		if( info_list == null ) {
			return;
		}

		// 生成器取得.
		Boss3ThrowGenerator generator = GameObject.Find( "Boss3ThrowGenerator" ).GetComponent<Boss3ThrowGenerator>();
		// Thrown items must carry ProjectileStraight, because their target, speed and rotation are
		// set through it.
		ProjectileStraight projectile = null;
		GameObject obj = null;

		// リリースポイント取得.
		Transform release_point = GameObject.Find( "hold-point" ).transform;

		// 情報リスト分生成、要素数は固定している事に注意、しないと投げるタイミングがズレる.
		foreach( ReleaseItemData data in info_list ) {
			// 生成位置を算出.
			Vector3 start_pos = release_point.position + data.start_pos;
			// 生成.
			obj = generator.Generate( id, start_pos, Quaternion.Euler( data.start_rot ), data.scale );
			// 直線状弾丸の取得.
			projectile = obj.GetComponent<ProjectileStraight>();

			// ターゲット位置の設定.
			if( data.IsTargetToCamera ) {
				// With TargetDistRange 5 a target lands 0 to 5 units from the camera at any angle
				// around it.
				float distance = Random.Range( 0.0f, TargetDistRange );	// Generatorから範囲内にランダムで飛ばす場合.
				float angle = Random.Range( 0.0f, 360.0f );
				projectile.SetTargetToAroundCamera( distance, angle );
			} else {
				// 初期位置からどの位離れるか?.
				projectile.TargetPos = transform.position + data.target_pos;
			}


			// All stats are set before Throw, so the projectile launches with them.
			projectile.Speed = data.speed;		// 速度の初期設定.
			projectile.PlayerDamage = i_damage;	// プレイヤーに与えるダメージ.
			// The float damage is cast to an int, so 10.0 becomes 10 and any fraction is dropped.
			projectile.AttackPower = (int)i_damage;	// プレイヤーに与えるダメージ.
			projectile.HP = i_hp;				// 体力.
			// 回転する事で軌跡を変える.
			projectile.DeltaRot = Quaternion.Euler( data.delta_rot );

			// プレイヤーに向かって投げる.
			projectile.Throw();
		}
	}
	#endregion

	/**
	 * @brief ホールド用リストのクリア
	 */
	private void ClearHoldObjList() {
		// 安全に行くなら c#の GetComponent<>を呼ぶ前に当然nullチェックしなければいけない.
		if( m_list_hold_obj == null ) return;
		// Each entry is checked on its own, so destroyed or non-projectile objects are skipped,
		// and the list is emptied in every case.
		if( m_list_hold_obj.Count == 0 ) return;

		foreach( GameObject obj in m_list_hold_obj ) {
			if( obj == null ) continue;
			if( obj.GetComponent<ProjectileBase>() == null ) continue;
			// 消える時のみ呼び出す.
			obj.GetComponent<ProjectileBase>().OnDisappear();
		}

		m_list_hold_obj.Clear();
	}

	/**
	 * @brief QTEの被ダメージ時モーション取消の更新処理.
	 */
	public override void OverUpdateQTE()
	{
		switch (m_qte_state)
		{
			case eQTEState.BOSS_START:
				// BOSS_START lasts one update, then becomes BOSS_WAIT, where a hit ends the QTE
				// through OverUpdateDamage.
				m_qte_state = eQTEState.BOSS_WAIT;
				break;
			case eQTEState.BOSS_WAIT:
				break;
			case eQTEState.BOSS_ATTACK:
				// After the resumed ATK02 clip ends, the QTE is closed and the attack act ends.
				if (AnimationIsEnd())
				{
					m_qte_state = eQTEState.WAIT;
					m_is_qte = false;
					EndBossAct();
				}
				break;
			case eQTEState.BOSS_LEAVE:
				if (AnimationIsEnd())
				{
					// Leaving clears the QTE flag but keeps m_qte_state and does not end the act.
					m_is_qte = false;
				}
				break;
			default:
				return;
		}
	}

	/**
	* @brief QTEの被ダメージ時モーション取消の初期処理.
	*/
	public override void OverStopQteBoss(bool i_flag)
	{
		// Only a false flag matters: it switches to BOSS_ATTACK and unfreezes the clip paused in
		// attack step 2.
		if (!i_flag) {
			m_qte_state = eQTEState.BOSS_ATTACK;
			AnimationResume();
		}
	}

	/**
	 * @brief グループ名を小分けして装飾する
	 */
	public string GetGroupNameChildren() {
		ScoreManager scoreData = ScoreManager.GetInstance();
		// Needs a ScoreManager instance, because StageLevel is read directly; level 0 gives "L1".
		string groupName = "L" + (scoreData.StageLevel + 1);
		groupName += "GroupChildren";
		return groupName;
	}
}
