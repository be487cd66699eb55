/*
 * Runs a pop-up sub-window on the treasure screen. It finds its widgets once, fades and animates
 * the window in and out, switches its buttons on and off, and fills in text and icons for selling
 * a box, having no key, opening a box, or getting an item. Initialize must run first, because most
 * other methods use the references it caches. A caller picks a phase with one of the Init methods,
 * which set m_status and clear m_b_end_update. The caller then calls UpdateSub every frame and
 * polls IsEndUpdate until that phase is finished. All four fade helpers share m_elpasedTime, so
 * each phase that fades resets it before the fade starts.
 */
using UnityEngine;
using System;

public class UITreasureSub : MonoBehaviour
{
    /// <summary>
    /// Phases run by UpdateSub. START, SWITCH_IN, SWITCH_OUT and END animate until m_b_end_update
    /// turns true. NONE and DO do nothing per frame, and NUM only counts the entries.
    /// </summary>
    public enum eStatus
    {
        NONE = 0,	// 未使用
		
        START,		// 開始中
        SWITCH_IN,	// 切り替え(詳細表示⇒進行中)
        SWITCH_OUT,	// 切り替え(進行中⇒詳細表示)
        END,		// 終了中

        DO,			// 進行中

        NUM,		// 最大数
    };

		/// <summary>
		/// Local position of the message label as read in Initialize. Every layout except the sell
		/// layout moves the label back to this position.
		/// </summary>
		Vector3 m_pos = Vector3.zero;
		/// <summary>
		/// Label position for the sell layout: m_pos raised by 18 units on y. For example, a label
		/// at y = -10 is placed at y = 8.
		/// </summary>
		Vector3 m_sell_text_pos = Vector3.zero;

    bool m_is_initialize = false;

    eStatus m_status = eStatus.NONE;
    /// <summary>
    /// Set to true once the current phase's transition has finished. Every Init method clears it,
    /// and IsEndUpdate reports it.
    /// </summary>
    bool m_b_end_update = false;

    UISprite m_back = null;
    UIPanel m_window = null;
	UIPanel m_many = null;
	UIPanel m_many_GMback = null;

    Animation m_back_anim = null;
    Animation m_window_anim = null;

    UILabel m_text = null;

	UILabel m_price = null;

    GameObject m_button_ok = null;
    GameObject m_button_yes = null;
    GameObject m_button_no = null;

    /// <summary>
    /// All UISprites under the ListBtn_NEW object, including its own. SetGetItemDispInfo shows them
    /// only for a first-time item, and every other layout hides them.
    /// </summary>
    UISprite[] m_listbuttonn_new_sprites = null;

    /// <summary>
    /// Seconds counted by the fade helpers. All four helpers share it, so it must be reset before
    /// each fade begins.
    /// </summary>
    float m_elpasedTime = 0.0f;
    /// <summary>
    /// Full fade time for the START and END phases, one third of a second.
    /// </summary>
    float m_leftTime = 1.0f / 3.0f;
    /// <summary>
    /// Full fade time for the SWITCH phases, one sixth of a second, so these fades run twice as
    /// fast as the ones using m_leftTime.
    /// </summary>
    float m_leftTime2 = 1.0f / 6.0f;
	
	//表示情報
	UIAtlas m_atlas_gun = null;
	UIAtlas m_atlas_item = null;
	UIAtlas m_atlas_treasure_box = null;
	UIAtlas m_atlas_key = null;
	UISprite m_center_item = null;
	UISprite m_center_arrow = null;
	UISprite m_left_key = null;
	UISprite m_right_treasure = null;

	/// <summary>
	/// Message templates whose placeholders are replaced when they are shown: [treasure_box] and
	/// [key] in the box messages, and [item_name] in the get-item messages. A null template makes
	/// the Set method return before the message text is written.
	/// </summary>
	public string m_sell_base_msg = string.Empty;
	public string m_no_key_base_msg = string.Empty;
	public string m_open_base_msg = string.Empty;
	public string m_get_item_base_msg = string.Empty;
	public string m_get_item_base_msg_guest = string.Empty;
	
	string m_bronze_box_sprite_name = null;
	string m_bronze_key_sprite_name = null;
	string m_silver_box_sprite_name = null;
	string m_silver_key_sprite_name = null;
	string m_gold_box_sprite_name = null;
	string m_gold_key_sprite_name = null;
	
