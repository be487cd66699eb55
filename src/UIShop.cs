/*
 * Drives the shop screen. Initialize binds the NGUI widgets and atlases once. SetShopList filters
 * item and set data by the current time into six per-tab dictionaries, and SetList builds one
 * hidden row object per entry. SetListItemData and SetListEquipData write owned counts into those
 * entries and open a starting tab. Tab clicks go through PlayCategoryButtonAnim and ChangeList,
 * which show that tab's rows and select the first; row clicks go through ClickList, which fills
 * the detail area and keeps the entry as the active item. BuyItem purchases the active item, the
 * polling methods report on whichever request it started, and StartSub/EndSub freeze and restore
 * input around overlaid screens through m_is_sub.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * ショップＵＩ操作クラス
 * ショップ画面用コントローラ
 */
public class UIShop : MonoBehaviour
{
    /// <summary>
    /// These values are also indexes into m_item_list, m_list and m_button_category; GUN to ITEM and JFQ
    /// are also passed as ItemDataManager.EItemDataTable ids. Their order must therefore match that enum
    /// and BUTTON_TEXT. NUM is the tab count, 6.
    /// </summary>
    public enum eButton
    {
        GUN = 0,
        SWORD,
        GUARD,
        ITEM,
        CHARGE,
        JFQ,
        NUM,
    }

    /// <summary>
    /// Widgets of one category tab: normal is the sprite renamed to its "_ov" form when the tab is
    /// chosen, sel is disabled in Initialize, anim is played on selection, and image holds the
    /// button's normal sprite name, which is switched together with normal.
    /// </summary>
    struct sButton
    {
        public UISprite normal;
        public UISprite sel;
        public Animation anim;
        public UIImageButton image;
    }

    /// <summary>
    /// One row of a tab's list: key is the m_item_list key of the row's entry and obj the
    /// instantiated prefab; rows reach their entries through key, not through the dictionary's
    /// enumeration order.
    /// </summary>
    struct sList
    {
        public string key;
        public GameObject obj;
    }

    /// <summary>
    /// An entry shown in a list; in entries built by Initialize and SetShopList exactly one of item
    /// and set_item is non-null and count starts at 0, later overwritten by SetListItemData,
    /// SetListEquipData, PlusItemNum and MinusItemNum; a negative count hides HAVE NOW.
    /// </summary>
    public struct sShopData
    {
        public ItemDataBase item;
        public ItemSetDataBase set_item;
        public int count;
    }

    /// <summary>
    /// Tab names in eButton order; Initialize builds hierarchy paths from them and the tab methods
    /// build sprite names such as "Btn_Gun" and "Btn_Gun_ov".
    /// </summary>
    private string[] BUTTON_TEXT = { "Gun", "Sword", "Guard", "Item", "Charge", "JFQ" };
    /// <summary>
    /// Vertical spacing between rows: SetList places row n at the prefab's y minus 51 × n, so row 3
    /// sits 153 units below row 0.
    /// </summary>
    private const float LIST_HEIGHT = 51;
    /// <summary>
    /// An entry counts as new while its start time is later than now minus this many hours;
    /// SetShopList derives m_date_new from it.
    /// </summary>
    public const int NEW_MARK_HOUR = 24;

    /// <summary>
    /// Static, so it outlives this component; when no treasure key is selected, SetListEquipData
    /// opens tab 0 (GUN) for 0, tab 5 (JFQ) for 1 and tab 4 (CHARGE) for 2, and opens no tab for
    /// any other value.
    /// </summary>
    public static int gmrm = 0;

    /// <summary>
    /// Makes Initialize run only once per component instance.
    /// </summary>
    private bool m_is_initialize = false;

    /// <summary>
    /// Captured from the label in Initialize and never changed afterwards, so SetHaveNow replaces
    /// "000" in the first text rather than in a count shown earlier.
    /// </summary>
    private string m_str_have = string.Empty;               // "HAVE NOW  000" の文字テキスト内容
    /// <summary>
    /// Now as a yyyyMMddHHmm string, parsed to long wherever it is compared, so it orders
    /// numerically against the start and end dates of entries.
    /// </summary>
    private string m_date = string.Empty;                   // 日付（期間判定用）
    private string m_date_new = string.Empty;               // 日付（NEW表示判定用）
    /// <summary>
    /// Name of the row last clicked; ClickList treats a click on the same name as a repeat, so tab
    /// changes and SetSelectKey clear it to force a fresh selection.
    /// </summary>
    private string m_str_list = string.Empty;               // 選択中しているリストの名前
    /// <summary>
    /// Drag state for EndSub to restore: StartSub saves the panel's current state here and
    /// ChangeList overwrites it with the state it chooses, so a ChangeList call between StartSub
    /// and EndSub changes what EndSub restores.
    /// </summary>
    private bool m_b_drag = true;                           // ドラッグ中かどうか
    /// <summary>
    /// Static, so the selected tab outlives this component; it is the tab index into m_item_list
    /// and m_list for ClickList, SetImage and the row lookups.
    /// </summary>
    public static int m_sel_category;                       // 現在アクティブになっているカテゴリー
    /// <summary>
    /// While true, PlayCategoryButtonAnim and ClickList ignore input; StartSub sets it, EndSub
    /// clears it, and the default tab-opening paths of SetListEquipData leave it set.
    /// </summary>
    private bool m_is_sub;                                  // サブ画面遷移中かどうか

    private UILabel m_have_now;                             // HAVE NOW の文字
    private UILabel m_price;                                // PRICE の文字
    private UILabel m_name;                                 // アイテム名の文字
    private UILabel m_text;                                 // アイテム説明の文字
    private UISprite m_image;                               // アイテム画像
    private UISprite m_status;                              // パワーアップ能力（Plus,Rare）
    private UISprite m_price_bg;                            // PriceのＢＧ
    private UISprite m_have_bg;                             // HAVE NOWのＢＧ
    /// <summary>
    /// Compared with 3 in SetShopList: at 3 or more the entry ITM00100 is left out of the lists, so
    /// SetGunSlotCount has to be called before SetShopList to take effect.
    /// </summary>
    private int m_gun_slot_count;                           // 現在ガンのスロット数
    /// <summary>
    /// Same cap for the entry ITM00110: at 3 or more it is not listed; SetBombCount must run before
    /// SetShopList.
    /// </summary>
    private int m_bomb_count;                               // 現在ボムの数

    /// <summary>
    /// Six entries, one per eButton value, filled in Initialize.
    /// </summary>
    private sButton[] m_button_category;                    // ショップのカテゴリーボタン
    private GameObject m_button_back;                       // 戻るボタン
    private GameObject m_button_JFQ;                        // JFQボタン
    /// <summary>
    /// Only four panels, for GUN, SWORD, GUARD and ITEM; SetList writes them only for tabs below
    /// CHARGE.
    /// </summary>
    private UIPanel[] m_attention;                          // 新規アイテムアテンション

    /// <summary>
    /// One dictionary per tab keyed by item or set id; a slot stays null until Initialize or
    /// SetShopList fills it. Values are structs, so each count change has to store a new value
    /// under the key.
    /// </summary>
    private Dictionary<string, sShopData>[] m_item_list;    // 各リストのデータ
    /// <summary>
    /// Copy of the entry last selected by ClickList; BuyItem, PlusItemNum and the GetActive methods
    /// read it, and a later change to the stored entry does not reach this copy.
    /// </summary>
    private sShopData m_active_item;                        // 現在表示しているアイテムデータ

    private UserDataManager m_user_data;

    private GameObject m_parent;                            // リストの親オブジェクト
    private GameObject m_obj_scene;                         // Scene

    private UIGrid m_grid;                                  // Grid
    /// <summary>
    /// Rows per tab built by SetList, in the same order as the tab's keys at that time; a tab with
    /// no entries keeps a null row array.
    /// </summary>
    private sList[][] m_list;                               // リストの中身のオブジェクト
    private UIDraggablePanel m_drag_panel;                  // ドラッグ
    private UIScrollBar m_scroll;                           // スクロールバー

    private UIAtlas m_atlas_gun;                            // アイコン（銃）
    private UIAtlas m_atlas_item;                           // アイコン（他）

    private GameObject m_list_panel;                        // リストパネル（親に子パネルを含む）
    /// <summary>
    /// Resting local position captured in Initialize; ChangeList compares the current position with
    /// it to undo dragging.
    /// </summary>
    private Vector3 m_list_panel_pos;                       // リストパネルの位置

    /// <summary>
    /// At most one of these five requests is non-null, because only BuyItem assigns them and each
    /// of its member branches nulls the other four; the polling methods test them in this order.
    /// </summary>
    private buyItem m_api_buy_item;                         // アイテム購入
    private buyEquipItem m_api_buy_equip;                   // 装備アイテム購入
    private buySetItem m_api_buy_set;                       // ITMセット特典購入
    private buyGunSlot m_api_buy_gun;                       // ガンスロット購入
    private buyBombSlot m_api_buy_bomb;                     // ボム購入

