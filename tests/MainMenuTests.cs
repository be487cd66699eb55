using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// The "MainMenu" scene: MainMenuSceneController and its UI helpers on "System/Scene", built with
	// the objects they look up, loaded by name and run against the stand-in server; the player taps
	// buttons once they take touches (their BoxCollider is on), as NGUI would deliver them.
	public class MainMenuTests : IDisposable
	{
		const string CONSOLE = "mainmenu_console/console_Anchor/";
		const string MAP = "map_Anchor/map_Panel/";
		const string AREA = "AreaLevelSel_Anchor/Window/";
		const string SUB = "SubWindow_Big_Panel/window/";
		const string MAIN_MENU_API = "/mainMenuApi/mainMenuApi.php";

		GameServer.Server m_server;

		public MainMenuTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		// A player past the tutorial, as Title or a result scene leaves the managers
		internal static void ReturningPlayer(bool i_member)
		{
			MasterDataTests.LoadMasterData();
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(SoundManager),
				typeof(TimeManager), typeof(AchievementDataManager));
			GameDataManager.GetInstance().MembershipFlag = i_member;
			UserDataManager user = UserDataManager.GetInstance();
			user.UserID = i_member ? "member-1" : "guest-1";
			user.UserName = "Anne";
			user.ResetClearFlag();
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, user.UserID));
			GuestUserDataManager.GetInstance().Load();
			ScoreManager score = ScoreManager.GetInstance();
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			score.TutorialStateOnce = ScoreManager.eTutorialStateOnce.Stage;
			score.KingModeFlag = false;
		}

		// the game loads "MainMenu"; after Start its buttons stay off until the menu is ready
		internal static void OpenMainMenu()
		{
			Host.RegisterScene("MainMenu", BuildMainMenu);
			Application.LoadLevel("MainMenu");
			Host.Step();
			Host.Step();
		}

		internal static void BuildMainMenu()
		{
			Make("Screen", typeof(ScreenManager));
			const string QUIT = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/";
			Make(QUIT + "SubWindow_Back", typeof(UISprite));
			Make(QUIT + "window", typeof(UIPanel));
			Make(QUIT + "window/Btn_Yes", typeof(UIButtonMessage));
			Make(QUIT + "window/Btn_No", typeof(UIButtonMessage));

			// status console (UIMainMenu / UIConsoleBase)
			Sprites(CONSOLE + "Time (nokori)/", "TimeNokori_Nums1", "TimeNokori_Nums2", "TimeNokoriNum_m1", "TimeNokoriNum_m2");
			Sprites(CONSOLE + "Time (total)/", "TimeTotalNum_s1", "TimeTotalNum_s2", "TimeTotalNum_m1", "TimeTotalNum_m2");
			Sprites(CONSOLE + "Recovery/", "RecoveryNum_s1", "RecoveryNum_s2", "RecoveryNum_m1", "RecoveryNum_m2");
			Sprites(CONSOLE + "Level/", "LevelNum_1", "LevelNum_2");
			Sprites(CONSOLE + "Sandglass_Num/", "SandglassNum_1", "SandglassNum_2", "SandglassNum_3");
			for (int i = 1; i <= 7; i++)
			{
				Sprites(CONSOLE, "Maney(GM)/ManeyNumGM_" + i, "Maney(RM)/ManeyNumRM_" + i);
			}
			Sprites(CONSOLE, "console_base/level_bar/Sprite (level_bar)", "console_base/recovery_bar/Sprite (recovery_bar)",
				"console_base/Sprite (change_name)", "News/news_frame", "Letter/letter_off",
				"BossIcon_Stage/RaidBoss_Button/ov", "BossIcon_Stage/StageBoss_Button/ov",
				"PlusManager/Button_Plus_GM/off", "PlusManager/Button_Plus_GM/ov", "PlusManager/Button_Plus_RM/off", "PlusManager/Button_Plus_RM/ov");
			foreach (string button in new string[] { "Sandglass/Sandglass_Button", "SoundManager/SoundManager_Button" })
			{
				Make(CONSOLE + button, typeof(BoxCollider), typeof(Animation));
				Sprites(CONSOLE + button + "/", "Background", "off", "ov");
			}
			Make(CONSOLE + "BossIcon_Stage/RaidBoss_Button", typeof(Animation));
			Make(CONSOLE + "BossIcon_Stage/StageBoss_Button", typeof(Animation));
			Make(CONSOLE + "Rename/Rename_Button", typeof(BoxCollider), typeof(Animation));
			Make(CONSOLE + "Letter/Letter_Btn");
			Make(CONSOLE + "Letter/Letter_ov/Letter_ov_Btn");
			Make(CONSOLE + "Label_UserName", typeof(UILabel));
			Make(CONSOLE + "Arrow", typeof(UIPanel));
			Make(CONSOLE + "Arrow_L", typeof(UIPanel));
			Make("NewsMsg_Panel/Label_News", typeof(UILabel));

			// the map: twelve buttons, the stage boss and fever marks
			foreach (string text in new string[] { "Shop", "Stage1", "Stage2", "Stage3", "Stage4", "DailyQuest", "Guild", "Profile", "Ranking", "Record", "Treasure", "Compass" })
			{
				Make(MAP + "Btn_" + text, typeof(BoxCollider));
				Make(MAP + "Btn_" + text + "/Icon_" + text + "_ov", typeof(UISprite));
				Make(MAP + "Btn_" + text + "/Text_" + text, typeof(Animation));
			}
			for (int i = 1; i <= 4; i++)
			{
				Make(MAP + "Btn_Stage" + i + "/Boss_Stage" + i + "/Icon_Boss", typeof(UISprite));
				Make(MAP + "Btn_Stage" + i + "/Fever_Stage" + i, typeof(UIPanel), typeof(Animation));
			}
			Make("TapEffect_Panel", typeof(Animation));
			Make("entaglogo_Anchor/entaglogo_Panel", typeof(UIPanel));
			Make("mainmenu_Attention/Attention_Anchor/Attention_Mark");
			Make("mainmenu_Attention/Attention_Anchor/Attention_Mark_Shop");
			Make("mainmenu_Attention/Attention_Anchor/Attention_Mark_Guild");
			for (int i = 1; i <= 6; i++)
			{
				Make("Hihou_Panel/Hihou_0" + i, typeof(UISprite));
			}

			// area / level select (UIAreaLevelSelect)
			Make("AreaLevelSel_Anchor/Back", typeof(Animation));
			Make("AreaLevelSel_Anchor/Window", typeof(Animation));
			Make(AREA + "Stage_Name", typeof(UISprite));
			for (int i = 1; i <= 5; i++)
			{
				SelectButton("Area" + i, "Icon_Area" + i + "_Clear");
			}
			for (int i = 1; i <= 3; i++)
			{
				SelectButton("Level" + i, "Icon_Level" + i + "_Clear");
				Make(AREA + "Btn_Level" + i + "/Icon_Lv" + i + "Boss_Clear", typeof(UISprite));
				Make(AREA + "Btn_Level" + i + "/Boss_Level" + i, typeof(UIPanel));
			}
			foreach (string button in new string[] { "Btn_Back", "Btn_Start", "Btn_Ranking" })
			{
				Make(AREA + button, typeof(BoxCollider));
			}

			// raid boss and daily quest panels (UIRaidBoss, UIDailyQuest)
			foreach (string anchor in new string[] { "RaidBoss_Anchor", "DailyQuest_Anchor" })
			{
				Make(anchor + "/Back", typeof(Animation), typeof(UIPanel));
				Make(anchor + "/Window", typeof(Animation), typeof(UIPanel));
				Make(anchor + "/Window/Btn_Back");
			}
			Make("RaidBoss_Anchor/Window/Boss_Detail/BossIcon", typeof(UISprite));
			Make("RaidBoss_Anchor/Window/Boss_Detail/WeekPoint", typeof(UIPanel));
			Make("RaidBoss_Anchor/Window/HP/Boss_HP_Bar", typeof(UISprite));
			foreach (string label in new string[] { "Boss_Detail/Label_Name", "HP/Label_HP", "Member/Label_Member", "Time/Label_Time" })
			{
				Make("RaidBoss_Anchor/Window/" + label, typeof(UILabel));
			}
			foreach (string part in new string[] { "Btn_Tatakau", "Btn_Tatakawanai", "Encounter", "Title_Encounter" })
			{
				Make("RaidBoss_Anchor/Window/" + part);
			}
			Make("DailyQuest_Anchor/Window/Complete/Stamp_Comp", typeof(UISprite));
			Make("DailyQuest_Anchor/Window/Label_Text", typeof(UILabel));
			Make("DailyQuest_Anchor/Window/Label_score", typeof(UILabel));

			// the big dialog (UISubWindowBig) with the rename input
			Make("SubWindow_Big_Panel/SubWindow_Back", typeof(UISprite), typeof(Animation));
			Make("SubWindow_Big_Panel/window", typeof(UIPanel), typeof(Animation));
			foreach (string label in new string[] { "Label_Text1", "MedalGet/Label_Text", "MedalGet/Label_Text2", "Input/Label_Input_Text1" })
			{
				Make(SUB + label, typeof(UILabel));
			}
			Make(SUB + "Input/Input_Back", typeof(UISlicedSprite));
			Make(SUB + "HihouGet");
			Make(SUB + "SandGlass");
			Make(SUB + "Label_GunBreak");
			foreach (string button in new string[] { "Btn_Yes", "Btn_No", "Btn_Ok" })
			{
				Make(SUB + button, typeof(UIButtonMessage), typeof(BoxCollider));
			}

			// first-visit tutorial windows (TutorialWindowMenu looks its messages up by name)
			GameObject tutorial = Make("TutorialSystem", typeof(TutorialWindowMenu), typeof(TutorialSubWindow));
			Make("TutorialM_Panel/SubWindow_Back", typeof(UISprite));
			Make("TutorialM_Panel/window", typeof(UIPanel));
			Make("TutorialM_Panel/window/Btn_Ok", typeof(UIButtonMessage));
			Make("TutorialM_Panel/window/Msg", typeof(UIPanel));
			foreach (string msg in (string[])typeof(TutorialWindowMenu).GetField("m_msg_text", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(tutorial.GetComponent<TutorialWindowMenu>()))
			{
				Make("TutorialM_Panel/window/Msg/" + msg);
			}
			const string TUTORIAL_SUB = "Tutorial_Sub_Panel/";
			Make(TUTORIAL_SUB + "SubWindow_Back", typeof(UISprite));
			Make(TUTORIAL_SUB + "window/Btn_Ok", typeof(UIButtonMessage));
			Make(TUTORIAL_SUB + "window/Many/GM_back/GMplate2", typeof(UISprite));
			foreach (string panel in new string[] { "window", "window/Item", "window/Item/Item_back", "window/Many", "window/Many/GM_back" })
			{
				Make(TUTORIAL_SUB + panel, typeof(UIPanel));
			}
			foreach (string label in new string[] { "window/Label_Text", "window/Item/Label_Item", "window/Item/Label_Num", "window/Many/Label_Num" })
			{
				Make(TUTORIAL_SUB + label, typeof(UILabel));
			}

			Make("System/Scene", typeof(UIMainMenu), typeof(UIAreaLevelSelect), typeof(UIRaidBoss), typeof(UIDailyQuest), typeof(UISubWindowBig),
				typeof(UIAttention), typeof(UIConnecting), typeof(UIQuit), typeof(UIArtifact), typeof(MainMenuSceneController))
				.GetComponent<UISubWindowBig>().m_Input = GameObject.Find(SUB + "Input");	// an inspector field
		}

		private static void Sprites(string i_parent, params string[] i_names)
		{
			foreach (string name in i_names)
			{
				Make(i_parent + name, typeof(UISprite));
			}
		}

		// an area or level button of the select window: lock, normal, selected, clear and fever marks
		private static void SelectButton(string i_name, string i_clear)
		{
			Make(AREA + "Btn_" + i_name, typeof(BoxCollider));
			string button = AREA + "Btn_" + i_name + "/";
			Make(button + i_name + "_Lock", typeof(UISprite));
			Make(button + i_name);
			Make(button + i_name + "_Sel", typeof(UISprite), typeof(Animation));
			Make(button + i_clear, typeof(UISprite));
			Make(button + "Fever_" + i_name, typeof(UIPanel), typeof(Animation));
		}

		// a player's tap: once the button takes touches (its collider is on), NGUI sends it OnClick
		internal static void Tap(string i_path)
		{
			GameObject button = GameObject.Find(i_path);
			Assert.True(TestSupport.RunFrames(() => button.GetComponent<BoxCollider>().enabled, 5000), i_path + " takes no touches");
			button.SendMessage("OnClick");
			Host.Step();
		}

		private static string Sprite(string i_path)
		{
			return GameObject.Find(CONSOLE + i_path).GetComponent<UISprite>().spriteName;
		}

		internal static bool Reached(string i_scene)
		{
			return TestSupport.RunFrames(() => Host.SceneRequested == i_scene, 5000);
		}

		// the stand-in server's main menu reply with the given startMainMenu fields and clears
		private void ReplyMainMenu(string i_start_fields, string i_value_list)
		{
			JsonObject reply = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "mainMenuApi", "mainMenuApi.json"))).AsObject();
			foreach (var field in JsonNode.Parse(i_start_fields).AsObject())
			{
				reply["startMainMenu"][field.Key] = field.Value.GetValue<string>();
			}
			JsonArray values = JsonNode.Parse(i_value_list).AsArray();
			reply["getValueData"]["valueCount"] = values.Count.ToString();
			reply["getValueData"]["valueList"] = values;
			m_server.SetReply(MAIN_MENU_API, reply.ToJsonString());
		}

		// a member's menu comes from one mainMenuApi call: name, level, GM and RM of its reply are
		// drawn on the console, and a second tap on Btn_Treasure fades out to "Treasure"
		[Fact]
		public void MemberMenuShowsTheServerReplyAndTreasureIsLoaded()
		{
			ReplyMainMenu("{\"userName\":\"Captain\",\"level\":\"37\",\"gm\":\"1234567\",\"rm\":\"89\"}", "[]");
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(MAP + "Btn_Treasure");

			Assert.Contains("\"userId\":\"member-1\"", m_server.LastRequest(MAIN_MENU_API));
			Assert.Equal("Captain", GameObject.Find(CONSOLE + "Label_UserName").GetComponent<UILabel>().text);
			Assert.Equal("LevelNum_7", Sprite("Level/LevelNum_1"));
			Assert.Equal("LevelNum_3", Sprite("Level/LevelNum_2"));
			Assert.Equal("ManeyNum_7", Sprite("Maney(GM)/ManeyNumGM_1"));
			Assert.Equal("ManeyNum_1", Sprite("Maney(GM)/ManeyNumGM_7"));
			Assert.Equal("ManeyNum_9", Sprite("Maney(RM)/ManeyNumRM_1"));
			Assert.Equal("ManeyNum_8", Sprite("Maney(RM)/ManeyNumRM_2"));
			Assert.Equal(1234567, UserDataManager.GetInstance().GameMoney);
			Assert.Equal("MainMenu", Host.SceneRequested);	// the first tap only picks the button

			Tap(MAP + "Btn_Treasure");
			Assert.True(Reached("Treasure"), "asked for " + Host.SceneRequested);
		}

		// a guest's menu is filled from GuestUserDataManager with no server call; the members'
		// stages stay locked, and a second tap on Btn_Shop fades out to "Shop"
		[Fact]
		public void GuestMenuShowsTheLocalSaveAndShopIsLoaded()
		{
			ReturningPlayer(false);
			GuestUserDataManager.GetInstance().Data.gm = 4321;
			GuestUserDataManager.GetInstance().Data.level = 3;
			OpenMainMenu();
			Tap(MAP + "Btn_Shop");

			Assert.Null(m_server.LastRequest(MAIN_MENU_API));
			Assert.Equal("Anne", GameObject.Find(CONSOLE + "Label_UserName").GetComponent<UILabel>().text);
			Assert.Equal("LevelNum_3", Sprite("Level/LevelNum_1"));
			Assert.Equal("ManeyNum_4", Sprite("Maney(GM)/ManeyNumGM_4"));
			Assert.Equal("ManeyNum_1", Sprite("Maney(GM)/ManeyNumGM_1"));
			Assert.False(GameObject.Find(MAP + "Btn_Stage2").GetComponent<BoxCollider>().enabled);

			Tap(MAP + "Btn_Shop");
			Assert.True(Reached("Shop"), "asked for " + Host.SceneRequested);
		}

		// two taps on Btn_Stage1 open the area select of stage 1; an area and a level unlocked by
		// the clears of the reply are picked (a locked area is refused) and Btn_Start asks for "Equip"
		[Fact]
		public void StageOneAreaAndLevelArePickedAndStartGoesToEquip()
		{
			ReplyMainMenu("{}", "[{\"stageId\":\"0\",\"areaId\":\"0\",\"level\":\"0\",\"isClear\":\"1\",\"valueId\":\"3\"},"
				+ "{\"stageId\":\"0\",\"areaId\":\"0\",\"level\":\"1\",\"isClear\":\"1\",\"valueId\":\"2\"}]");
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(MAP + "Btn_Stage1");
			Tap(MAP + "Btn_Stage1");
			Assert.Equal("title_Stage1", GameObject.Find(AREA + "Stage_Name").GetComponent<UISprite>().spriteName);

			Tap(AREA + "Btn_Area2");
			Tap(AREA + "Btn_Level2");
			Tap(AREA + "Btn_Area3");	// area 3 needs area 2 cleared
			Tap(AREA + "Btn_Start");

			Assert.True(Reached("Equip"), "asked for " + Host.SceneRequested);
			ScoreManager score = ScoreManager.GetInstance();
			Assert.Equal(0, score.StageNum);
			Assert.Equal(1, score.AreaNum);
			Assert.Equal(1, score.StageLevel);
			Assert.True(score.Next);
			Assert.False(score.NextRaidBoss);
		}

		// a guest's tap on a members-only button shows the invitation to log in: No goes back to
		// the map, Yes asks for "InitialCheck"
		[Fact]
		public void GuestIsInvitedToLogInFromMembersOnlyButtons()
		{
			ReturningPlayer(false);
			OpenMainMenu();
			Tap(MAP + "Btn_Guild");
			Tap(MAP + "Btn_Guild");
			Assert.Contains("登录模式", GameObject.Find(SUB + "Label_Text1").GetComponent<UILabel>().text);
			Tap(SUB + "Btn_No");

			Tap(MAP + "Btn_Ranking");
			Tap(MAP + "Btn_Ranking");
			Tap(SUB + "Btn_Yes");
			Assert.True(Reached("InitialCheck"), "asked for " + Host.SceneRequested);
		}

		// a member with time left to refill uses a sandglass: useTimeSand is sent, one sandglass
		// is gone from the console and the play time is back to its maximum
		[Fact]
		public void MemberUsesASandglassToRefillTheTime()
		{
			ReplyMainMenu("{\"restTime\":\"30\",\"timeMax\":\"60\",\"timeSandCount\":\"2\"}", "[]");
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(CONSOLE + "Sandglass/Sandglass_Button");
			Tap(CONSOLE + "Sandglass/Sandglass_Button");
			Tap(SUB + "Btn_Yes");

			Assert.True(TestSupport.RunFrames(() => UserDataManager.GetInstance().Sandglass == 1, 5000));
			Assert.Contains("\"userId\":\"member-1\"", m_server.LastRequest("/itemApi/useTimeSand.php"));
			Assert.Equal(60f, TimeManager.GetInstance().GetTime());
			Assert.Equal("Sandglass_Num1", Sprite("Sandglass_Num/SandglassNum_1"));
			// the dialog closes and the map takes touches again
			Assert.True(TestSupport.RunFrames(() => GameObject.Find(MAP + "Btn_Shop").GetComponent<BoxCollider>().enabled, 5000));
		}

		// in a debug build a member's tap on the "Maney(RM)" money box sends addUserGmRm with +1000
		// of each money, and the console shows the new sums at once
		[Fact]
		public void DebugBuildMoneyBoxAddsMoney()
		{
			Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
			try
			{
				ReplyMainMenu("{\"gm\":\"1234567\",\"rm\":\"89\"}", "[]");
				ReturningPlayer(true);
				OpenMainMenu();
				Assert.True(TestSupport.RunFrames(() => GameObject.Find(MAP + "Btn_Shop").GetComponent<BoxCollider>().enabled, 5000));
				Host.SetMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));	// on the box, at (0, 0) of the layout
				Host.SetMouseButton(0, true);
				Host.Step();
				Host.SetMouseButton(0, false);

				Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/userApi/addUserGmRm.php") != null, 5000));
				Assert.Contains("\"gameMoney\":1000", m_server.LastRequest("/userApi/addUserGmRm.php"));
				Assert.Contains("\"realMoney\":1000", m_server.LastRequest("/userApi/addUserGmRm.php"));
				Assert.Equal(1089, UserDataManager.GetInstance().RealMoney);
				Assert.Equal("ManeyNum_1", Sprite("Maney(RM)/ManeyNumRM_4"));
				Assert.Equal("ManeyNum_5", Sprite("Maney(GM)/ManeyNumGM_4"));
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
			}
		}

		// a console request that fails shows the network-error dialog, and its "Retry" sends
		// that same request again: the sandglass is used once; the rename renames and uses no sandglass
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void FailedConsoleRequestIsRetriedAsTheSameRequest(bool i_rename)
		{
			string api = i_rename ? "/userApi/renameUser.php" : "/itemApi/useTimeSand.php";
			string button = CONSOLE + (i_rename ? "Rename/Rename_Button" : "Sandglass/Sandglass_Button");
			m_server.SetReply(api, "{\"result\":1}");
			ReplyMainMenu("{\"restTime\":\"30\",\"timeMax\":\"60\",\"timeSandCount\":\"2\"}", "[]");
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(button);
			Tap(button);
			if (i_rename)
			{
				GameObject.Find(SUB + "Input/Label_Input_Text1").GetComponent<UILabel>().text = "Bonny";	// typed
			}
			Tap(SUB + "Btn_Yes");
			Assert.True(TestSupport.RunFrames(() => ErrorDialog.ErrorDisp, 5000));

			m_server.SetReply(api, null);
			Host.PressGuiButton("Retry");
			Assert.True(TestSupport.RunFrames(() => GameObject.Find(MAP + "Btn_Shop").GetComponent<BoxCollider>().enabled, 5000));
			Assert.Equal(i_rename ? 2 : 1, UserDataManager.GetInstance().Sandglass);
			Assert.Equal(i_rename ? "Bonny" : "Player", UserDataManager.GetInstance().UserName);
			Assert.Equal(i_rename ? "Bonny" : "Player", GameObject.Find(CONSOLE + "Label_UserName").GetComponent<UILabel>().text);
			if (i_rename)
			{
				Assert.Null(m_server.LastRequest("/itemApi/useTimeSand.php"));
			}
		}
	}
}
