/*
 * Sends an add-item call: request throws only when the user id is null, stores user, item type,
 * item id and count in m_Param, then builds the item API URL, logs it and issues a GET; no reply
 * is parsed here.
 */
using System;

using Http;

class addItem : gameAPI
{
    //--------------------- メソッド ---------------------

    public addItem()
    {
    }

    public void request(
        string i_UserId,
        uint   i_ItemType,
        string i_ItemId,
        uint   i_ItemCount) {
            
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]    = i_UserId;
        m_Param["itemType"]  = i_ItemType;
        m_Param["itemId"]    = i_ItemId;
        m_Param["itemCount"] = i_ItemCount;

        string url = getUrl("/itemApi/addItem.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
