using UnityEngine;
using System.Reflection;

/// <summary>
/// Plays the sound effects. Each eSound is the field m_&lt;name&gt;_se of the *SoundData components
/// (SoundDataBase) in the scene, on this object or elsewhere; the first of them that has a clip is
/// played on this sound's own AudioSource. Lives on the manager object like the other managers.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum eSound
	{
		SWORD_STAB_SMALL = 0,
		AHOY,
		CANCEL,
		OK,
		CLEAR_FANFARE,
		BOSS_HIGH_SPEED_MOVE,
		SKELETON_ROAR,
		BOSS_WALK,
		BOSS_LAND_RUMBLE,
		BOSS_ARM_SWING,
		SABER_BOOMERANG,
		SABER_SLASH,
		GET_REWARD_SMALL,
		GET_REWARD_LARGE,
		TREASURE_OPEN,
		BUY,
		HUGE_FLAP,
		QUETZALCOATL_ROAR,
		NOSE_DIVING,
		ROCK_COLLAPSE,
		QTE_START,
		NEW_RECORD,
		SKELETON_BROKEN,
		GOLEM_ROAR,
		ROCK_STRIKE,
		ROCK_ATTACK,
		CUT_IN,
		DAMAGE_SMALL,
		DAMAGE_LARGE,
		BOOMERANG_REPEL,
		SHIELD_REPEL,
		GLASS_BREAK,
		SKELETON_ROAR_RAID_BOSS,
		ALARM,
		RAID_BOSS_SUBJUGATION_FANFARE,
		EXPLOSION_LARGE,
		CHANGE_WEAPON,
		NUM				// 数 (also "no sound")
	}

	// instance
	private static SoundManager s_instance = null;

	// 再生用AudioSource(SEごと)
	private AudioSource[] m_source = new AudioSource[(int)eSound.NUM];

	void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != s_instance)
		{
			Destroy(gameObject);
			return;
		}
	}

	public static SoundManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// SE再生
	/// </summary>
	public void PlaySe(eSound i_sound)
	{
		PlaySe(i_sound, false);
	}

	/// <summary>
	/// SE再生(ループ指定). A sound with no clip in the scene plays nothing.
	/// </summary>
	public void PlaySe(eSound i_sound, bool i_loop)
	{
		SoundDataBase.cSoundUnitData data = GetSoundData(i_sound);
		if (data == null)
		{
			return;
		}

		AudioSource source = m_source[(int)i_sound];
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			m_source[(int)i_sound] = source;
		}
		source.clip = data.clip;
		source.priority = data.priority;
		source.volume = data.volume;
		// The effect volume of the sound settings applies once it is saved, as BgmManager does for BGM.
		if (PlayerPrefs.GetInt("LoginCount") == 1)
		{
			source.volume = data.volume * PlayerPrefs.GetFloat("EffectVolume");
		}
		source.loop = i_loop;
		source.Play();
	}

	/// <summary>
	/// SE停止
	/// </summary>
	public void StopSe(eSound i_sound)
	{
		AudioSource source = m_source[(int)i_sound];
		if (source != null)
		{
			source.Stop();
		}
	}

	/// <summary>
	/// SE再生中か
	/// </summary>
	public bool IsSePlaying(eSound i_sound)
	{
		AudioSource source = m_source[(int)i_sound];
		return (source != null && source.isPlaying);
	}

	// m_<name>_se of the first SoundDataBase in the scene that holds a clip for it
	private SoundDataBase.cSoundUnitData GetSoundData(eSound i_sound)
	{
		string field_name = "m_" + i_sound.ToString().ToLower() + "_se";
		foreach (SoundDataBase sound_data in FindObjectsOfType(typeof(SoundDataBase)))
		{
			FieldInfo field = sound_data.GetType().GetField(field_name);
			if (field == null)
			{
				continue;
			}
			SoundDataBase.cSoundUnitData data = field.GetValue(sound_data) as SoundDataBase.cSoundUnitData;
			if (data != null && data.clip != null)
			{
				return data;
			}
		}
		return null;
	}
}
