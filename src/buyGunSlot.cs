/*
 * Buys a gun slot: request sends only the user id by GET, and getResponse loads the JSON reply and
 * parses its gunSlotCount text into a uint.
 */
using System;

using Http;

class buyGunSlot : gameAPI
{
    public buyGunSlot()
    {
    }

    public void request(string i_UserId) {
        if (i_UserId == null) {
            throw new Exception("unavailable null input");
        }

        m_Param["userId"] = i_UserId;

        string url = getUrl("/itemApi/buyGunSlot.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public uint getResponse() {
        getJsonData();
        // uint.Parse throws unless gunSlotCount is digit text within uint range.
        return uint.Parse((string)m_Data["gunSlotCount"]);
    }
}
