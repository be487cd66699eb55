/*
 * Drives the profile screen as a per-frame state machine: Update calls the delegate for the
 * current eStatus, and each state polls one step, then moves to the next. Loading runs in a fixed
 * chain. Start sends the profile-data request, then INIT, INIT2 and INIT3 each wait for their API
 * results and send the next requests. UPDATE_PLAYINGDATE then records the launch, and after the
 * fade-in either the one-time tutorial states or MAIN follow. Button callbacks change state for
 * the tab switches, the artifact-use confirmation and the exit fade-out. Any failed call parks the
 * machine in NET_ERROR with a resume state, and OnGUI resends that request once the error dialog
 * is confirmed.
 */
using System.Collections.Generic;
using UnityEngine;

//
//  プロフィール
//
public class ProflieSceneController : MonoBehaviour
{
    //==============================
    //  列挙型
    //==============================
    public enum eStatus
    {
        /// <summary>
        /// Each value indexes m_update_main directly, so this order must match the assignments in
        /// Awake; INIT through NET_ERROR are 16 consecutive values starting at 0.
        /// </summary>
        INIT = 0,
        INIT2,
        INIT3,
        UPDATE_PLAYINGDATE,
        FADEIN,
        TUTORIAL_1,
        TUTORIAL_2,
        TUTORIAL_3,
        TUTORIAL_4,
        MAIN,
        SUB_START,
        SUB,
        USE,
        SUB_END,
        FADEOUT,
        NET_ERROR,
        /// <summary>
        /// NUM is 16, the state count, matching tItemsNum in Awake; it has no update function, and
        /// as m_status it would index past the end of m_update_main.
        /// </summary>
        NUM,
    };
    public enum eButton
    {
        /// <summary>
        /// Tab indices; each one also indexes BUTTON_TEXT and m_button_tab, so all three must keep
        /// the same order.
        /// </summary>
        INFO = 0,
        TREASURE,
        ACHIEVE,
        /// <summary>
        /// NUM is 3 and sizes m_button_tab and every loop over the tabs.
        /// </summary>
        NUM,
    }

    //==============================
    //  構造体
    //==============================
    struct sButton
    {
        /// <summary>
        /// Sprite whose spriteName PlayTabButtonAnim switches between the base name and the _ov
        /// name to mark the selected tab.
        /// </summary>
        public UISprite normal;
        /// <summary>
        /// Selected-state sprite, disabled for every tab in Start.
        /// </summary>
        public UISprite sel;
        /// <summary>
        /// Played by PlayTabButtonAnim when this tab becomes selected.
        /// </summary>
        public Animation anim;
        /// <summary>
        /// Image button whose GameObject carries the click message and whose collider
        /// SetValidButton toggles.
        /// </summary>
        public UIImageButton image;
    }


	/// <summary>
	/// Each entry is used both as part of a scene object path and as the base of sprite names; for
	/// example, index 1 resolves Profile_Base_Anchor/BG_Panel/Btn_Treasure/Treasure and the sprite
	/// Btn_Treasure_ov.
	/// </summary>
	private readonly string[] BUTTON_TEXT = {
		"Profile",
		"Treasure",
		"Record"
	};

    /// <summary>
    ///  更新関数用delegate
    /// </summary>
    private delegate void UpDateMain();
    /// <summary>
    /// Per-state update table indexed by (int)m_status and filled in Awake; Update calls exactly
    /// one entry per frame.
    /// </summary>
    private UpDateMain[] m_update_main;

    /// <summary>
    /// Awake overwrites this initial MAIN with INIT before any Update runs.
    /// </summary>
    eStatus m_status = eStatus.MAIN;
    /// <summary>
    /// Scene loaded by UpdateFadeout once the fade ends; only the back button sets it.
    /// </summary>
    string m_next_scene = string.Empty;
    /// <summary>
    /// State entered when the SUB_END close animation finishes: MAIN after No, USE after Yes.
    /// </summary>
    eStatus m_next_status = eStatus.MAIN;
    /// <summary>
    /// State to resume after the network error dialog is confirmed; OnGUI resends the request that
    /// matches it and then sets m_status back to it.
    /// </summary>
    eStatus m_back_status = eStatus.MAIN;
    /// <summary>
    /// Error code and message of the last failed call, passed to ErrorDialog.NetworkErrorDisp in
    /// OnGUI.
    /// </summary>
    int m_error_code = 0;
    string m_error_mes = string.Empty;
    /// <summary>
    /// User ID sent with every profile request, read once in Start.
    /// </summary>
    string m_user_id = string.Empty;

    ScreenManager m_screen = null;
    TimeManager m_time_manager = null;
    UserDataManager m_user_data = null;
    ScoreManager m_score_manager = null;
    ItemDataManager m_item_manager = null;
    SoundManager m_sound_manager = null;
    /// <summary>
    /// Set false by Yes and true by No, then passed to m_ui_treasure.EndSub when the confirmation
    /// flow ends.
    /// </summary>
    bool m_collision = true; // アーティファクトの赤ランプ表示用フラグ (False:赤ランプオフ/True:赤ランプオン)

    UIProfileConsole m_ui_console = null;
    UIProfileInfo m_ui_info = null;
    UIProfileTreasure m_ui_treasure = null;
    UIProfileAchieve m_ui_achieve = null;
    UIProfileConf m_ui_sub = null;
    UIConnecting m_ui_connecting = null;
	UIQuit m_ui_quit = null;

