using System;

using Http;

/// <summary>
/// The news shown at start-up: isExist 1 when there is one, and its page url (a path on the server).
/// </summary>
public class getStartupNews : gameAPI
{
    public struct responseData
    {
        public int isExist;
        public string url;
    }

    public getStartupNews()
    {
    }

    public void request() {
        string url = getUrl("/newsApi/getStartupNews.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.isExist = int.Parse((string)m_Data["isExist"]);
        responseData.url = (string)m_Data["url"];

        return responseData;
    }
}
