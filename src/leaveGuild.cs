/*
 * Sends a leave-guild call: request throws only when the caller id is null, then sends it with the
 * guild id by GET; no reply is parsed.
 */
using System;

using Http;

class leaveGuild : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
    }

    public leaveGuild()
    {
    }

    public void request(requestData i_Data)
    {
        if (i_Data.userId == null) {
            throw new Exception("unavaliable null input");
        }

        m_Param["userId"] = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;

        string url = getUrl("/guildApi/leaveGuild.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
