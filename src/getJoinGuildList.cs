/*
 * Fetches a page of guilds: request sends the caller id with count and page by GET. getResponse
 * parses totalCount and listCount, then fills one listData per index from guildList with guild id
 * and master id and name.
 */
using System;

using Http;

class getJoinGuildList : gameAPI
{
    public struct requestData
    {
        public string userId;
        public int count;
        public int page;
    }

    public struct listData
    {
        public uint guildId;
        public string masterUserId;
        public string masterName;
    }

    public struct responseData
    {
        public uint totalCount;
        public uint listCount;
        public listData[] guildList;
    }

    public getJoinGuildList()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["count"] = i_Data.count;
        m_Param["page"] = i_Data.page;

        string url = getUrl("/guildApi/getJoinGuildList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        // totalCount is only stored, while listCount sizes the array and bounds the loop. For
        // example, a listCount of "2" gives a two-element array filled from guildList[0] and
        // guildList[1].
        responseData.totalCount = uint.Parse((string)m_Data["totalCount"]);
        responseData.listCount = uint.Parse((string)m_Data["listCount"]);
        // A listCount of 0 produces an empty array, not null.
        responseData.guildList = new listData[responseData.listCount];
        for (int i = 0; i < responseData.listCount; i++)
        {
            responseData.guildList[i].guildId        = uint.Parse((string)m_Data["guildList"][i]["guildId"]);
            responseData.guildList[i].masterUserId   = (string)m_Data["guildList"][i]["masterUserId"];
            responseData.guildList[i].masterName     = (string)m_Data["guildList"][i]["masterName"];
        }

        return responseData;
    }
}
