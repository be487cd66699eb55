/*
 * Runs a sword-throwing skeleton boss as a table of acts. Awake binds an init and an update method
 * to each handled act type, and Start registers the clips and sets stats by level. The act updates
 * finish through EndBossAct, which reports to the scene controller from GetStageSceneCtrl. The
 * attack act saves its start point in m_tmp, dashes and asks the player for a QTE; after a failed
 * QTE (strike) or a hit during the wait (retreat), the boss goes back to m_tmp. The counters
 * m_step, m_timer and m_se_play_step are shared between acts and reset where an act starts using
 * them.
 */
using UnityEngine;

public class BossSkeleton : BossBase {
	
	/// <summary>
	/// Tracks progress through one shoot act: BASE until the first sword leaves, THROW_ONE after
	/// it, THROW_TWO after the second, and RELOAD once both held swords are shown again.
	/// InitActBossShoot resets it to BASE.
	/// </summary>
	enum eSwordState
	{
		BASE,
		THROW_ONE,
		THROW_TWO,
		RELOAD,
	}
	
	/// <summary>
	/// Holds the sword projectile HP and damage for each level, indexed by ScoreManager.StageLevel
	/// in SetBossParam, so only levels 0 to 2 have entries.
	/// </summary>
	int [] THROW_HP = { 200, 400, 600 };
	float [] THROW_DMG = { 4.0f, 8.0f, 12.0f};
	//--リザルト項目--
		int [] SCORE = { 5000, 10000, 15000 };
		/// <summary>
		/// Holds the rewards for each level, read with the same level index as the throw tables.
		/// </summary>
		int [] GP = { 70, 300, 1400 };
		int [] EXP = { 100, 720, 4200 };
		int [] MONEY = { 35, 150, 700 };
	//-----------------
	private eSwordState m_sword_state;
	/// <summary>
	/// Start overwrites this with 0.05, so a value set on the component beforehand does not last.
	/// </summary>
	public float m_sword_speed;
	/// <summary>
	/// SetBossParam replaces this with the THROW_DMG entry for the level.
	/// </summary>
	float m_sword_dmg = 1.0f;
	private SoundManager m_snd_mgr;
	/// <summary>
	/// Counts one-shot and footstep sounds within the current clip; 0 means the next sound has not
	/// played yet.
	/// </summary>
	private int m_se_play_step;
	/// <summary>
	/// Holds the HP given to each thrown sword, taken from THROW_HP.
	/// </summary>
	private int m_sword_hp;
	/// <summary>
	/// Holds the value for each level that SetBossParam assigns to AttackPower.
	/// </summary>
	int [] QTE_ATK = { 5, 10, 15 };

	// Use this for initialization
	void Awake () 
	{
		m_char_ctrl = GetComponent<CharacterController>();
		
		// Both tables are sized to eActType.NUM and indexed by act type; any type not bound below
		// stays null.
		m_init_action = new InitializeAction[(int)eActType.NUM];
		m_update_action = new UpDateAction[(int)eActType.NUM];
		
		// 追加・変更はここから始まる
		m_init_action[(int)eActType.BOSS_ATK]				= InitActBossAtk;
		m_update_action[(int)eActType.BOSS_ATK]			= UpdateActBossAtk;
		m_init_action[(int)eActType.BOSS_BASE] 				= InitActBossBase;
		m_update_action[(int)eActType.BOSS_BASE]				= UpdateActBossBase;
		m_init_action[(int)eActType.BOSS_CALL]					= InitActBossCall;
		m_update_action[(int)eActType.BOSS_CALL] 			= UpdateActBossCall;
		m_init_action[(int)eActType.BOSS_L_JUMP] 			= InitActBossLeftJump;
		m_update_action[(int)eActType.BOSS_L_JUMP] 			= UpdateActBossLeftJump;
		m_init_action[(int)eActType.BOSS_L_MOVE] 			= InitActBossLeftMove;
		m_update_action[(int)eActType.BOSS_L_MOVE] 			= UpdateActBossLeftMove;
		m_init_action[(int)eActType.BOSS_R_JUMP] 			= InitActBossRightJump;
		m_update_action[(int)eActType.BOSS_R_JUMP] 			= UpdateActBossRightJump;
		m_init_action[(int)eActType.BOSS_R_MOVE] 			= InitActBossRightMove;
		m_update_action[(int)eActType.BOSS_R_MOVE] 			= UpdateActBossRightMove;
		m_init_action[(int)eActType.BOSS_SHOOT] 				= InitActBossShoot;
		m_update_action[(int)eActType.BOSS_SHOOT] 			= UpdateActBossShoot;
		m_init_action[(int)eActType.BOSS_START] 				= InitActBossStart;
		m_update_action[(int)eActType.BOSS_START]			= UpdateActBossStart;

		m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();
	}
	
