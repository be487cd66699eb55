/*
 * Sends the user id to the treasure limit check endpoint and returns the server's state number for
 * the boxes held; request comes first and getResponse after it.
 */
using System;

using Http;

/// <summary>
/// Checks whether the treasure boxes held are at their limit (state 2, GlobalDefine.eTreasureState.MAX).
/// </summary>
public class checkTreasureMax : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public struct responseData
    {
        public ushort state;
    }

    public checkTreasureMax()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/itemApi/checkTreasureMax.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // ushort.Parse accepts 0 to 65535 and throws on anything else, so a state of "70000" or
        // "-1" fails.
        responseData.state = ushort.Parse((string)m_Data["state"]);

        return responseData;
    }
}
