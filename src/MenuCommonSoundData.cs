/*
 * Collects the menu sound entries, such as treasure opening, roar, clear fanfare, small and large
 * reward, new record and the ahoy cue. Each is a cSoundUnitData set on the component and returned
 * unchanged by the matching property. The skeleton roar here is a separate entry from the one on
 * Stage1SoundData, so the two components can use different clips or volumes.
 */
using UnityEngine;

// メニュー汎用サウンドデータ
public class MenuCommonSoundData : SoundDataBase
{
	//-------------------------------------------------
	
	public cSoundUnitData m_treasure_open_se;			// 宝箱を開けるSE
	public cSoundUnitData m_skeleton_roar_se;			// 骸骨の咆哮SE
	public cSoundUnitData m_clear_fanfare_se;			// クリア時のファンファーレSE
	public cSoundUnitData m_get_reward_small_se;		// 報酬獲得SE小
	public cSoundUnitData m_get_reward_large_se;		// 報酬獲得SE大
	public cSoundUnitData m_new_record_se;				// 新記録SE
	public cSoundUnitData m_ahoy_se;					// アホイSE
	//-------------------------------------------------

	//-------------------------------------------------
	// 宝箱を開けるSE
	public cSoundUnitData TreasureOpenSe
	{
		get
		{
			return m_treasure_open_se;
		}
	}
	// 骸骨の咆哮SE
	public cSoundUnitData SkeletonRoarSe
	{
		get
		{
			return m_skeleton_roar_se;
		}
	}
	// クリア時のファンファーレSE
	public cSoundUnitData ClearFanfareSe
	{
		get
		{
			return m_clear_fanfare_se;
		}
	}
	// 報酬獲得SE小
	public cSoundUnitData GetRewardSmallSe
	{
		get
		{
			return m_get_reward_small_se;
		}
	}
	// 報酬獲得SE大
	public cSoundUnitData GetRewardLargeSe
	{
		get
		{
			return m_get_reward_large_se;
		}
	}
	// 新記録SE
	public cSoundUnitData NewRecordSe
	{
		get
		{
			return m_new_record_se;
		}
	}
	// アホイSE
	public cSoundUnitData AhoySe
	{
		get
		{
			return m_ahoy_se;
		}
	}
}
