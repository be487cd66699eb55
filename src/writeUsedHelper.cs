/*
 * Records a used helper: request throws only when the user id is null, stores the user and target
 * ids, logs the URL and sends a GET. No reply is parsed.
 */
using System;

using Http;

class writeUsedHelper : gameAPI
{
    //--------------------- メソッド ---------------------

    public writeUsedHelper()
    {
    }

    public void request(string i_UserId, string i_TargetUserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]       = i_UserId;
        m_Param["targetUserId"] = i_TargetUserId;

        string url = getUrl("/helperApi/writeUsedHelper.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
