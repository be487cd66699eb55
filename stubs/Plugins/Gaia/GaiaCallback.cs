// Plain stand-in for the result types of the Gaia platform SDK (namespace GaiaCallback): what each
// asynchronous call hands to the registered GaiaCallbackMonoBehaviour.
using GaiaTypes;

namespace GaiaCallback
{
	/// <summary>
	/// Result of Gaia.Async.PlatformLogin: "LoginSuccess", "LoginFailed" or "WindowClose".
	/// </summary>
	public class Result_PlatformLogin
	{
		private string m_code;

		public Result_PlatformLogin(string i_code) { m_code = i_code; }

		public string GetCode() { return m_code; }
	}

	/// <summary>
	/// A list of people.
	/// </summary>
	public class Result_People
	{
		private PeopleData[] m_peoples;

		public Result_People(PeopleData[] i_peoples) { m_peoples = i_peoples; }

		public PeopleData[] GetPeoples() { return m_peoples; }
	}

	/// <summary>
	/// Result of Gaia.Async.GetUserBasicInfoSelf: the signed-in player as the only person.
	/// </summary>
	public class Result_GetUserBasicInfoSelf : Result_People
	{
		public Result_GetUserBasicInfoSelf(PeopleData[] i_peoples) : base(i_peoples) { }
	}

	/// <summary>
	/// Coin balance of the player.
	/// </summary>
	public class Result_GetCoin
	{
		private int m_coin;

		public Result_GetCoin(int i_coin) { m_coin = i_coin; }

		public int GetCoin() { return m_coin; }
	}

	/// <summary>
	/// Result of Gaia.Async.ApiRequestPost. Status "Succeed" is success.
	/// </summary>
	public class Result_ApiRequestPost
	{
		private string m_status;
		private string m_http_status;
		private string m_json;

		public Result_ApiRequestPost(string i_status, string i_http_status, string i_json)
		{
			m_status = i_status;
			m_http_status = i_http_status;
			m_json = i_json;
		}

		public string GetStatus() { return m_status; }
		public string GetHttpStatus() { return m_http_status; }
		public string GetJsonString() { return m_json; }
	}

	/// <summary>
	/// Result of Gaia.Async.ApiRequestGet. Status "Succeed" is success.
	/// </summary>
	public class Result_ApiRequestGet
	{
		private string m_status;
		private string m_json;

		public Result_ApiRequestGet(string i_status, string i_json)
		{
			m_status = i_status;
			m_json = i_json;
		}

		public string GetStatus() { return m_status; }
		public string GetJsonString() { return m_json; }
	}

	/// <summary>
	/// Result of Gaia.Async.PostScore. Status "Succeed" is success.
	/// </summary>
	public class Result_PostScore
	{
		private string m_status;
		private string m_result;
		private string m_id;
		private string m_score;
		private string m_ishigh;
		private string m_items_per_page;
		private string m_start_index;
		private string m_total_results;

		public Result_PostScore(string i_status, string i_result, string i_id, string i_score, string i_ishigh,
			string i_items_per_page, string i_start_index, string i_total_results)
		{
			m_status = i_status;
			m_result = i_result;
			m_id = i_id;
			m_score = i_score;
			m_ishigh = i_ishigh;
			m_items_per_page = i_items_per_page;
			m_start_index = i_start_index;
			m_total_results = i_total_results;
		}

		public string GetStatus() { return m_status; }
		public string GetResult() { return m_result; }
		public string GetId() { return m_id; }
		public string GetScore() { return m_score; }
		public string GetIshigh() { return m_ishigh; }
		public string GetItemsPerPage() { return m_items_per_page; }
		public string GetStartIndex() { return m_start_index; }
		public string GetTotalResults() { return m_total_results; }
	}

	/// <summary>
	/// Result of Gaia.Async.GetScore. Status "Succeed" is success.
	/// </summary>
	public class Result_GetScore
	{
		private string m_status;
		private string m_result;
		private string m_id;
		private string m_score;
		private string m_updated;

		public Result_GetScore(string i_status, string i_result, string i_id, string i_score, string i_updated)
		{
			m_status = i_status;
			m_result = i_result;
			m_id = i_id;
			m_score = i_score;
			m_updated = i_updated;
		}

		public string GetStatus() { return m_status; }
		public string GetResult() { return m_result; }
		public string GetId() { return m_id; }
		public string GetScore() { return m_score; }
		public string GetUpdated() { return m_updated; }
	}
}
