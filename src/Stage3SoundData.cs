/*
 * Holds the stage 3 sound entries for the roar, huge flap and nose dive cues. They are set on the
 * component and returned unchanged by read-only properties named after the fields.
 */
using UnityEngine;

// ステージ3サウンドデータ
public class Stage3SoundData : SoundDataBase
{
	//-------------------------------------------------
		
	public cSoundUnitData m_quetzalcoatl_roar_se;		// ケツァルコアトルの咆哮SE
	public cSoundUnitData m_huge_flap_se;				// ドデカい羽ばたきSE
	public cSoundUnitData m_nose_diving_se;				// 急降下SE
	//-------------------------------------------------

	//-------------------------------------------------
	// ケツァルコアトルの咆哮SE
	public cSoundUnitData QuetzalcoatlRoarSe
	{
		get
		{
			return m_quetzalcoatl_roar_se;
		}
	}
	// ドデカい羽ばたきSE
	public cSoundUnitData HugeFlapSe
	{
		get
		{
			return m_huge_flap_se;
		}
	}
	// 急降下SE
	public cSoundUnitData NoseDivingSe
	{
		get
		{
			return m_nose_diving_se;
		}
	}
}
