/*
 * Fetches the user's news entries and turns each counted entry of the reply's news list into a
 * newsUserData, in reply order. The text fields are copied as given, and only isRead is parsed, as
 * an int.
 */
using System;
using System.Collections.Generic;

using Http;

/// <summary>
/// The user's news entries.
/// </summary>
public class getNewsUserList : gameAPI
{
    public getNewsUserList()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/newsApi/getNewsUserList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<newsUserData> getResponse() {
        // An empty list, not null, is returned when newsListCount is "0".
        var return_data = new List<newsUserData>();
        getJsonData();

        // newsListCount drives the loop, so newsList must hold at least that many entries.
        int totalCount = int.Parse((string)m_Data["newsListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            var data = new newsUserData();
            data.UniqueId     = (string)m_Data["newsList"][i]["uniqueId"];
            // The lookup key is spelled infomationId, so the reply must use that exact spelling.
            data.InfomationId = (string)m_Data["newsList"][i]["infomationId"];
            data.Url          = (string)m_Data["newsList"][i]["url"];
            data.Date         = (string)m_Data["newsList"][i]["date"];
            // isRead is the only parsed field of an entry; non-numeric text there throws and
            // discards the entries already read.
            data.IsRead       = int.Parse((string)m_Data["newsList"][i]["isRead"]);
            data.Value0       = (string)m_Data["newsList"][i]["value0"];
            data.Value1       = (string)m_Data["newsList"][i]["value1"];
            data.Value2       = (string)m_Data["newsList"][i]["value2"];
            return_data.Add(data);
        }

        return return_data;
    }
}
