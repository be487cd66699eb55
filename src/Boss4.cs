/*
 * Runs a boss enemy as a set of actions, each an init and update method pair that Awake registers
 * in arrays indexed by eActType, alongside overrides of BossBase members for damage, QTE, down and
 * visibility handling. Awake and Start gather body parts, effect sub-objects, animation clips and
 * per-level stats. Actions then throw rocks or hand projectiles through a shared
 * Boss4ThrowGenerator, or freeze an attack clip and hand the player a QTE. Damage either plays a
 * plain damage clip or, when HP reaches the next threshold built from m_eye_drop_damage_hp_per, an
 * eye sequence in which the eye effect object and its collider replace the base eye. Sub-object
 * visibility is kept in per-member flags so that OverSetVisible can show the whole body again
 * without revealing effects that should stay hidden.
 */
using UnityEngine;

public class Boss4 : BossBase {

	// サブオブジェクト構造体
	protected struct sBossSubObj{
		/// <summary>
		/// Pairs an object with its renderers and a visibility flag. Because this is a struct, a
		/// copy passed to a method does not share b_visible with the member, which is why
		/// SetBossObjVisible matches renderer arrays to write the flag back.
		/// </summary>
		public GameObject instance;
		public SkinnedMeshRenderer[] skin_mesh_renderer;
		public MeshRenderer[] mesh_renderer;
		public bool b_visible;
	}

	/// <summary>
	/// m_start_obj is shown for the intro and the held pre-start pose, m_hand_atk_obj for the
	/// opening of the hand attack, and m_eye_obj replaces m_base_eye_obj during the eye sequence
	/// and the down.
	/// </summary>
	protected sBossSubObj m_start_obj;
	protected sBossSubObj m_hand_atk_obj;
	protected sBossSubObj m_eye_obj;
	/// <summary>
	/// This one has no instance; Awake fills only its renderers, from the jewel node.
	/// </summary>
	protected sBossSubObj m_base_eye_obj;

	/// <summary>
	/// The eye sequence swaps which of these two colliders is enabled, and swaps them back when its
	/// ending clip finishes or fades.
	/// </summary>
	protected Collider m_eye_obj_col;
	protected Collider m_base_eye_obj_col;

	/// <summary>
	/// The shared source of rock and hand projectiles, also asked how many are in flight and how
	/// many hand placement points each side has.
	/// </summary>
	protected Boss4ThrowGenerator m_prj_gen;

	/// <summary>
	/// Set by each QTE attack init, so that OverUpdateQTE and OverStopQteBoss act on whichever
	/// attack clip was frozen.
	/// </summary>
	private string m_qte_atk_anm_name;          // QTE攻撃アニメーション名
	private AnimationState m_qte_atk_anm;       // QTE攻撃アニメーション

	/// <summary>
	/// Clip frame (time × 30) at which the shot loop may fire its next rock.
	/// </summary>
	private float m_next_shot_frame;            // タブレット発射開始予定フレーム

	/// <summary>
	/// Counts the hand projectiles fired in the current hand attack; step 1 moves on once this
	/// reaches m_hand_atk_num.
	/// </summary>
	private int m_cur_hand_atk_num;             // 攻撃回数
	public int m_hand_atk_num = 4;              // 攻撃回数

	/// <summary>
	/// The side to fire next, or ID.Max when neither side has a placement point; the two place
	/// indices cycle separately per side.
	/// </summary>
	private Boss4ThrowGenerator.ID m_hand_attack_id;
	private int m_hand_attack_l_place;
	private int m_hand_attack_r_place;

	/// <summary>
	/// Each entry is a fraction of max HP lost. Entry p becomes the threshold max - (int)(max × p);
	/// for example, max 1000 and 0.25 give 750.
	/// </summary>
	public float[] m_eye_drop_damage_hp_per;    // 目に弾が当たった時に自動ダメージを発生させるHP（％指定）
	public float m_eye_drop_damage_loop_frame_len;  // 目に弾が当たった時に自動ダメージを発生させるアニメのループ時間
	/// <summary>
	/// A value of -1 means no threshold remains.
	/// </summary>
	private int m_eye_drop_damage_hp = -1;            // 目に弾が当たった時に自動ダメージを発生させるHP
	/// <summary>
	/// Index of the entry that produced the current threshold; it only moves forward.
	/// </summary>
	private int m_eye_drop_damage_hp_per_id;          // 目に弾が当たった時に自動ダメージを発生させるHP個数のインデックス
	/// <summary>
	/// 0 is the intro clip, 1 the loop clip and 2 the ending clip; see UpdateEyeDropDamage.
	/// </summary>
	private int m_eye_drop_damage_step;               // 目に弾が当たった時のダメージ演出ステップ
	/// <summary>
	/// True from InitEyeDropDamage until the ending clip finishes. OverUpdateDamage reads it to
	/// choose between the eye sequence and the plain damage wait.
	/// </summary>
	private bool m_b_eye_drop_damage;                 // 目に弾が当たった時のダメージ中
	/// <summary>
	/// Stays false through the pre-start pose so that AfterResume can freeze the start clip again;
	/// InitActBossStart sets it.
	/// </summary>
	private bool m_b_boss_act_started;

	private int m_max_hp;                       // 最大HP
	/// <summary>
	/// Weight of BOSS_EYE_02 on the previous update, used to detect that clip being faded out.
	/// </summary>
	private float m_back_eye_drop_end_anm_weight;// 前回の目に弾が当たったアニメの終了アニメのアニメの割合

	// サウンドマネージャー
	SoundManager m_snd_mgr;
	/// <summary>
	/// One-shot guards so that each timed sound plays once per action; the inits that use them
	/// reset them.
	/// </summary>
	bool m_b_sound_played;
	bool m_b_obj_sound_played;

	// 発射時間（フレーム）
	public float m_shot_frame_len = 150f;
	// 発射間隔
	public float m_shot_interval = 8f;

	// 投擲１のHP
	private int m_throw_hp1;
	// 投擲１のダメージ
	private float m_throw_dmg1 = 1f;
	/// <summary>
	/// Per-level tables. SetBossParam indexes them with StageLevel, so the level must lie in 0 to
	/// 2.
	/// </summary>
	private int[] THROW_HP1 = {
		100,
		240,
		360
	};
	private float[] THROW_DMG1 = {
		3f,
		6f,
		9f
	};

	// 投擲２のHP
	private int m_throw_hp2;
	// 投擲２のダメージ
	private float m_throw_dmg2 = 1f;
	private int[] THROW_HP2 = {
		300,
		600,
		900
	};
	private float[] THROW_DMG2 = {
		5f,
		11f,
		16f
	};

	/// <summary>
	/// Rewards per level, indexed the same way.
	/// </summary>
	private int[] SCORE = {
		16500,
		99000,
		286000,
	};	
	
	private int[] GP = {
		165,
		990,
		2860,
	};	
	
	private int[] EXP = {
		330,
		2720,
		8580,
	};	
	private int[] MONEY = {
		83,
		495,
		1430,
	};	

	/// <summary>
	/// QTE attack power per level, written to AttackPower.
	/// </summary>
	private int[] QTE_ATK = {
		6,
		12,
		18,
	};	
	
