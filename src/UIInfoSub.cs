/*
 * Runs the modal sub window of the info screen. SetButton plays the in-animations and shows the
 * back button plus the buttons for the chosen kind. IsEndInAnim is then polled each frame to fade
 * in, and once both animations end it enables those buttons' colliders and shows the web view. Any
 * button click starts the out-animations and hides the web view, after which IsEndOutAnim is
 * polled to fade out and then hide the window and disable every button.
 */
using UnityEngine;

public class UIInfoSub : MonoBehaviour
{
	public enum eButton
	{
		READ = 0,	// 見る(OKのみ)
		YES_NO,		// はい・いいえ
		NONE,		// 何もなし
		RECEIVE,	// 受け取る
		NUM,
	};

	private bool				m_is_initialize;	// 初期化済フラグ
	private UISprite			m_back;				// 黒い背景のスプライト参照
	private UIPanel				m_window;			// ウィンドウ郡のパネルスプライト参照
	private Animation			m_back_anim;		// 黒い背景のアニメーション
	private Animation			m_window_anim;		// ウィンドウ郡のアニメーション
	private float				m_elpasedTime;		// 経過時間
	/// <summary>
	/// Fade duration in seconds, 20/60 or about 0.33; alpha is the elapsed time divided by this
	/// value.
	/// </summary>
	private float				m_leftTime	=	(20.0f/60.0f);
	
	// ボタン類
	private UIInfoSub.eButton	m_button	=	UIInfoSub.eButton.NONE;
	private GameObject			m_button_yes;
	private GameObject			m_button_no;
	private GameObject			m_button_ok;
	private GameObject			m_button_back;
	private GameObject			m_button_read;
	private GameObject			m_button_receive;
	
	/// <summary>
	/// Stays null if the agent cannot be created, and web view calls are then skipped.
	/// </summary>
	private WebViewObjectAgent	m_web_view_obj;
	
	// 初期化
	public void Initialize()
	{
		// 初回処理
		if ( m_is_initialize ) { return; }
		m_is_initialize = true;

		// 黒い背景
		m_back		= ( GameObject.Find("Info_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite );
		m_window	= ( GameObject.Find("Info_Sub_Panel/window").GetComponent("UIPanel") as UIPanel );

		// アニメーション
		m_back_anim		= GameObject.Find("Info_Sub_Panel/SubWindow_Back").animation;
		m_window_anim	= GameObject.Find("Info_Sub_Panel/window").animation;

		// ボタン類
		m_button_yes	= GameObject.Find("Info_Sub_Panel/window/Btn_Yes");
		m_button_no		= GameObject.Find("Info_Sub_Panel/window/Btn_No");
		m_button_ok		= GameObject.Find("Info_Sub_Panel/window/Btn_Ok");
		m_button_back	= GameObject.Find("Info_Sub_Panel/window/Btn_Back");
		m_button_read	= GameObject.Find("Info_Sub_Panel/window/Btn_Kidoku");
		m_button_receive= GameObject.Find("Info_Sub_Panel/window/Btn_Receive");

		// WebViewを初期化
		InitWebView();
		// Starts hidden and fully transparent, and EndSub disables every button, so nothing shows
		// until SetButton is called.
		SetWebViewVisiblity( false );

		SetAlpha( 0.0f, string.Empty );
		EndSub();
		return;
	}

	// どのボタンを出すか
	public void SetButton( UIInfoSub.eButton i_button )
	{
		StartSub();
		// Only sprites are shown here. Colliders stay off until IsEndInAnim, so no button can be
		// pressed during the in-animation, and NONE shows only the back button.
		SetValidButtonVisible( m_button_back, true );

		m_button = i_button;
		switch ( m_button )
		{
			case eButton.READ:
			{
				SetValidButtonVisible( m_button_read, true );
				break;
			}
			case eButton.YES_NO:
			{
				SetValidButtonVisible( m_button_yes, true );
				SetValidButtonVisible( m_button_no, true );
				break;
			}
			case eButton.NONE:
			{
				break;
			}
			case eButton.RECEIVE:
			{
				SetValidButtonVisible( m_button_receive, true );
				break;
			}
		}
	}

	// 戻るボタンを押した時の動作
	public void ClickButtonBack()
	{
		// Every click handler does the same: it restarts the fade timer, plays the out-animations
		// and hides the web view. IsEndOutAnim must then be polled.
		m_elpasedTime = 0.0f;
		m_back_anim.Play ("SubWin_bk_Out_ani");
		m_window_anim.Play ("SubWindow_Out_ani");
		
		SetWebViewVisiblity( false );
	}

	// はいボタンを押した時の動作
	public void ClickButtonYes()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play ("SubWin_bk_Out_ani");
		m_window_anim.Play ("SubWindow_Out_ani");

		SetWebViewVisiblity( false );
	}

	// いいえボタンを押した時の動作
	public void ClickButtonNo()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play ("SubWin_bk_Out_ani");
		m_window_anim.Play ("SubWindow_Out_ani");

		SetWebViewVisiblity( false );
	}

