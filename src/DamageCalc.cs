using UnityEngine;

/// <summary>
/// ダメージ計算.
/// Damage to the player is the attack minus the guard's defence times the guard rate (CORAL
/// artifact), at least MIN_PLAYER_DAMAGE. Gun damage to an enemy is the attack power times the
/// attack rate (AUBE artifact), at least MIN_ENEMY_DAMAGE. The sword gives the QTE its time limit:
/// the stage base time plus SWORD_QTE_TIME_PER_POWER seconds per attack point, times the rate
/// (CROWN artifact).
/// </summary>
public static class DamageCalc
{
	private const float	MIN_PLAYER_DAMAGE			= 1.0f;		// プレイヤーが受ける最低ダメージ
	private const int	MIN_ENEMY_DAMAGE			= 1;		// 敵が受ける最低ダメージ
	private const float	SWORD_QTE_TIME_PER_POWER	= 0.1f;		// 剣の攻撃力1あたりのQTE延長時間(秒)

	/// <summary>
	/// 敵 → プレイヤー
	/// </summary>
	public static float EnemyToPlayer( Enemy i_enemy, Guard i_guard, float i_rate )
	{
		return ToPlayer( i_enemy.AttackPower, i_guard, i_rate );
	}

	/// <summary>
	/// 投げ物 → プレイヤー
	/// </summary>
	public static float ProjectileToPlayer( ProjectileBase i_projectile, Guard i_guard, float i_rate )
	{
		return ToPlayer( i_projectile.PlayerDamage, i_guard, i_rate );
	}

	/// <summary>
	/// 剣 → 敵 (QTEの制限時間)
	/// </summary>
	public static float PlayerToEnemySword( Sword i_sword, float i_base_time, float i_rate )
	{
		float time = i_base_time;
		if( i_sword != null ) {
			time += i_sword.AttackPower * SWORD_QTE_TIME_PER_POWER;
		}
		return time * i_rate;
	}

	/// <summary>
	/// 銃 → 敵
	/// </summary>
	public static int PlayerToEnemyGun( Gun i_gun, float i_rate )
	{
		int damage = (int)( i_gun.AttackPower * i_rate );
		if( damage < MIN_ENEMY_DAMAGE ) {
			damage = MIN_ENEMY_DAMAGE;
		}
		return damage;
	}

	private static float ToPlayer( float i_attack, Guard i_guard, float i_rate )
	{
		float defense = 0.0f;
		if( i_guard != null ) {
			defense = i_guard.DefensePower * i_rate;
		}
		float damage = i_attack - defense;
		if( damage < MIN_PLAYER_DAMAGE ) {
			damage = MIN_PLAYER_DAMAGE;
		}
		return damage;
	}
}
