/*
 * Looks up one user's guild membership: request throws if either the caller or target id is null,
 * sends both by GET, and getResponse parses guildId, position and state from the JSON reply.
 */
using System;

using Http;

class getGuildMemberData : gameAPI
{
    public struct requestData
    {
        public string userId;
        public string targetUserId;
    }

    public struct responseData
    {
        public uint guildId;
        public ushort position;
        public ushort state;
    }

    public getGuildMemberData()
    {
    }

    public void request(requestData i_Data)
    {
        if (i_Data.userId == null || i_Data.targetUserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["targetUserId"] = i_Data.targetUserId;

        string url = getUrl("/guildApi/getGuildMemberData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        responseData.guildId = uint.Parse((string)m_Data["guildId"]);
        // position and state are parsed as ushort, so text above 65535 or negative text such as
        // "-1" throws OverflowException.
        responseData.position = ushort.Parse((string)m_Data["position"]);
        responseData.state = ushort.Parse((string)m_Data["state"]);

        return responseData;
    }
}
