/*
 * Reuses the console base on the profile screen: Initialize sets up the base and destroys four
 * objects, and UpdateConsole, called repeatedly, refreshes time, recovery and bar fill before
 * returning the base status.
 */
using UnityEngine;

public class UIProfileConsole : UIConsoleBase
{
	#region Public Method

	/** @brief 初期化 */
    public void Initialize()
	{
		InitializeBase();

		// 使わないコンポーネントを削除
		GameObject news = GameObject.Find("News");
		Destroy(news);

		GameObject boss = GameObject.Find("BossIcon_Stage");
		Destroy(boss);

		GameObject arrow = GameObject.Find("console_Anchor/Arrow");
		Destroy(arrow);

		arrow = GameObject.Find("Arrow_L");
		Destroy(arrow);
	}

	public UIConsoleBase.eStatus UpdateConsole()
	{
		// 時間更新
		SetTimeNow(m_time_manager.GetTime());
		SetRecovery(m_time_manager.GetRecoveryTime());

		// 液体バー更新
		UpdateRecoveryBar(m_time_now_num / m_time_max_num);

		return Status;
	}

	#endregion
}
