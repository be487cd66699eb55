/*
 * Drives the weapon HUD: the current and incoming weapon icons with their status sprites, a
 * durability bar, three-digit loaded and magazine-size counters, a reserve counter that can switch
 * to an infinite sprite, bomb and help icons, and warning frames. Awake binds every sprite, panel,
 * collider and button by scene-object name, so the public setters only work after it has run.
 * Setters either change sprites at once or start panel animations and record a pending state.
 * Update then finishes weapon swaps and counts the reserve number toward its target each frame.
 * SetBulletUI is the shared routine that turns an integer into digit sprites.
 */
using UnityEngine;

/// <summary>
/// 武器情報UI
/// </summary>
public class UIGameGun : MonoBehaviour {

    /// <summary>
    /// 弾数表示の桁数
    /// </summary>
    private const int m_loaded_digit_num = 3;

    /// <summary>
    /// 全弾数表示演出の開始時間
    /// </summary>
    private const float m_total_anim_start = 0.4f;

    /// <summary>
    /// 全弾数の増減値
    /// </summary>
    private const float m_total_anim_speed = 20f;
    /// <summary>
    /// NONE means no swap is pending. CHANGING means a swap animation is running, and Update will
    /// commit the pending icon names to slot 0 once both the gun and durability-bar panel
    /// animations stop.
    /// </summary>
    private enum eGunPanelState {
        NONE = 0,
        CHANGING
    }

    private UIPanel m_gun_panel;
    private UISprite m_gun_frame_ef;
    /// <summary>
    /// Index 0 is the weapon shown now and index 1 the incoming one shown during the swap
    /// animation; m_status uses the same layout.
    /// </summary>
    private UISprite[] m_gun;
    private UISprite[] m_status;

    private UIPanel m_bar_panel;
    private UISprite m_bar;
    private eGunPanelState m_gun_panel_state;

    /// <summary>
    /// Icon names of the swap in progress. They are committed to slot 0 when the swap ends or is
    /// cut short by another animated swap, and an empty status name hides the status sprite.
    /// </summary>
    private string m_change_gun_icon_name;
    private string m_change_status_icon_name;

    /// <summary>
    /// Digit sprites for the loaded count. Index 0 is the highest digit, because SetBulletUI fills
    /// from the right.
    /// </summary>
    private UISprite[] m_bullet_num_loaded;
    private UIPanel m_bullet_num_loaded_panel;
    private UISprite[] m_bullet_num_loaded_max;
    /// <summary>
    /// Copies of the loaded digits used only for the reload flash. They are disabled in Awake and
    /// enabled digit by digit when an animated update passes them to SetBulletUI.
    /// </summary>
    private UISprite[] m_bullet_num_loaded_ef;
    private UISprite m_bullet_num_loaded_frame_ef;

    private UIPanel m_bullet_num_loaded_parts_panel;

    private UISprite[] m_bullet_num_total;
    private UISprite m_bullet_num_total_inf;
    private UISprite m_bullet_num_total_frame_ef;
    private UIPanel m_bullet_num_total_panel;
    /// <summary>
    /// Target reserve count as last passed in, even while the drawn counter is still animating
    /// toward it.
    /// </summary>
    private int m_total_num;
    /// <summary>
    /// Reserve count currently drawn; it lags behind m_total_num during the count animation.
    /// </summary>
    private int m_total_num_now;
    /// <summary>
    /// Fractional accumulator for the count animation, so steps smaller than one per frame add up
    /// instead of being truncated away each frame.
    /// </summary>
    private float m_total_num_now_f;
    private bool m_total_num_is_inexhaustive;
    /// <summary>
    /// NONE idles. PLAY_WAIT keeps the old digits until m_total_anim_start seconds pass, and
    /// PLAYING steps the drawn number toward the target.
    /// </summary>
    private enum eBulletTotalAnimState {
        NONE = 0,
        PLAY_WAIT,
        PLAYING
    }
    private eBulletTotalAnimState m_bullet_total_anim_state;
    /// <summary>
    /// Seconds spent in PLAY_WAIT, reset to zero when an animated reserve update starts.
    /// </summary>
    private float m_total_anim_count;

