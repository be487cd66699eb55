/*
 * Reports a purchase's outcome to the server. request sends the user ID, billingId, billingItemId
 * and billingResult by GET; these billing fields match those startBilling and checkBilling return.
 */
using System;

// 課金の終了
class finishBilling : gameAPI
{
	public struct requestData
	{
		public string userId;
		public UInt32 billingId;
		public string billingItemId;
		public UInt32 billingResult;
	}

	// コンストラクタ
	public finishBilling()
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
		m_Param["billingId"] = i_Data.billingId;
		m_Param["billingItemId"] = i_Data.billingItemId;
		m_Param["billingResult"] = i_Data.billingResult;
		// リクエストする
		string url = getUrl("/billingApi/finishBilling.php");
		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