	void Awake()
	{
		m_char_ctrl = GetComponent<CharacterController>();

		// Indexed by eActType, so every action used must map below 96.
		m_init_action = new InitializeAction[96];
		m_update_action = new UpDateAction[96];

		m_init_action[(int)eActType.BOSS4_START] = InitActBossStart;
		m_update_action[(int)eActType.BOSS4_START] = UpdateActBossStart;
		m_init_action[(int)eActType.BOSS4_BASE] = InitActBossBase;
		m_update_action[(int)eActType.BOSS4_BASE] = UpdateActBossBase;
		m_init_action[(int)eActType.BOSS4_ATK_00] = InitActBossAtk00;
		m_update_action[(int)eActType.BOSS4_ATK_00] = UpdateActBossAtk00;
		m_init_action[(int)eActType.BOSS4_ATK_01] = InitActBossAtk01;
		m_update_action[(int)eActType.BOSS4_ATK_01] = UpdateActBossAtk01;
		m_init_action[(int)eActType.BOSS4_SHOT] = InitActBossShot;
		m_update_action[(int)eActType.BOSS4_SHOT] = UpdateActBossShot;
		m_init_action[(int)eActType.BOSS4_HAND_ATK] = InitActBossHandAtk;
		m_update_action[(int)eActType.BOSS4_HAND_ATK] = UpdateActBossHandAtk;
		// The pre-start pose has no action of its own in eActType and takes the spare BOSS4_ACT1.
		m_init_action[(int)eActType.BOSS4_ACT1] = InitActBossBeforeStart;
		m_update_action[(int)eActType.BOSS4_ACT1] = UpdateActBossBeforeStart;

		// ボスの身体取得
		Transform []tr = this.GetComponentsInChildren<Transform>();
		Transform boss_tr = null;
		Transform attachment= null;
		m_base_eye_obj.instance = null;
		m_base_eye_obj_col = null;

		// The first pass finds the Boss04 node, and the eye renderers are searched for only
		// beneath it.
		foreach(Transform obj in tr){
			if(obj.name == "Boss04"){
				boss_tr = obj;
				break;
			}
		}

		if(boss_tr != null){
			// 目のアタッチメント取得
			tr = boss_tr.GetComponentsInChildren<Transform>();
			foreach(Transform obj in tr){
				if(obj.name == "jewel"){
					attachment = obj;
					break;
				}
			}
			// スキンメッシュレンダー、メッシュレンダー取得
			if(attachment != null){
				m_base_eye_obj.skin_mesh_renderer = attachment.GetComponentsInChildren<SkinnedMeshRenderer>();
				m_base_eye_obj.mesh_renderer = attachment.GetComponentsInChildren<MeshRenderer>();
				m_base_eye_obj.b_visible = true;
			}
		}

		// ボスの身体取得
		tr = this.GetComponentsInChildren<Transform>();
		// If no Bip01 node exists, boss_tr still holds the Boss04 transform from the first search,
		// so the weak-point search runs under that node instead. If neither node was found, no
		// collider is set.
		foreach(Transform obj in tr){
			if(obj.name == "Bip01"){
				boss_tr = obj;
				break;
			}
		}
		
		if(boss_tr != null){
			// 目のコライダー取得
			Collider []cols = boss_tr.GetComponentsInChildren<Collider>();
			foreach(Collider col in cols){
				if(col.name == "weak-point"){
					m_base_eye_obj_col = col;
					break;
				}
			}
			// The base eye collider starts enabled. InitEyeObj disables the eye object's collider,
			// so the base eye is the active one until the eye sequence begins.
			if(m_base_eye_obj_col != null){
				m_base_eye_obj_col.enabled = true;
			}
		}

		InitStartObj();
		InitHandAtkObj();
		InitEyeObj();

		// These are collected after the Init*Obj calls, so they include the renderers of the
		// sub-objects now parented to this transform. OverSetVisible relies on this.
		m_all_skin_mesh_renderer = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = this.GetComponentsInChildren<MeshRenderer>();

		// ボスアクション実行フラグオフ
		m_b_boss_act_started = false;
	}
	
