/*
 * Controls the seven reward icons under the login-bonus stamp marks, finding icon_1 to icon_7 when
 * constructed. The slot setters ignore indices outside 0 to 6.
 */
using UnityEngine;

public class UILoginBonusItemStampIcon : UILoginBonusItemBase {
	
	//----------------------------------------------
	//変数
	private GameObject[] m_go_stamp_icon;
	private UISprite[] m_sp_stamp_icon;

	//----------------------------------------------
	//関数

	public UILoginBonusItemStampIcon()
	{
		m_go_stamp_icon = new GameObject[MARK_NUM];
		m_sp_stamp_icon = new UISprite[MARK_NUM];
		
		for( int i = 0; i < MARK_NUM; ++ i )
		{
			string path = "2D/Login_Sub/Info_Sub_Anchor/Info_Sub_Panel/window/Stamp_icon/icon_";
			path += i + 1;
			
			m_go_stamp_icon[i] = GameObject.Find ( path );
			m_sp_stamp_icon[i] = m_go_stamp_icon[i].GetComponent( "UISprite" ) as UISprite;
		}
	}
	
	//スタンプアイコンの可視判定を行う
	public void SetVisble( bool i_visble, int i_num)
	{
		if( i_num < 0 || i_num >= MARK_NUM )
		{
			return;
		}
		
		m_sp_stamp_icon[i_num].enabled = i_visble;
	}
	
	//スプライトの変更を行う
	public void SetItemName( string i_item_name, int i_num )
	{
		if( i_num < 0 || i_num >= MARK_NUM )
		{
			return;
		}
		
		m_sp_stamp_icon[i_num].spriteName = i_item_name;
	}
	
	public void SetItemAlphaFromDay( int i_day  )
	{
		int today = ChangeLoginDaysToUILoginDays(i_day);
		
		// Fades the icons for days already past: day 4 gives today 3, so slots 0 to 2 drop to half
		// alpha. A day of 1 or less fades none, and SetAlpha ignores slots past 6.
		for( int i = 0; i < today; ++i )
		{
			SetAlpha( 0.5f, i );
		}
	}
	
	public void SetAlpha( float i_alpha, int i_num )
	{
		if( i_num < 0 || i_num >= MARK_NUM )
		{
			return;
		}
		
		m_sp_stamp_icon[i_num].alpha = i_alpha;
	}
}
