/*
 * Fetches the treasures a user has taken on each stage. request sends userId by GET, and
 * getResponse builds a valueData whose valueCount is the reply's valueCount and whose list holds
 * one valueDataList for each entry read.
 */
using System;
using System.Collections.Generic;

using Http;

/// <summary>
/// The treasures taken per stage, read as mainMenuApi's getValueData.
/// </summary>
public class getValueData : gameAPI
{
    public getValueData()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/valueApi/getValueData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public valueData getResponse() {
        var return_data = new valueData();
        getJsonData();

        return_data.valueDataList = new List<valueDataList>();
        // valueCount both sets the stored count and bounds the loop, so valueCount and
        // valueDataList.Count are equal whenever parsing succeeds. For example, "2" reads
        // valueList[0] and valueList[1].
        uint loopNum = uint.Parse((string)m_Data["valueCount"]);
        return_data.valueCount = loopNum;
        for (int i = 0; i < loopNum; i++)
        {
            var item = new valueDataList();
            item.stageId = uint.Parse((string)m_Data["valueList"][i]["stageId"]);
            item.areaId  = uint.Parse((string)m_Data["valueList"][i]["areaId"]);
            item.level   = uint.Parse((string)m_Data["valueList"][i]["level"]);
            item.isClear = uint.Parse((string)m_Data["valueList"][i]["isClear"]);
            item.valueId = uint.Parse((string)m_Data["valueList"][i]["valueId"]);
            return_data.valueDataList.Add(item);
        }

        return return_data;
    }
}
