/// <summary>
/// An item in use (battle support item) and the seconds it has left.
/// </summary>
public class usingItemData {
    // 定義場所
    private uint m_ItemType;
    private string m_ItemId;
    private uint m_RestUsingSeconds;

    // コンストラクタ
    public usingItemData() {
    }

    // プロパティ
    public uint ItemType {
        get { return m_ItemType; }
        set { m_ItemType = value; }
    }

    public string ItemId {
        get { return m_ItemId; }
        set { m_ItemId = value; }
    }

    public uint RestUsingSeconds {
        get { return m_RestUsingSeconds; }
        set { m_RestUsingSeconds = value; }
    }
}
