/*
 * Checks a slide gesture across consecutive target marks. The first mark must be hit by a touch
 * that begins on it, and each later mark by the same touch while it moves or rests. Each hit
 * highlights its mark and plays a sound. Any frame without qualifying input before all marks are
 * passed unhighlights them and restarts from the first mark.
 */
using UnityEngine;

/// <summary>
/// QTE入力 - ライン
/// </summary>
public class QteFTInputLine : MonoBehaviour
{
	private const float			s_2d_screen_width  = 854.0f;					// ２Ｄ画面の幅
	private const float			s_2d_screen_height = 480.0f;					// ２Ｄ画面の高さ
	
	// 参照取得
	protected	QteFTTargetMark		m_QteFTTargetMark;							// QTE的マーク
	private     SoundManager        m_sound_manager;
	
	private   	int			m_index = 0;										// インデックス

	private   	int			m_markIndex = 0;									// マークインデックス
	public		int			m_markPassNum = 2;									// 通過マーク数
	private		int			m_markPassCounter = 0;								// 通過マークカウンター

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// 参照取得
		m_QteFTTargetMark = GetComponent("QteFTTargetMark") as QteFTTargetMark;
		
		// サウンド
		m_sound_manager = SoundManager.GetInstance ();

		m_index = 0;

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
		if( IsQteFTInputLineEnd ) return;
		
		if( m_QteFTTargetMark != null )
		{
			bool is_input = false;
			Vector3 pos = Vector3.zero;
			
			switch( m_index )
			{
			case 0:
				if( Input.touchCount > 0 )
				{
					if( Input.GetTouch(0).phase == TouchPhase.Began )
					{
						pos = Input.GetTouch (0).position;
						is_input = true;
					}
				}
				break;
			case 1:
				if( Input.touchCount > 0 )
				{
					if( Input.GetTouch(0).phase == TouchPhase.Moved ||
					   Input.GetTouch(0).phase == TouchPhase.Stationary )
					{
						pos = Input.GetTouch (0).position;
						is_input = true;
					}
				}
				break;
			}
			
			if( is_input )
			{
				// Maps screen pixels to the 854-wide 2D space centred on the screen, using one
				// scale for both axes. On a 1708x960 screen, a touch at (1708, 960) becomes (427,
				// 240).
				pos.x = (pos.x - Screen.width  * 0.5f) * (s_2d_screen_width  / Screen.width);
				pos.y = (pos.y - Screen.height * 0.5f) * (s_2d_screen_width / Screen.width);
				
				QteFTTargetMark.TargetMarkData data = m_QteFTTargetMark.GetTargetMarkData(m_markIndex + m_markPassCounter);
				
				if( m_QteFTTargetMark.IsHit(pos, data.panel.transform.localPosition) )
				{
					m_QteFTTargetMark.SetSprite(m_markIndex + m_markPassCounter, true);

					// After the first hit the gesture needs Moved or Stationary phases, so lifting
					// the finger and touching again counts as no input.
					if( m_markPassCounter == 0 ) m_index++;
					m_markPassCounter++;

					// サウンド再生
					m_sound_manager.PlaySe(SoundManager.eSound.CUT_IN);
				}
			}
			else
			{
				if( m_markPassCounter < m_markPassNum )
				{
					// Clears the marks hit so far plus the one being aimed at.
					for( int i = 0 ; i < m_markPassCounter + 1 ; i++ )
					{
						// Markを光から戻す
						m_QteFTTargetMark.SetSprite(m_markIndex + i, false);
					}
					
					// 最初からやり直す
					m_index = 0;
					m_markPassCounter = 0;
				}
			}
		}
	}

	/// <summary>
	/// QTE的ラインの入力が終了しているか判定
	/// </summary>
	public bool IsQteFTInputLineEnd
	{
		get
		{
			// QteFTInputLineStart sets m_markPassNum, so the input ends after two or three hits
			// depending on the action.
			return m_markPassCounter >= m_markPassNum ? true : false;
		}
	}

	/// <summary>
	/// QTE的ラインの入力の開始
	/// </summary>
	public void QteFTInputLineStart(int i_markIndex, int i_markPassNum)
	{
		m_markIndex = i_markIndex;
		m_markPassNum = i_markPassNum;
		m_markPassCounter = 0;
		m_index = 0;
		this.enabled = true;
	}

	/// <summary>
	/// QTE的ラインの入力の終了
	/// </summary>
	public void QteFTInputLineEnd()
	{
		this.enabled = false;
	}
}
