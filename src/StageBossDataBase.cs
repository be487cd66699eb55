using System.Collections;

/// <summary>
/// ステージボスのマスターデータ (one row of StageBossData/stage_boss_data).
/// </summary>
public class StageBossDataBase
{
	public string m_id;			//!< ボスID ("BOS" + 3桁のステージ + 2桁の難易度、どちらも1から)
	public string m_name;		//!< 名前
	public string m_icon;		//!< アイコン
	public uint m_max_hp;		//!< 最大HP

	public StageBossDataBase()
	{
		m_id = string.Empty;
		m_name = string.Empty;
		m_icon = string.Empty;
		m_max_hp = 0;
	}

	/// <summary>
	/// Columns: id, name, icon, max hp.
	/// </summary>
	public void WriteStageBossData(ArrayList i_list)
	{
		m_id = (string)i_list[0];
		m_name = (string)i_list[1];
		m_icon = (string)i_list[2];
		m_max_hp = uint.Parse((string)i_list[3]);
	}
}
