/*
 * Sends a batch add-item call: the whole itemDataList array is stored in m_Param as one object
 * under itemList, next to the user id, and sent by GET after logging the URL.
 */
using System;

using Http;

class addItemList : gameAPI
{
    public addItemList()
    {
    }

    public void request(string i_UserId, itemDataList[] i_ItemList) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]   = i_UserId;
        m_Param["itemList"] = (object)i_ItemList;

        string url = getUrl("/itemApi/addItemList.php");
		CustomDebug.Log(url);
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
