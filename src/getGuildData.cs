/*
 * Fetches summary data for one guild: request takes a requestData holding the caller id and guild
 * id, throws only when the caller id is null, and sends both by GET. getResponse loads the JSON
 * reply and copies six fields into a responseData.
 */
using System;

using Http;

public class getGuildData : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
    }

    public struct responseData
    {
        public uint memberCount;
        public uint memberMax;
        public string masterName;
        public uint point;
        public int weeklyRank;
        public int bestRank;
    }

    public getGuildData()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;

        string url = getUrl("/guildApi/getGuildData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // The counts and point are parsed as uint and both ranks as int, so only the ranks may be
        // negative. Any field that is not integer text in range throws, and no partial result is
        // returned.
        responseData.memberCount = uint.Parse((string)m_Data["memberCount"]);
        responseData.memberMax = uint.Parse((string)m_Data["memberMax"]);
        responseData.masterName = (string)m_Data["masterName"];
        responseData.point = uint.Parse((string)m_Data["point"]);
        responseData.weeklyRank = int.Parse((string)m_Data["weeklyRank"]);
        responseData.bestRank = int.Parse((string)m_Data["bestRank"]);

        return responseData;
    }
}
