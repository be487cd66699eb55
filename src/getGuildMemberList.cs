/*
 * Fetches a guild's member list: request sends the caller and guild ids by GET. getResponse reads
 * memberCount, then builds one memberData per index from the reply's memberList array.
 */
using System;

using Http;

class getGuildMemberList : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
    }

    public struct memberData
    {
        public string userId;
        public string userName;
        public ushort level;
    }

    public struct responseData
    {
        public uint memberCount;
        public memberData[] memberList;
    }

    public getGuildMemberList()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;

        string url = getUrl("/guildApi/getGuildMemberList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        responseData.memberCount = uint.Parse((string)m_Data["memberCount"]);
        // With zero members the method returns at once and memberList stays null, not an empty
        // array, so callers must test memberCount before reading the list.
        if (responseData.memberCount == 0)
        {
            return responseData;
        }
        responseData.memberList = new memberData[responseData.memberCount];
        // memberCount sets the loop bound, so a count of 3 reads memberList indexes 0, 1 and 2.
        // Each level must fit a ushort.
        for (int i = 0; i < responseData.memberCount; i++)
        {
            responseData.memberList[i].userId    = (string)m_Data["memberList"][i]["userId"];
            responseData.memberList[i].userName  = (string)m_Data["memberList"][i]["userName"];
            responseData.memberList[i].level     = ushort.Parse((string)m_Data["memberList"][i]["level"]);
        }

        return responseData;
    }
}
