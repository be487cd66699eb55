/*
 * Fetches the current fever time settings. request logs the URL and sends the user ID by GET.
 * getResponse parses the flag, stage ID and area ID into a feverData.
 */
using System;

// フィーバータイム情報の取得
class getFeverData : gameAPI
{
	// コンストラクタ
	public getFeverData()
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
		string url = getUrl("/feverApi/getFeverData.php");
		//Debug Log
		CustomDebug.Log(url);

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public feverData getResponse()
	{
		feverData resultData = new feverData();

		// フィーバー情報データを設定
		resultData.feverFlag = Int32.Parse((string)m_Data["feverFlag"]);
		// Int32.Parse accepts negative values such as "-1", but a non-numeric or missing field
		// throws.
		resultData.feverStageId = Int32.Parse((string)m_Data["feverStageId"]);
		resultData.feverAreaId = Int32.Parse((string)m_Data["feverAreaId"]);

		return resultData;
	}
}