	/// <summary>
	/// Display names of the three box kinds and of their keys, indexed 0 to 2 by the same type
	/// value that the sprite switches below use. Initialize fills them from the item tables.
	/// </summary>
	string[] m_treasure_box_name = null;
	string[] m_key_name = null;
	

    public void Initialize()
    {
        // A repeated call returns here, so widgets, atlases and names are looked up only once per
        // component.
        if( m_is_initialize )
        {// 初期化済み
            return;
        }
        m_is_initialize = true;

        // These lookups use full hierarchy paths and have no null check, so the objects must exist
        // in the scene when Initialize runs.
        m_back = GameObject.Find( "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/SubWindow_Back" ).GetComponent<UISprite>();
        m_window = GameObject.Find( "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/window" ).GetComponent<UIPanel>();
		m_many =  GameObject.Find( "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/window/Many" ).GetComponent<UIPanel>();
		m_many_GMback = GameObject.Find( "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/window/Many/Many_GMback" ).GetComponent<UIPanel>();

        m_back_anim = GameObject.Find( "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/SubWindow_Back" ).animation;
        m_window_anim = GameObject.Find( "Treasure_Sub/Tre_Sub_Anchor/Tre_Sub_Panel/window" ).animation;

	{
		// If the anchor has no camera assigned, it gets the camera from the 2D_Camera object
		// instead.
		GameObject gameObject = GameObject.Find("Tre_Sub_Anchor");
		if(gameObject != null)
		{
			UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
			if(anchor != null)
			{
				if(anchor.uiCamera == null)
				{
					GameObject obj =GameObject.Find("2D_Camera");
					if(obj != null)
						anchor.uiCamera = obj.GetComponent<Camera>();
				}
			}
		}
	}

        {
		GameObject gameObject = GameObject.Find( "Tre_Sub_Panel/window/Label_Text" );
		if(gameObject != null)
		{
			m_text = gameObject.GetComponent<UILabel>();
		}
        }
	{
		GameObject gameObject = GameObject.Find( "Tre_Sub_Panel/window/Many/Label_Price" );
		if(gameObject != null)
		{
			m_price = gameObject.GetComponent<UILabel>();
		}
	}
        {
            // A button message with no target, or with the button itself as its target, is pointed
            // at the Scene object so clicks are delivered there. A target already set to another
            // object is kept. The Yes and No buttons below follow the same rule.
            m_button_ok = GameObject.Find( "Tre_Sub_Panel/window/Btn_Ok" );
            if( m_button_ok != null )
            {
                UIButtonMessage button = m_button_ok.GetComponent<UIButtonMessage>();
                if( button != null )
                {
                    if( (button.target == null)||
                        (button.target == m_button_ok) )
                    {
                        GameObject gameObject2 = GameObject.Find( "Scene" );
                        button.target = gameObject2;
                    }
                }
            }
        }
        {
            m_button_yes = GameObject.Find( "Tre_Sub_Panel/window/Btn_Yes" );
            if( m_button_yes != null )
            {
                UIButtonMessage button = m_button_yes.GetComponent<UIButtonMessage>();
                if( button != null )
                {
                    if( (button.target == null)||
                        (button.target == m_button_yes) )
                    {
                        GameObject gameObject = GameObject.Find( "Scene" );
                        button.target = gameObject;
                    }
                }
            }
        }
        {
            m_button_no = GameObject.Find( "Tre_Sub_Panel/window/Btn_No" );
            if( m_button_no != null )
            {
                UIButtonMessage button = m_button_no.GetComponent<UIButtonMessage>();
                if( button != null )
                {
                    if( (button.target == null)||
                        (button.target == m_button_no) )
                    {
                        GameObject gameObject = GameObject.Find( "Scene" );
                        button.target = gameObject;
                    }
                }
            }
        }

        {
            GameObject gameObject = GameObject.Find( "Tre_Sub_Panel/window/ListBtn_NEW" );
            if( gameObject != null )
            {
                m_listbuttonn_new_sprites = gameObject.GetComponentsInChildren<UISprite>();
            }
        }
        
        // Widgets for the two icon layouts: one centered item, or a key, an arrow and a box side
        // by side.
        m_center_item = GameObject.Find( "Center_Item" ).GetComponent<UISprite>();
        m_center_arrow = GameObject.Find( "Center_Yajirushi" ).GetComponent<UISprite>();
        m_left_key = GameObject.Find( "Left_Key" ).GetComponent<UISprite>();
        m_right_treasure = GameObject.Find( "Right_Treasure" ).GetComponent<UISprite>();

        GameObject obj_tmp = null;
		// Gun icons come from their own atlas. Every other icon, including boxes and keys, uses
		// the item atlas.
		obj_tmp = Resources.Load( "Common/2D/ItemIcon/Atlas/GunIcon01_Atls" ) as GameObject;
        m_atlas_gun = obj_tmp.GetComponent<UIAtlas>();

        obj_tmp = Resources.Load( "Common/2D/ItemIcon/Atlas/ItemIcon01_Atls" ) as GameObject;
        m_atlas_item = obj_tmp.GetComponent<UIAtlas>();

		m_atlas_treasure_box = m_atlas_item;
		m_atlas_key = m_atlas_item;
		
        // Sprite names in the item atlas for each tier. In the switches below, type 0, 1 and 2
        // select the bronze, silver and gold names.
        m_bronze_box_sprite_name = "Item004";
        m_bronze_key_sprite_name = "Item007";
        m_silver_box_sprite_name = "Item003";
        m_silver_key_sprite_name = "Item006";
        m_gold_box_sprite_name = "Item002";
        m_gold_key_sprite_name = "Item005";
		
		// m_text must have been found by this point, because its position is read here.
		m_pos = m_text.transform.localPosition;
		m_sell_text_pos = m_pos;
		m_sell_text_pos.y += 18.0f;

        // Starts hidden: both panels off, all buttons off, and every label and sprite fully
        // transparent. m_b_end_update is cleared because no phase has run yet.
        EndSub();
        m_b_end_update = false;
        SetAlpha( 0.0f, string.Empty );
        SetAlpha( 0.0f, "SubWindow" );

		
		//アイテム名の取得
        ItemDataManager itemManager = ItemDataManager.GetInstance();
        ItemDataBase item = null;

		
		//宝箱
		m_treasure_box_name = new string[3];

		// If a lookup returns null, its slot stays null.
		item = itemManager.GetItemListEntity( (int)ItemDataManager.EItemDataTable.eBOX, "BOX00000" );
		if(item != null)
		{
			m_treasure_box_name[0] = item.m_name;
		}
		item = itemManager.GetItemListEntity( (int)ItemDataManager.EItemDataTable.eBOX, "BOX00001" );
		if(item != null)
		{
			m_treasure_box_name[1] = item.m_name;
		}
		item = itemManager.GetItemListEntity( (int)ItemDataManager.EItemDataTable.eBOX, "BOX00002" );
		if(item != null)
		{
			m_treasure_box_name[2] = item.m_name;
		}
		
		//鍵
		m_key_name = new string[3];
		// Key ids are read in descending order into slots 0 to 2. A null lookup again leaves its
		// slot null.
		item = itemManager.GetItemListEntity( (int)ItemDataManager.EItemDataTable.eITM, "ITM00004" );
		if(item != null)
		{
			m_key_name[0] = item.m_name;
		}
		item = itemManager.GetItemListEntity( (int)ItemDataManager.EItemDataTable.eITM, "ITM00003" );
		if(item != null)
		{
			m_key_name[1] = item.m_name;
		}
		item = itemManager.GetItemListEntity( (int)ItemDataManager.EItemDataTable.eITM, "ITM00002" );
		if(item != null)
		{
			m_key_name[2] = item.m_name;
		}
    }

