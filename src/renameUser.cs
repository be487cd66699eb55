using System;

using Http;

/// <summary>
/// Changes the user's name. hasUserName 0 means no other user has the new name, so it is taken on.
/// </summary>
public class renameUser : gameAPI
{
    public struct renameUserEntity
    {
        public string userId;
        public string userName;
    }

    public struct responseData
    {
        public uint hasUserName;
    }

    public renameUser()
    {
    }

    public void request(renameUserEntity i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_Data.userId;
        m_Param["userName"] = i_Data.userName;

        string url = getUrl("/userApi/renameUser.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();
        // UIConsoleBase reads this for guests too, who send no request: no reply keeps hasUserName 0.
        if (m_Data == null) {
            return responseData;
        }

        responseData.hasUserName = uint.Parse((string)m_Data["hasUserName"]);

        return responseData;
    }
}
