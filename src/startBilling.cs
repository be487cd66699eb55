/*
 * Opens a purchase on the server. request sends the user ID and billing item ID by GET.
 * getResponse calls getJsonData, then returns the billingId that finishBilling's request later
 * carries back.
 */
using System;

// 課金の開始
class startBilling : gameAPI
{
	public struct requestData
	{
		public string userId;
		public string billingItemId;
	}

	public struct responseData
	{
		public UInt32 billingId;
	}

	// コンストラクタ
	public startBilling()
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
		m_Param["billingItemId"] = i_Data.billingItemId;
		// リクエストする
		string url = getUrl("/billingApi/startBilling.php");
		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public responseData getResponse()
	{
		// billingId must be a non-negative decimal string within UInt32 range, or UInt32.Parse
		// throws.
		responseData result_data = new responseData();
		// 初期化
		getJsonData();

		// データを設定
		result_data.billingId = UInt32.Parse((string)m_Data["billingId"]);

		return result_data;
	}
}
