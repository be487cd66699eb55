/*
 * Fetches a user's items of one type: request sends the user id and item type by GET. getResponse
 * builds one itemData per itemList entry with only its id and count.
 */
using System;
using System.Collections.Generic;

using Http;

class getItemListFromType : gameAPI
{
    public getItemListFromType()
    {
    }

    public void request(string i_UserId, uint i_ItemType) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemType"] = i_ItemType;

        string url = getUrl("/itemApi/getItemListFromType.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<itemData> getResponse() {
        var return_data = new List<itemData>();
        int totalCount = int.Parse((string)m_Data["itemListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new itemData();
            // ItemType is not read from the reply, so it stays 0 in every result; callers already
            // hold the type they passed to request.
            data.ItemId    = (string)m_Data["itemList"][i]["itemId"];
            data.ItemCount = ushort.Parse((string)m_Data["itemList"][i]["itemCount"]);
            return_data.Add(data);
        }

        return return_data;
    }
}
