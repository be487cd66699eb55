using System;

/// <summary>
/// Plain singleton holding the play state that the scenes hand on to each other: membership,
/// equipment, helper, bombs and the treasures, keys and map that the area start placed.
/// </summary>
public class GameDataManager
{
	/// <summary>
	/// デバッグ情報 (pirates_debug.dat)
	/// </summary>
	[Serializable]
	public class debugData
	{
		public bool invincible = false;		// プレイヤー無敵
		public bool find_raidboss = false;	// レイドボスを必ず出現させる
	}

	private static GameDataManager s_instance = new GameDataManager();

	private GameDataManager()
	{
	}

	// インスタンス取得
	public static GameDataManager GetInstance()
	{
		return s_instance;
	}

	// 会員フラグ (プラットフォームにログインした会員ならtrue、ゲストならfalse)
	private bool m_membership_flag = false;
	public bool MembershipFlag
	{
		get { return m_membership_flag; }
		set { m_membership_flag = value; }
	}

	// 装備データ (null until the Equip scene or a score load sets it)
	private equipData m_equip_data = null;
	public equipData EquipData
	{
		get { return m_equip_data; }
		set { m_equip_data = value; }
	}

	// ボム使用数
	private uint m_bomb_use_count = 0;
	public uint BombUseCount
	{
		get { return m_bomb_use_count; }
		set { m_bomb_use_count = value; }
	}

	// ボムチャージ
	private uint m_bomb_charge = 0;
	public uint BombCharge
	{
		get { return m_bomb_charge; }
		set { m_bomb_charge = value; }
	}

	// 助っ人使用回数
	private int m_helper_use_count = 0;
	public int HelperUseCount
	{
		get { return m_helper_use_count; }
		set { m_helper_use_count = value; }
	}

	// 助っ人ID
	private string m_helper_id = string.Empty;
	public string HelperID
	{
		get { return m_helper_id; }
		set { m_helper_id = value; }
	}

	// 助っ人名
	private string m_helper_name = string.Empty;
	public string HelperName
	{
		get { return m_helper_name; }
		set { m_helper_name = value; }
	}

	// エリアに置く宝箱の数
	private uint m_treasure_gold_num = 0;
	public uint TreasureGoldNum
	{
		get { return m_treasure_gold_num; }
		set { m_treasure_gold_num = value; }
	}

	private uint m_treasure_silver_num = 0;
	public uint TreasureSilverNum
	{
		get { return m_treasure_silver_num; }
		set { m_treasure_silver_num = value; }
	}

	private uint m_treasure_bronze_num = 0;
	public uint TreasureBronzeNum
	{
		get { return m_treasure_bronze_num; }
		set { m_treasure_bronze_num = value; }
	}

	// エリアに置く鍵の数
	private uint m_key_gold_num = 0;
	public uint KeyGoldNum
	{
		get { return m_key_gold_num; }
		set { m_key_gold_num = value; }
	}

	private uint m_key_silver_num = 0;
	public uint KeySilverNum
	{
		get { return m_key_silver_num; }
		set { m_key_silver_num = value; }
	}

	private uint m_key_bronze_num = 0;
	public uint KeyBronzeNum
	{
		get { return m_key_bronze_num; }
		set { m_key_bronze_num = value; }
	}

	// エリアに地図を置くか
	private bool m_map_flag = false;
	public bool MapFlag
	{
		get { return m_map_flag; }
		set { m_map_flag = value; }
	}

	// デバッグ情報
	private debugData m_debug_data = new debugData();
	public debugData DebugData
	{
		get { return m_debug_data; }
		set { m_debug_data = value; }
	}
}
