/*
 * Holds one item-set row of a CSV. The constructor fills placeholder values, and WriteItemSetData
 * overwrites each field from the row's string columns, whose positions are the ItemSetID_Base
 * ordinals 0 to 13. Numeric cells go through Int32 or Int64 parsing, so a non-numeric cell throws
 * FormatException. A row with fewer than 14 columns throws when indexed.
 */
using System.Collections;

public abstract class ItemSetDataBase
{
	/// <summary>
	/// Each ordinal is a CSV column index; _Max equals the column count, 14.
	/// </summary>
	public enum ItemSetID_Base{
		Category = 0,											// 分類.
		Id,														// ID.
		Name,													// 名称.
		StartDate,												// 登場開始時期.
		EndDate,												// 登場終了時期.
		PriceGM,												// 値段(GM).
		PriceRM,												// 値段(RM).
		SellPriceGM,											// 売却額(GM).
		Explain,												// 説明文.
		Icon,													// アイコン.
		Status,													// ステータス.
		DispCategory,											// 表示する場所.
		SetId,													// セットID.
		ItemCount,												// アイテムセットの個数.
		
		_Max,													// MAX number.
	};

	// 再販しない商品の場合にUnixTimeのステータス値に入れる.
	// Note : Unix問題:現在は計算を簡単にするために
	//        値を不正な値の30000年にしています(internet=992127600)
	public const long INFINITE_TIME = 999999999999;

	// Item list.
	public int m_category;
	public string m_item_id;
	public string m_name;
	public long m_start_date;
	public long m_end_date;
	public int m_price_gm;
	public int m_price_rm;
	public int m_sell_price_gm;
	public string m_explain;
	public string m_icon;
	public string m_status;

	public int m_disp_category;					// Shop表示：分類.
												// 0なら未分類・1以上は"VERY_GOOD!"、2が"VERY_COOL!"、3が"VERY_WOW!"分類.
												// 4が"CAMPAIGN!"、5が"NEW!"分類、6が"SALE!"分類、7が"PRESENT!"分類、
	public string m_set_id;						// 例1.1.1/1.1.2/1.1.3/1.1.4とかんじ.
	public int m_item_count;
	
	// 接頭語を_をつけないで書くこと.
	private string[] STATUS_TEXT = {
		string.Empty,
		"Plus_1", "Plus_2", "Plus_3", "Plus_4", "Plus_5"
	};

	// 接頭語を__をつけないで書くこと.
	private string[] STATUS_KAKERU_TEXT = {
		string.Empty, string.Empty,
		"kakeru_02", "kakeru_03", "kakeru_04", "kakeru_05", "kakeru_06",
		"kakeru_07", "kakeru_08", "kakeru_09", "kakeru_10"
	};
	
	/// <summary>
	/// Prices and category start at -1 so an unparsed record is distinguishable; m_disp_category
	/// keeps the int default 0.
	/// </summary>
	public ItemSetDataBase()
	{
		m_category = -1;
		m_item_id = string.Empty;
		m_name = string.Empty;
		m_start_date = ItemSetDataBase.INFINITE_TIME;
		m_end_date = ItemSetDataBase.INFINITE_TIME;
		m_price_gm = -1;
		m_price_rm = -1;
		m_sell_price_gm = -1;
		m_explain = string.Empty;
		m_icon = string.Empty;
		m_status = string.Empty;
		m_category = -1;
		m_set_id = string.Empty;
		m_item_count = 0;
	}

	// Write item data.
	public virtual void WriteItemSetData(ArrayList i_list)
	{
		m_category = System.Int32.Parse( (string)i_list[ (int)ItemSetID_Base.Category ] );
		m_item_id = (string)i_list[ (int)ItemSetID_Base.Id ];
		m_name = (string)i_list[ (int)ItemSetID_Base.Name ];
		m_start_date = System.Int64.Parse( (string)i_list[ (int)ItemSetID_Base.StartDate ] );
		m_end_date = System.Int64.Parse( (string)i_list[ (int)ItemSetID_Base.EndDate ] );
		m_price_gm = System.Int32.Parse( (string)i_list[ (int)ItemSetID_Base.PriceGM ] );
		m_price_rm = System.Int32.Parse( (string)i_list[ (int)ItemSetID_Base.PriceRM ] );
		m_sell_price_gm = System.Int32.Parse( (string)i_list[ (int)ItemSetID_Base.SellPriceGM ] );
		m_explain = (string)i_list[ (int)ItemSetID_Base.Explain ];
		m_icon = (string)i_list[ (int)ItemSetID_Base.Icon ];

		// A status below 100 picks from STATUS_TEXT and 100 or more from STATUS_KAKERU_TEXT. For
		// example, 3 gives "Plus_3" and 105 gives index 5, "kakeru_05". Values past 5, from 111
		// up, or negative throw IndexOutOfRangeException.
		int status = System.Int32.Parse( (string)i_list[ (int)ItemSetID_Base.Status ] );
		if( status < 100 ){
			m_status = this.STATUS_TEXT[status];
		}else{
			m_status = this.STATUS_KAKERU_TEXT[status - 100];
		}

		m_disp_category = System.Int32.Parse( ( string )i_list[ ( int )ItemSetID_Base.DispCategory ] );
		// This column becomes the dictionary key in ItemSetDataManager, so it must be unique per
		// row.
		m_set_id = (string)i_list[ (int)ItemSetID_Base.SetId ];
		m_item_count = System.Int32.Parse( ( string )i_list[ ( int )ItemSetID_Base.ItemCount ] );
	}
}
