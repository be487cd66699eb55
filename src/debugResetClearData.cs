/*
 * Debug call asking the server to reset a player's clear data. Only the user ID is sent, by GET,
 * and no response is parsed.
 */
using System;

// デバッグ：クリア情報を初期化
class debugResetClearData : gameAPI
{
	// コンストラクタ
	public debugResetClearData()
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
		string url = getUrl("/debugApi/debugResetClearData.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
