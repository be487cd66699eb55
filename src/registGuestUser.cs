using System;

using Http;

/// <summary>
/// Registers a guest. It sends no parameters of its own.
/// </summary>
public class registGuestUser : gameAPI
{
    public registGuestUser()
    {
    }

    public void request() {
        string url = getUrl("/userApi/registGuestUser.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }
}