    /// <summary>
    /// One entry per tab, built in Start from the objects named by BUTTON_TEXT.
    /// </summary>
    sButton[] m_button_tab = null;
    GameObject m_button_back = null;
    /// <summary>
    /// Starts at 0 to match Start highlighting the Profile tab; PlayTabButtonAnim ignores a click
    /// on the tab already selected.
    /// </summary>
    int m_sel_tab = 0;

    /// <summary>
    /// API objects are created once in Awake and reused, so the retries in OnGUI call request on
    /// the same instance again.
    /// </summary>
    getProfileUserData m_api_user_Data = null;
    getItemHistoryListFromType m_api_item_history_list = null;
    getItemListFromType m_api_item_list_from_type = null;
    getUsingItemList m_api_using_item_list = null;
    getProfileRaidBossHistory m_api_raid_boss = null;

    TutorialWindowMenu m_tutorial_window = null;         // チュートリアル
    TutorialSubWindow m_tutorial_sub_window = null;      // チュートリアルアイテム付与時のウィンドウ
    addPresent m_add_present_api = null;                  // 贈り物付与API
    /// <summary>
    /// Built in RequestTutorialSubWindow and sent by RequestTutorialNetwork, so TUTORIAL_2 must run
    /// before TUTORIAL_3.
    /// </summary>
    itemDataList[] m_tutorial_present_item;
    setTutorialData m_api_tutorial = null;               // チュートリアルの進行保存用
    UpdatePlayingDateAPIManager m_playingdate_api_mgr = null;   // 起動記録API用

    //==============================
    //  生成/破棄
    //==============================
#region 生成/破棄

    /// <summary>
    ///  初期化。
    /// </summary>
    void Awake()
    {
        // INIT is set before Start sends the profile request, so the first Update already polls
        // that request.
        m_status = eStatus.INIT;

        // The launch-record manager is initialized here but only ticked in the UPDATE_PLAYINGDATE
        // state.
        m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
        m_playingdate_api_mgr.Initialize();

        // The request objects are only created here; Start sends the first request and later
        // states send the rest.
        m_api_user_Data = new getProfileUserData();
        m_api_item_history_list = new getItemHistoryListFromType();
        m_api_item_list_from_type = new getItemListFromType();
        m_api_using_item_list = new getUsingItemList();
        m_api_raid_boss = new getProfileRaidBossHistory();

        //----------------------------
        //  更新関数の初期化
        //----------------------------
        
        {
            // Sized to match eStatus.NUM (16); a new state needs both a larger size and its own
            // assignment below, or Update would index past the array or call a null entry.
            const int tItemsNum = 16;

            m_update_main = new UpDateMain[tItemsNum];
            m_update_main[(int)eStatus.INIT] = UpdateInit;
            m_update_main[(int)eStatus.INIT2] = UpdateInit2;
            m_update_main[(int)eStatus.INIT3] = UpdateInit3;
            m_update_main[(int)eStatus.UPDATE_PLAYINGDATE] = UpdatePlayingDate; 
            m_update_main[(int)eStatus.FADEIN] = UpdateFadein;    
            m_update_main[(int)eStatus.TUTORIAL_1] = UpdateTutorial_1;       
            m_update_main[(int)eStatus.TUTORIAL_2] = UpdateTutorial_2;       
            m_update_main[(int)eStatus.TUTORIAL_3] = UpdateTutorial_3;       
            m_update_main[(int)eStatus.TUTORIAL_4] = UpdateTutorial_4;       
            m_update_main[(int)eStatus.MAIN] = UpdateMain;      
            m_update_main[(int)eStatus.SUB_START] = UpdateSubStart;    
            m_update_main[(int)eStatus.SUB] = UpdateSub;    
            m_update_main[(int)eStatus.USE] = UpdateUse;    
            m_update_main[(int)eStatus.SUB_END] = UpdateSubEnd;   
            m_update_main[(int)eStatus.FADEOUT] = UpdateFadeout;    
            m_update_main[(int)eStatus.NET_ERROR] = UpdateNetError; 
        }
    
        // チュートリアル処理の初期化
        m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>();
        // Both tutorial windows are components on the same TutorialSystem object and are
        // initialized before any state uses them.
        m_tutorial_window.Initialize();
        m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>();
        m_tutorial_sub_window.Initialize();
    }
	
