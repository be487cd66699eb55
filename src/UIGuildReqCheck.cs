/*
 * Drives the guild-leader screen that lists pending join requests and shows the details of the one
 * selected. ChangeList builds one prefab row per request and maps each row's object name to its
 * request in m_request_list. A row click reaches ClickList, which highlights that row, stores the
 * request in m_active_req and passes it to SetRequestShow to fill the name, level, equipment icons
 * and avatar thumbnail. DeleteList and ClearRequestShowed reset that state. ButtonDisabled and
 * ButtonEnabled lock and unlock input, with m_b_drag and m_b_avatar remembering what to restore;
 * Initialize must run first, since the other methods use the components it looks up.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuildReqCheck : UIGuildBase
{
	/// <summary>
	/// Vertical spacing between rows in list units; row n is placed at y = -51 * n, so the fourth
	/// row (n = 3) sits at -153.
	/// </summary>
	private const float LIST_HEIGHT = 51f;

	private bool m_is_initialize = false;
	/// <summary>
	/// Set while input is locked; SetRequestShow reads it so a detail refresh does not bring the
	/// buttons or thumbnail back during the lock.
	/// </summary>
	private bool m_is_btn_disabled = false;


	// 申請情報登録
	private GameObject m_base;
	private UILabel m_name;
	private UILabel m_level;
	private UISprite m_captain;
	private UISprite m_gun1;
	private UISprite m_gun2;
	private UISprite m_gun3;
	private UISprite m_sword;
	private UISprite m_guard;
	private UISprite m_gun1_p;			// 武器攻撃値
	private UISprite m_gun2_p;			// 武器攻撃値
	private UISprite m_gun3_p;			// 武器攻撃値
	private UISprite m_sword_p;			// 剣攻撃値
	private UISprite m_guard_p;			// 防具攻撃値

	// ボタン制御
	private GameObject m_button_accept;
	private GameObject m_button_reject;
	private GameObject m_button_back;

	// 現在表示されている申請情報
	private GuildSceneController.GuildRequestData m_active_req = null;
	/// <summary>
	/// Maps each row's object name ("ListBtn_Reqest" plus its index) to the request it shows, so a
	/// clicked row can be resolved back to its data.
	/// </summary>
	private Dictionary<string, GuildSceneController.GuildRequestData> m_request_list =
			new Dictionary<string, GuildSceneController.GuildRequestData>();

	// ギルドリスト
	public GameObject m_prefab;
	private GameObject m_parent;
	private GameObject m_obj_scene;
	/// <summary>
	/// Name of the row last clicked, used by ClickList to tell a repeat click from a new selection;
	/// emptied by DeleteList.
	/// </summary>
	private string m_str_list = string.Empty;
	/// <summary>
	/// Rows in display order; index i here matches index i of the list given to ChangeList and the
	/// value ClickList returns.
	/// </summary>
	private sList[] m_list = null;

	private UIDraggablePanel m_drag_panel = null;
	private UIPanel m_list_panel = null;
	private UIScrollBar m_scroll = null;
	/// <summary>
	/// Drag state chosen by ChangeList, restored by ButtonEnabled when a lock ends.
	/// </summary>
	private bool m_b_drag = true;

	// ユーザーのアバター
	private ItemDataManager m_item_mgr = null;
	private AvatarThumbnailWebView m_avatar_thumbnail = null;
	/// <summary>
	/// Whether the current request has an avatar URL; ButtonEnabled uses it to decide if the
	/// thumbnail is shown again.
	/// </summary>
	private bool m_b_avatar = true;

	//================================================================================================//
	// メソッド
	//================================================================================================//
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{
		// 二重初期化の防止
		if (m_is_initialize){ return; }
		m_is_initialize = true;


		m_item_mgr = ItemDataManager.GetInstance();

		// 座標を取る時の基準
		m_base = GameObject.Find("Guild2_Anchor");

		// プレイヤー情報のゲットコンポーネント
		m_name = GameObject.Find("MemberList/Label_Name").GetComponent("UILabel") as UILabel;
		m_level = GameObject.Find("MemberList/Label_Level").GetComponent("UILabel") as UILabel;
		m_captain = GameObject.Find("MemberList/Icon_Capten").GetComponent("UISprite") as UISprite;
		m_gun1 = GameObject.Find("Gun1_Icon/ItemImage").GetComponent("UISprite") as UISprite;
		m_gun2 = GameObject.Find("Gun2_Icon/ItemImage").GetComponent("UISprite") as UISprite;
		m_gun3 = GameObject.Find("Gun3_Icon/ItemImage").GetComponent("UISprite") as UISprite;
		m_sword = GameObject.Find("Sword_Icon/ItemImage").GetComponent("UISprite") as UISprite;
		m_guard = GameObject.Find("Guard_Icon/ItemImage").GetComponent("UISprite") as UISprite;
		m_gun1_p = GameObject.Find("Gun1_status/st_num").GetComponent("UISprite") as UISprite;
		m_gun2_p = GameObject.Find("Gun2_status/st_num").GetComponent("UISprite") as UISprite;
		m_gun3_p = GameObject.Find("Gun3_status/st_num").GetComponent("UISprite") as UISprite;
		m_sword_p = GameObject.Find("Sword_status/st_num").GetComponent("UISprite") as UISprite;
		m_guard_p = GameObject.Find("Guard_status/st_num").GetComponent("UISprite") as UISprite;

		// ボタンのゲットコンポーネント
		m_button_accept = GameObject.Find("RequestGild/Btn_Kyoka");
		m_button_reject = GameObject.Find("RequestGild/Btn_NotKyoka");
		m_button_back = GameObject.Find("Guild2_Base/Btn_Back");

		m_drag_panel = GameObject.Find("Guild2_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;
		m_list_panel = GameObject.Find("Guild2_List_Panel").GetComponent("UIPanel") as UIPanel;
		m_scroll = GameObject.Find("Guild2_Base/Scroll Bar").GetComponent("UIScrollBar") as UIScrollBar;

		m_obj_scene = GameObject.Find("Scene");
		m_parent = GameObject.Find("Guild2_List_Panel/ListGrid");

		// ユーザーのアバター
		m_avatar_thumbnail = this.GetComponentInChildren<AvatarThumbnailWebView>();
		// A thumbnail view already under this object is used as it is; only a newly added one gets
		// its web view set up with the 80 by 80 margins and starts hidden.
		if(m_avatar_thumbnail == null)
		{
			// コンポーネントが無い
			m_avatar_thumbnail = this.gameObject.AddComponent<AvatarThumbnailWebView>();
			if(m_avatar_thumbnail == null)
			{
				CustomDebug.Log("[E] UIProfile1 : Failed to create AvatarThumbnailWebView.");
			}
			else
			{
				CustomDebug.Log("[I] UIProfile1 : Create AvatarThumbnailWebView.");
			}

			if(m_avatar_thumbnail != null)
			{
				UserDataManager userdata_mgr = UserDataManager.GetInstance();
				if(userdata_mgr == null)
				{
					// Injectできていない場合、自分で探す
					userdata_mgr = GameObject.Find("MainSystem").GetComponent<UserDataManager>();
				}
				m_avatar_thumbnail.Initialize();
				m_avatar_thumbnail.InitWebView();
				m_avatar_thumbnail.SetMarginsAdjustResolutionFromSize(74, 209, 80, 80);
				m_avatar_thumbnail.SetAvatarThumbnailURLParameterMarginsAdjust(45, 13, 80, 80, 150);
				m_avatar_thumbnail.SetVisibility(false);
			}
		}

		// Runs last because ClearRequestShowed touches the labels, sprites, buttons and thumbnail
		// looked up above.
		m_active_req = null;
		ClearRequestShowed();
	}

	//================================================================================================//
	// UI制御

	/// <summary>
	/// 名前設定
	/// </summary>
	/// <param name="i_name"></param>
	public void SetName(string i_name)
	{
		m_name.text = i_name;
	}
	/// <summary>
	/// レベル設定
	/// </summary>
	/// <param name="i_level"></param>
	public void SetLevel(int i_level)
	{
		string text = i_level.ToString();
		// Pads single-digit levels with one leading zero, so 7 shows as "07" while 12 stays "12".
		if(10 > i_level){
			text = "0" + text;
		}
		m_level.text=text;
	}
	/// <summary>
	/// ボタンを無効化
	/// </summary>
	public override void ButtonDisabled()
	{
		m_is_btn_disabled = true;

		SetDrag(false);
		SetValidButton(m_button_accept, false);
		SetValidButton(m_button_reject, false);
		SetValidButton(m_button_back, false);
		m_avatar_thumbnail.SetVisibility(false);
	}
	/// <summary>
	/// ボタンを有効化
	/// </summary>
	public override void ButtonEnabled()
	{
		m_is_btn_disabled = false;

		// Restores the drag state saved in m_b_drag rather than forcing it on, so a short list
		// stays fixed after a lock ends.
		SetDrag(m_b_drag);
		SetValidButton(m_button_accept, true);
		SetValidButton(m_button_reject, true);
		SetValidButton(m_button_back, true);
		m_avatar_thumbnail.SetVisibility(m_b_avatar);
	}
	/// <summary>
	/// 現在選択されている申請書を取得
	/// </summary>
	/// <returns></returns>
	public GuildSceneController.GuildRequestData GetActiveGuild()
	{
		return m_active_req;
	}
	/// <summary>
	/// 戻るボタンのアニメ設定
	/// </summary>
	public void PlayBackButtonAnim()
	{
		m_button_back.animation.Play();
	}
	/// <summary>
	/// 戻るボタンのアニメ終了確認
	/// </summary>
	/// <returns></returns>
	public bool IsEndBackButtonAnim()
	{
		return !m_button_back.animation.isPlaying;
	}

	//================================================================================================//
	// ギルド一覧

	public override void DeleteList()
	{
		// GetComponentsInChildren also returns the grid's own transform, which the name check
		// skips so only the rows and their descendants are removed.
		Transform[] w_child = m_parent.GetComponentsInChildren<Transform>();
		foreach (Transform child in w_child)
		{
			if (child.name == m_parent.name){ continue; }
			// Detaching first takes the row out of the grid at once, since Destroy only removes
			// the object at the end of the frame.
			child.parent = null;
			GameObject.Destroy(child.gameObject);
		}

		m_list = null;
		m_request_list.Clear();
		m_str_list = string.Empty;

		ClearRequestShowed();
	}
	public void ChangeList(List<GuildSceneController.GuildRequestData> i_guild_list)
	{
		// Clears the old rows, the key map and the shown details before building, so a second call
		// replaces the list instead of appending to it.
		DeleteList();
		int w_n = 0;

		UILabel w_text		= null;							// ギルド名
		UISprite w_sel_f	= null;							// 選択

		m_list = new sList[i_guild_list.Count];
		foreach(GuildSceneController.GuildRequestData guild in i_guild_list){
			m_list[w_n].obj			= Instantiate(m_prefab) as GameObject;
			m_list[w_n].obj.name	= "ListBtn_Reqest"+w_n;
			Vector3 w_pos	= m_list[w_n].obj.transform.localPosition;
			// Only y is changed from the prefab's position, stacking rows downward by LIST_HEIGHT.
			w_pos.y = -LIST_HEIGHT * w_n;
			Vector3 w_sca = m_list[w_n].obj.transform.localScale;

			// Local position and scale are read before reparenting and written back after it, so
			// the row keeps the prefab's x, z and size under the grid.
			m_list[w_n].obj.transform.parent = m_parent.transform;
			m_list[w_n].obj.transform.localPosition = w_pos;
			m_list[w_n].obj.transform.localScale = w_sca;
			m_list[w_n].key			= m_list[w_n].obj.name;

			// Clicks on a row send a ClickButtonList message to the Scene object.
			m_list[w_n].obj.AddComponent("UIButtonMessage");
			UIButtonMessage w_button = m_list[w_n].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
			w_button.target		= m_obj_scene;
			w_button.functionName	= "ClickButtonList";
			
			// ギルド名
			w_text = m_list[w_n].obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel;
			w_text.text = guild.m_name;

			// 選択状態
			w_sel_f = m_list[w_n].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
			// Both the selected background and the select frame start hidden; ClickList turns them
			// on for the chosen row only.
			w_sel_f.enabled = false;

			// 選択枠
			w_sel_f = m_list[w_n].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
			w_sel_f.enabled = false;

			// Row names carry their unique index, so Add meets no duplicate key here.
			m_request_list.Add(m_list[w_n].key, guild);
			++w_n;
		}

		// Up to five rows are treated as fitting the view: the scroll bar is hidden and dragging
		// is off. With six or more, the panel is reset to its start, the bar is shown and dragging
		// is allowed.
		if(w_n <= 5){
			m_scroll.inverted = false;
			m_scroll.scrollValue = 0f;
			
			SetDrag(false);
			m_scroll.alpha = 0f;
		} else {
			m_scroll.inverted = false;
			m_drag_panel.ResetPosition();
			m_scroll.scrollValue = 0f;
			
			SetDrag(true);
			m_scroll.alpha = 1f;
		}
		// リストのクリッピングを調整
		Vector4 w_clip = m_list_panel.clipRange;
		w_clip.x = 2f;
		m_list_panel.clipRange = w_clip;

		// Saves the drag state just chosen so ButtonEnabled can restore it after a lock.
		m_b_drag = m_drag_panel.enabled;
	}
	public override int ClickList(GameObject i_obj)
	{
		// Clicking the row already selected only redraws the stored request, with no animation or
		// highlight change.
		if(m_str_list == i_obj.name){
			// 2度選択の場合は、ステータスを復旧する
			SetRequestShow(m_active_req);
		} else {
			m_str_list = i_obj.name;
			UISprite w_sprite = null;
			
			Animation w_obj = i_obj.transform.Find("ListBtn_SelectFrame").animation;
			w_obj.Play();

			string w_key = string.Empty;
			// Walks every row, turning the two highlight sprites on for the clicked one and off
			// for the rest, and picks up the clicked row's key on the way.
			foreach(sList w_list in m_list){
				bool w_b		= false;
				if(w_list.obj.name == i_obj.name){
					w_b		= true;
					w_key	= w_list.key;
				}
				w_sprite = w_list.obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
				w_sprite.enabled = w_b;

				w_sprite = w_list.obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
				w_sprite.enabled = w_b;
				w_sprite.depth = 5;
			}

			m_active_req = m_request_list[w_key];
			SetRequestShow(m_active_req);
		}

		
		// インデックス
		int w_n = 0;
		foreach(sList w_list in m_list){
			if(w_list.obj.name == i_obj.name){
				return w_n;
			}
			++w_n;
		}
		return -1;
	}
	/// <summary>
	/// Selects a row by index as if it had been clicked; returns false with no change when there is
	/// no list or the index is out of range.
	/// </summary>
	public bool SelectList(int i_n)
	{
		if(null == m_list){
			return false;
		}
		if((0 > i_n) || (m_list.Length <= i_n)){
			return false;
		}

		ClickList(m_list[i_n].obj);


		// For rows past the sixth, the scroll bar is moved to (i_n + 1) / count, so index 7 in a
		// 10-row list gives 8 / 10 = 0.8.
		if(5 < i_n){
			m_drag_panel.ResetPosition();
			m_scroll.scrollValue = (float)(i_n+1) / (float)m_list.Length;
		}
		return true;
	}

	//================================================================================================//
	// 申請情報

	public void SetRequestShow(GuildSceneController.GuildRequestData i_rd)
	{
		SetName(i_rd.m_name);
		SetLevel(i_rd.m_level);
		SetVisibleButton(m_button_accept, true);
		SetVisibleButton(m_button_reject, true);

		// 装備
		m_captain.enabled	= false;
		m_gun1.enabled		= false;
		m_gun2.enabled		= false;
		m_gun3.enabled		= false;
		m_sword.enabled		= false;
		m_guard.enabled		= false;
		m_gun1_p.enabled	= false;
		m_gun2_p.enabled	= false;
		m_gun3_p.enabled	= false;
		m_sword_p.enabled	= false;
		m_guard_p.enabled	= false;

		// Each slot is filled only when its id is not empty and the item table returns an entry
		// for it; its stat sprite also needs a non-empty status name.
		if (null != i_rd.m_equip_data)
		{
			ItemDataBase w_item = null;
			string w_icon = string.Empty;
			string w_status = string.Empty;
			if(string.Empty != i_rd.m_equip_data.EquipGunId0){
				w_item = m_item_mgr.GetItemListEntity(
						(int)ItemDataManager.EItemDataTable.eGUN, i_rd.m_equip_data.EquipGunId0);
				if(null != w_item){
					w_icon = w_item.m_icon;
					w_status = w_item.m_status;
					m_gun1.enabled = true;
					m_gun1.spriteName = w_icon;
					
					if(string.Empty != w_status){
						m_gun1_p.enabled = true;
						m_gun1_p.spriteName = w_status;
					}
				}
			}
			if(string.Empty != i_rd.m_equip_data.EquipGunId1){
				w_item = m_item_mgr.GetItemListEntity(
						(int)ItemDataManager.EItemDataTable.eGUN, i_rd.m_equip_data.EquipGunId1);
				if(null != w_item){
					w_icon = w_item.m_icon;
					w_status = w_item.m_status;
					m_gun2.enabled = true;
					m_gun2.spriteName = w_icon;
					
					if(string.Empty != w_status){
						m_gun2_p.enabled = true;
						m_gun2_p.spriteName = w_status;
					}
				}
			}
			if(string.Empty != i_rd.m_equip_data.EquipGunId2){
				w_item = m_item_mgr.GetItemListEntity(
						(int)ItemDataManager.EItemDataTable.eGUN, i_rd.m_equip_data.EquipGunId2);
				if(null != w_item){
					w_icon = w_item.m_icon;
					w_status = w_item.m_status;
					m_gun3.enabled = true;
					m_gun3.spriteName = w_icon;
					
					if(string.Empty != w_status){
						m_gun3_p.enabled = true;
						m_gun3_p.spriteName = w_status;
					}
				}
			}
			if(string.Empty != i_rd.m_equip_data.EquipSwordId0){
				w_item = m_item_mgr.GetItemListEntity(
						(int)ItemDataManager.EItemDataTable.eSWD, i_rd.m_equip_data.EquipSwordId0);
				if(null != w_item){
					w_icon = w_item.m_icon;
					w_status = w_item.m_status;
					m_sword.enabled = true;
					m_sword.spriteName = w_icon;
					
					if(string.Empty != w_status){
						m_sword_p.enabled = true;
						m_sword_p.spriteName = w_status;
					}
				}
			}
			if(string.Empty != i_rd.m_equip_data.EquipArmorId0){
				w_item = m_item_mgr.GetItemListEntity(
						(int)ItemDataManager.EItemDataTable.eGRD, i_rd.m_equip_data.EquipArmorId0);
				if(null != w_item){
					w_icon = w_item.m_icon;
					w_status = w_item.m_status;
					m_guard.enabled = true;
					m_guard.spriteName = w_icon;
					
					if(string.Empty != w_status){
						m_guard_p.enabled = true;
						m_guard_p.spriteName = w_status;
					}
				}
			}
		}

		// アバターサムネイル
		if(null == i_rd.m_avatar_url){
			m_b_avatar = false;
		} else {
			m_b_avatar = true;
			m_avatar_thumbnail.SetAvatarThumbnailURL(i_rd.m_avatar_url);
		}
		if(true == m_b_avatar){
			// Reloads with 78 by 78 margins and shows the thumbnail only while input is unlocked.
			m_avatar_thumbnail.SetMarginsAdjustResolutionFromSize(74, 209, 78, 78);
			m_avatar_thumbnail.SetAvatarThumbnailURLParameterMarginsAdjust(45, 13, 78, 78, 150);
			m_avatar_thumbnail.SetupAdjustAvatarThumbnailURL();
			m_avatar_thumbnail.LoadAvatarThumbnailURL();
			m_avatar_thumbnail.SetVisibility(!m_is_btn_disabled);
		}


		// Reapplies the lock after the accept and reject buttons were made visible above.
		if(true == m_is_btn_disabled){
			ButtonDisabled();
		}
	}

	private void ClearRequestShowed()
	{
		// Empties the detail area: blank name and level, hidden accept and reject buttons,
		// equipment sprites and thumbnail.
		m_name.text = string.Empty;
		m_level.text = string.Empty;	
		SetVisibleButton(m_button_accept, false);
		SetVisibleButton(m_button_reject, false);

		// 装備
		m_captain.enabled	= false;
		m_gun1.enabled		= false;
		m_gun2.enabled		= false;
		m_gun3.enabled		= false;
		m_sword.enabled		= false;
		m_guard.enabled		= false;
		m_gun1_p.enabled	= false;
		m_gun2_p.enabled	= false;
		m_gun3_p.enabled	= false;
		m_sword_p.enabled	= false;
		m_guard_p.enabled	= false;

		m_b_avatar = false;
		m_avatar_thumbnail.SetVisibility(false);
	}
	public void SetDrag(bool i_valid)
	{
		m_drag_panel.enabled = i_valid;
	}

	//================================================================================================//

	public void Enable()
	{
		// Turns the whole screen on or off through the Guild2_Anchor root found in Initialize.
		m_base.SetActiveRecursively(true);
	}
	public void Disable()
	{
		m_base.SetActiveRecursively(false);
	}

	// 構造関係
	//================================================================================================//
	// ボタン情報
	private struct sButton
	{
		public UISprite normal; 
		public UISprite sel; 
		public Animation anim;
	};

	// ベースリスト
	private struct sList
	{
		/// <summary>
		/// Key into m_request_list; ChangeList sets it equal to the row object's name.
		/// </summary>
		public string key;
		public GameObject obj;
	}
}
