using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 難易度ごとのステージデータ
/// </summary>
public class StageLevelData
{
	public int m_level;					//!< 難易度 (0から)
	public float m_qte_base_time;		//!< QTEの基礎時間

	public StageLevelData()
	{
		m_level = 0;
		m_qte_base_time = 0.0f;
	}

	/// <summary>
	/// Columns: scene name, level, qte base time.
	/// </summary>
	public void WriteStageLevelData(ArrayList i_list)
	{
		m_level = int.Parse((string)i_list[1]);
		m_qte_base_time = float.Parse((string)i_list[2], System.Globalization.CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// ステージ (scene) ごとのデータ
/// </summary>
public class StageData
{
	public string m_scene_name;			//!< シーン名 (Stage0101, Tuto0001, Raid0001 ...)
	private Dictionary<int, StageLevelData> m_level_list = new Dictionary<int, StageLevelData>();

	public StageData(string i_scene_name)
	{
		m_scene_name = i_scene_name;
	}

	public void AddLevelData(StageLevelData i_data)
	{
		m_level_list.Add(i_data.m_level, i_data);
	}

	/// <summary>
	/// Returns null when the scene has no row for the level.
	/// </summary>
	public StageLevelData GetLevelData(int i_level)
	{
		StageLevelData data;
		if (m_level_list.TryGetValue(i_level, out data))
		{
			return data;
		}
		return null;
	}
}

/// <summary>
/// Plain singleton holding the QTE time table (StageData/qte_time_table), one StageData per scene
/// name with a row per level; loaded by LoadQteTimeTable or by the first lookup.
/// </summary>
public class StageDataManager
{
	// リソースのパス
	private const string STAGE_DATA_PATH = "StageData/";

	// CSVの名前
	private const string CSV_NAME = "qte_time_table";

	// ステージ情報
	private Dictionary<string, StageData> m_stage_list = new Dictionary<string, StageData>();

	// 読み込み済みか
	private bool m_b_loaded = false;

	private static StageDataManager s_instance = new StageDataManager();

	private StageDataManager()
	{
	}

	// インスタンス取得
	public static StageDataManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Loads the table first if nothing has loaded it yet. Returns null when the scene is not in it.
	/// </summary>
	public StageData GetStageDataListEntity(string i_scene_name)
	{
		if (!m_b_loaded)
		{
			LoadQteTimeTable();
		}

		StageData data;
		if (i_scene_name != null && m_stage_list.TryGetValue(i_scene_name, out data))
		{
			return data;
		}
		CustomDebug.Log("[StageDataManager::GetStageDataListEntity()] i_scene_name->" + i_scene_name + " was not found.");
		return null;
	}

	// QTE時間テーブル読み込み
	public void LoadQteTimeTable()
	{
		// 読み直すたびに作り直す
		m_stage_list = new Dictionary<string, StageData>();

		ArrayList sheet_data = CsvParser.ParseCsv(STAGE_DATA_PATH + CSV_NAME, System.Text.Encoding.UTF8);
		if (sheet_data != null)
		{
			for (int i = 0; i < sheet_data.Count; i++)
			{
				ArrayList row = (ArrayList)sheet_data[i];
				string scene_name = (string)row[0];

				StageData stage;
				if (!m_stage_list.TryGetValue(scene_name, out stage))
				{
					stage = new StageData(scene_name);
					m_stage_list.Add(scene_name, stage);
				}

				StageLevelData level = new StageLevelData();
				level.WriteStageLevelData(row);
				stage.AddLevelData(level);
			}
			m_b_loaded = true;
		}
	}
}
