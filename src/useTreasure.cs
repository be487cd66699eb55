/*
 * Uses a treasure item: request sends the user id and item id by GET. getResponse reads the
 * granted item's type, id, count and IsNewItem from m_Data into a treasureBoxItemData.
 */
using System;

using Http;

class useTreasure : gameAPI
{
    public useTreasure()
    {
    }

    public void request(string i_UserId, string i_ItemId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;
        m_Param["itemId"] = i_ItemId;

        string url = getUrl("/itemApi/useTreasure.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public treasureBoxItemData getResponse() {
        var responseData = new treasureBoxItemData();

        // The type, count and IsNewItem values are parsed as uint, so each must be non-negative
        // integer text or parsing throws; itemId is copied as it stands.
        responseData.ItemType  = uint.Parse((string)m_Data["itemType"]);
        responseData.ItemId    = (string)m_Data["itemId"];
        responseData.ItemCount = uint.Parse((string)m_Data["itemCount"]);
        responseData.IsNewItem = uint.Parse((string)m_Data["isNewItem"]);

        return responseData;
    }
}
