/*
 * Fetches one page of the user's presents and rebuilds each present, with its item array, from the
 * nested reply. request sends count and page as given. getResponse walks presentList and, inside
 * each present, its itemList, parsing ids and counts into numbers.
 */
using System;
using System.Collections.Generic;
using LitJson;

using Http;

/// <summary>
/// The user's presents, count a page from page on.
/// </summary>
public class getPresentList : gameAPI
{
    public getPresentList()
    {
    }

    public void request(string i_UserId, int i_Count, int i_Page) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;
        m_Param["count"]  = i_Count;
        m_Param["page"]   = i_Page;

        string url = getUrl("/presentApi/getPresentList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<presentList> getResponse() {
        var return_data = new List<presentList>();
        getJsonData();

        // presentListCount and each itemListCount drive the loops, so the arrays must hold at
        // least that many entries.
        int totalCount = int.Parse((string)m_Data["presentListCount"]);
        for (int i = 0; i < totalCount; i++)
        {
            // present holds the entry, so the nested itemList reads all go through one JsonData
            // value.
            JsonData present = m_Data["presentList"][i];
            var data = new presentList();
            data.presentId     = uint.Parse((string)present["presentId"]);
            data.presentType   = (string)present["presentType"];
            data.receiptDate   = (string)present["receiptDate"];
            data.isReceived    = int.Parse((string)present["isReceived"]);
            data.itemListCount = uint.Parse((string)present["itemListCount"]);
            // The array is sized by itemListCount, so a present with count 0 gets an empty array,
            // and with count 3 the loop fills slots 0 to 2.
            data.itemList      = new itemDataList[data.itemListCount];
            for (int j = 0; j < data.itemListCount; j++)
            {
                var item = new itemDataList();
                item.itemType  = uint.Parse((string)present["itemList"][j]["itemType"]);
                item.itemId    = (string)present["itemList"][j]["itemId"];
                // itemCount goes through ushort.Parse, so a count above 65535 throws
                // OverflowException.
                item.itemCount = ushort.Parse((string)present["itemList"][j]["itemCount"]);
                data.itemList[j] = item;
            }
            return_data.Add(data);
        }

        return return_data;
    }
}
