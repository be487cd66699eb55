/*
 * Requests an item purchase for a player. The user ID, item type and item ID go into m_Param and
 * are sent by GET to the buyEquipItem endpoint.
 */
using System;

// アイテムの購入
class buyEquipItem : gameAPI
{
	// コンストラクタ
	public buyEquipItem()
	{

	}

	// リクエスト
	public void request(string i_UserId, UInt32 i_ItemType, string i_ItemId)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		m_Param["itemType"] = i_ItemType;
		m_Param["itemId"] = i_ItemId;
		// リクエストする
		string url = getUrl("/equipItemApi/buyEquipItem.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
