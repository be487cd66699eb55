/*
 * A singleton MonoBehaviour that loads the login bonus CSV once and serves its rows, keyed by the
 * playing day written as a string. Awake keeps the first instance across scene loads and destroys
 * any duplicates, and the first Awake loads the table through initialize. It also carries the
 * PlayingDays and NextScene values, which other code sets for the login bonus scene to read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

public class LoginBonusDataManager : MonoBehaviour
{	
	const string DATA_PATH = "PlayingBonus/";
	
	private ushort m_playing_days = 0;
	
	private Encoding USE_ENCODE = Encoding.UTF8;
	
	/// <summary>
	/// There is one dictionary per table, and the size of 1 matches the single entry in CSV_NAME
	/// and eLBD.
	/// </summary>
	private Dictionary<string, LoginBonusData>[] m_bonus_list = new Dictionary<string, LoginBonusData>[1 ];

	public enum ELoginBonusDataTable
	{
		eLBD = 0,
		eNUM
	}

	string[] CSV_NAME = new string[] { "playing_bonus"};
	private string m_next_scene = string.Empty;
	
	public ushort PlayingDays{
		get{ return m_playing_days;}
		set{ m_playing_days = value;}
	}
	
	public string NextScene{
		get{ return m_next_scene; }
		set{ m_next_scene = value; }
	}
	
	// スクリプトのインスタンスを生成
	private static LoginBonusDataManager s_instance = null;
		
	void Awake()
	{
		
		if (s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);   // シーン切り替えでオブジェクトを破棄しない
		}
		else if (this != s_instance)
		{
			// The return skips initialize for the duplicate, so the data is never loaded twice.
			Destroy(gameObject);    // シーン切り替え時にオブジェクトを破棄する
			return;
		}
		
		 initialize();
	}
	
	public static LoginBonusDataManager GetInstance()
	{
		return s_instance;
	}
	
	public LoginBonusData GetBonusListEntity( ushort i_playing_days )
	{
		int table = (int)ELoginBonusDataTable.eLBD;
		LoginBonusData result; 		
        try
        {
			// This first check only logs. Execution still continues into the lookup below.
			if( m_bonus_list == null ){
				throw new Exception();
			}
        }
        catch( Exception e ){
			CustomDebug.Log("[LoginBonusDataManager::GetBonusListEntity()] Exception : m_bonus_list is null.");
        }
			
		try
		{
			// The key is the day as a decimal string, so day 3 looks up "3". A missing key, or a
			// table that LoadData never filled, is logged and gives null.
			if( m_bonus_list[ table ].TryGetValue( i_playing_days.ToString(), out result ) ){
				return result;
			}else{
				throw new Exception();
			}
		}
		catch( Exception e ){
			CustomDebug.Log("[LoginBonusDataManager::GetBonusListEntity()] Exception : i_playing_days->" + i_playing_days +" was not found.");
		}
		return null;
	}
	
	public Dictionary< string, LoginBonusData > GetItemList()
	{
		int table = (int)ELoginBonusDataTable.eLBD;
		try{
			if( m_bonus_list == null ){
				throw new Exception();
			}
		}
		catch{
			CustomDebug.Log("[LoginBonusDataManager::GetItemList()] Exception : m_bonus_list is null.");
		}
		// The dictionary is returned even after the null message is logged, and it is null if
		// LoadData has not run.
		return m_bonus_list[ table ];
	}
	
	public void LoadData()
	{	
		int data_count = 0;
		int t = 0;
		
		
		
		for( int i = 0; i < ( int )1; i++ ){
			// The dictionary is recreated on each call, so reloading replaces the rows instead of
			// merging them.
			m_bonus_list[i] = new Dictionary<string, LoginBonusData >();
		}
		
		ArrayList csv = CsvParser.ParseCsv( DATA_PATH + CSV_NAME[t], USE_ENCODE );		
		if( csv != null ){	
			data_count = csv.Count;			
			for (int i = 0; i < data_count; i++) {
				LoginBonusData bonus = new LoginBonusData();
				bonus.WriteData( (ArrayList)csv[i] );
				// Add throws if the CSV holds two rows for the same playing day.
				m_bonus_list[ t ].Add( bonus.m_playing_days.ToString() , bonus);
			}			
		}
	}
	
	/// <summary>
	/// Because the flag is static, the table loads once per application run, no matter which
	/// instance calls initialize.
	/// </summary>
	private static bool m_initialized = false;
	private bool initialize()
	{
		if( m_initialized ){
			return false;
		}
				
		LoadData();		
		m_initialized = true;
		
		return true;
	}
}
