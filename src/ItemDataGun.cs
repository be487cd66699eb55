/*
 * Extends the base item row with eight weapon columns at indexes 13 to 20, so WriteItemData needs
 * a row of at least 21 strings. It loads the base columns first, then parses each weapon column;
 * every column except the auto speed is an integer.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class ItemDataGun : ItemDataBase {
	public int m_effect_type;			//!< 武器特殊効果
	public int m_type;			//!< 武器の種類

	public int m_attack_power;			//!< 攻撃力
	public int m_max_loaded_num;		//!< 装填数
	public int m_remained_num;			//!< 残数
	public int m_attack_range;			//!< 攻撃範囲
	public float m_auto_speed;			//!< オート時間

	public int m_priority;				//!< 優先度

    //! アイテムのＩＤ文字列
    public enum ItemID_Gun
    {
        /// <summary>
        /// Setting EffectType to ItemID_Base._Max (13) continues the numbering after the base
        /// columns; inserting a member here shifts every later column index.
        /// </summary>
        EffectType  = ItemID_Base._Max,	//!< 武器特殊効果
        Type,							//!< 武器の種類

        AttackPower,		//!< 攻撃力
        MaxLoadedNum,		//!< 装填数
        RemainedNum,		//!< 残数
        AttackRange,		//!< 攻撃範囲
        AutoSpeed,			//!< オート時間

        Priority,			//!< 優先度

        _Max,
    } 

    //! コンストラクタ
    public ItemDataGun():base()
    {
        m_effect_type = 0;
        m_type = 0;

        m_attack_power = 0;
        m_max_loaded_num = 0;
        m_remained_num = 0;
        m_attack_range = 0;
        m_auto_speed = 0.0f;

        // -1 marks the priority as not yet loaded, while the combat values start at zero.
        m_priority = -1;
    }

    //！　アイテムデータをセットする
    public override void WriteItemData(ArrayList i_list)
    {
        base.WriteItemData(i_list);

        // A non-numeric cell makes int.Parse throw here, after the base fields have already been
        // overwritten.
        m_effect_type = int.Parse((string)i_list[(int)ItemID_Gun.EffectType]);
        m_type = int.Parse((string)i_list[(int)ItemID_Gun.Type]);

        m_attack_power =    int.Parse((string)i_list[(int)ItemID_Gun.AttackPower]);
        m_max_loaded_num =  int.Parse((string)i_list[(int)ItemID_Gun.MaxLoadedNum]);
        m_remained_num =    int.Parse((string)i_list[(int)ItemID_Gun.RemainedNum]);
        m_attack_range =    int.Parse((string)i_list[(int)ItemID_Gun.AttackRange]);
        // float.Parse uses the invariant culture, so the decimal separator is always a dot.
        m_auto_speed =      float.Parse((string)i_list[(int)ItemID_Gun.AutoSpeed], CultureInfo.InvariantCulture);

        m_priority =        int.Parse((string)i_list[(int)ItemID_Gun.Priority]);
    }
}
