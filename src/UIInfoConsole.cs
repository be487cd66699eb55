/*
 * Adapts the shared console for the info screen by destroying its news, boss icon and arrow
 * objects. On each update it refreshes the time and recovery display and returns the base status.
 */
using UnityEngine;

/// <summary>
/// The removals in Initialize run only when InitializeBase returns true.
/// </summary>
public class UIInfoConsole : UIConsoleBase
{
	// 初期化
	public void Initialize()
	{
		// 初回処理
		if ( !InitializeBase() ) { return; }

		// お知らせ部材削除
		GameObject obj = GameObject.Find("News");
		Object.Destroy( obj );
		
		// ボスアイコン削除
		obj = GameObject.Find("BossIcon_Stage");
		Object.Destroy( obj );
		
		// 平仮名を消しながらいい感じのコンソールにする
		{
			// 矢印削除
			obj = GameObject.Find( "console_Anchor/Arrow" );
			Object.Destroy( obj );

			// 左矢印削除
			obj = GameObject.Find( "Arrow_L" );
			Object.Destroy( obj );
		}
	}

	// コンソールの更新
	public UIConsoleBase.eStatus UpdateConsole()
	{
		// 時間情報の更新
		SetTimeNow( m_time_manager.GetTime() );			// 現在時刻
		SetRecovery( m_time_manager.GetRecoveryTime() );	// プレイ値

		// バーの量を更新
		UpdateRecoveryBar( m_time_now_num / m_time_max_num );

		// 状態の変更
		return Status;
	}
}
