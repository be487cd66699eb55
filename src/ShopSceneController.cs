/*
 * Drives the shop scene as a per-frame state machine. Awake maps every eStatus value to a handler,
 * and Update runs the handler for m_status once per frame unless the quit window is open. Loading
 * runs REQUEST_GUN_SLOT, REQUEST_BOMB, INIT, INIT2 and INIT3 in order, each polling a server
 * request issued by the step before it; guests start at INIT and read local guest data instead.
 * After the fade-in, a four-step tutorial may run before MAIN. Button callbacks move the machine
 * into the purchase confirmation window, the guest invitation dialog, a purchase (BUY) or the
 * real-money billing states. A failed step stores its error, records itself in m_backstatus and
 * switches to NET_ERROR, where OnGUI reissues that step's request on retry and restores m_status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/** ショップユーザーインターフェース切替クラス */
public class ShopSceneController : MonoBehaviour
{
    /// <summary>
    /// Item id compared with the selected item's m_id, or a set item's m_item_id, in Btn_Yes. A
    /// match sets m_buy_sandglass, so UpdateBuy also raises m_user_data.Sandglass and the console's
    /// sandglass number.
    /// </summary>
    private const string SANDGLASS_ID = "ITM00000";

    //! 現在ステータス.
    public enum eStatus
    {
        //メイン画面
        REQUEST_GUN_SLOT = 0,           //!< 銃スロット情報取得中.
        REQUEST_BOMB,                   //!< ボム情報取得中.
        INIT,                           //!< 初期化1
        INIT2,                          //!< 初期化2
        INIT3,                          //!< 初期化3
        FADEIN,             //!< フェードイン中
        TUTORIAL_1,         //!< チュートリアルステータス
        TUTORIAL_2,         //!< チュートリアルステータス
        TUTORIAL_3,
        TUTORIAL_4,
        MAIN,               //!< メイン

        //課金確認画面
        SUB_START,              //!< サブ開始
        SUB,                    //!< サブ
        SUB_END,                //!< サブ終了

        //仮会員限定ダイアログ画面
        GUEST_START,            //!< ゲスト開始
        GUEST,                  //!< ゲスト
        GUEST_END,              //!< ゲスト終了

        BUY,                //!< 購入中
        BUTTON,             //!< ボタンを押されたステータス
        FADEOUT,            //!< フェードアウト中

        BEFORE_IAB_PURCHASE_COMMUNICATION,  //!< GooglePlay課金プラットフォーム前処理通信中
        IAB_PURCHASE,                       //!< GooglePlay課金プラットフォーム課金処理中
        AFTER_IAB_PURCHASE_COMMUNICATION,   //!< GooglePlay課金プラットフォーム後処理通信中

        NET_ERROR,      //!< 通信エラー

        /// <summary>
        /// Count of the values above it, used to size m_update_main. It must stay last and is never
        /// used as a status.
        /// </summary>
        NUM             //!< 要素数
    }

    /// <summary>
    /// Starts at MAIN, but Awake overwrites it with REQUEST_GUN_SLOT before any Update runs, and
    /// Start moves guests on to INIT.
    /// </summary>
    eStatus m_status = eStatus.MAIN;              //!< 現在のステータス
    /// <summary>
    /// The step that failed when m_status became NET_ERROR. OnGUI uses it to choose which request
    /// to reissue and then copies it back into m_status.
    /// </summary>
    eStatus m_backstatus = eStatus.MAIN;          //!< バックアップのステータス

    /// <summary>
    /// Signature of every per-status handler stored in m_update_main. Handlers take no arguments
    /// and communicate only through fields.
    /// </summary>
    private delegate void UpDateMain();            //!< ステータスの処理クラスの型.

    /// <summary>
    /// Item ids whose purchase sets m_buy_gmy in Btn_Yes. For these, UpdateBuy adds the item's
    /// m_sell_price_gm to GameMoney once the purchase request has completed.
    /// </summary>
    private string[] GMY_ID_Array = new string[]
    {
        "GMY00000",
        "GMY00001",
        "GMY00002"
    };

    
    /// <summary>
    /// Set in Btn_Yes and read in UpdateBuy, where it is checked before m_buy_sandglass.
    /// </summary>
    private bool            m_buy_gmy;   //!< (銃ステータス以外のアイテム専用)ゲームマネーで購入フラグ。(ゲームマネー=trueでゲームマネー購入、そうじゃないならリアルマネー購入)
    // 通信エラー時のエラーコードとメッセージ表示
    private int             m_error_code;           //!< エラーコード
    /// <summary>
    /// Together with m_error_code, filled by each failing step just before it switches to
    /// NET_ERROR, and passed unchanged to ErrorDialog.NetworkErrorDisp in OnGUI.
    /// </summary>
    private string          m_error_mes = string.Empty; //!< エラー文番号
    /// <summary>
    /// Filled in Awake with one delegate per eStatus value. Update calls the entry at index
    /// (int)m_status, so an entry left unassigned would throw when its status is reached.
    /// </summary>
    private UpDateMain[]    m_update_main;          //!< ステータスの処理配列

    // 通信用
    private getEquipList                m_api_equip;           // 装備情報取得
    /// <summary>
    /// These request objects are created once in Awake and reused. A step calls request() and later
    /// polls isComplete, isError and getResponse on the same instance, and OnGUI calls request() on
    /// it again for a retry.
    /// </summary>
    private startMainMenu               m_api_main_menu;       // ホーム情報取得
    private getNowTime                  m_api_now_time;        // NOW TIME取得
    private getItemList                 m_api_item_list;       // アイテム情報取得
    private getEquipItemList            m_api_equip_list;      // 装備アイテム情報取得

    private ScreenManager               m_screen;               //!< スクリーンマネージャー
    private TimeManager                     m_time_manager;          //!< タイムマネージャー
    private UserDataManager             m_user_data;            //!< ユーザーデータマネージャー
    private UIConsole                   m_ui_console;           //!< コンソールUI
    private UIShop                      m_ui_shop;              //!< ショップUI
    private UIShopSub                   m_ui_shop_sub;          //!< ショップサブUI
    private UISubWindowBig              m_ui_sub_big;           //!< 仮会員限定ダイアログ
    private UIConnecting          m_ui_connecting;        //!< 通信ウィンドウUI
    private UIQuit                      m_ui_quit;              //!< 終了ウィンドウUI

    /// <summary>
    /// m_active_item and m_active_set_item are copied from UIShop when a list entry is clicked.
    /// Code checks m_active_item first and falls back to the set item, so only one of them drives a
    /// purchase.
    /// </summary>
    private ItemDataBase                m_active_item;          //!< アクティブアイテム情報
    private ItemSetDataBase             m_active_set_item;      //!< アクティブセットアイテム情報

    /// <summary>
    /// Set in Btn_Yes when the single item or the set's item id equals SANDGLASS_ID. UpdateBuy
    /// checks it only when m_buy_gmy is false.
    /// </summary>
    private bool                        m_buy_sandglass;        //!< 砂時計購入フラグ
    private string                      m_next_scene = string.Empty;        //!< ネクストシーン
    /// <summary>
    /// The list button that was clicked. UpdateBuy passes it to DeleteList to remove a gun slot or
    /// bomb entry once UIShop's count reaches 3.
    /// </summary>
    private GameObject                  m_buy_obj;              //!< 購入ボタンのオブジェクト

