/*
 * Draws immediate-mode network error, maintenance and debug skip dialogs. Because of the GUI calls
 * these methods must be called from OnGUI on every frame the dialog should stay visible. Each call
 * returns true only on the frame its button is pressed. The static ErrorDisp flag stays true while
 * the error or maintenance dialog is being drawn without a press.
 */
using UnityEngine;


public class ErrorDialog : MonoBehaviour
{
	/// <summary>
	/// Shared by all callers. It is set true on every frame the error or maintenance dialog is
	/// drawn without a click, and cleared when any of the three buttons is pressed.
	/// </summary>
	private static bool	m_error_disp = false;
	public static bool ErrorDisp { get { return m_error_disp; } }

	public static bool	NetworkErrorDisp( int i_error_code, string i_error_message )
	{
        Debug.Log( "ErrorDialog NetworkErrorDisp() come into" );
		// サーバーに応答がなかったらメンテナンス中のダイアログ
		if( i_error_code == 2147418112 ) return MaintenanceDisp();

		// ボックスサイズ設定.
		Rect rectBox = new Rect( 0, 0, 100, 100 );
		rectBox.width = 400.0f;
		rectBox.height = 250.0f;
		// Centers the 400x250 box. For example, on an 854x480 screen its center is at (427,240).
		rectBox.center = new Vector2( Screen.width / 2, Screen.height / 2 );
		
		// style設定.
		GUIStyle gs = new GUIStyle(GUI.skin.window);
		gs.fontSize = 20;
		
		// ボックス表示.
		if( Debug.isDebugBuild == false )
		{
			// nw通信が失敗したからだめですよっていうようにした
			if( Application.internetReachability == NetworkReachability.NotReachable ) 
			{
				GUI.Box( rectBox, "\n\nnetwork error\n\nerror code:" + i_error_code + "\n\nUnreachable", gs );
			}
			else
			{
				GUI.Box( rectBox, "\n\nnetwork error\n\nerror code:" + i_error_code, gs );
			}
		}
		else
		{
			// nw通信が失敗したからだめですよっていうようにした
			if( Application.internetReachability == NetworkReachability.NotReachable ) 
			{
				// Debug builds also print the code cast to eErrorCode, which shows the enum member
				// name when one matches the value.
				GUI.Box( rectBox, "\n\nnetwork error\n\nerror code:" + i_error_code + "\n" + (eErrorCode)i_error_code +"\n\nUnreachable", gs );
			}
			else
			{
				GUI.Box( rectBox, "\n\nnetwork error\n\nerror code:" + i_error_code + "\n" + (eErrorCode)i_error_code, gs );
			}
		}
		// ボタン表示.
		Rect rectBtn = new Rect( 0, 0, 100, 100 );
		rectBtn.width = 130.0f;
		rectBtn.height = 60.0f;
		// Centered horizontally and 60 pixels below the box center, so the button sits inside the
		// lower half of the box.
		rectBtn.center = new Vector2( Screen.width / 2, Screen.height / 2 + 60 );
		
		GUIStyle gs2 = new GUIStyle(GUI.skin.button);
		gs2.fontSize = 20;
		
		if( GUI.Button( rectBtn, "Retry", gs2 ))
		{
			m_error_disp = false;
			return true;
		}
		
		m_error_disp = true;
		return false;
	}

	/// <summary>
	/// Draws only a button near the bottom-right corner. It clears the shared flag when pressed,
	/// but never sets it.
	/// </summary>
	public static bool	NetworkErrorSkip()
	{
		Rect rectBtn = new Rect( 0, 0, 100, 100 );
		rectBtn.width = 130.0f;
		rectBtn.height = 60.0f;
		rectBtn.center = new Vector2( Screen.width-100, Screen.height - 70 );
		
		GUIStyle gs2 = new GUIStyle(GUI.skin.button);
		gs2.fontSize = 20;
		
		if( GUI.Button( rectBtn, "Skip(Debug)", gs2 ))
		{
			m_error_disp = false;
			return true;
		}
		
		return false;
	}

	public static bool	MaintenanceDisp()
	{
		// ボックスサイズ設定.
		Rect rectBox = new Rect( 0, 0, 100, 100 );
		rectBox.width = 400.0f;
		rectBox.height = 250.0f;
		rectBox.center = new Vector2( Screen.width / 2, Screen.height / 2 );
		
		// style設定.
		GUIStyle gs = new GUIStyle(GUI.skin.window);
		gs.fontSize = 20;
		
		// ボックス表示.
		GUI.Box( rectBox, "\n\n\nNow Maintenance", gs );
		
		// ボタン表示.
		Rect rectBtn = new Rect( 0, 0, 100, 100 );
		rectBtn.width = 130.0f;
		rectBtn.height = 60.0f;
		rectBtn.center = new Vector2( Screen.width / 2, Screen.height / 2 + 60 );
		
		GUIStyle gs2 = new GUIStyle(GUI.skin.button);
		gs2.fontSize = 20;
		
		if( GUI.Button( rectBtn, "OK", gs2 ))
		{
			m_error_disp = false;
			return true;
		}
		
		m_error_disp = true;
		return false;
	}
}