	void Start () 
	{
		m_sword_speed = 0.05f;

		// The boss starts with its animation stopped and this component disabled, so no act runs
		// until something enables it.
		animation.Stop();
		enabled = false;
		
		// Each clip is taken from its own model prefab and registered under its eAnimType name.
		// The literal names used in InitDamage, UpdateDamage and the down state must match those
		// enum names.
		GameObject [] obj_array = new GameObject [(int)eAnimType.NUM];
		
		obj_array[(int)eAnimType.BOSS_ATK00] 		= Resources.Load("Common/Model/bos_attack_00")			as GameObject;
		obj_array[(int)eAnimType.BOSS_ATK01] 		= Resources.Load("Common/Model/bos_attack_01")			as GameObject;
		obj_array[(int)eAnimType.BOSS_ATK02] 		= Resources.Load("Common/Model/bos_attack_02")			as GameObject;
		obj_array[(int)eAnimType.BOSS_BASE] 		= Resources.Load("Common/Model/bos_base")				as GameObject;
		obj_array[(int)eAnimType.BOSS_CALL] 		= Resources.Load("Common/Model/bos_call")				as GameObject;
		obj_array[(int)eAnimType.BOSS_DAMAGE] 		= Resources.Load("Common/Model/bos_damage")				as GameObject;
		obj_array[(int)eAnimType.BOSS_DOWN] 		= Resources.Load("Common/Model/bos_down")				as GameObject;
		obj_array[(int)eAnimType.BOSS_L_JUMP] 		= Resources.Load("Common/Model/bos_left_jump")			as GameObject;
		obj_array[(int)eAnimType.BOSS_L_MOVE] 		= Resources.Load("Common/Model/bos_left_move")			as GameObject;
		obj_array[(int)eAnimType.BOSS_QTE_DAMAGE] 	= Resources.Load("Common/Model/bos_QTE_damage")			as GameObject;
		obj_array[(int)eAnimType.BOSS_R_JUMP] 		= Resources.Load("Common/Model/bos_right_jump")			as GameObject;
		obj_array[(int)eAnimType.BOSS_R_MOVE] 		= Resources.Load("Common/Model/bos_right_move")			as GameObject;
		obj_array[(int)eAnimType.BOSS_SHOOT] 		= Resources.Load("Common/Model/bos_shoot")				as GameObject;
		obj_array[(int)eAnimType.BOSS_START] 		= Resources.Load("Common/Model/bos_start")				as GameObject;
		
		// The left-right move clip is the walking loop played while the called enemies appear.
		obj_array[(int)eAnimType.BOSS_LR_MOVE] 	= Resources.Load("Common/Model/bos_left_right_move")		as GameObject;
		
		animation.AddClip(obj_array[(int)eAnimType.BOSS_ATK00].animation.clip, eAnimType.BOSS_ATK00.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_ATK01].animation.clip, eAnimType.BOSS_ATK01.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_ATK02].animation.clip, eAnimType.BOSS_ATK02.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_BASE].animation.clip, eAnimType.BOSS_BASE.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_CALL].animation.clip, eAnimType.BOSS_CALL.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_DAMAGE].animation.clip, eAnimType.BOSS_DAMAGE.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_DOWN].animation.clip, eAnimType.BOSS_DOWN.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_L_JUMP].animation.clip, eAnimType.BOSS_L_JUMP.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_L_MOVE].animation.clip, eAnimType.BOSS_L_MOVE.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_QTE_DAMAGE].animation.clip, eAnimType.BOSS_QTE_DAMAGE.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_R_JUMP].animation.clip, eAnimType.BOSS_R_JUMP.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_R_MOVE].animation.clip, eAnimType.BOSS_R_MOVE.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_SHOOT].animation.clip, eAnimType.BOSS_SHOOT.ToString());
		animation.AddClip(obj_array[(int)eAnimType.BOSS_START].animation.clip, eAnimType.BOSS_START.ToString());
		
		animation.AddClip(obj_array[(int)eAnimType.BOSS_LR_MOVE].animation.clip, eAnimType.BOSS_LR_MOVE.ToString());
		
		// The looping clips are idle, the sidesteps, the walk and ATK01, the dash that keeps
		// running until the QTE freezes it; the rest hold their last frame.
		animation[eAnimType.BOSS_ATK00.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_ATK01.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS_ATK02.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_BASE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS_CALL.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_DAMAGE.ToString()].wrapMode = WrapMode.Once;
		animation[eAnimType.BOSS_DOWN.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_L_JUMP.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_L_MOVE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS_QTE_DAMAGE.ToString()].wrapMode = WrapMode.Once;
		animation[eAnimType.BOSS_R_JUMP.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_R_MOVE.ToString()].wrapMode = WrapMode.Loop;
		animation[eAnimType.BOSS_SHOOT.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_START.ToString()].wrapMode = WrapMode.ClampForever;
		animation[eAnimType.BOSS_LR_MOVE.ToString()].wrapMode = WrapMode.Loop;
		
		// Damage clips play on layer 2, above the act clips on the default layer, so a hit shows
		// over whatever act is running.
		animation[eAnimType.BOSS_DAMAGE.ToString()].layer = 2;
		animation[eAnimType.BOSS_QTE_DAMAGE.ToString()].layer = 2;
		
		transform.localScale = new Vector3(2, 2, 2);

		InitBossCommon();
		
		// The sound manager may be null; each sound call below checks it first.
		m_snd_mgr = SoundManager.GetInstance();


		SetBossParam();
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Picks stats by stage level, using level 0 when there is no ScoreManager. At level 1 the boss
	/// gives score 10000, money 150, guild points 300 and exp 720, and it throws swords with 400 HP
	/// and 8 damage, with AttackPower 10.
	/// </summary>
	void SetBossParam()
	{
		// 3/9ボスデータ追加 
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
		
		
		m_sword_hp = THROW_HP[level];
		m_sword_dmg = THROW_DMG[level];

		AttackPower = QTE_ATK[level];
	}
	
	//-------------------------
	// 説明：ボス索引関数郡【ATK】
	//-----------------------
	void InitActBossAtk()
	{
		// m_tmp keeps the start point of the dash; the boss returns there after the QTE strike or
		// after a hit during the wait.
		m_step = 0;
		animation.CrossFade(eAnimType.BOSS_ATK00.ToString() );
		m_speed = 1f;
		m_tmp = transform.position;
		base.IsTargetPos = false;
	}
	void UpdateActBossAtk()
	{
		string[] anime_name = { eAnimType.BOSS_ATK00.ToString(),
			eAnimType.BOSS_ATK01.ToString(),
			eAnimType.BOSS_ATK02.ToString()};
		
		// Step 0 waits for the wind-up clip, step 1 dashes for 0.4 seconds at double speed, and
		// step 2 waits until the QTE has ended.
		switch( m_step )
		{
		case 0:
			{
				if( is_animation_playing(anime_name[m_step] ) == false )
				{
					++m_step;
					// By this point m_step is already 1, so this plays ATK01, the dash loop.
					animation.CrossFade(anime_name[m_step] );

					if( m_snd_mgr != null )
					{
						m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
					}
					m_speed = 2f;
					m_timer = 0;
				}
			}
			break;
		case 1:
			{
				UpdateMove(true, true);

				m_timer += Time.deltaTime;
				// After 0.4 seconds the player is asked to start a QTE against this boss's
				// EnemyController.
				if( m_timer > 0.4f )
				{
					++m_step;

					// QTE開始を要請
					PlayerController player 
						= GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
					EnemyController enemy = GetComponent("EnemyController") as EnemyController;
					player.EventStartQte(enemy);
				}

				break;
			}
		case 2:
			{
				// QTEになるまで待機
				if(  m_is_qte == false )
				{
					// m_is_qte is cleared once the boss has returned, either after its strike or
					// after being hit during the wait. Speed goes back to normal before the next
					// act.
					m_speed = 1f;
					EndBossAct();
				}
			}
			break;
		}
	}
	
	void InitActBossBase()
	{
		animation.CrossFade( eAnimType.BOSS_BASE.ToString() );
	}
	void UpdateActBossBase()
	{
		if( IsActEnd == true )
		{
			EndBossAct();
		}
	}
	
	/// <summary>
	/// The roar plays once, as the summoning clip starts.
	/// </summary>
	void InitActBossCall()
	{
		m_step = 0;
		animation.CrossFade( eAnimType.BOSS_CALL.ToString() );

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.SKELETON_ROAR );
		}

		m_se_play_step = 0;
	}
	void UpdateActBossCall()
	{
		string[] anime_name = { eAnimType.BOSS_CALL.ToString(),
			eAnimType.BOSS_LR_MOVE.ToString()
		};
		
		switch( m_step )
		{
		case 0:
			{
				if( is_animation_playing(anime_name[m_step] ) == false )
				{
					++m_step;
					animation.CrossFade(anime_name[m_step] );
					m_timer = 0;

					// Reactivates the enemy group for this level as the walk loop starts.
					CallEnemy( GetGroupNameChildren() );
				}
			}
			break;
		case 1:
			{
				// 全てのスケルトンが出るまで待機
				if( IsCallEnemyAct( GetGroupNameChildren() ) == false )
				{
					// The act ends once the called group no longer reports both itself and its
					// enemies active.
					EndBossAct();
				}
				else
				{
					// 足音
					if( m_snd_mgr != null 
						&& animation[anime_name[m_step]].time >= 0.8f * m_se_play_step )
					{
						m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_WALK );
						
						// Schedules the next footstep on a 0.8-second grid. At clip time 1.7 with
						// step 2, the sound plays and the step becomes 2, then 3 because 1.6 is
						// not past 1.7. The next footstep then waits for time 2.4.
						m_se_play_step = (int)(animation[anime_name[m_step]].time / 0.8f);
						
						if( 0.8f * m_se_play_step <= animation[anime_name[m_step]].time )
						{
							++m_se_play_step;
						}
					}
				}
			}
			break;
		}
	}
	
	void InitActBossLeftJump()
	{
		// Hits during the jump start no damage clip, since InitDamage plays one only while
		// IsPlayDamageMotion is true.
		IsPlayDamageMotion = false;

		animation.CrossFade( eAnimType.BOSS_L_JUMP.ToString() );
		m_se_play_step = 0;
	}
	void UpdateActBossLeftJump()
	{
		// The move sound plays once, 0.5 seconds into the jump.
		if( m_snd_mgr != null 
			&& m_se_play_step == 0 
			&& animation[eAnimType.BOSS_L_JUMP.ToString()].time >= 0.5f )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
			++m_se_play_step;
		}

		if( is_animation_playing(eAnimType.BOSS_L_JUMP.ToString() ) == false )
		{
			IsPlayDamageMotion = true;
			// When the jump clip ends, the boss is placed at the TargetPos set by SetBossActStat
			// and returns to idle.
			SetPosition(TargetPos, true);
			animation.CrossFade( eAnimType.BOSS_BASE.ToString() );
			EndBossAct();
		}
	}
	
	void InitActBossLeftMove()
	{
		animation.CrossFade( eAnimType.BOSS_L_MOVE.ToString() );
	}
	void UpdateActBossLeftMove()
	{
		// Moves toward the act's target until IsMoveEnd reports arrival.
		UpdateMove(true, true);
		
		if( IsMoveEnd(true) )
		{
			EndBossAct();
		}
	}
	
	void InitActBossRightJump()
	{
		IsPlayDamageMotion = false;

		animation.CrossFade( eAnimType.BOSS_R_JUMP.ToString() );
		m_se_play_step = 0;
	}
	void UpdateActBossRightJump()
	{
		if( m_snd_mgr != null 
			&& m_se_play_step == 0 
			&& animation[eAnimType.BOSS_R_JUMP.ToString()].time >= 0.5f )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_HIGH_SPEED_MOVE );
			++m_se_play_step;
		}


		if( is_animation_playing(eAnimType.BOSS_R_JUMP.ToString() ) == false )
		{
			IsPlayDamageMotion = true;
			SetPosition(TargetPos, true);
			animation.CrossFade( eAnimType.BOSS_BASE.ToString() );
			EndBossAct();
		}
	}
	
	void InitActBossRightMove()
	{
		animation.CrossFade( eAnimType.BOSS_R_MOVE.ToString() );
	}
	void UpdateActBossRightMove()
	{
		UpdateMove(true, true);
		
		if( IsMoveEnd(true) )
		{
			EndBossAct();
		}
	}
	
	void InitActBossShoot()
	{
		// The CharacterController stays off while throwing and is turned back on when the clip
		// ends.
		m_char_ctrl.enabled = false;
		animation.CrossFade( eAnimType.BOSS_SHOOT.ToString() );

		m_sword_state = eSwordState.BASE;
	}
	void UpdateActBossShoot()
	{
		UpdateBossShoot ();
		
		// ボス向き更新
		Vector3 camera_pos = Camera.main.transform.position;
		camera_pos.y = transform.position.y;
		transform.rotation = Quaternion.Lerp(transform.rotation, 
		                                     Quaternion.LookRotation(camera_pos - transform.position),
		                                     Time.deltaTime * 5.0f);
		
		if( is_animation_playing( eAnimType.BOSS_SHOOT.ToString() ) == false )
		{
			m_char_ctrl.enabled = true;
			EndBossAct();
		}
	}
	
	void InitActBossStart()
	{
		// Damage clips are blocked and the CharacterController stays off until the entry clip
		// finishes.
		IsPlayDamageMotion = false;

		m_char_ctrl.enabled = false;
		animation.Play( eAnimType.BOSS_START.ToString() );
		m_se_play_step = 0;
	}
	void UpdateActBossStart()
	{
		// まだ再生されていないのでロー 
		if( m_snd_mgr != null && m_se_play_step == 0 )
		{
			AnimationState anm  = animation[eAnimType.BOSS_START.ToString()];
			if( anm != null && anm.time >= 0.3f )
			{
				// The landing rumble plays once, 0.3 seconds into the entry clip.
				m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_LAND_RUMBLE );
				++m_se_play_step;
			}
		}

		if( is_animation_playing( eAnimType.BOSS_START.ToString() ) == false )
		{
			IsPlayDamageMotion = true;
			m_char_ctrl.enabled = true;
			EndBossAct();
		}
	}
	
	/// <summary>
	/// Plays a hit clip only while IsPlayDamageMotion allows it: the QTE hit during the wait, or
	/// else the normal hit once HP has fallen to m_damege_hp. For example, with max HP 10000 and
	/// m_percent 0.25 the step is 2500 and the first threshold is 7500. At HP 7400 the clip plays
	/// and UpdateDamageMotionHp lowers the threshold to 5000.
	/// </summary>
	public override void InitDamage()
	{
		if( IsPlayDamageMotion )
		{
			if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
			{
				animation.CrossFade("BOSS_BASE", DMG_ANM_CF_TIME);
				animation.CrossFade("BOSS_QTE_DAMAGE", DMG_ANM_CF_TIME);
			}
			else if( m_hp <= m_damege_hp ) // ダメージ側に上がっているか 
			{
				animation.CrossFade("BOSS_DAMAGE", DMG_ANM_CF_TIME);
			}
			// The flag stays false until OverUpdateDamage sees the clip end, so hits during the
			// clip do not restart it.
			IsPlayDamageMotion = false;
		}
		
		UpdateDamageMotionHp();
	}
	
	/// <summary>
	/// Reports the damage state done once the clip for InitDamage's branch, QTE hit or normal hit,
	/// is no longer playing.
	/// </summary>
	public override bool UpdateDamage()
	{
		bool ret = false;
		
		if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
		{
			if( is_animation_playing("BOSS_QTE_DAMAGE") == false )
			{
				ret = true;
			}
		}
		else
		{
			if( is_animation_playing("BOSS_DAMAGE") == false )
			{
				ret = true;
			}
		}
		
		
		return ret;
	}
	
	public override void InitDown()
	{
		animation.CrossFade("BOSS_DOWN");
		InitBossDead();
		
		// Gun-fire and down effects are spawned at these child nodes; a name with no matching
		// child gets no down effect.
		string[] boss_es_point = {
			"weak-point",
			"Bip01 Footsteps",
			"Bip01 Pelvis"
		};

		
		foreach( string point in boss_es_point )
		{
			ReqGunFireEffect(point);
			
			// 破壊時のエフェクト※追加 7/15
			RequestBossDownEffect(point);
		}
	}
	
	public override bool UpdateDown()
	{
		bool ret = false;
		
		// The down state ends when the down clip has finished.
		if( is_animation_playing("BOSS_DOWN") == false )
		{
			ret = true;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Converts clip time to frames at 30 per second, throws at frames 20 and 62, and shows both
	/// swords again at 105. m_sword_state makes each step happen once and in order, at most one per
	/// call. For example, at 0.7 seconds (frame 21) the first sword leaves.
	/// </summary>
	void UpdateBossShoot ()
	{
		// 剣発射処理 
		if( animation[eAnimType.BOSS_SHOOT.ToString()].time * 30 >= 20.0f && m_sword_state == eSwordState.BASE )
		{
			// Hides the held sword so only the thrown copy is seen.
			MeshRenderer m = GameObject.Find("bos_base/boss_sword00").GetComponentInChildren<MeshRenderer>();
			m.enabled = false;
			Quaternion start_rot = Quaternion.AngleAxis(120.00f, new Vector3(0, 1, 0));
			Quaternion throw_rot = Quaternion.AngleAxis(20.0f, new Vector3(1, 0, 0));
			ReqThrowSword("bos_base/weapon00", start_rot, throw_rot, m_sword_dmg, m_sword_hp);
			
			if( m_snd_mgr != null )
			{
				m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_ARM_SWING );
			}
			
			m_sword_state = eSwordState.THROW_ONE;
		}
		else if( animation[eAnimType.BOSS_SHOOT.ToString()].time * 30 >= 62.0f && m_sword_state == eSwordState.THROW_ONE )
		{
			MeshRenderer m =  GameObject.Find("bos_base/boss_sword01").GetComponentInChildren<MeshRenderer>();
			m.enabled = false;
			Quaternion start_rot = Quaternion.AngleAxis(-90.00f, new Vector3(1, 0, 0));
			Quaternion throw_rot = Quaternion.AngleAxis(20.0f, new Vector3(0, 1, 0));
			ReqThrowSword("bos_base/weapon01", start_rot, throw_rot, m_sword_dmg, m_sword_hp);
			
			if( m_snd_mgr != null )
			{
				m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_ARM_SWING );
			}
			
			m_sword_state = eSwordState.THROW_TWO;
		}

		else if( animation[eAnimType.BOSS_SHOOT.ToString()].time * 30 >= 105.0f && m_sword_state == eSwordState.THROW_TWO )
		{
			MeshRenderer m =  GameObject.Find("bos_base/boss_sword00").GetComponentInChildren<MeshRenderer>();
			m.enabled = true;
			m =  GameObject.Find("bos_base/boss_sword01").GetComponentInChildren<MeshRenderer>();
			m.enabled = true;
			m_sword_state = eSwordState.RELOAD;
		}
	}
	
	void ReqThrowSword( 
	                           string i_obj_path, 
	                           Quaternion i_start_rot, 
	                           Quaternion i_throw_rot,
	                           float i_damage,
	                           int i_hp
	                           )
	{
		// Each sword comes from the generator object named Boss1ThrowGenerator, placed at the
		// weapon node with the node's local scale and the given start rotation.
		ProjectileGenerator generator =
			GameObject.Find("Boss1ThrowGenerator").GetComponent<ProjectileGenerator>();

		Transform point = GameObject.Find(i_obj_path).transform;
		GameObject obj_instance = generator.Generate(point.position, i_start_rot, point.localScale );
		
		Boss1SwordThrow projectile = obj_instance.GetComponent<Boss1SwordThrow>();
		projectile.SetTargetToCamera();
		projectile.Speed = m_sword_speed;

		// DeltaRot takes the throw rotation passed in by UpdateBossShoot.
		projectile.DeltaRot = i_throw_rot;
		
		projectile.PlayerDamage = i_damage;
		// AttackPower gets the damage truncated to an integer, so 8.0 becomes 8.
		projectile.AttackPower = (int)i_damage;
		projectile.HP = i_hp;
		
		// リセット
		projectile.Throw();

		if( m_snd_mgr != null )
		{
			m_snd_mgr.PlaySe( SoundManager.eSound.SABER_BOOMERANG );
		}
	}
	
	void TestProjectile( 
	                           string i_obj_path, 
	                           Quaternion i_start_rot, 
	                           Quaternion i_thorw_rot,
	                           float i_damage )
	{
	}

	/// <summary>
	/// A hit during the QTE wait sends the boss back to m_tmp at double speed; other hits only
	/// enter the damage state.
	/// </summary>
	public override void OverInitDamage() 
	{
		InitDamage();

		Status = eStatus.DAMAGE;

		if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
		{
			base.IsTargetPos = true;
			TargetPos = m_tmp;
			m_speed = 2.0f;
		}
	}
	public override void OverUpdateDamage()
	{
		if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
		{
			// 元の位置に戻す 
			UpdateMove(true, true);
			
			// Both the QTE hit clip and the return must be done before the QTE resets to
			// BOSS_START and the attack act ends.
			if( UpdateDamage() && IsMoveEnd(true) )
			{
				IsPlayDamageMotion = true;
				m_qte_state = eQTEState.BOSS_START;
				m_is_qte = false;
				m_speed = 1;

				EndBossAct();
			}
		}
		else if( UpdateDamage() )
		{
			// Outside the wait, the boss resumes its current act's state once the damage clip
			// ends.
			IsPlayDamageMotion = true;
			SetStateFromAct();
		}
	}

	/// <summary>
	/// A false i_flag makes the boss strike with ATK02; with true, nothing changes here.
	/// </summary>
	public override void OverStopQteBoss( bool i_flag)
	{
		// 終了IF
		if( i_flag == false )
		{
			// QTEの終了によって、ダメージと攻撃に携る部分、
			// （死亡は無し）のフローが変わるので一応
			animation.CrossFade(eAnimType.BOSS_ATK02.ToString());
			m_se_play_step = 0;
			m_qte_state = eQTEState.BOSS_ATTACK;
		}
	}

	public override void OverUpdateQTE()
	{
		// BOSS_START freezes the dash clip by setting its speed to 0 and moves on to the wait,
		// which ends only through OverStopQteBoss or a hit.
		if( m_qte_state == eQTEState.BOSS_START ) 
		{
			// QTE開始
			animation[eAnimType.BOSS_ATK01.ToString()].speed = 0;

			// QTE待機
			m_qte_state = eQTEState.BOSS_WAIT;

		}
		else if( m_qte_state == eQTEState.BOSS_WAIT )
		{
			// QTE終了 攻撃開始
		}
		else if( m_qte_state == eQTEState.BOSS_ATTACK )
		{
			// QTE攻撃中 

			if( m_snd_mgr != null 
				&& m_se_play_step == 0 
				&& animation[eAnimType.BOSS_ATK02.ToString()].time >= 0.3f )
			{
				// The slash sound plays once, 0.3 seconds into the strike.
				m_snd_mgr.PlaySe( SoundManager.eSound.SABER_SLASH );
				++m_se_play_step;
			}


			if( is_animation_playing(eAnimType.BOSS_ATK02.ToString()) == false )
			{
				// 攻撃終わった 

				m_qte_state = eQTEState.BOSS_LEAVE;

				// 前の位置に戻る 
				animation.CrossFade(eAnimType.BOSS_START.ToString());

				// めり込むため
				SetPosition(m_tmp, true);
				// Resets the sound step so the landing rumble can play in BOSS_LEAVE.
				m_se_play_step = 0;
			}
		}
		else if( m_qte_state == eQTEState.BOSS_LEAVE )
		{
			if( m_snd_mgr != null 
				&& m_se_play_step == 0 
				&& animation[eAnimType.BOSS_START.ToString()].time >= 0.3f )
			{
				m_snd_mgr.PlaySe( SoundManager.eSound.BOSS_LAND_RUMBLE );
				++m_se_play_step;
			}


			// Clearing m_is_qte lets step 2 of the attack act end the act.
			if( is_animation_playing(eAnimType.BOSS_START.ToString()) == false )
			{
				// 帰った
				m_is_qte = false;
			}
		}
	}

	/// <summary>
	/// Gives EndBossAct the BossStageSceneController on the GameSystem object, which it tells when
	/// an act ends.
	/// </summary>
	protected override StageSceneController GetStageSceneCtrl()
	{
		return GameObject.Find("GameSystem").GetComponent<BossStageSceneController>();
	}

	string GetGroupNameChildren()
	{
		ScoreManager sccore_manager = ScoreManager.GetInstance();
		// Level 0 yields L1Group1, which CallEnemy looks up under Enemy/.
		string ret = "L" + (sccore_manager.StageLevel+1);
		ret += "Group1"; 
		return ret;
	}
}
