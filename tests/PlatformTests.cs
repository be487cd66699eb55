/*
 * Drives platform and network features end to end on the engine host: score posts and their
 * leaderboard category, achievement posting and rank-clear tiers, the login bonus scene, the
 * network-error retry, and the UnityHTTP sample components. Each test resets the engine, builds
 * the components or scene objects it needs, and advances frames with TestSupport.RunFrames until a
 * condition holds or its frame limit runs out. Gaia keeps the last score, category, URL and
 * parameter it was given, and the assertions read these. Environment variables, Console output,
 * the server and the listener are restored or stopped in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PlayerStart;
using static PlayerStart.Program;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The platform (Gaia) leaderboards and achievements, the login bonus screen, the network-error
	// dialog and the UnityHTTP samples, each as the game reaches it.
	public class PlatformTests
	{
		// the result scene posts the stage score (REQUEST/WAIT_RANKING_RECORD, and again on a
		// retry) and its Btn_Ranking shows the leaderboard of the same category
		[Fact]
		public void StageScoreIsPostedToTheLeaderboardThatIsShown()
		{
			TestSupport.ResetEngine();
			new GameObject("MainSystem", typeof(ScoreManager), typeof(GaiaRankingManager));
			ScoreManager score = ScoreManager.GetInstance();
			score.StageNum = 1;
			score.AreaNum = 2;
			score.StageLevel = 0;
			score.ResultScore = 12345;
			GaiaRankingManager ranking = GaiaRankingManager.GetInstance();

			// The post is sent twice, as a retry would send it again. Each round must start out
			// incomplete and then finish without error within 100 frames.
			for (int i = 0; i < 2; i++)
			{
				ranking.RequestPostRankingScore(score.StageNum, score.AreaNum, score.StageLevel, score.ResultScore);
				Assert.False(ranking.isCompletePostScoreTask());	// waits for this request's own reply
				Assert.True(TestSupport.RunFrames(ranking.isCompletePostScoreTask, 100));
				Assert.False(ranking.isErrorPostScoreTask());
			}
			Assert.Equal("12345", Gaia.LastPostScore);
			// The expected category is stage 1, area 2 and level 0, each raised by one and in that
			// order, followed by "ScoreRanking". The board opened below must use the same string.
			Assert.Equal("2_3_1ScoreRanking", Gaia.LastPostScoreCategory);

			ranking.DispRankingBoard(score.StageNum, score.AreaNum, score.StageLevel);
			Assert.Equal("2_3_1ScoreRanking", Gaia.LastLeaderBoardCategory);
		}

		// an area result's achievements go to the platform one call each, as the result scene's
		// REQUEST/WAIT_ACHIEVEMENT_UPDATE loop sends them; the progress read back goes through Gaia too
		[Fact]
		public void AreaResultAchievementsArePostedOneByOneToThePlatform()
		{
			TestSupport.ResetEngine();
			// The achievement URL is built from these two variables. The finally block clears them
			// so later tests do not see them.
			Environment.SetEnvironmentVariable("restful_api_url", "https://platform.example/api/");
			Environment.SetEnvironmentVariable("api_endpoint_achievement", "achievements/");
			try
			{
				new GameObject("MainSystem", typeof(UserDataManager), typeof(GaiaAchievementAPIManager), typeof(AchievementDataManager));
				Host.Step();
				AchievementDataManager acv = AchievementDataManager.GetInstance();
				acv.QteSuccessNum = 3;
				acv.CheckClearAchievementInResult();
				acv.InitSetAchievementAPIAreaResult();

				List<string> posted = new List<string>();
				// Each round makes one call: start it, record the parameter Gaia received, then
				// wait for that reply. This means 20 recorded entries are 20 separate calls.
				while (!acv.IsCompleteAllSetAchievementAPI())
				{
					acv.StartSetAchievementAPI();
					posted.Add(Gaia.LastApiRequestParam);
					Assert.False(acv.IsCompleteSetAchievementAPI());	// waits for this call's own reply
					Assert.True(TestSupport.RunFrames(acv.IsCompleteSetAchievementAPI, 100));
					Assert.False(acv.IsErrorSetAchievementAPI());
				}
				Assert.Equal(20, posted.Count);
				Assert.Equal("{\"id\":\"301\",\"clearTaskNo\":\"0\"}", posted[0]);
				Assert.Contains("{\"id\":\"309\",\"clearTaskNo\":\"1,2,3\"}", posted);
				// The expected URL is restful_api_url followed by api_endpoint_achievement, then
				// the @me/@self/@app path with format=json.
				Assert.Equal("https://platform.example/api/achievements/@me/@self/@app?format=json", Gaia.LastApiRequestUrl);

				acv.StartGetAchievementAPI();
				Assert.True(TestSupport.RunFrames(acv.IsCompleteGetAchievementAPI, 100));
				Assert.False(acv.IsErrorGetAchievementAPI());
				// The read-back sends no parameter, so the last recorded parameter is null.
				Assert.Null(Gaia.LastApiRequestParam);
			}
			finally
			{
				Environment.SetEnvironmentVariable("restful_api_url", null);
				Environment.SetEnvironmentVariable("api_endpoint_achievement", null);
			}
		}

		// a rank's two clear tiers are earned one after the other: 36 areas earn the first, and
		// clearing on to all 48 earns the second at a later result
		[Fact]
		public void RankClearTiersAreEarnedOneAfterTheOther()
		{
			TestSupport.ResetEngine();
			new GameObject("MainSystem", typeof(UserDataManager), typeof(GaiaAchievementAPIManager), typeof(AchievementDataManager));
			Host.Step();
			UserDataManager user = UserDataManager.GetInstance();
			AchievementDataManager acv = AchievementDataManager.GetInstance();
			// i covers 48 slots: stage i/12 (0 to 3), area i/3%4 (0 to 3) and level i%3 (0 to 2),
			// each triple exactly once. For example, i = 13 gives stage 1, area 0, level 1. Slots
			// 0 to 39 get RANK_S and the rest get NONE.
			for (int i = 0; i < 48; i++)
			{
				user.SetClearStatus(i / 12, i / 3 % 4, i % 3, i < 40 ? UserDataManager.eClearStatus.RANK_S : UserDataManager.eClearStatus.NONE);
			}
			acv.CheckClearAchievementInResult();
			Assert.True(acv.GetClearAchievement(AchievementDataManager.eAcievementFlag.CLEAR_ALL_RANK_S));
			Assert.False(acv.GetClearAchievement(AchievementDataManager.eAcievementFlag.CLEAR_ALL_RANK_S2));

			// Setting slots 40 to 47 makes all 48 RANK_S, and the next check must then add the
			// second tier.
			for (int i = 40; i < 48; i++)
			{
				user.SetClearStatus(i / 12, i / 3 % 4, i % 3, UserDataManager.eClearStatus.RANK_S);
			}
			acv.CheckClearAchievementInResult();
			Assert.True(acv.GetClearAchievement(AchievementDataManager.eAcievementFlag.CLEAR_ALL_RANK_S2));
		}

		// the "LoginBonus" scene on day 3 (as Title leaves it): the stamps up to today, the
		// day's reward, and Btn_Ok (taken only once the show has ended) leading to NextScene
		[Fact]
		public void LoginBonusShowsTheDaysStampAndOkLeadsToTheNextScene()
		{
			TestSupport.ResetEngine();
			new GameObject("MainSystem", typeof(QuitSaveBehaviour), typeof(SoundManager), typeof(ItemDataManager), typeof(LoginBonusDataManager));
			ItemDataManager.GetInstance().LoadItemData();
			LoginBonusDataManager.GetInstance().LoadData();
			// Day 3 decides which stamps light up and which reward is shown. NextScene is where
			// Btn_Ok must lead once the show ends.
			LoginBonusDataManager.GetInstance().PlayingDays = 3;
			LoginBonusDataManager.GetInstance().NextScene = "MainMenu";

			const string STAMPS = "2D/Login_Sub/Info_Sub_Anchor/Info_Sub_Panel/";
			const string SUB = "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/";
			// The builder makes each object the scene's code looks up by path: seven stamps, each
			// with an animation clip and a hidden icon, plus one icon per day in the window row.
			Host.RegisterScene("LoginBonus", () =>
			{
				Make("Screen/Screen_Camera/Screen_Anchor/Screen_Panel", typeof(Animation));
				Make("Screen", typeof(ScreenManager));
				for (int i = 1; i <= 7; i++)
				{
					Make(STAMPS + "Stamp_Mark/Stamp_" + i, typeof(Animation)).animation.clip = new AnimationClip();
					Make(STAMPS + "Stamp_Mark/Stamp_" + i + "/icon", typeof(UISprite)).GetComponent<UISprite>().enabled = false;
					Make(STAMPS + "window/Stamp_icon/icon_" + i, typeof(UISprite));
				}
				Make(SUB + "SubWindow_Back", typeof(UISprite), typeof(Animation));
				Make(SUB + "window", typeof(UIPanel), typeof(Animation));
				Make(SUB + "window/Many/Many_GMback", typeof(UIPanel));
				Make(SUB + "window/Many", typeof(UIPanel));
				Make(SUB + "window/Label_Text", typeof(UILabel));
				Make(SUB + "window/Btn_Ok", typeof(BoxCollider), typeof(UIButtonMessage)).GetComponent<UIButtonMessage>().functionName = "ClickButton";
				Make(SUB + "window/Btn_Yes", typeof(UIButtonMessage));
				Make(SUB + "window/Btn_No", typeof(UIButtonMessage));
				foreach (string name in new string[] { "Center_Item", "Center_Yajirushi", "Left_Key", "Right_Treasure" })
				{
					Make(SUB + "window/" + name, typeof(UISprite));
				}
				Make("ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/SubWindow_Back", typeof(UISprite));
				Make("ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/window", typeof(UIPanel));
				Make("ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/window/Btn_Yes", typeof(UIButtonMessage));
				Make("ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/window/Btn_No", typeof(UIButtonMessage));
				Make("System/Scene", typeof(UITreasureSub), typeof(UILoginBonusManager), typeof(UIQuit), typeof(LoginBonusSceneController))
					.GetComponent<UITreasureSub>().m_get_item_base_msg_guest = "[item_name]";
			});
			GameDataManager.GetInstance().MembershipFlag = false;
			Application.LoadLevel("LoginBonus");
			Host.Step();

			GameObject ok = GameObject.Find(SUB + "window/Btn_Ok");
			// A predicate that is never true just advances five frames, so the tap below lands
			// while the show is still playing.
			TestSupport.RunFrames(() => false, 5);
			ok.SendMessage("OnClick");	// during the fade-in / stamp show: ignored
			UILoginBonusManager ui = GameObject.Find("System/Scene").GetComponent<UILoginBonusManager>();
			Assert.True(TestSupport.RunFrames(ui.IsEndAllAnim, 1000));
			Assert.Equal("LoginBonus", Host.SceneRequested);

			for (int i = 1; i <= 7; i++)
			{
				// Stamps 1 to 3 show their icons and stamps 4 to 7 stay hidden, matching day 3.
				Assert.Equal(i <= 3, GameObject.Find(STAMPS + "Stamp_Mark/Stamp_" + i + "/icon").GetComponent<UISprite>().enabled);
			}
			Assert.Equal("Bonus_Gm", GameObject.Find(STAMPS + "window/Stamp_icon/icon_3").GetComponent<UISprite>().spriteName);
			Assert.Equal("Item000", GameObject.Find(STAMPS + "window/Stamp_icon/icon_4").GetComponent<UISprite>().spriteName);
			Assert.Equal("Bonus_Gm", GameObject.Find(SUB + "window/Center_Item").GetComponent<UISprite>().spriteName);
			Assert.Equal("銀貨1000枚", GameObject.Find(SUB + "window/Label_Text").GetComponent<UILabel>().text);

			ok.SendMessage("OnClick");
			// After the show, the same tap must request NextScene within 100 frames.
			Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "MainMenu", 100));
		}

		// InitialCheck's failed version check shows the network-error dialog from OnGUI; the
		// flow waits there until "Retry" is pressed, then the check runs again and the login prompt follows
		[Fact]
		public void NetworkErrorDialogWaitsForRetryAndRepeatsTheFailedStep()
		{
			TestSupport.ResetEngine();
			GameDataManager.GetInstance().MembershipFlag = false;
			SaveDataManager.GetInstance().CommonData.is_first_reqisted = false;
			GameServer.Server server = TestSupport.StartServer();
			try
			{
				const string VERSION = "/versionApi/getReleaseVersion.php";
				// A result of 1 makes the version check fail, which stops the flow at the error
				// dialog.
				server.SetReply(VERSION, "{\"result\":1}");
				Program.RegisterScenes();
				Application.LoadLevel(0);
				Assert.True(TestSupport.RunFrames(() => server.LastRequest(VERSION) != null && ErrorDialog.ErrorDisp, 5000));
				// For 200 frames, the login prompt must stay hidden while the dialog is up.
				Assert.False(TestSupport.RunFrames(() => Program.Shown(Program.INDUCTION_PANEL), 200));

				// With the failing reply replaced by null, pressing Retry must rerun the check,
				// show the prompt and clear the dialog.
				server.SetReply(VERSION, null);
				Host.PressGuiButton("Retry");
				Assert.True(TestSupport.RunFrames(() => Program.Shown(Program.INDUCTION_PANEL), 5000));
				Assert.False(ErrorDialog.ErrorDisp);
			}
			finally
			{
				server.Stop();
			}
		}

		// the UnityHTTP samples against a local listener: KeepAlive's 30 GETs, WWWFormTest's
		// multipart POST, and WebSocketExample's three texts echoed back; each logs what it got
		[Fact]
		public void UnityHttpSamplesTalkToALocalServer()
		{
			TestSupport.ResetEngine();
			// Port 0 lets the OS pick a free port. The port is read and released so HttpListener
			// can bind to the same number.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(address);
			listener.Start();
			string form = null;
			Task.Run(async () =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext c;
					try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
					// Each request runs on its own task, so the socket echo, which loops until
					// Close, does not hold up the GETs.
					_ = Task.Run(async () =>
					{
						if (c.Request.IsWebSocketRequest)
						{
							WebSocket ws = (await c.AcceptWebSocketAsync(null)).WebSocket;
							byte[] buf = new byte[1024];
							while (true)
							{
								// Every message received is sent back as one text frame with the
								// same bytes. A Close message ends this handler.
								WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
								if (r.MessageType == WebSocketMessageType.Close) return;
								await ws.SendAsync(new ArraySegment<byte>(buf, 0, r.Count), WebSocketMessageType.Text, true, CancellationToken.None);
							}
						}
						// Every non-socket request is answered with "alive" and its path. A POST
						// body is kept in form for the regex checks.
						if (c.Request.HttpMethod == "POST") form = new StreamReader(c.Request.InputStream).ReadToEnd();
						byte[] body = Encoding.UTF8.GetBytes("alive " + c.Request.Url.AbsolutePath);
						c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					});
				}
			});

			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			// The synchronized wrapper serializes writes coming from more than one thread into the
			// shared StringWriter.
			Console.SetOut(TextWriter.Synchronized(log));
			try
			{
				GameObject samples = new GameObject("Samples");
				samples.AddComponent<KeepAlive>().url = address + "keep";
				samples.AddComponent<WWWFormTest>().url = address + "form";
				samples.AddComponent<WebSocketExample>().url = address + "socket";

				// Waits until KeepAlive logs "Finished.", the form POST has arrived, and the last
				// socket echo has been logged.
				Assert.True(TestSupport.RunFrames(() => log.ToString().Contains("Finished.") && form != null
					&& log.ToString().Contains("Reply came from server -> Goodbye"), 5000));
				Assert.True(TestSupport.RunFrames(() => log.ToString().Contains("Stream has finished"), 100), "the form sample never ends");
				string text = log.ToString();
				// Splitting gives one more piece than there are matches, so 31 pieces means 30
				// replies.
				Assert.Equal(30, text.Split("alive /keep").Length - 1);
				// Carriage returns are removed first so that "Hello" must be followed directly by
				// a newline, not just be a prefix of "Hello again!".
				Assert.Contains("Reply came from server -> Hello\n", text.Replace("\r", ""));
				Assert.Contains("Reply came from server -> Hello again!", text);
				// Each multipart part has its name line, then further header lines, a blank line,
				// and the value: "world" for hello and "AAAA" for file.
				Assert.Matches("name=\"hello\"(\r\n[^\r\n]+)*\r\n\r\nworld\r\n", form);
				Assert.Matches("name=\"file\"[^\r\n]*(\r\n[^\r\n]+)*\r\n\r\nAAAA\r\n", form);
			}
			finally
			{
				Console.SetOut(console);
				Host.Reset();
				// Closing the listener makes the pending GetContextAsync throw, which ends the
				// accept loop.
				listener.Close();
			}
		}
	}
}
