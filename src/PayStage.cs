/*
 * Sends the user id and the stage number as GET parameters to the stage payment endpoint.
 * getResponse calls getJsonData but returns an empty struct.
 */
using System;

using Http;

/// <summary>
/// Pays for a stage with real money. The reply holds only the result.
/// </summary>
public class PayStage : gameAPI
{
    public struct requestData
    {
        public string userId;
        public int stageNum;
    }

    public struct responseData
    {
    }

    public PayStage()
    {
    }

    public void request(requestData i_Data) {
        // Only userId is checked, because stageNum is an int and can't be null.
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_Data.userId;
        m_Param["stageNum"] = i_Data.stageNum;

        string url = getUrl("/paymentItemApi/PayStageApi.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        return responseData;
    }
}
