using UnityEngine;

/**
 * @title 襲撃ボス１用のクラス
 * Runs the actions that RaidBoss1StageSceneController orders and ends each through EndBossAct.
 * SHOOT throws through BossR1ThrowGenerator, CALL brings in its group, and ATK runs at the player
 * and starts the QTE, as BossSkeleton's attack does.
 */
public class RaidBoss1 : BossBase {

	// No file of the project gives the raid boss's values, so these are boss 1's table from BossSkeleton.
	int [] THROW_HP = { 200, 400, 600 };
	float [] THROW_DMG = { 4.0f, 8.0f, 12.0f};
	int [] SCORE = { 5000, 10000, 15000 };
	int [] GP = { 70, 300, 1400 };
	int [] EXP = { 100, 720, 4200 };
	int [] MONEY = { 35, 150, 700 };
	int [] QTE_ATK = { 5, 10, 15 };

	public float m_throw_speed = 0.05f;
	float m_throw_dmg = 1.0f;
	private int m_throw_hp;
	private SoundManager m_snd_mgr;
	private int m_se_play_step;

	void Awake ()
	{
		m_char_ctrl = GetComponent<CharacterController>();

		// Only the actions that RaidBoss1StageSceneController sets are registered.
		m_init_action = new InitializeAction[(int)eActType.NUM];
		m_update_action = new UpDateAction[(int)eActType.NUM];
		m_init_action[(int)eActType.RAID_BOSS1_START]		= InitActBossStart;
		m_update_action[(int)eActType.RAID_BOSS1_START]		= UpdateActBossStart;
		m_init_action[(int)eActType.RAID_BOSS1_SHOOT]		= InitActBossShoot;
		m_update_action[(int)eActType.RAID_BOSS1_SHOOT]		= UpdateActBossShoot;
		m_init_action[(int)eActType.RAID_BOSS1_ATK]			= InitActBossAtk;
		m_update_action[(int)eActType.RAID_BOSS1_ATK]		= UpdateActBossAtk;
		m_init_action[(int)eActType.RAID_BOSS1_JUMP]		= InitActBossJump;
		m_update_action[(int)eActType.RAID_BOSS1_JUMP]		= UpdateActBossJump;
		m_init_action[(int)eActType.RAID_BOSS1_CALL]		= InitActBossCall;
		m_update_action[(int)eActType.RAID_BOSS1_CALL]		= UpdateActBossCall;
		m_init_action[(int)eActType.RAID_BOSS1_BASE]		= InitActBossBase;
		m_update_action[(int)eActType.RAID_BOSS1_BASE]		= UpdateActBossBase;
		m_init_action[(int)eActType.RAID_BOSS1_LAND]		= InitActBossLand;
		m_update_action[(int)eActType.RAID_BOSS1_LAND]		= UpdateActBossStart;

		m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();
	}

	void Start ()
	{
		animation.Stop();
		enabled = false;

		// Each clip comes from its own model prefab, in eAnimType order from RAID_BOSS1_RUN to
		// RAID_BOSS1_LR_MOVE, and is registered under its eAnimType name.
		string [] model = { "ride1_run", "ride1_attack", "ride1_base", "ride1_call", "ride1_damage", "ride1_down",
			"ride1_jump", "ride1_shoot", "ride1_start", "ride1_left_right_move" };
		for( int i = 0; i < model.Length; i++ )
		{
			string anim_name = (eAnimType.RAID_BOSS1_RUN + i).ToString();
			GameObject obj = Resources.Load("Common/Model/RaidBoss1/" + model[i]) as GameObject;
			animation.AddClip(obj.animation.clip, anim_name);
			animation[anim_name].wrapMode = WrapMode.ClampForever;
		}
		animation[eAnimType.RAID_BOSS1_RUN.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.RAID_BOSS1_BASE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.RAID_BOSS1_LR_MOVE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.RAID_BOSS1_DAMAGE.ToString()].wrapMode = WrapMode.Once;

		// 被ダメージは上のレイヤーで再生
		animation[eAnimType.RAID_BOSS1_DAMAGE.ToString()].layer = 2;

		transform.localScale = new Vector3(2, 2, 2);

		InitBossCommon();

		m_snd_mgr = SoundManager.GetInstance();

		SetBossParam();
	}

