/*
 * Buys one item: request throws only on a null user id, stores user, item type and item id in
 * m_Param, and issues a GET; this class parses no reply.
 */
using System;

using Http;

class buyItem : gameAPI
{
    public buyItem()
    {
    }

    public void request(string i_UserId, uint i_ItemType, string i_ItemId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]    = i_UserId;
        m_Param["itemType"]  = i_ItemType;
        m_Param["itemId"]    = i_ItemId;

        string url = getUrl("/itemApi/buyItem.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
