/*
 * Same flow as getEquipItemList, against the ContainsZero endpoint. The user ID is sent by GET,
 * and getResponse turns itemListCount entries of itemList into equipItemData objects.
 */
using System.Collections.Generic;
using System;

// 装備アイテム一覧取得(所持数0を含む)
class getEquipItemListContainsZero : gameAPI
{
	// コンストラクタ
	public getEquipItemListContainsZero()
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
		string url = getUrl("/equipItemApi/getEquipItemListContainsZero.php");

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
			// Durability holds DURABILITY_MAX slots. A durabilityCount of 2 fills slots 0 and 1
			// and leaves slot 2 at zero, while a count above 3 throws IndexOutOfRangeException.
			temp.DurabilityCount = UInt16.Parse((string)m_Data["itemList"][i]["durabilityCount"]);
			// Resetting j per item keeps each item's durability reads starting at index 0.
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
