/*
 * Holds the sound entries shared by all stages: weapon shots in small and large variants, hits,
 * breaks, boss movement, alerts, cut-in, QTE start, reload, empty gun, weapon change and two
 * novelty guns. Each field is a cSoundUnitData set on the component, so each cue carries its own
 * clip, priority and volume. Every property simply returns its field. Because the fields are
 * public too, code can read or replace an entry directly, and a property read returns whatever was
 * last assigned.
 */
using UnityEngine;

// ステージ汎用サウンドデータ
public class StageCommonSoundData : SoundDataBase
{
	//-------------------------------------------------
	
	public cSoundUnitData m_gun_small_se;				// 銃SE小
	/// <summary>
	/// Small and large variants are separate entries, so each size can use its own clip, priority
	/// and volume.
	/// </summary>
	public cSoundUnitData m_gun_large_se;				// 銃SE大
	public cSoundUnitData m_assault_rifle_small_se;		// アサルトライフルSE小
	public cSoundUnitData m_assault_rifle_large_se;		// アサルトライフルSE大
	public cSoundUnitData m_shot_gun_small_se;			// ショットガンSE小
	public cSoundUnitData m_shot_gun_large_se;			// ショットガンSE大
	public cSoundUnitData m_sword_stab_small_se;		// 突き刺し音SE小
	/// <summary>
	/// Only a large explosion entry is defined; there is no small one.
	/// </summary>
	public cSoundUnitData m_explosion_large_se;			// 爆発音SE大
	public cSoundUnitData m_damage_small_se;			// 被弾音SE小
	public cSoundUnitData m_damage_large_se;			// 被弾音SE大
	public cSoundUnitData m_skeleton_broken_se;			// 骨砕けるSE
	public cSoundUnitData m_shield_repel_se;			// シールド弾くSE
	public cSoundUnitData m_flying_death_se;			// 飛行体死亡SE
	public cSoundUnitData m_glass_break_se;				// ガラス割れるSE
	/// <summary>
	/// The boss movement and landing entries are shared here rather than kept on a per-stage
	/// component.
	/// </summary>
	public cSoundUnitData m_boss_walk_se;				// ボス歩くSE
	public cSoundUnitData m_boss_arm_swing_se;			// ボス腕振るSE
	public cSoundUnitData m_boss_land_rumble_se;		// ボス着地啜りSE
	public cSoundUnitData m_boss_high_speed_move_se;	// ボス高機動移動SE
	/// <summary>
	/// The raid boss fanfare is kept with the stage sounds, separate from the clear fanfare on
	/// MenuCommonSoundData.
	/// </summary>
	public cSoundUnitData m_raid_boss_subjugation_fanfare_se;	// レイドボス討伐ファンファーレSE
	public cSoundUnitData m_alarm_se;					// 警告SE
	public cSoundUnitData m_cut_in_se;					// カットインSE
	public cSoundUnitData m_qte_start_se;				// QTE開始SE
	/// <summary>
	/// Reload, empty gun and weapon change are separate entries from the shot sounds, so each can
	/// be tuned alone.
	/// </summary>
	public cSoundUnitData m_reload_se;					// リロードSE
	public cSoundUnitData m_bullet_empty_se;			// 弾無しSE
	public cSoundUnitData m_change_weapon_se;			// 武器変更SE
	public cSoundUnitData m_chick_gun_se;				// チキンガン
	public cSoundUnitData m_snowball_gun_se;			// 雪玉ガン
	//-------------------------------------------------

