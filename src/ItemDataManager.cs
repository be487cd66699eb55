/*
 * Loads item definitions from CSV resources into one dictionary per category, keyed by item id.
 * The first instance to wake becomes the static instance and survives scene loads; later ones
 * destroy their GameObject. The static m_initialized flag limits initialize to one load per run.
 * Lookups log every problem they find. GetItemListEntity returns null on any failure. GetItemList
 * can hand back a null table, or throw on an out-of-range id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;					// XML.

public class ItemDataManager : MonoBehaviour
{
	// Item data path.
	private const string ITEM_DATA_PATH = "ItemData/";

	// Item data category.
	public enum EItemDataTable{
		/// <summary>
		/// The values double as indices into m_item_list and CSV_NAME, and eNUM gives the count
		/// (7), so new categories must go before eNUM with a matching CSV name.
		/// </summary>
		eGUN = 0,
		eSWD = 1,
		eGRD = 2,
		eITM = 3,
		eTRS = 4,
		eGMY = 5,
		eBOX = 6,
		eNUM,
	}

	// Instance.
	private static ItemDataManager s_instance = null;

	// Initialize check.
	private static bool m_initialized = false;	

	// Encode.
	private System.Text.Encoding USE_ENCODE = System.Text.Encoding.UTF8;

	// Item data list.
	private Dictionary<string, ItemDataBase>[] m_item_list = new Dictionary<string, ItemDataBase>[ (int)EItemDataTable.eNUM ];

	// Csv name.
	private string[] CSV_NAME = new string[]{
		"item_data_gun",
		"item_data_swd",
		"item_data_grd",
		"item_data_itm",
		"item_data_trs",
		"item_data_gmy",
		"item_data_box",
	};
	
	/////////////////////////.
	// Monobehaviour method.
	/////////////////////////.
	void Awake()
	{
		// X[g̍쐬.
		if( s_instance == null )
		{
			// Only the first instance runs initialize; a duplicate returns before reaching it.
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
	public static ItemDataManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// The first two checks only log and fall through. An out-of-range id or a table not yet loaded
	/// makes the indexing below throw. That exception is caught and logged as not found, then null
	/// is returned. A null i_item_id also ends in null.
	/// </summary>
	public ItemDataBase GetItemListEntity( int i_table_id, string i_item_id )
	{
		CustomDebug.Log( "[ItemDataManager::GetItemListEntity()] i_item_id->" + i_item_id );

		try{
			// Check m_item_list.
			if( m_item_list == null ){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log ("[ItemDataManager::GetItemListEntity()] Exception : m_item_list is null.");
		}
		
		try{
			// Check i_table_id.
			if( i_table_id < 0 || (int)EItemDataTable.eNUM <= i_table_id ){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log ("[ItemDataManager::GetItemListEntity()] Exception : It is over the range of m_item_list.");
		}

		try{
			// Get i_item_id data.
			ItemDataBase library_data;
			if( m_item_list[i_table_id].TryGetValue( i_item_id, out library_data ) ){
				return library_data;
			}else{
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log( "[ItemDataManager::GetItemListEntity()] Exception : i_item_id->" + i_item_id + " was not found." );
		}
		return null;
	}

	/// <summary>
	/// Unlike GetItemListEntity, the final indexing is outside any try. An id of 7 or -1 throws to
	/// the caller, and a table never loaded comes back as null.
	/// </summary>
	public Dictionary<string, ItemDataBase> GetItemList( int i_table_id )
	{
		try{
			// Check m_item_list.
			if(m_item_list == null){
				throw new System.Exception();
			}
		}
		catch{
			// Exception.
			CustomDebug.Log ("[ItemDataManager::GetItemList()] Exception : m_item_list is null.");
		}
		
		try{
			// Check i_table_id.
			if( i_table_id < 0 || (int)EItemDataTable.eNUM <= i_table_id ){
				throw new System.Exception();
			}
		}
		catch( System.Exception ){
			// Exception.
			CustomDebug.Log ("[ItemDataManager::GetItemList()] Exception : It is over the range of m_item_list.");
		}
		
		return m_item_list[i_table_id]; 
	}

	// Load data.
	public void LoadItemData()
	{
		// Item data.
		int data_num = 0;
		ArrayList list;

		// Fresh dictionaries each call, so calling LoadItemData again replaces all tables instead
		// of merging.
		for( int j = 0; j < (int)EItemDataTable.eNUM; j++ ){
			m_item_list[j] = new Dictionary<string, ItemDataBase>();
		}
		
		// gun data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eGUN], USE_ENCODE);
		// A missing CSV leaves that category empty rather than failing.
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataGun();
				entity.WriteItemData((ArrayList)list [i]);
				
				// Dictionary.Add throws on a repeated id. That aborts the load, leaving later
				// categories empty.
				m_item_list[(int)EItemDataTable.eGUN].Add( entity.m_id, entity );
			}
		}
		
		// swd data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eSWD], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataSwd();
				entity.WriteItemData((ArrayList)list [i]);
				
				m_item_list[(int)EItemDataTable.eSWD].Add( entity.m_id, entity );
			}
		}

		// grd data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eGRD], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataGrd();
				entity.WriteItemData((ArrayList)list [i]);
				
				m_item_list[(int)EItemDataTable.eGRD].Add( entity.m_id, entity );
			}
		}
		
		// itm data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eITM], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataItm();
				entity.WriteItemData((ArrayList)list [i]);
				
				m_item_list[(int)EItemDataTable.eITM].Add( entity.m_id, entity );
			}
		}
		
		// trs data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eTRS], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataTrs();
				entity.WriteItemData((ArrayList)list [i]);
				
				m_item_list[(int)EItemDataTable.eTRS].Add( entity.m_id, entity );
			}
		}

		// box data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eBOX], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataBox();
				entity.WriteItemData((ArrayList)list [i]);
				
				m_item_list[(int)EItemDataTable.eBOX].Add( entity.m_id, entity );
			}
		}

		// gmy data.
		list = CsvParser.ParseCsv (ITEM_DATA_PATH + CSV_NAME[(int)EItemDataTable.eGMY], USE_ENCODE);
		if(list != null){
			data_num = list.Count;
			
			for(int i = 0; i < data_num; i++) {
				ItemDataBase entity = new ItemDataBox();
				entity.WriteItemData((ArrayList)list [i]);
				
				m_item_list[(int)EItemDataTable.eGMY].Add( entity.m_id, entity );
			}
		}
	}

	///////////////////.
	// Private method.
	///////////////////.
	// The initialize.
	private bool initialize()
	{
		// The flag is static, so once any instance has loaded, this returns false without
		// reloading.
		if( m_initialized ){
			return false;
		}

		// Load data.
		this.LoadItemData ();
		
		m_initialized = true;
		return true;
	}
}
