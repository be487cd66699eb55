/*
 * Drives a popup info window made of a background sprite, a panel with its animations, several
 * buttons and a web view overlay. Initialize runs once, finds its parts by fixed paths, wires the
 * OK button to send ClickButton to System/Scene, and hides the other buttons, the web view and the
 * window. The caller then calls StartInfo, loads a URL, and polls IsEndInAnim each frame until it
 * returns true; later it calls ClickButtonOk and polls IsEndOutAnim the same way. Both polls
 * advance m_elpasedTime to fade the window's labels and sprites, and StartSub and ClickButtonOk
 * reset that timer.
 */
using UnityEngine;

public class UIStartUpInfo : MonoBehaviour
{
	public void Initialize()
	{
		if(m_is_initialize)
		{
			return;
		}

		m_is_initialize = true;

		m_back = GameObject.Find("Info_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window = GameObject.Find("Info_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
		m_back_anim = GameObject.Find("Info_Sub_Panel/SubWindow_Back").animation;
		m_window_anim = GameObject.Find("Info_Sub_Panel/window").animation;		
		m_button_yes = GameObject.Find("Info_Sub_Panel/window/Btn_Yes");
		m_button_no  = GameObject.Find("Info_Sub_Panel/window/Btn_No");
		m_button_ok  = GameObject.Find("Info_Sub_Panel/window/Btn_Ok");
		m_button_back  = GameObject.Find("Info_Sub_Panel/window/Btn_Back");
		m_button_read  = GameObject.Find("Info_Sub_Panel/window/Btn_Kidoku");
		m_button_receive  = GameObject.Find("Info_Sub_Panel/window/Btn_Receive");

		GameObject scene_obj = GameObject.Find("System/Scene");
		UICommon.SetButtonMessage(m_button_ok , scene_obj, "ClickButton");

		SetValidButton(m_button_yes, false);
		SetValidButton(m_button_no , false);
		SetValidButton(m_button_back , false);
		SetValidButton(m_button_read , false);
		SetValidButton(m_button_receive , false);

		InitWebView();
		SetWebViewVisiblity(false);

		SetAlpha(0.0f, string.Empty);
		EndSub();
	}

	public void StartInfo()
	{
		StartSub();
		// The OK sprite shows now, but its collider stays off until IsEndInAnim finishes, so it
		// cannot be clicked during the in animation.
		SetValidButtonVisible(m_button_ok, true);
	}

	public void ClickButtonOk()
	{
		// Resetting here makes DecrementAlpha start from full opacity.
		m_elpasedTime = 0.0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
		SetWebViewVisiblity(false);
	}

	private void StartSub()
	{
		m_elpasedTime = 0.0f;
		m_back.enabled = true;
		m_window.enabled = true;
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
	}

	private void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;
		SetValidButton(m_button_yes, false);
		SetValidButton(m_button_no , false);
		SetValidButton(m_button_ok , false);
		SetValidButton(m_button_back , false);
		SetValidButton(m_button_read , false);
		SetValidButton(m_button_receive , false);
	}

	public bool IsEndInAnim()
	{
		// Alpha advances before the animation checks, so the fade keeps moving on frames that
		// return false.
		IncrementAlpha();

		if(m_back_anim.IsPlaying("SubWin_bk_In_ani"))
		{
			return false;
		}

		if(m_window_anim.IsPlaying("SubWindow_In_ani"))
		{
			return false;
		}

		SetValidButtonCollision(m_button_ok  , true);
		// The web view appears only after both in animations end, and ClickButtonOk hides it
		// again.
		SetWebViewVisiblity(true);
		return true;
	}

	public bool IsEndOutAnim()
	{
		DecrementAlpha();

		if(m_back_anim.IsPlaying("SubWin_bk_Out_ani"))
		{
			return false;
		}

		if(m_window_anim.IsPlaying("SubWindow_Out_ani"))
		{
			return false;
		}

		EndSub();
		return true;
	}

	private void IncrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;

