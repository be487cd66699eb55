/*
 * Drives the treasure box screen: Initialize binds the back and sell buttons and the list panel,
 * and the box and key counts come from one of three sources. Members outside the tutorial get them
 * from two server requests, guests from stored guest data, and the tutorial from a fixed one-box
 * list. The calls run in order: Initialize, then StartTreasureData, then UpdateMain each frame
 * until IsTreasureDataEnd is true, then UpdateTreasureDataList to rebuild the rows of box buttons.
 * Loading switches off colliders and dragging, and turning them back on is left to the caller
 * through SetBtnCollisionFlag and SetForceDragDisable. Selection, sell mode and the tier of a
 * selected slot all rest on m_sel_list_id and on list order: gold, then silver, then bronze.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UITreasure : MonoBehaviour
{
    /// <summary>
    /// Cap on the total box count in SetTreasureData: any total of 100 or more becomes 100, so at
    /// most 100 slots in 20 rows are built.
    /// </summary>
    private const int TMP_MAX_TREASURE_NUM = 100;
	/// <summary>
	/// Slots per horizontal row; the row count is rounded up, so 12 boxes need 3 rows holding 5, 5
	/// and 2.
	/// </summary>
	public const int LIST_HORI_TREASURE_NUM = 5;
	/// <summary>
	/// Slot count at which the list becomes draggable and the scroll bar shows: with 20 boxes the
	/// panel stays fixed, with 21 it scrolls.
	/// </summary>
	private const int m_dragable_btn_num = 21;

	private bool m_is_initialize = false;
	private GameObject m_button_back = null;
	private Collider m_button_back_col = null;
	private GameObject m_button_sell = null;
	private Collider m_button_sell_col = null;
	private UISprite m_button_sell_sp_normal = null;
	private UISprite m_button_sell_sp_sel = null;
	/// <summary>
	/// Toggled by ClickSellButton; exactly one of the two sell sprites below is enabled to mirror
	/// it.
	/// </summary>
	private bool m_b_sell_mode = false;
	/// <summary>
	/// One entry per displayed box, in gold, silver, bronze order; null when there are no boxes,
	/// otherwise as long as treasure_num after each rebuild.
	/// </summary>
	private sList[] m_list = null;
	/// <summary>
	/// Index into m_list of the highlighted slot, or -1 for none; reset to -1 when sell mode
	/// toggles and on every list rebuild.
	/// </summary>
	private int m_sel_list_id = -1;
	/// <summary>
	/// Row objects, reused across rebuilds; rows beyond the new row count are destroyed.
	/// </summary>
	private GameObject[] m_grid_hori_list = null;
	private GameObject m_list_grid_hori_prefab = null;

	private GameObject m_obj_scene = null;

    private GameObject m_parent = null;
	private UIDraggablePanel m_drag_panel = null;
	/// <summary>
	/// Records whether the last rebuild found enough slots to drag; SetForceDragDisable falls back
	/// to this value when the force flag is cleared.
	/// </summary>
	private bool m_b_drag = true;
	private UIScrollBar m_scroll = null;
	private bool m_b_force_drag_disabled = false;
	private GameObject m_list_panel = null;
	/// <summary>
	/// Panel position at Initialize; UpdateTreasureDataList measures the panel's drift from it to
	/// re-align the grid.
	/// </summary>
	private Vector3 m_list_panel_pos = Vector3.zero;

	private string m_bronze_box_sprite_name;
	private string m_bronze_box_sel_sprite_name;
	private string m_silver_box_sprite_name;
	private string m_silver_box_sel_sprite_name;
	private string m_gold_box_sprite_name;
	private string m_gold_box_sel_sprite_name;

	/// <summary>
	/// Template for the count label; the [num] and [max] placeholders are replaced by the total and
	/// the stock limit.
	/// </summary>
	public string m_treasure_num_text_base;
	private UILabel m_gold_key_num_text_label;
	private UILabel m_silver_key_num_text_label;
	private UILabel m_bronze_key_num_text_label;
	private UILabel m_treasure_num_text_label;
	private Color m_treasure_num_ori_color;
	/// <summary>
	/// Used instead of the label's original color while the total exceeds the stock limit.
	/// </summary>
	public Color m_treasure_num_over_color;

	private eStatus m_status = eStatus.NONE;
    

	/// <summary>
	/// Set once fetching finishes, whether it succeeded or failed.
	/// </summary>
	private bool m_b_treasure_data_end = false;

	private getItemList m_api_get_treasure = null;
	private getTreasureBoxCount m_api_max_treasure = null;

    private bool m_is_tutorial = false;

	private enum eStatus {
		NONE = 0,
		TREASURE_DATA,//宝箱データ取得
		NUM,
	};

	/// <summary>
	/// Handles for one slot: the button object, its index, the normal and highlighted sprites (one
	/// of which is enabled at a time), and its collider.
	/// </summary>
	private struct sList {
		public GameObject obj;
		public int data_id;
		public UISprite normal;
		public UISprite sel;
		public Collider col;
	};

	/// <summary>
	/// Counts merged from item data: keys and boxes per tier, the capped total, and the box limit.
	/// </summary>
	public struct sTmpTreasureData {
		public int key_gold_num;
		public int key_silver_num;
		public int key_bronze_num;
        public int treasure_num;
		public int treasure_gold_num;
		public int treasure_silver_num;
		public int treasure_bronze_num;
		public int stock_max;
	};

	private sTmpTreasureData m_treasure_data;
	//-- Method --//
	public void Initialize()
	{
        // Repeated calls return at once, so the API objects and scene handles are set up only
        // once.
        if (m_is_initialize) {
            return;
        }
		m_api_get_treasure = new getItemList();
		m_api_max_treasure = new getTreasureBoxCount();
        m_is_initialize = true;

		m_obj_scene = GameObject.Find("Scene");

		//ボタンをハンドルする
		m_button_back = GameObject.Find("Btn_Back");
		if ( m_button_back != null )
		{
			UIButtonMessage button_message = m_button_back.GetComponent("UIButtonMessage") as UIButtonMessage;
			if( button_message != null)
			{
				// Only a button message that has no target, or targets itself, is redirected to
				// the Scene object's ClickButton; a target set elsewhere is kept.
				if ( button_message.target == null || button_message.target == m_button_back)
				{//未設定だったらここで設定する
				 //戻るのSendMessage先等を設定する
					button_message.target = m_obj_scene;
					button_message.functionName = "ClickButton";
				}
			}
			m_button_back_col = m_button_back.GetComponentInChildren<UnityEngine.Collider>();
		}
		m_button_sell = GameObject.Find("Btn_Sale");
		if ( m_button_sell != null )
		{
			UIButtonMessage button_message = m_button_sell.GetComponent("UIButtonMessage") as UIButtonMessage;
			if( button_message != null)
			{
				if ( button_message.target == null || button_message.target == m_button_sell)
				{//未設定だったらここで設定する
					//選択ボタンのSendMessage先等を設定する
					button_message.target = m_obj_scene;
					button_message.functionName = "ClickButton";
				}
			}
			m_button_sell_col = m_button_sell.GetComponentInChildren<UnityEngine.Collider>();
			// These child sprites show the sell button's off and on states; SetSellMode enables
			// one and disables the other.
			GameObject obj = GameObject.Find("Btn_Sale/Sale");
			if( obj != null){
				m_button_sell_sp_normal = obj.GetComponent<UISprite>();
			}
			obj = GameObject.Find("Btn_Sale/Sele_Sel");
			if( obj != null){
				m_button_sell_sp_sel = obj.GetComponent<UISprite>();
			}
		}

		//ドラッグパネルを探しておく
		m_drag_panel = GameObject.Find("Tre_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;
		//スクロールバーも探す
		GameObject scroll_obj = GameObject.Find("Tre_Panel/Scroll_Bar");
		if( scroll_obj != null){
			m_scroll = scroll_obj.GetComponent("UIScrollBar") as UIScrollBar;
		}

        m_parent = GameObject.Find("Tre_List_Panel/ListGrid_Ver");
		m_list_panel = GameObject.Find("Tre_List_Panel");
		// Stored before any drag so later rebuilds can measure how far the panel has moved.
		m_list_panel_pos = m_list_panel.transform.localPosition;

		//リストのプレハブを手動登録する
		if( m_list_grid_hori_prefab == null ){
			// Loaded only once, then reused as the template for every new row.
			m_list_grid_hori_prefab = Resources.Load("SubMenu/2D/Shop/Layout/Treasure_tree/ListGrid_Hori") as GameObject;
		}
		//非表示に
		GameObject list_obj = GameObject.Find("Tre_List_Panel/ListGrid_Ver/ListGrid_Hori");
		if( list_obj != null){
			// The row placed in the scene is hidden; rows are instantiated from the loaded prefab
			// instead.
			list_obj.SetActiveRecursively(false);
		}

		//宝箱の状態によって表示を切り替えるスプライト名
		m_bronze_box_sprite_name = "Item004";
		m_bronze_box_sel_sprite_name = "Item_TreBronze_ov";
		m_silver_box_sprite_name = "Item003";
		m_silver_box_sel_sprite_name = "Item_TreSilver_ov";
		m_gold_box_sprite_name = "Item002";
		m_gold_box_sel_sprite_name = "Item_TreGold_ov";
		//鍵の数値をテキストで表示するやつのハンドル
		m_gold_key_num_text_label = GameObject.Find("Tre_Panel/Key_Show/Sys_Font/Gold_Num").GetComponent("UILabel") as UILabel;
		m_silver_key_num_text_label = GameObject.Find("Tre_Panel/Key_Show/Sys_Font/Silver_Num").GetComponent("UILabel") as UILabel;
		m_bronze_key_num_text_label = GameObject.Find("Tre_Panel/Key_Show/Sys_Font/Bronze_Num").GetComponent("UILabel") as UILabel;
		//宝箱の総数・限界値表示テキストのハンドル
		m_treasure_num_text_label = GameObject.Find("Tre_Num").GetComponent("UILabel") as UILabel;
		if( m_treasure_num_text_label != null){
			m_treasure_num_ori_color = m_treasure_num_text_label.color;
		}

        // チュートリアルかどうか判定
        var score_manager = ScoreManager.GetInstance();
        // The tutorial state means neither server request is sent and a fixed one-box list is
        // shown instead.
        m_is_tutorial = ( score_manager.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Battle1) ? true : false;

		// Buttons start unclickable with sell mode off; m_list is still null here, so only the
		// back and sell colliders change.
		SetBtnCollisionFlag (false);
		SetSellMode (false);

        var item_data_manager = ItemDataManager.GetInstance();
        ItemDataBase data = null;
        UILabel label = null;

        // Each key label's [key_name] placeholder gets the name of the item whose id
        // SetTreasureData reads as that key's count; a missing label or item leaves the text as it
        // is.
        label = GameObject.Find("Tre_Anchor/Tre_Panel/Key_Show/Sys_Font/Bronze_Key")
            .GetComponent("UILabel") as UILabel;
        data = item_data_manager.GetItemListEntity(
            (int)ItemDataManager.EItemDataTable.eITM, "ITM00004");
        if (label != null && data != null)
        {
            label.text = label.text.Replace("[key_name]", data.m_name);
        }
        label = GameObject.Find("Tre_Anchor/Tre_Panel/Key_Show/Sys_Font/Silver_Key")
       .GetComponent("UILabel") as UILabel;
        data = item_data_manager.GetItemListEntity(
            (int)ItemDataManager.EItemDataTable.eITM, "ITM00003");
        if (label != null && data != null)
        {
            label.text = label.text.Replace("[key_name]", data.m_name);
        }
        label = GameObject.Find("Tre_Anchor/Tre_Panel/Key_Show/Sys_Font/Gold_Key")
       .GetComponent("UILabel") as UILabel;
        data = item_data_manager.GetItemListEntity(
            (int)ItemDataManager.EItemDataTable.eITM, "ITM00002");
        if (label != null && data != null)
        {
            label.text = label.text.Replace("[key_name]", data.m_name);
        }
    }

	/// <summary>
	/// Switches the back, sell and every slot collider; the slot loop runs only once a list exists.
	/// </summary>
	public void SetBtnCollisionFlag(bool i_b_enable)
	{
        if (m_button_back_col != null)
        {
            m_button_back_col.enabled = i_b_enable;
        }
        if (m_button_sell_col != null)
        {
            m_button_sell_col.enabled = i_b_enable;
        }
        if (m_list != null)
        {
            for (int i = 0; i < m_list.Length; i++)
            {
                if (m_list[i].col != null)
                {
                    m_list[i].col.enabled = i_b_enable;
                }
            }
        }
	}
	/// <summary>
	/// Same as SetBtnCollisionFlag but leaves the slot colliders alone, so the list can stay
	/// clickable.
	/// </summary>
	public void SetNonTreasureBtnCollisionFlag(bool i_b_enable)
	{
		if( m_button_back_col != null ){
			m_button_back_col.enabled = i_b_enable;
		}
		if( m_button_sell_col != null ){
			m_button_sell_col.enabled = i_b_enable;
		}
	}
	/// <summary>
	/// Forcing wins over list length: while set, the panel stays off; once cleared, dragging
	/// returns only if the last rebuild found at least 21 slots.
	/// </summary>
	public void SetForceDragDisable(bool i_b_force_disable)
	{
		m_b_force_drag_disabled = i_b_force_disable;
		if (m_b_force_drag_disabled) {
			m_drag_panel.enabled = false;
		}
		else {
			m_drag_panel.enabled = m_b_drag;
		}
	}

	/// <summary>
	/// Returns false for any object other than the sell button so the caller can try other
	/// handlers; otherwise it flips sell mode, clears any highlight and returns true.
	/// </summary>
	public bool ClickSellButton(GameObject i_obj)
	{
		if( i_obj != m_button_sell ){
			return false;
		}

		//選択状態のトグル状態を反転
		SetSellMode (!m_b_sell_mode);

		//リストの選択解除表示をしてもらう
		if( m_sel_list_id >= 0 && m_sel_list_id < m_list.Length){
			// Put the highlighted slot back to its normal sprite before the selection is cleared.
			m_list[m_sel_list_id].normal.enabled = true;
			m_list[m_sel_list_id].sel.enabled = false;
		}
		m_sel_list_id = -1;
		return true;
	}

	private void SetSellMode(bool i_b_flag)
	{
		m_b_sell_mode = i_b_flag;
		m_button_sell_sp_normal.enabled = !m_b_sell_mode;
		m_button_sell_sp_sel.enabled = m_b_sell_mode;
	}

	public bool GetSellMode()
	{
		return m_b_sell_mode;
	}

	/// <summary>
	/// Looks up the slot whose object is i_obj. Returns false when the object is not a slot or a
	/// new slot was just highlighted, and true only when the highlighted slot is clicked again:
	/// clicking slot 3 twice gives false, then true.
	/// </summary>
	public bool ClickList(GameObject i_obj){
		int find_num = -1;
		if( m_list == null){
			return false;
		}
		for( int i=0; i<m_list.Length; i++ ){
			if( i_obj == m_list[i].obj ){
				find_num = i;
				break;
			}
		}
		if( find_num < 0 ){
			return false;
		}
		if( find_num == m_sel_list_id ){
			return true;
		}
		//前の表示を戻す
		if( m_sel_list_id >= 0 ){
			m_list[m_sel_list_id].normal.enabled = true;
			m_list[m_sel_list_id].sel.enabled = false;
		}
		m_list[find_num].normal.enabled = false;
		m_list[find_num].sel.enabled = true;
		m_sel_list_id = find_num;
		return false;
	}

	/// <summary>
	/// Returns -1 when nothing is selected; otherwise the tier follows from the index alone,
	/// because slots are laid out gold, silver, bronze.
	/// </summary>
	public int GetSelectTreasureBoxType()
	{
		if(m_sel_list_id < 0 || m_list.Length <= m_sel_list_id ){
			return -1;
		}
		// With 2 gold, 3 silver and 4 bronze boxes, indices 0-1 are gold, 2-4 silver and 5-8
		// bronze.
		if(m_sel_list_id < m_treasure_data.treasure_gold_num){
			return (int)TreasureBoxManager.eBoxType.GOLD;
		}
		if(m_sel_list_id < (m_treasure_data.treasure_gold_num+m_treasure_data.treasure_silver_num)){
			return (int)TreasureBoxManager.eBoxType.SILVER;
		}
		return (int)TreasureBoxManager.eBoxType.BRONZE;
	}

	//更新関数
	public void UpdateMain()
	{
		// Only TREASURE_DATA does any work; StartTreasureData enters it and UpdateTreasureData
		// leaves it.
		switch( m_status ){
		case eStatus.NONE:
			break;
		case eStatus.TREASURE_DATA:
			UpdateTreasureData();
			break;
		default:
			break;
		}
	}
	//宝箱データを取得し始める
    public void StartTreasureData(string i_id)
    {
        m_b_treasure_data_end = false;
        // Members outside the tutorial send both requests, the item list and the box limit, for
        // i_id; guests and the tutorial skip the network, and the next update fills the data at
        // once.
        if (!m_is_tutorial && GameDataManager.GetInstance().MembershipFlag)
        {
            m_api_get_treasure.request(i_id);
            getTreasureBoxCount.requestData request_param;
            request_param.userId = i_id;
            m_api_max_treasure.request(request_param);
        }
        //更新の開始
        m_status = eStatus.TREASURE_DATA;
        //宝箱データ取得中は、処理中断
        SetBtnCollisionFlag(false);
        // Blocks dragging until the caller lifts it, whatever the list length.
        SetForceDragDisable(true);
    }

	//宝箱データ取得の更新
	protected void UpdateTreasureData()
	{
		bool b_get = false;
		// For members outside the tutorial, waits until both requests are complete; if either
		// failed, the fetch ends with the end flag set and the stored counts left as they were.
		if (GameDataManager.GetInstance ().MembershipFlag && !m_is_tutorial)
        {
			if( m_api_get_treasure.isComplete() == true &&
                m_api_max_treasure.isComplete() == true){
				bool b_err_get = m_api_get_treasure.isError();
				int errCode_get = m_api_get_treasure.GetErrorCode;
                bool b_err_max = m_api_max_treasure.isError();
                int errCode_max = m_api_max_treasure.GetErrorCode;
                if (b_err_get || b_err_max)
                {
                    CustomDebug.Log("[ERROR] UpdateTreasureData : " + b_err_get + " " + errCode_get + " " +
                        b_err_max + " " + errCode_max);
					m_status = eStatus.NONE;
					m_b_treasure_data_end = true;
					return;
				}
				b_get = true;
			}
		}
        else {
            b_get = true;
        }
		if( b_get == true )
        {
            List<itemData> data;
            // Default limit, kept for guests and the tutorial; only members read it from the limit
            // response.
            uint max_treasure = 20;

            if (!m_is_tutorial)
            {
                if (GameDataManager.GetInstance().MembershipFlag)
                {
                    data = m_api_get_treasure.getResponse();
                    var max_response = m_api_max_treasure.getResponse();
                    max_treasure = max_response.treasureMax;
                }
                else
                {
                    data = GuestUserDataManager.GetInstance().Data.item_data;
                }
            }
            else
            {
                // The tutorial list holds one item whose id SetTreasureData counts as a bronze
                // box, so one bronze slot appears.
                data = new List<itemData>();
                itemData item = new itemData();
                item.UniqueId = string.Empty;
                item.ItemType = (uint)ItemDataManager.EItemDataTable.eITM;
                item.ItemId = "BOX00000";
                item.ItemCount = 1;
                data.Add(item);
            }

			// Only the counts are stored here; the visible list changes when the caller runs
			// UpdateTreasureDataList.
			SetTreasureData (data, max_treasure);
			m_status = eStatus.NONE;
			m_b_treasure_data_end = true;
		}
	}
	//宝箱データ取得が完了したかの確認関数
	public bool IsTreasureDataEnd()
	{
		// True after both success and failure; IsTreasureDataError tells the two apart.
		return m_b_treasure_data_end;
	}
	//宝箱データ取得のエラー状況確認
	public bool IsTreasureDataError()
	{
        // The error check covers both requests; the code and message getters reflect the item list request only.
        if (GameDataManager.GetInstance().MembershipFlag && !m_is_tutorial &&
            m_api_get_treasure.isComplete() == true)
        {
			// The limit request counts as failed only once it has completed as well.
			return m_api_get_treasure.isError () ||
				(m_api_max_treasure.isComplete() == true && m_api_max_treasure.isError());
		}
		return false;
	}
	public int GetTreasureDataErrorCode()
	{
        // Returns 0 when no request was sent or the item list request has not completed.
        if (GameDataManager.GetInstance().MembershipFlag && !m_is_tutorial &&
            m_api_get_treasure.isComplete() == true)
        {
			return m_api_get_treasure.GetErrorCode;
		}
		return 0;
	}
	public String GetTreasureDataErrorMessage()
	{
        if (GameDataManager.GetInstance().MembershipFlag && !m_is_tutorial &&
            m_api_get_treasure.isComplete() == true)
        {
			return m_api_get_treasure.GetErrorMessage;
		}
		return string.Empty;
	}

	/// <summary>
	/// Openable only when the selected box's tier has at least one key, using the local counts
	/// changed by AddBronzeKey, SetBronzeKey and the debug open.
	/// </summary>
	public bool IsSelectTreasureBoxOpenable()
	{
		if ( m_sel_list_id < 0 ) {
			return false;
		}
		bool ret = false;
		switch(GetSelectTreasureBoxType ())
		{
		case (int)TreasureBoxManager.eBoxType.BRONZE:
			if( m_treasure_data.key_bronze_num > 0){
				ret = true;
			}
			break;
		case (int)TreasureBoxManager.eBoxType.SILVER:
			if( m_treasure_data.key_silver_num > 0){
				ret = true;
			}
			break;
		case (int)TreasureBoxManager.eBoxType.GOLD:
			if( m_treasure_data.key_gold_num > 0){
				ret = true;
			}
			break;
		}
		return ret;
	}

	//宝箱リストの再生成
	public void UpdateTreasureDataList()
	{
		//--DragPanelの位置移動
		Vector3 c_pos = m_list_panel_pos - m_list_panel.transform.localPosition;
		// The grid moves by the opposite of the panel's drift: an initial panel y of 0 and a
		// current y of 150 put the grid at y -150, undoing the scroll offset.
		Vector3 c_pos2 = m_parent.transform.localPosition;
		c_pos2.y = c_pos.y;
		m_parent.transform.localPosition = c_pos2;

		//--行子要素の消すか作るか判断する処理
		sList[] old_list = m_list;
		GameObject[] old_grid_hori = m_grid_hori_list;
		int old_list_num = 0;
		int old_grid_hori_num = 0;
		if( m_list != null ){
				old_list_num = m_list.Length;
		}
		if( m_grid_hori_list != null ){
				old_grid_hori_num = m_grid_hori_list.Length;
		}

		int new_list_num = m_treasure_data.treasure_num;
		int hori_id_num = 0;
		UIDragPanelContents[] hori_childs = null;

		int new_grid_hori_num = 0;
		// For 11 boxes: 11 / 5 = 2, and 2 * 5 < 11, so a third row is added.
		new_grid_hori_num = new_list_num / LIST_HORI_TREASURE_NUM;	//水平グリッド数
		if( new_grid_hori_num * LIST_HORI_TREASURE_NUM < new_list_num ){
			new_grid_hori_num++; //余りは1行使う
		}
		// With no boxes both arrays become null and the loop below does nothing.
		if( new_list_num > 0 ){
			m_list = new sList[new_list_num];
		}
		else{
		 	m_list = null;
		}
		if( new_grid_hori_num > 0 ) {
			m_grid_hori_list = new GameObject[new_grid_hori_num];
		}
		else{
			m_grid_hori_list = null;
		}

		for( int num = 0; num < new_list_num; num++ ){
			// At the first slot of each row, reuse the old row at that index or create one from
			// the prefab, then hide all its slots; they are shown again one by one as they are
			// filled, so a short last row shows only its used slots.
			if( (num % LIST_HORI_TREASURE_NUM) == 0 ){
				hori_id_num = num / LIST_HORI_TREASURE_NUM;
				if( hori_id_num >= old_grid_hori_num ){
					//古い要素よりも新しい要素が多く必要な場合
					//新規で作る
					m_grid_hori_list[hori_id_num] = Instantiate( m_list_grid_hori_prefab ) as GameObject;
					m_grid_hori_list[hori_id_num].name = "ListGrid_Hori"+hori_id_num;
					Vector3 pos = m_grid_hori_list[hori_id_num].transform.localPosition;
					Vector3 scale = m_grid_hori_list[hori_id_num].transform.localScale;
					// Setting the parent keeps the world transform, so the prefab's local position
					// and scale are saved before and restored after.
					m_grid_hori_list[hori_id_num].transform.parent = m_parent.transform;
					m_grid_hori_list[hori_id_num].transform.localPosition = pos;
					m_grid_hori_list[hori_id_num].transform.localScale = scale;

				}
				else{
					//古い要素を使う
					m_grid_hori_list[hori_id_num] = old_grid_hori[hori_id_num];
				}
				m_grid_hori_list[hori_id_num].SetActiveRecursively(true);
				//子要素を全て非有効化
				hori_childs = m_grid_hori_list[hori_id_num].GetComponentsInChildren<UIDragPanelContents>();
				foreach (UIDragPanelContents child in hori_childs){
					//childのオブジェクトを非有効化する
					child.gameObject.SetActiveRecursively(false);
				}
			}

			// Slots past the old count are wired for the first time: both sprites, the collider,
			// and a UIButtonMessage that sends ClickButtonList to the Scene object. Reused slots
			// keep their existing wiring.
			if( num >= old_list_num ){
				//古い要素よりも新しい要素が多く必要な場合
				//子を有効化して、そこにボタンを割り当てる
				m_list[num].obj = hori_childs[(num % LIST_HORI_TREASURE_NUM)].gameObject;
				m_list[num].obj.SetActiveRecursively(true);
				m_list[num].normal = m_list[num].obj.transform.Find("Tre_01").GetComponent("UISprite") as UISprite;
				m_list[num].sel = m_list[num].obj.transform.Find("Tre_01_sel").GetComponent("UISprite") as UISprite;
				m_list[num].col = m_list[num].obj.GetComponentInChildren<UnityEngine.Collider>();
				//リストのボタンコンポーネントを登録しに行く
				m_list[num].obj.AddComponent("UIButtonMessage");
				UIButtonMessage button_message = m_list[num].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
				button_message.target = m_obj_scene;
				button_message.functionName = "ClickButtonList";
			}
			else{
				//古い要素を使う
				m_list[num].obj = old_list[num].obj;
				m_list[num].normal = old_list[num].normal;
				m_list[num].sel = old_list[num].sel;
				m_list[num].col = old_list[num].col;
				m_list[num].obj.SetActiveRecursively(true);
			}
			//データに応じて表示を切り替える
			m_list[num].data_id = num;
			// Tier by index, with the same split as GetSelectTreasureBoxType.
			if(num < m_treasure_data.treasure_gold_num){
				m_list[num].normal.spriteName = m_gold_box_sprite_name;
				m_list[num].sel.spriteName = m_gold_box_sel_sprite_name;
			}
			else 
			if(num < (m_treasure_data.treasure_gold_num+m_treasure_data.treasure_silver_num)){
				m_list[num].normal.spriteName = m_silver_box_sprite_name;
				m_list[num].sel.spriteName = m_silver_box_sel_sprite_name;
			}
			else{
				m_list[num].normal.spriteName = m_bronze_box_sprite_name;
				m_list[num].sel.spriteName = m_bronze_box_sel_sprite_name;
			}
			// Every slot starts unhighlighted, which matches the selection reset below.
			m_list[num].normal.enabled = true;
			m_list[num].sel.enabled = false;
		}

		//新しい個数で余った分は非表示にする
		for( int num=0; num<old_list_num; num++){
			// Old slots past the new count are hidden, and every reference in the old array is
			// cleared, because the live ones were already copied into m_list.
			if( num >= new_list_num ){	//新しい要素の個数より大きい場合は非表示
				if(old_list[num].obj != null ){
					old_list[num].obj.SetActiveRecursively(false);
				}
			}
			//参照元の破棄
			old_list[num].obj = null;
			old_list[num].normal = null;
			old_list[num].sel = null;
			old_list[num].col = null;
		}

		//新しい個数で余った分は削除する
		for( int num=0; num<old_grid_hori_num; num++){
			// Going from 12 boxes to 4 destroys old rows 1 and 2; each is detached first so it is
			// no longer among the grid's children when the grid is repositioned below.
			if( num >= new_grid_hori_num ){	//新しい要素の個数より大きい場合は削除
				if(old_grid_hori[num] != null ){
					old_grid_hori[num].transform.parent = null;
					Destroy(old_grid_hori[num]);
				}
			}
			//参照元の破棄
			old_grid_hori[num] = null;
		}

		//ドラッグ開始するか判断
		bool b_drag_flag = false;
		// Dragging needs at least m_dragable_btn_num slots; with fewer, the scroll bar is hidden
		// by zero alpha.
		if (m_list !=null &&
		    m_list.Length >= m_dragable_btn_num){
			b_drag_flag = true;
		}
		if (b_drag_flag == true) {
			// While forced off, the panel stays disabled, but m_b_drag still records the length so
			// clearing the force flag can turn dragging back on.
			m_drag_panel.enabled = !m_b_force_drag_disabled ? true : false;
			m_b_drag = true;
			m_scroll.alpha = 1;
		}
		else {
			m_drag_panel.enabled = false;
			m_b_drag = false;

			m_scroll.alpha = 0;
		}

		//選択番号を無効に
		m_sel_list_id = -1;

		//新規追加、親要素の場所が変わるので親要素のグリッドオブジェクトにリポジションを呼ぶ
		if( m_parent != null ){
			UIGrid grid = m_parent.GetComponent<UIGrid>();
			if( grid != null){
				// New or removed rows change the grid's children, so the rows are laid out again.
				grid.Reposition();
			}
		}

		// 各テキストの更新
		if( m_gold_key_num_text_label != null){
			m_gold_key_num_text_label.text = m_treasure_data.key_gold_num.ToString();
		}
		if( m_silver_key_num_text_label != null){
			m_silver_key_num_text_label.text = m_treasure_data.key_silver_num.ToString();
		}
		if( m_bronze_key_num_text_label != null){
			m_bronze_key_num_text_label.text = m_treasure_data.key_bronze_num.ToString();
		}
		if( m_treasure_num_text_label != null){
			// A base of "[num]/[max]" with 23 boxes and a limit of 20 gives "23/20", shown in the
			// over color because 23 > 20.
			if( m_treasure_num_text_base != null ){
				m_treasure_num_text_label.text = m_treasure_num_text_base;
				m_treasure_num_text_label.text = m_treasure_num_text_label.text.Replace("[num]",m_treasure_data.treasure_num.ToString());
				m_treasure_num_text_label.text = m_treasure_num_text_label.text.Replace("[max]",m_treasure_data.stock_max.ToString());
			}
			if( m_treasure_data.treasure_num <= m_treasure_data.stock_max ){
				m_treasure_num_text_label.color = m_treasure_num_ori_color;
			}
			else{
				m_treasure_num_text_label.color = m_treasure_num_over_color;
			}
		}


		return;
	}

	//獲得した　宝箱データを、変換してこのクラスの宝箱データにセットする
	protected void SetTreasureData(List<itemData> i_data , uint i_max_treasure)
	{
		// Null input keeps the previous counts.
		if( i_data == null){
			return;
		}
		//自分の中にある、構造体を全員初期化
		m_treasure_data.key_gold_num = 0;
		m_treasure_data.key_silver_num = 0;
		m_treasure_data.key_bronze_num = 0;
		m_treasure_data.treasure_gold_num = 0;
		m_treasure_data.treasure_silver_num = 0;
		m_treasure_data.treasure_bronze_num = 0;

        // APIで取得した配列内容から独自データにマージする
        for (int i=0; i<i_data.Count; i++) {
            if (i_data[i].ItemId.Equals("ITM00002")) {
                m_treasure_data.key_gold_num = i_data[i].ItemCount;
            }
            else if (i_data[i].ItemId.Equals("ITM00003"))
            {
                m_treasure_data.key_silver_num = i_data[i].ItemCount;
            }
            else if (i_data[i].ItemId.Equals("ITM00004"))
            {
                m_treasure_data.key_bronze_num = i_data[i].ItemCount;
            }
            else if (i_data[i].ItemId.Equals("BOX00002"))
            {
                m_treasure_data.treasure_gold_num = i_data[i].ItemCount;
            }
            else if (i_data[i].ItemId.Equals("BOX00001"))
            {
                m_treasure_data.treasure_silver_num = i_data[i].ItemCount;
            }
            else if (i_data[i].ItemId.Equals("BOX00000"))
            {
                m_treasure_data.treasure_bronze_num = i_data[i].ItemCount;
            }
        }
		// The cap changes only the total: with 60 gold and 50 bronze, treasure_num becomes 100
		// while the tier counts stay 60 and 50, and 100 slots are built.
		m_treasure_data.treasure_num = m_treasure_data.treasure_gold_num + m_treasure_data.treasure_silver_num+m_treasure_data.treasure_bronze_num;
		//宝箱　最大値以上は最大値以下に切り詰める
        if (m_treasure_data.treasure_num >= TMP_MAX_TREASURE_NUM) {
            m_treasure_data.treasure_num = TMP_MAX_TREASURE_NUM;
        }
		m_treasure_data.stock_max = (int)i_max_treasure;
    }

	//宝箱を売却する処理のデバッグ
	public void DebugSellTreasureData()
	{
		// Changes only the local counts; the visible list changes only when UpdateTreasureDataList
		// runs.
		if( m_sel_list_id < 0 ){
			return;
		}
		if( m_treasure_data.treasure_num <= 0 ){
			return;
		}
		//合計数を減らす
		m_treasure_data.treasure_num--;
		//宝箱の種類で宝箱データを減らす(売却は鍵に影響しない)
		switch (GetSelectTreasureBoxType ()) {
		case (int)TreasureBoxManager.eBoxType.BRONZE:
			m_treasure_data.treasure_bronze_num --;
			break;
		case (int)TreasureBoxManager.eBoxType.SILVER:
			m_treasure_data.treasure_silver_num --;
			break;
		case (int)TreasureBoxManager.eBoxType.GOLD:
			m_treasure_data.treasure_gold_num --;
			break;
		default:
			break;
		}
	}
	//宝箱を開く処理のデバッグ
	public void DebugOpenTreasureData()
	{
		// Takes one key and one box of the selected tier from the local counts; as with the debug
		// sell, the display waits for a rebuild.
		if( m_sel_list_id < 0 ){
			return;
		}
		if( m_treasure_data.treasure_num <= 0 ){
			return;
		}
		//合計数を減らす
		m_treasure_data.treasure_num--;
		//宝箱の種類で　鍵データと宝箱データを減らす
		switch (GetSelectTreasureBoxType ()) {
		case (int)TreasureBoxManager.eBoxType.BRONZE:
			m_treasure_data.key_bronze_num --;
			m_treasure_data.treasure_bronze_num --;
			break;
		case (int)TreasureBoxManager.eBoxType.SILVER:
			m_treasure_data.key_silver_num --;
			m_treasure_data.treasure_silver_num --;
			break;
		case (int)TreasureBoxManager.eBoxType.GOLD:
			m_treasure_data.key_gold_num --;
			m_treasure_data.treasure_gold_num --;
			break;
		default:
			break;
		}
	}
	//銅の鍵数の変更関数
	public void AddBronzeKey(int i_delta)
	{
		// The delta is added without limits, and the bronze label updates at once.
		m_treasure_data.key_bronze_num += i_delta;
		if( m_bronze_key_num_text_label != null){
			m_bronze_key_num_text_label.text = m_treasure_data.key_bronze_num.ToString();
		}
	}
	//銅の鍵数の絶対値
	public void SetBronzeKey(int i_num)
	{
		// Sets the count outright and updates the bronze label in the same way.
		m_treasure_data.key_bronze_num = i_num;
		if( m_bronze_key_num_text_label != null){
			m_bronze_key_num_text_label.text = m_treasure_data.key_bronze_num.ToString();
		}
	}

	public void SetBackButtonColor(Color i_color)
	{
		if( m_button_back == null ){
			return;
		}
		// Only the first UISprite found under the back button is tinted.
		UISprite back_button = m_button_back.GetComponentInChildren<UISprite>();
		if( back_button != null ){
			back_button.color = i_color;
		}
	}

	public void SetSellButtonColor(Color i_color)
	{
		if( m_button_sell == null ){
			return;
		}
		// Only the first UISprite found under the sell button is tinted.
		UISprite sell_button = m_button_sell.GetComponentInChildren<UISprite>();
		if( sell_button != null ){
			sell_button.color = i_color;
		}
	}
}
