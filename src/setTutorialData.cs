/*
 * Stores a user's tutorial step and flag, the same pair that getTutorialData reads back. request
 * copies userId and both numbers into m_Param and sends a GET, and no reply is parsed.
 */
using System;

using Http;

/// <summary>
/// Stores the user's tutorial step and flags.
/// </summary>
public class setTutorialData : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint tutorialStep;
        public uint tutorialFlag;
    }

    public setTutorialData()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]       = i_Data.userId;
        m_Param["tutorialStep"] = i_Data.tutorialStep;
        m_Param["tutorialFlag"] = i_Data.tutorialFlag;

        string url = getUrl("/tutorialApi/setTutorialData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
