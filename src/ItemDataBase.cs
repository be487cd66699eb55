/*
 * Holds the fields shared by every item kind and fills them from a row of strings, taking each
 * field from the position its ItemID_Base value gives. Derived classes start their own enums at
 * ItemID_Base._Max and call base.WriteItemData before reading their extra columns. The
 * constructor's -1, empty and INFINITE_TIME values mark fields that have not been loaded.
 */
using UnityEngine;
using System.Collections;

public abstract class ItemDataBase {
	public int m_category;		//!< 種類
	public string m_id;		// アイテムＩＤ文字列
	public string m_name;		//!< 名前
	public long m_start_date;		//!< 仮眠期間開始日付
	public long m_end_date;		//!< 仮眠期間終了日付
	public int m_price_gm;		//!< ゴールド
	public int m_price_rm;		//!< レッドゲーム
	public int m_sell_price_gm;		//!< ゴールドを売る時の値段
	public int m_durability;		//!< 耐久
	public int m_effect_lasting_term;		//!< 効果の対抗期間
	public string m_explain;		//!< 説明文
	public string m_icon;		//!< アイコンのパス
	public string m_status;		//!< ステータス (文字列)

    //文字列。大きいアイテムの表示
    string[] STATUS_TEXT = { "", "Plus_1", "Plus_2", "Plus_3", "Plus_4", "Plus_5" };
    //文字列。明専用アイテム
    string[] STATUS_KAKERU_TEXT = { "", "", "kakeru_02", "kakeru_03", "kakeru_04", "kakeru_05", "kakeru_06", "kakeru_07", "kakeru_08", "kakeru_09", "kakeru_10" };

	public const long INFINITE_TIME = 999999999999;		//!< 無限大の期間を表すための数値

    //! アイテムのＩＤ文字列
    public enum ItemID_Base
    {
        Category,       //!< 種類
        Id,              //! IDの文字列
        Name,           //!< 名前
        StartDate,      //!< 期間開始日時
        EndDate,        //!< 期間終了日時
        PriceGM,        //!< ゴールドでの値段
        PriceRM,        //!< レッドゲームでの値段
        SellPriceGM,    //!< ゴールドで売った時の値段
        Durabiliry,     //!< 耐久
        EffectLastingTerm,  //!< 効果持続期間
        Explain,        //!< 説明文
        Icon,           //!< アイコン画像のパス
        Status,         //!< ステータス
        /// <summary>
        /// _Max equals the number of base columns, 13, and is the first index the derived enums
        /// use.
        /// </summary>
        _Max,
    }

    //！　コンストラクタ
    public ItemDataBase()
    {
        m_category = -1;
        m_id = "";
        m_name = "";
        m_start_date = INFINITE_TIME;
        m_end_date = INFINITE_TIME;
        m_price_gm = -1;
        m_price_rm = -1;
        m_sell_price_gm = -1;
        m_durability = -1;
        m_effect_lasting_term = -1;
        m_explain = "";
        m_icon = "";
        m_status = "";
    }
    
    //！　アイテムデータをセットする
    public virtual void WriteItemData(ArrayList i_list)
    {
        // Every entry must be a string. int.Parse and long.Parse throw on empty or non-numeric
        // text, so one bad cell stops the load partway, leaving earlier fields already
        // overwritten.
        m_category = int.Parse((string)i_list[(int)ItemID_Base.Category]);
        m_id = (string)i_list[(int)ItemID_Base.Id];
        m_name = (string)i_list[(int)ItemID_Base.Name];
        m_start_date = long.Parse((string)i_list[(int)ItemID_Base.StartDate]);
        m_end_date = long.Parse((string)i_list[(int)ItemID_Base.EndDate]);
        m_price_gm = int.Parse((string)i_list[(int)ItemID_Base.PriceGM]);
        m_price_rm = int.Parse((string)i_list[(int)ItemID_Base.PriceRM]);
        m_sell_price_gm = int.Parse((string)i_list[(int)ItemID_Base.SellPriceGM]);
        m_durability = int.Parse((string)i_list[(int)ItemID_Base.Durabiliry]);
        m_effect_lasting_term = int.Parse((string)i_list[(int)ItemID_Base.EffectLastingTerm]);
        m_explain = (string)i_list[(int)ItemID_Base.Explain];
        m_icon = (string)i_list[(int)ItemID_Base.Icon];
        
        //増えた文字列を分ける
        int strModel = int.Parse((string)i_list[(int)ItemID_Base.Status]);
        // Codes below 100 index STATUS_TEXT; codes from 100 up index STATUS_KAKERU_TEXT after
        // subtracting 100. Example: "3" gives "Plus_3" and "104" gives "kakeru_04". Codes outside
        // 0–5 and 100–110, negatives included, throw IndexOutOfRangeException.
        if (strModel<100)
        {
            m_status = STATUS_TEXT[strModel];
        }
        else
        {
        m_status = STATUS_KAKERU_TEXT[(strModel-100)];
        }
    }


}
