using UnityEngine;
using Http;
using LitJson;

/// <summary>
/// キングモードの状態を取得する
/// </summary>
public class getPiratesKingModeData : gameAPI
{
	/// <summary>
	/// リクエストに使用するデータ
	/// </summary>
	public struct requestData
	{
		public string userId;				// ユーザＩＤ
	}

	/// <summary>
	/// 帰ってくるデータ
	/// </summary>
	public struct responseData
	{
		public byte isKingMode;		// キングモードかどうか
	}

	public getPiratesKingModeData() : base()
	{
	}

	/// <summary>
	/// リクエストを送る
	/// </summary>
	public void request(requestData i_data)
	{
		// Throws before any parameter is stored, so nothing is sent for a missing user.
		if (i_data.userId == null)
		{
			throw new System.Exception("unavaliable null input.");
		}

		m_Param["userId"] = i_data.userId;

		string Url = getUrl("/kingApi/getPiratesKingModeData.php");
		base.request(Url, HttpMethod.GET);
	}

	/// <summary>
	/// リクエストの結果データを受け取る
	/// </summary>
	/// <returns>データ</returns>
	public responseData getResponse()
	{
		// Called after completion; a failed parse leaves m_Data null and the index below throws.
		responseData ret = new responseData();

		// 共通処理
		getJsonData();

		// Parsed from a string; a value outside 0 to 255 or a non-number throws.
		ret.isKingMode = byte.Parse((string)m_Data["isKingMode"]);

		return ret;
	}
}
