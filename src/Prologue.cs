/*
 * Controls the scrolling afterword text. Initialize must run first, because it finds the panel,
 * text and skip button by scene path and wires the skip button to the scene object's
 * ClickButtonSkip. StartScroll moves the text to START_HEIGHT and turns scrolling on. Update then
 * raises the text each frame until FIN_HEIGHT. IsFinishScroll reports whether the text has reached
 * that height.
 */
using UnityEngine;

/// <summary>
/// あとがきスクロール制御
/// </summary>
public class Prologue : MonoBehaviour
{
	private GameObject			m_game_obj						= null;
	private GameObject			m_game_obj_text					= null;
	private GameObject			m_game_obj_button				= null;

    public float                START_HEIGHT                    = -490.0f;		// 流れる文字の開始高さ
    public float                FIN_HEIGHT                      = 790.0f;		// 流れる文字の終了高さ

	public float				SCROLL_SPD						= 30.0f;		// 流れる速度

	private bool				m_is_scroll						= false;		// スクロール中か

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		m_game_obj       = GameObject.Find( "Prologue_Anchor/Prologue" );
		m_game_obj_text  = GameObject.Find( "Prologue_Anchor/Prologue/Text" );
		m_game_obj_button  = GameObject.Find( "Prologue_Anchor/Prologue/Btn_Skip" );

		// ボタンを押したときの処理登録
		var scene_obj = GameObject.Find("System/Scene");
		UICommon.SetButtonMessage(m_game_obj_button, scene_obj, "ClickButtonSkip");

		// The whole panel starts hidden. SetVisible has to be called to show it.
		m_game_obj.SetActiveRecursively( false );

		m_is_scroll = false;
	}

	// Update is called once per frame
	void Update ()
	{
        // Scrolling pauses while the quit-and-save window is open, because the position is not
        // advanced on those frames.
        if( QuitSaveBehaviour.GetInstance().DispWindow )
        {
            return;
        }

		if( true == m_is_scroll )
		{
			Vector3 moved_position = m_game_obj_text.transform.localPosition;
			// Movement is time based. With the defaults, going from -490 to 790 is 1280 units at
			// 30 per second, which takes about 42.7 seconds.
			moved_position.y += SCROLL_SPD * Time.deltaTime;
			if( moved_position.y >= FIN_HEIGHT )
			{
				// Clamped so the text stops exactly at the end height and IsFinishScroll becomes
				// true.
				moved_position.y = FIN_HEIGHT;
				m_is_scroll = false;
			}
			m_game_obj_text.transform.localPosition = moved_position;
		}
	}

	public void StartScroll()
	{
		Vector3 moved_position = m_game_obj_text.transform.localPosition;
		moved_position.y = START_HEIGHT;
		m_game_obj_text.transform.localPosition = moved_position;

		m_is_scroll = true;
	}

	public bool IsFinishScroll()
	{
		// This compares the current position rather than the scroll flag, so it also reads true if
		// the text was already placed at or above FIN_HEIGHT.
		return ( m_game_obj_text.transform.localPosition.y >= FIN_HEIGHT );
	}

	/// <summary>
	/// 表示非表示制御
	/// </summary>
	/// <param name="i_visible">true：表示　false：非表示</param>
	public void SetVisible( bool i_visible )
	{
		m_game_obj.SetActiveRecursively( i_visible );
	}

	/// <summary>
	/// 文章表示非表示制御
	/// </summary>
	/// <param name="i_visible">true：表示　false：非表示</param>
	public void SetVisibleText( bool i_visible )
	{
		m_game_obj_text.SetActiveRecursively( i_visible );
		// The skip button follows the text's visibility.
		UICommon.ButtonControl(m_game_obj_button, i_visible);
	}
}
