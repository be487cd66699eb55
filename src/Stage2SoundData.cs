/*
 * Holds the stage 2 sound entries for the roar, beam charge, beam and slash cues. They are set on
 * the component, and each is returned unchanged by a read-only property named after its field.
 */
using UnityEngine;

// ステージ2サウンドデータ
public class Stage2SoundData : SoundDataBase
{
	//-------------------------------------------------
		
	public cSoundUnitData m_durahan_roar_se;			// デュラハンの咆哮SE
	public cSoundUnitData m_beam_charge_se;				// ビームチャージSE
	public cSoundUnitData m_beam_se;					// ビームSE
	public cSoundUnitData m_durahan_slash_se;			// デュラハン振るSE
	//-------------------------------------------------

	//-------------------------------------------------
	// デュラハンの咆哮SE
	public cSoundUnitData DurahanRoarSe
	{
		// The fields are public as well, so these getters reflect any direct assignment.
		get
		{
			return m_durahan_roar_se;
		}
	}
	// ビームチャージSE
	public cSoundUnitData BeamChargeSe
	{
		get
		{
			return m_beam_charge_se;
		}
	}
	// ビームSE
	public cSoundUnitData BeamSe
	{
		get
		{
			return m_beam_se;
		}
	}
	// デュラハン振るSE
	public cSoundUnitData DurahanSlashSe
	{
		get
		{
			return m_durahan_slash_se;
		}
	}
}
