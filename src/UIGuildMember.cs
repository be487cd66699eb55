using System;
using System.Collections.Generic;

using UnityEngine;

public class UIGuildMember : UIGuildBase
{
	private struct sButton
	{
		public UISprite normal;

		public UISprite sel;

		public Animation anim;
	}

	/// <summary>
	/// One row of the member list: key is the row object's name ("ListBtn_Member" plus its index),
	/// and ChangeList stores that row's member data in m_member_list under the same key.
	/// </summary>
	private struct sList
	{
		public string key;

		public GameObject obj;
	}

	/// <summary>
	/// Vertical pitch of one list row; it matches the -51f step that ChangeList applies to each
	/// row's y position.
	/// </summary>
	private const float LIST_HEIGHT = 51f;

	/// <summary>
	/// Guards Initialize so that the scene lookups and thumbnail setup run only once.
	/// </summary>
	private bool m_is_initialize;

	/// <summary>
	/// True between ButtonDisabled and ButtonEnabled; SetMemberShow checks it so that showing a
	/// member does not reopen buttons or the thumbnail while the screen is locked.
	/// </summary>
	private bool m_is_btn_disabled;

	private GameObject m_base;

	private UILabel m_name;

	private UILabel m_level;

	private UISprite m_captain;

	private UISprite m_gun1;

	private UISprite m_gun2;

	private UISprite m_gun3;

	private UISprite m_sword;

	private UISprite m_guard;

	private UISprite m_gun1_p;

	private UISprite m_gun2_p;

	private UISprite m_gun3_p;

	private UISprite m_sword_p;

	private UISprite m_guard_p;

	private GameObject m_button_greet;

	/// <summary>
	/// Greet button validity chosen by the last SetMemberShow, kept so that ButtonEnabled can
	/// restore it after a disabled phase.
	/// </summary>
	private bool m_button_greet_valid;

	private GameObject m_button_expel;

	/// <summary>
	/// Expel button validity from the last SetMemberShow; it is true only when the local user is
	/// leader and the shown member is not.
	/// </summary>
	private bool m_button_expel_valid;

	private GameObject m_button_back;

	/// <summary>
	/// Data of the currently selected member; null until a row is clicked or selected.
	/// </summary>
	private GuildSceneController.GuildMemberData m_active_req;

	private GameObject m_parent;

	private GameObject m_obj_scene;

	/// <summary>
	/// Rows in creation order, where entry i sits at y = -51 * i under m_parent; null after
	/// DeleteList, so UpdateList and ClickList need a prior ChangeList.
	/// </summary>
	private UIGuildMember.sList[] m_list;

	private UIDraggablePanel m_drag_panel;

	private UIPanel m_list_panel;

	private UIScrollBar m_scroll;

	/// <summary>
	/// Maps each row key to its member data; filled by ChangeList and read by ClickList and
	/// UpdateList.
	/// </summary>
	private Dictionary<string, GuildSceneController.GuildMemberData> m_member_list = new Dictionary<string, GuildSceneController.GuildMemberData>();

	/// <summary>
	/// Name of the selected row object, or empty when none is selected; ClickList compares against
	/// it to tell a repeat click from a new selection.
	/// </summary>
	private string m_str_list = string.Empty;

	/// <summary>
	/// Drag state decided by the last ChangeList, which ButtonEnabled restores.
	/// </summary>
	private bool m_b_drag = true;

	private ItemDataManager m_item_mgr;

	/// <summary>
	/// Set through SetLeader; it must be set before SetMemberShow, because that method reads it to
	/// decide whether expel is valid.
	/// </summary>
	private bool m_is_leader;

	private AvatarThumbnailWebView m_avatar_thumbnail;

	/// <summary>
	/// Whether the shown member has a thumbnail; ButtonEnabled and SetMemberShow use it to decide
	/// visibility.
	/// </summary>
	private bool m_b_avatar = true;

	/// <summary>
	/// Row template, instantiated once per member by ChangeList.
	/// </summary>
	public GameObject m_prefab;

	public UIGuildMember()
	{
	}

