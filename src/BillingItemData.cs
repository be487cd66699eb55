/*
 * Holds one billing item's ID, name, granted game currency, price, product ID and description. The
 * abstract base supplies the fields and a loader that fills them from a parsed CSV row, and
 * BillingItemData adds nothing to it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 課金アイテム情報（1アイテム情報）
/// </summary>
public class BillingItemData : BillingItemDataBase
{
}

/// <summary>
/// 課金アイテム情報ベース
/// </summary>
public abstract class BillingItemDataBase
{
    public string m_id;                                           // アイテムID
    public string m_item_name;                                    // アイテム名
    public uint m_game_money;                                     // 付与課金通貨
    public uint m_selling_price;                                  // 販売価格
    public string m_product_id;                                   // プロダクトID
    public string m_explain;                                      // 説明文

    /// <summary>
    /// Empty strings and zero amounts keep every field non-null until a row is written.
    /// </summary>
    public BillingItemDataBase() {
		m_id = string.Empty;
		m_item_name = string.Empty;
		m_game_money = 0;
		m_selling_price = 0;
		m_product_id = string.Empty;
		m_explain = string.Empty;
	}
	
	/// <summary>
	/// ArrayList情報をメンバに設定する
	/// </summary>
	/// <param name="i_list">ArrayList情報</param>
	public void WriteBillingItemData(ArrayList i_list) {
		// The row must have at least six elements, in this column order, each a string. A shorter
		// row makes the indexer throw, and a non-string element makes the cast throw.
		m_id = (string)i_list[0];
		m_item_name = (string)i_list[1];
		// Columns 2 and 3 must hold unsigned integer text. uint.Parse throws on other text, on
		// negatives and on values above uint.MaxValue.
		m_game_money =  uint.Parse((string)i_list[2]);
		m_selling_price = uint.Parse((string)i_list[3]);
		m_product_id = (string)i_list[4];
		m_explain = (string)i_list[5];
	}
	
}
