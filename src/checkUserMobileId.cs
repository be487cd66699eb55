/*
 * Sends a user id and a mobile id to the check endpoint and returns the mobile id found in the
 * reply; nothing here compares the returned id with the one sent.
 */
using System;

using Http;

/// <summary>
/// Checks a registered user's mobile id and answers the one the server holds.
/// </summary>
public class checkUserMobileId : gameAPI
{
    public struct requestData
    {
        public string userId;
        public uint mobileId;
    }

    public struct responseData
    {
        public uint mobileId;
    }

    public checkUserMobileId()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_Data.userId;
        // mobileId is a uint, so an id below zero or above 4294967295 can be neither sent nor read
        // back.
        m_Param["mobileId"] = i_Data.mobileId;

        string url = getUrl("/userApi/checkUserMobileId.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.mobileId = uint.Parse((string)m_Data["mobileId"]);

        return responseData;
    }
}
