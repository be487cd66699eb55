/*
 * Starts a stage boss fight. request sends the user, the guild, the boss and its stage, area and
 * level by GET. getResponse reads the remaining time, bomb charge, bomb count and the boss's
 * remaining HP.
 */
using System;

using Http;

/// <summary>
/// Starts a fight with the stage boss bossId.
/// </summary>
public class startStageBoss : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
        public string bossId;
        public uint stageId;
        public uint areaId;
        public uint level;
    }

    public struct responseData
    {
        public uint restTime;
        public uint bombCharge;
        public uint bombCount;
        public uint restBossHP;
    }

    public startStageBoss()
    {
    }

    public void request(requestData i_Data) {
        // Only userId is checked, so a null bossId still goes into m_Param.
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]  = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;
        m_Param["bossId"]  = i_Data.bossId;
        m_Param["stageId"] = i_Data.stageId;
        m_Param["areaId"]  = i_Data.areaId;
        m_Param["level"]   = i_Data.level;

        string url = getUrl("/stageBossApi/startStageBoss.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.restTime = uint.Parse((string)m_Data["restTime"]);
        responseData.bombCharge = uint.Parse((string)m_Data["bombCharge"]);
        responseData.bombCount = uint.Parse((string)m_Data["bombCount"]);
        // The reply names this field restBossHP, whereas startRaidBoss reads restHP, and the key
        // must match exactly.
        responseData.restBossHP = uint.Parse((string)m_Data["restBossHP"]);

        return responseData;
    }
}
