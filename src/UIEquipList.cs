/*
 * Drives an equipment list screen: a tabbed list of owned guns, swords and guards, with a detail
 * panel for the selected row. Callers first run Initialize, which binds scene objects by hierarchy
 * path and hides the screen. They then supply per-category item dictionaries through SetItemList
 * and gun slots through SetEquipGun, build the row objects with SetList, and pick a tab with
 * SetTitleBG. SetTitleBG records the category and swaps captions; ChangeList then hides all rows,
 * shows that category's rows and selects the first one through ClickList. ClickList highlights the
 * clicked row, stores it as the active item and fills the detail panel through SetItemShow and the
 * single-field setters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装備リスト画面.
/// </summary>
public class UIEquipList : MonoBehaviour
{
	/// <summary>
	/// カテゴリ.
	/// </summary>
	public enum eTitle {	// タブの配置と一致要
		/// <summary>
		/// Values double as array indexes into m_title_bg, m_item_list and m_list, and ChangeList
		/// casts a tab index back to this enum, so the order must stay GUN, SWORD, GUARD.
		/// </summary>
		GUN =0,		// 銃
		SWORD,		// 剣
		GUARD,		// 盾
		/// <summary>
		/// Used as the array length for every per-category array, so adding a category grows all of
		/// them together.
		/// </summary>
		NUM,		// カテゴリ数
	}
	// リストの項目間の高さ
	private const float LIST_HEIGHT = 61f;
	
	// 構造体
	private struct sButton {
		/// <summary>
		/// The button's root object, which gets the click message and collision toggling; the
		/// sprite below is its background, whose spriteName and color are set directly.
		/// </summary>
		public GameObject obj;
		public UISprite sprite;
	}
	
	/// <summary>
	/// One created list row; ClickList finds a row by its object name, then uses key to look up the
	/// data and index to pick the durability entry.
	/// </summary>
	private struct sList {
		/// <summary>
		/// The key of this row's entry in m_item_list for the same category, used by ClickList to
		/// fetch the equipItemData.
		/// </summary>
		public string key;
		public GameObject obj;
		/// <summary>
		/// Index into the item's Durability array; stays 0 unless SetList was given a gun slot 0-2,
		/// where it is the count of earlier slots holding the same gun.
		/// </summary>
		public int index;
	}
	
	// 初期化判定
	private bool m_is_initialize = false;
	// カテゴリ選択フラグ
	private int m_sel_category;
	// 耐久バーの元のスケール
	private Vector3 m_scale;
	
	// 自身の見えている判定外しやアクティベートに使用
	private GameObject m_base;
	// 戻るボタン
	private sButton m_button_back;
	// 装備ボタン
	private sButton m_button_equip;
	// はずすボタン
	private sButton m_button_out;
	// カテゴリのタイトルBG
	private UISprite[] m_title_bg = null;
	// アイテム名
	private UILabel m_name;
	// 所持数
	private UILabel m_have;
	// アイテム画像
	private UISprite m_image;
	// 属性
	private UISprite m_status;
	// アイテムパラメータ
	private UILabel m_param;
	// 耐久
	private UILabel m_dura;
	// 装填
	private UILabel m_reload;
	// 弾数
	private UILabel m_bullet;
	// 種類
	private UILabel m_type;
	// 耐久のバー
	private UISprite m_bar;
	// 「攻撃力」
	private UILabel m_name_attack;
	// 「装填」
	private UILabel m_name_reload;
	// 「秒」
	private UILabel m_name_reload_ten;
	// 「弾数」
	private UILabel m_name_bullet;
	// 「発」
	private UILabel m_name_bullet_ten;
	// 「タイプ」
	private UILabel m_name_type;
	// 「発」
	private UILabel m_name_type_ten;
	
	// データ取得用マネージャ
	private ItemDataManager m_item_mgr;
	// 各アイテムの所持数
	private Dictionary<string, equipItemData>[] m_item_list;
	// 装備されている銃
	private string[] m_equip_gun_list;
	// リスト上で選択されているアイテム
	private equipItemData m_active_item = null;	
	// 生成するオブジェクトの親
	private GameObject m_parent = null;	
	// シーン
	private GameObject m_obj_scene;
	// リスト
	private sList[][] m_list = null;
	// リストを引っ張る
	private UIDraggablePanel m_drag_panel;
	// ドラッグしてるときに出る棒
	private UIScrollBar m_scroll;
	// アイテム用アトラス
	private UIAtlas m_atlas_gun;
	// アイテム用アトラス
	private UIAtlas m_atlas_item;
	// リストパネル
	private GameObject m_list_panel;
	/// <summary>
	/// Panel position captured at Initialize; ChangeList compares it with the current position to
	/// cancel any drag offset.
	/// </summary>
	private Vector3 m_list_panel_pos = Vector3.zero;
	
	/// <summary>
	/// リストアイテムのプレハブ
	/// </summary>
	public GameObject m_prefab = null;
	/// <summary>
	/// 「攻撃力」
	/// </summary>
	public string m_str_attack;
	/// <summary>
	/// 「速さ」
	/// </summary>
	public string m_str_speed;
	/// <summary>
	/// 「防御力」
	/// </summary>
	public string m_str_defence;
	/// <summary>
	/// 「×」
	/// </summary>
	public string m_str_kakeru;
	/// <summary>
	/// "耐久"
	/// </summary>
	private string m_str_dura = string.Empty;
	/// <summary>
	/// 「タイプ」の名前からなるsprite
	/// </summary>
	public string[] m_str_type = null;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		// Makes Initialize safe to call repeatedly; every lookup below runs only once.
		if( m_is_initialize ) {
			return;
		}
		
		m_is_initialize = true;

		// m_base is the root that SetActive toggles with all its children.
		m_base = GameObject.Find( "Equip2" );
		
		m_button_back = new sButton();
		m_button_back.obj = GameObject.Find( "Equip2_Panel/Btn_Back" );
		m_button_back.sprite = GameObject.Find( "Equip2_Panel/Btn_Back/Background" ).GetComponent("UISprite") as UISprite;
		
		m_button_equip = new sButton();
		m_button_equip.obj = GameObject.Find( "Equip2_Panel/Btn_Equip" );
		m_button_equip.sprite = GameObject.Find( "Equip2_Panel/Btn_Equip/Background" ).GetComponent("UISprite") as UISprite;
		
		m_button_out = new sButton();
		m_button_out.obj = GameObject.Find( "Equip2_Panel/Btn_Out" );
		m_button_out.sprite = GameObject.Find( "Equip2_Panel/Btn_Out/Background" ).GetComponent("UISprite") as UISprite;
		
		GameObject scene = GameObject.Find("System/Scene");
		
		// All three buttons send the same message name to System/Scene, so the receiver must tell
		// them apart from the sender object.
		UICommon.SetButtonMessage(m_button_back.obj, scene, "ClickButtonEquip");
		UICommon.SetButtonMessage(m_button_equip.obj, scene, "ClickButtonEquip");
		UICommon.SetButtonMessage(m_button_out.obj, scene, "ClickButtonEquip");
		
		// Title backgrounds are filled by fixed index, so index 0, 1, 2 must match eTitle GUN,
		// SWORD, GUARD.
		int bg_num = (int)eTitle.NUM;
		m_title_bg = new UISprite[bg_num];
		m_title_bg[0] = GameObject.Find("Equip2_Panel/BG/Title_Gun_BG").GetComponent("UISprite") as UISprite;
		m_title_bg[1] = GameObject.Find("Equip2_Panel/BG/Title_Sword_BG").GetComponent("UISprite") as UISprite;
		m_title_bg[2] = GameObject.Find("Equip2_Panel/BG/Title_Guard_BG").GetComponent("UISprite") as UISprite;
		
		m_name = GameObject.Find("Item_Show/Label_ItemName").GetComponent("UILabel") as UILabel;
		m_have = GameObject.Find("Item_Show/Have_Text/Label_Have").GetComponent("UILabel") as UILabel;
		m_image = GameObject.Find("Item_Show/ItemImage").GetComponent("UISprite") as UISprite;
		m_status = GameObject.Find("Item_Show/Item_status/st_num").GetComponent("UISprite") as UISprite;
		m_param = GameObject.Find("Item_Show/Sys_Font/Attack_Text").GetComponent("UILabel") as UILabel;
		m_dura = GameObject.Find("Item_Show/Sys_Font/Dura_Text").GetComponent("UILabel") as UILabel;
		m_reload = GameObject.Find("Item_Show/Sys_Font/Reload_Text").GetComponent("UILabel") as UILabel;
		m_bullet = GameObject.Find("Item_Show/Sys_Font/Tama_Text").GetComponent("UILabel") as UILabel;
		m_type = GameObject.Find("Item_Show/Sys_Font/Type_Text").GetComponent("UILabel") as UILabel;
		m_bar = GameObject.Find("Item_Show/Dura_Bar/Bar_Orange").GetComponent("UISprite") as UISprite;
		
		m_name_attack = GameObject.Find("Item_Show/Sys_Font/Name_Attack").GetComponent("UILabel") as UILabel;
		m_name_reload = GameObject.Find("Item_Show/Sys_Font/Name_Reload").GetComponent("UILabel") as UILabel;
		m_name_reload_ten = GameObject.Find("Item_Show/Sys_Font/Name_ReloadTen").GetComponent("UILabel") as UILabel;
		m_name_bullet = GameObject.Find("Item_Show/Sys_Font/Name_Tama").GetComponent("UILabel") as UILabel;
		m_name_bullet_ten = GameObject.Find("Item_Show/Sys_Font/Name_TamaTen").GetComponent("UILabel") as UILabel;
		m_name_type = GameObject.Find("Item_Show/Sys_Font/Name_Type").GetComponent("UILabel") as UILabel;
		m_name_type_ten = GameObject.Find("Item_Show/Sys_Font/Name_TypeTen").GetComponent("UILabel") as UILabel;
		
		// The bar's designed scale is kept so that SetBar always scales from the original width
		// rather than from the last value.
		m_scale = m_bar.transform.localScale;
		// The durability label's designed text is kept as a template; SetDura replaces its "100"
		// with the current value on each call.
		m_str_dura = m_dura.text;
		
		m_item_mgr = ItemDataManager.GetInstance();
		
		// Both arrays are sized by the category count (3); m_equip_gun_list is indexed by gun slot
		// 0-2, which the slot checks also bound by 3.
		m_item_list = new Dictionary<string, equipItemData>[bg_num];
		m_equip_gun_list = new string[bg_num];
		
		m_drag_panel = GameObject.Find("Equip2_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;
		m_scroll= GameObject.Find("Equip2_Panel/Scroll_Bar").GetComponent("UIScrollBar") as UIScrollBar;
		
		// List rows send their click message to this "Scene" object, which is looked up separately
		// from the "System/Scene" target of the buttons.
		m_obj_scene = GameObject.Find("Scene");
		m_parent = GameObject.Find("Equip2_List_Panel/ListGrid");
		
		// Gun icons and the other item icons are in separate atlases; SetImage and SetList pick
		// one by category.
		GameObject obj = Resources.Load("Common/2D/ItemIcon/Atlas/GunIcon01_Atls") as GameObject;
		m_atlas_gun = obj.GetComponent("UIAtlas") as UIAtlas;
		
		obj = Resources.Load("Common/2D/ItemIcon/Atlas/ItemIcon01_Atls") as GameObject;
		m_atlas_item = obj.GetComponent("UIAtlas") as UIAtlas;
		
		m_list_panel = GameObject.Find("Equip2_List_Panel");
		// Must be read before any drag moves the panel, since ChangeList uses it as the resting
		// reference.
		m_list_panel_pos = m_list_panel.transform.localPosition;
		
		// The screen starts hidden until a caller shows it through SetActive.
		SetActive(false);
	}
	
	//==============================================================================
	/// <summary>
	/// 表示切り替え
	/// </summary>
	//==============================================================================
	public void SetActive(bool i_active)
	{
		// Shows or hides the whole screen hierarchy under m_base, including every list row.
		m_base.SetActiveRecursively(i_active);
	}
	
	//==============================================================================
	/// <summary>
	/// アクティベート時の初期設定
	/// </summary>
	//==============================================================================
	public void Activate()
	{
		// Resets the three button backgrounds to their default sprite names, undoing any pressed
		// or swapped look left from earlier use.
		m_button_back.sprite.spriteName = "Btn_Back";
		m_button_equip.sprite.spriteName = "Btn_Equip";
		m_button_out.sprite.spriteName = "Btn_Out";
	}
	
	//==============================================================================
	/// <summary>
	/// カテゴリのタイトルBG
	/// </summary>
	/// <param name='i_bg'>
	/// i_bg.
	/// </param>
	//==============================================================================
	public void SetTitleBG(int i_bg)
	{
		// Enables only the background whose index equals i_bg; an out-of-range value disables all
		// three.
		for(int i=0;i<(int)eTitle.NUM;i++) {
			if( i == i_bg ) {
				m_title_bg[i].enabled = true;
			}
			else {
				m_title_bg[i].enabled = false;
			}
		}
		
		// Must be set before ChangeList, because ChangeList ends in ClickList, which reads
		// m_sel_category to pick the data source, the detail type and the icon atlas.
		m_sel_category = i_bg;
		SetActiveBg(i_bg);
		
		// Rebuilds the visible list for the new tab and auto-selects its first row.
		ChangeList(i_bg);
	}
	
	//==============================================================================
	/// <summary>
	/// チェンジ
	/// </summary>
	/// <param name='i_bg'>
	/// i_bg.
	/// </param>
	//==============================================================================
	private void SetActiveBg( int i_bg )
	{
		// Guns show the reload, bullet and type captions; the other two categories hide them and
		// only relabel the main parameter caption.
		if( i_bg == (int)eTitle.GUN ) {
			
			m_name_attack.text = m_str_attack;
			m_name_reload.enabled = true;
			m_name_reload_ten.enabled = true;
			m_name_bullet.enabled = true;
			m_name_bullet_ten.enabled = true;
			m_name_type.enabled = true;
			m_name_type_ten.enabled = true;
		}
		else if (i_bg == (int)eTitle.SWORD) {

			// Swords reuse the attack slot with the m_str_speed caption, while ClickList still
			// fills the value from m_attack_power.
			m_name_attack.text = m_str_speed;
			m_name_reload.enabled = false;
			m_name_reload_ten.enabled = false;
			m_name_bullet.enabled = false;
			m_name_bullet_ten.enabled = false;
			m_name_type.enabled = false;
			m_name_type_ten.enabled = false;
		}
		else if (i_bg == (int)eTitle.GUARD) {
			
			// Guards relabel the slot with the defence caption; ClickList fills it from
			// m_defense_power.
			m_name_attack.text = m_str_defence;
			m_name_reload.enabled = false;
			m_name_reload_ten.enabled = false;
			m_name_bullet.enabled = false;
			m_name_bullet_ten.enabled = false;
			m_name_type.enabled = false;
			m_name_type_ten.enabled = false;
		}
	}
	
	//==============================================================================
	/// <summary>
	/// アイテム名
	/// </summary>
	/// <param name='i_name'>
	/// i_name.
	/// </param>
	//==============================================================================
	public void SetItemName( string i_name )
	{
		m_name.text = i_name;
	}
	
	//==============================================================================
	/// <summary>
	/// 所持数
	/// </summary>
	/// <param name='i_num'>
	/// i_num.
	/// </param>
	//==============================================================================
	public void SetHave( int i_num )
	{
		// Negative means "no value" and blanks the label; 0 still shows, for example as the kakeru
		// mark followed by 0.
		if( i_num < 0 ) {
			
			m_have.text = string.Empty;
			return;
		}
		
		m_have.text = m_str_kakeru + i_num.ToString();
	}
	
	//==============================================================================
	/// <summary>
	/// アイテム画像
	/// </summary>
	/// <param name='i_image'>
	/// i_image.
	/// </param>
	//==============================================================================
	public void SetImage( string i_image )
	{
		// An empty name hides the image instead of assigning a missing sprite; the atlas is only
		// switched for a real name.
		if( i_image == string.Empty ) {
			m_image.enabled = false;
			return;
		}
		
		// カテゴリによってアトラスを切り替える
		if( m_sel_category == (int)eTitle.GUN ) {
			// The atlas depends on the current category, so SetImage gives the right icon only
			// after m_sel_category has been set for the tab being shown.
			m_image.atlas = m_atlas_gun;
		}
		else {
			m_image.atlas = m_atlas_item;
		}
		
		m_image.spriteName = i_image;
		m_image.enabled = true;
	}
	
	//==============================================================================
	/// <summary>
	/// 属性
	/// </summary>
	/// <param name='i_status'>
	/// i_status.
	/// </param>
	//==============================================================================
	public void SetStatus( string i_status )
	{
		// An empty status hides the status sprite; otherwise the string is used directly as the
		// sprite name.
		if( i_status == string.Empty ) {
			
			m_status.enabled = false;
			return;
		}
		
		m_status.spriteName = i_status;
		m_status.enabled = true;
	}
	
	//==============================================================================
	/// <summary>
	/// アイテムパラメータ（攻撃力、防御力）
	/// </summary>
	/// <param name='i_param'>
	/// i_param.
	/// </param>
	//==============================================================================
	public void SetParam( int i_param )
	{
		// Negative blanks the label; ClickList starts param at -1, so an item whose data lookup
		// fails shows nothing here.
		if( i_param < 0 ) {
			m_param.text = string.Empty;
		}
		else {
			m_param.text = i_param.ToString();
		}
	}
	
	//==============================================================================
	/// <summary>
	/// アイテムパラメータ（耐久）
	/// </summary>
	/// <param name='i_dura'>
	/// i_dura.
	/// </param>
	//==============================================================================
	public void SetDura( int i_dura )
	{
		// Negative blanks the label; ClickList always passes the bar ratio times 100 here, which
		// is never negative.
		if( i_dura < 0 ) {
			m_dura.text = string.Empty;
			return;
		}
		
		// Works on the stored template, not the current text, so repeated calls don't compound.
		// For example, a template of "100%" with i_dura 45 becomes "45%"; a template without "100"
		// is shown unchanged.
		m_dura.text = m_str_dura.Replace("100", i_dura.ToString());
	}
	
	//==============================================================================
	/// <summary>
	/// アイテムパラメータ（装填）
	/// </summary>
	/// <param name='i_num'>
	/// i_num.
	/// </param>
	//==============================================================================
	public void SetReload( int i_num )
	{
		// -1 hides the value; ClickList passes -1 for swords and guards.
		if( i_num < 0 ) {
			
			m_reload.text = string.Empty;
			return;
		}
		
		m_reload.text = i_num.ToString();
	}
	
	//==============================================================================
	/// <summary>
	/// アイテムパラメータ（弾数）
	/// </summary>
	/// <param name='i_num'>
	/// i_num.
	/// </param>
	//==============================================================================
	public void SetBullet( int i_num )
	{
		// -1 hides the value, as with reload.
		if( i_num < 0 ) {
			
			m_bullet.text = string.Empty;
			return;
		}
		
		m_bullet.text = i_num.ToString();
	}
	
	//==============================================================================
	/// <summary>
	/// アイテムパラメータ（種類）
	/// </summary>
	/// <param name='i_type'>
	/// i_type.
	/// </param>
	//==============================================================================
	public void SetType( int i_type )
	{
		// Any index outside m_str_type, including the -1 used for non-gun items, blanks the label
		// instead of throwing.
		if( i_type < 0 || m_str_type.Length <= i_type ) {
			
			m_type.text = string.Empty;
			return;
		}
		
		m_type.text = m_str_type[i_type];
	}
	
	//==============================================================================
	/// <summary>
	/// 耐久のバー
	/// </summary>
	/// <param name='i_scale'>
	/// i_scale.
	/// </param>
	//==============================================================================
	public void SetBar( float i_scale )
	{
		// Starts from the width saved in Initialize, so 0.5 on a bar whose original x scale is 200
		// gives 100 no matter what was shown before.
		Vector3 scale = m_scale;
		scale.x = scale.x*i_scale;
		
		m_bar.transform.localScale = scale;
	}
	
	//==============================================================================
	/// <summary>
	/// リスト削除
	/// </summary>
	//==============================================================================
	private void DeleteList()
	{
		// GetComponentsInChildren includes the grid itself, which is why its own name is skipped
		// below.
		Transform[] obj_trans = m_parent.GetComponentsInChildren<Transform>();
		
		foreach(Transform trans in obj_trans) {
			
			if( trans.name == m_parent.name ) {
				continue;
			}
			
			// Rows are only deactivated, not destroyed; they stay in m_list so ChangeList can show
			// them again.
			trans.gameObject.SetActiveRecursively(false);
		}
	}
	
	//==============================================================================
	/// <summary>
	/// カテゴリ選択時のリスト切り替え
	/// </summary>
	/// <param name='i_index'>
	/// i_index.
	/// </param>
	//==============================================================================
	private void ChangeList( int i_index )
	{
		// 表示しているリストを消す
		DeleteList();
		
		// 現在表示されている画面の位置を最上部に持ってくる
		Vector3 pos = m_list_panel_pos - m_list_panel.transform.localPosition;
		
		// pos is the original panel position minus the current one. For example, a panel dragged
		// from y 0 to y 120 gives -120; setting the grid's y to that cancels the drag, so the
		// first row lines up with the top again.
		Vector3 parent_pos = m_parent.transform.localPosition;
		parent_pos.y = pos.y;
		
		m_parent.transform.localPosition = parent_pos;
		
		// 所持がない場合
		if( m_item_list[i_index] == null ) {
			return;
		}
		
		int data_count = 0;			// すでにリスト上に生成した数
		int data_num = 0;			// 生成する必要のあるリスト数（所持数）
		
		// リストの表示
		data_num = m_item_list[i_index].Count;
		// Iterates over the item count, which is also the m_list array length for this category;
		// rows skipped by slot filtering leave null slots at the end.
		for( data_count=0; data_count<data_num; ++data_count ) {
			
			// 生成されていないものは無視
			if( m_list[i_index][data_count].obj == null ) {
				// Covers slots that SetList left empty because a gun couldn't go in the chosen
				// slot.
				continue;
			}
			
			// リストの表示
			m_list[i_index][data_count].obj.SetActiveRecursively(true);
		}
		
		// ドラッグ判定のオンオフ（_countはここでカウントアップされてリスト数なのでインデックスではない）
		if( data_count <= 5 ) {
			
			// After the loop data_count equals the dictionary count (data_num), so up to 5 items
			// fit without scrolling; dragging is turned off and the scroll bar is made invisible.
			SetDrag(false);
			m_scroll.alpha = 0f;
		}
		else {
			SetDrag(true);
			m_scroll.alpha = 1f;
		}
		
		// リストがないとき、アイテム情報の初期化を行わないとダメ
		if( 0 < data_num ) {
			
			// Auto-selects the first row so the detail panel matches the new tab; index 0 is
			// always the first row SetList created, if any.
			ClickList(m_list[i_index][0].obj);
		}
		else {
			// With an empty dictionary, the detail panel is reset and the active item is cleared.
			ClickList(null);
		}
	}
	
	//==============================================================================
	/// <summary>
	/// リストセット
	/// </summary>
	//==============================================================================
	public void SetList( int i_index, int i_slot )
	{
		// Needs SetItemList to have supplied this category first, otherwise m_item_list[i_index]
		// is null here.
		int num = m_item_list[i_index].Count;
		
		// With no items, m_list[i_index] is not allocated; ChangeList never indexes it, since its
		// own loop also runs zero times.
		if( num <= 0 ) {
			return;
		}
		
		int data_count = 0;
		UILabel label = null;
		UISprite sprite = null;
		
		// Sized for every owned item; with slot filtering fewer rows are made, and they fill the
		// array from index 0 with null slots left at the end.
		m_list[i_index] = new sList[num];
				
		Dictionary<string, equipItemData>.KeyCollection keys = m_item_list[i_index].Keys;
		foreach(string key in keys){
			
			equipItemData data =  m_item_list[i_index][key];
			
			// 指定スロットに登録できないものは生成しない
			if( i_index == 0 && 0<=i_slot && i_slot<3 && !IsEnableRegistGun(key, data.ItemCount, i_slot) ) {
				// Only applies to guns with a real slot 0-2; the SetList() overload passes -1, so
				// every owned gun gets a row there.
				continue;
			}
			
			// リスト生成
			m_list[i_index][data_count].obj = Object.Instantiate(m_prefab) as GameObject;					
			
			// 名前変更
			m_list[i_index][data_count].obj.name = "ListBtn" + i_index + data_count;
							
			// 位置変更
			Vector3 pos = m_list[i_index][data_count].obj.transform.localPosition;
			// Rows stack downward by LIST_HEIGHT per created row; the third row (data_count 2)
			// sits 122 below the prefab's own y.
			pos.y = pos.y - (LIST_HEIGHT * data_count);
			
			// 大きさ
			Vector3 scale = m_list[i_index][data_count].obj.transform.localScale;
			
			// 生成したオブジェクトに親を設定
			m_list[i_index][data_count].obj.transform.parent = m_parent.transform;
			// Position and scale are set again after reparenting, so the values taken from the
			// prefab are used as local values under the grid.
			m_list[i_index][data_count].obj.transform.localPosition = pos;
			m_list[i_index][data_count].obj.transform.localScale = scale;
			
			// 特定の項目を上から探すときに使用
			m_list[i_index][data_count].key = key;
			// Default durability entry; replaced below when a gun slot is given.
			m_list[i_index][data_count].index = 0;
			
			// 各アイテム
			ItemDataBase data_item = m_item_mgr.GetItemListEntity((int)data.ItemType, data.ItemId);
			
			// プレハブにクリックメッセージを付ける
			m_list[i_index][data_count].obj.AddComponent("UIButtonMessage");
					
			UIButtonMessage obj_message = m_list[i_index][data_count].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
			
			// Row clicks are sent as "ClickButtonList" to the "Scene" object; the receiver is
			// expected to pass the clicked object back into ClickList.
			obj_message.target = m_obj_scene;
			obj_message.functionName = "ClickButtonList";
			
			// 名前
			label = m_list[i_index][data_count].obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel;
			label.text = data_item.m_name;
			// 所持数
			label = m_list[i_index][data_count].obj.transform.Find("Label_price").GetComponent("UILabel") as UILabel;
			// Shows the full owned count, even when some copies of a gun are already in other
			// slots.
			label.text = m_str_kakeru + data.ItemCount;
			// 耐久バー
			sprite = m_list[i_index][data_count].obj.transform.Find("List_Dura_Bar/Bar_Gun1_orange").GetComponent("UISprite") as UISprite;
			int max_durability = data_item.m_durability;
			// Without a slot the first durability entry is shown.
			int cur_durability = data.Durability[0];
			
			// 銃の場合
			if( i_index == 0 && 0<=i_slot && i_slot<3 ) {
				
				// When the same gun is already in earlier slots, this picks the next entry of the
				// Durability array: with slots ["A","A",x] and i_slot 1 the index is 1.
				int index = GetEquipGunDurabilityIndex(i_slot, key);
				cur_durability = data.Durability[index];	// 指定されているスロットより前に同じ銃があればその分インデックスをずらす
				
				// Kept on the row so ClickList shows the same durability entry in the detail
				// panel.
				m_list[i_index][data_count].index = index;
			}
			
			// 最大値が0はおかしいけど、とりあえず表示するようにする
			if( 0 < max_durability ) {
				// Example: durability 30 of a maximum of 40 gives 0.75, which scales the row bar
				// to three quarters of its prefab width; the clamp keeps it in 0..1.
				float bar_scale = (float)cur_durability / (float)max_durability;
				
				if( bar_scale < 0f ) {
					bar_scale = 0f;
				}
				else if( 1f < bar_scale ) {
					bar_scale = 1f;
				}
				
				// Each row is a fresh instance, so scaling the prefab's width once here doesn't
				// compound.
				Vector3 temp_scale = sprite.transform.localScale;
				temp_scale.x = temp_scale.x*bar_scale;
				sprite.transform.localScale = temp_scale;
			}
			
			// NEWフラグ
			bool isNew = false;
			if( isNew == false ) {
				
				// Every sprite under the row's NEW badge is disabled.
				UISprite[] object_list = m_list[i_index][data_count].obj.transform.Find("ListBtn_NEW").GetComponentsInChildren<UISprite>();
				
				foreach(UISprite obj in object_list){
					obj.enabled = false;
				}
			}
			
			// アイコン
			sprite = m_list[i_index][data_count].obj.transform.Find("ListBtn_Icon/List_Icon").GetComponent("UISprite") as UISprite;
			// Guns use the gun atlas and the other categories use the item atlas, matching
			// SetImage.
			switch( (eTitle)i_index ) {
				case eTitle.GUN:
					sprite.atlas = m_atlas_gun;
					break;
				case eTitle.SWORD:
					sprite.atlas = m_atlas_item;
					break;
				case eTitle.GUARD:
					sprite.atlas = m_atlas_item;
					break;
			}
			sprite.spriteName = data_item.m_icon;
			
			// 属性
			sprite = m_list[i_index][data_count].obj.transform.Find("ListBtn_status/st_num").GetComponent("UISprite") as UISprite;
			// Rows without a status hide the status sprite, as SetStatus does in the detail panel.
			if( data_item.m_status == string.Empty ) {
				
				sprite.enabled = false;
			}
			else {
				
				sprite.enabled = true;
				sprite.spriteName = data_item.m_status;
			}
			
			// 選択中
			sprite = m_list[i_index][data_count].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
			// New rows start unselected; ClickList turns the selection sprite and frame on for the
			// clicked row only.
			sprite.enabled = false;
			
			// 選択枠
			sprite = m_list[i_index][data_count].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
			sprite.enabled = false;
			
			// 下記切り替え前には非表示しておく
			m_list[i_index][data_count].obj.SetActiveRecursively(false);
						
			// Only counts rows actually created, so filtered guns leave no gaps in row positions
			// or names.
			++data_count;
		}	// foreach
	}
	
	//==============================================================================
	/// <summary>
	/// リストはじめのセット（銃、鞘、盾を全部はじめに生成する）
	/// </summary>
	//==============================================================================
	public void SetList()
	{
		int bg_num = (int)eTitle.NUM;
		// Replaces the whole row table, then builds all three categories with no slot filter.
		m_list = new sList[bg_num][];	// リストのボタンをカテゴリ数分生成
		
		// カテゴリ数
		for( int index=0; index<bg_num; ++index ) {
			SetList(index, -1);
		}
	}
	
	//==============================================================================
	/// <summary>
	/// リストクリック
	/// </summary>
	/// <param name='i_obj'>
	/// イベントリスナをつけているオブジェクト（クリックされたオブジェクト）
	/// </param>
	//==============================================================================
	public bool ClickList( GameObject i_obj )
	{
		// NULL参照時はアイテム情報の初期化をおこなう
		if( i_obj == null ) {
			
			// Clears the selection, so GetActiveItem returns null afterwards.
			m_active_item = null;
			
			// Empty strings hide the image and status; the zeros still show "0"-style values for
			// count, parameter, durability and the other fields, and type 0 shows the first entry
			// of m_str_type if there is one, while the bar shrinks to zero width.
			SetItemShow(string.Empty, 0, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0f);
			
			return false;
		}
		
		// 選択枠のアニメーション
		Animation anim = i_obj.transform.Find("ListBtn_SelectFrame").animation;
		// Plays the selection frame animation on the clicked object before the rows are scanned.
		anim.Play();
		
		// 項目数
		int num = m_item_list[m_sel_category].Count;
		
		UISprite spr = null;
		
		// 各リストを調査
		string clickKey = string.Empty;
		int clickIndex = 0;
		
		// Looks at every row of the current category so that exactly the row matching the clicked
		// name is highlighted and all others are cleared.
		for( int index=0; index<num; ++index ) {
			
			// null参照なら
			if( m_list[m_sel_category][index].obj == null ) {
				continue;
			}
			
			bool active = false;
			
			// Rows are matched by object name, which SetList made from the category and row
			// number.
			if( m_list[m_sel_category][index].obj.name == i_obj.name ) {
				active = true;
				
				clickKey = m_list[m_sel_category][index].key;
				clickIndex = m_list[m_sel_category][index].index;
			}
			
			// 枠
			spr = m_list[m_sel_category][index].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
			spr.enabled = active;
			
			// 選択中
			spr = m_list[m_sel_category][index].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
			spr.enabled = active;
		}
		
		// clickKey stays empty if no row matched the clicked name.
		m_active_item = m_item_list[m_sel_category][clickKey];
		
		string item_name = string.Empty;
		string image = string.Empty;
		string status = string.Empty;
		// All detail values start at "not shown" (-1 or empty) and are only filled when the item's
		// data casts to the type for the current category.
		int param = -1;
		
		int reload = -1;	// -1パラメータがないときは表示しない
		int bullet = -1;	// -1パラメータがないときは表示しない
		int type = -1;		// -1パラメータがないときは表示しない
		float scale = 0f;
		
		if( m_sel_category == (int)eTitle.GUN ) {
			
			ItemDataGun item_data = m_item_mgr.GetItemListEntity((int)m_active_item.ItemType, m_active_item.ItemId) as ItemDataGun;
			
			if( item_data != null ) {
				
				item_name = item_data.m_name;
				image = item_data.m_icon;
				status = item_data.m_status;
				param = item_data.m_attack_power;
				reload = item_data.m_max_loaded_num;
				bullet = item_data.m_remained_num;
				type = item_data.m_type;
				
				// A maximum durability of 0 or less is shown as a full bar instead of being
				// divided by.
				if( item_data.m_durability <= 0 ) {
					scale = 1f;
				}
				else {
					// Uses the durability entry stored on the row, so a gun shown for a later slot
					// reports that copy's durability.
					scale = (float)m_active_item.Durability[clickIndex]/(float)item_data.m_durability;
					
					if( scale < 0f ) {
						scale = 0f;
					}
					else if( 1f < scale ) {
						scale = 1f;
					}
				}
			}
		}
		else if( m_sel_category == (int)eTitle.SWORD ) {
			
			ItemDataSwd item_data = m_item_mgr.GetItemListEntity((int)m_active_item.ItemType, m_active_item.ItemId) as ItemDataSwd;
			
			if( item_data != null ) {
				
				item_name = item_data.m_name;
				image = item_data.m_icon;
				status = item_data.m_status;
				param = item_data.m_attack_power;
				
				if( item_data.m_durability <= 0 ) {
					scale = 1f;
				}
				else {
					scale = (float)m_active_item.Durability[clickIndex]/(float)item_data.m_durability;
					
					if( scale < 0f ) {
						scale = 0f;
					}
					else if( 1f < scale ) {
						scale = 1f;
					}
				}
			}
		}
		else if( m_sel_category == (int)eTitle.GUARD ) {
			
			ItemDataGrd item_data = m_item_mgr.GetItemListEntity((int)m_active_item.ItemType, m_active_item.ItemId) as ItemDataGrd;
			
			if( item_data != null ) {
				
				item_name = item_data.m_name;
				image = item_data.m_icon;
				status = item_data.m_status;
				// Guards fill the parameter with defence; reload, bullet and type stay -1 and are
				// hidden.
				param = item_data.m_defense_power;
				
				if( item_data.m_durability <= 0 ) {
					scale = 1f;
				}
				else {
					scale = (float)m_active_item.Durability[clickIndex]/(float)item_data.m_durability;
					
					if( scale < 0f ) {
						scale = 0f;
					}
					else if( 1f < scale ) {
						scale = 1f;
					}
				}
			}
		}
		
		// The durability text gets the clamped ratio as a whole percent, truncated: 0.756 gives
		// 75.
		SetItemShow(item_name, m_active_item.ItemCount, image, status, param, (int)(scale*100f), reload, bullet, type, scale);
		
		// Returns false on every path; a caller can't learn from the result whether a row was
		// found.
		return false;
	}
	
	//==============================================================================
	/// <summary>
	/// アイテム情報の変更
	/// </summary>
	//==============================================================================
	private void SetItemShow( string i_name, int i_have, string i_image, string i_status, int i_param, int i_dura, int i_reload, int i_bullet, int i_type, float i_scale )
	{
		// 名前
		SetItemName( i_name );
		// 所持数
		SetHave( i_have );
		// 画像
		SetImage( i_image );
		// 属性
		SetStatus( i_status );
		// 攻撃力、防御力
		SetParam( i_param );
		// 耐久(パーセント)
		SetDura( i_dura );
		// 装填
		SetReload( i_reload );
		// 弾数
		SetBullet( i_bullet );
		// 種類
		SetType( i_type );
		
		
		// バー
		SetBar( i_scale );
	}
	
	//==============================================================================
	/// <summary>
	/// リストのドラギング切り替え
	/// </summary>
	//==============================================================================
	public void SetDrag(bool i_valid)
	{
		// Turning off the draggable panel component stops the list from being dragged.
		m_drag_panel.enabled = (i_valid == true)? true:false;
	}
	
	//==============================================================================
	/// <summary>
	/// パネルで選択されているアイテムのデータを返す
	/// </summary>
	/// <returns>
	/// The active item.
	/// </returns>
	//==============================================================================
	public equipItemData GetActiveItem()
	{
		// Null before any row is selected, and after an empty list or ClickList(null).
		return m_active_item;
	}
	
	//==============================================================================
	/// <summary>
	/// パネルのアイテムリストを設定する
	/// </summary>
	/// <param name='i_index'>
	/// 銃、鞘、盾.
	/// </param>
	/// <param name='i_data'>
	/// DBから持ってきたデータ
	/// </param>
	//==============================================================================
	public void SetItemList(int i_index, Dictionary<string, equipItemData> i_data) {
		
		// Out-of-range categories are ignored; null is stored as given and makes ChangeList show
		// nothing for that tab.
		if (i_index < 0 || (int)eTitle.NUM <= i_index) {
			return;
		}
		
		// The dictionary is kept by reference; SetList and ClickList read it later by key.
		m_item_list[i_index] = i_data;
	}
	
	//==============================================================================
	/// <summary>
	/// 銃のデバッグ用アイテムリストを設定する
	/// </summary>
	//==============================================================================
	private void DebugCreateListGun() {
		
		Dictionary<string, equipItemData> data = new Dictionary<string, equipItemData>();
		
		int num = 8;
		for(int index=0; index<num; ++index) {
			equipItemData listData = new equipItemData();
			listData.ItemType = (uint)0;
			listData.ItemId = "GUN0000" + index;
			if( 4 <= index ) {
				listData.ItemId = "GUN1000" + (index-4).ToString();
			}
			listData.ItemCount = (ushort)(index+1);
			listData.DurabilityCount = 1;
			listData.Durability = new ushort[1]{(ushort)((index+1)*10)};
			
			data.Add( listData.ItemId, listData );
		}
		
		m_item_list[0] = data;
	}
	
	//==============================================================================
	/// <summary>
	/// 鞘のデバッグ用アイテムリストを設定する
	/// </summary>
	//==============================================================================
	private void DebugCreateListSword() {
		
		Dictionary<string, equipItemData> data = new Dictionary<string, equipItemData>();
		
		int num = 4;
		for(int index=0; index<num; ++index) {
			equipItemData listData = new equipItemData();
			listData.ItemType = (uint)1;
			listData.ItemId = "SWD0000" + index;
			listData.ItemCount = (ushort)(index+1);
			listData.DurabilityCount = 1;
			listData.Durability = new ushort[1]{(ushort)((index+1)*10)};
			
			
			data.Add( listData.ItemId, listData );
		}
		
		m_item_list[1] = data;
	}
	
	//==============================================================================
	/// <summary>
	/// 盾のデバッグ用アイテムリストを設定する
	/// </summary>
	//==============================================================================
	private void DebugCreateListGuard() {
		
		Dictionary<string, equipItemData> data = new Dictionary<string, equipItemData>();
		
		int num = 3;
		for(int index=0; index<num; ++index) {
			equipItemData listData = new equipItemData();
			listData.ItemType = (uint)2;
			listData.ItemId = "GRD" + index + "0000";
			listData.ItemCount = (ushort)(index+1);
			listData.DurabilityCount = 1;
			listData.Durability = new ushort[1]{(ushort)((index+1)*10)};
			
			data.Add( listData.ItemId, listData );
		}
		
		m_item_list[2] = data;
	}
	
	//==============================================================================
	/// <summary>
	/// 装備している銃を設定する
	/// </summary>
	/// <param name='i_slot'>
	/// What slot.
	/// </param>
	/// <param name='i_id'>
	/// I_id.
	/// </param>
	//==============================================================================
	public void SetEquipGun(int i_slot, string i_id) {
		
		// Only slots 0-2 exist; other values are ignored.
		if( i_slot < 0 || 3 <= i_slot ) {
			return;
		}
		
		// Should be set before SetList(index, slot) for guns, since the row filtering and
		// durability index read this array.
		m_equip_gun_list[i_slot] = i_id;
	}
	
	//==============================================================================
	/// <summary>
	/// 選択されているスロット以外での使用数を取得
	/// 例
	/// 装備できる数が３、そして取得されるスロットが１（二番目であると判断）なら
	/// スロット０と２に同じ銃が何個重複しているかを調べる
	/// </summary>
	/// <returns>
	/// The equip gun number.
	/// </returns>
	/// <param name='i_slot'>
	/// I_slot.
	/// </param>
	/// <param name='i_id'>
	/// I_id.
	/// </param>
	//==============================================================================
	private int GetEquipGunNum(int i_slot, string i_id) {
		
		// Returns -1 for an invalid slot; callers only reach it with slots 0-2.
		if( i_slot < 0 || 3 <= i_slot ) {
			return -1;	// おかしい値返すけど・・・
		}
		
		int ret = 0;
		// Counts the other two slots holding the same id: with slots ["A","A","A"] and i_slot 2
		// the result is 2.
		for(int index=0; index<3; ++index) {
			
			if( index == i_slot ) {
				continue;
			}
			
			if( m_equip_gun_list[index] == i_id ) {
				++ret;
			}
		}
		
		return ret;
	}
	
	//==============================================================================
	/// <summary>
	/// 選択されているスロットの耐久値インデックス取得
	/// つまり、スロット１（二番目）が選択されていて、１番目に装備している銃が同じ場合、
	/// インデックスは１になる
	/// </summary>
	/// <returns>
	/// The equip gun durability index.
	/// </returns>
	/// <param name='i_slot'>
	/// I_slot.
	/// </param>
	/// <param name='i_id'>
	/// I_id.
	/// </param>
	//==============================================================================
	private int GetEquipGunDurabilityIndex(int i_slot, string i_id) {
		
		// Same slot guard as GetEquipGunNum.
		if( i_slot < 0 || 3 <= i_slot ) {
			return -1;	// おかしい値返すけど・・・
		}
		
		int ret = 0;
		// Counts only slots before i_slot, so the first slot holding a gun uses Durability[0], the
		// second uses [1], and so on.
		for(int index=0; index<i_slot; ++index) {
			
			if( m_equip_gun_list[index] == i_id ) {
				++ret;
			}
		}
		
		return ret;
	}
	
	//==============================================================================
	/// <summary>
	/// アイテムリストに同じ銃が重複して表示している分、削除する
	/// </summary>
	/// <returns>
	/// true:登録可能（登録済み数 < 所持数）
	/// </returns>
	//==============================================================================
	private bool IsEnableRegistGun(string i_id, int i_num, int i_slot) {
		int count = GetEquipGunNum(i_slot,  i_id);
		// A gun gets a row only if more copies are owned than are equipped in the other slots:
		// owning 2 with both other slots holding it gives 2 - 2 = 0, so no row.
		return (i_num-count > 0);
	}
	
	//==============================================================================
	/// <summary>
	/// ボタンの当たり判定の切り替え
	/// </summary>
	//==============================================================================
	public void SetButtonCollision(bool i_valid) {
						
		// Toggles hit detection on all three buttons together, through UICommon.
		UICommon.ButtonControlCollision(m_button_back.obj, i_valid);
		UICommon.ButtonControlCollision(m_button_equip.obj, i_valid);
		UICommon.ButtonControlCollision(m_button_out.obj, i_valid);
	}
	
	/// <summary>
	/// Toggles hit detection on the "out" button alone.
	/// </summary>
	public void SetOutButtonCollision(bool i_valid) {
		UICommon.ButtonControlCollision(m_button_out.obj, i_valid);
	}
	/// <summary>
	/// Tints the "out" button background; does nothing if the sprite was never bound.
	/// </summary>
	public void SetOutButtonColor(Color i_color) {
		if(m_button_out.sprite == null) {
			return;
		}
		m_button_out.sprite.color = i_color;
	}
	/// <summary>
	/// Toggles hit detection on the back button alone.
	/// </summary>
	public void SetBackButtonCollision(bool i_valid) {
		UICommon.ButtonControlCollision(m_button_back.obj, i_valid);
	}
	/// <summary>
	/// Tints the back button background, with the same null guard as SetOutButtonColor.
	/// </summary>
	public void SetBackButtonColor(Color i_color) {
		if(m_button_back.sprite == null) {
			return;
		}
		m_button_back.sprite.color = i_color;
	}
}
