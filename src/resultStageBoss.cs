/*
 * Reports a finished stage boss fight. request copies every requestData field into m_Param and
 * sends a GET, and getResponse reads the remaining boss time, the yell count, whether the level
 * rose and the remaining time. Here the winnings travel in the request, whereas resultRaidBoss
 * reads them from the reply.
 */
using System;

using Http;

/// <summary>
/// Sends the result of a stage boss fight and its winnings.
/// </summary>
public class resultStageBoss : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint mobileId;
        public uint guildId;
        public string bossId;
        public uint stageId;
        public uint areaId;
        public uint level;
        public uint restBossHP;
        public uint bombUseCount;
        public uint winGM;
        public uint winExp;
        public uint winGuildPoint;
        public uint clearTime;
        /// <summary>
        /// resultValue is the only signed field here, so unlike the uint fields it can carry a
        /// negative number.
        /// </summary>
        public int resultValue;
    }

    public struct responseData
    {
        public uint restBossTime;
        public uint yellCount;
        public bool isUpLevel;
        public uint restTime;
    }

    public resultStageBoss()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]        = i_Data.userId;
        m_Param["mobileId"]      = i_Data.mobileId;
        m_Param["guildId"]       = i_Data.guildId;
        m_Param["bossId"]        = i_Data.bossId;
        m_Param["stageId"]       = i_Data.stageId;
        m_Param["areaId"]        = i_Data.areaId;
        m_Param["level"]         = i_Data.level;
        m_Param["restBossHP"]    = i_Data.restBossHP;
        m_Param["bombUseCount"]  = i_Data.bombUseCount;
        m_Param["winGM"]         = i_Data.winGM;
        m_Param["winExp"]        = i_Data.winExp;
        m_Param["winGuildPoint"] = i_Data.winGuildPoint;
        m_Param["clearTime"]     = i_Data.clearTime;
        m_Param["resultValue"]   = i_Data.resultValue;

        string url = getUrl("/stageBossApi/resultStageBoss.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.restBossTime = uint.Parse((string)m_Data["restBossTime"]);
        responseData.yellCount = uint.Parse((string)m_Data["yellCount"]);
        // Only the exact text "0" gives false, and "1", "2" or any other value gives true.
        responseData.isUpLevel = ((string)m_Data["isUpLevel"]) == "0" ? false : true;
        responseData.restTime = uint.Parse((string)m_Data["restTime"]);

        return responseData;
    }
}
