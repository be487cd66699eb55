/*
 * Debug call asking the server to reset a player's key count. Only the user ID is sent, by GET,
 * and no response is parsed.
 */
using System;

// デバッグ：鍵カウントを初期化
class debugResetKeyCount : gameAPI
{
	// コンストラクタ
	public debugResetKeyCount()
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
		string url = getUrl("/debugApi/debugResetKeyCount.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
