/*
 * Runs the boss intro window for the current stage. Initialize finds the panels, labels and OK
 * button under a stage-numbered root, sets their font atlas and fills the boss HP text;
 * BossWindowStart then begins a fade. Update steps through FADE_WAIT, SHOW_WINDOW_WAIT and
 * SHOW_WINDOW, and the OK callback starts the closing animations, which Update waits on before
 * hiding every panel and returning to NONE. Initialize must run before BossWindowStart because the
 * panel array it fills is used there.
 */
using UnityEngine;
/// <summary>
/// ウィンドウスクリプト
/// </summary>
public class UIBossWindow : MonoBehaviour {
    //--------------------------------------------
    //
    // 定数宣言
    //
    //--------------------------------------------
    public enum ePanel
    {
        /// <summary>
        /// The first four values index m_uipanel and follow the order of device_path in Initialize;
        /// NUM is 4.
        /// </summary>
        BLACK = 0,
        WINDOW,
        BOSS,
		WEEKPOINT,
        NUM,

        /// <summary>
        /// Values restart at 0 here, so OK equals BLACK and BTN_NUM is 1; in the same way NOW_HP
        /// and MAX_HP (0 and 1) index m_label, with LBL_NUM 2.
        /// </summary>
        OK = 0,
        BTN_NUM,

        NOW_HP = 0,
        MAX_HP,
        LBL_NUM
    }

    public enum eStatus
    {
        /// <summary>
        /// NONE is the only state in which BossWindowStart acts, and Update returns here after the
        /// closing fade.
        /// </summary>
        NONE = 0,
        FADE_WAIT,
        SHOW_WINDOW_WAIT,
        SHOW_WINDOW,    
        SHOW_WINDOW_OUT,
        NUM,
    }
    //状態
    private eStatus m_status;

    //--------------------------------------------
    //
    // 変数宣言
    //
    //--------------------------------------------
    //パネル本体
    private UIPanel[] m_uipanel;
    //文字パネル
    private UILabel[] m_label;
    //ボタン
    private GameObject[] m_uibutton;

    //--------------------------------------------
    //必要なスクリプト
    //--------------------------------------------
    private SoundManager m_sound_mng;  				// サウンド管理

    //初期化完了
    private bool m_initialize;

    //--------------------------------------------
    //
    // メソッド
    //
    //--------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        //ステージ番号
        ScoreManager score_mng = ScoreManager.GetInstance();

        //パス
        string sPath = "BossWindow0" + (score_mng.StageNum + 1);
        // With StageNum 0 the root is "BossWindow01", giving paths such as
        // "BossWindow01_Anchor/Window/Boss"; index 4 is the OK button, outside the four panel
        // entries.
        string[] device_path = 
            { sPath + "_Anchor/Black", 
			  sPath + "_Anchor/Window", 
			  sPath + "_Anchor/Window/Boss", 
			  sPath + "_Anchor/Window/WeekPoint", 
			  sPath + "_Anchor/Window/Btn_OK" 
            };
        // On every call, before the one-time setup guard, the button is rewired to send
        // OnBossOkButtonPanel to the GameSystem object.
        GameObject.Find(device_path[4]).GetComponent<UIButtonMessage>().target = GameObject.Find("GameSystem");
        GameObject.Find(device_path[4]).GetComponent<UIButtonMessage>().functionName = "OnBossOkButtonPanel";


        //状態初期化
        m_status = eStatus.NONE;
        // Later calls only reset the state; the lookups, fonts, panel hiding and HP text run once.
        if (m_initialize == true)
        {
            return;
        }
        m_initialize = true;

        //パネルの取得
        m_uipanel = new UIPanel[(int)ePanel.NUM];
        for (int i = 0; i < (int)ePanel.NUM; ++i)
        {
            m_uipanel[i] = GameObject.Find(device_path[i]).GetComponent("UIPanel") as UIPanel;
        }
        
        //ボタンオブジェクト取得 
        m_uibutton = new GameObject[1];
        m_uibutton[0] = GameObject.Find(sPath + "_Anchor/Window/Btn_OK");

        //文字パネル取得 
        m_label = new UILabel[(int)ePanel.LBL_NUM];
        m_label[(int)ePanel.NOW_HP] = GameObject.Find(sPath + "_Anchor/Window/Text02_HP").GetComponent("UILabel") as UILabel;
        m_label[(int)ePanel.MAX_HP] = GameObject.Find(sPath + "_Anchor/Window/Text03_HPtotal").GetComponent("UILabel") as UILabel;

        //サウンド管理クラス
        m_sound_mng  = SoundManager.GetInstance();

        //文字セット初期化
        string[] pathName =
        {
			"_Anchor/Window/Text02_HP",
			"_Anchor/Window/Text03_HPtotal",
			"_Anchor/Window/Text01",
			"_Anchor/Window/BG/Text_bgHP",
			"_Anchor/Window/BG/Text_bgSlash",
        };

		//アトラスパスにあるゲームフォントを読み込む
		var SpriteObj = Resources.Load("Common/Font/GameFont_Atls3") as GameObject;
		// テキストプロダクト変数のアトラスにゲームフォントを設定
		UIAtlas SpriteFont = SpriteObj.GetComponent("UIAtlas") as UIAtlas;

