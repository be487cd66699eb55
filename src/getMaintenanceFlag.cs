/*
 * Queries maintenance status with no parameters: request sends a bare GET, and getResponse loads
 * the reply and reads a flag and a nextMaintenance uint.
 */
using Http;

class getMaintenanceFlag : gameAPI
{
    public struct responseData
    {
        public bool   maintenanceFlag;
        public uint   nextMaintenance;
    }

    public getMaintenanceFlag()
    {
    }

    public void request()
    {
        string url = getUrl("/maintenanceCheckApi/getMaintenanceFlag.php");
        base.request(url, WWWConnector.HttpMethod.GET);
    }

    public responseData getResponse()
    {
        var responseData = new responseData();
        getJsonData();

        // Only the exact text "0" maps to false; "1" or any other text maps to true.
        responseData.maintenanceFlag = ((string)m_Data["maintenanceFlag"] == "0") ? false : true;
        responseData.nextMaintenance = uint.Parse((string)m_Data["nextMaintenance"]);

        return responseData;
    }
}