	// Use this for initialization
	void Start () {
		// The clips are not attached yet, and disabling the component stops Unity from calling its
		// Update until something enables it again.
		animation.Stop();
		enabled = false;
		
		// Each prefab is loaded only to borrow its animation clip, which is then registered on
		// this object's Animation under the name the actions use.
		GameObject []tmp = new GameObject[117];
		tmp[91] = Resources.Load("Common/Model/Boss4/bos4_start") as GameObject;
		tmp[92] = Resources.Load("Common/Model/Boss4/bos4_base") as GameObject;
		tmp[93] = Resources.Load("Common/Model/Boss4/bos4_attack_00") as GameObject;
		tmp[94] = Resources.Load("Common/Model/Boss4/bos4_attack_01") as GameObject;
		tmp[95] = Resources.Load("Common/Model/Boss4/bos4_shot_00") as GameObject;
		tmp[96] = Resources.Load("Common/Model/Boss4/bos4_shot_01") as GameObject;
		tmp[97] = Resources.Load("Common/Model/Boss4/bos4_shot_02") as GameObject;
		tmp[98] = Resources.Load("Common/Model/Boss4/bos4_hand_attack_00") as GameObject;
		tmp[99] = Resources.Load("Common/Model/Boss4/bos4_hand_attack_01") as GameObject;
		tmp[100] = Resources.Load("Common/Model/Boss4/bos4_hand_attack_02") as GameObject;
		tmp[101] = Resources.Load("Common/Model/Boss4/bos4_damage") as GameObject;
		tmp[102] = Resources.Load("Common/Model/Boss4/bos4_QTE_damage") as GameObject;
		tmp[103] = Resources.Load("Common/Model/Boss4/bos4_down") as GameObject;
		tmp[104] = Resources.Load("Common/Model/Boss4/bos4_eye_00") as GameObject;
		tmp[105] = Resources.Load("Common/Model/Boss4/bos4_eye_01") as GameObject;
		tmp[106] = Resources.Load("Common/Model/Boss4/bos4_eye_02") as GameObject;
		
		animation.AddClip(tmp[91].animation.clip, "BOSS_START");
		animation.AddClip(tmp[92].animation.clip, "BOSS_BASE");
		animation.AddClip(tmp[93].animation.clip, "BOSS_ATK_00");
		animation.AddClip(tmp[94].animation.clip, "BOSS_ATK_01");
		animation.AddClip(tmp[95].animation.clip, "BOSS_SHOT_00");
		animation.AddClip(tmp[96].animation.clip, "BOSS_SHOT_01");
		animation.AddClip(tmp[97].animation.clip, "BOSS_SHOT_02");
		animation.AddClip(tmp[98].animation.clip, "BOSS_HAND_ATK_00");
		animation.AddClip(tmp[99].animation.clip, "BOSS_HAND_ATK_01");
		animation.AddClip(tmp[100].animation.clip, "BOSS_HAND_ATK_02");
		animation.AddClip(tmp[101].animation.clip, "BOSS_DAMAGE");
		animation.AddClip(tmp[102].animation.clip, "BOSS_QTE_DAMAGE");
		animation.AddClip(tmp[103].animation.clip, "BOSS_DOWN");
		animation.AddClip(tmp[104].animation.clip, "BOSS_EYE_00");
		animation.AddClip(tmp[105].animation.clip, "BOSS_EYE_01");
		animation.AddClip(tmp[106].animation.clip, "BOSS_EYE_02");

		// ClampForever clips hold their last frame until another clip replaces them. Loop clips
		// repeat until an update crossfades away, and Once clips stop at their end.
		animation["BOSS_START"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_BASE"].wrapMode = WrapMode.Loop;
		animation["BOSS_ATK_00"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_ATK_01"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_SHOT_00"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_SHOT_01"].wrapMode = WrapMode.Loop;
		animation["BOSS_SHOT_02"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_HAND_ATK_00"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_HAND_ATK_01"].wrapMode = WrapMode.Loop;
		animation["BOSS_HAND_ATK_02"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_DAMAGE"].wrapMode = WrapMode.Once;
		animation["BOSS_QTE_DAMAGE"].wrapMode = WrapMode.Once;
		animation["BOSS_DOWN"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_EYE_00"].wrapMode = WrapMode.ClampForever;
		animation["BOSS_EYE_01"].wrapMode = WrapMode.Loop;
		animation["BOSS_EYE_02"].wrapMode = WrapMode.Once;

		// Damage and eye clips sit on layer 2, above the body clips on the default layer 0, so
		// while they play they override the current action's motion without stopping it.
		animation["BOSS_DAMAGE"].layer = 2;
		animation["BOSS_QTE_DAMAGE"].layer = 2;
		animation["BOSS_EYE_00"].layer = 2;
		animation["BOSS_EYE_01"].layer = 2;
		animation["BOSS_EYE_02"].layer = 2;

		m_speed = 0f;
		InitBossCommon();
		ScoreManager sc_mgr = ScoreManager.GetInstance();

		// 最大HP
		m_max_hp = sc_mgr.GetBossMaxHp(sc_mgr.StageNum);

		// 目に弾が当たった時に自動ダメージを発生させるＨＰの初期化
		m_eye_drop_damage_hp_per_id = 0;
		m_eye_drop_damage_hp = -1;
		if(m_eye_drop_damage_hp_per != null){
			int i = m_eye_drop_damage_hp_per_id;
			for(; i < m_eye_drop_damage_hp_per.Length; i++){
				// HPの数値に変換
				int tmp_hp = m_max_hp - (int)((float)m_max_hp * m_eye_drop_damage_hp_per[i]);
				if(tmp_hp < m_hp){
					m_eye_drop_damage_hp = tmp_hp;
					break;
				}
			}
			// The index is left at the matched entry, or at Length when no entry qualified.
			m_eye_drop_damage_hp_per_id = i;
		}
		// 目に弾が当たった時に自動ダメージを発生させるフラグ初期化
		m_b_eye_drop_damage = false;

		m_prj_gen = GameObject.Find("Boss4ThrowGenerator").GetComponent<Boss4ThrowGenerator>();
		m_snd_mgr = SoundManager.GetInstance();
		m_b_sound_played = false;
		m_b_obj_sound_played = false;

		// ボスパラメータセット
		SetBossParam();
	}

	// ボスパラメータセット
	void SetBossParam()
	{
		// The level falls back to 0 without a ScoreManager. At level 1, for example, rocks get 240
		// HP and 6 damage, hand projectiles 600 HP and 11 damage, and QTE attack power is 12.
		int level = 0;
		if(ScoreManager.GetInstance() != null){
			level = ScoreManager.GetInstance().StageLevel;
		}
		m_score = SCORE[level];
		m_money = MONEY[level];
		m_guild_point = GP[level];
		m_exp = EXP[level];

		m_throw_hp1 = THROW_HP1[level];
		m_throw_dmg1 = THROW_DMG1[level];
		m_throw_hp2 = THROW_HP2[level];
		m_throw_dmg2 = THROW_DMG2[level];
		AttackPower = QTE_ATK[level];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// ボス開始
	void InitActBossStart()
	{
		// Damage motion and the character controller stay off until UpdateActBossStart finishes
		// the intro.
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = false;
		
		animation.CrossFade("BOSS_START");
		
		SetBossObjVisible(m_start_obj, true);
		// Rewind then Play restarts the start object's clip from its first frame alongside
		// BOSS_START.
		m_start_obj.instance.animation.Rewind();
		m_start_obj.instance.animation.Play();
		
		m_b_sound_played = false;
		m_b_obj_sound_played = false;

		// This undoes the zero speed that the pre-start pose sets.
		animation["BOSS_START"].speed = 1.0f;

		// From here on, AfterResume no longer freezes BOSS_START.
		m_b_boss_act_started = true;
	}
	
	void UpdateActBossStart()
	{
		// サウンドの再生タイミング
		if(m_snd_mgr != null){
			// Sounds are keyed to clip time in seconds: the collapse at 3 s and the roar at 7 s.
			// The flags keep each sound to one play.
			if(!m_b_sound_played && animation["BOSS_START"].time >= 7f){
				m_snd_mgr.PlaySe(SoundManager.eSound.GOLEM_ROAR);
				m_b_sound_played = true;
			}
			if(!m_b_obj_sound_played && animation["BOSS_START"].time >= 3f){
				m_snd_mgr.PlaySe(SoundManager.eSound.ROCK_COLLAPSE);
				m_b_obj_sound_played = true;
			}
		}

		// アニメーション終了待ち
		if(is_animation_playing("BOSS_START") == false){
			animation.CrossFade("BOSS_BASE");
			if(m_start_obj.instance.animation.isPlaying == false){
				SetBossObjVisible(m_start_obj, false);
				m_start_obj.instance.animation.Stop();
				
				IsPlayDamageMotion = true;
				m_char_ctrl.enabled = true;
				
				EndBossAct();
			}
		}
	}
	
	// ベースモーション
	void InitActBossBase()
	{
		animation.CrossFade("BOSS_BASE");
	}
	
	void UpdateActBossBase()
	{
		// The base pose idles until IsActEnd is set.
		if(IsActEnd == true){
			EndBossAct();
		}
	}
	
	// 攻撃１
	void InitActBossAtk00()
	{
		m_step = 0;
		
		m_qte_atk_anm_name = "BOSS_ATK_00";
		
		animation.CrossFade(m_qte_atk_anm_name);
		
		// QTE攻撃アニメーション取得
		m_qte_atk_anm = animation[m_qte_atk_anm_name];
		m_qte_atk_anm.speed = 1f;
		
		// 移動用位置記録用
		m_tmp = transform.position;
		IsTargetPos = false;
		
		// タイマー初期化
		m_timer = 0f;
	}
	
	void UpdateActBossAtk00()
	{
		switch(m_step){
		case 0:
			// Clip time × 30 gives frames at 30 per second. At frame 20 the clip is frozen and its
			// time is pinned to exactly 20/30 s (about 0.667 s), so a frame that overshoots is
			// pulled back to the same pose.
			if(m_qte_atk_anm.time * 30f >= 20f){
				// アンビルの攻撃モーション用進行を一旦止める
				m_qte_atk_anm.speed = 0f;
				m_qte_atk_anm.time = 20f / 30f;
				
				// ステップ更新
				m_step++;
				m_timer = 0f;
				
				// プレイヤーに反撃を促す
				PlayerController player_ctrl = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
				EnemyController enemy_ctrl = GetComponent("EnemyController") as EnemyController;
				player_ctrl.EventStartQte(enemy_ctrl);
			}
			break;
		case 1:
			// m_is_qte goes false in OverUpdateQTE once the resumed attack clip ends, or in
			// OverUpdateDamage when a reaction during the wait ends the QTE.
			if(m_is_qte == false){
				animation.CrossFade("BOSS_BASE");
				EndBossAct();
			}
			break;
		}
	}
	// 攻撃２
	void InitActBossAtk01()
	{
		m_step = 0;
		
		m_qte_atk_anm_name = "BOSS_ATK_01";
		
		animation.CrossFade(m_qte_atk_anm_name);
		
		// QTE攻撃アニメーション取得
		m_qte_atk_anm = animation[m_qte_atk_anm_name];
		m_qte_atk_anm.speed = 1f;
		
		// 移動用位置記録用
		m_tmp = transform.position;
		IsTargetPos = false;
		
		// タイマー初期化
		m_timer = 0f;
	}
	
	void UpdateActBossAtk01()
	{
		switch(m_step){
		case 0:
			// Same as attack 1, but frozen at frame 30, which is 1.0 s.
			if(m_qte_atk_anm.time * 30f >= 30f){
				// アンビルの攻撃モーション用進行を一旦止める
				m_qte_atk_anm.speed = 0f;
				m_qte_atk_anm.time = 30f / 30f;
				
				// ステップ更新
				m_step++;
				m_timer = 0f;
				
				// プレイヤーに反撃を促す
				PlayerController player_ctrl = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
				EnemyController enemy_ctrl = GetComponent("EnemyController") as EnemyController;
				player_ctrl.EventStartQte(enemy_ctrl);
			}
			break;
		case 1:
			if(m_is_qte == false){
				animation.CrossFade("BOSS_BASE");
				EndBossAct();
			}
			break;
		}
	}

	// 岩を発射する攻撃
	void InitActBossShot()
	{
		// ステップ初期化
		m_step = 0;

		// 片手モーションに移行
		animation.CrossFade("BOSS_SHOT_00");

		// Zero lets the first rock fire on the first frame of the loop.
		m_next_shot_frame = 0;

		// 移動用位置記録用
		m_tmp = transform.position;
		IsTargetPos = false;
	}

	void UpdateActBossShot()
	{
		float current_frame;

		switch(m_step){
		case 0:
			// Step 0 waits out the one-hand wind-up clip.
			if(is_animation_playing("BOSS_SHOT_00") == false){
				// ステップを更新
				m_step++;
				m_timer = 0f;

				m_next_shot_frame = 0;
				
				// 岩を３つ投げるモーションに移行
				animation.CrossFade("BOSS_SHOT_01");
			}
			break;
		case 1:
			// Frame count of the looping throw clip.
			current_frame = animation["BOSS_SHOT_01"].time * 30f;
			// Past m_shot_frame_len, the action waits until IsRockUse is false before playing the
			// two-hand ending. Before that point, a rock is fired whenever the generator is not
			// fully used and the frame has reached m_next_shot_frame.
			if(current_frame >= m_shot_frame_len){
			 	if(m_prj_gen.IsRockUse() == false){
					m_step++;
					m_timer = 0f;
					
					// 両手モーションに移行
					animation.CrossFade("BOSS_SHOT_02");
				}
			}
			else{
				if(m_prj_gen.IsAllRockUse() == false
				   &&
				   current_frame >= m_next_shot_frame){
					ReqShotRock(m_throw_dmg1, m_throw_hp1);
					// Spacing is measured from the frame that actually fired. With the defaults
					// 150 and 8, shots are at least 8 frames apart, so at most 19 rocks are thrown
					// (frames 0, 8, …, 144). The schedule advances even if ReqShotRock returns
					// false.
					m_next_shot_frame = current_frame + m_shot_interval;
				}
			}
			break;
		case 2:
			if(is_animation_playing("BOSS_SHOT_02") == false){
				// ベースアニメ再生
				animation.CrossFade("BOSS_BASE");
				
				// ボスアクション終了
				EndBossAct();
			}
			break;
		}
	}

	// 手で攻撃する行動
	void InitActBossHandAtk()
	{
		// ステップ初期化
		m_step = 0;

		// アニメーション遷移、各種初期処理
		animation.CrossFade("BOSS_HAND_ATK_00");
		// Starts on the left hand if it has any placement point, otherwise on the right; ID.Max
		// marks that neither side has one.
		if(m_prj_gen.GetPlaceNum(Boss4ThrowGenerator.ID.Hand_L) > 0){
			m_hand_attack_id = Boss4ThrowGenerator.ID.Hand_L;
		}
		else if(m_prj_gen.GetPlaceNum(Boss4ThrowGenerator.ID.Hand_R) > 0){
			m_hand_attack_id = Boss4ThrowGenerator.ID.Hand_R;
		}
		else{
			m_hand_attack_id = Boss4ThrowGenerator.ID.Max;
		}
		m_hand_attack_l_place = 0;
		m_hand_attack_r_place = 0;
		m_cur_hand_atk_num = 0;

		// エフェクト表示
		SetBossObjVisible(m_hand_atk_obj, true);
		// The hand effect plays from its start, and step 0 hides it again once its animation has
		// stopped.
		m_hand_atk_obj.instance.animation.Rewind();
		m_hand_atk_obj.instance.animation.Play();

		// 移動用位置記録用
		m_tmp = transform.position;
		IsTargetPos = false;

		// タイマー初期化
		m_timer = 0f;

		// サウンドフラグ初期化
		m_b_sound_played = false;
	}

	// 手で攻撃する行動
	void UpdateActBossHandAtk()
	{
		switch(m_step){
		case 0:
			// 開始時のサウンド
			if(m_snd_mgr != null){
				// 25/30 s is frame 25 of the opening clip.
				if(!m_b_sound_played && animation["BOSS_HAND_ATK_00"].time >= (25f / 30f)){
					m_snd_mgr.PlaySe(SoundManager.eSound.ROCK_COLLAPSE);
					m_b_sound_played = true;
				}
			}

			// 開始モーションののち攻撃ループモーションに移行する
			if(is_animation_playing("BOSS_HAND_ATK_00") == false){
				animation.CrossFade("BOSS_HAND_ATK_01");
				if(m_hand_atk_obj.instance.animation.isPlaying == false){
					// ステップを更新
					m_step++;
					m_timer = 0f;

					// 手のエフェクトを消す
					SetBossObjVisible(m_hand_atk_obj, false);
					m_hand_atk_obj.instance.animation.Stop();
				}
			}
			break;
		case 1:
			// Once the quota is reached, the ending clip waits until neither side's projectile is
			// still in use.
			if(m_cur_hand_atk_num >= m_hand_atk_num){
				// 岩が発射中でない and 岩を投げ中でないなら
				if(m_prj_gen.IsUse(Boss4ThrowGenerator.ID.Hand_L) == false
				   &&
				  // 岩を投げ中でないなら
				  m_prj_gen.IsUse(Boss4ThrowGenerator.ID.Hand_R) == false){
					// 終了モーションに移行
					m_step++;
					m_timer = 0f;
					animation.CrossFade("BOSS_HAND_ATK_02");
				}
			}
			else{
				// A new projectile is fired only when neither side has one in use, so the attacks
				// come one at a time.
				if(m_prj_gen.IsUse(Boss4ThrowGenerator.ID.Hand_L) == false
				   &&
				   // 岩を投げ中でないなら
				   m_prj_gen.IsUse(Boss4ThrowGenerator.ID.Hand_R) == false){
					// With no placement point on either side, nothing is fired and
					// m_cur_hand_atk_num does not grow.
					if(m_hand_attack_id == Boss4ThrowGenerator.ID.Max){
						break;	// 設置場所がないので何もしない
					}

					int place;
					if(m_hand_attack_id == Boss4ThrowGenerator.ID.Hand_L){
						place = m_hand_attack_l_place;
					}
					else{
						place = m_hand_attack_r_place;
					}
					// On failure nothing changes, and the same side and place are tried again on a
					// later frame.
					if(ReqHandAttack(m_hand_attack_id, place, m_throw_dmg2, m_throw_hp2)){
						m_cur_hand_atk_num++;
						// After a success, the side alternates if the other side has points, and
						// the used side's place index advances and wraps at its point count.
						// Example: with 2 left and 3 right points and 4 attacks, the order is L0,
						// R0, L1, R1. With no right points, every attack stays on the left: L0,
						// L1, L0, L1.
						if(m_hand_attack_id == Boss4ThrowGenerator.ID.Hand_L){
							if(m_prj_gen.GetPlaceNum(Boss4ThrowGenerator.ID.Hand_R) > 0){
								m_hand_attack_id = Boss4ThrowGenerator.ID.Hand_R;
							}
							
							m_hand_attack_l_place++;
							if(m_hand_attack_l_place >= m_prj_gen.GetPlaceNum(Boss4ThrowGenerator.ID.Hand_L))
								   {
								m_hand_attack_l_place = 0;
							}
						}
					   	else if(m_hand_attack_id == Boss4ThrowGenerator.ID.Hand_R)
					   	{
							if(m_prj_gen.GetPlaceNum(Boss4ThrowGenerator.ID.Hand_L) > 0){
								m_hand_attack_id = Boss4ThrowGenerator.ID.Hand_L;
							}

						   	m_hand_attack_r_place++;
						   	if(m_hand_attack_r_place >= m_prj_gen.GetPlaceNum(Boss4ThrowGenerator.ID.Hand_R))
						   {
							   m_hand_attack_r_place = 0;
						   }
						}
					}
				}
			}
			break;
		case 2:
			if(is_animation_playing("BOSS_HAND_ATK_02") == false){
				// ベースアニメ再生
				animation.CrossFade("BOSS_BASE");
				
				// ボスアクション終了
				EndBossAct();
			}
			break;
		}
	}

	// ダメージ初期化
	public override void InitDamage()
	{
		// HP at or below the current threshold (for example 750) makes the eye sequence replace
		// the plain damage clip. With the threshold at -1, this holds only if HP is -1 or lower.
		bool b_eye_drop_damage = false;
		// 目に弾が当たったダメージのＨＰ以下なら目に弾が当たったダメージ演出を初期化する
		if(m_hp <= m_eye_drop_damage_hp) {
			b_eye_drop_damage = true;
		}

		// InitDamage clears this after starting a clip, and OverUpdateDamage sets it again when
		// the reaction ends, so hits during a reaction do not start another clip.
		if(IsPlayDamageMotion){
			if(b_eye_drop_damage){
				// During the QTE wait, the frozen attack clip is first faded into BOSS_BASE on the
				// lower layer, and then the layer-2 clip plays over it.
				if(m_is_qte && m_qte_state == eQTEState.BOSS_WAIT){
					// クロスフェード
					animation.CrossFade("BOSS_BASE", DMG_ANM_CF_TIME);
				}
				InitEyeDropDamage();
			}
			else {
				if(m_is_qte && m_qte_state == eQTEState.BOSS_WAIT){
					// クロスフェード
					animation.CrossFade("BOSS_BASE", DMG_ANM_CF_TIME);
					
					// QTE演出ダメージアニメ
					animation.CrossFade("BOSS_QTE_DAMAGE", DMG_ANM_CF_TIME);
				}
				else
				if(m_hp <= m_damege_hp){
					// クロスフェード
					animation.CrossFade("BOSS_DAMAGE", DMG_ANM_CF_TIME);
				}
			}
			IsPlayDamageMotion = false;
		}
		
		UpdateDamageMotionHp();

		// 目に弾が当たった時に自動ダメージを発生させるＨＰを更新
		if(b_eye_drop_damage){
			m_eye_drop_damage_hp_per_id++;
			m_eye_drop_damage_hp = -1;
			if(m_eye_drop_damage_hp_per != null){
				int i = m_eye_drop_damage_hp_per_id;
				for(; i < m_eye_drop_damage_hp_per.Length; i++){
					// HPの数値に変換
					int tmp_hp = m_max_hp - (int)((float)m_max_hp * m_eye_drop_damage_hp_per[i]);
					if(tmp_hp < m_hp){
						m_eye_drop_damage_hp = tmp_hp;
						break;
					}
				}
				m_eye_drop_damage_hp_per_id = i;
			}
		}
	}	

	// ダメージ更新
	public override bool UpdateDamage()
	{
		bool b_end = false;

		// Returns true once the damage clip matching the current QTE state is no longer playing.
		if(m_is_qte && m_qte_state == eQTEState.BOSS_WAIT){
			// アニメーション終了待ち
			if(is_animation_playing("BOSS_QTE_DAMAGE") == false){
				b_end = true;
			}
		}
		else{
			// アニメーション終了待ち
			if(is_animation_playing("BOSS_DAMAGE") == false){
				b_end = true;
			}
		}

		return b_end;
	}

	// 目に弾を当たった時に自動ダメージを発生させる初期化
	void InitEyeDropDamage()
	{
		// A hit while the sequence runs does not restart it, though InitDamage still advances the
		// threshold.
		if(m_b_eye_drop_damage) return;
			
		// 目に弾が当たったアニメ再生
		string anm_name = "BOSS_EYE_00";

		// クロスフェード
		animation.CrossFade(anm_name);

		// 部位の切り替え
		SetBossObjVisible(m_eye_obj, true);
		SetBossObjVisible(m_base_eye_obj, false);

		// 目のエフェクト
		m_eye_obj.instance.animation.CrossFade(anm_name);

		m_eye_obj_col.enabled = true;
		m_base_eye_obj_col.enabled = false;

		m_eye_drop_damage_step = 0;
		m_b_eye_drop_damage = true;
	}

	// 目に弾が当たった時に自動ダメージを発生させる更新
	void UpdateEyeDropDamage()
	{
		if(!m_b_eye_drop_damage) return;

		// Three steps: the intro clip until it ends, then the loop clip for
		// m_eye_drop_damage_loop_frame_len frames of clip time × 30, then the ending clip.
		switch(m_eye_drop_damage_step){
		case 0:
			string anm_name = "BOSS_EYE_00";
			// アニメーション終了待ち
			if(is_animation_playing(anm_name) == false){
				// 目に弾が当たった時に自動ダメージを発生させるステップ更新
				m_eye_drop_damage_step++;
				
				anm_name = "BOSS_EYE_01";
				
				// ループアニメ再生
				animation.CrossFade(anm_name);
				// 目のエフェクト
				m_eye_obj.instance.animation.CrossFade(anm_name);
			}
			
			break;
		case 1:
			// ループアニメのフレームを数える
			string anm_name1 = "BOSS_EYE_01";
			AnimationState anm_ste1 = animation[anm_name1];
			
			// For example, a length of 60 keeps the loop running for 2 s of clip time.
			if(anm_ste1.time * 30f >= m_eye_drop_damage_loop_frame_len){
				// 目に弾が当たったら自動でダメージを受ける行動を実行
				m_eye_drop_damage_step++;
				
				// エンディングモーションに移行
				anm_name1 = "BOSS_EYE_02";
				
				animation.CrossFade(anm_name1);
				
				// 目のエフェクト
				m_eye_obj.instance.animation.CrossFade(anm_name1);
				
				// エンディングのアニメーションのアニメの割合を記録する
				m_back_eye_drop_end_anm_weight = animation[anm_name1].weight;
			}
			break;
		case 2:
			string anm_name2 = "BOSS_EYE_02";
			AnimationState anm_ste2 = animation[anm_name2];
			bool b_switching = false;

			// アニメーション終了待ち
			if(is_animation_playing(anm_name2) == false){
				if(anm_ste2 != null){
					anm_ste2.weight = 0f;
				}
				animation.Stop(anm_name2);
				b_switching = true;
				
				m_b_eye_drop_damage = false;
			}
			else{
				// アニメーションのアニメの割合が減少したなら
				if(anm_ste2 != null){
					// While the clip still plays, a weight below 1 that has fallen since the last
					// update means another crossfade is fading it out, and the parts are switched
					// back early.
					if(anm_ste2.weight < 1f
					   &&
					   (anm_ste2.weight < m_back_eye_drop_end_anm_weight))
					{
						b_switching = true;
					}
					
					// 終了アニメの割合を記録する
					m_back_eye_drop_end_anm_weight = anm_ste2.weight;
				}
			}

			// 部位の切り替え
			if(b_switching
			   &&
			   m_eye_obj_col.enabled)
			{
				// 目に当たったアニメーション消す
				m_eye_obj.instance.animation.Stop();
				SetBossObjVisible(m_eye_obj, false);
				SetBossObjVisible(m_base_eye_obj, true);
				m_eye_obj_col.enabled = false;
				m_base_eye_obj_col.enabled = true;
			}
			
			break;
		}
	}

	// ボス前演出開始
	void InitActBossBeforeStart()
	{
		// Shows the start object and holds BOSS_START frozen at speed 0. m_b_boss_act_started
		// stays false, so AfterResume keeps the clip frozen.
		IsPlayDamageMotion = false;
		m_char_ctrl.enabled = false;
		
		animation.CrossFade("BOSS_START");
		
		SetBossObjVisible(m_start_obj, true);
		
		m_b_sound_played = false;
		m_b_obj_sound_played = false;
		
		animation["BOSS_START"].speed = 0f;
	}
	
	void UpdateActBossBeforeStart()
	{
		if(IsActEnd == true){
			EndBossAct();
		}
	}

	// ボスのアクション開始オブジェクトの初期化
	void InitStartObj()
	{
		// A local copy is filled and assigned to the member only at the end; if instantiation
		// fails, the member keeps a null instance. The SetBossObjVisible call below runs before
		// the member holds these renderers, so no member flag matches, which is why b_visible is
		// set directly.
		sBossSubObj tmp;
		GameObject asset_obj = Resources.Load("Common/Enemy/bos4_start_obj") as GameObject;

		tmp.instance = GameObject.Instantiate(asset_obj,
		                               transform.position,
		                               transform.rotation) as GameObject;
		if(tmp.instance == null){
			m_start_obj.instance = null;
			return;
		}
		
		// スケールが初期化時になかったら、それを入れる
		Vector3 scale = tmp.instance.transform.localScale;
		tmp.instance.transform.parent = transform;
		tmp.instance.transform.localScale = scale;
		
		tmp.instance.animation.Stop();
		
		tmp.skin_mesh_renderer = tmp.instance.GetComponentsInChildren<SkinnedMeshRenderer>();
		tmp.mesh_renderer = tmp.instance.GetComponentsInChildren<MeshRenderer>();
		
		tmp.b_visible = false;
		SetBossObjVisible(tmp, false);
		
		m_start_obj = tmp;
	}

	// ボスの攻撃で手で殴る攻撃オブジェクトの初期化
	void InitHandAtkObj()
	{
		// Same steps as InitStartObj, for the hand attack effect.
		sBossSubObj tmp;
		GameObject asset_obj = Resources.Load("Common/Enemy/bos4_hand_attack_00_obj") as GameObject;
		
		tmp.instance = GameObject.Instantiate(asset_obj,
		                                                    transform.position,
		                                                    transform.rotation) as GameObject;
		if(tmp.instance == null){
			m_hand_atk_obj.instance = null;
			return;
		}
		
		// スケールが初期化時になかったら、それを入れる
		Vector3 scale = tmp.instance.transform.localScale;
		tmp.instance.transform.parent = transform;
		tmp.instance.transform.localScale = scale;
		
		tmp.instance.animation.Stop();
		
		tmp.skin_mesh_renderer = tmp.instance.GetComponentsInChildren<SkinnedMeshRenderer>();
		tmp.mesh_renderer = tmp.instance.GetComponentsInChildren<MeshRenderer>();
		
		tmp.b_visible = false;
		SetBossObjVisible(tmp, false);
		
		m_hand_atk_obj = tmp;
	}

	// ボスの攻撃で目で攻撃する攻撃オブジェクトの初期化
	void InitEyeObj()
	{
		sBossSubObj tmp;
		GameObject asset_obj = Resources.Load("Common/Enemy/bos4_eye_00_obj") as GameObject;
		
		tmp.instance = GameObject.Instantiate(asset_obj,
		                                                    transform.position,
		                                                    transform.rotation) as GameObject;
		if(tmp.instance == null){
			m_eye_obj.instance = null;
			return;
		}
		
		// スケールが初期化時になかったら、それを入れる
		Vector3 scale = tmp.instance.transform.localScale;
		tmp.instance.transform.parent = transform;
		tmp.instance.transform.localScale = scale;
		tmp.b_visible = false;
		
		// アニメーションの追加
		GameObject []tmp_anm = new GameObject[4];
		tmp_anm[0] = Resources.Load("Common/Model/Boss4/bos4_eye_00_obj") as GameObject;
		tmp_anm[1] = Resources.Load("Common/Model/Boss4/bos4_eye_01_obj") as GameObject;
		tmp_anm[2] = Resources.Load("Common/Model/Boss4/bos4_eye_02_obj") as GameObject;
		tmp_anm[3] = Resources.Load("Common/Model/Boss4/bos4_down_obj") as GameObject;
		tmp.instance.animation.AddClip(tmp_anm[0].animation.clip, "BOSS_EYE_00");
		tmp.instance.animation.AddClip(tmp_anm[1].animation.clip, "BOSS_EYE_01");
		tmp.instance.animation.AddClip(tmp_anm[2].animation.clip, "BOSS_EYE_02");
		tmp.instance.animation.AddClip(tmp_anm[3].animation.clip, "BOSS_DOWN");
		
		tmp.instance.animation["BOSS_EYE_00"].wrapMode = WrapMode.ClampForever;
		tmp.instance.animation["BOSS_EYE_01"].wrapMode = WrapMode.Loop;
		tmp.instance.animation["BOSS_EYE_02"].wrapMode = WrapMode.Once;
		tmp.instance.animation["BOSS_DOWN"].wrapMode = WrapMode.ClampForever;
		
		tmp.instance.animation.Stop();
		
		tmp.skin_mesh_renderer = tmp.instance.GetComponentsInChildren<SkinnedMeshRenderer>();
		tmp.mesh_renderer = tmp.instance.GetComponentsInChildren<MeshRenderer>();
		SetBossObjVisible(tmp, false);
		
		m_eye_obj = tmp;
		
		// 目のコライダー取得
		m_eye_obj_col = m_eye_obj.instance.GetComponentInChildren<Collider>();
		 if(m_eye_obj_col != null){
			m_eye_obj_col.enabled = false;
		 }
	}

	// ボスの指定オブジェクトに対しての可視不可視処理
	void SetBossObjVisible(sBossSubObj io_obj, bool i_b_visible)
	{
		// Only the copy's flag changes here. Below, the member whose skinned renderer array is the
		// same reference gets its flag set.
		io_obj.b_visible = i_b_visible;
		// 値渡しのため、対応するメンバーの可視フラグも更新する
		if(io_obj.skin_mesh_renderer != null){
			if(io_obj.skin_mesh_renderer == m_start_obj.skin_mesh_renderer) m_start_obj.b_visible = i_b_visible;
			if(io_obj.skin_mesh_renderer == m_hand_atk_obj.skin_mesh_renderer) m_hand_atk_obj.b_visible = i_b_visible;
			if(io_obj.skin_mesh_renderer == m_eye_obj.skin_mesh_renderer) m_eye_obj.b_visible = i_b_visible;
			if(io_obj.skin_mesh_renderer == m_base_eye_obj.skin_mesh_renderer) m_base_eye_obj.b_visible = i_b_visible;
		}

		// スキンメッシュのレンダー有効無効
		foreach(SkinnedMeshRenderer skin_mesh_renderer in io_obj.skin_mesh_renderer){
			skin_mesh_renderer.enabled = i_b_visible;
		}
		// メッシュのレンダー有効無効
		foreach(MeshRenderer mesh_renderer in io_obj.mesh_renderer){
			mesh_renderer.enabled = i_b_visible;
		}
	}

	// ボスの見死切り替え
	public override void OverSetVisible(bool i_b_visible)
	{
		// Showing enables every renderer of the boss, sub-objects included, then hides again each
		// sub-object whose flag is false. Hiding disables everything without touching the flags,
		// so the next show restores the same set of effects.
		m_b_visible = i_b_visible;
		
		if(i_b_visible){
			// スキンメッシュレンダー有効無効
			foreach(SkinnedMeshRenderer skin_mesh_renderer in m_all_skin_mesh_renderer){
				skin_mesh_renderer.enabled = i_b_visible;
			}
			// メッシュレンダー有効無効
			foreach(MeshRenderer mesh_renderer in m_all_mesh_renderer){
				mesh_renderer.enabled = i_b_visible;
			}

			// ボスのエフェクトも可視化処理を行う
			if(m_start_obj.b_visible == false){
				SetBossObjVisible(m_start_obj, false);
			}
			if(m_hand_atk_obj.b_visible == false){
				SetBossObjVisible(m_hand_atk_obj, false);
			}
			if(m_eye_obj.b_visible == false){
				SetBossObjVisible(m_eye_obj, false);
			}
			if(m_base_eye_obj.b_visible == false){
				SetBossObjVisible(m_base_eye_obj, false);
			}
		}
		else{
			// スキンメッシュレンダー有効無効
			foreach(SkinnedMeshRenderer skin_mesh_renderer in m_all_skin_mesh_renderer){
				skin_mesh_renderer.enabled = i_b_visible;
			}
			// メッシュレンダー有効無効
			foreach(MeshRenderer mesh_renderer in m_all_mesh_renderer){
				mesh_renderer.enabled = i_b_visible;
			}
		}
	}

	// ステージコントローラーの取得
	protected override StageSceneController GetStageSceneCtrl()
	{
		// The stage controller is found on the GameSystem object.
		return GameObject.Find("GameSystem").GetComponent<Boss4StageSceneController>();
	}
	
	// QTE時オーバーライド更新
	public override void OverUpdateQTE()
	{
		// step遷移
		if(m_qte_state == eQTEState.BOSS_START){
			// The first call in BOSS_START moves straight to BOSS_WAIT. The wait lasts until
			// OverStopQteBoss switches to BOSS_ATTACK or a damage reaction ends the QTE.
			m_qte_state = eQTEState.BOSS_WAIT;
		}
		else
		if(m_qte_state == eQTEState.BOSS_WAIT){
		}
		else
		if(m_qte_state == eQTEState.BOSS_ATTACK){
			// 攻撃アニメーション終了待ち
			if(is_animation_playing(m_qte_atk_anm_name) == false){
				animation.CrossFade("BOSS_BASE");
				m_is_qte = false;
			}
		}
		else{
			// Any other state ends the QTE at once.
			m_is_qte = false;
		}
	}
	
	// オーバーライドQTE中断
	public override void OverStopQteBoss(bool i_flag)
	{
		// Only a false flag resumes the frozen attack clip at normal speed, plays the strike sound
		// and moves to BOSS_ATTACK; a true flag changes nothing here.
		if(i_flag == false){
			if(m_qte_atk_anm != null)
				m_qte_atk_anm.speed = 1f;

			// サウンドマネージャがあったなら
			if(m_snd_mgr != null){
				m_snd_mgr.PlaySe(SoundManager.eSound.ROCK_STRIKE);
			}
			m_qte_state = eQTEState.BOSS_ATTACK;
		}
	}

	// 岩の発射
	bool ReqShotRock(float i_damage, int i_hp)
	{
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.one;
		
		// ノードから位置座標を求める
		Matrix4x4 tmp_mtx = Matrix4x4.identity;
		// The TRS matrix maps the local point (0, 0.5, 0) into world space using the boss's
		// position, rotation and scale. With no rotation and scale 2, for example, the spawn point
		// is 1 unit above the boss origin.
		tmp_mtx.SetTRS(this.transform.position, transform.rotation, this.transform.lossyScale);
		pos = tmp_mtx.MultiplyPoint(new Vector3(0f, 0.5f, 0f));

		// 発射する
		GameObject tmp = m_prj_gen.GenerateRock(pos,
		                                      transform.rotation,
		                                      scale);
		// Returns false when the generator has no rock to give.
		if(tmp == null){
			return false;
		}
		Boss4RockThrow tmp_ctrl = tmp.GetComponent<Boss4RockThrow>();
		
		// 岩の大きさを設定
		scale.x = tmp_ctrl.Scale.x * transform.lossyScale.x;
		scale.y = tmp_ctrl.Scale.y * transform.lossyScale.y;
		scale.z = tmp_ctrl.Scale.z * transform.lossyScale.z;
		tmp_ctrl.Scale = scale;

		float rad = 0;
		float rate = 0;
		// tmp_max_x bounds the vertical offset and tmp_max_y the sideways one, and both grow with
		// the rock's y scale. A y scale of 1 gives a vertical bound of 0.4.
		float tmp_max_x = 0.3f + 0.1f * scale.y;
		float tmp_max_y = 0.5f + DMG_ANM_CF_TIME * scale.y;
		float cur_x = 0;
		float cur_y = 0;
		float cur_y_min = -0.2f;
		Vector3 tmp_vec;
		Vector3 tmp_vec2;
		Vector3 v_tmp;
		Vector3 target_pos;	// 目標位置

		// 岩からプレイヤーへのベクトルの取得
		tmp_vec = Camera.mainCamera.transform.position - tmp_ctrl.transform.position;
		// 高さの消去
		tmp_vec.y = 0;
		// 正規化
		tmp_vec.Normalize();
		// その正規化したベクトルに直行するベクトル作成
		tmp_vec2 = Vector3.Cross(tmp_vec, new Vector3(0f, 1f, 0f));

		// ランダム値決定
		rad = UnityEngine.Random.Range(0f, Mathf.PI * 2);
		// A random angle and radius fraction pick a point inside an ellipse: the sine scales the
		// vertical offset and the cosine the sideways one, measured along the horizontal axis
		// perpendicular to the camera direction. Example: angle π/2 and rate 1 give the full
		// vertical bound and no sideways offset.
		rate = UnityEngine.Random.value;
			
		// 発射位置とターゲット位置の決定
		cur_x = tmp_max_x * Mathf.Sin(rad) * rate;
		cur_y = tmp_max_y * Mathf.Cos(rad) * rate;
			
		// The vertical offset is clamped at -0.2, so the target never sits more than 0.2 below its
		// base height.
		if(cur_x < cur_y_min){
			cur_x = cur_y_min;
		}
		
		v_tmp = tmp_vec2 * cur_y;

		target_pos.x = Camera.mainCamera.transform.position.x + v_tmp.x;
		// The base height is the higher of the camera and the spawn point, so a rock spawned above
		// the camera aims at its own spawn height plus the offset.
		if(Camera.mainCamera.transform.position.y < pos.y){
			target_pos.y = pos.y + cur_x;
		}
		else{
			target_pos.y = Camera.mainCamera.transform.position.y + cur_x;
		}
		target_pos.z = Camera.mainCamera.transform.position.z + v_tmp.z;
			
		tmp_ctrl.TargetPos = target_pos;
			
		// 飛行中の回転を設定
		tmp_vec = tmp_ctrl.TargetPos - tmp_ctrl.transform.position;
		// The spin axis is horizontal and perpendicular to the flight direction. The angle is -100
		// times the rock's Speed, in the degrees that Quaternion.AngleAxis takes.
		target_pos = Vector3.Cross(tmp_vec, new Vector3(0f, 1f, 0f));
		Quaternion tmp_qrn = Quaternion.AngleAxis(-100 * tmp_ctrl.Speed, target_pos);
		tmp_ctrl.DeltaRot = tmp_qrn;
			
		tmp_ctrl.PlayerDamage = i_damage;
		// Damage goes in as a float and, truncated, as AttackPower; level 2 rocks get 9 for both.
		tmp_ctrl.AttackPower = (int)i_damage;
		tmp_ctrl.HP = i_hp;
			
		tmp_ctrl.Throw();
			
		// 初期化時からループで回す
		Animation []anm = tmp_ctrl.GetComponentsInChildren<Animation>();
		foreach(Animation tmp_anm in anm){
			tmp_anm.wrapMode = WrapMode.Loop;
		}

		if(m_snd_mgr != null){
			m_snd_mgr.PlaySe(SoundManager.eSound.ROCK_ATTACK);
		}

		return true;
	}

	// 手で攻撃する
	bool ReqHandAttack(Boss4ThrowGenerator.ID i_hand_id, int i_place, float i_damage, int i_hp)
	{
		Vector3 tmp_vec = Vector3.zero;
		Vector3 tmp_scl = Vector3.one;

		// 設定地点
		GameObject tmp = m_prj_gen.Generate(i_hand_id,
		                                i_place);
		// Returns false when the generator yields nothing for this side and place, which leaves
		// the caller's count unchanged.
		if(tmp == null){
			return false;
		}
		Boss4HandThrow tmp_ctrl = tmp.GetComponent<Boss4HandThrow>();
		
		tmp_scl.x = tmp_ctrl.Scale.x * transform.lossyScale.x;
		tmp_scl.y = tmp_ctrl.Scale.y * transform.lossyScale.y;
		tmp_scl.z = tmp_ctrl.Scale.z * transform.lossyScale.z;
		tmp_ctrl.Scale = tmp_scl;
		
		tmp_ctrl.SetTargetToCamera();
		
		tmp_ctrl.PlayerDamage = i_damage;
		tmp_ctrl.AttackPower = (int)i_damage;
		tmp_ctrl.HP = i_hp;
		
		tmp_ctrl.Throw();

		// 初期化時からループで回す
		Animation []anm = tmp_ctrl.GetComponentsInChildren<Animation>();
		foreach(Animation tmp_anm in anm){
			tmp_anm.wrapMode = WrapMode.Loop;
		}

		// 拳の位置を少し下げる
		tmp_vec = tmp_ctrl.StartPos;
		tmp_vec.y = tmp_ctrl.StartPos.y - 0.75f * tmp_ctrl.transform.lossyScale.y;
		tmp_ctrl.transform.position = tmp_vec;

		if(m_snd_mgr != null){
			m_snd_mgr.PlaySe(SoundManager.eSound.ROCK_ATTACK);
		}

		return true;
	}

	// やられ演出中の動作宣言
	public override void OverInitDamage()
	{
		// ダメージ演出初期化
		InitDamage();
		
		Status = eStatus.DAMAGE;
		
		// ダメージ受け付けなどの引継ぎ
		if(m_is_qte && m_qte_state == eQTEState.BOSS_WAIT){
		}
	}
	
	// やられ演出中の更新
	public override void OverUpdateDamage()
	{
		bool b_end = false;
		// In the QTE wait, whichever reaction is running, either the eye sequence or the damage
		// clip, must end before the QTE is reset to BOSS_START, cleared, and the current action
		// ended. Outside a QTE, the end instead returns control through SetStateFromAct.
		if(m_is_qte && m_qte_state == eQTEState.BOSS_WAIT){
			if(m_b_eye_drop_damage){
				UpdateEyeDropDamage();
				if(!m_b_eye_drop_damage){
					b_end = true;
				}
			}
			else
			if(UpdateDamage()){
				b_end = true;
			}
			
			if(b_end){
				IsPlayDamageMotion = true;
				m_qte_state = eQTEState.BOSS_START;
				m_is_qte = false;
				EndBossAct();
			}
		}
		else{
			if(m_b_eye_drop_damage){
				UpdateEyeDropDamage();
				if(!m_b_eye_drop_damage){
					b_end = true;
				}
			}
			else
			if(UpdateDamage()){
				b_end = true;
			}
			if(b_end){
				IsPlayDamageMotion = true;
				SetStateFromAct();
			}
		}
	}

	// やられ演出中の宣言
	public override void InitDown()
	{
		// ダウンアニメ再生
		string anm_name = "BOSS_DOWN";
		
		// The eye object stays shown and the base eye hidden through the down, whether or not the
		// eye sequence had swapped them.
		IsPlayDamageMotion = false;
		
		// 部位の切り替え
		SetBossObjVisible(m_eye_obj, true);
		SetBossObjVisible(m_base_eye_obj, false);

		// 目に弾が当たった時に自動ダメージを発生させるダウンアニメは特殊
		if(m_b_eye_drop_damage){
			// If the eye sequence was running, BOSS_DOWN moves to layer 2 so that it takes over
			// from the eye clips there.
			animation[anm_name].layer = 2;

			// クロスフェード
			animation.CrossFade(anm_name);
			
			// 目のエフェクト
			if(m_eye_drop_damage_step != 2){
				// 目に当たったアニメーション終了待ちでなかったにクロスフェード。でないと違和感だらけ
				m_eye_obj.instance.animation.CrossFade(anm_name, 2);
			}
			else
			{
				// 目に当たったアニメーション終了待ちならクロスフェード無し
				m_eye_obj.instance.animation.CrossFade(anm_name);
			}
		}
		else
		{
			// クロスフェード
			animation.CrossFade(anm_name);
			
			// 目のエフェクト
			m_eye_obj.instance.animation.CrossFade(anm_name);
		}
		
		InitBossDead();
			
		// Fire and down effects are requested at two named nodes: the head end bone and the body
		// root.
		string []eff_call_node = new string[2];
		eff_call_node[0] = "Bip01 HeadNub";
		eff_call_node[1] = "Boss04";
		foreach(string node in eff_call_node){
			// 銃口エフェクト再生
			ReqGunFireEffect(node);
			// ボスダウンエフェクトの再生
			RequestBossDownEffect(node);
		}
	}
	
	// やられ演出中の更新の宣言
	public override bool UpdateDown()
	{
		bool b_end = false;
		// アニメーション終了待ち
		if(is_animation_playing("BOSS_DOWN") == false){
			b_end = true;
		}
		
		return b_end;
	}

	public override void AfterResume()
	{
		// Before InitActBossStart has run, BOSS_START is set back to speed 0 after a resume, so
		// the pre-start pose stays held.
		if(m_b_boss_act_started == false){
			animation["BOSS_START"].speed = 0f;
		}
	}
}
