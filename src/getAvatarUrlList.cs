/*
 * Sends a list of target user ids and reads back one user id and avatar url pair for each counted
 * entry of the reply's avatar list. request passes targetUserId and listCount as separate
 * parameters, and getResponse builds the list in the order the server sends it.
 */
using System;
using System.Collections.Generic;

using Http;

/// <summary>
/// The avatar urls of the users of targetUserId.
/// </summary>
public class getAvatarUrlList : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint listCount;
        public List<string> targetUserId;
    }

    public struct responseData
    {
        public struct Data
        {
            public string userId;
            public string avatarUrl;
        }

        public List<Data> list;
    }

    public getAvatarUrlList()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]       = i_Data.userId;
        // listCount is sent as given; nothing here ties it to targetUserId.Count.
        m_Param["listCount"]    = i_Data.listCount;
        m_Param["targetUserId"] = i_Data.targetUserId;

        string url = getUrl("/guildApi/getAvatarUrlList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // The list is created even when the count is zero, so an empty reply gives an empty list
        // rather than null.
        responseData.list = new List<responseData.Data>();
        // avatarListCount drives the loop, so avatarList must hold at least that many entries.
        int totalCount = int.Parse((string)m_Data["avatarListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new responseData.Data();
            // A count of 2 reads avatarList[0] and avatarList[1]; entries beyond the count are
            // ignored.
            data.userId    = (string)m_Data["avatarList"][i]["userId"];
            data.avatarUrl = (string)m_Data["avatarList"][i]["avatarUrl"];
            responseData.list.Add(data);
        }

        return responseData;
    }
}
