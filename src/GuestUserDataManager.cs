using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plain singleton keeping a guest's progress on this device, in place of the server calls that
/// members make: items and equipment, money, level, play time, tutorial, story, clear values and
/// the stage boss. Save() writes it to persistentDataPath/UserID/pirates_guest.dat through
/// FileUtility, Load() reads it back (or starts a new guest).
/// </summary>
public class GuestUserDataManager
{
	/// <summary>
	/// Item types of the resources that AddItem adds to the money instead of the item list. They
	/// share the server's itemType space (PresentDataManager.eItemType).
	/// </summary>
	public enum eResourceType
	{
		GM = (int)PresentDataManager.eItemType.GAMEMONEY,
	}

	/// <summary>
	/// ゲストのセーブデータ
	/// </summary>
	[Serializable]
	public class GuestData
	{
		public ushort level = 1;						// レベル
		public uint exp = 0;							// 経験値 (累計)
		public uint gm = 0;								// ゴールド
		public uint rm = 0;								// レッド
		public uint rest_time = TIME_MAX;				// 残りプレイ時間 (秒)
		public long rest_time_date = 0;					// rest_time を数えた時刻 (UnixTime 秒)
		public uint bomb_charge = 0;					// ボムチャージ
		public uint bomb_count = 1;						// ボムの所持数
		public uint tutorial_step = 0;					// チュートリアル進行
		public uint tutorial_flag = 0;					// チュートリアルフラグ
		public List<string> story_id = new List<string>();						// 見たストーリー
		public List<valueDataList> value_data = new List<valueDataList>();		// ステージ別クリア情報
		public string stage_boss_id = string.Empty;		// 戦闘中のステージボス
		public uint stage_boss_hp = 0;					// そのボスの残りHP
		public uint stage_boss_time = 0;				// そのボスとの戦闘時間の合計
		public equipData equip_data = null;				// 装備
		public List<equipItemData> equip_item_data = new List<equipItemData>();	// 装備アイテム
		public List<itemData> item_data = new List<itemData>();					// アイテム

		// 保存用の複製
		public GuestData Clone()
		{
			GuestData data = (GuestData)MemberwiseClone();
			data.story_id = new List<string>(story_id);
			data.value_data = value_data.ConvertAll(value => {
				valueDataList copy = new valueDataList();
				copy.stageId = value.stageId;
				copy.areaId = value.areaId;
				copy.level = value.level;
				copy.isClear = value.isClear;
				copy.valueId = value.valueId;
				return copy;
			});
			data.equip_data = (equip_data != null) ? equip_data.Clone() : null;
			data.equip_item_data = equip_item_data.ConvertAll(equip => equip.Clone());
			data.item_data = item_data.ConvertAll(item => item.Clone());
			return data;
		}
	}

	// セーブファイル名
	private const string s_filename = "pirates_guest.dat";

	// プレイ時間 (TimeManager: 60秒、メニューにいる間20秒ごとに1秒回復)
	private const uint TIME_MAX = 60;
	private const uint TIME_RECOVERY_SECONDS = 20;

	// 1レベルに必要な経験値
	private const uint LEVEL_EXP = 100;

	// ゲストの宝箱の上限 (UITreasure)
	private const uint TREASURE_MAX = 20;

	// checkTreasureMax.state の上限未到達
	private const ushort TREASURE_STATE_NOT_MAX = 1;

	// 最初の銃スロット数 (ShopSceneController のゲスト)
	private const uint FIRST_GUN_SLOT_COUNT = 2;

	// アイテムID
	private const string SANDGLASS_ID = "ITM00000";
	private const string GUN_SLOT_ID = "ITM00100";
	private const string BOMB_ID = "ITM00110";
	private const string RM_ID = "RMN00000";
	// 宝箱 (銅・銀・金) と、それを開ける同じ種類の鍵
	private static readonly string[] TREASURE_BOX_ID = { "BOX00000", "BOX00001", "BOX00002" };
	private static readonly string[] KEY_ID = { "ITM00004", "ITM00003", "ITM00002" };
	// 最初から装備している物 (PlayerEquip)
	private static readonly string[] DEFAULT_EQUIP_ID = { "GUN00000", "SWD00000", "GRD00000" };

	// 保存中フラグ
	private static bool s_is_data_saving = false;
	private static GuestData s_data_save = null;
	private static string s_data_path = null;

