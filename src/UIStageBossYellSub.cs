/*
 * Runs the yell result sub-window. Initialize finds the panel, back sprite, text label and OK
 * button, hides the unused window parts and closes the window. StartSub shows the window and
 * starts the in-animations from full transparency. IsEndInAnim, called repeatedly, fades the
 * window in, and IsEndOutAnim fades it out after ClickButtonOk and closes it once both
 * out-animations stop. The Set...Text methods fill the label by replacing placeholder words in
 * public message templates.
 */
using UnityEngine;
using System;

public class UIStageBossYellSub : MonoBehaviour {
	
	private	bool			m_is_initialize			= false;
	
	private UISprite		m_back					= null;
	private UIPanel			m_window				= null;
	private Animation		m_back_anim				= null;
	private Animation		m_window_anim			= null;
	private UILabel			m_text					= null;
	private GameObject		m_button_ok				= null;
	
	/// <summary>
	/// Shared timer for every fade; StartSub and ClickButtonOk reset it so that each fade starts
	/// from 0.
	/// </summary>
	private float			m_elpasedTime			= 0f;
	
	private Vector3			m_pos					= Vector3.zero;
	/// <summary>
	/// Fade lengths in seconds: about a third of a second for the main fades and a sixth for the
	/// SubWindow-skipping pair.
	/// </summary>
	private float			m_leftTime				= 0.33333334f;
	private float			m_leftTime2				= 0.16666667f;
	
	/// <summary>
	/// Message templates; the words charge1, charge2 and user_name in them are replaced by the
	/// arguments of the Set...Text methods.
	/// </summary>
	public string			m_success_msg			= string.Empty;
	public string			m_success_no_charge_msg	= string.Empty;
	public string			m_failed_msg			= string.Empty;
	
