/*
 * Loads quest definitions into a scene-persistent singleton. Awake keeps the first instance and
 * destroys any later copy. Start on that instance parses the CSV at QuestData/quest_data with
 * CsvParser and turns each row into a QuestData. Each QuestData is stored by ID in the dictionary
 * slot for eQUE. GetQuestData looks up a quest by ID and returns null when the ID is missing.
 * Callers should wait until Start has run; before that, the dictionary slots are unset.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class QuestDataManager : MonoBehaviour
{
	// 外部データテーブルの種類
	public enum EQuestDataTable : int
	{
		/// <summary>
		/// eQUE is index 0 in the table arrays; eNUM is the table count, 1, used to size them.
		/// </summary>
		eQUE,

		// 数値カウント用
		eNUM
	}
	//-----

	// クエスト目標の種類
	public enum eTarget : int
	{
		ENEMY = 0,	// 普通の敵
		SKELETON,	// スケルトン
		FLYING,		//空飛ぶ火の玉
		TREASURE,	//宝箱
		QTE, 		//QTE落下地点
		BARREL,		//樽
		NUM,		//数
	}
	//-----

	// リソースのパス
	private const string QUEST_DATA_PATH = "QuestData/";
	//-----

	// CSVの名前
	private string[] CSV_NAME = new string[(int)EQuestDataTable.eNUM]
	{
		"quest_data"
	};
	//-----

	bool m_b_loaded;

	// クエスト情報
	private Dictionary<string, QuestDataBase>[] m_quest_list = new Dictionary<string, QuestDataBase>[(int)EQuestDataTable.eNUM];
	//-----

	private static QuestDataManager s_instance = null;

	private void Awake() {

		// インスタンスを保存
		if( s_instance == null ) {
			// The first instance is stored and survives scene loads; later copies are destroyed in
			// the branch below.
			s_instance = this;
			DontDestroyOnLoad( gameObject );
		}else
		if( this != s_instance ) {
			Destroy( this.gameObject );
			return;
		}
	}
	//-----

	private void Start() {
		// 二重で作られていたら、以降の処理はスルー
		if(this != s_instance) {
			// A duplicate whose Destroy is still pending still gets Start, so this check stops it
			// from loading data.
			return;
		}
		
		this.LoadQuestData();	// 最初にクエストの読み込みが行われる
	}
	//-----
	
	// インスタンス取得
	public static QuestDataManager GetInstance()
	{
		return s_instance;
	}
	//-----

	// クエストリストの取得
	public Dictionary<string, QuestDataBase> GetQuestList()
	{
		// Always 0 here, so the range check below never triggers.
		const int index = (int)EQuestDataTable.eQUE;	// 添え字

		try {
			if (m_quest_list == null) {
				throw new System.Exception();
			}
		}
		catch (System.Exception) {
			CustomDebug.Log("[QuestDataManager::GetQuestList()] Exception : m_quest_list is null.");
		}
		
		try { 
			if (index < 0 || (int)EQuestDataTable.eNUM <= index) {
				throw new System.Exception();
			}
		}
		catch (System.Exception) {
			CustomDebug.Log("[QuestDataManager::GetQuestList()] Exception : It is over the range of m_quest_list.");
		}

		// Returns null if LoadQuestData has not created the dictionaries yet.
		return this.m_quest_list[index];
	}
	//-----

	// クエストデータ取得
	public QuestDataBase GetQuestData(string i_quest_id)
	{
		Dictionary<string, QuestDataBase> quest_list = this.GetQuestList();	// クエスト対象リスト

		// 対象のテーブルから、クエストIDの内容を取る
		try {
			QuestDataBase data;
			// An unknown ID is logged and falls through to return null.
			if (quest_list.TryGetValue( i_quest_id, out data)) {
				return data;
			}
			else {
				throw new System.Exception();
			}
		}
		catch (System.Exception) {
			CustomDebug.Log("[QuestDataManager::GetQuestData()] Exception : Such an i_quest_id was not found.");
		}

		return null;
	}
	//-----
	
	// データ一括読み込み
	public void LoadQuestData()
	{
		// m_b_loaded is set only when parsing returned data, so after a null parse a later call
		// rebuilds the dictionaries and tries again.
		if( this.m_b_loaded ) {
			return;
		}
		
		int list_size = 0;
		
		// テーブル配列のインスタンスを作る
		for( int i = 0; i < (int)EQuestDataTable.eNUM; ++i ) {
			this.m_quest_list[i] = new Dictionary<string, QuestDataBase>();
		}
		
		// 本体
		ArrayList sheet_data = CsvParser.ParseCsv( QUEST_DATA_PATH + CSV_NAME[(int)EQuestDataTable.eQUE], Encoding.UTF8 );
		if( sheet_data != null ) {

			list_size = sheet_data.Count;

			// 本体
			for( int data_count = 0; data_count < list_size; ++data_count ) {
				QuestDataBase data = new QuestData();
				data.WriteQuestData( (ArrayList)sheet_data[data_count] );
				// Dictionary.Add throws if two rows share the same ID.
				this.m_quest_list[(int)EQuestDataTable.eQUE].Add(data.m_id, data);
			}

			this.m_b_loaded = true;
		}
	}
	//-----
	
}
