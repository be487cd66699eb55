/*
 * Fetches every equipment item a player holds. request sends the user ID by GET. getResponse reads
 * itemListCount, then builds one equipItemData per entry of itemList, including its durability
 * values.
 */
using System.Collections.Generic;
using System;

// 装備アイテム一覧取得
class getEquipItemList : gameAPI
{
	// コンストラクタ
	public getEquipItemList()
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
		string url = getUrl("/equipItemApi/getEquipItemList.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public List<equipItemData> getResponse()
	{
		List<equipItemData> result = new List<equipItemData>();

		// データ数を取得
		int data_count = int.Parse((string)m_Data["itemListCount"]);
		// j番目の耐久
		int j = 0;
		// データが存在する場合のみ1個ずつデータ取得
		for (int i = 0; i < data_count; i++)
		{
			equipItemData temp = new equipItemData();

			// データ設定
			temp.ItemType = UInt32.Parse((string)m_Data["itemList"][i]["itemType"]);
			temp.ItemId = (string)m_Data["itemList"][i]["itemId"];
			temp.ItemCount = UInt16.Parse((string)m_Data["itemList"][i]["itemCount"]);
			// durabilityCount decides how many durability strings are read. Durability has
			// DURABILITY_MAX slots, so 3 fills them all, 0 leaves them at zero, and 4 throws
			// IndexOutOfRangeException.
			temp.DurabilityCount = UInt16.Parse((string)m_Data["itemList"][i]["durabilityCount"]);
			// j is declared outside the item loop but reset here, so each item's durabilities
			// start at slot 0.
			j = 0;
			for (; j < temp.DurabilityCount; j++)
			{
				temp.Durability[j] = UInt16.Parse((string)m_Data["itemList"][i]["durability"][j]);
			}
			// リスト追加
			result.Add(temp);
		}

		return result;
	}
}