    private UIPanel m_bomb_panel;
    private UISprite m_bomb_sprite;
    private UISprite m_bomb_num_sprite;
    private UISprite m_bomb_kakeru_sprite;
    private UIPanel m_help_panel;
    private UISprite m_help_sprite;

    /// <summary>
    /// Hit areas tested by IsHitPanel; they sit on the same objects whose button messages are bound
    /// in Awake.
    /// </summary>
    private SphereCollider m_reload_coli;
    private BoxCollider m_reload_coli2;
    private SphereCollider m_gun_coli;
    private SphereCollider m_bomb_coli;
    private SphereCollider m_help_coli;
    private Camera m_2d_camera;

    private UIButtonMessage m_btn_msg_reload;
    private UIButtonMessage m_btn_msg_reload2;
    private UIButtonMessage m_btn_msg_bom;
    private UIButtonMessage m_btn_msg_help;
    private UIButtonMessage m_btn_msg_gun;

    /// <summary>
    /// Digit sprite names indexed by digit value 0 to 9. The first set draws the loaded and
    /// magazine-size counts, the second the reserve count.
    /// </summary>
    private string[] m_string_bullet_num1 = new string[10] { "ReloadNum_0", "ReloadNum_1", "ReloadNum_2",
        "ReloadNum_3", "ReloadNum_4", "ReloadNum_5", "ReloadNum_6", "ReloadNum_7", "ReloadNum_8", "ReloadNum_9" };
    private string[] m_string_bullet_num2 = new string[10] { "ReloadNum_s0", "ReloadNum_s1", "ReloadNum_s2",
        "ReloadNum_s3", "ReloadNum_s4", "ReloadNum_s5", "ReloadNum_s6", "ReloadNum_s7", "ReloadNum_s8", "ReloadNum_s9" };
    /// <summary>
    /// Indexed by bomb count minus one, so only counts 1 to 3 have a sprite; SetBombNum clamps to
    /// that range.
    /// </summary>
    private string[] m_string_bomb_num = new string[3] { "Icon_Bom_Num1", "Icon_Bom_Num2", "Icon_Bom_Num3" };

    /// <summary>
    /// Redraws the loaded and magazine-size counters and the empty-magazine warnings. The gun-frame
    /// check reads m_total_num, so UpdateBulletTotalNum must run first for it to see the current
    /// reserve.
    /// </summary>
    public void UpdateBulletLoadedNum(int i_num, int i_max, bool i_is_play_anim)
    {
        SetBulletUI(i_num, m_loaded_digit_num, m_bullet_num_loaded, m_string_bullet_num1);
        SetBulletUI(i_max, m_loaded_digit_num, m_bullet_num_loaded_max, m_string_bullet_num1);

        // Any loaded rounds clear both warnings. With zero loaded, the loaded-frame warning shows,
        // and the gun-frame warning is added only when the reserve is finite and also zero. For
        // example, 0 loaded with 30 in reserve lights only the loaded frame.
        if (i_num > 0) {
            m_bullet_num_loaded_frame_ef.enabled = false;
            m_gun_frame_ef.enabled = false;
        }
        else {
            m_bullet_num_loaded_frame_ef.enabled = true;
            if (!m_total_num_is_inexhaustive && m_total_num == 0) {
                m_gun_frame_ef.enabled = true;
            }
        }

        // The flash copies get the same digits so their animation overlays the new number. The
        // loop plays the clip on all three flash sprites, including ones SetBulletUI left disabled
        // for a shorter number.
        if (i_is_play_anim) {
            m_bullet_num_loaded_panel.animation.Play("ReloadNum_Ani01");
            m_bullet_num_loaded_parts_panel.animation.Play("Reload_Parts_ani");
            SetBulletUI(i_num, m_loaded_digit_num, m_bullet_num_loaded_ef, m_string_bullet_num1);
            for (int ii = 0; ii < m_loaded_digit_num; ii++) {
                m_bullet_num_loaded_ef[ii].animation.Play("ReloadNum_Ani02");
            }
        }
    }