    private InAppBillingManager         m_iab_manager;                  //!< IABマネージャー
    /// <summary>
    /// Billing data looked up by the active item's m_id. Its m_id goes into the finishBilling
    /// request, and its m_game_money is added to RealMoney after a successful purchase.
    /// </summary>
    private BillingItemDataBase         m_purchase_billing_item_data;   //!< 購入対象課金データ
    /// <summary>
    /// billingId taken from the startBilling response and sent back in the finishBilling request.
    /// </summary>
    private uint                        m_purchase_billing_unique_id;   //!< 購入対象固有ID
    /// <summary>
    /// Seconds accumulated with Time.deltaTime while the billing states wait. It is reset to zero
    /// when each stage starts and, in IAB_PURCHASE, after each 120-second timeout.
    /// </summary>
    private float                       m_wait_purchase_timer;          //!< 購入関連待機タイマ
    /// <summary>
    /// Decides whether finishBilling reports SUCCESS or FAIL, and whether RealMoney is increased
    /// afterwards.
    /// </summary>
    private bool                        m_b_purchase_succeded;          //!< 購入成功フラグ
    private startBilling                m_api_start_billing;            //!< 課金開始API
    private finishBilling               m_api_finish_billing;           //!< 課金終了API
    private BillingItemDataManager      m_billing_item_data_manager;    //!< 課金アイテムデータマネージャー
    private SoundManager                m_sound_manager;                //サウンドマネージャー
    /// <summary>
    /// User id sent with every request this class makes. Start reads it from UserDataManager.
    /// </summary>
    string                              m_user_id;

　　/*チュートリアル共通*/
    TutorialWindowMenu                  m_tutorial_window;     //!< メニューチュートリアルウィンドウ用
    TutorialSubWindow                   m_tutorial_sub_window;     //!< メニューチュートリアルぷらす用
    addPresent              m_add_present_api;              //!< プレゼント共通用API
    ScoreManager            m_score_mng;                    //!< スコアマネージャー
    /// <summary>
    /// One-element present list built in RequestTutorialSubWindow. RequestTutorialNetwork sends it
    /// to the server for members or adds it locally for guests.
    /// </summary>
    private itemDataList[]   m_tutorial_present_item = null; //!< チュートリアルプレゼント用アイテム
    /// <summary>
    /// Present type id passed both to the tutorial sub window and to the addPresent request.
    /// </summary>
    string                      m_tutorial_present_type_id = "PRE00015";//!< チュートリアル用プレゼントタイプ
    /// <summary>
    /// Created anew for each tutorial save request in RequestSetTutorialNetwork and polled in
    /// UpdateSetTutorialNetwork.
    /// </summary>
    setTutorialData             m_api_tutorial;
#region Unity State Function
    /**
     * アウェイク.
     */
    private void Awake()
    {
        // Members begin by fetching gun slots. Start overrides this with INIT for guests.
        m_status = eStatus.REQUEST_GUN_SLOT;

        // 通信用APIクラス作成
        m_api_equip = new getEquipList();               // 装備情報取得
        m_api_main_menu = new startMainMenu();          // ホーム情報取得
        m_api_now_time = new getNowTime();              // NOW TIME取得
        m_api_item_list = new getItemList();            // アイテム情報取得
        m_api_equip_list = new getEquipItemList();      // 装備アイテム情報取得
        m_api_start_billing = new startBilling();
        m_api_finish_billing = new finishBilling();

        //メインステータスの配列を作成
        m_update_main = new UpDateMain[(int)eStatus.NUM];
        m_update_main[(int)eStatus.REQUEST_GUN_SLOT] = UpdateRequestGunSlot;
        m_update_main[(int)eStatus.REQUEST_BOMB] = UpdateRequestBomb;
        m_update_main[(int)eStatus.INIT] = Updateinit;
        m_update_main[(int)eStatus.INIT2] = Updateinit2;
        m_update_main[(int)eStatus.INIT3] = Updateinit3;
        m_update_main[(int)eStatus.FADEIN] = UpdateFadein;
        m_update_main[(int)eStatus.TUTORIAL_1] = UpdateTutorial_1;
        m_update_main[(int)eStatus.TUTORIAL_2] = UpdateTutorial_2;
        m_update_main[(int)eStatus.TUTORIAL_3] = UpdateTutorial_3;
        m_update_main[(int)eStatus.TUTORIAL_4] = UpdateTutorial_4;
        m_update_main[(int)eStatus.MAIN] = UpdateMain;
        m_update_main[(int)eStatus.SUB_START] = UpdateSubStart;
        m_update_main[(int)eStatus.SUB] = UpdateSub;
        m_update_main[(int)eStatus.SUB_END] = UpdateSubEnd;
        m_update_main[(int)eStatus.GUEST_START] = UpdateGuestStart;
        m_update_main[(int)eStatus.GUEST] = UpdateGuest;
        m_update_main[(int)eStatus.GUEST_END] = UpdateGuestEnd;
        m_update_main[(int)eStatus.BUY] = UpdateBuy;
        m_update_main[(int)eStatus.BUTTON] = UpdateButton;
        m_update_main[(int)eStatus.FADEOUT] = UpdateFadeout;

        m_update_main[(int)eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION] = UpdateBeforeIABPurchaseCommunication;
        m_update_main[(int)eStatus.IAB_PURCHASE] = UpdateInAppBillingPurchase;
        m_update_main[(int)eStatus.AFTER_IAB_PURCHASE_COMMUNICATION] = UpdateAfterIABPurchaseCommunication;
        m_update_main[(int)eStatus.NET_ERROR] = UpdateNetError;

        // Both tutorial components come from the same TutorialSystem object. They are initialised
        // in Awake, before Start, so the tutorial can be requested as soon as the fade-in ends.
        m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
        m_tutorial_window.Initialize();
        m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
        m_tutorial_sub_window.Initialize();
    }

    /**
    * スタート時にコールされる関数.
    */
    private void Start()
    {
        // スクリーンマネージャの取得
        m_screen = GameObject.Find("Screen").GetComponent(typeof(ScreenManager)) as ScreenManager;
        m_user_data = UserDataManager.GetInstance();
		m_time_manager = TimeManager.GetInstance();
        m_score_mng = ScoreManager.GetInstance();

        m_user_data.Initialize();
		m_time_manager.Initialize();

        m_ui_console = GetComponent(typeof(UIConsole)) as UIConsole;
        m_ui_shop = GetComponent(typeof(UIShop)) as UIShop;
        m_ui_shop_sub = GetComponent(typeof(UIShopSub)) as UIShopSub;
        m_ui_sub_big = GetComponent(typeof(UISubWindowBig)) as UISubWindowBig;
        m_ui_connecting = GetComponent(typeof(UIConnecting)) as UIConnecting;
		m_ui_quit = GetComponent(typeof(UIQuit)) as UIQuit;

        m_ui_console.Initialize();
		// Reads PrevSceneSelectTreasure before the next line resets it. Swapping the two lines
		// would always pass -1.
		m_ui_shop.Initialize(m_score_mng.PrevSceneSelectTreasure);
        m_score_mng.PrevSceneSelectTreasure = -1;//次に来た時はMAIN.csによるチュートリアル制御。
		m_ui_shop_sub.Initialize();
        m_ui_sub_big.Initialize();
        // The big sub window is used here only for the guest invitation, so its text is set once.
        m_ui_sub_big.SetText(UISubWindowBig.eMessageType.GUEST_INVITATION);
        m_ui_connecting.Initialize();
		m_ui_quit.Initialize();

        m_iab_manager = InAppBillingManager.GetInstance();      // インスタンス取得
        m_billing_item_data_manager = BillingItemDataManager.GetInstance(); // インスタンス取得
        m_sound_manager = SoundManager.GetInstance();           // インスタンス取得

        if (m_user_data == null)
        {
            CustomDebug.Log("Shop: Start() : m_user_data==null");
            m_user_id = null;   // 失敗したらnullを設定
        }
        else
        {
            m_user_id = m_user_data.UserID;
        }

        // Reads UserID from the singleton again when the first read gave null or an empty string.
        if (m_user_id == null || m_user_id == string.Empty)
        {
            m_user_id = UserDataManager.GetInstance().UserID;
        }
        // 会員状態判定
        if(GameDataManager.GetInstance().MembershipFlag)
        {
            // 会員状態
            m_api_equip.request(m_user_id);
            // REQUEST_GUN_SLOT, set in Awake, polls this request from the next Update.
            m_ui_connecting.StartDispConnecting();
        }
        else
        {
            // 仮会員状態
            // チュートリアル進行具合に関わらず、、、
            m_ui_shop.SetGunSlotCount(2);      // 仮会員は・・・2（アニメーション始まっても終わらないので、終わったと思われる）
            m_ui_shop.SetBombCount(1);         // 仮会員は1。
            m_api_now_time.request(m_user_id);
            m_ui_connecting.StartDispConnecting();
            m_status = eStatus.INIT;
        }

        // ショップトップ画面へ遷移.
        m_ui_shop.StartSub();
    }

    /**
     * フレーム Update.
     */
    private void Update()
	{
		// 終了用ウィンドウが起動中は他の処理を受け付けない
		if(m_ui_quit.UpdateQuit())
		{
			return;
		}

        m_ui_console.UpdateConsole();
        // Exactly one handler runs per frame. A handler that changes m_status takes effect on the
        // next frame.
        m_update_main[(int)m_status]();
    }
#endregion //Unity State Function

#region Function

