/*
 * Fetches the items a user has in use. request sends userId by GET, and getResponse turns the
 * reply's itemList into usingItemData objects, one for each entry up to the reply's count.
 */
using System;
using System.Collections.Generic;

using Http;

/// <summary>
/// The items in use (battle support items), read as mainMenuApi's getUsingItemList.
/// </summary>
public class getUsingItemList : gameAPI
{
    public getUsingItemList()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/itemApi/getUsingItemList.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public List<usingItemData> getResponse() {
        var return_data = new List<usingItemData>();
        getJsonData();

        // count, not itemList's own length, bounds the loop: "0" gives an empty list, and "3"
        // reads itemList[0] to itemList[2], so itemList must hold at least that many entries.
        int itemNum = int.Parse((string)m_Data["count"]);
        for (int i = 0; i < itemNum; i++)
        {
            var item = new usingItemData();
            item.ItemType         = uint.Parse((string)m_Data["itemList"][i]["itemType"]);
            item.ItemId           = (string)m_Data["itemList"][i]["itemId"];
            item.RestUsingSeconds = uint.Parse((string)m_Data["itemList"][i]["restUsingSeconds"]);
            return_data.Add(item);
        }

        return return_data;
    }
}
