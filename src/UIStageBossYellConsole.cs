/*
 * Prepares the yell screen's console by running the base setup and destroying four scene objects
 * found by name. On each UpdateConsole call it refreshes the time and recovery display from the
 * time manager and returns the base status.
 */
using UnityEngine;

public class UIStageBossYellConsole : UIConsoleBase
{
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		InitializeBase();
		
		// 不要なものを削除
		GameObject obj = null;

		// News
		obj = GameObject.Find( "News" );
		GameObject.Destroy( obj );
		
		// ボスアイコン
		obj = GameObject.Find( "BossIcon_Stage" );
		GameObject.Destroy( obj );

		// 時間の矢印
		obj = GameObject.Find( "console_Anchor/Arrow" );
		GameObject.Destroy( obj );
			
		// 左矢印
		obj = GameObject.Find( "Arrow_L" );
		GameObject.Destroy( obj );
	}
	
	/// <summary>
	/// コンソールの更新、状態を返す
	/// </summary>
	public UIConsoleBase.eStatus UpdateConsole()
	{
		//-------------------------------
		// 時間の更新
		//-------------------------------
		SetTimeNow( m_time_manager.GetTime() );
		SetRecovery( m_time_manager.GetRecoveryTime() );
		
		UpdateRecoveryBar( m_time_now_num / m_time_max_num );
		
		return Status;
	}
	
}
