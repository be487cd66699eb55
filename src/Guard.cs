using UnityEngine;

/// <summary>
/// Guard stats loaded by id from item master data (ItemDataGrd); durability fields come from
/// Durability.
/// </summary>
public class Guard : Durability{

	public string	m_id = string.Empty;				//盾ID
	private int		m_defense_power;					//盾の防御力
	private string	m_icon_name = string.Empty;			//持っている盾のアイコン名
	private string	m_status_icon_name = string.Empty;	//持っている盾のステータスアイコン名

	public int DefensePower { get { return m_defense_power; } }
	public string IconName { get { return m_icon_name; } }
	public string StatusIconName { get { return m_status_icon_name; } }

	//耐久値指定ロード
	public bool SetParam(ItemDataManager i_mng, string i_id, int i_now_durability )
	{
		// Null, empty or unknown ids return false and leave every field unchanged.
		if( i_mng == null || i_id == null || i_id == string.Empty )return false;
		ItemDataGrd item = i_mng.GetItemListEntity(2 , i_id) as ItemDataGrd;
		if (item == null)
		{
			return false;
		}

		m_id = item.m_id;								//盾のid

		m_max_durability_point = item.m_durability;		//耐久値を設定

		//不壊の場合は耐久値を１にして、不壊フラグを立てる
		if (m_max_durability_point <= 0)
		{
			m_max_durability_point = 1;
			m_durability_inexhaustive = true;
		}

		//耐久値は指定の値 (as Sword.SetParam with a durability: not clamped to the maximum)
		m_now_durability_point = i_now_durability;

		m_defense_power = item.m_defense_power;			//盾の防御力
		m_icon_name = item.m_icon;						//usable用盾アイコン
		m_status_icon_name = item.m_status;				//status用盾アイコン

		return true;
	}
}
