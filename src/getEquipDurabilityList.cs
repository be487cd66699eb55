/*
 * Fetches a player's equipped item IDs, gun slot count and per-piece durability. request sends the
 * user ID by GET, and getResponse copies m_Data into a new equipData.
 */
using System;

// 装備品の耐久一覧取得
class getEquipDurabilityList : gameAPI
{
	// コンストラクタ
	public getEquipDurabilityList()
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
		string url = getUrl("/equipApi/getEquipDurabilityList.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	// レスポンスの取得
	public equipData getResponse()
	{
		// m_Data is read directly here, so it must already hold the parsed response.
		equipData result_data = new equipData();

		// データを設定
		result_data.GunSlotCount = UInt32.Parse((string)m_Data["gunSlotCount"]);
		result_data.EquipSwordId0 = (string)m_Data["equipSwordId0"];
		result_data.EquipArmorId0 = (string)m_Data["equipArmorId0"];
		result_data.EquipGunId0 = (string)m_Data["equipGunId0"];
		result_data.EquipGunId1 = (string)m_Data["equipGunId1"];
		result_data.EquipGunId2 = (string)m_Data["equipGunId2"];
		// Each of the five durability arrays in the reply must hold at least three entries. Each
		// value is cast to Int32, then truncated to UInt16 without a range check, so 70000 would
		// become 4464.
		for (int i = 0; i < 3; ++i)
		{
			result_data.SwordDurability0[i] = (UInt16)((Int32)m_Data["swordDurability0"][i]);
			result_data.ArmorDurability0[i] = (UInt16)((Int32)m_Data["armorDurability0"][i]);
			result_data.GunDurability0[i] = (UInt16)((Int32)m_Data["gunDurability0"][i]);
			result_data.GunDurability1[i] = (UInt16)((Int32)m_Data["gunDurability1"][i]);
			result_data.GunDurability2[i] = (UInt16)((Int32)m_Data["gunDurability2"][i]);
		}
		return result_data;
	}
}