    /// <summary>
    /// Row template; SetList and ClickList look up its children Label_ItemName, Label_price,
    /// ListBtn_NEW, ListBtn_Price, ListBtn_Icon/List_Icon, ListBtn_Gun_status/Gun_st_num,
    /// ListBtn_Base/ListBtnSel and ListBtn_SelectFrame, so each must exist.
    /// </summary>
    public GameObject m_prefab;                             // リストのインスタンスになるプレハブ
    private int m_prev_scene_select_treasure = -1;          // シーン遷移前にお宝ガチャで選び、鍵を所持しているとに加算されるアイテムのインデックス(＝0,1,2)
    public cAgreement m_tokushouhou;                  // 特定商品取引法に基づく表示（ショップ）
    public cAgreement m_shikin_kessai;                // 資金決済法に関する表記
    public cAgreement m_appli;                        // 利用規約

    /// <summary>
    /// Serializable so the three public agreement fields can be edited on the component in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class cAgreement
    {
        public string id;
        public string title;                                      // 屋号
        public string explain;
        public string url;
    }

    private UIShop.sShopData CreateListTokuteishou()
    {
        UIShop.sShopData result;
        ItemDataBase new_item = new ItemDataItm();
        new_item.m_id = m_tokushouhou.id;
        new_item.m_name = m_tokushouhou.title;
        new_item.m_price_gm = -1;
        new_item.m_price_rm = -1;
        new_item.m_icon = string.Empty;
        new_item.m_status = string.Empty;
        new_item.m_explain = m_tokushouhou.explain;
        // デフォルトで期間内扱い
        new_item.m_start_date = 999999999999;
        new_item.m_end_date = 999999999999;

                       result.item = new_item;
                       result.set_item = null;
                       result.count = -1;

        return result;
    }

    private UIShop.sShopData CreateListShikin()
    {
        UIShop.sShopData result;
        ItemDataBase new_item = new ItemDataItm();
        new_item.m_id = m_shikin_kessai.id;
        new_item.m_name = m_shikin_kessai.title;
        new_item.m_price_gm = -1;
        new_item.m_price_rm = -1;
        new_item.m_icon = string.Empty;
        new_item.m_status = string.Empty;
        new_item.m_explain = m_shikin_kessai.explain;
        // デフォルトで期間内扱い
        new_item.m_start_date = 999999999999;
        new_item.m_end_date = 999999999999;

        result.item = new_item;
        result.set_item = null;
        result.count = -1;

        return result;
    }

    private UIShop.sShopData CreateListAppli()
    {
        UIShop.sShopData result;
        ItemDataBase new_item = new ItemDataItm();
        new_item.m_id = m_appli.id;
        new_item.m_name = m_appli.title;
        new_item.m_price_gm = -1;
        new_item.m_price_rm = -1;
        new_item.m_icon = string.Empty;
        new_item.m_status = string.Empty;
        new_item.m_explain = m_appli.explain;
        new_item.m_start_date = 999999999999;
        new_item.m_end_date = 999999999999;

        result.item = new_item;
        result.set_item = null;
        result.count = -1;

        return result;
    }

    private void DebugCreateListGun()
    {
        Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();

        for (int i = 0, max = 2; i < max; i++)
        {
            UIShop.sShopData data = new UIShop.sShopData();

            ItemDataBase new_item = new ItemDataGun();
            new_item.m_id = "GUN00" + (i + 1);
            new_item.m_name = "GUN " + (i + 1);
            new_item.m_price_gm = 100 * (i + 1);
            new_item.m_icon = "Gun00" + (i + 1);
            new_item.m_status = "Plus_" + (i + 1);
            new_item.m_explain = new_item.m_name + " EXPLAIN";

            data.item = new_item;
            data.set_item = null;
            data.count = 0;

            list.Add(new_item.m_id, data);
        }

        m_item_list[(int)eButton.GUN] = list;
    }

    private void DebugCreateListSword()
    {
        Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();

        for (int i = 0, max = 2; i < max; i++)
        {
            UIShop.sShopData data = new UIShop.sShopData();

            ItemDataBase new_item = new ItemDataSwd();
            new_item.m_id = "SWD00" + (i + 1);
            new_item.m_name = "SWORD " + (i + 1);
            new_item.m_price_rm = 100 * (i + 1);
            new_item.m_icon = "Sword00" + (i + 1);
            new_item.m_status = "Plus_" + (i + 1);
            new_item.m_explain = new_item.m_name + " EXPLAIN";

            data.item = new_item;
            data.set_item = null;
            data.count = 0;

            list.Add(new_item.m_id, data);
        }

        m_item_list[(int)eButton.SWORD] = list;
    }

    private void DebugCreateListGuard()
    {
        Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();

        for (int i = 0, max = 2; i < max; i++)
        {
            UIShop.sShopData data = new UIShop.sShopData();

            ItemDataBase new_item = new ItemDataGrd();
            new_item.m_id = "GRD00" + (i + 1);
            new_item.m_name = "GUARD " + (i + 1);
            new_item.m_price_gm = 10000 * (i + 1);
            new_item.m_icon = "Guard00" + (i + 1);
            new_item.m_status = "Plus_" + (i + 1);
            new_item.m_explain = new_item.m_name + " EXPLAIN";

            data.item = new_item;
            data.set_item = null;
            data.count = 0;

            list.Add(new_item.m_id, data);
        }

        m_item_list[(int)eButton.GUARD] = list;
    }

    private void DebugCreateListItem()
    {
        Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();

        for (int i = 0, max = 20; i < max; i++)
        {
            UIShop.sShopData data = new UIShop.sShopData();

            ItemDataBase new_item = new ItemDataItm();
            new_item.m_id = "ITM00" + (i + 1);
            new_item.m_name = "ITEM " + (i + 1);
            if (i < 10)
            {
                new_item.m_price_gm = 100 * (i + 1);
            }
            else
            {
                new_item.m_price_rm = 100 * (i - 9);
            }
            new_item.m_icon = "Item001";
            new_item.m_status = string.Empty;
            new_item.m_explain = new_item.m_name + " EXPLAIN";

            data.item = new_item;
            data.set_item = null;
            data.count = 0;

            list.Add(new_item.m_id, data);
        }

        m_item_list[(int)eButton.ITEM] = list;
    }

    private void DebugCreateListCharge()
    {
        Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();

        // CHARGE 500

        UIShop.sShopData data_500;

        ItemDataBase item_500 = new ItemDataItm();
        item_500.m_id = "CHARGE001";
        item_500.m_name = "CHARGE 500";
        item_500.m_price_gm = 500;
        item_500.m_icon = "Item011";
        item_500.m_status = string.Empty;
        item_500.m_explain = "CHARGE 500 EXPLAIN";

        data_500.item = item_500;
        data_500.set_item = null;
        data_500.count = 0;

        list.Add(item_500.m_id, data_500);

        // CHARGE 1000

        UIShop.sShopData data_1000;

        ItemDataBase item_1000 = new ItemDataItm();
        item_1000.m_id = "CHARGE002";
        item_1000.m_name = "CHARGE 1000";
        item_1000.m_price_gm = 1000;
        item_1000.m_icon = "Item011";
        item_1000.m_status = string.Empty;
        item_1000.m_explain = "CHARGE 1000 EXPLAIN";

        data_1000.item = item_1000;
        data_1000.set_item = null;
        data_1000.count = 0;

        list.Add(item_1000.m_id, data_1000);

        m_item_list[(int)eButton.CHARGE] = list;
    }

