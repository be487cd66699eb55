/*
 * Sets up the console by running base setup and removing several named scene objects; each update
 * refreshes time and recovery displays from the time manager and returns the status.
 */
using UnityEngine;


public class UIConsole : UIConsoleBase
{
	
	public UIConsole()
	{
		
	}
	
	public void Initialize()
	{
		InitializeBase();
		
		// DCLでは不要なオブジェクトを削除
		GameObject obj = GameObject.Find("News");
		Destroy(obj);
		
		obj = GameObject.Find("BossIcon_Stage");
		Destroy(obj);
		
		obj = GameObject.Find("console_Anchor/Arrow");
		Destroy(obj);
		
		obj = GameObject.Find("Arrow_L");
		Destroy(obj);
	}
	
	public eStatus UpdateConsole()
	{
		SetTimeNow(m_time_manager.GetTime());
		SetRecovery(m_time_manager.GetRecoveryTime());
		// The bar gets the current time as a fraction of the maximum.
		UpdateRecoveryBar(m_time_now_num / m_time_max_num);
		
		return Status;
	}
}
