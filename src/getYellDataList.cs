using System;
using System.Collections.Generic;

using Http;

/// <summary>
/// The guild members' stage bosses that can be cheered on, count a page from page on.
/// </summary>
public class getYellDataList : gameAPI
{
    public getYellDataList()
    {
    }

    public void request(string i_UserId, uint i_Count, uint i_Page) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;
        m_Param["count"]  = i_Count;
        m_Param["page"]   = i_Page;

        string url = getUrl("/yellApi/getYellDataList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public yellData getResponse() {
        var return_data = new yellData();
        getJsonData();

        return_data.yellDataList = new List<yellDataList>();
        // listCount drives the loop, so yellList must hold at least that many entries.
        return_data.ListCount = int.Parse((string)m_Data["listCount"]);
        for (int i = 0; i < return_data.ListCount; i++)
        {
            var data = new yellDataList();
            data.YellState    = uint.Parse((string)m_Data["yellList"][i]["yellState"]);
            data.UniqueBossId = uint.Parse((string)m_Data["yellList"][i]["uniqueBossId"]);
            data.UserName     = (string)m_Data["yellList"][i]["userName"];
            data.BossId       = (string)m_Data["yellList"][i]["bossId"];
            data.AdventDate   = (string)m_Data["yellList"][i]["adventDate"];
            return_data.yellDataList.Add(data);
        }

        return return_data;
    }
}
