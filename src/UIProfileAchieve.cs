/*
 * Shows and hides the object named Profile3 with all its children; Initialize finds it once and
 * hides it, and must run before SetActive.
 */
using UnityEngine;

public class UIProfileAchieve : MonoBehaviour
{
    bool m_is_initialize = false;
	GameObject m_base;

	#region Public Method

	/** @brief 初期化 */
    public void Initialize()
    {
        if(m_is_initialize)
        {
            return;
        }
        m_is_initialize = true;

		m_base = GameObject.Find("Profile3");

		// デフォルトは非表示
		SetActive(false);
    }

    /** @brief 表示切替 */
    public void SetActive(bool i_active)
    {
		m_base.SetActiveRecursively(i_active);
    }

	#endregion
}
