/*
 * Controls a modal dialog built from fixed objects under SubWindow_Big_Panel. Initialize caches
 * those objects, points the Yes, No and OK buttons' UIButtonMessage at the Scene object and hides
 * everything. A StartSubBig* method then shows the window, plays its in-animations, picks which
 * buttons are shown or clickable, and sets m_message and the function name the buttons send. The
 * caller polls IsEndInAnim while the window fades in. A click records m_select, locks the buttons
 * and plays the out-animations, and polling IsEndOutAnim fades the window out and hides it through
 * EndSub.
 */
using UnityEngine;

/**
 * @brief   大きいサブウィンドウクラス
 */
public class UISubWindowBig : MonoBehaviour
{
    //*************************************************************
    // public メンバ
    //*************************************************************
    public enum eMessageType
    {
        /// <summary>
        /// Each value up to SHOW_RENAME is also the index of its text in m_msg_text. SetText reads
        /// it as (int)i_type, so the enum order and the array order must match.
        /// </summary>
        RAIDBOSS_DEAD = 0,                  //!< レイドボス撃破
        RAIDBOSS_DEAD_AND_MORE = 1,         //!< レイドボス撃破して新しいレイドボス出現
        DESTROY_ITEM = 2,                   //!< アイテム破壊
        GUEST_INVITATION = 3,               //!< ゲスト招待
        CHECK_SANDGLASS = 4,                //!< 時の砂確認
        GOTO_SHOP = 5,                      //!< お店に行く
        MORE_TREASURE = 6,                  //!< もっとお宝がかくされてた
        LESS_TIME = 7,                      //!< 時間帯足りない警告
        LESS_TIME_RESULT = 8,               //!< 時間帯足りない警告＠結果発表の章
        LESS_TIME_RAID_BOSS = 9,            //!< 時間帯足りない警告＠強襲に行く
        GET_ACHIEVEMENT = 10,               //!< 実績解除通知
        GET_NOTICE_ARTIFACT = 11,           //!< 会報で秘宝獲得通知
        SHOW_SOUNDMANAGER_SLIDER = 12,      //!< 画面左のサウンド系のスライダー表示
        SHOW_RENAME = 13,				//!< 画面右に名前変更のスライダー表示
        SHOW_Payment_Dialog = 14,				//!< 画面右に課金用のダイアログを表示		
    };

    /// <summary>
    /// This is the result of the latest click, stored in m_select. Only Initialize sets SELECT_NON,
    /// so starting a new window keeps the previous choice until the next click.
    /// </summary>
    public enum eRetType
    {
        SELECT_NON = 0,                 //!< 非選択
        SELECT_OK,                      //!< OK
        SELECT_YES,                     //!< YES
        SELECT_NO,                      //!< NO

        MAX_SELECT,
    };

    
    //*************************************************************
    // private メンバ
    //*************************************************************
    bool		m_is_initialize;
    UISprite	m_back;					//!< 背景
    UIPanel		m_window;				//!< ウィンドウ
    Animation	m_back_anim;			//!< 背景のアニメ
    Animation 	m_window_anim;			//!< ウィンドウのアニメ
    UILabel		m_label_text;			//!< 説明文
    UILabel		m_medal_title;			//!< 獲得したメダルの名称
    UILabel		m_medal_num;			//!< 他にも獲得したメダルの数

    GameObject m_artifact;              //!< 紹介メッセージ表示
    GameObject m_sandglass;             //!< 砂時計表示
    GameObject m_soundManager;         	//!< 音のノブ
    GameObject m_medal;                 //!< メダル表示

    GameObject m_button_yes;            //!< YESボタン
    GameObject m_button_no;             //!< NOボタン
    GameObject m_button_ok;             //!< OKボタン
    
    GameObject m_slider_bgm;            //!< BGMサウンドスライダー 
    GameObject m_slider_effect;         //!< 効果音サウンドスライダー 

