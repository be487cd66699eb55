using System;

using Http;

/// <summary>
/// The ids of the stories the user has seen.
/// </summary>
public class getStoryHistoryList : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public struct responseData
    {
        public int listCount;
        public string[] storyId;
    }

    public getStoryHistoryList()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/storyApi/getStoryHistoryList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // listCount sizes the array, so storyId must hold at least that many ids.
        responseData.listCount = int.Parse((string)m_Data["listCount"]);
        responseData.storyId = new string[responseData.listCount];
        for (int i = 0; i < responseData.listCount; i++)
        {
            responseData.storyId[i] = (string)m_Data["storyId"][i];
        }

        return responseData;
    }
}
