/*
 * Finds the login window's background sprite and panel under a root path chosen by kind, routes
 * its Yes and No buttons to this object, and then shows or hides the window. Initialize must run
 * before SetVisible, because SetVisible uses the references that Initialize stores.
 */
using UnityEngine;

/// <summary>
/// Induction window of InitialCheck: the login prompt. It sits on "InitialCheck" beside
/// SceneInitialCheckController, and its Yes and No buttons send OnLoginYesButton and
/// OnLoginNoButton to that object.
/// </summary>
public class InductionWindow : MonoBehaviour
{
	public enum eKind
	{
		LOGIN = 0,
	}

	// 窓のルート(種類ごと)
	private string[] WINDOW_NAME = new string[]{
		"Induction_Window/Tre_Sub_Anchor/Tre_Sub_Panel",
	};
	// はい/いいえボタンの送信先関数(種類ごと)
	private string[] YES_FUNCTION = new string[]{ "OnLoginYesButton" };
	private string[] NO_FUNCTION = new string[]{ "OnLoginNoButton" };

	/// <summary>
	/// Set by the first Initialize, so later calls keep the first kind's references and don't route
	/// the buttons again.
	/// </summary>
	bool		m_is_initialize = false;

	UISprite	m_back;		// 背景
	UIPanel		m_window;	// 窓

	public void Initialize(eKind i_kind)
	{
		if(m_is_initialize == true) return;

		m_is_initialize = true;

		// The eKind value indexes all three tables, so a new kind needs an entry at the same index
		// in each of them. LOGIN = 0 picks the first entries.
		string root = WINDOW_NAME[(int)i_kind];
		m_back		= GameObject.Find(root + "/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window	= GameObject.Find(root + "/window").GetComponent("UIPanel") as UIPanel;

		UICommon.SetButtonMessage(GameObject.Find(root + "/window/Btn_Yes"), gameObject, YES_FUNCTION[(int)i_kind]);
		UICommon.SetButtonMessage(GameObject.Find(root + "/window/Btn_No"), gameObject, NO_FUNCTION[(int)i_kind]);
	}

	public void SetVisible(bool i_visible)
	{
		m_back.enabled = i_visible;
		m_window.enabled = i_visible;

		// Every label and sprite under the window also gets alpha 1 when shown and 0 when hidden.
		float alpha = i_visible ? 1.0f : 0.0f;
		foreach (UILabel label in m_window.GetComponentsInChildren<UILabel>())
		{
			label.alpha = alpha;
		}
		foreach (UISprite sprite in m_window.GetComponentsInChildren<UISprite>())
		{
			sprite.alpha = alpha;
		}
	}

	public void SetWindowButtonCollision(eKind i_kind, bool i_valid)
	{
		// The buttons are looked up by path on each call, so this doesn't rely on Initialize.
		SetValidButtonCollision(GameObject.Find(WINDOW_NAME[(int)i_kind] + "/window/Btn_Yes"), i_valid);
		SetValidButtonCollision(GameObject.Find(WINDOW_NAME[(int)i_kind] + "/window/Btn_No"), i_valid);
	}

	void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		BoxCollider box = i_button.GetComponent("BoxCollider") as BoxCollider;
		// A button without a BoxCollider is left as it is.
		if(box != null)
		{
			box.enabled = i_valid;
		}
	}
}