    /// <summary>
    /// Fade length in seconds, 10/30 ≈ 0.333. IncrementAlpha and DecrementAlpha divide elapsed time
    /// by it to get alpha.
    /// </summary>
    float m_leftTime = 10.0f/30.0f;    		//!< アニメの時間

    /// <summary>
    /// StartSub and ClickButtonCommon reset this to zero, so each fade-in and fade-out starts from
    /// the beginning.
    /// </summary>
    float m_elpasedTime;                    //!< 経過時間
    /// <summary>
    /// This decides which buttons IsEndInAnim makes clickable once the in-animation ends. Several
    /// OK-only dialogs set RAIDBOSS_DEAD, which gives them that OK path.
    /// </summary>
    eMessageType m_message;                 //!< サブウィンドウメッセージタイプ
    /// <summary>
    /// Holds the last type passed to SetText and is returned by GetText. No start method changes
    /// it.
    /// </summary>
    eMessageType m_text;                    //!< 説明文タイプ
    eRetType m_select;                      //!< 選択
    SoundManager m_sound_manager;           //!< SEマネージャ

    /// <summary>
    /// Input object shown by StartSubBigRename. Initialize hides it only when it is assigned.
    /// </summary>
    public GameObject m_Input;

    /**
     * @brief ウィンドウメッセージ
     * @attention 中国語限定ね
     */
    string[] m_msg_text = new string[] {
            "劫掠者首领被攻破了！\n" +
            "\n" +
            "在通知的礼物盒里，\n" +
            "会对这次战斗进行报告，\n" +
            "赠送给你报酬。\n" +
            "赶紧确认一下吧！",
            "劫掠者首领被攻破了！\n" +
            "在通知的礼物盒里，\n" +
            "对这次战斗进行报告的话，\n" +
            "会赠送报酬。\n" +
            "\n" +
            "另外，发现了新的劫掠者首领！\n" +
            "立即确认战况吧！",
            "下面的物品的耐久变成了0、\n" +
            "被打坏了。\n" +
            "\n",
            "这个功能，只有登录模式才能使用。\n" +
            "\n" +
            "为了使用公会或者排名等功能，\n" +
            "使用登陆模式吗？",
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "TIME最大限度恢复。\n" +
            "使用时之砂吗？",
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "因为你没有时之砂，TIME不能恢复。\n" +
            "购买时之砂吗？",
            "宝箱满了。\n" +
            "整理之后继续挑战吧。",
            "因为剩余的TIME很少了，\n" +
            "不能挑战此章节。\n" +
            "为了恢复TIME，要使用时之砂吗？\n\n" +
            "※TIME没有10秒以上的话，不能挑战此章节。",
            "因为剩余的TIME很少了、\n" +
            "不能挑战此章节。\n\n" +
            "※TIME没有10秒以上的话，不能挑战此章节。",
            "因为剩余的TIME很少了，\n" +
            "不能挑战劫掠者首领。\n\n" +
            "※TIME没有10秒以上的话，\n" +
            "不能挑战劫掠者首领。",
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "\n" +
            "恭喜获得奖牌！\n" +
            "在通知的礼物盒里赠送报酬。",
            "\n" +
            "恭喜！\n" +
            "为了表彰你非常勇敢地战斗，赠送宝藏给你。\n" +
            "赶快去通知的礼物盒里查看吧！",
			"声音设置",
            "更改你的用户名：",
     };

