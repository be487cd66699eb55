/*
 * Reports the outcome of one area play to the server. request copies every field of requestData
 * into m_Param under the same name and sends a GET to the area result endpoint. getResponse then
 * calls getJsonData and reads the level-up flag, a guild member name and a remaining time from
 * m_Data. Fields go out as given, with no range checks.
 */
using System;

using Http;

/// <summary>
/// Sends the result of a cleared (or failed) area and its winnings.
/// </summary>
public class areaResult : gameAPI
{
    /// <summary>
    /// All counters are uint, so a negative amount cannot be sent; isClear is a uint rather than a
    /// bool and is sent as its number.
    /// </summary>
    public struct requestData
    {
        public string userId;
        public uint mobileId;
        public uint guildId;
        public uint stageId;
        public uint areaId;
        public uint level;
        public uint clearTime;
        public uint resultValue;
        public uint bombUseCount;
        public uint winGM;
        public uint winExp;
        public uint winGuildPoint;
        public uint winTreasureGold;
        public uint winTreasureSilver;
        public uint winTreasureCopper;
        public uint winKeyGold;
        public uint winKeySilver;
        public uint winKeyCopper;
        public uint winTreasureMap;
        public uint isClear;
    }

    public struct responseData
    {
        public bool isUpLevel;
        public string feverGuildMemberName;
        public uint restTime;
    }

    public areaResult()
    {
    }

    public void request(requestData i_Data) {
        // Only userId is checked. Unset struct fields default to zero, so a forgotten field is
        // sent as 0 rather than failing.
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]            = i_Data.userId;
        m_Param["mobileId"]          = i_Data.mobileId;
        m_Param["guildId"]           = i_Data.guildId;
        m_Param["stageId"]           = i_Data.stageId;
        m_Param["areaId"]            = i_Data.areaId;
        m_Param["level"]             = i_Data.level;
        m_Param["clearTime"]         = i_Data.clearTime;
        m_Param["resultValue"]       = i_Data.resultValue;
        m_Param["bombUseCount"]      = i_Data.bombUseCount;
        m_Param["winGM"]             = i_Data.winGM;
        m_Param["winExp"]            = i_Data.winExp;
        m_Param["winGuildPoint"]     = i_Data.winGuildPoint;
        m_Param["winTreasureGold"]   = i_Data.winTreasureGold;
        m_Param["winTreasureSilver"] = i_Data.winTreasureSilver;
        m_Param["winTreasureCopper"] = i_Data.winTreasureCopper;
        m_Param["winKeyGold"]        = i_Data.winKeyGold;
        m_Param["winKeySilver"]      = i_Data.winKeySilver;
        m_Param["winKeyCopper"]      = i_Data.winKeyCopper;
        m_Param["winTreasureMap"]    = i_Data.winTreasureMap;
        m_Param["isClear"]           = i_Data.isClear;

        string url = getUrl("/areaApi/areaResult.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // Any isUpLevel text other than "0" counts as a level-up.
        responseData.isUpLevel = ((string)m_Data["isUpLevel"]) == "0" ? false : true;
        responseData.feverGuildMemberName = (string)m_Data["feverGuildMemberName"];
        // uint.Parse throws FormatException on non-numeric text and OverflowException on a
        // negative value or one above 4294967295, so a restTime of "-1" fails the whole
        // getResponse call.
        responseData.restTime = uint.Parse((string)m_Data["restTime"]);

        return responseData;
    }
}