	private static GuestUserDataManager s_instance = new GuestUserDataManager();

	private GuestData m_data = CreateData();
	private System.Random m_random = new System.Random();

	private GuestUserDataManager()
	{
	}

	// インスタンス取得
	public static GuestUserDataManager GetInstance()
	{
		return s_instance;
	}

	public GuestData Data
	{
		get { return m_data; }
	}

	// 読み込み済みフラグ
	private bool m_load_flag = false;
	public bool LoadFlag
	{
		get { return m_load_flag; }
		set { m_load_flag = value; }
	}

	// バックグラウンドで保存中か
	public bool IsDataSaving
	{
		get { return s_is_data_saving; }
	}

	// エリアリザルトのリクエスト (UpdateAreaResult で使う)
	private areaResult.requestData m_area_result_request;
	public areaResult.requestData AreaResultRequest
	{
		get { return m_area_result_request; }
		set { m_area_result_request = value; }
	}

	// ステージボスリザルトのリクエスト (UpdateBossResult で使う)
	private resultStageBoss.requestData m_boss_result_request;
	public resultStageBoss.requestData BossResultRequest
	{
		get { return m_boss_result_request; }
		set { m_boss_result_request = value; }
	}

	// フィーバー (ゲストには無い)
	public feverData FeverData
	{
		get { return new feverData(); }
	}

	// ステージ別クリア情報
	public valueData ValueData
	{
		get
		{
			valueData data = new valueData();
			data.valueDataList = new List<valueDataList>(m_data.value_data);
			data.valueCount = (uint)data.valueDataList.Count;
			return data;
		}
	}

	// チュートリアル情報
	public getTutorialData.responseData TutorialRespons
	{
		get
		{
			getTutorialData.responseData res = new getTutorialData.responseData();
			res.tutorialStep = m_data.tutorial_step;
			res.tutorialFlag = m_data.tutorial_flag;
			return res;
		}
	}

	// ストーリー履歴
	public getStoryHistoryList.responseData StoryRespons
	{
		get
		{
			getStoryHistoryList.responseData res = new getStoryHistoryList.responseData();
			res.storyId = m_data.story_id.ToArray();
			res.listCount = res.storyId.Length;
			return res;
		}
	}

	//--------------------------------------------------------------------
	// 保存・読み込み
	//--------------------------------------------------------------------

