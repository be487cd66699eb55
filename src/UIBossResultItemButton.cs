/*
 * Drives the main-menu and next-area buttons on the result screen. The constructor finds both
 * buttons, hides their sprites, and routes their clicks to "ClickButton" on the System/Scene
 * object. It also disables the treasure button and spreads the two buttons apart horizontally.
 * Enabling or disabling a button switches its collider and sprite together. Each button fades in
 * the same way: Start sets alpha to 0, Update is called repeatedly to add 0.1, and IsPlay stays
 * true until alpha reaches 1.
 */
using UnityEngine;

public class UIBossResultItemButton :
    UIBossResultItemBase
{
    GameObject m_go_main_menu;
    UISprite m_sp_main_menu;

	GameObject m_go_next_area;
	UISprite m_sp_next_area;

	//---------------------------------------------------------------
	//
	public UIBossResultItemButton()
    {
        m_go_main_menu    = GameObject.Find("Result/Result_Anchor/Result_MenuBtn/Btn_MainMenu");
        m_sp_main_menu    = m_go_main_menu.GetComponentInChildren<UISprite>();
        m_sp_main_menu.enabled = false;

		m_go_next_area    = GameObject.Find("Result/Result_Anchor/Result_MenuBtn/Btn_NexrArea");
		m_sp_next_area    = m_go_next_area.GetComponentInChildren<UISprite>();
		m_sp_next_area.enabled = false;

		{	// ボタン押下時のメッセージ
			GameObject go = GameObject.Find( "System/Scene" );
			UICommon.SetButtonMessage( m_go_main_menu, go, "ClickButton");
			UICommon.SetButtonMessage( m_go_next_area, go, "ClickButton");
		}

		// 宝箱は一旦非表示
		GameObject go_chest = GameObject.Find("Result/Result_Anchor/Result_MenuBtn/Btn_Treasure");
		SetValidButton( go_chest, false );

		{	// ボタンの位置を調整
			// Only x differs between the two buttons. The position copied from the main-menu
			// button is reused, so the next-area button also takes its y and z.
			Vector3 pos = m_go_main_menu.transform.localPosition;
			pos.x = -150;
			m_go_main_menu.transform.localPosition = pos;
			pos.x = 150;
			m_go_next_area.transform.localPosition = pos;
		}
	}

	//---------------------------------------------------------------
	//
	public void SetValidButtonMainMenu( bool i_valid )
	{
		SetValidButton( m_go_main_menu, i_valid );
	}

	//---------------------------------------------------------------
	//
	public void SetValidButtonNextArea( bool i_valid )
	{
		SetValidButton( m_go_next_area, i_valid );
	}

	//---------------------------------------------------------------
	//
	public bool IsValidButtonNextArea()
	{
		// Reads the sprite's enabled flag, which the constructor clears and SetValidButton sets.
		return m_sp_next_area.enabled;
	}

	//---------------------------------------------------------------
	//
	void SetValidButton( GameObject i_button, bool i_valid )
	{
		// Turning the BoxCollider off stops the button from receiving clicks. The sprite is hidden
		// both through enabled and through alpha 0, and shown again at alpha 1.
		BoxCollider col = i_button.GetComponent("BoxCollider") as BoxCollider;
		if( col != null ) {
			col.enabled = i_valid;
		}

		UISprite spr = i_button.GetComponentInChildren<UISprite>();
		if( spr != null ) {
			if( i_valid ) {
				spr.alpha = 1.0f;
			} else {
				spr.alpha = 0.0f;
			}
			spr.enabled = i_valid;
		}
	}

    //---------------------------------------------------------------
    //
    public void SetPosCenterButtonMainMenu()
    {
        // Only x changes, so the button keeps its height and depth.
        Vector3 local_pos = m_go_main_menu.transform.localPosition;
        local_pos.x = 0.0f;
        m_go_main_menu.transform.localPosition = local_pos;
    }

    //---------------------------------------------------------------
    //
    public void StartAnimButtonMainMenu()
    {
        m_sp_main_menu.alpha = 0.0f;
    }

    //---------------------------------------------------------------
    //
    public void UpdateAnimButtonMainMenu()
    {
        // From 0, roughly ten updates reach full opacity. The clamp pins alpha at exactly 1.0 so
        // that IsPlayAnimButtonMainMenu turns false.
        m_sp_main_menu.alpha += 0.1f;
        if (m_sp_main_menu.alpha >= 1.0f) {
            m_sp_main_menu.alpha = 1.0f;
        }
    }

    //---------------------------------------------------------------
    //
    public bool IsPlayAnimButtonMainMenu()
    {
        // Stays true until UpdateAnimButtonMainMenu has brought alpha to 1.
        return (m_sp_main_menu.alpha < 1.0f) ? true : false;
    }

	//---------------------------------------------------------------
	//
	public void StartAnimButtonNextArea()
	{
		m_sp_next_area.alpha = 0.0f;
	}

	//---------------------------------------------------------------
	//
	public void UpdateAnimButtonNextArea()
	{
		m_sp_next_area.alpha += 0.1f;
		if( m_sp_next_area.alpha >= 1.0f ) {
			m_sp_next_area.alpha = 1.0f;
		}
	}

	//---------------------------------------------------------------
	//
	public bool IsPlayAnimButtonNextArea()
	{
		return (m_sp_next_area.alpha < 1.0f) ? true : false;
	}
}
