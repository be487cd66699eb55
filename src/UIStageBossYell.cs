/*
 * Loads a paged list of stage-boss yell entries, shows them as buttons, lets the player pick one
 * entry and sends a yell for it. StartGetYellData requests a page and clears the entries, and
 * UpdateMain, when called repeatedly, polls the pending request through UpdateGetYellData and
 * appends results until a short page or the display cap ends paging. UpdateYellDataList then
 * builds or reuses rows from a prefab and fills their labels. ClickList highlights one selectable
 * row, and a second click on that same row returns true. StartYelling then sends the yell for that
 * row, and UpdateYelling stores the outcome in m_yell_result. Initialize must run first, because
 * it creates the API objects and finds the scene objects that every other method uses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIStageBossYell.
/// </summary>
public class UIStageBossYell : MonoBehaviour
{
	/// <summary>
	/// 状態.
	/// </summary>
	private enum eStatus
	{
		/// <summary>
		/// NONE is the idle state; UpdateMain does nothing in it, and each update path sets it
		/// again when its request succeeds.
		/// </summary>
		NONE = 0,
		GET_YELL_DATA,
		YELLING,
		
		NUM,
	};
	/// <summary>
	/// 定数
	/// </summary>
	private const int m_dragable_btn_num = 6;	// スクロールバーが隠れなくなるボタンの数。
	
	/// <summary>
	/// struct
	/// </summary>
	// リストの情報
	private struct sList{
		public GameObject obj;		// リストのGameObject
		/// <summary>
		/// UpdateYellDataList sets this equal to the row index, so ClickList, StartYelling and
		/// UpdateYelling reach the entry through it.
		/// </summary>
		public int data_id;			// data_listにある要素番号
		public UISprite icon_boss;	// ボスアイコン
		public UISprite normal;		// 通常時アイコン
		public UISprite sel;		// 選択時アイコン
		public UISprite sel_frame;	// 選択時フレームアイコン
		public Animation sel_frame_anime;
		public Collider col;		// BoxCollider
	};

	/// <summary>
	/// 外からもらう値
	/// </summary>
	public struct sYellResult{
		/// <summary>
		/// True only when the yell API's result code is 0; any other code gives false.
		/// </summary>
		public bool b_result;
		/// <summary>
		/// チャージ量
		/// </summary>
		public uint after_bomb_charge;
		/// <summary>
		/// User name of the selected entry, read when the yell completes.
		/// </summary>
		public string target_name;
	};

	/// <summary>
	/// member
	/// </summary>
	// 初期化フラグ
	private bool m_is_initialize = false;
	
	// [ボタン]戻る
	private GameObject m_button_back = null;
	private Collider m_button_back_col = null;
	
	// マネージャー
	private StageBossDataManager m_stage_boss_data_manager = null;		// ボスデータの管理
	private string m_user_id = null;

	// 雄叫び情報
	private List<yellDataList> m_yell_data_list;	// 現在選択中の親リストデータ
	/// <summary>
	/// Instantiated rows are parented here; UpdateYellDataList resets its local y, and its UIGrid
	/// lays the rows out.
	/// </summary>
	private GameObject m_parent = null;				// リストの親
	private GameObject m_obj_scene;					// シーン。ボタンにアタッチ
	/// <summary>
	/// Sized to the entry count and null when there are no entries, which SetBtnCollisionFlag and
	/// ClickList check before indexing.
	/// </summary>
	private sList[] m_list;							// リストのGameObject
	
	// スクロールのコリジョン
	private UIDraggablePanel m_drag_panel = null;
	private UIScrollBar m_scroll = null;
	/// <summary>
	/// While true, dragging stays off even for a long list; m_b_drag keeps the state to restore
	/// once the force is lifted.
	/// </summary>
	private bool m_b_force_drag_disabled = false;
	
	// テンプレート。コピー用
	private GameObject m_list_panel = null;			// リスト表示領域
	/// <summary>
	/// Captured in Initialize as the reference point for the parent offset in UpdateYellDataList.
	/// </summary>
	private Vector3 m_list_panel_pos;				// リスト表示領域
	private GameObject m_list_btn_prefab = null;	// リストのボタン
	
	// 処理状態
	private eStatus m_status = eStatus.NONE;
	
	// 雄叫び情報を取得
	bool m_b_get_yell_data_end = false;
	
	// 雄叫びを取得
	bool m_b_yell_end = false;
	/// <summary>
	/// Outcome of the last successful yell; GetYellResult returns it as a struct copy.
	/// </summary>
	private sYellResult m_yell_result;
	
	// 通信
	private getYellDataList m_api_get_yell_data_list = null;
	private yellStageBoss m_api_yell_stage_boss = null;
	
	// 雄叫び情報を取得
	private static int MAX_GET_LIST_NUM = 100;	// 要素取得数
	/// <summary>
	/// MAX_GET_LIST_NUM is both the page size sent to the server and the short-page threshold;
	/// MAX_DISP_LIST_NUM caps how many entries are kept.
	/// </summary>
	private static int MAX_DISP_LIST_NUM = 100;	// 要素表示数
	/// <summary>
	/// Zero-based page index: StartGetYellData resets it to 0, a full page increments it, and
	/// RetryGetYellData resends it unchanged.
	/// </summary>
	private uint m_get_yell_data_page_num = 0;
	
	// リストで選択中のインデックス
	private int m_sel_list_id = -1;
	// ドラッグ中か
	private bool m_b_drag = true;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Repeated calls do nothing, so the API objects and the references to scene objects are
		// created only once.
		if( true == m_is_initialize ) {
			return;
		}
		m_is_initialize = true;
		
		// API
		m_api_get_yell_data_list = new getYellDataList();
		m_api_yell_stage_boss = new yellStageBoss();
		
		// リスト情報
		m_yell_data_list = new List<yellDataList>();
		
		// OnClickで使用する
		m_obj_scene = GameObject.Find("Scene");
		
		// ボタン。戻る
		m_button_back = GameObject.Find("Btn_Back");
		if( m_button_back != null ){
			UIButtonMessage button_message = m_button_back.GetComponent("UIButtonMessage") as UIButtonMessage;
			if( button_message != null ){
				// The back button's message goes to the Scene object when it has no target or
				// targets itself, so its click reaches the same receiver as the list buttons.
				if( button_message.target == null ||
					button_message.target == m_button_back ){		// 戻るボタンの扱い
					button_message.target = m_obj_scene;
				}
			}
			m_button_back_col = m_button_back.GetComponentInChildren<Collider>();		// Colliderあるか
		}
		
		// マネージャー
		// ユーザー情報を保持するマネージャー
		UserDataManager u_manager = UserDataManager.GetInstance();
		if( u_manager != null ){
			m_user_id = u_manager.UserID;
		}
			
		// ボスデータの管理
		m_stage_boss_data_manager = StageBossDataManager.GetInstance();
		// Loaded here so boss master entries can be looked up by BossId in UpdateYellDataList.
		if( m_stage_boss_data_manager != null ){
			m_stage_boss_data_manager.LoadStageBossData();
		}
		
		// スクロールのコリジョン
		m_drag_panel = GameObject.Find("Yell_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;
		// Yell_List_Panel must exist with a UIDraggablePanel, because SetForceDragDisable and
		// UpdateYellDataList use m_drag_panel without a null check.
		GameObject obj_scr = GameObject.Find("Yell_Panel/Scroll Bar");
		if( obj_scr != null ){
			m_scroll = obj_scr.GetComponent("UIScrollBar") as UIScrollBar;
		}
		
		// リスト用テンプレート。コピー用。
		// 親の位置が不味いのでロードしてから二つに分けて保管しておく
		m_parent = GameObject.Find("Yell_List_Panel/ListGrid");
		
		m_list_panel = GameObject.Find("Yell_List_Panel");
		// The starting local position is stored so that later panel movement can be measured as an
		// offset from it.
		m_list_panel_pos = m_list_panel.transform.localPosition;
		
		// リストをクリック時の音、アニメ用。プレハブから作成。各要素ではプレハブを置かない。不自然じゃん。
		if( m_list_btn_prefab == null ){
			// Rows are cloned from this resource prefab rather than from the ListBtn object in the
			// scene.
			m_list_btn_prefab = Resources.Load( "SubMenu/2D/Shop/Layout/StageBossYell_tree/ListBtn" ) as GameObject;
		}
		
		// リストを非表示
		GameObject obj_pref = GameObject.Find("Yell_List_Panel/ListGrid/ListBtn");
		if( obj_pref != null ){
			// The scene's own ListBtn row is hidden so that only generated rows show.
			obj_pref.SetActiveRecursively( false );
		}

		// コリジョン切り
		SetBtnCollisionFlag( false );
	}

	/// <summary>
	/// ボタンのコリジョンを切る
	/// </summary>
	public void SetBtnCollisionFlag( bool i_b_enable )
	{
		// ボタン。戻る
		if( m_button_back_col != null ){
			m_button_back_col.enabled = i_b_enable;
		}

		// リスト
		if( m_list != null ){
			// m_list stays null until UpdateYellDataList finds at least one entry, so before that
			// only the back button is affected.
			for( int i = 0 ; i < GetListItemNum() ; ++i ){
				if( m_list[i].col != null ){
					m_list[i].col.enabled = i_b_enable;
				}
			}
		}
	}
	
	/// <summary>
	/// スクロールを強制で切る
	/// </summary>
	public void SetForceDragDisable( bool i_b_force_disable )
	{
		m_b_force_drag_disabled = i_b_force_disable;
		// Lifting the force restores m_b_drag, the scrollability last decided by
		// UpdateYellDataList, rather than simply enabling the panel.
		if( m_b_force_drag_disabled ){
			m_drag_panel.enabled = false;
		}
		else{
			m_drag_panel.enabled = m_b_drag;
		}
	}
	
	/// <summary>
	/// リストクリック
	/// </summary>
	public bool ClickList( GameObject i_obj )
	{
		// Returns true only for a second click on the already-selected row. A first click on a
		// selectable row moves the highlight and returns false. Clicks on unknown objects or on
		// rows that cannot be selected return false and change nothing.
		int current_list_id = -1;

		if( m_list == null ){
			return false;
		}
		
		for( int i = 0 ; i < GetListItemNum() ; ++i ){
			if( i_obj == m_list[i].obj ){
				current_list_id = i;
				break;
			}
		}
		
		if( current_list_id < 0 ){
			return false;
		}
		
		// アイテムが選択可能か
		if( false == IsYellableYellState( m_yell_data_list[m_list[current_list_id].data_id].YellState ) ){
			return false;
		}
		
		// 1回目クリックしたときか
		if( current_list_id == m_sel_list_id ){
			return true;
		}
		
		// 選択を戻す
		if( m_sel_list_id >= 0 ){
			// The previous row gets its normal sprite back and its frame animation stopped before
			// the new row is highlighted.
			m_list[m_sel_list_id].normal.enabled		= true;
			m_list[m_sel_list_id].sel.enabled			= false;
			m_list[m_sel_list_id].sel_frame.enabled		= false;
			m_list[m_sel_list_id].sel_frame_anime.Stop();
		}
		
		// リストを狭め、押されたのが分かるように
		m_list[current_list_id].normal.enabled		= false;
		m_list[current_list_id].sel.enabled			= true;
		m_list[current_list_id].sel_frame.enabled	= true;
		m_list[current_list_id].sel_frame_anime.Play();
		
		// Storing the index is what lets the next click on the same row return true.
		m_sel_list_id = current_list_id;

		return false;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public void UpdateMain()
	{
		switch( (eStatus)m_status ){
		case eStatus.NONE:
			break;

		// 雄叫び情報を取得
		case eStatus.GET_YELL_DATA:
			// These methods only poll; the request was already sent by the matching Start method.
			UpdateGetYellData();
			break;

		// 雄叫び中
		case eStatus.YELLING:
			UpdateYelling();
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// 雄叫び情報を取得
	/// </summary>
	public void StartGetYellData()
	{
		// Paging restarts at page 0 and the collected entries are cleared, so a full reload
		// replaces the list.
		m_get_yell_data_page_num = 0;

		// リクエスト
		CustomDebug.Log( "[I] getYellDataList : request" );
		m_api_get_yell_data_list.request( m_user_id, (uint)MAX_GET_LIST_NUM, m_get_yell_data_page_num );
		
		// 中身を一旦消す
		m_yell_data_list.Clear();
		
		// 取得
		m_status = eStatus.GET_YELL_DATA;
		// Cleared so that UpdateGetYellData polls again and IsGetYellDataAllComplete reports false
		// until the last page is handled.
		m_b_get_yell_data_end = false;
		
		// 戻るボタン、リスト選択にコリジョン切り
		SetBtnCollisionFlag( false );
		
		// スクロールにコリジョン切り
		SetForceDragDisable( true );
	}

	/// <summary>
	/// リトライ
	/// </summary>
	public void RetryGetYellData()
	{
		// リクエスト
		CustomDebug.Log( "[I] getYellDataList : request (page="+m_get_yell_data_page_num+")" );
		// Resends the current page without clearing m_yell_data_list, so entries from pages
		// already received are kept.
		m_api_get_yell_data_list.request( m_user_id, (uint)MAX_GET_LIST_NUM, m_get_yell_data_page_num );
		
		// 取得
		m_status = eStatus.GET_YELL_DATA;
		m_b_get_yell_data_end = false;
		
		// 戻るボタン、リスト選択にコリジョン切り
		SetBtnCollisionFlag( false );
		
		// スクロールにコリジョン切り
		SetForceDragDisable( true );
	}
	
	/// <summary>
	/// 雄叫び情報を取得
	/// </summary>
	protected void UpdateGetYellData()
	{
		if( m_b_get_yell_data_end ){
			return;
		}
		
		// 通信待ち
		if( m_api_get_yell_data_list.isComplete() ){
			// 成功
			if (!(m_api_get_yell_data_list.isError())) {
				CustomDebug.Log( "[I] getYellDataList : Complete (page="+m_get_yell_data_page_num+")" );
				
				// 応答を格納
				yellData res_yell_data = m_api_get_yell_data_list.getResponse();
				
				// リクエスト数より、返答が少なかったら終わり
				if( res_yell_data.ListCount < MAX_GET_LIST_NUM ){
					// A reply shorter than MAX_GET_LIST_NUM ends paging. Example: a reply of 37
					// entries adds 37 and stops. A reply of 100 entries ends paging only through
					// the display cap below, because 100 entries reach MAX_DISP_LIST_NUM.
					m_b_get_yell_data_end = true;
				}
				
				// リストに追加。最大数で終わり
				for( int i = 0 ; i < res_yell_data.ListCount ; ++i ){
					// Entries beyond MAX_DISP_LIST_NUM in a reply are dropped.
					if( m_yell_data_list.Count >= MAX_DISP_LIST_NUM ){
						break;
					}
					
					// 追加
					m_yell_data_list.Add( res_yell_data.yellDataList[i] );
				}
				
				// 最大リスト数で終了
				if( m_yell_data_list.Count >= MAX_DISP_LIST_NUM ){
					m_b_get_yell_data_end = true;
				}
				
				if( m_b_get_yell_data_end ){
					// 取得終了
					m_status = eStatus.NONE;
				}
				else{
					// 再度リクエスト : 古い要素の
					m_get_yell_data_page_num++;
					// Reached only when a full page arrived and the cap was not hit; the request
					// for the next page goes out at once.
					m_api_get_yell_data_list.request( m_user_id, (uint)MAX_GET_LIST_NUM, m_get_yell_data_page_num );
				}
				
			}
			// 失敗
			else {
				// On error the status stays GET_YELL_DATA and the end flag stays false;
				// IsGetYellDataError reports the failure, and RetryGetYellData can resend the same
				// page.
				return;
			}
		}
		else{
			
		}
	}
	
	public bool IsGetYellDataAllComplete()
	{
		return m_b_get_yell_data_end;
	}
	
	public bool IsGetYellDataError()
	{
		// Until the request completes there is nothing to report, so these getters return false, 0
		// or an empty message.
		if( false == m_api_get_yell_data_list.isComplete() ){
			return false;
		}
		return m_api_get_yell_data_list.isError();
	}
	
	public int GetGetYellDataErrorCode()
	{
		if( false == m_api_get_yell_data_list.isComplete() ){
			return 0;
		}
		return m_api_get_yell_data_list.GetErrorCode;
	}
	
	public string GetGetYellDataErrorMessage()
	{
		if( false == m_api_get_yell_data_list.isComplete() ){
			return string.Empty;
		}
		return m_api_get_yell_data_list.GetErrorMessage;
	}
	
	/// <summary>
	/// 雄叫び
	/// </summary>
	public void StartYelling()
	{
		// リクエスト
		CustomDebug.Log( "[I] yellStageBoss : request" );
		// Requires a selected row, that is m_sel_list_id set to 0 or more by ClickList, because
		// the entry is reached through it.
		m_api_yell_stage_boss.request( m_user_id, m_yell_data_list[m_list[m_sel_list_id].data_id].UniqueBossId );
		
		// 雄叫び
		m_status = eStatus.YELLING;
		// Cleared so that IsYellingEnd reports false until a successful response is stored.
		m_b_yell_end = false;
		
		// 戻るボタン、リスト選択にコリジョン切り
		SetBtnCollisionFlag( false );
		
		// スクロールにコリジョン切り
		SetForceDragDisable( true );
	}
	
	/// <summary>
	/// 雄叫び
	/// </summary>
	protected void UpdateYelling()
	{
		// 通信待ち
		if( m_api_yell_stage_boss.isComplete() ){
			// 成功
			if (!(m_api_yell_stage_boss.isError())) {
				// 雄叫び結果
				int res_result = m_api_yell_stage_boss.getResult();
				// Read through m_sel_list_id at completion time; StartYelling turns the row
				// colliders off so that the selection cannot change while the request is pending.
				int list_select = m_list[m_sel_list_id].data_id; // そのボスID
				if( res_result == 0 ){
					m_yell_result.b_result = true;
				}
				else{
					m_yell_result.b_result = false;
				}

				// アフターロア値
				m_yell_result.after_bomb_charge = m_api_yell_stage_boss.getResponse();
				m_yell_result.target_name = m_yell_data_list[list_select].UserName;
				
				// 処理終了
				m_status = eStatus.NONE;
				// Set only on success; on error it stays false, and IsYellingError reports the
				// failure instead.
				m_b_yell_end = true;
			}
			// 失敗
			else {
				// The status stays YELLING, so later UpdateMain calls keep reading the same
				// completed, failed request until the status is changed.
				return;
			}
		}
		else{
			
		}
	}
	
	public bool IsYellingEnd()
	{
		return m_b_yell_end;
	}
	
	public bool IsYellingError()
	{
		if( false == m_api_yell_stage_boss.isComplete() ){
			return false;
		}
		return m_api_yell_stage_boss.isError();
	}
	
	public int GetYellingErrorCode()
	{
		if( false == m_api_yell_stage_boss.isComplete() ){
			return 0;
		}
		return m_api_yell_stage_boss.GetErrorCode;
	}
	
	public string GetYellingErrorMessage()
	{
		if( false == m_api_yell_stage_boss.isComplete() ){
			return string.Empty;
		}
		return m_api_yell_stage_boss.GetErrorMessage;
	}

	/// <summary>
	/// 結果をもらう
	/// </summary>
	public sYellResult GetYellResult()
	{
		return m_yell_result;
	}
	
	/// <summary>
	///  リストデータを更新
	/// </summary>
	public void UpdateYellDataList()
	{
		// 親の位置を修正。[ダイアログからコードだとUIDraggablePanelとジメってしまう]
		Vector3 diff = m_list_panel_pos - m_list_panel.transform.localPosition;
		// The grid's y is set to the opposite of how far the panel has moved, which cancels a drag
		// offset before the rows are rebuilt. Example: the panel started at y 0 and is now at y
		// 120, so diff.y is -120 and the grid gets y -120.
		Vector3 pos = m_parent.transform.localPosition;
		pos.y = diff.y;
		m_parent.transform.localPosition = pos;
		
		// リストの前回数を取得
		sList[] bef_list = m_list;
		// The old array is kept so that its row objects can be reused for indexes that still exist
		// and destroyed for the rest.
		int bef_list_count = 0;
		if( m_list != null ){
			bef_list_count = m_list.Length;
		}
		
		// リストの数
		int yell_data_num = 0;
		if( m_yell_data_list != null ){
			yell_data_num = GetYellDataNum();
		}
		
		// コピー&リサイズ
		if( yell_data_num > 0 ){
			// A new array replaces the old one on each call; zero entries leave m_list null.
			m_list = new sList[yell_data_num];
		}
		else{
			m_list = null;
		}
		
		// ひたすらチェック
		UILabel label = null;
		UISprite sprite = null;
		for( int i = 0 ; i < yell_data_num ; ++i ){
			// オブジェクト作成
			if( i >= bef_list_count ){
				// Only indexes past the old count get new objects. Example: with 4 old rows and 7
				// entries, rows 0 to 3 are reused and 4 to 6 are created; with 7 old rows and 4
				// entries, rows 0 to 3 are reused and 4 to 6 are destroyed below.
				m_list[i].obj = Instantiate( m_list_btn_prefab ) as GameObject;
				m_list[i].obj.name = "ListBtn" + i;
				// The local position and scale are read before reparenting and written back after
				// it, because setting transform.parent keeps the world transform and would
				// otherwise change the local values.
				Vector3 m_pos = m_list[i].obj.transform.localPosition;
				Vector3 m_scl = m_list[i].obj.transform.localScale;
				m_list[i].obj.transform.parent	= m_parent.transform;		// 親オブジェクトに設定
				m_list[i].obj.transform.localPosition	= m_pos;
				m_list[i].obj.transform.localScale		= m_scl;
				m_list[i].icon_boss	= m_list[i].obj.transform.Find("ListBtn_Icon/Icon_Boss").GetComponent("UISprite") as UISprite;
				m_list[i].normal	= m_list[i].obj.transform.Find("ListBtn_Base/ListBtn").GetComponent("UISprite") as UISprite;
				m_list[i].sel		= m_list[i].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
				m_list[i].sel_frame	= m_list[i].obj.transform.Find("ListBtn_SelectFrame/Btn_List_Select").GetComponent("UISprite") as UISprite;
				m_list[i].sel_frame_anime = m_list[i].obj.transform.Find("ListBtn_SelectFrame").animation;
				m_list[i].col		= m_list[i].obj.GetComponentInChildren<Collider>();		// Colliderあるか
				// Each new row sends ClickButtonList to the Scene object when clicked.
				m_list[i].obj.AddComponent("UIButtonMessage");
				UIButtonMessage button = m_list[i].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
				button.target = m_obj_scene;
				button.functionName = "ClickButtonList";
			}
			else{
				// Reused rows keep their cached component references; only their shown content is
				// refreshed below.
				m_list[i].obj		= bef_list[i].obj;
				m_list[i].icon_boss	= bef_list[i].icon_boss;
				m_list[i].normal	= bef_list[i].normal;
				m_list[i].sel		= bef_list[i].sel;
				m_list[i].sel_frame	= bef_list[i].sel_frame;
				m_list[i].sel_frame_anime	= bef_list[i].sel_frame_anime;
				m_list[i].col		= bef_list[i].col;
			}
			
			// data_id always equals the row index, because rows are built in entry order.
			m_list[i].data_id = i;
			
			yellDataList yell_info = m_yell_data_list[i];
			
			// ボスマスターデータ
			StageBossDataBase boss_master_data = m_stage_boss_data_manager.GetStageBossListEntity( yell_info.BossId );
			
			// 結局データを作ったら設定し直すため、GetComponentを探す作業がいるｗｗ
			// Label_Name
			label = m_list[i].obj.transform.Find("Label_Name").GetComponent("UILabel") as UILabel;
			label.text = yell_info.UserName;
			// Label_BossName
			if( boss_master_data != null ){
				// The boss name and icon come from the master entry when one exists for the
				// BossId.
				label = m_list[i].obj.transform.Find("Label_BossName").GetComponent("UILabel") as UILabel;
				label.text = boss_master_data.m_name;
				// Icon_Boss
				if( boss_master_data.m_icon != null ){
					m_list[i].icon_boss.spriteName = boss_master_data.m_icon;
				}
				m_list[i].icon_boss.enabled = true;
			}
			else{
				m_list[i].icon_boss.enabled = true;
			}
			// Label_Time
			label = m_list[i].obj.transform.Find("Label_Time").GetComponent("UILabel") as UILabel;
			label.text = yell_info.AdventDate;
				
			// アイコン
			bool b_yell = false;	// デフォルトは非表示
			switch( yell_info.YellState ){
			case 0:	// void Out
				b_yell = false;
				break;
			case 1:	// void
				b_yell = true;
				break;
			case 2:	// alive Out
				b_yell = false;
				break;
			case 3:	// alive
				b_yell = true;
				break;
			default:
				break;
			}
			
			// マークの更新
			sprite = m_list[i].obj.transform.Find("ListBtn_Icon/Icon_Yell").GetComponent("UISprite") as UISprite;
			sprite.enabled = b_yell;
				
			// ボタンのOFF
			sprite = m_list[i].obj.transform.Find("ListBtn_Off").GetComponentInChildren<UISprite>();
			// The off overlay is shown for every state that IsYellableYellState rejects: 2, 3 and
			// any unknown value.
			sprite.enabled = !IsYellableYellState( yell_info.YellState );
			
			// 選択は戻す
			m_list[i].normal.enabled	= true;
			// Every row starts unselected, which matches the reset of m_sel_list_id to -1 further
			// down.
			m_list[i].sel.enabled		= false;
			m_list[i].sel_frame.enabled = false;
			m_list[i].sel_frame_anime.Stop();
			
			// リストを表示
			m_list[i].obj.SetActiveRecursively( true );
			
			
		}
		
		// 消去
		for( int i = 0 ; i < bef_list_count ; ++i ){
			// 新データ数を超えた分だけ
			if( i >= yell_data_num && bef_list[i].obj != null ){
				// GameObjectを削除
				bef_list[i].obj.transform.parent = null;
				// Only rows past the new count are destroyed. Each is detached first, because
				// Destroy takes effect later and the row would otherwise still sit under the grid
				// during Reposition.
				Destroy(bef_list[i].obj);
			}
			// メンバー初期化
			bef_list[i].obj		= null;
			bef_list[i].normal	= null;
			bef_list[i].sel		= null;
			bef_list[i].sel_frame = null;
			bef_list[i].sel_frame_anime = null;
		}
		
		
		// スクロールさせるか決定
		bool b_scrollable = false;
		// Example: 6 rows make the list draggable and show the scroll bar; 5 rows hide the bar and
		// turn dragging off.
		if( m_list != null && GetListItemNum() >= m_dragable_btn_num ){
			b_scrollable = true;
		}
		if( true == b_scrollable ){
			// A force-disable from a pending request still wins; m_b_drag records the wanted state
			// for when SetForceDragDisable(false) is called.
			m_drag_panel.enabled = !m_b_force_drag_disabled ? true : false;
			m_b_drag = true;
			m_scroll.alpha = 1f;		// 表示する
		}
		else{
			m_drag_panel.enabled = false;
			m_b_drag = false;
			m_scroll.alpha = 0f;		// 表示しない
		}
		
		// 選択ID
		m_sel_list_id = -1;
		
		// リストの整列
		if( m_parent != null ){
			UIGrid grid = m_parent.GetComponent<UIGrid>();
			if( grid != null ){
				// Lays out all rows in the grid, including the ones just parented.
				grid.Reposition();
			}
		}
		
	}

	/// <summary>
	/// States 0 and 1 can be selected and yelled at; states 2, 3 and any other value cannot.
	/// </summary>
	private bool IsYellableYellState( uint i_yell_state )
	{
		bool b_result = false;
		switch( i_yell_state ){
		case 0:
		case 1:
			b_result = true;
			break;
		case 2:
		case 3:
			b_result = false;
			break;
		default:
			break;
		}
		return b_result;
	}

	private int GetYellDataNum()
	{
		return m_yell_data_list.Count;
	}
	
	/// <summary>
	/// Callers must check m_list for null first, because it is null when there are no entries.
	/// </summary>
	private int GetListItemNum()
	{
		return m_list.Length;
	}
}
