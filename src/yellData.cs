using System.Collections.Generic;

/// <summary>
/// One page of getYellDataList: ListCount entries in yellDataList.
/// </summary>
public class yellData {
    // 定義場所
    private int m_ListCount;
    private List<yellDataList> m_YellDataList;

    // コンストラクタ
    public yellData() {
    }

    // プロパティ
    public int ListCount {
        get { return m_ListCount; }
        set { m_ListCount = value; }
    }

    public List<yellDataList> yellDataList {
        get { return m_YellDataList; }
        set { m_YellDataList = value; }
    }
}
