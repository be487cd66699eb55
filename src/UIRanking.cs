//
//  UIRanking.cs
//
using UnityEngine;

/// <summary>
/// Drives a ranking screen made of six pages of up to twenty guild rows, page tabs, three other
/// buttons and a guild detail panel. Initialize must run first. It finds scene objects by name,
/// builds every row from m_list_prefab and sends every button click to the "Scene" object. Callers
/// fill rows with SetList, which marks them enabled, and switch pages with SelectPage, which hides
/// the old page, shows the new one, scrolls and highlights a row through SelectList. Only enabled
/// rows are shown, counted, highlighted or made clickable, so the is_enable flags in m_page_info
/// are the state every method shares.
/// </summary>
public class UIRanking : MonoBehaviour
{
	/// <summary>
	/// Rows built per page; with six pages Initialize creates 120 rows in all.
	/// </summary>
	public const uint LIST_COLUMN_MAX = 20;
	
	/// <summary>
	/// Display caps: larger values are clamped, so these labels never show more than eight digits.
	/// </summary>
	private const uint GUILD_POINT_MAX = 99999999;
	private const uint GUILD_RANK_MAX = 99999999;
	
	/// <summary>
	/// Indexes every per-page array. NUM is the count, and m_current_page also holds it to mean
	/// that no page has been selected yet.
	/// </summary>
	public enum ePage
	{
		FIRST = 0,
		SECOND,
		THIRD,
		FOURTH,
		FIFTH,
		MY,
		
		NUM
	};
	/// <summary>
	/// Cached references for one row, so labels and highlight sprites are not looked up again.
	/// is_enable starts false and becomes true only through SetList.
	/// </summary>
	public struct ListColumnInfo
	{
		public bool		is_enable;
		public GameObject	obj;
		public UILabel		label_name;
		public UILabel		label_rank;
		public UISprite		sprite_select;
		public UISprite		sprite_select_frame;
	};
	public struct PageInfo
	{
		public bool				is_set_list;
		public ListColumnInfo[]	list;
	};
	
	/// <summary>
	/// While this is NUM, SelectPage has no previous page to hide.
	/// </summary>
	private ePage	m_current_page = ePage.NUM;
	private uint	m_current_index;
	/// <summary>
	/// Name of the last row passed to SelectList; passing the same row again is ignored.
	/// </summary>
	string m_str_list = System.String.Empty;
	
	GameObject m_obj_scene;
	GameObject[] m_ui_page_btn;
	UIImageButton[] m_ui_page_btn_image;
	UISprite[] m_ui_page_btn_sprite;
	UISprite[] m_ui_page_btn_sprite_sel;
	GameObject m_ui_nyudan_btn;
	UISprite m_ui_nyudan_btn_sprite;
	GameObject m_ui_about_btn;
	GameObject m_ui_back_btn;
	
	PageInfo[] m_page_info;
	GameObject m_list_parent;
	UIGrid m_list_grid;
	UIDraggablePanel m_list_panel;
	
	GameObject m_guild_detail;
	
	/// <summary>
	/// These five name arrays are indexed by ePage, so each keeps six entries in the enum's order.
	/// </summary>
	string[] PageBtnRootName = {
		"Btn_Rank01-20",
		"Btn_Rank21-40",
		"Btn_Rank41-60",
		"Btn_Rank61-80",
		"Btn_Rank81-100",
		"Btn_RankMy"
	};
	string[] PageBtnName = {
		"Rank01-20",
		"Rank21-40",
		"Rank41-60",
		"Rank61-80",
		"Rank81-100",
		"RankMy"
	};
	string[] PageBtnSelectName = {
		"Rank01-20_Sel",
		"Rank21-40_Sel",
		"Rank41-60_Sel",
		"Rank61-80_Sel",
		"Rank81-100_Sel",
		"RankMy_Sel"
	};
	string[] PageBtnSpriteName = {
		"Btn_Rank01-20",
		"Btn_Rank21-40",
		"Btn_Rank41-60",
		"Btn_Rank61-80",
		"Btn_Rank81-100",
		"Btn_RankMy"
	};
	/// <summary>
	/// The selected tab uses these sprites; PageBtnSpriteName is restored when the tab is
	/// deselected.
	/// </summary>
	string[] PageBtnOverSpriteName = {
		"Btn_Rank01-20_ov",
		"Btn_Rank21-40_ov",
		"Btn_Rank41-60_ov",
		"Btn_Rank61-80_ov",
		"Btn_Rank81-100_ov",
		"Btn_RankMy_ov"
	};
 	
