/*
 * Sends a guild-request acceptance to the server: request copies the player ID, guild ID and
 * target player ID into m_Param, then issues a GET to the acceptRequestGuild endpoint.
 */
using System;

// 招待申請許可
class acceptRequestGuild : gameAPI
{
	// リクエスト用データ定義
	public struct requestData
	{
		// プレイヤーID
		public string userId;
		// ギルドID
		public UInt32 guildId;
		// 対象プレイヤーID
		public string targetUserId;
	}

	// コンストラクタ
	public acceptRequestGuild()
	{

	}

	// リクエスト
	public void request(requestData i_Data)
	{
		// 引数のnullチェック
		if (i_Data.userId == null || i_Data.targetUserId == null)
		{
			// Both string IDs must be set. guildId is a value type, so it cannot be null.
			throw new Exception("unavaliable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_Data.userId;
		m_Param["guildId"] = i_Data.guildId;
		m_Param["targetUserId"] = i_Data.targetUserId;
		// リクエストする
		string url = getUrl("/guildApi/acceptRequestGuild.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
