/*
 * Boss 2's behaviour runs as a table of action handlers. Awake fills per-action pairs of init and
 * update delegates. Start registers the animation clips and takes this stage level's rewards and
 * throw values. Each update handler calls EndBossAct once its clip or condition ends. The throwing
 * actions spawn through Boss2ThrowGenerator and hand the object to ThrowToCamera. The damage, down
 * and QTE overrides pick the BOSS2 clips and pass them to the shared BossBase helpers.
 */
using UnityEngine;

/// <summary>
/// ボス2. Runs the actions that Boss2StageSceneController orders and ends each through EndBossAct.
/// ATK00 and ATK01 throw through Boss2ThrowGenerator; ATK02 runs at the player and starts the QTE,
/// as BossSkeleton's attack does.
/// </summary>
public class Boss2 : BossBase {

	// No file of the project gives boss 2's values, so these are boss 1's table from BossSkeleton.
	int [] THROW_HP = { 200, 400, 600 };
	float [] THROW_DMG = { 4.0f, 8.0f, 12.0f};
	int [] SCORE = { 5000, 10000, 15000 };
	int [] GP = { 70, 300, 1400 };
	int [] EXP = { 100, 720, 4200 };
	int [] MONEY = { 35, 150, 700 };
	int [] QTE_ATK = { 5, 10, 15 };

	/// <summary>
	/// Public, so a value set on the component in the scene or prefab replaces this default;
	/// ReqThrow passes it to ThrowToCamera as the throw speed.
	/// </summary>
	public float m_throw_speed = 0.05f;
	/// <summary>
	/// Placeholder only: SetBossParam overwrites it from THROW_DMG in Start.
	/// </summary>
	float m_throw_dmg = 1.0f;
	private int m_throw_hp;
	private SoundManager m_snd_mgr;
	/// <summary>
	/// 0 until the landing rumble of the start action has played, then 1, so the sound plays once
	/// per start action.
	/// </summary>
	private int m_se_play_step;
	private Boss2ThrowGenerator m_prj_gen;

	void Awake ()
	{
		m_char_ctrl = GetComponent<CharacterController>();

		// Only the actions that Boss2StageSceneController sets are registered.
		m_init_action = new InitializeAction[(int)eActType.NUM];
		m_update_action = new UpDateAction[(int)eActType.NUM];
		m_init_action[(int)eActType.BOSS2_START]		= InitActBossStart;
		m_update_action[(int)eActType.BOSS2_START]		= UpdateActBossStart;
		m_init_action[(int)eActType.BOSS2_BASE]			= InitActBossBase;
		m_update_action[(int)eActType.BOSS2_BASE]		= UpdateActBossBase;
		m_init_action[(int)eActType.BOSS2_L_MOVE]		= InitActBossLeftMove;
		m_update_action[(int)eActType.BOSS2_L_MOVE]		= UpdateActBossMove;
		m_init_action[(int)eActType.BOSS2_R_MOVE]		= InitActBossRightMove;
		m_update_action[(int)eActType.BOSS2_R_MOVE]		= UpdateActBossMove;
		m_init_action[(int)eActType.BOSS2_ATK00]		= InitActBossAtk00;
		m_update_action[(int)eActType.BOSS2_ATK00]		= UpdateActBossAtk00;
		m_init_action[(int)eActType.BOSS2_ATK01]		= InitActBossAtk01;
		m_update_action[(int)eActType.BOSS2_ATK01]		= UpdateActBossAtk01;
		m_init_action[(int)eActType.BOSS2_ATK02]		= InitActBossAtk02;
		m_update_action[(int)eActType.BOSS2_ATK02]		= UpdateActBossAtk02;
		m_init_action[(int)eActType.BOSS2_JUMP]			= InitActBossJump;
		m_update_action[(int)eActType.BOSS2_JUMP]		= UpdateActBossJump;
		m_init_action[(int)eActType.BOSS2_LANDING]		= InitActBossLanding;
		m_update_action[(int)eActType.BOSS2_LANDING]	= UpdateActBossLanding;

		// Collected once, from this object and all its children.
		m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();
	}