	/// <summary>
	/// Row template that Initialize instantiates for every row, so it must be set beforehand.
	/// </summary>
	public GameObject m_list_prefab;
	
	public ePage CurrentPage
	{
		get {return m_current_page;}
	}
	
	public uint CurrentIndex
	{
		get {return m_current_index;}
	}
	
	public void Initialize()
	{
		// Every UIButtonMessage below targets this object, so it receives the "ClickButton" and
		// "ClickButtonList" messages.
		m_obj_scene = GameObject.Find ("Scene");
		
		m_ui_page_btn = new GameObject[(uint)ePage.NUM];
		m_ui_page_btn_image = new UIImageButton[(uint)ePage.NUM];
		m_ui_page_btn_sprite = new UISprite[(uint)ePage.NUM];
		m_ui_page_btn_sprite_sel = new UISprite[(uint)ePage.NUM];
		
		for( uint i=0; i<(uint)ePage.NUM; ++i )
		{
			m_ui_page_btn[i] = GameObject.Find (PageBtnRootName[i]);
			m_ui_page_btn_image[i] = GameObject.Find (PageBtnRootName[i]).GetComponent<UIImageButton>();
			m_ui_page_btn_sprite[i] = GameObject.Find (PageBtnName[i]).GetComponent<UISprite>();
			m_ui_page_btn_sprite_sel[i] = GameObject.Find (PageBtnSelectName[i]).GetComponent<UISprite>() ;
			
			// Selection overlays start hidden; SetPageButtonVisibility shows one for the current
			// page.
			m_ui_page_btn_sprite_sel[i].enabled = false;
			
			UIButtonMessage ui_button = m_ui_page_btn[i].GetComponent<UIButtonMessage>();
			ui_button.target = m_obj_scene;
			ui_button.functionName = "ClickButton";
		}
		
		m_ui_nyudan_btn = GameObject.Find ("Btn_Nyudan");
		m_ui_nyudan_btn_sprite = GameObject.Find ("Nyudan").GetComponent<UISprite>();
		UIButtonMessage ui_nyudan_button = m_ui_nyudan_btn.GetComponent<UIButtonMessage>();
		ui_nyudan_button.target = m_obj_scene;
		ui_nyudan_button.functionName = "ClickButton";
		 
		m_ui_about_btn = GameObject.Find ("Btn_AboutRank");
		UIButtonMessage ui_about_button = m_ui_about_btn.GetComponent<UIButtonMessage>();
		ui_about_button.target = m_obj_scene;
		ui_about_button.functionName = "ClickButton";
		
		m_ui_back_btn = GameObject.Find ("Btn_Back");
		UIButtonMessage ui_back_button = m_ui_back_btn.GetComponent<UIButtonMessage>();
		ui_back_button.target = m_obj_scene;
		ui_back_button.functionName = "ClickButton";
		 
		m_list_panel = GameObject.Find ("Ranking_List_Panel").GetComponent<UIDraggablePanel>();
		m_list_parent = GameObject.Find ("ListGrid");
		m_list_grid = m_list_parent.GetComponent<UIGrid>();
		m_page_info = new PageInfo[(uint)ePage.NUM];
		for( uint i=0; i<(uint)ePage.NUM; ++i )
		{
			m_page_info[i].is_set_list = false;
			m_page_info[i].list = new ListColumnInfo[LIST_COLUMN_MAX];
			for( uint j=0; j<LIST_COLUMN_MAX; ++j )
			{
				GameObject o = Instantiate (m_list_prefab) as GameObject;
				// Names such as ListBtn2_7 (page 2, row 7) are unique, and GetListIndex and
				// SelectList match rows by this name.
				o.name = "ListBtn" + i + "_" + j;
				// Local position and scale are saved before reparenting and restored afterwards,
				// because assigning transform.parent keeps the world transform and would change
				// them.
				Vector3 v = o.transform.localPosition;
				Vector3 s = o.transform.localScale;
				o.transform.parent = m_list_parent.transform;
				o.transform.localPosition = v;
				o.transform.localScale = s;
				o.AddComponent ("UIButtonMessage");
				UIButtonMessage ui_button = o.GetComponent ("UIButtonMessage") as UIButtonMessage;
				ui_button.target = m_obj_scene;
				ui_button.functionName = "ClickButtonList";
				UILabel  ui_label_name = o.transform.Find("Label_Name").GetComponent("UILabel") as UILabel;
				UILabel  ui_label_rank = o.transform.Find("Label_Rank").GetComponent("UILabel") as UILabel;
				UISprite ui_sprite_sel = o.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
				ui_sprite_sel.enabled = false;
				UISprite ui_sprite_selframe = o.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
				ui_sprite_selframe.enabled = false;
				// Rows start inactive and not enabled; SetPageVisibility activates only rows that
				// SetList has filled.
				o.SetActiveRecursively(false);
				
				m_page_info[i].list[j].is_enable = false;
				m_page_info[i].list[j].obj = o;
				m_page_info[i].list[j].label_name = ui_label_name;
				m_page_info[i].list[j].label_rank = ui_label_rank;
				m_page_info[i].list[j].sprite_select = ui_sprite_sel;
				m_page_info[i].list[j].sprite_select_frame = ui_sprite_selframe;
			}
		}
		// The child named ListBtn under the grid is deactivated so it does not show among the
		// created rows.
		GameObject.Find ("ListGrid/ListBtn").SetActiveRecursively(false);
		
		m_guild_detail = GameObject.Find ("Guild_Ditile/Sys_Font");
		
		// Reads m_guild_detail, so it stays after the lookup above.
		InitializeGuildDetail();
	}
 		