	public void Initialize()
	{
		if( true == m_is_initialize ) {
			return;	
		}
		m_is_initialize 	= true;
		
		m_back				= GameObject.Find("Shop_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window			= GameObject.Find("Shop_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
		
		m_back_anim			= GameObject.Find("Shop_Sub_Panel/SubWindow_Back").animation;
		m_window_anim		= GameObject.Find("Shop_Sub_Panel/window").animation;
		
		// アンカー修正措置
		GameObject anchor	= GameObject.Find("Shop_Sub_Anchor");
		if( anchor != null ) {
			UIAnchor	uianchor	= anchor.GetComponent<UIAnchor>();
			// Only a missing camera is filled in; an anchor that already has one is left alone.
			if( uianchor  != null && uianchor.uiCamera == null ) {
				GameObject	camera	= GameObject.Find("2D_Camera");
				if( camera != null ) {
					uianchor.uiCamera	= camera.GetComponent<Camera>();
				}
			}
		}
		
		m_text		= GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent("UILabel") as UILabel;
		
		
		GameObject	target	= null;
		
		// These window parts are hidden so that only the text and the OK button are used.
		target		= GameObject.Find("Shop_Sub_Panel/window/Many");
		if( target != null ) {
			target.SetActiveRecursively(false);	
		}
		
		target		= GameObject.Find("Shop_Sub_Panel/window/Btn_Yes");
		if( target != null ) {
			target.SetActiveRecursively(false);	
		}
		
		target		= GameObject.Find("Shop_Sub_Panel/window/Btn_No");
		if( target != null ) {
			target.SetActiveRecursively(false);	
		}
		
		target		= GameObject.Find("Shop_Sub_Panel/window/Hihou");
		if( target != null ) {
			target.SetActiveRecursively(false);	
		}
		
		m_button_ok		= GameObject.Find("Shop_Sub_Panel/window/Btn_Ok");
		if( m_button_ok != null ) {
			UIButtonMessage button	= m_button_ok.GetComponent("UIButtonMessage") as UIButtonMessage;
			if( button != null ) {
				
				// OK clicks go to the Scene object when the button has no target or targets
				// itself.
				if( button.target == null ||
					button.target == m_button_ok )		// okは扱いがおかしいので補完
				{	
					GameObject	obj	= GameObject.Find("Scene");
					button.target	= obj;
				}
			}
		}
		
		m_pos		= m_text.transform.localPosition;
		// The text keeps its original x and z but uses y 30, and StartSub moves it back there each
		// time.
		m_pos.y		= 30f;
		
		// The window starts closed, with the OK button's collider and sprite off.
		EndSub();
	}
	

	// ボタンクリック
	public void ClickButtonOk()
	{
		// 刈込み
		m_elpasedTime	= 0f;
		// Starts the out-animations and resets the timer that IsEndOutAnim's fade uses; the button
		// is turned off only when IsEndOutAnim calls EndSub.
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
	}

	// 刈込み開始
	public void StartSub()
	{
		m_elpasedTime	= 0f;
		
		m_back.enabled				= true;
		m_window.enabled			= true;
		
		m_text.transform.localPosition = m_pos;
		
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
		
		// Only the OK sprite is shown here; EndSub turned its collider off, so
		// SetValidOkButtonCollision(true) is needed before it can be clicked.
		SetValidButtonVisible(m_button_ok,	true);
		
		// All labels and sprites start fully transparent so that IsEndInAnim can fade them in.
		SetAlpha(0f, string.Empty);
	}
	
	
	// サブ画面終了
	public void EndSub()
	{
		m_back.enabled			= false;
		m_window.enabled		= false;
	
		SetValidButton(m_button_ok, false);
	}
	
	// アニメの終了の検知
	public bool IsEndInAnim()
	{
		// Each call advances the fade by Time.deltaTime, so alpha only rises while this keeps
		// being called.
		IncrementAlpha();
		
		if( true == m_back_anim.IsPlaying("SubWin_bk_In_ani") ) {
			return	false;	
		}
		
		if( true == m_window_anim.IsPlaying("SubWindow_In_ani") ) {
			return	false;	
		}
		
		return	true;
	}
	
	public bool IsEndOutAnim()
	{
		DecrementAlpha();
		
		if( true == m_back_anim.IsPlaying("SubWin_bk_Out_ani") ) {
			return	false;	
		}
		
		if( true == m_window_anim.IsPlaying("SubWindow_Out_ani") ) {
			return	false;	
		}
		
		EndSub();
		
		return	true;
	}
	
	

	
	// アルファ値を操作
	private void IncrementAlpha()
	{
		m_elpasedTime			+= Time.deltaTime;
		// Example: 0.1 s elapsed gives alpha 0.1 / 0.333, about 0.3; from 0.333 s on it stays at
		// 1.
		float	work			= m_elpasedTime / m_leftTime;
		if( 1f < work ) {
			work = 1f;
		}
		
		SetAlpha(work, string.Empty);
	}
	
	private void DecrementAlpha()
	{
		m_elpasedTime			+= Time.deltaTime;
		// Example: 0.1 s elapsed gives -0.3, plus 1 is alpha 0.7; after 0.333 s the value clamps
		// at -1 and the alpha ends at 0.
		float	work			= -(m_elpasedTime / m_leftTime);
		if( work < -1f ) {
			work = -1f;
		}
		work					+= 1f;
		SetAlpha(work, string.Empty);
	}
	
	/// <summary>
	/// Same fade as IncrementAlpha but over the shorter time; it leaves children named SubWindow
	/// unchanged and returns true once the fade is complete.
	/// </summary>
	private bool IncrementAlpha2()
	{
		m_elpasedTime			+= Time.deltaTime;
		float	work			= m_elpasedTime / m_leftTime2;
		bool	ret				= false;
		
		if( 1f < work ) {
			work = 1f;
			ret = true;
		}

		SetAlpha(work, "SubWindow");
		
		return ret;
	}
	
	private bool DecrementAlpha2()
	{
		m_elpasedTime			+= Time.deltaTime;
		float	work			= -(m_elpasedTime / m_leftTime2);
		bool	ret				= false;
		
		if( work < -1f ) {
			work = -1f;
			ret = true;
		}
		work					+= 1f;
		SetAlpha(work, "SubWindow");
		
		return ret;
	}
	
	public void SetAlpha(float i_alpha, string i_name)
	{	
		// ラベル
		UILabel[]	labels		= m_window.GetComponentsInChildren<UILabel>();
		foreach( UILabel label in labels ) {
			// Children whose name equals i_name keep their current alpha.
			if( label.name == i_name) {
				continue;	
			}
			label.alpha	= i_alpha;
		}
		
		// スプライト
		UISprite[] sprites	= m_window.GetComponentsInChildren<UISprite>();
		foreach( UISprite sprite in sprites ) {
			if( sprite.name == i_name) {
				continue;	
			}
			sprite.alpha = i_alpha;
		}
	}
	
	
	// ボタンの有効化
	private void SetValidButton(GameObject i_button, bool i_valid)
	{	
		// コリジョン
		SetValidButtonCollision(i_button, i_valid);
		
		// 色
		SetValidButtonVisible(i_button, i_valid);
		
	}
	
	// ボタンのコリジョン
	private void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{	
		// ボックスコリジョン
		UnityEngine.BoxCollider collision	= i_button.GetComponent("BoxCollider") as UnityEngine.BoxCollider;
		if( collision != null ) {
			collision.enabled	= i_valid;
		}
	}
	
	// ボタンの色
	private void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		// Only the first UISprite found on the button or its children is toggled.
		UISprite	sprite	= i_button.GetComponentInChildren<UISprite>();
		if( sprite != null ) {
			sprite.enabled	= i_valid;
		}
	}
	
	
	// テキストを書き換え
	void ChangeText(string i_base, string i_name)
	{
		// "item_name"を置換
		m_text.text		= i_base.Replace("item_name", i_name);
	}
	
	// Okボタンの有効と無効
	public void SetValidOkButtonVisible(bool i_visible)
	{
		SetValidButtonVisible(m_button_ok, i_visible);
	}
	
	// Okボタンの有効と無効
	public void SetValidOkButtonCollision(bool i_valid)
	{
		SetValidButtonCollision(m_button_ok, i_valid);
	}
	
	
	/////////////////////////////////////////////////////////////////
	//// テキスト設定
	
	public void SetSuccessText(string i_target_name, uint i_before_charge, uint i_after_charge)
	{
		// Example: the template "user_name charge1 to charge2" with name A, 10 and 25 becomes "A
		// 10 to 25"; user_name is replaced last, so the inserted name is never scanned for the
		// charge placeholders.
		string	work1	= m_success_msg.Replace("charge1", i_before_charge.ToString());
		string	work2	= work1.Replace("charge2", i_after_charge.ToString());
		string	work3	= work2.Replace("user_name", i_target_name);
		m_text.text		= work3;
	}

	public void SetSuccessNoChargeText(string i_target_name)
	{
		m_text.text		= m_success_no_charge_msg.Replace("user_name", i_target_name);
	}
	
	public void SetFailedText(string i_target_name)
	{
		m_text.text		= m_failed_msg.Replace("user_name", i_target_name);
	}
}
