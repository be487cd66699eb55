using UnityEngine;

/// <summary>
/// チュートリアル用の矢印UI
/// </summary>
public class TutorialArrow : MonoBehaviour
{
	/// <summary>
	/// Values index rows of POSITION, so the order here must match the row order there; NUM is the
	/// row count.
	/// </summary>
	public enum ePositionType
	{
		RELOAD = 0,		// リロード
		BOX = 1,		// 宝箱
		OPEN_BOX1 = 2,	// 宝箱(1件目)
		OPEN_BOX2 = 3,	// 宝箱を開ける
		EQUIP1 = 4,		// 装備
		EQUIP2 = 5,		// 装備変更
		CHANGE_GUN = 6,	// 武器変更
		HELPER_ICON = 7,// HelperIcon
		NUM,
	}

	private UIPanel						m_parent_panel;
	private UIPanel						m_panel;
	private TweenPosition				m_tween;

	/// <summary>
	/// Each row is x, y, z local position for the arrow's parent panel, in ePositionType order; a
	/// type of NUM or more throws IndexOutOfRange.
	/// </summary>
	public float[,] POSITION = new float[,]
	{
		// リロード
		{-362f, -92f, -2},
		// 宝箱
		{-112f, -56f, -2},
		// 宝箱(1件目)
		{-70f, 106f, -2},
		// 宝箱を開ける
		{-94f, -28, -150f},
		// 装備
		{-280f, 106f, -8},
		// 装備変更
		{-306f, -134f, -5},
		// 武器変更
		{362f, -100f, -10},
		// HelperIcon
		{168f, -120f, -2},
	};

	// Use this for initialization
	void Awake()
	{
		// 右矢印
		if (GameObject.Find("Tutorial_Arrow") == null)
		{
			// 矢印を表示しない
			return;
		}
		// Only reached when Tutorial_Arrow exists; if Arrow_Panel or its children are missing,
		// Find returns null and this throws.
		m_parent_panel = GameObject.Find("Arrow_Panel").GetComponent("UIPanel") as UIPanel;
		m_panel = GameObject.Find("Arrow_Panel/Arrow").GetComponent("UIPanel") as UIPanel;
		// Starts hidden until DispStart is called.
		m_panel.enabled = false;

		m_tween = GameObject.Find("Arrow_Panel/Arrow/Tutorial_Arrow").GetComponent("TweenPosition") as TweenPosition;
		return;
	}

	/// <summary>
	/// 表示開始
	/// </summary>
	public void DispStart(ePositionType i_type)
	{
		// Fields stay null when Awake returned early, so every public method quietly does nothing
		// then.
		if (m_parent_panel == null || m_panel == null)
		{
			return;
		}

		// Example: EQUIP1 gives (-280, 106, -8).
		Vector3 i_pos = new Vector3(POSITION[(int)i_type, 0], POSITION[(int)i_type, 1], POSITION[(int)i_type, 2]);

		// 座標指定
		m_parent_panel.transform.localPosition = i_pos;

		// 表示
		m_panel.enabled = true;
		return;
	}

	/// <summary>
	/// 表示終了
	/// </summary>
	public void DispEnd()
	{
		if (m_parent_panel == null || m_panel == null)
		{
			return;
		}

		// 非表示
		m_panel.enabled = false;
		return;
	}

	/// <summary>
	/// 表示中か判定
	/// </summary>
	public bool IsDisp()
	{
		if (m_parent_panel == null || m_panel == null)
		{
			return false;
		}

		return m_panel.enabled;
	}

	/// <summary>
	/// 停止中
	/// </summary>
	public void Pause()
	{
		if (m_parent_panel == null || m_panel == null)
		{
			return;
		}

		// The tween is looked up separately and may be missing even when both panels exist.
		if (m_tween == null)
		{
			return;
		}

		// Disabling the tween stops its motion without hiding the arrow.
		m_tween.enabled = false;
	}

	/// <summary>
	/// 再生中
	/// </summary>
	public void Resume()
	{
		if (m_parent_panel == null || m_panel == null)
		{
			return;
		}

		if (m_tween == null)
		{
			return;
		}

		m_tween.enabled = true;
	}
}
