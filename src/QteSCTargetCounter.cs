/*
 * Shows how many inputs the slicer QTE still needs as a one or two digit sprite number, with an
 * effect copy that animates whenever the count changes. Start finds the sprites, panels and tweens
 * by scene path, hides them and disables the component. QteStart enables Update, which fades the
 * digits with QteSCLeftTime's left-time rate and reads the remaining count from QteSCInputCheck.
 * SetPos places both panels beside a point, and QteEnd hides everything, stops the animation and
 * disables updates again.
 */
using UnityEngine;

public class QteSCTargetCounter : MonoBehaviour {

    public struct TargetMarkData {
        public UISprite spriteNumber1;
        public UISprite spriteNumber2;
        public GameObject tweenNumber_ef;
        public UISprite spriteNumber1_ef;
        public UISprite spriteNumber2_ef;
        public TweenColor tweenNumber1_ef;
        public TweenColor tweenNumber2_ef;
        public UIPanel panel;
        public UIPanel panel_ef;
    }

    private QteSCLeftTime m_QteSCLeftTime;
    private QteSCInputCheck m_QteSCInputCheck;
    private SoundManager m_sound_manager;
    /// <summary>
    /// Last count seen by Update. At -1 nothing has been seen yet, so the first count after Start
    /// is stored without the change animation or sound. Only Start resets it, not QteStart.
    /// </summary>
    private int backup_num = -1;
    private TargetMarkData m_targetCounter = new TargetMarkData();

    // Use this for initialization
    void Start() {

        m_QteSCLeftTime = gameObject.GetComponent("QteSCLeftTime") as QteSCLeftTime;
        m_QteSCInputCheck = gameObject.GetComponent("QteSCInputCheck") as QteSCInputCheck;

        m_sound_manager = SoundManager.GetInstance();

        // Num_1 holds the tens digit and Num_2 the ones digit, so spriteNumber1 is the ones digit
        // everywhere in this class.
        m_targetCounter.spriteNumber2 = GameObject.Find("Num/Num_1").GetComponent("UISprite") as UISprite;
        m_targetCounter.spriteNumber1 = GameObject.Find("Num/Num_2").GetComponent("UISprite") as UISprite;

        m_targetCounter.tweenNumber_ef = GameObject.Find("Num_ef");
        m_targetCounter.spriteNumber1_ef = GameObject.Find("Num_ef/Num_2").GetComponent("UISprite") as UISprite;
        m_targetCounter.spriteNumber2_ef = GameObject.Find("Num_ef/Num_1").GetComponent("UISprite") as UISprite;
        m_targetCounter.tweenNumber1_ef = GameObject.Find("Num_ef/Num_2").GetComponent("TweenColor") as TweenColor;
        m_targetCounter.tweenNumber2_ef = GameObject.Find("Num_ef/Num_1").GetComponent("TweenColor") as TweenColor;

        m_targetCounter.panel = GameObject.Find("SlicerQTE_Panel/Num").GetComponent("UIPanel") as UIPanel;
        m_targetCounter.panel_ef = GameObject.Find("SlicerQTE_Panel/Num_ef").GetComponent("UIPanel") as UIPanel;

        m_targetCounter.spriteNumber1.alpha = 0.0f;
        m_targetCounter.spriteNumber2.alpha = 0.0f;
        m_targetCounter.spriteNumber1_ef.alpha = 0.0f;
        m_targetCounter.spriteNumber2_ef.alpha = 0.0f;
        // The effect digits are faded through the from and to alpha of their TweenColor instead of
        // the sprite alpha, so whatever the tween plays stays at the alpha written here.
        m_targetCounter.tweenNumber1_ef.from.a = 0.0f;
        m_targetCounter.tweenNumber1_ef.to.a = 0.0f;
        m_targetCounter.tweenNumber2_ef.from.a = 0.0f;
        m_targetCounter.tweenNumber2_ef.to.a = 0.0f;

        m_targetCounter.spriteNumber1.transform.localScale = new Vector3(92.0f, 108.0f, 1.0f);
        m_targetCounter.spriteNumber2.transform.localScale = new Vector3(92.0f, 108.0f, 1.0f);
        m_targetCounter.spriteNumber1_ef.transform.localScale = new Vector3(92.0f, 108.0f, 1.0f);
        m_targetCounter.spriteNumber2_ef.transform.localScale = new Vector3(92.0f, 108.0f, 1.0f);

        backup_num = -1;

        // Stays off until QteStart, so Update does not read the timer or the input count outside a
        // QTE.
        enabled = false;
    }

    void Awake() {

    }

