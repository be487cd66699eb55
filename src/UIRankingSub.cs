//
//  UIRankingSub.cs
//
using UnityEngine;

/// <summary>
/// Shows a yes/no sub-window whose text includes a guild name, then replaces it in place with an OK
/// stage. Initialize runs once. The caller sets the name with SetGuildName and calls ShowNyudan,
/// then polls IsEndInAnim until Yes and No become clickable. UpdateSub fades out, swaps the buttons
/// and fades back in. Close followed by polling IsEndOutAnim fades the window away and resets it.
/// Every fade uses m_elpasedTime, which is reset at the start of each phase.
/// </summary>
public class UIRankingSub : MonoBehaviour
{
	public enum eStatus
	{
		FADEOUT = 0,
		FADEIN,
		
		NUM
	}
	
	Vector3 m_pos = Vector3.zero;
	 
	bool m_is_initialize = false;
	eStatus m_status = eStatus.FADEOUT;
	
	UISprite m_back;
	UIPanel m_window;
	Animation m_back_anim;
	Animation m_window_anim;
	UILabel m_text;
	GameObject m_button_yes;
	GameObject m_button_no;
	GameObject m_button_ok;
	
	float m_elpasedTime;
	/// <summary>
	/// Full fade time in seconds for IncrementAlpha and DecrementAlpha; m_leftTime2 is half of it
	/// (1/6 s) and is used by UpdateSub.
	/// </summary>
	float m_leftTime = 1.0f / 3.0f;
	float m_leftTime2 = 1.0f / 3.0f * 0.5f;

	public string[] m_str_base;
	string m_guild_name = System.String.Empty;
	
	public void Initialize()
	{
		if( m_is_initialize )
		{
			return;
		}
		m_is_initialize = true;
		
		GameObject.Find("Shop_Sub_Panel/window/Many").SetActiveRecursively(false);
		GameObject.Find("Shop_Sub_Panel/window/Hihou").SetActiveRecursively(false);

		m_back = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window = GameObject.Find("Shop_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
		m_back_anim = GameObject.Find ("Shop_Sub_Panel/SubWindow_Back").animation;
		m_window_anim = GameObject.Find ("Shop_Sub_Panel/window").animation;
		m_text = GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent("UILabel") as UILabel;
		// The two-button text sits 15 units up and m_pos keeps that height; UpdateSub lowers it by
		// 15, to 0, for the OK stage.
		Vector3 v = m_text.transform.localPosition;
		v.y = 15.0f;
		m_text.transform.localPosition = v;
		m_button_yes = GameObject.Find("Shop_Sub_Panel/window/Btn_Yes");
		m_button_no = GameObject.Find("Shop_Sub_Panel/window/Btn_No");
		m_button_ok = GameObject.Find("Shop_Sub_Panel/window/Btn_Ok");
		
		m_pos = m_text.transform.localPosition;
		
		GameObject obj = GameObject.Find ("Shop_Sub_Panel");
		v = obj.transform.localPosition;
		// The panel is moved to z = -100, then made transparent and disabled until StartSub.
		v.z = -100.0f;
		obj.transform.localPosition = v;
		SetAlpha( 0.0f, System.String.Empty );
		
		EndSub();
	}
	
	public void ShowNyudan()
	{
		m_text.text = m_guild_name + "向公会发出了入会申请。\n确定这样做吗？";
		SetValidButtonVisible( m_button_yes, true );
		SetValidButtonVisible( m_button_no, true );
		SetValidButton( m_button_ok, false );
		
		StartSub();
	}

	//-------------------------------------------------------------------------
	/// @brief  表示されているサブウインドウを消去します。
	//-------------------------------------------------------------------------
	public void Close()
	{
		ButtonDisabled();
		m_elpasedTime = 0.0f;
		m_back_anim.Play( "SubWin_bk_Out_ani" );
		m_window_anim.Play( "SubWindow_Out_ani" );
	}
	
	void StartSub()
	{
		m_elpasedTime = 0.0f;
		// Starting at FADEOUT means the first UpdateSub call fades the prompt out.
		m_status = eStatus.FADEOUT;
		m_back.enabled = true;
		m_window.enabled = true;
		m_back.alpha = 0.0f;
		SetAlpha(0.0f, "SubWindow");
		m_text.transform.localPosition = m_pos;
		
		m_back_anim.Play( "SubWin_bk_In_ani" );
		m_window_anim.Play( "SubWindow_In_ani" );
	}
	
	void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;
		SetValidButton( m_button_yes, false );
		SetValidButton( m_button_no, false );
		SetValidButton( m_button_ok, false );
	}
	
