/*
 * Fetches which equipment a player has equipped. request sends the user ID by GET, and getResponse
 * fills an equipData with the gun slot count and the five equipped IDs.
 */
using System;

// 装備品一覧取得
class getEquipList : gameAPI
{
	// コンストラクタ
	public getEquipList()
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
		string url = getUrl("/equipApi/getEquipList.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public equipData getResponse()
	{
		// Durability is not read here, so the returned arrays keep their three zeroed entries;
		// getEquipDurabilityList fills them instead.
		equipData result_data = new equipData();

		// データを設定
		result_data.GunSlotCount = UInt32.Parse((string)m_Data["gunSlotCount"]);
		result_data.EquipSwordId0 = (string)m_Data["equipSwordId0"];
		result_data.EquipArmorId0 = (string)m_Data["equipArmorId0"];
		result_data.EquipGunId0 = (string)m_Data["equipGunId0"];
		result_data.EquipGunId1 = (string)m_Data["equipGunId1"];
		result_data.EquipGunId2 = (string)m_Data["equipGunId2"];
		return result_data;
	}
}
