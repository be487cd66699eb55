/*
 * Holds the shared cancel, confirm and purchase sound entries, set on the component and returned
 * unchanged by read-only properties. Each entry carries a clip with its own priority and volume.
 */
using UnityEngine;

// 汎用サウンドデータ
public class CommonSoundData : SoundDataBase
{
	//-------------------------------------------------
	
	public cSoundUnitData m_cancel_se;					// キャンセルSE
	public cSoundUnitData m_ok_se;						// 決定SE
	public cSoundUnitData m_buy_se;						// 購入SE
	//-------------------------------------------------

	//-------------------------------------------------
	// キャンセルSE
	public cSoundUnitData CancelSe
	{
		get
		{
			return m_cancel_se;
		}
	}
	// 決定SE
	public cSoundUnitData OkSe
	{
		get
		{
			return m_ok_se;
		}
	}
	// 購入SE
	public cSoundUnitData BuySe
	{
		get
		{
			return m_buy_se;
		}
	}
}
