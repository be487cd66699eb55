/*
 * Loads the figures shown on the main menu. request sends userId by GET, and each getResponse call
 * builds a new responseData from the reply in m_Data. It parses the numbers from text and turns
 * three flags into bools.
 */
using System;

using Http;

/// <summary>
/// The user's main menu figures, read as mainMenuApi's startMainMenu. responseData is a class: callers
/// hold null until it is read.
/// </summary>
public class startMainMenu : gameAPI
{
    /// <summary>
    /// responseData is a class rather than a struct, so a variable of this type stays null until
    /// getResponse's result is assigned, and callers can test for that.
    /// </summary>
    public class responseData
    {
        public string userName;
        public uint restTime;
        public uint timeMax;
        public uint restHealTime;
        public ushort level;
        public uint exp;
        public uint nextExp;
        public uint pastExp;
        public uint gm;
        public uint rm;
        public uint bombCharge;
        public uint bombCount;
        public uint timeSandCount;
        public bool infoFlag;
        public bool presentFlag;
        public bool raidFlag;
    }

    public startMainMenu()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/mainMenuApi/startMainMenu.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // userName is cast rather than parsed, so it keeps the reply's text as it is.
        responseData.userName = (string)m_Data["userName"];
        responseData.restTime = uint.Parse((string)m_Data["restTime"]);
        responseData.timeMax = uint.Parse((string)m_Data["timeMax"]);
        responseData.restHealTime = uint.Parse((string)m_Data["restHealTime"]);
        // level is a ushort, so it must lie from 0 to 65535. Text such as "70000" throws here,
        // although a uint field would accept it.
        responseData.level = ushort.Parse((string)m_Data["level"]);
        responseData.exp = uint.Parse((string)m_Data["exp"]);
        responseData.nextExp = uint.Parse((string)m_Data["nextExp"]);
        responseData.pastExp = uint.Parse((string)m_Data["pastExp"]);
        responseData.gm = uint.Parse((string)m_Data["gm"]);
        responseData.rm = uint.Parse((string)m_Data["rm"]);
        responseData.bombCharge = uint.Parse((string)m_Data["bombCharge"]);
        responseData.bombCount = uint.Parse((string)m_Data["bombCount"]);
        responseData.timeSandCount = uint.Parse((string)m_Data["timeSandCount"]);
        // Each flag is false only for the exact text "0", and "1" or any other value gives true.
        responseData.infoFlag = ((string)m_Data["infoFlag"]) == "0" ? false : true;
        responseData.presentFlag = ((string)m_Data["presentFlag"]) == "0" ? false : true;
        responseData.raidFlag = ((string)m_Data["raidFlag"]) == "0" ? false : true;

        return responseData;
    }
}
