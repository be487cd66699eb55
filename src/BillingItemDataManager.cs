/*
 * Loads billing items from a CSV resource into a dictionary keyed by item ID and serves them
 * through one persistent instance. The first instance to wake becomes the static instance and
 * survives scene loads, while later copies destroy themselves and skip loading in Start. Start
 * runs one load, and later LoadBillingItemData calls reload only when reload is enabled. Rows
 * whose ID does not begin with the prefix are skipped, and only table index 0 is filled and read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 課金アイテムデータマネージャー
/// </summary>
public class BillingItemDataManager : MonoBehaviour
{
    // 定数

    private const string BILLING_ITEM_DATA_PATH = "BillingItemData/";	// 課金アイテムデータの格納されているパス

    // 定数

    public enum EBillingItemDataTable
    {                                // データテーブル指定インデックス
		eBIL = 0,								// Android:BIL (IOSの場合は0と0しか指定してません)

        eNUM                                    // 総数
    }

    // 変数

    private bool m_b_loaded;                    // ロード済みか
    /// <summary>
    /// There is one dictionary per table enum value, so the array holds a single entry because eBIL
    /// is the only table. Each entry stays null until a load creates it.
    /// </summary>
    Dictionary<string, BillingItemDataBase>[] m_billing_item_list
        = new Dictionary<string, BillingItemDataBase>[(int)EBillingItemDataTable.eNUM];           // 課金アイテムリスト
	
	/// <summary>
	/// The loader keeps only rows whose ID begins with this text at position 0.
	/// </summary>
	string ANDROID_ITEM_PREFIX_ID= "BIL0";
    
    // 体験版対応
	string[] CSV_NAME = new string[]{
		"billing_item_data"
	};


    /// <summary>
    /// 初期化
    /// </summary>
    static BillingItemDataManager s_instance = null;

    private void Awake()
    {

        // The static field is shared by every copy, so the first Awake claims it and marks its
        // object to persist across scene loads.
        if( s_instance == null ) {
            // 最初はここだよね

            s_instance = this;

            DontDestroyOnLoad( this.gameObject );

        } else {
            // 更新情報表示中に週替わり更新でBillingItemDataManager.prefabが
            // プールから生成された場合の対策

            if( (this != s_instance) ) {
                // 削除

                Destroy( this.gameObject );

                // The return skips any further setup in this copy. Start repeats the instance
                // check so that a copy which is not the static instance still never loads.
                return;
            }
        }
    }

    // Use this for initialization
    void Start()
    {

        // 更新情報表示中に週替わり更新でBillingItemDataManager.prefabが
        // プールから生成された場合の対策

        if( this != s_instance ) {
            // Copies that are not the static instance never touch the CSV.
            return;
        }

        LoadBillingItemData();
    }

    /// <summary>
    /// インスタンス取得関数
    /// </summary>
    /// <returns>インスタンス</returns>
    public static BillingItemDataManager GetInstance()
    {
        return s_instance;
    }

    /// <summary>
    /// 課金アイテムデータを取得する
    /// </summary>
    /// <param name="i_billing_item_id">取得したい課金アイテムのID</param>
    /// <returns>アイテム情報</returns>
    public BillingItemDataBase GetBillingItemData( string i_billing_item_id )
    {
        // The table index is fixed at 0, so only the eBIL dictionary is searched.
        int i_idx = 0;

        try {
            if( m_billing_item_list == null ) {
                throw new Exception();
            }
        } catch( Exception ) {
            CustomDebug.Log( "BillingItemDataManager [BillingItemDataManager::GetBillingItemData()] Exception : m_billing_item_list is null." );
        }

        try {
            if( i_idx < 0 || i_idx >= m_billing_item_list.Length ) {
                throw new Exception();
            }
        } catch( Exception ) {
            CustomDebug.Log( "BillingItemDataManager [BillingItemDataManager::GetBillingItemData()] Exception : It is over the range of m_billing_item_list." );
        }

        try {
            BillingItemDataBase p_tmp = null;
            // Every failure is caught and logged, including a null array, a null entry before
            // loading, a null ID and an unknown ID. The method therefore ends in a null return
            // rather than an exception, and callers must check for null.
            if( m_billing_item_list[i_idx].TryGetValue( i_billing_item_id, out p_tmp ) ) {
                return p_tmp;
            } else {
                throw new Exception();
            }
        } catch( Exception ) {
            CustomDebug.Log( "BillingItemDataManager [BillingItemDataManager::GetBillingItemData()] Exception : Such an i_billing_item_id was not found." );
        }
        return null;
    }

    /// <summary>
    /// 課金アイテムリストを取得
    /// </summary>
    /// <returns>課金アイテムリスト</returns>
    public System.Collections.Generic.Dictionary<string, BillingItemDataBase> GetBillingItemList()
    {
        int i_idx = 0;

        try {
            if( m_billing_item_list == null ) {
                throw new Exception();
            }
        } catch {
            CustomDebug.Log( "BillingItemDataManager [BillingItemDataManager::GetBillingItemList()] Exception : m_billing_item_list is null." );
        }

        try {
            if( i_idx < 0 || i_idx >= m_billing_item_list.Length ) {
                throw new Exception();
            }
        } catch( Exception ) {
            CustomDebug.Log( "BillingItemDataManager [BillingItemDataManager::GetBillingItemData()] Exception : It is over the range of m_billing_item_list." );
        }

        // Before the first load this entry is still null, so the caller receives null.
        return m_billing_item_list[i_idx];
    }

    /// <summary>
    /// 課金アイテムデータロード
    /// </summary>
    public void LoadBillingItemData()
    {
        LoadBillingItemData( false );       // 2回目以降は読み込みしなくてよい
    }

    /// <summary>
    /// 課金アイテムデータロード
    /// </summary>
    /// <param name="i_b_enable_reload">リロード可能か</param>
    public void LoadBillingItemData( bool i_b_enable_reload )
    {
        // ロード済みLIST全てがクリアされてる場合予め作成したLISTに対して02回目以降の初期化を処理スキップして読み込みしない制御を無くす
        if( !i_b_enable_reload && m_b_loaded ) {
            // Without reload permission, a completed load is kept unchanged.
            return;
        }

        int i_length = 0;

        for( int i = 0 ; i < m_billing_item_list.Length ; i++) {
            // The dictionaries are recreated on every load that reaches this point. A reload
            // therefore discards earlier items even when the CSV then fails to parse.
            m_billing_item_list[i] = new Dictionary<string, BillingItemDataBase>();
        }

        ArrayList p_array_list = CsvParser.ParseCsv( BILLING_ITEM_DATA_PATH + CSV_NAME[0], Encoding.UTF8 );

        // A null parse result leaves empty dictionaries and m_b_loaded unchanged. If no load has
        // succeeded yet, the next call tries again.
        if( p_array_list != null ) {
            i_length = p_array_list.Count;
            for( int i = 0 ; i < i_length ; i++ ) {
                BillingItemDataBase data = new BillingItemData();
                data.WriteBillingItemData( (ArrayList)p_array_list[i] );

                // IndexOf returns 0 only when the ID starts with the prefix. An ID that holds the
                // prefix later on gives a positive index and is skipped, as does an ID without it,
                // which gives -1.
                if( data.m_id.IndexOf( ANDROID_ITEM_PREFIX_ID ) != 0 ) {
                    continue;
                }
                // A repeated ID makes Add throw, which ends the load before m_b_loaded is set.
                m_billing_item_list[(int)EBillingItemDataTable.eBIL].Add( data.m_id, data );        // Android用のデータテーブルに
            }

            m_b_loaded = true;
        }
    }

}
