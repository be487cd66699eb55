/*
 * Buys a set: the flow matches a single purchase, but a set id goes under setId in place of an
 * item id, with the item type, and no reply is parsed.
 */
using System;

using Http;

class buySetItem : gameAPI
{
    public buySetItem()
    {
    }

    public void request(string i_UserId, uint i_ItemType, string i_SetId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemType"] = i_ItemType;
        m_Param["setId"]    = i_SetId;

        string url = getUrl("/itemApi/buySetItem.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
