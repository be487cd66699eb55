/*
 * Asks the server to change how many of an item a player holds. request stores the user ID, item
 * type, item ID and count in m_Param and sends them by GET.
 */
using System;

// アイテムの増減
class addEquipItem : gameAPI
{
	// コンストラクタ
	public addEquipItem()
	{

	}

	// リクエスト
	public void request(string i_UserId, UInt32 i_ItemType, string i_ItemId, UInt32 i_ItemCount)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		m_Param["itemType"] = i_ItemType;
		// Only the user ID is checked, so a null item ID reaches m_Param unchanged.
		m_Param["itemId"] = i_ItemId;
		m_Param["itemCount"] = i_ItemCount;
		// リクエストする
		string url = getUrl("/equipItemApi/addEquipItem.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
