/*
 * Collects owned equipment and picks recommended loadouts by priority. Initialize must run first,
 * since it creates the lists; AddData then looks each item up in ItemDataManager by category (0
 * gun, 1 sword, 2 guard), rejects unknown or already registered ids, and files guns by type into
 * one of eight lists. SearchEquipGun returns up to three gun slots drawn across types, while
 * SearchEquipSword and SearchEquipGuard return the single highest-priority entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class RecommendedEquip
{
	/// <summary>
	/// One registered item; use counts how many of its copies SearchEquipGun has assigned, and
	/// durability starts at 0 for guns and at Durability[0] for swords and guards.
	/// </summary>
	public struct Data
	{
		public equipItemData equip_data;
		public ItemDataBase item_data;
		public int type;
		public int use;
		public int priority;
		public int durability;

		public ItemDataGun GetItemDataGun{ get { return this.item_data as ItemDataGun; } }
		public ItemDataSwd GetItemDataSword{ get { return this.item_data as ItemDataSwd; } }
		public ItemDataGrd GetItemDataGuard{ get { return this.item_data as ItemDataGrd; } }
	}

	//定数
	private const int GUN_TYPE_MAX = 8;
	private const int NUM_SEARCH = 3;
	private const int NUM_GUN_DURABILITY = 3;
	private const int NUM_ETC_DURABILITY = 1;

	//メンバ変数
	private List<Data>[] m_list_gun;
	private List<Data> m_list_sword;
	private List<Data> m_list_guard;


	//コンストラクタ
	public RecommendedEquip()
	{
	}

	//メソッド
	public bool Initialize()
	{
		m_list_gun = new List<Data>[GUN_TYPE_MAX];
		for (int i = 0; i < GUN_TYPE_MAX; ++i)
		{
			m_list_gun[i] = new List<Data>();
		}
		m_list_sword = new List<Data>();
		m_list_guard = new List<Data>();
		return true;
	}

	public bool AddData(ItemDataManager i_mng, equipItemData i_data)
	{
		switch (i_data.ItemType)
		{
			case 0:
				return AddDataGun(i_mng, i_data);
			case 1:
				return AddDataSword(i_mng, i_data);
			case 2:
				return AddDataGuard(i_mng, i_data);
		}
		return false;
	}

	public bool AddDataGun(ItemDataManager i_mng, equipItemData i_data)
	{
		string item_id = i_data.ItemId;
		ItemDataGun item_data = i_mng.GetItemListEntity(0 , item_id) as ItemDataGun;

		if (item_data == null)
		{
			return false;
		}
		// m_type indexes the eight gun lists, so it has to lie in 0..7.
		if (SearchData(m_list_gun[item_data.m_type], item_id))
		{
			return false;
		}
		Data temp;
		temp.equip_data = i_data;
		temp.item_data = item_data;
		temp.type = item_data.m_type;
		temp.use = 0;
		temp.priority = item_data.m_priority;
		temp.durability = 0;

		m_list_gun[item_data.m_type].Add(temp);

		return true;
	}
	public bool AddDataSword(ItemDataManager i_mng, equipItemData i_data)
	{
		string item_id = i_data.ItemId;
		ItemDataSwd item_data = i_mng.GetItemListEntity(1 , item_id) as ItemDataSwd;

		if (item_data == null)
		{
			return false;
		}
		if (SearchData(m_list_sword, item_id))
		{
			return false;
		}
		Data temp;
		temp.equip_data = i_data;
		temp.item_data = item_data;
		temp.type = 0;
		temp.use = 0;
		temp.priority = item_data.m_priority;
		temp.durability = i_data.Durability[0];

		m_list_sword.Add(temp);
		
		return true;
	}
	public bool AddDataGuard(ItemDataManager i_mng, equipItemData i_data)
	{
		string item_id = i_data.ItemId;
		ItemDataGrd item_data = i_mng.GetItemListEntity(2 , item_id) as ItemDataGrd;
		
		if (item_data == null)
		{
			return false;
		}
		if (SearchData(m_list_guard, item_id))
		{
			return false;
		}
		Data temp;
		temp.equip_data = i_data;
		temp.item_data = item_data;
		temp.type = 0;
		temp.use = 0;
		temp.priority = item_data.m_priority;
		temp.durability = i_data.Durability[0];
		
		m_list_guard.Add(temp);
		
		return true;
	}

	//武器の探索を行う
	public Data[] SearchEquipGun()
	{
		// For each gun type, takes entries in priority order until their item counts reach 3 or
		// the type runs out; the merged list is then sorted by priority again.
		int num = 0;
		int id = 0;
		List<Data> temp = new List<Data>( NUM_SEARCH * 8 );
		for (int i = 0; i < GUN_TYPE_MAX; ++i)
		{
			if (m_list_gun[i].Count <= 0)
			{
				continue;
			}
			id = 0;
			num = 0;
			m_list_gun[i].Sort(SortData);
			while( num < NUM_SEARCH )
			{
				Data d = m_list_gun[i][id];
				temp.Add( d );
				num += d.equip_data.ItemCount;
				if( ++id >= m_list_gun[i].Count ){
					break;
				}
			}
		}
		temp.Sort(SortData);
		num = 0;
		id = 0;
		foreach(Data d in temp){
			num += d.equip_data.ItemCount;
		}
		// The slot count is the total number of copies, capped at 3; with no copies the result is
		// null.
		if( num > NUM_SEARCH )num = NUM_SEARCH;
		if( num <= 0 )return null;

		int type = 0;
		int max = temp.Count;
		Data[] equip = new Data[num];

		// Data is a struct, so each pick edits a copy and writes it back into temp; without that
		// write-back the use count would not advance between picks.
		Data temp_d = temp[0];
		++temp_d.use;
		temp[0] = temp_d;
		equip[id] = temp_d;
		// Each slot takes durability from the entry of the copy it uses, Durability[use - 1].
		equip[id].durability = equip[id].equip_data.Durability[temp_d.use - 1];
		type = equip[id].type;
		++id;

		//2つめは種類が違うものを優先する
		//上手く行けば3つ目も違う種類にする
		for( int i = 1; i < max; ++i ){
			// Example: A (type 0, 2 copies, priority 9), B (type 0, 1 copy, 7) and C (type 1, 1
			// copy, 5) give 3 slots: A, then C as the first entry of another type, then A again as
			// the first entry with a copy left, reading Durability[1].
			if( temp[i].type == type )continue;
			temp_d = temp[i];
			++temp_d.use;
			temp[i] = temp_d;
			equip[id] = temp_d;
			equip[id].durability = equip[id].equip_data.Durability[temp_d.use - 1];
			++id;
			break;
		}
		//2つめ以降があるなら消費個数以下の物を入れる
		for( int i = 0; i < max; ++i ){
			if( temp[i].equip_data.ItemCount <= temp[i].use )continue;
			temp_d = temp[i];
			++temp_d.use;
			temp[i] = temp_d;
			equip[id] = temp_d;
			equip[id].durability = equip[id].equip_data.Durability[temp_d.use - 1];
			++id;
			break;
		}
		//2つめ以降があるなら消費個数以下の物を入れる
		//もし数枠法残ってた場合のために
		if( id < NUM_SEARCH ){
			for( int i = 0; i < max; ++i ){
				if( temp[i].equip_data.ItemCount <= temp[i].use )continue;
				temp_d = temp[i];
				++temp_d.use;
				temp[i] = temp_d;
				equip[id] = temp_d;
				equip[id].durability = equip[id].equip_data.Durability[temp_d.use - 1];
				++id;
				break;
			}
		}
		return equip;
	}
	//剣の探索を行う
	public Data SearchEquipSword()
	{
		// Sorting in place puts the highest priority first; at least one sword must have been
		// added, since indexing an empty list throws.
		m_list_sword.Sort(SortData);
		return m_list_sword[0];
	}
	//ガードの探索を行う
	public Data SearchEquipGuard()
	{
		m_list_guard.Sort(SortData);
		return m_list_guard[0];
	}

	//	static部
	private static bool SearchData(List<Data> i_list, string i_id)
	{
		foreach (Data data in i_list)
		{
			// Matches on the looked-up item's id, so a second equipItemData with the same ItemId
			// is dropped.
			if (data.item_data.m_id == i_id)
			{
				return true;
			}
		}
		return false;
	}

	//優先度を比較して値の大きい方を前に(-1は後ろ)
	private static int SortData(Data i_l, Data i_r)
	{
		// Descending priority with -1 after everything: priorities 5, -1, 3 sort to 5, 3, -1.
		int l = i_l.priority;
		int r = i_r.priority;
		
		if (l == -1 && r == -1) return 0;
		else if (l == -1) return 1;
		else if (r == -1) return -1;
		
		return l < r ? 1 : l > r ? -1 : 0;
	}
}
