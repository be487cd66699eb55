/*
 * Drives the game's request classes end to end against an in-process GameServer.Server. xUnit
 * builds a new ApiTests for each test, so each test resets the engine, starts its own server and
 * stops it in Dispose. A test may first set a reply for a path with SetReply or SetRawReply, then
 * fill the request data and call request. It then waits with Done, or with TestSupport.Wait when
 * an error is expected. Finally it checks the parsed response and, through Sent, the parameters
 * the server recorded for that path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using Xunit;

namespace Tests
{
	// The API classes (gameAPI subclasses) called as the scenes call them - fill the request, poll
	// isComplete(), check isError(), read getResponse() - against the stand-in server in-process.
	public class ApiTests : IDisposable
	{
		/// <summary>
		/// The userId every request here sends, and the value several tests expect to find echoed
		/// in the recorded parameters.
		/// </summary>
		private const string USER = "apitests-user";

		/// <summary>
		/// Created in the constructor and stopped in Dispose, so it lives exactly as long as one
		/// test.
		/// </summary>
		private GameServer.Server m_server;

		public ApiTests()
		{
			// The engine is reset before the server starts, so each test begins from the same
			// engine state whatever ran before it.
			TestSupport.ResetEngine();
			m_server = TestSupport.StartServer();
		}

		public void Dispose()
		{
			// xUnit calls Dispose after the test even when an assertion failed, so the server is
			// stopped either way.
			m_server.Stop();
		}

		// the parameters the server decoded from the last request to i_path
		private JsonElement Sent(string i_path)
		{
			string json = m_server.LastRequest(i_path);
			// Fails the test when nothing was recorded for i_path, before parsing could be reached
			// with a null string.
			Assert.NotNull(json);
			return JsonDocument.Parse(json).RootElement;
		}

		/// <summary>
		/// Only for calls expected to succeed; the error code goes into the failure message so a
		/// failing test shows which code came back.
		/// </summary>
		private static void Done(gameAPI i_api)
		{
			TestSupport.Wait(i_api);
			Assert.False(i_api.isError(), "error code " + i_api.GetErrorCode);
		}

		[Fact]
		public void UserAndVersion()
		{
			// SceneInitialCheckController: member registration
			m_server.SetReply("/userApi/registUser.php", "{\"result\":0,\"mobileId\":\"4242\"}");
			// The entity is a struct local declared without new, so every field must be assigned
			// before request compiles; a field added to the struct needs a line here.
			registUser regist = new registUser();
			registUser.registUserEntity entity;
			entity.userId = USER;
			entity.userName = "Player";
			entity.avatarUrl = "http://127.0.0.1/avatar.png";
			regist.request(entity);
			Done(regist);
			// The reply carries mobileId as the JSON string "4242" and the response exposes it as
			// the number 4242u, so the parser converts numeric strings.
			Assert.Equal(4242u, regist.getResponse().mobileId);
			JsonElement sent = Sent("/userApi/registUser.php");
			Assert.Equal(USER, sent.GetProperty("userId").GetString());
			Assert.Equal("Player", sent.GetProperty("userName").GetString());
			Assert.Equal("http://127.0.0.1/avatar.png", sent.GetProperty("avatarUrl").GetString());

			// SceneInitialDownloadController: asset version check with its download list
			m_server.SetReply("/versionApi/checkVersion.php",
				"{\"result\":0,\"newVersion\":\"1.2.0\",\"urlCount\":\"2\",\"urlList\":[\"/ab/a.unity3d\",\"/ab/b.unity3d\"]}");
			checkVersion version = new checkVersion();
			checkVersion.requestData info;
			info.userId = USER;
			info.version = "1.0.0";
			// An empty stageName is still sent as a property with an empty value rather than left
			// out, as the check on the recorded request shows.
			info.stageName = string.Empty;
			info.platform = checkVersion.EPlatform.Android;
			version.request(info);
			Done(version);
			checkVersion.responseData data = version.getResponse();
			Assert.Equal("1.2.0", data.newVersion);
			Assert.Equal(new[] { "/ab/a.unity3d", "/ab/b.unity3d" }, data.urlList);
			sent = Sent("/versionApi/checkVersion.php");
			Assert.Equal("1.0.0", sent.GetProperty("version").GetString());
			Assert.Equal(string.Empty, sent.GetProperty("stageName").GetString());
			// The platform enum travels as its integer value, so the check compares against the
			// cast.
			Assert.Equal((int)checkVersion.EPlatform.Android, sent.GetProperty("platform").GetInt32());
		}

		[Fact]
		public void ItemAndEquipment()
		{
			// ShopSceneController: the item list (reply file)
			getItemList items = new getItemList();
			items.request(USER);
			Done(items);
			List<itemData> list = items.getResponse();
			// This path has no SetReply, so the expected three items and the first one's fields
			// come from the server's own reply for getItemList.
			Assert.Equal(3, list.Count);
			Assert.Equal("ITM00000", list[0].ItemId);
			Assert.Equal(3u, list[0].ItemType);
			Assert.Equal(3, list[0].ItemCount);
			Assert.Equal(USER, Sent("/itemApi/getItemList.php").GetProperty("userId").GetString());

			// EquipSceneController: equipping
			equipItem equip = new equipItem();
			// Gun ids fill equipGunId0, 1, 2 in order: "GUN00003" becomes equipGunId0, "GUN00004"
			// equipGunId1, and the null becomes equipGunId2, sent as JSON null rather than left
			// out.
			equip.request(USER, 2u, "SWD00001", "GRD00002", "GUN00003", "GUN00004", null);
			Done(equip);
			JsonElement sent = Sent("/equipApi/equipItem.php");
			Assert.Equal(2, sent.GetProperty("gunSlotCount").GetInt32());
			Assert.Equal("SWD00001", sent.GetProperty("equipSwordId0").GetString());
			Assert.Equal("GRD00002", sent.GetProperty("equipArmorId0").GetString());
			Assert.Equal("GUN00004", sent.GetProperty("equipGunId1").GetString());
			Assert.Equal(JsonValueKind.Null, sent.GetProperty("equipGunId2").ValueKind);
		}

		[Fact]
		public void GuildAndGreeting()
		{
			// GuildNetworkManager: guild data (reply file)
			getGuildData guild = new getGuildData();
			getGuildData.requestData client_data;
			client_data.userId = USER;
			// guildId is a uint in the request and arrives at the server as the JSON number 77.
			client_data.guildId = 77u;
			guild.request(client_data);
			Done(guild);
			getGuildData.responseData data = guild.getResponse();
			Assert.Equal("Player", data.masterName);
			Assert.Equal(20u, data.memberMax);
			Assert.Equal(2u, data.memberCount);
			Assert.Equal(77, Sent("/guildApi/getGuildData.php").GetProperty("guildId").GetInt32());

			// GuildNetworkManager: greeting a member
			m_server.SetReply("/greetingApi/greetUser.php", "{\"result\":0,\"bombCharge\":\"3\"}");
			greetUser greet = new greetUser();
			greet.request(USER, "target-user");
			Done(greet);
			// greetUser's response is a single uint: the reply's bombCharge string "3" read as 3u.
			Assert.Equal(3u, greet.getResponse());
			JsonElement sent = Sent("/greetingApi/greetUser.php");
			Assert.Equal(USER, sent.GetProperty("userId").GetString());
			Assert.Equal("target-user", sent.GetProperty("targetUserId").GetString());
		}

		[Fact]
		public void RaidAndStageBoss()
		{
			// StageInitialize: starting a stage boss (reply file)
			startStageBoss start = new startStageBoss();
			// Created with new, so any field not assigned below starts at its default instead of
			// blocking compilation.
			startStageBoss.requestData param = new startStageBoss.requestData();
			param.userId = USER;
			param.guildId = 5u;
			param.bossId = "BOS00203";
			param.stageId = 2u;
			param.areaId = 3u;
			param.level = 1u;
			start.request(param);
			Done(start);
			startStageBoss.responseData started = start.getResponse();
			Assert.Equal(3600u, started.restTime);
			Assert.Equal(1u, started.bombCount);
			Assert.Equal(1000u, started.restBossHP);
			JsonElement sent = Sent("/stageBossApi/startStageBoss.php");
			Assert.Equal("BOS00203", sent.GetProperty("bossId").GetString());
			Assert.Equal(2, sent.GetProperty("stageId").GetInt32());
			Assert.Equal(3, sent.GetProperty("areaId").GetInt32());

			// SceneBossResultController: a raid boss result, killed
			m_server.SetReply("/raidBossApi/resultRaidBoss.php",
				"{\"result\":0,\"restBossTime\":\"0\",\"winGM\":\"250\",\"winExp\":\"30\",\"winGuildPoint\":\"4\",\"isUpLevel\":\"1\",\"restTime\":\"120\"}");
			resultRaidBoss result = new resultRaidBoss();
			resultRaidBoss.requestData data = new resultRaidBoss.requestData();
			data.userId = USER;
			data.mobileId = 9u;
			data.uniqueId = 31u;
			// isKilled is a char; the server records it as the string "1", not a number, while
			// uniqueId and damage arrive as numbers.
			data.isKilled = '1';
			data.elapsedTime = 95u;
			data.damage = 1500u;
			data.bombUseCount = 1u;
			result.request(data);
			Done(result);
			resultRaidBoss.responseData won = result.getResponse();
			Assert.Equal(250u, won.winGM);
			Assert.Equal(4u, won.winGuildPoint);
			// isUpLevel comes back as the char '1' from the reply's string "1".
			Assert.Equal('1', won.isUpLevel);
			sent = Sent("/raidBossApi/resultRaidBoss.php");
			Assert.Equal(31, sent.GetProperty("uniqueId").GetInt32());
			Assert.Equal("1", sent.GetProperty("isKilled").GetString());
			Assert.Equal(1500, sent.GetProperty("damage").GetInt32());
		}

		[Fact]
		public void PresentAndNews()
		{
			// InfoSceneController: news list, then present list (reply files)
			getNewsUserList news = new getNewsUserList();
			news.request(USER);
			Done(news);
			// getResult is 0 for a successful call.
			Assert.Equal(0, news.getResult());
			List<newsUserData> news_list = news.getResponse();
			Assert.Single(news_list);
			Assert.Equal("INF00001", news_list[0].InfomationId);
			Assert.Equal(USER, Sent("/newsApi/getNewsUserList.php").GetProperty("userId").GetString());

			getPresentList presents = new getPresentList();
			// count 200 and page 0 are sent unchanged as the count and page parameters.
			presents.request(USER, 200, 0);
			Done(presents);
			List<presentList> present_list = presents.getResponse();
			Assert.Single(present_list);
			Assert.Equal(1u, present_list[0].presentId);
			Assert.Equal("PRE00028", present_list[0].presentType);
			Assert.Equal("ITM00000", present_list[0].itemList[0].itemId);
			JsonElement sent = Sent("/presentApi/getPresentList.php");
			Assert.Equal(200, sent.GetProperty("count").GetInt32());
			Assert.Equal(0, sent.GetProperty("page").GetInt32());
		}

		[Fact]
		public void TutorialStoryAndQuest()
		{
			// SceneInitialCheckController: the tutorial state
			m_server.SetReply("/tutorialApi/getTutorialData.php", "{\"result\":0,\"tutorialStep\":\"6\",\"tutorialFlag\":\"9\"}");
			getTutorialData tutorial = new getTutorialData();
			getTutorialData.requestData request = new getTutorialData.requestData();
			request.userId = USER;
			tutorial.request(request);
			Done(tutorial);
			getTutorialData.responseData state = tutorial.getResponse();
			Assert.Equal(6u, state.tutorialStep);
			Assert.Equal(9u, state.tutorialFlag);
			Assert.Equal(USER, Sent("/tutorialApi/getTutorialData.php").GetProperty("userId").GetString());

			// SceneResultController: quest progress, a list of targets
			m_server.SetReply("/questApi/updateQuest.php", "{\"result\":0,\"isAchievementEdge\":\"1\"}");
			updateQuest quest = new updateQuest();
			// An array of structs, so each element's fields can be set in place without building a
			// new element.
			updateQuest.targetList[] target_list = new updateQuest.targetList[2];
			target_list[0].targetType = 1u;
			target_list[0].progressCount = 4u;
			target_list[1].targetType = 5u;
			target_list[1].progressCount = 2u;
			updateQuest.requestData request_data;
			request_data.userId = USER;
			// The count is a separate field from the array and is sent alongside it; here both say
			// 2.
			request_data.targetListCount = target_list.Length;
			request_data.targetList = target_list;
			quest.request(request_data);
			Done(quest);
			// The reply's string "1" is read as true.
			Assert.True(quest.getResponse().isAchievementEdge);
			JsonElement sent = Sent("/questApi/updateQuest.php");
			Assert.Equal(2, sent.GetProperty("targetListCount").GetInt32());
			JsonElement targets = sent.GetProperty("targetList");
			Assert.Equal(2, targets.GetArrayLength());
			Assert.Equal(5, targets[1].GetProperty("targetType").GetInt32());
			Assert.Equal(2, targets[1].GetProperty("progressCount").GetInt32());
		}

		[Fact]
		public void BillingAndPayment()
		{
			// ShopSceneController: starting a purchase (reply file)
			startBilling billing = new startBilling();
			startBilling.requestData param;
			param.userId = USER;
			param.billingItemId = "BIL00002";
			billing.request(param);
			Done(billing);
			Assert.Equal(1u, billing.getResponse().billingId);
			Assert.Equal("BIL00002", Sent("/billingApi/startBilling.php").GetProperty("billingItemId").GetString());

			// MainMenuSceneController: whether the next level is paid for (this test sets it paid)
			m_server.SetReply("/paymentItemApi/checkItemIsPayApi.php", "{\"result\":0,\"isPay\":\"1\"}");
			// The class name and the endpoint differ: the path ends in checkItemIsPayApi.php.
			checkItemIsPay pay = new checkItemIsPay();
			pay.request(USER, 9u, "LEV00002");
			Done(pay);
			// The reply's isPay string "1" becomes the uint 1u returned by getResponse.
			Assert.Equal(1u, pay.getResponse());
			JsonElement sent = Sent("/paymentItemApi/checkItemIsPayApi.php");
			Assert.Equal(9, sent.GetProperty("itemType").GetInt32());
			Assert.Equal("LEV00002", sent.GetProperty("itemId").GetString());
		}

		[Fact]
		public void NonZeroResultIsAnErrorWithThatCode()
		{
			// ShopSceneController treats BILLINGRESULT_GAMEMONEY_MAX from finishBilling as bought
			m_server.SetReply("/billingApi/finishBilling.php", "{\"result\":" + (int)eErrorCode.BILLINGRESULT_GAMEMONEY_MAX + "}");
			finishBilling finish = new finishBilling();
			finishBilling.requestData param;
			param.userId = USER;
			param.billingId = 1u;
			param.billingItemId = "BIL00002";
			param.billingResult = (uint)eBillingResult.BILLINGRESULT_SUCCESS;
			finish.request(param);
			// Wait rather than Done, because Done would fail the test on the expected error.
			TestSupport.Wait(finish);
			Assert.True(finish.isError());
			Assert.Equal((int)eErrorCode.BILLINGRESULT_GAMEMONEY_MAX, finish.GetErrorCode);
			// GetErrorCode and getResult both carry the server's result value.
			Assert.Equal((int)eErrorCode.BILLINGRESULT_GAMEMONEY_MAX, finish.getResult());
		}

		[Theory]
		[InlineData("not*base64%")]
		[InlineData("bm90IGpzb24=")]	// Base64 of "not json"
		[InlineData("")]
		public void ReplyThatIsNotBase64JsonIsAnUnknownResponse(string i_body)
		{
			// SetRawReply puts i_body in the reply as given. The three cases reach the client's
			// decoding as text that is not Base64, Base64 that is not JSON, and an empty body, and
			// each must end as ERR_UNKNOWN_RESPONSE.
			m_server.SetRawReply("/guildApi/getGuildData.php", i_body);
			getGuildData guild = new getGuildData();
			getGuildData.requestData client_data;
			client_data.userId = USER;
			client_data.guildId = 1u;
			guild.request(client_data);
			TestSupport.Wait(guild);
			Assert.True(guild.isError());
			Assert.Equal((int)eErrorCode.ERR_UNKNOWN_RESPONSE, guild.GetErrorCode);
		}

		[Fact]
		public void NoServerIsTheTransportError()
		{
			// Start(0) lets the system pick a free port and Stop closes it, so gone.Address names
			// a port with nothing listening; the environment variable points the request there.
			GameServer.Server gone = new GameServer.Server();
			gone.Start(0);
			gone.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", gone.Address);

			getReleaseVersion version = new getReleaseVersion();
			version.request();
			TestSupport.Wait(version);
			Assert.True(version.isError());
			// With no server reached there is no result code, so the call reports this fixed code
			// along with a non-empty message.
			Assert.Equal(2147483646, version.GetErrorCode);
			Assert.False(string.IsNullOrEmpty(version.GetErrorMessage));
		}
	}
}
