/*
 * Fetches a user's item history: request logs the URL and sends the user id by GET. getResponse
 * returns one itemHistoryData per index, each carrying only the itemId of an itemList entry.
 */
using System;
using System.Collections.Generic;

using Http;

class getItemHistoryList : gameAPI
{
    public getItemHistoryList()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }
        m_Param["userId"] = i_UserId;
        string url = getUrl("/itemApi/getItemHistoryList.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<itemHistoryData> getResponse() {
        var return_data = new List<itemHistoryData>();
        // itemListCount sets how many entries are read. A count of 0 returns an empty list, never
        // null.
        int totalCount = int.Parse((string)m_Data["itemListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new itemHistoryData();
            data.ItemId = (string)m_Data["itemList"][i]["itemId"];
            return_data.Add(data);
        }

        return return_data;
    }
}
