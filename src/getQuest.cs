/*
 * Fetches the user's quest id, whether it is achieved and the progress count. request needs a
 * non-null userId, and getResponse reads the three fields after getJsonData.
 */
using System;

using Http;

/// <summary>
/// Today's quest and the user's progress on it.
/// </summary>
public class getQuest : gameAPI
{
    public struct requestData
    {
        public string userId;
    }

    public struct responseData
    {
        public string questId;
        public bool isAchievement;
        public uint progressCount;
    }

    public getQuest()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_Data.userId;

        string url = getUrl("/questApi/getQuest.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        responseData.questId = (string)m_Data["questId"];
        // Any isAchievement text other than "0" reads as achieved, so "1" gives true.
        responseData.isAchievement = ((string)m_Data["isAchievement"]) == "0" ? false : true;
        // progressCount is returned as parsed; nothing here compares it with a goal, and a
        // negative value throws.
        responseData.progressCount = uint.Parse((string)m_Data["progressCount"]);

        return responseData;
    }
}
