/// <summary>
/// One present of getPresentList: its items and whether it was received.
/// </summary>
public class presentList {
    // 定義場所
    private uint m_PresentId;
    private string m_PresentType;
    private string m_ReceiptDate;
    /// <summary>
    /// This is stored as an int rather than a bool, and the property returns whatever number was
    /// set, unchanged.
    /// </summary>
    private int m_IsReceived;
    /// <summary>
    /// The count is held apart from itemList and neither setter changes the other, so itemListCount
    /// matches itemList.Length only if the code filling this object sets both.
    /// </summary>
    private uint m_ItemListCount;
    private itemDataList[] m_ItemList;

    // コンストラクタ
    public presentList() {
    }

    // プロパティ
    public uint presentId {
        get { return m_PresentId; }
        set { m_PresentId = value; }
    }

    public string presentType {
        get { return m_PresentType; }
        set { m_PresentType = value; }
    }

    public string receiptDate {
        get { return m_ReceiptDate; }
        set { m_ReceiptDate = value; }
    }

    public int isReceived {
        get { return m_IsReceived; }
        set { m_IsReceived = value; }
    }

    public uint itemListCount {
        get { return m_ItemListCount; }
        set { m_ItemListCount = value; }
    }

    public itemDataList[] itemList {
        get { return m_ItemList; }
        set { m_ItemList = value; }
    }
}