	/// <summary>
	/// Fills one row and marks it enabled but does not activate it; a later SetPageVisibility or
	/// SelectPage makes it appear. i_index must be below LIST_COLUMN_MAX.
	/// </summary>
	public void SetList( ePage i_page, uint i_index, getGuildRankingList.listData i_data )
	{
		uint rank = i_data.rank;
		if( rank > GUILD_RANK_MAX )
		{
			rank = GUILD_RANK_MAX;
		}
		
		m_page_info[(uint)i_page].list[i_index].label_name.text = i_data.guildName + "团";

		m_page_info[(uint)i_page].list[i_index].label_rank.text = rank + " 位";
		m_page_info[(uint)i_page].list[i_index].is_enable = true;
	}
	
	public bool IsSetList( ePage i_page, uint i_index )
	{
		return m_page_info[(uint)i_page].list[i_index].is_enable;
	}
	
	/// <summary>
	/// Returns at once if i_page is already shown. Otherwise the old page's rows and tab are
	/// switched off, the new ones on, and the grid is repositioned only after the new rows are
	/// active.
	/// </summary>
	public void SelectPage( ePage i_page, uint i_list_index )
	{
		if( m_current_page == i_page )
		{
			return;
		}
		
		if( m_current_page != ePage.NUM )
		{
			SetPageVisibility( m_current_page, false );
			SetPageButtonVisibility( m_current_page, false );
		}
		SetPageVisibility( i_page, true );
		SetPageButtonVisibility( i_page, true );
		// Stopping first makes the tab animation restart from its beginning.
		StopPageButtonAnim( i_page );
		PlayPageButtonAnim( i_page );
		
		m_list_grid.Reposition();
		
		uint list_num = GetListNum( i_page );
		// Dragging is allowed only when more than five rows are filled.
		if( 5 < list_num )
		{
			m_list_panel.enabled = true;
		}
		else
		{
			m_list_panel.enabled = false;
		}
		
		m_current_page = i_page;
		m_current_index = i_list_index;
		
		// Reset scroll is the row index over the scroll range, with the index clamped to that
		// range. Example: 12 rows and index 10 gives min(10, 7) = 7, so 7/7 = 1.0; index 3 gives
		// 3/7 ≈ 0.43. With five rows or fewer, y stays 0, and the divisor is never zero.
		float y = 0.0f;
		if( 5 < list_num )
		{
			uint wk_list_index = i_list_index;
			if( list_num - 5 < wk_list_index )
			{
				wk_list_index = list_num - 5;
			}
			y = ( (float)wk_list_index / (float)(list_num - 5) );
		}
		m_list_panel.relativePositionOnReset = new Vector2( 0.0f, y );
		m_list_panel.ResetPosition();
		
		// m_current_page is set above because SelectList reads it.
		SelectList( m_current_index );
	}
	
	public ePage GetSelectPage()
	{
		return m_current_page;
	}
	
	public uint GetSelectIndex()
	{
		return m_current_index;
	}
	
