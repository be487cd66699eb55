/*
 * Debug call that asks the server to make a raid boss appear at no cost. request sends the user ID
 * by GET, and getResponse reads the isAppear result.
 */
using System;

// デバッグ：無料でレイドボスを呼び出す
public class debugAppearRaidBoss : gameAPI
{
	public struct responseData
	{
		public char isAppear;
	}

	// コンストラクタ
	public debugAppearRaidBoss()
	{

	}

	// リクエスト
	public void request(string i_UserId)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		// リクエストする
		string url = getUrl("/debugApi/debugAppearRaidBoss.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public responseData getResponse()
	{
		responseData resultData = new responseData();

		getJsonData();

		// char.Parse needs a string of exactly one character, such as "1". An empty or longer
		// string throws FormatException.
		resultData.isAppear = char.Parse((string)m_Data["isAppear"]);

		return resultData;
	}
}