    /**
     * 初期化
     */
    public void Initialize(int i_prev_scene_select_treasure)
    {
        // A second call returns at once, keeping the widgets, lists and treasure index from the
        // first call.
        if (m_is_initialize)
        {
            return;
        }

        m_is_initialize = true;

        // Widgets are looked up by fixed hierarchy paths; GameObject.Find only finds active
        // objects, and a null result fails at the GetComponent call, so each path must exist and
        // be active when this runs.
        m_have_now = GameObject.Find("Shop_Panel/Item_Show/Price_and_Have/Label_Have").GetComponent("UILabel") as UILabel;
        m_price = GameObject.Find("Shop_Panel/Item_Show/Price_and_Have/Label_Price").GetComponent("UILabel") as UILabel;
        m_name = GameObject.Find("Shop_Panel/Item_Show/Label_ItemName").GetComponent("UILabel") as UILabel;
        m_text = GameObject.Find("Shop_Panel/Item_Show/Label_Text").GetComponent("UILabel") as UILabel;
        m_image = GameObject.Find("Shop_Panel/Item_Show/ItemImage").GetComponent("UISprite") as UISprite;
        m_status = GameObject.Find("Shop_Panel/Item_Show/Gun_status/Gun_st_num").GetComponent("UISprite") as UISprite;
        m_price_bg = GameObject.Find("Shop_Panel/Item_Show/Price_and_Have/BG_Price").GetComponent("UISprite") as UISprite;
        m_have_bg = GameObject.Find("Shop_Panel/Item_Show/Price_and_Have/BG_Have").GetComponent("UISprite") as UISprite;
        // Keeps the label's initial text as the template for SetHaveNow.
        m_str_have = m_have_now.text;

        int num = (int)eButton.NUM;
        m_button_category = new sButton[num];
        string root = "Shop_Panel/Btn_";
        string path = string.Empty;
        for (int i = 0; i < num; i++)
        {
            // For i = 0 the paths are "Shop_Panel/Btn_Gun/Gun", then "Shop_Panel/Btn_Gun/Gun_Sel",
            // then "Shop_Panel/Btn_Gun" for the animation and image button.
            path = root + BUTTON_TEXT[i] + "/" + BUTTON_TEXT[i];
            m_button_category[i].normal = GameObject.Find(path).GetComponent("UISprite") as UISprite;
            path = root + BUTTON_TEXT[i] + "/" + BUTTON_TEXT[i] + "_Sel";
            m_button_category[i].sel = GameObject.Find(path).GetComponent("UISprite") as UISprite;
            m_button_category[i].sel.enabled = false;
            path = root + BUTTON_TEXT[i];
            GameObject obj = GameObject.Find(path);
            // The button root gives the legacy Animation and UIImageButton; its GameObject is also
            // the one whose collider SetValidButton toggles.
            m_button_category[i].anim = obj.animation;
            m_button_category[i].image = obj.GetComponent("UIImageButton") as UIImageButton;
        }

        m_button_back = GameObject.Find("Btn_Back");
        m_button_JFQ = GameObject.Find("Btn_JFQ");

        // num - 2 = 4 attention marks, for BUTTON_TEXT[0] to [3], i.e. Attention_Mark_Gun to
        // Attention_Mark_Item, all hidden until SetList decides.
        m_attention = new UIPanel[num - 2];
        root = "Attention_Anchor/Attention_Mark_";
        for (int i = 0; i < num - 2; i++)
        {
            path = root + BUTTON_TEXT[i];
            m_attention[i] = GameObject.Find(path).GetComponent("UIPanel") as UIPanel;
            m_attention[i].enabled = false;
        }

        m_user_data = UserDataManager.GetInstance();

        // All six slots start null; CHARGE is filled below and the other five by SetShopList.
        m_item_list = new Dictionary<string, sShopData>[num];

        // ITEM REALDATA
        BillingItemDataManager bill_manager = BillingItemDataManager.GetInstance();
        // CHARGE entries come only from this block; SetShopList never rebuilds that slot, so it
        // keeps what is built here, or stays null when the manager is missing.
        if (bill_manager != null)
        {
            bill_manager.LoadBillingItemData();

            Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();
            Dictionary<string, BillingItemDataBase> bill_list = bill_manager.GetBillingItemList();
            foreach (string key in bill_list.Keys)
            {
                UIShop.sShopData data;

                ItemDataItm new_item = new ItemDataItm();
                BillingItemDataBase orig_item = (BillingItemDataBase)bill_list[key];
                new_item.m_id = orig_item.m_id;
                new_item.m_name = orig_item.m_item_name;
                // The selling price is cast to int, dropping any fraction, and stored as the GM
                // price; the CHARGE tab shows it with the Yen sprite and background.
                new_item.m_price_gm = (int)orig_item.m_selling_price;
                new_item.m_icon = "Item011";
                new_item.m_status = string.Empty;
                new_item.m_explain = orig_item.m_explain;

                data.item = new_item;
                data.set_item = null;
                data.count = 0;

                // Keyed by the billing list's own key; rows later find the entry through this key.
                list.Add(key, data);
            }

            m_item_list[(int)eButton.CHARGE] = list;
        }
        else
        {
            CustomDebug.Log("[E] UIShop::Initialize() : BillingItemDataManager is null.");
        }

        // JFQリストのお試し
        string[] jfq_array = { string.Empty, string.Empty, string.Empty };
        CustomDebug.Log("jfq_array: " + jfq_array);
        Dictionary<string, UIShop.sShopData> jfq_list = new Dictionary<string, UIShop.sShopData>();
        if (jfq_array != null)
        {
            for (int i = 0; i < jfq_array.Length; i++)
            {
                UIShop.sShopData data;
                ItemDataItm new_item = new ItemDataItm();
                new_item.m_id = Convert.ToString(i);
                new_item.m_name = jfq_array[i];
                new_item.m_icon = "Item011";
                new_item.m_status = string.Empty;
                new_item.m_explain = "下载安装应用即可免费获取金币";

                data.item = new_item;
                data.set_item = null;
                data.count = 0;

                jfq_list.Add(Convert.ToString(i), data);
            }
            // The JFQ slot built here holds until SetShopList, which replaces it with the table
            // read from ItemDataManager.
            m_item_list[(int)eButton.JFQ] = jfq_list;
        }

        m_drag_panel = GameObject.Find("Shop_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;
        m_scroll = GameObject.Find("Shop_Panel/Scroll Bar").GetComponent("UIScrollBar") as UIScrollBar;

        // ----------------------------------------------------------------

        m_obj_scene = GameObject.Find("Scene");

        // Rows are parented to this grid object, and DeleteList skips it by name when deactivating
        // descendants.
        m_parent = GameObject.Find("Shop_List_Panel/ListGrid");
        m_grid = m_parent.GetComponent("UIGrid") as UIGrid;

        GameObject load_obj;
        // Atlases are loaded from Resources once; the gun tab's icons use the first and every
        // other tab's icons the second.
        load_obj = Resources.Load("Common/2D/ItemIcon/Atlas/GunIcon01_Atls") as GameObject;
        m_atlas_gun = load_obj.GetComponent("UIAtlas") as UIAtlas;
        load_obj = Resources.Load("Common/2D/ItemIcon/Atlas/ItemIcon01_Atls") as GameObject;
        m_atlas_item = load_obj.GetComponent("UIAtlas") as UIAtlas;

        m_list_panel = GameObject.Find("Shop_List_Panel");
        // Resting position for ChangeList's scroll reset.
        m_list_panel_pos = m_list_panel.transform.localPosition;

        // Stored for SetShopList and SetListEquipData, which try to preselect the matching key
        // item.
        m_prev_scene_select_treasure = i_prev_scene_select_treasure;
    }

    /**
     * リストデータの抽出（現在は時刻で抽出）
     */
    public void SetShopList(DateTime i_now_time)
    {
        // Both stamps are yyyyMMddHHmm strings, which sort in time order once parsed as long;
        // m_date_new is 24 hours earlier and decides NEW marks in SetList.
        m_date = i_now_time.ToString("yyyyMMddHHmm");
        m_date_new = i_now_time.AddHours(-NEW_MARK_HOUR).ToString("yyyyMMddHHmm");

        ItemDataManager item_manager = ItemDataManager.GetInstance();
        ItemSetDataManager set_item_manager = ItemSetDataManager.GetInstance();

        Dictionary<string, ItemDataBase>[] temp_item_list = new Dictionary<string, ItemDataBase>[(int)eButton.NUM];
        // The eButton value doubles as the ItemDataManager table id; CHARGE gets no table here
        // because its entries come from billing data in Initialize.
        temp_item_list[(int)eButton.GUN] = item_manager.GetItemList((int)eButton.GUN);
        temp_item_list[(int)eButton.SWORD] = item_manager.GetItemList((int)eButton.SWORD);
        temp_item_list[(int)eButton.GUARD] = item_manager.GetItemList((int)eButton.GUARD);
        temp_item_list[(int)eButton.ITEM] = item_manager.GetItemList((int)eButton.ITEM);
        temp_item_list[(int)eButton.JFQ] = item_manager.GetItemList((int)eButton.JFQ);

        Dictionary<string, ItemSetDataBase> temp_item_set_list = new Dictionary<string, ItemSetDataBase>();
        // Set table 0 is read for every tab; each set's m_disp_category decides which tab shows
        // it.
        temp_item_set_list = set_item_manager.GetItemSetList(0);
        Dictionary<string, ItemSetDataBase>.KeyCollection set_key = temp_item_set_list.Keys;

        int i;
        // One struct reused for every entry; Add stores a copy, and each branch resets the fields
        // it does not fill so no value carries over from the previous entry.
        UIShop.sShopData data = new UIShop.sShopData();
        // アイテム
        for (i = (int)eButton.GUN; i <= (int)eButton.ITEM; i++)
        {
            Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();
            Dictionary<string, ItemDataBase>.KeyCollection key = temp_item_list[i].Keys;
            foreach (string key_str in key)
            {
                // An item is listed only when start ≤ now ≤ end; one whose start is later than now
                // is skipped without reaching the expiry test.
                data.item = temp_item_list[i][key_str];

                // 対象日時のチェック
                if (long.Parse(m_date) >= data.item.m_start_date)
                {
                    if (data.item.m_end_date < long.Parse(m_date))
                    {
                        // 期限切れ
                        continue;
                    }

                    // 今はガンのみチェック
                    if (key_str == "ITM00100" && 3 <= m_gun_slot_count)
                    {
                        continue;
                    }

                    // Like the gun slot check above, ITM00110 is hidden once m_bomb_count reaches
                    // 3; with 2 it is still listed.
                    if (key_str == "ITM00110" && 3 <= m_bomb_count)
                    {
                        continue;
                    }

                    // 出力準備
                    data.set_item = null;
                    data.count = 0;
                    // Dictionary.Add throws on a repeated key, so an item and a set that share an
                    // id and land in the same tab cannot both be added.
                    list.Add(key_str, data);
                }
            }

            // Sets pass through the same start/end filter as items but have no slot or bomb cap.
            foreach (string key_str in set_key)
            {
                data.set_item = temp_item_set_list[key_str];
                if (data.set_item != null)
                {
                    // A set shows only in the tab equal to its m_disp_category; this loop covers
                    // tabs 0 to 3 and the one below covers 5, so a set with category 4 (CHARGE) is
                    // listed nowhere.
                    if (data.set_item.m_disp_category != i)
                    {
                        continue;
                    }

                    // 対象日時のチェック
                    if (long.Parse(m_date) >= data.set_item.m_start_date)
                    {
                        if (data.set_item.m_end_date < long.Parse(m_date))
                        {
                            // 期限切れ
                            continue;
                        }

                        data.item = null;
                        data.count = 0;
                        list.Add(key_str, data);
                    }
                }
            }

            // The tab's slot is replaced outright, discarding counts written by earlier
            // SetListItemData or SetListEquipData calls.
            m_item_list[i] = list;
        }

        // JFQ
        for (i = (int)eButton.JFQ; i <= (int)eButton.JFQ; i++)
        {
            // Single pass for JFQ that repeats the item and set logic without the slot and bomb
            // caps.
            Dictionary<string, UIShop.sShopData> list = new Dictionary<string, UIShop.sShopData>();
            Dictionary<string, ItemDataBase>.KeyCollection key = temp_item_list[i].Keys;
            foreach (string key_str in key)
            {
                data.item = temp_item_list[i][key_str];

                // 対象日時のチェック
                if (long.Parse(m_date) >= data.item.m_start_date)
                {
                    if (data.item.m_end_date < long.Parse(m_date))
                    {
                        // 期限切れ
                        continue;
                    }

                    // 出力準備
                    data.set_item = null;
                    data.count = 0;
                    list.Add(key_str, data);
                }
            }

            foreach (string key_str in set_key)
            {
                data.set_item = temp_item_set_list[key_str];
                if (data.set_item != null)
                {
                    if (data.set_item.m_disp_category != i)
                    {
                        continue;
                    }

                    // 対象日時のチェック
                    if (long.Parse(m_date) >= data.set_item.m_start_date)
                    {
                        if (data.set_item.m_end_date < long.Parse(m_date))
                        {
                            // 期限切れ
                            continue;
                        }

                        data.item = null;
                        data.count = 0;
                        list.Add(key_str, data);
                    }
                }
            }

            m_item_list[i] = list;
        }

        // Builds the row objects for all six tabs from the lists just filled; it reads Count on
        // every slot, so every slot, including CHARGE from Initialize, must be non-null by now.
        SetList();

        // 宝箱から来たというフラグがあれば、該当のアイテムを選択する
        if(m_prev_scene_select_treasure != -1 && m_prev_scene_select_treasure != (int)eButton.ITEM)
        {
            // -1 means no key was chosen, and a value equal to eButton.ITEM is skipped as well.
            // On failure the index is cleared, so SetListEquipData does not try again.
            if (!SetSelectKey(m_prev_scene_select_treasure))
            {
                m_prev_scene_select_treasure = -1;
            }
        }
    }

    /**
     * ＨＡＶＥ　ＮＯＷ　表示
     */
    public void SetHaveNow(int i_num)
    {
        // A negative count hides the label and its background; otherwise "000" in the template is
        // replaced, e.g. 12 turns "HAVE NOW  000" into "HAVE NOW  12".
        if (i_num < 0)
        {
            m_have_bg.enabled = false;
            m_have_now.enabled = false;
        }
        else
        {
            m_have_bg.enabled = true;
            m_have_now.enabled = true;
            string tmp = m_str_have.Replace("000", i_num.ToString());
            m_have_now.text = tmp;
        }
    }

    // アイテム所持数の増減
    // 購入後にHAVE NOWのみ表記を変更したい。

    public void PlusHaveNow(int i_num)
    {
        // Adds to the count of the active entry and refreshes HAVE NOW through PlusItemNum.
        PlusItemNum(i_num);
    }

    public void MinusHaveNow()
    {
        // Takes one from the count of entry ITM00000 in tab 3 through MinusItemNum, whatever is
        // selected.
        MinusItemNum();
    }


    /**
     * ＰＲＩＣＥ　表示
     */
    public void SetPrice(int i_price)
    {
        // A negative price hides the label; 0 is still shown as "0".
        if (i_price < 0)
        {
            m_price.enabled = false;
        }
        else
        {
            m_price.enabled = true;
            m_price.text = i_price.ToString();
        }
    }

    /**
     * アイテム名　表記
     */
    public void SetItemName(string i_name)
    {
        m_name.text = i_name;
    }

    /**
     * アイテム説明　表記
     */
    public void SetText(string i_text)
    {
        m_text.text = i_text;
    }

    /**
     * アイテム画像　表記
     */
    public void SetImage(string i_image)
    {
        // An empty name hides the image; the atlas follows the selected tab, so m_sel_category
        // must already hold the tab whose entry is being shown.
        if (i_image == string.Empty)
        {
            m_image.enabled = false;
        }
        else
        {
            if ((int)eButton.GUN == m_sel_category)
            {
                m_image.atlas = m_atlas_gun;
            }
            else
            {
                m_image.atlas = m_atlas_item;
            }
            m_image.spriteName = i_image;
            m_image.enabled = true;
        }
    }

    /**
     * パワーアップアイテム　表記
     */
    public void SetStatus(string i_status)
    {
        if (i_status == string.Empty)
        {
            m_status.enabled = false;
        }
        else
        {
            // Status names containing "kakeru" come from the item atlas, all others from the gun
            // atlas.
            if (i_status.IndexOf("kakeru") >= 0)
            {
                m_status.atlas = m_atlas_item;
            }
            else
            {
                m_status.atlas = m_atlas_gun;
            }

            m_status.spriteName = i_status;
            m_status.enabled = true;
        }
    }

    /**
     * プライスのＢＧ　表記
     */
    public void SetPriceBg(string i_bg)
    {
        // An empty name hides the price background; ClickList passes empty for negative prices.
        if (i_bg == string.Empty)
        {
            m_price_bg.enabled = false;
        }
        else
        {
            m_price_bg.spriteName = i_bg;
            m_price_bg.enabled = true;
        }
    }

    /**
     * サブ画面遷移開始（オーダー等の画面上処理中）
     */
    public void StartSub()
    {
        // Saves the panel's drag state in m_b_drag, turns drag off and disables the colliders of
        // the back button and the six tabs; a second StartSub before EndSub would record the
        // already-disabled drag state.
        m_is_sub = true;
        m_b_drag = m_drag_panel.enabled;
        SetDrag(false);
        SetValidButton(m_button_back, false);
        for (int i = 0; i < (int)eButton.NUM; i++)
        {
            SetValidButton(m_button_category[i].anim.gameObject, false);
        }
    }

    /**
     * サブ画面遷移終了（オーダー等の画面上処理終了）
     */
    public void EndSub()
    {
        // Restores the drag state in m_b_drag and re-enables the same colliders that StartSub
        // disabled.
        m_is_sub = false;
        SetDrag(m_b_drag);
        SetValidButton(m_button_back, true);
        for (int i = 0; i < (int)eButton.NUM; i++)
        {
            SetValidButton(m_button_category[i].anim.gameObject, true);
        }
    }

    /**
     * 指定ボタンの有効・無効を設定
     */
    void SetValidButton(GameObject i_button, bool i_valid)
    {
        // Only the BoxCollider is switched, so the button stays visible but receives no touches;
        // an object without one is left as it is.
        BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
        if (collider != null)
        {
            collider.enabled = i_valid;
        }
    }

    /// <summary>
    /// Same collider switch as StartSub and EndSub, without touching drag or m_is_sub.
    /// </summary>
    public void SetValidAllButton(bool i_valid)
    {
        SetValidButton(m_button_back, i_valid);
        for (int i = 0; i < (int)eButton.NUM; i++)
        {
            SetValidButton(m_button_category[i].anim.gameObject, i_valid);
        }
    }

    void SetVisibleButton(GameObject i_button, bool i_valid)
    {
        UISprite image = i_button.GetComponentInChildren<UISprite>();
        if (image != null)
        {
            image.enabled = i_valid;
        }
    }

    /**
     * 現在選択しているアイテムデータの取得
     */
    public ItemDataBase GetActiveItem()
    {
        // Null when the active entry is a set or when nothing is selected.
        return m_active_item.item;
    }

    public ItemSetDataBase GetActiveSetItem()
    {
        // Null when the active entry is a plain item or when nothing is selected.
        return m_active_item.set_item;
    }

    /**
     * カテゴリーボタンアニメーション再生
     */
    public bool PlayCategoryButtonAnim(int i_index)
    {
        // Returns false without changing anything while a sub screen is up or when the tab is
        // already selected, and true after switching.
        if (m_is_sub)
        {
            return false;
        }

        if (m_sel_category == i_index)
        {
            return false;
        }

        // The chosen tab gets the "_ov" sprite names and plays its animation, the rest get the
        // plain names; e.g. i_index 2 gives "Btn_Guard_ov" on tab 2 and "Btn_Gun" on tab 0.
        for (int i = 0; i < (int)eButton.NUM; i++)
        {
            if (i == i_index)
            {
                            m_button_category[i].image.normalSprite = "Btn_" + BUTTON_TEXT[i] + "_ov";
                            m_button_category[i].normal.spriteName = "Btn_" + BUTTON_TEXT[i] + "_ov";
                            m_button_category[i].anim.Play();
            }
            else
            {
                m_button_category[i].image.normalSprite = "Btn_" + BUTTON_TEXT[i];
                m_button_category[i].normal.spriteName = "Btn_" + BUTTON_TEXT[i];
            }
        }

        // Cleared so the first row click in the new tab counts as a new selection.
        m_str_list = string.Empty;
        m_sel_category = i_index;

        // ChangeList reaches ClickList, which reads m_sel_category, so the tab has to be stored
        // first.
        ChangeList(i_index);

        return true;
    }

    /**
     * リスト内容削除
     */
    void DeleteList()
    {
        // GetComponentsInChildren includes the parent's own transform, skipped here by name; every
        // other descendant is deactivated, and ChangeList reactivates the chosen rows recursively.
        Transform[] childs = m_parent.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs)
        {
            if (child.name == m_parent.name)
            {
                continue;
            }

            child.gameObject.SetActiveRecursively(false);
        }
    }

