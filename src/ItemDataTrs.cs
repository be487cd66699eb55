using System.Collections;

public class ItemDataTrs : ItemDataBase
{
	// Item ID.
	public enum ItemID_Treasure{
		Effect = 13,										// 効果.
		Effect_Time,										// 効果時間.
		
		_Max,										// MAX number.
	};
	
	// Item list.
	public string m_effect;
	public int m_effect_time;

	public ItemDataTrs()
	{
		m_effect = string.Empty;
		m_effect_time = 0;
	}

	/////////////////////.
	// Override method.
	/////////////////////.
	public override void WriteItemData( ArrayList i_list )
	{
		// Write item base data.
		base.WriteItemData( i_list );

		// Write data.
		m_effect = (string)i_list[ (int)ItemID_Treasure.Effect ];
		m_effect_time = System.Int32.Parse( (string)i_list[ (int)ItemID_Treasure.Effect_Time ] );
	}
}
