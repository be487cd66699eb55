/*
 * Gets one guild ranking entry: request sends the caller and target ids by GET, with only the
 * caller id checked for null. getResponse parses rank and point from the reply as uints.
 */
using System;

using Http;

public class getGuildRanking : gameAPI
{
    public struct requestData
    {
        public string userId;
        public string targetUserId;
    }

    public struct responseData
    {
        public uint rank;
        public uint point;
    }

    public getGuildRanking()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["targetUserId"] = i_Data.targetUserId;

        string url = getUrl("/guildRankingApi/getGuildRanking.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        // Both values must be non-negative integer text within uint range; anything else throws.
        responseData.rank  = uint.Parse((string)m_Data["rank"]);
        responseData.point = uint.Parse((string)m_Data["point"]);

        return responseData;
    }
}