    /**
     * @brief   初期化
     * @attention   呼び出しタイミングの指定不要
     * @return  none
     */
    public void Initialize()
    {
        // Repeated calls return here, so the lookups and callback setup run once per component.
        if (m_is_initialize)
        {
            return;
        }
        m_is_initialize = true;

        // オブジェクト取得
        m_back = GameObject.Find("SubWindow_Big_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
        m_window = GameObject.Find("SubWindow_Big_Panel/window").GetComponent("UIPanel") as UIPanel;
        // These Animation components play the In and Out clips that IsEndInAnim and IsEndOutAnim
        // poll by name.
        m_back_anim = GameObject.Find("SubWindow_Big_Panel/SubWindow_Back").animation;
        m_window_anim = GameObject.Find("SubWindow_Big_Panel/window").animation;
        
        m_label_text = GameObject.Find("SubWindow_Big_Panel/window/Label_Text1").GetComponent("UILabel") as UILabel;
        
        m_artifact = GameObject.Find("SubWindow_Big_Panel/window/HihouGet");
        m_sandglass = GameObject.Find("SubWindow_Big_Panel/window/SandGlass");
        m_soundManager = GameObject.Find("SubWindow_Big_Panel/window/SoundManager");
        m_medal = GameObject.Find("SubWindow_Big_Panel/window/MedalGet");
        m_medal_title = GameObject.Find("SubWindow_Big_Panel/window/MedalGet/Label_Text").GetComponent("UILabel") as UILabel;
        m_medal_num = GameObject.Find("SubWindow_Big_Panel/window/MedalGet/Label_Text2").GetComponent("UILabel") as UILabel;
        
        m_button_yes        = GameObject.Find("SubWindow_Big_Panel/window/Btn_Yes");
        m_button_no         = GameObject.Find("SubWindow_Big_Panel/window/Btn_No");
        m_button_ok         = GameObject.Find("SubWindow_Big_Panel/window/Btn_Ok");
        
        m_slider_bgm        = GameObject.Find("SubWindow_Big_Panel/window/SoundManager/Slider_BGMControl");
        m_slider_effect     = GameObject.Find("SubWindow_Big_Panel/window/SoundManager/Slider_EffectSControl");

        // ボタンコールバック初期設定
        m_button_yes.GetComponent<UIButtonMessage>().target  = GameObject.Find("Scene");
        m_button_yes.GetComponent<UIButtonMessage>().functionName = "ClickButtonSubBig";
        m_button_no.GetComponent<UIButtonMessage>().target  = GameObject.Find("Scene");
        m_button_no.GetComponent<UIButtonMessage>().functionName = "ClickButtonSubBig";
        m_button_ok.GetComponent<UIButtonMessage>().target  = GameObject.Find("Scene");
        m_button_ok.GetComponent<UIButtonMessage>().functionName = "ClickButtonSubBig";

        // 選択
        m_select = eRetType.SELECT_NON;

        // 非表示
        GameObject obj = GameObject.Find("SubWindow_Big_Panel/window/Label_GunBreak");
        // Hides the optional content groups. Each start method turns on the one it needs, and
        // EndSub hides them again.
        obj.SetActiveRecursively(false);
        m_artifact.SetActiveRecursively(false);
        m_sandglass.SetActiveRecursively(false);
        if (m_Input)m_Input.SetActive(false);
        if( m_soundManager != null ){ m_soundManager.SetActiveRecursively(false); }
        m_medal.SetActiveRecursively(false);

        // SEマネージャ
        m_sound_manager = SoundManager.GetInstance();

        // アルファ値設定
        SetAlpha(0.0f, string.Empty);

        // The window starts transparent and hidden: SetAlpha above sets alpha 0, and EndSub
        // disables the panel, labels and all buttons.
        EndSub();
    }   // Initialize

    /**
     * @brief   ボタンコールバック
     * @attention   NOボタン選択
     * @return  none
     */
    public void ClickButtonNo()
    {
        // ClickButtonCommon runs before m_select is stored. It disables all three colliders, so no
        // second click registers during the out-animation.
        ClickButtonCommon();
        m_select = eRetType.SELECT_NO;
        // No plays the CANCEL sound, while Yes and OK play the OK sound.
        m_sound_manager.PlaySe(SoundManager.eSound.CANCEL);
    }   // ClickButtonNo

    /**
     * @brief   ボタンコールバック
     * @attention   YESボタン選択
     * @return  none
     */
    public void ClickButtonYes()
    {
        ClickButtonCommon();
        m_select = eRetType.SELECT_YES;
        m_sound_manager.PlaySe(SoundManager.eSound.OK);
    }   // ClickButtonYes

    /**
     * @brief   ボタンコールバック
     * @attention   OKボタン選択
     * @return  none
     */
    public void ClickButtonOk()
    {
        ClickButtonCommon();
        m_select = eRetType.SELECT_OK;
        m_sound_manager.PlaySe(SoundManager.eSound.OK);
    }   // ClickButtonOk

    /**
     * @brief   ボタンコールバック
     * @attention   ボタン処理
     * @return  none
     */
    void ClickButtonCommon()
    {
        // Restarting the timer makes DecrementAlpha begin at alpha 1 when the caller polls
        // IsEndOutAnim.
        m_elpasedTime = 0.0f;
        m_back_anim.Play("SubWin_bk_Out_ani");
        // These clip names must match the ones IsEndOutAnim waits on.
        m_window_anim.Play("SubWindow_Out_ani");

        SetValidButtonCollision(m_button_ok, false);
        SetValidButtonCollision(m_button_yes, false);
        SetValidButtonCollision(m_button_no, false);
    }   // ClickButtonCommon

    /**
     * @brief   選択結果取得
     * @attention   none
     * @return  結果
     */
    public eRetType GetSelect()
    {
        // Returns the last clicked choice, or SELECT_NON if nothing has been clicked since
        // Initialize.
        return m_select;
    }   // GetSelect

    /**
     * @brief   説明文取得
     * @attention   none
     * @return  説明文
     */
    public eMessageType GetText()
    {
        return m_text;
    }   // GetText

    /**
     * @brief   サブ開始
     * @return  なし
     */
    void StartSub()
    {
        // Every start method runs this first. It enables the backdrop, panel and main label and
        // starts both in-animations that IsEndInAnim waits on. Buttons and content are left to the
        // calling start method.
        m_elpasedTime = 0.0f;

        m_back.enabled = true;
        m_window.enabled = true;
        m_label_text.enabled = true;

        m_back_anim.Play("SubWin_bk_In_ani");
        m_window_anim.Play("SubWindow_In_ani");
    }   // StartSub

    /**
     * @brief   サブ開始（フェードインあり）
     * @return  なし
     */
    public void StartSubBig()
    {
        StartSub();

        // ボタン表示切替
        SetValidButtonVisible(m_button_ok, true);
        // OK is shown here but not yet clickable. Because m_message is RAIDBOSS_DEAD, IsEndInAnim
        // enables its collider once the in-animation finishes.
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);

        m_message = eMessageType.RAIDBOSS_DEAD;
        RegistButtonCallbackFunction("ClickButtonSubBig");
    }   // StartSubBig

