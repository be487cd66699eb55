/*
 * Holds a player's equipment loadout: the gun slot count, the IDs of the equipped sword, armor and
 * three guns, and a three-entry durability array for each of those five pieces. getEquipList and
 * getEquipDurabilityList fill it from server responses through the public properties. Clone
 * returns a copy with fresh durability arrays, so writes into the copy's arrays leave the original
 * untouched. The string IDs are shared references, but strings are immutable.
 */
using System;

// 選択装備
[Serializable]
public class equipData
{
	// ユーザーID
	private string m_UserId;
	// 装備スロット数
	private UInt32 m_GunSlotCount;
	// 装備している剣id(1バンドのみ)
	private string m_EquipSwordId0;
	// 装備している鎧id(1バンドのみ)
	private string m_EquipArmorId0;
	// 装備している銃id(0バンド)
	private string m_EquipGunId0;
	// 装備している銃id(1バンド)
	private string m_EquipGunId1;
	// 装備している銃id(2バンド)
	private string m_EquipGunId2;
	// 剣の耐久(1バンドのみ)
	private UInt16[] m_SwordDurability0 = new UInt16[3];
	// 鎧の耐久(1バンドのみ)
	private UInt16[] m_ArmorDurability0 = new UInt16[3];
	// 銃の耐久(0バンド)
	private UInt16[] m_GunDurability0 = new UInt16[3];
	// 銃の耐久(1バンド)
	private UInt16[] m_GunDurability1 = new UInt16[3];
	// 銃の耐久(2バンド)
	private UInt16[] m_GunDurability2 = new UInt16[3];

	public string UserId
	{
		get { return m_UserId; }
		set { m_UserId = value; }
	}
	public UInt32 GunSlotCount
	{
		get { return m_GunSlotCount; }
		set { m_GunSlotCount = value; }
	}
	public string EquipSwordId0
	{
		get { return m_EquipSwordId0; }
		set { m_EquipSwordId0 = value; }
	}
	public string EquipArmorId0
	{
		get { return m_EquipArmorId0; }
		set { m_EquipArmorId0 = value; }
	}
	public string EquipGunId0
	{
		get { return m_EquipGunId0; }
		set { m_EquipGunId0 = value; }
	}
	public string EquipGunId1
	{
		get { return m_EquipGunId1; }
		set { m_EquipGunId1 = value; }
	}
	public string EquipGunId2
	{
		get { return m_EquipGunId2; }
		set { m_EquipGunId2 = value; }
	}
	/// <summary>
	/// The array setters store the caller's array itself, so later writes through that reference
	/// change this object too. Clone is the way to get an independent copy.
	/// </summary>
	public UInt16[] SwordDurability0
	{
		get { return m_SwordDurability0; }
		set { m_SwordDurability0 = value; }
	}
	public UInt16[] ArmorDurability0
	{
		get { return m_ArmorDurability0; }
		set { m_ArmorDurability0 = value; }
	}
	public UInt16[] GunDurability0
	{
		get { return m_GunDurability0; }
		set { m_GunDurability0 = value; }
	}
	public UInt16[] GunDurability1
	{
		get { return m_GunDurability1; }
		set { m_GunDurability1 = value; }
	}
	public UInt16[] GunDurability2
	{
		get { return m_GunDurability2; }
		set { m_GunDurability2 = value; }
	}

	// 複製メソッド
	public equipData Clone()
	{
		equipData result = new equipData();
		result.m_UserId = m_UserId;
		result.m_GunSlotCount = m_GunSlotCount;
		result.m_EquipSwordId0 = m_EquipSwordId0;
		result.m_EquipArmorId0 = m_EquipArmorId0;
		result.m_EquipGunId0 = m_EquipGunId0;
		result.m_EquipGunId1 = m_EquipGunId1;
		result.m_EquipGunId2 = m_EquipGunId2;
		// Every copied array has exactly three entries whatever the source length. The loops below
		// therefore need each source array to hold at most three entries; a longer array assigned
		// through a setter would make them throw IndexOutOfRangeException.
		result.m_SwordDurability0 = new UInt16[3];
		result.m_ArmorDurability0 = new UInt16[3];
		result.m_GunDurability0 = new UInt16[3];
		result.m_GunDurability1 = new UInt16[3];
		result.m_GunDurability2 = new UInt16[3];
		{
			// Copying element by element keeps the values equal while the arrays stay separate,
			// for example durability {3,2,0} copied into a new array.
			for (int i = 0; i < m_SwordDurability0.Length; i++)
			{
				result.m_SwordDurability0[i] = m_SwordDurability0[i];
			}
			for (int i = 0; i < m_ArmorDurability0.Length; i++)
			{
				result.m_ArmorDurability0[i] = m_ArmorDurability0[i];
			}
			for (int i = 0; i < m_GunDurability0.Length; i++)
			{
				result.m_GunDurability0[i] = m_GunDurability0[i];
			}
			for (int i = 0; i < m_GunDurability1.Length; i++)
			{
				result.m_GunDurability1[i] = m_GunDurability1[i];
			}
			for (int i = 0; i < m_GunDurability2.Length; i++)
			{
				result.m_GunDurability2[i] = m_GunDurability2[i];
			}
		}
		return result;
	}
}
