/*
 * Extends the base item row with two integer columns, read at indexes 13 and 14 after the base
 * columns, so each row needs at least 15 entries.
 */
using UnityEngine;
using System.Collections;

public class ItemDataGrd : ItemDataBase {
	public int m_defense_power;		//!< 防御力
	public int m_priority;		//!< 優先度

    //! アイテムのＩＤ文字列
    public enum ItemID_Sword
    {
        DefensePower = ItemID_Base._Max,    //!< 防御力
        Priority,                           //!< 優先度

        _Max,
    }

    //! コンストラクタ
    public ItemDataGrd():base()
    {
        m_defense_power = 0;
        // -1 marks the priority as not yet loaded, as the base constructor does for its own
        // fields.
        m_priority = -1;
    }

    //！　アイテムデータをセットする
    public override void WriteItemData(ArrayList i_list)
    {
        base.WriteItemData(i_list);

        m_defense_power =     int.Parse((string)i_list[(int)ItemID_Sword.DefensePower]);
        m_priority =          int.Parse((string)i_list[(int)ItemID_Sword.Priority]);
    }
}