    /// <summary>
    ///  初期処理(１回目)。
    /// </summary>
	void Start () 
    {
        // Start finds the scene and UI objects that Awake does not touch, then sends the first
        // request.
        m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
        m_user_data = UserDataManager.GetInstance();
        m_time_manager = TimeManager.GetInstance();
        m_score_manager = ScoreManager.GetInstance();
        m_item_manager = ItemDataManager.GetInstance();
        // UserDataManager, TimeManager and ScoreManager are initialized here before any request is
        // sent; ItemDataManager and SoundManager are only fetched.
        m_user_data.Initialize();
        m_time_manager.Initialize();
        m_score_manager.Initialize();
		m_sound_manager = SoundManager.GetInstance();

        // All profile UI components sit on this same GameObject and are initialized before the tab
        // buttons are wired.
        m_ui_console = this.GetComponent<UIProfileConsole>();
        m_ui_info = this.GetComponent<UIProfileInfo>();
        m_ui_treasure = this.GetComponent<UIProfileTreasure>();
        m_ui_achieve = this.GetComponent<UIProfileAchieve>();
        m_ui_sub = this.GetComponent<UIProfileConf>();
        m_ui_connecting = this.GetComponent<UIConnecting>();
		m_ui_quit = this.GetComponent<UIQuit>();
        m_ui_console.Initialize();
        m_ui_info.Initialize();
        m_ui_treasure.Initialize();
        m_ui_achieve.Initialize();
        m_ui_sub.Initialize();
        m_ui_connecting.Initialize();
		m_ui_quit.Initialize();

		const int tButtonNum = (int)eButton.NUM;
        m_button_tab = new sButton[tButtonNum];
        // Base path for the tab objects; BUTTON_TEXT supplies the rest of each path.
        string tTabBase = "Profile_Base_Anchor/BG_Panel/Btn_";
        string tStr = string.Empty;
		GameObject tScene = GameObject.Find("System/Scene");
        for (int i = 0; i < tButtonNum; i++)
		{
            // 通常
            tStr = tTabBase + BUTTON_TEXT[i] + "/" + BUTTON_TEXT[i];
            m_button_tab[i].normal = GameObject.Find(tStr).GetComponent<UISprite>();
            // 選択時
            tStr = tTabBase + BUTTON_TEXT[i] + "/" + BUTTON_TEXT[i] + "_Sel";
            m_button_tab[i].sel = GameObject.Find(tStr).GetComponent<UISprite>();
            // The selected sprite is hidden for every tab; selection is shown through the normal
            // sprite's name instead.
            m_button_tab[i].sel.enabled = false;
            // オブジェクト
            tStr = tTabBase + BUTTON_TEXT[i];
            GameObject tObj = GameObject.Find(tStr);
            m_button_tab[i].anim = tObj.animation;
            m_button_tab[i].image = tObj.GetComponent<UIImageButton>();
            // Each tab sends ClickButton to the System/Scene object, where the handler dispatches
            // on the clicked object's name, such as Btn_Profile.
            UICommon.SetButtonMessage(m_button_tab[i].image.gameObject, tScene, "ClickButton");
        }
        m_button_back = GameObject.Find("Profile_Base_Anchor/BG_Panel/Btn_Back");
        UICommon.SetButtonMessage(m_button_back, tScene, "ClickButton");
        // Tab 0 (Profile) starts with its _ov sprite, which is consistent with m_sel_tab starting
        // at 0.
        m_button_tab[0].image.normalSprite = "Btn_" + BUTTON_TEXT[0] + "_ov";
        m_button_tab[0].normal.spriteName = "Btn_" + BUTTON_TEXT[0] + "_ov";

        m_user_id = m_user_data.UserID;
        // An empty or null ID is read again from UserDataManager.GetInstance() before it is used
        // in requests.
        if (m_user_id == null || m_user_id == string.Empty)
        {
            m_user_id = UserDataManager.GetInstance().UserID;
        }

        // The connecting indicator shown here stays up through INIT, INIT2 and INIT3 on success
        // and is hidden only on an error or when UpdatePlayingDate completes.
        m_api_user_Data.request(m_user_id);
        m_ui_connecting.StartDispConnecting();
	}

#endregion

    //==============================
    //  更新
    //==============================
    #region 更新
	// Update is called once per frame
	void Update ()
    {
		// While the quit handler reports it is active, neither the console nor the state machine
		// advances this frame.
		if (m_ui_quit.UpdateQuit())return;

        // The console updates every frame, in every state, before the state function runs.
        m_ui_console.UpdateConsole();

        // 更新処理分け
        m_update_main[(int)m_status]();
    }

    /// <summary>
    /// プロフィールのユーザー情報取得
    /// </summary>
    void UpdateInit()
    {
        // Nothing happens until the request finishes, so this state is polled each frame.
        if (m_api_user_Data.isComplete())
        {
            if (m_api_user_Data.isError())
            {
                CustomDebug.Log("[E] getProfileUserData : " + m_api_user_Data.GetErrorCode);
                // On error the back status is INIT, so after the dialog OnGUI resends this same
                // profile request.
                m_error_code = m_api_user_Data.GetErrorCode;
                m_error_mes = m_api_user_Data.GetErrorMessage;
                m_status = eStatus.NET_ERROR;
                m_back_status = eStatus.INIT;
                m_ui_connecting.EndDisp();
                return;
            }
            else
            {
                profileUserData tData = m_api_user_Data.getResponse();

                // Level and name come from the local user data, while the guild and play time come
                // from the response.
                m_ui_info.SetLevel(m_user_data.Level);
                m_ui_info.SetName(m_user_data.UserName);
                // Experience still needed for the next level, clamped at zero; for example,
                // ExpNext 500 and ExpTotal 520 gives -20, which is shown as 0.
                int tExp = m_user_data.ExpNext - m_user_data.ExpTotal;
                if (tExp < 0)
                {
                    tExp = 0;
                }
                m_ui_info.SetExp(tExp); // EXPNext - EXPTotal
                m_ui_info.SetGuild(tData.guildName);
                m_ui_info.SetTime((int)tData.totalPlayTime);
                
                // The three artifact requests are sent together, and INIT2 waits until all three
                // have finished.
                m_api_item_history_list.request(m_user_id, (uint)ItemDataManager.EItemDataTable.eTRS); // 流用: 秘伝の書
                m_api_item_list_from_type.request(m_user_id, (uint)ItemDataManager.EItemDataTable.eTRS); // 流用: 秘伝の書
                m_api_using_item_list.request(m_user_id);

                // 更新処理へ
                m_status = eStatus.INIT2;
            }
        }
    }

