/*
 * Fetches a user's items of one type from the getItemListFromTypeContainsZero endpoint: request
 * sends the user id and type by GET. getResponse fills only id and count per entry.
 */
using System;
using System.Collections.Generic;

using Http;

class getItemListFromTypeContainsZero : gameAPI
{
    public getItemListFromTypeContainsZero()
    {
    }

    public void request(string i_UserId, uint i_ItemType) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemType"] = i_ItemType;

        string url = getUrl("/itemApi/getItemListFromTypeContainsZero.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<itemData> getResponse() {
        var return_data = new List<itemData>();
        int totalCount = int.Parse((string)m_Data["itemListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new itemData();
            // ItemType is left at 0 in each itemData. ItemCount must fit a ushort, or ushort.Parse
            // throws.
            data.ItemId    = (string)m_Data["itemList"][i]["itemId"];
            data.ItemCount = ushort.Parse((string)m_Data["itemList"][i]["itemCount"]);
            return_data.Add(data);
        }

        return return_data;
    }
}
