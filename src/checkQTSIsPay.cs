/*
 * Checks payment status for three QTS products: request sends the user, item type and three QTS
 * strings by GET after logging the URL, and getResponse turns the QTS001, QTS002 and QTS003 fields
 * of m_Data into ints inside a ResponseResult. getResponse only reads m_Data and sends nothing
 * itself. int.Parse throws on any field that is not integer text, so one bad field fails the whole
 * result and no partial struct is returned.
 */
using System;
using Http;
using UnityEngine;


/// <summary>
/// QTS商品の支払い状況確認API
/// </summary>
public class checkQTSIsPay : gameAPI
{
	public checkQTSIsPay()
	{
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public void request(
		string i_UserId,
		UInt32 i_itemType,
		string i_QTS001,
		string i_QTS002,
		string i_QTS003) {

		if (i_UserId == null) {
			throw new Exception("unavailable null input");
		}

		// パラメーターのセット
		m_Param["userId"] = i_UserId;
		m_Param["itemType"] = i_itemType;
		m_Param["QTS001"] = i_QTS001;
		m_Param["QTS002"] = i_QTS002;
		m_Param["QTS003"] = i_QTS003;

		// 通信
		String url = getUrl("/paymentItemApi/checkQTSIsPayApi.php");

		Debug.Log("checkQTSIsPay URL = " + url);

		base.request(url, WWWConnector.HttpMethod.GET);
	}

	/// <summary>
	/// レスポンスデータ取得処理
	/// </summary>
	/// <returns>レスポンスデータ</returns>
	public ResponseResult getResponse() {

		// 戻り値
		ResponseResult result = new ResponseResult
		{
			QTS001 = int.Parse((string)m_Data["QTS001"]),
			QTS002 = int.Parse((string)m_Data["QTS002"]),
			QTS003 = int.Parse((string)m_Data["QTS003"]),
		};

		return result;
	}

	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public struct ResponseResult{

		// QTS001
		public int QTS001;
		// QTS002
		public int QTS002;
		// QTS003
		public int QTS003;

	}

}
