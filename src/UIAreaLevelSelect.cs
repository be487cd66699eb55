/*
 * Controls the area and level selection window. Initialize finds the parts of five area buttons
 * and three level buttons by their hierarchy paths, attaches the fever animation clip, and routes
 * all eleven buttons to the scene object's ClickButtonAreaLevel. StartArea opens the window for a
 * stage, refreshes the lock and clear icons from UserDataManager, selects area 0 and marks the
 * fever areas. ClickButtonArea and ClickButtonLevel move the highlight, and the area click also
 * refreshes the level icons and the boss and fever markers. Clicks are enabled when IsEndInAnim
 * sees that the in-animations have ended, and disabled by EndArea.
 */
using UnityEngine;


public class UIAreaLevelSelect : MonoBehaviour
{
	/// <summary>
	/// Holds the scene objects of one button. lock_icon is null when its object is not found, and
	/// area buttons leave clear_boss and boss null.
	/// </summary>
	struct sButton
	{
		public GameObject normal;
		public GameObject sel;
		public UISprite lock_icon;
		public UISprite clear_icon;
		public UISprite clear_boss;
		public UIPanel fever;
		public UIPanel boss;
	}
	
	private Animation m_bg_anim;
	private Animation m_window_anim;
	private sButton[] m_button_area;
	private sButton[] m_button_level;
	private UISprite m_stage_name;
	private UserDataManager m_user_data;

	/// <summary>
	/// This is indexed by the clear status cast to int in ChangeLevelClearIcon, and NONE is handled
	/// before any lookup.
	/// </summary>
	private string[] SPRITE_NAME_CLEAR = new string[] {"Icon_LevelClear_D", "Icon_LevelClear_C", "Icon_LevelClear_B", "Icon_LevelClear_A", "Icon_LevelClear_S"};
	/// <summary>
	/// The array positions match m_button. Position 10, the ranking button, is used directly by
	/// SetButtonRankingControl.
	/// </summary>
	private string[] BUTTON_OBJ_NAME = new string[]{
		"Btn_Area1", "Btn_Area2", "Btn_Area3", "Btn_Area4", "Btn_Area5",	// エリア 0〜4
		"Btn_Level1", "Btn_Level2","Btn_Level3",							// レベル 5〜7
		"Btn_Back", "Btn_Start", "Btn_Ranking"								// 共通 8〜10
	};
	private GameObject[] m_button;

	private int m_sel_stage;
	private int m_sel_area;
	private int m_sel_level;

	private int m_fever_area;

	/// <summary>
	/// Boss flags for levels 0 to 2, read only while area index 4 is selected.
	/// </summary>
	private bool[] m_boss;

	private bool m_king_mode;
	
	private bool m_is_initialize = false;