	void SetBossParam()
	{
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

		m_char_ctrl.enabled = false;
		animation.Play( eAnimType.RAID_BOSS1_START.ToString() );
		m_se_play_step = 0;
	}
	// The start and the landing share this update: both end with the start clip.
	void UpdateActBossStart()
	{
		if( m_snd_mgr != null && m_se_play_step == 0
			&& animation[eAnimType.RAID_BOSS1_START.ToString()].time >= 0.3f )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_LAND_RUMBLE );
			++m_se_play_step;
		}

		if( is_animation_playing( eAnimType.RAID_BOSS1_START.ToString() ) == false )
		{
			IsPlayDamageMotion = true;
			m_char_ctrl.enabled = true;
			EndBossAct();
		}
	}

	// 着地: the boss comes down at TargetPos with the start clip
	void InitActBossLand()
	{
		SetPosition(TargetPos, true);
		InitActBossStart();
	}

	void InitActBossBase()
	{
		animation.CrossFade( eAnimType.RAID_BOSS1_BASE.ToString() );
	}
	void UpdateActBossBase()
	{
		if( IsActEnd == true )
		{
			EndBossAct();
		}
	}

	// 射撃: the bullet leaves as the motion ends
	void InitActBossShoot()
	{
		animation.CrossFade( eAnimType.RAID_BOSS1_SHOOT.ToString() );
	}
	void UpdateActBossShoot()
	{
		if( is_animation_playing( eAnimType.RAID_BOSS1_SHOOT.ToString() ) == false )
		{
			BossR1ThrowGenerator generator = GameObject.Find("BossR1ThrowGenerator").GetComponent<BossR1ThrowGenerator>();
			GameObject obj_instance = generator.GenerateBullet( transform.position, transform.rotation, Vector3.one );

			ThrowToCamera( obj_instance, m_throw_speed, m_throw_dmg, m_throw_hp );

			if( m_snd_mgr != null )
			{
				m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_ARM_SWING );
			}

			animation.CrossFade( eAnimType.RAID_BOSS1_BASE.ToString() );
			EndBossAct();
		}
	}

	// 突進してQTE: ATK strikes when the QTE fails
	void InitActBossAtk()
	{
		m_step = 0;
		animation.CrossFade( eAnimType.RAID_BOSS1_RUN.ToString() );
		// The QTE wait stopped the run clip; it plays again.
		animation[eAnimType.RAID_BOSS1_RUN.ToString()].speed = 1f;
		m_speed = 2f;
		m_timer = 0;
		// Start position, used to bring the boss back after the QTE.
		m_tmp = transform.position;
		base.IsTargetPos = false;

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
		}
	}
	void UpdateActBossAtk()
	{
		switch( m_step )
		{
		case 0:
			UpdateMove(true, true);

			m_timer += Time.deltaTime;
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
				m_speed = 1f;
				EndBossAct();
			}
			break;
		}
	}

	// ジャンプ: the boss leaves; LAND brings it down
	void InitActBossJump()
	{
		// Damage motions are off from the jump until the landing ends.
		IsPlayDamageMotion = false;

		animation.CrossFade( eAnimType.RAID_BOSS1_JUMP.ToString() );

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
		}
	}
	void UpdateActBossJump()
	{
		if( is_animation_playing( eAnimType.RAID_BOSS1_JUMP.ToString() ) == false )
		{
			EndBossAct();
		}
	}

	// 召喚: once the call ends the group comes, and the act lasts until it has no live enemy
	void InitActBossCall()
	{
		m_step = 0;
		animation.CrossFade( eAnimType.RAID_BOSS1_CALL.ToString() );
	}
	void UpdateActBossCall()
	{
		switch( m_step )
		{
		case 0:
			if( is_animation_playing( eAnimType.RAID_BOSS1_CALL.ToString() ) == false )
			{
				++m_step;
				animation.CrossFade( eAnimType.RAID_BOSS1_LR_MOVE.ToString() );

				CallEnemy( GetGroupNameChildren() );
			}
			break;
		case 1:
			if( IsCallEnemyAct( GetGroupNameChildren() ) == false )
			{
				EndBossAct();
			}
			break;
		}
	}

	// StageLevel 0 gives "L1Group1", as for BossSkeleton.
	string GetGroupNameChildren()
	{
		return "L" + (ScoreManager.GetInstance().StageLevel + 1) + "Group1";
	}

	public override void InitDamage()
	{
		// The raid boss has no QTE damage clip, so both hits play its damage clip.
		if( IsPlayDamageMotion )
		{
			if( (m_is_qte && m_qte_state == eQTEState.BOSS_WAIT) || m_hp <= m_damege_hp )
			{
				animation.CrossFade(eAnimType.RAID_BOSS1_DAMAGE.ToString(), DMG_ANM_CF_TIME);
			}
			IsPlayDamageMotion = false;
		}

		// After the check above, as in BossSkeleton.
		UpdateDamageMotionHp();
	}

	public override bool UpdateDamage()
	{
		return is_animation_playing(eAnimType.RAID_BOSS1_DAMAGE.ToString()) == false;
	}

	public override void InitDown()
	{
		InitDownWithEffects(eAnimType.RAID_BOSS1_DOWN.ToString());
	}

	public override bool UpdateDown()
	{
		return is_animation_playing(eAnimType.RAID_BOSS1_DOWN.ToString()) == false;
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
		StopDashQte(i_flag, eAnimType.RAID_BOSS1_ATK.ToString());
	}

	public override void OverUpdateQTE()
	{
		UpdateDashQte(eAnimType.RAID_BOSS1_RUN.ToString(), eAnimType.RAID_BOSS1_ATK.ToString(), eAnimType.RAID_BOSS1_START.ToString());
	}

	protected override StageSceneController GetStageSceneCtrl()
	{
		return GameObject.Find("GameSystem").GetComponent<RaidBoss1StageSceneController>();
	}
}
