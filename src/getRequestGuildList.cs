/*
 * Fetches a page of user requests for a guild: request sends the caller id, guild id, count and
 * page by GET. getResponse builds one listData per index from requestList with user id, name and
 * level.
 */
using System;

using Http;

class getRequestGuildList : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
        public int count;
        public int page;
    }

    public struct listData
    {
        public string userId;
        public string userName;
        /// <summary>
        /// level is kept as the reply's raw string, unlike the ushort level in the member list, so
        /// reading it involves no parsing and cannot fail on format.
        /// </summary>
        public string level;
    }

    public struct responseData
    {
        public uint listCount;
        public listData[] requestList;
    }

    public getRequestGuildList()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;
        m_Param["count"] = i_Data.count;
        m_Param["page"] = i_Data.page;

        string url = getUrl("/guildApi/getRequestGuildList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        responseData.listCount = uint.Parse((string)m_Data["listCount"]);
        // listCount sizes the array, so a count of 0 returns an empty array and a count of 3 reads
        // requestList[0] to requestList[2].
        responseData.requestList = new listData[responseData.listCount];
        for (int i = 0; i < responseData.listCount; i++)
        {
            responseData.requestList[i].userId     = (string)m_Data["requestList"][i]["userId"];
            responseData.requestList[i].userName   = (string)m_Data["requestList"][i]["userName"];
            responseData.requestList[i].level      = (string)m_Data["requestList"][i]["level"];
        }

        return responseData;
    }
}
