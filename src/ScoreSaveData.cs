using System;

/// <summary>
/// スコアセーブデータ (UserID/pirates_scr.dat): the result of the last stage, saved by
/// SaveDataManager.SaveScore before the result scene and deleted once the result is sent.
/// </summary>
[Serializable]
public class ScoreSaveData
{
	//ユーザ情報
	public uint guildId;
	//ステージ共通
	public uint stageId;
	public uint areaId;
	public uint level;
	public uint clearTime;
	public uint clearTimeServer;
	public uint BombUseCount;
	public int HelperUseCount;
	public string HelperID = string.Empty;

	//獲得アイテム
	public uint winGM;
	public uint winExp;
	public uint winGuildPoint;
	public uint winTreasureGold;
	public uint winTreasureSilver;
	public uint winTreasureCopper;
	public uint winKeyGold;
	public uint winKeySilver;
	public uint winKeyCopper;
	public uint winTreasureMap;
	//合計スコア
	public uint total_score;
	//ボス
	public int boss_hp;
	public int boss_max;
	public int boss_first;

	public bool is_raid_boss;
	public equipData equip_data;
	public AchievementDataManager.AchievementData achieve_data;

	//ステージボス・レイドボス
	public string stage_boss_battle_id = string.Empty;
	public int stage_boss_battle_stage;
	public float stage_boss_battle_time;
	public uint battle_raid_boss_id;
	public uint battle_raid_boss_max_hp;
}
