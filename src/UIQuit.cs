/*
 * Manages a yes/no quit dialog that opens on the Escape key. Initialize runs once: it finds the
 * dialog parts, moves the dialog onto a camera and layer that can draw it, points both buttons at
 * a scene control object, and hides the dialog. UpdateQuit is polled, opening the dialog on Escape
 * and reporting true while the dialog is shown. The button clicks send their message names to that
 * scene object rather than to this component. Showing and hiding the dialog also set
 * QuitSaveBehaviour's DispWindow flag.
 */
using UnityEngine;


public class UIQuit : MonoBehaviour
{
	private enum eStatus
	{
		NONE,
		DISP_QUIT,
	}

	private bool m_is_initialize = false;
	private eStatus m_status = eStatus.NONE;

	private SoundManager m_sound_manager;		// サウンドマネージャ

	private UISprite m_back = null;		// 背景
	private UIPanel m_window = null;	// 窓
	private GameObject m_button_yes = null;	// はいボタン
	private GameObject m_button_no = null;	// いいえボタン
	private GameObject m_root_obj = null;


	public void Initialize()
	{
		// Repeat calls return at once, so the lookups, layer change and button setup happen only
		// once per component.
		if( m_is_initialize ) {
			return;
		}
		m_is_initialize = true;

		GameObject go = null;

		// SoundManagerを取得
		m_sound_manager = SoundManager.GetInstance();

		// アセッタを取得
		m_back = (UISprite)(GameObject.Find("ClaseWindow_Anchor/ClaseWindow_Panel/SubWindow_Back").GetComponent("UISprite"));
		m_window = (UIPanel)(GameObject.Find("ClaseWindow_Anchor/ClaseWindow_Panel/window").GetComponent("UIPanel"));
		m_button_yes = GameObject.Find("ClaseWindow_Anchor/ClaseWindow_Panel/window/Btn_Yes");
		m_button_no = GameObject.Find("ClaseWindow_Anchor/ClaseWindow_Panel/window/Btn_No");
		m_root_obj = GameObject.Find("ClaseWindow_Anchor");

		// 背景を画面サイズに調整
		Game2DController.AdjustSprite( m_back );

		// レイヤー変更
		UIAnchor anchor = null;
		go =  GameObject.Find("ClaseWindow/ClaseWindow_Anchor");
		if( go != null ) {
			anchor = go.GetComponent<UIAnchor>();
		}
		if( anchor != null ) {
			Camera target_cam = null;
			go = GameObject.Find("Screen/Screen_Camera");
			int change_layer = anchor.gameObject.layer;
			if( go != null ) {
				target_cam = go.GetComponent<Camera>();
			}
			// Without the screen camera, the 2D camera is used and the dialog moves to the lowest
			// layer that camera renders. With the screen camera, the anchor keeps its own layer.
			if( target_cam == null ) {			// 画面効果エリアない
				go = GameObject.Find("2D_Camera");
				if( go != null ) {
					target_cam = go.GetComponent<Camera>();
				}
				if( target_cam != null ) {
					int m = 0;
					int bit_count = 0;
					m = target_cam.cullingMask;
					// The loop shifts the culling mask right until it finds the lowest set bit.
					// For example, mask 32 gives layer 5, and a mask of 0 leaves the anchor's
					// layer.
					while( m != 0 )
					{
						if( (m & 1) != 0 ) {
							change_layer = bit_count;
							break;
						}
						bit_count++;
						m >>= 1;
					}
				}
			}
			// If neither camera is found, the anchor's camera and all layers are left untouched.
			if( target_cam != null ) {
				anchor.uiCamera = target_cam;
				GameObject sub_root_obj = null;
				if( m_root_obj != null ) {
					sub_root_obj = m_root_obj;
				} else {
					sub_root_obj = anchor.gameObject;
				}
				// The layer is set on the root and on every descendant, because a layer applies
				// only to the object it is set on.
				if( sub_root_obj != null ) {
					sub_root_obj.layer = change_layer;
					Transform[] trans = sub_root_obj.GetComponentsInChildren<Transform>();
					foreach( Transform tr in trans ) {
						tr.gameObject.layer = change_layer;
					}
				}
			}
		}

		// メッセージを送る対象を決定
		GameObject game_obj = GameObject.Find("System/Scene");
		// The first of these objects found becomes the target for both buttons, so this order
		// decides which scene object receives the answer.
		if (game_obj == null) {
			game_obj = GameObject.Find("GameSystem");
		}
		if (game_obj == null) {
			game_obj = GameObject.Find("InitialCheck");
		}
		if (game_obj == null) {
			game_obj = GameObject.Find("MapCheck");
		}
		if (game_obj == null) {
			game_obj = GameObject.Find ("StageInitialize");
		}

		// If none of them is found, the buttons keep whatever message settings they already had.
		if (game_obj != null) {
			// はいボタンにメッセージを送る設定を反映させる
			UIButtonMessage button_message = 
					(UIButtonMessage)(m_button_yes.GetComponent("UIButtonMessage"));
			button_message.target = game_obj;
			button_message.functionName = "ClickQuitYes";

			// いいえボタンにメッセージを送る設定を反映させる
			button_message = 
					(UIButtonMessage)(m_button_no.GetComponent("UIButtonMessage"));
			button_message.target = game_obj;
			button_message.functionName = "ClickQuitNo";
		}

		// 非表示にする
		EndQuit();
	}