	/// <summary>
	/// Highlights row i_index of the current page and clears the highlight on every other enabled
	/// row. m_current_index changes only if that row is enabled. It must not run before a page is
	/// selected, since m_current_page would still be NUM.
	/// </summary>
	public int SelectList( uint i_index )
	{
		GameObject target;
		
		target = m_page_info[(uint)m_current_page].list[i_index].obj;
		if( m_str_list == target.name ){
 			return -1;
		}
		
		m_str_list = target.name;
 		
		Animation anim = target.transform.Find("ListBtn_SelectFrame").animation;
		anim.Play ();
		
		uint max = (uint)m_page_info[(uint)m_current_page].list.Length;
		for( uint i=0; i<max; ++i )
		{
			if( m_page_info[(uint)m_current_page].list[i].is_enable )
			{
				bool a = false;
				if( i == i_index )
				{
					a = true;
					m_current_index = i;
				}
				m_page_info[(uint)m_current_page].list[i].sprite_select.enabled = a;
				m_page_info[(uint)m_current_page].list[i].sprite_select_frame.enabled = a;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Maps a clicked row back to its index on the current page by name; returns -1 if none
	/// matches. Names carry the page number, so a row from another page never matches.
	/// </summary>
	public int GetListIndex( GameObject i_obj )
	{
		int max = m_page_info[(uint)m_current_page].list.Length;
		for( int i=0; i<max; ++i )
		{
			if( m_page_info[(uint)m_current_page].list[i].obj.name == i_obj.name )
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Counts rows with is_enable set anywhere on the page; SelectPage uses the count for dragging
	/// and scrolling.
	/// </summary>
	public uint GetListNum( ePage i_page )
	{
		int max = m_page_info[(uint)i_page].list.Length;
		uint count = 0;
		for( int i=0; i<max; ++i )
		{
			if( false == m_page_info[(uint)i_page].list[i].is_enable )
			{
				continue;
			}
			++count;
		}
		return count;
	}
	
	/// <summary>
	/// Placeholder text that stays on every detail label until SetGuildDetail runs.
	/// </summary>
	public void InitializeGuildDetail()
	{
		UILabel ui_label = null;
		ui_label = m_guild_detail.transform.Find("Label_Guild").GetComponent("UILabel") as UILabel;
		ui_label.text = "---";
		
		ui_label = m_guild_detail.transform.Find("Label_Member").GetComponent("UILabel") as UILabel;
		ui_label.text = "- / -";
		
		ui_label = m_guild_detail.transform.Find("Label_GP").GetComponent("UILabel") as UILabel;
		ui_label.text = "- pt";
		
		ui_label = m_guild_detail.transform.Find("Label_Rank").GetComponent("UILabel") as UILabel;
		ui_label.text = "- 位";
		
		ui_label = m_guild_detail.transform.Find("Label_BestRank").GetComponent("UILabel") as UILabel;
		ui_label.text = "- 位";
	}
	
	/// <summary>
	/// Looks up each label by child name on every call. Points and both ranks are clamped to the
	/// caps, and a rank of 0 shows the same placeholder as InitializeGuildDetail.
	/// </summary>
	public void SetGuildDetail( getGuildData.responseData i_data )
	{
		UILabel ui_label = null;
		ui_label = m_guild_detail.transform.Find("Label_Guild").GetComponent("UILabel") as UILabel;
		ui_label.text = i_data.masterName + "团";
		
		ui_label = m_guild_detail.transform.Find("Label_Member").GetComponent("UILabel") as UILabel;
		ui_label.text = i_data.memberCount + " / " + i_data.memberMax;
		
		uint point = i_data.point;
		if( point > GUILD_POINT_MAX ){
			point = GUILD_POINT_MAX;
		}
		ui_label = m_guild_detail.transform.Find("Label_GP").GetComponent("UILabel") as UILabel;
		ui_label.text = point + " pt";
		
		uint rank = (uint)i_data.weeklyRank;
		if( rank > GUILD_RANK_MAX ){
			rank = GUILD_RANK_MAX;
		}
		ui_label = m_guild_detail.transform.Find("Label_Rank").GetComponent("UILabel") as UILabel;
		if( 0 != rank )
		{
			ui_label.text = rank + " 位";
		}
		else
		{
			ui_label.text = "- 位";
		}

		rank = (uint)i_data.bestRank;
		if (rank > GUILD_RANK_MAX) {
			rank = GUILD_RANK_MAX;
		}
		ui_label = m_guild_detail.transform.Find ("Label_BestRank").GetComponent ("UILabel") as UILabel;
		if( 0 != rank )
		{
			ui_label.text = rank + " 位";
		}
		else
		{
			ui_label.text = "- 位";
		}
	}
	
	/// <summary>
	/// Toggles clicks on all tabs, the three other buttons and the filled rows of every page by
	/// switching their BoxCollider; nothing is hidden.
	/// </summary>
	public void SetValidButton( bool i_valid )
	{
		for( uint i=0; i<(uint)ePage.NUM; ++i )
		{
			SetValidButtonCollision( m_ui_page_btn[i], i_valid );
		}
		SetValidButtonCollision( m_ui_nyudan_btn, i_valid );
		SetValidButtonCollision( m_ui_about_btn, i_valid );
		SetValidButtonCollision( m_ui_back_btn, i_valid );
		
		for( uint i=0; i<(uint)ePage.NUM; ++i )
		{
			for( uint j=0; j<LIST_COLUMN_MAX; ++j )
			{
				if( m_page_info[i].list[j].is_enable )
				{
					SetValidButtonCollision( m_page_info[i].list[j].obj, i_valid );
				}
			}
		}
	}
	
	/// <summary>
	/// Only filled rows are toggled, so unfilled rows stay inactive whatever i_visibility is.
	/// </summary>
	public void SetPageVisibility( ePage i_page, bool i_visibility )
	{
		for( uint j=0; j<LIST_COLUMN_MAX; ++j )
		{
			if( m_page_info[(uint)i_page].list[j].is_enable )
			{
				m_page_info[(uint)i_page].list[j].obj.SetActiveRecursively( i_visibility );
			}
		}
	}
	
	public void SetPageVisibilityAll( bool i_visibility )
	{
		for( ePage i=ePage.FIRST; i<ePage.NUM; ++i )
		{
			SetPageVisibility( i, i_visibility );
		}
	}
	
	/// <summary>
	/// Shows or hides the tab's selection sprite and switches its normal sprite between the over
	/// and plain names. Does nothing when that sprite is null.
	/// </summary>
	public void SetPageButtonVisibility( ePage i_page, bool i_visibility )
	{
		if( null != m_ui_page_btn_sprite_sel[(uint)i_page] )
		{
			m_ui_page_btn_sprite_sel[(uint)i_page].enabled = i_visibility;
			
			if( i_visibility )
			{
				m_ui_page_btn_image[(uint)i_page].normalSprite = PageBtnOverSpriteName[(uint)i_page];
				m_ui_page_btn_sprite[(uint)i_page].spriteName = PageBtnOverSpriteName[(uint)i_page];
			}
			else
			{
				m_ui_page_btn_image[(uint)i_page].normalSprite = PageBtnSpriteName[(uint)i_page];
				m_ui_page_btn_sprite[(uint)i_page].spriteName = PageBtnSpriteName[(uint)i_page];
			}
		}
	}
	
	public void SetPageButtonVisibilityAll( bool i_visibility )
	{
		for( ePage i=ePage.FIRST; i<ePage.NUM; ++i )
		{
			SetPageButtonVisibility( i, i_visibility );
		}
	}
	
	public void PlayPageButtonAnim( ePage i_page )
	{
		if( null != m_ui_page_btn[(uint)i_page] )
		{
			m_ui_page_btn[(uint)i_page].animation.Play();
		}
	}
	
	public void StopPageButtonAnim( ePage i_page )
	{
		if( null != m_ui_page_btn[(uint)i_page] )
		{
			m_ui_page_btn[(uint)i_page].animation.Stop();
		}
	}
	
	/// <summary>
	/// The collider is toggled along with the tint, so a greyed button also stops taking clicks.
	/// </summary>
	public void SetValidNyudanButton( bool i_valid )
	{
		if (i_valid == true)
		{
			// ボタンを押せる状態にする
			m_ui_nyudan_btn_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else
		{
			// ボタンを押せない状態にする
			m_ui_nyudan_btn_sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}
		SetValidButtonCollision( m_ui_nyudan_btn, i_valid );
	}
	
	
	/// <summary>
	/// Objects without a BoxCollider are left unchanged.
	/// </summary>
	public void SetValidButtonCollision( GameObject i_button, bool i_valid )
	{
		BoxCollider wk_collision = i_button.GetComponent ("BoxCollider") as BoxCollider;
		if( null != wk_collision )
		{
			wk_collision.enabled = i_valid;
		}
	}
}
