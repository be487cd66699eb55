/*
 * Reports a finished raid boss fight. request sends the fight's figures by GET, and getResponse
 * reads the remaining boss time, the GM, experience and guild points won, the level-up mark and
 * the remaining time.
 */
using System;

using Http;

/// <summary>
/// Sends the result of a raid boss fight and its winnings.
/// </summary>
public class resultRaidBoss : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint mobileId;
        public uint uniqueId;
        /// <summary>
        /// isKilled is a char, so the caller picks the character that is sent, and nothing here
        /// turns it into a number or a bool.
        /// </summary>
        public char isKilled;
        public uint elapsedTime;
        public uint damage;
        public uint bombUseCount;
    }

    public struct responseData
    {
        public uint restBossTime;
        public uint winGM;
        public uint winExp;
        public uint winGuildPoint;
        public char isUpLevel;
        public uint restTime;
    }

    public resultRaidBoss()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]       = i_Data.userId;
        m_Param["mobileId"]     = i_Data.mobileId;
        m_Param["uniqueId"]     = i_Data.uniqueId;
        m_Param["isKilled"]     = i_Data.isKilled;
        m_Param["elapsedTime"]  = i_Data.elapsedTime;
        m_Param["damage"]       = i_Data.damage;
        m_Param["bombUseCount"] = i_Data.bombUseCount;

        string url = getUrl("/raidBossApi/resultRaidBoss.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.restBossTime = uint.Parse((string)m_Data["restBossTime"]);
        responseData.winGM = uint.Parse((string)m_Data["winGM"]);
        responseData.winExp = uint.Parse((string)m_Data["winExp"]);
        responseData.winGuildPoint = uint.Parse((string)m_Data["winGuildPoint"]);
        // char.Parse needs exactly one character: "1" gives '1', while "10" or an empty string
        // throws. resultStageBoss turns its isUpLevel into a bool instead.
        responseData.isUpLevel = char.Parse((string)m_Data["isUpLevel"]);
        responseData.restTime = uint.Parse((string)m_Data["restTime"]);

        return responseData;
    }
}
