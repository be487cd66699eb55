/*
 * Controls the slicer QTE's touch button, which has an off sprite and an on sprite. Only the one
 * held in spriteMark is visible. Start hides both and disables Update. QteStart shows the current
 * sprite at full alpha, and Update then fades it with the left-time rate. IsHit tests a touch
 * against a circle, and QtePause and QteResume block hits and switch the collider off and on.
 */
using UnityEngine;

public class QteSCTargetMark : MonoBehaviour {

	public struct TargetMarkData
	{
        public GameObject panel;
		public UISprite spriteMark;
		public UISprite spriteMarkOff;
		public UISprite spriteMarkOn;
		public BoxCollider boxCollider;
    }

    private QteSCLeftTime m_QteSCLeftTime;
    private bool m_is_pause;
    private TargetMarkData m_targetMark = new TargetMarkData();

    // Use this for initialization
    void Start()
	{      
		m_QteSCLeftTime = gameObject.GetComponent("QteSCLeftTime") as QteSCLeftTime;

		m_targetMark.spriteMarkOff = GameObject.Find("Btn/SlideBtn").GetComponent("UISprite") as UISprite;
		m_targetMark.spriteMarkOff.alpha = 0.0f;
		m_targetMark.spriteMarkOn = GameObject.Find("Btn/SlideBtn_ov").GetComponent("UISprite") as UISprite;
		m_targetMark.spriteMarkOn.alpha = 0.0f;
		// spriteMark names the sprite being shown, and SetSprite moves it between the two.
		m_targetMark.spriteMark = m_targetMark.spriteMarkOff;
        m_targetMark.boxCollider = GameObject.Find("SlicerQTE_Panel/Btn").GetComponent("BoxCollider") as BoxCollider;
		m_targetMark.panel = GameObject.Find("SlicerQTE_Panel/Btn");
		m_is_pause = false;
        enabled = false;
	}

	void Awake()
	{
    
	}

    // Update is called once per frame
    void Update() {
        if (m_QteSCLeftTime != null) {
            float l_rate = m_QteSCLeftTime.GetLeftTimeRate();
            m_targetMark.spriteMark.alpha = l_rate;
        }
    }

	public TargetMarkData GetTargetMarkData()
	{
		return m_targetMark;
	}
    
	/// <summary>
	/// Switching gives the current alpha and position to the other sprite and zeroes the old one,
	/// so a swap during a fade keeps the same look. Asking for the sprite already shown changes
	/// nothing.
	/// </summary>
	public void SetSprite(bool i_b_on)
	{
		UISprite l_mark = null;
		if( i_b_on == true ){
			l_mark = m_targetMark.spriteMarkOn;
		} else {
			l_mark = m_targetMark.spriteMarkOff;
		}
		if( l_mark != m_targetMark.spriteMark ){
			l_mark.alpha = m_targetMark.spriteMark.alpha;
			m_targetMark.spriteMark.alpha = 0.0f;
			l_mark.transform.localPosition = m_targetMark.spriteMark.transform.localPosition;
			m_targetMark.spriteMark = l_mark;
		}
	}

    public void SetPos(float i_x, float i_y) {
        GameObject l_panel = m_targetMark.panel;
        l_panel.transform.localPosition = new Vector3(i_x, i_y, -1.0f);
    }


	public void SetVisible(bool i_b_visible)
	{
		m_targetMark.panel.active = i_b_visible;
	}

	public int GetQteMarkIndex()
	{
		return 0;
	}

	public bool IsHit(Vector3 i_pos, Vector3 i_center)
	{
        if (m_is_pause) {
            return false;
        }
		bool l_b_hit = false;
		// A touch hits when the squared distance is at most 8100 (90 squared). Offsets (54, 72)
		// give 8100 and hit, while (60, 70) give 8500 and miss. Only x and y are compared.
		float l_check = 90.0f * 90.0f;
		float l_dx = i_pos.x - i_center.x;
		float l_dy = i_pos.y - i_center.y;
		float l_distance2 = l_dx*l_dx + l_dy*l_dy;
		if( l_distance2 <= l_check )
		{
			l_b_hit = true;	
		}
		return l_b_hit;
	}
   
	public void Clear()
	{
		m_targetMark.spriteMark.alpha = 1.0f;
    }

    public void QteStart() {
        Clear();
        enabled = true;
    }

    public void QteEnd() {
        m_targetMark.spriteMark.alpha = 0.0f;
        // Alpha is zeroed before the swap so the off sprite takes 0, and the next QTE starts on
        // the off sprite.
        SetSprite(false);
        enabled = false;
    }

    public void QtePause() {
        m_targetMark.boxCollider.enabled = false;
        m_is_pause = true;
    }

    public void QteResume() {
        m_targetMark.boxCollider.enabled = true;
        m_is_pause = false;
    }

    public bool IsPause() {
        return m_is_pause;
    }
}
