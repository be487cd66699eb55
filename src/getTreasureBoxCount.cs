/*
 * Asks the server how many treasure boxes a user can hold. request stores userId in the shared
 * m_Param and sends a GET, and getResponse reads treasureMax from m_Data after calling
 * getJsonData.
 */
using System;

using Http;

/// <summary>
/// The number of treasure boxes the user can hold.
/// </summary>
public class getTreasureBoxCount : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public struct responseData
    {
        public uint treasureMax;
    }

    public getTreasureBoxCount()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/itemApi/getTreasureBoxCount.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // The value arrives as text, and uint.Parse throws on non-numeric or negative text such as
        // "-1".
        responseData.treasureMax = uint.Parse((string)m_Data["treasureMax"]);

        return responseData;
    }
}
