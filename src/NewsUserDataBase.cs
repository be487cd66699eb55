/*
 * Holds one news CSV row. Column 0 is the id, column 1 the URL unless it reads NONE (the URL then
 * stays empty), and column 2 is the title.
 */
using System.Collections;

public abstract class NewsUserDataBase
{
	// Item list.
	public string m_id;
	public string m_url;
	public string m_title;
	
	public NewsUserDataBase()
	{
		m_id = string.Empty;
		m_url = string.Empty;
		m_title = string.Empty;
	}

	// Write item data.
	public void WriteNewsUserData(ArrayList i_list)
	{
		m_id = (string)i_list[0];

		if(( string )i_list[1] != "NONE"){
			m_url = (string)i_list[1];
		}

		m_title = (string)i_list[2];
	}
}
