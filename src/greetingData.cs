/*
 * Result of getGreetingList: MemberCount from the server, and TargetUserList holding that many
 * user IDs.
 */
using System.Collections.Generic;
using System;

public class greetingData
{
	private UInt32 m_memberCount;
	private List<string> m_targetUserList;

	public UInt32 MemberCount
	{
		get { return m_memberCount; }
		set { m_memberCount = value; }
	}
	public List<string> TargetUserList
	{
		get { return m_targetUserList; }
		set { m_targetUserList = value; }
	}
}
