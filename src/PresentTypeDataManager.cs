/*
 * Loads present types from a UTF-8 CSV table and serves them by id from a single shared manager.
 * Each CSV row becomes a PresentTypeData, with "NONE" in a message column meaning an empty
 * message, stored in a dictionary keyed by its id. Lookups log a message and return null when
 * something is missing, instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレゼントタイプデータ
/// </summary>
public class PresentTypeData : PresentTypeDataBase
{
	//コンストラクタ
	public PresentTypeData() : base()
	{
		
	}
}

/// <summary>
/// プレゼントタイプデータ基底
/// </summary>
public abstract class PresentTypeDataBase
{
	//データ
	public string m_id;
	public string m_message_1st;
	public string m_message_2nd;
	public string m_title;
	
	//コンストラクタ
	public PresentTypeDataBase()
	{
		m_id = string.Empty;
		m_message_1st = string.Empty;
		m_message_2nd = string.Empty;
		m_title = string.Empty;
	}
	
	//書込み
	public void WritePresentTypeData(ArrayList i_list)
	{
		//格納
		m_id = (string)i_list[0];
		// Columns are id, first message, second message and title in that order, and each row
		// needs at least four entries; a message of "NONE" leaves the field as an empty string.
		if( (string)i_list[1] != "NONE" ) {
			m_message_1st = (string)i_list[1];
		}
		if( (string)i_list[2] != "NONE" ) {
			m_message_2nd = (string)i_list[2];
		}
		m_title = (string)i_list[3];
	}
} // PresentTypeDataBase

public class PresentTypeDataManager
{
	//プレゼントデータのcsvテーブル一覧
	public enum EPresentTypeDataTable
	{
		ePRE, //プレゼントタイプデータ
		
		eNUM // テーブルの総数
	}
	
	//csvデータのパス
	private const string PRESENT_TYPE_DATA_PATH = "PresentTypeData/";
	
	//プレゼントテーブルデータのリスト
	private Dictionary<string, PresentTypeDataBase>[] m_present_type_list = new Dictionary<string, PresentTypeDataBase>[(int)EPresentTypeDataTable.eNUM];
	
	//エントリー名一覧
	private string[] CSV_NAME = {"present_type_data"};

	//シングルトン管理
	private PresentTypeDataManager() {										//外部からのインスタンス生成を制限する為、コンストラクタをprivateに定義する
	}
	/// <summary>
	/// Created as soon as the class is first used; LoadPresentTypeData must still run before any
	/// lookups.
	/// </summary>
	private static PresentTypeDataManager s_instance = new PresentTypeDataManager();	//シングルトンなインスタンスのプロパティを定義する
	
	//プレゼントタイプデータマネージャ参照を返す
	public static PresentTypeDataManager GetInstance()
	{
		return s_instance;
	}
	
	//i_present_type_idが一致しているプレゼントタイプデータクラスを返す
	public PresentTypeDataBase GetPresentTypeDataEntity(string i_present_type_id)
	{
		int nEntityIndex = (int)EPresentTypeDataTable.ePRE;
		
		try
		{
			// These checks only log; the lookup below still runs afterwards.
			if(m_present_type_list == null)
			{
				throw (new System.Exception());
			}
		}
		
		//プレゼントタイプデータリストがあるかどうかチェック
		catch(System.Exception)
		{
			CustomDebug.Log("[PresentTypeDataManager::GetPresentTypeDataEntity()] Exception : m_present_type_list is null.");
		}
		
		try
		{
			if(nEntityIndex < 0 || (int)EPresentTypeDataTable.eNUM <= nEntityIndex)
			{
				throw (new System.Exception());
			}
		}
		
		//プレゼントタイプデータの範囲チェック
		catch(System.Exception)
		{
			CustomDebug.Log("[PresentTypeDataManager::GetPresentTypeDataEntity()] Exception : It is over the range of m_present_type_list.");
		}
		
		//該当するプレゼントタイプデータが無ければエラー
		try
		{
			PresentTypeDataBase present_type;
			// Before LoadPresentTypeData the table entry is null and this throws; the catch below
			// treats that like an unknown id and the method returns null.
			if( m_present_type_list[nEntityIndex].TryGetValue(i_present_type_id, out present_type) )
			{
				return present_type;
			}
			else
			{
				throw (new System.Exception());
			}
		}
		
		catch(System.Exception)
		{
			CustomDebug.Log("[PresentTypeDataManager::GetPresentTypeDataEntity()] Exception : Such an i_present_type_id was not found.");
		}
		
		return null;
	}
	
	//プレゼントタイプデータリストを返す
	public Dictionary<string, PresentTypeDataBase> GetPresentTypeList()
	{
		int nEntityIndex = (int)EPresentTypeDataTable.ePRE;
		
		try
		{
			if(m_present_type_list == null)
			{
				throw (new System.Exception());
			}
		}
		
		catch
		{
			CustomDebug.Log("[PresentTypeDataManager::GetPresentTypeList()] Exception : m_present_type_list is null.");
		}
		
		try
		{
			if(nEntityIndex < 0 || (int)EPresentTypeDataTable.eNUM <= nEntityIndex)
			{
				throw (new System.Exception());
			}
		}
		
		catch(System.Exception)
		{
			CustomDebug.Log("[PresentTypeDataManager::GetPresentTypeList()] Exception : It is over the range of m_present_type_list.");
		}
		
		// Returns the stored dictionary itself, not a copy, or null if LoadPresentTypeData has not
		// run yet.
		return m_present_type_list[nEntityIndex];
	}

	//プレゼントタイプデータファイルの読み込み
	public void LoadPresentTypeData()
	{
		int nMaxPresentTypeReadNumber = 0;	//プレゼントタイプの読み込み数
		ArrayList paramList;				//取得したパラメータを格納するリスト
		
		//プレゼントタイプリストの初期化と格納数取得
		for(int table_count = 0; table_count < (int)EPresentTypeDataTable.eNUM; table_count++)
		{
			// Reloading replaces each table with a new dictionary, discarding earlier entries.
			m_present_type_list[table_count] = new Dictionary<string, PresentTypeDataBase>();		
		}
		
		//アイテムファイル読込
		paramList = CsvParser.ParseCsv(PRESENT_TYPE_DATA_PATH + CSV_NAME[(int)EPresentTypeDataTable.ePRE], System.Text.Encoding.UTF8);		
		// If the CSV cannot be parsed, the table stays empty.
		if(paramList != null)
		{
			nMaxPresentTypeReadNumber = paramList.Count;
			for(int i = 0; i < nMaxPresentTypeReadNumber; i++)
			{
				//プレゼントタイプデータクラスを生成し、データを書き込み
				PresentTypeDataBase present_type_data = new PresentTypeData();
				// Each row must be an ArrayList. Dictionary.Add throws on a repeated id, which
				// stops loading of the remaining rows.
				present_type_data.WritePresentTypeData((ArrayList)paramList[i]);
				
				//プレゼント一覧テーブルに格納
				m_present_type_list[(int)EPresentTypeDataTable.ePRE].Add(present_type_data.m_id, present_type_data);		
			}
		}
	}
}
