using System.Collections.Generic;

/// <summary>
/// Treasures taken per stage (getValueData): valueCount entries in valueDataList.
/// </summary>
public class valueData {
    // 定義場所
    private uint m_ValueCount;
    private List<valueDataList> m_ValueDataList;

    // コンストラクタ
    public valueData() {
    }

    // プロパティ
    public uint valueCount {
        get { return m_ValueCount; }
        set { m_ValueCount = value; }
    }

    public List<valueDataList> valueDataList {
        get { return m_ValueDataList; }
        set { m_ValueDataList = value; }
    }
}
