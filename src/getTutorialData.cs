/*
 * Reads a user's tutorial step and flag. request puts userId in m_Param and sends a GET, then
 * getResponse calls getJsonData and fills both fields from the parsed reply in m_Data.
 */
using System;

using Http;

/// <summary>
/// The user's tutorial step and flags.
/// </summary>
public class getTutorialData : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public struct responseData
    {
        public uint tutorialStep;
        public uint tutorialFlag;
    }

    public getTutorialData()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/tutorialApi/getTutorialData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.tutorialStep = uint.Parse((string)m_Data["tutorialStep"]);
        // Both fields are parsed from text, so one bad value throws and no partial result is
        // returned.
        responseData.tutorialFlag = uint.Parse((string)m_Data["tutorialFlag"]);

        return responseData;
    }
}
