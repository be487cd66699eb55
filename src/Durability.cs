using UnityEngine;

/// <summary>
/// 耐久値 (base of Sword, Gun and Guard; a component, as the scene holds its Sword components on the
/// sword controller). Each use takes one point; an inexhaustive item never wears and is shown as full.
/// </summary>
public class Durability : MonoBehaviour
{
	protected int	m_max_durability_point = 0;			//耐久値の最大
	public int		m_now_durability_point = 0;			//現在の耐久値
	protected bool	m_durability_inexhaustive = false;	//不壊フラグ

	public bool DurabilityInexhaustive { get { return m_durability_inexhaustive; } }
	public int NowDurabilityPoint { get { return m_now_durability_point; } }
	public int MaxDurabilityPoint { get { return m_max_durability_point; } }

	/// <summary>
	/// 耐久値を1減らす。不壊なら減らさず、0より下にはならない。
	/// </summary>
	public void DecDurability()
	{
		if( m_durability_inexhaustive )return;

		if( m_now_durability_point > 0 )
		{
			m_now_durability_point--;
		}
	}
}
