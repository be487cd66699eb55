//
//  UIRankingConsole.cs
//
using System;
using UnityEngine;

/// <summary>
/// Ranking-screen console: Initialize sets up the base and destroys four unneeded objects by name;
/// UpdateConsole refreshes the time and recovery display.
/// </summary>
public class UIRankingConsole : UIConsoleBase
{
	public UIRankingConsole()
	{
	}

	public void Initialize()
	{
		InitializeBase();
		
		// 不必要なUIを削る
		GameObject obj;
		obj = GameObject.Find ("News");
		UnityEngine.Object.Destroy(obj);
		obj = GameObject.Find ("BossIcon_Stage");
		UnityEngine.Object.Destroy(obj);
		obj = GameObject.Find ("console_Anchor/Arrow");
		UnityEngine.Object.Destroy(obj);
		obj = GameObject.Find ("Arrow_L");
		UnityEngine.Object.Destroy(obj);
	}
	
	public UIConsoleBase.eStatus UpdateConsole()
	{
		SetTimeNow(m_time_manager.GetTime());
		SetRecovery(m_time_manager.GetRecoveryTime());
		// The bar gets the current time over the maximum.
		UpdateRecoveryBar( m_time_now_num / m_time_max_num );	
		
		return Status;
	}	
}