    // Update is called once per frame
    void Update() {
        if (m_QteSCLeftTime != null) {
            float l_rate = m_QteSCLeftTime.GetLeftTimeRate();
            m_targetCounter.spriteNumber1.alpha = l_rate;
            m_targetCounter.spriteNumber2.alpha = l_rate;
            m_targetCounter.tweenNumber1_ef.from.a = l_rate;
            m_targetCounter.tweenNumber1_ef.to.a = l_rate;
            m_targetCounter.tweenNumber2_ef.from.a = l_rate;
            m_targetCounter.tweenNumber2_ef.to.a = l_rate;

            int l_left = m_QteSCInputCheck.GetInputLeft();
            // Ones and tens digits: 23 gives l_numL 3 and l_numR 2, while 7 gives 7 and 0. Only
            // two digits are shown, so 123 displays as 23.
            int l_numL = (l_left) % 10;
            int l_numR = (l_left / 10) % 10;

            // With no tens digit, the ones digit is centred and the tens sprite and its effect
            // tween are set to zero alpha. Otherwise the ones digit sits 32 units right of centre
            // and the tens digit 32 units left.
            if (l_numR <= 0) {
                m_targetCounter.spriteNumber1.spriteName = "QTE_num" + l_numL;
                m_targetCounter.spriteNumber1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                m_targetCounter.spriteNumber2.alpha = 0.0f;

                m_targetCounter.spriteNumber1_ef.spriteName = "QTE_num" + l_numL;
                m_targetCounter.spriteNumber1_ef.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                m_targetCounter.tweenNumber2_ef.from.a = 0.0f;
                m_targetCounter.tweenNumber2_ef.to.a = 0.0f;

            } else {
                m_targetCounter.spriteNumber1.spriteName = "QTE_num" + l_numL;
                m_targetCounter.spriteNumber2.spriteName = "QTE_num" + l_numR;
                m_targetCounter.spriteNumber1.transform.localPosition = new Vector3(32.0f, 0.0f, 0.0f);
                m_targetCounter.spriteNumber2.transform.localPosition = new Vector3(-32.0f, 0.0f, 0.0f);

                m_targetCounter.spriteNumber1_ef.spriteName = "QTE_num" + l_numL;
                m_targetCounter.spriteNumber2_ef.spriteName = "QTE_num" + l_numR;
                m_targetCounter.spriteNumber1_ef.transform.localPosition = new Vector3(32.0f, 0.0f, 0.0f);
                m_targetCounter.spriteNumber2_ef.transform.localPosition = new Vector3(-32.0f, 0.0f, 0.0f);
            }

            // The animation and the CUT_IN sound fire once for each change of the count, not every
            // frame.
            if (backup_num != l_left) {
                if (backup_num != -1) {

                    m_targetCounter.tweenNumber_ef.animation.Play("SQTE_Num_ani");

                    m_sound_manager.PlaySe(SoundManager.eSound.CUT_IN);
                }
                backup_num = l_left;
            }
        }
    }

    /// <summary>
    /// The caller gets a copy of the struct, but the component references in it point at the same
    /// scene objects.
    /// </summary>
    public TargetMarkData GetTargetMarkData() {
        return m_targetCounter;
    }
   
    /// <summary>
    /// Places the counter 108 units from (i_x, i_y) along "up" rotated by i_angle degrees. The
    /// angle is first folded into (-90, 90] so the counter never ends up below the point. 180
    /// becomes 0 and gives an offset of (0, 108), and -90 becomes 90 and gives (-108, 0).
    /// </summary>
    public void SetPos(float i_x, float i_y, float i_angle) {
        while (i_angle <= -90.0f) {
            i_angle += 180.0f;
        }
        while (i_angle > 90.0f) {
            i_angle -= 180.0f;
        }
        float l_r = (Mathf.PI / 180.0f) * i_angle;
        i_x += -Mathf.Sin(l_r) * 108.0f;
        i_y += Mathf.Cos(l_r) * 108.0f;

        m_targetCounter.panel.transform.localPosition = new Vector3(i_x, i_y, -2.0f);
        m_targetCounter.panel_ef.transform.localPosition = new Vector3(i_x, i_y, -3.0f);
    }
   

	/// <summary>
	/// Hides the digits but leaves Update running, so on an enabled component the next frame
	/// restores the alphas from the timer.
	/// </summary>
	public void Clear() {
		m_targetCounter.spriteNumber1.alpha = 0.0f;
		m_targetCounter.spriteNumber2.alpha = 0.0f;
		m_targetCounter.tweenNumber1_ef.from.a = 0.0f;
		m_targetCounter.tweenNumber1_ef.to.a = 0.0f;
		m_targetCounter.tweenNumber2_ef.from.a = 0.0f;
		m_targetCounter.tweenNumber2_ef.to.a = 0.0f;
    }

    public void QteStart() {
        Clear();
        enabled = true;
    }

    public void QteEnd() {
        
		m_targetCounter.spriteNumber1.alpha = 0.0f;
		m_targetCounter.spriteNumber2.alpha = 0.0f;
		m_targetCounter.tweenNumber1_ef.from.a = 0.0f;
		m_targetCounter.tweenNumber1_ef.to.a = 0.0f;
		m_targetCounter.tweenNumber2_ef.from.a = 0.0f;
		m_targetCounter.tweenNumber2_ef.to.a = 0.0f;

        // Stops the change animation so it does not keep playing after the QTE ends.
        m_targetCounter.tweenNumber_ef.animation.Stop("SQTE_Num_ani");
        enabled = false;
    }
    
}
