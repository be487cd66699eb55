using System;

using Http;

/// <summary>
/// Cheers on (yells at) a guild member's stage boss and answers the bomb charge after it.
/// </summary>
public class yellStageBoss : gameAPI
{
    public yellStageBoss()
    {
    }

    public void request(string i_UserId, uint i_UniqueBossId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]       = i_UserId;
        m_Param["uniqueBossId"] = i_UniqueBossId;

        string url = getUrl("/yellApi/yellStageBoss.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public uint getResponse() {
        getJsonData();

        return uint.Parse((string)m_Data["bombCharge"]);
    }
}
