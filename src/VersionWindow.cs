/*
 * Shows and hides a popup made of a background sprite and a panel, each with its own in and out
 * animation. Initialize works only once: it finds the scene objects, hides them and zeroes every
 * label and sprite under the panel. StartSub then opens the window in the START status. The owner
 * calls UpdateSub each frame to drive the fade for the current status and reads IsEndUpdate to
 * learn when that phase is done. The OK handler closes the window at once through EndSub rather
 * than through the END fade.
 */
using UnityEngine;

public class VersionWindow : MonoBehaviour
{
	public enum eStatus
	{
		NONE = 0,
		START = 1,
		SWITCH_IN = 2,
		SWITCH_OUT = 3,
		END = 4,

		DO = 5,
		NUM = 6
	}
	bool m_is_initialize = false;

	SoundManager	m_sound_manager;
	eStatus			m_status;
	
	bool			m_b_end_update;

	float			m_elpasedTime;
	/// <summary>
	/// Seconds for a full fade in START and END; m_leftTime2 plays the same role for the SWITCH
	/// fades.
	/// </summary>
	float			m_leftTime		= 0.33333334f;		//レフトタイム
	float			m_leftTime2		= 0.16666667f;		//レフトタイム
	
	UISprite		m_back;
	UIPanel			m_window;
	Animation		m_back_anim;
	Animation		m_window_anim;
	
	GameObject		m_ok_button;
	
	public void Initialize()
	{
		if(m_is_initialize == true) return;
		
		m_is_initialize = true;
		
		m_sound_manager = SoundManager.GetInstance();
		m_back		= GameObject.Find("Version_Window/Tre_Sub_Anchor/Tre_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window	= GameObject.Find("Version_Window/Tre_Sub_Anchor/Tre_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
		
		m_back_anim		= GameObject.Find("Version_Window/Tre_Sub_Anchor/Tre_Sub_Panel/SubWindow_Back").animation 	as Animation;
		m_window_anim	= GameObject.Find("Version_Window/Tre_Sub_Anchor/Tre_Sub_Panel/window").animation 			as Animation;
		
		m_ok_button		= GameObject.Find("Version_Window/Tre_Sub_Anchor/Tre_Sub_Panel/window/Btn_Ok");
		
		EndSub();    
		
		m_b_end_update = false;

		// Together these two calls set every label and sprite under the window to zero, because no
		// child can match both skipped names.
		SetAlpha(0.0f,string.Empty);
		SetAlpha(0.0f,"SubWindow");
	}
	
	public void ClickButtonVersion()
	{
		if(QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}
		
		m_sound_manager.PlaySe(SoundManager.eSound.OK);
		
		EndSub();
	}
	
	public void StartSub()
	{
		m_elpasedTime = 0.0f;
		
		m_back.enabled = true;
		m_window.enabled = true;
		
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
		
		SetAlpha(1.0f,string.Empty);
		
		SetValidButton(m_ok_button,true);
		
		m_status = eStatus.START;
		
		m_b_end_update = false;
	}
	public void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;
		
		SetValidButton(m_ok_button, false);
	}
	
	public bool IsEndInAnim()
	{
		// Returns true whenever neither named in-clip is playing, so it is also true if they were
		// never started.
		if(m_back_anim.IsPlaying("SubWin_bk_In_ani") == true)		{ return false;}
		if(m_window_anim.IsPlaying("SubWindow_In_ani") == true)		{ return false;}
		
		return true;
	}
	public bool IsEndOutAnim()
	{
		if(m_back_anim.IsPlaying("SubWin_bk_Out_ani") == true)		{ return false;}
		if(m_window_anim.IsPlaying("SubWindow_Out_ani") == true)	{ return false;}
		
		return true;
	}
	
