/*
 * Marks news entries as read. request puts userId and the whole uniqueIdList array into m_Param
 * and sends a GET, and the array is not checked for null or emptiness.
 */
using System;

using Http;

/// <summary>
/// Marks news entries (their UniqueId) as read.
/// </summary>
public class setNewsUserRead : gameAPI
{
    public setNewsUserRead()
    {
    }

    public void request(string i_UserId, uint[] i_UniqueIdList) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]       = i_UserId;
        m_Param["uniqueIdList"] = i_UniqueIdList;

        string url = getUrl("/newsApi/setNewsUserRead.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
