/*
 * Fetches guild ranking entries for the caller's own guild: request sends the caller id and guild
 * id by GET. getResponse sizes an array by listCount and fills rank, guild id, name, point and
 * isJoin per index from guildDataList.
 */
using System;

using Http;

public class getMyGuildRankingList : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
    }

    public struct listData
    {
        public uint   rank;
        public uint   guildId;
        public string guildName;
        public uint   point;
        /// <summary>
        /// isJoin holds a character, not a number, so a reply of "0" is stored as '0' (code 48).
        /// </summary>
        public char   isJoin;
    }

    public struct responseData
    {
        public uint      listCount;
        public listData[] guildDataList;
    }

    public getMyGuildRankingList()
    {
    }

    public void request(requestData i_Data)
    {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;

        string url = getUrl("/guildRankingApi/getMyGuildRankingList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        responseData.listCount = uint.Parse((string)m_Data["listCount"]);
        // listCount of 0 gives an empty array; otherwise each index up to listCount - 1 must exist
        // in guildDataList.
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
