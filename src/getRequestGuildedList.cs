/*
 * Fetches a list of guild ids for a user: request sends the user id by GET to the
 * getRequestedGuildList endpoint. getResponse parses listCount entries of the reply's guildId
 * array into a List<uint>.
 */
using System;
using System.Collections.Generic;

using Http;

class getRequestGuildedList : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public struct responseData
    {
        public uint listCount;
        public List<uint> guildId;
    }

    public getRequestGuildedList()
    {
    }

    public void request(requestData i_Data)
    {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/guildApi/getRequestedGuildList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        responseData.listCount = uint.Parse((string)m_Data["listCount"]);
        responseData.guildId = new List<uint>();
        // listCount is copied to an int loop bound. For example, a count of 2 adds guildId[0] and
        // guildId[1], each parsed as uint; a count of 0 leaves the list empty but not null.
        int totalCount = (int)responseData.listCount;
        for (int i = 0; i < totalCount; i++)
        {
            responseData.guildId.Add(uint.Parse((string)m_Data["guildId"][i]));
        }

        return responseData;
    }
}