    /// <summary>
    /// Shows both panels and starts both in-animations. Labels and sprites are set transparent so
    /// that IncrementAlpha can fade them up from zero.
    /// </summary>
    public void StartSub()
    {
        m_elpasedTime = 0.0f;

        m_back.enabled = true;
        m_window.enabled = true;

        m_back_anim.Play( "SubWin_bk_In_ani" );
        m_window_anim.Play( "SubWindow_In_ani" );

        SetAlpha( 0.0f, string.Empty );
    }

    /// <summary>
    /// Hides the back and window panels and switches off both the collider and the sprite of all
    /// three buttons. It changes neither alpha nor m_status.
    /// </summary>
    public void EndSub()
    {
        m_back.enabled = false;
        m_window.enabled = false;

        SetValidButton( m_button_ok, false );
        SetValidButton( m_button_yes, false );
        SetValidButton( m_button_no, false );
    }

    /// <summary>
    /// Returns true once neither in-animation is still playing. It also returns true if they were
    /// never started.
    /// </summary>
    public bool IsEndInAnim()
    {
        if( m_back_anim.IsPlaying( "SubWin_bk_In_ani" ) == true )
        {
            return false;
        }
        if( m_window_anim.IsPlaying( "SubWindow_In_ani" ) == true )
        {
            return false;
        }
        return true;
    }

