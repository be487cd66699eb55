/*
 * Waits for a single tap on one target mark. A touch that begins within the hit radius of that
 * mark highlights it, plays a sound and sets a flag that QteFTInputCheck polls.
 * QteFTInputTouchStart selects the mark and clears the flag, while QteFTInputTouchEnd only
 * disables the update.
 */
using UnityEngine;

/// <summary>
/// QTE入力 - タッチ
/// </summary>
public class QteFTInputTouch : MonoBehaviour
{
	private const float			s_2d_screen_width  = 854.0f;					// ２Ｄ画面の幅
	private const float			s_2d_screen_height = 480.0f;					// ２Ｄ画面の高さ

	// 参照取得
	private		QteFTTargetMark	m_QteFTTargetMark;		// QTE的マーク
	private     SoundManager    m_sound_manager;
	
	private		bool			m_b_touch = false;		// タッチしたかどうか
	
	private		int				m_markIndex;			// マークインデックス

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// 参照取得
		m_QteFTTargetMark = GetComponent("QteFTTargetMark") as QteFTTargetMark;
		m_sound_manager = SoundManager.GetInstance ();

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
		if( m_QteFTTargetMark != null )
		{
			if( Input.touchCount > 0 )
			{
				// Only the Began phase counts, so sliding onto the mark does not register.
				if( Input.GetTouch(0).phase == TouchPhase.Began )
				{
					Vector3 pos = Input.GetTouch(0).position;
					
					pos.x = (pos.x - Screen.width  * 0.5f) * (s_2d_screen_width  / Screen.width);
					// Uses the same mapping as the line input: both axes are scaled by the width
					// ratio to the 854-wide space, with the origin at the screen centre.
					pos.y = (pos.y - Screen.height * 0.5f) * (s_2d_screen_width  / Screen.width);
					
					QteFTTargetMark.TargetMarkData data = m_QteFTTargetMark.GetTargetMarkData(m_markIndex);
					
					if( m_QteFTTargetMark.IsHit(pos, data.panel.transform.localPosition) )
					{
						m_QteFTTargetMark.SetSprite(m_markIndex, true);
						m_b_touch = true;

						// サウンド再生
						m_sound_manager.PlaySe(SoundManager.eSound.CUT_IN);
					}
				}
			}
		}
	}

	/// <summary>
	/// タッチ入力しているかどうか
	/// </summary>
	public bool IsQteFTInputTouchEnd
	{
		get
		{
			// Once set, this stays true until the next QteFTInputTouchStart.
			return m_b_touch;
		}
	}

	/// <summary>
	/// QTE的タッチ入力開始
	/// </summary>
	public void QteFTInputTouchStart(int i_markIndex)
	{
		m_markIndex = i_markIndex;
		m_b_touch = false;
		this.enabled = true;
	}

	/// <summary>
	/// QTE的タッチ入力終了
	/// </summary>
	public void QteFTInputTouchEnd()
	{
		this.enabled = false;
	}
}
