/*
 * Registers a platform user. request copies the entity's three fields into m_Param and sends a
 * GET, and getResponse then reads back the mobileId the server gives that user.
 */
using System;

using Http;

/// <summary>
/// Registers a platform (member) user and answers the mobile id given to it.
/// </summary>
public class registUser : gameAPI
{
    public struct registUserEntity
    {
        public string userId;
        public string userName;
        public string avatarUrl;
    }

    public struct responseData
    {
        public uint mobileId;
    }

    public registUser()
    {
    }

    public void request(registUserEntity i_Data) {
        // Only userId is checked, so userName and avatarUrl go into m_Param even when they are
        // null.
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]    = i_Data.userId;
        m_Param["userName"]  = i_Data.userName;
        m_Param["avatarUrl"] = i_Data.avatarUrl;

        string url = getUrl("/userApi/registUser.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.mobileId = uint.Parse((string)m_Data["mobileId"]);

        return responseData;
    }
}
