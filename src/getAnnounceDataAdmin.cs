/*
 * Sends a GET request for a user's admin announcement list, throwing on a null id, and turns the
 * reply into an announceData holding the count and the strings.
 */
using UnityEngine;

//お知らせ情報取得API
//ユーザーが見れるお知らせではない
class getAnnounceDataAdmin : gameAPI
{
	public void request(string i_UserId)
	{
		
		if (i_UserId == null){
			/* UserId取得不可能時の処理 */
			throw new System.Exception("unavailable null input");
		}
		
		m_Param [ "userId" ] = i_UserId; // ユーザID
		
		var url = getUrl ("/announceApi/getAnnounceDataAdmin.php");

		CustomDebug.Log (url);
		
		base.request (url , Http.WWWConnector.HttpMethod.GET);
	}

	public announceData getResponse()
	{
		announceData output = new announceData ();
		
		output.AnnounceList = new System.Collections.Generic.List<string> ();

		// 件数はここだけとったれ！
		output.Count = uint.Parse((string)m_Data["count"]); 
	
		
		// 取得結果格納
		for (int i = 0; i < output.Count; i++)
		{
			// Reads exactly Count entries from announceList, so that array must hold at least as
			// many.
			string s = (string)m_Data ["announceList"][i];
			output.AnnounceList.Add ( s );

		}

		return output;
	}
}
