using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	// A guest's progress kept on the device by GuestUserDataManager, as the shop, treasure, stage and
	// result scenes call it in place of the server.
	public class GuestTests
	{
		private static uint Count(GuestUserDataManager i_guest, string i_id)
		{
			foreach (itemData item in i_guest.Data.item_data)
			{
				if (item.ItemId == i_id)
				{
					return item.ItemCount;
				}
			}
			return 0;
		}

		private static equipItemData Equip(GuestUserDataManager i_guest, string i_id)
		{
			return i_guest.Data.equip_item_data.Find(equip => equip.ItemId == i_id);
		}

		[Fact]
		public void GuestBuysPlaysSellsAndOpensABox()
		{
			// a new guest on a fresh device (InitialCheck: CreateUserDirectory, then Load)
			string dir = TestSupport.ResetEngine();
			GameObject system = MasterDataTests.LoadMasterData();
			system.AddComponent<UserDataManager>();
			UserDataManager.GetInstance().UserID = "guest1";
			Directory.CreateDirectory(Path.Combine(dir, "guest1"));
			GuestUserDataManager guest = GuestUserDataManager.GetInstance();
			guest.Load();
			Assert.Equal(0u, guest.Data.gm);
			Assert.Equal(1, guest.Data.level);

			// the main menu's GM present, then the shop: an item for its GM price, a set of five keys
			// for the set's price (2000, not 5 x 500), a gun with the durability of its master row
			guest.AddItem((uint)GuestUserDataManager.eResourceType.GM, "GMN00000", 5000);
			guest.BuyItem((uint)ItemDataManager.EItemDataTable.eITM, "ITM00003", 1);
			guest.BuyItem((uint)ItemDataManager.EItemDataTable.eITM, "ITM00004", 5);
			guest.BuyItem((uint)ItemDataManager.EItemDataTable.eGUN, "GUN10000", 1);
			Assert.Equal(5000u - 1500 - 2000 - 1000, guest.Data.gm);
			Assert.Equal(1u, Count(guest, "ITM00003"));
			Assert.Equal(5u, Count(guest, "ITM00004"));
			Assert.Equal(1, Equip(guest, "GUN10000").ItemCount);
			Assert.Equal(180, Equip(guest, "GUN10000").Durability[0]);

			// area start and result: the play time spent is taken off, GM, experience (a level up),
			// boxes and keys are added and the clear is kept
			areaStart.responseData start = guest.UpdateAreaStart();
			Assert.Equal(60u, start.restTime);
			Assert.Equal(1u, start.treasureCopper);
			Assert.Equal(1u, start.keyCopper);
			areaResult.requestData request = new areaResult.requestData();
			request.stageId = 0;
			request.areaId = 1;
			request.level = 0;
			request.clearTime = 20;
			request.resultValue = 3;
			request.winGM = 300;
			request.winExp = 150;
			request.winTreasureSilver = 1;
			request.winTreasureCopper = 1;
			request.winKeyCopper = 1;
			request.isClear = 1;
			guest.AreaResultRequest = request;
			areaResult.responseData result = guest.UpdateAreaResult();
			Assert.Equal(40u, result.restTime);
			Assert.True(result.isUpLevel);
			Assert.Equal(2, guest.Data.level);
			Assert.Equal(800u, guest.Data.gm);
			Assert.Equal(1u, Count(guest, "BOX00000"));
			Assert.Equal(1u, Count(guest, "BOX00001"));
			Assert.Equal(6u, Count(guest, "ITM00004"));
			valueDataList value = Assert.Single(guest.ValueData.valueDataList);
			Assert.Equal(1u, value.areaId);
			Assert.Equal(1u, value.isClear);
			Assert.Equal(3u, value.valueId);

			// the treasure scene sells the silver box for its sell price
			Assert.Equal(300u, guest.SellItem((uint)ItemDataManager.EItemDataTable.eBOX, "BOX00001", 1));
			Assert.Equal(1100u, guest.Data.gm);
			Assert.Equal(0u, Count(guest, "BOX00001"));

			// and opens the bronze box with a bronze key: both are used, one item is gained
			treasureBoxItemData got = guest.UseTresure("BOX00000");
			Assert.NotNull(got);
			Assert.Equal(0u, Count(guest, "BOX00000"));
			Assert.Equal(5u, Count(guest, "ITM00004"));
			Assert.Equal(got.ItemId == "GUN10000" ? 0u : 1u, got.IsNewItem);
			Assert.True(Equip(guest, got.ItemId) != null || Count(guest, got.ItemId) == 1);
			// no box left: nothing is opened and no key is used
			Assert.Null(guest.UseTresure("BOX00000"));
			Assert.Equal(5u, Count(guest, "ITM00004"));

			// saved (the result scene saves at once) and read back at the next start
			guest.Save(true);
			guest.Load();
			Assert.Equal(1100u, guest.Data.gm);
			Assert.Equal(2, guest.Data.level);
			Assert.Equal(5u, Count(guest, "ITM00004"));
			Assert.Equal(180, Equip(guest, "GUN10000").Durability[0]);
			Assert.Single(guest.ValueData.valueDataList);
		}
	}
}
