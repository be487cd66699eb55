/// <summary>
/// Plain holder of one item's type, id and count with lowercase property names. An array of these
/// is what the batch add-item call sends under itemList.
/// </summary>
public class itemDataList {
    // 定義場所
    private uint m_ItemType;
    private string m_ItemId;
    private ushort m_ItemCount;

    // コンストラクタ
    public itemDataList() {
    }

    // プロパティ
    public uint itemType {
        get { return m_ItemType; }
        set { m_ItemType = value; }
    }

    public string itemId {
        get { return m_ItemId; }
        set { m_ItemId = value; }
    }

    public ushort itemCount {
        get { return m_ItemCount; }
        set { m_ItemCount = value; }
    }
}
