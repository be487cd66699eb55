/*
 * Queries the server for a player's billing state. request sends the user ID by GET. After the
 * reply arrives, getResponse calls getJsonData to fill m_Data and turns its string fields into a
 * responseData.
 */
using System;

// 課金の確認
class checkBilling : gameAPI
{
	public struct requestData
	{
		public string userId;
	}

	public struct responseData
	{
		public bool billingFlag;
		public UInt32 billingId;
		public string billingItemId;
	}

	// コンストラクタ
	public checkBilling()
	{

	}

	// リクエスト
	public void request(requestData i_Data)
	{
		// 引数のnullチェック
		if (i_Data.userId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_Data.userId;
		// リクエストする
		string url = getUrl("/billingApi/checkBilling.php");
		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public responseData getResponse()
	{
		responseData result_data = new responseData();
		// 初期化
		getJsonData();

		// データを設定
		result_data.billingFlag = ((string)m_Data["billingFlag"]) == "0" ? false : true;
		// Any billingFlag string other than "0", such as "1" or "2", reads as true above. Here
		// UInt32.Parse throws on an empty, negative or non-numeric billingId.
		result_data.billingId = UInt32.Parse((string)m_Data["billingId"]);
		result_data.billingItemId = (string)m_Data["billingItemId"];

		return result_data;
	}
}
