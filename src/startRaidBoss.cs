/*
 * Starts a raid boss fight. request sends userId and the boss's uniqueId by GET, and getResponse
 * reads the remaining time, bomb charge, bomb count and the boss's remaining HP from the reply.
 */
using System;

using Http;

/// <summary>
/// Starts a fight with the raid boss uniqueId.
/// </summary>
public class startRaidBoss : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint uniqueId;
    }

    public struct responseData
    {
        public uint restTime;
        public uint bombCharge;
        public uint bombCount;
        public uint restHP;
    }

    public startRaidBoss()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_Data.userId;
        m_Param["uniqueId"] = i_Data.uniqueId;

        string url = getUrl("/raidBossApi/startRaidBoss.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // All four values go through uint.Parse, so a negative or non-numeric field throws and the
        // caller gets no partial result.
        responseData.restTime = uint.Parse((string)m_Data["restTime"]);
        responseData.bombCharge = uint.Parse((string)m_Data["bombCharge"]);
        responseData.bombCount = uint.Parse((string)m_Data["bombCount"]);
        responseData.restHP = uint.Parse((string)m_Data["restHP"]);

        return responseData;
    }
}
