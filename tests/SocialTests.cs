/*
 * Each test registers a builder with Host.RegisterScene, loads that scene by name, steps one frame
 * and takes the scene controller from System/Scene. From then on it alternates taps (Click) with
 * waits for the controller's state (Reached) or for a lookup to succeed. It checks two things: the
 * request bodies the server recorded per endpoint, and the texts and sprites the scene shows.
 * Replies are fixed with SetReply before the scene loads. The manager singletons the scenes read
 * are filled in the constructor, which xUnit runs anew for every test.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// The social menu scenes as a member reaches them from the main menu: Guild, Ranking, Profile and
	// Info. Each scene is built with the objects its controller and UI helpers look up, loaded by name
	// and run against the stand-in server; the player's taps go to the buttons' UIButtonMessage.
	public class SocialTests : IDisposable
	{
		/// <summary>
		/// The tests look for this id as the userId of every request they check, and in the guild
		/// load also as targetUserId.
		/// </summary>
		const string USER = "member-1";
		/// <summary>
		/// Path prefix of the yes/no window that BuildSubWindow makes. The guild and profile tests
		/// read its Label_Text and tap its buttons through this prefix.
		/// </summary>
		const string SUB = "Shop_Sub_Panel/";

		/// <summary>
		/// Created in the constructor and stopped in Dispose, so each test has its own server.
		/// LastRequest returns the last body sent to an endpoint, and the ranking test relies on it
		/// being null when nothing was sent there.
		/// </summary>
		GameServer.Server m_server;

		/// <summary>
		/// The order is needed: the engine is reset before anything is made, and the server is
		/// started before any scene can send. MainSystem gets its manager components before the
		/// singletons below are reached through GetInstance.
		/// </summary>
		public SocialTests()
		{
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(SoundManager),
				typeof(TimeManager), typeof(ItemDataManager), typeof(AchievementDataManager));
			// These values are in place before any scene is registered or loaded, so every scene
			// of this class starts with this member and this user id.
			GameDataManager.GetInstance().MembershipFlag = true;
			UserDataManager.GetInstance().UserID = USER;
			// The item data is loaded once here rather than in a builder, so each scene of the
			// class starts with it.
			ItemDataManager.GetInstance().LoadItemData();
			// past the main tutorial, every first-visit tutorial already seen
			ScoreManager.GetInstance().TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			ScoreManager.GetInstance().TutorialStateOnce = (ScoreManager.eTutorialStateOnce)0x3ff;
		}

		/// <summary>
		/// xUnit calls this after each test, so no server outlives the test that started it.
		/// </summary>
		public void Dispose()
		{
			m_server.Stop();
		}

		// the screen fade, the back-key quit window, the status console and the tutorial windows that
		// every menu scene holds
		private static void BuildMenuCommon()
		{
			Make("Screen/Screen_Camera/Screen_Anchor/Screen_Panel", typeof(Animation));
			Make("Screen", typeof(ScreenManager));
			const string QUIT = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/";
			Make(QUIT + "SubWindow_Back", typeof(UISprite));
			Make(QUIT + "window", typeof(UIPanel));
			Make(QUIT + "window/Btn_Yes", typeof(UIButtonMessage));
			Make(QUIT + "window/Btn_No", typeof(UIButtonMessage));

			const string CON = "console_Anchor/";
			// Each group holds a parent folder first and then the sprite names under it. For
			// example, {"Level/", "LevelNum_1", "LevelNum_2"} makes
			// console_Anchor/Level/LevelNum_1 and console_Anchor/Level/LevelNum_2.
			string[][] digits =
			{
				new string[] { "Time (nokori)/", "TimeNokori_Nums1", "TimeNokori_Nums2", "TimeNokoriNum_m1", "TimeNokoriNum_m2" },
				new string[] { "Time (total)/", "TimeTotalNum_s1", "TimeTotalNum_s2", "TimeTotalNum_m1", "TimeTotalNum_m2" },
				new string[] { "Level/", "LevelNum_1", "LevelNum_2" },
				new string[] { "Recovery/", "RecoveryNum_s1", "RecoveryNum_s2", "RecoveryNum_m1", "RecoveryNum_m2" },
				new string[] { "Sandglass_Num/", "SandglassNum_1", "SandglassNum_2", "SandglassNum_3" },
			};
			foreach (string[] group in digits)
			{
				// The loop starts at 1 because index 0 is the folder, which is used only as part
				// of each path.
				for (int i = 1; i < group.Length; i++)
				{
					Make(CON + group[0] + group[i], typeof(UISprite));
				}
			}
			// Seven digit sprites each for the two money counters: ManeyNumGM_1 to ManeyNumGM_7,
			// and the same numbers for RM.
			for (int i = 1; i <= 7; i++)
			{
				Make(CON + "Maney(GM)/ManeyNumGM_" + i, typeof(UISprite));
				Make(CON + "Maney(RM)/ManeyNumRM_" + i, typeof(UISprite));
			}
			foreach (string sprite in new string[] { "console_base/level_bar/Sprite (level_bar)", "console_base/recovery_bar/Sprite (recovery_bar)",
				"News/news_frame", "Sandglass/Sandglass_Button/Background", "Sandglass/Sandglass_Button/off", "Sandglass/Sandglass_Button/ov",
				"BossIcon_Stage/RaidBoss_Button/ov", "BossIcon_Stage/StageBoss_Button/ov", "Letter/Letter_Btn", "Letter/Letter_ov/Letter_ov_Btn",
				"Letter/letter_off" })
			{
				Make(CON + sprite, typeof(UISprite));
			}
			Make(CON + "Label_UserName", typeof(UILabel));
			// The rename button is only an object, with no component added.
			Make(CON + "Rename/Rename_Button");

			Make("TutorialM_Panel/SubWindow_Back", typeof(UISprite));
			Make("TutorialM_Panel/window", typeof(UIPanel));
			Make("TutorialM_Panel/window/Btn_Ok", typeof(UIButtonMessage));
			Make("TutorialM_Panel/window/Msg", typeof(UIPanel));
			// Every message is a bare child named Msg_ plus the message name, under the window's
			// Msg panel.
			foreach (string msg in new string[] { "Daily", "GameMoneyPlus", "GameMoneyNotEnough1", "GameMoneyNotEnough2", "QTS0", "QTS1",
				"QTS2", "QTS3", "Equip1", "Equip2", "Fever", "Guild", "Info", "MenuRaidBoss", "Plofile", "Ranking", "Shop", "Stage",
				"Tresure1", "Tresure2", "Yell" })
			{
				Make("TutorialM_Panel/window/Msg/Msg_" + msg);
			}
			const string TSUB = "Tutorial_Sub_Panel/";
			Make(TSUB + "SubWindow_Back", typeof(UISprite));
			foreach (string panel in new string[] { "window", "window/Item", "window/Item/Item_back", "window/Many", "window/Many/GM_back" })
			{
				Make(TSUB + panel, typeof(UIPanel));
			}
			foreach (string label in new string[] { "window/Label_Text", "window/Item/Label_Item", "window/Item/Label_Num", "window/Many/Label_Num" })
			{
				Make(TSUB + label, typeof(UILabel));
			}
			Make(TSUB + "window/Many/GM_back/GMplate2", typeof(UISprite));
			Make(TSUB + "window/Btn_Ok", typeof(UIButtonMessage));
			// The tutorial components go on last, after all of the windows above exist.
			Make("TutorialSystem", typeof(TutorialWindowMenu), typeof(TutorialSubWindow));
		}

		// the yes/no window of the guild, ranking and profile scenes
		private static void BuildSubWindow()
		{
			// Yes, No and Ok each get a collider and a UIButtonMessage. Click sends OnClick to
			// these, and Label_Text is where the tests read the pop-up's message.
			Make(SUB + "SubWindow_Back", typeof(UISprite), typeof(Animation));
			Make(SUB + "window", typeof(UIPanel), typeof(Animation));
			Make(SUB + "window/Label_Text", typeof(UILabel));
			Make(SUB + "window/Many", typeof(UIPanel));
			Make(SUB + "window/Hihou", typeof(UIPanel));
			Make(SUB + "window/Hihou/Hihou_back", typeof(UIPanel));
			Make(SUB + "window/Hihou/Label_Kouka", typeof(UILabel));
			Make(SUB + "window/Hihou/Label_Time", typeof(UILabel));
			foreach (string button in new string[] { "Btn_Yes", "Btn_No", "Btn_Ok" })
			{
				Make(SUB + "window/" + button, typeof(BoxCollider), typeof(UIButtonMessage));
			}
		}

		// a list row template with the children the list views fill in; it stays out of the scene's
		// lookups (as a prefab asset does) once HidePrefabs has run
		private static GameObject MakeRow(string i_name, params string[] i_children)
		{
			GameObject row = Make("Prefabs/" + i_name);
			foreach (string child in i_children)
			{
				// A child gets a UILabel when its path contains "Label" or starts with "List_",
				// and a UISprite otherwise. So "List_Time" gets a label, while
				// "ListBtn_Icon/List_Icon" gets a sprite, because it starts with "ListBtn_".
				Make("Prefabs/" + i_name + "/" + child, child.Contains("Label") || child.StartsWith("List_") ? typeof(UILabel) : typeof(UISprite));
			}
			// The select frame is made after its Sprite child, so the frame itself also carries an
			// Animation. The row root is returned so the caller can hand it to a list view as its
			// prefab.
			Make("Prefabs/" + i_name + "/ListBtn_SelectFrame", typeof(Animation));
			return row;
		}

		private static void HidePrefabs()
		{
			// GameObject.Find returns only active objects. After this call, lookups such as
			// ListGrid/ListBtn_Member0 can match only rows the views create, not the templates. It
			// must run after every MakeRow call, because once Prefabs is inactive this Find would
			// return null.
			GameObject.Find("/Prefabs").SetActive(false);
		}

		// a button wired to the scene controller as the scene file wires it
		private static void Button(string i_path, string i_function, params Type[] i_components)
		{
			// The listed components come first and the UIButtonMessage last. Its target is the
			// System/Scene path that the builder later fills with the controller components, and
			// functionName names the controller method that the tap calls.
			UIButtonMessage message = Make(i_path, i_components).AddComponent<UIButtonMessage>();
			message.target = Make("System/Scene");
			message.functionName = i_function;
		}

		// waits until the scene controller's state machine stands in i_state
		private static bool Reached(MonoBehaviour i_controller, string i_state)
		{
			// GetType() gives the controller's runtime class, and the non-public m_status field is
			// read from it by reflection.
			FieldInfo status = i_controller.GetType().GetField("m_status", BindingFlags.NonPublic | BindingFlags.Instance);
			// The field's value is compared by its ToString name, so i_state is an enum member
			// name such as "MAIN" or "SUB". The result is whether RunFrames saw that name within
			// its bound of 5000.
			return TestSupport.RunFrames(() => status.GetValue(i_controller).ToString() == i_state, 5000);
		}

		private static void Click(string i_path)
		{
			// The object must be active for Find to see it. SendMessage delivers OnClick to its
			// components, which is how a UIButtonMessage passes the tap on to its target.
			GameObject.Find(i_path).SendMessage("OnClick");
		}

		private static string Text(string i_path)
		{
			return GameObject.Find(i_path).GetComponent<UILabel>().text;
		}

		private static void Text(string i_path, string i_text)
		{
			// Used before a scene loads, to give labels the template texts that the scene code
			// fills in.
			GameObject.Find(i_path).GetComponent<UILabel>().text = i_text;
		}

		// ---- Guild ----

		private static void BuildGuild()
		{
			// The shared windows are built first, then the guild panels and lists, then the row
			// templates, and the scene object last, once everything it refers to exists.
			BuildMenuCommon();
			BuildSubWindow();
			Make("2D/mainmenu_Attention");
			Make("2D/mainmenu_console");
			Make("Attention_Mark", typeof(UIPanel));
			const string TOP = "2D/Guild1/Guild1_Panel/";
			// The same five labels exist twice: once on the guild's top panel and once in the
			// detail of the guild list.
			foreach (string label in new string[] { "GuildName", "Member", "GuildPoint", "Ranking", "BestRanking" })
			{
				Make(TOP + "Text/Label_" + label, typeof(UILabel));
				Make("2D/Guild2/Guild2_Anchor/GuildList/Text/Label_" + label, typeof(UILabel));
			}
			// Three bomb gauges: each has a percentage label (Label_Bom1 to Label_Bom3) and two
			// bare objects.
			for (int i = 1; i <= 3; i++)
			{
				Make(TOP + "Bom/Label_Bom" + i, typeof(UILabel));
				Make(TOP + "Bom/Bom" + i + "_Charge");
				Make(TOP + "Bom/Bom" + i);
			}
			const string LIST = "2D/Guild2/Guild2_Anchor/";
			foreach (string button in new string[] { TOP + "Btn_Back", TOP + "Btn_Member", TOP + "Btn_Guild", TOP + "Btn_taidan", TOP + "Btn_Kakunin",
				LIST + "GuildList/Btn_Nyudan", "2D/Guild2/Guild2_Base/Btn_Back", LIST + "MemberList/Btn_Ahoi", LIST + "MemberList/Btn_Jomei",
				LIST + "RequestGild/Btn_NotKyoka", LIST + "RequestGild/Btn_Kyoka" })
			{
				// Every guild button gets the same three components, plus a Background sprite for
				// the image button.
				Make(button, typeof(UIImageButton), typeof(BoxCollider), typeof(UIButtonMessage));
				Make(button + "/Background", typeof(UISprite));
			}
			Make("2D/Guild2/Guild2_Base/Scroll Bar", typeof(UIScrollBar));
			Make("2D/Guild2/Guild2_List_Panel", typeof(UIDraggablePanel), typeof(UIPanel));
			Make("2D/Guild2/Guild2_List_Panel/ListGrid");
			Make(LIST + "MemberList/Label_Name", typeof(UILabel));
			Make(LIST + "MemberList/Label_Level", typeof(UILabel));
			Make(LIST + "MemberList/Icon_Capten", typeof(UISprite));
			Make(LIST + "MemberList/Title_MemberList");
			foreach (string equip in new string[] { "Gun1", "Gun2", "Gun3", "Sword", "Guard" })
			{
				Make(LIST + "MemberList/" + equip + "_Icon/ItemImage", typeof(UISprite));
				Make(LIST + "MemberList/" + equip + "_status/st_num", typeof(UISprite));
			}
			// The member row serves both the member list and the request list, as the two
			// assignments below show.
			GameObject member_row = MakeRow("MemberRow", "Label_ItemName", "ListBtn_CaptenIcon/Icon_Capten", "Icon_Ahoi", "Icon_Ahoi_Receive",
				"ListBtn_Base/ListBtnSel", "ListBtn_SelectFrame/Sprite (Btn_List_Select)");
			GameObject guild_row = MakeRow("GuildRow", "Label_ItemName", "ListBtn_Base/ListBtnSel", "ListBtn_SelectFrame/Sprite (Btn_List_Select)");
			// Prefabs is hidden before System/Scene is made. The row references stay valid and are
			// assigned afterwards.
			HidePrefabs();
			GameObject scene = Make("System/Scene", typeof(GuildNetworkManager), typeof(UIGuildConsole), typeof(UIGuildMain), typeof(UIGuildLookFor),
				typeof(UIGuildMember), typeof(UIGuildReqCheck), typeof(UIGuildSub), typeof(UIConnecting), typeof(UIQuit));
			scene.GetComponent<UIGuildMember>().m_prefab = member_row;
			scene.GetComponent<UIGuildReqCheck>().m_prefab = member_row;
			scene.GetComponent<UIGuildLookFor>().m_prefab = guild_row;
			// the pop-up texts, one for each message id, with the bomb gauge of a greeting filled in
			string[] messages = Enum.GetNames(typeof(UIGuildSub.EMsgId));
			messages[(int)UIGuildSub.EMsgId.eGREET] = "<bomb_befor>% -> <bomb_after>%";
			scene.GetComponent<UIGuildSub>().m_str_base = messages;
			// The controller is added last, after the list prefabs and message texts of its UI
			// components are set.
			scene.AddComponent<GuildSceneController>();
		}

		// a member's guild screen loads the player's guild (getGuildMemberData, then getGuildData
		// for its id) and shows it; in the member list the player greets a member: greetUser carries
		// both ids, and the pop-up shows the bomb gauge before and after the charge the greeting gave;
		// then the player accepts a request to join
		[Fact]
		public void GuildLoadsTheMembersGuildAndGreetsAMember()
		{
			// The main-menu reply carries bombCharge 240 with bombCount 3. The expected gauge
			// texts below match 100 per gauge: 240 fills the second gauge to 100% and leaves 40%
			// on the third.
			m_server.SetReply("/mainMenuApi/startMainMenu.php", "{\"result\":0,\"userName\":\"Me\",\"restTime\":\"3600\",\"timeMax\":\"3600\","
				+ "\"restHealTime\":\"0\",\"level\":\"1\",\"exp\":\"0\",\"nextExp\":\"100\",\"pastExp\":\"0\",\"gm\":\"0\",\"rm\":\"0\","
				+ "\"bombCharge\":\"240\",\"bombCount\":\"3\",\"timeSandCount\":\"0\",\"infoFlag\":\"0\",\"presentFlag\":\"0\",\"raidFlag\":\"0\"}");
			// The greeting reply raises the charge to 290, so the third gauge reads 90% after the
			// greeting, against 40% before it.
			m_server.SetReply("/greetingApi/greetUser.php", "{\"result\":0,\"bombCharge\":\"290\"}");
			// Set to the userName of the reply, and expected again as the first row of the member
			// list.
			UserDataManager.GetInstance().UserName = "Me";
			Host.RegisterScene("Guild", BuildGuild);
			Application.LoadLevel("Guild");
			// One step after LoadLevel, so that the scene and its controller exist before Find is
			// called.
			Host.Step();
			GuildSceneController guild = GameObject.Find("System/Scene").GetComponent<GuildSceneController>();

			// Both ids of the member-data request are the player's own, and the guild request uses
			// the guild id 1 that the member data returned.
			Assert.True(Reached(guild, "MAIN"));
			string member = m_server.LastRequest("/guildApi/getGuildMemberData.php");
			Assert.Contains("\"userId\":\"" + USER + "\"", member);
			Assert.Contains("\"targetUserId\":\"" + USER + "\"", member);
			Assert.Contains("\"guildId\":1", m_server.LastRequest("/guildApi/getGuildData.php"));
			Assert.Equal("Player团", Text("Guild1_Panel/Text/Label_GuildName"));
			Assert.Equal("2 / 20", Text("Guild1_Panel/Text/Label_Member"));
			Assert.Equal("100%", Text("Guild1_Panel/Bom/Label_Bom2"));
			Assert.Equal("40%", Text("Guild1_Panel/Bom/Label_Bom3"));

			// Three rows (indexes 0 to 2) must appear, and the controller must be back in MAIN,
			// before a row is tapped.
			Click("Guild1_Panel/Btn_Member");
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("ListGrid/ListBtn_Member2") != null, 5000));
			Assert.True(Reached(guild, "MAIN"));
			Assert.Equal("Me", Text("ListGrid/ListBtn_Member0/Label_ItemName"));
			Assert.Equal("Player", Text("ListGrid/ListBtn_Member1/Label_ItemName"));
			// Tapping a member requests that member's equipment. The wait ends when the
			// getEquipList body names user0001; the ?? "" guards the case where nothing has been
			// sent yet.
			Click("ListGrid/ListBtn_Member1");
			Assert.True(TestSupport.RunFrames(() => (m_server.LastRequest("/equipApi/getEquipList.php") ?? "").Contains("user0001"), 5000));
			Assert.True(Reached(guild, "MAIN"));
			// Greeting the selected member sends greetUser. The pop-up text is the template set in
			// BuildGuild, with 40 and 90 put in for the two placeholders.
			Click("MemberList/Btn_Ahoi");
			Assert.True(Reached(guild, "MAIN"));
			string greet = m_server.LastRequest("/greetingApi/greetUser.php");
			Assert.Contains("\"userId\":\"" + USER + "\"", greet);
			Assert.Contains("\"targetUserId\":\"user0001\"", greet);
			Assert.Equal("40% -> 90%", Text(SUB + "window/Label_Text"));

			// Closing the pop-up leaves the greeted mark enabled on that member's row.
			Click(SUB + "window/Btn_Ok");
			Assert.True(Reached(guild, "MAIN"));
			Assert.True(GameObject.Find("ListGrid/ListBtn_Member1/Icon_Ahoi").GetComponent<UISprite>().enabled);

			// the leader accepts the request of user0002: the leader is userId, the applicant targetUserId
			Click("Guild2_Base/Btn_Back");
			// Find sees only active objects, so finding Btn_Kakunin again means the top panel is
			// showing once more.
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("Guild1_Panel/Btn_Kakunin") != null, 5000));
			Assert.True(Reached(guild, "MAIN"));
			Click("Guild1_Panel/Btn_Kakunin");
			// Request rows are named ListBtn_Reqest plus the index; row 0 is selected before the
			// accept button is tapped.
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("ListGrid/ListBtn_Reqest0") != null, 5000));
			Assert.True(Reached(guild, "MAIN"));
			Click("ListGrid/ListBtn_Reqest0");
			Assert.True(Reached(guild, "MAIN"));
			Click("RequestGild/Btn_Kyoka");
			// The body is read only after it exists, since LastRequest is null until the accept
			// has been sent.
			Assert.True(TestSupport.RunFrames(() => m_server.LastRequest("/guildApi/acceptRequestGuild.php") != null, 5000));
			string accept = m_server.LastRequest("/guildApi/acceptRequestGuild.php");
			Assert.Contains("\"userId\":\"" + USER + "\"", accept);
			Assert.Contains("\"targetUserId\":\"user0002\"", accept);
		}

		// ---- Ranking ----

		private static void BuildRanking()
		{
			BuildMenuCommon();
			BuildSubWindow();
			// One tab per block of 20 ranks, plus My for the member's own guild. Each tab has a
			// normal sprite and a selected sprite.
			foreach (string page in new string[] { "01-20", "21-40", "41-60", "61-80", "81-100", "My" })
			{
				Make("Ranking_Anchor/Btn_Rank" + page, typeof(UIImageButton), typeof(Animation), typeof(UIButtonMessage));
				Make("Ranking_Anchor/Btn_Rank" + page + "/Rank" + page, typeof(UISprite));
				Make("Ranking_Anchor/Btn_Rank" + page + "/Rank" + page + "_Sel", typeof(UISprite));
			}
			Make("Ranking_Anchor/Btn_Nyudan", typeof(BoxCollider), typeof(UIButtonMessage));
			Make("Ranking_Anchor/Btn_Nyudan/Nyudan", typeof(UISprite));
			Make("Ranking_Anchor/Btn_AboutRank", typeof(UIButtonMessage));
			Make("Ranking_Anchor/Btn_Back", typeof(UIButtonMessage));
			Make("Ranking_List_Panel", typeof(UIDraggablePanel));
			Make("Ranking_List_Panel/ListGrid", typeof(UIGrid));
			Make("Ranking_List_Panel/ListGrid/ListBtn");
			foreach (string label in new string[] { "Label_Guild", "Label_Member", "Label_GP", "Label_Rank", "Label_BestRank" })
			{
				Make("Guild_Ditile/Sys_Font/" + label, typeof(UILabel));
			}
			// Here the template is assigned before Prefabs is hidden. Either order works, because
			// the reference is kept.
			GameObject row = MakeRow("RankRow", "Label_Name", "Label_Rank", "ListBtn_Base/ListBtnSel", "ListBtn_SelectFrame/Sprite (Btn_List_Select)");
			GameObject scene = Make("System/Scene", typeof(UIConnecting), typeof(UIQuit), typeof(UIRanking), typeof(UIRankingConsole), typeof(UIRankingSub));
			scene.GetComponent<UIRanking>().m_list_prefab = row;
			HidePrefabs();
			scene.AddComponent<RankingSceneController>();
		}

		// the ranking opens on the member's own guild (getMyGuildRankingList, then its detail by
		// getGuildData); the first page tab loads getGuildRankingList and shows its rows
		[Fact]
		public void RankingShowsTheOwnGuildThenLoadsTheFirstPage()
		{
			// Only two guilds come back, so the first page has two rows even though 20 are asked
			// for.
			m_server.SetReply("/guildRankingApi/getGuildRankingList.php", "{\"result\":0,\"listCount\":\"2\",\"guildDataList\":["
				+ "{\"rank\":\"1\",\"guildId\":\"7\",\"guildName\":\"Kraken\",\"point\":\"900\",\"isJoin\":\"1\"},"
				+ "{\"rank\":\"2\",\"guildId\":\"1\",\"guildName\":\"Guild\",\"point\":\"0\",\"isJoin\":\"1\"}]}");
			Host.RegisterScene("Ranking", BuildRanking);
			Application.LoadLevel("Ranking");
			Host.Step();
			RankingSceneController ranking = GameObject.Find("System/Scene").GetComponent<RankingSceneController>();

			Assert.True(Reached(ranking, "MAIN"));
			// On opening, only the member's own guild is loaded; the page list is still
			// unrequested, as the null check below shows.
			Assert.Contains("\"guildId\":1", m_server.LastRequest("/guildRankingApi/getMyGuildRankingList.php"));
			Assert.Contains("\"guildId\":1", m_server.LastRequest("/guildApi/getGuildData.php"));
			Assert.Equal("Player团", Text("Guild_Ditile/Sys_Font/Label_Guild"));
			Assert.Equal("2 / 20", Text("Guild_Ditile/Sys_Font/Label_Member"));
			Assert.Null(m_server.LastRequest("/guildRankingApi/getGuildRankingList.php"));

			// The first tab asks for page 0 with count 20, and then loads the detail of the first
			// row's guild, id 7.
			Click("Ranking_Anchor/Btn_Rank01-20");
			Assert.True(Reached(ranking, "MAIN"));
			Assert.Contains("\"guildId\":7", m_server.LastRequest("/guildApi/getGuildData.php"));	// the first row's detail
			string request = m_server.LastRequest("/guildRankingApi/getGuildRankingList.php");
			Assert.Contains("\"count\":20", request);
			Assert.Contains("\"page\":0", request);
			// Rows are named ListBtn plus the page, an underscore and the index. The two rows give
			// ListBtn0_0 and ListBtn0_1, and no ListBtn0_2.
			Assert.Equal("Kraken团", Text("ListGrid/ListBtn0_0/Label_Name"));
			Assert.Equal("2 位", Text("ListGrid/ListBtn0_1/Label_Rank"));
			Assert.Null(GameObject.Find("ListGrid/ListBtn0_2"));
		}

		// ---- Info ----

		private static void BuildInfo()
		{
			BuildMenuCommon();
			// Both tabs and the back button call ClickButton on the controller. The six sub-window
			// buttons below call ClickButtonSub instead.
			foreach (string tab in new string[] { "Letter", "Present" })
			{
				Button("Info_Panel/Btn_" + tab, "ClickButton", typeof(UIImageButton), typeof(Animation), typeof(BoxCollider));
				Make("Info_Panel/Btn_" + tab + "/" + tab, typeof(UISprite));
				Make("Info_Panel/Btn_" + tab + "/" + tab + "_Sel", typeof(UISprite));
			}
			Button("Info_Panel/Btn_Back", "ClickButton", typeof(BoxCollider));
			Make("Info_Panel/Scroll_Bar", typeof(UIScrollBar));
			Make("Info_List_Panel", typeof(UIDraggablePanel));
			Make("Info_List_Panel/ListGrid", typeof(UIGrid));
			Make("Info_Sub_Panel/SubWindow_Back", typeof(UISprite), typeof(Animation));
			Make("Info_Sub_Panel/window", typeof(UIPanel), typeof(Animation));
			foreach (string button in new string[] { "Btn_Yes", "Btn_No", "Btn_Ok", "Btn_Back", "Btn_Kidoku", "Btn_Receive" })
			{
				Button("Info_Sub_Panel/window/" + button, "ClickButtonSub", typeof(BoxCollider));
			}
			// List_Time and List_Title get labels because of their List_ prefix. The icons and
			// frames get sprites.
			GameObject row = MakeRow("InfoRow", "List_Time", "List_Title", "ListBtn_Icon/Icon_Letter", "ListBtn_Icon/Icon_Present",
				"ListBtn_Base/ListBtnSel", "ListBtn_SelectFrame/Btn_List_Select");
			HidePrefabs();
			GameObject scene = Make("System/Scene", typeof(UIConnecting), typeof(UIQuit), typeof(UIInfo), typeof(UIInfoSub), typeof(UIInfoConsole));
			scene.GetComponent<UIInfo>().m_prefab = row;
			scene.AddComponent<InfoSceneController>();
		}

		// the letters of getNewsUserList are listed newest first with their titles; on the
		// present tab a second tap on a present offers "receive", which sends receivePresent with its
		// id and adds the present's sandglass to the player's
		[Fact]
		public void InfoListsTheLettersAndReceivesAPresent()
		{
			// Entry 1 is read and entry 2 is unread and dated later. The expected list puts entry
			// 2 first, as ListBtn00 with its letter icon on, and entry 1 second, as ListBtn01 with
			// the icon off. The titles are not in the reply.
			m_server.SetReply("/newsApi/getNewsUserList.php", "{\"result\":0,\"newsListCount\":\"2\",\"newsList\":["
				+ "{\"uniqueId\":\"1\",\"infomationId\":\"INF00001\",\"url\":\"\",\"date\":\"2024/01/01 00:00:00\",\"isRead\":\"1\",\"value0\":\"\",\"value1\":\"\",\"value2\":\"\"},"
				+ "{\"uniqueId\":\"2\",\"infomationId\":\"INF00003\",\"url\":\"\",\"date\":\"2024/02/01 00:00:00\",\"isRead\":\"0\",\"value0\":\"\",\"value1\":\"\",\"value2\":\"\"}]}");
			// One unreceived present, id 41, holding a count of 2 of one item.
			m_server.SetReply("/presentApi/getPresentList.php", "{\"result\":0,\"presentListCount\":\"1\",\"presentList\":["
				+ "{\"presentId\":\"41\",\"presentType\":\"PRE00028\",\"receiptDate\":\"2024/01/05 00:00:00\",\"isReceived\":\"0\","
				+ "\"itemListCount\":\"1\",\"itemList\":[{\"itemType\":\"3\",\"itemId\":\"ITM00000\",\"itemCount\":\"2\"}]}]}");
			// With 1 sandglass before and an item count of 2, receiving the present leaves 1 + 2 =
			// 3.
			UserDataManager.GetInstance().Sandglass = 1;
			Host.RegisterScene("Info", BuildInfo);
			Application.LoadLevel("Info");
			Host.Step();
			InfoSceneController info = GameObject.Find("System/Scene").GetComponent<InfoSceneController>();

			Assert.True(Reached(info, "MAIN"));
			Assert.Contains("\"userId\":\"" + USER + "\"", m_server.LastRequest("/newsApi/getNewsUserList.php"));
			Assert.Equal("Guilds", Text("ListGrid/ListBtn00/List_Title"));
			Assert.Equal("2024/02/01 00:00:00", Text("ListGrid/ListBtn00/List_Time"));
			Assert.Equal("Welcome aboard!", Text("ListGrid/ListBtn01/List_Title"));
			Assert.True(GameObject.Find("ListGrid/ListBtn00/ListBtn_Icon/Icon_Letter").GetComponent<UISprite>().enabled);
			Assert.False(GameObject.Find("ListGrid/ListBtn01/ListBtn_Icon/Icon_Letter").GetComponent<UISprite>().enabled);

			// The present row is checked straight after the tap, with no frames run. Present rows
			// are named ListBtn1 plus the index; letter rows are named ListBtn0 plus the index.
			Click("Info_Panel/Btn_Present");
			Assert.Equal("Level up present", Text("ListGrid/ListBtn10/List_Title"));
			Click("ListGrid/ListBtn10");
			Assert.True(Reached(info, "MAIN"));
			Click("Info_Sub_Panel/window/Btn_Receive");
			Assert.True(Reached(info, "MAIN"));
			// presentId is sent as a number, while userId is sent as a string.
			string request = m_server.LastRequest("/presentApi/receivePresent.php");
			Assert.Contains("\"presentId\":41", request);
			Assert.Contains("\"userId\":\"" + USER + "\"", request);
			Assert.Equal(3, UserDataManager.GetInstance().Sandglass);
			// Once received, the row's present icon is turned off.
			Assert.False(GameObject.Find("ListGrid/ListBtn10/ListBtn_Icon/Icon_Present").GetComponent<UISprite>().enabled);
		}

		// ---- Profile ----

		private static void BuildProfile()
		{
			BuildMenuCommon();
			BuildSubWindow();
			// Three tabs, each with a collider and a normal and selected sprite. Btn_Back has only
			// a collider.
			foreach (string tab in new string[] { "Profile", "Treasure", "Record" })
			{
				Make("Profile_Base_Anchor/BG_Panel/Btn_" + tab, typeof(UIImageButton), typeof(Animation), typeof(BoxCollider));
				Make("Profile_Base_Anchor/BG_Panel/Btn_" + tab + "/" + tab, typeof(UISprite));
				Make("Profile_Base_Anchor/BG_Panel/Btn_" + tab + "/" + tab + "_Sel", typeof(UISprite));
			}
			Make("Profile_Base_Anchor/BG_Panel/Btn_Back", typeof(BoxCollider));
			foreach (string label in new string[] { "Level", "Name", "EXP", "Guild", "PlayTime", "Toubathu", "Sanka", "Top", "Hakken" })
			{
				Make("Profile1/Profile1_Panel/Profile1_Text/Label_" + label, typeof(UILabel));
			}
			// the labels' texts as the scene lays them out, with the parts the profile fills in
			Text("Profile1_Panel/Profile1_Text/Label_Guild", "guild_name");
			Text("Profile1_Panel/Profile1_Text/Label_PlayTime", "0000h00m");
			const string TRS = "Profile2/Profile2_Panel/";
			foreach (string label in new string[] { "Item_Show/Label_ItemName", "Item_Show/Price_and_Have/Label_Have", "Item_Show/Label_Text",
				"Item_Active/Label_nokoriTime" })
			{
				Make(TRS + label, typeof(UILabel));
			}
			Text("Profile2_Panel/Item_Active/Label_nokoriTime", "hour:minute");
			foreach (string sprite in new string[] { "Item_Show/ItemImage", "Item_Active/Paper_BG", "Item_Active/Paper_Parts2", "Btn_Kaihou/Background" })
			{
				Make(TRS + sprite, typeof(UISprite));
			}
			Make(TRS + "Btn_Kaihou", typeof(BoxCollider));
			Make(TRS + "Scroll Bar", typeof(UIScrollBar));
			Make("Profile2/Profile2_List_Panel", typeof(UIDraggablePanel));
			Make("Profile2/Profile2_List_Panel/ListGrid/ListBtn");
			Make("Profile3");
			// Label_ItemName and Label_Have become labels. List_Icon, under ListBtn_Icon, becomes
			// a sprite.
			GameObject row = MakeRow("ArtifactRow", "Label_ItemName", "Label_Have", "ListBtn_Icon/List_Icon", "ListBtn_Base/ListBtnSel",
				"ListBtn_SelectFrame/Sprite (Btn_List_Select)");
			HidePrefabs();
			GameObject scene = Make("System/Scene", typeof(UIConnecting), typeof(UIQuit), typeof(UIProfileConsole), typeof(UIProfileInfo),
				typeof(UIProfileTreasure), typeof(UIProfileAchieve), typeof(UIProfileConf));
			scene.GetComponent<UIProfileTreasure>().m_prefab = row;
			// The text put before each held count, which is why the used artifact's row is
			// expected to read "x0".
			scene.GetComponent<UIProfileTreasure>().m_have_kakeru = "x";
			scene.AddComponent<ProflieSceneController>();
		}

		// the profile shows getProfileUserData's guild name and total play time; on the treasure
		// tab, using an owned artifact sends useArtifact with its item id, lowers its count and puts its
		// effect in force in ArtifactManager
		[Fact]
		public void ProfileShowsThePlayerAndUsesAnArtifact()
		{
			// 360300 seconds is 100 × 3600 + 5 × 60, which is the "100h5m" expected below in place
			// of the "0000h00m" template.
			m_server.SetReply("/userApi/getProfileUserData.php", "{\"result\":0,\"guildName\":\"Kraken\",\"totalPlayTime\":\"360300\"}");
			// The chalice's effect is set to a fresh value before the scene loads, so the effect
			// read at the end comes from this test's use.
			ArtifactManager.GetInstance().SetArtifactEffect(ArtifactManager.eArtifact.CHALICE, new ArtifactManager.artifactEffect());
			Host.RegisterScene("Profile", BuildProfile);
			Application.LoadLevel("Profile");
			Host.Step();
			ProflieSceneController profile = GameObject.Find("System/Scene").GetComponent<ProflieSceneController>();

			Assert.True(Reached(profile, "MAIN"));
			Assert.Contains("\"userId\":\"" + USER + "\"", m_server.LastRequest("/userApi/getProfileUserData.php"));
			Assert.Equal("Kraken", Text("Profile1_Panel/Profile1_Text/Label_Guild"));
			Assert.Equal("100h5m", Text("Profile1_Panel/Profile1_Text/Label_PlayTime"));

			Click("Profile_Base_Anchor/BG_Panel/Btn_Treasure");
			Click("ListGrid/ListBtn1");	// TRS00001, the one getItemListFromType says is held
			Assert.Equal("Chalice", Text("Profile2_Panel/Item_Show/Label_ItemName"));
			// The use button opens the yes/no window (state SUB), and Yes sends useArtifact and
			// returns to MAIN.
			Click("Profile2_Panel/Btn_Kaihou");
			Assert.True(Reached(profile, "SUB"));
			Click(SUB + "window/Btn_Yes");
			Assert.True(Reached(profile, "MAIN"));
			Assert.Contains("\"itemId\":\"TRS00001\"", m_server.LastRequest("/itemApi/useArtifact.php"));
			Assert.Equal("x0", Text("ListGrid/ListBtn1/Label_Have"));
			ArtifactManager.artifactEffect effect = ArtifactManager.GetInstance().GetArtifactEffect(ArtifactManager.eArtifact.CHALICE);
			Assert.True(effect.valid);
			Assert.Equal(0.9f, effect.rate);
			Assert.Equal(3600u, effect.time);
		}
	}
}