	public void Initialize()
	{
		if( m_is_initialize ){
			return;
		}

		m_is_initialize = true;

		m_bg_anim = GameObject.Find( "AreaLevelSel_Anchor/Back" ).animation;
		m_window_anim = GameObject.Find( "AreaLevelSel_Anchor/Window" ).animation;
		m_stage_name = (UISprite)GameObject.Find( "AreaLevelSel_Anchor/Window/Stage_Name" ).GetComponent( "UISprite" );

		m_user_data = UserDataManager.GetInstance();
		m_user_data.Initialize();

		// 各要素を検索
		int i;
		string start_name = "AreaLevelSel_Anchor/Window";

		string asec, asec_normal, asec_sel, ic_clear, Lock;
		string fever, boss, path = string.Empty;
		GameObject lobj=null;

		m_button_area = new sButton[5];
		m_button_level = new sButton[3];

		// One clip is loaded and added to every fever object under the name "Ef_Fever_ani". It is
		// also set as the default clip, so the parameterless Play in SetFever has something to
		// play.
		AnimationClip clip = (AnimationClip)Resources.Load( "MainMenu/2D/Mainmenu/Animation/Ef_Fever_ani" );

		for( i = 0; i < 5; i++ )
		{
			asec = "/Btn_Area" + ( i + 1 );
			Lock = "/Area" + ( i + 1 ) + "_Lock";
			path = start_name + asec + Lock;
			lobj = GameObject.Find( path );
			// A missing lock object leaves lock_icon null, and the later lock checks treat a null
			// icon as unlocked.
			if( lobj == null ){
				m_button_area[i].lock_icon = null;
			}else{
				m_button_area[i].lock_icon = (UISprite)lobj.GetComponent( "UISprite" ); 
			}
			asec_normal = "/Area" + ( i + 1 );
			path = start_name + asec + asec_normal;
			m_button_area[i].normal = GameObject.Find( path );
			// The selection object uses the normal path plus "_Sel", so area 1 becomes
			// "AreaLevelSel_Anchor/Window/Btn_Area1/Area1_Sel".
			path += "_Sel";
			m_button_area[i].sel = GameObject.Find( path );			
			ic_clear = "/Icon_Area" + ( i + 1 ) + "_Clear";
			path = start_name + asec + ic_clear;
			m_button_area[i].clear_icon = (UISprite)GameObject.Find( path ).GetComponent( "UISprite" );
			// Area buttons have no boss clear icon and no boss panel.
			m_button_area[i].clear_boss = null;
			fever = "/Fever_Area" + ( i + 1 );
			path = start_name + asec + fever;
			GameObject g = GameObject.Find( path );
			m_button_area[i].fever = (UIPanel)g.GetComponent( "UIPanel" );
			g.animation.clip = clip;
			g.animation.AddClip( clip, "Ef_Fever_ani" );
			// Every fever marker starts hidden.
			SetFever( m_button_area[i].fever, false );

			m_button_area[i].boss = null;
		}
		
		for( i = 0; i < 3; i++ )
		{
			asec = "/Btn_Level" + ( i + 1 );
			Lock = "/Level" + ( i + 1 ) + "_Lock";
			path = start_name + asec + Lock;
			lobj = GameObject.Find( path );
			if( lobj == null ){
				m_button_level[i].lock_icon = null;
			}else{
				m_button_level[i].lock_icon = (UISprite)lobj.GetComponent( "UISprite" ); 
			}
			asec_normal = "/Level" + ( i + 1 );
			path = start_name + asec + asec_normal;
			m_button_level[i].normal = GameObject.Find( path );
			path += "_Sel";
			m_button_level[i].sel = GameObject.Find( path );
			ic_clear = "/Icon_Level" + ( i + 1 ) + "_Clear";
			path = start_name + asec + ic_clear;
			m_button_level[i].clear_icon = (UISprite)GameObject.Find( path ).GetComponent( "UISprite" );
			ic_clear = "/Icon_Lv" + ( i + 1 ) + "Boss_Clear";
			path = start_name + asec + ic_clear;
			m_button_level[i].clear_boss = (UISprite)GameObject.Find( path ).GetComponent( "UISprite" );
			fever = "/Fever_Level" + ( i + 1 );
			path = start_name + asec + fever;
			GameObject g = GameObject.Find( path );
			m_button_level[i].fever = (UIPanel)g.GetComponent( "UIPanel" );
			g.animation.clip = clip;
			g.animation.AddClip( clip, "Ef_Fever_ani" );
			SetFever( m_button_level[i].fever, false );
			boss = "/Boss_Level" + ( i + 1 );
			path = start_name + asec + boss;
			m_button_level[i].boss = (UIPanel)GameObject.Find( path ).GetComponent( "UIPanel" );
			// The boss panels stay hidden until ClickButtonArea decides to show them.
			m_button_level[i].boss.enabled = false;
		}

		int button_num = BUTTON_OBJ_NAME.Length;
		m_button = new GameObject[button_num];
		GameObject scene = GameObject.Find( "System/Scene" );
		for( i = 0; i < button_num; i++ )
		{
			m_button[ i ] = GameObject.Find( "AreaLevelSel_Anchor/Window/" + BUTTON_OBJ_NAME[ i ] );
			// Each button sends its click message to the scene object.
			UICommon.SetButtonMessage( m_button[i], scene, "ClickButtonAreaLevel" );			
		}
	}

