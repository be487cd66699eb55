/*
 * Holds the stage 4 sound entries for rock collapse, golem roar, rock attack and rock strike. They
 * are set on the component, and each is returned unchanged by a read-only property named after its
 * field.
 */
using UnityEngine;

// ステージ4サウンドデータ
public class Stage4SoundData : SoundDataBase
{
	//-------------------------------------------------
	public cSoundUnitData m_rock_collapse_se;			// 岩崩れるSE
	public cSoundUnitData m_golem_roar_se;				// ゴーレムの咆哮SE
	public cSoundUnitData m_rock_attack_se;				// 岩攻撃SE
	public cSoundUnitData m_rock_strike_se;				// 岩打撃SE
	//-------------------------------------------------

	//-------------------------------------------------
	// 岩崩れるSE
	public cSoundUnitData RockCollapseSe
	{
		// The fields are public as well, so these getters reflect any direct assignment.
		get
		{
			return m_rock_collapse_se;
		}
	}
	// ゴーレムの咆哮SE
	public cSoundUnitData GolemRoarSe
	{
		get
		{
			return m_golem_roar_se;
		}
	}
	// 岩攻撃SE
	public cSoundUnitData RockAttackSe
	{
		get
		{
			return m_rock_attack_se;
		}
	}
	// 岩打撃SE
	public cSoundUnitData RockStrikeSe
	{
		get
		{
			return m_rock_strike_se;
		}
	}
}
