/*
 * Fetches a user's full item list: request logs the URL and sends the user id by GET. getResponse
 * builds one itemData per itemList entry, holding its type, id and count.
 */
using System;
using System.Collections.Generic;

using Http;

class getItemList : gameAPI
{
    public getItemList()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }
        m_Param["userId"] = i_UserId;
        string url = getUrl("/itemApi/getItemList.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<itemData> getResponse() {
        var return_data = new List<itemData>();
        int totalCount = int.Parse((string)m_Data["itemListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new itemData();
            data.ItemType  = uint.Parse((string)m_Data["itemList"][i]["itemType"]);
            data.ItemId    = (string)m_Data["itemList"][i]["itemId"];
            // ItemCount is a ushort, so a count above 65535 throws OverflowException. UniqueId is
            // never set here and stays null.
            data.ItemCount = ushort.Parse((string)m_Data["itemList"][i]["itemCount"]);
            return_data.Add(data);
        }

        return return_data;
    }
}
