/*
 * Drives an artifact list panel in the profile screen. Initialize finds the panel's widgets by
 * hierarchy path, and SetListData then builds one row per entry of the artifact dictionary.
 * ClickList marks a row as selected and fills the detail pane through SetItemShow. UseTreasure
 * sends a use request for the selected artifact, and IsUseArtifactApi is polled until that request
 * finishes; it then updates the stored entry and redraws the selection. Rows in m_list are made in
 * the dictionary's key order, and m_index carries the chosen row from UseTreasure to
 * IsUseArtifactApi. Initialize must run before any other method.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIProfileTreasure : MonoBehaviour
{
	/// <summary>
	/// Status returned by each IsUseArtifactApi poll.
	/// </summary>
	public enum eConnectInfo
	{
		CONNECTING,
		ERROR,
		COMPLETE,
	};

	/// <summary>
	/// Selects the detail pane state in SetUseInfo: NOT_USE hides the button and the timer, USE
	/// shows the button, and USING shows the remaining time.
	/// </summary>
	public enum eUseInfo
	{
		NOT_USE,
		USE,
		USING,
	};

	/// <summary>
	/// A value type, so changing an entry stored in m_item_list means copying it out and storing it
	/// back, as IsUseArtifactApi does.
	/// </summary>
	public struct sArtifactData
	{
		public string id;		// 識別子
		public int count;		// 所持数
		public bool receive;	// 取得フラグ
		public bool use;		// 使用状態
		public int time;		// 使用中の場合は残り時間(使用されていない場合は効果時間)
		public ItemDataTrs item_data;
	}

	// リスト間隔
	private const float LIST_HEIGHT = 51;

	// アーティファクトの種別
	private const int GORMA_TYPE_ARTIFACT = 4;

	// 表示する名称
	private UILabel m_name = null;
	// 所持数
	private UILabel m_have = null;
	// 説明テキスト
	private UILabel m_text = null;
	// 表示する画像
	private UISprite m_image = null;
	// 使用する文字
	public string m_have_kakeru;
	// 使うボタン
	private GameObject m_button_release = null;
	// 残り時間テキスト
	private UILabel m_time = null;
	// 残り時間背景
	private UISprite m_bg = null;
	// 残り時間パーツ
	private UISprite m_parts = null;

	// 使用できるアイテムリスト
	private Dictionary<string,sArtifactData> m_item_list = null;
	// 選択されているアイテム
	private sArtifactData m_active_item;
	// 各種アイテムデータマネージャ
	private	ItemDataManager m_item_mgr;

	// ユーザー情報
	private UserDataManager m_user_data;

	// 名称表示UI
	private GameObject m_base = null;

	// リストの親
	private GameObject m_parent = null;
	// インスタンス作成する際に使うシーンオブジェクト
	private GameObject m_obj_scene = null;

	// リスト用構造体
	private struct sList
	{
		/// <summary>
		/// Dictionary key of the entry this row shows; it ties the row object back to m_item_list.
		/// </summary>
		public string key;
		public GameObject obj;
	};

	// 展開しているリスト
	private	sList[] m_list = null;

	// ドラッグパネル
	private UIDraggablePanel m_drag_panel = null;

	// スクロールバー
	private UIScrollBar m_scroll = null;

	// 展開するリストのプレファブ
	public GameObject m_prefab;

	// 初期化済みフラグ
	private bool m_is_initialize = false;

	// 使用API
	private useArtifact m_api_use;

	// 選択されたインデックス情報
	private int m_index = 0;

	// ドラッグ可能か
	private bool m_b_drag = true;

	// 使用中の文章
	private string m_rest_time = string.Empty;

	/**
	 * 初期化
	 */
	public void	Initialize()
	{
		// Repeated calls return here, so the widgets are not looked up again and the list is not
		// rebuilt.
		if( true == m_is_initialize )
		{
			return;
		}
		m_is_initialize = true;

		// 表示するUI取得
		m_base = GameObject.Find("Profile2");
		// 表示する名称
		m_name = GameObject.Find("Profile2_Panel/Item_Show/Label_ItemName").GetComponent("UILabel") as UILabel;
		// 表示する所持数
		m_have = GameObject.Find("Profile2_Panel/Item_Show/Price_and_Have/Label_Have").GetComponent("UILabel") as UILabel;
		// 表示する説明テキスト
		m_text = GameObject.Find("Profile2_Panel/Item_Show/Label_Text").GetComponent("UILabel") as UILabel;
		// 表示する画像
		m_image = GameObject.Find("Profile2_Panel/Item_Show/ItemImage").GetComponent("UISprite") as UISprite;
		// 使うボタン
		m_button_release = GameObject.Find("Profile2_Panel/Btn_Kaihou");
		// ボタンのメッセージ先を指定
		GameObject	obj_scene = GameObject.Find("System/Scene");
		// Presses on the release button go to the System/Scene object as "ClickButton"; this class
		// only enables or disables the button.
		UICommon.SetButtonMessage( m_button_release, obj_scene, "ClickButton" );
		// 残り時間テキスト
		m_time = GameObject.Find("Profile2_Panel/Item_Active/Label_nokoriTime").GetComponent("UILabel") as UILabel;
		// 残り時間背景
		m_bg = GameObject.Find("Profile2_Panel/Item_Active/Paper_BG").GetComponent("UISprite") as UISprite;
		// 残り時間パーツ
		m_parts = GameObject.Find("Profile2_Panel/Item_Active/Paper_Parts2").GetComponent("UISprite") as UISprite;
		// The label's text at startup is kept as a template. SetRestTime fills its "hour" and
		// "minute" words, so it must be saved before the first SetRestTime call overwrites the
		// label.
		m_rest_time = m_time.text;

		// 各種アイテムデータマネージャ取得
		m_item_mgr = ItemDataManager.GetInstance();

		// ユーザー情報
		m_user_data = UserDataManager.GetInstance();

		// 所持リスト
		m_item_list = new Dictionary<string, sArtifactData>();

		// ドラッグ設定
		m_drag_panel = GameObject.Find("Profile2_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;

		// スクロールバー
		m_scroll = GameObject.Find("Profile2_Panel/Scroll Bar").GetComponent("UIScrollBar") as UIScrollBar;

		// リストの親
		m_obj_scene = GameObject.Find("Scene");
		m_parent = GameObject.Find("Profile2_List_Panel/ListGrid");

		// 最初からエディターにいるオブジェクトは消しておく
		GameObject	obj_nokori = GameObject.Find("Profile2_List_Panel/ListGrid/ListBtn");
		// Removes the placeholder row that sits under the grid in the scene, so only rows built by
		// SetList remain.
		Destroy(obj_nokori);

		// 使用API
		m_api_use = new useArtifact();

		// リストを初期化
		SetList();

		// 初期状態では名称は非表示状態にする
		SetActive( false );
	}

	/**
	 * 表示設定
	 */
	public void	SetActive( bool i_active )
	{
		m_base.SetActiveRecursively( i_active );
	}

	/**
	 * 名称設定
	 */
	public void	SetItemName( string i_name )
	{
		// 表示名称趣旨
		m_name.text = i_name;
	}

	/**
	 * 所持数設定
	 */
	public void	SetHave( int i_num )
	{
		// 表示所持数趣旨
		m_have.text = m_have_kakeru + i_num.ToString();
	}

	/**
	 * 説明テキスト設定
	 */
	public void	SetText( string i_text )
	{
		// 表示説明テキスト
		m_text.text = i_text;
	}

	/**
	 * 表示する画像
	 */
	public void	SetImage( string i_image )
	{
		// An empty name hides the sprite; ClickList passes an empty name for artifacts not yet
		// received.
		if( i_image == string.Empty )
		{
			m_image.enabled = false;
		}
		else
		{
			// 表示する画像設定
			m_image.spriteName = i_image;
			m_image.enabled = true;
		}
	}

	/**
	 * 使用情報
	 */
	public void	SetUseInfo( eUseInfo i_use, int i_time )
	{
		// Only USE makes the release button visible and clickable.
		if( i_use == eUseInfo.NOT_USE )
		{
			SetButtonCollision( m_button_release, false );
			SetButtonVisible( m_button_release, false );
			m_time.enabled = false;
			m_bg.enabled = false;
			m_parts.enabled = false;
		}
		else if( i_use == eUseInfo.USE )
		{
			SetButtonCollision( m_button_release, true );
			SetButtonVisible( m_button_release, true );
			m_time.enabled = false;
			m_bg.enabled = false;
			m_parts.enabled = false;
		}
		else if( i_use == eUseInfo.USING )
		{
			SetButtonCollision( m_button_release, false );
			SetButtonVisible( m_button_release, false );
			// The label is filled before being shown, so it never shows the bare template.
			SetRestTime( i_time );
			m_time.enabled = true;
			m_bg.enabled = true;
			m_parts.enabled = true;
		}
	}

	/**
	 * 残り時間
	 */
	public void	SetRestTime( int i_second )
	{
		// 時間
		int	hour = i_second / 3600;
		// Seconds are dropped. For example, 7384 becomes hour 2 and minute 3 (184 / 60).
		int	minute = (i_second % 3600)/60;

		// Always starts from the saved template, so each call replaces the words afresh instead of
		// editing earlier numbers.
		string	str = m_rest_time.Replace( "hour", hour.ToString() );
		m_time.text = str.Replace( "minute", minute.ToString() );
	}

	/**
	 * ドラッグを止める
	 */
	public	void	StopDrag()
	{
		// Saves the panel's drag state before turning drag off, so EndSub can restore it.
		m_b_drag = m_drag_panel.enabled;
		SetDrag( false );
	}

	/**
	 * 子ウインドウのスタート動作
	 */
	public	void	StartSub()
	{
		SetButtonCollision( m_button_release, false );
	}

	/**
	 * 子ウインドウの終わり動作
	 */
	public	void	EndSub( bool i_collision )
	{
		// Restores the drag state that StopDrag saved; the button collision is chosen by the
		// caller.
		SetDrag( m_b_drag );
		SetButtonCollision( m_button_release, i_collision );
	}

	/**
	 * ボタン当たり判定設定
	 */
	private	void	SetButtonCollision( GameObject i_button, bool i_valid )
	{
		// Buttons without a BoxCollider are left as they are; the same holds for a missing sprite
		// below.
		BoxCollider	box = i_button.GetComponent("BoxCollider") as BoxCollider;
		if( box != null )
		{
			box.enabled = i_valid;
		}
	}

	/**
	 * ボタン表示設定
	 */
	private	void	SetButtonVisible( GameObject i_button, bool i_valid )
	{
		UISprite	sprite = i_button.GetComponentInChildren<UISprite>();
		if( sprite != null )
		{
			sprite.enabled = i_valid;
		}
	}

	/**
	 * アイテム使用
	 */
	public	void	UseTreasure()
	{
		// リスト数
		int	list_num = m_item_list.Count;

		// どこを使うように選んだかのインデックスを取得する
		for(int i = 0; i < list_num; ++i )
		{
			// Finds the row of the selected artifact. If no row matches, no request is sent and
			// m_index is unchanged.
			if( m_list[i].key == m_active_item.id )
			{
				m_index = i;

				// ユーザー情報
				string	user_id = m_user_data.UserID;
				// When the cached manager has no user ID, it is read again from the singleton.
				if( user_id == null || user_id == string.Empty )
				{
					user_id = UserDataManager.GetInstance().UserID;
				}

				// 使用通信開始
				m_api_use.request( user_id, GORMA_TYPE_ARTIFACT, m_active_item.id );
				break;
			}
		}
	}

	/**
	 * アイテム使用
	 */
	public	eConnectInfo	IsUseArtifactApi()
	{
		// アイテム使用通信判定
		if( m_api_use.isComplete() == false )
		{
			// The caller keeps polling while this is returned.
			return eConnectInfo.CONNECTING;
		}

		// 何処かでエラー
		if( m_api_use.isError() == true )
		{
			CustomDebug.Log( "[E] useArtifact : " + m_api_use.GetErrorCode );
			return eConnectInfo.ERROR;
		}

		// 使用可否識別子
		int	result = m_api_use.getResult();
		// A nonzero result is only logged; the entry is still updated below.
		if( result != 0 )
		{
			CustomDebug.Log( "[W] useArtifact : " + result );
		}

		// アイテム使用時間
		uint	active_time = m_api_use.getResponse();

		// データの変更
		sArtifactData	data = m_item_list[m_list[m_index].key];
		// データを変更
		m_item_list.Remove(m_list[m_index].key);

		// One use costs one unit, and the row's count label is updated to match.
		data.count = data.count - 1;

		// アイテム残数の表示の変更
		UILabel	count_label = m_list[m_index].obj.transform.Find("Label_Have").GetComponent("UILabel") as UILabel;
		count_label.text = m_have_kakeru + data.count.ToString();

		// 使用中に変更
		data.use = true;

		// 使用時間
		data.time = (int)active_time;

		// データを変更
		m_item_list.Add(m_list[m_index].key, data);

		// 表示の変更
		ClickList(m_list[m_index].obj);

		// アイテム使用状態の中身を書き換えていく
		ArtifactManager	mng = ArtifactManager.GetInstance();
		mng.SetArtifactEffectUsing( m_active_item.id );

		// 使用通信完了
		return eConnectInfo.COMPLETE;
	}

	/**
	 * エラー識別子取得
	 */
	public int	GetErrorCode()
	{
		return m_api_use.GetErrorCode;
	}

	/**
	 * エラー内容取得
	 */
	public string	GetErrorMessage()
	{
		return m_api_use.GetErrorMessage;
	}

	/**
	 * リスト削除
	 */
	private void DeleteList()
	{
		// 現在のリストを削除
		Transform[] children = m_parent.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			// GetComponentsInChildren also returns the grid itself, which is skipped by name.
			// Deeper children are destroyed along with their row.
			if( child.name == m_parent.name )						continue;

			// Detaching takes each row out of the grid right away, since Destroy only takes effect
			// at the end of the frame and the new rows are added in the same frame.
			child.parent = null;
			Destroy( child.gameObject );
		}

		m_list = null;
	}

	/**
	 * リスト設定
	 */
	private void SetList()
	{
		// 現在のリストを削除
		DeleteList();

		// With no entries, the grid stays empty, m_list stays null and no row is selected.
		if( 0 >= m_item_list.Count )
		{
			return;
		}

		int				cnt = 0;
		int				max = m_item_list.Count;
		UILabel			label = null;
		UISprite		image = null;

		m_list = new sList[max];
		foreach( string key in m_item_list.Keys )
		{
			// Rows are named ListBtn0, ListBtn1 and so on; ClickList finds the clicked row by this
			// name, so the names must be unique.
			m_list[cnt].obj = Instantiate(m_prefab) as GameObject;
			m_list[cnt].obj.name = "ListBtn" + cnt;

			// 間隔を開けて見た目整理
			Vector3	offset = m_list[cnt].obj.transform.localPosition;
			// Each row sits one LIST_HEIGHT lower than the last; row 2 is 102 units below the
			// prefab's own position.
			offset.y -= LIST_HEIGHT * cnt;

			// 見た目サイズを親と合わせる方法をうまいこと見つけられずとりあえず引継。
			Vector3	local_scale = m_list[cnt].obj.transform.localScale;

			// Setting the parent keeps the world transform, which changes the local values, so the
			// saved position and scale are set again afterwards.
			m_list[cnt].obj.transform.parent = m_parent.transform;

			// 位置合わせ
			m_list[cnt].obj.transform.localPosition = offset;

			// 見た目サイズを親と合わせる
			m_list[cnt].obj.transform.localScale = local_scale;

			// キーを保持
			m_list[cnt].key = key;

			// リスト情報設定
			sArtifactData	data = m_item_list[key];

			// ボタンメッセージ設定
			m_list[cnt].obj.AddComponent("UIButtonMessage");
			// A click on a row sends "ClickButtonList" to the Scene object, which is expected to
			// call ClickList with that row.
			UIButtonMessage	message = m_list[cnt].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
			message.target = m_obj_scene;
			message.functionName = "ClickButtonList";

			// 名前
			label = m_list[cnt].obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel;
			// Artifacts not yet received show the not-obtained text and no icon.
			if( data.receive == false )
			{
				label.text = "未获得";
				// アイコン
				image = m_list[cnt].obj.transform.Find("ListBtn_Icon/List_Icon").GetComponent("UISprite") as UISprite;
				image.enabled = false;
			}
			else
			{
				label.text = data.item_data.m_name;
				// アイコン
				image = m_list[cnt].obj.transform.Find("ListBtn_Icon/List_Icon").GetComponent("UISprite") as UISprite;
				image.spriteName = data.item_data.m_icon;
			}

			// 個数
			label = m_list[cnt].obj.transform.Find("Label_Have").GetComponent("UILabel") as UILabel;
			label.text = m_have_kakeru + data.count.ToString();

			// 選択時のアイコンを透明化しておく
			image = m_list[cnt].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
			image.enabled = false;

			// 選択フレームのアイコンを透明化しておく
			image = m_list[cnt].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
			image.enabled = false;

			// リストを表示設定
			m_list[cnt].obj.SetActiveRecursively( true );

			++cnt;
		}

		// ５個以下なら無理矢理動かすことを禁止することにしました
		if( cnt <= 5 )
		{
			// Five or fewer rows fit without scrolling, so dragging is off and the scrollbar is
			// hidden.
			SetDrag( false );
			m_scroll.alpha = 0;
		}
		else
		{
			// Above five rows, dragging is on and the scrollbar is shown; the first row is then
			// selected.
			SetDrag( true );
			m_scroll.alpha = 1;
		}

		// 先頭を選択状態にする
		ClickList( m_list[0].obj );
	}

	/**
	 * リストをクリックした際の動作
	 */
	public void ClickList( GameObject i_obj )
	{
		// アニメーション
		Animation	anim = i_obj.transform.Find("ListBtn_SelectFrame").animation;
		anim.Play();

		int	max = m_item_list.Count;
		UISprite image = null;
		string	key = string.Empty;

		// 開いていたら閉じる
		for( int i = 0; i < max; ++i )
		{
			bool	flag = false;
			// Only the matching row shows its highlight and frame sprites; every other row is
			// cleared.
			if( m_list[i].obj.name == i_obj.name )
			{
				flag = true;
				key = m_list[i].key;
			}
			// ボタンアイコン初期化
			image = m_list[i].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
			image.enabled = flag;
			image = m_list[i].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
			image.enabled = flag;
		}

		// The pane reads from this copy, and UseTreasure and GetActiceItem use it too.
		m_active_item = m_item_list[key];

		// キーから名称、説明を取得する
		string	name = m_active_item.item_data.m_name;
		string	text = m_active_item.item_data.m_explain;
		string	image_name = m_active_item.item_data.m_icon;
		if( m_active_item.receive == false )
		{
			name = "未获得";
			text = "未获得";
			image_name = string.Empty;
		}

		// 使用情報趣旨
		eUseInfo	use = eUseInfo.USE;
		// In-use wins over the other states. A received, unused artifact with count 0 gives
		// NOT_USE, and one with count 3 gives USE.
		if( m_active_item.use == true )
		{
			use = eUseInfo.USING;
		}
		else if( m_active_item.receive == false || m_active_item.count == 0 )
		{
			use = eUseInfo.NOT_USE;
		}

		// データ設定
		SetItemShow( name, m_active_item.count, text, image_name, use, m_active_item.time );
	}

	/**
	 * アイテム情報表示
	 */
	private void SetItemShow( string i_name, int i_have, string i_text, string i_image, eUseInfo i_use, int i_time )
	{
		// アイテム名称
		SetItemName( i_name );

		// 所持数
		SetHave( i_have );

		// テキスト
		SetText( i_text );

		// 画像
		SetImage( i_image );

		// 使用情報
		SetUseInfo( i_use, i_time );
	}

	/**
	 * ドラッグ設定
	 */
	public void	SetDrag( bool i_valid )
	{
		m_drag_panel.enabled = i_valid;
	}

	/**
	 * アイテムリスト設定
	 */
	public void	SetListData( Dictionary<string,sArtifactData> i_data )
	{
		// Keeps the caller's dictionary itself, not a copy, so entries changed by IsUseArtifactApi
		// are seen through the caller's reference too.
		m_item_list = i_data;
		SetList();
	}

	/// <summary>
	/// Returns a copy of the selected entry; changing it does not change the list.
	/// </summary>
	public sArtifactData	GetActiceItem()
	{
		return m_active_item;
	}
}
