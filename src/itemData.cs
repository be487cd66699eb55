/*
 * Holds one owned item's unique id, type, id and count, marked Serializable so .NET serialization
 * can store it, and offers a field-by-field Clone.
 */
using System;

[Serializable]
public class itemData
{
    //--------------------- プロパティ ---------------------

    private string m_Id;
    private uint   m_ItemType;
    private string m_ItemId;
    private ushort m_ItemCount;

    //--------------------- メソッド ---------------------

    public itemData()
    {
    }

    /// <summary>
    /// UniqueId is backed by m_Id, which none of the item list fetches set, so it stays null unless
    /// a caller assigns it.
    /// </summary>
    public string UniqueId {
        get { return m_Id; }
        set { m_Id = value; }
    }

    public uint ItemType {
        get { return m_ItemType; }
        set { m_ItemType = value; }
    }

    public string ItemId {
        get { return m_ItemId; }
        set { m_ItemId = value; }
    }

    public ushort ItemCount {
        get { return m_ItemCount; }
        set { m_ItemCount = value; }
    }

    /// <summary>
    /// Clone copies all four fields into a new instance. Because they are strings and value types,
    /// changing the copy never alters the original.
    /// </summary>
    public itemData Clone() {
        var temp = new itemData();
        temp.m_Id        = this.m_Id;
        temp.m_ItemType  = this.m_ItemType;
        temp.m_ItemId    = this.m_ItemId;
        temp.m_ItemCount = this.m_ItemCount;

        return temp;
    }
}
