using System;

using Http;

/// <summary>
/// Adds to (or, with a negative value, takes from) the user's real money and game money.
/// </summary>
public class addUserGmRm : gameAPI
{
    public struct requestData
    {
        public string userId;
        public int realMoney;
        public int gameMoney;
    }

    public addUserGmRm()
    {
    }

    public void request(requestData i_Data) {
        if (i_Data.userId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"]    = i_Data.userId;
        m_Param["realMoney"] = i_Data.realMoney;
        m_Param["gameMoney"] = i_Data.gameMoney;

        string url = getUrl("/userApi/addUserGmRm.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
