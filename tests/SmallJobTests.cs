using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Tests.MainMenuTests;

namespace Tests
{
	// Small jobs: the menu's rename, help and sound windows (the "MainMenu" scene of MainMenuTests),
	// the bomb bought in a stage (StageTests' scene) and the scene components DebugRegistUser and
	// LanguageSelection, run against the stand-in server.
	public class SmallJobTests : IDisposable
	{
		const string CONSOLE = "mainmenu_console/console_Anchor/";
		const string MAP = "map_Anchor/map_Panel/";
		const string SUB = "SubWindow_Big_Panel/window/";

		GameServer.Server m_server;

		public SmallJobTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		// two taps on the rename button open the name input; the typed name and Yes send
		// renameUser with it, and the console shows the new name
		[Fact]
		public void RenameSendsTheTypedNameAndTheConsoleShowsIt()
		{
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(CONSOLE + "Rename/Rename_Button");
			Tap(CONSOLE + "Rename/Rename_Button");
			Assert.True(GameObject.Find(SUB + "Input").activeSelf, "no name input");
			GameObject.Find(SUB + "Input/Label_Input_Text1").GetComponent<UILabel>().text = "Bonny";	// typed
			Tap(SUB + "Btn_Yes");

			UILabel name = GameObject.Find(CONSOLE + "Label_UserName").GetComponent<UILabel>();
			Assert.True(TestSupport.RunFrames(() => name.text == "Bonny", 5000), "the console shows " + name.text);
			Assert.Contains("\"userName\":\"Bonny\"", m_server.LastRequest("/userApi/renameUser.php"));
			Assert.Contains("\"userId\":\"member-1\"", m_server.LastRequest("/userApi/renameUser.php"));
			Assert.Equal("Bonny", UserDataManager.GetInstance().UserName);
		}

		// the first tap on Btn_Compass only picks it; the second opens the server's help page
		[Fact]
		public void CompassOpensTheHelpPageOfTheServer()
		{
			Gaia.LastDialogWebViewerUrl = null;
			ReturningPlayer(true);
			OpenMainMenu();
			Tap(MAP + "Btn_Compass");
			Assert.Null(Gaia.LastDialogWebViewerUrl);
			Tap(MAP + "Btn_Compass");
			Assert.Equal(m_server.Address + "/data/html/help/HELP0000.html", Gaia.LastDialogWebViewerUrl);
		}

		// two taps on the sound button show the sliders; a first run saves full volumes, and a
		// moved slider is saved to BgmVolume / EffectVolume and sets the music's volume
		[Fact]
		public void SoundSlidersSaveTheVolumes()
		{
			BgmManager.GetInstance().Initialize();	// as the title's music starts it
			ReturningPlayer(true);
			Host.RegisterScene("MainMenu", () =>
			{
				BuildMainMenu();
				PlayerStart.Program.Make(SUB + "SoundManager/Slider_BGMControl", typeof(UISlider), typeof(SounControl)).GetComponent<SounControl>().bgm_control = true;
				PlayerStart.Program.Make(SUB + "SoundManager/Slider_EffectSControl", typeof(UISlider), typeof(SounControl)).GetComponent<SounControl>().effect_control = true;
			});
			Application.LoadLevel("MainMenu");
			Host.Step();
			Host.Step();
			Tap(CONSOLE + "SoundManager/SoundManager_Button");
			Tap(CONSOLE + "SoundManager/SoundManager_Button");
			GameObject sliders = GameObject.Find(SUB + "SoundManager");
			Assert.True(TestSupport.RunFrames(() => sliders.activeSelf, 100), "no sliders");
			Host.Step();
			Assert.Equal(1, PlayerPrefs.GetInt("LoginCount"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("BgmVolume"));

			GameObject.Find(SUB + "SoundManager/Slider_BGMControl").GetComponent<UISlider>().sliderValue = 0.25f;
			GameObject.Find(SUB + "SoundManager/Slider_EffectSControl").GetComponent<UISlider>().sliderValue = 0.5f;
			Host.Step();
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("BgmVolume"));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("EffectVolume"));
			AudioSource music = (AudioSource)typeof(BgmManager).GetField("m_audio", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Equal(0.25f, music.volume);
		}

		// in a stage, a member with 30 RM or more pays for a help bomb (Yes: addUserGmRm -30);
		// OK closes the window, hands the bomb to BombController, which fires it at once, and sends
		// addItem 9 "BOM00000"
		[Fact]
		public void MemberBuysAHelpBombDuringAStage()
		{
			GameDataManager.GetInstance().HelperID = string.Empty;	// no helper's bomb to go first
			StageTests.PlayStage();
			GameDataManager.GetInstance().MembershipFlag = true;
			UserDataManager.GetInstance().UserID = "member-1";
			UserDataManager.GetInstance().RealMoney = 100;
			for (int i = 0; i < 10; i++) Host.Step();
			HelpSubWindow help = GameObject.Find("_SubWindow_Big").GetComponent<HelpSubWindow>();
			help.UpHelpSubWindow();
			Assert.Equal(0f, Time.timeScale);
			help.gameObject.SendMessage("PaySuccess");	// Btn_Yes, as the scene wires it

			Assert.True(TestSupport.RunFrames(() => UserDataManager.GetInstance().RealMoney == 70, 5000), "not paid");
			Assert.Contains("\"realMoney\":-30", m_server.LastRequest("/userApi/addUserGmRm.php"));
			Assert.Equal(1, PlayerPrefs.GetInt("BombCount"));
			Assert.Null(m_server.LastRequest("/itemApi/addItem.php"));
			help.gameObject.SendMessage("DownHelpSubWindow");	// Btn_Ok
			Assert.Equal(0, PlayerPrefs.GetInt("BombCount"));	// BombController got the bomb and it went off at once
			Assert.Equal(1f, Time.timeScale);
			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/itemApi/addItem.php") != null, 5000), "no addItem");
			Assert.Contains("\"itemType\":9", m_server.LastRequest("/itemApi/addItem.php"));
			Assert.Contains("\"itemId\":\"BOM00000\"", m_server.LastRequest("/itemApi/addItem.php"));
		}

		// DebugRegistUser registers its fixed sample user when it starts
		[Fact]
		public void DebugRegistUserRegistersTheSampleUser()
		{
			PlayerStart.Program.Make("Debug", typeof(DebugRegistUser));
			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/userApi/registUser.php") != null, 5000), "no registUser");
			Assert.Contains("\"userId\":\"sample_user_testID\"", m_server.LastRequest("/userApi/registUser.php"));
			Assert.Contains("\"userName\":\"sample_user\"", m_server.LastRequest("/userApi/registUser.php"));
		}

		// the popup lists the loaded languages (missing assets skipped), shows the current one,
		// and a choice becomes Localization's current language
		[Fact]
		public void LanguagePopupSetsTheCurrentLanguage()
		{
			Localization localization = PlayerStart.Program.Make("Localization", typeof(Localization)).GetComponent<Localization>();
			TextAsset english = new TextAsset();
			english.name = "English";
			TextAsset japanese = new TextAsset();
			japanese.name = "Japanese";
			localization.languages = new TextAsset[] { english, null, japanese };
			localization.currentLanguage = "English";
			UIPopupList list = PlayerStart.Program.Make("Language", typeof(UIPopupList), typeof(LanguageSelection)).GetComponent<UIPopupList>();
			Host.Step();
			Assert.Equal(new[] { "English", "Japanese" }, list.items.ToArray());

			list.selection = "Japanese";		// the player's choice
			Assert.Equal("Japanese", Localization.instance.currentLanguage);
		}
	}
}