    public bool IsEndOutAnim()
    {
        if( m_back_anim.IsPlaying( "SubWin_bk_Out_ani" ) == true )
        {
            return false;
        }
        if( m_window_anim.IsPlaying( "SubWindow_Out_ani" ) == true )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fades every label and sprite in over m_leftTime. For example, 0.1 s elapsed gives 0.1 /
    /// (1/3) = 0.3, and from 1/3 s onward alpha stays at 1.
    /// </summary>
    private void IncrementAlpha()
    {
        m_elpasedTime += Time.deltaTime;
        float alpha = m_elpasedTime/m_leftTime;
        if( alpha > 1.0f )
        {
            alpha = 1.0f;
        }
        SetAlpha( alpha, string.Empty );
    }

    /// <summary>
    /// Mirror of IncrementAlpha. For example, 0.1 s elapsed gives -0.3, which is shifted to 0.7. At
    /// 1/3 s or later the value is clamped to -1 and ends at 0.
    /// </summary>
    private void DecrementAlpha()
    {
        m_elpasedTime += Time.deltaTime;
        float alpha = -(m_elpasedTime/m_leftTime);
        if( alpha < -1.0f )
        {
            alpha = -1.0f;
        }
        alpha += 1.0f; // +1.0～0.0
        SetAlpha( alpha, string.Empty );
    }

    /// <summary>
    /// Fades in everything except elements named SubWindow over m_leftTime2, and returns true once
    /// the ratio goes past 1. For example, 0.2 s gives 1.2, which is clamped to 1 and returns true.
    /// A ratio of exactly 1.0 is not yet reported, so one more frame is needed.
    /// </summary>
    private bool IncrementAlpha2()
    {
        m_elpasedTime += Time.deltaTime;
        float alpha = m_elpasedTime/m_leftTime2;
        bool ret = false;
        if( alpha > 1.0f )
        {
            alpha = 1.0f;
            ret = true;
        }
        SetAlpha( alpha, "SubWindow" );
        return ret;
    }

    /// <summary>
    /// Fades out everything except elements named SubWindow. It returns true on the first frame the
    /// ratio goes past 1, when alpha reaches 0.
    /// </summary>
    private bool DecrementAlpha2()
    {
        m_elpasedTime += Time.deltaTime;
        float alpha = -(m_elpasedTime/m_leftTime2);
        bool ret = false;
        if( alpha < -1.0f )
        {
            alpha = -1.0f;
            ret = true;
        }
        alpha += 1.0f; // +1.0～0.0
        SetAlpha( alpha, "SubWindow" );
        return ret;
    }

    /// <summary>
    /// Sets alpha on each UILabel and UISprite under the window whose object name differs from
    /// i_name. Passing string.Empty skips only elements with an empty name.
    /// </summary>
    public void SetAlpha( float i_alpha, string i_name )
    {
        UILabel[] labels = m_window.GetComponentsInChildren<UILabel>();
        foreach( UILabel label in labels )
        {
            if( label.name == i_name )
            {
                continue;
            }
            label.alpha = i_alpha;
        }

        UISprite[] sprites = m_window.GetComponentsInChildren<UISprite>();
        foreach( UISprite sprite in sprites )
        {
            if( sprite.name == i_name )
            {
                continue;
            }
            sprite.alpha = i_alpha;
        }
    }

    /// <summary>
    /// A button counts as fully enabled only when both its collider, which takes clicks, and its
    /// first sprite are on. The public Set...Visible and Set...Collision methods change one of
    /// these without the other.
    /// </summary>
    private void SetValidButton( GameObject i_button, bool i_valid )
    {
        SetValidButtonCollision( i_button, i_valid );
        SetValidButtonVisible( i_button, i_valid );
    }
    
    private void SetValidButtonCollision( GameObject i_button, bool i_valid )
    {
        // i_button must not be null, because GetComponent is called on it directly.
        BoxCollider collider = i_button.GetComponent<BoxCollider>();
        if( collider != null )
        {
            collider.enabled = i_valid;
        }
    }

    private void SetValidButtonVisible( GameObject i_button, bool i_valid )
    {
        // Only the first UISprite found on the button or its children is switched.
        UISprite sprite = i_button.GetComponentInChildren<UISprite>();
        if( sprite != null )
        {
            sprite.enabled = i_valid;
        }
    }

    /// <summary>
    /// Writes i_base to the message label, with each occurrence of the text item_name replaced by
    /// i_name.
    /// </summary>
    private void ChangeText( string i_base, string i_name )
    {
        m_text.text = i_base.Replace("item_name", i_name);
    }

    /// <summary>
    /// Begins the START phase. UpdateSub then fades the window in while its in-animations play.
    /// </summary>
    public void InitStartSub()
    {
        StartSub();
        m_status = eStatus.START;
        m_b_end_update = false;
    }

    /// <summary>
    /// Begins SWITCH_IN. Elements not named SubWindow start transparent and fade in over
    /// m_leftTime2.
    /// </summary>
    public void InitSwitchIn()
    {
        m_elpasedTime = 0.0f;
        SetAlpha( 0.0f, "SubWindow" );
        m_status = eStatus.SWITCH_IN;
        m_b_end_update = false;
    }

    /// <summary>
    /// Begins SWITCH_OUT from fully opaque. UpdateSub then fades the same elements to transparent.
    /// </summary>
    public void InitSwitchOut()
    {
        m_elpasedTime = 0.0f;
        SetAlpha( 1.0f, "SubWindow" );
        m_status = eStatus.SWITCH_OUT;
        m_b_end_update = false;
    }

    /// <summary>
    /// Begins END. The out-animations start, and UpdateSub fades toward 0 and hides the window once
    /// they stop.
    /// </summary>
    public void InitEndSub()
    {
        m_elpasedTime = 0.0f;
        m_back_anim.Play( "SubWin_bk_Out_ani" );
        m_window_anim.Play( "SubWindow_Out_ani" );
        m_status = eStatus.END;
        m_b_end_update = false;
    }

    /// <summary>
    /// Hides the window at once, with no animation. UpdateSub does nothing in NONE, so
    /// m_b_end_update stays false.
    /// </summary>
    public void InitNoneSub()
    {
        EndSub();
        m_status = eStatus.NONE;
        m_b_end_update = false;
    }

    /// <summary>
    /// DO is an idle phase. UpdateSub does nothing, and m_b_end_update stays false until another
    /// Init method runs.
    /// </summary>
    public void InitDoSub()
    {
        m_status = eStatus.DO;
        m_b_end_update = false;
    }

    /// <summary>
    /// Advances the current phase by one frame. Once m_b_end_update is set, further calls do
    /// nothing for that phase.
    /// </summary>
    public void UpdateSub()
    {
        switch( m_status )
        {
            case eStatus.START:
                if( m_b_end_update == false )
                {
                    IncrementAlpha();
                    // Alpha is forced to 1 when the animations end, even if the 1/3 s fade has not
                    // reached 1 yet.
                    if( IsEndInAnim() )
                    {
                        SetAlpha( 1.0f, string.Empty );
                        m_b_end_update = true;
                    }
                }
                break;

            case eStatus.SWITCH_IN:
                if( m_b_end_update == false )
                {
                    if( IncrementAlpha2() )
                    {
                        m_b_end_update = true;
                    }
                }
                break;

            case eStatus.SWITCH_OUT:
                if( m_b_end_update == false )
                {
                    if( DecrementAlpha2() )
                    {
                        // m_elpasedTime is reset here, so the next fade helper starts counting
                        // from zero.
                        m_elpasedTime = 0.0f;
                        m_b_end_update = true;
                    }
                }
                break;

            case eStatus.END:
                if( m_b_end_update == false )
                {
                    DecrementAlpha();
                    // When the out-animations stop, everything is forced transparent and the
                    // window and buttons are hidden, whatever value the fade had reached.
                    if( IsEndOutAnim() )
                    {
                        SetAlpha( 0.0f, string.Empty );
                        EndSub();
                        m_b_end_update = true;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// True once the current phase has finished. It is always false in NONE and DO.
    /// </summary>
    public bool IsEndUpdate()
    {
        return m_b_end_update;
    }
	
    public void SetValidOkButtonVisible( bool i_visible )
    {
        SetValidButtonVisible( m_button_ok, i_visible );
    }

    public void SetValidOkButtonCollision( bool i_valid )
    {
        SetValidButtonCollision( m_button_ok, i_valid );
    }
	
    public void DisableOkButton()
    {
        SetValidButton( m_button_ok, false );
    }
    
    public void SetValidYesNoButtonVisible( bool i_visible )
    {
        SetValidButtonVisible( m_button_yes, i_visible );
        SetValidButtonVisible( m_button_no, i_visible );
    }

    public void SetValidYesNoButtonCollision( bool i_valid )
    {
        SetValidButtonCollision( m_button_yes, i_valid );
        SetValidButtonCollision( m_button_no, i_valid );
    }

    public void DisableYesNoButton()
    {
        SetValidButton( m_button_yes, false );
        SetValidButton( m_button_no, false );
    }

    public void SetValidYesButtonVisible( bool i_visible )
    {
        SetValidButtonVisible( m_button_yes, i_visible );
    }

    public void SetValidYesButtonCollision( bool i_valid )
    {
        SetValidButtonCollision( m_button_yes, i_valid );
    }

    public void DisableYesButton()
    {
        SetValidButton( m_button_yes, false );
    }

    public void SetValidNoButtonVisible( bool i_visible )
    {
        SetValidButtonVisible( m_button_no, i_visible );
    }

    public void SetValidNoButtonCollision( bool i_valid )
    {
        SetValidButtonCollision( m_button_no, i_valid );
    }

    public void DisableNoButton()
    {
        SetValidButton( m_button_no, false );
    }

    /// <summary>
    /// Tints the first sprite of the No button. Does nothing if the button was not found.
    /// </summary>
    public void SetNoButtonColor( Color i_color )
    {
        if( m_button_no == null )
        {
            return;
        }
        UISprite sprite = m_button_no.GetComponentInChildren<UISprite>();
        if( sprite != null )
        {
            sprite.color = i_color;
        }
    }
	
	/// <summary>
	/// Sell layout: a centered box icon for type i_treasure_type (0, 1 or 2), the box name in the
	/// message, and the price panel. A type outside 0 to 2 leaves the sprite name unchanged, and a
	/// type of 3 or more returns before the text is set.
	/// </summary>
	public void SetSellDispInfo(int i_treasure_type,int i_sell_price)
	{
		m_center_item.enabled = true;
		m_center_item.atlas = m_atlas_treasure_box;
		m_center_arrow.enabled = false;
		m_left_key.enabled = false;
		m_right_treasure.enabled = false;

		switch(i_treasure_type)
		{
		case 0:
			m_center_item.spriteName = m_bronze_box_sprite_name;
			break;
		case 1:
			m_center_item.spriteName = m_silver_box_sprite_name;
			break;
		case 2:
			m_center_item.spriteName = m_gold_box_sprite_name;
			break;
		}
		
		// Each early return leaves the message, the price panel, the NEW sprites and the label
		// position as they were.
		if(m_sell_base_msg == null)
		{
			return;
		}
		
		if(m_treasure_box_name == null)
		{
			return;
		}
		
		if(i_treasure_type >= m_treasure_box_name.Length)
		{
			return;
		}
		
		m_text.text = m_sell_base_msg.Replace("[treasure_box]",m_treasure_box_name[i_treasure_type]);

		// The price panel is shown only in this layout, and every other layout hides it.
		if(m_many != null)
		{
			m_many.enabled = true;
			if(m_price != null)
			{
				m_price.text = i_sell_price.ToString();
			}
		}
		if ( m_many_GMback != null )
		{
			m_many_GMback.enabled = true;
		}
		
		if(m_listbuttonn_new_sprites != null)
		{
			foreach(UISprite sprite in m_listbuttonn_new_sprites)
			{		
				sprite.enabled = false;
			}
		}
		
		// The label is raised for this layout, and the other layouts move it back to m_pos.
		m_text.transform.localPosition = m_sell_text_pos;
	}

	/// <summary>
	/// No-key layout: the centered icon shows the key of the given type, and the message names both
	/// the box and its key.
	/// </summary>
	public void SetNoKeyDispInfo(int i_treasure_type)
	{
		m_center_item.enabled = true;
		m_center_item.atlas = m_atlas_key;
		m_center_arrow.enabled = false;
		m_left_key.enabled = false;
		m_right_treasure.enabled = false;

		switch(i_treasure_type)
		{
		case 0:
			m_center_item.spriteName = m_bronze_key_sprite_name;
			break;
		case 1:
			m_center_item.spriteName = m_silver_key_sprite_name;
			break;
		case 2:
			m_center_item.spriteName = m_gold_key_sprite_name;
			break;
		}
		
		if(m_no_key_base_msg == null)
		{
			return;
		}
		
		if(m_treasure_box_name == null)
		{
			return;
		}
		
		if(i_treasure_type >= m_treasure_box_name.Length)
		{
			return;
		}
		
		if(m_key_name == null)
		{
			return;
		}
		
		if(i_treasure_type >= m_key_name.Length)
		{
			return;
		}

		// For example, type 1 fills [treasure_box] with m_treasure_box_name[1] and then [key] with
		// m_key_name[1].
		m_text.text = m_no_key_base_msg.Replace("[treasure_box]",m_treasure_box_name[i_treasure_type]);
        m_text.text = m_text.text.Replace("[key]", m_key_name[i_treasure_type]);

		if(m_many != null)
		{
			m_many.enabled = false;
		}
		if ( m_many_GMback != null )
		{
			m_many_GMback.enabled = false;
		}
		
		if(m_listbuttonn_new_sprites != null)
		{
			foreach(UISprite sprite in m_listbuttonn_new_sprites)
			{		
				sprite.enabled = false;
			}
		}
		
		m_text.transform.localPosition = m_pos;
	}
	

	/// <summary>
	/// Open layout: key on the left, arrow in the center and box on the right, all of the same
	/// type. Only the [key] placeholder is filled in the message.
	/// </summary>
	public void SetOpenDispInfo(int i_treasure_type)
	{
		m_center_item.enabled = false;
		m_center_arrow.enabled = true;
		m_left_key.enabled = true;
		m_right_treasure.enabled = true;

		switch(i_treasure_type)
		{
		case 0:
			m_left_key.spriteName = m_bronze_key_sprite_name;
			m_right_treasure.spriteName = m_bronze_box_sprite_name;
			break;
		case 1:
			m_left_key.spriteName = m_silver_key_sprite_name;
			m_right_treasure.spriteName = m_silver_box_sprite_name;
			break;
		case 2:
			m_left_key.spriteName = m_gold_key_sprite_name;
			m_right_treasure.spriteName = m_gold_box_sprite_name;
			break;
		}

		if(m_open_base_msg == null)
		{
			return;
		}
		
		if(m_treasure_box_name == null)
		{
			return;
		}
		
		if(i_treasure_type >= m_treasure_box_name.Length)
		{
			return;
		}

        m_text.text = m_open_base_msg.Replace("[key]",m_key_name[i_treasure_type]);

		if(m_many != null)
		{
			m_many.enabled = false;
		}
		if ( m_many_GMback != null )
		{
			m_many_GMback.enabled = false;
		}
		
		if(m_listbuttonn_new_sprites != null)
		{
			foreach(UISprite sprite in m_listbuttonn_new_sprites)
			{		
				sprite.enabled = false;
			}
		}
		
		m_text.transform.localPosition = m_pos;
	}
	

	/// <summary>
	/// Item layout for any item table. The icon and name come from the table entry for i_ItemId,
	/// the NEW sprites show only when i_b_first_get is true, and members and guests get different
	/// templates. The entry must exist, because its fields are read without a null check.
	/// </summary>
	public void SetGetItemDispInfo(uint i_ItemType,string i_ItemId, bool i_b_first_get)
	{
		//アイテム取得データ読み込み
		ItemDataBase itemData = ItemDataManager.GetInstance().GetItemListEntity( (int)i_ItemType, i_ItemId );

		if(m_many != null)
		{
			m_many.enabled = false;
		}
		if ( m_many_GMback != null )
		{
			m_many_GMback.enabled = false;
		}
		
		if(m_listbuttonn_new_sprites != null)
		{
			foreach(UISprite sprite in m_listbuttonn_new_sprites)
			{		
				sprite.enabled = i_b_first_get;
            }
        }
		
		m_text.transform.localPosition = m_pos;
		m_center_item.enabled = true;
		// The atlas set here is then replaced by the type check below.
		m_center_item.atlas = m_atlas_item;
		m_center_item.spriteName = itemData.m_icon;
		m_center_arrow.enabled = false;
		m_left_key.enabled = false;
		m_right_treasure.enabled = false;

		if(i_ItemType == (uint)ItemDataManager.EItemDataTable.eGUN)
		{
			m_center_item.atlas = m_atlas_gun;
		}
		else
		{
			m_center_item.atlas = m_atlas_item;
		}

		// MembershipFlag chooses the member template over the guest template. Both fill
		// [item_name] with the entry's name.
		if(GameDataManager.GetInstance().MembershipFlag)
		{	
			if(m_get_item_base_msg == null)
			{
				return;
			}
			m_text.text = m_get_item_base_msg.Replace( "[item_name]", itemData.m_name );
		}
		else
		{	
			if(m_get_item_base_msg_guest == null)
			{
				return;
			}
			m_text.text = m_get_item_base_msg_guest.Replace( "[item_name]", itemData.m_name );
		}
	}
	/// <summary>
	/// Same layout with the NEW sprites hidden.
	/// </summary>
	public void SetGetItemDispInfo(uint i_ItemType,string i_ItemId)
	{
		SetGetItemDispInfo( i_ItemType, i_ItemId, false );
	}

	/// <summary>
	/// Login bonus layout. The icon comes from i_IconId instead of the table, and the name either
	/// comes from the table or is built from i_ItemNum.
	/// </summary>
	public void SetGetLoginBonusItemDispInfo(uint i_ItemType,string i_ItemId, string i_IconId, uint i_ItemNum)
	{
		if(m_many != null)
		{
			m_many.enabled = false;
		}
		if ( m_many_GMback != null )
		{
			m_many_GMback.enabled = false;
		}
		
		if(m_listbuttonn_new_sprites != null)
		{
			foreach(UISprite sprite in m_listbuttonn_new_sprites)
			{		
				sprite.enabled = false;
			}
		}
		
		// For type 100 there is no table lookup, and the name is this prefix, the count and this
		// suffix. For example, a count of 5 puts 5 between them.
		string Name = "銀貨" + i_ItemNum + "枚";	// 銀貨n枚
		if(i_ItemType != 100)
		{
			//アイテム取得データ読み込み
			ItemDataBase itemData = ItemDataManager.GetInstance().GetItemListEntity( (int)i_ItemType, i_ItemId );
			Name = itemData.m_name;
		}
		
		m_text.transform.localPosition = m_pos;
		m_center_item.enabled = true;
		m_center_item.atlas = m_atlas_item;
		m_center_item.spriteName = i_IconId;
		m_center_arrow.enabled = false;
		m_left_key.enabled = false;
		m_right_treasure.enabled = false;

		// As in SetGetItemDispInfo, only gun items use the gun atlas.
		if(i_ItemType == (uint)ItemDataManager.EItemDataTable.eGUN)
		{
			m_center_item.atlas = m_atlas_gun;
		}
		else
		{
			m_center_item.atlas = m_atlas_item;
		}

		if(GameDataManager.GetInstance().MembershipFlag)
		{	
			if(m_get_item_base_msg == null)
			{
				return;
			}
			m_text.text = m_get_item_base_msg.Replace( "[item_name]", Name );
		}
		else
		{	
			if(m_get_item_base_msg_guest == null)
			{
				return;
			}
			m_text.text = m_get_item_base_msg_guest.Replace( "[item_name]", Name );
		}
	}
}
