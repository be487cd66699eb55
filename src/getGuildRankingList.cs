/*
 * Fetches a page of the guild ranking: request sends the caller id plus count and page exactly as
 * given. getResponse loads the reply, sizes an array by listCount and fills one listData per index
 * from guildDataList.
 */
using System;

using Http;

public class getGuildRankingList : gameAPI
{
    public struct requestData
    {
        public string userId;
        public int    count;
        public int    page;
    }

    public struct listData
    {
        public uint   rank;
        public uint   guildId;
        public string guildName;
        public uint   point;
        /// <summary>
        /// Holds the reply's isJoin text as a single character, so "1" becomes '1' (code 49), not
        /// the number 1; compare it against character literals.
        /// </summary>
        public char   isJoin;
    }

    public struct responseData
    {
        public uint      listCount;
        public listData[] guildDataList;
    }

    public getGuildRankingList()
    {
    }

    public void request(requestData i_Data)
    {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["count"] = i_Data.count;
        m_Param["page"] = i_Data.page;

        string url = getUrl("/guildRankingApi/getGuildRankingList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        responseData.listCount = uint.Parse((string)m_Data["listCount"]);
        // A listCount of 0 yields an empty array rather than null, so the loop is skipped and
        // callers can iterate without a check.
        responseData.guildDataList = new listData[responseData.listCount];
        for (int i = 0; i < responseData.listCount; i++)
        {
            responseData.guildDataList[i].rank       = uint.Parse((string)m_Data["guildDataList"][i]["rank"]);
            responseData.guildDataList[i].guildId    = uint.Parse((string)m_Data["guildDataList"][i]["guildId"]);
            responseData.guildDataList[i].guildName  = (string)m_Data["guildDataList"][i]["guildName"];
            responseData.guildDataList[i].point      = uint.Parse((string)m_Data["guildDataList"][i]["point"]);
            // char.Parse throws unless isJoin is exactly one character long.
            responseData.guildDataList[i].isJoin     = char.Parse((string)m_Data["guildDataList"][i]["isJoin"]);
        }

        return responseData;
    }
}
