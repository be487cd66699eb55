/*
 * Fetches the user's guild name and total play time and returns them in a profileUserData.
 */
using System;

using Http;

/// <summary>
/// The user's guild name and total play time for the profile.
/// </summary>
public class getProfileUserData : gameAPI
{
    public getProfileUserData()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/userApi/getProfileUserData.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public profileUserData getResponse() {
        var return_data = new profileUserData();
        getJsonData();

        // guildName is copied as the reply's text, while totalPlayTime must parse as a uint and
        // throws on a negative or non-numeric value.
        return_data.guildName     = (string)m_Data["guildName"];
        return_data.totalPlayTime = uint.Parse((string)m_Data["totalPlayTime"]);

        return return_data;
    }
}
