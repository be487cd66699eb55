using UnityEngine;

/// <summary>
/// QTE的ライン
/// </summary>
public class QteFTTargetLine : MonoBehaviour
{
	private struct LineData
	{
		public UISprite sprite;
		public UIPanel panel;
	}

	// 参照取得
	private QteFTLeftTime		m_QteFTLeftTime;		// QTE残り時間
	
	private LineData			m_line;					// ライン

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		m_QteFTLeftTime = GetComponent("QteFTLeftTime") as QteFTLeftTime;
		m_line.panel = GameObject.Find("line_Panel").GetComponent("UIPanel") as UIPanel;
		m_line.sprite = GameObject.Find("line_Panel/Sprite (QTE_line)").GetComponent("UISprite") as UISprite;
		m_line.sprite.alpha = 0.0f;

		this.enabled = false;
	}
	
	/// <summary>
	/// 生成
	/// </summary>
	void Awake()
	{
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		if( m_QteFTLeftTime != null )
		{
			// Fades with the remaining time and reaches alpha 0 when time runs out.
			float rate = m_QteFTLeftTime.GetLeftTimeRate();

			m_line.sprite.alpha = rate;
		}
	}

	/// <summary>
	/// 位置を設定
	/// </summary>
	public void SetPos(float i_x, float i_y)
	{
		UIPanel panel = m_line.panel;
		panel.transform.localPosition = new Vector3 (i_x, i_y, 0.0f);
	}
	
	/// <summary>
	/// 長さを設定
	/// </summary>
	public void SetLength(float i_length)
	{
		// Only the x scale follows the length; the height stays 68.
		m_line.sprite.transform.localScale = new Vector3 (i_length, 68, 1);
	}
	
	/// <summary>
	/// 回転を設定
	/// </summary>
	public void SetRot(float i_rot)
	{
		// The angle is in degrees about the z axis.
		m_line.sprite.transform.localRotation = Quaternion.AngleAxis (i_rot, new Vector3 (0, 0, 1));
	}

	/// <summary>
	/// 可視化を設定
	/// </summary>
	public void SetVisible(bool i_b_visible)
	{
		m_line.sprite.enabled = i_b_visible;
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		// Full opacity lasts only until the next Update applies the time rate.
		m_line.sprite.alpha = 1.0f;
	}

	/// <summary>
	/// QTE開始
	/// </summary>
	public void QteStart()
	{
		Clear();
		this.enabled = true;
	}
	
	/// <summary>
	/// QTE終了
	/// </summary>
	public void QteEnd()
	{
		m_line.sprite.alpha = 0.0f;
		this.enabled = false;
	}
}
