/*
 * Sends a player's chosen equipment to the server. request stores the user ID, gun slot count and
 * the sword, armor and three gun IDs in m_Param and issues a GET.
 */
using System;

// アイテムの装備
class equipItem : gameAPI
{
	// コンストラクタ
	public equipItem()
	{

	}

	// リクエスト
	public void request(string i_UserId, UInt32 i_gunSlotCount, string i_equipSwdId0, string i_equipArmId0, string i_equipGunId0, string i_equipGunId1, string i_equipGunId2)
	{
		// 引数のnullチェック
		if (i_UserId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_UserId;
		m_Param["gunSlotCount"] = i_gunSlotCount;
		// Only the user ID is checked, so any of these equipment IDs may be null and is stored as
		// given.
		m_Param["equipSwordId0"] = i_equipSwdId0;
		m_Param["equipArmorId0"] = i_equipArmId0;
		m_Param["equipGunId0"] = i_equipGunId0;
		m_Param["equipGunId1"] = i_equipGunId1;
		m_Param["equipGunId2"] = i_equipGunId2;
		// リクエストする
		string url = getUrl("/equipApi/equipItem.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
