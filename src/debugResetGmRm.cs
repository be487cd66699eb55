/*
 * Debug call asking the server to reset GM and RM for a player. Only the user ID is sent, by GET,
 * and no response is parsed.
 */
using System;

// デバッグ：GMとRMを初期化
public class debugResetGmRm : gameAPI
{
	// コンストラクタ
	public debugResetGmRm()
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
		string url = getUrl("/debugApi/debugResetGmRm.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
