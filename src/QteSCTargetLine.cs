/*
 * Drives the slicer QTE's background line. Start finds its sprite and panel, hides it and disables
 * updates. QteStart sets full alpha and enables Update, which fades the line with QteSCLeftTime's
 * left-time rate until QteEnd hides it. Callers place, size and rotate the line through the
 * setters.
 */
using UnityEngine;

public class QteSCTargetLine : MonoBehaviour {

    public struct LineData {
        public UISlicedSprite sprite;
        public UIPanel panel;
        public Vector3 pointFrom;
        public Vector3 pointTo;
    }

    private QteSCLeftTime m_QteSCLeftTime;
    private LineData m_line;

    // Use this for initialization
    void Start() {

        m_QteSCLeftTime = gameObject.GetComponent("QteSCLeftTime") as QteSCLeftTime;

        m_line.panel = GameObject.Find("SlicerQTE_Panel/Bg").GetComponent("UIPanel") as UIPanel;
        m_line.sprite = GameObject.Find("Bg/SQTE_Base").GetComponent("UISprite") as UISlicedSprite;
        m_line.sprite.alpha = 0.0f;
        enabled = false;
    }

    void Awake() {

    }

    // Update is called once per frame
    void Update() {
        if (m_QteSCLeftTime != null) {
            float l_rate = m_QteSCLeftTime.GetLeftTimeRate();
            m_line.sprite.alpha = l_rate;
        }
    }

    public LineData GetLineData() {
        return m_line;
    }
   
	/// <summary>
	/// Only stores the endpoints. The sprite itself is moved by SetPos, SetLength and SetRot.
	/// </summary>
	public void SetPoint(Vector3 i_from, Vector3 i_to) {
        m_line.pointFrom = i_from;
        m_line.pointTo = i_to;
    }

    public void SetPos( float i_x, float i_y ) {
        UIPanel l_panel = m_line.panel;
        l_panel.transform.localPosition = new Vector3(i_x, i_y, 0.0f);
    }

    /// <summary>
    /// The length becomes the x scale, and the height scale stays fixed at 68.
    /// </summary>
    public void SetLength(float i_length) {
        m_line.sprite.transform.localScale = new Vector3(i_length, 68.0f, 1.0f);
    }
    
    /// <summary>
    /// The angle is in degrees about the z axis.
    /// </summary>
    public void SetRot(float i_rot) {
        m_line.sprite.transform.localRotation = Quaternion.AngleAxis(i_rot, new Vector3(0.0f, 0.0f, 1.0f));
    }

    public void SetVisible(bool i_b_visible) {
        m_line.sprite.enabled = i_b_visible;
    }


    public void Clear() {
        m_line.sprite.alpha = 1.0f;
    }

    public void QteStart() {
        Clear();
        enabled = true;
    }

    public void QteEnd() {
        m_line.sprite.alpha = 0.0f;
        enabled = false;
    }
}
