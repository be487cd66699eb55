/*
 * Tells the server which greetings a player has confirmed. request sends the user ID, memberCount
 * and the greetedList list by GET.
 */
using System.Collections.Generic;
using System;

public class setConfirmGreetedList : gameAPI
{
	public struct requestData
	{
		public string userId;
		public uint memberCount;
		public List<string> greetedList;
	}


	//コンストラクタ
	public setConfirmGreetedList()
	{

	}

	//リクエスト
	public void request(requestData i_data)
	{
		if (i_data.userId == null)
		{
			throw new Exception("unavaliable null input.");
		}
		m_Param["userId"] = i_data.userId;
		m_Param["memberCount"] = i_data.memberCount;
		// The list object itself is stored, and memberCount is sent separately without being
		// compared to greetedList.Count.
		m_Param["greetedList"] = i_data.greetedList;

		string url = getUrl("/greetingApi/setConfirmGreetedList.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
