/// <summary>
/// One treasure taken on a stage, area and level.
/// </summary>
public class valueDataList {
    // 定義場所
    private uint m_StageId;
    /// <summary>
    /// getValueData sets each of these fields from the key of the same name in a valueList entry,
    /// parsing the text with uint.Parse.
    /// </summary>
    private uint m_AreaId;
    private uint m_Level;
    private uint m_IsClear;
    private uint m_ValueId;

    // コンストラクタ
    public valueDataList() {
    }

    // プロパティ
    public uint stageId {
        get { return m_StageId; }
        set { m_StageId = value; }
    }

    public uint areaId {
        get { return m_AreaId; }
        set { m_AreaId = value; }
    }

    public uint level {
        get { return m_Level; }
        set { m_Level = value; }
    }

    /// <summary>
    /// isClear stays a uint rather than a bool, so the number the server sent is kept unchanged.
    /// </summary>
    public uint isClear {
        get { return m_IsClear; }
        set { m_IsClear = value; }
    }

    public uint valueId {
        get { return m_ValueId; }
        set { m_ValueId = value; }
    }
}
