/*
 * Fetches the list of users who greeted a player. request sends the user ID by GET, and
 * getResponse parses memberCount, newGreetedCount and memberCount entries of greetedList from
 * m_Data.
 */
using System.Collections.Generic;
using System;

public class getGreetedList : gameAPI
{
	public struct requestData
	{
		public string userId;
	}

	public struct responseData
	{
		public uint memberCount;
		public List<string> greetedList;
		public uint newGreetedCount;
	}

	//コンストラクタ
	public getGreetedList()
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

		string url = getUrl("/greetingApi/getGreetedList.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}

	//レスポンス
	public responseData getResponse()
	{
		responseData responsedata;
		responsedata = new responseData();
		responsedata.memberCount = UInt32.Parse((string)m_Data["memberCount"]);
		responsedata.greetedList = new List<string>();
		responsedata.newGreetedCount = (UInt32)UInt32.Parse((string)m_Data["newGreetedCount"]);
		// i holds memberCount cast to int and j counts up to it, so greetedList needs at least
		// memberCount entries. A memberCount above int.MaxValue turns negative and reads nothing.
		for (int i = (int)(responsedata.memberCount), j = 0; j < (long)(i); j++)
		{
			responsedata.greetedList.Add((string)m_Data["greetedList"][j]);
		}

		return responsedata;
	}
}
