/*
 * Sends a time-sand use call: request throws only on a null user id, sends it with the play time
 * by GET, and parses no reply.
 */
using System;

using Http;

class useTimeSand : gameAPI
{
    public useTimeSand()
    {
    }

    public void request(string i_UserId, uint i_PlayTime) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["playTime"] = i_PlayTime;

        string url = getUrl("/itemApi/useTimeSand.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
