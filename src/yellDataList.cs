/// <summary>
/// One stage boss that a guild member met and can be cheered on (yell).
/// </summary>
public class yellDataList {
    // 定義場所
    private uint m_YellState;
    private uint m_UniqueBossId;
    private string m_UserName;
    private string m_BossId;
    private string m_AdventDate;

    // コンストラクタ
    public yellDataList() {
    }

    // プロパティ
    public uint YellState {
        get { return m_YellState; }
        set { m_YellState = value; }
    }

    public uint UniqueBossId {
        get { return m_UniqueBossId; }
        set { m_UniqueBossId = value; }
    }

    public string UserName {
        get { return m_UserName; }
        set { m_UserName = value; }
    }

    public string BossId {
        get { return m_BossId; }
        set { m_BossId = value; }
    }

    public string AdventDate {
        get { return m_AdventDate; }
        set { m_AdventDate = value; }
    }
}