        // 文字変更
        //----------------------------------------------------------------------
        for (int widgetcnt = 0; widgetcnt < pathName.Length; widgetcnt++)
        {
			// テキスト文字を取得
			var label = GameObject.Find(sPath + pathName[widgetcnt]).GetComponent("UILabel") as UILabel;
            label.font.atlas = SpriteFont;
        }

        //全パネル非表示へ
        SetEnablePanelAll(false);

        //ボタンOFF
        UICommon.ButtonControl(m_uibutton[0], false);
        
        score_mng.InitializeScore();
        // A boss HP of zero or less is reset to the stage's maximum before both values are shown.
        if(score_mng.GetBossHp(score_mng.StageNum) <= 0)
        {
            score_mng.SetBossHp(score_mng.StageNum, score_mng.GetBossMaxHp(score_mng.StageNum));
        }
        m_label[(int)ePanel.NOW_HP].text = score_mng.GetBossHp(score_mng.StageNum).ToString();
        m_label[(int)ePanel.MAX_HP].text = score_mng.GetBossMaxHp(score_mng.StageNum).ToString();

        //背景黒
        UISprite frame_sprite = GameObject.Find(sPath + "_Anchor/Black/Sprite (WhiteChip)").GetComponent("UISprite") as UISprite;
        Game2DController.AdjustSprite(frame_sprite);
    }
    /// <summary>
    /// 全パネルをOnOff
    /// </summary>
    public void SetEnablePanelAll(bool i_flag)
    {
        // Covers the four panels BLACK through WEEKPOINT, so m_uipanel must already be filled by
        // Initialize.
        for(int i = 0; i < (int)ePanel.NUM; i++)
        {
			m_uipanel[i].enabled = i_flag;
		}
    }
    public void BossWindowStart()
    {
        // Ignored unless the window is idle, so repeated calls during an animation do nothing.
        if (m_status != eStatus.NONE)
        {
            return;
        }

        //全パネル
        SetEnablePanelAll(false);

        //フェードをかける
        m_uipanel[(int)ePanel.BLACK].animation.Play("TOevrWindowBgIn_ani");
        m_uipanel[(int)ePanel.BLACK].enabled = true;
        TweenColor tween_color = m_uipanel[(int)ePanel.BLACK].transform.Find("Sprite (WhiteChip)").GetComponent("TweenColor") as TweenColor;
        // The WhiteChip sprite's color tween gets alpha 0 at both ends, so that tween does not
        // change its transparency.
        tween_color.to.a = 0.0f;
        tween_color.from.a = 0.0f;
        
        m_status = eStatus.FADE_WAIT;
    }
    private void BossWindowAnimStart()
    {
        m_uipanel[(int)ePanel.WINDOW].animation.Play("TOverWindowIn_ani");
        m_uipanel[(int)ePanel.BOSS].animation.Play("BossIN_ani");
        UICommon.ButtonControl(m_uibutton[0], true);
        SetEnablePanelAll(true);
        m_uipanel[(int)ePanel.WEEKPOINT].enabled = false;
    }
    public eStatus GetStatus()
    {
        return m_status;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // FADE_WAIT lasts one frame: the next Update starts the window animations and enables
        // every panel except WEEKPOINT, which appears only after the BLACK and BOSS animations
        // have both stopped.
        switch (m_status)
        {
            case eStatus.FADE_WAIT:
                BossWindowAnimStart();
                m_status = eStatus.SHOW_WINDOW_WAIT;
                break;
            case eStatus.SHOW_WINDOW_WAIT:
                //フェードアニメーション終了
                if ( !m_uipanel[(int)ePanel.BLACK].animation.isPlaying &&
                      !m_uipanel[(int)ePanel.BOSS].animation.isPlaying)
                {
                    m_uipanel[(int)ePanel.WEEKPOINT].enabled = true;
                    m_status = eStatus.SHOW_WINDOW;
                }
                break;
            case eStatus.SHOW_WINDOW:
                break;
            case eStatus.SHOW_WINDOW_OUT:
                //フェードアニメーション終了
                if (!m_uipanel[(int)ePanel.BLACK].animation.isPlaying )
                {
                    //非表示にする
                    SetEnablePanelAll(false);
                    m_status = eStatus.NONE;
                }
                break;
            default:
                break;
        }
    }

    //--------------------------------------------
    /// <summary>
    /// OKボタンコールバック
    /// </summary>
    /// <param name="obj"></param>
    private void OnBossOkButtonPanel(GameObject obj)
    {
        // Presses are ignored while the QuitSaveBehaviour window is shown and outside SHOW_WINDOW,
        // so the closing animations start only once the window is fully shown.
        if (QuitSaveBehaviour.GetInstance().DispWindow)
        {
            return;
        }
        if (m_status == eStatus.SHOW_WINDOW)
        {
            m_uipanel[(int)ePanel.BLACK].animation.Play("TOevrWindowBgOut_ani");
            m_uipanel[(int)ePanel.WINDOW].animation.Play("TOverWindowOut_ani");
            m_status = eStatus.SHOW_WINDOW_OUT;
            m_sound_mng.PlaySe(SoundManager.eSound.OK);
        }
    }
}
