/*
 * Sends a reject-request call for a guild: request throws if either the caller or target id is
 * null, then sends the caller, guild and target ids by GET. No reply is parsed here.
 */
using System;

using Http;

class rejectRequestGuild : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
        public string targetUserId;
    }

    public rejectRequestGuild()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null || i_Data.targetUserId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;
        m_Param["targetUserId"] = i_Data.targetUserId;

        string url = getUrl("/guildApi/rejectRequestGuild.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