    /// <summary>
    /// アーティファクト情報取得（アイテム一覧、所持アイテム一覧、使用アイテム一覧）
    /// </summary>
    void UpdateInit2()
    {
        // If any of the three is still pending, nothing changes and the check repeats next frame.
        if (m_api_item_history_list.isComplete()
            && m_api_item_list_from_type.isComplete()
            && m_api_using_item_list.isComplete())
        {
            if (m_api_item_history_list.isError()
                || m_api_item_list_from_type.isError()
                || m_api_using_item_list.isError()) 
            {
                // When several fail, only the first in the order history, owned list, using list
                // is reported; OnGUI still resends all three.
                if (m_api_item_history_list.isError())
                {
                    m_error_code = m_api_item_history_list.GetErrorCode;
                    m_error_mes = m_api_item_history_list.GetErrorMessage;
                    CustomDebug.Log("[E] " + m_api_item_history_list.GetErrorCode);
                }
                else if (m_api_item_list_from_type.isError())
                {
                    m_error_code = m_api_item_list_from_type.GetErrorCode;
                    m_error_mes = m_api_item_list_from_type.GetErrorMessage;
                    CustomDebug.Log("[E] " + m_api_item_list_from_type.GetErrorCode);
                }
                else if (m_api_using_item_list.isError())
                {
                    m_error_code = m_api_using_item_list.GetErrorCode;
                    m_error_mes = m_api_using_item_list.GetErrorMessage;
                    CustomDebug.Log("[E] " + m_api_using_item_list.GetErrorCode);
                }
                m_status = eStatus.NET_ERROR;
                m_back_status = eStatus.INIT2;
                m_ui_connecting.EndDisp();
                return;
            }
            else 
            {
                // 秘伝の書(InvisibleGeneralPurpose)のアイテム情報
                List<itemHistoryData> tHistory = m_api_item_history_list.getResponse();
                // 所持している秘伝の書の一覧情報
                List<itemData> tInvGenerItem = m_api_item_list_from_type.getResponse();
                // 使用している秘伝の書の使用時間情報
                List<usingItemData> tUsingData = m_api_using_item_list.getResponse();

                // アーティファクト(秘伝の書)一覧
                Dictionary<string, ItemDataBase> tCheck = m_item_manager.GetItemList((int)ItemDataManager.EItemDataTable.eTRS);

                // アーティファクト本リスト情報クラス
                Dictionary<string, UIProfileTreasure.sArtifactData> tData = new Dictionary<string, UIProfileTreasure.sArtifactData>();

                // One entry is built for every artifact in ItemDataManager's master list, so
                // artifacts never owned still appear; the responses only fill in the counts and
                // flags.
                foreach (KeyValuePair<string, ItemDataBase> tItem in tCheck)
                {
                    // 秘伝の書アイテム生成
                    UIProfileTreasure.sArtifactData tItemVo = new UIProfileTreasure.sArtifactData();
                    // IDを設定
                    tItemVo.id = tItem.Value.m_id;
                    // 個数を設定
                    tItemVo.count = 0;
                    // The count comes from the first owned-list entry with a matching ID; without
                    // a match it stays 0.
                    foreach (itemData tItemGachaHit in tInvGenerItem)
                    {
                        // 秘伝の書を所持しているかチェック
                        if (tItemGachaHit.ItemId == tItemVo.id)
                        {
                            tItemVo.count = tItemGachaHit.ItemCount;
                            break;
                        }
                    }

                    // ロック解除されているかチェック
                    tItemVo.receive = false;
                    // An artifact counts as unlocked if it is owned now or appears in the history;
                    // for example, count 0 with a history entry gives receive true.
                    if (0 < tItemVo.count)
                    {
                        tItemVo.receive = true;
                    }
                    else
                    {
                        foreach (itemHistoryData data in tHistory)
                        {
                            if (data.ItemId == tItemVo.id)
                            {
                                tItemVo.receive = true;
                                break;
                            }
                        }
                    }

                    // アーティファクトが生存しているのかチェック
                    tItemVo.use = false;
                    // use and time come from the first matching active-effect entry, with
                    // RestUsingSeconds cast to int; an artifact with no active effect keeps false
                    // and 0.
                    tItemVo.time = 0;
                    foreach (usingItemData tUsing in tUsingData)
                    {
                        // アーティファクトの現在効果中の情報から、リストの秘伝の書が生存中にあるのかチェック
                        if (tUsing.ItemId == tItemVo.id)
                        {
                            tItemVo.use = true;
                            tItemVo.time = (int)tUsing.RestUsingSeconds;
                            break;
                        }
                    }
                    // The as cast gives null when the master entry is not an ItemDataTrs;
                    // Btn_Kaihou later reads the name, effect and effect time from this field.
                    tItemVo.item_data = tItem.Value as ItemDataTrs; // 各パラメータ閲覧用に上書きすることにした

                    // アーティファクトリストに追加
                    tData.Add(tItemVo.id, tItemVo);
                }
                // リスト作成
                m_ui_treasure.SetActive(true);
                // The treasure UI is switched on only while its list is built and then hidden
                // again, in line with the Profile tab being selected at start.
                m_ui_treasure.SetListData(tData);
                m_ui_treasure.SetActive(false);

                // The raid history is requested only after all artifact data has succeeded, so the
                // loading calls run strictly one after another.
                m_api_raid_boss.request(m_user_id);

                // 更新処理へ
                m_status = eStatus.INIT3;
            }
        }
    }

