/*
 * Sends durability updates for equipment items. request stores the user ID, an item count and an
 * array of durabilitySetData in m_Param and sends them by GET.
 */
using System;

// 装備アイテムの耐久設定
class setEquipItemDurability : gameAPI
{
	// コンストラクタ
	public setEquipItemDurability()
	{

	}

	// リクエスト
	public void request(string i_UserId, UInt32 i_ItemListCount, durabilitySetData[] i_SetData)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		m_Param["itemListCount"] = i_ItemListCount;
		// The array is stored as given, and its length is never checked against i_ItemListCount.
		m_Param["itemList"] = i_SetData;
		// リクエストする
		string url = getUrl("/equipItemApi/setEquipItemDurability.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
