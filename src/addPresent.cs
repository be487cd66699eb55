using System;

using Http;

/// <summary>
/// Gives the user a present of presentTypeId holding the items of itemList.
/// </summary>
public class addPresent : gameAPI
{
    public addPresent()
    {
    }

    public void request(string i_UserId, string i_PresentTypeId, uint i_ItemListCount, itemDataList[] i_ItemList) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]        = i_UserId;
        m_Param["presentTypeId"] = i_PresentTypeId;
        m_Param["itemListCount"] = i_ItemListCount;
        m_Param["itemList"]      = i_ItemList;

        string url = getUrl("/presentApi/addPresent.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