    void IncrementAlpha()
    {
		m_elpasedTime += Time.deltaTime;
		// Alpha is elapsed time over m_leftTime, capped at 1: after 0.1 s it is about 0.3, and it
		// reaches 1 at about a third of a second.
		float alpha = m_elpasedTime / m_leftTime;
		if(alpha > 1.0f)	{ alpha = 1.0f;}
		
		SetAlpha(alpha,string.Empty);
    }
    void DecrementAlpha()
    {
		m_elpasedTime += Time.deltaTime;
		// Gives one minus the elapsed fraction, floored at zero: after 0.1 s alpha is about 0.7,
		// and from a third of a second on it is zero.
		float alpha = -(m_elpasedTime / m_leftTime);
		if(alpha < -1.0f)	{ alpha = -1.0f;}
		alpha++;
		
		SetAlpha(alpha,string.Empty);
    }
    bool IncrementAlpha2()
    {
		// The same fade over m_leftTime2, skipping children named SubWindow; it reports done only
		// once the fraction goes past 1.
		m_elpasedTime += Time.deltaTime;
		float alpha = m_elpasedTime / m_leftTime2;
		bool b_end = false;
		if(alpha > 1.0f)
		{
			alpha = 1.0f;
			b_end = true;
		}
		
		SetAlpha(alpha,"SubWindow");
		
		return b_end;
    }
    bool DecrementAlpha2()
    {
		m_elpasedTime += Time.deltaTime;
		float alpha = -(m_elpasedTime / m_leftTime2);
		bool b_end = false;
		if(alpha < -1.0f)
		{
			alpha = -1.0f;
			b_end = true;
		}
		alpha++;
		
		SetAlpha(alpha,"SubWindow");
		
		return b_end;
    }
   
    public void SetAlpha(float i_alpha,string i_name)
	{
        // Labels and sprites anywhere under the panel take the alpha, except those whose name
        // equals i_name, which keep theirs.
        UILabel[] labels = m_window.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
			if(label.name == i_name)
			{
				continue;
			}

			label.alpha = i_alpha;
        }
        UISprite[] uiTextures = m_window.GetComponentsInChildren<UISprite>();
        foreach (UISprite uiTexture in uiTextures)
        {
			if(uiTexture.name == i_name)
			{
				continue;
			}
			
			uiTexture.alpha = i_alpha;
        }
	}
	void SetValidButton(GameObject i_button,bool i_valid)
	{
		SetValidButtonCollision(i_button,i_valid);
		
		SetValidButtonVisible(i_button,i_valid);
	}
	void SetValidButtonCollision(GameObject i_button,bool i_valid)
	{
		BoxCollider box = i_button.GetComponent("BoxCollider") as BoxCollider;
		if(box != null)
		{
			box.enabled = i_valid;
		}
	}
	void SetValidButtonVisible(GameObject i_button,bool i_valid)
	{
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if(sprite != null)
		{
			sprite.enabled = i_valid;
		}
	}
	public void UpdateSub()
	{
		switch(m_status)
		{
		case eStatus.START:
			
			// m_b_end_update lets each phase finish once; after it is true, later calls do nothing
			// until StartSub clears it.
			if(m_b_end_update == false)
			{
				IncrementAlpha();
				
				if(IsEndInAnim() == true)
				{
					SetAlpha(1.0f,string.Empty);

					m_b_end_update = true;
					
					SetValidButton(m_ok_button,true);
				}
			}
			break;
		case eStatus.SWITCH_IN:
			
			if(m_b_end_update == false)
			{
				if(IncrementAlpha2() == true)
				{
					m_b_end_update = true;
				}
			}
			break;
		case eStatus.SWITCH_OUT:
			
			if(m_b_end_update == false)
			{
				if(DecrementAlpha2() == true)
				{
					m_elpasedTime = 0.0f;
					
					m_b_end_update = true;
				}
			}
			break;
		case eStatus.END:
			
			if(m_b_end_update == false)
			{
				DecrementAlpha();
				
				if(IsEndOutAnim() == true)
				{
					SetAlpha(0.0f,string.Empty);
					
					EndSub();
					
					m_b_end_update = true;
				}
			}
			break;
		}
	}
	
	public bool IsEndUpdate()
	{
		return m_b_end_update;
	}
}
