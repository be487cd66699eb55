/*
 * Controls the daily quest window. Initialize finds the background and window animations, the
 * completion stamp, the text and score labels and the back button, routes the back button to the
 * scene object's ClickButtonQuest, and hides the stamp. The other methods set the text, score and
 * stamp, play the in and out animations using the same clip names as the area select window, and
 * report through the IsEnd methods when those animations have stopped.
 */
using UnityEngine;

public class UIDailyQuest : MonoBehaviour
{
	private Animation m_bg_anim;
	private Animation m_window_anim;
	private UISprite m_complete;
	private UILabel m_text;
	private UILabel m_score;
	private GameObject m_back_button;
	
	private bool m_is_initialize = false;

	private string m_str_score = string.Empty;
	
	public void Initialize()
	{
		if( m_is_initialize ){
			return;
		}
		
		m_is_initialize = true;
		
		m_bg_anim = GameObject.Find( "DailyQuest_Anchor/Back" ).animation;
		m_window_anim = GameObject.Find( "DailyQuest_Anchor/Window" ).animation;
		m_complete = (UISprite)GameObject.Find( "DailyQuest_Anchor/Window/Complete/Stamp_Comp" ).GetComponent( "UISprite" );
		m_text = (UILabel)GameObject.Find( "DailyQuest_Anchor/Window/Label_Text" ).GetComponent( "UILabel" );
		m_score = (UILabel)GameObject.Find( "DailyQuest_Anchor/Window/Label_score" ).GetComponent( "UILabel" );
		// The label's initial text is kept as the template for every later SetScore call.
		m_str_score = m_score.text;
		m_back_button = GameObject.Find( "DailyQuest_Anchor/Window/Btn_Back" );		
		
		GameObject scene = GameObject.Find( "System/Scene" );
		UICommon.SetButtonMessage( m_back_button, scene, "ClickButtonQuest" );
		
		SetComplete( false );		
	}

	public void SetComplete( bool i_comp )
	{
		m_complete.enabled = i_comp;
	}

	public void SetText( string i_text )
	{
		m_text.text = i_text;
	}

	public void SetScore( int i_now, int i_max )
	{
		// Every "0" in the template is replaced by the current value, then every "99" by the
		// maximum. With a template of "0/99", a current value of 3 and a maximum of 5, the label
		// shows "3/5".
		string t_replace_now = m_str_score.Replace( "0", i_now.ToString() );
		m_score.text = t_replace_now.Replace( "99", i_max.ToString() );
	}

	public void SetScoreVisible( bool i_visible ){
		m_score.enabled = i_visible;
	}

	public void PlayInAnim()
	{
		m_bg_anim.Play( "AreaSelBgIn_ani" );
		m_window_anim.Play( "AreaSelIn_ani" );
	}
	
	public void PlayOutAnim()
	{
		m_bg_anim.Play( "AreaSelBgOut_ani" );
		m_window_anim.Play( "AreaSelOut_ani" );
	}
	
	/// <summary>
	/// Unlike the area select window, this does not enable the back button. Callers use
	/// SetButtonCollision for that.
	/// </summary>
	public bool IsEndInAnim()
	{
		if( m_bg_anim.IsPlaying( "AreaSelBgIn_ani" ) ){
			return false;
		}
		if( m_window_anim.IsPlaying( "AreaSelIn_ani" ) ){
			return false;
		}
		return true;
	}
	
	public bool IsEndOutAnim()
	{
		if( m_bg_anim.IsPlaying( "AreaSelBgOut_ani" ) ){
			return false;
		}
		if( m_window_anim.IsPlaying( "AreaSelOut_ani" ) ){
			return false;
		}
		return true;
	}
		
	public void SetButtonCollision( bool i_valid )
	{
		UICommon.ButtonControlCollision( m_back_button, i_valid );
	}
}
