using System;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// The scene controllers as the game joins them: each scene is registered with the objects its
	// controller looks up (as Player builds InitialCheck), loaded by name and run against the stand-in
	// server until it asks for the next scene.
	public class SceneTests : IDisposable
	{
		const string QUIT_PANEL = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel";

		GameServer.Server m_server;

		public SceneTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		// A returning player past the tutorial, on stage i_stage / area i_area / level i_level: the
		// manager object (DontDestroyOnLoad) and the static singletons as the earlier scenes leave them;
		// i_build makes the objects of i_scene when the game loads it.
		private static void ReturningPlayer(bool i_member, int i_stage, int i_area, int i_level, string i_scene, Action i_build)
		{
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(SoundManager),
				typeof(TimeManager), typeof(AchievementDataManager), typeof(LoginBonusDataManager));
			GameDataManager.GetInstance().MembershipFlag = i_member;
			UserDataManager.GetInstance().UserID = i_member ? "member-1" : "guest-1";
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, UserDataManager.GetInstance().UserID));
			GuestUserDataManager.GetInstance().Load();

			ScoreManager score = ScoreManager.GetInstance();
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			score.StageNum = i_stage;
			score.AreaNum = i_area;
			score.StageLevel = i_level;
			score.NextTutorial = false;
			score.NextRaidBoss = false;

			Host.RegisterScene(i_scene, i_build);
		}

		// the screen fade and the back-key quit window that the menu and loading scenes hold
		private static void BuildScreenAndQuit()
		{
			Make("Screen", typeof(ScreenManager));
			Make(QUIT_PANEL + "/SubWindow_Back", typeof(UISprite));
			Make(QUIT_PANEL + "/window", typeof(UIPanel));
			Make(QUIT_PANEL + "/window/Btn_Yes", typeof(UIButtonMessage));
			Make(QUIT_PANEL + "/window/Btn_No", typeof(UIButtonMessage));
		}

		// the loading scene: its controller with story, tips and download progress beside it
		private static void BuildStageInitialize()
		{
			BuildScreenAndQuit();
			for (int i = 1; i <= 4; i++)
			{
				Make("story_Anchor/Stage" + i);
			}
			for (int i = 1; i <= 11; i++)
			{
				Make(string.Format("Tips_Anchor/Tips_Panel/window/Msg/Msg_{0:D2}", i));
			}
			foreach (string part in new string[] { "window/SubWindow", "window/Hukidashi", "window/naviko", "SubWindow_Back" })
			{
				Make("Tips_Anchor/Tips_Panel/" + part);
			}
			Make("2D/DownloadProgress");
			Make("StageInitialize", typeof(UIConnecting), typeof(UIQuit), typeof(Story), typeof(Tips), typeof(StageInitialize))
				.GetComponent<StageInitialize>().downLoadSlider = Make("2D/DownloadProgress/Slider", typeof(UISlider)).GetComponent<UISlider>();
		}

		// the title scene: SceneController and its helpers on "System/Scene", the tutorial intro window,
		// the start-up news window and the prologue
		private static void BuildTitle()
		{
			BuildScreenAndQuit();
			Make("TutorialSystem", typeof(TutorialTitleWindow));
			string tutorial = "Tutorial_Title/TutorialT_Anchor/TutorialT_Panel";
			Make(tutorial + "/SubWindow_Back", typeof(UISprite));
			Make(tutorial + "/window", typeof(UIPanel));
			Make(tutorial + "/window/Btn_Ok", typeof(UIButtonMessage));
			Make(tutorial + "/window/Msg", typeof(UIPanel));
			Make(tutorial + "/window/Msg/Msg_01");
			Make(tutorial + "/window/Msg/Msg_02");
			Make("System/Scene/Info_Sub_Panel/SubWindow_Back", typeof(UISprite));
			Make("System/Scene/Info_Sub_Panel/window", typeof(UIPanel));
			foreach (string button in new string[] { "Btn_Yes", "Btn_No", "Btn_Ok", "Btn_Back", "Btn_Kidoku", "Btn_Receive" })
			{
				Make("System/Scene/Info_Sub_Panel/window/" + button);
			}
			Make("Prologue_Anchor/Prologue/Text");
			Make("Prologue_Anchor/Prologue/Btn_Skip");
			Make("System/Scene", typeof(UIStartUpInfo), typeof(UIConnecting), typeof(UIQuit), typeof(Prologue), typeof(SceneController));
		}

		private static bool Reached(string i_scene)
		{
			return TestSupport.RunFrames(() => Host.SceneRequested == i_scene, 5000);
		}

		// a guest's stage start is answered by the local save (GuestUserDataManager), the bundle
		// of the stage is fetched into persistentDataPath and the stage scene is asked for
		[Fact]
		public void GuestStageInitializeStartsTheAreaLocallyAndLoadsTheStage()
		{
			ReturningPlayer(false, 0, 0, 0, "StageInitialize", BuildStageInitialize);
			GuestUserDataManager.GetInstance().Data.bomb_charge = 2;
			GameDataManager game_data = GameDataManager.GetInstance();
			game_data.BombCharge = game_data.TreasureBronzeNum = game_data.KeyBronzeNum = 0;
			m_server.SetRawReply("/assetbundle/android/00101.dat", "bundle 00101");
			Application.LoadLevel("StageInitialize");

			Assert.True(Reached("Stage0101"), "no stage after " + Host.SceneRequested);
			Assert.Null(m_server.LastRequest("/areaApi/areaStart.php"));
			Assert.Equal(2u, game_data.BombCharge);
			Assert.Equal(1u, game_data.TreasureBronzeNum);
			Assert.Equal(1u, game_data.KeyBronzeNum);
			Assert.Equal("bundle 00101", File.ReadAllText(Path.Combine(Application.persistentDataPath, "00101.dat")));
			Assert.Equal("1.0.0", PlayerPrefs.GetString("Stage0101"));
		}

		// a member's area start reaches the server with the guild of getGuildMemberData and the
		// stage, area and level that ScoreManager holds, and the scene of that area is asked for
		[Fact]
		public void MemberStageInitializeSendsAreaStartForTheChosenArea()
		{
			ReturningPlayer(true, 1, 2, 1, "StageInitialize", BuildStageInitialize);
			Application.LoadLevel("StageInitialize");

			Assert.True(Reached("Stage0203"), "no stage after " + Host.SceneRequested);
			string request = m_server.LastRequest("/areaApi/areaStart.php");
			Assert.Contains("\"userId\":\"member-1\"", request);
			Assert.Contains("\"guildId\":1", request);
			Assert.Contains("\"stageId\":1", request);
			Assert.Contains("\"areaId\":2", request);
			Assert.Contains("\"level\":1", request);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "00203.dat")));
		}

		// the score a stage saved decides the result scene: a raid, or the fifth area (the stage
		// boss), goes to the boss result
		[Theory]
		[InlineData(2, false, "Result")]
		[InlineData(4, false, "BossResult")]
		[InlineData(0, true, "BossResult")]
		public void AfterStageHandsTheScoreToItsResultScene(int i_area, bool i_raid, string i_result)
		{
			ReturningPlayer(false, 0, i_area, 0, "AfterStage", () => Make("AfterStage", typeof(AfterStageController)));
			ScoreManager.GetInstance().NextRaidBoss = i_raid;
			SaveDataManager.GetInstance().SaveScore();
			Application.LoadLevel("AfterStage");

			Assert.True(Reached(i_result), "asked for " + Host.SceneRequested);
			// the score file is written on a thread; a save asked for while it runs would be dropped
			Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000));
		}

		// on a returning member's title, the login bonus is checked, then a score saved by a stage
		// and never sent resumes its result scene; without one the player goes to the main menu
		[Theory]
		[InlineData(true, 2, "Result")]
		[InlineData(true, 4, "BossResult")]
		[InlineData(false, 0, "MainMenu")]
		public void TitleResumesAnUnsentResult(bool i_saved, int i_area, string i_next)
		{
			ReturningPlayer(true, 0, i_area, 0, "Title", BuildTitle);
			if (i_saved)
			{
				SaveDataManager.GetInstance().SaveScore();
				Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000));
			}
			ScoreManager.GetInstance().AreaNum = 0;
			Application.LoadLevel("Title");

			Assert.True(Reached("LoginBonus"), "asked for " + Host.SceneRequested);
			Assert.Equal(i_next, LoginBonusDataManager.GetInstance().NextScene);
			if (i_saved)
			{
				Assert.Equal(i_area, ScoreManager.GetInstance().AreaNum);
			}
		}

		// a player part-way through the tutorial is sent on to the scene of the next step
		[Theory]
		[InlineData(ScoreManager.eTutorialStateAdvance.Intro, "StageInitialize", 0)]
		[InlineData(ScoreManager.eTutorialStateAdvance.Battle1, "Treasure", -1)]
		[InlineData(ScoreManager.eTutorialStateAdvance.Tresure, "Equip", -1)]
		[InlineData(ScoreManager.eTutorialStateAdvance.Equip, "StageInitialize", 1)]
		public void TitleSendsATutorialStepToItsScene(ScoreManager.eTutorialStateAdvance i_step, string i_next, int i_tutorial_area)
		{
			ReturningPlayer(false, 0, 3, 0, "Title", BuildTitle);
			ScoreManager.GetInstance().TutorialStateAdvance = i_step;
			Application.LoadLevel("Title");

			Assert.True(Reached(i_next), "asked for " + Host.SceneRequested);
			if (i_tutorial_area >= 0)
			{
				Assert.True(ScoreManager.GetInstance().NextTutorial);
				Assert.Equal(i_tutorial_area, ScoreManager.GetInstance().AreaNum);
			}
		}
	}
}
