/*
 * Debug variant of the announcement fetch. request logs the URL and sends the user ID by GET.
 * getResponse fills an announceData (declared in getAnnounceDataGuild.cs) from count and
 * announceList in m_Data.
 */
using System.Collections.Generic;
using System;

// アナウンスの取得
class debugGetAnnounce : gameAPI
{
	// コンストラクタ
	public debugGetAnnounce()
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
		string url = getUrl("/announceApi/debugGetAnnounce.php");
		//Debug Log
		CustomDebug.Log(url);

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public announceData getResponse()
	{
		announceData resultData = new announceData();

		// 配列の初期化
		resultData.AnnounceList = new List<string>();

		// データ数取得
		resultData.Count = uint.Parse((string)m_Data["count"]);
		// The server's count bounds the loop, so announceList must hold at least that many
		// entries. A count of "0" leaves AnnounceList empty but non-null.
		for (int i = 0; i < (long)(resultData.Count); i++)
		{
			// 1つデータ取得
			var temp = (string)m_Data["announceList"][i];
			// 取得したデータを加算
			resultData.AnnounceList.Add(temp);
		}

		return resultData;
	}
}
