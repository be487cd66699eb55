using UnityEngine;

/// <summary>
/// Base for bosses whose HP comes from ScoreManager. A damage motion plays each time HP reaches a
/// threshold, and the threshold then drops by a fixed step.
/// </summary>
public class BossBase : Enemy {

	protected int m_damege_hp;	// ボスの攻撃側により数値が減るが、画面上の減りは無視＆小刻みに減T 
	protected int m_damage;
	public float m_percent = 0.25f; //※追加 7/15
	public GameObject m_broken_eff_prefab;
	// Use this for initialization
	void Awake () 
	{
		m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();
	}

	void Start () 
	{
		InitBossCommon();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override void InitDamage()
	{

	}

	public override bool UpdateDamage()
	{
		return true;
	}

	public override void InitDown()
	{

	}

	public override bool UpdateDown()
	{
		bool ret = false;

		return ret;
	}

	public override void QteMotionSet()
	{
		m_qte_state = eQTEState.BOSS_START;
	}

	public override void OverInitDamage()
	{
		
	}
	public override void OverUpdateDamage()
	{

	}

	public void SetBossActStat( cAction i_act )
	{
		CurrentType = i_act.type;
		TargetPos = i_act.target_pos;

	}

	//--------------------------------
	// 説明：作り直すために付け足し
	//------------------------------
	protected void EndBossAct()
	{
		// イベント終了を伝える
		StageSceneController ss_ctrl = GetStageSceneCtrl();
		// Needs a subclass override of GetStageSceneCtrl, because the base version returns null.
		ss_ctrl.SendMessage("MessageActEnd", true);
		CurrentType = eActType.NUM;

		StartNextAct(false);
	}

	/// <summary>
	/// Subclasses that end acts through EndBossAct must return their own controller.
	/// </summary>
	protected virtual StageSceneController GetStageSceneCtrl()
	{
		// 親クラスのままの場合は取らないようにしている
		return null;
	}

	/// <summary>
	/// OverInitDamage of a boss whose attack waits in a QTE, as BossSkeleton's does: a hit during
	/// the wait sends the boss back to the attack's start point (m_tmp) at double speed.
	/// </summary>
	protected void InitDamageInQteWait()
	{
		InitDamage();

		Status = eStatus.DAMAGE;

		if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
		{
			IsTargetPos = true;
			TargetPos = m_tmp;
			m_speed = 2.0f;
		}
	}

	/// <summary>
	/// OverUpdateDamage to match: once the damage motion is over and the boss is back, the QTE and
	/// the attack end.
	/// </summary>
	protected void UpdateDamageInQteWait()
	{
		if( m_is_qte && m_qte_state == eQTEState.BOSS_WAIT )
		{
			// 元の位置に戻す
			UpdateMove(true, true);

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
			IsPlayDamageMotion = true;
			SetStateFromAct();
		}
	}

	/// <summary>
	/// InitDown of a boss that falls with i_down_anim, with the down effects on BossSkeleton's
	/// points.
	/// </summary>
	protected void InitDownWithEffects( string i_down_anim )
	{
		animation.CrossFade(i_down_anim);
		InitBossDead();

		string[] boss_es_point = { "weak-point", "Bip01 Footsteps", "Bip01 Pelvis" };
		foreach( string point in boss_es_point )
		{
			ReqGunFireEffect(point);
			RequestBossDownEffect(point);
		}
	}

	/// <summary>
	/// OverStopQteBoss of a dash attack: a failed QTE strikes with i_atk_anim.
	/// </summary>
	protected void StopDashQte( bool i_flag, string i_atk_anim )
	{
		// QTE失敗: 攻撃
		if( i_flag == false )
		{
			animation.CrossFade(i_atk_anim);
			m_qte_state = eQTEState.BOSS_ATTACK;
		}
	}

	/// <summary>
	/// OverUpdateQTE of a dash attack: the dash (i_run_anim) stops for the wait; after the strike
	/// the boss is back at the start point (m_tmp) and plays i_back_anim, which ends the QTE.
	/// </summary>
	protected void UpdateDashQte( string i_run_anim, string i_atk_anim, string i_back_anim )
	{
		if( m_qte_state == eQTEState.BOSS_START )
		{
			// 突進の姿勢で止める
			animation[i_run_anim].speed = 0;
			m_qte_state = eQTEState.BOSS_WAIT;
		}
		else if( m_qte_state == eQTEState.BOSS_ATTACK )
		{
			if( is_animation_playing(i_atk_anim) == false )
			{
				// 前の位置に戻る
				m_qte_state = eQTEState.BOSS_LEAVE;
				animation.CrossFade(i_back_anim);
				SetPosition(m_tmp, true);
			}
		}
		else if( m_qte_state == eQTEState.BOSS_LEAVE )
		{
			if( is_animation_playing(i_back_anim) == false )
			{
				m_is_qte = false;
			}
		}
	}

	// 投げ物をカメラへ投げる: a straight projectile from a throw generator
	protected void ThrowToCamera( GameObject i_obj_instance, float i_speed, float i_damage, int i_hp )
	{
		ProjectileStraight projectile = i_obj_instance.GetComponent<ProjectileStraight>();
		projectile.SetTargetToCamera();
		projectile.Speed = i_speed;
		projectile.PlayerDamage = i_damage;
		projectile.AttackPower = (int)i_damage;
		projectile.HP = i_hp;
		projectile.Throw();
	}

	// 子アクティブ
	protected void CallEnemy( string i_eg_name )
	{
		// The group must exist at this path, because GameObject.Find returns null when it does
		// not.
		string name = "Enemy/" + i_eg_name;
		EnemyGroup group 
			= GameObject.Find(name).GetComponentInChildren<EnemyGroup>() as EnemyGroup;

		group.ReActive();
	}

	// 子の動きが終わったか判断する
	protected bool IsCallEnemyAct( string i_eg_name )
	{
		string name = "Enemy/" + i_eg_name;
		bool ret = false;

		EnemyGroup group = GameObject.Find(name).GetComponentInChildren<EnemyGroup>() as EnemyGroup;
		// True while the group is active and still has live enemies.
		if( group.IsActive() && group.IsEnemyActive() )
		{
			ret = true;
		}

		return ret;
	}

	// 被ダメージアニメ
	protected void UpdateDamageMotionHp()
	{
		// Nothing to do until HP reaches the threshold.
		if( m_hp > m_damege_hp )
		{
			return;
		}

		// A zero or negative step would never lower the threshold, so the loop below would not
		// end.
		if( m_damage <= 0 )
		{
			return;
		}

		// Steps the threshold down until it is below HP again. With a step of 2500 and a threshold
		// of 7500, HP 4000 moves it to 5000 and then to 2500, so one motion covers both crossings.
		while( m_hp <= m_damege_hp )
		{
			m_damege_hp -= m_damage;
		}
	}

	protected void InitBossCommon()
	{
		enabled = false;


		int score_num = 0;

		// HP系設定
		ScoreManager score_manager = ScoreManager.GetInstance();
		if( score_manager != null )
		{
			score_num = score_manager.StageNum;
		}
		if( score_manager != null )
		{
			// A stored HP of zero or less is replaced by the stage maximum below. That branch uses
			// score_manager unchecked and is only reached when it exists, because the fallback HP
			// is positive.
			m_hp = score_manager.GetBossHp(score_num);
		}
		else
		{
			// GameSceneからの直起動時用
			m_hp = 10000;
		}
		
		//ここでHPのチェック（マルチで次ステージに行っても減っていないことがある）
		if( m_hp <= 0 )
		{
			//パーティからステージ最大HP取ってくる（キャラセレで最強装備変わってマルチ時減ったりするかも？w
			score_manager.SetBossHp(score_num, score_manager.GetBossMaxHp(score_num));
			m_hp = score_manager.GetBossMaxHp(score_num);
		}

		if( score_manager != null )
		{
			// The step comes from maximum HP, not current HP, so a resumed boss keeps the same
			// step size. A maximum of 10000 at 0.25 gives 2500.
			m_damage = (int)(score_manager.GetBossMaxHp(score_num) * m_percent);
		}
		else
		{
			m_damage = (int)(m_hp * m_percent);
		}

		// ダメージ用に仮記憶
		m_damege_hp = m_hp - m_damage;


		// 射撃エフェクト
		if( m_gun_fire_eff_prefab == null )
		{
			// Only loaded when no prefab was assigned.
			m_gun_fire_eff_prefab = Resources.Load("Common/Effect/Particle/Gun_Fire_Ske/Gun_Particle_System") as GameObject;
		}

		//破壊時のエフェクト※追加 7/15
		m_broken_eff_prefab = Resources.Load("Common/Effect/Particle/Get_Box/GetBox_Particle_System") as GameObject;
	}

	/// <summary>
	/// Stops game time. Every non-boss enemy and every breakable projectile takes 99999 damage, and
	/// enemies off screen are also paused.
	/// </summary>
	protected void InitBossDead()
	{
		// ボスが死んだらタイム停止//
		TimeManager time_manager = TimeManager.GetInstance();
		time_manager.SetCountGameTime(false);

		{
			// ダメージ
			GameObject[] enemy_obj_list = GameObject.FindGameObjectsWithTag("Enemy");
			EnemyController critter;

			int damage = 99999;
			foreach( GameObject i_enemy in enemy_obj_list )
			{
				critter = (EnemyController)i_enemy.GetComponent(typeof(EnemyController));
				if( critter != null )
				{
					if( critter.GetEnemy().EnemyType == Enemy.eEnemyType.BOSS ) { continue; }
					critter.Damage(damage);

					// 画面内でなければ停止も
					if( critter.IsVisible == false )
					{
						critter.Pause();
					}
				}
			}
		}

		// ボスが死んだら投げ物のダメージもたまGして削除する
		{
			GameObject[] projectile_list = GameObject.FindGameObjectsWithTag("Projectile");
			ProjectileBase projectile;
			foreach( GameObject i_pro in projectile_list )
			{
				projectile = (ProjectileBase)i_pro.GetComponent(typeof(ProjectileBase));
				if( projectile != null )
				{
					// Projectiles flagged DisableBreak are left untouched.
					if( projectile.DisableBreak ) { continue; }
					projectile.Damage(99999);
				}
			}
		}
	}

	/// <summary>
	/// Uses the first node named i_node_name among this object and its children. When nothing
	/// matches, no effect is spawned.
	/// </summary>
	protected void RequestBossDownEffect( string i_node_name )
	{
		if( m_broken_eff_prefab != null )
		{
			Transform point = null;
			Transform[] t_array = GetComponentsInChildren<Transform>();
			foreach( Transform tr in t_array )
			{
				if( tr.gameObject.name.Equals(i_node_name) )
				{
					point = tr as Transform;
					break;
				}
			}
			
			if( point == null ) { return; }
			
			
			GameObject effect = Instantiate( m_broken_eff_prefab, point.position, point.rotation ) as GameObject;
			
			if( effect != null )
			{
				AutoDestructParticleSystemObject [] obj_array = effect.GetComponentsInChildren<AutoDestructParticleSystemObject>();
				// Adds the auto-destruct component only when the prefab has none, so the instance
				// never carries two.
				if( obj_array == null || obj_array.Length <= 0 )
				{
					effect.AddComponent<AutoDestructParticleSystemObject>();
				}
			}
		}
	}
}
