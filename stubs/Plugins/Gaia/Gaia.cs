// Plain stand-in for the Gaia platform SDK (static class Gaia): a local sign-in service whose player
// comes from settings, payments that answer unpaid, and web viewers and leaderboards that record what
// they are asked. Asynchronous results reach the registered GaiaCallbackMonoBehaviour on a later frame.
//
// Settings (environment variables, read at each call):
//   GAIA_USER_ID     id of the signed-in player      (default "local-player")
//   GAIA_USER_NAME   display name of that player     (default "Player")
//   GAIA_AVATAR_URL  avatar / head image URL          (default empty)
//   any other name   GetResourceString(name)          (default empty)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GaiaCallback;
using GaiaTypes;

public static class Gaia
{
	// CheckIsPaySuccess answers: the callers switch on 0 failed, 1 success, 2 waiting.
	public const int PAY_FAILED = 0;
	public const int PAY_SUCCESS = 1;
	public const int PAY_WAITING = 2;
	// No payment result to act on (none asked, or the flag was reset).
	public const int PAY_NONE = 3;

	private static GaiaCallbackMonoBehaviour s_callback = null;
	private static GaiaDispatcher s_dispatcher = null;

	private static int s_pay_result = PAY_NONE;
	private static int s_pay_answer = PAY_FAILED;

	// Last things asked, for a test or the host to read.
	public static string LastPaymentUserId = null;
	public static string LastPaymentPayId = null;
	public static string LastDialogWebViewerUrl = null;
	public static string LastLeaderBoardCategory = null;
	public static string LastPostScore = null;
	public static string LastPostScoreCategory = null;
	public static string LastGetScoreCategory = null;
	public static string LastApiRequestUrl = null;
	public static string LastApiRequestParam = null;

	// The player's best score per leaderboard category.
	private static Dictionary<string, long> s_scores = new Dictionary<string, long>();

	/// <summary>
	/// Registers the component that receives the asynchronous results.
	/// </summary>
	public static void SetCallback(GaiaCallbackMonoBehaviour cb)
	{
		s_callback = cb;
	}

	/// <summary>
	/// The setting of that name (an environment variable), or empty.
	/// </summary>
	public static string GetResourceString(string key)
	{
		return Setting(key, string.Empty);
	}

	public static string GetAvatarThumbnailURL()
	{
		return Setting("GAIA_AVATAR_URL", string.Empty);
	}

	public static string GetUserHeadImage()
	{
		return Setting("GAIA_AVATAR_URL", string.Empty);
	}

	/// <summary>
	/// Result of the last payment: PAY_FAILED, PAY_SUCCESS, PAY_WAITING, or PAY_NONE when there is
	/// none to act on.
	/// </summary>
	public static int CheckIsPaySuccess()
	{
		return s_pay_result;
	}

	public static void ReSetIsPaySuccessFlag()
	{
		s_pay_result = PAY_NONE;
	}

	/// <summary>
	/// Pay id of the payment that buys an item of that type.
	/// </summary>
	public static string GetPayIdByItemType(int itemType)
	{
		return "PAY" + itemType.ToString("D3");
	}

	/// <summary>
	/// Asks for a payment. No payment service is here: it fails, unless a test said otherwise.
	/// </summary>
	public static void PaymentManager(string userId, string payId)
	{
		LastPaymentUserId = userId;
		LastPaymentPayId = payId;
		s_pay_result = s_pay_answer;
	}

	/// <summary>
	/// Test hook: the result (PAY_FAILED, PAY_SUCCESS, PAY_WAITING) that later payments get.
	/// Nothing but a test calls it.
	/// </summary>
	public static void SetPayResultForTest(int result)
	{
		s_pay_answer = result;
	}

	public static void StartDialogWebViewer(string url)
	{
		LastDialogWebViewerUrl = url;
	}

	public static void ShowLeaderBoardCategory(string category)
	{
		LastLeaderBoardCategory = category;
	}

	/// <summary>
	/// The asynchronous calls: each answers through the registered callback on a later frame.
	/// </summary>
	public static class Async
	{
		/// <summary>
		/// Signs the player in. The local player is always signed in.
		/// </summary>
		public static void PlatformLogin()
		{
			Post(new Result_PlatformLogin("LoginSuccess"));
		}

		public static void GetUserBasicInfoSelf()
		{
			PeopleData self = new PeopleData(Setting("GAIA_USER_ID", "local-player"), Setting("GAIA_USER_NAME", "Player"));
			Post(new Result_GetUserBasicInfoSelf(new PeopleData[] { self }));
		}

		/// <summary>
		/// The platform's web API: nothing is kept, the call succeeds with an empty JSON object.
		/// </summary>
		public static void ApiRequestPost(string url, string param)
		{
			LastApiRequestUrl = url;
			LastApiRequestParam = param;
			Post(new Result_ApiRequestPost("Succeed", "200", "{}"));
		}

		public static void ApiRequestGet(string url)
		{
			LastApiRequestUrl = url;
			LastApiRequestParam = null;
			Post(new Result_ApiRequestGet("Succeed", "{}"));
		}

		/// <summary>
		/// Records the score; the category keeps the player's best.
		/// </summary>
		public static void PostScore(string score, string category)
		{
			LastPostScore = score;
			LastPostScoreCategory = category;
			long value = long.Parse(score);
			long best;
			bool is_high = !s_scores.TryGetValue(category, out best) || value > best;
			if (is_high) s_scores[category] = value;
			Post(new Result_PostScore("Succeed", "ok", Setting("GAIA_USER_ID", "local-player"), score,
				is_high ? "true" : "false", "1", "0", "1"));
		}

		/// <summary>
		/// The player's best score of the category ("0" when none was posted).
		/// </summary>
		public static void GetScore(string category)
		{
			LastGetScoreCategory = category;
			long best;
			string score = s_scores.TryGetValue(category, out best) ? best.ToString() : "0";
			Post(new Result_GetScore("Succeed", "ok", Setting("GAIA_USER_ID", "local-player"), score,
				DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")));
		}
	}

	private static string Setting(string name, string def)
	{
		string v = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(v) ? def : v;
	}

	/// <summary>
	/// Queues a result for the callback registered when it arrives, one frame later.
	/// </summary>
	private static void Post(object result)
	{
		if (s_dispatcher == null)
		{
			GameObject go = new GameObject("GaiaCallbackDispatcher");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_dispatcher = go.AddComponent<GaiaDispatcher>();
		}
		s_dispatcher.StartCoroutine(Deliver(result));
	}

	private static IEnumerator Deliver(object result)
	{
		yield return null;
		if (s_callback != null) s_callback.Receive(result);
	}

	/// <summary>
	/// Hidden component whose coroutines bring the results to the frame loop.
	/// </summary>
	private class GaiaDispatcher : MonoBehaviour
	{
	}
}