    /// <summary>
    /// プロフィールの参戦情報取得
	/// RaidBoss情報取得API
    /// </summary>
    void UpdateInit3()
    {
        // Until the raid request finishes, this state returns and is polled again next frame.
        if (!m_api_raid_boss.isComplete())
        {
            return;
        }

        // エラー
        if (m_api_raid_boss.isError())
        {
            CustomDebug.Log("[E] getProfileRaidBossHistory error : " + m_api_raid_boss.GetErrorCode);
            m_error_code = m_api_raid_boss.GetErrorCode;
            m_error_mes = m_api_raid_boss.GetErrorMessage;
            m_status = eStatus.NET_ERROR;
            m_back_status = eStatus.INIT3;
            m_ui_connecting.EndDisp();
            return;
        }

        // 正常なら
        // 結果をプロフィールのUIに反映
        getProfileRaidBossHistory.responseData tData = m_api_raid_boss.getResponse();
        // The four raid counters go straight into the info panel, and no further request is needed
        // before the launch record.
        m_ui_info.SetBeat(tData.lastAttackCount);       // 止め
        m_ui_info.SetPart(tData.joinCount);             // 参戦
        m_ui_info.SetTop(tData.topCount);               // 最高3位圏内
        m_ui_info.SetDiscovery(tData.findCount);        // 発見

        // 更新処理へ
        m_status = eStatus.UPDATE_PLAYINGDATE;
    }

    /// <summary>
    /// プレイ日数の起動記録
	/// 起動記録API
    /// </summary>
    void UpdatePlayingDate()
    {
        // The manager is ticked every frame in this state and then queried, so its own steps
        // advance only through these calls.
        m_playingdate_api_mgr.UpdatePlayingDate();

        if (m_playingdate_api_mgr.IsCompleteUpdatePlayingDate())
        {
            // On completion the fade-in starts and the indicator shown since Start is hidden;
            // UpdateFadein waits for the fade to end.
            m_screen.Fadein();
            m_status = eStatus.FADEIN;
            m_ui_connecting.EndDisp();
            CustomDebug.Log("Result : UpdatePlayingDate");
        }
        else if (m_playingdate_api_mgr.IsErrorUpdatePlayingDate())
        {
            m_error_code = m_playingdate_api_mgr.GetErrorCode();
            m_error_mes = m_playingdate_api_mgr.GetErrorMessage();
            m_status = eStatus.NET_ERROR;
            m_back_status = eStatus.UPDATE_PLAYINGDATE;
            // The manager is restarted before NET_ERROR; OnGUI has no case for UPDATE_PLAYINGDATE,
            // so the retry simply returns here and ticks the restarted manager again.
            m_playingdate_api_mgr.ReStart();
            m_ui_connecting.EndDisp();
            CustomDebug.Log("fail UpdatePlayingDate ErrorCode:" + (eErrorCode)m_error_code);
        }
    }

    /// <summary>
    ///  フェードイン中。
    /// </summary>
    void UpdateFadein()
    {
        // The screen waits for the fade to finish before it decides between the tutorial and the
        // main state.
        if (!m_screen.IsPlaying())
        {
            // チュートリアル判定
            if (IsNeedTutorial())
            {
                // The tutorial message window is requested first; the four tutorial states then
                // run in order: message, item window, present grant, flag save.
                RequestTutorialWindow();
                m_status = eStatus.TUTORIAL_1;
            }
            else
            {
                // The avatar thumbnail is made visible only once MAIN is reached, on both this
                // path and the tutorial path.
                m_ui_info.SetAvatarThumbnailVisible(true);
                m_status = eStatus.MAIN;
            }
        }
    }
    /// <summary>
    /// This state advances when the message window closes, then opens the item-grant window.
    /// </summary>
    void UpdateTutorial_1()
    {
        if( UpdateTutorialWindow() ) {
            // アイテム付与ウィンドウ表示
            RequestTutorialSubWindow();
            m_status = eStatus.TUTORIAL_2;
        }
    }
    /// <summary>
    /// This state advances when the item-grant window closes, then sends the present grant.
    /// </summary>
    void UpdateTutorial_2()
    {
        if (UpdateTutorialSubWindow())
        {
            // チュートリアル報酬付与API
            RequestTutorialNetwork();
            m_status = eStatus.TUTORIAL_3;
        }
    }
    /// <summary>
    /// UpdateTutorialNetwork returns false on error after switching to NET_ERROR itself, so this
    /// state never advances past a failed grant.
    /// </summary>
    void UpdateTutorial_3()
    {
        if (UpdateTutorialNetwork())
        {
            // チュートリアルフラグ保存
            RequestSetTutorialNetwork();
            m_status = eStatus.TUTORIAL_4;
        }
    }
    /// <summary>
    /// Once the tutorial flag is saved, the screen enters MAIN and shows the avatar thumbnail.
    /// </summary>
    void UpdateTutorial_4()
    {
        if (UpdateSetTutorialNetwork())
        {
            m_ui_info.SetAvatarThumbnailVisible(true);
            m_status = eStatus.MAIN;
        }
    }

    /// <summary>
    ///  更新中。
    /// </summary>
    void UpdateMain()
    {
    }

    /// <summary>
    ///  サブ遷移中(in)。
    /// </summary>
    void UpdateSubStart()
    {
        // After the confirmation window's in-animation ends, every tab and the back button lose
        // their colliders so that only Yes or No can be chosen.
        if (m_ui_sub.IsEndInAnim() )
        {
            for (int i = 0; i < (int)eButton.NUM; i++)
            {
                SetValidButton(m_button_tab[i].image.gameObject, false);
            }
            SetValidButton(m_button_back, false);
            // The treasure UI enters its sub mode and the confirmation window is made fully opaque
            // before SUB waits for a click.
            m_ui_treasure.StartSub();
            m_ui_sub.SetAlpha( 1.0f, string.Empty);
            m_status = eStatus.SUB;
        }
    }

    /// <summary>
    ///  サブ(演出中)。
    /// </summary>
    void UpdateSub()
    {
    }

