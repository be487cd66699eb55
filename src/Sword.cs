/*
 * Holds a sword's shop data, attack power, icons and durability, filled from the sword table
 * (category 1) of ItemDataManager. The two-argument SetParam loads the item and starts at full
 * durability; the three-argument form loads the same way, then overwrites the current durability
 * with a saved value.
 */
using UnityEngine;

public class Sword : Durability{

	public string	m_id = string.Empty;				//剣ID
	public string	m_name = string.Empty;				//剣の名前
	public ParticleSystem m_cutParticle;				//斬撃エフェクト(紫)
	public ParticleSystem m_thrustParticle;				//突きエフェクト(緑)
	public int    	m_price_gm;							//値段(ゲームマネー)
	public int    	m_price_rm;							//値段(リアルマネー)
	public int    	m_sell_price_gm;					//売却額(ゲームマネー)
	public int    	m_attack_power;						//剣の攻撃力
	public int		m_priority = -1;					//推奨剣の優先度
	private string	m_icon_name = string.Empty;			//持っている剣のアイコン名
	private string	m_status_icon_name = string.Empty;	//持っている剣のステータスアイコン名

	public int AttackPower { get { return m_attack_power; } }
	public string IconName { get { return m_icon_name; } }
	public string StatusIconName { get { return m_status_icon_name; } }

	public bool SetParam(ItemDataManager i_mng, string i_id)
	{
		// Returns false with nothing changed for a null manager, a null or empty id, or an unknown
		// item.
		if( i_mng == null || i_id == null || i_id == string.Empty )return false;
		ItemDataSwd item = i_mng.GetItemListEntity(1 , i_id) as ItemDataSwd;
		if (item == null)
		{
			return false;
		}

		m_id = item.m_id;								//剣のid
		m_name = item.m_name;							//剣の名前
		m_price_gm = item.m_price_gm;					//価格(gm)
		m_price_rm = item.m_price_rm;					//価格(rm)
		m_sell_price_gm = item.m_sell_price_gm;			//売却額(gm)

		m_max_durability_point = item.m_durability;		//耐久値を設定
		m_now_durability_point = m_max_durability_point;//耐久最大で開始

		//不壊の場合は耐久値を１にして、不壊フラグを立てる
		if (m_max_durability_point <= 0)
		{
			m_max_durability_point = 1;
			m_now_durability_point = 1;
			m_durability_inexhaustive = true;
		}

		m_attack_power = item.m_attack_power;			//剣の攻撃力

		m_priority = item.m_priority;					//優先度
		m_icon_name = item.m_icon;						//usable用剣アイコン
		m_status_icon_name = item.m_status;				//status用剣アイコン

		return true;
	}

	//耐久値指定ロード
	public bool SetParam(ItemDataManager i_mng, string i_id, int i_now_durability )
	{
		// The saved value replaces the current durability even for an unbreakable sword, whose
		// maximum stays 1.
		if( !SetParam( i_mng, i_id ) )return false;

		//耐久値に最初に取得した値のをセットしてしまう
		m_now_durability_point = i_now_durability;

		return true;
	}
}