		// With m_leftTime about 0.333 s, 0.1 s elapsed gives alpha 0.3, and from about 0.333 s on
		// it is clamped to 1.
		float alpha = (m_elpasedTime/ m_leftTime);

		if(1.0f < alpha)
		{
			alpha = 1.0f;
		}
		SetAlpha(alpha, string.Empty);
	}

	private void DecrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;

		// The negated ratio is clamped at -1 and then shifted up by 1, so 0.1 s gives 0.7 and
		// 0.333 s or more gives 0.
		float alpha = -(m_elpasedTime/ m_leftTime);

		if(alpha < -1.0f)
		{
			alpha = -1.0f;
		}

		alpha += 1.0f;

		SetAlpha(alpha, string.Empty);
	}

	public void SetAlpha(float i_alpha, string i_name)
	{
		// Sets alpha on every label and sprite under the window except those whose name equals
		// i_name.
		UILabel[] labels = m_window.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels)
		{
			if(label.name == i_name)
			{
				continue;
			}
			label.alpha = i_alpha;
		}
		UISprite[] sprite = m_window.GetComponentsInChildren<UISprite>();
		foreach(UISprite icon in sprite)
		{
			if(icon.name == i_name)
			{
				continue;
			}
			icon.alpha = i_alpha;
		}
	}

	private void SetValidButton(GameObject i_button, bool i_valid)
	{
		SetValidButtonCollision(i_button, i_valid);
		SetValidButtonVisible(i_button, i_valid);
	}
	
	private void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		// A button with no BoxCollider, or with no child sprite, is left unchanged.
		BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
		if(collider != null)
		{
			collider.enabled = i_valid;
		}
	}

	private void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if(sprite != null)
		{
			sprite.enabled = i_valid;
		}
	}

	private void InitWebView()
	{
		// Reuses a web view agent found among the children or adds one; if that fails the field
		// stays null, and LoadWebViewURL and SetWebViewVisiblity then do nothing.
		m_web_view_obj = GetComponentInChildren<WebViewObjectAgent>();
		if(m_web_view_obj == null)
		{
			m_web_view_obj = gameObject.AddComponent<WebViewObjectAgent>();

			if(m_web_view_obj == null)
			{
				CustomDebug.Log("[E] UIStartUpInfo : Failed to create WebViewObjectAgent.");
				return;
			}else{
				CustomDebug.Log("[I] UIStartUpInfo : Create WebViewObjectAgent.");
			}
		}

		m_web_view_obj.Initialize();
		m_web_view_obj.InitWebView();
		m_web_view_obj.SetMarginsAdjustResolution(152, 98, 152, 142);
	}

	public void LoadWebViewURL(string i_url)
	{
		if(m_web_view_obj == null)
		{
			return;
		}
		m_web_view_obj.LoadURL(i_url);
	}

	private void SetWebViewVisiblity(bool i_visible)
	{
		if(m_web_view_obj == null)
		{
			return;
		}

		m_web_view_obj.SetVisibility(i_visible);
	}

//		メンバ変数
	private	bool						m_is_initialize	= false;
	private	UISprite					m_back ;						//	バックグランド	//enable
	private UIPanel						m_window ;						//	1枚窓製				//enable						
	private Animation					m_back_anim;					//	バックグランド	//enable	//event
	private Animation					m_window_anim;					//  1枚窓性				//enable	//event
	private GameObject					m_button_yes;					//  はいボタン			//event
	private GameObject					m_button_no;					//  いいえボタン			//event
	private GameObject					m_button_ok;					//  下のボタン			//event
	private GameObject					m_button_back;					//  戻るボタン
	private GameObject					m_button_read;					//  既読ボタン
	private GameObject					m_button_receive;				//  受信ボタン
	private float						m_elpasedTime = 0.0f;			//	経過時間
	/// <summary>
	/// Fade length in seconds, used for both fading in and fading out.
	/// </summary>
	private readonly float				m_leftTime = 0.33333333f;
	private WebViewObjectAgent			m_web_view_obj;					//	WebViewObject.
}