	private void StartQuit()
	{
		m_back.enabled = true;
		m_window.enabled = true;
		SetValidButton( m_button_yes, true );
		SetValidButton( m_button_no, true );

		QuitSaveBehaviour.GetInstance().DispWindow = true;	// 次のキャプチャから裏で拾っている

		// ステート更新
		m_status = eStatus.DISP_QUIT;
	}

	private void EndQuit()
	{
		m_back.enabled = false;
		m_window.enabled = false;
		SetValidButton( m_button_yes, false );
		SetValidButton( m_button_no, false );

		QuitSaveBehaviour.GetInstance().DispWindow = false;

		// ステート更新
		m_status = eStatus.NONE;
	}

	public bool UpdateQuit()
	{
		// While the dialog is shown the key is not checked, so StartQuit runs once per opening
		// even when Escape stays held.
		if( m_status == eStatus.DISP_QUIT ) {
			return true;
		}

		// GetKey is true on every frame the key is held, not only on the frame it is first
		// pressed.
		if( Input.GetKey(KeyCode.Escape) ) {
			StartQuit();
			return true;
		}

		return false;
	}

	private void SetValidButton( GameObject i_button, bool i_valid )
	{
		// Both the collider and the sprite are switched, so a hidden button can be neither seen
		// nor clicked.
		SetValidButtonCollision( i_button, i_valid );
		SetValidButtonVisible( i_button, i_valid );
	}

	private void SetValidButtonCollision( GameObject i_button, bool i_valid )
	{
		BoxCollider boxcollider = (BoxCollider)(i_button.GetComponent("BoxCollider"));
		if( boxcollider != null ) {
			boxcollider.enabled = i_valid;
		}
	}

	private void SetValidButtonVisible( GameObject i_button, bool i_valid )
	{
		// GetComponentInChildren also checks the button itself, so the first UISprite on it or
		// below it is the one switched.
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if( sprite != null ) {
			sprite.enabled = i_valid;
		}
	}

	/// <summary>
	/// 終了ボタン押下
	/// </summary>
	public void ClickQuitYes()
	{
		// SE再生
		m_sound_manager.PlaySe (SoundManager.eSound.OK);
		// EndQuit runs after Quit, so the dialog is still hidden where Quit does not close the app
		// at once, such as in the editor.
		Application.Quit();
		EndQuit();
	}

	/// <summary>
	/// 終了キャンセルボタン押下
	/// </summary>
	public void ClickQuitNo()
	{
		// SE再生
		m_sound_manager.PlaySe (SoundManager.eSound.CANCEL);
		m_status = eStatus.NONE;
		EndQuit();
	}

	public bool IsDisp()
	{
		return (m_status == eStatus.DISP_QUIT);
	}

}
