/*
 * Asks the raid boss endpoint for the boss the user is fighting. It reads six fields from the
 * reply: an existence marker, the boss's unique id, its maximum and remaining HP, the join count
 * and the time left.
 */
using System;

using Http;

/// <summary>
/// The raid boss now fighting, read from the same keys as mainMenuApi's getActiveRaidBossData.
/// </summary>
public class getActiveRaidBossData : gameAPI
{
    public struct responseData
    {
        public char isExist;
        public uint uniqueId;
        public uint maxHP;
        public uint restHP;
        public uint joinCount;
        public uint restTime;
    }

    public getActiveRaidBossData()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/raidBossApi/getActiveRaidBossData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // char.Parse needs exactly one character: "1" gives the character '1' (code 49), not the
        // number 1, and "10" or "" throws FormatException.
        responseData.isExist = char.Parse((string)m_Data["isExist"]);
        responseData.uniqueId = uint.Parse((string)m_Data["uniqueId"]);
        responseData.maxHP = uint.Parse((string)m_Data["maxHP"]);
        responseData.restHP = uint.Parse((string)m_Data["restHP"]);
        responseData.joinCount = uint.Parse((string)m_Data["joinCount"]);
        responseData.restTime = uint.Parse((string)m_Data["restTime"]);

        return responseData;
    }
}