    /// <summary>
    /// Sets the reserve target. With animation, the drawn number keeps its old value, the float
    /// accumulator is seeded from it, and Update takes over after the delay. Without animation, the
    /// number, the infinite sprite and the warning frames are set at once.
    /// </summary>
    public void UpdateBulletTotalNum(int i_total_num, bool i_is_inexhaustive, bool i_is_play_anim)
    {
        m_total_num = i_total_num;
        m_total_num_is_inexhaustive = i_is_inexhaustive;

        if (i_is_play_anim) {
            m_bullet_num_total_panel.animation.Play("Reload_Bullet_ani");
            // Seeding from the drawn integer makes the count start exactly from what the player
            // sees; for example, 12 shown with target 40 counts 12, 13, and so on up to 40.
            m_total_num_now_f = (float)m_total_num_now;
            m_total_anim_count = 0f;
            m_bullet_total_anim_state = eBulletTotalAnimState.PLAY_WAIT;
        }
        else {
            m_total_num_now = m_total_num;
            // An infinite reserve hides all three digits and shows the single infinite sprite
            // instead.
            if (m_total_num_is_inexhaustive) {
                for (int ii = 0; ii < m_loaded_digit_num; ii++) {
                    m_bullet_num_total[ii].enabled = false;
                }
                m_bullet_num_total_inf.enabled = true;
            }
            else {
                SetBulletUI(m_total_num_now, m_loaded_digit_num, m_bullet_num_total, m_string_bullet_num2);
                m_bullet_num_total_inf.enabled = false;
            }

            // This branch only clears the gun-frame warning and never lights it; lighting is left
            // to the zero-magazine check in UpdateBulletLoadedNum.
            if (i_is_inexhaustive || m_total_num_now > 0) {
                m_bullet_num_total_frame_ef.enabled = false;
                m_gun_frame_ef.enabled = false;
            }
            else {
                m_bullet_num_total_frame_ef.enabled = true;
            }
        }
    }

    /// <summary>
    /// Writes i_num right-aligned into i_digit_num sprites, disabling unused leading sprites rather
    /// than drawing zeros. disit_base_ starts at the place value of the highest digit and drops by
    /// ten each step, while num_tmp_ keeps the remainder. For example, 42 into three sprites gives
    /// base 10: sprite 0 is hidden, sprite 1 shows list[4] and sprite 2 shows list[2]. Zero has one
    /// digit, so only the last sprite shows, tinted red; any other value is drawn white.
    /// </summary>
    private void SetBulletUI(int i_num, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list)
    {
        int digit_num_ = i_num.ToString().Length;       //数値の桁数を取得

        int disit_base_ = 1;
        int num_tmp_ = i_num;
        for (int ii = 1; ii < digit_num_; ii++) {
            disit_base_ *= 10;
        }

        for (int ii = 0; ii < (i_digit_num - digit_num_); ii++) {
            i_sprite[ii].enabled = false;
        }

        for (int ii = (i_digit_num - digit_num_); ii < i_digit_num; ii++) {
            i_sprite[ii].enabled = true;
            i_sprite[ii].spriteName = i_sp_name_list[num_tmp_ / disit_base_];
            if (i_num == 0) {
                i_sprite[ii].color = new Color(1f, 0f, 0f);
            }
            else {
                i_sprite[ii].color = new Color(1f, 1f, 1f);
            }
            num_tmp_ %= disit_base_;
            disit_base_ /= 10;
        }
    }

