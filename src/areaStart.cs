/*
 * Opens an area play: request sends the user, guild, stage, area and level to the area start
 * endpoint, and getResponse turns the string fields of the reply into numbers and flags. The
 * numeric fields go through uint.Parse, so one missing or non-numeric value throws and no partial
 * responseData is returned.
 */
using System;

using Http;

/// <summary>
/// Starts an area: the time left, the bomb charge, the fever flag and the treasures and keys held.
/// </summary>
public class areaStart : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint guildId;
        public uint stageId;
        public uint areaId;
        public uint level;
    }

    /// <summary>
    /// treasureMap is a flag here, while areaResult's request sends winTreasureMap as a uint count.
    /// </summary>
    public struct responseData
    {
        public uint restTime;
        public uint bombCharge;
        public bool isFever;
        public uint treasureGold;
        public uint treasureSilver;
        public uint treasureCopper;
        public uint keyGold;
        public uint keySilver;
        public uint keyCopper;
        public bool treasureMap;
    }

    public areaStart()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]  = i_Data.userId;
        m_Param["guildId"] = i_Data.guildId;
        m_Param["stageId"] = i_Data.stageId;
        m_Param["areaId"]  = i_Data.areaId;
        m_Param["level"]   = i_Data.level;

        string url = getUrl("/areaApi/areaStart.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.restTime = uint.Parse((string)m_Data["restTime"]);
        responseData.bombCharge = uint.Parse((string)m_Data["bombCharge"]);
        // isFever and treasureMap read "0" as false and any other text as true.
        responseData.isFever = ((string)m_Data["isFever"]) == "0" ? false : true;
        // The treasure and key counts are parsed one by one; "3" gives 3, and an empty string
        // throws FormatException.
        responseData.treasureGold = uint.Parse((string)m_Data["treasureGold"]);
        responseData.treasureSilver = uint.Parse((string)m_Data["treasureSilver"]);
        responseData.treasureCopper = uint.Parse((string)m_Data["treasureCopper"]);
        responseData.keyGold = uint.Parse((string)m_Data["keyGold"]);
        responseData.keySilver = uint.Parse((string)m_Data["keySilver"]);
        responseData.keyCopper = uint.Parse((string)m_Data["keyCopper"]);
        responseData.treasureMap = ((string)m_Data["treasureMap"]) == "0" ? false : true;

        return responseData;
    }
}
