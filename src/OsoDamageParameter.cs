/*
 * Damage payload: hit count subtracted from HP, plus a direction.
 */
using UnityEngine;

public class OsoDamageParameter
{
	public int m_hit_num;
	public Vector3 m_dir;
	
	public OsoDamageParameter(int i_num, Vector3 i_dir)
	{
		m_hit_num = i_num;
		m_dir = i_dir;
	}
}