    /**
     * @brief   サブ開始（フェードインあり2つ選択ボタン付き名前はグスト付けたけどゲストは関係ないよ注意）
     * @return  なし
     */
    public void StartSubBigGuestInvitation()
    {
        StartSub();

        // ボタン表示切替
        SetValidButtonVisible(m_button_ok, false);
        // Yes and No become clickable straight away, not after the in-animation, because
        // IsEndInAnim has no case for GUEST_INVITATION.
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);
        SetValidButtonCollision(m_button_ok, false);
        SetValidButtonCollision(m_button_yes, true);
        SetValidButtonCollision(m_button_no, true);

        m_message = eMessageType.GUEST_INVITATION;
        RegistButtonCallbackFunction("ClickButtonSubBig");
    }   // StartSubBigGuestInvitation

    /**
     * @brief   サブ開始（フェードインあり、時の砂ボタン付き）
     * @return  なし
     */
    public void StartSubBigSandglass()
    {
        StartSub();

        // ボタン表示切替
        SetValidButton(m_button_ok, false);
        // Yes and No are shown now, and IsEndInAnim makes them clickable under CHECK_SANDGLASS. OK
        // is hidden and unclickable.
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);

        m_sandglass.SetActiveRecursively(true);
        m_message = eMessageType.CHECK_SANDGLASS;
        RegistButtonCallbackFunction("ClickButtonSubBigSandglass");
    }   // StartSubBigSandglass

    public void StartSubBigSoundManager()
    {
        StartSub();

        // ボタン表示切替
        SetValidButton(m_button_ok, true);
        // SetValidButton makes OK clickable at once. m_message is not set, so IsEndInAnim acts on
        // whatever value the previous window left.
        SetValidButtonVisible(m_button_yes, false);
        SetValidButtonVisible(m_button_no, false);

        m_soundManager.SetActiveRecursively(true);
        m_label_text.text = " ";
        // Only OK gets a new function name here. Yes and No keep the last one registered.
        m_button_ok.GetComponent<UIButtonMessage>().functionName = "ClickButtonSubBigSoundManager";
    }

    public void StartSubBigRename()
    {
        StartSub();

        // ボタン表示切替
        SetValidButton(m_button_ok, false);
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);

        SetValidButtonCollision(m_button_yes, true);
        SetValidButtonCollision(m_button_no, true);
        
        // Shows the name input. Yes and No are clickable at once because IsEndInAnim has no case
        // for SHOW_RENAME.
        m_Input.SetActive(true);

        m_message = eMessageType.SHOW_RENAME;
        RegistButtonCallbackFunction("ClickButtonSubBigRename");
    }   // StartSubBigRename

    /**
     * @brief   課金確認ダイアログ開始（フェードインあり）
     * @return  なし
     */
    public void StartSubBigPaymentDialog()
    {
        Debug.Log("StartSubBigPaymentDialog");
        StartSub();

        // ボタン表示切替
        SetValidButton(m_button_ok, false);
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonCollision(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);
        SetValidButtonCollision(m_button_no, true);

        // The text is set directly instead of through SetText, so m_text keeps its previous value.
        m_label_text.text = "该关卡需要购买\n" +
            "确定要花费200金币购买该关卡吗?\n" +
            "购买关卡还可以获得：\n" +
            "2000银币，\n" +
            "1把金钥匙，\n" +
            "1颗炸弹。";
        m_message = eMessageType.SHOW_Payment_Dialog;
        RegistButtonCallbackFunction("ClickButtonSubBigPaymentDialog");
    }   // StartSubBigPaymentDialog

    /**
     * @brief   金貨不足ダイアログ開始（ショップへ移動確認）
     * @return  なし
     */
    public void StartSubBigPaymentNotEnoughDialog()
    {
        Debug.Log("StartSubBigPaymentNotEnoughDialog");
        StartSub();

        // ボタン表示切替
        SetValidButton(m_button_ok, false);
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonCollision(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);
        SetValidButtonCollision(m_button_no, true);

        // This sets neither m_message nor m_text. Yes and No are clickable at once.
        m_label_text.text = "金币不足，是否跳转到商店界面？";
        RegistButtonCallbackFunction("ClickButtonSubBigPaymentNotEnoughDialog");
    }   // StartSubBigPaymentNotEnoughDialog

    /**
     * @brief   金貨不足ダイアログ開始（ステージ内、OKのみ）
     * @return  なし
     */
    public void StartSubBigPaymentNotEnoughDialogInStage()
    {
        Debug.Log("StartSubBigPaymentNotEnoughDialogInStage");
        StartSub();

        // ボタン表示切替
        SetValidButton(m_button_ok, true);
        SetValidButtonVisible(m_button_yes, false);
        SetValidButtonCollision(m_button_yes, false);
        SetValidButtonVisible(m_button_no, false);
        SetValidButtonCollision(m_button_no, false);

        m_label_text.text = "金币不足！";
        // Shares its callback name with StartSubBigPaymentNotEnoughDialog, although this dialog
        // offers only OK.
        RegistButtonCallbackFunction("ClickButtonSubBigPaymentNotEnoughDialog");
    }   // StartSubBigPaymentNotEnoughDialogInStage

    /**
     * @brief   お宝かばん満杯通知（フェードインあり）
     * @return  なし
     */
    public void StartSubBigMoreTreasure()
    {
        StartSub();

        SetValidButtonVisible(m_button_ok, true);
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);
        // RAIDBOSS_DEAD sends this dialog down the OK path in IsEndInAnim, and the button sends
        // ClickButtonSubBigTreasure.
        m_message = eMessageType.RAIDBOSS_DEAD;

        RegistButtonCallbackFunction("ClickButtonSubBigTreasure");
    }   // StartSubBigMoreTreasure

    /**
     * @brief   時間不足警告（フェードインあり、時の砂使用確認）
     * @return  なし
     */
    public void StartSubBigLessTime()
    {
        StartSub();

        SetValidButton(m_button_ok, false);
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);
        // CHECK_SANDGLASS makes IsEndInAnim enable Yes and No, as in StartSubBigSandglass, but the
        // sandglass object stays hidden.
        m_message = eMessageType.CHECK_SANDGLASS;

        RegistButtonCallbackFunction("ClickButtonSubBigTime");
    }   // StartSubBigLessTime

    /**
     * @brief   時間不足警告＠結果発表の章（フェードインあり）
     * @return  なし
     */
    public void StartSubBigLessTimeResult()
    {
        StartSub();

        SetValidButtonVisible(m_button_ok, true);
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);
        m_message = eMessageType.RAIDBOSS_DEAD;

        RegistButtonCallbackFunction("ClickButtonSubBigTimeResult");
    }   // StartSubBigLessTimeResult

    /**
     * @brief   時間不足警告＠強襲に行く（フェードインあり）
     * @return  なし
     */
    public void StartSubBigLessTimeRaidBoss()
    {
        StartSub();

        SetValidButtonVisible(m_button_ok, true);
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);
        m_message = eMessageType.RAIDBOSS_DEAD;

        RegistButtonCallbackFunction("ClickButtonSubBigTimeRaidBoss");
    }   // StartSubBigLessTimeRaidBoss

    /**
     * @brief   実績開放（フェードインあり）
     * @return  なし
     */
    public void StartSubBigGetAchievement()
    {
        StartSub();

        SetValidButtonVisible(m_button_ok, true);
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);
        m_message = eMessageType.GET_ACHIEVEMENT;

        RegistButtonCallbackFunction("ClickButtonSubBigTGetAchievement");

        // The medal group becomes active, but EndSub left its title and count labels disabled, and
        // only MedalPicON turns them back on.
        m_medal.SetActiveRecursively(true);
    }   // StartSubBigGetAchievement

    /**
     * @brief   会報で秘宝獲得通知（フェードインあり）
     * @return  なし
     */
    public void StartSubBigGetNoticeArtifact()
    {
        StartSub();

        SetValidButtonVisible(m_button_ok, true);
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);
        m_message = eMessageType.RAIDBOSS_DEAD;

        RegistButtonCallbackFunction("ClickButtonSubBigGetNoticeArtifact");

        // Shows the artifact group. OK follows the RAIDBOSS_DEAD path to get its collider enabled.
        m_artifact.SetActiveRecursively(true);
    }   // StartSubBigGetNoticeArtifact

    /**
     * @brief   サブ終了
     * @return  なし
     */
    void EndSub()
    {
        // Hides everything a start method may have shown: components are disabled, content groups
        // are deactivated, and all three buttons are hidden and made unclickable.
        m_back.enabled = false;
        m_window.enabled = false;
        m_label_text.enabled = false;
        m_medal_title.enabled = false;
        m_medal_num.enabled = false;

        m_artifact.SetActiveRecursively(false);
        m_sandglass.SetActiveRecursively(false);
        if( m_soundManager != null ){ m_soundManager.SetActiveRecursively(false); }
        m_medal.SetActiveRecursively(false);

        // ボタン表示切替
        SetValidButton(m_button_yes, false);
        SetValidButton(m_button_no, false);
        SetValidButton(m_button_ok, false);
    }   // EndSub

    /**
     * @brief   インアニメ終了確認
     * @return  終了結果（true：終了）
     */
    public bool IsEndInAnim()
    {
        IncrementAlpha();

        // Alpha is advanced before the animation check, so each poll moves the fade on even while
        // the clips are still playing.
        if (m_back_anim.IsPlaying("SubWin_bk_In_ani"))
        {
            return false;
        }
        if (m_window_anim.IsPlaying("SubWindow_In_ani"))
        {
            return false;
        }

        // Only these three message types get button collisions here. The other start methods
        // enable their buttons directly.
        if (m_message == eMessageType.RAIDBOSS_DEAD)
        {
            SetValidButtonCollision(m_button_ok, true);
        }
        else if (m_message == eMessageType.CHECK_SANDGLASS)
        {
            SetValidButtonCollision(m_button_yes, true);
            SetValidButtonCollision(m_button_no, true);
        }
        else if (m_message == eMessageType.GET_ACHIEVEMENT)
        {
            SetValidButtonCollision(m_button_ok, true);
        }

        return true;
    }   // IsEndInAnim

    /**
     * @brief   アウトアニメ終了確認
     * @return  終了結果（true：終了）
     */
    public bool IsEndOutAnim()
    {
        DecrementAlpha();

        if (m_back_anim.IsPlaying("SubWin_bk_Out_ani"))
        {
            return false;
        }
        if (m_window_anim.IsPlaying("SubWindow_Out_ani"))
        {
            return false;
        }

        // EndSub runs only after both out-animations have stopped, so the window disappears once
        // the fade has finished.
        EndSub();

        return true;
    }   // IsEndOutAnim

    /**
     * @brief   アルファ値加算
     * @return  none
     */
    void IncrementAlpha()
    {
        m_elpasedTime += Time.deltaTime;
        // For example, 0.1 s after the start, alpha = 0.1 / 0.333 = 0.3. From 0.333 s on it is
        // clamped at 1.
        float alpha = m_elpasedTime / m_leftTime;

        if (1.0f < alpha)
        {
            alpha = 1.0f;
        }

        SetAlpha(alpha, string.Empty);
    }   // IncrementAlpha

    /**
     * @brief   アルファ値減算
     * @return  none
     */
    void DecrementAlpha()
    {
        m_elpasedTime += Time.deltaTime;
        // Computes 1 - min(t / m_leftTime, 1). At 0.1 s, -0.3 plus 1 gives 0.7. From 0.333 s on
        // the result stays at 0.
        float alpha = -(m_elpasedTime / m_leftTime);

        if (alpha < -1.0f)
        {
            alpha = -1.0f;
        }
        alpha += 1.0f;

        SetAlpha(alpha, string.Empty);
    }   // DecrementAlpha

    /**
     * @brief   アルファ値設定
     * @return  none
     */
    public void SetAlpha(float i_alpha, string i_name = "")
    {
        // Fades every UILabel and UISprite under the window panel. Elements whose name equals
        // i_name keep their alpha, so a caller can exclude one by name.
        UILabel[] labels = m_window.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            if (label.name == i_name)
            {
                continue;
            }
            label.alpha = i_alpha;
        }

        UISprite[] sprites = m_window.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.name == i_name)
            {
                continue;
            }
            sprite.alpha = i_alpha;
        }
    }   // SetAlpha

    /**
     * @brief   ボタン有効状態設定
     * @return  none
     */
    void SetValidButton(GameObject i_button, bool i_valid)
    {
        // Combines the collider and sprite toggles. The start methods use the two setters
        // separately when a button must be shown before it becomes clickable.
        SetValidButtonCollision(i_button, i_valid);
        SetValidButtonVisible(i_button, i_valid);
    }   // SetValidButton

    /**
     * @brief   ボタン当たり判定状態設定
     * @return  none
     */
    void SetValidButtonCollision(GameObject i_button, bool i_valid)
    {
        // A button without a BoxCollider is left unchanged.
        BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
        if (collider != null)
        {
            collider.enabled = i_valid;
        }
    }   // SetValidButtonCollision

    /**
     * @brief   ボタン表示状態設定
     * @return  none
     */
    void SetValidButtonVisible(GameObject i_button, bool i_valid)
    {
        // Only the first UISprite found on the button or its children is toggled. The collider is
        // not touched.
        UISprite sprite = i_button.GetComponentInChildren<UISprite>();
        if (sprite != null)
        {
            sprite.enabled = i_valid;
        }
    }   // SetValidButtonVisible

    /**
     * @brief   説明文セット
     * @return  none
     */
    public void SetText(eMessageType i_type)
    {
        m_text = i_type;
        // Indexes m_msg_text by the enum's integer value. m_text keeps the type so GetText can
        // report which text was set.
        m_label_text.text = m_msg_text[(int)i_type];
    }   // SetText

    /**
     * @brief   開放メダルタイトルセット
     * @return  none
     */
    public void SetMedalTitle(string i_title)
    {
        m_medal_title.text = i_title;
    }   // SetMedalTitle

    /**
     * @brief   開放メダル数セット
     * @return  none
     */
    public void SetMedalNum(int i_num)
    {
        // Counts above 1 show the number, so 3 gives "其他 3个". A count of 1 or less disables the
        // label. MedalPicON re-enables it, so MedalPicON must run before this method for the hide
        // to last.
        if (i_num > 1)
        {
            m_medal_num.text = "其他 " + i_num.ToString() + "个";
        } else
        {
            m_medal_num.enabled = false;
        }
    }   // SetMedalNum

    /**
     * @brief   メダル画像ON
     * @return  none
     */
    public void MedalPicON()
    {
        // Activates the medal group and enables both medal labels that EndSub disabled.
        m_medal.SetActiveRecursively(true);

        m_medal_title.enabled = true;
        m_medal_num.enabled = true;
    }  



    /**
     * @brief   説明文追加
     * @return  none
     */
    public void AddText(string i_text)
    {
        // Appends to the current label text, so it is meant to follow SetText or a start method
        // that has already set the text.
        m_label_text.text += i_text;
    }   // AddText

    /**
     * @brief   コールバック関数登録
     * @return  none
     */
    public void RegistButtonCallbackFunction(string i_function)
    {
        // Every button gets the same function name, replacing any earlier one. The target stays
        // the Scene object set in Initialize.
        m_button_yes.GetComponent<UIButtonMessage>().functionName = i_function;
        m_button_no.GetComponent<UIButtonMessage>().functionName = i_function;
        m_button_ok.GetComponent<UIButtonMessage>().functionName = i_function;
    }   // RegistButtonCallbackFunction

    /**
     * @brief   コールバック関数登録:削除
     * @return  none
     */
    public void RegistButtonCallbackFunctionDestroyItem()
    {
        // This and RegistButtonCallbackFunctionGetAchievement switch all three buttons to a fixed
        // function name. Call them after the start method, because its own registration would
        // replace the name.
        RegistButtonCallbackFunction("ClickButtonDestroyItem");
    }   // RegistButtonCallbackFunctionDestroyItem

    /**
     * @brief   コールバック関数登録:実績解除
     * @return  none
     */
    public void RegistButtonCallbackFunctionGetAchievement()
    {
        RegistButtonCallbackFunction("ClickButtonGetAchievement");
    }   // RegistButtonCallbackFunctionGetAchievement

    /**
     * @brief   ボタン当たり判定無効化
     * @return  none
     */
    public void SetButtonCollision(bool i_valid)
    {
        // Turns off the colliders of all three buttons.
        SetValidButtonCollision(m_button_ok, false);
        SetValidButtonCollision(m_button_yes, false);
        SetValidButtonCollision(m_button_no, false);
    }   // SetButtonCollision
}
