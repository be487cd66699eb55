using UnityEngine;

/// <summary>
/// 敵コントローラ. Drives the Enemy on the same object: runs its action update every frame, takes
/// the damage sent to it ("Damage" messages from the gun, QTE results, boss death), pauses it and
/// passes the QTE start, result and counter-attack on to it.
/// </summary>
public class EnemyController : MonoBehaviour
{
	private Enemy	m_enemy = null;				// 動かす敵
	private bool	m_is_visible = false;		// 表示中か
	private bool	m_is_anim_paused = false;	// ポーズでアニメーションを止めたか

	/// <summary>
	/// 表示状態. Setting it shows or hides the enemy's renderers.
	/// </summary>
	public bool IsVisible
	{
		get { return m_is_visible; }
		set
		{
			m_is_visible = value;
			if( GetEnemy() != null ) {
				m_enemy.OverSetVisible( value );
			}
		}
	}

	void Awake()
	{
		m_enemy = GetComponent<Enemy>();
	}

	void Update()
	{
		if( GetEnemy() == null ) {
			return;
		}
		m_enemy.UpdateAction();
	}

	/// <summary>
	/// 敵を取得
	/// </summary>
	public Enemy GetEnemy()
	{
		if( m_enemy == null ) {
			m_enemy = GetComponent<Enemy>();
		}
		return m_enemy;
	}

	/// <summary>
	/// 体力が無くなったか
	/// </summary>
	public bool IsDead()
	{
		return GetEnemy().HP <= 0;
	}

	/// <summary>
	/// ダメージ. An enemy that is not acting or already has no HP takes none. At 0 HP it goes down:
	/// its score, money, experience and guild point are added, the kill is counted and its group
	/// is told. Otherwise it plays its damage motion.
	/// </summary>
	public void Damage( int i_damage )
	{
		Enemy enemy = GetEnemy();
		if( enemy == null || !enemy.m_b_act || enemy.HP <= 0 ) {
			return;
		}

		enemy.HP -= i_damage;
		if( enemy.HP > 0 ) {
			enemy.OverInitDamage();
			return;
		}

		//撃破
		enemy.HP = 0;
		AddDefeatResult( enemy );
		enemy.Status = Enemy.eStatus.DOWN;
		enemy.InitDown();

		EnemyGroup group = (transform.parent != null) ? transform.parent.GetComponent<EnemyGroup>() : null;
		if( group != null ) {
			group.Down();
		}
	}

	/// <summary>
	/// ポーズ. The enemy's clips stop; an enemy in a QTE keeps moving (Enemy.UpdateAction ignores
	/// the pause for it too).
	/// </summary>
	public void Pause()
	{
		Enemy enemy = GetEnemy();
		enemy.Pause = true;
		Animation anim = enemy.animation;
		if( anim == null || enemy.m_is_qte || m_is_anim_paused ) {
			return;
		}
		foreach( AnimationState state in anim ) {
			state.speed = 0.0f;
		}
		m_is_anim_paused = true;
	}

	/// <summary>
	/// ポーズ解除. Clips stopped by Pause run again at normal speed, then the enemy's AfterResume.
	/// </summary>
	public void Resume()
	{
		Enemy enemy = GetEnemy();
		enemy.Pause = false;
		Animation anim = enemy.animation;
		if( m_is_anim_paused && anim != null ) {
			foreach( AnimationState state in anim ) {
				state.speed = 1.0f;
			}
			m_is_anim_paused = false;
		}
		enemy.AfterResume();
	}

	/// <summary>
	/// QTE開始: 相手を受付中状態に
	/// </summary>
	public void StartQte()
	{
		Enemy enemy = GetEnemy();
		// ダメージモーション中ならモーションを止めてからQTEへ
		if( enemy.Status == Enemy.eStatus.DAMAGE ) {
			enemy.StartQteIfTheDamageMotion();
		}
		enemy.m_is_qte = true;
		enemy.QteMotionSet();
	}

	/// <summary>
	/// QTE終了. A boss is told the result (on failure it attacks); for other enemies the caller
	/// follows with Damage on success or Attack on failure.
	/// </summary>
	public void StopQte( bool i_success )
	{
		Enemy enemy = GetEnemy();
		if( enemy.EnemyType == Enemy.eEnemyType.BOSS ) {
			enemy.OverStopQteBoss( i_success );
		}
	}

	/// <summary>
	/// QTE失敗時の攻撃. The enemy hits the player with its attack power; an enemy other than a boss
	/// also plays its QTE attack from where the QTE held it, then leaves.
	/// </summary>
	public void Attack()
	{
		Enemy enemy = GetEnemy();
		if( enemy.EnemyType != Enemy.eEnemyType.BOSS ) {
			Animation anim = enemy.animation;
			if( anim != null && anim[ enemy.GetQTEAnimName() ] != null ) {
				anim[ enemy.GetQTEAnimName() ].speed = 1.0f;
			}
			enemy.PlayAnimQTEAttack();
			enemy.m_qte_state = Enemy.eQTEState.ATTACK;
		}

		GameObject player_obj = GameObject.Find( "Player" );
		if( player_obj == null ) {
			return;
		}
		PlayerController player = player_obj.GetComponent<PlayerController>();
		float rate = ArtifactManager.GetInstance().GetArtifactEffect( ArtifactManager.eArtifact.CORAL ).rate;
		player.PlayerDamage( DamageCalc.EnemyToPlayer( enemy, player.GetPlayerEquip().GetActiveGuard(), rate ) );
	}

	/// <summary>
	/// 撃破時の加算: score, money, experience, guild point, and the kill counts of a non-boss.
	/// </summary>
	private void AddDefeatResult( Enemy i_enemy )
	{
		ScoreManager score = ScoreManager.GetInstance();
		if( score != null ) {
			score.AddScore( i_enemy.m_score );
			score.AddGamemoney( i_enemy.m_money );
			score.AddExperience( i_enemy.m_exp );
			score.AddGuildPoint( i_enemy.m_guild_point );
		}

		if( i_enemy.EnemyType == Enemy.eEnemyType.BOSS ) {
			return;
		}
		if( score != null ) {
			score.CountEnemy++;
			if( i_enemy.EnemyType == Enemy.eEnemyType.SKELETON ) {
				score.CountSkeleton++;
			} else if( i_enemy.EnemyType == Enemy.eEnemyType.BAT ) {
				score.CountBat++;
			}
		}
		AchievementDataManager achieve = AchievementDataManager.GetInstance();
		if( achieve != null ) {
			achieve.KillEnemyNum++;
		}
	}
}
