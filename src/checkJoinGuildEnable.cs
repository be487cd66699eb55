/*
 * Asks the server whether a player may join a guild. request sends the user ID by GET, and
 * getResponse loads the reply with getJsonData and parses joinFlag.
 */
using System;

// ギルド加入可否の確認
public class checkJoinGuildEnable : gameAPI
{
	// レスポンス用データ定義
	public struct responseData
	{
		public UInt16 joinFlag;
	}

	// コンストラクタ
	public checkJoinGuildEnable()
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
		string url = getUrl("/guildApi/checkJoinGuildEnable.php");
		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public responseData getResponse()
	{
		// joinFlag arrives as a string and is parsed with UInt16.Parse, so "1" gives 1, and a
		// value above 65535 throws OverflowException.
		responseData result_data = new responseData();
		// 初期化
		getJsonData();

		// データを設定
		result_data.joinFlag = UInt16.Parse((string)m_Data["joinFlag"]);

		return result_data;
	}
}