	// OKボタンを押した時の動作
	public void ClickButtonOk()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play ("SubWin_bk_Out_ani");
		m_window_anim.Play ("SubWindow_Out_ani");

		SetWebViewVisiblity( false );
	}

	// 読むボタンを押した時の動作
	public void ClickButtonRead()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play ("SubWin_bk_Out_ani");
		m_window_anim.Play ("SubWindow_Out_ani");

		SetWebViewVisiblity( false );
	}

	// 受け取るボタンを押した時の動作
	public void ClickButtonReceive()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play ("SubWin_bk_Out_ani");
		m_window_anim.Play ("SubWindow_Out_ani");

		SetWebViewVisiblity( false );
	}
	
	// サブ画面スタート
	private void StartSub()
	{
		m_elpasedTime = 0.0f;
		m_back.enabled = true;
		m_window.enabled = true;
		m_back_anim.Play ("SubWin_bk_In_ani");
		m_window_anim.Play ("SubWindow_In_ani");
	}

	// サブ画面終了
	private void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;
		SetValidButton( m_button_yes, false);
		SetValidButton( m_button_no, false );
		SetValidButton( m_button_ok, false );
		SetValidButton( m_button_back, false );
		SetValidButton( m_button_read, false );
		SetValidButton( m_button_receive, false );
	}

	// サブ画面
	public bool IsEndInAnim()
	{
		// Returns false while either in-animation plays. Afterwards, every call enables the
		// colliders again and shows the web view.
		IncrementAlpha();

		if ( m_back_anim.IsPlaying( "SubWin_bk_In_ani" ) )
		{ return false; }
		if ( m_window_anim.IsPlaying( "SubWindow_In_ani" ) )
		{ return false; }

		SetValidButtonCollision( m_button_back, true );
		switch ( m_button )
		{
			case eButton.READ:
			{
				SetValidButtonCollision( m_button_read, true );
				break;
			}
			case eButton.YES_NO:
			{
				SetValidButtonCollision( m_button_yes, true );
				SetValidButtonCollision( m_button_no, true );
				break;
			}
			case eButton.NONE:
			{
				break;
			}
			case eButton.RECEIVE:
			{
				SetValidButtonCollision( m_button_receive, true );
				break;
			}
		}
		
		// アニメーションが終了したらWebViewを表示
		SetWebViewVisiblity( true );
		
		return true;
	}

	// サブ画面
	public bool IsEndOutAnim()
	{
		DecrementAlpha();
		// サブ画面解除中
		if ( m_back_anim.IsPlaying( "SubWin_bk_Out_ani" ) )
		{ return false; }
		if ( m_window_anim.IsPlaying( "SubWindow_Out_ani" ) )
		{ return false; }

		// Hides both panels and disables all six buttons, both collider and sprite.
		EndSub();

		return true;
	}

	// アルファの更新
	private void IncrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;
		// After 0.1667 s, alpha is 0.5, and it stays at 1 from about 0.33 s on.
		float alpha = ( m_elpasedTime / m_leftTime );
		if ( 1.0f < alpha ) { alpha = 1.0f;}

		SetAlpha( alpha, string.Empty );
	}

	// アルファの更新
	private void DecrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;
		// Fades from 1 to 0: after 0.25 s the ratio is 0.75, giving an alpha of 0.25, and the
		// clamp holds it at 0 once the duration has passed.
		float alpha = -( m_elpasedTime / m_leftTime );
		if ( alpha < -1.0f ) { alpha = -1.0f;}
		alpha ++;

		SetAlpha( alpha, string.Empty );
	}

	// アルファ値を一括で変更する
	public void SetAlpha( float i_alpha, string i_name )
	{
		// ウィンドウパネル内のラベル
		UILabel[] labels = ( m_window.GetComponentsInChildren<UILabel>() );
		foreach ( UILabel label in labels )
		{
			// Labels and sprites named i_name keep their alpha. An empty name exempts only objects
			// with an empty name.
			if ( label.name == i_name )
			{ continue; }
			label.alpha = i_alpha;
		}
		
		// ウィンドウパネル内のスプライト
		UISprite[] sprites = ( m_window.GetComponentsInChildren<UISprite>() );
		foreach ( UISprite sprite in sprites )
		{
			if ( sprite.name == i_name )
			{ continue; }
			sprite.alpha = i_alpha;
		}
	}

	// ボタンをコリジョン・見た目ともに変更する
	private void SetValidButton( UnityEngine.GameObject i_button, bool i_valid )
	{
		SetValidButtonCollision( i_button, i_valid );
		SetValidButtonVisible( i_button, i_valid );
	}

	// ボタンをコリジョン切り替え
	private void SetValidButtonCollision( UnityEngine.GameObject i_button, bool i_valid )
	{
		UnityEngine.BoxCollider collision = ( i_button.GetComponent("BoxCollider") as UnityEngine.BoxCollider );
		// A button without a BoxCollider is left unchanged.
		if ( collision != null ) { collision.enabled = i_valid; }
	}

	// ボタンの見た目切り替え
	private void SetValidButtonVisible( UnityEngine.GameObject i_button, bool i_valid )
	{
		// Only the first UISprite found on the button or its children is toggled.
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if ( sprite != null ) { sprite.enabled = i_valid; }
	}
	
	/// <summary>
	/// WebViewを初期化
	/// </summary>
	private void InitWebView()
	{
		// An existing agent under this object is reused; otherwise one is added here.
		m_web_view_obj = this.GetComponentInChildren<WebViewObjectAgent>();
		if( m_web_view_obj == null )
		{
			this.m_web_view_obj = ( this.gameObject.AddComponent< WebViewObjectAgent >() );
			if ( m_web_view_obj == null )
			{
				CustomDebug.Log( "[E] UIInfoSub : Failed to create WebViewObjectAgent." );
				return;
			}
			CustomDebug.Log( "[I] UIInfoSub : Create WebViewObjectAgent." );
		}
		
		
		this.m_web_view_obj.Initialize();
		this.m_web_view_obj.InitWebView();
		// The margins are set once, when the web view is initialized.
		this.m_web_view_obj.SetMarginsAdjustResolution( 152, 98, 152, 142 );	// 初期化時に調整
	}
	
	/// <summary>
	/// 指定したURLを表示
	/// </summary>
	/// <param name="i_url">URL</param>
	public void LoadWebViewURL( string i_url )
	{
		// Without an agent, the URL is ignored.
		if( this.m_web_view_obj == null )
		{ return; }
			
		this.m_web_view_obj.LoadURL( i_url );
	}

	/// <summary>
	/// Web View 表示切替
	/// </summary>
	private void SetWebViewVisiblity( bool i_visible )
	{
		if ( m_web_view_obj == null )
		{ return; }
		
		this.m_web_view_obj.SetVisibility( i_visible );
	}
}
