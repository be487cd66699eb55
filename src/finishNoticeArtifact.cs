/*
 * Tells the server through a single GET that the notice for one item has been shown; there is no
 * getResponse here, so no reply field is read.
 */
using System;

using Http;

/// <summary>
/// Marks the recovery notice of a treasure (artifact) as shown.
/// </summary>
public class finishNoticeArtifact : gameAPI
{
    public struct requestData
    {
        public string userId;
        public string itemId;
    }

    public finishNoticeArtifact()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;
        // Only userId is checked for null; itemId is sent as given.
        m_Param["itemId"] = i_Data.itemId;

        string url = getUrl("/itemApi/finishNoticeArtifact.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