    /// <summary>
    ///  アーティファクトを使用。
    /// </summary>
    void UpdateUse()
    {
        // Polled each frame; any result other than COMPLETE or ERROR keeps the state at USE.
        UIProfileTreasure.eConnectInfo tRet = m_ui_treasure.IsUseArtifactApi();
        // 正常
        if (tRet == UIProfileTreasure.eConnectInfo.COMPLETE)
        {
			for (int i = 0; i < (int)eButton.NUM; i++)
			{
				SetValidButton(m_button_tab[i].image.gameObject, true);
			}
            SetValidButton(m_button_back, true);
            // Only Yes leads to USE, so m_collision is false here when EndSub runs; the buttons
            // are re-enabled only after the use request succeeds.
            m_ui_treasure.EndSub(m_collision);
            m_ui_connecting.EndDisp();
            m_status = eStatus.MAIN;
        }
        // 失敗
        else if (tRet == UIProfileTreasure.eConnectInfo.ERROR)
        {
            // With USE as the back status, OnGUI calls UseTreasure again after the dialog.
            m_error_code = m_ui_treasure.GetErrorCode();
            m_error_mes = m_ui_treasure.GetErrorMessage();
            m_status = eStatus.NET_ERROR;
            m_back_status = eStatus.USE;
            m_ui_connecting.EndDisp();
        }
    }

    /// <summary>
    ///  サブ遷移中(out)。
    /// </summary>
    void UpdateSubEnd()
    {
        // Nothing changes until the window's out-animation ends.
        if (m_ui_sub.IsEndOutAnim() )
        {
            // メインへ以降
            if (m_next_status == eStatus.MAIN)
			{
				// For No, the buttons and the treasure sub mode are restored right away; for Yes
				// (next state USE), UpdateUse restores them after the API completes.
				for (int i = 0; i < (int)eButton.NUM; i++)
				{
					SetValidButton(m_button_tab[i].image.gameObject, true);
				}
                SetValidButton(m_button_back, true);
                m_ui_treasure.EndSub(m_collision);
                m_ui_sub.SetAlpha(0.0f, string.Empty );
                m_status = m_next_status;
            }
            // Yesの場合
            else
            {
                // On the Yes path only the window is hidden; the buttons stay disabled while USE
                // waits for the request.
                m_ui_sub.SetAlpha(0.0f, string.Empty);
                m_status = m_next_status;
            }
        }
    }

    /// <summary>
    ///  シーン遷移中。
    /// </summary>
    void UpdateFadeout()
    {
        // After the fade-out finishes, the achievement check type is reset, then the scene named
        // in m_next_scene is loaded.
        if (!m_screen.IsPlaying())
        {
            AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_NOTHING;
            Application.LoadLevel(m_next_scene);
        }
    }

    /// <summary>
    ///  エラーが起きた。
    /// </summary>
    void UpdateNetError()
    {
    }

    #endregion


    /// <summary>
    /// Toggles the button's BoxCollider; UpdateSubStart turns it off and UpdateUse and UpdateSubEnd
    /// turn it back on, while an object without one is left unchanged.
    /// </summary>
    void SetValidButton(GameObject i_button, bool i_valid)
    {
		BoxCollider tBox = i_button.GetComponent("BoxCollider") as BoxCollider;
		if (tBox != null)
		{
			tBox.enabled = i_valid;
		}
    }


    //==============================
    //  外部公開
    //==============================
    #region 外部公開

    public bool PlayTabButtonAnim(int i_index)
    {
        // The result tells ClickButton whether to switch panels: false outside MAIN or for the tab
        // already selected.
        if (m_status != eStatus.MAIN)
        {
            return false;
        }
        if (m_sel_tab == i_index)
        {
            return false;
        }

        // レイドは非表示
        if (i_index == (int)eButton.ACHIEVE)
        {
            // ACHIEVE returns true at once, without changing any sprite or m_sel_tab.
            return true;
        }
        // The chosen tab gets its _ov sprite and plays its animation, and every other tab goes
        // back to its base name; for example, index 1 sets Btn_Treasure_ov, Btn_Profile and
        // Btn_Record.
        for (int i = 0; i < (int)eButton.NUM; i++)
        {
            if (i == i_index)
            {
                m_button_tab[i].image.normalSprite = "Btn_" + BUTTON_TEXT[i] + "_ov";
                m_button_tab[i].normal.spriteName = "Btn_" + BUTTON_TEXT[i] + "_ov";
                m_button_tab[i].anim.Play();
            }
            else
            {
                m_button_tab[i].image.normalSprite = "Btn_" + BUTTON_TEXT[i];
                m_button_tab[i].normal.spriteName = "Btn_" + BUTTON_TEXT[i];
            }
        }
        m_sel_tab = i_index;
        return true;
    }
    #endregion
    //==============================
    //  コールバック
    //==============================
    #region コールバック
    void ClickButton( GameObject obj )
    {
        // ウィンドウ終了アナウンスが表示されているときは無視
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }

