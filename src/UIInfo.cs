/*
 * Builds and drives the two-tab list screen for letters and presents. Initialize finds the tab
 * buttons, panels and data managers. The two dictionaries are then supplied through
 * SetNewsListData and SetPresentListData, and SetList creates one row per entry for each tab.
 * ChangeList shows one tab's rows, sets scrolling from the row count and selects the first row
 * through ClickList. ClickList tracks the selected row by object name and reports a repeated click
 * as a sub window kind. StartSub and EndSub lock and unlock the tabs, back button and dragging
 * around a sub window, and SetNewsRead and SetPresentReceive update the active entry and its row
 * icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInfo : MonoBehaviour
{
	/// <summary>
	/// Vertical spacing between rows: row i is placed LIST_HEIGHT * i below the prefab's own y, so
	/// row 2 sits 100 units lower.
	/// </summary>
	private const float	LIST_HEIGHT	=	50.0f;	// リストの高さ

	private bool					m_is_initialize;	// 初期化済フラグ
	/// <summary>
	/// Index of the open tab. It starts at 0, which Initialize shows as highlighted, and ChangeList
	/// and ClickList read it to pick the dictionary and the row array.
	/// </summary>
	private int						m_sel_tab;			// 開いているタブ
	/// <summary>
	/// While true, tab switches and list clicks are ignored. SetList leaves it true, so input stays
	/// blocked until EndSub runs.
	/// </summary>
	private bool					m_is_sub;			// サブ画面遷移中フラグ
	private sButton[]				m_button_tab;		// ボタンタブ
	private GameObject				m_button_back;		// 戻るボタン

	private Dictionary<string,newsUserData>		m_news_list;	// お知らせリスト
	private Dictionary<string,presentList>		m_present_list;	// プレゼントリスト
	private newsUserData	m_active_news;					// 選択しているお知らせ
	private presentList		m_active_present;				// 選択しているプレゼント

	// 表記
	private string[]					TAB_TEXT			=	{ "Letter", "Present" };
	/// <summary>
	/// Name of the selected row object. Empty means no row is selected, and a click on the row with
	/// this name counts as a repeat.
	/// </summary>
	private string						m_str_list			=	string.Empty;

	private GameObject					m_parent;			// リストのお父さん
	private UIGrid						m_grid;				// グリッドの参照
	private GameObject					m_obj_scene;		// スクリプト指定するシーン
	/// <summary>
	/// Rows per tab, indexed as [tab][row] in the dictionary's enumeration order. A tab with no
	/// entries keeps a null array. A row destroyed through DeleteList(GameObject) compares equal to
	/// null, which the null checks below rely on.
	/// </summary>
	private sList[][]					m_list;				// リスト
	private UIDraggablePanel			m_drag_panel;		// ドラッグパネルのコンポーネント参照
	/// <summary>
	/// Drag state saved by StartSub and restored by EndSub. ChangeList also overwrites it with the
	/// state it chooses from the row count.
	/// </summary>
	private bool						m_b_drag			=	true;	// ドラッグしていいかのフラグ
	private UIScrollBar					m_scroll;			// スクロールの参照

	private UnityEngine.GameObject		m_list_panel;		// リストパネルゲームオブジェクト参照
	/// <summary>
	/// Starting local position of the list panel, which ChangeList uses to cancel any drag offset.
	/// </summary>
	private UnityEngine.Vector3			m_list_panel_pos;	// リストパネルの位置参照

	private NewsUserDataManager			m_news_user_manager;	// おしらせ取得マネージャ
	private PresentTypeDataManager		m_present_type_manager;	// プレゼントリスト取得用マネージャ

	public GameObject				m_prefab;			// リストのプレハブ

	// タブの種類
	public enum eTab
	{
		LETTER = 0,
		PRESENT,
		NUM,
	};

	// ボタンの定義
	private struct sButton
	{
		public UISprite normal;
		public UISprite sel;
		public Animation anim;		// ボタンアニメーション
		public UIImageButton image;	// ボタンイメージ
	};

	// リスト定義
	private struct sList
	{
		public string key;
		public GameObject obj;
	};
	
	// 初期化
	public void Initialize()
	{
		// 初回処理
		if ( m_is_initialize )
		{ return; }
		// Later calls return at once. The dictionaries are created below, so list data passed in
		// before Initialize would be replaced and must be set afterwards.
		m_is_initialize = true;

		// タブボタン初期化
		int tab = (int)eTab.NUM;
		m_button_tab = new sButton[ tab ];
		string path = "Info_Panel/Btn_";
		string add = string.Empty;
		for ( int i = 0; i < tab; i ++ )
		{
			// ノーマルボタン
			add = path + TAB_TEXT[i] + "/" + TAB_TEXT[i];
			// Each tab has a parent Info_Panel/Btn_<tab> holding a sprite named after the tab and
			// a _Sel variant that stays hidden; for the first tab the normal sprite path is
			// Info_Panel/Btn_Letter/Letter.
			m_button_tab[i].normal = GameObject.Find(add).GetComponent("UISprite") as UISprite;
			
			// 選択ボタン
			add = path + TAB_TEXT[i]	  + "/" + TAB_TEXT[i] + "_Sel";
			m_button_tab[i].sel = GameObject.Find(add).GetComponent("UISprite") as UISprite;
			m_button_tab[i].sel.enabled = false;
			
			// 動いてるやつ
			add = path + TAB_TEXT[i];
			GameObject obj = GameObject.Find( add );
			m_button_tab[i].anim = obj.animation;
			m_button_tab[i].image = ( obj.GetComponent("UIImageButton") as UIImageButton );
		}

		m_button_back = GameObject.Find( "Info_Panel/Btn_Back" );

		// リスト初期化
		m_news_list = new Dictionary<string, newsUserData>();
		m_present_list = new Dictionary<string, presentList>();

		m_drag_panel = ( GameObject.Find("Info_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel );

		m_scroll = ( GameObject.Find("Info_Panel/Scroll_Bar").GetComponent("UIScrollBar") as UIScrollBar );

		m_obj_scene = GameObject.Find("Scene");
		m_parent = GameObject.Find("Info_List_Panel/ListGrid");
		m_grid = ( m_parent.GetComponent("UIGrid") as UIGrid );

		m_list_panel = GameObject.Find( "Info_List_Panel" );
		// Stored once so ChangeList can measure how far dragging has moved the panel since
		// startup.
		m_list_panel_pos = m_list_panel.transform.localPosition;

		// お知らせリストの取得
		m_news_user_manager = NewsUserDataManager.GetInstance();
		m_news_user_manager.LoadNewsUserData();

		// プレゼントリストの取得
		m_present_type_manager = PresentTypeDataManager.GetInstance();
		m_present_type_manager.LoadPresentTypeData();

		// Tab 0 is shown as selected to match m_sel_tab's starting value of 0, using the _ov
		// sprite that PlayTabButtonAnim also gives the open tab.
		m_button_tab[ 0 ].image.normalSprite = "Btn_" + TAB_TEXT[ 0 ] + "_ov";
		m_button_tab[ 0 ].normal.spriteName = "Btn_" + TAB_TEXT[ 0 ] + "_ov";
	}

	// サブ画面開始時
	public void StartSub()
	{
		m_is_sub = true;
		// The current drag state is saved before dragging is switched off so that EndSub can
		// restore it. EndSub without a preceding StartSub restores whatever m_b_drag last held.
		m_b_drag = m_drag_panel.enabled;
		SetDrag( false );
		UICommon.ButtonControlCollision( m_button_back, false );
		for ( int i = 0; i < (int)eTab.NUM; i ++ )
		{ UICommon.ButtonControlCollision( m_button_tab[i].anim.gameObject, false ); }
	}

	// サブ画面終了時
	public void EndSub()
	{
		m_is_sub = false;
		SetDrag( m_b_drag );
		UICommon.ButtonControlCollision( m_button_back, true );
		for ( int i = 0; i < (int)eTab.NUM; i ++ )
		{ UICommon.ButtonControlCollision( m_button_tab[i].anim.gameObject, true ); }
	}

	//  タブボタンアニメ動作
	public bool PlayTabButtonAnim( int i_index )
	{
		// Returns false and changes nothing while a sub window is open or when the tab is already
		// open. True means the list was rebuilt for the new tab.
		if ( m_is_sub ) { return false; }

		// 早めに弾く
		if ( m_sel_tab == i_index )
		{ return false; }

		// 切り替え動作
		for ( int i = 0; i < (int)eTab.NUM; i ++ )
		{
			if ( i == i_index )
			{
				// The chosen tab gets the _ov sprite and plays its animation, and every other tab
				// gets its plain sprite; choosing 1 gives Btn_Present_ov and Btn_Letter.
				m_button_tab[i].image.normalSprite = "Btn_" + TAB_TEXT[i] + "_ov";
				m_button_tab[i].normal.spriteName = "Btn_" + TAB_TEXT[i] + "_ov";
				m_button_tab[i].anim.Play();
			}
			else
			{
				m_button_tab[i].image.normalSprite = "Btn_" + TAB_TEXT[i];
				m_button_tab[i].normal.spriteName = "Btn_" + TAB_TEXT[i];
			}
		}

		// The selection name is cleared and m_sel_tab is set before ChangeList runs. ChangeList
		// counts rows by m_sel_tab, and its ClickList call must treat the first row as a new
		// selection.
		m_str_list = string.Empty;
		m_sel_tab = i_index;
		ChangeList( i_index );

		return true;
	}

	// リストを全て消す関数
	private void DeleteList()
	{
		// 全ての子オブジェクトの取得
		Transform[] obj = m_parent.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren also returns the grid itself, which is skipped by name. Rows are
		// only deactivated, so ChangeList can show them again.
		foreach ( Transform trans in obj )
		{
			if ( trans.name == m_parent.name )
			{ continue; }
			trans.gameObject.SetActiveRecursively( false );
		}
	}

	// リストを１つだけ消す関数
	public void DeleteList( GameObject i_obj )
	{
		// 全ての子オブジェクトの取得
		Transform[] obj = m_parent.GetComponentsInChildren<Transform>();
		foreach ( Transform trans in obj )
		{
			// Rows are matched by object name, and only the first match is removed.
			if ( trans.name == i_obj.name )
			{
				// Detaching first takes the row out of the grid before Reposition runs, since
				// Destroy only takes effect at the end of the frame.
				trans.parent = null;
				Destroy( trans.gameObject );
				m_grid.Reposition();
				break;
			}
		}
	}

	// リストを切り替える関数
	private void ChangeList( int i_index )
	{
		DeleteList();
		
		// 位置の調整
		Vector3 vDist = ( m_list_panel_pos - m_list_panel.transform.localPosition );
		Vector3 pos = m_parent.transform.localPosition;
		pos.y = vDist.y;
		m_parent.transform.localPosition = pos;

		// リストを数える
		int i	= 0;
		// The count comes from the dictionary of the tab in m_sel_tab, which must match i_index.
		int num = m_news_list.Count;
		if ( m_sel_tab == 1 )
		{ num = m_present_list.Count; }

		for ( i = 0; i < num; i ++ )
		{
			if ( m_list[i_index][i].obj != null )
			{ m_list[i_index][i].obj.SetActiveRecursively( true ); }
		}

		// After the loop, i equals num. Five rows or fewer disable dragging and hide the scroll
		// bar, while six or more enable both.
		if ( i <= 5 )
		{
			SetDrag( false );
			m_b_drag = false;
			m_scroll.alpha = 0.0f;
		}
		else
		{
			SetDrag( true );
			m_b_drag = true;
			m_scroll.alpha = 1.0f;
		}

		// The first row is selected automatically, or the selection is cleared on an empty tab.
		// ClickList does nothing while m_is_sub is true.
		if ( 0 < num )
		{ ClickList( m_list[i_index][0].obj ); }
		else
		{ ClickList( null ); }
	}

	// リストをセット
	public void SetList()
	{
		// リスト分を確保
		int tab = (int)eTab.NUM;
		// Requires Initialize and the list data first. Each call creates a new set of rows.
		m_list = new sList[tab][];

		SetListNews();		// お知らせモード
		SetListPresent();	// プレゼントモード

		// m_is_sub is cleared briefly so that ChangeList's ClickList can select the first row,
		// then set again so input stays blocked until EndSub.
		m_is_sub = false;
		ChangeList( 0 );
		m_is_sub = true;
	}

	// リストをセット
	private void SetListNews()
	{
		int index = (int)eTab.LETTER;

		// リストを数える
		int num = m_news_list.Count;
		// With no entries, this tab's row array stays null. ChangeList and ClickList then never
		// index it, because their count is 0.
		if ( num <= 0 ) { return; }
		int i = 0;
		UILabel label = null;
		UISprite sprite = null;
		m_list[index] = new sList[num];

		// 作って行く
		Dictionary<string, newsUserData>.KeyCollection key_list = m_news_list.Keys;
		foreach ( string key in key_list )
		{
			m_list[index][i].obj = Instantiate( m_prefab ) as GameObject;
			// Names are ListBtn + tab + row, so tab 0 row 3 gives ListBtn03. ClickList and
			// DeleteList(GameObject) identify rows by this name.
			m_list[index][i].obj.name = "ListBtn" + index + i;

			// 位置の調整
			Vector3 pos = m_list[index][i].obj.transform.localPosition;
			pos.y -= ( LIST_HEIGHT * i );
			// Local position and scale are captured before reparenting and reapplied afterwards,
			// because assigning transform.parent keeps the world transform and would change them.
			Vector3 scl = m_list[index][i].obj.transform.localScale;

			// オブジェクトの指定
			m_list[index][i].obj.transform.parent = m_parent.transform;
			m_list[index][i].obj.transform.localPosition = pos;
			m_list[index][i].obj.transform.localScale = scl;
			
			// データの指定
			m_list[index][i].key = key;
			newsUserData news = m_news_list[key];
			NewsUserDataBase baseData = m_news_user_manager.GetNewsUserDataEntity( news.InfomationId );

			// スクリプトの指定
			m_list[index][i].obj.AddComponent( "UIButtonMessage" );
			// Clicks on the row are sent as ClickButtonList to the Scene object.
			UIButtonMessage message = ( m_list[index][i].obj.GetComponent("UIButtonMessage") as UIButtonMessage );
			message.target = m_obj_scene;
			message.functionName = "ClickButtonList";

			// 日付の初期化
			label = ( m_list[index][i].obj.transform.Find("List_Time").GetComponent("UILabel") as UILabel );
			label.text = news.Date;
			
			// タイトルの初期化
			label = ( m_list[index][i].obj.transform.Find("List_Title").GetComponent("UILabel") as UILabel );
			label.text = baseData.m_title;

			// アイコンの初期化(封筒)
			if ( news.IsRead == 1 )
			{
				// A read letter (IsRead 1) loses its envelope icon. Letter rows never show the
				// present icon, and both selection highlights start off.
				sprite = ( m_list[index][i].obj.transform.Find("ListBtn_Icon/Icon_Letter").GetComponent("UISprite") as UISprite );
				sprite.enabled = false;
			}

			// アイコンの初期化(プレゼント)
			sprite = ( m_list[index][i].obj.transform.Find("ListBtn_Icon/Icon_Present").GetComponent("UISprite") as UISprite );
			sprite.enabled = false;

			// 背景の初期化(白)
			sprite = ( m_list[index][i].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite );
			sprite.enabled = false;

			// 背景の初期化(青)
			sprite = ( m_list[index][i].obj.transform.Find("ListBtn_SelectFrame/Btn_List_Select").GetComponent("UISprite") as UISprite );
			sprite.enabled = false;

			// 最初に有効コマンドを外しておく
			m_list[index][i].obj.SetActiveRecursively( false );

			i ++;
		}
	}

	// リストをセット
	private void SetListPresent()
	{
		int index = (int)eTab.PRESENT;

		// リストを数える
		int num = m_present_list.Count;
		if ( num <= 0 ) { return; }
		int i = 0;
		UILabel label = null;
		UISprite sprite = null;
		m_list[index] = new sList[num];

		// 作って行く
		Dictionary<string, presentList>.KeyCollection key_list = m_present_list.Keys;
		foreach ( string key in key_list )
		{
			m_list[index][i].obj = Instantiate( m_prefab ) as GameObject;
			m_list[index][i].obj.name = "ListBtn" + index + i;

			// 位置の調整
			Vector3 pos = m_list[index][i].obj.transform.localPosition;
			pos.y -= ( LIST_HEIGHT * i );
			Vector3 scl = m_list[index][i].obj.transform.localScale;

			// オブジェクトの指定
			m_list[index][i].obj.transform.parent = m_parent.transform;
			m_list[index][i].obj.transform.localPosition = pos;
			m_list[index][i].obj.transform.localScale = scl;
			
			// データの指定
			m_list[index][i].key = key;
			presentList present = m_present_list[key];
			// The title comes from the present type entry. Row names start with ListBtn1, so they
			// never clash with letter rows.
			PresentTypeDataBase baseData = m_present_type_manager.GetPresentTypeDataEntity( present.presentType );

			// スクリプトの指定
			m_list[index][i].obj.AddComponent( "UIButtonMessage" );
			UIButtonMessage message = ( m_list[index][i].obj.GetComponent("UIButtonMessage") as UIButtonMessage );
			message.target = m_obj_scene;
			message.functionName = "ClickButtonList";

			// 日付の初期化
			label = ( m_list[index][i].obj.transform.Find("List_Time").GetComponent("UILabel") as UILabel );
			label.text = present.receiptDate;
			
			// タイトルの初期化
			label = ( m_list[index][i].obj.transform.Find("List_Title").GetComponent("UILabel") as UILabel );
			label.text = baseData.m_title;

			// アイコンの初期化(プレゼント)
			if ( present.isReceived == 1 )
			{
				// A received present (isReceived 1) loses its present icon. Present rows never
				// show the envelope icon.
				sprite = ( m_list[index][i].obj.transform.Find("ListBtn_Icon/Icon_Present").GetComponent("UISprite") as UISprite );
				sprite.enabled = false;
			}

			// アイコンの初期化(封筒)
			sprite = ( m_list[index][i].obj.transform.Find("ListBtn_Icon/Icon_Letter").GetComponent("UISprite") as UISprite );
			sprite.enabled = false;

			// 背景の初期化(白)
			sprite = ( m_list[index][i].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite );
			sprite.enabled = false;

			// 背景の初期化(青)
			sprite = ( m_list[index][i].obj.transform.Find("ListBtn_SelectFrame/Btn_List_Select").GetComponent("UISprite") as UISprite );
			sprite.enabled = false;

			// 最初に有効コマンドを外しておく
			m_list[index][i].obj.SetActiveRecursively( false );

			i ++;
		}
	}

	// リストをクリックした時
	public UIInfoSub.eButton ClickList( GameObject i_obj )
	{
		// Returns NUM without changes while a sub window is open. NUM is also the result for null
		// and for a new selection, so only a repeated click returns another value.
		if ( m_is_sub ) { return UIInfoSub.eButton.NUM; }

		// ヌル渡しされた場合
		if ( i_obj == null )
		{
			// 選択を外して抜け
			m_active_news = null;
			m_active_present = null;
		}
		// 同じやつ触られた場合
		else if ( m_str_list == i_obj.name )
		{
			// 開いているタブで変わる
			if ( m_sel_tab == (int)eTab.LETTER )
			{
				// A repeated click on the selected letter returns NONE if it is already read,
				// otherwise READ; presents likewise return NONE or RECEIVE. The active entry was
				// set by the first click.
				if ( m_active_news.IsRead == 1 )
				{ return UIInfoSub.eButton.NONE; }

				return UIInfoSub.eButton.READ;
			}
			else if ( m_sel_tab == (int)eTab.PRESENT )
			{
				if ( m_active_present.isReceived == 1 )
				{ return UIInfoSub.eButton.NONE; }

				return UIInfoSub.eButton.RECEIVE;
			}
		}
		else
		{
			// 状態を切り替えて
			m_str_list = i_obj.name;
			Animation anim = ( i_obj.transform.Find("ListBtn_SelectFrame").animation );
			anim.Play();

			// リストの数
			int list_num = m_news_list.Count;
			if ( m_sel_tab == (int)eTab.PRESENT )
			{ list_num = m_present_list.Count; }

			UISprite sprite = null;
			string key = string.Empty;
			for ( int i = 0; i < list_num; i ++ )
			{
				// Rows destroyed through DeleteList(GameObject) compare as null and are skipped.
				if ( m_list[m_sel_tab][i].obj == null ) { continue; }
				bool active = false;
				if ( m_list[m_sel_tab][i].obj.name == i_obj.name )
				{
					active = true;
					key = m_list[m_sel_tab][i].key;
				}

				sprite = ( m_list[m_sel_tab][i].obj.transform.Find("ListBtn_SelectFrame/Btn_List_Select").GetComponent("UISprite") as UISprite );
				sprite.enabled = active;
				sprite = ( m_list[m_sel_tab][i].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite );
				sprite.enabled = active;
			}
			
			// データの変更
			if ( m_sel_tab == (int)eTab.LETTER )
			{
				// Only the open tab's entry is kept active, and the other one is cleared.
				m_active_news = m_news_list[key];
				m_active_present = null;
			}
			else if ( m_sel_tab == (int)eTab.PRESENT )
			{
				m_active_news = null;
				m_active_present = m_present_list[key];
			}
		}

		return UIInfoSub.eButton.NUM;
	}

	// ドラッグの可否の切り替え
	public void SetDrag( bool i_valid )
	{ m_drag_panel.enabled = i_valid; }

	// for サブ画面より開いているお知らせのデータ
	public newsUserData GetActiveNews()
	{ return m_active_news; }

	// for サブ画面より開いているプレゼントのデータ
	public presentList GetActivePresent()
	{ return m_active_present; }

	// 最後に参照したお知らせを書き換え
	public void SetNewsRead()
	{
		// 手持ちデータの更新
		string key = m_active_news.UniqueId;
		// Requires an active letter, and the news dictionary must be keyed by UniqueId. The
		// changed entry is written back under the same key.
		newsUserData news = m_news_list[ key ];
		news.IsRead = 1;
		m_news_list.Remove( key );
		m_news_list.Add( key, news );

		m_active_news.IsRead = 1;

		// リスト上から封筒を消す
		int list_num = m_news_list.Count;
		// The row with the same key loses its envelope icon. This assumes the row array still has
		// one entry per dictionary item.
		for ( int i = 0; i < list_num; i ++ )
		{
			if ( m_list[(int)eTab.LETTER][i].key == key )
			{
				UISprite sprite = ( m_list[(int)eTab.LETTER][i].obj.transform.Find("ListBtn_Icon/Icon_Letter").GetComponent("UISprite") as UISprite );
				sprite.enabled = false;
				break;
			}
		}
	}

	// 最後に受け取ったプレゼントを書き換え
	public void SetPresentReceive()
	{
		// 手持ちデータの更新
		string key = m_active_present.presentId.ToString();
		// The present dictionary must be keyed by presentId.ToString(), as the debug builder does,
		// for this lookup to succeed.
		presentList present = m_present_list[ key ];
		present.isReceived = 1;
		m_present_list.Remove( key );
		m_present_list.Add( key, present );

		m_active_present.isReceived = 1;

		// リスト上からプレゼントを消す
		int list_num = m_present_list.Count;
		for ( int i = 0; i < list_num; i ++ )
		{
			if ( m_list[(int)eTab.PRESENT][i].key == key )
			{
				UISprite sprite = ( m_list[(int)eTab.PRESENT][i].obj.transform.Find("ListBtn_Icon/Icon_Present").GetComponent("UISprite") as UISprite );
				sprite.enabled = false;
				break;
			}
		}
	}

	// お知らせリストのセット(旧関数)
	public void SetNewsListData( Dictionary<string, newsUserData> i_data )
	{ m_news_list = i_data; }

	// プレゼントリストのセット(旧関数)
	public void SetPresentListData( Dictionary<string, presentList> i_data )
	{ m_present_list = i_data; }

	// Debug時のお知らせリスト生成
	private void DebugCreateListLetter()
	{
		// Five unread letters keyed LETTER001 to LETTER005, each pointing at info ids INF00001 to
		// INF00005.
		Dictionary<string,newsUserData> list = new Dictionary<string, newsUserData>();
		int num = 5;
		for ( int i = 0; i < num; i ++ )
		{
			newsUserData news = new newsUserData();
			news.UniqueId = "LETTER00" + ( i + 1 );
			news.InfomationId = "INF0000" + ( i + 1 );
			news.Date = "YYYY/MM/DD hh:mm:ss";
			news.IsRead = 0;
			news.Url = string.Empty;
			news.Value0 = string.Empty;
			news.Value1 = string.Empty;
			news.Value2 = string.Empty;
			list.Add( news.UniqueId, news );
		}
		
		m_news_list = list;
	}
	// Debug時のプレゼントリスト生成
	private void DebugCreateListPresent()
	{
		// Eight unreceived presents with ids 0 to 7, each keyed by its id as a string, as
		// SetPresentReceive expects.
		Dictionary<string,presentList> list = new Dictionary<string, presentList>();
		uint num = 8;
		for ( uint i = 0; i < num; i ++ )
		{
			presentList	present = new presentList();
			present.presentId = i;
			present.receiptDate = "YYYY/MM/DD hh:mm:ss";
			present.isReceived = 0;
			present.itemListCount = 0;
			present.itemList = null;
			list.Add( present.presentId.ToString(), present );
		}
		
		m_present_list = list;
	}
}