	public void StartArea( int i_stage, int i_fever_area, bool[] i_boss, bool i_king_mode )
	{
		m_sel_stage = i_stage;
		m_fever_area = i_fever_area;
		m_boss = i_boss;
		m_king_mode = i_king_mode;

		m_bg_anim.Play( "AreaSelBgIn_ani" );
		m_window_anim.Play( "AreaSelIn_ani" );
		m_stage_name.spriteName = "title_Stage" + ( i_stage + 1 );
		
		ChangeAreaLockIcon( m_sel_stage );
		ChangeAreaClearIcon( m_sel_stage );
		// Selecting area 0 without animation also resets the level to 0 and refreshes the level
		// icons and markers for the new stage.
		ClickButtonArea( 0, false );

		for( int i = 0; i < 5; i++ )
		{
			bool b = false;
			// In king mode, areas 0 to 3 are fever areas. Otherwise only i_fever_area is; for
			// example, a fever area of 2 marks only the third area.
			if( m_king_mode ){
				if( i < 4 ){
					b = true;
				}
			}else{
				if( i == i_fever_area ){
					b = true;
				}
			}
			// A locked area that would show fever is skipped and keeps its earlier marker state.
			// Areas that should not show fever are always turned off.
			if( b &&
			    m_button_area[i].lock_icon != null &&
				m_button_area[i].lock_icon.enabled ){
				continue;
			}
			SetFever( m_button_area[i].fever, b );
		}
	}

	public void EndArea()
	{
		m_bg_anim.Play( "AreaSelBgOut_ani" );
		m_window_anim.Play( "AreaSelOut_ani" );
		
		// This disables clicks while the window plays its out-animation.
		SetButtonCollision( false );
	}

