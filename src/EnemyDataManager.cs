/*
 * Loads enemy records from CSV files into static per-table dictionaries and answers lookups from
 * them, through a Unity component that keeps a single instance. Awake keeps the first instance
 * across scene loads, destroys any later copy, and then calls Initialize. Initialize uses a static
 * flag so that loading runs once. LoadEnemyData builds a dictionary for each table, parses its CSV
 * with CsvParser, and stores one subclass object per row keyed by m_id. GetEnemyListEntity and
 * GetEnemyList then read those tables, logging through CustomDebug when input is bad.
 */
using System;
using System.Text;					// Encoding
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵データ管理クラス
/// </summary>
public class EnemyDataManager : MonoBehaviour
{
	/// <summary>
	/// Each value indexes both CSV_NAME and m_enemy_list, and eNUM (9) sizes both arrays. A new
	/// table needs an entry before eNUM, a file name at the same position, and its own load block
	/// in LoadEnemyData.
	/// </summary>
	public enum EEnemyDataTable{
		eSKSW = 0,
		eSKGN,
		eSKSLD,
		eSKTW,
		eSKDN,
		eSKMS,
		eSKMR,
		eBAT,
		eCHPT,
		eNUM
	};							// 敵データテーブル

	// CSVの格納ディレクトリ
	private const string ENEMY_DATA_PATH = "EnemyData/utf8/";

	// 敵データのCSV名
	private string[] CSV_NAME = new string[(int)EEnemyDataTable.eNUM] {
		"enemy_data_sksw",
		"enemy_data_skgn",
		"enemy_data_sksld",
		"enemy_data_sktw",
		"enemy_data_skdn",
		"enemy_data_skms",
		"enemy_data_skmr",
		"enemy_data_bat",
		"enemy_data_chpt",
	};

	// 自分自身の参照
	static EnemyDataManager s_instance = null;

	// 敵データリスト
	static Dictionary<string, EnemyDataBase>[] m_enemy_list = new Dictionary<string, EnemyDataBase>[(int)EEnemyDataTable.eNUM];

	// 初期化フラグ
	static bool m_is_initialize = false;

	/// <summary>
	/// 初期化フラグのセッター、ゲッター
	/// </summary>
	public bool IsInitialize{
		// The backing field is static, so every instance reads and writes the same flag.
		get { return m_is_initialize; }
		private set { m_is_initialize = value; }
	}

	/// <summary>
	/// Awake()
	/// </summary>
	void Awake(){
		// Only the first instance to wake registers itself and survives scene changes. A later
		// copy is destroyed and returns early, so it never calls Initialize.
		if( s_instance == null ){
			// アタッチされているかどうか
			s_instance = this;
			DontDestroyOnLoad( gameObject );
		}else if( this != s_instance ){
			// Destroyされているか
			Destroy( gameObject );
			return;
		}

		Initialize();
	}

	/// <summary>
	/// GetInstance()
	/// インスタンスの取得
	/// </summary>
	/// <returns>EnemyDataManager のインスタンス</returns>
	public static EnemyDataManager GetInstance(){
		return s_instance;
	}

	/// <summary>
	/// Initialize()
	/// 初期化
	/// </summary>
	public void Initialize(){
		// 初期化済みの場合はスキップ
		if( m_is_initialize ){
			return;
		}
		// The flag is set before loading starts. If loading throws partway, later calls still skip
		// it, and the tables stay as far as they got.
		m_is_initialize = true;
		
		InitializeData();
	}
	
	/// <summary>
	/// InitializeData()
	/// データの初期化
	/// </summary>
	public void InitializeData(){
		// 敵データのロード
		LoadEnemyData();
	}
	
	/// <summary>
	/// GetEnemyListEntity()
	/// 敵のテーブルデータの実体参照の取得
	/// </summary>
	/// <param name="i_table_id">敵テーブルを指定するID</param>
	/// <param name="i_enemy_id">敵テーブル内のデータを検索する主キー</param>
	/// <returns>敵データ、見つからない場合は null</returns>
	public EnemyDataBase GetEnemyListEntity(int i_table_id, string i_enemy_id){
		// エネミーリストが取れているかチェック
		try {
			// Each of these checks only logs. Execution always continues to the next step.
			if( m_enemy_list == null ){
				throw new Exception();
			}
		}
		catch(Exception){
			CustomDebug.Log("[EnemyDataManager::GetEnemyListEntity()] Exception : m_enemy_list is null.");
		}

		// テーブルIDが使用可能な範囲かチェック
		try {
			// Valid ids are 0 to 8. For id 9 this logs, then indexing below throws
			// IndexOutOfRangeException, which the last catch also handles. The same catch turns a
			// null i_enemy_id or a table that was never built into a null return.
			if( i_table_id < 0 || (int)EEnemyDataTable.eNUM <= i_table_id ){
				throw new Exception();
			}
		}
		catch(Exception){
			CustomDebug.Log("[EnemyDataManager::GetEnemyListEntity()] Exception : It is over the range of m_enemy_list.");
		}

		// 主キーで検索し、存在するなら実体参照を返す
		try {
			EnemyDataBase data;
			if( m_enemy_list[i_table_id].TryGetValue(i_enemy_id, out data)){
				return data;
			}else{
				// Throwing here sends a missing key to the same logging as other failures.
				// Example: table 0 with an unknown id logs three lines and returns null.
				throw new Exception();
			}
		}
		catch(Exception){
			CustomDebug.Log("[EnemyDataManager::GetEnemyListEntity()] Exception : Such an i_enemy_id was not found.");
			CustomDebug.Log("i_enemy_id = " + i_enemy_id);
			CustomDebug.Log("i_table_id = " + i_table_id);
		}
		return null;
	}

