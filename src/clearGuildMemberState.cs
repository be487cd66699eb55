/*
 * Asks the server to unlink a player from their current guild. It sends only the player ID, by
 * GET, to the clearGuildMemberState endpoint.
 */
using System;

// 所属ギルドとの紐つきを解除
class clearGuildMemberState : gameAPI
{
	// リクエスト用データ定義
	public struct requestData
	{
		// プレイヤーID
		public string userId;
	}

	// コンストラクタ
	public clearGuildMemberState()
	{

	}

	// リクエスト
	public void request(requestData i_Data)
	{
		// 引数のnullチェック
		if (i_Data.userId == null)
		{
			throw new Exception("unavaliable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_Data.userId;
		// リクエストする
		string url = getUrl("/guildApi/clearGuildMemberState.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