	public bool IsEndInAnim()
	{
		if( m_bg_anim.IsPlaying( "AreaSelBgIn_ani" ) ){
			return false;
		}
		if( m_window_anim.IsPlaying( "AreaSelIn_ani" ) ){
			return false;
		}
		
		// This has a side effect: buttons become clickable only once a caller polls this method
		// after the in-animations have ended.
		SetButtonCollision( true );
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
	
	public bool ClickButtonArea( int i_area, bool i_anim )
	{
		// Clicking a locked area does nothing and returns false, leaving the current selection in
		// place.
		if( m_button_area[i_area].lock_icon != null &&
			m_button_area[i_area].lock_icon.enabled ){
			return false;
		}
			
		bool is_change = true;
		if( m_sel_area == i_area ){
			is_change = false;
		}
		m_sel_area = i_area;

		// The selection sprites are shown only for the chosen area and hidden on the other four.
		for( int i = 0; i < 5; i++ )
		{
			bool b = false;
			if( i == i_area ){
				b = true;
			}
			UISprite[] childs = m_button_area[i].sel.GetComponentsInChildren<UISprite>();
			foreach( UISprite s in childs ){
				s.enabled = b;
			}
		}
		
		// The highlight animation plays only when the selection actually changed and the caller
		// asked for animation.
		if( is_change && i_anim ){
			m_button_area[i_area].sel.animation.Play();
		}
		
		// Every area click resets the level selection to level 0.
		ClickButtonLevel( 0, false );
		
		ChangeLevelLockIcon( m_sel_stage, m_sel_area );
		ChangeLevelClearIcon( m_sel_stage, m_sel_area );

		for( int i = 0; i < 3; i++ )
		{
			// Boss markers appear only in area index 4, only on unlocked levels, and only where
			// m_boss is true.
			if( m_sel_area != 4 ||
			    ( m_button_level[i].lock_icon != null && m_button_level[i].lock_icon.enabled ) ){
				m_button_level[i].boss.enabled = false;
			}else{
				m_button_level[i].boss.enabled = m_boss[i];
			}
		}

		bool b_fever = false;
		// 王様モードならエリア5はTUTU団しか出てこないので、EXPフィーバーにはならない
		if( m_king_mode ){
			if( m_sel_area != 4 ){
				b_fever = true;
			}
		}else{
			// Outside king mode, fever applies only when the selected area is the fever area.
			if( m_fever_area == m_sel_area ){
				b_fever = true;
			}
		}

		for( int i = 0; i < 3; i++ )
		{
			// This follows the same rule as StartArea: a locked level keeps its marker when fever
			// would show, and every level turns off when there is no fever.
			if( b_fever &&
			    m_button_level[i].lock_icon != null &&
				m_button_level[i].lock_icon.enabled ){
				continue;
			}
			SetFever( m_button_level[i].fever, b_fever );
		}

		return is_change;
	}
	
	public bool ClickButtonLevel( int i_level, bool i_anim )
	{		
		if( m_button_level[i_level].lock_icon != null &&
			m_button_level[i_level].lock_icon.enabled ){
			return false;
		}
			
		bool is_change = true;
		if( m_sel_level == i_level ){
			is_change = false;
		}
		m_sel_level = i_level;

		for( int i = 0; i < 3; i++ )
		{
			bool b = false;
			if( i == i_level ){
				b = true;
			}
			UISprite[] childs = m_button_level[i].sel.GetComponentsInChildren<UISprite>();
			foreach( UISprite s in childs ){
				s.enabled = b;
			}
		}

		if( is_change && i_anim ){
			m_button_level[i_level].sel.animation.Play();
		}
			
		return is_change;
	}

	public void SetButtonRankingControl( bool i_valid )
	{
		// The ranking button's clicks are toggled, and its sprite is tinted half grey while it is
		// disabled.
		UICommon.ButtonControlCollision( m_button[10], i_valid );
		UISprite button = m_button[10].GetComponentInChildren<UISprite>();
		if( button != null ){
			Color disable = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
			Color valid = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			if( i_valid ){
				button.color = valid;
			}else{
				button.color = disable;
			}
		}
	}

	public int Stage{
		get{ return m_sel_stage; }
		set{ m_sel_stage = value; }
	}
	
	public int Area{
		get{ return m_sel_area; }
		set{ m_sel_area = value; }
	}
	
	public int Level{
		get{ return m_sel_level; }
		set{ m_sel_level = value; }
	}

	public void SetButtonCollision( bool i_valid )
	{
		for( int i = 0; i < BUTTON_OBJ_NAME.Length; i++ )
		{
			UICommon.ButtonControlCollision( m_button[i], i_valid );
		}
	}

	void ChangeAreaLockIcon( int i_stage )
	{
		// The loop starts at 1, so area 0's lock icon is never changed here.
		for( int i = 1; i < 5; i++ )
		{
			m_button_area[i].lock_icon.enabled = !m_user_data.IsUnlockArea( i_stage, i );
		}
	}

	void ChangeLevelLockIcon( int i_stage, int i_area )
	{		
		// The loop starts at 1, so level 0's lock icon is never changed here.
		for( int i = 1; i < 3; i++ )
		{
			m_button_level[i].lock_icon.enabled = !m_user_data.IsUnlockLevel( i_stage, i_area, i );
		}
	}

	void ChangeAreaClearIcon( int i_stage )
	{
		for( int i = 0; i < 5; i++ )
		{
			m_button_area[i].clear_icon.enabled = m_user_data.IsClear( i_stage, i );
		}
	}
	
	void ChangeLevelClearIcon( int i_stage, int i_area )
	{
		UserDataManager.eClearStatus cs;
		for( int i = 0; i < 3; i++ )
		{
			cs = m_user_data.GetClearStatus( i_stage, i_area, i );
			// NONE hides both icons. Area index 4 shows the boss clear mark instead of a grade,
			// and the other areas show the grade sprite for the status.
			if( cs == UserDataManager.eClearStatus.NONE ){
				m_button_level[i].clear_icon.enabled = false;
				m_button_level[i].clear_boss.enabled = false;
			}
			else if( i_area == 4 )
			{
				m_button_level[i].clear_icon.enabled = false;
				m_button_level[i].clear_boss.enabled = true;
			}else{
				m_button_level[i].clear_icon.spriteName = SPRITE_NAME_CLEAR[(int)cs];
				m_button_level[i].clear_icon.enabled = true;
				m_button_level[i].clear_boss.enabled = false;
			}
		}
	}

	void SetFever( UIPanel i_panel, bool i_visible )
	{
		// The panel's own animation and the animations of its child sprites are started or stopped
		// together, and the panel's enabled state then follows the visibility.
		UISprite[] sprites = i_panel.GetComponentsInChildren<UISprite>();
		if( i_visible )
		{
			i_panel.animation.Play();
			foreach( UISprite s in sprites )
			{
				if( s.animation != null ){
					s.animation.Play();
				}
			}
		}else{
			i_panel.animation.Stop();
			foreach( UISprite s in sprites )
			{
				if( s.animation != null ){
					s.animation.Stop();
				}
			}
		}
		i_panel.enabled = i_visible;
	}
}
