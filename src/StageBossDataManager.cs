using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plain singleton holding the stage boss table, keyed by boss id; loaded by LoadStageBossData or
/// by the first lookup.
/// </summary>
public class StageBossDataManager
{
	// リソースのパス
	private const string STAGE_BOSS_DATA_PATH = "StageBossData/";

	// CSVの名前
	private const string CSV_NAME = "stage_boss_data";

	// ボスIDの接頭語
	private const string BOSS_ID_PREFIX = "BOS";

	// ステージボス情報
	private Dictionary<string, StageBossDataBase> m_stage_boss_list = new Dictionary<string, StageBossDataBase>();

	// 読み込み済みか
	private bool m_b_loaded = false;

	private static StageBossDataManager s_instance = new StageBossDataManager();

	private StageBossDataManager()
	{
	}

	// インスタンス取得
	public static StageBossDataManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// The boss id of a stage and level, both zero-based: stage 0, level 1 gives "BOS00102"
	/// (MainMenuSceneController reads the stage from characters 3-5 and the level from 6-7).
	/// </summary>
	public static string GetStageBossID(int i_stage, int i_level)
	{
		return BOSS_ID_PREFIX + (i_stage + 1).ToString("D3") + (i_level + 1).ToString("D2");
	}

	/// <summary>
	/// Loads the table first if nothing has loaded it yet. Returns null when the id is not in it.
	/// </summary>
	public StageBossDataBase GetStageBossListEntity(string i_boss_id)
	{
		if (!m_b_loaded)
		{
			LoadStageBossData();
		}

		StageBossDataBase data;
		if (i_boss_id != null && m_stage_boss_list.TryGetValue(i_boss_id, out data))
		{
			return data;
		}
		CustomDebug.Log("[StageBossDataManager::GetStageBossListEntity()] i_boss_id->" + i_boss_id + " was not found.");
		return null;
	}

	public StageBossDataBase GetStageBossListEntity(int i_stage, int i_level)
	{
		return GetStageBossListEntity(GetStageBossID(i_stage, i_level));
	}

	// データ読み込み
	public void LoadStageBossData()
	{
		// 読み直すたびに作り直す
		m_stage_boss_list = new Dictionary<string, StageBossDataBase>();

		ArrayList sheet_data = CsvParser.ParseCsv(STAGE_BOSS_DATA_PATH + CSV_NAME, System.Text.Encoding.UTF8);
		if (sheet_data != null)
		{
			for (int i = 0; i < sheet_data.Count; i++)
			{
				StageBossDataBase data = new StageBossDataBase();
				data.WriteStageBossData((ArrayList)sheet_data[i]);
				m_stage_boss_list.Add(data.m_id, data);
			}
			m_b_loaded = true;
		}
	}
}
