/// <summary>
/// The profile figures of getProfileUserData.
/// </summary>
public class profileUserData {
    // 定義場所
    private string m_GuildName;
    private uint m_TotalPlayTime;

    // コンストラクタ
    public profileUserData() {
    }

    // プロパティ
    public string guildName {
        get { return m_GuildName; }
        set { m_GuildName = value; }
    }

    public uint totalPlayTime {
        get { return m_TotalPlayTime; }
        set { m_TotalPlayTime = value; }
    }
}
