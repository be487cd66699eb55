/*
 * Fetches a user's item list from the getItemListContainsZero endpoint: request logs the URL and
 * sends the user id by GET. getResponse builds one itemData per itemList entry with type, id and
 * count.
 */
using System;
using System.Collections.Generic;

using Http;

class getItemListContainsZero : gameAPI
{
    public getItemListContainsZero()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }
        m_Param["userId"] = i_UserId;
        string url = getUrl("/itemApi/getItemListContainsZero.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<itemData> getResponse() {
        var return_data = new List<itemData>();
        // itemListCount bounds the loop, and 0 yields an empty list. Each itemCount must fit a
        // ushort, and UniqueId stays null.
        int totalCount = int.Parse((string)m_Data["itemListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new itemData();
            data.ItemType  = uint.Parse((string)m_Data["itemList"][i]["itemType"]);
            data.ItemId    = (string)m_Data["itemList"][i]["itemId"];
            data.ItemCount = ushort.Parse((string)m_Data["itemList"][i]["itemCount"]);
            return_data.Add(data);
        }

        return return_data;
    }
}
