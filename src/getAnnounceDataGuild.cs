/*
 * Fetches announcement messages for a player and defines announceData, the result type that
 * debugGetAnnounce also uses. request logs the URL and sends the user ID by GET. getResponse reads
 * count, then that many strings from announceList in m_Data.
 */
using System.Collections.Generic;
using System;

// アナウンスデータの取得
class getAnnounceDataGuild : gameAPI
{
	// コンストラクタ
	public getAnnounceDataGuild()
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
		string url = getUrl("/announceApi/getAnnounceDataGuild.php");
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
		// announceList must have at least count entries. For example, count "2" reads items 0 and
		// 1, and any extra entries are ignored.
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

// アナウンスデータ
public class announceData
{
	// 配信数
	private UInt32 m_Count;
	// メッセージ
	private List<string> m_AnnounceList;

	/// <summary>
	/// getResponse sets Count to match AnnounceList's size, but nothing keeps the two in step if
	/// either is set later.
	/// </summary>
	public UInt32 Count
	{
		get { return m_Count; }
		set { m_Count = value; }
	}
	public List<string> AnnounceList
	{
		get { return m_AnnounceList; }
		set { m_AnnounceList = value; }
	}
}
