/*
 * Greets another player through the server. request sends both user IDs by GET, and getResponse
 * parses the bombCharge value from the reply.
 */
using System;

// 挨拶を行う
class greetUser : gameAPI
{
	//コンストラクタ
	public greetUser()
	{
	}

	// リクエスト
	public void request(string i_UserId, string i_TargetUserId)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		// Only the acting user ID is null-checked, so a null target is stored as given.
		m_Param["targetUserId"] = i_TargetUserId;
		// リクエストする
		string url = getUrl("/greetingApi/greetUser.php");
		//Debug Log
		CustomDebug.Log(url);

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンス
	public UInt32 getResponse()
	{
		// 挨拶数から付与されるボンバーチャージ数はプレイヤーステータスに含まれないため、そのまま返却する。
		UInt32 result = UInt32.Parse((string)m_Data["bombCharge"]);

		return result;
	}
}
