/*
 * Holds the stage 1 sound entries for the skeleton roar and the saber boomerang, repel and slash
 * cues. They are set on the component, and each is returned unchanged by a read-only property
 * named after its field.
 */
using UnityEngine;

// ステージ1サウンドデータ
public class Stage1SoundData : SoundDataBase
{
	//-------------------------------------------------
	public cSoundUnitData m_skeleton_roar_se;			// 骸骨の咆哮SE
	public cSoundUnitData m_saber_boomerang_se;			// セイバーブーメランSE
	public cSoundUnitData m_boomerang_repel_se;			// ブーメラン弾くSE
	public cSoundUnitData m_saber_slash_se;				// セイバー振るSE
	//-------------------------------------------------

	//-------------------------------------------------
	// 骸骨の咆哮SE
	public cSoundUnitData SkeletonRoarSe
	{
		// The fields are public as well, so these getters always reflect whatever is assigned to
		// them.
		get
		{
			return m_skeleton_roar_se;
		}
	}
	// セイバーブーメランSE
	public cSoundUnitData SaberBoomerangSe
	{
		get
		{
			return m_saber_boomerang_se;
		}
	}
	// ブーメラン弾くSE
	public cSoundUnitData BoomerangRepelSe
	{
		get
		{
			return m_boomerang_repel_se;
		}
	}
	// セイバー振るSE
	public cSoundUnitData SaberSlashSe
	{
		get
		{
			return m_saber_slash_se;
		}
	}
}
