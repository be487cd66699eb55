using System.Collections;

public class ItemDataSwd : ItemDataBase
{
	/// <summary>
	/// These are columns 13 and 14, after the shared base columns. A non-numeric cell makes
	/// Int32.Parse throw.
	/// </summary>
	public enum ItemID_Sword{
		AttackPower = 13,								// 攻撃力.
		Priority,										// 優先度.
		
		_Max,										// MAX number.
	};

	// Attack power.
	public int m_attack_power;

	// Priority.
	public int m_priority;

	public ItemDataSwd()
	{
		m_attack_power = 0;
		// -1 stays until a row is written.
		m_priority = -1;
	}
	
	/////////////////////.
	// Override method.
	/////////////////////.
	public override void WriteItemData( ArrayList i_list )
	{
		// Write item base data.
		base.WriteItemData( i_list );

		// Write data.
		m_attack_power = System.Int32.Parse( (string)i_list[ (int)ItemID_Sword.AttackPower ] );
		m_priority = System.Int32.Parse( (string)i_list[ (int)ItemID_Sword.Priority ] );
	}
}