    //=========================================================================================
    /**
     * ステータス：銃スロット情報取得中
     */
    private void UpdateRequestGunSlot()
    {
        // 通信中
        if (!m_api_equip.isComplete())
        { 
            return;
        }

        // 異常終了
        if (m_api_equip.isError())
        {
            CustomDebug.Log("[E] getEquipList : err_code = " + m_api_equip.GetErrorCode + "(" + (eErrorCode)(m_api_equip.GetErrorCode) + ")");
            m_error_code = m_api_equip.GetErrorCode;
            m_error_mes = m_api_equip.GetErrorMessage;
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.REQUEST_GUN_SLOT;
            m_ui_connecting.EndDisp();
            return;
        }

        equipData equip_data = m_api_equip.getResponse();

        CustomDebug.Log("GunSlotCount : " + equip_data.GunSlotCount);
        // レスポンスから所持銃スロット数を設定
        m_ui_shop.SetGunSlotCount((int)equip_data.GunSlotCount);

        // ホーム情報取得（ボムの所持数）
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            // 本会員状態
            m_api_main_menu.request(m_user_id);
        }
        m_status = eStatus.REQUEST_BOMB; //ボム情報取得中へ    
    }

    //=========================================================================================
    /**
     * ステータス：ボム情報取得中
     */
    private void UpdateRequestBomb()
    {
        // 通信中
        if (!m_api_main_menu.isComplete())
        {
            return;
        }

        // 異常終了
        if (m_api_main_menu.isError())
        {
            CustomDebug.Log("[E] getNowTime : err_code = " + m_api_main_menu.GetErrorCode + "(" + (eErrorCode)(m_api_main_menu.GetErrorCode) + ")");
            m_error_code = m_api_main_menu.GetErrorCode;
            m_error_mes = m_api_main_menu.GetErrorMessage;
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.REQUEST_BOMB;
            m_ui_connecting.EndDisp();
            return;
        }

        startMainMenu.responseData data = m_api_main_menu.getResponse();

        CustomDebug.Log("bombCount : " + data.bombCount);
        // レスポンスから所持ボム数を設定
        m_ui_shop.SetBombCount((int)data.bombCount);
        
        // 現在時間取得
        m_api_now_time.request(m_user_id);
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.INIT; //初期化中へ
    }

    //=========================================================================================
    /**
     * ステータス：現在のNOWを設定＋アイテム一覧取得
     */
	private void Updateinit()
    {
        // 通信中
        if (!m_api_now_time.isComplete())
        {
            return;
        }

        // 異常終了
        if (m_api_now_time.isError())
        {
            CustomDebug.Log("[E] getNowTime : err_code = " + m_api_now_time.GetErrorCode + "(" + (eErrorCode)(m_api_now_time.GetErrorCode) + ")");
            m_error_code = m_api_now_time.GetErrorCode;
            m_error_mes = m_api_now_time.GetErrorMessage;
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.INIT;
            m_ui_connecting.EndDisp();
            return;
        }

        getNowTime.responseData data = m_api_now_time.getResponse();

        DateTime now = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        CustomDebug.Log("data.second : " + data.second);
        DateTime utc_time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Converts the server's Unix seconds to local wall-clock time: the epoch plus data.second,
        // then plus the local time zone's hour offset. Example: data.second = 3600 on a UTC+9
        // device gives 01:00 UTC, the offset is 9, and now is 1970-01-01 10:00.
        DateTime add_time = utc_time.AddSeconds((double)data.second);
        // For a DateTime, .NET's "%z" specifier gives the local system's offset in whole hours,
        // whatever the Kind, such as "+9". Int32.Parse accepts the sign, and a +5:30 zone yields
        // 5.
        int offset = Int32.Parse(utc_time.ToString("%z"));
        now = add_time.AddHours(offset);

        CustomDebug.Log("offset : " + offset);
        CustomDebug.Log("now : " + now.ToString("yyyyMMddHHmm"));

        // レスポンスから現在の時間を設定
        m_ui_shop.SetShopList(now);

        // 仮会員はここで処理終わり。
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            // 本会員はアイテム一覧取得
            m_api_item_list.request(m_user_id);
        }

        m_status = eStatus.INIT2;       //初期化2へ
    }

    //=========================================================================================
    /**
     * ステータス：アイテム一覧取得
     */
	private void Updateinit2()
	{
        // is_ip becomes true once item data is available: at once for guests, or when a member's
        // getItemList request completes without error. While it is false the handler stays in
        // INIT2 and checks again next frame.
        bool is_ip = false;
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            // 通信中
            if (m_api_item_list.isComplete())
            {
                // 異常終了
                if (m_api_item_list.isError())
                {
                    CustomDebug.Log("[E] getItemList : err_code = " + m_api_item_list.GetErrorCode + "(" + (eErrorCode)(m_api_item_list.GetErrorCode) + ")");
                    m_error_code = m_api_item_list.GetErrorCode;
                    m_error_mes = m_api_item_list.GetErrorMessage;
                    m_status = eStatus.NET_ERROR;
                    m_backstatus = eStatus.INIT2;
                    m_ui_connecting.EndDisp();
                    return;
                }
                is_ip = true;
            }
        }
        else
        {
            is_ip = true;
        }

        if (is_ip)
        {
            List<itemData> data;

            // レスポンスからアイテム情報を設定
            if (GameDataManager.GetInstance().MembershipFlag)
            {
                // 会員.
                data = m_api_item_list.getResponse();
            }
            else
            {
                // ゲスト.
                data = GuestUserDataManager.GetInstance().Data.item_data;
            }
            // For guests, RequestTutorialNetwork sets this list again after adding the tutorial
            // present locally.
            m_ui_shop.SetListItemData(data);
        

            // 仮会員はここで処理終わり。
            if (GameDataManager.GetInstance().MembershipFlag)
            {
                // 本会員は装備リスト取得
                m_api_equip_list.request(m_user_id);
            }

            m_status = eStatus.INIT3;
        }
	}

    //=========================================================================================
    /**
     * ステータス：装備リスト取得
     */
    private void Updateinit3()
    {
        // Same availability check as INIT2, applied to the equipped item list request.
        bool is_ip = false;

        // 本会員なので通信処理する.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            // 通信中.
            if (m_api_equip_list.isComplete())
            {
                // 異常終了
                if (m_api_equip_list.isError())
                {
                    CustomDebug.Log("[E] getEquipList : err_code = " + m_api_equip_list.GetErrorCode + "(" + (eErrorCode)(m_api_equip_list.GetErrorCode) + ")");
                    m_error_code = m_api_equip_list.GetErrorCode;
                    m_error_mes = m_api_equip_list.GetErrorMessage;
                    m_status = eStatus.NET_ERROR;
                    m_backstatus = eStatus.INIT3;
                    m_ui_connecting.EndDisp();
                    return;
                }
                is_ip = true;
            }
        }
        else
        {
            is_ip = true;
        }

        if (is_ip)
        {
            // レスポンスから装備アイテム情報を設定
            List<equipItemData> data;
            if (GameDataManager.GetInstance().MembershipFlag)
            {
                // 会員.
                data = m_api_equip_list.getResponse();
            }
            else
            {
                // 仮会員.
                data = GuestUserDataManager.GetInstance().Data.equip_item_data;
            }

            m_ui_shop.SetListEquipData(data);

            // 通信終了.
            m_ui_connecting.EndDisp();

            // Starts the fade-in. FADEIN waits for m_screen.IsPlaying to turn false.
            m_screen.Fadein();
            m_status = eStatus.FADEIN;          //フェードイン

        }//is_ip
    }

    //=========================================================================================
    /**
     * ステータス：FADEIN
     */
    private void UpdateFadein()
    {
		// Once the fade has finished, the once-only shop tutorial flag decides between TUTORIAL_1
		// and MAIN.
		if(!m_screen.IsPlaying())
        {
            // チュートリアルフラグ確認：可.
            if (IsNeedTutorial())
            {
                RequestTutorialWindow();
                m_status = eStatus.TUTORIAL_1;      //TUTORIAL_1-4への遷移。

                return;
            }

            m_status = eStatus.MAIN;

            // サブウィンドウが引っ掛かる事があるので一度非表示にしてから
            m_ui_shop.EndSub();
		}
    }

        /**
     * ステータス：チュートリアル中
     */
    private void UpdateTutorial_1()
    {
        // The four tutorial states each wait for their step to finish and then start the next one.
        // The steps are the menu window, the present window, the present request and the tutorial
        // save.
        if (UpdateTutorialWindow())
        {

            RequestTutorialSubWindow();
            m_status = eStatus.TUTORIAL_2;
        }
    }
    private void UpdateTutorial_2()
    {
        if (UpdateTutorialSubWindow())
        {

            RequestTutorialNetwork();
            m_status = eStatus.TUTORIAL_3;
        }
    }
    private void UpdateTutorial_3()
    {
        if (UpdateTutorialNetwork())
        {

            // --------
            RequestSetTutorialNetwork();
            m_status = eStatus.TUTORIAL_4;
        }
    }
    private void UpdateTutorial_4()
    {
        // After the tutorial save, the same EndSub call used by UpdateFadein closes the shop sub
        // window before normal use.
        if (UpdateSetTutorialNetwork())
        {
            // --------

            m_status = eStatus.MAIN;

            // サブウィンドウが引っ掛かる事があるので一度非表示にしてから
            m_ui_shop.EndSub();
        }
    }
    //=========================================================================================
    /**
     * ステータス：MAIN
     */
    private void UpdateMain()
    {
    }

    //=========================================================================================
    /**
     * ステータス：SUB開始
     */
    private void UpdateSubStart()
    {
        // Waits for the confirmation window's open animation, then fixes alpha at 1 and returns to
        // MAIN. Its Yes, No and Ok buttons are accepted only in MAIN.
        if( m_ui_shop_sub.IsEndInAnim() )
        {
            m_ui_shop_sub.SetAlpha(1.0f);
            m_status = eStatus.MAIN;
        }
    }

    //=========================================================================================
    /**
     * ステータス：SUB
     */
    private void UpdateSub()
    {
        // Reached after BUY. Returns to MAIN when the sub window's own update reports that it is
        // done.
        if (m_ui_shop_sub.UpdateSub() )
        {
            m_status = eStatus.MAIN;
        }
    }

    //=========================================================================================
    /**
     * ステータス：SUB終了
     */
    private void UpdateSubEnd()
    {
        // Waits for the close animation started by Btn_No or Btn_Ok, then fixes alpha at 0.
        if( m_ui_shop_sub.IsEndOutAnim() )
        {
            m_ui_shop_sub.SetAlpha(0.0f);
            m_status = eStatus.MAIN;
        }
    }

    //=========================================================================================
    /**
     * ステータス：GUEST開始
     */
    private void UpdateGuestStart()
    {
        // After the invitation dialog has opened, moves to GUEST. GUEST does nothing and waits for
        // ClickButtonSubBig to set GUEST_END.
        if( m_ui_sub_big.IsEndInAnim() )
        {
            m_ui_sub_big.SetAlpha(1.0f);
            m_status = eStatus.GUEST;
        }
    }

    //=========================================================================================
    /**
     * ステータス：GUEST
     */
    private void UpdateGuest()
    {
    }

    //=========================================================================================
    /**
     * ステータス：GUEST終了
     */
    private void UpdateGuestEnd()
    {
        if( m_ui_sub_big.IsEndOutAnim() )
        {
            m_ui_sub_big.SetAlpha(0.0f);

            // はいを選択していればタイトルに戻る
            if (m_ui_sub_big.GetSelect() == UISubWindowBig.eRetType.SELECT_YES)
            {
                Application.LoadLevel("InitialCheck");
            }
            else
            {
                m_ui_shop.EndSub();
                m_status = eStatus.MAIN;
            }
        }
    }

    //=========================================================================================
    /**
     * ステータス：BUY
     */
    private void UpdateBuy()
    {
        // 通信処理中
        if (!m_ui_shop.IsComplete())
        {
            return;
        }

        // 異常終了
        if (m_ui_shop.IsError())
        {
            CustomDebug.Log("[E] buyItem, err_code = " + (eErrorCode)m_ui_shop.GetErrorCode());
            m_error_code = m_ui_shop.GetErrorCode();
            m_error_mes = m_ui_shop.GetErrorMessage();
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.BUY;
            m_ui_connecting.EndDisp();
            return;
        }

        // 購入結果収得
        int result = m_ui_shop.GetResult();
        // A non-zero result is only logged as a warning. Processing continues as a completed
        // purchase.
        if (result != 0)
        {
            CustomDebug.Log("[W] buyItem : " + result);
        }

        // 購入アイテム数
        int up_sandglass_num = 0;
        bool apply_itembox = true;

        // 通貨消費
        if (m_buy_gmy)
        {
            // ゲームマネーで銃を購入した場合
            if (m_active_item != null)
            {
                // m_sell_price_gm is added, so a negative value lowers GameMoney. For example,
                // GameMoney 1000 with m_sell_price_gm -300 gives 700. If the sum is negative the
                // handler returns without leaving BUY, so the same check repeats every frame.
                int total_gm = m_user_data.GameMoney + m_active_item.m_sell_price_gm;
                if (total_gm < 0)
                {
                    //error
                    CustomDebug.Log("Game Money is insufficient!");
                    return;
                }

                m_user_data.GameMoney = total_gm;
                m_ui_console.SetGameMoney(m_user_data.GameMoney);
            }
            else if (m_active_set_item != null)
            {
                int total_gm = m_user_data.GameMoney + m_active_set_item.m_sell_price_gm;
                if (total_gm < 0)
                {
                    //error
                    CustomDebug.Log("Game Money is insufficient!");
                    return;
                }

                m_user_data.GameMoney = total_gm;
                m_ui_console.SetGameMoney(m_user_data.GameMoney);
            }

            // リアルマネーは変更無し
        }
        else if (m_buy_sandglass)
        {
            // 砂時計
            if (m_active_item != null)
            {
                // A single sandglass adds 1, and a set adds m_item_count. For example, a set with
                // m_item_count 5 raises Sandglass from 2 to 7 and passes 5 to PlusHaveNow.
                m_user_data.Sandglass++;
                up_sandglass_num = 1;
            }
            else if (m_active_set_item != null)
            {
                m_user_data.Sandglass += m_active_set_item.m_item_count;
                up_sandglass_num = m_active_set_item.m_item_count;
            }
            
            // 砂時計コンソール反映
            m_ui_console.SetSandglassNum(m_user_data.Sandglass);
        }
        else
        {
            if (m_active_item != null)
            {
                // Gun slot and bomb purchases skip PlusHaveNow. Once UIShop's count is 3 or more,
                // the clicked list entry (m_buy_obj) is removed from the list.
                if (m_active_item.m_id == "ITM00100")
                {
                    // 銃スロットの場合
                    // 3以上ならリストから削除する
                    apply_itembox = false;
                    int gun_slot_count = m_ui_shop.GetGunSlotCount();

                    CustomDebug.Log("gun_slot_count : " + gun_slot_count);

                    if (gun_slot_count >= 3)
                    {
                        m_ui_shop.DeleteList(m_buy_obj);
                    }
                }
                else if (m_active_item.m_id == "ITM00110")
                {
                    // ボムの場合
                    // 3以上ならリストから削除する
                    apply_itembox = false;
                    int bomb_count = m_ui_shop.GetBombCount();

                    CustomDebug.Log("bomb_count : " + bomb_count);

                    if (bomb_count >= 3)
                    {
                        m_ui_shop.DeleteList(m_buy_obj);
                    }
                }
                else
                {
                    // 装備
                    up_sandglass_num = 1;
                }
            }
            else if (m_active_set_item != null)
            {
                // 装備報奨パック
                up_sandglass_num = m_active_set_item.m_item_count;
            }
        }

        // 所持品増やす
        if (apply_itembox)
        {
            m_ui_shop.PlusHaveNow(up_sandglass_num);
        }
		m_ui_connecting.EndDisp();
        // Returns to SUB, which waits on m_ui_shop_sub.UpdateSub before going back to MAIN.
        m_status = eStatus.SUB;         // 一覧に戻る.
    }

    //=========================================================================================
    /**
     * ステータス：BUTTON
     */
    private void UpdateButton()
    {
        // Reached one frame after Btn_Back. Fixes the destination scene and starts the fade-out
        // that FADEOUT waits on.
        m_next_scene = "MainMenu";
        m_status = eStatus.FADEOUT;

        m_screen.Fadeout();
    }

    //=========================================================================================
    /**
     * ステータス：FADEOUT
     */
    private void UpdateFadeout()
    {
        if (!m_screen.IsPlaying())
        {
            //アチーブメント確認種別 - ショップシーンチェック（ショップに行かないと判定OKにならない項目のため、ステータス変化時に必ずチェック。）
            AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_SHOP;

            // The scene loads only after the fade has ended and CheckType has been set, so the
            // value is already CHECK_SHOP when the next scene starts.
            Application.LoadLevel(m_next_scene);
        }
    }

    //=========================================================================================
	//!< 購入前 : 通信
	private void UpdateBeforeIABPurchaseCommunication()
	{
        // Polls the startBilling request. On success, the returned billingId is kept for
        // finishBilling and the store purchase is started. On failure, NET_ERROR is entered with
        // this step as m_backstatus, so OnGUI can retry it.
        if(m_api_start_billing.isComplete())
        {
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }

            if (!m_api_start_billing.isError())
            {
                // 課金開始成功
                int result = m_api_start_billing.getResult();
                startBilling.responseData response = m_api_start_billing.getResponse();

                m_purchase_billing_unique_id = response.billingId;
                CustomDebug.Log("[I][IAB_Log] startBilling : result = " + result);

                // 次処理へ
                StartInAppBillingPurchase();
            }
            else
            {
                // 課金開始失敗
                CustomDebug.Log("[I][IAB_Log] startBilling : err_code = " + m_api_start_billing.GetErrorCode + "(" + (eErrorCode)(m_api_start_billing.GetErrorCode) + ")");
                m_error_code = m_api_start_billing.GetErrorCode;
                m_error_mes = m_api_start_billing.GetErrorMessage;
                m_status = eStatus.NET_ERROR;
                m_backstatus = eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION;
            }
        }
        else
        {
            // 通信中
            m_wait_purchase_timer += Time.deltaTime;
        }
	}

    //=========================================================================================
	//!< 購入
	private void UpdateInAppBillingPurchase()
	{
        // The timer advances every frame in this state, but it is checked only while the store is
        // still waiting for a purchase result.
        m_wait_purchase_timer += Time.deltaTime;
        bool is_done = false;

        switch (m_iab_manager.GetPurchaseStatus())
        {
            case InAppBillingManager.ePurchaseStatus.WAIT_PURCHASE_RESULT:
                // 購入結果待ち中
                if (m_wait_purchase_timer > 120.0f)
                {
                    // 結果待ち状態ですが長時間変化が無いため異常と判断する
                    CustomDebug.Log("[I][IAB_Log] <Shop> No Response time=" + m_wait_purchase_timer + ", try RestoreTrunsaction.");
                    if (m_iab_manager.GetRestoreStatus() != InAppBillingManager.eRestoreStatus.WAIT_RESTORE_RESULT)
                    {
                        m_iab_manager.RequestRestoreTransactions();
                    }
                    // 再試行のためにタイマリセット
                    m_wait_purchase_timer = 0.0f;
                }
                break;

            case InAppBillingManager.ePurchaseStatus.WAIT_PURCHASE_START:
                // まだ購入開始していない
                break;

            // Success sets m_b_purchase_succeded. Cancel and failure leave it as it was, but still
            // go on to finishBilling, which reports SUCCESS or FAIL from that flag.
            case InAppBillingManager.ePurchaseStatus.PURCHASE_SUCCEEDED:
                // 購入成功
                m_b_purchase_succeded = true;
                is_done = true;
                CustomDebug.Log("[I][IAB_Log] <Shop> Puchase Succeeded.");
                break;

            case InAppBillingManager.ePurchaseStatus.PURCHASE_CANCELED:
                // ユーザキャンセル
                is_done = true;
                CustomDebug.Log("[I][IAB_Log] <Shop> Puchase Canceled.");
                break;

            // PURCHASE_FAILED and any status not listed above also end the purchase.
            case InAppBillingManager.ePurchaseStatus.PURCHASE_FAILED:
                // その他OS、ストアの課金失敗
            default:
                CustomDebug.Log("[I][IAB_Log] <Shop> Puchase Failed.");
                is_done = true;
                break;
        }

        // Whatever the outcome, the connecting indicator is hidden and finishBilling is started.
        // That call also moves the state to AFTER_IAB_PURCHASE_COMMUNICATION.
        if (is_done)
        {
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }

            // 次の処理へ
            StartAfterIABPurchaseCommunication();
        }
	}

    //=========================================================================================
	//!< 購入後 : 通信
	private void UpdateAfterIABPurchaseCommunication()
    {
        // Polls finishBilling. Success or the GAMEMONEY_MAX error counts as finished. Any other
        // error enters NET_ERROR, so the finish request can be sent again.
        if (m_api_finish_billing.isComplete())
        {
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }

            // 課金終了通信正常又はRetry不可能と思われる以下の異常は購入成功とみなす
            //   BILLINGRESULT_GAMEMONEY_MAX           : ゲームマネー所持数超過
            bool finish_billing_done = false;
            if (m_api_finish_billing.isError() == false)
            {
                // 課金終了処理成功
                finish_billing_done = true;

                // 処理結果取得
                int result = m_api_finish_billing.getResult();
                CustomDebug.Log("[I][IAB_Log] finishBilling : result=" + result);
            }
            else if (m_api_finish_billing.GetErrorCode == (int)eErrorCode.BILLINGRESULT_GAMEMONEY_MAX)
            {
                // ゲームマネー所持数超過は購入成功とみなす
                finish_billing_done = true;

                CustomDebug.Log("[I][IAB_Log] finishBilling : errorCode=" + m_api_finish_billing.GetErrorCode + "(" + (eErrorCode)(m_api_finish_billing.GetErrorCode) + ")");
            }

            if (finish_billing_done)
            {
                // リアルマネー更新
                if (m_b_purchase_succeded)
                {
				    // RealMoney grows by the billing item's m_game_money only when the store
				    // purchase succeeded. For example, RealMoney 120 with m_game_money 500 gives
				    // 620, and the console is updated to match.
				    m_user_data.RealMoney += (int)m_purchase_billing_item_data.m_game_money;
					m_ui_console.SetRealMoney(m_user_data.RealMoney);
                }

				// 購入処理が完了したことを報告
				bool confirm_notifications_start = m_iab_manager.RequestConfirmNotifications();
				if (confirm_notifications_start)
				{
                    EndInAppBillingPurchase();
				}
				else
				{
                    EndInAppBillingPurchase();
				}
            }
            else
            {
                // 課金終了失敗
                CustomDebug.Log("[I][IAB_Log] finishBilling : err_code=" + m_api_finish_billing.GetErrorCode + "(" + (eErrorCode)(m_api_finish_billing.GetErrorCode) + ")");
                m_error_code = m_api_finish_billing.GetErrorCode;
                m_error_mes = m_api_finish_billing.GetErrorMessage;
                m_status = eStatus.NET_ERROR;
                m_backstatus = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
                return;
            }
        }
        else
        {
            // 通信中
            m_wait_purchase_timer += Time.deltaTime;
        }
	}

    //=========================================================================================
	//!< ネットワークエラー
	private void UpdateNetError()
	{

	}

    //=========================================================================================
    /**
     * ボタンが押された時の処理.
     */
    private void ClickButton(GameObject obj)
    {
        // ダイアログ表示中クリック禁止
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }

        // 通信エラー・IABアイテム購入中は操作を受け付けない.
        if (m_status == eStatus.NET_ERROR
            || m_status == eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION
            || m_status == eStatus.IAB_PURCHASE
            || m_status == eStatus.AFTER_IAB_PURCHASE_COMMUNICATION)
        {
            return;
        }

        // Buttons are matched by GameObject name. A name that matches no case falls to default and
        // does nothing.
        string _obj_name = obj.name;
        switch (_obj_name)
        {
            case "Btn_Back":
                // BUTTON starts the fade-out to MainMenu on the next frame.
                m_status = eStatus.BUTTON;

                m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);

                // サブウィンドウが引っ掛かる事があるので一度非表示にしてから
                m_ui_shop.StartSub();
                // m_sel_category is accessed through the type, so it is static, and this GUN value
                // still holds after the scene changes.
                UIShop.m_sel_category = (int)UIShop.eButton.GUN;
                break;

            case "Btn_Gun":
                // The OK sound plays only when PlayCategoryButtonAnim returns true.
                if (m_ui_shop.PlayCategoryButtonAnim((int)UIShop.eButton.GUN ))
                {
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;

            case "Btn_Sword":
                if ( m_ui_shop.PlayCategoryButtonAnim((int)UIShop.eButton.SWORD) )
                {
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;

            case "Btn_Guard":
                if ( m_ui_shop.PlayCategoryButtonAnim((int)UIShop.eButton.GUARD) )
                {
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;

            case "Btn_Item":
                if ( m_ui_shop.PlayCategoryButtonAnim((int)UIShop.eButton.ITEM) )
                {
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;

            case "Btn_Charge":      // 武器チャージ
                // 仮会員
                if (!GameDataManager.GetInstance().MembershipFlag)
                {
                    m_ui_shop.StartSub();
                    m_ui_sub_big.StartSubBigGuestInvitation();
                    m_status = eStatus.GUEST_START;
                }
                else
                {
                    m_ui_shop.PlayCategoryButtonAnim((int)UIShop.eButton.CHARGE);
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;

            case "Btn_JFQ":         // 銃一覧
                if (!GameDataManager.GetInstance().MembershipFlag)
                {
                    m_ui_shop.StartSub();
                    m_ui_sub_big.StartSubBigGuestInvitation();
                    m_status = eStatus.GUEST_START;
                }
                else if ( m_ui_shop.PlayCategoryButtonAnim((int)UIShop.eButton.JFQ) )
                {
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;

            case "Btn_Yes":
                // メイン状態以外では無効
                if (m_status != eStatus.MAIN) { return; }

                // 通貨を減らす
                int total = 0;
                if (m_active_item != null)
                {
                    // The price comparison picks the currency: real money when m_price_gm <
                    // m_price_rm, otherwise game money, so equal prices use game money. Example:
                    // m_price_gm 0 and m_price_rm 300 charges 300 real money, while m_price_gm 500
                    // and m_price_rm 0 charges 500 game money.
                    if (m_active_item.m_price_gm < m_active_item.m_price_rm)
                    {
                        // リアルマネー支払い
                        total = m_user_data.RealMoney - m_active_item.m_price_rm;
                        // An insufficient balance returns before any state change, so the
                        // confirmation window stays open in MAIN.
                        if (total < 0)
                        {
                            CustomDebug.Log("Real Money is insufficient!");
                            return;
                        }
                        m_user_data.RealMoney = total;
                        m_ui_console.SetRealMoney(m_user_data.RealMoney);
                    }
                    else
                    {
                        // ゲームマネー支払い
                        total = m_user_data.GameMoney - m_active_item.m_price_gm;
                        if (total < 0)
                        {
                            CustomDebug.Log("Game Money is insufficient!");
                            return;
                        }
                        m_user_data.GameMoney = total;
                        m_ui_console.SetGameMoney(m_user_data.GameMoney);
                    }

                    // 砂時計産ならコンソールの砂時計も増やす
                    m_buy_sandglass = (m_active_item.m_id == SANDGLASS_ID);

                    // ゲームマネー支払い銃
                    m_buy_gmy = GMY_ID_Array.Contains(m_active_item.m_id);
                }
                else if (m_active_set_item != null)
                {
                    // ＧＭを使うグループ
                    if (m_active_set_item.m_price_gm < m_active_set_item.m_price_rm)
                    {
                        // リアルマネー支払い
                        total = m_user_data.RealMoney - m_active_set_item.m_price_rm;
                        if (total < 0)
                        {
                            CustomDebug.Log("Real Money is insufficient!");
                            return;
                        }
                        m_user_data.RealMoney = total;
                        m_ui_console.SetRealMoney(m_user_data.RealMoney);
                    }
                    else
                    {
                        // 通貨を減らす
                        total = m_user_data.GameMoney - m_active_set_item.m_price_gm;
                        if (total < 0)
                        {
                            CustomDebug.Log("Game Money is insufficient!");
                            return;
                        }
                        m_user_data.GameMoney = total;
                        m_ui_console.SetGameMoney(m_user_data.GameMoney);
                    }

                    // 砂時計はセットアイテムIDで判断
                    m_buy_sandglass = (m_active_set_item.m_item_id == SANDGLASS_ID);

                    // ゲームマネー支払い銃
                    if (m_active_item != null)
                    {
                        m_buy_gmy = GMY_ID_Array.Contains(m_active_item.m_id);
                    }
                }

                // BuyItem sends the purchase request that BUY polls. The connecting indicator
                // started below stays up until BUY ends.
                m_ui_shop.BuyItem();

                m_ui_shop_sub.ClickButtonYes();

                m_status = eStatus.BUY;

                m_sound_manager.PlaySe(SoundManager.eSound.BUY);

                m_ui_connecting.StartDispConnecting();

                break;

            case "Btn_No":
                // メイン状態以外では無効
                if (m_status != eStatus.MAIN) { return; }

                // サブウィンドウが引っ掛かる事があるので一度非表示にしてから
                m_ui_shop.EndSub();
                m_ui_shop_sub.ClickButtonNo();
                m_status = eStatus.SUB_END;

                m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);

                break;

            case "Btn_Ok":
                // メイン状態以外では無効
                if (m_status != eStatus.MAIN) { return; }

                // サブウィンドウが引っ掛かる事があるので一度非表示にしてから
                m_ui_shop.EndSub();
                m_ui_shop_sub.ClickButtonOk();
                m_status = eStatus.SUB_END;

                m_sound_manager.PlaySe(SoundManager.eSound.OK);//決定
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 引数のmessageの値が数値化チェック
    /// </summary>
    /// <param name="message"></param>
    /// <returns>true:数値OK,false:数値でない</returns>
    protected bool isNumberic(string message)
    {

        // In .NET regexes, \d matches any Unicode decimal digit, so full-width digits also pass.
        // "123" returns true, while "", "-1" and "12a" return false. A null message makes IsMatch
        // throw.
        System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"^\d+$");
        if (rex.IsMatch(message))
        {
            // 数値の場合
            return true;
        }

        return false;
    }

    /**
     * リストボタンが押された時の処理.
     */
    private void ClickButtonList(GameObject obj)
    {
        // 通信エラー・IABアイテム購入中は操作を受け付けない.
        if (m_status == eStatus.NET_ERROR
            || m_status == eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION
            || m_status == eStatus.IAB_PURCHASE
            || m_status == eStatus.AFTER_IAB_PURCHASE_COMMUNICATION
            || m_status == eStatus.TUTORIAL_1
            || m_status == eStatus.TUTORIAL_2
            || m_status == eStatus.TUTORIAL_3
            )
        {
            return;
        }

        // ダイアログ表示中クリック禁止
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }
		
        // ClickList's result picks the path. 0 opens the confirmation window or a web page, a
        // positive value starts the real-money billing flow from MAIN, and a negative value does
        // nothing.
        int ret = m_ui_shop.ClickList(obj);
        if (ret == 0)
        {
            m_buy_obj = obj;

            // サブウィンドウ開起動制御
            m_active_item = m_ui_shop.GetActiveItem();
            m_active_set_item = m_ui_shop.GetActiveSetItem();

            // kind 1 means real money and 0 means game money. It is chosen by the same price
            // comparison as Btn_Yes, so the window shows the balance that Btn_Yes will charge.
            int kind = 0;
            int now_price = 0;
            int item_price = 0;
            bool is_lack_of_money = false;
            string item_name = string.Empty;
            string id = string.Empty;

            // データの設定
            if (m_active_item != null)
            {
                if (m_active_item.m_price_gm < m_active_item.m_price_rm)
                {
                    kind = 1;
                    now_price = m_user_data.RealMoney;
                    item_price = m_active_item.m_price_rm;
                }
                else
                {
                    kind = 0;
                    now_price = m_user_data.GameMoney;
                    item_price = m_active_item.m_price_gm;
                }

                item_name = m_active_item.m_name;
                id = m_active_item.m_id;
            }
            else if(m_active_set_item != null)
            {
                if (m_active_set_item.m_price_gm < m_active_set_item.m_price_rm)
                {
                    kind = 1;
                    now_price = m_user_data.RealMoney;
                    item_price = m_active_set_item.m_price_rm;
                }
                else
                {
                    kind = 0;
                    now_price = m_user_data.GameMoney;
                    item_price = m_active_set_item.m_price_gm;
                }

                item_name = m_active_set_item.m_name;
                // Set items are identified by m_set_id here, while Btn_Yes checks their m_item_id
                // for the sandglass.
                id = m_active_set_item.m_set_id;
            }

            // 買えるかどうかの
            if (now_price < item_price)
            {
                is_lack_of_money = true;
            }

            // 指定外のURIはダイアログで開くね
            if(id == "AGR00000")
            {
                // 特定商慣法
                StartWebViewer(m_ui_shop.m_tokushouhou.url);
            }
            else if( id == "AGR00001")
            {
                // 資金決裁法
                StartWebViewer(m_ui_shop.m_shikin_kessai.url);
            }
            else if (id == "AGR00002")
            {
                // アプリ説明
                StartWebViewer(m_ui_shop.m_appli.url);
            }
            else
            {
                // 課金確認画面へ
                m_status = eStatus.SUB_START;
                m_ui_shop.StartSub();
                m_ui_shop_sub.SetMoneyKind(kind);
                m_ui_shop_sub.SetHaveMoney(now_price);
                m_ui_shop_sub.SetPrice(item_price);
                m_ui_shop_sub.SetItemName(item_name);
                m_ui_shop_sub.ClickButtonBuy(is_lack_of_money);
            }
        }
        else if (0 < ret)
        {
            // メイン状態以外では無効
            if (m_status != eStatus.MAIN) { return; }

            StartBeforeIABPurchaseCommunication();
        }
    }

    //=========================================================================================
    /**
     * WebVievを立ち上げる
     */
    private void StartWebViewer(string i_url)
    {
        Gaia.StartDialogWebViewer(i_url);
    }

    /// <summary>
    /// 仮会員限定画面でのボタンが押された時の処理
    /// </summary>
    /// <param name="obj"></param>
    private void ClickButtonSubBig(GameObject obj)
    {
        // ダイアログ表示中クリック禁止
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }

        // Both answers move to GUEST_END with no network request. The choice stored by
        // ClickButtonYes or ClickButtonNo is read back there through GetSelect.
        string _obj_name = obj.name;

        switch (_obj_name)
        {
            // OK ボタン　（はい選択)
            case "Btn_Yes":
                m_ui_sub_big.ClickButtonYes();
                // ゲストの場合、はいを押したらネットワークには行かず、
                // ここで、ゲストダイアログ終了処理へ遷移させる。
                m_status = eStatus.GUEST_END;
                m_sound_manager.PlaySe(SoundManager.eSound.OK);//決定
                break;

            // NG ボタン　（いいえ)
            case "Btn_No":
                m_ui_sub_big.ClickButtonNo();
                m_status = eStatus.GUEST_END;//ゲストダイアログ終了へ
                m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
                break;
            default:
                break;
        }

    }
    //!< 購入前 : 通信中
	private void StartBeforeIABPurchaseCommunication()
	{
        Debug.Log ("StartBeforeIABPurchaseCommunication() come into" );

        // アクティブアイテムから購入対象課金アイテムを特定
        ItemDataBase active_item = m_ui_shop.GetActiveItem();
        if (active_item == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartBeforeIABPurchaseCommunication() : ActiveItem is null.");
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.SHOP_ACTIVE_ITEM_NULL_ERROR;
            m_error_mes = "SHOP_ACTIVE_ITEM_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION;
            return;
        }
        m_purchase_billing_item_data = m_billing_item_data_manager.GetBillingItemData(active_item.m_id);
        if (m_purchase_billing_item_data == null)
        {
            // リアルマネー商品に対して対象の課金アイテムが無い
            CustomDebug.Log("[E][IAB_Log] StartBeforeIABPurchaseCommunication() : BillingItemData is null.");
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.BILLING_ITEM_DATA_NULL_ERROR;
            m_error_mes = "BILLING_ITEM_DATA_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION;
            return;
        }

        // 購入前通信
        if (m_ui_connecting != null)
        {
            m_ui_connecting.StartDispConnecting();
        }
        // The timer and success flag are cleared, and all shop buttons are disabled around the
        // payment call.
        m_wait_purchase_timer = 0.0f;
        m_b_purchase_succeded = false;
        // ボタン操作を受け付けないようにする。
        m_ui_shop.SetValidAllButton(false);

        Debug.Log("Gaia.AalipayPayment is starting");
        m_b_purchase_succeded = true;
        // Payment goes to Gaia.PaymentManager with the user id and the billing item's
        // m_product_id. In the same call the indicator is then hidden, buttons are re-enabled and
        // the state returns to MAIN.
        Gaia.PaymentManager(m_user_id, m_purchase_billing_item_data.m_product_id);

        if (m_ui_connecting != null)
        {
            m_ui_connecting.EndDisp();
        }
        m_status = eStatus.MAIN;
        m_ui_shop.SetValidAllButton(true);
	}

    private void RetryStartBeforeIABPurchaseCommunication()
    {
        // Recreates whichever dependencies are missing before running the normal start again: the
        // billing manager (initialising it if needed), the billing data manager and the
        // startBilling request.
        CustomDebug.Log("[I][IAB_Log] RetryStartBeforeIABPurchaseCommunication()");

        // 前処理に必要なインスタンスの存在をチェック
        if (m_iab_manager == null) { CustomDebug.Log("[I][IAB_Log] RetryStartBeforeIABPurchaseCommunication() : get InAppBillingManager."); m_iab_manager = InAppBillingManager.GetInstance(); }
        if (m_iab_manager != null && m_iab_manager.IsInitialized() == false) { CustomDebug.Log("[I][IAB_Log] RetryStartBeforeIABPurchaseCommunication() : init InAppBillingManager."); m_iab_manager.Initialize(); }
        if (m_billing_item_data_manager == null) { CustomDebug.Log("[I][IAB_Log] RetryStartBeforeIABPurchaseCommunication() : get BillingItemDataManager."); m_billing_item_data_manager = BillingItemDataManager.GetInstance(); }
        if (m_api_start_billing == null) { CustomDebug.Log("[I][IAB_Log] RetryStartBeforeIABPurchaseCommunication() : new startBilling."); m_api_start_billing = new startBilling(); }

        // 前処理開始
        StartBeforeIABPurchaseCommunication();
    }

    //!< 購入
    private void StartInAppBillingPurchase()
    {
        // Checks the billing manager and the billing data first. If either is missing, NET_ERROR
        // is entered with IAB_PURCHASE as m_backstatus, which OnGUI retries through
        // RetryStartInAppBillingPurchase.
        CustomDebug.Log("[I][IAB_Log] StartInAppBillingPurchase()");

        // インスタンスチェック
        if (m_iab_manager == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartInAppBillingPurchase() : InAppBillingManager is null.");
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.IN_APP_BILLING_MANAGER_NULL_ERROR;
            m_error_mes = "IN_APP_BILLING_MANAGER_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.IAB_PURCHASE;
            return;
        }
        if (m_purchase_billing_item_data == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartInAppBillingPurchase() : BillingItemData is null.");
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.BILLING_ITEM_DATA_NULL_ERROR;
            m_error_mes = "BILLING_ITEM_DATA_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.IAB_PURCHASE;
            return;
        }


        CustomDebug.Log("[I][IAB_Log] <Shop> Request PurchaseProduct");
        // The billing service is started only when support is NONE or UNSUPPORTED. For any other
        // support status the method returns with no further call, and m_status stays as the caller
        // left it.
        if (m_iab_manager.GetBillingSupportedStatus() == InAppBillingManager.eBillingSupportedStatus.NONE ||
            m_iab_manager.GetBillingSupportedStatus() == InAppBillingManager.eBillingSupportedStatus.UNSUPPORTED)
        {
            m_iab_manager.StartBillingService();
        }
    }

    private void RetryStartInAppBillingPurchase()
    {
        // Refetches the billing manager and, if the billing data is null, looks it up again from
        // the active item. A null lookup result is caught by StartInAppBillingPurchase's own
        // check. With no active item, it goes back to NET_ERROR instead.
        CustomDebug.Log("[I][IAB_Log] RetryStartInAppBillingPurchase()");

        // インスタンスの存在チェック
        if (m_iab_manager == null) { CustomDebug.Log("[I][IAB_Log] RetryStartInAppBillingPurchase() : get InAppBillingManager."); m_iab_manager = InAppBillingManager.GetInstance(); }
        if (m_purchase_billing_item_data == null)
        {
            ItemDataBase active_item = m_ui_shop.GetActiveItem();
            if (active_item != null)
            {
                CustomDebug.Log("[I][IAB_Log] RetryStartInAppBillingPurchase() : get BillingItemData.");
                m_purchase_billing_item_data = m_billing_item_data_manager.GetBillingItemData(active_item.m_id);
            }
            else
            {
                CustomDebug.Log("[E][IAB_Log] RetryStartInAppBillingPurchase() : ActiveItem is null.");
                m_error_code = (int)eErrorCode.SHOP_ACTIVE_ITEM_NULL_ERROR;
                m_error_mes = "SHOP_ACTIVE_ITEM_NULL_ERROR";
                m_status = eStatus.NET_ERROR;
                m_backstatus = eStatus.IAB_PURCHASE;
                return;
            }
        }

        // 購入開始
        StartInAppBillingPurchase();
    }

    private void StartAfterIABPurchaseCommunication()
	{
        // Each of the four dependencies is checked before the request is built. A missing one
        // enters NET_ERROR with AFTER_IAB_PURCHASE_COMMUNICATION as m_backstatus, so the retry
        // path can recreate it.
        CustomDebug.Log("[I][IAB_Log] StartAfterIABPurchaseCommunication()");

        // インスタンスチェック
        if (m_iab_manager == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartAfterIABPurchaseCommunication() : InAppBillingManager is null.");
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.IN_APP_BILLING_MANAGER_NULL_ERROR;
            m_error_mes = "IN_APP_BILLING_MANAGER_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
            return;
        }
        if (m_billing_item_data_manager == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartAfterIABPurchaseCommunication() : BillingItemDataManager is null.");
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.BILLING_ITEM_DATA_MANAGER_NULL_ERROR;
            m_error_mes = "BILLING_ITEM_DATA_MANAGER_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
            return;
        }
        if (m_purchase_billing_item_data == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartAfterIABPurchaseCommunication() : BillingItemData is null.");
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.BILLING_ITEM_DATA_NULL_ERROR;
            m_error_mes = "BILLING_ITEM_DATA_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
            return;
        }
        if (m_api_finish_billing == null)
        {
            CustomDebug.Log("[E][IAB_Log] StartAfterIABPurchaseCommunication() : finishBilling is null.");
            // 通信処理中表示終了
            if (m_ui_connecting != null)
            {
                m_ui_connecting.EndDisp();
            }
            m_error_code = (int)eErrorCode.FINISH_BILLING_NULL_ERROR;
            m_error_mes = "FINISH_BILLING_NULL_ERROR";
            m_status = eStatus.NET_ERROR;
            m_backstatus = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
            return;
        }


        // API引数データ作成
        finishBilling.requestData request_data;
        uint billing_result;
        // billingResult follows m_b_purchase_succeded: SUCCESS when the purchase succeeded, FAIL
        // after a cancel or failure. The server hears of every finished attempt either way.
        if (m_b_purchase_succeded)
        {
            billing_result = (uint)(eBillingResult.BILLINGRESULT_SUCCESS);
        }
        else
        {
            billing_result = (uint)(eBillingResult.BILLINGRESULT_FAIL);
        }
        request_data.userId = m_user_id;
        request_data.billingId = m_purchase_billing_unique_id;
        request_data.billingItemId = m_purchase_billing_item_data.m_id;
        request_data.billingResult = billing_result;

        CustomDebug.Log("[I][IAB_Log] <Shop> Start finshBillin Result=" + request_data.billingResult);

        // 購入後通信
        m_api_finish_billing.request(request_data);
        if (m_ui_connecting != null)
        {
            m_ui_connecting.StartDispConnecting();
        }
        m_status = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
        m_wait_purchase_timer = 0.0f;
	}

    private void RetryStartAfterIABPurchaseCommunication()
    {
        // Restores the billing manager, billing data manager, billing item data (from the active
        // item) and finishBilling request as needed. Only a missing active item stops the retry,
        // and then it re-enters NET_ERROR.
        CustomDebug.Log("[I][IAB_Log] RetryStartAfterIABPurchaseCommunication().");

        // 前処理に必要なインスタンスの存在をチェック
        if (m_iab_manager == null) { CustomDebug.Log("[I][IAB_Log] RetryStartAfterIABPurchaseCommunication() : get InAppBillingManager."); m_iab_manager = InAppBillingManager.GetInstance(); }
        if (m_billing_item_data_manager == null) { CustomDebug.Log("[I][IAB_Log] RetryStartAfterIABPurchaseCommunication() : get BillingItemDataManager."); m_billing_item_data_manager = BillingItemDataManager.GetInstance(); }
        if (m_purchase_billing_item_data == null)
        {
            ItemDataBase active_item = m_ui_shop.GetActiveItem();
            if (active_item != null)
            {
                CustomDebug.Log("[I][IAB_Log] RetryStartAfterIABPurchaseCommunication() : get BillingItemData.");
                m_purchase_billing_item_data = m_billing_item_data_manager.GetBillingItemData(active_item.m_id);
            }
            else
            {
                CustomDebug.Log("[E][IAB_Log] RetryStartAfterIABPurchaseCommunication() : ActiveItem is null.");
                // 通信処理中表示終了
                if (m_ui_connecting != null)
                {
                    m_ui_connecting.EndDisp();
                }
                m_error_code = (int)eErrorCode.SHOP_ACTIVE_ITEM_NULL_ERROR;
                m_error_mes = "SHOP_ACTIVE_ITEM_NULL_ERROR";
                m_status = eStatus.NET_ERROR;
                m_backstatus = eStatus.AFTER_IAB_PURCHASE_COMMUNICATION;
                return;
            }
        }
        if (m_api_finish_billing == null) { CustomDebug.Log("[I][IAB_Log] RetryStartAfterIABPurchaseCommunication() : new finishBilling."); m_api_finish_billing = new finishBilling(); }

        // 購入後通信開始
        StartAfterIABPurchaseCommunication();
    }

    /// <summary>
    /// Common end of a real-money purchase: the state returns to MAIN with all shop buttons
    /// enabled, and no result is shown.
    /// </summary>
    private void EndInAppBillingPurchase()
    {
        // 課金処理終了

        // 結果表示は無し。

        // 購入成功状態
        m_status = eStatus.MAIN;

        // ボタン操作を受け付けるようにする。
        m_ui_shop.SetValidAllButton(true);
    }

    //=========================================================================================
    /**
     * Called when the user clicks on a close dialog box button.
     */
    void OnGUI()
    {
        // 処理に無関係なダイアログ表示中はスルー
        if (m_status != eStatus.NET_ERROR)
        {
            return;
        }


        // ダイアログ表示中クリック禁止
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }

        // ネットワークエラー時の、リトライ（はい）・リセット（いいえ）選択結果メッセージ表示処理
        if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
        {
            switch (m_backstatus)
            {
                case eStatus.REQUEST_GUN_SLOT:
                    m_api_equip.request(m_user_id);
                    m_ui_connecting.StartDispConnecting();
                    break;

                case eStatus.REQUEST_BOMB:
                    m_api_main_menu.request(m_user_id);
                    m_ui_connecting.StartDispConnecting();
                    break;

                case eStatus.INIT:
                    m_api_now_time.request(m_user_id);
                    m_ui_connecting.StartDispConnecting();
                    break;

                // Guests have no request to resend for INIT2 and INIT3. Restoring the status lets
                // the handler read their local data again.
                case eStatus.INIT2:
                    if (GameDataManager.GetInstance().MembershipFlag)
                    {
                        // 会員のみ
                        m_api_item_list.request(m_user_id);
                        m_ui_connecting.StartDispConnecting();
                    }
                    break;
                case eStatus.INIT3:
                    if (GameDataManager.GetInstance().MembershipFlag)
                    {
                        // 会員のみ
                        m_api_equip_list.request(m_user_id);
                        m_ui_connecting.StartDispConnecting();
                    }
                    break;

                // Only the request is resent. Btn_Yes does not run again, so its local price
                // deduction is not repeated.
                case eStatus.BUY:
                    m_ui_shop.BuyItem();
                    if (GameDataManager.GetInstance().MembershipFlag)
                    {
                        // 会員のみ
                        m_ui_connecting.StartDispConnecting();
                    }
                    break;

                //IAB
                case eStatus.BEFORE_IAB_PURCHASE_COMMUNICATION:
                    // ネットワークエラー復帰後処理内でネットワークエラーになった場合、復帰後にエラーダイアログ画面遷移再発となるためリターンする。
                    RetryStartBeforeIABPurchaseCommunication();
                    if (m_status == eStatus.NET_ERROR)
                    {
                        return;
                    }
                    break;

                case eStatus.IAB_PURCHASE:
                    RetryStartInAppBillingPurchase();
                    // ネットワークエラー復帰後処理内でネットワークエラーになった場合、復帰後にエラーダイアログ画面遷移再発となるためリターンする。
                    if (m_status == eStatus.NET_ERROR)
                    {
                        return;
                    }
                    break;

                case eStatus.AFTER_IAB_PURCHASE_COMMUNICATION:
                    RetryStartAfterIABPurchaseCommunication();
                    // ネットワークエラー復帰後処理内でネットワークエラーになった場合、復帰後にエラーダイアログ画面遷移再発となるためリターンする。
                    if (m_status == eStatus.NET_ERROR)
                    {
                        return;
                    }
                    break;
                // Tutorial retries call the same request methods as TUTORIAL_2 and TUTORIAL_3, and
                // those methods create a new request object each time.
                case eStatus.TUTORIAL_3:
                    RequestTutorialNetwork();
                    if (GameDataManager.GetInstance().MembershipFlag)
                    {
                        // 会員のみ
                        m_ui_connecting.StartDispConnecting();
                    }
                    break;
                case eStatus.TUTORIAL_4:
                    RequestSetTutorialNetwork();
                    if (GameDataManager.GetInstance().MembershipFlag)
                    {
                        // 会員のみ
                        m_ui_connecting.StartDispConnecting();
                    }
                    break;
                default:
                    break;
            }
            // 入るはずのステータスに戻る
            m_status = m_backstatus;
        }
    }
#endregion //Function

    //=================================================================================
    //チュートリアル共通メソッド
    //=================================================================================
    /// <summary>
    /// 一回だけフラグを見て、チュートリアル流すかどうか判定
    /// </summary>
    /// <returns>チュートリアル行くか否か</returns>
    bool IsNeedTutorial()
    {
        bool ret = false;

        // Asks ScoreManager for the shop's once-only tutorial flag. UpdateTutorialNetwork marks it
        // done with SetEndTutorialOnce.
        ret = m_score_mng.IsNeedTutorialOnce(ScoreManager.eTutorialStateOnce.Shop);
        return ret;
    }

    /// <summary>
    /// チュートリアルのウインドウのMENU用を作成
    /// </summary>
    void RequestTutorialWindow()
    {
        m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_SHOP);

        m_tutorial_window.StartSub();
    }
    /// <summary>
    /// チュートリアルのウインドウのMENU用を更新
    /// </summary>
    /// <returns>鼓動終了したらTrue、処理中False</returns>
    bool UpdateTutorialWindow()
    {
        // Returns false while the window is fading in, shown or fading out, and true for any other
        // status it reports.
        TutorialWindowMenu.eStatus sub_id = m_tutorial_window.UpdateSub();
        switch (sub_id)
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                return false;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// チュートリアルのウインドウのぷらす用を作成
    /// </summary>
    void RequestTutorialSubWindow()
    {
        // Builds a single present entry of type eITM with a fixed id and a count of 1. The sub
        // window then shows its name, looked up through ItemDataManager on the MainSystem object,
        // and its count.
        m_tutorial_present_item = new itemDataList[1];
        m_tutorial_present_item[0] = new itemDataList();

        //アイテム情報のみセット。

        //チュートリアル用アイテムはプレゼントにする。
        m_tutorial_present_item[0].itemType = (uint)ItemDataManager.EItemDataTable.eITM;
        m_tutorial_present_item[0].itemId = "ITM00004";
        m_tutorial_present_item[0].itemCount = 1;

        //取得した名前をUIへ入力
        ItemDataBase db = GameObject.Find("MainSystem").GetComponent<ItemDataManager>().GetItemListEntity((int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId);
        // db is used without a null check, so the fixed id must exist in the item table.
        string name_str = db.m_name;
        m_tutorial_sub_window.SetItemName(name_str);
        m_tutorial_sub_window.SetItemNum(m_tutorial_present_item[0].itemCount);
        m_tutorial_sub_window.StartSub2(m_tutorial_present_type_id);
    }


    /// <summary>
    /// チュートリアルのウインドウのぷらす用を更新
    /// </summary>
    /// <returns>鼓動終了したらTrue、処理中False</returns>
    bool UpdateTutorialSubWindow()
    {
        TutorialSubWindow.eStatus sub_id = m_tutorial_sub_window.UpdateSub();
        switch (sub_id)
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                return false;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// チュートリアルのウインドウのぷらす用　ネットワーク接続
    /// </summary>
    void RequestTutorialNetwork()
    {
        //! インベントリにアイテムを追加するリクエスト作成

        string user_id = UserDataManager.GetInstance().UserID;
        // presentCount is the array length, 1 here. Members send one addPresent request. Guests
        // add each entry to the local guest data and refresh the shop's item list, with nothing to
        // poll.
        uint presentCount = (uint)m_tutorial_present_item.Length;

        if (GameDataManager.GetInstance().MembershipFlag)
        {
            // 本会員
            m_add_present_api = new addPresent();
            m_add_present_api.request(user_id, m_tutorial_present_type_id, presentCount, m_tutorial_present_item);
            m_ui_connecting.StartDispConnecting();
        }
        else
        {
            // 仮会員状態
            for (int i = 0; i < presentCount; i++)
            {
                GuestUserDataManager.GetInstance().AddItem(m_tutorial_present_item[i].itemType, m_tutorial_present_item[i].itemId, m_tutorial_present_item[i].itemCount);
            }
            m_ui_shop.SetListItemData(GuestUserDataManager.GetInstance().Data.item_data);
        }
    }
    /// <summary>
    /// チュートリアルのウインドウのぷらす用　ネットワーク接続を更新
    /// </summary>
    /// <returns>鼓動終了したらTrue、処理中False</returns>
    bool UpdateTutorialNetwork()
    {
        // Members wait for addPresent. On error the method switches to NET_ERROR with TUTORIAL_3
        // and returns false, so UpdateTutorial_3 does not advance. Guests pass straight through.
        if (GameDataManager.GetInstance().MembershipFlag)
        { 

            // 通信中
            if(!m_add_present_api.isComplete())
            {
                return false;
            }
        
            // エラー
            if(m_add_present_api.isError())
            {
                // ダイアログを表示
                m_error_code = m_add_present_api.GetErrorCode;
                m_error_mes = m_add_present_api.GetErrorMessage;
                m_status = eStatus.NET_ERROR;
                m_backstatus = eStatus.TUTORIAL_3;
                m_ui_connecting.EndDisp();
                return false;
            }

            m_ui_connecting.EndDisp();
        }

        //セットチュートリアルへ送るためのフラグ
        m_score_mng.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Shop);

        // Returns true only after SetEndTutorialOnce has run, so the flag is set before
        // RequestSetTutorialNetwork reads TutorialStateOnce.
        return true;
    }

    void RequestSetTutorialNetwork()
    {
        //通信

        setTutorialData.requestData data;
        // The request carries the user id, the advancing tutorial step and the once-only flags
        // from ScoreManager. Members send it to the server, and guests store it in the guest data
        // and save it.
        data = new setTutorialData.requestData();

        data.userId = m_user_data.UserID;

        data.tutorialStep = (uint)m_score_mng.TutorialStateAdvance;

        //flagUpdate
        data.tutorialFlag = (uint)m_score_mng.TutorialStateOnce;

        if (GameDataManager.GetInstance().MembershipFlag)
        {
            m_api_tutorial = new setTutorialData();
            m_api_tutorial.request(data);
            m_ui_connecting.StartDispConnecting();
        }
        else
        {
            GuestUserDataManager.GetInstance().SetTutorialData(data);
            GuestUserDataManager.GetInstance().Save();
        }//通信
    }
    bool UpdateSetTutorialNetwork()
    {
        // For members, returns true on success and false while pending or after an error; an error
        // also enters NET_ERROR with TUTORIAL_4. For guests, returns true once
        // GuestUserDataManager reports it is no longer saving.
        if (GameDataManager.GetInstance().MembershipFlag)
        {
            if (m_api_tutorial.isComplete())
            {

                // 正常終了
                if (!m_api_tutorial.isError())
                {
                    m_ui_connecting.EndDisp();

                    //end
                    return true;
                }
                else
                {
                    m_error_code = m_api_tutorial.GetErrorCode;
                    m_error_mes = m_api_tutorial.GetErrorMessage;
                    m_status = eStatus.NET_ERROR;
                    m_backstatus = eStatus.TUTORIAL_4;
                    m_ui_connecting.EndDisp();

                    CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)(m_api_tutorial.GetErrorCode));
                    return false;
                }
            }
        }
        else
        {
            // ゲストの場合
            if (!GuestUserDataManager.GetInstance().IsDataSaving)
            {
                //処理終わり
                return true;
            }
            else
            {
                //外で消してくれる。
                return false;
            }
        }   

        // Reached only by members whose request is still pending.
        return false;
    }
}//Shop