        // Dispatch is by the clicked object's name; the tab cases rely on PlayTabButtonAnim to
        // check for MAIN, and the other cases check the state themselves, so a click in the wrong
        // state does nothing.
        switch (obj.name)
        {
            // 戻る
            case "Btn_Back":
                {
                    // The back button works only from MAIN, so it cannot interrupt loading, the
                    // confirmation window or an error.
                    if (m_status != eStatus.MAIN)
                    {
                        return;
                    }
                    m_next_scene = "MainMenu";
                    m_screen.Fadeout();
                    m_status = eStatus.FADEOUT;
                    m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);

                    // The avatar thumbnail is hidden as soon as the fade-out starts.
                    m_ui_info.SetAvatarThumbnailVisible(false);
                }
                break;
            // インフォメーション
            case "Btn_Profile":
                // Only the Profile panel shows the avatar thumbnail, so the Treasure case hides it
                // again.
                if (PlayTabButtonAnim(0))
                {
                    m_ui_info.SetActive(true);
                    m_ui_info.SetAvatarThumbnailVisible(true);
                    m_ui_treasure.SetActive(false);
                    m_ui_achieve.SetActive(false);
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;
            // レアアイテム
            case "Btn_Treasure":
                if (PlayTabButtonAnim(1))
                {
                    m_ui_treasure.SetActive(true);
                    m_ui_info.SetActive(false);
                    m_ui_info.SetAvatarThumbnailVisible(false);
                    m_ui_achieve.SetActive(false);
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                }
                break;
            // 解放（使用）
            case "Btn_Kaihou":
                {
                    // Use starts only from MAIN and reads the selected artifact's master data to
                    // fill the confirmation window.
                    if (m_status != eStatus.MAIN)
                    {
                        return;
                    }
                    UIProfileTreasure.sArtifactData tArtifactat = m_ui_treasure.GetActiceItem(); // 選択中のアーティファクト情報
                    // Dragging the list is stopped before the window opens; SUB_START then waits
                    // for the window's in-animation.
                    m_ui_treasure.StopDrag();
                    // モーダル表示 
                    m_ui_sub.SetText(tArtifactat.item_data.m_name);
                    m_ui_sub.SetEffect(tArtifactat.item_data.m_effect);
                    m_ui_sub.SetTime(tArtifactat.item_data.m_effect_time);
                    m_ui_sub.ClickButtonRelease();
                    m_sound_manager.PlaySe(SoundManager.eSound.OK);
                    m_status = eStatus.SUB_START;
                }
                break;
            // Yes
            case "Btn_Yes":
                if (m_status != eStatus.SUB)
                {
                    return;
                }
                // Yes starts the use request through UseTreasure while the window closes; SUB_END
                // waits for the out-animation, then USE polls the result.
                m_collision = false;
                m_ui_treasure.UseTreasure();
                m_ui_sub.ClickButtonYes();
                m_status = eStatus.SUB_END;
                m_next_status = eStatus.USE;
                m_sound_manager.PlaySe(SoundManager.eSound.OK);
                m_ui_connecting.StartDispConnecting();
                break;
            // No
            case "Btn_No":
                if (m_status != eStatus.SUB)
                {
                    return;
                }
                // No sends no request; SUB_END returns to MAIN and restores the buttons.
                m_collision = true;
                m_ui_sub.ClickButtonNo();
                m_status = eStatus.SUB_END;
                m_next_status = eStatus.MAIN;
                m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// List taps are forwarded to the treasure UI only in MAIN and only while the quit window is
    /// not shown.
    /// </summary>
    void ClickButtonList(GameObject obj)
    {
        // タップ系処理申請
        if (m_status != eStatus.MAIN)
        {
            return;
        }

        // ウィンドウ終了アナウンスが表示されているときは無視
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }

        // 処理対象の選択
        m_ui_treasure.ClickList(obj);
    }

    #endregion

    #region チュートリアル処理
    /// <summary>
    /// チュートリアルが必要な場合。
    /// </summary>
    /// <returns></returns>
    bool IsNeedTutorial()
    {
        // The result depends only on the Profile one-time flag, which UpdateTutorialNetwork sets
        // after a successful grant.
        return m_score_manager.IsNeedTutorialOnce( ScoreManager.eTutorialStateOnce.Profile );
    }

    /// <summary>
    /// チュートリアルウィンドウの表示を要求。
    /// </summary>
    void RequestTutorialWindow()
    {
        // The message is set before StartSub so that the window opens with the profile text.
        m_tutorial_window.SetMessage(TutorialWindowMenu.eMess.MENU_PLOFILE);
        m_tutorial_window.StartSub();
    }

    /// <summary>
    ///  チュートリアル処理
    /// </summary>
    bool UpdateTutorialWindow()
    {
        // Returns true once the window reports NONE; FADEIN, DISP and FADEOUT keep it waiting, and
        // any other value also gives true.
        switch (m_tutorial_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                return false;
            case TutorialWindowBase.eStatus.NONE:
                break;
        }

        return true;
    }

