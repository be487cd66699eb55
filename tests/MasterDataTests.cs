/*
 * Builds the game's data managers on one object, loads the master tables through them, and checks
 * one known row per test case. Each theory case resets the engine and calls LoadMasterData. Lookup
 * then maps the case's table name to the manager call a caller would make, and joins the fields
 * read into one string that is compared with the expected text. LoadMasterData is internal and
 * static, so other tests can load the tables the same way.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	// Each master table of Resources/ loading through its manager, with a lookup of one row.
	public class MasterDataTests
	{
		// The data managers on the manager object as the scenes hold them (their Awake and Start run),
		// then the tables loaded as SceneInitialDownloadController loads them. The MonoBehaviour
		// managers keep a static "loaded" flag for the whole run, so a copy made after Host.Reset
		// loads only through these calls.
		internal static GameObject LoadMasterData()
		{
			GameObject system = new GameObject("MainSystem");
			system.AddComponent<ItemDataManager>();
			system.AddComponent<ItemSetDataManager>();
			system.AddComponent<EnemyDataManager>();
			system.AddComponent<BillingItemDataManager>();
			system.AddComponent<LoginBonusDataManager>();
			system.AddComponent<QuestDataManager>();
			Host.Step();

			ItemDataManager.GetInstance().LoadItemData();
			BillingItemDataManager.GetInstance().LoadBillingItemData(true);
			EnemyDataManager.GetInstance().LoadEnemyData();
			ItemSetDataManager.GetInstance().LoadItemSetData();
			// PresentTypeDataManager, NewsUserDataManager, StageBossDataManager and
			// StageDataManager are reached only through GetInstance; no component for them is
			// added above.
			PresentTypeDataManager.GetInstance().LoadPresentTypeData();
			NewsUserDataManager.GetInstance().LoadNewsUserData();
			QuestDataManager.GetInstance().LoadQuestData();
			StageBossDataManager.GetInstance().LoadStageBossData();
			StageDataManager.GetInstance().LoadQteTimeTable();
			LoginBonusDataManager.GetInstance().LoadData();
			return system;
		}

		[Theory]
		[InlineData("gun", "GUN10000", "Assault Rifle")]
		[InlineData("sword", "SWD10000", "Cutlass")]
		[InlineData("guard", "GRD10000", "Leather Armor")]
		[InlineData("item", "ITM00004", "Bronze Key")]
		[InlineData("treasure", "TRS00001", "Chalice")]
		[InlineData("money", "GMY00001", "Gold Bag")]
		[InlineData("box", "BOX00002", "Gold Treasure Box")]
		[InlineData("item set", "SET00001", "ITM00004 x5")]
		[InlineData("enemy", "L1SKSLDGRN", "Shield Skeleton (Green) 55")]
		[InlineData("billing item", "BIL0002", "rm_pack_550 550")]
		[InlineData("login bonus", "2", "ITM00004 1")]
		[InlineData("quest", "QUE00001", "Defeat 20 skeletons 20")]
		[InlineData("news", "INF00002", "Treasure boxes and keys")]
		[InlineData("present type", "PRE00007", "A present from your guild.||Guild present")]
		[InlineData("stage boss", "BOS00102", "Skeleton Captain 2000")]
		[InlineData("qte time", "Stage0101", "5")]
		public void TableLoadsAndFindsARow(string i_table, string i_id, string i_expected)
		{
			// Reset comes first so each case loads into fresh engine state rather than reading
			// tables left by an earlier case.
			TestSupport.ResetEngine();
			LoadMasterData();

			Assert.Equal(i_expected, Lookup(i_table, i_id));
		}

		// the row as the callers read it
		private static string Lookup(string i_table, string i_id)
		{
			// The fields read are joined with spaces or bars, so one expected string checks
			// several fields. A table name with no case here falls through to null and fails the
			// comparison.
			switch (i_table)
			{
				case "gun": return Item(ItemDataManager.EItemDataTable.eGUN, i_id);
				case "sword": return Item(ItemDataManager.EItemDataTable.eSWD, i_id);
				case "guard": return Item(ItemDataManager.EItemDataTable.eGRD, i_id);
				case "item": return Item(ItemDataManager.EItemDataTable.eITM, i_id);
				case "treasure": return Item(ItemDataManager.EItemDataTable.eTRS, i_id);
				case "money": return Item(ItemDataManager.EItemDataTable.eGMY, i_id);
				case "box": return Item(ItemDataManager.EItemDataTable.eBOX, i_id);
				case "item set":
				{
					// Item sets are read from list 0; SET00001 yields its item id, " x" and its
					// count, giving "ITM00004 x5".
					ItemSetDataBase set = ItemSetDataManager.GetInstance().GetItemSetListEntity(0, i_id);
					return set.m_item_id + " x" + set.m_item_count;
				}
				case "enemy":
				{
					// Enemies are looked up only in the eSKSLD table, so an id from another enemy
					// table would not be found by this case.
					EnemyDataBase enemy = EnemyDataManager.GetInstance().GetEnemyListEntity((int)EnemyDataManager.EEnemyDataTable.eSKSLD, i_id);
					return enemy.m_name + " " + enemy.m_hp;
				}
				case "billing item":
				{
					BillingItemDataBase bill = BillingItemDataManager.GetInstance().GetBillingItemData(i_id);
					return bill.m_product_id + " " + bill.m_game_money;
				}
				case "login bonus":
				{
					// The id is parsed as a ushort, so a non-numeric or out-of-range id throws
					// before any lookup.
					LoginBonusData bonus = LoginBonusDataManager.GetInstance().GetBonusListEntity(ushort.Parse(i_id));
					return bonus.m_item_id + " " + bonus.m_item_num;
				}
				case "quest":
				{
					QuestDataBase quest = QuestDataManager.GetInstance().GetQuestData(i_id);
					return quest.m_title + " " + quest.m_target_count;
				}
				case "news": return NewsUserDataManager.GetInstance().GetNewsUserDataEntity(i_id).m_title;
				case "present type":
				{
					PresentTypeDataBase present = PresentTypeDataManager.GetInstance().GetPresentTypeDataEntity(i_id);
					// The expected "A present from your guild.||Guild present" has nothing between
					// the bars, so the second message must be empty or null.
					return present.m_message_1st + "|" + present.m_message_2nd + "|" + present.m_title;
				}
				case "stage boss":
				{
					// The boss is found by the id that GetStageBossID builds from 0 and 1, not by
					// i_id; the assert then checks that the built id equals i_id.
					StageBossDataBase boss = StageBossDataManager.GetInstance().GetStageBossListEntity(StageBossDataManager.GetStageBossID(0, 1));
					Assert.Equal(i_id, boss.m_id);
					return boss.m_name + " " + boss.m_max_hp;
				}
				case "qte time":
					// Invariant culture keeps the number's text the same on any machine locale.
					return StageDataManager.GetInstance().GetStageDataListEntity(i_id).GetLevelData(1).m_qte_base_time.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			return null;
		}

		private static string Item(ItemDataManager.EItemDataTable i_table, string i_id)
		{
			// All seven item tables share this lookup and differ only in the enum value cast to
			// the table index.
			return ItemDataManager.GetInstance().GetItemListEntity((int)i_table, i_id).m_name;
		}
	}
}