    /// <summary>
    /// 武器切り替え
    /// </summary>
    /// <param name="i_gun_icon_name"></param>
    /// <param name="i_status_icon_name"></param>
    /// <param name="i_is_play_anim"></param>
    public void ChangeGun(string i_gun_icon_name, string i_status_icon_name, bool i_is_play_anim)
    {
        // An animated swap puts the new icons in slot 1 and plays the gun and bar animations, and
        // Update copies them into slot 0 when both stop. If a swap is still running, its pending
        // icons are first committed to slot 0 and both animations stopped, so a quick second swap
        // does not skip the first weapon.
        if (i_is_play_anim) {
            if (m_gun_panel_state == eGunPanelState.CHANGING) {
                m_gun[0].spriteName = m_change_gun_icon_name;
                if (m_change_status_icon_name == string.Empty) {
                    m_status[0].enabled = false;
                }
                else {
                    m_status[0].enabled = true;
                    m_status[0].spriteName = m_change_status_icon_name;
                }

                m_gun_panel.animation.Stop();
                m_bar_panel.animation.Stop();
            }

            m_gun[1].spriteName = i_gun_icon_name;
            if (i_status_icon_name == string.Empty) {
                m_status[1].enabled = false;
            }
            else {
                m_status[1].enabled = true;
                m_status[1].spriteName = i_status_icon_name;
            }
            m_status[1].spriteName = i_status_icon_name;
            // Remember the incoming icons so that Update, or the next animated call, can commit
            // them to slot 0.
            m_change_gun_icon_name = i_gun_icon_name;
            m_change_status_icon_name = i_status_icon_name;

            m_gun_panel.animation.Play("Gun_Change_ani01");
            m_bar_panel.animation.Play("Gun_LifeBar_ani");
            m_gun_panel_state = eGunPanelState.CHANGING;
        }
        else {
            // Without animation, slot 0 changes at once and no pending state is recorded.
            m_gun[0].spriteName = i_gun_icon_name;
            if (i_status_icon_name == string.Empty) {
                m_status[0].enabled = false;
            }
            else {
                m_status[0].enabled = true;
                m_status[0].spriteName = i_status_icon_name;
            }
        }
    }

    /// <summary>
    /// True from an animated ChangeGun until Update sees both panel animations stopped and commits
    /// the swap.
    /// </summary>
    public bool IsPlayingChangeAnim()
    {
        return (m_gun_panel_state == eGunPanelState.CHANGING);
    }

    public void SetIconName(string i_name)
    {
        // Sets slot 0 directly without touching the pending swap state.
        m_gun[0].spriteName = i_name;
    }

    public void SetStatusName(string i_name)
    {
        m_status[0].spriteName = i_name;
    }

    /// <summary>
    /// 耐久度を設定する
    /// </summary>
    /// <param name="i_max"></param>
    /// <param name="i_now"></param>
    public void SetGunEndurance(int i_max, int i_now)
    {
        // The bar is scaled along x by i_now / i_max, so 30 of 120 gives 0.25. A non-positive
        // maximum shows a full bar, and results outside 0 to 1 are clamped so the scale never goes
        // negative or past full length.
        Vector3 vec_ = m_bar.transform.localScale;

        if (i_max > 0) {
            vec_.x = (float)i_now / (float)i_max;
        }
        else {
            vec_.x = 1f;
        }

        if (vec_.x < 0f) {
            vec_.x = 0f;
        }
        else if (1f < vec_.x) {
            vec_.x = 1f;
        }

        m_bar.transform.localScale = vec_;
    }

    /// <summary>
    /// ボムチェンジ
    /// </summary>
    public void UseBomb()
    {
        m_bomb_panel.animation.Play("BomIcon_ani");
    }

    public bool IsPlayingBombAnim()
    {
        // Reports whether any clip on the bomb panel is still playing, which lets callers wait for
        // the UseBomb animation.
        return m_bomb_panel.animation.isPlaying;
    }

    public void SetBombNum(int i_num)
    {
        // Counts are clamped to 0 to 3 because only three number sprites exist, so 5 draws as 3
        // and -1 as 0. Zero greys the bomb icon and hides m_bomb_num_sprite and
        // m_bomb_kakeru_sprite. Any other count shows the sprite at index count minus one.
        int num_ = i_num;

        if (i_num > 3) {
            num_ = 3;
        }
        else if (i_num < 0) {
            num_ = 0;
        }

        if (num_ == 0) {
            m_bomb_sprite.color = new Color(0.5f, 0.5f, 0.5f);
            m_bomb_num_sprite.enabled = false;
            m_bomb_kakeru_sprite.enabled = false;
        }
        else {
            m_bomb_sprite.color = new Color(1f, 1f, 1f);
            m_bomb_num_sprite.enabled = true;
            m_bomb_num_sprite.spriteName = m_string_bomb_num[num_ - 1];
            m_bomb_kakeru_sprite.enabled = true;
        }
    }