	void Start ()
	{
		animation.Stop();
		enabled = false;

		// Each clip comes from its own model prefab, in eAnimType order from BOSS2_START to
		// BOSS2_LANDING, and is registered under its eAnimType name.
		string [] model = { "bos2_start", "bos2_base", "bos2_left_move", "bos2_right_move", "bos2_run", "bos2_attack_00",
			"bos2_attack_01", "bos2_attack_02", "bos2_damage", "bos2_QTE_damage", "bos2_down", "bos2_jump", "bos2_landing" };
		// The clip name is computed from the loop index, so the i-th model becomes eAnimType
		// BOSS2_START + i, and inserting a model shifts every later name.
		for( int i = 0; i < model.Length; i++ )
		{
			string anim_name = (eAnimType.BOSS2_START + i).ToString();
			// Each prefab must exist under Resources/Common/Model/Boss2 and carry an Animation
			// with a clip, as obj and its animation are used without a check.
			GameObject obj = Resources.Load("Common/Model/Boss2/" + model[i]) as GameObject;
			animation.AddClip(obj.animation.clip, anim_name);
			animation[anim_name].wrapMode = WrapMode.ClampForever;
		}
		// Idle and movement clips repeat instead of holding their last frame; the two damage clips
		// play once.
		animation[eAnimType.BOSS2_BASE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS2_L_MOVE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS2_R_MOVE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS2_RUN.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS2_DAMAGE.ToString()].wrapMode = WrapMode.Once;
		animation[eAnimType.BOSS2_QTE_DAMAGE.ToString()].wrapMode = WrapMode.Once;

		// 被ダメージは上のレイヤーで再生
		animation[eAnimType.BOSS2_DAMAGE.ToString()].layer = 2;
		animation[eAnimType.BOSS2_QTE_DAMAGE.ToString()].layer = 2;

		transform.localScale = new Vector3(2, 2, 2);

		InitBossCommon();

		m_snd_mgr = SoundManager.GetInstance();
		m_prj_gen = GameObject.Find("Boss2ThrowGenerator").GetComponent<Boss2ThrowGenerator>();

		SetBossParam();
	}

	void SetBossParam()
	{
		// Level 0 is used when there is no ScoreManager. The tables have three entries, so
		// StageLevel must be 0 to 2; for example, level 1 gives score 10000, money 150, guild
		// point 300, experience 720, throw HP 400, throw damage 8.0 and QTE attack 10.
		int level = 0;
		ScoreManager score_manager = ScoreManager.GetInstance();
		if( score_manager != null )
		{
			level = score_manager.StageLevel;
		}
		m_score = SCORE[level];
		m_money = MONEY[level];
		m_guild_point = GP[level];
		m_exp = EXP[level];

		m_throw_hp = THROW_HP[level];
		m_throw_dmg = THROW_DMG[level];

		AttackPower = QTE_ATK[level];
	}

