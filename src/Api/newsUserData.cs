/// <summary>
/// One news entry of getNewsUserList. InfomationId is the key of the NewsUserData master data.
/// (Kept in Api/: the compiler takes file paths case-blind, and src/NewsUserData.cs is the master
/// data row.)
/// </summary>
public class newsUserData {
    // 定義場所
    private string m_UniqueId;
    private string m_InfomationId;
    private string m_Url;
    private string m_Date;
    private int m_IsRead;
    private string m_Value0;
    private string m_Value1;
    private string m_Value2;

    // コンストラクタ
    public newsUserData() {
    }

    // プロパティ
    public string UniqueId {
        get { return m_UniqueId; }
        set { m_UniqueId = value; }
    }

    public string InfomationId {
        get { return m_InfomationId; }
        set { m_InfomationId = value; }
    }

    public string Url {
        get { return m_Url; }
        set { m_Url = value; }
    }

    public string Date {
        get { return m_Date; }
        set { m_Date = value; }
    }

    public int IsRead {
        get { return m_IsRead; }
        set { m_IsRead = value; }
    }

    public string Value0 {
        get { return m_Value0; }
        set { m_Value0 = value; }
    }

    public string Value1 {
        get { return m_Value1; }
        set { m_Value1 = value; }
    }

    public string Value2 {
        get { return m_Value2; }
        set { m_Value2 = value; }
    }
}