    /// <summary>
    /// ヘルプチェンジ
    /// </summary>
    public void UseHelp()
    {
        m_help_panel.animation.Play("BomIcon_ani");
    }

    public bool IsPlayingHelpAnim()
    {
        return m_help_panel.animation.isPlaying;
    }

    public void SetHelpNum(int i_num)
    {
        // Only the sign of the count matters: above zero the help icon is drawn at full colour,
        // otherwise it is greyed to half brightness.
        if (i_num > 0) {
            m_help_sprite.color = new Color(1f, 1f, 1f);
        }
        else {
            m_help_sprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// 座標がUIに当たっているか
    /// </summary>
    /// <param name="i_pos"></param>
    /// <returns></returns>
    public bool IsHitPanel(Vector3 i_pos)
    {
        // The screen position becomes a ray from the 2D UI camera and is tested against each HUD
        // collider alone via Collider.Raycast, so other scene colliders cannot block it. A hit
        // within 100 units on any of them returns true, and the order of the tests does not change
        // the result.
        Ray ray_ = m_2d_camera.ScreenPointToRay(i_pos);
        RaycastHit hit_info_;
        if (m_reload_coli.Raycast(ray_, out hit_info_, 100f)) {     //銃のリロード
            return true;
        }
        if (m_reload_coli2.Raycast(ray_, out hit_info_, 100f)) {    //銃の弾数
            return true;
        }
        if (m_gun_coli.Raycast(ray_, out hit_info_, 100f)) {    //銃
            return true;
        }
        else if (m_bomb_coli.Raycast(ray_, out hit_info_, 100f)) {  //ボム
            return true;
        }
        else if (m_help_coli.Raycast(ray_, out hit_info_, 100f)) {  //ヘルプ
            return true;
        }
        return false;
    }

    public void SetValidTweenColor(bool i_is_valid)
    {
        // Turns the colour tween on each of the three warning frames on or off.
        // GetComponentInChildren also checks the frame object itself, and a frame without a tween
        // is skipped.
        TweenColor color_ = m_bullet_num_loaded_frame_ef.GetComponentInChildren<TweenColor>();
        if (color_ != null) {
            color_.enabled = i_is_valid;
        }
        color_ = m_bullet_num_total_frame_ef.GetComponentInChildren<TweenColor>();
        if (color_ != null) {
            color_.enabled = i_is_valid;
        }
        color_ = m_gun_frame_ef.GetComponentInChildren<TweenColor>();
        if (color_ != null) {
            color_.enabled = i_is_valid;
        }
    }

    void Awake()
    {
        // Every reference is looked up by scene-object name or path, so each named object must
        // exist and be active when Awake runs. Otherwise GameObject.Find returns null and the
        // following GetComponent call throws.
        m_gun_panel = GameObject.Find("GunIcon").GetComponent("UIPanel") as UIPanel;
        m_gun_frame_ef = GameObject.Find("Gun_Frame/Gun_ef").GetComponent("UISprite") as UISprite;
        // Warning frames, the infinite sprite and the flash digits start hidden; the update
        // methods turn them on when needed.
        m_gun_frame_ef.enabled = false;
        m_gun = new UISprite[2];
        m_gun[0] = GameObject.Find("Gun1_Icon/Icon").GetComponent("UISprite") as UISprite;
        m_gun[1] = GameObject.Find("Gun2_Icon/Icon").GetComponent("UISprite") as UISprite;
        m_status = new UISprite[2];
        m_status[0] = GameObject.Find("Gun1_status/status").GetComponent("UISprite") as UISprite;
        m_status[1] = GameObject.Find("Gun2_status/status").GetComponent("UISprite") as UISprite;

        m_bar_panel = GameObject.Find("GunLife").GetComponent("UIPanel") as UIPanel;
        m_bar = GameObject.Find("GunLife_bar/Bar").GetComponent("UISprite") as UISprite;

        m_bullet_num_loaded = new UISprite[m_loaded_digit_num];
        m_bullet_num_loaded_panel = GameObject.Find("Reload (nokori)").GetComponent("UIPanel") as UIPanel;
        m_bullet_num_loaded_ef = new UISprite[m_loaded_digit_num];
        m_bullet_num_loaded_max = new UISprite[m_loaded_digit_num];
        m_bullet_num_total = new UISprite[m_loaded_digit_num];
        m_bullet_num_total_inf = GameObject.Find("BulletNum_Mugen").GetComponent("UISprite") as UISprite;
        m_bullet_num_total_inf.enabled = false;
        m_bullet_num_loaded_frame_ef = GameObject.Find("Reload_ef").GetComponent("UISprite") as UISprite;
        m_bullet_num_loaded_frame_ef.enabled = false;

        m_bullet_num_loaded_parts_panel = GameObject.Find("Reload_parts").GetComponent("UIPanel") as UIPanel;

        m_bullet_num_total_frame_ef = GameObject.Find("Bullet_ef").GetComponent("UISprite") as UISprite;
        m_bullet_num_total_frame_ef.enabled = false;
        m_bullet_num_total_panel = GameObject.Find("Reload_Anchor/Bullet").GetComponent("UIPanel") as UIPanel;

        // Scene objects are numbered from 1, so index ii binds the object with suffix ii + 1.
        // Index 0 must be the highest-digit object, as SetBulletUI expects.
        for (int ii = 0; ii < m_loaded_digit_num; ii++) {
            m_bullet_num_loaded[ii] = GameObject.Find("ReloadNokoriNum_" + (ii + 1)).GetComponent("UISprite") as UISprite;
            m_bullet_num_loaded_ef[ii] = GameObject.Find("ReloadNokoriNum_" + (ii + 1) + "ef").GetComponent("UISprite") as UISprite;
            m_bullet_num_loaded_ef[ii].enabled = false;
            m_bullet_num_loaded_max[ii] = GameObject.Find("ReloadTotalNum_" + (ii + 1)).GetComponent("UISprite") as UISprite;
            m_bullet_num_total[ii] = GameObject.Find("BulletNum_s" + (ii + 1)).GetComponent("UISprite") as UISprite;
        }

        m_bomb_panel = GameObject.Find("BomIcon_Anchor/Bom").GetComponent("UIPanel") as UIPanel;
        m_bomb_sprite = GameObject.Find("Icon_Bom").GetComponent("UISprite") as UISprite;
        m_bomb_num_sprite = GameObject.Find("Icon_Bom_Num").GetComponent("UISprite") as UISprite;
        m_bomb_kakeru_sprite = GameObject.Find("Icon_Bom_Kakeru").GetComponent("UISprite") as UISprite;
        m_help_panel = GameObject.Find("BomIcon_Anchor/Help").GetComponent("UIPanel") as UIPanel;
        m_help_sprite = GameObject.Find("Icon_Help").GetComponent("UISprite") as UISprite;

        m_reload_coli = GameObject.Find("Reload_Anchor/atari").GetComponent("SphereCollider") as SphereCollider;
        m_reload_coli2 = GameObject.Find("Reload_Anchor/atari2").GetComponent("BoxCollider") as BoxCollider;
        m_gun_coli = GameObject.Find("GunIcon").GetComponent("SphereCollider") as SphereCollider;
        m_bomb_coli = GameObject.Find("Bom").GetComponent("SphereCollider") as SphereCollider;
        m_help_coli = GameObject.Find("Help").GetComponent("SphereCollider") as SphereCollider;
        m_2d_camera = GameObject.Find("2D_Camera").GetComponent("Camera") as Camera;

        // Routes the button messages of each tappable HUD element to the GameSystem object.
        m_btn_msg_reload = GameObject.Find("Reload_Anchor/atari").GetComponent<UIButtonMessage>();
        m_btn_msg_reload.target = GameObject.Find("GameSystem");
        m_btn_msg_reload2 = GameObject.Find("Reload_Anchor/atari2").GetComponent<UIButtonMessage>();
        m_btn_msg_reload2.target = GameObject.Find("GameSystem");
        m_btn_msg_bom = GameObject.Find("BomIcon_Anchor/Bom").GetComponent<UIButtonMessage>();
        m_btn_msg_bom.target = GameObject.Find("GameSystem");
        m_btn_msg_help = GameObject.Find("BomIcon_Anchor/Help").GetComponent<UIButtonMessage>();
        m_btn_msg_help.target = GameObject.Find("GameSystem");
        m_btn_msg_gun = GameObject.Find("Gun_Anchor/GunIcon").GetComponent<UIButtonMessage>();
        m_btn_msg_gun.target = GameObject.Find("GameSystem");
    }

    void Update()
    {
        // Commits a pending weapon swap only after both the gun and durability-bar panels have
        // finished, so the old icon stays in slot 0 for the whole animation.
        switch (m_gun_panel_state) {
            case eGunPanelState.NONE:
                break;
            case eGunPanelState.CHANGING:
                //アニメーションが終わったら変更
                if (!m_gun_panel.animation.isPlaying && !m_bar_panel.animation.isPlaying) {
                    m_gun[0].spriteName = m_change_gun_icon_name;
                    if (m_change_status_icon_name == string.Empty) {
                        m_status[0].enabled = false;
                    }
                    else {
                        m_status[0].enabled = true;
                        m_status[0].spriteName = m_change_status_icon_name;
                    }
                    m_gun_panel_state = eGunPanelState.NONE;
                }
                break;
            default:
                break;
        }

        // Reserve counter: wait m_total_anim_start seconds, then either show the infinite sprite
        // and stop, or count the drawn number toward the target.
        switch (m_bullet_total_anim_state) {
            case eBulletTotalAnimState.NONE:
                break;
            case eBulletTotalAnimState.PLAY_WAIT:
                m_total_anim_count += Time.deltaTime;
                if (m_total_anim_count >= m_total_anim_start) {
                    if (m_total_num_is_inexhaustive) {
                        for (int ii = 0; ii < m_loaded_digit_num; ii++) {
                            m_bullet_num_total[ii].enabled = false;
                        }
                        m_bullet_num_total_inf.enabled = true;
                        m_bullet_total_anim_state = eBulletTotalAnimState.NONE;
                    }
                    else {
                        m_bullet_num_total_inf.enabled = false;
                        m_bullet_total_anim_state = eBulletTotalAnimState.PLAYING;
                    }
                }
                break;
            case eBulletTotalAnimState.PLAYING:
                // Steps m_total_anim_speed units per second and clamps at the target, so a long
                // frame cannot overshoot. For example, with 10 shown, target 20 and frames of 0.1
                // s, each frame adds 2 and the count reaches 20 about 0.5 s after the 0.4 s wait.
                // Counting down truncates toward zero, so 14.7 already draws as 14.
                if (!m_total_num_is_inexhaustive) {
                    if (m_total_num_now < m_total_num) {
                        m_total_num_now_f += m_total_anim_speed * Time.deltaTime;
                        m_total_num_now = (int)m_total_num_now_f;
                        if (m_total_num_now > m_total_num) {
                            m_total_num_now = m_total_num;
                        }
                    } 
                    else if (m_total_num_now > m_total_num) {
                        m_total_num_now_f -= m_total_anim_speed * Time.deltaTime;
                        m_total_num_now = (int)m_total_num_now_f;
                        if (m_total_num_now < m_total_num) {
                            m_total_num_now = m_total_num;
                        }
                    }
                    // The warning frame follows the drawn number, so it lights only when the count
                    // animates down to zero.
                    SetBulletUI(m_total_num_now, m_loaded_digit_num, m_bullet_num_total, m_string_bullet_num2);

                    if (m_total_num_now > 0) {
                        m_bullet_num_total_frame_ef.enabled = false;
                    }
                    else {
                        m_bullet_num_total_frame_ef.enabled = true;
                    }

                    // The state returns to NONE only once the drawn number equals the target.
                    if (m_total_num_now == m_total_num) {
                        m_bullet_total_anim_state = eBulletTotalAnimState.NONE;
                    }
                }
                else {
                    // While the reserve is infinite in this state, the digits and warning frame
                    // are hidden each frame and the state is left unchanged.
                    for (int ii = 0; ii < m_loaded_digit_num; ii++) {
                        m_bullet_num_total[ii].enabled = false;
                    }
                    m_bullet_num_total_frame_ef.enabled = false;
                }
                break;
            default:
                break;
        }
    }
}
