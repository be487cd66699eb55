using System;

using Http;

/// <summary>
/// Uses a treasure (artifact) item and answers the seconds its effect lasts.
/// </summary>
public class useArtifact : gameAPI
{
    public useArtifact()
    {
    }

    public void request(string i_UserId, int i_ItemType, string i_ItemId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemType"] = i_ItemType;
        m_Param["itemId"]   = i_ItemId;

        string url = getUrl("/itemApi/useArtifact.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public uint getResponse() {
        getJsonData();

        return uint.Parse((string)m_Data["restUsingSeconds"]);
    }
}
