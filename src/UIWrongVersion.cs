/*
 * Shows a sub-window with a fixed message and an OK button, then fades the screen and loads the
 * "InitialCheck" scene once OK is pressed. Initialize must run first: it finds the objects under
 * "Shop_Sub_Panel", wires the OK button and hides the window, and Update does nothing before that.
 * Show starts the fade-in, Update steps through FADEIN, MAIN and FADEOUT, and ClickButtonOk sets
 * the flag that ends MAIN.
 */
using UnityEngine;

public class UIWrongVersion : MonoBehaviour
{
	public enum eStatus
	{
		NONE,
		FADEIN,
		MAIN,
		FADEOUT,
		NUM,
	}
	public enum eSubWindowButton
	{
		NONE,
		OK,		// OKボタンのみ
		YES_NO,	// YESボタンとNOボタン
	}

	private bool m_is_initialize = false;

	private ScreenManager m_screen;

	private eStatus m_status = eStatus.NONE;
	private UISprite m_back;
	private UIPanel m_window;

	private Animation m_back_anim;
	private Animation m_window_anim;

	private UILabel m_text;
	private GameObject m_button_yes;
	private GameObject m_button_no;
	private GameObject m_button_ok;

	private bool m_is_clicked;

	private Vector3 m_pos = Vector3.zero;
	private float m_elpasedTime = 0f;
	/// <summary>
	/// Fade-in length in seconds: IncrementAlpha divides elapsed time by it, so full alpha comes
	/// after one third of a second.
	/// </summary>
	private float m_leftTime = (1f/3f);

	private string m_msg = "数据版本不匹配。\n将要返回主画面。";

	/// <summary>
	/// The body runs only once, and later calls return at once, so the objects are looked up by
	/// path a single time.
	/// </summary>
	public void Initialize()
	{
		if(m_is_initialize==true){
			return;
		}
		m_is_initialize = true;

		m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;

		GameObject.Find("Shop_Sub_Panel/window/Many").SetActiveRecursively(false);
		GameObject.Find("Shop_Sub_Panel/window/Hihou").SetActiveRecursively(false);

		m_back = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window = GameObject.Find("Shop_Sub_Panel/window").GetComponent("UIPanel")as UIPanel;

		m_back_anim = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").animation;
		m_window_anim = GameObject.Find("Shop_Sub_Panel/window").animation;

		m_text = GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent("UILabel") as UILabel;
		Vector3 text_pos = m_text.transform.localPosition;                          
        text_pos.y = 30f;             
        m_text.transform.localPosition = text_pos;   
		
		m_text.text = m_msg;


		

		m_button_yes = GameObject.Find("Shop_Sub_Panel/window/Btn_Yes");
		m_button_no = GameObject.Find("Shop_Sub_Panel/window/Btn_No");
		m_button_ok = GameObject.Find("Shop_Sub_Panel/window/Btn_Ok");

		// This is read after the y change above, so StartSub puts the label back at y = 30 each
		// time the window opens.
		m_pos = m_text.transform.localPosition;

		// The button calls the method named here on this object, so renaming ClickButtonOk breaks
		// the OK button.
		UIButtonMessage button_message_ok = m_button_ok.GetComponent("UIButtonMessage") as UIButtonMessage;
		button_message_ok.target = this.gameObject;
		button_message_ok.functionName = "ClickButtonOk";

		// The window starts transparent and hidden with every button off, so nothing shows until
		// Show.
		SetAlpha(0f, string.Empty);
		EndSub();
	}


	/// <summary>
	/// The OK sprite is made visible here, but its collider stays off until the fade-in animations
	/// end, so it can't be clicked early.
	/// </summary>
	public void Show()
	{
		SetValidButton(m_button_yes, false);
		SetValidButton(m_button_no, false);

		SetValidButtonVisible(m_button_ok, true);
		StartSub();
	}

	/// <summary>
	/// This plays the closing animations and turns off the button colliders; m_status is left
	/// unchanged.
	/// </summary>
	public void Close()
	{
		ButtonDisabled();
		
		m_elpasedTime = 0f;

		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");



	}
	public void ClickButtonOk()
	{
		m_is_clicked=true;
	}


	//-------------------------------------------------
	private void StartSub()
	{

		m_elpasedTime = 0f;
		
		m_back.enabled = true;
		m_window.enabled = true;

		m_text.transform.localPosition = m_pos;

		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");

		m_status = eStatus.FADEIN;
	}
	private void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;

		SetValidButton(m_button_yes, false);
		SetValidButton(m_button_no, false);
		SetValidButton(m_button_ok, false);
	}




	/// <summary>
	/// Called each frame during FADEIN, this raises alpha and returns true only once neither
	/// in-animation is playing, turning on the OK collider at that point.
	/// </summary>
	public bool IsEndInAnim()
	{
		IncrementAlpha();


		if (m_back_anim.IsPlaying("SubWin_bk_In_ani")==true) return false;
		if (m_window_anim.IsPlaying("SubWindow_In_ani")==true) return false;
		
		SetValidButtonCollision(m_button_ok, true);
		
		return true;
	}

	private void IncrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;
		// For example, after frames adding up to 0.2 s, alpha is 0.2 / (1/3) = 0.6; from 1/3 s on
		// it is held at 1.
		float alpha = m_elpasedTime / m_leftTime;	
		if (1f < alpha) alpha = 1f;				
		
		SetAlpha(alpha, string.Empty);
	}

	/// <summary>
	/// Sets alpha on every label and sprite under the window, skipping any whose object name equals
	/// i_name.
	/// </summary>
	public void SetAlpha(float i_alpha, string i_name)
	{
		UILabel[] objects = m_window.GetComponentsInChildren<UILabel>();
		foreach (UILabel obj in objects)
		{
			if (obj.name == i_name)
				continue;

			obj.alpha = i_alpha;
		}

		UISprite[] sprites = m_window.GetComponentsInChildren<UISprite>();
		foreach (UISprite sp in sprites)
		{
			if (sp.name == i_name)
				continue;

			sp.alpha = i_alpha;
		}
	}

	private void SetValidButton(GameObject i_button, bool i_valid)
	{
		SetValidButtonCollision(i_button, i_valid);
		SetValidButtonVisible(i_button, i_valid);
	}
	private void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		BoxCollider button_collider = i_button.GetComponent("BoxCollider") as BoxCollider;
		if (null != button_collider)
		{
			button_collider.enabled = i_valid;
		}
	}
	private void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		// Takes the first UISprite on the button or its children; a button without one is left as
		// it is.
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if (null != sprite)
		{
			sprite.enabled = i_valid;
		}
	}


	

	public void Update ()
	{
		if (m_is_initialize == false)
		{
			return;
		}

		if (m_status == eStatus.FADEOUT)
		{
			// Waits until the screen fade started in MAIN has stopped playing before loading the
			// scene.
			if (m_screen.IsPlaying() == false)
			{
			
				Application.LoadLevel("InitialCheck");
			}
		}
		else
		if (m_status == eStatus.FADEIN)
		{
			if (IsEndInAnim()==true)
			{
				SetValidButtonCollision(m_button_ok, true);
				m_status = eStatus.MAIN;
			}
		}
		else
		if (m_status == eStatus.MAIN)
		{
			if(m_is_clicked==true)
			{
				m_screen.Fadeout();
				m_status = eStatus.FADEOUT;
			}
		}
	}

	public void ButtonDisabled()
	{
		SetValidButtonCollision(m_button_yes, false);
		SetValidButtonCollision(m_button_no, false);
		SetValidButtonCollision(m_button_ok, false);
	}
}
