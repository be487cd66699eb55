/*
 * Adapts the shared top-of-screen console for the equipment screen. Initialize runs the base setup
 * first, then removes the news, stage boss icon and arrow objects. Each UpdateConsole call pushes
 * the time manager's current and recovery times into the display.
 */
using UnityEngine;

//! ゲーム画面の上部にあるゲーム情報表示
public class UIConsoleEquip : UIConsoleBase
{
    //! コンストラクタ
    public UIConsoleEquip()
    {
    }

    //! 初期化
    public void Initialize()
    {
        if(InitializeBase() == false){
            return;
        }

        // 不要な表示を削除する
        GameObject obj;
        obj = GameObject.Find("News");
        GameObject.Destroy(obj);
        
        obj = GameObject.Find("BossIcon_Stage");
        GameObject.Destroy(obj);

        obj = GameObject.Find("console_Anchor/Arrow");
        GameObject.Destroy(obj);

        obj = GameObject.Find("Arrow_L");
        GameObject.Destroy(obj);
    }

    //! ゲーム情報表示の値を更新
    public eStatus UpdateConsole()
    {
        SetTimeNow(m_time_manager.GetTime());
        SetRecovery(m_time_manager.GetRecoveryTime());
        UpdateRecoveryBar(m_time_now_num/m_time_max_num);
        return Status;
    }
}
