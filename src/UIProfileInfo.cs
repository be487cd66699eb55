/*
 * Fills the profile page object Profile1. Initialize runs once: it finds nine labels and gets a
 * web-view avatar thumbnail, adding that component to this object when no child has one, then
 * loads the thumbnail and leaves it hidden. The setters write values into the labels. Guild, play
 * time and the four counters replace placeholders in the label's current text, so a later call
 * works on the already filled text, not on a template. SetActive and SetAvatarThumbnailVisible
 * toggle the page and the thumbnail separately.
 */
using System;
using UnityEngine;

public class UIProfileInfo : MonoBehaviour
{
    bool m_is_initialize = false;
	GameObject m_base;
	UILabel m_level;
	UILabel m_name;
	UILabel m_exp;
	UILabel m_guild;
	UILabel m_time;
	UILabel m_beat;
	UILabel m_part;
	UILabel m_top;
	UILabel m_discovery;
	private AvatarThumbnailWebView m_avatar_thumbnail;//WebView.

	#region Public Method

	/** @brief 初期化 */
    public void Initialize()
    {
        if(m_is_initialize)
        {
            return;
        }
        m_is_initialize = true;

		m_base = GameObject.Find("Profile1");

		m_level = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Level").GetComponent("UILabel") as UILabel;
		m_name = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Name").GetComponent("UILabel") as UILabel;
		m_exp = GameObject.Find("Profile1_Panel/Profile1_Text/Label_EXP").GetComponent("UILabel") as UILabel;
		m_guild = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Guild").GetComponent("UILabel") as UILabel;
		m_time = GameObject.Find("Profile1_Panel/Profile1_Text/Label_PlayTime").GetComponent("UILabel") as UILabel;
		m_beat = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Toubathu").GetComponent("UILabel") as UILabel;
		m_part = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Sanka").GetComponent("UILabel") as UILabel;
		m_top = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Top").GetComponent("UILabel") as UILabel;
		m_discovery = GameObject.Find("Profile1_Panel/Profile1_Text/Label_Hakken").GetComponent("UILabel") as UILabel;
		
		m_avatar_thumbnail = GetComponentInChildren<AvatarThumbnailWebView>();
        // If AddComponent also yields null, the thumbnail stays null and the visibility setter
        // returns without effect.
        if(m_avatar_thumbnail == null)
        {
            m_avatar_thumbnail = gameObject.AddComponent<AvatarThumbnailWebView>();
            if( m_avatar_thumbnail == null )
	        {
		        CustomDebug.Log("[E] UIProfile1 : Failed to create AvatarThumbnailWebView.");
	        }
	        else
	        {
		        CustomDebug.Log("[I] UIProfile1 : Create AvatarThumbnailWebView.");
	        }
        }
        if(m_avatar_thumbnail != null)
        {
			UserDataManager deta_manger = UserDataManager.GetInstance();
			if(deta_manger == null){
				deta_manger = GameObject.Find("MainSystem").GetComponent<UserDataManager>();
			}
	        // The thumbnail is configured and loaded in this order, then stays hidden until
	        // SetAvatarThumbnailVisible(true).
	        m_avatar_thumbnail.Initialize();
	        m_avatar_thumbnail.InitWebView();
	        m_avatar_thumbnail.SetAvatarThumbnailURL(Gaia.GetUserHeadImage());
	        m_avatar_thumbnail.SetMarginsAdjustResolutionFromSize( 53, 275, 78, 78 );
	        m_avatar_thumbnail.SetAvatarThumbnailURLParameterMarginsAdjust(45, 13, 78, 78, 150);
	        m_avatar_thumbnail.SetupAdjustAvatarThumbnailURL();
	        m_avatar_thumbnail.LoadAvatarThumbnailURL();
	        m_avatar_thumbnail.SetVisibility(false);
        }
	}

    /** @brief 表示切替 */
    public void SetActive(bool i_active)
    {
		m_base.SetActiveRecursively(i_active);
    }

	public void SetLevel(int i_level)
	{
		string level = i_level.ToString();
		// Levels below 10 get a leading zero, so 7 becomes 07.
		if(i_level < 10) {
			level = "0" + i_level.ToString();
		}
		m_level.text = level;
	}

	public void SetName(string i_name)
	{
		m_name.text = i_name;
	}

	public void SetExp(int i_exp)
	{
		m_exp.text = i_exp.ToString();
	}

	public void SetGuild(string i_guild)
	{
		// Replaces guild_name in the current text, so a later call sees the already filled name
		// instead.
		m_guild.text = m_guild.text.Replace("guild_name", i_guild);
	}

	public void SetTime(int i_second)
	{
		// Example: 3725 seconds gives hour 1 and minute 2; leftover seconds are dropped.
		int hour = i_second / 60 / 60;
		int minute = (i_second % (60 * 60)) / 60;
		// "0000" is held by a mark while "00" is replaced, as "00" also matches inside "0000" and
		// inside an hour count such as 100.
		m_time.text = m_time.text.Replace("0000", "\u0001");
		m_time.text = m_time.text.Replace("00", minute.ToString()).Replace("\u0001", hour.ToString());
	}

	public void SetBeat(uint i_num)
	{
		// Replaces 0000 in the current text; part, top and discovery counts work the same way.
		m_beat.text = m_beat.text.Replace("0000", i_num.ToString());
	}

	public void SetPart(uint i_num)
	{
		m_part.text = m_part.text.Replace("0000", i_num.ToString());
	}

	public void SetTop(uint i_num)
	{
		m_top.text = m_top.text.Replace("0000", i_num.ToString());
	}

	public void SetDiscovery(uint i_num)
	{
		m_discovery.text = m_discovery.text.Replace("0000", i_num.ToString());
	}
	
	public void SetAvatarThumbnailVisible( bool i_visible )
	//	アバター画像の表示・非表示切替
	{
        // Does nothing when Initialize could not obtain a thumbnail component.
        if(m_avatar_thumbnail == null)
        {
        	return;
        }
        m_avatar_thumbnail.SetVisibility( i_visible );
	}

	#endregion
}
