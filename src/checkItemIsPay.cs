using System;
using Http;
using UnityEngine;


/// <summary>
/// 商品の支払い状況確認API (the twin of checkQTSIsPay, for one item)
/// </summary>
public class checkItemIsPay : gameAPI
{
	public checkItemIsPay()
	{
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public void request(
		string i_UserId,
		UInt32 i_itemType,
		string i_itemId) {

		if (i_UserId == null) {
			throw new Exception("unavailable null input");
		}

		// パラメーターのセット
		m_Param["userId"] = i_UserId;
		m_Param["itemType"] = i_itemType;
		m_Param["itemId"] = i_itemId;

		// 通信
		String url = getUrl("/paymentItemApi/checkItemIsPayApi.php");

		Debug.Log("checkItemIsPay URL = " + url);

		base.request(url, WWWConnector.HttpMethod.GET);
	}

	/// <summary>
	/// レスポンスデータ取得処理
	/// </summary>
	/// <returns>支払い状況 (isPay: 0 unpaid, 1 paid, as the callers' PayState)</returns>
	public UInt32 getResponse() {

		getJsonData();

		return UInt32.Parse((string)m_Data["isPay"]);
	}
}
