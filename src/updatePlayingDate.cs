using System;

using Http;

/// <summary>
/// Records that the user is playing now. No reply is parsed beyond the result.
/// </summary>
public class updatePlayingDate : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public updatePlayingDate()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/userApi/updatePlayingDate.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
