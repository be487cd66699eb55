/*
 * Describes one owned equipment item as the equipItemApi list calls return it. It also declares
 * durabilitySetData, one durability write passed to setEquipItemDurability. Durability always has
 * DURABILITY_MAX slots, and DurabilityCount says how many of them the parsers filled. Clone copies
 * the fields into a fresh durability array.
 */
using System;

// 装備アイテムデータ
[Serializable]
public class equipItemData
{
	/// <summary>
	/// Size of every Durability array. The list parsers write slots 0 to DurabilityCount-1, so a
	/// count above 3 throws IndexOutOfRangeException.
	/// </summary>
	public const UInt32 DURABILITY_MAX = 3;
	// 装備品の種類
	private UInt32 m_ItemType;
	// 装備品ID
	private string m_ItemId;
	// 装備品数
	private UInt16 m_ItemCount;
	// 有効な装備品数(固有のパラメータを持たない【剣と鎧】は2個以下で調整）
	private UInt16 m_DurabilityCount;
	// 耐久
	private UInt16[] m_Durability = new UInt16[DURABILITY_MAX];

	// プロパティ
	public UInt32 ItemType
	{
		get { return m_ItemType; }
		set { m_ItemType = value; }
	}
	public string ItemId
	{
		get { return m_ItemId; }
		set { m_ItemId = value; }
	}
	public UInt16 ItemCount
	{
		get { return m_ItemCount; }
		set { m_ItemCount = value; }
	}
	public UInt16 DurabilityCount
	{
		get { return m_DurabilityCount; }
		set { m_DurabilityCount = value; }
	}
	public UInt16[] Durability
	{
		get { return m_Durability; }
		set { m_Durability = value; }
	}

	// 複製メソッド
	public equipItemData Clone()
	{
		equipItemData result = new equipItemData();
		result.m_ItemType = m_ItemType;
		result.m_ItemId = m_ItemId;
		result.m_ItemCount = m_ItemCount;
		result.m_DurabilityCount = m_DurabilityCount;
		// The new array always has DURABILITY_MAX entries, so the loop below needs m_Durability to
		// be no longer than that.
		result.m_Durability = new UInt16[DURABILITY_MAX];
		{
			for (int i = 0; i < m_Durability.Length; i++)
			{
				result.m_Durability[i] = m_Durability[i];
			}
		}
		return result;
	}
}
/// <summary>
/// One durability value to write: which item by type and ID, which slot by index, and the new
/// durability.
/// </summary>
public class durabilitySetData
{
	// 装備品の種類
	private UInt32 m_ItemType;
	// 装備品ID
	private string m_ItemId;
	// 耐久のインデックス
	private UInt32 m_Index;
	// 耐久
	private UInt32 m_Durability;

	public UInt32 itemType
	{
		get { return m_ItemType; }
		set { m_ItemType = value; }
	}
	public string itemId
	{
		get { return m_ItemId; }
		set { m_ItemId = value; }
	}
	public UInt32 index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}
	public UInt32 durability
	{
		get { return m_Durability; }
		set { m_Durability = value; }
	}
}
