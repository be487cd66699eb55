/*
 * Records that a user has seen a story. request copies userId and storyId into m_Param and sends a
 * GET. Only userId is checked for null, and no reply is parsed.
 */
using System;

using Http;

/// <summary>
/// Records a story as seen.
/// </summary>
public class setStoryHistory : gameAPI
{
    public struct requestData
    {
        public string userId;
        public string storyId;
    }

    public setStoryHistory()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]  = i_Data.userId;
        m_Param["storyId"] = i_Data.storyId;

        string url = getUrl("/storyApi/setStoryHistory.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
