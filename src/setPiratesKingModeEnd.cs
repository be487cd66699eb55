/*
 * Tells the server to end king mode for a user. There is no response parser, so callers read the
 * outcome through isError, GetErrorCode or getResult.
 */
using UnityEngine;
using Http;
using LitJson;

/// <summary>
/// キングモードを終了する
/// </summary>
public class setPiratesKingModeEnd : gameAPI
{
	/// <summary>
	/// リクエストに使用するデータ
	/// </summary>
	public struct requestData
	{
		public string userId;				// ユーザＩＤ
	}

	public setPiratesKingModeEnd() : base()
	{
	}

	/// <summary>
	/// リクエストを送る
	/// </summary>
	public void request(requestData i_data)
	{
		if (i_data.userId == null)
		{
			throw new System.Exception("unavaliable null input.");
		}

		m_Param["userId"] = i_data.userId;

		string Url = getUrl("/kingApi/setPiratesKingModeEnd.php");
		base.request(Url, HttpMethod.GET);
	}
}