	void InitActBossStart()
	{
		IsPlayDamageMotion = false;

		// The CharacterController stays off for the whole start motion and is turned back on in
		// UpdateActBossStart when the clip finishes.
		m_char_ctrl.enabled = false;
		animation.Play( eAnimType.BOSS2_START.ToString() );
		m_se_play_step = 0;
	}
	void UpdateActBossStart()
	{
		// Fires on the first frame the start clip reaches 0.3 seconds; raising m_se_play_step
		// keeps later frames from replaying it.
		if( m_snd_mgr != null && m_se_play_step == 0
			&& animation[eAnimType.BOSS2_START.ToString()].time >= 0.3f )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_LAND_RUMBLE );
			++m_se_play_step;
		}

		if( is_animation_playing( eAnimType.BOSS2_START.ToString() ) == false )
		{
			IsPlayDamageMotion = true;
			m_char_ctrl.enabled = true;
			EndBossAct();
		}
	}

	void InitActBossBase()
	{
		animation.CrossFade( eAnimType.BOSS2_BASE.ToString() );
	}
	void UpdateActBossBase()
	{
		// How long the idle lasts is decided by IsActEnd, not by this class.
		if( IsActEnd == true )
		{
			EndBossAct();
		}
	}

	void InitActBossLeftMove()
	{
		animation.CrossFade( eAnimType.BOSS2_L_MOVE.ToString() );
	}
	void InitActBossRightMove()
	{
		animation.CrossFade( eAnimType.BOSS2_R_MOVE.ToString() );
	}
	void UpdateActBossMove()
	{
		UpdateMove(true, true);

		if( IsMoveEnd(true) )
		{
			EndBossAct();
		}
	}

	// 炎攻撃: the shot leaves as the motion ends
	void InitActBossAtk00()
	{
		animation.CrossFade( eAnimType.BOSS2_ATK00.ToString() );
	}
	void UpdateActBossAtk00()
	{
		if( is_animation_playing( eAnimType.BOSS2_ATK00.ToString() ) == false )
		{
			// The projectile is spawned only after the attack clip finishes; the crossfade back to
			// idle comes before EndBossAct, so the boss does not hold the attack pose.
			ReqThrow( Boss2ThrowGenerator.ID.Ballet );
			animation.CrossFade( eAnimType.BOSS2_BASE.ToString() );
			EndBossAct();
		}
	}

	// レーザー攻撃
	void InitActBossAtk01()
	{
		animation.CrossFade( eAnimType.BOSS2_ATK01.ToString() );
	}
	void UpdateActBossAtk01()
	{
		if( is_animation_playing( eAnimType.BOSS2_ATK01.ToString() ) == false )
		{
			ReqThrow( Boss2ThrowGenerator.ID.Slash );
			animation.CrossFade( eAnimType.BOSS2_BASE.ToString() );
			EndBossAct();
		}
	}

	// 突進してQTE: ATK02 strikes when the QTE fails
	void InitActBossAtk02()
	{
		// These are shared fields, reset each time so a repeated charge starts again at step 0
		// with a zero timer; m_tmp keeps the position where the run began.
		m_step = 0;
		animation.CrossFade( eAnimType.BOSS2_RUN.ToString() );
		// The QTE wait stopped the run clip; it plays again.
		animation[eAnimType.BOSS2_RUN.ToString()].speed = 1f;
		m_speed = 2f;
		m_timer = 0;
		m_tmp = transform.position;
		base.IsTargetPos = false;

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
		}
	}
	void UpdateActBossAtk02()
	{
		switch( m_step )
		{
		case 0:
			UpdateMove(true, true);

			m_timer += Time.deltaTime;
			// After 0.4 seconds of running the QTE is requested; moving to step 1 first makes the
			// request happen only once.
			if( m_timer > 0.4f )
			{
				++m_step;

				// QTE開始を要請
				PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
				player.EventStartQte( GetComponent<EnemyController>() );
			}
			break;
		case 1:
			// QTEが終わるまで待機
			if( m_is_qte == false )
			{
				// Runs once the QTE has ended: speed goes back to 1 before the action ends.
				m_speed = 1f;
				EndBossAct();
			}
			break;
		}
	}

	void InitActBossJump()
	{
		// Damage motions are off from the jump until the landing ends.
		IsPlayDamageMotion = false;

		animation.CrossFade( eAnimType.BOSS2_JUMP.ToString() );

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
		}
	}
	void UpdateActBossJump()
	{
		if( is_animation_playing( eAnimType.BOSS2_JUMP.ToString() ) == false )
		{
			// 跳んだ先へ
			SetPosition(TargetPos, true);
			EndBossAct();
		}
	}

	void InitActBossLanding()
	{
		animation.CrossFade( eAnimType.BOSS2_LANDING.ToString() );

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_LAND_RUMBLE );
		}
	}
	void UpdateActBossLanding()
	{
		if( is_animation_playing( eAnimType.BOSS2_LANDING.ToString() ) == false )
		{
			// This turns damage motions back on, closing the period opened in InitActBossJump.
			IsPlayDamageMotion = true;
			animation.CrossFade( eAnimType.BOSS2_BASE.ToString() );
			EndBossAct();
		}
	}

	// 投げ物をカメラへ投げる
	void ReqThrow( Boss2ThrowGenerator.ID i_id )
	{
		// The projectile is spawned at the boss's own position and rotation with unit scale.
		GameObject obj_instance = m_prj_gen.Generate( i_id, transform.position, transform.rotation, Vector3.one );

		ThrowToCamera( obj_instance, m_throw_speed, m_throw_dmg, m_throw_hp );

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_ARM_SWING );
		}
	}

	public override void InitDamage()
	{
		if( IsPlayDamageMotion )
		{
			// While the boss waits in a QTE, the idle crossfade is followed by the QTE damage clip
			// on layer 2. Otherwise the damage clip plays only when m_hp has reached m_damege_hp.
			// Either way, damage motions stay off afterwards.
			if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
			{
				animation.CrossFade(eAnimType.BOSS2_BASE.ToString(), DMG_ANM_CF_TIME);
				animation.CrossFade(eAnimType.BOSS2_QTE_DAMAGE.ToString(), DMG_ANM_CF_TIME);
			}
			else if( m_hp <= m_damege_hp )
			{
				animation.CrossFade(eAnimType.BOSS2_DAMAGE.ToString(), DMG_ANM_CF_TIME);
			}
			IsPlayDamageMotion = false;
		}

		// After the check above, as in BossSkeleton.
		UpdateDamageMotionHp();
	}

	public override bool UpdateDamage()
	{
		// Uses the same QTE condition as InitDamage, so it waits on the clip that InitDamage
		// chose; it returns true once that clip has stopped.
		if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
		{
			return is_animation_playing(eAnimType.BOSS2_QTE_DAMAGE.ToString()) == false;
		}
		return is_animation_playing(eAnimType.BOSS2_DAMAGE.ToString()) == false;
	}

	public override void InitDown()
	{
		InitDownWithEffects(eAnimType.BOSS2_DOWN.ToString());
	}

	public override bool UpdateDown()
	{
		return is_animation_playing(eAnimType.BOSS2_DOWN.ToString()) == false;
	}

	public override void OverInitDamage()
	{
		InitDamageInQteWait();
	}
	public override void OverUpdateDamage()
	{
		UpdateDamageInQteWait();
	}

	public override void OverStopQteBoss( bool i_flag )
	{
		// Passes ATK02 as the clip for the shared dash QTE helper.
		StopDashQte(i_flag, eAnimType.BOSS2_ATK02.ToString());
	}

	public override void OverUpdateQTE()
	{
		// The run, attack and landing clips passed here are the ones the shared dash QTE update
		// uses for boss 2.
		UpdateDashQte(eAnimType.BOSS2_RUN.ToString(), eAnimType.BOSS2_ATK02.ToString(), eAnimType.BOSS2_LANDING.ToString());
	}

	protected override StageSceneController GetStageSceneCtrl()
	{
		// Needs a "GameSystem" object that carries a Boss2StageSceneController.
		return GameObject.Find("GameSystem").GetComponent<Boss2StageSceneController>();
	}
}