	/// <summary>
	/// GetEnemyList()
	/// 敵テーブルの参照取得
	/// </summary>
	/// <param name="i_table_id">敵テーブルを指定するID</param>
	/// <returns>敵テーブルへの参照</returns>
	public Dictionary<string, EnemyDataBase> GetEnemyList(int i_table_id){
		try {
			if( m_enemy_list == null ){
				throw new Exception();
			}
		}
		catch{
			CustomDebug.Log("[EnemyDataManager::GetEnemyList()] Exception : m_enemy_list is null.");
		}

		try {
			if( i_table_id < 0 || (int)EEnemyDataTable.eNUM <= i_table_id ){
				throw new Exception();
			}
		}
		catch(Exception){
			CustomDebug.Log("[EnemyDataManager::GetEnemyList()] Exception : It is over the range of m_enemy_list.");
		}
		// Unlike GetEnemyListEntity, this indexing is outside any try, so an out-of-range id still
		// throws to the caller after the log. The caller gets the live dictionary, so any change
		// to it is seen by every later lookup.
		return m_enemy_list[i_table_id];
	}

	/// <summary>
	/// LoadEnemyData()
	/// 敵データの読み込み
	/// </summary>
	public void LoadEnemyData(){
		
		// Reused by every block below to hold that table's row count.
		int line_num = 0;
		
		// テーブルの生成
		for(int i=0; i<(int)EEnemyDataTable.eNUM; i++){
			// New dictionaries replace any earlier ones, so calling this again drops old records
			// before rereading every file.
			m_enemy_list[i] = new Dictionary<string, EnemyDataBase>();
		}

		// SKSWのロード
		ArrayList enemy_data_sksw_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKSW], Encoding.UTF8);
		// The path joins directory and name, for example "EnemyData/utf8/enemy_data_sksw". A null
		// result from ParseCsv leaves this table empty.
		if(enemy_data_sksw_list != null){
			line_num = enemy_data_sksw_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSksw();
				data.WriteEnemyData(enemy_data_sksw_list[i] as ArrayList);
				// Add throws ArgumentException when two rows give the same m_id. That exception
				// leaves LoadEnemyData, so this table keeps the rows added before it and every
				// later table stays empty.
				m_enemy_list[(int)EEnemyDataTable.eSKSW].Add(data.m_id, data);
			}
		}
		
		// SKGNのロード
		ArrayList enemy_data_skgn_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKGN], Encoding.UTF8);
		// Each block repeats the same parse, create, fill and add steps with its own subclass.
		// Because the blocks run in enum order, a failure in one block leaves every later table
		// empty.
		if(enemy_data_skgn_list != null){
			line_num = enemy_data_skgn_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSkgn();
				data.WriteEnemyData(enemy_data_skgn_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eSKGN].Add(data.m_id, data);
			}
		}
		
		// SKSLDのロード
		ArrayList enemy_data_sksld_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKSLD], Encoding.UTF8);
		if(enemy_data_sksld_list != null){
			line_num = enemy_data_sksld_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSksld();
				data.WriteEnemyData(enemy_data_sksld_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eSKSLD].Add(data.m_id, data);
			}
		}
		
		// SKTWのロード
		ArrayList enemy_data_sktw_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKTW], Encoding.UTF8);
		if(enemy_data_sktw_list != null){
			line_num = enemy_data_sktw_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSktw();
				data.WriteEnemyData(enemy_data_sktw_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eSKTW].Add(data.m_id, data);
			}
		}
		
		// SKDNのロード
		ArrayList enemy_data_skdn_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKDN], Encoding.UTF8);
		if(enemy_data_skdn_list != null){
			line_num = enemy_data_skdn_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSkdn();
				data.WriteEnemyData(enemy_data_skdn_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eSKDN].Add(data.m_id, data);
			}
		}
		
		// SKMSのロード
		ArrayList enemy_data_skms_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKMS], Encoding.UTF8);
		if(enemy_data_skms_list != null){
			line_num = enemy_data_skms_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSkms();
				data.WriteEnemyData(enemy_data_skms_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eSKMS].Add(data.m_id, data);
			}
		}
		
		// SKMRのロード
		ArrayList enemy_data_skmr_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eSKMR], Encoding.UTF8);
		if(enemy_data_skmr_list != null){
			line_num = enemy_data_skmr_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataSkmr();
				data.WriteEnemyData(enemy_data_skmr_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eSKMR].Add(data.m_id, data);
			}
		}
		
		// BATのロード
		ArrayList enemy_data_bat_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eBAT], Encoding.UTF8);
		if(enemy_data_bat_list != null){
			line_num = enemy_data_bat_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataBat();
				data.WriteEnemyData(enemy_data_bat_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eBAT].Add(data.m_id, data);
			}
		}
		
		// CHPTのロード
		ArrayList enemy_data_chpt_list = CsvParser.ParseCsv(ENEMY_DATA_PATH + CSV_NAME[(int)EEnemyDataTable.eCHPT], Encoding.UTF8);
		// This is the last table in enum order, so nothing later depends on it loading.
		if(enemy_data_chpt_list != null){
			line_num = enemy_data_chpt_list.Count;
			for(int i=0; i<line_num; i++){
				EnemyDataBase data = new EnemyDataChpt();
				data.WriteEnemyData(enemy_data_chpt_list[i] as ArrayList);
				m_enemy_list[(int)EEnemyDataTable.eCHPT].Add(data.m_id, data);
			}
		}
	}
}
