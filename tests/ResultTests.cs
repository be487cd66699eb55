using System;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// The two result scenes as AfterStage leaves them: the score a stage saved (pirates_scr.dat) is
	// sent to the server (or to the guest's local save), the file is deleted, and the player's tap
	// leads on to the next scene.
	public class ResultTests : IDisposable
	{
		const string QUIT_PANEL = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel";
		const string MENU_BUTTONS = "Result/Result_Anchor/Result_MenuBtn/";
		const string BIG = "SubWindow_Big/SubWindow_Big_Panel/";

		GameServer.Server m_server;

		public ResultTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		// A player past the tutorial who has just played stage 2, area i_area (level 1): the manager
		// object, the default equipment, the score as the stage leaves it, saved to pirates_scr.dat
		private static string StagePlayed(bool i_member, int i_area, string i_scene, Action i_build)
		{
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(SoundManager), typeof(TimeManager),
				typeof(GaiaAchievementAPIManager), typeof(AchievementDataManager), typeof(GaiaRankingManager), typeof(LoginBonusDataManager));
			GameDataManager game_data = GameDataManager.GetInstance();
			game_data.MembershipFlag = i_member;
			game_data.HelperUseCount = 0;
			game_data.BombUseCount = 0;
			DefaultEquipment();
			UserDataManager user_data = UserDataManager.GetInstance();
			user_data.UserID = i_member ? "member-1" : "guest-1";
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, user_data.UserID));
			GuestUserDataManager.GetInstance().Load();

			ScoreManager score = ScoreManager.GetInstance();
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			score.NextTutorial = false;
			score.NextRaidBoss = false;
			score.KingModeFlag = false;
			score.StageNum = 1;
			score.AreaNum = i_area;
			score.StageLevel = 0;
			score.ClearFlag = true;
			score.ClearTime = 30;
			score.ClearTimeServer = 30;
			score.TotalScore = 1000;
			score.GameMoney = 150;
			score.Experience = 40;
			score.GuildPoint = 5;
			score.CountEnemy = 7;
			for (int i = 0; i < 8; i++)
			{
				score.SetItem(i, 0);
			}
			// area already cleared with rank S: no new-record reward window
			user_data.SetClearStatus(1, i_area, 0, UserDataManager.eClearStatus.RANK_S);

			SaveDataManager.GetInstance().SaveScore();
			Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000));
			string score_file = Path.Combine(Application.persistentDataPath, user_data.UserID, "pirates_scr.dat");
			Assert.True(File.Exists(score_file));
			Host.RegisterScene(i_scene, i_build);
			return score_file;
		}

		// the default equipment, as the stage leaves it in GameDataManager
		internal static void DefaultEquipment()
		{
			GameDataManager game_data = GameDataManager.GetInstance();
			game_data.EquipData = new equipData();
			game_data.EquipData.GunSlotCount = 1;
			game_data.EquipData.EquipGunId0 = "GUN00000";
			game_data.EquipData.EquipGunId1 = string.Empty;
			game_data.EquipData.EquipGunId2 = string.Empty;
			game_data.EquipData.EquipSwordId0 = "SWD00000";
			game_data.EquipData.EquipArmorId0 = "GRD00000";
		}

		// screen fade, quit window and the big sub window (broken items / achievements / checks)
		private static void BuildCommon()
		{
			Make("Screen", typeof(ScreenManager));
			Make(QUIT_PANEL + "/SubWindow_Back", typeof(UISprite));
			Make(QUIT_PANEL + "/window", typeof(UIPanel));
			Make(QUIT_PANEL + "/window/Btn_Yes", typeof(UIButtonMessage));
			Make(QUIT_PANEL + "/window/Btn_No", typeof(UIButtonMessage));
			Make(BIG + "SubWindow_Back", typeof(UISprite), typeof(Animation));
			Make(BIG + "window", typeof(UIPanel), typeof(Animation));
			foreach (string label in new string[] { "Label_Text1", "MedalGet/Label_Text", "MedalGet/Label_Text2" })
			{
				Make(BIG + "window/" + label, typeof(UILabel));
			}
			foreach (string part in new string[] { "HihouGet", "SandGlass", "Label_GunBreak", "SoundManager/Slider_BGMControl", "SoundManager/Slider_EffectSControl" })
			{
				Make(BIG + "window/" + part);
			}
			foreach (string button in new string[] { "Btn_Yes", "Btn_No", "Btn_Ok" })
			{
				Make(BIG + "window/" + button, typeof(BoxCollider), typeof(UIButtonMessage));
				Make(BIG + "window/" + button + "/Sprite", typeof(UISprite));
			}
			foreach (string button in new string[] { "Btn_MainMenu", "Btn_NexrArea", "Btn_Treasure" })
			{
				Make(MENU_BUTTONS + button, typeof(BoxCollider));
				Make(MENU_BUTTONS + button + "/Sprite", typeof(UISprite));
			}
			Make("Result/Result_Anchor/StageName", typeof(UIPanel));
			foreach (string name in new string[] { "Text_StageName", "Num_Area", "Num_Level" })
			{
				Make("Result/Result_Anchor/StageName/" + name, typeof(UISprite));
			}
		}

		// the sprites of a number: i_prefix + 1..i_count under i_path, plus the extra sprites named
		private static void Digits(string i_path, string i_prefix, int i_count, params string[] i_extra)
		{
			Make(i_path, typeof(UIPanel), typeof(Animation));
			for (int i = 1; i <= i_count; i++)
			{
				Make(i_path + "/" + i_prefix + i, typeof(UISprite));
			}
			foreach (string extra in i_extra)
			{
				Make(i_path + "/" + extra, typeof(UISprite));
			}
		}

		// "Result": UIResultScore's panels, the raid boss window and the tutorial windows
		private static void BuildResult()
		{
			BuildCommon();
			const string DETAIL = "Result/Result_Anchor/Result_Detail/";
			Digits(DETAIL + "EXP", "ExpNum_", 7);
			Digits(DETAIL + "GM", "GmNum_", 7);
			Digits(DETAIL + "GP", "GpNum_", 7, "Text_Pt");
			Digits(DETAIL + "Score", "ScoreNum_", 6, "TbNum_1", "TbNum_2", "TbNum_3",
				"Sprite (Text_TimeBonus_Par)", "Sprite (Text_TimeBonus)", "Sprite (Text_TimeBonus_Plas)");
			Digits(DETAIL + "Time", "TimeNum_", 0, "TimeNum_m1", "TimeNum_m2", "TimeNum_s1", "TimeNum_s2");
			Digits(DETAIL + "Rank", "", 0, "Text_Rank", "Rank_ef/Text_Rank_ef");
			Digits(DETAIL + "LevelUp", "", 0, "Sprite");
			Digits(DETAIL + "NewRecord", "", 0, "Sprite");
			Make(DETAIL + "ItemIcon", typeof(UIPanel), typeof(Animation));
			for (int i = 1; i <= 8; i++)
			{
				Digits(DETAIL + "ItemIcon/Item" + i, "", 0, "Item_Plate", "Item" + i + "_Icon/Item_Icon", "Item" + i + "_Num/Item_Num", "Item" + i + "_Num/Item_Kakeru");
			}
			Make(DETAIL + "Btn_Ranking/Sprite", typeof(UISprite));

			const string RAID = "RaidBoss/RaidBoss_Anchor/";
			Make(RAID + "Back", typeof(UIPanel));
			Make(RAID + "Window", typeof(UIPanel));
			Make(RAID + "Window/Boss_Detail/BossIcon", typeof(UISprite));
			Make(RAID + "Window/Boss_Detail/Label_Name", typeof(UILabel));
			Make(RAID + "Window/Boss_Detail/WeekPoint", typeof(UIPanel));
			Make(RAID + "Window/HP/Label_HP", typeof(UILabel));
			Make(RAID + "Window/HP/Boss_HP_Bar", typeof(UISprite));
			Make(RAID + "Window/Member/Label_Member", typeof(UILabel));
			Make(RAID + "Window/Time/Label_Time", typeof(UILabel));
			foreach (string part in new string[] { "Btn_Back", "Btn_Tatakau", "Btn_Tatakawanai", "Title_Caution" })
			{
				Make(RAID + "Window/" + part);
			}

			const string GAME = "TutorialG_Anchor/TutorialG_Panel/";
			Make(GAME + "SubWindow_Back", typeof(UISprite));
			Make(GAME + "window", typeof(UIPanel));
			Make(GAME + "window/Btn_Ok", typeof(UIButtonMessage));
			Make(GAME + "window/Msg", typeof(UIPanel));
			foreach (string msg in new string[] { "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "RaidBoss" })
			{
				Make(GAME + "window/Msg/Msg_" + msg);
			}
			const string SUB = "Tutorial_Sub/Tutorial_Sub_Panel/";
			Make(SUB + "SubWindow_Back", typeof(UISprite));
			Make(SUB + "window", typeof(UIPanel));
			Make(SUB + "window/Btn_Ok", typeof(UIButtonMessage));
			foreach (string panel in new string[] { "Item", "Item/Item_back", "Many", "Many/GM_back" })
			{
				Make(SUB + "window/" + panel, typeof(UIPanel));
			}
			foreach (string label in new string[] { "Label_Text", "Item/Label_Item", "Item/Label_Num", "Many/Label_Num" })
			{
				Make(SUB + "window/" + label, typeof(UILabel));
			}
			Make(SUB + "window/Many/GM_back/GMplate2", typeof(UISprite));
			Make("TutorialSystem", typeof(TutorialWindowGame), typeof(TutorialSubWindow));

			Make("System/Scene", typeof(UIResultScore), typeof(UIRaidBoss), typeof(UISubWindowBig), typeof(UIConnecting), typeof(UIQuit),
				typeof(SceneResultController));
		}

		// "BossResult": the items UIBossResultManager finds when it wakes, so they come first
		internal static void BuildBossResult()
		{
			BuildCommon();
			const string DETAIL = "Result/Result_Anchor/ResultBoss_Detail/";
			Digits(DETAIL + "EXP", "ExpNum_", 7);
			Digits(DETAIL + "GM", "GmNum_", 7);
			Digits(DETAIL + "GP", "GpNum_", 7, "Text_Pt");
			Digits(DETAIL + "HP", "HPNum_", 8);
			Digits(DETAIL + "HP_total", "HPtotalNum_", 8);
			Digits(DETAIL + "YellMember", "YellNum_", 3, "Text_Nin");
			Digits(DETAIL + "Time", "TimeNum_", 0, "TimeNum_h1", "TimeNum_h2", "TimeNum_m1", "TimeNum_m2", "TimeNum_s1", "TimeNum_s2");
			Digits(DETAIL + "Clear", "", 0);
			Digits(DETAIL + "LevelUp", "", 0);
			Digits(DETAIL + "HP_Bar", "", 0, "BossHP_Bar");
			foreach (string sprite in new string[] { "Sprite (Text_GP)", "Sprite (Text_YellMember)", "BossIcon_Stage/Boss", "BossIcon_Raid/Boss", "Clear_Unlock/Text" })
			{
				Make(DETAIL + sprite, typeof(UISprite));
			}
			Make("System/Scene", typeof(UIBossResultManager), typeof(UISubWindowBig), typeof(UIConnecting), typeof(UIQuit),
				typeof(SceneBossResultController));
		}

		// the player's tap on a result button, once it is shown (its fade has ended) and takes touches
		private static void Tap(string i_button)
		{
			float last_alpha = -1f;
			Func<bool> shown = () =>
			{
				GameObject button = GameObject.Find(i_button);
				UISprite sprite = (button != null) ? button.GetComponentInChildren<UISprite>() : null;
				if (sprite == null || button.GetComponent<UIButtonMessage>() == null)
				{
					return false;
				}
				bool faded_in = sprite.alpha > 0f && sprite.alpha == last_alpha;
				last_alpha = sprite.alpha;
				return faded_in && sprite.enabled && button.GetComponent<BoxCollider>().enabled;
			};
			Assert.True(TestSupport.RunFrames(shown, 5000), i_button + " never shown");
			GameObject.Find(i_button).SendMessage("OnClick");
		}

		private static bool Reached(string i_scene)
		{
			return TestSupport.RunFrames(() => Host.SceneRequested == i_scene, 5000);
		}

		// a member's area result goes to the server with the saved score's stage, area, level and
		// won GM; the score file is then deleted, and the menu button leads to the main menu (through
		// the login bonus that the result scene's getLoginBonus granted)
		[Fact]
		public void MemberAreaResultIsSentAndTheMenuButtonLeadsToTheMainMenu()
		{
			string score_file = StagePlayed(true, 2, "Result", BuildResult);
			Application.LoadLevel("Result");

			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/areaApi/areaResult.php") != null, 5000));
			string request = m_server.LastRequest("/areaApi/areaResult.php");
			Assert.Contains("\"userId\":\"member-1\"", request);
			Assert.Contains("\"stageId\":1", request);
			Assert.Contains("\"areaId\":2", request);
			Assert.Contains("\"level\":0", request);
			Assert.Contains("\"winGM\":150", request);
			Assert.Contains("\"winExp\":40", request);
			Assert.Contains("\"isClear\":1", request);

			// the rank S clear earned an achievement: its window comes first, then the menu
			Tap(MENU_BUTTONS + "Btn_MainMenu");
			Tap(BIG + "window/Btn_Ok");
			Assert.True(Reached("LoginBonus"), "asked for " + Host.SceneRequested);
			Assert.Equal("MainMenu", LoginBonusDataManager.GetInstance().NextScene);
			Assert.False(File.Exists(score_file));
			// the daily quest progress goes with it
			Assert.Contains("{\"targetType\":0,\"progressCount\":7}", m_server.LastRequest("/questApi/updateQuest.php"));
		}

		// an area lost with a level-up still offers the treasure found in it, beside the menu button
		[Fact]
		public void LostAreaWithALevelUpOffersTheTreasureFound()
		{
			StagePlayed(true, 2, "Result", BuildResult);
			ScoreManager score = ScoreManager.GetInstance();
			score.ClearFlag = false;
			score.SetItem(1, 1);
			SaveDataManager.GetInstance().SaveScore();
			Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000));
			m_server.SetReply("/areaApi/areaResult.php", "{\"result\":0,\"isUpLevel\":\"1\",\"feverGuildMemberName\":\"\",\"restTime\":\"3600\"}");
			Application.LoadLevel("Result");

			Tap(MENU_BUTTONS + "Btn_Treasure");
		}

		// a guest's area result never reaches the server: the won GM and experience go into the
		// guest's local save, the score file is deleted and the menu button leads to the main menu
		[Fact]
		public void GuestAreaResultIsKeptLocallyAndTheMenuButtonLeadsToTheMainMenu()
		{
			string score_file = StagePlayed(false, 2, "Result", BuildResult);
			GuestUserDataManager.GuestData guest = GuestUserDataManager.GetInstance().Data;
			uint gm = guest.gm;
			uint exp = guest.exp;
			Application.LoadLevel("Result");

			Tap(MENU_BUTTONS + "Btn_MainMenu");
			Assert.True(Reached("MainMenu"), "asked for " + Host.SceneRequested);
			Assert.Equal(gm + 150, guest.gm);
			Assert.Equal(exp + 40, guest.exp);
			Assert.False(File.Exists(score_file));
			Assert.Null(m_server.LastRequest("/areaApi/areaResult.php"));
			GuestUserDataManager.GetInstance().Load();
			Assert.Equal(gm + 150, GuestUserDataManager.GetInstance().Data.gm);
		}

		// a stage boss fight (stage 2, level 1) left with i_hp of 500 HP, saved as the boss stage does
		private static string StageBossPlayed(bool i_member, int i_hp)
		{
			string score_file = StagePlayed(i_member, 4, "BossResult", BuildBossResult);
			ScoreManager score = ScoreManager.GetInstance();
			score.BattleStageBossID = StageBossDataManager.GetStageBossID(1, 0);
			score.SetBossMaxHp(1, 500);
			score.SetBossFistHp(1, 500);
			score.SetBossHp(1, i_hp);
			SaveDataManager.GetInstance().SaveScore();
			Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000));
			return score_file;
		}

		// a member's stage boss result goes to the server with the boss fought and the HP it has
		// left; the score file is then deleted and the menu button leads on to the main menu
		[Fact]
		public void MemberStageBossResultSendsTheBossAndItsRemainingHp()
		{
			string score_file = StageBossPlayed(true, 120);
			Application.LoadLevel("BossResult");

			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/stageBossApi/resultStageBoss.php") != null, 5000));
			string request = m_server.LastRequest("/stageBossApi/resultStageBoss.php");
			Assert.Contains("\"bossId\":\"" + StageBossDataManager.GetStageBossID(1, 0) + "\"", request);
			Assert.Contains("\"restBossHP\":120", request);
			Assert.Contains("\"stageId\":1", request);
			Assert.Contains("\"areaId\":4", request);
			Assert.Contains("\"resultValue\":0", request);

			Tap(MENU_BUTTONS + "Btn_MainMenu");
			Assert.True(Reached("LoginBonus"), "asked for " + Host.SceneRequested);
			Assert.Equal("MainMenu", LoginBonusDataManager.GetInstance().NextScene);
			Assert.False(File.Exists(score_file));
		}

		// a gun broken in the fight is shown after Next Area; its OK goes on to the next stage's
		// pay check, whose unpaid answer opens the payment dialog
		[Fact]
		public void NextAreaAfterTheBrokenGunNoticeAsksToPayForTheNextStage()
		{
			StageBossPlayed(true, 0);
			GameObject.Find("MainSystem").AddComponent<ItemDataManager>().LoadItemData();	// names the broken gun
			GameDataManager.GetInstance().EquipData.EquipGunId0 = "GUN00001";
			GameDataManager.GetInstance().EquipData.GunDurability0[0] = 0;
			Application.LoadLevel("BossResult");

			Tap(MENU_BUTTONS + "Btn_NexrArea");
			Tap(BIG + "window/Btn_Ok");
			UILabel text = GameObject.Find(BIG + "window/Label_Text1").GetComponent<UILabel>();
			// one check, answered in a few frames (a check sent anew each frame is hardly ever answered)
			Assert.True(TestSupport.RunFrames(() => text.text.Contains("200"), 60), "no payment dialog: " + text.text);
			Assert.Contains("LEV00003", m_server.LastRequest("/paymentItemApi/checkItemIsPayApi.php"));
		}

		// a guest's stage boss result stays on the device: the boss keeps the HP left for the
		// next challenge and the won GM is added, with no server call
		[Fact]
		public void GuestStageBossResultKeepsTheBossHpLocally()
		{
			string score_file = StageBossPlayed(false, 120);
			uint gm = GuestUserDataManager.GetInstance().Data.gm;
			Application.LoadLevel("BossResult");

			Tap(MENU_BUTTONS + "Btn_MainMenu");
			Assert.True(Reached("MainMenu"), "asked for " + Host.SceneRequested);
			GuestUserDataManager.GuestData guest = GuestUserDataManager.GetInstance().Data;
			Assert.Equal(StageBossDataManager.GetStageBossID(1, 0), guest.stage_boss_id);
			Assert.Equal(120u, guest.stage_boss_hp);
			Assert.Equal(gm + 150, guest.gm);
			Assert.True(GuestUserDataManager.GetInstance().GetStageBoss().isEnableChallenge);
			Assert.False(File.Exists(score_file));
			Assert.Null(m_server.LastRequest("/stageBossApi/resultStageBoss.php"));
		}
	}
}