	/// <summary>
	/// Finds every widget by its scene path; the other members dereference these fields, so this
	/// must run first. It ends by blanking the detail pane and clearing the selection.
	/// </summary>
	public override void Initialize()
	{
		if (this.m_is_initialize)
		{
			return;
		}
		this.m_is_initialize = true;
		this.m_item_mgr = ItemDataManager.GetInstance();
		this.m_base = GameObject.Find("Guild2_Anchor");
		this.m_name = (GameObject.Find("MemberList/Label_Name").GetComponent("UILabel") as UILabel);
		this.m_level = (GameObject.Find("MemberList/Label_Level").GetComponent("UILabel") as UILabel);
		this.m_captain = (GameObject.Find("MemberList/Icon_Capten").GetComponent("UISprite") as UISprite);
		this.m_gun1 = (GameObject.Find("Gun1_Icon/ItemImage").GetComponent("UISprite") as UISprite);
		this.m_gun2 = (GameObject.Find("Gun2_Icon/ItemImage").GetComponent("UISprite") as UISprite);
		this.m_gun3 = (GameObject.Find("Gun3_Icon/ItemImage").GetComponent("UISprite") as UISprite);
		this.m_sword = (GameObject.Find("Sword_Icon/ItemImage").GetComponent("UISprite") as UISprite);
		this.m_guard = (GameObject.Find("Guard_Icon/ItemImage").GetComponent("UISprite") as UISprite);
		this.m_gun1_p = (GameObject.Find("Gun1_status/st_num").GetComponent("UISprite") as UISprite);
		this.m_gun2_p = (GameObject.Find("Gun2_status/st_num").GetComponent("UISprite") as UISprite);
		this.m_gun3_p = (GameObject.Find("Gun3_status/st_num").GetComponent("UISprite") as UISprite);
		this.m_sword_p = (GameObject.Find("Sword_status/st_num").GetComponent("UISprite") as UISprite);
		this.m_guard_p = (GameObject.Find("Guard_status/st_num").GetComponent("UISprite") as UISprite);
		this.m_button_greet = GameObject.Find("MemberList/Btn_Ahoi");
		this.m_button_expel = GameObject.Find("MemberList/Btn_Jomei");
		this.m_button_back = GameObject.Find("Guild2_Base/Btn_Back");
		this.m_drag_panel = (GameObject.Find("Guild2_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel);
		this.m_list_panel = (GameObject.Find("Guild2_List_Panel").GetComponent("UIPanel") as UIPanel);
		this.m_scroll = (GameObject.Find("Guild2_Base/Scroll Bar").GetComponent("UIScrollBar") as UIScrollBar);

		this.m_obj_scene = GameObject.Find("Scene");

		this.m_parent = GameObject.Find("Guild2_List_Panel/ListGrid");

		// An AvatarThumbnailWebView already found among the children is used as it is; only a
		// newly added one gets the initialization, margin setup and hiding calls below.
		this.m_avatar_thumbnail = base.GetComponentInChildren<AvatarThumbnailWebView>();
		if (m_avatar_thumbnail == null)
		{
			m_avatar_thumbnail = base.gameObject.AddComponent<AvatarThumbnailWebView>();
			if (m_avatar_thumbnail == null)
			{
				CustomDebug.Log("[E] UIProfile1 : Failed to create AvatarThumbnailWebView.");
			}
			else
			{
				CustomDebug.Log("[I] UIProfile1 : Create AvatarThumbnailWebView.");
			}
			if (m_avatar_thumbnail != null)
			{

				var userDataMgr = UserDataManager.GetInstance();
				if (userDataMgr == null)
				{
					userDataMgr = GameObject.Find("MainSystem").GetComponent<UserDataManager>();
				}

				m_avatar_thumbnail.Initialize();
				m_avatar_thumbnail.InitWebView();
				// 表示位置の調整
				m_avatar_thumbnail.SetMarginsAdjustResolutionFromSize(74, 209, 80, 80);
				// サムネイルの表示サイズの調整
				m_avatar_thumbnail.SetAvatarThumbnailURLParameterMarginsAdjust(45, 13, 80, 80, 100);
				m_avatar_thumbnail.SetVisibility(false);
			}
		}

		this.m_active_req = null;
		this.ClearRequestShowed();
	}

	public void SetName(string i_name)
	{
		this.m_name.text = i_name;
	}

	/// <summary>
	/// Pads single-digit levels to two characters: 7 becomes "07", while 12 stays "12".
	/// </summary>
	public void SetLevel(int i_level)
	{
		string str = i_level.ToString();
		if (10 > i_level)
		{
			str = "0" + str;
		}
		this.m_level.text = str;
	}

	/// <summary>
	/// Locks the screen by stopping the drag, disabling all three buttons and hiding the thumbnail.
	/// m_b_drag, the *_valid flags and m_b_avatar are left untouched so ButtonEnabled can restore
	/// the earlier state.
	/// </summary>
	public override void ButtonDisabled()
	{
		this.m_is_btn_disabled = true;
		this.SetDrag(false);
		this.SetValidButton(this.m_button_expel, false);
		this.SetValidButton(this.m_button_greet, false);
		this.SetValidButton(this.m_button_back, false);
		m_avatar_thumbnail.SetVisibility(false);
	}

	/// <summary>
	/// Restores the state saved before ButtonDisabled; the back button is always re-enabled, while
	/// greet, expel, drag and thumbnail return to their remembered values.
	/// </summary>
	public override void ButtonEnabled()
	{
		this.m_is_btn_disabled = false;
		this.SetDrag(this.m_b_drag);
		this.SetValidButton(this.m_button_expel, this.m_button_expel_valid);
		this.SetValidButton(this.m_button_greet, this.m_button_greet_valid);
		this.SetValidButton(this.m_button_back, true);
		m_avatar_thumbnail.SetVisibility(m_b_avatar);
	}

	public GuildSceneController.GuildMemberData GetActiveGuild()
	{
		return this.m_active_req;
	}

	/// <summary>
	/// Pair with IsEndBackButtonAnim, which is polled until the animation stops playing.
	/// </summary>
	public void PlayBackButtonAnim()
	{
		this.m_button_back.animation.Play();
	}

	public bool IsEndBackButtonAnim()
	{
		return !this.m_button_back.animation.isPlaying;
	}

	/// <summary>
	/// GetComponentsInChildren includes m_parent's own transform, so it is skipped by name, and
	/// every other descendant is detached and destroyed. Detaching first matters because Unity
	/// defers Destroy to the end of the frame, and without it the old rows would still sit under
	/// the grid while new ones are added.
	/// </summary>
	public override void DeleteList()
	{
		Transform[] componentsInChildren = this.m_parent.GetComponentsInChildren<Transform>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = componentsInChildren[i];
			if (!(transform.name == this.m_parent.name))
			{
				transform.parent = null;
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}

		this.m_list = null;

		this.m_member_list.Clear();
		this.m_str_list = string.Empty;

		// Blanks the detail pane as well, because after the reset no row is selected.
		this.ClearRequestShowed();
	}

	/// <summary>
	/// Rebuilds all rows from scratch. Each member gets a prefab instance named "ListBtn_Member"
	/// plus its index, placed at y = -51 * index (the third member, index 2, sits at y = -102).
	/// Each row is wired to send ClickButtonList to the Scene object, shows leader and greet icons
	/// from the data, and has its selection sprites off.
	/// </summary>
	public void ChangeList(List<GuildSceneController.GuildMemberData> i_guild_list)
	{
		this.DeleteList();
		int num = 0;
		UILabel uILabel = null;
		UISprite uISprite = null;
		this.m_list = new UIGuildMember.sList[i_guild_list.Count];
		foreach (GuildSceneController.GuildMemberData current in i_guild_list)
		{
			this.m_list[num].obj = (UnityEngine.Object.Instantiate(this.m_prefab) as GameObject);
			this.m_list[num].obj.name = "ListBtn_Member" + num;
			// Local position and scale are read before reparenting and written back afterwards,
			// because assigning transform.parent keeps the world position and would otherwise
			// change the local values.
			Vector3 localPosition = this.m_list[num].obj.transform.localPosition;
			localPosition.y = -51f * (float)num;
			Vector3 localScale = this.m_list[num].obj.transform.localScale;
			this.m_list[num].obj.transform.parent = this.m_parent.transform;
			this.m_list[num].obj.transform.localPosition = localPosition;
			this.m_list[num].obj.transform.localScale = localScale;
			this.m_list[num].key = this.m_list[num].obj.name;
			this.m_list[num].obj.AddComponent("UIButtonMessage");
			UIButtonMessage uIButtonMessage = this.m_list[num].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
			uIButtonMessage.target = this.m_obj_scene;
			uIButtonMessage.functionName = "ClickButtonList";
			uILabel = (this.m_list[num].obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel);
			uILabel.text = current.m_name;
			uISprite = (this.m_list[num].obj.transform.Find("ListBtn_CaptenIcon/Icon_Capten").GetComponent("UISprite") as UISprite);
			uISprite.enabled = current.m_is_leader;
			uISprite = (this.m_list[num].obj.transform.Find("Icon_Ahoi").GetComponent("UISprite") as UISprite);
			uISprite.enabled = current.m_is_greeted;
			uISprite = (this.m_list[num].obj.transform.Find("Icon_Ahoi_Receive").GetComponent("UISprite") as UISprite);
			uISprite.enabled = current.m_is_be_greeted;
			uISprite = (this.m_list[num].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite);
			uISprite.enabled = false;
			uISprite = (this.m_list[num].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite);
			uISprite.enabled = false;
			// Keys never collide because each one contains the row index, so Add does not throw
			// here.
			this.m_member_list.Add(this.m_list[num].key, current);
			num++;
		}
		// With five or fewer rows, dragging is turned off and the scrollbar is hidden with alpha
		// 0; with more, the panel is reset to its start, dragging is enabled and the scrollbar is
		// shown. Both paths reset scrollValue to 0.
		if (num <= 5)
		{
			this.m_scroll.inverted = false;
			this.m_scroll.scrollValue = 0f;
			this.SetDrag(false);
			this.m_scroll.alpha = 0f;
		}
		else
		{
			this.m_scroll.inverted = false;
			this.m_drag_panel.ResetPosition();
			this.m_scroll.scrollValue = 0f;
			this.SetDrag(true);
			this.m_scroll.alpha = 1f;
		}
		// Only the x component of the clip range is overwritten; the other three are kept.
		Vector4 clipRange = this.m_list_panel.clipRange;
		clipRange.x = 2f;
		this.m_list_panel.clipRange = clipRange;
		// Records the drag state just chosen so that ButtonEnabled can restore it later.
		this.m_b_drag = this.m_drag_panel.enabled;
	}

	/// <summary>
	/// A click on the already selected row only redraws the detail pane. A new row plays its frame
	/// animation, lights the selection sprites on that row alone and takes its data by key. Returns
	/// the row's index in m_list, for example 3 for "ListBtn_Member3", or -1 when i_obj is not a
	/// row.
	/// </summary>
	public override int ClickList(GameObject i_obj)
	{
		if (this.m_str_list == i_obj.name)
		{
			this.SetMemberShow(this.m_active_req);
		}
		else
		{
			this.m_str_list = i_obj.name;
			Animation animation = i_obj.transform.Find("ListBtn_SelectFrame").animation;
			animation.Play();
			UISprite uISprite = null;
			string key = string.Empty;
			UIGuildMember.sList[] list = this.m_list;
			for (int i = 0; i < list.Length; i++)
			{
				UIGuildMember.sList sList = list[i];
				bool flag = false;
				if (sList.obj.name == i_obj.name)
				{
					flag = true;
					key = sList.key;
				}
				uISprite = (sList.obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite);
				uISprite.enabled = flag;
				uISprite = (sList.obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite);
				uISprite.enabled = flag;
				// The depth is set on every row's sprite, whether or not that row is selected.
				uISprite.depth = 5;
			}
			this.m_active_req = this.m_member_list[key];
			this.SetMemberShow(this.m_active_req);
		}
		int num = 0;
		UIGuildMember.sList[] list2 = this.m_list;
		for (int j = 0; j < list2.Length; j++)
		{
			UIGuildMember.sList sList2 = list2[j];
			if (sList2.obj.name == i_obj.name)
			{
				return num;
			}
			num++;
		}
		return -1;
	}

	/// <summary>
	/// Selects row i_n as a click on it would, and returns false when there is no list or the index
	/// is out of range.
	/// </summary>
	public bool SelectList(int i_n)
	{
		if (this.m_list == null)
		{
			return false;
		}
		if (i_n < 0 || this.m_list.Length <= i_n)
		{
			return false;
		}
		this.ClickList(this.m_list[i_n].obj);
		// From index 6 upward the list is scrolled toward the row: row 7 of 10 gives scrollValue
		// (7 + 1) / 10 = 0.8.
		if (5 < i_n)
		{
			this.m_drag_panel.ResetPosition();
			this.m_scroll.scrollValue = (float)(i_n + 1) / (float)this.m_list.Length;
		}
		return true;
	}

	/// <summary>
	/// Fills the detail pane for i_rd with name, level, button states, equipment icons, leader mark
	/// and thumbnail. Greet is valid only when the member is not yet greeted, and expel only when
	/// the local user is leader and i_rd is not.
	/// </summary>
	public void SetMemberShow(GuildSceneController.GuildMemberData i_rd)
	{
		this.SetName(i_rd.m_name);
		this.SetLevel(i_rd.m_level);
		this.SetVisibleButton(this.m_button_greet, true);
		this.SetVisibleButton(this.m_button_expel, true);
		if (i_rd.m_is_greeted)
		{
			this.SetValidButton(this.m_button_greet, false);
			this.SetValidButtonColor(this.m_button_greet, false);
			this.m_button_greet_valid = false;
		}
		else
		{
			this.SetValidButton(this.m_button_greet, true);
			this.SetValidButtonColor(this.m_button_greet, true);
			this.m_button_greet_valid = true;
		}
		if (this.m_is_leader && !i_rd.m_is_leader)
		{
			this.SetValidButton(this.m_button_expel, true);
			this.SetValidButtonColor(this.m_button_expel, true);
			this.m_button_expel_valid = true;
		}
		else
		{
			this.SetValidButton(this.m_button_expel, false);
			this.SetValidButtonColor(this.m_button_expel, false);
			this.m_button_expel_valid = false;
		}
		// All ten equipment sprites are hidden first, so slots missing from this member's data do
		// not keep the previous member's icons.
		this.m_gun1.enabled = false;
		this.m_gun2.enabled = false;
		this.m_gun3.enabled = false;
		this.m_sword.enabled = false;
		this.m_guard.enabled = false;
		this.m_gun1_p.enabled = false;
		this.m_gun2_p.enabled = false;
		this.m_gun3_p.enabled = false;
		this.m_sword_p.enabled = false;
		this.m_guard_p.enabled = false;
		// A slot shows only when its id is non-empty and GetItemListEntity finds an entry, called
		// with 0 for gun ids, 1 for the sword id and 2 for the armor id. The status sprite also
		// needs a non-empty m_status.
		if (i_rd.m_equip_data != null)
		{
			if (string.Empty != i_rd.m_equip_data.EquipGunId0)
			{
				ItemDataBase itemListEntity = this.m_item_mgr.GetItemListEntity(0, i_rd.m_equip_data.EquipGunId0);
				if (itemListEntity != null)
				{
					this.m_gun1.enabled = true;
					this.m_gun1.spriteName = itemListEntity.m_icon;
					if (string.Empty != itemListEntity.m_status)
					{
						this.m_gun1_p.enabled = true;
						this.m_gun1_p.spriteName = itemListEntity.m_status;
					}
				}
			}
			if (string.Empty != i_rd.m_equip_data.EquipGunId1)
			{
				ItemDataBase itemListEntity2 = this.m_item_mgr.GetItemListEntity(0, i_rd.m_equip_data.EquipGunId1);
				if (itemListEntity2 != null)
				{
					this.m_gun2.enabled = true;
					this.m_gun2.spriteName = itemListEntity2.m_icon;
					if (string.Empty != itemListEntity2.m_status)
					{
						this.m_gun2_p.enabled = true;
						this.m_gun2_p.spriteName = itemListEntity2.m_status;
					}
				}
			}
			if (string.Empty != i_rd.m_equip_data.EquipGunId2)
			{
				ItemDataBase itemListEntity3 = this.m_item_mgr.GetItemListEntity(0, i_rd.m_equip_data.EquipGunId2);
				if (itemListEntity3 != null)
				{
					this.m_gun3.enabled = true;
					this.m_gun3.spriteName = itemListEntity3.m_icon;
					if (string.Empty != itemListEntity3.m_status)
					{
						this.m_gun3_p.enabled = true;
						this.m_gun3_p.spriteName = itemListEntity3.m_status;
					}
				}
			}
			if (string.Empty != i_rd.m_equip_data.EquipSwordId0)
			{
				ItemDataBase itemListEntity4 = this.m_item_mgr.GetItemListEntity(1, i_rd.m_equip_data.EquipSwordId0);
				if (itemListEntity4 != null)
				{
					this.m_sword.enabled = true;
					this.m_sword.spriteName = itemListEntity4.m_icon;
					if (string.Empty != itemListEntity4.m_status)
					{
						this.m_sword_p.enabled = true;
						this.m_sword_p.spriteName = itemListEntity4.m_status;
					}
				}
			}
			if (string.Empty != i_rd.m_equip_data.EquipArmorId0)
			{
				ItemDataBase itemListEntity5 = this.m_item_mgr.GetItemListEntity(2, i_rd.m_equip_data.EquipArmorId0);
				if (itemListEntity5 != null)
				{
					this.m_guard.enabled = true;
					this.m_guard.spriteName = itemListEntity5.m_icon;
					if (string.Empty != itemListEntity5.m_status)
					{
						this.m_guard_p.enabled = true;
						this.m_guard_p.spriteName = itemListEntity5.m_status;
					}
				}
			}
		}
		this.m_captain.enabled = i_rd.m_is_leader;


		//--Thumbnail--
		if (i_rd.m_avatar_url == null)
		{
			m_b_avatar = false;
			m_avatar_thumbnail.SetVisibility(false);
		}
		else
		{
			m_b_avatar = true;
			m_avatar_thumbnail.SetAvatarThumbnailURL(i_rd.m_avatar_url);
		}

		if (m_b_avatar)
		{
			// 表示位置の調整
			m_avatar_thumbnail.SetMarginsAdjustResolutionFromSize(74, 209, 78, 78);
			// サムネイルの表示サイズの調整
			m_avatar_thumbnail.SetAvatarThumbnailURLParameterMarginsAdjust(45, 13, 78, 78, 150);
			m_avatar_thumbnail.SetupAdjustAvatarThumbnailURL();
			m_avatar_thumbnail.LoadAvatarThumbnailURL();

			// The thumbnail stays hidden while buttons are disabled; ButtonEnabled shows it later
			// from m_b_avatar.
			m_avatar_thumbnail.SetVisibility(!m_is_btn_disabled);
		}
		//--------------


		if (this.m_is_btn_disabled)
		{
			this.ButtonDisabled();
		}
	}

	/// <summary>
	/// Blanks the detail pane and hides greet and expel. Setting m_b_avatar to false keeps
	/// ButtonEnabled from showing a thumbnail until a member is shown again.
	/// </summary>
	private void ClearRequestShowed()
	{
		this.m_name.text = string.Empty;
		this.m_level.text = string.Empty;
		this.SetVisibleButton(this.m_button_greet, false);
		this.SetVisibleButton(this.m_button_expel, false);
		this.m_captain.enabled = false;
		this.m_gun1.enabled = false;
		this.m_gun2.enabled = false;
		this.m_gun3.enabled = false;
		this.m_sword.enabled = false;
		this.m_guard.enabled = false;
		this.m_gun1_p.enabled = false;
		this.m_gun2_p.enabled = false;
		this.m_gun3_p.enabled = false;
		this.m_sword_p.enabled = false;
		this.m_guard_p.enabled = false;


		//--Thumbnail--
		this.m_b_avatar = false;
		m_avatar_thumbnail.SetVisibility(false);
		//--------------
	}

	/// <summary>
	/// Refreshes each row's name and icons in place from the GuildMemberData objects held in
	/// m_member_list, without rebuilding rows. The selected row also redraws the detail pane. It
	/// needs m_list from a prior ChangeList.
	/// </summary>
	public void UpdateList()
	{
		UILabel uILabel = null;
		UISprite uISprite = null;
		UIGuildMember.sList[] list = this.m_list;
		for (int i = 0; i < list.Length; i++)
		{
			UIGuildMember.sList sList = list[i];
			GuildSceneController.GuildMemberData guildMemberData = this.m_member_list[sList.key];
			uILabel = (sList.obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel);
			uILabel.text = guildMemberData.m_name;
			uISprite = (sList.obj.transform.Find("ListBtn_CaptenIcon/Icon_Capten").GetComponent("UISprite") as UISprite);
			uISprite.enabled = guildMemberData.m_is_leader;
			uISprite = (sList.obj.transform.Find("Icon_Ahoi").GetComponent("UISprite") as UISprite);
			uISprite.enabled = guildMemberData.m_is_greeted;
			uISprite = (sList.obj.transform.Find("Icon_Ahoi_Receive").GetComponent("UISprite") as UISprite);
			uISprite.enabled = guildMemberData.m_is_be_greeted;
			if (sList.obj.name == this.m_str_list)
			{
				this.SetMemberShow(guildMemberData);
			}
		}
	}

	public void SetDrag(bool i_valid)
	{
		this.m_drag_panel.enabled = i_valid;
	}

	/// <summary>
	/// Takes effect on the expel button only at the next SetMemberShow.
	/// </summary>
	public void SetLeader(bool i_is)
	{
		this.m_is_leader = i_is;
	}

	/// <summary>
	/// Enable and Disable switch the whole Guild2_Anchor hierarchy on or off.
	/// </summary>
	public void Enable()
	{
		this.m_base.SetActiveRecursively(true);
	}

	public void Disable()
	{
		this.m_base.SetActiveRecursively(false);
	}
}
