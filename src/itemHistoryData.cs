/// <summary>
/// Plain holder of a single item id, filled from each itemList entry by the item history fetches.
/// </summary>
public class itemHistoryData
{
    //--------------------- プロパティ ---------------------

    private string m_ItemId;

    //--------------------- メソッド ---------------------

    public itemHistoryData()
    {
    }

    public string ItemId {
        get { return m_ItemId; }
        set { m_ItemId = value; }
    }
}
