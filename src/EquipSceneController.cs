/*
 * Drives the equipment screen as a per-frame state machine. Update invokes the handler that
 * m_update_main holds for m_status, and each handler polls a web request, the tutorial window or a
 * screen fade before moving m_status on. Members load unlock flags, equipment, owned items and
 * menu data from the server in that order, while guests read equipment, items and menu data from
 * GuestUserDataManager. The click handlers switch to the list, equip, recommend or fade-out
 * states. ChangeGun, ChangeSword and ChangeGuard edit m_game_data.EquipData before ChangeEquipApi
 * sends or saves it, and failed requests wait in NETWORK_ERROR until OnGUI resumes m_retry_status.
 */
using System.Collections.Generic;

public class EquipSceneController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Code of the last failed request; while m_status is NETWORK_ERROR, OnGUI passes it to
	/// ErrorDialog together with m_error_mes.
	/// </summary>
	private int m_error_code;

	/// <summary>
	/// 装備:ガンID
	/// </summary>
	private const string ITEM_ID_DEFAULT_GUN = "GUN00000";
	/// <summary>
	/// 装備:ソードID
	/// </summary>
	private const string ITEM_ID_DEFAULT_SWORD = "SWD00000";
	/// <summary>
	/// 装備:ガードID
	/// </summary>
	private const string ITEM_ID_DEFAULT_GUARD = "GRD00000";

	/// <summary>
	/// 状態
	/// </summary>
	public enum eStatus
	{
		/// <summary>
		/// 初期化待ち
		/// </summary>
		WAIT_INIT,
		/// <summary>
		/// 初期化
		/// </summary>
		INIT,
		/// <summary>
		/// 初期化2
		/// </summary>
		INIT2,
		/// <summary>
		/// 時間取得リクエスト
		/// </summary>
		REQUEST_TIME,
		/// <summary>
		/// 時間取得待ち
		/// </summary>
		WAIT_TIME,
		/// <summary>
		/// 最終ログイン日更新
		/// </summary>
		UPDATE_PLAYINGDATE,
		/// <summary>
		/// フェードイン
		/// </summary>
		FADEIN,
		/// <summary>
		/// QTS説明0
		/// </summary>
		QTS0,
		/// <summary>
		/// QTS説明1
		/// </summary>
		QTS1,
		/// <summary>
		/// QTS説明2
		/// </summary>
		QTS2,
		/// <summary>
		/// QTS説明3
		/// </summary>
		QTS3,
		/// <summary>
		/// チュートリアル説明0
		/// </summary>
		TUTORIAL0,
		/// <summary>
		/// チュートリアル説明1
		/// </summary>
		TUTORIAL1,
		/// <summary>
		/// チュートリアル説明2
		/// </summary>
		TUTORIAL2,
		/// <summary>
		/// チュートリアル説明3
		/// </summary>
		TUTORIAL3,
		/// <summary>
		/// チュートリアル説明4
		/// </summary>
		TUTORIAL4,
		/// <summary>
		/// メイン
		/// </summary>
		MAIN,
		/// <summary>
		/// リスト変更
		/// </summary>
		CHANGE_LIST,
		/// <summary>
		/// 装備変更
		/// </summary>
		CHANGE_EQUIP,
		/// <summary>
		/// おすすめ
		/// </summary>
		RECOMMEND,
		/// <summary>
		/// 終了
		/// </summary>
		FADEOUT,
		/// <summary>
		/// エラー
		/// </summary>
		NETWORK_ERROR,
		/// <summary>
		/// 強度水追加
		/// </summary>
		ADD_QTS_PAY,
		/// <summary>
		/// 強度水の確認
		/// </summary>
		CHECK_QTS_PAY,
		/// <summary>
		/// 最大通常数
		/// </summary>
		NUM
	};

	/// <summary>
	/// Signature of every per-state handler stored in m_update_main; handlers take no arguments and
	/// work only through the fields of this class.
	/// </summary>
	private delegate void UpDateMain();

	/// <summary>
	/// 状態
	/// </summary>
	private EquipSceneController.eStatus m_status = EquipSceneController.eStatus.FADEIN;
	/// <summary>
	/// リトライ状態
	/// </summary>
	private EquipSceneController.eStatus m_retry_status = EquipSceneController.eStatus.FADEIN;

	/// <summary>
	/// エラー説明
	/// </summary>
	private string m_error_mes = string.Empty;

	/// <summary>
	/// 次のシーン
	/// </summary>
	private string m_next_scene = string.Empty;

	/// <summary>
	/// 関数テーブル
	/// </summary>
	private EquipSceneController.UpDateMain[] m_update_main;

	/// <summary>
	/// 装備モード
	/// </summary>
	private bool m_b_equip = true;

	private SoundManager m_sound_manager;
	/// <summary>
	/// スクリーンマネージャー
	/// </summary>
	private ScreenManager m_screen;

	/// <summary>
	/// ユーザーデータ
	/// </summary>
	private UserDataManager m_user_data;
	/// <summary>
	/// アイテムデータ
	/// </summary>
	private ItemDataManager m_item_mgr;
	/// <summary>
	/// 装備ユーザーデータ
	/// </summary>
	private GameDataManager m_game_data;

	/// <summary>
	/// スコアデータ
	/// </summary>
	private ScoreManager m_score_mng;
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	private string m_user_id = string.Empty;
	
	/// <summary>
	/// コンソールUI
	/// </summary>
	private UIConsoleEquip m_ui_console;
	/// <summary>
	/// 装備UI
	/// </summary>
	private UIEquip m_ui_equip;
	/// <summary>
	/// 装備リストUI
	/// </summary>
	private UIEquipList m_ui_list;
	/// <summary>
	/// 通信中UI
	/// </summary>
	private UIConnecting m_ui_connecting;
	/// <summary>
	/// 終了UI
	/// </summary>
	private UIQuit m_ui_quit;
	/// <summary>
	/// チュートリアルウィンドウ
	/// </summary>
	private TutorialWindowMenu m_tutorial_window;
	/// <summary>
	/// チュートリアル矢印
	/// </summary>
	private TutorialArrow m_tutorial_arrow;
	/// <summary>
	/// チュートリアル状態
	/// </summary>
	private int m_tutorial_state;
	
	/// <summary>
	/// プレイヤー装備
	/// </summary>
	private PlayerEquip m_player_equip;
	/// <summary>
	/// おすすめ装備
	/// </summary>
	private RecommendedEquip m_recommend;

	/// <summary>
	/// 表示IDタイトル
	/// </summary>
	private int m_title;
	/// <summary>
	/// 表示IDスロット
	/// </summary>
	private int m_slot;

    /// <summary>
    /// Per gun slot unlock flags, where index 0 to 2 stands for slots 0 to 2 and 0 means locked.
    /// For members they are filled from the checkQTSIsPay response; for guests the first
    /// GunSlotCount entries are set to 1; after a purchase UpdateAddQTSPay sets one entry to 1. A
    /// locked slot makes its gun button open the purchase window instead of the list, and the
    /// recommend button leaves it alone.
    /// </summary>
    private int[] qiangTaoSuo = new int[3];

	/// <summary>
	/// API通信
	/// </summary>
	private bool m_b_api;
	/// <summary>
	/// API
	/// </summary>
	private getEquipDurabilityList m_api_equip_list;
	/// <summary>
	/// API
	/// </summary>
	private getEquipItemList m_api_equip_item_list;
	/// <summary>
	/// API
	/// </summary>
	private equipItem m_api_equip;
	/// <summary>
	/// API
	/// </summary>
	private setTutorialData m_api_tutorial;
	/// <summary>
	/// API メニュー
	/// </summary>
	private UpdatePlayingDateAPIManager m_playingdate_api_mgr;
	/// <summary>
	/// Menu request whose response UpdateWaitTime copies into the console, UserDataManager and
	/// TimeManager; only members send it.
	/// </summary>
	private startMainMenu m_api_menu;

    /// <summary>
    /// Purchase window opened by the buttons of locked gun slots, given the window slot number 1 to
    /// 3 and the price.
    /// </summary>
    private EquipSubWindow equipSubWindow;

    /// <summary>
    /// Created in UpdateTutorial0 for members when the first equip tutorial message closes.
    /// </summary>
    private addUserGmRm m_add_money_api;

    private debugResetGmRm m_reset_money_api;

    private addItem m_buy_api;

    /// <summary>
    /// Created in Start for members only. Only UpdateCheckQTSPay and the CHECK_QTS_PAY retry in
    /// OnGUI use it, and guests never reach either of them.
    /// </summary>
    private checkQTSIsPay m_check_Item_Is_Pay_api;

    /// <summary>
    /// Slot chosen for purchase, 1 to 3, set by QTSCallBack from the price and read by
    /// UpdateAddQTSPay.
    /// </summary>
    private int QTSid;

    /// <summary>
    /// Opaque white given to a gun slot button once that slot is unlocked, replacing the grey set
    /// in Start.
    /// </summary>
    private UnityEngine.Color colorTotal = new UnityEngine.Color(1, 1, 1, 1);

	/// <summary>
	/// Creates the API objects and the handler table before Start or any Update runs, so Update can
	/// dispatch from its first frame.
	/// </summary>
	private void Awake()
	{
		// API
		m_api_equip_list = new getEquipDurabilityList();
		m_api_equip_item_list = new getEquipItemList();
		m_api_equip = new equipItem();
		m_api_tutorial = new setTutorialData();
		m_api_menu = new startMainMenu();
        m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
        m_playingdate_api_mgr.Initialize();

		// 関数テーブル
		m_update_main = new EquipSceneController.UpDateMain[(uint)eStatus.NUM];
		// Each eStatus value below NUM needs an entry here, because Update indexes this table with
		// (uint)m_status and invokes the result. A state added to the enum without an entry leaves
		// a null delegate, and invoking it throws. NUM sizes the array, so it must stay the last
		// enum member.
		m_update_main[(uint)eStatus.WAIT_INIT] = UpdateWaitInit;
		m_update_main[(uint)eStatus.INIT] = UpdateInit;
		m_update_main[(uint)eStatus.INIT2] = UpdateInit2;
		m_update_main[(uint)eStatus.REQUEST_TIME] = UpdateRequestTime;
		m_update_main[(uint)eStatus.WAIT_TIME] = UpdateWaitTime;
		m_update_main[(uint)eStatus.UPDATE_PLAYINGDATE] = UpdatePlayingDate;
		m_update_main[(uint)eStatus.FADEIN] = UpdateFadein;
        m_update_main[(uint)eStatus.QTS0] = UpdateQTS0;
        m_update_main[(uint)eStatus.QTS1] = UpdateQTS1;
        m_update_main[(uint)eStatus.QTS2] = UpdateQTS2;
        m_update_main[(uint)eStatus.QTS3] = UpdateQTS3;
		m_update_main[(uint)eStatus.TUTORIAL0] = UpdateTutorial0;
		m_update_main[(uint)eStatus.TUTORIAL1] = UpdateTutorial1;
		m_update_main[(uint)eStatus.TUTORIAL2] = UpdateTutorial2;
		m_update_main[(uint)eStatus.TUTORIAL3] = UpdateTutorial3;
		m_update_main[(uint)eStatus.TUTORIAL4] = UpdateTutorial4;
		m_update_main[(uint)eStatus.MAIN] = UpdateMain;
		m_update_main[(uint)eStatus.CHANGE_LIST] = UpdateChangeList;
		m_update_main[(uint)eStatus.CHANGE_EQUIP] = UpdateChangeEquip;
		m_update_main[(uint)eStatus.RECOMMEND] = UpdateRecommend;
		m_update_main[(uint)eStatus.FADEOUT] = UpdateFadeout;
		m_update_main[(uint)eStatus.NETWORK_ERROR] = UpdateNetWorkError;
        m_update_main[(uint)eStatus.ADD_QTS_PAY] = UpdateAddQTSPay;
        m_update_main[(uint)eStatus.CHECK_QTS_PAY] = UpdateCheckQTSPay;
	}

	// Use this for initialization
	private void Start()
	{
		// Finds the scene objects and singletons, initialises the UI parts, greys the buttons and
		// picks the first state: CHECK_QTS_PAY for members, INIT for guests.
		m_tutorial_window = UnityEngine.GameObject.Find("TutorialSystem").
			GetComponent<TutorialWindowMenu>();
		m_tutorial_window.Initialize();

		m_tutorial_arrow = UnityEngine.GameObject.Find("TutorialSystem").
			GetComponent<TutorialArrow>();

		m_sound_manager = SoundManager.GetInstance();
		m_screen = UnityEngine.GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;

		m_user_data = UserDataManager.GetInstance();
		m_score_mng = ScoreManager.GetInstance();
		m_game_data = GameDataManager.GetInstance();
		m_user_data.Initialize();
	
		m_item_mgr = ItemDataManager.GetInstance();

		m_ui_console = GetComponent("UIConsoleEquip") as UIConsoleEquip;
		m_ui_equip = GetComponent("UIEquip") as UIEquip;
		m_ui_list = GetComponent("UIEquipList") as UIEquipList;
		m_ui_connecting = GetComponent("UIConnecting") as UIConnecting;
		m_ui_quit = GetComponent("UIQuit") as UIQuit;

        equipSubWindow = UnityEngine.GameObject.Find("2D/_SubWindow_Big").GetComponent<EquipSubWindow>();

		m_ui_console.Initialize();
		m_ui_equip.Initialize(m_score_mng.Next);
		m_ui_list.Initialize();
		m_ui_connecting.Initialize();
		m_ui_quit.Initialize();

		m_player_equip = GetComponent("PlayerEquip") as PlayerEquip;
		m_recommend = new RecommendedEquip();
		m_recommend.Initialize();

		// Equip buttons stay disabled until UpdateFadein enables them, so clicks made during
		// loading are ignored.
		m_ui_equip.SetButtonCollision(false);

        UnityEngine.Color buttonColor = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f);

		// チュートリアル
		if (IsTutorial())
		{
			// During the tutorial these buttons are only greyed here; UpdateFadein also turns off
			// their collision each time it runs.
			m_ui_equip.SetBackButtonColor(buttonColor);
			m_ui_equip.SetRecommendButtonColor(buttonColor);
			m_ui_list.SetBackButtonColor(buttonColor);
			m_ui_list.SetOutButtonColor(buttonColor);
		}

        // All three gun slot buttons start grey. UpdateCheckQTSPay, the guest loop in UpdateInit
        // and UpdateAddQTSPay turn the button of each unlocked slot white.
        m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN1, buttonColor, true);
        m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN2, buttonColor, true);
        m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN3, buttonColor, true);

        m_user_id = m_user_data.UserID;
		if ((m_user_id == null) || (m_user_id == string.Empty))
		{
			m_user_id = UserDataManager.GetInstance().UserID;
		}

        if(m_game_data.MembershipFlag)
        {
            m_check_Item_Is_Pay_api = new checkQTSIsPay();

            // Asks for the unlock state of three items; UpdateCheckQTSPay copies the response
            // fields QTS001 to QTS003 into qiangTaoSuo[0] to [2].
            m_check_Item_Is_Pay_api.request(m_user_id, 8u, "QTS001", "QTS002", "QTS003");

            // The connecting indicator started here stays up through WAIT_INIT, INIT, INIT2 and
            // the menu request. It ends when UpdatePlayingDate completes or when a request fails.
            m_status = eStatus.CHECK_QTS_PAY;
            m_ui_connecting.StartDispConnecting();
        }
        else
        {
            // Guests have no QTS check: their equipment is read from the local save at once.
            m_status = eStatus.INIT;
        }
	}
	
	// Update is called once per frame
	private void Update()
	{
		// 終了ウィンドウが開いているか
		if (m_ui_quit.UpdateQuit())
		{
			return;
		}

		// Reached only when UpdateQuit returns false, so an open quit window freezes the console
		// and the state machine together.
		m_ui_console.UpdateConsole();
		// Calls the handler for the current state; when a handler changes m_status, the new
		// handler runs from the next frame.
		m_update_main[(uint)m_status]();
	}

	/// <summary>
	/// 初期化待ち更新
	/// </summary>
	private void UpdateWaitInit()
	{
		// Only members reach this state, because only UpdateCheckQTSPay sets it; it sends the
		// equipment request that UpdateInit then polls.
		if (m_game_data.MembershipFlag)
		{
			m_api_equip_list.request(m_user_id);
			m_ui_connecting.StartDispConnecting();
			m_status = EquipSceneController.eStatus.INIT;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void UpdateInit()
	{
		// Polls the equipment request for members, or takes the guest save at once. It then shows
		// every gun, sword and guard slot and requests the owned item list. Until the request
		// completes it returns without changes, so it runs again each frame.
		bool is_complete = false;

		// 会員登録者
		if (m_game_data.MembershipFlag)
		{
			if (m_api_equip_list.isComplete())
			{
				if (m_api_equip_list.isError())
				{
					CustomDebug.Log("[E] getEquipDurabilityList : " + m_api_equip_list.GetErrorCode);
					m_error_code = m_api_equip_list.GetErrorCode;
					m_error_mes = m_api_equip_list.GetErrorMessage;
					m_status = EquipSceneController.eStatus.NETWORK_ERROR;
					// Retrying from INIT makes OnGUI send getEquipDurabilityList again before
					// control returns here.
					m_retry_status = EquipSceneController.eStatus.INIT;
					m_ui_connecting.EndDisp();
					return;
				}

				// A non-zero result is only logged; the response is still used as if it had
				// succeeded.
				int result = m_api_equip_list.getResult();
				// 結果が出たか
				if (result != 0)
				{
					CustomDebug.Log("[W] getEquipDurabilityList : " + result);
				}

				is_complete = true;
			}
		}
		else
		{
			is_complete = true;
		}

		if (is_complete == true)
		{
			// 装備データ
			equipData e_data;
			if (m_game_data.MembershipFlag)
			{
				e_data = m_api_equip_list.getResponse();
			}
			else
			{
				e_data = GuestUserDataManager.GetInstance().Data.equip_data;
				// Guests hold their gun slots without buying them (no QTS check).
				for (int i = 0; i < e_data.GunSlotCount; i++)
				{
					// Guest slots up to GunSlotCount are marked unlocked and their buttons turned
					// white; GUN1 + i selects the button i places after GUN1.
					qiangTaoSuo[i] = 1;
					m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN1 + i, colorTotal, false);
				}
			}
			// Stored in m_game_data, which ChangeGun, ChangeSword, ChangeGuard, ChangeEquipApi and
			// CheckGunSlot later read and update.
			m_game_data.EquipData = e_data;

			// プレイヤー装備
			m_player_equip.ClearEquipGunId();
			// The player equipment is rebuilt in three calls: clear the gun IDs, load the
			// equipment data, then refer to the item data. ChangeGun repeats the same three calls.
			m_player_equip.SetEquipData_FromGameDataManager();
			m_player_equip.ReferItemData();
			int num = m_player_equip.EquipGunNum;

			Gun gun = null;
			// GetEquipGun takes a compact index over the filled gun slots, not the slot number, so
			// no advances only past a slot that holds a gun. Example: slot 0 empty and slot 1
			// filled gives slot 1 the gun at index 0.
			int no = 0;

			// ガン0番
			if (e_data.EquipGunId0 != string.Empty)
			{
				gun = m_player_equip.GetEquipGun(no);
				m_ui_equip.SetGun(0, gun);
				m_ui_list.SetEquipGun(0, gun.m_id);
				no++;
			}
			else
			{
				m_ui_equip.SetGunNull(0);
				m_ui_list.SetEquipGun(0, string.Empty);
			}

			// ガン1番
			if (e_data.EquipGunId1 != string.Empty)
			{
				gun = m_player_equip.GetEquipGun(no);
				m_ui_equip.SetGun(1, gun);
				m_ui_list.SetEquipGun(1, gun.m_id);
				no++;
			}
			else
			{
				// 装備可能か
				if (e_data.GunSlotCount < 2)
				{
					m_ui_equip.SetGunNull(1);
					m_ui_list.SetEquipGun(1, string.Empty);
					// Deactivated only when GunSlotCount is below 2; with 2 or more owned slots
					// the empty slot is just shown empty. CheckGunSlot applies the same rule after
					// returning from the list.
					m_ui_equip.SetDeactiveButton(1);
				}
				else
				{
					m_ui_equip.SetGunNull(1);
					m_ui_list.SetEquipGun(1, string.Empty);
				}
			}

			// ガン2番
			if (e_data.EquipGunId2 != string.Empty)
			{
				gun = m_player_equip.GetEquipGun(no);
				m_ui_equip.SetGun(2, gun);
				m_ui_list.SetEquipGun(2, gun.m_id);
				no++;
			}
			else
			{
				// 装備可能か
				if (e_data.GunSlotCount < 3)
				{
					m_ui_equip.SetGunNull(2);
					m_ui_list.SetEquipGun(2, string.Empty);
					// Same rule as slot 1, with a threshold of 3.
					m_ui_equip.SetDeactiveButton(2);
				}
				else
				{
					m_ui_equip.SetGunNull(2);
					m_ui_list.SetEquipGun(2, string.Empty);
				}
			}

			// ライフルガン
			int no1 = num - 1;

			// UI slot 3 always shows the last entry of the compact list, index EquipGunNum - 1,
			// whatever slots 0 to 2 hold.
			gun = m_player_equip.GetEquipGun(no1);
			m_ui_equip.SetGun(3, gun);

			// ソード
			Sword sword = m_player_equip.GetActiveSrword();
			m_ui_equip.SetSword(sword);

			// ガード
			Guard guard = m_player_equip.GetActiveGuard();
			m_ui_equip.SetGuard(guard);

			// 会員登録者
			if (m_game_data.MembershipFlag)
			{
				// Only members send this; guests move to INIT2, which reads their item list from
				// the save without waiting.
				m_api_equip_item_list.request(m_user_id);
			}
			
			m_status = EquipSceneController.eStatus.INIT2;
		}
	}
	
	/// <summary>
	/// 初期化2
	/// </summary>
	private void UpdateInit2()
	{
		// Builds the gun, sword and guard lists from the owned items once they are available. The
		// item list is sorted first, so each list is filled in SortData order.
		bool is_complete = false;

		// 会員登録者
		if (m_game_data.MembershipFlag)
		{
			if (m_api_equip_item_list.isComplete())
			{
				if (m_api_equip_item_list.isError())
				{
					CustomDebug.Log("[E] getEquipItemList : " + m_api_equip_item_list.GetErrorCode);
					m_error_code = (int)m_api_equip_item_list.GetErrorCode;
					m_error_mes = m_api_equip_item_list.GetErrorMessage;
					m_status = EquipSceneController.eStatus.NETWORK_ERROR;
					m_retry_status = EquipSceneController.eStatus.INIT2;
					m_ui_connecting.EndDisp();
					return;
				}

				int result = m_api_equip_item_list.getResult();
				// 結果が出たか
				if (result != 0)
				{
					CustomDebug.Log("[W] getEquipItemList : " + result);
				}

				is_complete = true;
			}
		}
		else
		{
			is_complete = true;
		}

		if (is_complete == true)
		{
			// 装備アイテムデータ
			List<equipItemData> equip_list;
			if (m_game_data.MembershipFlag)
			{
				equip_list = m_api_equip_item_list.getResponse();
			}
			else
			{
				equip_list = GuestUserDataManager.GetInstance().Data.equip_item_data;
			}
			// ソート
			equip_list.Sort(SortData);

			int list_num = equip_list.Count;

			Dictionary<string, equipItemData> list_gun = new Dictionary<string, equipItemData>();
			Dictionary<string, equipItemData> list_sword = new Dictionary<string, equipItemData>();
			Dictionary<string, equipItemData> list_guard = new Dictionary<string, equipItemData>();

			for (int i = 0; i < list_num; i++)
			{
				// 個数が0
				if (equip_list[i].ItemCount == 0)
				{
					// Items with a count of 0 go neither to the recommend data nor to any list.
					continue;
				}

				// Added before the default gun check, so the recommend data also receives the
				// default gun that the gun list leaves out.
				m_recommend.AddData(m_item_mgr, equip_list[i]);

				// ガン
				if (equip_list[i].ItemType == (uint)ItemDataManager.EItemDataTable.eGUN)
				{
					// デフォルトガンは除く
					if (equip_list[i].ItemId == ITEM_ID_DEFAULT_GUN)
					{
						continue;
					}

					// Dictionary.Add throws ArgumentException on a repeated key, so each ItemId
					// may appear only once per item type.
					list_gun.Add(equip_list[i].ItemId, equip_list[i]);
				}
				// ソード
				else if (equip_list[i].ItemType == (uint)ItemDataManager.EItemDataTable.eSWD)
				{
					list_sword.Add(equip_list[i].ItemId, equip_list[i]);
				}
				// ガード
                else if (equip_list[i].ItemType == (uint)ItemDataManager.EItemDataTable.eGRD)
				{
					list_guard.Add(equip_list[i].ItemId, equip_list[i]);
				}
			}

			// リストデータ生成
			m_ui_list.SetItemList(0, list_gun);
			m_ui_list.SetItemList(1, list_sword);
			m_ui_list.SetItemList(2, list_guard);

			m_ui_list.SetList();
			m_status = EquipSceneController.eStatus.REQUEST_TIME;
		}
	}
	
	/// <summary>
	/// Members send the menu request here and the state moves on in the same frame; guests only
	/// move on. A retry of REQUEST_TIME re-enters here, so OnGUI does not send the request again.
	/// </summary>
	private void UpdateRequestTime()
	{
		// 会員登録者
		if (m_game_data.MembershipFlag)
		{
			m_api_menu.request(m_user_id);
		}
		
		m_status = EquipSceneController.eStatus.WAIT_TIME;
	}
	
	/// <summary>
	/// Waits for the menu response, or builds one from the guest save, and then copies it into the
	/// console, UserDataManager and TimeManager.
	/// </summary>
	private void UpdateWaitTime()
	{
		bool is_complete = false;
		bool membership = m_game_data.MembershipFlag;
		
		if (membership)
		{
			if (m_api_menu.isComplete())
			{
				if (m_api_menu.isError())
				{
					// エラー
					CustomDebug.Log("[E] startMainMenu : " + (eErrorCode)m_api_menu.GetErrorCode);
					m_error_code = m_api_menu.GetErrorCode;
					m_error_mes = m_api_menu.GetErrorMessage;
					// The retry goes back to REQUEST_TIME rather than WAIT_TIME, so a fresh
					// request is sent before polling resumes.
					m_retry_status = EquipSceneController.eStatus.REQUEST_TIME;
					m_status = EquipSceneController.eStatus.NETWORK_ERROR;
					m_ui_connecting.EndDisp();
					return;
				}
				
				is_complete = true;
			}
		}
		else
		{
			is_complete = true;
		}
		
		if (is_complete == true)
		{
			startMainMenu.responseData response;
			
			if (membership)
			{
				response = m_api_menu.getResponse();
			}
			else
			{
				response = GuestUserDataManager.GetInstance().UpdateMainMenu();
			}

			m_ui_console.SetUserName(response.userName);
			m_ui_console.SetTimeNow((int)response.restTime);
			m_ui_console.SetTimeMax((int)response.timeMax);
			m_ui_console.SetRecovery((int)response.restHealTime);
			
			m_ui_console.SetLevel(response.level);
			m_ui_console.SetGameMoney((int)response.gm);
			m_ui_console.SetRealMoney((int)response.rm);
			m_ui_console.SetSandglassNum((int)response.timeSandCount);
			
			// ユーザー情報更新
			m_user_data.Level = response.level;
			m_user_data.ExpTotal = (int)response.exp;
			m_user_data.ExpNext = (int)response.nextExp;
			m_user_data.ExpNow = (int)response.pastExp;
			m_user_data.GameMoney = (int)response.gm;
			m_user_data.RealMoney = (int)response.rm;
			m_user_data.Sandglass = (int)response.timeSandCount;
			m_user_data.UserName = response.userName;
			TimeManager time_mng = TimeManager.GetInstance();
			time_mng.SetTime((int)response.restTime);
			time_mng.SetMaxTime((int)response.timeMax);
			
			// レベルゲージ
			m_ui_console.SetLevelBar(m_user_data.GetNextLevelRate());

			// 最終ログイン更新
			m_status = EquipSceneController.eStatus.UPDATE_PLAYINGDATE;
		}
	}

	/// <summary>
	/// 最終ログイン更新
	/// </summary>
	private void UpdatePlayingDate()
	{
		// 会員登録者か
		if (!GameDataManager.GetInstance().MembershipFlag)
		{
			// Guests skip the playing date update and start the first fade-in at once.
			m_screen.Fadein();
			m_status = EquipSceneController.eStatus.FADEIN;
			return;
		}

		// APIを呼ぶ
		m_playingdate_api_mgr.UpdatePlayingDate();

		// お知らせ取得
        if(m_playingdate_api_mgr.IsCompleteUpdatePlayingDate())
		{
			// On completion the connecting indicator, up since loading began, is closed and the
			// first fade-in starts.
			m_screen.Fadein();
			m_status = EquipSceneController.eStatus.FADEIN;
			m_ui_connecting.EndDisp();
			CustomDebug.Log("Result : UpdatePlayingDate");
		}
		else if(m_playingdate_api_mgr.IsErrorUpdatePlayingDate())
		{
			// エラーリトライダイアログ表示
			m_error_code = m_playingdate_api_mgr.GetErrorCode();
			m_error_mes = m_playingdate_api_mgr.GetErrorMessage();
			m_retry_status = EquipSceneController.eStatus.UPDATE_PLAYINGDATE;
			// ReStart is called before leaving for NETWORK_ERROR. The retry returns to this state,
			// and for it OnGUI only starts the connecting indicator.
			m_playingdate_api_mgr.ReStart();
			
			// エラー
			m_status = EquipSceneController.eStatus.NETWORK_ERROR;
			m_ui_connecting.EndDisp();
			CustomDebug.Log("fail UpdatePlayingDate ErrorCode:"+(eErrorCode)m_error_code);
		}
	}
	
	/// <summary>
	/// フェードイン更新
	/// </summary>
	private void UpdateFadein()
	{
		// Waits until the screen effect has finished. In the tutorial each pass through FADEIN
		// runs the step numbered m_tutorial_state and advances it by one, so the step taken
		// depends on how often this state has been entered. Outside the tutorial it goes straight
		// to MAIN.
		if (m_screen.IsPlaying())
		{
			return;
		}

		if (IsTutorial())
		{
			switch(m_tutorial_state)
			{
				case 0:
                // Step 0 shows a message only while gun slot 0 is locked; otherwise m_status stays
                // FADEIN and step 1 runs on the next frame.
                if (qiangTaoSuo[0] == 0)
                {
                    m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_GAMEMONEY);
                    m_tutorial_window.StartSub();
                    m_status = eStatus.QTS0;
                }
                ++m_tutorial_state;
				break;
				case 1:
                m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_QTS0);
				m_tutorial_window.StartSub();
				m_status = eStatus.TUTORIAL0;
                ++m_tutorial_state;
				break;
				case 2:
				m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_EQUIP1);
				m_tutorial_window.StartSub();
				m_status = eStatus.TUTORIAL1;
				++m_tutorial_state;
				break;
				case 3:
				// Step 3 shows no message and goes straight to MAIN.
				m_status = eStatus.MAIN;
				++m_tutorial_state;
				break;
				case 4:
				m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_EQUIP2);
				m_tutorial_window.StartSub();
				m_status = eStatus.TUTORIAL2;
				++m_tutorial_state;
				break;
			}
		}
		else
		{
			m_status = eStatus.MAIN;
		}

		// 装備か
		if (m_b_equip)
		{
			// Runs in the same frame as the step above and enables whichever panel m_b_equip marks
			// as shown; UpdateChangeList and UpdateChangeEquip set that flag.
			m_ui_equip.SetButtonCollision(true);

			// チュートリアル
			if (IsTutorial())
			{
				// In the tutorial these buttons lose collision, on top of the IsTutorial checks in
				// the click handlers.
				m_ui_equip.SetEquipButtonCollision(UIEquip.eButton.GUN2, false);
				m_ui_equip.SetEquipButtonCollision(UIEquip.eButton.SWORD, false);
				m_ui_equip.SetEquipButtonCollision(UIEquip.eButton.GUARD, false);
				m_ui_equip.SetBackButtonCollision(false);
				m_ui_equip.SetRecommendButtonCollision(false);
			}
		}
		else
		{
			m_ui_list.SetButtonCollision(true);

			// チュートリアル
			if (IsTutorial())
			{
				m_ui_list.SetBackButtonCollision(false);
				m_ui_list.SetOutButtonCollision(false);
			}
		}
	}

    /// <summary>
    /// Each QTS state waits while the tutorial window fades or displays and leaves when UpdateSub
    /// reports NONE. QTS0 and QTS1 return to FADEIN, which runs the next tutorial step, while QTS2
    /// and QTS3 return to MAIN.
    /// </summary>
    private void UpdateQTS0()
    {
        switch (m_tutorial_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                break;
            case TutorialWindowBase.eStatus.NONE:
                m_status = eStatus.FADEIN;
                break;
        }
    }

    /// <summary>
    /// Entered from UpdateAddQTSPay after slot 0 is bought.
    /// </summary>
    private void UpdateQTS1()
    {
        switch (m_tutorial_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                break;
            case TutorialWindowBase.eStatus.NONE:
                m_status = eStatus.FADEIN;
                break;
        }
    }

    /// <summary>
    /// Entered from Btn_Gun2, with either the purchase window or the not-enough message, and from
    /// UpdateAddQTSPay after slot 1 is bought.
    /// </summary>
    private void UpdateQTS2()
    {
        switch (m_tutorial_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                break;
            case TutorialWindowBase.eStatus.NONE:
                m_status = eStatus.MAIN;
                break;
        }
    }

    /// <summary>
    /// Entered from Btn_Gun3, with either the purchase window or the not-enough message, and from
    /// UpdateAddQTSPay after slot 2 is bought.
    /// </summary>
    private void UpdateQTS3()
    {
        switch (m_tutorial_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                break;
            case TutorialWindowBase.eStatus.NONE:
                m_status = eStatus.MAIN;
                break;
        }
    }

	/// <summary>
	/// チュートリアル更新0
	/// </summary>
	private void UpdateTutorial0()
	{
		// When the step 1 message closes, shows the arrow at the first gun slot and goes to MAIN.
		switch (m_tutorial_window.UpdateSub())
		{
			case TutorialWindowBase.eStatus.FADEOUT:
			case TutorialWindowBase.eStatus.FADEIN:
			case TutorialWindowBase.eStatus.DISP:
			{
				break;
			}
			case TutorialWindowBase.eStatus.NONE:
			{
				m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.EQUIP1);
				m_status = eStatus.MAIN;

				if(GameDataManager.GetInstance().MembershipFlag)
				{
				m_add_money_api = new addUserGmRm();

				bool is_complete = false;

				if(m_add_money_api.isComplete())
				{
					is_complete = true;
				}

				if(is_complete)
				{
					addUserGmRm.requestData data = new addUserGmRm.requestData();
	
					data.userId = UserDataManager.GetInstance().UserID;
					data.gameMoney = 0;
					data.realMoney = 450;
				
					m_add_money_api.request(data);
				
				 	// The local balance and the console are raised by the same amount as realMoney
				 	// in the request, without waiting for its result.
				 	UserDataManager.GetInstance().RealMoney += 450;
                    m_ui_console.SetRealMoney(UserDataManager.GetInstance().RealMoney);
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// チュートリアル更新1
	/// </summary>
	private void UpdateTutorial1()
	{
		// When the step 2 message closes, points the arrow at the first gun slot again and returns
		// to MAIN.
		switch (m_tutorial_window.UpdateSub())
		{
			case TutorialWindowBase.eStatus.FADEOUT:
			case TutorialWindowBase.eStatus.FADEIN:
			case TutorialWindowBase.eStatus.DISP:
			{
				break;
			}
			case TutorialWindowBase.eStatus.NONE:
			{
				m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.EQUIP1);
				m_status = eStatus.MAIN;
				break;
			}
		}
	}
	
	/// <summary>
	/// チュートリアル更新2
	/// </summary>
	private void UpdateTutorial2()
	{
		// When the last equip message closes, sets up the next stage in ScoreManager and starts
		// the fade-out. TUTORIAL3 then records the tutorial progress before FADEOUT loads
		// StageInitialize.
		switch( m_tutorial_window.UpdateSub() )
		{
			case TutorialWindowBase.eStatus.FADEOUT:
			case TutorialWindowBase.eStatus.FADEIN:
			case TutorialWindowBase.eStatus.DISP:
			{
				break;
			}
			case TutorialWindowBase.eStatus.NONE:
			{
				// ゲームシーンへ
				m_score_mng.StageNum = 0;
				m_score_mng.AreaNum = 1;
				m_score_mng.NextTutorial = true;
				m_next_scene = "StageInitialize";
				m_screen.Fadeout();
				// After this assignment IsTutorial returns false, because it tests for Tresure.
				m_score_mng.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.Equip;
				m_status = EquipSceneController.eStatus.TUTORIAL3;
				m_ui_equip.SetButtonCollision(false);
				break;
			}
		}
	}
	
	/// <summary>
	/// チュートリアル更新3
	/// </summary>
	private void UpdateTutorial3()
	{
		// Runs for one frame: for members it sends the tutorial progress, and for guests it stores
		// it in the save at once; then it waits in TUTORIAL4. The step comes from ScoreManager, so
		// it holds the advance made in UpdateTutorial2.
		setTutorialData.requestData data = new setTutorialData.requestData();
		
		data.userId = m_user_id;
		data.tutorialStep = (uint)m_score_mng.TutorialStateAdvance;
		data.tutorialFlag = (uint)m_score_mng.TutorialStateOnce;
		
		if (m_game_data.MembershipFlag)
		{
			m_api_tutorial.request(data);
			m_ui_connecting.StartDispConnecting();
		}
		else
		{
			GuestUserDataManager.GetInstance().SetTutorialData(data);
			GuestUserDataManager.GetInstance().Save(false);
		}
		
		m_status = EquipSceneController.eStatus.TUTORIAL4;
	}
	
	/// <summary>
	/// チュートリアル更新4
	/// </summary>
	private void UpdateTutorial4()
	{
		bool is_complete = false;
		
		if (m_game_data.MembershipFlag)
		{
			if (m_api_tutorial.isComplete())
			{
				if (!m_api_tutorial.isError())
				{
					is_complete = true;
					m_ui_connecting.EndDisp();
				}
				else
				{
					// エラーリトライダイアログ表示
					m_error_code = m_api_tutorial.GetErrorCode;
					m_error_mes = m_api_tutorial.GetErrorMessage;
					// A failed request retries from TUTORIAL3, which builds and sends it again;
					// for it OnGUI only starts the connecting indicator.
					m_retry_status = EquipSceneController.eStatus.TUTORIAL3;
					m_status = EquipSceneController.eStatus.NETWORK_ERROR;
					m_ui_connecting.EndDisp();
					CustomDebug.Log("[W] failed set tutorial request. ErrorCode:"+(eErrorCode)m_api_tutorial.GetErrorCode);
				}
			}
		}
		else
		{
			is_complete = true;
		}
		
		if(is_complete)
		{
			// The fade-out started in UpdateTutorial2 may still be running; UpdateFadeout waits
			// for it before loading the scene.
			m_status = eStatus.FADEOUT;
		}
	}

	/// <summary>
	/// メイン更新
	/// </summary>
	private void UpdateMain()
	{
	}

	/// <summary>
	/// リスト変更更新
	/// </summary>
	private void UpdateChangeList()
	{
		// スクリーン
		if (m_screen.IsPlaying())
		{
			return;
		}

		// チュートリアル矢印
		if (IsTutorial())
		{
			m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.EQUIP2);
		}

		// Once the fade-out started by the click handler has finished, the equip panel is swapped
		// for the list with the title chosen by m_title.
		m_ui_equip.SetActive(false);
		m_ui_list.SetActive(true);
		m_ui_list.Activate();
		m_ui_list.SetTitleBG(m_title);
		m_screen.Fadein();
		m_status = EquipSceneController.eStatus.FADEIN;

		// UpdateFadein reads this to enable the list buttons instead of the equip buttons.
		m_b_equip = false;
	}
	
	/// <summary>
	/// 装備変更更新
	/// </summary>
	private void UpdateChangeEquip()
	{
		// WEBAPI
		if (m_b_api)
		{
			// When ChangeEquipApi has sent a request, the return to the equip panel waits for it
			// first. A failure retries from CHANGE_EQUIP, where OnGUI sends the full equipment
			// again.
			if (!m_api_equip.isComplete())
			{
				return;
			}
			
			if (m_api_equip.isError())
			{
				CustomDebug.Log("[E] equipItem : " + m_api_equip.GetErrorCode);
				m_error_code = m_api_equip.GetErrorCode;
				m_error_mes = m_api_equip.GetErrorMessage;
				m_status = EquipSceneController.eStatus.NETWORK_ERROR;
				m_retry_status = EquipSceneController.eStatus.CHANGE_EQUIP;
				m_ui_connecting.EndDisp();
				return;
			}
			
			int result = m_api_equip.getResult();
			if (result != 0)
			{
				CustomDebug.Log("[W] equipItem result : " + result);
			}
			
			// Cleared once the response is handled, so later passes skip the request wait and only
			// wait for the fade.
			m_b_api = false;
			m_ui_connecting.EndDisp();
		}
		
		// スクリーン
		if (m_screen.IsPlaying())
		{
			return;
		}
		
		m_ui_equip.SetActive(true);
		m_ui_list.SetActive(false);
		m_ui_equip.Activate();
		// Applies the slot-count deactivation again after the panel is activated.
		CheckGunSlot();
		m_screen.Fadein();
		
		m_status = EquipSceneController.eStatus.FADEIN;
		m_b_equip = true;
	}

	/// <summary>
	/// おすすめ更新
	/// </summary>
	private void UpdateRecommend()
	{
		// WEBAPI
		if (m_b_api)
		{
			// Unlike CHANGE_EQUIP this state has no fade: after any pending request finishes, the
			// equip buttons are enabled again in MAIN.
			if (!m_api_equip.isComplete())
			{
				return;
			}
			
			if (m_api_equip.isError())
			{
				CustomDebug.Log("[E] equipItem : " + m_api_equip.GetErrorCode);
				m_error_code = m_api_equip.GetErrorCode;
				m_error_mes = m_api_equip.GetErrorMessage;
				m_status = EquipSceneController.eStatus.NETWORK_ERROR;
				m_retry_status = EquipSceneController.eStatus.RECOMMEND;
				m_ui_connecting.EndDisp();
				return;
			}
			
			int result = m_api_equip.getResult();
			if (result != 0)
			{
				CustomDebug.Log("[W] equipItem result : " + result);
			}
			
			m_b_api = false;
			m_ui_connecting.EndDisp();
		}
		
		m_ui_equip.SetButtonCollision(true);
		m_status = EquipSceneController.eStatus.MAIN;
	}
	
	/// <summary>
	/// 終了更新
	/// </summary>
	private void UpdateFadeout()
	{
		// スクリーン
		if (!m_screen.IsPlaying())
		{
			// Runs once the fade-out has finished. m_next_scene is MainMenu from the back button,
			// or StageInitialize from the start button and from the tutorial.
			AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_NOTHING;
            UnityEngine.Application.LoadLevel(m_next_scene);
		}
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	/// <param name="obj">ボタンオブジェクト</param>
	private void ClickButton(UnityEngine.GameObject obj)
	{
		// 終了ウィンドウ確認
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// Handles the equip panel buttons by GameObject name, and an open quit window blocks every
		// button. Most buttons do nothing while IsTutorial is true.
		string name = obj.name;
		switch (name)
		{
			case "Btn_Back":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
				m_next_scene = "MainMenu";
				m_screen.Fadeout();
				m_status = eStatus.FADEOUT;
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
				m_ui_equip.SetButtonCollision(false);
			}

			// These ScoreManager resets run on every Btn_Back click, including in the tutorial,
			// where the scene change itself is refused.
			ScoreManager score_mng = ScoreManager.GetInstance();
			// 拠点状態へ
			score_mng.StageNum = 0;
			score_mng.AreaNum = 0;
			score_mng.StageLevel = 0;

			break;

			case "Btn_Start":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
				m_next_scene = "StageInitialize";
				m_screen.Fadeout();
				m_status = eStatus.FADEOUT;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_equip.SetButtonCollision(false);
			}
			break;

			case "Btn_Osusu":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
                // One-element array of zero, used as the durability of each emptied gun slot.
                ushort[] durability = new ushort[1];

				int qts_num = 0;

				// 強度水を排除
				for (int i = 0; i < 3; i++)
				{
                    // Locked slots are left alone; each unlocked slot is emptied and counted in
                    // qts_num, so recommended guns only go into unlocked slots.
                    if (qiangTaoSuo[i] == 0)
                    {
                        continue;
                    }
                    ++qts_num;

					ChangeGun(i, string.Empty, durability);
					m_ui_list.SetEquipGun(i, string.Empty);
				}

				// おすすめ
				RecommendedEquip.Data[] guns = m_recommend.SearchEquipGun();
				RecommendedEquip.Data sword = m_recommend.SearchEquipSword();
				RecommendedEquip.Data guard = m_recommend.SearchEquipGuard();

				// b_gun is set only when a recommended gun is placed; emptying slots in the loop
				// above does not set it.
				bool b_gun = false;

				// ガン
				if (guns != null )
				{
					// スロット0/1
					int num = (int)m_game_data.EquipData.GunSlotCount;
                    num = qts_num;
					// Fills the unlocked slots in rising order with recommended guns, up to the
					// smaller of qts_num and guns.Length. Example: flags {1, 0, 1} and three guns
					// give qts_num 2; gun 0 goes to slot 0, the while loop skips locked slot 1,
					// and gun 1 goes to slot 2.
					int slot = 0;
					for (int i = 0; i < num; i++)
                    {
                        if (i >= guns.Length)
                        {
                            break;
                        }
                        
						// Stays within qiangTaoSuo, because i stays below qts_num, the number of
						// unlocked slots, so an unlocked slot always remains ahead.
						while (qiangTaoSuo[slot] == 0)
						{
							slot++;
						}

						if (ChangeGun(slot, guns[i].equip_data.ItemId, guns[i].equip_data.Durability))
						{
							b_gun = true;
							m_ui_list.SetEquipGun(slot, guns[i].equip_data.ItemId);
                        }
						slot++;
                    }
                }

                // ChangeSword and ChangeGuard return false when the recommendation equals what is
                // already equipped, so an unchanged sword or guard starts no update by itself.
                bool b_sword = ChangeSword(sword.equip_data.ItemId, sword.equip_data.Durability);
                bool b_guard = ChangeGuard(guard.equip_data.ItemId, guard.equip_data.Durability);

				// Only a real change sends or saves the equipment and waits in RECOMMEND;
				// otherwise the scene stays in MAIN with the buttons enabled.
				if (b_gun || b_sword || b_guard)
				{
					ChangeEquipApi();
					m_ui_equip.SetButtonCollision(false);
					m_status = eStatus.RECOMMEND;
				}

				m_sound_manager.PlaySe(SoundManager.eSound.OK);
			}
			break;

			case "Btn_Gun1":
			{
                // A locked slot 0 opens the purchase window with window slot 1 and price 200;
                // unlike the other gun buttons, this one also works during the tutorial.
                if (qiangTaoSuo[0] == 0)
                {
                    equipSubWindow.UpWindow(1, 200);
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                    m_ui_equip.SetButtonCollision(false);
                }
                else
                {
				// チュートリアルならチュートリアル矢印を消去
				if (IsTutorial())
				{
					UnityEngine.MonoBehaviour.print(111);
					// In the tutorial the list opens only after the message window has closed;
					// otherwise break leaves the switch with nothing changed.
					if (m_tutorial_window.GetStatus() == TutorialWindowBase.eStatus.NONE)
					{
						m_tutorial_arrow.DispEnd();
					}
					else
					{
						break;
					}
				}

				// m_slot and m_title tell ClickButtonEquip which slot and item kind the list
				// edits; SetList receives them before the fade-out so UpdateChangeList shows the
				// right list.
				m_slot = 0;
				m_title = 0;
				m_ui_list.SetList(m_title, m_slot);
				m_screen.Fadeout();
				m_status = EquipSceneController.eStatus.CHANGE_LIST;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_equip.SetButtonCollision(false);
				}
				break;
			}

			case "Btn_Gun2":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
                // 強度水を購入
                if (this.qiangTaoSuo[1] == 0)
                {
                    // Slot 1 purchase: with RealMoney of at least 300 the purchase window opens,
                    // otherwise a not-enough message is shown, and both paths wait in QTS2.
                    if (UserDataManager.GetInstance().RealMoney >= 300)
                        equipSubWindow.UpWindow(2, 300);
                    else
                    {
                        m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_GAMEMONEY_NOT_ENOUGH1);
                        m_tutorial_window.StartSub();
                        m_status = eStatus.QTS2;
                        m_ui_equip.SetButtonCollision(false);
                        break;
                    }
                    m_status = eStatus.QTS2;
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                    m_ui_equip.SetButtonCollision(false);
                }
                else
                {
				m_slot = 1;
				m_title = 0;
				m_ui_list.SetList(m_title, m_slot);
				m_screen.Fadeout();
				m_status = EquipSceneController.eStatus.CHANGE_LIST;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_equip.SetButtonCollision(false);
                }
            }
            break;

			case "Btn_Gun3":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
                // 強度水を購入
                if (this.qiangTaoSuo[2] == 0)
                {
                    // Same flow as Btn_Gun2 for slot 2, with a threshold and price of 600 and the
                    // state QTS3.
                    if (UserDataManager.GetInstance().RealMoney >= 600)
                        equipSubWindow.UpWindow(3, 600);
                    else
                    {
                         m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_GAMEMONEY_NOT_ENOUGH2);
                        m_tutorial_window.StartSub();
                        m_status = eStatus.QTS3;
                        m_ui_equip.SetButtonCollision(false);
                        break;
                    }
                    m_status = eStatus.QTS3;
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                    m_ui_equip.SetButtonCollision(false);
                }
                else
                {
				m_slot = 2;
				m_title = 0;
				m_ui_list.SetList(m_title, m_slot);
				m_screen.Fadeout();
				m_status = EquipSceneController.eStatus.CHANGE_LIST;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_equip.SetButtonCollision(false);
                }
            }
            break;

			case "Btn_Guard":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
				// Sword and guard keep the m_slot of the last gun list opened and make no SetList
				// call here; m_title alone selects the list.
				m_title = 2;
				m_screen.Fadeout();
				m_status = EquipSceneController.eStatus.CHANGE_LIST;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_equip.SetButtonCollision(false);
			}
			break;
			
			case "Btn_Sword":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
				m_title = 1;
				m_screen.Fadeout();
				m_status = EquipSceneController.eStatus.CHANGE_LIST;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_equip.SetButtonCollision(false);
			}
			break;

			default:
			break;
		}
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	/// <param name="obj">ボタンオブジェクト</param>
	private void ClickButtonEquip(UnityEngine.GameObject obj)
	{
		// 終了ウィンドウ確認
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// Handles the list panel buttons; every path that acts fades out to CHANGE_EQUIP, which
		// returns to the equip panel after any pending request.
		string name = obj.name;
		bool b_result = false;

		switch (name)
		{
			// もどる
			case "Btn_Back":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
				m_screen.Fadeout();
				m_status = eStatus.CHANGE_EQUIP;
				m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
				m_ui_list.SetButtonCollision(false);
			}
			break;

			// 装備
			case "Btn_Equip":
            {
                
                // The selected list item may be null or of another type, so each branch checks its
                // type against m_title before changing anything.
                equipItemData e_data = m_ui_list.GetActiveItem();
                
                // ガン
				if (m_title == 0)
				{                
					// ガンデータがあるか
					if (e_data != null && e_data.ItemType == (uint)ItemDataManager.EItemDataTable.eGUN)
					{
						// Guns can be equipped during the tutorial; swords and guards cannot.
						b_result = ChangeGun(m_slot, e_data.ItemId, e_data.Durability);
						// ガン変更時にはスロットの更新
						if (b_result == true)
						{
							m_ui_list.SetEquipGun(m_slot, e_data.ItemId);
						}
					}

					// チュートリアルの時、矢印を消す
					if (IsTutorial())
					{
						m_tutorial_arrow.DispEnd();
					}
				}
				// ソード
				else if (m_title == 1)
				{                
					// ソードデータがあるか
					// チュートリアル中は変更できない
					if (!IsTutorial() && e_data != null && e_data.ItemType == (uint)ItemDataManager.EItemDataTable.eSWD)
					{
						b_result = ChangeSword(e_data.ItemId, e_data.Durability);
					}
				}
				// ガード
				else if (m_title == 2)
				{                
					// ガードデータがあるか
					// チュートリアル中は変更できない
					if (!IsTutorial() && e_data != null && e_data.ItemType == (uint)ItemDataManager.EItemDataTable.eGRD)
					{
						b_result = ChangeGuard(e_data.ItemId, e_data.Durability);
					}
				}

				// ChangeEquipApi runs only after a successful change; for members it sets m_b_api,
				// which makes CHANGE_EQUIP wait for the reply.
				if (b_result == true)
				{
					// APIでサーバーに登録
					ChangeEquipApi();
				}

				// Runs even when nothing changed, so Btn_Equip always returns to the equip panel.
				m_screen.Fadeout();
				m_status = eStatus.CHANGE_EQUIP;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_list.SetButtonCollision(false);
				break;
			}

			// はずす
			case "Btn_Out":
			// チュートリアル中は押せない
			if (!IsTutorial())
			{
				// One-element zero durability; ChangeSword and ChangeGuard read element 0, so the
				// array must not be empty.
				ushort[] d = new ushort[1];

				// ガン
				if (m_title == 0)
				{
					b_result = ChangeGun(m_slot, string.Empty, d);
					// ガン変更時にはスロットの更新
					if (b_result == true)
					{
						m_ui_list.SetEquipGun(m_slot, string.Empty);
					}
				}
				// ソード
				else if (m_title == 1)
				{
					// Removing a sword or guard puts the default one back; if it is already
					// equipped, ChangeSword returns false and no update is sent.
					b_result = ChangeSword(ITEM_ID_DEFAULT_SWORD, d);
				}
				// ガード
				else if (m_title == 2)
				{
                    b_result = ChangeGuard(ITEM_ID_DEFAULT_GUARD, d);
                }
				
				if (b_result == true)
				{
					// APIでサーバーに登録
					ChangeEquipApi();
				}

				m_screen.Fadeout();
				m_status = eStatus.CHANGE_EQUIP;
				m_sound_manager.PlaySe(SoundManager.eSound.OK);
				m_ui_list.SetButtonCollision(false);
			}
			break;

			default:
			break;
		}
	}
	
	/// <summary>
	/// リストボタンクリック
	/// </summary>
	/// <param name="obj">ボタンオブジェクト</param>
	private void ClickButtonList(UnityEngine.GameObject obj)
	{
		// 通常
		if (m_status != EquipSceneController.eStatus.MAIN)
		{
			// List entries respond only in MAIN, so clicks during fades, loading or requests are
			// ignored.
			return;
		}

		// 終了ウィンドウ確認
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		m_ui_list.ClickList(obj);
	}
	
	/// <summary>
	/// ガン変更
	/// </summary>
	/// <param name="i_slot">スロットNo</param>
	/// <param name="i_id">ID</param>
	/// <param name="i_durability">耐久力</param>
	private bool ChangeGun(int i_slot, string i_id, ushort[] i_durability)
	{
		// Writes the ID and durability of slot 0, 1 or 2 into m_game_data.EquipData, rebuilds the
		// player equipment from it and refreshes the slot's UI; any other slot returns false with
		// nothing changed. Unlike ChangeSword it returns true even when the ID is unchanged, and
		// an empty ID clears the slot.
		if (i_slot == 0)
		{
			m_game_data.EquipData.EquipGunId0 = i_id;
			m_game_data.EquipData.GunDurability0 = i_durability;

			// プレイヤー装備
			m_player_equip.ClearEquipGunId();
			m_player_equip.SetEquipData_FromGameDataManager();
			m_player_equip.ReferItemData();

			// ガン変更
			if (i_id == null || i_id == string.Empty)
			{
				m_ui_equip.SetGunNull(0);
			}
			else
			{
				m_ui_equip.SetGun(0, m_player_equip.GetEquipGun(0));
			}
			// UpdateGunDurability sets every used slot again from the compact list, so the index
			// chosen above is refreshed at once.
			UpdateGunDurability(i_slot);
			
			return true;
		}
		else if (i_slot == 1)
		{
			m_game_data.EquipData.EquipGunId1 = i_id;
			m_game_data.EquipData.GunDurability1 = i_durability;

			// プレイヤー装備
			m_player_equip.ClearEquipGunId();
			m_player_equip.SetEquipData_FromGameDataManager();
			m_player_equip.ReferItemData();
			
			// ガン変更
			if (i_id == null || i_id == string.Empty)
			{
				m_ui_equip.SetGunNull(1);
			}
			else
			{
				// Compact index for slot 1: 0 when EquipGunNum is at most 2, otherwise 1.
				int no = (m_player_equip.EquipGunNum <= 2 ? 0 : 1);
				m_ui_equip.SetGun(1, m_player_equip.GetEquipGun(no));
			}
			UpdateGunDurability(i_slot);
			return true;
		}
		else if (i_slot == 2)
		{
			m_game_data.EquipData.EquipGunId2 = i_id;
			m_game_data.EquipData.GunDurability2 = i_durability;

			// プレイヤー装備
			m_player_equip.ClearEquipGunId();
			m_player_equip.SetEquipData_FromGameDataManager();
			m_player_equip.ReferItemData();

			// ガン変更
			if (i_id == null || i_id == string.Empty)
			{
				m_ui_equip.SetGunNull(2);
			}
			else
			{
				// Compact index for slot 2: an EquipGunNum of 2 gives 0, 3 gives 1, and any other
				// count gives 2.
				int no = 2;
				int num = m_player_equip.EquipGunNum;
				if (num == 2)
				{
					no = 0;
				}
				else if (num == 3)
				{
					no = 1;
				}
				
				m_ui_equip.SetGun(2, m_player_equip.GetEquipGun(no));
			}
			UpdateGunDurability(i_slot);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// ソード変更
	/// </summary>
	/// <param name="i_id">ID</param>
	/// <param name="i_durability">耐久力</param>
	private bool ChangeSword(string i_id, ushort[] i_durability)
	{
		// 違っているか
		if (m_game_data.EquipData.EquipSwordId0 == i_id)
		{
			// Returns false without changes when the ID is already equipped or is null or empty.
			// Otherwise it updates the equipment data, the player and the UI, and the player
			// receives only element 0 of the durability array.
			return false;
		}

		// 中身チェック
		if (i_id == null || i_id == string.Empty)
		{
			return false;
		}
		
		m_game_data.EquipData.EquipSwordId0 = i_id;
		m_game_data.EquipData.SwordDurability0 = i_durability;

		// プレイヤー装備
		m_player_equip.SetEquipSwordID(i_id, i_durability[0]);
		m_player_equip.ReferItemData();

		m_ui_equip.SetSword(m_player_equip.GetActiveSrword());

		return true;
	}
	
	/// <summary>
	/// ガード変更
	/// </summary>
	/// <param name="i_id">ID</param>
	/// <param name="i_durability">耐久力</param>
	private bool ChangeGuard(string i_id, ushort[] i_durability)
	{
		// 違っているか
		if (m_game_data.EquipData.EquipArmorId0 == i_id)
		{
			// Same checks and steps as ChangeSword, applied to the armor fields.
			return false;
		}

		// 中身チェック
		if (i_id == null || i_id == string.Empty)
		{
			return false;
		}
		
		m_game_data.EquipData.EquipArmorId0 = i_id;
		m_game_data.EquipData.ArmorDurability0 = i_durability;

		// プレイヤー装備
		m_player_equip.SetEquipGuardID(i_id, i_durability[0]);
		m_player_equip.ReferItemData();

		m_ui_equip.SetGuard(m_player_equip.GetActiveGuard());

		return true;
	}
	
	/// <summary>
	/// サーバーに登録
	/// </summary>
	private void ChangeEquipApi()
	{
		// Members send all equipment fields and set m_b_api, so CHANGE_EQUIP or RECOMMEND waits
		// for the reply; guests save locally with no wait. Callers must update
		// m_game_data.EquipData first, because it is read here.
		if (m_game_data.MembershipFlag)
		{
			equipData e_data = m_game_data.EquipData;
			m_api_equip.request(m_user_id, e_data.GunSlotCount, e_data.EquipSwordId0, e_data.EquipArmorId0,
								e_data.EquipGunId0, e_data.EquipGunId1, e_data.EquipGunId2);
			m_b_api = true;
			m_ui_connecting.StartDispConnecting();
		}
		else
		{
			GuestUserDataManager.GetInstance().Save(false);
		}
	}

	/// <summary>
	/// ガンスロットチェック
	/// </summary>
	private void CheckGunSlot()
	{
		// Deactivates slot 1 when fewer than 2 slots are owned and slot 2 when fewer than 3; it
		// never activates a button.
		uint e_num = m_game_data.EquipData.GunSlotCount;

		// スロット1
		if (e_num < 2u)
		{
			m_ui_equip.SetDeactiveButton(1);
		}

		// スロット2
		if (e_num < 3u)
		{
			m_ui_equip.SetDeactiveButton(2);
		}
	}

	/// <summary>
	/// チュートリアルか調べる
	/// </summary>
	private bool IsTutorial()
	{
		// 通常ゲームチュートリアル終了か
		return ( m_score_mng.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Tresure);
	}
	

	/// <summary>
	/// ネットワークエラー更新
	/// </summary>
	private void UpdateNetWorkError()
	{
	}


    /// <summary>
    /// Marks the bought slot as unlocked, turns its button white and moves to the matching QTS
    /// state. A QTSid outside 1 to 3 leaves m_status here, so the method runs again each frame.
    /// </summary>
    private void UpdateAddQTSPay()
    {
        UnityEngine.MonoBehaviour.print(111);
        switch (this.QTSid)
        {
            case 1:
                qiangTaoSuo[0] = 1;
                m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN1, colorTotal, false);
                m_status = eStatus.QTS1;
                break;
            case 2:
                qiangTaoSuo[1] = 1;
                m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN2, colorTotal, false);
                m_status = eStatus.QTS2;
                break;
            case 3:
                qiangTaoSuo[2] = 1;
                m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN3, colorTotal, false);
                m_status = eStatus.QTS3;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits for the unlock check sent in Start; an error retries from CHECK_QTS_PAY, where OnGUI
    /// sends the same request again.
    /// </summary>
    private void UpdateCheckQTSPay()
    {
        if (!m_check_Item_Is_Pay_api.isComplete())
        {
            return;
        }

        if (m_check_Item_Is_Pay_api.isError())
        {
            CustomDebug.Log("[E] buyItem : " + m_check_Item_Is_Pay_api.GetErrorCode);
            m_error_code = m_check_Item_Is_Pay_api.GetErrorCode;
            m_error_mes = m_check_Item_Is_Pay_api.GetErrorMessage;
            m_retry_status = EquipSceneController.eStatus.CHECK_QTS_PAY;
            m_status = EquipSceneController.eStatus.NETWORK_ERROR;
            m_ui_connecting.EndDisp();
            

            return;
        }
        int result = m_check_Item_Is_Pay_api.getResult();
        if (result != 0)
        {
            CustomDebug.Log("[W] buyItem : " + result);
        }

        checkQTSIsPay.ResponseResult res = m_check_Item_Is_Pay_api.getResponse();


        // The flags are copied unchanged from the response, and only a value of 1 turns a button
        // white below.
        qiangTaoSuo[0] = res.QTS001;
        qiangTaoSuo[1] = res.QTS002;
        qiangTaoSuo[2] = res.QTS003;

        if (qiangTaoSuo[0] == 1)
        {
            m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN1, colorTotal, false);
        }

        if (qiangTaoSuo[1] == 1)
        {
            m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN2, colorTotal, false);
        }

        if (qiangTaoSuo[2] == 1)
        {
            m_ui_equip.SetQTSButtonColor(UIEquip.eButton.GUN3, colorTotal, false);
        }

        // Continues member loading at WAIT_INIT, which requests the equipment.
        m_status = eStatus.WAIT_INIT;
    }

	/// <summary>
	/// GUI更新
	/// </summary>
	private void OnGUI()
	{
		// エラーウィンドウ
		if (m_status != EquipSceneController.eStatus.NETWORK_ERROR)
		{
			// Shows the error dialog only in NETWORK_ERROR and not while the quit window is open.
			// When the dialog is confirmed, it sends again the request that a polling state cannot
			// send itself and returns m_status to m_retry_status.
			return;
		}

		// 終了ウィンドウ確認
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// OK
		if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
		{
			if (m_retry_status == EquipSceneController.eStatus.INIT)
			{
				if (m_game_data.MembershipFlag)
				{
					m_api_equip_list.request(m_user_id);
					m_ui_connecting.StartDispConnecting();
				}
			}
			else if (m_retry_status == EquipSceneController.eStatus.INIT2)
			{
				if (m_game_data.MembershipFlag)
				{
					m_api_equip_item_list.request(m_user_id);
					m_ui_connecting.StartDispConnecting();
				}
			}
			else if (m_retry_status == eStatus.REQUEST_TIME)
			{
				// UpdateRequestTime sends the menu request itself when it is entered again, so
				// only the indicator is started here.
				m_ui_connecting.StartDispConnecting();
			}
			else if (m_retry_status == eStatus.CHECK_QTS_PAY)
			{
				m_check_Item_Is_Pay_api.request(m_user_id, 8u, "QTS001", "QTS002", "QTS003");
				m_ui_connecting.StartDispConnecting();
			}
			else if (m_retry_status == EquipSceneController.eStatus.CHANGE_EQUIP)
			{
				if (m_game_data.MembershipFlag)
				{
					equipData e_data = m_game_data.EquipData;
					m_api_equip.request(m_user_id, e_data.GunSlotCount, e_data.EquipSwordId0, e_data.EquipArmorId0,
										e_data.EquipGunId0, e_data.EquipGunId1, e_data.EquipGunId2);
					m_b_api = true;
					m_ui_connecting.StartDispConnecting();
				}
			}
			else if (m_retry_status == EquipSceneController.eStatus.RECOMMEND)
			{
				if (m_game_data.MembershipFlag)
				{
					equipData e_data = m_game_data.EquipData;
					m_api_equip.request(m_user_id, e_data.GunSlotCount, e_data.EquipSwordId0, e_data.EquipArmorId0,
										e_data.EquipGunId0, e_data.EquipGunId1, e_data.EquipGunId2);
					m_b_api = true;
					m_ui_connecting.StartDispConnecting();
				}
			}
			else
			{
				// Covers UPDATE_PLAYINGDATE and TUTORIAL3, whose handlers send their own requests
				// when entered again.
				if (m_game_data.MembershipFlag)
				{
					m_ui_connecting.StartDispConnecting();
				}
			}

			// INIT, INIT2, CHECK_QTS_PAY, CHANGE_EQUIP and RECOMMEND resume by polling the request
			// just sent.
			m_status = m_retry_status;
		}
	}

	/// <summary>
	/// アイテムソート
	/// </summary>
	/// <param name="l">左側のデータ</param>
	/// <param name="r">右側のデータ</param>
	private static int SortData(equipItemData i_l, equipItemData i_r)
	{
		// Orders items by ItemId with string.CompareTo and puts empty IDs after all others.
		// Example: an empty ID against GUN00000 returns 1, so the empty one sorts later, and two
		// empty IDs compare equal.
		string l = i_l.ItemId;
		string r = i_r.ItemId;

		if (l == string.Empty && r == string.Empty)
		{
			return 0;
		}
		
		if (l == string.Empty)
		{
			return 1;
		}
		
		if (r == string.Empty)
		{
			return -1;
		}

		if (0 < l.CompareTo(r))
		{
			return 1;
		}
		
		if (0 < r.CompareTo(l))
		{
			return -1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// ガン耐久値表示更新
	/// </summary>
	/// <param name="i_slot">スロットNo</param>
	private void UpdateGunDurability(int i_slot)
	{
		// Walks UI slots 0 to 2 and gives each slot in use the next gun of the compact list.
		// Example: with slots 0 and 2 in use, slot 0 gets gun 0, slot 1 is skipped and slot 2 gets
		// gun 1.
		int no = 0;
		for (int i = 0; i < 3; i++)
		{
			if (!m_ui_equip.IsUseGun(i))
			{
				continue;
			}

			Gun gun = m_player_equip.GetEquipGun(no);
			m_ui_equip.SetGun(i, gun);
			no++;
		}
	}

    // 强度水支付方式选择
    public void QTSCallBack(int price)
    {
        // Maps the chosen price to the slot number: 200 gives 1, 300 gives 2 and 600 gives 3, the
        // prices the gun buttons pass to the purchase window. UpdateAddQTSPay applies the choice
        // on the next frame, and any other price changes nothing.
        if(price == 200)
        {
            this.QTSid = 1;
            this.m_status = eStatus.ADD_QTS_PAY;
        }
        else if(price == 300)
        {
            this.QTSid = 2;
            this.m_status = eStatus.ADD_QTS_PAY;
        }
        else if(price == 600)
        {
            this.QTSid = 3;
            this.m_status = eStatus.ADD_QTS_PAY;
        }
    }
}
