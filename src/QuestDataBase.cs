/*
 * Holds one quest row, with empty or zero defaults until WriteQuestData fills it from CSV columns
 * 0 to 3: ID, target type, target count and title.
 */
using System.Collections;

public abstract class QuestDataBase
{
	public string m_id;			//!< クエストID
	public uint m_target_type;	//!< クエストの達成タイプ
	public uint m_target_count;	//!< クエストの達成条件の個数
	public string m_title;		//!< クエストの表記
	
	// コンストラクタ
	public QuestDataBase()
	{
		this.m_id = string.Empty;
		this.m_target_type = 0;
		this.m_target_count = 0;
		this.m_title = string.Empty;
	}
	//-----

	public void WriteQuestData( ArrayList i_list )
	{
		this.m_id = (string)i_list[0];
		// uint.Parse throws on empty, negative or non-numeric cells.
		this.m_target_type = uint.Parse((string)i_list[1]);
		this.m_target_count = uint.Parse((string)i_list[2]);
		this.m_title = (string)i_list[3];
	}
}
