/*
 * Fetches four raid boss counters for the profile, read from lastAttackCount, joinCount, topCount
 * and findCount. Each is parsed as a uint, and the first one that is not a non-negative whole
 * number throws, so no result is returned.
 */
using System;

using Http;

/// <summary>
/// The user's raid boss record for the profile.
/// </summary>
public class getProfileRaidBossHistory : gameAPI
{
    public struct responseData
    {
        public uint lastAttackCount;
        public uint joinCount;
        public uint topCount;
        public uint findCount;
    }

    public getProfileRaidBossHistory()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/raidBossApi/getProfileRaidBossHistory.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // uint.Parse accepts "0" to "4294967295"; "" or "-1" throws.
        responseData.lastAttackCount = uint.Parse((string)m_Data["lastAttackCount"]);
        responseData.joinCount = uint.Parse((string)m_Data["joinCount"]);
        responseData.topCount = uint.Parse((string)m_Data["topCount"]);
        responseData.findCount = uint.Parse((string)m_Data["findCount"]);

        return responseData;
    }
}
