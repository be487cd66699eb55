/*
 * Console bar for the treasure screen: Initialize runs the base setup and destroys four scene
 * objects, and UpdateConsole refreshes the time, the recovery and the recovery bar.
 */
using UnityEngine;

public class UITreasureConsole : UIConsoleBase
{
	// 公開メソッド
	public void Initialize()
	{
        // 基底クラス
        InitializeBase();

        // 不要要素のFindと削除
        GameObject obj_rem = GameObject.Find("News");
        Destroy(obj_rem);

        obj_rem = GameObject.Find("BossIcon_Stage");
        Destroy(obj_rem);

		obj_rem = GameObject.Find ("console_Anchor/Arrow");
		Destroy (obj_rem);

        obj_rem = GameObject.Find("Arrow_L");
        Destroy(obj_rem);
    }

    // 更新関数
    public UIConsoleBase.eStatus UpdateConsole()
    {
        SetTimeNow(m_time_manager.GetTime());
        SetRecovery(m_time_manager.GetRecoveryTime());
        // The bar's fill is current time divided by maximum time.
        UpdateRecoveryBar(m_time_now_num / m_time_max_num);
        return Status;
    }
}
