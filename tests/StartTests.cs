using System;
using System.IO;
using System.Reflection;
using PlayerStart;
using Xunit;

namespace Tests
{
	// The start as Player runs it: the boot scene, InitialCheck (version check, login prompt, registration)
	// and the request for "Title", against the stand-in server.
	public class StartTests
	{
		const int MAX_FRAMES = 20000;

		// a phone's first start: a fresh save folder, and the static singletons (which outlive
		// Host.Reset) as a new process has them
		static string FreshDevice()
		{
			string dir = TestSupport.ResetEngine();
			NewProcess();
			return dir;
		}

		static void NewProcess()
		{
			GameDataManager.GetInstance().MembershipFlag = false;
			SaveDataManager.GetInstance().CommonData.is_first_reqisted = false;
			// its "initialised" flag is static but its tables belong to the instance, which Host.Reset destroyed
			typeof(AchievementDataManager).GetField("m_is_initialize", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}

		[Fact]
		public void GuestRegistersLocallyAndReachesTitle()
		{
			string dir = FreshDevice();
			GameServer.Server server = TestSupport.StartServer();
			try
			{
				Assert.Equal(Program.eResult.TITLE, Program.Run(false, MAX_FRAMES));

				Assert.False(GameDataManager.GetInstance().MembershipFlag);
				Assert.NotNull(server.LastRequest("/userApi/registGuestUser.php"));
				Assert.Null(server.LastRequest("/userApi/registUser.php"));
				Assert.Null(server.LastRequest("/tutorialApi/getTutorialData.php"));
				string save = Path.Combine(dir, UserDataManager.GetInstance().UserID, "pirates.dat");
				Assert.True(((SaveData)FileUtility.Read(save)).is_registed);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void MemberSignsInThroughGaiaAndReachesTitle()
		{
			FreshDevice();
			Environment.SetEnvironmentVariable("GAIA_USER_ID", "member-7");
			GameServer.Server server = TestSupport.StartServer();
			try
			{
				Assert.Equal(Program.eResult.TITLE, Program.Run(true, MAX_FRAMES));

				Assert.True(GameDataManager.GetInstance().MembershipFlag);
				Assert.Equal("member-7", UserDataManager.GetInstance().UserID);
				Assert.Contains("\"userId\":\"member-7\"", server.LastRequest("/userApi/registUser.php"));
				Assert.Contains("\"userId\":\"member-7\"", server.LastRequest("/tutorialApi/getTutorialData.php"));
				Assert.Contains("\"userId\":\"member-7\"", server.LastRequest("/achievementApi/getAchievementList.php"));
				Assert.Null(server.LastRequest("/userApi/registGuestUser.php"));
			}
			finally
			{
				server.Stop();
				Environment.SetEnvironmentVariable("GAIA_USER_ID", null);
			}
		}

		// the second start on the same phone reads the saves back: a member gets no login prompt (the
		// start answers one as a guest would, and the member stays a member) and is only checked
		// (checkUserMobileId with the saved mobile id); a guest is not registered again
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ReturningPlayerIsNotRegisteredAgain(bool i_member)
		{
			FreshDevice();
			GameServer.Server first = TestSupport.StartServer();
			try
			{
				Assert.Equal(Program.eResult.TITLE, Program.Run(i_member, MAX_FRAMES));
			}
			finally
			{
				first.Stop();
			}

			UnityEngine.Host.Reset();
			NewProcess();
			GameServer.Server server = TestSupport.StartServer();
			try
			{
				Assert.Equal(Program.eResult.TITLE, Program.Run(false, MAX_FRAMES));

				Assert.Equal(i_member, GameDataManager.GetInstance().MembershipFlag);
				Assert.Null(server.LastRequest("/userApi/registUser.php"));
				Assert.Null(server.LastRequest("/userApi/registGuestUser.php"));
				if (i_member)
				{
					Assert.Contains("\"mobileId\":1", server.LastRequest("/userApi/checkUserMobileId.php"));
				}
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void NewerReleaseVersionStopsAtTheForcedUpdateWindow()
		{
			FreshDevice();
			GameServer.Server server = TestSupport.StartServer();
			try
			{
				string newer = GlobalDefine.GetInstance().Version + ".1";
				server.SetReply("/versionApi/getReleaseVersion.php", "{\"result\":0,\"iOS\":\"0\",\"Android\":\"" + newer + "\"}");

				Assert.Equal(Program.eResult.FORCED_UPDATE, Program.Run(false, MAX_FRAMES));

				// the flow stays there: no login prompt, no registration, no "Title"
				Assert.False(TestSupport.RunFrames(() => UnityEngine.Host.SceneRequested == "Title", 300));
				Assert.False(Program.Shown(Program.INDUCTION_PANEL));
				Assert.Null(server.LastRequest("/userApi/registGuestUser.php"));
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
