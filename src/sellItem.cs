/*
 * Sells an item: request sends the user, item type, item id and count by GET, and getResponse
 * returns the price field of m_Data as a uint.
 */
using System;

using Http;

class sellItem : gameAPI
{
    public sellItem()
    {
    }

    public void request(string i_UserId, uint i_itemType, string i_itemId, uint i_count) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemType"] = i_itemType;
        m_Param["itemId"]   = i_itemId;
        m_Param["count"]    = i_count;

        string url = getUrl("/itemApi/sellItem.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public uint getResponse() {
        // price must be non-negative integer text within uint range, or uint.Parse throws.
        return uint.Parse((string)m_Data["price"]);
    }
}
