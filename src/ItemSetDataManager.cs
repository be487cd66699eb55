/*
 * Loads item sets from one CSV resource into a dictionary keyed by set id. The component that
 * wakes first becomes the static instance and persists across scenes; later duplicates destroy
 * their GameObject. The static m_initialized flag allows one load per run. Lookups log the
 * problems they detect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;					// XML.

public class ItemSetDataManager : MonoBehaviour
{
	// Item data path.
	private const string ITEM_DATA_PATH = "ItemData/";

	// Item data category.
	public enum EItemSetDataTable{
		/// <summary>
		/// Indexes m_item_list and CSV_NAME; eNUM, the count, is 1.
		/// </summary>
		eSET = 0,
		eNUM,
	}

	// Instance.
	private static ItemSetDataManager s_instance = null;

	// Initialize check.
	private static bool m_initialized = false;	

	// Encode.
	private System.Text.Encoding USE_ENCODE = System.Text.Encoding.UTF8;

	// Item data list.
	private Dictionary<string, ItemSetDataBase>[] m_item_list = new Dictionary<string, ItemSetDataBase>[ (int)EItemSetDataTable.eNUM ];

	// Csv name.
	private string[] CSV_NAME = new string[]{
		"item_set_data",
	};
	
	/////////////////////////.
	// Monobehaviour method.
	/////////////////////////.
	void Awake()
	{
		// X[g̍쐬.
		if( s_instance == null )
		{
			// Only this first instance reaches initialize; a duplicate returns first.
			s_instance = this;						// Ngւ̎QƂ.
			DontDestroyOnLoad( this.gameObject );	// "DontDestroyOnLoad" Ŗj΂Ȃ悤ɂ.
		}
		else if( this != s_instance )
		{
			Destroy( this.gameObject );
			return;
		}

		// The initialize.
		initialize();
	}

	// public member method.
	public static ItemSetDataManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// The first two checks log but do not stop execution. Any id other than 0 makes the lookup
	/// throw. That exception is caught, logged as not found, and null is returned, as for a missing
	/// key or a null id.
	/// </summary>
	public ItemSetDataBase GetItemSetListEntity( int i_table_id, string i_item_id )
	{
		CustomDebug.Log( "[ItemSetDataManager::GetItemSetListEntity()] i_item_id->" + i_item_id );

		try{
			// Check m_item_list.
			if( m_item_list == null ){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log ("[ItemSetDataManager::GetItemSetListEntity()] Exception : m_item_list is null.");
		}
		
		try{
			// Check i_table_id.
			if( i_table_id < 0 || (int)EItemSetDataTable.eNUM <= i_table_id ){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log ("[ItemSetDataManager::GetItemSetListEntity()] Exception : It is over the range of m_item_list.");
		}

		try{
			// Get i_item_id data.
			ItemSetDataBase library_data;
			if( m_item_list[i_table_id].TryGetValue( i_item_id, out library_data ) ){
				return library_data;
			}else{
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log( "[ItemSetDataManager::GetItemSetListEntity()] Exception : i_item_id->" + i_item_id + " was not found." );
		}
		return null;
	}

	/// <summary>
	/// The final indexing is unguarded, so an id other than 0 throws to the caller. Before loading,
	/// the result is null.
	/// </summary>
	public Dictionary<string, ItemSetDataBase> GetItemSetList( int i_table_id )
	{
		try{
			// Check m_item_list.
			if(m_item_list == null){
				throw new System.Exception();
			}
		}
		catch{
			// Exception.
			CustomDebug.Log ("[ItemSetDataManager::GetItemSetList()] Exception : m_item_list is null.");
		}
		
		try{
			// Check i_table_id.
			if( i_table_id < 0 || (int)EItemSetDataTable.eNUM <= i_table_id ){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log ("[ItemSetDataManager::GetItemSetList()] Exception : It is over the range of m_item_list.");
		}
		
		return m_item_list[i_table_id]; 
	}

	// Load data.
	public void LoadItemSetData()
	{
		// Item set data.
		int data_num = 0;
		ArrayList list;

		// Rebuilt on each call, so reloading discards earlier entries.
		for( int j = 0; j < (int)EItemSetDataTable.eNUM; j++ ){
			m_item_list[j] = new Dictionary<string, ItemSetDataBase>();
		}
		
		// set data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemSetDataTable.eSET], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemSetDataBase entity = new ItemSetData();
				entity.WriteItemSetData((ArrayList)list [i]);
				
				// Keyed by m_set_id, not m_item_id. A repeated set id makes Add throw and aborts
				// the load.
				m_item_list[(int)EItemSetDataTable.eSET].Add( entity.m_set_id, entity );
			}
		}
	}

	///////////////////.
	// Private method.
	///////////////////.
	// The initialize.
	private bool initialize()
	{
		// Static flag, so no instance loads twice in one run.
		if( m_initialized ){
			return false;
		}

		// Load data.
		this.LoadItemSetData ();
		
		m_initialized = true;
		return true;
	}
}
