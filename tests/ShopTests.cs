using System;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// The menu scenes that spend what the stages bring: the treasure boxes, the shop and the
	// pre-stage equipment. Each scene is registered with the objects its controller and UI helpers
	// look up, loaded by name as the main menu does, and played by tapping its buttons once the
	// screen has enabled them, against the stand-in server.
	public class ShopTests : IDisposable
	{
		const string TRE = "Treasure/Tre_Anchor/";
		const string TRE_SUB = "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/";
		const string SHOP = "Shop/Shop_Anchor/Shop_Panel/";
		const string SHOP_GRID = "Shop/Shop_Anchor/Shop_List_Panel/ListGrid";
		const string SHOP_SUB = "Shop_Sub/Shop_Sub_Anchor/Shop_Sub_Panel/";
		const string E1 = "Equip1/Equip1_Panel/";
		const string E2 = "Equip2/Equip2_Panel/";
		const string E2_GRID = "Equip2/Equip2_List_Panel/ListGrid";

		GameServer.Server m_server;

		public ShopTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		// A player past the tutorial as the main menu leaves one: the manager object (DontDestroyOnLoad)
		// and the static singletons, which outlive Host.Reset; i_build makes i_scene when it is loaded.
		internal static void Player(bool i_member, string i_scene, Action i_build)
		{
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(SoundManager),
				typeof(TimeManager), typeof(AchievementDataManager), typeof(ItemDataManager), typeof(ItemSetDataManager), typeof(BillingItemDataManager));
			ItemDataManager.GetInstance().LoadItemData();
			ItemSetDataManager.GetInstance().LoadItemSetData();
			GameDataManager.GetInstance().MembershipFlag = i_member;
			UserDataManager user = UserDataManager.GetInstance();
			user.Initialize();
			user.UserID = i_member ? "member-1" : "guest-1";
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, user.UserID));
			GuestUserDataManager.GetInstance().Load();
			ScoreManager score = ScoreManager.GetInstance();
			score.Initialize();
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			score.TutorialStateOnce = (ScoreManager.eTutorialStateOnce)0x3FF;
			score.PrevSceneSelectTreasure = -1;
			Host.RegisterScene(i_scene, i_build);
		}

		// the object at each i_root + path, given i_type (none when null)
		private static void Each(string i_root, Type i_type, params string[] i_paths)
		{
			foreach (string path in i_paths)
			{
				if (i_type == null) Make(i_root + path); else Make(i_root + path, i_type);
			}
		}

		// a sub window: back sprite and window panel, each with its in/out animation, and its buttons
		// (the scene names their message; the target is set by the code or the scene builder)
		private static void SubWindow(string i_panel, params string[] i_buttons)
		{
			Make(i_panel + "SubWindow_Back", typeof(UISprite), typeof(Animation));
			Make(i_panel + "window", typeof(UIPanel), typeof(Animation));
			foreach (string button in i_buttons)
			{
				Make(i_panel + "window/" + button, typeof(BoxCollider), typeof(UIButtonMessage)).GetComponent<UIButtonMessage>().functionName = "ClickButton";
			}
		}

		// a list row prefab as Resources gives it (kept out of the scene, inactive)
		private static GameObject RowPrefab(string i_path, params string[] i_sprites)
		{
			GameObject row = Make(i_path, typeof(BoxCollider));
			Each(i_path + "/", typeof(UILabel), "Label_ItemName", "Label_price");
			Make(i_path + "/ListBtn_SelectFrame", typeof(Animation));
			Make(i_path + "/ListBtn_NEW");
			Each(i_path + "/", typeof(UISprite), "ListBtn_Icon/List_Icon", "ListBtn_Base/ListBtnSel", "ListBtn_SelectFrame/Sprite (Btn_List_Select)");
			Each(i_path + "/", typeof(UISprite), i_sprites);
			row.SetActiveRecursively(false);
			return row;
		}

		// what every menu scene holds: the screen fade, the quit window, the status console and the
		// menu tutorial window on "TutorialSystem"
		private static void BuildCommon(params Type[] i_tutorial)
		{
			Make("Screen", typeof(ScreenManager));
			const string QUIT = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/";
			Make(QUIT + "SubWindow_Back", typeof(UISprite));
			Make(QUIT + "window", typeof(UIPanel));
			Each(QUIT + "window/", typeof(UIButtonMessage), "Btn_Yes", "Btn_No");

			const string C = "mainmenu_console/console_Anchor/";
			for (int i = 1; i <= 7; i++)
			{
				Each(C, typeof(UISprite), "Maney(GM)/ManeyNumGM_" + i, "Maney(RM)/ManeyNumRM_" + i);
			}
			foreach (string digit in new string[] { "s1", "s2", "m1", "m2" })
			{
				Each(C, typeof(UISprite), "Time (total)/TimeTotalNum_" + digit, "Recovery/RecoveryNum_" + digit);
			}
			Each(C, typeof(UISprite), "Time (nokori)/TimeNokori_Nums1", "Time (nokori)/TimeNokori_Nums2", "Time (nokori)/TimeNokoriNum_m1",
				"Time (nokori)/TimeNokoriNum_m2", "Level/LevelNum_1", "Level/LevelNum_2", "Sandglass_Num/SandglassNum_1", "Sandglass_Num/SandglassNum_2",
				"Sandglass_Num/SandglassNum_3", "console_base/level_bar/Sprite (level_bar)", "console_base/recovery_bar/Sprite (recovery_bar)",
				"News/news_frame", "Sandglass/Sandglass_Button/Background", "Sandglass/Sandglass_Button/off", "Sandglass/Sandglass_Button/ov",
				"BossIcon_Stage/RaidBoss_Button/ov", "BossIcon_Stage/StageBoss_Button/ov", "Letter/letter_off");
			Each(C, null, "Rename/Rename_Button", "Letter/Letter_Btn", "Letter/Letter_ov/Letter_ov_Btn");
			Make(C + "Label_UserName", typeof(UILabel));

			const string MENU = "Tutorial_Menu/TutorialM_Anchor/TutorialM_Panel/";
			SubWindow(MENU, "Btn_Ok");
			Make(MENU + "window/Msg", typeof(UIPanel));
			foreach (string msg in new string[] { "Daily", "GameMoneyPlus", "GameMoneyNotEnough1", "GameMoneyNotEnough2", "QTS0", "QTS1", "QTS2",
				"QTS3", "Equip1", "Equip2", "Fever", "Guild", "Info", "MenuRaidBoss", "Plofile", "Ranking", "Shop", "Stage", "Tresure1", "Tresure2", "Yell" })
			{
				Make(MENU + "window/Msg/Msg_" + msg);
			}
			Make("TutorialSystem", i_tutorial);
		}

		// "Treasure": the box list (its rows of five cells come from their prefab), key counts,
		// sell/back buttons and the open/reward sub window
		private static void BuildTreasure()
		{
			BuildCommon(typeof(TutorialWindowMenu), typeof(TutorialArrow));
			Make(TRE + "Tre_Panel/Btn_Back", typeof(BoxCollider), typeof(UIButtonMessage));
			Make(TRE + "Tre_Panel/Btn_Sale", typeof(BoxCollider), typeof(UIButtonMessage));
			Each(TRE + "Tre_Panel/", typeof(UISprite), "Btn_Sale/Sale", "Btn_Sale/Sele_Sel");
			Each(TRE + "Tre_Panel/", typeof(UILabel), "Tre_Num", "Key_Show/Sys_Font/Gold_Num", "Key_Show/Sys_Font/Silver_Num",
				"Key_Show/Sys_Font/Bronze_Num", "Key_Show/Sys_Font/Gold_Key", "Key_Show/Sys_Font/Silver_Key", "Key_Show/Sys_Font/Bronze_Key");
			Make(TRE + "Tre_Panel/Scroll_Bar", typeof(UIScrollBar));
			Make(TRE + "Tre_List_Panel", typeof(UIDraggablePanel));
			Make(TRE + "Tre_List_Panel/ListGrid_Ver", typeof(UIGrid));

			SubWindow(TRE_SUB, "Btn_Yes", "Btn_No", "Btn_Ok");
			Each(TRE_SUB + "window/", typeof(UIPanel), "Many", "Many/Many_GMback");
			Make(TRE_SUB + "window/Label_Text", typeof(UILabel));
			Each(TRE_SUB + "window/", typeof(UISprite), "Center_Item", "Center_Yajirushi", "Left_Key", "Right_Treasure");

			GameObject scene = Make("System/Scene", typeof(UITreasureConsole), typeof(UITreasure), typeof(UITreasureSub), typeof(UIConnecting),
				typeof(UIQuit), typeof(TreasureSceneController));
			scene.GetComponent<UITreasureSub>().m_get_item_base_msg = "got [item_name]";
			scene.GetComponent<UITreasureSub>().m_get_item_base_msg_guest = "kept [item_name]";
		}

		// BuildCommon with the sub tutorial window (the present it gives) beside the menu one
		private static void BuildCommonWithSubTutorial()
		{
			BuildCommon(typeof(TutorialWindowMenu), typeof(TutorialSubWindow));
			const string TUTORIAL = "Tutorial_Sub/Tutorial_Sub_Panel/";
			SubWindow(TUTORIAL, "Btn_Ok");
			Each(TUTORIAL + "window/", typeof(UIPanel), "Item", "Item/Item_back", "Many", "Many/GM_back");
			Each(TUTORIAL + "window/", typeof(UILabel), "Label_Text", "Item/Label_Item", "Item/Label_Num", "Many/Label_Num");
			Make(TUTORIAL + "window/Many/GM_back/GMplate2", typeof(UISprite));
		}

		// "Shop": category tabs, item details, the list, the buy window and the guest-only window
		private static void BuildShop()
		{
			BuildCommonWithSubTutorial();

			Each(SHOP + "Item_Show/", typeof(UILabel), "Price_and_Have/Label_Price", "Label_ItemName", "Label_Text");
			Make(SHOP + "Item_Show/Price_and_Have/Label_Have", typeof(UILabel)).GetComponent<UILabel>().text = "HAVE NOW  000";
			Each(SHOP + "Item_Show/", typeof(UISprite), "ItemImage", "Gun_status/Gun_st_num", "Price_and_Have/BG_Price", "Price_and_Have/BG_Have");
			foreach (string tab in new string[] { "Gun", "Sword", "Guard", "Item", "Charge", "JFQ" })
			{
				Make(SHOP + "Btn_" + tab, typeof(Animation), typeof(UIImageButton), typeof(BoxCollider), typeof(UIButtonMessage));
				Each(SHOP + "Btn_" + tab + "/", typeof(UISprite), tab, tab + "_Sel");
				Make("Attention_Anchor/Attention_Mark_" + tab, typeof(UIPanel));
			}
			Make(SHOP + "Btn_Back", typeof(BoxCollider), typeof(UIButtonMessage));
			Make(SHOP + "Scroll Bar", typeof(UIScrollBar));
			Make("Shop/Shop_Anchor/Shop_List_Panel", typeof(UIDraggablePanel));
			Make(SHOP_GRID, typeof(UIGrid));

			SubWindow(SHOP_SUB, "Btn_Yes", "Btn_No", "Btn_Ok");
			Each(SHOP_SUB + "window/", typeof(UIPanel), "Many", "Many/Many_GMback", "Many/Many_RMback");
			Each(SHOP_SUB + "window/", typeof(UILabel), "Many/Label_Price", "Many/Label_Have", "Label_Text");
			Make(SHOP_SUB + "window/Hihou");

			const string BIG = "SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/";
			SubWindow(BIG, "Btn_Yes", "Btn_No", "Btn_Ok");
			Each(BIG + "window/", typeof(UILabel), "Label_Text1", "MedalGet/Label_Text", "MedalGet/Label_Text2");
			Each(BIG + "window/", null, "HihouGet", "SandGlass", "Label_GunBreak");

			GameObject scene = Make("System/Scene", typeof(UIConsole), typeof(UIShop), typeof(UIShopSub), typeof(UISubWindowBig), typeof(UIConnecting),
				typeof(UIQuit), typeof(ShopSceneController));
			scene.GetComponent<UIShop>().m_prefab = RowPrefab("Prefab/ListBtn", "ListBtn_Price", "ListBtn_Gun_status/Gun_st_num");
			foreach (UIButtonMessage message in GameObject.Find(SHOP_SUB + "window").GetComponentsInChildren<UIButtonMessage>())
			{
				message.target = scene;
			}
			foreach (string tab in new string[] { "Gun", "Sword", "Guard", "Item", "Charge", "JFQ", "Back" })
			{
				UIButtonMessage message = GameObject.Find(SHOP + "Btn_" + tab).GetComponent<UIButtonMessage>();
				message.target = scene;
				message.functionName = "ClickButton";
			}
		}

		// "Equip": the loadout screen (three gun slots, sub gun, sword, guard), the equipment list,
		// and the gun-slot purchase window of EquipSubWindow
		internal static void BuildEquip()
		{
			BuildCommon(typeof(TutorialWindowMenu), typeof(TutorialArrow));
			for (int i = 1; i <= 3; i++)
			{
				Make(E1 + "Btn_Gun" + i, typeof(BoxCollider));
				Each(E1, typeof(UISprite), "Btn_Gun" + i + "/Gun_Icon" + i + "/Gun_Image" + i, "Btn_Gun" + i + "/Gun_status" + i + "/st_num",
					"Btn_Gun" + i + "/Btn_Item_Gun" + i, "Btn_Gun" + i + "/Btn_Item_Gun" + i + "_Suo", "Dura_Bar/Bar_Gun" + i + "_orange");
				Each(E1 + "Sys_Font/", typeof(UILabel), "Gun_Sub_Attack/Gun_" + i, "Gun_Dura/Gun_" + i, "Gun_Sub_reload/Gun_" + i, "Gun_Bullet/Gun_" + i);
			}
			Each(E1 + "Btn_Sub/", typeof(UISprite), "Sub_Icon/Sub_Image", "Sub_status/st_num", "Btn_Item_Sub");
			Each(E1 + "Sys_Font/", typeof(UILabel), "Gun_Sub_Attack/Sub_1", "Gun_Sub_reload/Sub_1");
			foreach (string part in new string[] { "Sword", "Guard" })
			{
				Make(E1 + "Btn_" + part, typeof(BoxCollider));
				Each(E1, typeof(UISprite), "Btn_" + part + "/" + part + "_Icon/" + part + "_Image", "Btn_" + part + "/" + part + "_status/st_num",
					"Btn_" + part + "/Btn_Item_" + part, "Dura_Bar/Bar_" + part + "_orange");
				Each(E1 + "Sys_Font/" + part + "/", typeof(UILabel), part + "_Speed", part + "_Dura");
			}
			Each(E1, typeof(BoxCollider), "Btn_Back", "Btn_Osusu", "Btn_Start");

			Each(E2, typeof(BoxCollider), "Btn_Back", "Btn_Equip", "Btn_Out");
			Each(E2, typeof(UISprite), "Btn_Back/Background", "Btn_Equip/Background", "Btn_Out/Background", "BG/Title_Gun_BG", "BG/Title_Sword_BG", "BG/Title_Guard_BG");
			Each("Equip2/Item_Show/", typeof(UILabel), "Label_ItemName", "Have_Text/Label_Have", "Sys_Font/Attack_Text", "Sys_Font/Dura_Text",
				"Sys_Font/Reload_Text", "Sys_Font/Tama_Text", "Sys_Font/Type_Text", "Sys_Font/Name_Attack", "Sys_Font/Name_Reload", "Sys_Font/Name_ReloadTen",
				"Sys_Font/Name_Tama", "Sys_Font/Name_TamaTen", "Sys_Font/Name_Type", "Sys_Font/Name_TypeTen");
			Each("Equip2/Item_Show/", typeof(UISprite), "ItemImage", "Item_status/st_num", "Dura_Bar/Bar_Orange");
			Make(E2 + "Scroll_Bar", typeof(UIScrollBar));
			Make("Equip2/Equip2_List_Panel", typeof(UIDraggablePanel));
			Make(E2_GRID);

			const string QTS = "2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/";
			Make(QTS + "window", typeof(UIPanel));
			Make(QTS + "SubWindow_Back", typeof(UISlicedSprite));
			Make(QTS + "window/Label_Text1", typeof(UILabel));
			Each(QTS + "window/", typeof(BoxCollider), "Btn_Yes", "Btn_No", "Btn_Ok");
			Each(QTS + "window/", typeof(UISprite), "Btn_Yes/Background", "Btn_No/Background", "Btn_Ok/Background");
			Make("2D/_SubWindow_Big", typeof(EquipSubWindow));

			UIEquipList list = Make("System/Scene", typeof(UIConsoleEquip), typeof(UIEquip), typeof(UIEquipList), typeof(UIConnecting), typeof(UIQuit),
				typeof(PlayerEquip), typeof(EquipSceneController)).GetComponent<UIEquipList>();
			list.m_prefab = RowPrefab("Prefab/ListBtn", "List_Dura_Bar/Bar_Gun1_orange", "ListBtn_status/st_num");
			list.m_str_type = new string[] { "Pistol", "Rifle", "Shotgun", "Special" };	// the type names the gun list shows (set in the scene)
		}

		// "StageBossYell": the yell list (its rows come from their prefab), the back button and the
		// result window, with the menu and sub tutorial windows on "TutorialSystem"
		private static void BuildYell()
		{
			BuildCommonWithSubTutorial();
			Make("Yell/Yell_Panel/Btn_Back", typeof(BoxCollider), typeof(UIButtonMessage)).GetComponent<UIButtonMessage>().functionName = "ClickButton";
			Make("Yell/Yell_Panel/Scroll Bar", typeof(UIScrollBar));
			Make("Yell/Yell_List_Panel", typeof(UIDraggablePanel));
			Make("Yell/Yell_List_Panel/ListGrid", typeof(UIGrid));
			const string SUB = "Shop_Sub_Anchor/Shop_Sub_Panel/";
			SubWindow(SUB, "Btn_Ok");
			Each(SUB + "window/", null, "Many", "Btn_Yes", "Btn_No", "Hihou");
			Make(SUB + "window/Label_Text", typeof(UILabel));
			UIStageBossYellSub sub = Make("System/Scene", typeof(UIStageBossYellConsole), typeof(UIStageBossYell), typeof(UIStageBossYellSub),
				typeof(UIConnecting), typeof(UIQuit), typeof(StageBossYellSceneController)).GetComponent<UIStageBossYellSub>();
			sub.m_success_msg = "user_name: charge1 -> charge2";	// the scene's texts
		}

		// the player's tap on i_button once the screen has enabled it
		private static void Tap(string i_button)
		{
			Assert.True(TestSupport.RunFrames(() => Enabled(i_button), 5000), i_button + " never enabled");
			GameObject.Find(i_button).SendMessage("OnClick");
		}

		private static bool Enabled(string i_button)
		{
			GameObject button = GameObject.Find(i_button);
			return button != null && button.GetComponent<BoxCollider>().enabled;
		}

		// loads i_scene by name as the main menu does and runs its first frame (Start)
		internal static void Load(string i_scene)
		{
			Application.LoadLevel(i_scene);
			Host.Step();
			Host.Step();
		}

		// the shown list row whose name label reads i_name (null while there is none)
		private static GameObject Row(string i_grid, string i_name)
		{
			GameObject grid = GameObject.Find(i_grid);
			foreach (UILabel label in (grid != null) ? grid.GetComponentsInChildren<UILabel>() : new UILabel[0])
			{
				if (label.name == "Label_ItemName" && label.text == i_name)
				{
					return label.transform.parent.gameObject;
				}
			}
			return null;
		}

		private static bool Reached(string i_scene)
		{
			return TestSupport.RunFrames(() => Host.SceneRequested == i_scene, 5000);
		}

		private static uint Count(string i_id)
		{
			itemData item = GuestUserDataManager.GetInstance().Data.item_data.Find(data => data.ItemId == i_id);
			return (item != null) ? (uint)item.ItemCount : 0u;
		}

		// tapping the bronze box twice asks to open it with its key; Yes opens it: a member's
		// useTreasure reaches the server with the box's id, a guest's box and key are used from the
		// device's save; after the opening the reward window shows the item, and Back leads home
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TreasureBoxIsOpenedWithItsKeyAndShowsTheItem(bool i_member)
		{
			Player(i_member, "Treasure", BuildTreasure);
			GuestUserDataManager guest = GuestUserDataManager.GetInstance();
			if (!i_member)
			{
				guest.AddItem((uint)ItemDataManager.EItemDataTable.eBOX, "BOX00000", 1);
				guest.AddItem((uint)ItemDataManager.EItemDataTable.eITM, "ITM00004", 1);
			}
			int opened = AchievementDataManager.GetInstance().GetTreasureNum;
			Load("Treasure");

			Tap("ListGrid_Hori0/Box1");
			Tap("ListGrid_Hori0/Box1");
			Assert.Equal("Item004", GameObject.Find(TRE_SUB + "window/Right_Treasure").GetComponent<UISprite>().spriteName);
			Tap(TRE_SUB + "window/Btn_Yes");
			Tap(TRE_SUB + "window/Btn_Ok");

			string text = GameObject.Find(TRE_SUB + "window/Label_Text").GetComponent<UILabel>().text;
			if (i_member)
			{
				Assert.Contains("\"itemId\":\"BOX00000\"", m_server.LastRequest("/itemApi/useTreasure.php"));
				Assert.Equal("got Flintlock", text);
				Assert.Equal("Gun000", GameObject.Find(TRE_SUB + "window/Center_Item").GetComponent<UISprite>().spriteName);
			}
			else
			{
				Assert.Null(m_server.LastRequest("/itemApi/useTreasure.php"));
				Assert.Equal(0u, Count("BOX00000"));
				Assert.Equal(0u, Count("ITM00004"));
				// the item named in the window is now held
				string name = text.Substring("kept ".Length);
				ItemDataManager items = ItemDataManager.GetInstance();
				Assert.True(guest.Data.equip_item_data.Exists(held => items.GetItemListEntity((int)held.ItemType, held.ItemId)?.m_name == name)
					|| guest.Data.item_data.Exists(held => held.ItemCount > 0 && items.GetItemListEntity((int)held.ItemType, held.ItemId)?.m_name == name), text);
			}
			Assert.Equal(opened + 1, AchievementDataManager.GetInstance().GetTreasureNum);

			Tap(TRE + "Tre_Panel/Btn_Back");
			Assert.True(Reached("MainMenu"), "asked for " + Host.SceneRequested);
			Assert.True(TestSupport.RunFrames(() => !guest.IsDataSaving, 1000));
		}

		// a member buys a bronze key on the item tab: its GM price comes off in UserDataManager
		// and on the console, buyItem reaches the server with the item and the count held goes up;
		// an RM package on the charge tab asks the platform's payment, which answers unpaid, so no RM
		// is added. The shop is entered with the item tab left selected by an earlier visit that
		// ended at the guest log-in prompt (only Btn_Back resets it).
		[Fact]
		public void ShopSellsAnItemForGmAndAsksThePlatformForAnRmPackage()
		{
			Player(true, "Shop", BuildShop);
			UserDataManager user = UserDataManager.GetInstance();
			user.GameMoney = 5000;
			user.RealMoney = 30;
			UIShop.gmrm = 0;
			UIShop.m_sel_category = (int)UIShop.eButton.ITEM;
			Gaia.LastPaymentPayId = null;
			Load("Shop");

			Tap(SHOP + "Btn_Item");
			GameObject key = Row(SHOP_GRID, "Bronze Key");
			key.SendMessage("OnClick");
			key.SendMessage("OnClick");
			Tap(SHOP_SUB + "window/Btn_Yes");
			Tap(SHOP_SUB + "window/Btn_Ok");

			string request = m_server.LastRequest("/itemApi/buyItem.php");
			Assert.Contains("\"itemId\":\"ITM00004\"", request);
			Assert.Contains("\"itemType\":3", request);
			Assert.Equal(4500, user.GameMoney);
			string shown = string.Empty;
			for (int i = 7; i >= 1; i--)
			{
				shown += GameObject.Find("console_Anchor/Maney(GM)/ManeyNumGM_" + i).GetComponent<UISprite>().spriteName.Replace("ManeyNum_", "");
			}
			Assert.Equal("0004500", shown);
			Assert.Equal("HAVE NOW  2", GameObject.Find(SHOP + "Item_Show/Price_and_Have/Label_Have").GetComponent<UILabel>().text);

			Assert.True(TestSupport.RunFrames(() => !GameObject.Find(SHOP_SUB + "window").GetComponent<UIPanel>().enabled, 1000));
			Tap(SHOP + "Btn_Charge");
			GameObject pack = Row(SHOP_GRID, "550 RM");
			pack.SendMessage("OnClick");
			pack.SendMessage("OnClick");
			Assert.Equal("rm_pack_550", Gaia.LastPaymentPayId);
			Assert.Equal("member-1", Gaia.LastPaymentUserId);
			TestSupport.RunFrames(() => false, 30);	// nothing credits it in the frames after
			Assert.Equal(Gaia.PAY_FAILED, Gaia.CheckIsPaySuccess());
			Assert.Equal(30, user.RealMoney);
		}

		// from the main menu's stage choice (ScoreManager.Next) the player picks a better sword
		// from the list and equips it, then starts: a member's loadout reaches the server (equipItem),
		// a guest's is saved on the device, and StageInitialize is asked for. In a guest's Equip
		// tutorial Btn_Gun1 leads to the gun list (the guest holds the slot, nothing to buy), and the
		// gun equipped there is saved on the device
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void EquippedSwordIsKeptAndStartLeadsToTheStage(bool i_member)
		{
			Player(i_member, "Equip", BuildEquip);
			ScoreManager.GetInstance().Next = true;
			// a second sword held besides the one equipped
			GuestUserDataManager guest = GuestUserDataManager.GetInstance();
			if (i_member)
			{
				m_server.SetReply("/equipItemApi/getEquipItemList.php", "{\"result\":0,\"itemListCount\":\"2\",\"itemList\":["
					+ "{\"itemType\":\"1\",\"itemId\":\"SWD00000\",\"itemCount\":\"1\",\"durabilityCount\":\"3\",\"durability\":[\"100\",\"100\",\"100\"]},"
					+ "{\"itemType\":\"1\",\"itemId\":\"SWD10000\",\"itemCount\":\"1\",\"durabilityCount\":\"3\",\"durability\":[\"100\",\"100\",\"100\"]}]}");
			}
			else
			{
				guest.AddItem((uint)ItemDataManager.EItemDataTable.eSWD, "SWD10000", 1);
			}
			Load("Equip");

			Tap(E1 + "Btn_Sword");
			GameObject cutlass = null;
			Assert.True(TestSupport.RunFrames(() => (cutlass = Row(E2_GRID, "Cutlass")) != null, 5000));
			// taps until the list takes it (it does once the fade-in ends)
			Assert.True(TestSupport.RunFrames(() =>
			{
				cutlass.SendMessage("OnClick");
				return cutlass.transform.Find("ListBtn_Base/ListBtnSel").GetComponent<UISprite>().enabled;
			}, 100));
			Tap(E2 + "Btn_Equip");
			Assert.True(TestSupport.RunFrames(() => Enabled(E1 + "Btn_Start"), 5000));
			Assert.Equal("Sword100", GameObject.Find(E1 + "Btn_Sword/Sword_Icon/Sword_Image").GetComponent<UISprite>().spriteName);
			Tap(E1 + "Btn_Start");

			Assert.True(Reached("StageInitialize"), "asked for " + Host.SceneRequested);
			Assert.Equal("SWD10000", GameDataManager.GetInstance().EquipData.EquipSwordId0);
			if (i_member)
			{
				Assert.Contains("\"equipSwordId0\":\"SWD10000\"", m_server.LastRequest("/equipApi/equipItem.php"));
			}
			else
			{
				Assert.Null(m_server.LastRequest("/equipApi/equipItem.php"));
				Assert.True(TestSupport.RunFrames(() => !guest.IsDataSaving, 1000));
				guest.Load();
				Assert.Equal("SWD10000", guest.Data.equip_data.EquipSwordId0);

				// the tutorial visit: its window's OK, then Btn_Gun1 (the arrow's button) and OK on the list
				const string OK = "TutorialM_Panel/window/Btn_Ok";
				guest.AddItem((uint)ItemDataManager.EItemDataTable.eGUN, "GUN10000", 1);
				ScoreManager.GetInstance().TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.Tresure;
				Load("Equip");
				Tap(OK);
				Assert.True(TestSupport.RunFrames(() => !Enabled(OK), 1000));
				Tap(E1 + "Btn_Gun1");
				Tap(OK);
				GameObject rifle = null;
				Assert.True(TestSupport.RunFrames(() => (rifle = Row(E2_GRID, "Assault Rifle")) != null, 5000), "no gun list");
				Assert.True(TestSupport.RunFrames(() =>
				{
					rifle.SendMessage("OnClick");
					return rifle.transform.Find("ListBtn_Base/ListBtnSel").GetComponent<UISprite>().enabled;
				}, 100));
				Tap(E2 + "Btn_Equip");
				Assert.True(TestSupport.RunFrames(() => !guest.IsDataSaving, 1000));
				guest.Load();
				Assert.Equal("GUN10000", guest.Data.equip_data.EquipGunId0);
			}
		}

		// the recommend button fills the gun slots the player has bought (here the second and
		// third), each gun with its own copy's durability, and sends the loadout
		[Fact]
		public void RecommendFillsTheBoughtGunSlots()
		{
			Player(true, "Equip", BuildEquip);
			ScoreManager.GetInstance().Next = true;
			m_server.SetReply("/paymentItemApi/checkQTSIsPayApi.php", "{\"result\":0,\"QTS001\":\"0\",\"QTS002\":\"1\",\"QTS003\":\"1\"}");
			m_server.SetReply("/equipItemApi/getEquipItemList.php", "{\"result\":0,\"itemListCount\":\"4\",\"itemList\":["
				+ "{\"itemType\":\"0\",\"itemId\":\"GUN10000\",\"itemCount\":\"1\",\"durabilityCount\":\"1\",\"durability\":[\"90\"]},"
				+ "{\"itemType\":\"0\",\"itemId\":\"GUN20000\",\"itemCount\":\"1\",\"durabilityCount\":\"1\",\"durability\":[\"80\"]},"
				+ "{\"itemType\":\"1\",\"itemId\":\"SWD00000\",\"itemCount\":\"1\",\"durabilityCount\":\"1\",\"durability\":[\"100\"]},"
				+ "{\"itemType\":\"2\",\"itemId\":\"GRD00000\",\"itemCount\":\"1\",\"durabilityCount\":\"1\",\"durability\":[\"100\"]}]}");
			string log = TestSupport.Logged(() =>
			{
				Load("Equip");
				Tap(E1 + "Btn_Osusu");
				Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/equipApi/equipItem.php") != null, 5000), "no loadout sent");
			});
			Assert.DoesNotContain("Exception:", log);
			equipData equip = GameDataManager.GetInstance().EquipData;
			Assert.Equal(new string[] { "GUN00000", "GUN20000", "GUN10000" }, new string[] { equip.EquipGunId0, equip.EquipGunId1, equip.EquipGunId2 });
		}

		// a member's yell list shows the bosses of the getYellDataList reply; two taps on a boss
		// that can be cheered send yellStageBoss with its id, and the result window shows the charge;
		// its OK closes it, a second boss is cheered, and Back leads to the main menu
		[Fact]
		public void MemberCheersAStageBossFromTheYellList()
		{
			m_server.SetReply("/yellApi/getYellDataList.php", "{\"result\":0,\"listCount\":\"3\",\"yellList\":["
				+ "{\"yellState\":\"2\",\"uniqueBossId\":\"5\",\"userName\":\"Anne\",\"bossId\":\"BOS00101\",\"adventDate\":\"2026/12/01\"},"
				+ "{\"yellState\":\"1\",\"uniqueBossId\":\"9\",\"userName\":\"Mary\",\"bossId\":\"BOS00101\",\"adventDate\":\"2026/12/02\"},"
				+ "{\"yellState\":\"1\",\"uniqueBossId\":\"12\",\"userName\":\"Kate\",\"bossId\":\"BOS00101\",\"adventDate\":\"2026/12/03\"}]}");
			m_server.SetReply("/yellApi/yellStageBoss.php", "{\"result\":0,\"bombCharge\":\"30\"}");
			Player(true, "StageBossYell", BuildYell);
			GameDataManager.GetInstance().BombCharge = 20;
			Load("StageBossYell");

			const string ROWS = "Yell/Yell_List_Panel/ListGrid/";
			Assert.True(TestSupport.RunFrames(() => GameObject.Find(ROWS + "ListBtn1") != null, 5000), "no yell list");
			Assert.Equal("Anne", GameObject.Find(ROWS + "ListBtn0/Label_Name").GetComponent<UILabel>().text);
			Assert.True(GameObject.Find(ROWS + "ListBtn0/ListBtn_Off").GetComponent<UISprite>().enabled);	// state 2: not to be cheered
			Assert.Equal("Mary", GameObject.Find(ROWS + "ListBtn1/Label_Name").GetComponent<UILabel>().text);
			Tap(ROWS + "ListBtn1");
			Tap(ROWS + "ListBtn1");

			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/yellApi/yellStageBoss.php") != null, 5000), "no yell sent");
			Assert.Contains("\"uniqueBossId\":9", m_server.LastRequest("/yellApi/yellStageBoss.php"));
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("Shop_Sub_Panel/window").GetComponent<UIPanel>().enabled, 5000), "no result window");
			Assert.Equal("Mary: 20 -> 30", GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent<UILabel>().text);
			Assert.Equal(30u, GameDataManager.GetInstance().BombCharge);

			// the result window's own OK closes it, and the next boss can be cheered
			Tap("Shop_Sub_Panel/window/Btn_Ok");
			Assert.True(TestSupport.RunFrames(() => !GameObject.Find("Shop_Sub_Panel/window").GetComponent<UIPanel>().enabled, 5000), "result window stays");
			Tap(ROWS + "ListBtn2");
			Tap(ROWS + "ListBtn2");
			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/yellApi/yellStageBoss.php").Contains("\"uniqueBossId\":12"), 5000), "second yell not sent");
			Tap("Shop_Sub_Panel/window/Btn_Ok");
			Tap("Yell/Yell_Panel/Btn_Back");
			Assert.True(Reached("MainMenu"), "asked for " + Host.SceneRequested);
		}
	}
}
