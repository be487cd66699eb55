/*
 * Tells the server to receive one present. request puts userId, presentId and flag into m_Param
 * and sends a GET, and no reply is parsed here.
 */
using System;

using Http;

/// <summary>
/// Receives a present of getPresentList.
/// </summary>
public class receivePresent : gameAPI
{
    public receivePresent()
    {
    }

    public void request(string i_UserId, uint i_PresentId, int i_Flag) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]    = i_UserId;
        m_Param["presentId"] = i_PresentId;
        m_Param["flag"]      = i_Flag;

        string url = getUrl("/presentApi/receivePresent.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
