/*
 * Holds one enemy's stats; the fields start empty or at -1 until WriteEnemyData fills them from a
 * row of strings.
 */
using UnityEngine;
using System.Collections;

using Ionic.Zlib;

public abstract class EnemyDataBase
{
	public string m_id;
	public string m_name;
	public int m_hp;
	public int m_attack;
	public int m_score;
	public int m_guild_point;
	public int m_exp;
	public int m_game_money;
	
	public EnemyDataBase()
	{
		m_id = string.Empty;
		m_name = string.Empty;
		m_hp = -1;
		m_attack = -1;
		m_score = -1;
		m_guild_point = -1;
		m_exp = -1;
		m_game_money = -1;
	}
	
	/// <summary>
	/// Expects at least eight strings in order: id, name, hp, attack, score, guild point, exp,
	/// money. int.Parse throws on text that is not a number.
	/// </summary>
	public void WriteEnemyData( System.Collections.ArrayList i_list )
	{
		m_id = ( string ) i_list[0];
		m_name = (string) i_list[1];
		m_hp = int.Parse((string) i_list[2]);
		m_attack = int.Parse((string) i_list[3]);
		m_score = int.Parse((string) i_list[4]);
		m_guild_point = int.Parse((string) i_list[5]);
		m_exp= int.Parse((string) i_list[6]);
		m_game_money = int.Parse((string) i_list[7]);
	}
}
