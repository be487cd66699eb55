/*
 * Fetches the login bonus for a user. request sends only the user ID. getResponse turns the
 * decoded reply into the play days, a bonus count and one entry per bonus.
 */
using UnityEngine;
using Http;
using LitJson;

/// <summary>
/// ログインボーナスを受け取る
/// </summary>
internal class getLoginBonus : gameAPI
{
	/// <summary>
	/// ボーナスの情報
	/// </summary>
	public struct bonusData
	{
		/// <summary>
		/// アイテムの種類
		/// </summary>
		public uint itemType;

		/// <summary>
		/// アイテムの種類がヘッドコイン、ボディコインの場合はアイテムカウントのみ利用、それ以外はアイテムID、アイテム数どちらも利用
		/// </summary>
		public string itemId;
		public uint itemCount;
	}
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
		public ushort playingDays;			// プレイ日数
		public uint bonusCount;				// ボーナスを受け取れるカウント
		public bonusData[] bonusList;		// ボーナスの情報のリスト
	}

	public getLoginBonus() : base()
	{
	}

	/// <summary>
	/// リクエストを送る
	/// </summary>
	public void request(requestData i_Data)
	{
		if (i_Data.userId == null)
		{
			throw new System.Exception("unavailable null input");
		}

		m_Param["userId"] = i_Data.userId;

		string Url = getUrl("/bonusApi/getLoginBonus.php");
		base.request(Url, HttpMethod.GET);
	}

	/// <summary>
	/// リクエストの結果データを受け取る
	/// </summary>
	/// <returns>データ</returns>
	public responseData getResponse()
	{
		responseData ret = new responseData();

		// 共通処理
		getJsonData();

		// The counts arrive as JSON strings; a playingDays value above 65535 makes ushort.Parse
		// throw.
		ret.playingDays = ushort.Parse((string)m_Data["playingDays"]);
		ret.bonusCount = uint.Parse((string)m_Data["bonusCount"]);

		// With a count of 0, bonusList stays null rather than becoming an empty array.
		if(ret.bonusCount == 0)
		{
			return ret;
		}

		ret.bonusList = new bonusData[ret.bonusCount];

		// ボーナスのリストを取得する
		for (int i=0; i<ret.bonusCount; i++)
		{
			// Each entry must carry all three keys, and the count must not exceed the array in the
			// reply; for example, a bonusCount of 2 reads bonusList[0] and bonusList[1].
			ret.bonusList[i].itemType = uint.Parse((string)m_Data["bonusList"][i]["itemType"]);
			ret.bonusList[i].itemCount = uint.Parse((string)m_Data["bonusList"][i]["itemCount"]);
			ret.bonusList[i].itemId = (string)m_Data["bonusList"][i]["itemId"];
		}

		return ret;
	}
}
