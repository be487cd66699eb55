/*
 * Plain singleton, created eagerly and not a component, that loads news entries from one CSV
 * resource into a dictionary keyed by id. LoadNewsUserData must run before any lookup, since the
 * table stays null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;					// XML.

public class NewsUserDataManager
{
	// item data path.
	private const string NEWS_USER_DATA_PATH = "NewsUserData/";

	// News data category.
	public enum ENewsUserDataTable{
		eNEWS = 0,
		eNUM,
	}

	// Instance.
	private static NewsUserDataManager s_instance = new NewsUserDataManager();
	
	// News user data list.
	private Dictionary<string, NewsUserDataBase>[] m_news_user_list = new Dictionary<string, NewsUserDataBase>[ (int)ENewsUserDataTable.eNUM ];

	// Csv name.
	private string[] CSV_NAME = new string[]{
		"news_user_data",
	};
	
	// Constructor.
	private NewsUserDataManager()
	{
	}

	// public member method.
	public static NewsUserDataManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// library_type is fixed at 0, so the two checks always pass. An unloaded table or a null id
	/// throws inside the last try and is logged as not found. A missing key also gives null.
	/// </summary>
	public NewsUserDataBase GetNewsUserDataEntity( string i_news_user_id )
	{
		int library_type = 0;

		try{
			// Check m_news_user_list.
			if(m_news_user_list == null){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// exception.
			CustomDebug.Log ("[NewsUserDataManager::GetNewsUserDataEntity()] Exception : m_news_user_list is null.");
		}
		
		try{
			// Check library_type.
			if(library_type < 0 || (int)ENewsUserDataTable.eNUM <= library_type){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// exception.
			CustomDebug.Log ("[NewsUserDataManager::GetNewsUserDataEntity()] Exception : It is over the range of m_news_user_list.");
		}

		try{
			// Get i_news_user_id data.
			NewsUserDataBase library_data;
			if( m_news_user_list[library_type].TryGetValue( i_news_user_id, out library_data ) ){
				return library_data;
			}else{
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// exception.
			CustomDebug.Log ("[NewsUserDataManager::GetNewsUserDataEntity()] Exception : Such an i_news_user_id was not found.");
		}
		
		return null;
	}

	/// <summary>
	/// Before LoadNewsUserData runs, this returns null without throwing, as the array slot is still
	/// empty.
	/// </summary>
	public Dictionary<string, NewsUserDataBase> GetNewsUserList()
	{	
		int library_type = 0;

		try{
			// Check m_news_user_list.
			if(m_news_user_list == null){
				throw new System.Exception();
			}
		}
		catch{
			// exception.
			CustomDebug.Log ("[NewsUserDataManager::GetNewsUserList()] Exception : m_news_user_list is null.");
		}
		
		try{
			// Check library_type.
			if(library_type < 0 || (int)ENewsUserDataTable.eNUM <= library_type){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// exception.
			CustomDebug.Log ("[NewsUserDataManager::GetNewsUserList()] Exception : It is over the range of m_news_user_list.");
		}
		
		return m_news_user_list[library_type]; 
	}

	public void LoadNewsUserData()
	{
		// News data.
		int news_num = 0;
		ArrayList l_news_list;
		
		// Fresh dictionaries on each call, so a reload replaces the old entries.
		for( int j = 0; j < (int)ENewsUserDataTable.eNUM; j++ ){
			m_news_user_list[j] = new Dictionary<string, NewsUserDataBase>();
		}
		
		// Write news data.
		l_news_list = CsvParser.ParseCsv (NEWS_USER_DATA_PATH + CSV_NAME[(int)ENewsUserDataTable.eNEWS], System.Text.Encoding.UTF8);
		// A missing CSV leaves the table empty but non-null.
		if(l_news_list != null){
			news_num = l_news_list.Count;

			for(int i = 0; i < news_num; i++) {
				NewsUserDataBase entity = new NewsUserData();
				entity.WriteNewsUserData((ArrayList)l_news_list [i]);

				// A repeated id makes Add throw out of LoadNewsUserData, leaving the entries read
				// so far.
				m_news_user_list[(int)ENewsUserDataTable.eNEWS].Add( entity.m_id, entity );
			}
		}
	}
}