	/// <summary>
	/// Call once per frame during the in animation; alpha rises over m_leftTime. Returns true once
	/// both in animations have stopped, and only then do Yes and No take clicks.
	/// </summary>
	public bool IsEndInAnim()
	{
		IncrementAlpha();
		if( m_back_anim.IsPlaying("SubWin_bk_In_ani") )
		{
			return false;
		}
		if( m_window_anim.IsPlaying("SubWindow_In_ani") )
		{
			return false;
		}
		
		SetValidButtonCollision(m_button_yes, true);
		SetValidButtonCollision(m_button_no, true);
		
		return true;
	}
	
	public bool IsEndOutAnim()
	{
		DecrementAlpha();
		if( m_back_anim.IsPlaying("SubWin_bk_Out_ani") )
		{
			return false;
		}
		if( m_window_anim.IsPlaying("SubWindow_Out_ani") )
		{
			return false;
		}
		EndSub();
		
		return true;
	}
	
	void IncrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;
		// Example: after 0.1 s, 0.1 / (1/3) = 0.3; from 1/3 s on, alpha stays at 1.
		float alpha = m_elpasedTime / m_leftTime;
		if( 1.0f < alpha )
		{
			alpha = 1.0f;
		}
		SetAlpha( alpha, System.String.Empty );
	}
	
	void DecrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;
		// Mirror of IncrementAlpha: 0.1 s gives -0.3, plus 1 is 0.7; the clamp makes alpha end at
		// 0.
		float alpha = -(m_elpasedTime / m_leftTime);
		if( alpha < -1.0f )
		{
			alpha = -1.0f;
		}
		alpha += 1.0f;
		SetAlpha( alpha, System.String.Empty );
	}	
	
	/// <summary>
	/// Same ramp over m_leftTime2, leaving objects named "SubWindow" untouched; returns true once
	/// the ramp is complete.
	/// </summary>
	bool IncrementAlpha2()
	{
		m_elpasedTime += Time.deltaTime;
		float alpha = m_elpasedTime / m_leftTime2;
		bool ret = false;
		if( 1.0f < alpha )
		{
			alpha = 1.0f;
			ret = true;
		}
		SetAlpha( alpha, "SubWindow" );		
		return ret;
	}
	
	bool DecrementAlpha2()
	{
		m_elpasedTime += Time.deltaTime;
		float alpha = -(m_elpasedTime / m_leftTime2);
		bool ret = false;
		if( alpha < -1.0f )
		{
			alpha = -1.0f;
			ret = true;
		}
		alpha += 1.0f;
		SetAlpha( alpha, "SubWindow" );
		return ret;
	}
	
	public void SetAlpha(float i_alpha, string i_name)
	{
		UILabel[] ui_label = m_window.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in ui_label)
		{
			if( label.name == i_name ) continue;
			label.alpha = i_alpha;
		}
		UISprite[] ui_sprite = m_window.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in ui_sprite)
		{
			if( sprite.name == i_name ) continue;
			sprite.alpha = i_alpha;
		}
	}

	void SetValidButton( GameObject i_button, bool i_valid )
	{
		SetValidButtonCollision( i_button, i_valid );
		SetValidButtonVisible( i_button, i_valid );
	}
	
	void SetValidButtonCollision( GameObject i_button, bool i_valid )
	{
		BoxCollider wk_collision = i_button.GetComponent ("BoxCollider") as BoxCollider;
		if( null != wk_collision )
		{
			wk_collision.enabled = i_valid;
		}
	}
	
	void SetValidButtonVisible( GameObject i_button, bool i_valid )
	{
		UISprite wk_sprite = i_button.GetComponentInChildren<UISprite>();
		if( null != wk_sprite )
		{
			wk_sprite.enabled = i_valid;
		}
	}

	public void SetGuildName( string i_str )
	{
		m_guild_name = i_str;
	}
	
	/// <summary>
	/// When the FADEOUT fade ends, the timer is reset, the text lowered, Yes and No hidden and
	/// disabled, and OK shown but not yet clickable, then FADEIN begins. FADEIN returns true once
	/// fully shown, after enabling OK's collider.
	/// </summary>
	public bool UpdateSub()
	{
		if( eStatus.FADEOUT == m_status )
		{
			if( DecrementAlpha2() )
			{
				m_elpasedTime = 0.0f;
				Vector3 v = m_pos;
				v.y = m_pos.y - 15.0f;
				m_text.transform.localPosition = v;
				SetValidButton( m_button_yes, false );
				SetValidButton( m_button_no, false );
				SetValidButtonVisible( m_button_ok, true );
				m_status = eStatus.FADEIN;
			}
		}
		else if( eStatus.FADEIN == m_status  )
		{
			if( IncrementAlpha2() )
			{
				SetValidButtonCollision( m_button_ok, true );
				return true;
			}
		}
		
		return false;
	}
	
	public void ButtonDisabled()
	{
		SetValidButtonCollision( m_button_yes, false );
		SetValidButtonCollision( m_button_no, false );
		SetValidButtonCollision( m_button_ok, false );
	}

}	// class
