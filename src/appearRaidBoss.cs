/*
 * Sends the user id to the raid boss appear endpoint and reads back one flag telling whether a
 * raid boss appears; request has to run before getResponse reads the reply.
 */
using System;

using Http;

/// <summary>
/// Asks whether a raid boss appears after an area.
/// </summary>
public class appearRaidBoss : gameAPI
{
    public struct responseData
    {
        public bool isAppear;
    }

    public appearRaidBoss()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/raidBossApi/appearRaidBoss.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // Any isAppear text other than "0" counts as appearing, so "1" and "2" both give true.
        responseData.isAppear = ((string)m_Data["isAppear"]) == "0" ? false : true;

        return responseData;
    }
}