    /**
     * リスト内容削除
     */
    public void DeleteList(GameObject i_obj)
    {
        // Destroys the first descendant with this name; it is detached first because Destroy takes
        // effect at the end of the frame, and Reposition would otherwise still lay it out.
        Transform[] childs = m_parent.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs)
        {
            if (child.name == i_obj.name)
            {
                child.parent = null;
                Destroy(child.gameObject);

                // Closes the gap in the grid; the m_list entry keeps its destroyed object, which
                // then compares equal to null, and ChangeList and ClickList skip such rows.
                m_grid.Reposition();

                break;
            }
        }
    }

    /**
     * リスト内容変更
     */
    void ChangeList(int i_index)
    {
        DeleteList();

        // Cancels dragging: if the panel sits 120 above its resting position, panel_diff.y is -120
        // and the grid's local y becomes -120, so the list starts from the top again.
        Vector3 panel_diff = m_list_panel_pos - m_list_panel.transform.localPosition;
        Vector3 list_pos = m_parent.transform.localPosition;
        list_pos.y = panel_diff.y;
        m_parent.transform.localPosition = list_pos;

        // A tab whose slot was never filled leaves every row hidden and the detail area unchanged.
        if (m_item_list[i_index] == null)
        {
            return;
        }

        int i = 0;
        // Rows come from m_list in order, one per entry; with zero entries the loop never touches
        // the tab's null row array.
        int max = m_item_list[i_index].Count;
        for (i = 0; i < max; i++)
        {
            if (m_list[i_index][i].obj != null)
            {
                m_list[i_index][i].obj.SetActiveRecursively(true);
            }
        }

        // 見えるリストの数が５個以下ならスクロールバー非表示、ドラッグ無効
        if(i <= 5)
        {
            // i equals the entry count here, destroyed rows included; m_b_drag is written too so
            // EndSub restores the choice made here rather than the one StartSub saved.
            SetDrag(false);
            m_b_drag = false;
            m_scroll.alpha = 0.0f;
        }
        else
        {
            SetDrag(true);  
            m_b_drag = true;
            m_scroll.alpha = 1.0f;
        }

        // Selects the first row, or clears the detail area when the tab is empty; ClickList
        // ignores both while m_is_sub is set.
        if(0 < max)
        {
            ClickList(m_list[i_index][0].obj);
        }
        else
        {
            ClickList(null);
        }
    }

    /**
     * リスト内容設定
     */
    void SetList()
    {
        // Each entry of each tab becomes an inactive prefab instance parented to the grid, with
        // its labels, price, NEW mark, icon and status set from the entry.
        int num = (int)eButton.NUM; 
		// A fresh row array on each call; tabs with no entries are skipped and left null.
		m_list = new sList[num][];
        for (int i = 0; i < num; i++)
        {
            int max = m_item_list[i].Count;
            if(max <= 0)
            {
                continue;
            }

            int index = 0;
            // Set when any row of this tab shows NEW, and copied to the tab's attention mark after
            // the loop.
            bool b_attention = false;
            UILabel name_str = null;
            UISprite sprite = null;
            m_list[i] = new sList[max];

            Dictionary<string, UIShop.sShopData>.KeyCollection key = m_item_list[i].Keys;
            foreach (string key_str in key)
            {
                // Names such as "ListBtn" + 3 + 7 = "ListBtn37" are what ClickList, m_str_list and
                // DeleteList(GameObject) match on.
                m_list[i][index].obj = Instantiate(m_prefab) as GameObject;
                m_list[i][index].obj.name = "ListBtn" + i + index;

                Vector3 pos = m_list[i][index].obj.transform.localPosition;
                pos.y = pos.y - LIST_HEIGHT * index;
                // Local position and scale are read before reparenting and written back after, so
                // the prefab's local layout is kept under the grid.
                Vector3 scale = m_list[i][index].obj.transform.localScale;
                m_list[i][index].obj.transform.parent = m_parent.transform;
                m_list[i][index].obj.transform.localPosition = pos;
                m_list[i][index].obj.transform.localScale = scale;
                // The row remembers its entry's key, which ClickList and SetSelectKey use to look
                // the entry up.
                m_list[i][index].key = key_str;

                ItemDataBase item_data = m_item_list[i][key_str].item;
                ItemSetDataBase item_set_data = m_item_list[i][key_str].set_item;


                // ボタン設定
                m_list[i][index].obj.AddComponent("UIButtonMessage");
                // A click on the row sends ClickButtonList to the Scene object, not to this
                // component.
                UIButtonMessage msg = m_list[i][index].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
                msg.target = m_obj_scene;
                msg.functionName = "ClickButtonList";

                // 名前
                name_str = m_list[i][index].obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel;
                if (item_data != null)
                {
                    name_str.text = item_data.m_name;
                }
                else if (item_set_data != null)
                {
                    name_str.text = item_set_data.m_name;
                }

                // プライス値を選択（こっちを使うこと）
                string price_path = "List_PriceGM";
                // The larger of the GM and RM prices is shown, RM only when strictly larger: GM 0
                // and RM 300 shows 300 as RM, GM 500 and RM 500 shows 500 as GM, and both -1
                // leaves -1, which hides the price.
                int price_value = 0;
                if (item_data != null)
                {
                    price_value = item_data.m_price_gm;
                    if ((item_data.m_price_gm < item_data.m_price_rm))
                    {
                        price_path = "List_PriceRM";
                        price_value = item_data.m_price_rm;
                    }
                }
                else if (item_set_data != null)
                {
                    price_value = item_set_data.m_price_gm;
                    if ((item_set_data.m_price_gm < item_set_data.m_price_rm))
                    {
                        price_path = "List_PriceRM";
                        price_value = item_set_data.m_price_rm;
                    }
                }

                // 表示をする　プライス値はマイナス値なら表示しない
                name_str = m_list[i][index].obj.transform.Find("Label_price").GetComponent("UILabel") as UILabel;
                // A negative price hides the label; the price sprite below is hidden by the same
                // test.
                if (price_value < 0)
                {
                    name_str.enabled = false;
                }
                else
                {
                    name_str.text = price_value.ToString();
                }

                // NEWマーク
                long start_date = 0;
                // Start date of the entry, or 0 when it has neither item nor set, which is never
                // later than m_date_new and so never new.
                if (item_data != null)
                {
                    start_date = item_data.m_start_date;
                }
                else if (item_set_data != null)
                {
                    start_date = item_set_data.m_start_date;
                }

                // NEW when the start is later than now minus NEW_MARK_HOUR hours, i.e. the entry
                // started within the last 24 hours; entries starting after now were already
                // dropped by SetShopList.
                bool b_new = (long.Parse(m_date_new) < start_date) ? true : false;

                // 課金関連
                if ((int)eButton.CHARGE == i)
                {
                    // CHARGE and JFQ rows, and the three AGR keys in any tab, never show NEW or
                    // count toward the tab's attention mark.
                    b_new = false;
                }

                // 課金関連
                if ((int)eButton.JFQ == i)
                {
                    b_new = false;
                }

                // 屋号情報
                if (key_str == "AGR00000" || key_str == "AGR00001" || key_str == "AGR00002")
                {
                    b_new = false;
                }

                if (b_new)
                {
                    b_attention = true;
                }

                // Every sprite under ListBtn_NEW follows the flag.
                UISprite[] new_list = m_list[i][index].obj.transform.Find("ListBtn_NEW").GetComponentsInChildren<UISprite>();
                foreach (UISprite new_mark in new_list)
                {
                    new_mark.enabled = b_new;
                }

                // プライス
                if ((int)eButton.CHARGE == i)
                {
                    // The tab overrides the GM/RM choice for the sprite only: CHARGE rows use the
                    // Yen sprite and JFQ rows the RM sprite, while price_value keeps the amount
                    // chosen above.
                    price_path = "List_PriceYen";
                }

                // 課金関連
                if ((int)eButton.JFQ == i)
                {
                    price_path = "List_PriceRM";
                }

                sprite = m_list[i][index].obj.transform.Find("ListBtn_Price").GetComponent("UISprite") as UISprite;

                if (price_value < 0)
                {
                    sprite.enabled = false;
                }
                else
                {
                    sprite.spriteName = price_path;
                }

                // アイコン
                sprite = m_list[i][index].obj.transform.Find("ListBtn_Icon/List_Icon").GetComponent("UISprite") as UISprite;
                // Gun icons come from the gun atlas and the icons of every other tab from the item
                // atlas.
                if (i == (int)eButton.GUN)
                {
                    sprite.atlas = m_atlas_gun;
                }
                else if (i == (int)eButton.SWORD)
                {
                    sprite.atlas = m_atlas_item;
                }
                else if (i == (int)eButton.GUARD)
                {
                    sprite.atlas = m_atlas_item;
                }
                else if (i == (int)eButton.ITEM)
                {
                    sprite.atlas = m_atlas_item;
                }
                else if (i == (int)eButton.CHARGE)
                {
                    sprite.atlas = m_atlas_item;
                }
                else if (i == (int)eButton.JFQ)
                {
                    sprite.atlas = m_atlas_item;
                }
                else
                {
                    sprite.enabled = false;
                }

                // 屋号情報
                if (key_str == "AGR00000" || key_str == "AGR00001" || key_str == "AGR00002")
                {
                    // AGR rows hide their icon; the sprite name below is still assigned.
                    sprite.enabled = false;
                }

                if (item_data != null)
                {
                    sprite.spriteName = item_data.m_icon;
                }
                else if (item_set_data != null)
                {
                    sprite.spriteName = item_set_data.m_icon;
                }
                
                // パワーアップ
                sprite = m_list[i][index].obj.transform.Find("ListBtn_Gun_status/Gun_st_num").GetComponent("UISprite") as UISprite;
                // An empty status hides the badge; a status containing "kakeru" switches it to the
                // item atlas, any other keeps the prefab's atlas.
                if (item_data != null)
                {
                    if (item_data.m_status == string.Empty)
                    {
                        sprite.enabled = false;
                    }
                    else
                    {
                        if (item_data.m_status.IndexOf("kakeru") >= 0)
                        {
                            sprite.atlas = m_atlas_item;
                        }
                        sprite.spriteName = item_data.m_status; 
                    }
                }
                else if (item_set_data != null)
                {
                    if (item_set_data.m_status == string.Empty)
                    {
                        sprite.enabled = false;
                    }
                    else
                    {
                        if (item_set_data.m_status.IndexOf("kakeru") >= 0)
                        {
                            sprite.atlas = m_atlas_item;
                        }
                        sprite.spriteName = item_set_data.m_status;
                    }
                }

                // ＢＧ
                sprite = m_list[i][index].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
                // Both selection highlights start off; ClickList turns them on for the clicked
                // row.
                sprite.enabled = false;
                sprite = m_list[i][index].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
                sprite.enabled = false;

                // Rows start hidden; ChangeList activates the rows of the tab being shown.
                m_list[i][index].obj.SetActiveRecursively(false);
                index++;
            }
            // Only GUN, SWORD, GUARD and ITEM have marks, matching the four panels made in
            // Initialize; a tab with no entries was skipped above and keeps its mark hidden.
            if (i < (int)eButton.CHARGE) // 課金と特商法は表示しない
            {
                m_attention[i].enabled = b_attention;
            }
        }
         
    }

   /**
　　* リスト項目押下処理
　　*/
    public int ClickList(GameObject i_obj)
    {
        // Returns -1 for a new selection, a cleared selection or input blocked by m_is_sub, and a
        // tab-dependent code when the row already selected is clicked again.
        if (m_is_sub)
        {
            return -1;
        }

        if (i_obj == null)
        {
            // Null clears the detail area: HAVE NOW and PRICE show 0, and the name, text, image,
            // status and price background are emptied or hidden.
            SetItemShow(0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            m_active_item.item = null;
            m_active_item.set_item = null;
            return -1;
        }

        // Repeat click on the selected row: AGR entries and every tab but CHARGE return 0
        // (eButton.GUN), CHARGE returns 1, and nothing on screen changes.
        if (m_str_list == i_obj.name)
        {
            if (m_active_item.item != null)
            {
                // 屋号情報は除く
                string item_id = m_active_item.item.m_id;
                if (item_id == "AGR00000" || item_id == "AGR00001" || item_id == "AGR00002")
                {
                    return (int)eButton.GUN;
                }
            }

            if (m_sel_category == (int)eButton.CHARGE)
            {
                return 1;
            }

            if (m_sel_category == (int)eButton.JFQ)
            {
                return (int)eButton.GUN;
            }

            return (int)eButton.GUN;
        }
        // Stored before the lookup so the next click on this row counts as a repeat.
        m_str_list = i_obj.name;

        // Plays the selection frame animation; SetSelectKey later jumps this animation to its end.
        Animation anim = i_obj.transform.Find("ListBtn_SelectFrame").animation;
        anim.Play();

        int max = m_item_list[m_sel_category].Count;
        UISprite sprite = null;
        string key_str = string.Empty;

        // Highlights only the row whose name matches and takes its key; rows whose object was
        // destroyed are skipped.
        for (int i = 0; i < max; i++)
        {
            if(m_list[m_sel_category][i].obj == null)
            {
                continue;
            }

            bool b_sel = false;
            if (m_list[m_sel_category][i].obj.name == i_obj.name)
            {
                b_sel = true;
                key_str = m_list[m_sel_category][i].key;
            }

            sprite = m_list[m_sel_category][i].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
            sprite.enabled = b_sel;
            sprite = m_list[m_sel_category][i].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
            sprite.enabled = b_sel;
        }

        // The active entry is a copy of the stored value, so a later count change in the
        // dictionary does not reach it until the next selection.
        m_active_item = m_item_list[m_sel_category][key_str];

        ItemDataBase item_data = m_active_item.item;
        ItemSetDataBase item_set_data = m_active_item.set_item;

        string item_text = string.Empty;
        string item_image = string.Empty;
        string item_status = string.Empty;
        string item_name = string.Empty;
        // プライス値表記の背景を選ぶ（こっちを使うこと）:
        string item_price_bg = "ItemShow_Price_Bg";
        // プライス値を選択（こっちを使うこと）:
        int price_value = 0;

        // Same GM/RM rule as the list rows: RM only when strictly larger than GM, which also
        // switches to the RM background.
        if (item_data != null)
        {
            item_text = item_data.m_explain;
            item_image = item_data.m_icon;
            item_status = item_data.m_status;
            item_name = item_data.m_name;
            price_value = item_data.m_price_gm;
            if (item_data.m_price_gm < item_data.m_price_rm)
            {
                price_value = item_data.m_price_rm;
                item_price_bg = "ItemShow_Price_Bg_RM";
            }
        }
        else if (item_set_data != null)
        {
            item_text = item_set_data.m_explain;
            item_image = item_set_data.m_icon; 
            item_status = item_set_data.m_status;
            item_name = item_set_data.m_name;
            price_value = item_set_data.m_price_gm;
            if (item_set_data.m_price_gm < item_set_data.m_price_rm)
            {
                price_value = item_set_data.m_price_rm;
                item_price_bg = "ItemShow_Price_Bg_RM";
            }
        }

        // CHARGE always uses the Yen background, unless the price is negative, which hides the
        // background.
        if ((int)eButton.CHARGE == m_sel_category)
        {
            item_price_bg = "ItemShow_PriceYen_Bg";
        }

        // プライス値をマイナス値を指定したら非表示にさせる
        if (price_value < 0)
        {
            item_price_bg = string.Empty;
        }

        // The entry's count drives HAVE NOW, so a negative count hides it and 0 shows 0.
        SetItemShow(m_active_item.count, price_value, item_name, item_text, item_image, item_status, item_price_bg);

        return -1;
    }

    /**
     * アイテム情報表示
     */
    void SetItemShow(int i_have, int i_price, string i_name, string i_text, string i_image, string i_status, string i_bg)
    {
        // Each setter hides its widget on a negative number or an empty string, so callers clear
        // parts of the detail area by passing those.
        SetHaveNow(i_have);
        SetPrice(i_price);
        SetItemName(i_name);
        SetText(i_text);
        SetImage(i_image);
        SetStatus(i_status);
        SetPriceBg(i_bg);
    }

    /**
     * ドラッグの有効・無効
     */
    public void SetDrag(bool i_valid)
    {
        // Switching off the UIDraggablePanel component stops the list from being dragged.
        m_drag_panel.enabled = i_valid;
    }

    /**
     * 固有アイテムデータを設定
     */
    public void SetListItemData(List<itemData> i_data) 
    {
        // For each owned item record, writes its count into every entry of its tab whose item id,
        // or whose set's m_item_id, equals the record's id.
        int max = i_data.Count;
        for (int i = 0; i < max; i++)
        {
            uint itemType = i_data[i].ItemType;
            string itemId = i_data[i].ItemId;

            // ItemType がカテゴリーの範囲内かどうか判定
            if (itemType >= (uint)eButton.NUM)
            {
                continue;
            }

            // Records with no entry keyed by their id are skipped, even when a set in that tab
            // contains the item.
            if (!m_item_list[itemType].ContainsKey(itemId))
            {
                continue;
            }

            // Changes are collected and written after the loop because the dictionary cannot be
            // modified while its keys are enumerated, and because data is a struct copy whose
            // change alone does not update the stored value.
            List<string> keys = new List<string>();
            List<sShopData> values = new List<sShopData>();
            int searchable_item_count = 0;

            Dictionary<string, sShopData>.KeyCollection key = m_item_list[itemType].Keys;
            foreach (string key_str in key)
            {
                sShopData data = m_item_list[itemType][key_str];
                ItemDataBase item = data.item;
                ItemSetDataBase item_set = data.set_item;
                string str = string.Empty;

                if (item != null)
                {
                    str = item.m_id;
                }
                else if (item_set != null)
                {
                    str = item_set.m_item_id;
                }

                if (str != string.Empty)
                {
                    if (str == itemId)
                    {
                        // 指定の固有アイテムデータに更新
                        data.count = i_data[i].ItemCount;
                        keys.Add(key_str);
                        values.Add(data);
                        searchable_item_count++;
                    }
                }
            }

            // データを更新する
            for (int j = 0; j < searchable_item_count; j++)
            {
                // Remove then Add stores the updated struct under the same key; rows find entries
                // by key, so the rows on screen are unaffected.
                m_item_list[itemType].Remove(keys[j]);
                m_item_list[itemType].Add(keys[j], values[j]);
            }
        }
    }

    /**
     * 装備品データを設定
     */
    public void SetListEquipData(List<equipItemData> i_data)
    {
        // Same count update as SetListItemData for equipment records, then opens a tab; it relies
        // on rows built by SetShopList, so it has to run after that.
        int max = i_data.Count;
        for (int i = 0; i < max; i++)
        {
            uint itemType = i_data[i].ItemType;
            string itemId = i_data[i].ItemId;

            if (!m_item_list[itemType].ContainsKey(itemId))
            {
                continue;
            }

            List<string> keys = new List<string>();
            List<sShopData> values = new List<sShopData>();
            int searchable_item_count = 0;

            Dictionary<string, sShopData>.KeyCollection key = m_item_list[itemType].Keys;
            foreach (string key_str in key)
            {
                sShopData data = m_item_list[itemType][key_str];
                ItemDataBase item = data.item;
                ItemSetDataBase item_set = data.set_item;
                string str = string.Empty;

                if (item != null)
                {
                    str = item.m_id;
                }
                else if (item_set != null)
                {
                    str = item_set.m_item_id;
                }

                if (str != string.Empty)
                {
                    if (str == itemId)
                    {
                        // 指定の固有アイテムデータに更新
                        data.count = i_data[i].ItemCount;
                        keys.Add(key_str);
                        values.Add(data);
                        searchable_item_count++;
                    }
                }
            }

            // データを更新する
            for (int j = 0; j < searchable_item_count; j++)
            {
                m_item_list[itemType].Remove(keys[j]);
                m_item_list[itemType].Add(keys[j], values[j]);
            }
        }

        bool is_success = false;

        // 遷移前に鍵を選んでいるなら、アイテムのカテゴリを全て調べてそのアイテムをアクティブにさせる
        if (m_prev_scene_select_treasure != -1 && m_prev_scene_select_treasure != (int)eButton.ITEM)
        {
            // A treasure key found in the ITEM list opens that tab with the key selected;
            // otherwise the index is cleared and the default tab below is opened.
            if (SetSelectKey(m_prev_scene_select_treasure))
            {
                is_success = true;
            }
            else
            {
                m_prev_scene_select_treasure = -1;
            }
        }

        // 宝箱から来たわけじゃないなら従来通りの処理
        if (!is_success && gmrm == 0)
        {
            // m_is_sub is cleared so ChangeList's ClickList can select the first row, then set to
            // true, leaving input blocked until EndSub.
            m_is_sub = false;
            m_button_category[0].image.normalSprite = "Btn_" + BUTTON_TEXT[0] + "_ov";
            m_button_category[0].normal.spriteName = "Btn_" + BUTTON_TEXT[0] + "_ov";
            // The static tab is kept from the last visit unless it left by Btn_Back.
            m_sel_category = 0;
            ChangeList(0);
            m_is_sub = true;
        }
        else if (!is_success && gmrm == 1)
        {
            // Same opening sequence for the JFQ tab, index 5.
            m_is_sub = false;
            m_sel_category = 5;
            m_button_category[5].image.normalSprite = "Btn_" + BUTTON_TEXT[5] + "_ov";
            m_button_category[5].normal.spriteName = "Btn_" + BUTTON_TEXT[5] + "_ov";
            ChangeList(5);
            m_is_sub = true;
        }
        else if (!is_success && gmrm == 2)
        {
            // Same opening sequence for the CHARGE tab, index 4.
            m_is_sub = false;
            m_sel_category = 4;
            m_button_category[4].image.normalSprite = "Btn_" + BUTTON_TEXT[4] + "_ov";
            m_button_category[4].normal.spriteName = "Btn_" + BUTTON_TEXT[4] + "_ov";
            ChangeList(4);
            m_is_sub = true;
        }
    }

    /**
     * 現在選択しているアイテムの所持数を増やす
     */
    void PlusItemNum(int i_num)
    {
        // Category and id come from the active item or, for a set, from its category and
        // m_item_id; with neither, nothing changes.
        int category = -1;
        string id = string.Empty;

        if (m_active_item.item != null)
        {
            category = m_active_item.item.m_category;
            id = m_active_item.item.m_id;
        }
        else if (m_active_item.set_item != null)
        {
            category = m_active_item.set_item.m_category;
            id = m_active_item.set_item.m_item_id;
        }

        if ((category < 0 || id == string.Empty))
        {
            return;
        }

        // The entry's m_category is used as the tab index, and nothing changes when that tab has
        // no entry keyed by the id.
        if (!m_item_list[category].ContainsKey(id))
        {
            return;
        }

        List<string> keys = new List<string>();
        List<sShopData> values = new List<sShopData>();
        int searchable_item_count = 0;
        int have_num = 0;

        Dictionary<string, sShopData>.KeyCollection key = m_item_list[category].Keys;
        foreach (string key_str in key)
        {
            sShopData data = m_item_list[category][key_str];
            ItemDataBase item = data.item;
            ItemSetDataBase item_set = data.set_item;
            string str = string.Empty;

            if (item != null)
            {
                str = item.m_id;
            }
            else if (item_set != null)
            {
                str = item_set.m_item_id;
            }

            if (str != string.Empty)
            {
                if (str == id)
                {
                    // Every matching entry gets i_num added, and have_num keeps the last one's new
                    // total, e.g. a count of 2 plus i_num 3 shows 5.
                    data.count += i_num;
                    have_num = data.count;
                    keys.Add(key_str);
                    values.Add(data);
                    searchable_item_count++;
                }
            }
        }

        // 購入したアイテムの数をUIShop.sShopDataに対して増やす
        for (int i = 0; i < searchable_item_count; i++)
        {
            m_item_list[category].Remove(keys[i]);
            m_item_list[category].Add(keys[i], values[i]);
        }
        
        // HAVE NOW is updated directly; m_active_item.count keeps its old value.
        SetHaveNow(have_num);
    }

    /**
     * 現在選択しているアイテムの所持数を−１する
     */
    void MinusItemNum()
    {
        // Fixed to entry ITM00000 of tab 3 (ITEM) whatever is selected; the count goes down with
        // no lower bound, so 0 becomes -1, and HAVE NOW changes only when that entry is the active
        // item.
        int category = 3;
        string id = "ITM00000";

        if (!m_item_list[category].ContainsKey(id))
        {
            return;
        }

        sShopData temp = m_item_list[category][id];
        temp.count--;
        m_item_list[category].Remove(id);
        m_item_list[category].Add(id, temp);

        if (m_active_item.item == null)
        {
            return;
        }

        if (id == m_active_item.item.m_id)
        {
            SetHaveNow(temp.count);
        }
    }

    public void BuyItem()
    {
        // Members buy through a server request; guests buy locally.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            string user_id = m_user_data.UserID;
            if (user_id == null || user_id == string.Empty)
            {
                // An empty or null user ID falls back to the one held by UserDataManager.
                user_id = UserDataManager.GetInstance().UserID;
            }

            if (m_active_item.item != null)
            {
                // 装備アイテムの購入APIを使用する
                uint category = (uint)m_active_item.item.m_category;
                string item_id = m_active_item.item.m_id;
                // Gun, sword and guard go through the equipment request, the two slot ids have
                // their own requests, and any other item uses the generic item request; each
                // branch nulls the other four fields so the polling methods see only the new
                // request.
                if (category == (uint)eButton.GUN
                    || category == (uint)eButton.SWORD
                    || category == (uint)eButton.GUARD
                   )
                {
                    m_api_buy_equip = new buyEquipItem();
                    // ガン・ソード・ガードの購入の場合
                    m_api_buy_equip.request(user_id, category, item_id);
                    m_api_buy_item = null;
                    m_api_buy_set = null;
                    m_api_buy_gun = null;
                    m_api_buy_bomb = null;
                }
                else if (item_id == "ITM00100")
                {
                    m_api_buy_gun = new buyGunSlot();
                    // ガンスロットの購入の場合
                    m_api_buy_gun.request(user_id);
                    m_api_buy_item = null;
                    m_api_buy_equip = null;
                    m_api_buy_set = null;
                    m_api_buy_bomb = null;
                }
                else if (item_id == "ITM00110")
                {
                    m_api_buy_bomb = new buyBombSlot();
                    // ボムの購入の場合
                    m_api_buy_bomb.request(user_id);
                    m_api_buy_item = null;
                    m_api_buy_equip = null;
                    m_api_buy_set = null;
                    m_api_buy_gun = null;
                }
                else
                {
                    m_api_buy_item = new buyItem();
                    // ガン・ソード・ガード以外のアイテム購入の場合
                    m_api_buy_item.request(user_id, category, item_id);
                    m_api_buy_equip = null;
                    m_api_buy_set = null;
                    m_api_buy_gun = null;
                    m_api_buy_bomb = null;
                }
            }
            else if (m_active_item.set_item != null)
            {
                m_api_buy_set = new buySetItem();
                // ITMセットの場合（全種類）
                m_api_buy_set.request(user_id, (uint)m_active_item.set_item.m_category, m_active_item.set_item.m_set_id);
                m_api_buy_item = null;
                m_api_buy_equip = null;
                m_api_buy_gun = null;
                m_api_buy_bomb = null;
            }
        }
        else
        {
            if (m_active_item.item != null)
            {
                // Guests receive one unit of the item, or m_item_count units of the set's item,
                // and the guest data is saved; no request field changes, and IsComplete reports
                // true for guests.
                GuestUserDataManager.GetInstance().BuyItem((uint)m_active_item.item.m_category, m_active_item.item.m_id, 1);
            }
            else if (m_active_item.set_item != null)
            {
                GuestUserDataManager.GetInstance().BuyItem((uint)m_active_item.set_item.m_category, m_active_item.set_item.m_item_id, (uint)m_active_item.set_item.m_item_count);
            }
            GuestUserDataManager.GetInstance().Save(false);
        }
    }

    public bool IsComplete()
    {
        // Reports on the request BuyItem started, testing the fields in declaration order; with no
        // request, or for guests, the purchase counts as complete.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_item != null)
            {
                return m_api_buy_item.isComplete();
            }
            else if (m_api_buy_equip != null)
            {
                return m_api_buy_equip.isComplete();
            }
            else if (m_api_buy_set != null)
            {
                return m_api_buy_set.isComplete();
            }
            else if (m_api_buy_gun != null)
            {
                return m_api_buy_gun.isComplete();
            }
            else if (m_api_buy_bomb != null)
            {
                return m_api_buy_bomb.isComplete();
            }
        }

        return true;
    }

    public bool IsError()
    {
        // False for guests or when no request exists.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_item != null)
            {
                return m_api_buy_item.isError();
            }
            else if (m_api_buy_equip != null)
            {
                return m_api_buy_equip.isError();
            }
            else if (m_api_buy_set != null)
            {
                return m_api_buy_set.isError();
            }
            else if (m_api_buy_gun != null)
            {
                return m_api_buy_gun.isError();
            }
            else if (m_api_buy_bomb != null)
            {
                return m_api_buy_bomb.isError();
            }
        }

        return false;
    }

    public int GetErrorCode()
    {
        // 0 for guests or when no request exists.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_item != null)
            {
                return m_api_buy_item.GetErrorCode;
            }
            else if (m_api_buy_equip != null)
            {
                return m_api_buy_equip.GetErrorCode;
            }
            else if (m_api_buy_set != null)
            {
                return m_api_buy_set.GetErrorCode;
            }
            else if (m_api_buy_gun != null)
            {
                return m_api_buy_gun.GetErrorCode;
            }
            else if (m_api_buy_bomb != null)
            {
                return m_api_buy_bomb.GetErrorCode;
            }
        }

        return 0;
    }

    public string GetErrorMessage()
    {
        // Empty string for guests or when no request exists.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_item != null)
            {
                return m_api_buy_item.GetErrorMessage;
            }
            else if (m_api_buy_equip != null)
            {
                return m_api_buy_equip.GetErrorMessage;
            }
            else if (m_api_buy_set != null)
            {
                return m_api_buy_set.GetErrorMessage;
            }
            else if (m_api_buy_gun != null)
            {
                return m_api_buy_gun.GetErrorMessage;
            }
            else if (m_api_buy_bomb != null)
            {
                return m_api_buy_bomb.GetErrorMessage;
            }
        }

        return string.Empty;
    }

    public int GetResult()
    {
        // 0 for guests or when no request exists.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_item != null)
            {
                return m_api_buy_item.getResult();
            }
            else if (m_api_buy_equip != null)
            {
                return m_api_buy_equip.getResult();
            }
            else if (m_api_buy_set != null)
            {
                return m_api_buy_set.getResult();
            }
            else if (m_api_buy_gun != null)
            {
                return m_api_buy_gun.getResult();
            }
            else if (m_api_buy_bomb != null)
            {
                return m_api_buy_bomb.getResult();
            }
        }

        return 0;
    }

    public void SetGunSlotCount(int i_count)
    {
        // Must be set before SetShopList to decide whether the gun slot entry is listed.
        m_gun_slot_count = i_count;
    }

    /**
     * ガンスロット購入時に購入後の数を所持数として返す
     */
    public int GetGunSlotCount()
    {
        // -1 for guests or when the last member purchase was not a gun slot; otherwise the
        // request's response, cast to int.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_gun != null)
            {
                return (int)m_api_buy_gun.getResponse();
            }
        }

        return -1;
    }

    public void SetBombCount(int i_count)
    {
        // Must be set before SetShopList to decide whether the bomb entry is listed.
        m_bomb_count = i_count;
    }

    /**
     * ボム装置購入時に購入後の数を所持数として返す
     */
    public int GetBombCount()
    {
        // -1 for guests or when the last member purchase was not a bomb; otherwise the request's
        // response, cast to int.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_buy_bomb != null)
            {
                return (int)m_api_buy_bomb.getResponse();
            }
        }

        return -1;
    }


    private bool SetSelectKey(int i_prev_scene_select_treasure)
    {
        bool is_get_key = false; // 条件検索があると思われるのでフラグ変数をワンクッション置いた
        string item_id = null; // ローカル変数のスタイルが動いているのでこうした

        // Maps treasure index 0, 1 and 2 to ITM00004, ITM00003 and ITM00002; any other index
        // returns false.
        switch (i_prev_scene_select_treasure)
        {
            case 0:
                is_get_key = true;
                item_id = "ITM00004";
                break;
            case 1:
                is_get_key = true;
                item_id = "ITM00003";
                break;
            case 2:
                is_get_key = true;
                item_id = "ITM00002";
                break;
            default:
                break;
        }

        if(!is_get_key)
        {
            CustomDebug.Log("[I] UIShop : key item is not able to buy..(key_type="+i_prev_scene_select_treasure+")");
            return false;
        }

        int searcheble_index = -1;
        int category_max = 0;
        string key = null;

        // The ITEM row array is null when that tab had no entries, which leaves zero rows to
        // search.
        if (m_list.Length > (int)eButton.ITEM && m_list[(int)eButton.ITEM] != null)
        {
            category_max = m_list[(int)eButton.ITEM].Length;
        }

        // Searches ITEM rows in display order for the first plain item with the wanted id; set
        // rows are skipped.
        for (int i = 0; i < category_max; i++)
        {
            key = m_list[(int)eButton.ITEM][i].key; 
            if (m_item_list[(int)eButton.ITEM][key].item == null)
            {
                continue;
            }

            if (m_item_list[(int)eButton.ITEM][key].item.m_id == item_id)
            {
                searcheble_index = i;
                break;
            }
        }
        if (searcheble_index < 0)
        {
            CustomDebug.Log("[I] UIShop : key item is not found..(key_type=" + i_prev_scene_select_treasure + ")");
            return false;
        }

        // ボードへ移動だ
        m_sel_category = (int)eButton.ITEM;
        // Opens the ITEM tab as PlayCategoryButtonAnim does, but without playing the tab animation
        // or resetting the sprites of the other tabs.
        m_button_category[m_sel_category].image.normalSprite = "Btn_" + BUTTON_TEXT[m_sel_category] + "_ov";
        m_button_category[m_sel_category].normal.spriteName = "Btn_" + BUTTON_TEXT[m_sel_category] + "_ov";
        // ChangeList selects row 0 unless m_is_sub is set.
        ChangeList(m_sel_category);

        // ここから先は動画なし　無効のためオフとオンの処理
        bool is_sub_local = m_is_sub; // 復帰用
        // m_str_list is cleared and m_is_sub lifted for this one call, so ClickList selects the
        // key row even if row 0 was just selected or input is blocked; the previous m_is_sub is
        // put back after.
        m_str_list = string.Empty;
        m_is_sub = false;
        ClickList(m_list[m_sel_category][searcheble_index].obj);
        m_is_sub = is_sub_local; // 復帰


        // 動画ナシ表示だ
        Animation anim = m_list[m_sel_category][searcheble_index].obj.transform.Find("ListBtn_SelectFrame").animation;
        if (anim != null && anim.clip != null)
        {
            // Moves the selection frame animation to its end so the row looks already selected
            // without the animation playing out.
            anim[anim.clip.name].time = anim[anim.clip.name].length;
        }

        return true;
    }
}
