/*
 * Asks the main menu endpoint for the server time and returns it as a count of seconds.
 */
using System;

using Http;

/// <summary>
/// The server time in seconds, read as mainMenuApi's getNowTime.
/// </summary>
public class getNowTime : gameAPI
{
    public struct responseData
    {
        public ulong second;
    }

    public getNowTime()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/mainMenuApi/getNowTime.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // ulong.Parse takes 0 to 18446744073709551615, so any non-negative whole second count
        // fits; "-1" throws OverflowException and "1.5" throws FormatException.
        responseData.second = ulong.Parse((string)m_Data["second"]);

        return responseData;
    }
}
