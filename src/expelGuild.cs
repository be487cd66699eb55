/*
 * Asks the server to expel a target player from a guild. request sends the acting player's ID, the
 * guild ID and the target's ID by GET.
 */
using System;

// ギルドからの追放
class expelGuild : gameAPI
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
	public expelGuild()
	{

	}

	// リクエスト
	public void request(requestData i_Data)
	{
		// 引数のnullチェック
		if (i_Data.userId == null || i_Data.targetUserId == null)
		{
			// Both the acting and the target player IDs must be non-null before anything is
			// stored.
			throw new Exception("unavaliable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_Data.userId;
		m_Param["guildId"] = i_Data.guildId;
		m_Param["targetUserId"] = i_Data.targetUserId;
		// リクエストする
		string url = getUrl("/guildApi/expelGuild.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
