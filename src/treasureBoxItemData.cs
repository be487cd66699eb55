/// <summary>
/// Plain holder for the single item returned when a treasure is used: its type, id, count and an
/// unsigned IsNewItem value, all filled by useTreasure.getResponse from the reply's fields.
/// </summary>
public class treasureBoxItemData
{
    //----------------- プロパティ ---------------

    private uint m_ItemType;
    private string m_ItemId;
    private uint m_itemCount;
    private uint m_isNewItem;

    //----------------- メソッド ---------------

    public treasureBoxItemData()
    {
    }

    public uint ItemType {
        get { return m_ItemType; }
        set { m_ItemType = value; }
    }

    public string ItemId {
        get { return m_ItemId; }
        set { m_ItemId = value; }
    }

    public uint ItemCount {
        get { return m_itemCount; }
        set { m_itemCount = value; }
    }

    public uint IsNewItem {
        get { return m_isNewItem; }
        set { m_isNewItem = value; }
    }
}
