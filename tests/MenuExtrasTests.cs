using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Tests.MainMenuTests;

namespace Tests
{
	// The menu's side jobs in the "MainMenu" scene (built by MainMenuTests): paid stages, the daily
	// quest, the raid boss and the fever mark, run against the stand-in server.
	public class MenuExtrasTests : IDisposable
	{
		const string MAP = "map_Anchor/map_Panel/";
		const string SUB = "SubWindow_Big_Panel/window/";
		const string CHECK_PAY = "/paymentItemApi/checkItemIsPayApi.php";

		GameServer.Server m_server;

		public MenuExtrasTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		// the stand-in's mainMenuApi reply with the given fields of its sections replaced
		private void ReplyMainMenu(string i_sections)
		{
			JsonObject reply = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "mainMenuApi", "mainMenuApi.json"))).AsObject();
			foreach (var section in JsonNode.Parse(i_sections).AsObject())
			{
				foreach (var field in section.Value.AsObject())
				{
					reply[section.Key][field.Key] = field.Value.DeepClone();
				}
			}
			m_server.SetReply("/mainMenuApi/mainMenuApi.php", reply.ToJsonString());
		}

		private bool Shown(string i_path)
		{
			return TestSupport.RunFrames(() => GameObject.Find(i_path).GetComponent<UIPanel>().enabled, 5000);
		}

		// two taps on Btn_Stage2 ask the server whether LEV00002 is paid; unpaid opens the pay
		// dialog and Yes pays 200 RM (PayStage sent, RM down, GM up); paid opens the area select
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void PaidStageIsCheckedAndPaidOrEntered(bool i_paid)
		{
			if (i_paid)
			{
				m_server.SetReply(CHECK_PAY, "{\"result\":0,\"isPay\":\"1\"}");
			}
			// stage 1 is cleared up to its area 5, which opens Btn_Stage2
			ReplyMainMenu("{\"startMainMenu\":{\"rm\":\"500\",\"gm\":\"1000\"},\"getValueData\":{\"valueCount\":\"1\",\"valueList\":"
				+ "[{\"stageId\":\"0\",\"areaId\":\"4\",\"level\":\"0\",\"isClear\":\"1\",\"valueId\":\"1\"}]}}");
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(MAP + "Btn_Stage2");
			Tap(MAP + "Btn_Stage2");

			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest(CHECK_PAY) != null, 5000));
			Assert.Contains("\"itemType\":9", m_server.LastRequest(CHECK_PAY));
			Assert.Contains("\"itemId\":\"LEV00002\"", m_server.LastRequest(CHECK_PAY));
			if (i_paid)
			{
				Assert.True(TestSupport.RunFrames(() => GameObject.Find("AreaLevelSel_Anchor/Window/Stage_Name").GetComponent<UISprite>().spriteName == "title_Stage2", 5000));
				Assert.Null(m_server.LastRequest("/paymentItemApi/PayStageApi.php"));
				return;
			}
			Tap(SUB + "Btn_Yes");
			Assert.True(TestSupport.RunFrames(() => UserDataManager.GetInstance().RealMoney == 300, 5000));
			Assert.Contains("\"stageNum\":1", m_server.LastRequest("/paymentItemApi/PayStageApi.php"));
			Assert.Equal(3000, UserDataManager.GetInstance().GameMoney);
		}

		// two taps on Btn_DailyQuest send getQuest; the panel shows the title of the replied
		// quest from the quest table
		[Fact]
		public void DailyQuestPanelShowsTheQuestOfTheReply()
		{
			m_server.SetReply("/questApi/getQuest.php", "{\"result\":0,\"questId\":\"QUE00001\",\"isAchievement\":\"0\",\"progressCount\":\"2\"}");
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(MAP + "Btn_DailyQuest");
			Tap(MAP + "Btn_DailyQuest");

			QuestDataBase quest = QuestDataManager.GetInstance().GetQuestData("QUE00001");
			Assert.False(string.IsNullOrEmpty(quest.m_title));
			UILabel title = GameObject.Find("DailyQuest_Anchor/Window/Label_Text").GetComponent<UILabel>();
			Assert.True(TestSupport.RunFrames(() => title.text == quest.m_title, 5000), "the panel shows " + title.text);
			Assert.Contains("\"userId\":\"member-1\"", m_server.LastRequest("/questApi/getQuest.php"));
		}

		// "MainMenu" as MainMenuTests builds it, with Animation components on the objects whose
		// animations this job plays
		private static void OpenAnimatedMainMenu(params string[] i_animated)
		{
			Host.RegisterScene("MainMenu", () =>
			{
				BuildMainMenu();
				foreach (string path in i_animated)
				{
					PlayerStart.Program.Make(path, typeof(Animation));
				}
			});
			Application.LoadLevel("MainMenu");
			Host.Step();
			Host.Step();
		}

		// the menu controller's state, where no widget tells it
		private static string MenuStatus()
		{
			return typeof(MainMenuSceneController).GetField("m_status", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(GameObject.Find("System/Scene").GetComponent<MainMenuSceneController>()).ToString();
		}

		// the first daily quest visit shows its tutorial window, then the gift window; OK sends
		// addPresent PRE00016 (ITM00004) and setTutorialData with the DailyQuest flag added, and the
		// next visit goes straight to the panel
		[Fact]
		public void DailyQuestTutorialGivesItsPresentOnce()
		{
			ReturningPlayer(true);
			OpenAnimatedMainMenu("TutorialM_Panel/SubWindow_Back", "TutorialM_Panel/window", "Tutorial_Sub_Panel/SubWindow_Back", "Tutorial_Sub_Panel/window");
			Tap(MAP + "Btn_DailyQuest");
			Tap(MAP + "Btn_DailyQuest");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "TUTORIAL_DAILY_QUEST_1", 5000), MenuStatus());
			GameObject.Find("TutorialM_Panel/window/Btn_Ok").SendMessage("OnClick");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "TUTORIAL_DAILY_QUEST_2", 5000), MenuStatus());
			GameObject.Find("Tutorial_Sub_Panel/window/Btn_Ok").SendMessage("OnClick");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "SUB", 5000), MenuStatus());

			string present = m_server.LastRequest("/presentApi/addPresent.php");
			Assert.Contains("\"presentTypeId\":\"PRE00016\"", present);
			Assert.Contains("\"itemId\":\"ITM00004\"", present);
			Assert.Contains("\"tutorialFlag\":72", m_server.LastRequest("/tutorialApi/setTutorialData.php"));	// Stage | DailyQuest
			Assert.False(ScoreManager.GetInstance().IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.DailyQuest));

			GameObject.Find("DailyQuest_Anchor/Window/Btn_Back").SendMessage("OnClick");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "MAIN", 5000), MenuStatus());
			Tap(MAP + "Btn_DailyQuest");	// still the picked button: one tap opens it
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "SUB", 5000), MenuStatus());
		}

		// the menu reply names raid boss 77, its panel's tutorial seen; two taps on the console's raid
		// icon fetch the boss again, which the server answers with i_boss
		private void RequestRaidBoss(string i_boss)
		{
			ReplyMainMenu("{\"getActiveRaidBossData\":{\"isExist\":\"1\",\"uniqueId\":\"77\",\"maxHP\":\"5000\",\"restHP\":\"4000\",\"joinCount\":\"3\",\"restTime\":\"600\"}}");
			m_server.SetReply("/raidBossApi/getActiveRaidBossData.php", i_boss);
			ReturningPlayer(true);
			// the raid icon's highlight is animated as UIConsoleBase.ClickRaidboss plays it
			OpenAnimatedMainMenu("mainmenu_console/console_Anchor/BossIcon_Stage/RaidBoss_Button/ov");
			Assert.True(TestSupport.RunFrames(() => GameObject.Find(MAP + "Btn_Shop").GetComponent<BoxCollider>().enabled, 5000));
			ScoreManager.GetInstance().SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.RaidBoss);
			GameObject icon = GameObject.Find("mainmenu_console/console_Anchor/BossIcon_Stage/RaidBoss_Button");
			icon.SendMessage("OnClick");
			Host.Step();
			icon.SendMessage("OnClick");
		}

		// the menu reply names an active raid boss; two taps on its console icon fetch it again,
		// the raid panel shows its HP and Btn_Tatakau leads to "Equip" for the raid
		[Fact]
		public void ActiveRaidBossIsFoughtFromTheMenu()
		{
			RequestRaidBoss("{\"result\":0,\"isExist\":\"1\",\"uniqueId\":\"77\",\"maxHP\":\"5000\",\"restHP\":\"1200\",\"joinCount\":\"3\",\"restTime\":\"600\"}");

			UILabel hp = GameObject.Find("RaidBoss_Anchor/Window/HP/Label_HP").GetComponent<UILabel>();
			Assert.True(TestSupport.RunFrames(() => hp.text == "1200 / 5000", 5000), "the raid panel shows " + hp.text);
			Assert.Equal(77u, ScoreManager.GetInstance().BattleStageRaidBossID);
			GameObject fight = GameObject.Find("RaidBoss_Anchor/Window/Btn_Tatakau");
			fight.SendMessage("OnClick");
			Assert.True(Reached("Equip"), "asked for " + Host.SceneRequested);
			Assert.True(ScoreManager.GetInstance().NextRaidBoss);
			Assert.True(ScoreManager.GetInstance().Next);
		}

		// a raid boss other than the menu's is told in a dialog whose OK opens the raid panel; once
		// the panel is closed, OK on another dialog (the sound sliders) returns to the map
		[Fact]
		public void RaidBossChangeDialogOpensThePanelOnlyOnce()
		{
			RequestRaidBoss("{\"result\":0,\"isExist\":\"1\",\"uniqueId\":\"78\",\"maxHP\":\"5000\",\"restHP\":\"5000\",\"joinCount\":\"0\",\"restTime\":\"600\"}");
			Tap(SUB + "Btn_Ok");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "SUB", 5000), MenuStatus());
			GameObject.Find("RaidBoss_Anchor/Window/Btn_Back").SendMessage("OnClick");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "MAIN", 5000), MenuStatus());

			Tap("mainmenu_console/console_Anchor/SoundManager/SoundManager_Button");
			Tap("mainmenu_console/console_Anchor/SoundManager/SoundManager_Button");
			Tap(SUB + "Btn_Ok");
			Assert.True(TestSupport.RunFrames(() => MenuStatus() == "MAIN", 5000), MenuStatus());
		}

		// a fever in the menu reply (zero-based stage 2) marks Fever_Stage3 and no other stage
		[Fact]
		public void FeverOfTheReplyMarksItsStage()
		{
			ReplyMainMenu("{\"getFeverData\":{\"feverFlag\":\"1\",\"feverStageId\":\"2\",\"feverAreaId\":\"1\"}}");
			ReturningPlayer(true);
			OpenMainMenu();

			Assert.True(Shown(MAP + "Btn_Stage3/Fever_Stage3"), "no fever mark");
			Assert.False(GameObject.Find(MAP + "Btn_Stage1/Fever_Stage1").GetComponent<UIPanel>().enabled);
			Assert.False(GameObject.Find(MAP + "Btn_Stage4/Fever_Stage4").GetComponent<UIPanel>().enabled);
		}

		// the Equip scene asks which gun slots are paid (checkQTSIsPay: none); a tap on the locked
		// Btn_Gun1 opens EquipSubWindow's offer and its OK buys the slot: addUserGmRm(-200), then
		// addItem QTS001, and 200 RM less on the console
		[Fact]
		public void LockedGunSlotIsBoughtForRealMoney()
		{
			const string QTS = "2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/";
			ShopTests.Player(true, "Equip", () =>
			{
				ShopTests.BuildEquip();
				// the window's OK button as the scene wires it to EquipSubWindow
				UIButtonMessage ok = PlayerStart.Program.Make(QTS + "Btn_Ok", typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
				ok.target = GameObject.Find("2D/_SubWindow_Big");
				ok.functionName = "YesButton";
			});
			ShopTests.Load("Equip");
			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/paymentItemApi/checkQTSIsPayApi.php") != null, 5000));
			Assert.Contains("\"QTS001\"", m_server.LastRequest("/paymentItemApi/checkQTSIsPayApi.php"));

			GameObject gun1 = GameObject.Find("Equip1/Equip1_Panel/Btn_Gun1");
			Assert.True(TestSupport.RunFrames(() => gun1.GetComponent<BoxCollider>().enabled, 5000));
			gun1.SendMessage("OnClick");
			GameObject ok = GameObject.Find(QTS + "Btn_Ok");
			Assert.True(TestSupport.RunFrames(() => ok.GetComponent<BoxCollider>().enabled, 5000), "no offer");
			UserDataManager.GetInstance().RealMoney = 500;
			ok.SendMessage("OnClick");

			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/itemApi/addItem.php") != null, 5000), "no addItem");
			Assert.Contains("\"realMoney\":-200", m_server.LastRequest("/userApi/addUserGmRm.php"));
			Assert.Contains("\"itemId\":\"QTS001\"", m_server.LastRequest("/itemApi/addItem.php"));
			Assert.Contains("\"itemType\":8", m_server.LastRequest("/itemApi/addItem.php"));
			Assert.Equal(300, UserDataManager.GetInstance().RealMoney);
		}
	}
}
