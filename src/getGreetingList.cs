/*
 * Fetches the list of users a player has greeted. request logs the URL and sends the user ID by
 * GET. getResponse returns a greetingData holding memberCount and that many IDs from greetingList.
 */
using System.Collections.Generic;
using System;

// 挨拶リスト取得
class getGreetingList : gameAPI
{
	// コンストラクタ
	public getGreetingList()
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
		string url = getUrl("/greetingApi/getGreetingList.php");
		//Debug Log
		CustomDebug.Log(url);

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public greetingData getResponse()
	{
		// 挨拶データのインスタンスを生成
		greetingData resultData = new greetingData();

		// 配列の初期化
		resultData.TargetUserList = new List<string>();

		// データを設定
		// 挨拶した数
		UInt32 memberCount = UInt32.Parse((string)m_Data["memberCount"]);
		// The same count sizes the loop below, so greetingList must have at least memberCount
		// entries. With 0, TargetUserList is empty but non-null.
		resultData.MemberCount = memberCount;
		// ターゲットリストデータを設定
		for (int i = 0; i < (long)(memberCount); i++)
		{
			resultData.TargetUserList.Add((string)m_Data["greetingList"][i]);
		}

		return resultData;
	}
}
