/*
 * Reports quest progress. request sends userId and a list of targetType and progressCount pairs by
 * GET, and getResponse reads whether the quest was just achieved.
 */
using System;

using Http;

/// <summary>
/// Adds progress to the quest targets; isAchievementEdge tells that the quest was just achieved.
/// </summary>
public class updateQuest : gameAPI
{
    public struct requestData
    {
        public string userId;
        public int targetListCount;
        public targetList[] targetList;
    }

    public struct targetList
    {
        public uint targetType;
        public uint progressCount;
    }

    public struct responseData
    {
        public bool isAchievementEdge;
    }

    public updateQuest()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]          = i_Data.userId;
        // targetListCount is sent as the caller set it rather than taken from targetList.Length,
        // so the two agree only if the caller keeps them matched.
        m_Param["targetListCount"] = i_Data.targetListCount;
        m_Param["targetList"]      = i_Data.targetList;

        string url = getUrl("/questApi/updateQuest.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse() {
        var responseData = new responseData();
        getJsonData();

        // "0" gives false, and any other value gives true.
        responseData.isAchievementEdge = ((string)m_Data["isAchievementEdge"]) == "0" ? false : true;

        return responseData;
    }
}
