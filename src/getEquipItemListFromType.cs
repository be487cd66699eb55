/*
 * Fetches a player's equipment items of one type. request sends the user ID and item type by GET.
 * getResponse builds an equipItemData for each of itemListCount entries, with ID, count and
 * durabilities.
 */
using System.Collections.Generic;
using System;

// 種類別の装備アイテム一覧取得
class getEquipItemListFromType : gameAPI
{
	// コンストラクタ
	public getEquipItemListFromType()
	{

	}

	// リクエスト
	public void request(string i_UserId, UInt32 i_ItemType)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		m_Param["itemType"] = i_ItemType;
		// リクエストする
		string url = getUrl("/equipItemApi/getEquipItemListFromType.php");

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
			temp.ItemId = (string)m_Data["itemList"][i]["itemId"];
			temp.ItemCount = UInt16.Parse((string)m_Data["itemList"][i]["itemCount"]);
			// The durabilityCount read here sets how many durability strings follow. A value above
			// DURABILITY_MAX (3) would index past the array and throw.
			temp.DurabilityCount = UInt16.Parse((string)m_Data["itemList"][i]["durabilityCount"]);
			// j restarts at 0 for every item so durability slots line up per item.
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
