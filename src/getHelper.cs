/*
 * Fetches a helper for a user: request logs the URL and sends the user id by GET. getResponse
 * copies helperId and helperName from m_Data into a new helperData, a plain holder of two strings.
 */
using System;

using Http;

class getHelper : gameAPI
{
    public getHelper()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }
        m_Param["userId"] = i_UserId;
        string url = getUrl("/helperApi/getHelper.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public helperData getResponse() {
        var return_data = new helperData();

        // The reply's helper keys are stored under the Target properties, so callers read the
        // helper through TargetUserId and TargetUserName.
        return_data.TargetUserId   = (string)m_Data["helperId"];
        return_data.TargetUserName = (string)m_Data["helperName"];

        return return_data;
    }
}

public class helperData
{
    //--------------------- プロパティ ---------------------

    private string m_targetUserId;
    private string m_targetUserName;

    //--------------------- メソッド ---------------------

    public helperData()
    {
    }

    public string TargetUserId {
        get { return m_targetUserId; }
        set { m_targetUserId = value; }
    }

    public string TargetUserName {
        get { return m_targetUserName; }
        set { m_targetUserName = value; }
    }
}
