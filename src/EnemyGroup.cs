using UnityEngine;

/// <summary>
/// 敵グループ. Holds the enemies (EnemyController objects) below it: makes them appear and act,
/// stops, pauses and resumes them, and takes them down. The group is active from Active, ReActive
/// or EnemyActive until every enemy in it is down or it is made to disappear.
/// </summary>
public class EnemyGroup : MonoBehaviour
{
	private bool	m_is_active = false;	// グループが出現中か
	private int		m_down_num = 0;			// 倒れた敵の数

	/// <summary>
	/// 下にある敵コントローラ (inactive objects included, so the enemies can be found before they
	/// appear)
	/// </summary>
	private EnemyController[] GetEnemyControllers()
	{
		return GetComponentsInChildren<EnemyController>( true );
	}

	/// <summary>
	/// 名前で敵コントローラを取得 (null when no enemy of that name is below the group)
	/// </summary>
	public EnemyController GetEnemyController( string i_name )
	{
		foreach( EnemyController ec in GetEnemyControllers() ) {
			if( ec.name == i_name ) {
				return ec;
			}
		}
		return null;
	}

	/// <summary>
	/// グループ出現: every enemy below starts acting (it shows itself once its start delay is
	/// over). An enemy already taken down starts again from its start state.
	/// </summary>
	public void Active()
	{
		Appear( false );
	}

	/// <summary>
	/// 再出現 (a boss calls its minions again): every enemy below starts again from its start
	/// state.
	/// </summary>
	public void ReActive()
	{
		Appear( true );
	}

	private void Appear( bool i_reset_all )
	{
		m_is_active = true;
		m_down_num = 0;
		foreach( EnemyController ec in GetEnemyControllers() ) {
			ec.gameObject.SetActive( true );
			Enemy enemy = ec.GetEnemy();
			if( enemy == null ) {
				continue;
			}
			enemy.enabled = true;
			if( i_reset_all || enemy.HP <= 0 ) {
				enemy.ReActive();
			} else {
				enemy.m_b_act = true;
			}
		}
	}

	/// <summary>
	/// グループが出現中か
	/// </summary>
	public bool IsActive()
	{
		return m_is_active;
	}

	/// <summary>
	/// まだ動いている敵がいるか (acting with HP left)
	/// </summary>
	public bool IsEnemyActive()
	{
		foreach( EnemyController ec in GetEnemyControllers() ) {
			Enemy enemy = ec.GetEnemy();
			if( enemy != null && enemy.m_b_act && enemy.HP > 0 ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 敵を動かす (at a boss's start, or again after EnemyStop); enemies taken down stay down. The
	/// group counts as active from then on.
	/// </summary>
	public void EnemyActive()
	{
		m_is_active = true;
		foreach( EnemyController ec in GetEnemyControllers() ) {
			Enemy enemy = ec.GetEnemy();
			if( enemy == null || enemy.HP <= 0 ) {
				continue;
			}
			enemy.m_b_act = true;
		}
	}

	/// <summary>
	/// 敵を止める: they stop acting and go idle.
	/// </summary>
	public void EnemyStop()
	{
		foreach( EnemyController ec in GetEnemyControllers() ) {
			Enemy enemy = ec.GetEnemy();
			if( enemy == null || !enemy.m_b_act ) {
				continue;
			}
			enemy.m_b_act = false;
			enemy.Stop();
		}
	}

	/// <summary>
	/// 敵をポーズ
	/// </summary>
	public void EnemyPause()
	{
		foreach( EnemyController ec in GetEnemyControllers() ) {
			if( ec.GetEnemy() != null ) {
				ec.Pause();
			}
		}
	}

	/// <summary>
	/// 敵のポーズ解除
	/// </summary>
	public void EnemyResume()
	{
		foreach( EnemyController ec in GetEnemyControllers() ) {
			if( ec.GetEnemy() != null ) {
				ec.Resume();
			}
		}
	}

	/// <summary>
	/// 敵を消す (殲滅): every enemy still acting disappears and the group ends.
	/// </summary>
	public void EnemyDisappear()
	{
		foreach( EnemyController ec in GetEnemyControllers() ) {
			Enemy enemy = ec.GetEnemy();
			if( enemy != null && enemy.m_b_act ) {
				enemy.Disappear();
			}
		}
		m_is_active = false;
	}

	/// <summary>
	/// 敵が1体倒れた. When every enemy of the group is down, the group ends.
	/// </summary>
	public void Down()
	{
		m_down_num++;
		if( m_down_num >= GetEnemyControllers().Length ) {
			m_is_active = false;
		}
	}
}
