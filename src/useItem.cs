/*
 * Uses one item: request throws only when the user id is null, sends the user, item type and item
 * id by GET, and parses no reply.
 */
using System;

using Http;

class useItem : gameAPI
{
    public useItem()
    {
    }

    public void request(string i_UserId, uint i_ItemType, string i_ItemId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemType"] = i_ItemType;
        m_Param["itemId"]   = i_ItemId;

        string url = getUrl("/itemApi/useItem.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