	/// <summary>
	/// Saves at once when i_is_sync, else on a background thread (IsDataSaving meanwhile; a save
	/// asked for during it is skipped, as in SaveDataManager).
	/// </summary>
	public void Save(bool i_is_sync = false)
	{
		if (s_is_data_saving)
		{
			return;
		}

		s_data_path = GetPath();
		if (i_is_sync)
		{
			s_data_save = m_data;
			SaveImpl();
		}
		else
		{
			// The thread writes a copy, so the scenes may change the data while it runs.
			s_data_save = m_data.Clone();
			s_is_data_saving = true;
			System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(SaveImpl));
			th.Start();
		}
	}

	private static void SaveImpl()
	{
		try
		{
			FileUtility.Write(s_data_save, s_data_path);
		}
		catch (Exception e)
		{
			Debug.Log("[GuestUserDataManager] save failed : " + e.Message);
		}
		s_is_data_saving = false;
	}

	/// <summary>
	/// Reads the guest's file; a missing or unreadable one starts a new guest.
	/// </summary>
	public void Load()
	{
		try
		{
			m_data = (GuestData)FileUtility.Read(GetPath());
		}
		catch (Exception)
		{
			m_data = CreateData();
		}
	}

	private static string GetPath()
	{
		return Application.persistentDataPath + "/" + UserDataManager.GetInstance().UserID + "/" + s_filename;
	}

	private static GuestData CreateData()
	{
		GuestData data = new GuestData();
		data.rest_time_date = GetNowTime();

		data.equip_data = new equipData();
		data.equip_data.UserId = string.Empty;
		data.equip_data.GunSlotCount = FIRST_GUN_SLOT_COUNT;
		data.equip_data.EquipGunId0 = string.Empty;
		data.equip_data.EquipGunId1 = string.Empty;
		data.equip_data.EquipGunId2 = string.Empty;
		data.equip_data.EquipSwordId0 = DEFAULT_EQUIP_ID[1];
		data.equip_data.EquipArmorId0 = DEFAULT_EQUIP_ID[2];
		return data;
	}

	//--------------------------------------------------------------------
	// アイテム
	//--------------------------------------------------------------------

	/// <summary>
	/// Adds i_count of an item. Game money (eResourceType.GM) and real money (RMN00000) go to the
	/// money; guns, swords and guards to the equipment items, each copy with the durability of its
	/// master data; anything else to the items.
	/// </summary>
	public void AddItem(uint i_type, string i_id, uint i_count)
	{
		if (i_count == 0)
		{
			return;
		}
		if (i_type == (uint)eResourceType.GM)
		{
			m_data.gm += i_count;
			return;
		}
		if (i_id == RM_ID)
		{
			m_data.rm += i_count;
			return;
		}

		if (IsEquipType(i_type))
		{
			equipItemData equip = FindEquipItem(i_type, i_id);
			if (equip == null)
			{
				equip = new equipItemData();
				equip.ItemType = i_type;
				equip.ItemId = i_id;
				m_data.equip_item_data.Add(equip);
			}

			ItemDataBase master = GetMasterData(i_type, i_id);
			ushort durability = (ushort)((master != null && master.m_durability > 0) ? master.m_durability : 0);
			for (uint i = 0; i < i_count; i++)
			{
				equip.ItemCount++;
				if (equip.DurabilityCount < equipItemData.DURABILITY_MAX)
				{
					equip.Durability[equip.DurabilityCount] = durability;
					equip.DurabilityCount++;
				}
			}
			return;
		}

		itemData item = FindItem(i_id);
		if (item == null)
		{
			item = new itemData();
			item.UniqueId = string.Empty;
			item.ItemType = i_type;
			item.ItemId = i_id;
			m_data.item_data.Add(item);
		}
		item.ItemCount = (ushort)Math.Min(item.ItemCount + i_count, ushort.MaxValue);
	}

	/// <summary>
	/// Buys i_count of an item as the shop does: the price of the set that holds i_count of it, else
	/// the item's price times i_count, paid in RM when the RM price is the higher one, else in GM.
	/// The gun slot (ITM00100) adds a slot and the bomb (ITM00110) a bomb, up to their maxima; a
	/// game money item (GMY) gives its GM value; other items are added.
	/// </summary>
	public void BuyItem(uint i_type, string i_id, uint i_count)
	{
		int price_gm = 0;
		int price_rm = 0;
		ItemSetDataBase set_item = FindSetItem(i_type, i_id, i_count);
		ItemDataBase master = GetMasterData(i_type, i_id);
		if (set_item != null)
		{
			price_gm = set_item.m_price_gm;
			price_rm = set_item.m_price_rm;
		}
		else if (master != null)
		{
			price_gm = master.m_price_gm * (int)i_count;
			price_rm = master.m_price_rm * (int)i_count;
		}

		if (price_gm < price_rm)
		{
			m_data.rm = (uint)Math.Max((long)m_data.rm - price_rm, 0);
		}
		else
		{
			m_data.gm = (uint)Math.Max((long)m_data.gm - price_gm, 0);
		}

		if (i_id == GUN_SLOT_ID)
		{
			m_data.equip_data.GunSlotCount = Math.Min(m_data.equip_data.GunSlotCount + i_count, (uint)UserDataManager.GUN_SLOT_MAX);
		}
		else if (i_id == BOMB_ID)
		{
			m_data.bomb_count = Math.Min(m_data.bomb_count + i_count, (uint)UserDataManager.BOMB_MAX);
		}
		else if (i_type == (uint)ItemDataManager.EItemDataTable.eGMY)
		{
			if (master != null)
			{
				m_data.gm += (uint)master.m_sell_price_gm * i_count;
			}
		}
		else
		{
			AddItem(i_type, i_id, i_count);
		}
	}

	/// <summary>
	/// Sells up to i_count of an item for its GM sell price each, adds the GM and returns it.
	/// </summary>
	public uint SellItem(uint i_type, string i_id, uint i_count)
	{
		uint count = Math.Min(i_count, GetItemCount(i_id));
		RemoveItem(i_id, count);

		ItemDataBase master = GetMasterData(i_type, i_id);
		uint value = 0;
		if (master != null && master.m_sell_price_gm > 0)
		{
			value = (uint)master.m_sell_price_gm * count;
		}
		m_data.gm += value;
		return value;
	}

	/// <summary>
	/// Opens a treasure box with a key of its kind (both are used up) and gives one item drawn
	/// from the master data: a gun, sword, guard or treasure other than the default equipment.
	/// IsNewItem is 1 when the guest had none of it before. Returns null when the box or the key
	/// is not held.
	/// </summary>
	public treasureBoxItemData UseTresure(string i_box_id)
	{
		int kind = Array.IndexOf(TREASURE_BOX_ID, i_box_id);
		if (kind < 0 || GetItemCount(i_box_id) == 0 || GetItemCount(KEY_ID[kind]) == 0)
		{
			return null;
		}

		List<ItemDataBase> pool = new List<ItemDataBase>();
		ItemDataManager.EItemDataTable[] tables = {
			ItemDataManager.EItemDataTable.eGUN,
			ItemDataManager.EItemDataTable.eSWD,
			ItemDataManager.EItemDataTable.eGRD,
			ItemDataManager.EItemDataTable.eTRS,
		};
		foreach (ItemDataManager.EItemDataTable table in tables)
		{
			Dictionary<string, ItemDataBase> list = ItemDataManager.GetInstance().GetItemList((int)table);
			if (list == null)
			{
				continue;
			}
			foreach (ItemDataBase item in list.Values)
			{
				if (Array.IndexOf(DEFAULT_EQUIP_ID, item.m_id) < 0)
				{
					pool.Add(item);
				}
			}
		}
		if (pool.Count == 0)
		{
			return null;
		}

		RemoveItem(i_box_id, 1);
		RemoveItem(KEY_ID[kind], 1);

		ItemDataBase get_item = pool[m_random.Next(pool.Count)];
		uint type = (uint)GetTableId(get_item.m_id);

		treasureBoxItemData result = new treasureBoxItemData();
		result.ItemType = type;
		result.ItemId = get_item.m_id;
		result.ItemCount = 1;
		result.IsNewItem = (uint)(HasItem(type, get_item.m_id) ? 0 : 1);

		AddItem(type, get_item.m_id, 1);
		return result;
	}

	/// <summary>
	/// Uses a sandglass (ITM00000): the play time goes back to the maximum.
	/// </summary>
	public void UseTimeSand()
	{
		RemoveItem(SANDGLASS_ID, 1);
		UpdateRestTime();
		m_data.rest_time = TIME_MAX;
	}

	/// <summary>
	/// The keys held go back to none.
	/// </summary>
	public void ResetKey()
	{
		foreach (string key_id in KEY_ID)
		{
			RemoveItem(key_id, GetItemCount(key_id));
		}
	}

	/// <summary>
	/// The clear values of every stage go back to none.
	/// </summary>
	public void ResetValue()
	{
		m_data.value_data.Clear();
	}

	/// <summary>
	/// Stores the equipment and the durability of each equipped item after a battle. An item whose
	/// durability came to 0 is broken: that copy leaves the equipment items.
	/// </summary>
	public void UpdateEquip(equipData i_equip, durabilitySetData[] i_durability)
	{
		m_data.equip_data = i_equip;

		foreach (durabilitySetData durability in i_durability)
		{
			equipItemData equip = FindEquipItem(durability.itemType, durability.itemId);
			if (equip == null || equip.DurabilityCount <= durability.index)
			{
				continue;
			}

			if (durability.durability > 0)
			{
				equip.Durability[durability.index] = (ushort)durability.durability;
				continue;
			}

			// 壊れた物を外す
			for (uint i = durability.index; i + 1 < equip.DurabilityCount; i++)
			{
				equip.Durability[i] = equip.Durability[i + 1];
			}
			equip.Durability[equip.DurabilityCount - 1] = 0;
			equip.DurabilityCount--;
			equip.ItemCount--;
			if (equip.ItemCount == 0)
			{
				m_data.equip_item_data.Remove(equip);
			}
		}
	}

	//--------------------------------------------------------------------
	// チュートリアル・ストーリー
	//--------------------------------------------------------------------

	public void SetTutorialData(setTutorialData.requestData i_data)
	{
		m_data.tutorial_step = i_data.tutorialStep;
		m_data.tutorial_flag = i_data.tutorialFlag;
	}

	public void SetStoryHistory(setStoryHistory.requestData i_data)
	{
		if (!m_data.story_id.Contains(i_data.storyId))
		{
			m_data.story_id.Add(i_data.storyId);
		}
	}

	//--------------------------------------------------------------------
	// メニュー
	//--------------------------------------------------------------------

	/// <summary>
	/// The main menu figures: play time (regained as the time passes), level and experience, money,
	/// bombs and sandglasses.
	/// </summary>
	public startMainMenu.responseData UpdateMainMenu()
	{
		UpdateRestTime();

		startMainMenu.responseData res = new startMainMenu.responseData();
		// A guest's name is the one InitialCheck gave and the console rename changed.
		res.userName = UserDataManager.GetInstance().UserName;
		res.restTime = m_data.rest_time;
		res.timeMax = TIME_MAX;
		res.restHealTime = GetRestHealTime();
		res.level = m_data.level;
		res.exp = m_data.exp;
		res.nextExp = GetLevelExp(m_data.level);
		res.pastExp = GetLevelExp((ushort)(m_data.level - 1));
		res.gm = m_data.gm;
		res.rm = m_data.rm;
		res.bombCharge = m_data.bomb_charge;
		res.bombCount = m_data.bomb_count;
		res.timeSandCount = GetItemCount(SANDGLASS_ID);
		res.infoFlag = false;
		res.presentFlag = false;
		res.raidFlag = false;
		return res;
	}

	/// <summary>
	/// The treasure boxes held are at their maximum (state 2, GlobalDefine.eTreasureState.MAX) or
	/// not (1).
	/// </summary>
	public checkTreasureMax.responseData CheckTreasureMax()
	{
		uint box_num = 0;
		foreach (string box_id in TREASURE_BOX_ID)
		{
			box_num += GetItemCount(box_id);
		}

		checkTreasureMax.responseData res = new checkTreasureMax.responseData();
		res.state = (box_num >= TREASURE_MAX) ? (ushort)GlobalDefine.eTreasureState.MAX : TREASURE_STATE_NOT_MAX;
		return res;
	}

	/// <summary>
	/// The stage boss that a guest has fought and not yet beaten can be challenged again.
	/// </summary>
	public getStageBoss.responseData GetStageBoss()
	{
		getStageBoss.responseData res = new getStageBoss.responseData();
		res.isEnableChallenge = (m_data.stage_boss_id != string.Empty && m_data.stage_boss_hp > 0);
		res.bossId = res.isEnableChallenge ? m_data.stage_boss_id : string.Empty;
		return res;
	}

	//--------------------------------------------------------------------
	// ステージ
	//--------------------------------------------------------------------

	/// <summary>
	/// Area start: the play time left, the bomb charge, and what the area holds: one bronze
	/// treasure box and one bronze key. Guests have no fever.
	/// </summary>
	public areaStart.responseData UpdateAreaStart()
	{
		UpdateRestTime();

		areaStart.responseData res = new areaStart.responseData();
		res.restTime = m_data.rest_time;
		res.bombCharge = m_data.bomb_charge;
		res.isFever = false;
		res.treasureGold = 0;
		res.treasureSilver = 0;
		res.treasureCopper = 1;
		res.keyGold = 0;
		res.keySilver = 0;
		res.keyCopper = 1;
		res.treasureMap = false;
		return res;
	}

	/// <summary>
	/// Area result (AreaResultRequest): the play time spent (clearTime) is taken off, the won GM
	/// and experience (with level ups), treasure boxes and keys are added, and a clear keeps the
	/// best result value of the stage, area and level.
	/// </summary>
	public areaResult.responseData UpdateAreaResult()
	{
		areaResult.requestData req = m_area_result_request;

		UseRestTime(req.clearTime);
		m_data.gm += req.winGM;
		bool is_up_level = AddExp(req.winExp);

		AddItem((uint)ItemDataManager.EItemDataTable.eBOX, TREASURE_BOX_ID[2], req.winTreasureGold);
		AddItem((uint)ItemDataManager.EItemDataTable.eBOX, TREASURE_BOX_ID[1], req.winTreasureSilver);
		AddItem((uint)ItemDataManager.EItemDataTable.eBOX, TREASURE_BOX_ID[0], req.winTreasureCopper);
		AddItem((uint)ItemDataManager.EItemDataTable.eITM, KEY_ID[2], req.winKeyGold);
		AddItem((uint)ItemDataManager.EItemDataTable.eITM, KEY_ID[1], req.winKeySilver);
		AddItem((uint)ItemDataManager.EItemDataTable.eITM, KEY_ID[0], req.winKeyCopper);

		if (req.isClear == 1)
		{
			SetValue(req.stageId, req.areaId, req.level, req.resultValue);
		}

		areaResult.responseData res = new areaResult.responseData();
		res.isUpLevel = is_up_level;
		res.feverGuildMemberName = string.Empty;
		res.restTime = m_data.rest_time;
		return res;
	}

	/// <summary>
	/// Stage boss start for the stage and level of ScoreManager: the play time and bombs, and the
	/// HP of the boss: what is left from the last fight with it, else its full HP.
	/// </summary>
	public startStageBoss.responseData UpdateBossStart()
	{
		UpdateRestTime();

		ScoreManager score_manager = ScoreManager.GetInstance();
		string boss_id = StageBossDataManager.GetStageBossID(score_manager.StageNum, score_manager.StageLevel);
		if (boss_id != m_data.stage_boss_id || m_data.stage_boss_hp == 0)
		{
			StageBossDataBase boss_data = StageBossDataManager.GetInstance().GetStageBossListEntity(boss_id);
			m_data.stage_boss_id = boss_id;
			m_data.stage_boss_hp = (boss_data != null) ? boss_data.m_max_hp : 0;
			m_data.stage_boss_time = 0;
		}

		startStageBoss.responseData res = new startStageBoss.responseData();
		res.restTime = m_data.rest_time;
		res.bombCharge = m_data.bomb_charge;
		res.bombCount = m_data.bomb_count;
		res.restBossHP = m_data.stage_boss_hp;
		return res;
	}

	/// <summary>
	/// Stage boss result (BossResultRequest): the play time spent is taken off and added to the
	/// time fought against the boss, the boss keeps the HP left, and the won GM and experience are
	/// added. A boss brought to 0 HP clears the stage, area and level with the result value.
	/// </summary>
	public resultStageBoss.responseData UpdateBossResult()
	{
		resultStageBoss.requestData req = m_boss_result_request;

		UseRestTime(req.clearTime);
		m_data.stage_boss_id = StageBossDataManager.GetStageBossID((int)req.stageId, (int)req.level);
		m_data.stage_boss_hp = req.restBossHP;
		m_data.stage_boss_time += req.clearTime;
		m_data.gm += req.winGM;
		bool is_up_level = AddExp(req.winExp);

		if (req.restBossHP == 0)
		{
			SetValue(req.stageId, req.areaId, req.level, (uint)Math.Max(req.resultValue, 0));
		}

		resultStageBoss.responseData res = new resultStageBoss.responseData();
		res.restBossTime = m_data.stage_boss_time;
		res.yellCount = 0;
		res.isUpLevel = is_up_level;
		res.restTime = m_data.rest_time;
		return res;
	}

	//--------------------------------------------------------------------
	// 内部処理
	//--------------------------------------------------------------------

	private static long GetNowTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Adds the play time regained since rest_time_date: one second every TIME_RECOVERY_SECONDS,
	/// up to TIME_MAX.
	/// </summary>
	private void UpdateRestTime()
	{
		long now = GetNowTime();
		if (m_data.rest_time >= TIME_MAX)
		{
			m_data.rest_time_date = now;
			return;
		}

		long recovered = (now - m_data.rest_time_date) / TIME_RECOVERY_SECONDS;
		if (recovered <= 0)
		{
			return;
		}
		m_data.rest_time = (uint)Math.Min(m_data.rest_time + recovered, TIME_MAX);
		m_data.rest_time_date += recovered * TIME_RECOVERY_SECONDS;
		if (m_data.rest_time >= TIME_MAX)
		{
			m_data.rest_time_date = now;
		}
	}

	// 次の回復までの秒数
	private uint GetRestHealTime()
	{
		if (m_data.rest_time >= TIME_MAX)
		{
			return 0;
		}
		return (uint)Math.Max(TIME_RECOVERY_SECONDS - (GetNowTime() - m_data.rest_time_date), 0);
	}

	private void UseRestTime(uint i_time)
	{
		UpdateRestTime();
		m_data.rest_time = (m_data.rest_time > i_time) ? m_data.rest_time - i_time : 0;
	}

	// そのレベルまでの経験値の合計
	private static uint GetLevelExp(ushort i_level)
	{
		return (uint)i_level * LEVEL_EXP;
	}

	/// <summary>
	/// Adds experience; returns true when the level went up.
	/// </summary>
	private bool AddExp(uint i_exp)
	{
		bool is_up_level = false;
		m_data.exp += i_exp;
		while (m_data.level < ushort.MaxValue && m_data.exp >= GetLevelExp(m_data.level))
		{
			m_data.level++;
			is_up_level = true;
		}
		return is_up_level;
	}

	// クリア情報を記録する (高い方を残す)
	private void SetValue(uint i_stage, uint i_area, uint i_level, uint i_value)
	{
		foreach (valueDataList value in m_data.value_data)
		{
			if (value.stageId == i_stage && value.areaId == i_area && value.level == i_level)
			{
				value.isClear = 1;
				value.valueId = Math.Max(value.valueId, i_value);
				return;
			}
		}

		valueDataList new_value = new valueDataList();
		new_value.stageId = i_stage;
		new_value.areaId = i_area;
		new_value.level = i_level;
		new_value.isClear = 1;
		new_value.valueId = i_value;
		m_data.value_data.Add(new_value);
	}

	private static bool IsEquipType(uint i_type)
	{
		return i_type == (uint)ItemDataManager.EItemDataTable.eGUN
			|| i_type == (uint)ItemDataManager.EItemDataTable.eSWD
			|| i_type == (uint)ItemDataManager.EItemDataTable.eGRD;
	}

	/// <summary>
	/// The master table of an item id, by its prefix (GUN, SWD, GRD, ITM, TRS, GMY, BOX as the CSV
	/// names); -1 for none.
	/// </summary>
	private static int GetTableId(string i_id)
	{
		string[] prefix = { "GUN", "SWD", "GRD", "ITM", "TRS", "GMY", "BOX" };
		for (int i = 0; i < prefix.Length; i++)
		{
			if (i_id.StartsWith(prefix[i]))
			{
				return i;
			}
		}
		return -1;
	}

	private static ItemDataBase GetMasterData(uint i_type, string i_id)
	{
		return ItemDataManager.GetInstance().GetItemListEntity((int)i_type, i_id);
	}

	// i_count 個の i_id を売るセット
	private static ItemSetDataBase FindSetItem(uint i_type, string i_id, uint i_count)
	{
		ItemSetDataManager set_manager = ItemSetDataManager.GetInstance();
		if (set_manager == null || set_manager.GetItemSetList(0) == null)
		{
			return null;
		}
		foreach (ItemSetDataBase set_item in set_manager.GetItemSetList(0).Values)
		{
			if (set_item.m_category == (int)i_type && set_item.m_item_id == i_id && set_item.m_item_count == (int)i_count)
			{
				return set_item;
			}
		}
		return null;
	}

	private equipItemData FindEquipItem(uint i_type, string i_id)
	{
		foreach (equipItemData equip in m_data.equip_item_data)
		{
			if (equip.ItemType == i_type && equip.ItemId == i_id)
			{
				return equip;
			}
		}
		return null;
	}

	private itemData FindItem(string i_id)
	{
		foreach (itemData item in m_data.item_data)
		{
			if (item.ItemId == i_id)
			{
				return item;
			}
		}
		return null;
	}

	private bool HasItem(uint i_type, string i_id)
	{
		return IsEquipType(i_type) ? FindEquipItem(i_type, i_id) != null : GetItemCount(i_id) > 0;
	}

	private uint GetItemCount(string i_id)
	{
		itemData item = FindItem(i_id);
		return (item != null) ? item.ItemCount : 0u;
	}

	private void RemoveItem(string i_id, uint i_count)
	{
		itemData item = FindItem(i_id);
		if (item == null)
		{
			return;
		}
		item.ItemCount = (ushort)((item.ItemCount > i_count) ? item.ItemCount - i_count : 0);
		if (item.ItemCount == 0)
		{
			m_data.item_data.Remove(item);
		}
	}
}