	//-------------------------------------------------
	// 銃SE小
	public cSoundUnitData GunSmallSe
	{
		// Each getter below returns its field as it is, with no fallback when an entry has no
		// clip.
		get
		{
			return m_gun_small_se;
		}
	}
	// 銃SE大
	public cSoundUnitData GunLargeSe
	{
		get
		{
			return m_gun_large_se;
		}
	}
	// アサルトライフルSE小
	public cSoundUnitData AssaultRifleSmallSe
	{
		get
		{
			return m_assault_rifle_small_se;
		}
	}
	// アサルトライフルSE大
	public cSoundUnitData AssaultRifleLargeSe
	{
		get
		{
			return m_assault_rifle_large_se;
		}
	}
	// ショットガンSE小
	public cSoundUnitData ShotGunSmallSe
	{
		get
		{
			return m_shot_gun_small_se;
		}
	}
	// ショットガンSE大
	public cSoundUnitData ShotGunLargeSe
	{
		get
		{
			return m_shot_gun_large_se;
		}
	}
	// 突き刺し音SE小
	public cSoundUnitData SwordStabSmallSe
	{
		get
		{
			return m_sword_stab_small_se;
		}
	}
	// 爆発音SE大
	public cSoundUnitData ExplosionLargeSe
	{
		get
		{
			return m_explosion_large_se;
		}
	}
	// 被弾音SE小
	public cSoundUnitData DamageSmallSe
	{
		get
		{
			return m_damage_small_se;
		}
	}
	// 被弾音SE大
	public cSoundUnitData DamageLargeSe
	{
		get
		{
			return m_damage_large_se;
		}
	}
	// 骨砕けるSE
	public cSoundUnitData SkeletonBrokenSe
	{
		get
		{
			return m_skeleton_broken_se;
		}
	}
	// シールド弾くSE
	public cSoundUnitData ShieldRepelSe
	{
		get
		{
			return m_shield_repel_se;
		}
	}
	// 飛行体死亡SE
	public cSoundUnitData FlyingDeathSe
	{
		get
		{
			return m_flying_death_se;
		}
	}
	// ガラスパリンSE
	public cSoundUnitData GlassBreakSe
	{
		get
		{
			return m_glass_break_se;
		}
	}
	// ボス歩くSE
	public cSoundUnitData BossWalkSe
	{
		get
		{
			return m_boss_walk_se;
		}
	}
	// ボス腕振るSE
	public cSoundUnitData BossArmSwingSe
	{
		get
		{
			return m_boss_arm_swing_se;
		}
	}
	// ボス着地啜りSE
	public cSoundUnitData BossLandRumbleSe
	{
		get
		{
			return m_boss_land_rumble_se;
		}
	}
	// ボス高機動移動SE
	public cSoundUnitData BossHighSpeedMoveSe
	{
		get
		{
			return m_boss_high_speed_move_se;
		}
	}
	// レイドボス討伐ファンファーレSE
	public cSoundUnitData RaidBossSubjugationFanfareSe
	{
		get
		{
			return m_raid_boss_subjugation_fanfare_se;
		}
	}
	// 警告SE
	public cSoundUnitData AlarmSe
	{
		get
		{
			return m_alarm_se;
		}
	}
	// カットインSE
	public cSoundUnitData CutInSe
	{
		get
		{
			return m_cut_in_se;
		}
	}
	// QTE開始SE
	public cSoundUnitData QteStartSe
	{
		get
		{
			return m_qte_start_se;
		}
	}
	// リロードSE
	public cSoundUnitData ReloadSe
	{
		get
		{
			return m_reload_se;
		}
	}
	// 弾無しSE
	public cSoundUnitData BulletEmptySe
	{
		get
		{
			return m_bullet_empty_se;
		}
	}
	// 武器変更SE
	public cSoundUnitData ChangeWeaponSe
	{
		get
		{
			return m_change_weapon_se;
		}
	}
	// チキン銃SE
	public cSoundUnitData ChickGunSe
	{
		get
		{
			// The property name ChickGunSe matches the field m_chick_gun_se.
			return m_chick_gun_se;
		}
	}
	// 雪玉ガンSE
	public cSoundUnitData SnowballGunSe
	{
		get
		{
			return m_snowball_gun_se;
		}
	}
}
