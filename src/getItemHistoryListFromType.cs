/*
 * Fetches a user's item history filtered by item type: request logs the URL and sends the user id
 * and type by GET. getResponse returns one itemHistoryData per itemList entry with only its
 * itemId.
 */
using System;
using System.Collections.Generic;

using Http;

class getItemHistoryListFromType : gameAPI
{
    public getItemHistoryListFromType()
    {
    }

    public void request(string i_UserId, uint i_ItemType) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }
        m_Param["userId"] = i_UserId;
        m_Param["itemType"] = i_ItemType;
        string url = getUrl("/itemApi/getItemHistoryListFromType.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<itemHistoryData> getResponse() {
        var return_data = new List<itemHistoryData>();
        // itemListCount bounds the loop; e.g. a count of 2 reads itemList[0] and itemList[1]. A
        // count of 0 gives an empty list.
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