    /// <summary>
    ///  チュートリアルでのアイテム付与画面の表示要求
    /// </summary>
    void RequestTutorialSubWindow()
    {
        // A single present entry is built and kept for the grant request in TUTORIAL_3; its
        // displayed name is looked up in ItemDataManager on the MainSystem object.
        m_tutorial_present_item = new itemDataList[1];
        m_tutorial_present_item[0] = new itemDataList();
        m_tutorial_present_item[0].itemType = 3;
        m_tutorial_present_item[0].itemId = "ITM00004";
        m_tutorial_present_item[0].itemCount = 1;

        string tItemName = GameObject.Find("MainSystem").GetComponent<ItemDataManager>().GetItemListEntity((int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId).m_name;
        m_tutorial_sub_window.SetItemName(tItemName);
        m_tutorial_sub_window.SetItemNum(m_tutorial_present_item[0].itemCount);
        // The window is started with the same string that m_tutorial_present_type_id sends with
        // the grant.
        m_tutorial_sub_window.StartSub2("PRE00017");
    }

    /// <summary>
    ///  チュートリアルアイテム付与ウィンドウの更新
    /// </summary>
    bool UpdateTutorialSubWindow()
    {
        // Same rule as UpdateTutorialWindow: true only once the item window reports NONE or
        // another value outside the three animating ones.
        switch (m_tutorial_sub_window.UpdateSub())
        {
            case TutorialWindowBase.eStatus.FADEOUT:
            case TutorialWindowBase.eStatus.FADEIN:
            case TutorialWindowBase.eStatus.DISP:
                return false;
            case TutorialWindowBase.eStatus.NONE:
                break;
        }

        return true;
    }

    /// <summary>
    /// チュートリアルでの報酬付与リクエスト
    /// </summary>
    void RequestTutorialNetwork()
    {
        // Each call creates a new addPresent, so the retry for TUTORIAL_3 sends a fresh request
        // with the same item array; the array length (1) is sent as the item count.
        m_add_present_api = new addPresent();
        string tUserID = UserDataManager.GetInstance().UserID;
        uint tArrayCount = (uint)m_tutorial_present_item.Length;
        m_add_present_api.request(tUserID, m_tutorial_present_type_id, tArrayCount, m_tutorial_present_item);

        m_ui_connecting.StartDispConnecting();
    }

    /// <summary>
    /// Present type ID sent by RequestTutorialNetwork.
    /// </summary>
    string m_tutorial_present_type_id = "PRE00017";

    ///<summary>
    /// チュートリアルでの報酬付与リクエスト後の結果
    ///</summary>
    bool UpdateTutorialNetwork()
    {
        // Returns false while the request is pending, so TUTORIAL_3 simply polls again.
        if (m_add_present_api.isComplete() != true)
        {
            return false;
        }

        // エラー
        if (m_add_present_api.isError())
        {
            // On error it switches to NET_ERROR here and returns false, so the caller neither
            // advances nor overwrites the state.
            m_error_code = m_add_present_api.GetErrorCode;
            m_error_mes = m_add_present_api.GetErrorMessage;
            m_status = eStatus.NET_ERROR;
            m_back_status = eStatus.TUTORIAL_3;
            m_ui_connecting.EndDisp();
            return false;
        }

        // The Profile tutorial is marked done locally only after the grant succeeds;
        // RequestSetTutorialNetwork then sends the updated TutorialStateOnce, so this must come
        // first.
        m_score_manager.SetEndTutorialOnce(ScoreManager.eTutorialStateOnce.Profile);
        m_ui_connecting.EndDisp();
        return true;
    }
    
    /// <summary>
    /// 進行状態コードを更新する要求
    /// </summary>
    void RequestSetTutorialNetwork()
    {
        // The request carries both tutorial progress values from ScoreManager as they stand after
        // the local update.
        setTutorialData.requestData tRequestData = new setTutorialData.requestData();
        tRequestData.userId = m_user_data.UserID;
        tRequestData.tutorialStep = (uint)m_score_manager.TutorialStateAdvance;
        tRequestData.tutorialFlag = (uint)m_score_manager.TutorialStateOnce;

        m_api_tutorial = new setTutorialData();
        m_api_tutorial.request(tRequestData);
        m_ui_connecting.StartDispConnecting();
    }

    /// <summary>
    ///  チュートリアルの進行保存用の要求の結果
    /// </summary>
    bool UpdateSetTutorialNetwork()
    {
        // Returns true only when the save completes without error; a pending request returns false
        // and is polled again.
        if (m_api_tutorial.isComplete() == true)
        {
            // 成功
            if (m_api_tutorial.isError() == false)
            {
                m_ui_connecting.EndDisp();
                return true;
            }
            // 失敗
            else
            {
                // With TUTORIAL_4 as the back status, OnGUI rebuilds and resends the save request.
                m_error_code = m_api_tutorial.GetErrorCode;
                m_error_mes = m_api_tutorial.GetErrorMessage;
                m_status = eStatus.NET_ERROR;
                m_back_status = eStatus.TUTORIAL_4;
                m_ui_connecting.EndDisp();
                CustomDebug.Log("[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode);
                return false;
            }
        }

        return false;
    }

    #endregion
    //==============================
    //  GUI
    //==============================
    void OnGUI()
    {
        // The dialog is drawn only in NET_ERROR and not while the quit window is shown.
        if (m_status != eStatus.NET_ERROR)
        {
            return;
        }

        // ウィンドウ終了アナウンスが表示されているときは無視
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }

        // When NetworkErrorDisp returns true, the request for m_back_status is resent before the
        // state returns there.
        if (ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
        {
            // UPDATE_PLAYINGDATE and any other back status fall to default, because those states
            // restart their own work when they run again.
            switch (m_back_status)
            {
                case eStatus.INIT:
                    m_api_user_Data.request(m_user_id);
                    break;
                case eStatus.INIT2:
                    m_api_item_history_list.request(m_user_id, (uint)ItemDataManager.EItemDataTable.eTRS);
                    m_api_item_list_from_type.request(m_user_id, (uint)ItemDataManager.EItemDataTable.eTRS);
                    m_api_using_item_list.request(m_user_id);
                    break;
                case eStatus.INIT3:
                    m_api_raid_boss.request(m_user_id);
                    break;
                case eStatus.USE:
                    m_ui_treasure.UseTreasure();
                    break;
                case eStatus.TUTORIAL_3:
                    RequestTutorialNetwork();
                    break;
                case eStatus.TUTORIAL_4:
                    RequestSetTutorialNetwork();
                    break;
                default:
                    break;
            }
            // The resumed state polls the request that was just sent.
            m_status = m_back_status;
            // The indicator is shown again because every state hid it on error; each state hides
            // it on completion or on the next error.
            m_ui_connecting.StartDispConnecting();
        }
    }
}
