/*
 * Runs a modal message window for the guild screens: Show picks a template from m_str_base by
 * EMsgId, fills its placeholders from values stored earlier through the Set methods, chooses
 * Yes/No, OK or no buttons and starts the open animations. IsEndInAnim, which advances the fade by
 * Time.deltaTime on each call, returns true once those animations end and enables the matching
 * colliders. Close, ClickButtonNo and ClickButtonOk start the close animations, and IsEndOutAnim
 * returns true once they end and the window is hidden. ClickButtonYes instead lets UpdateSub
 * cross-fade the contents to an OK-only state; m_elpasedTime is one timer shared by every fade.
 */
using UnityEngine;
using System;

public class UIGuildSub : MonoBehaviour 
{
	private bool m_is_initialize = false;
	/// <summary>
	/// FADEOUT is both the start state and the one ClickButtonYes sets, so UpdateSub begins by
	/// fading the contents out.
	/// </summary>
	private eStatus m_status = eStatus.FADEOUT;


	private UISprite m_back;
	private UIPanel m_window;
	private Animation m_back_anim;
	private Animation m_window_anim;

	private UILabel m_text;
	/// <summary>
	/// Text position saved by Initialize with y = 30; StartSub puts the label back there on every
	/// open.
	/// </summary>
	private Vector3 m_pos = Vector3.zero;
	private GameObject m_button_yes;
	private GameObject m_button_no;
	private GameObject m_button_ok;

	private string m_guild_name = string.Empty;
	private string m_member_name = string.Empty;
	private string m_applicant_name = string.Empty;
	private uint m_bomb_befor = 0u;
	private uint m_bomb_after = 0u;
	private uint m_greeted_num = 0u; //< 何人から応援してもらったか.
	private eErrorCode m_error_code;

	/// <summary>
	/// Button layout from the last Show; IsEndInAnim reads it to enable the matching colliders.
	/// </summary>
	private eSubWindowButton m_yn_mode = eSubWindowButton.OK;

	/* 文字表示中のパネルのフェードイン/フェードアウトにかける時間 */
	private float m_leftTime = 1.0f / 3.0f;

	/* メインウィンドウ←→サブウィンドウの切り替えにかける時間 */
	private float m_leftTime2 = 1.0f / 6.0f;
	private float m_elpasedTime = 0.0f;

	/// <summary>
	/// Message templates indexed by the numeric EMsgId value, so their order has to follow the
	/// enum.
	/// </summary>
	public string[] m_str_base;
	public enum eStatus
	{
		FADEOUT = 0,
		FADEIN,
		NUM,
	};

	public enum eSubWindowButton
	{
		NONE = 0,
		OK,
		YES_NO,
	};

	public enum EMsgId {
		/** ギルドを抜けるか否か.
		 */
		eLEAVE,
		/** ギルドに登録するか否か.
		 */
		eREQUEST,
		/** 応援するか否か.
		 */
		eGREET,
		/** 追放しますか.
		 */
		eEXPEL,
		/** ギルドはあなたの参加を許可した.
		 */
		eACCEPT,
		/** ギルドマネージャーがClientサイドの間違いにより、応募を拒否してしまいました。.
		 */
		eFAILURE,
		/** 行動に失敗しました。\r\nもう一度行動してください。.
		 */
		eERROR_RETRY,
		/** 通信に失敗しました。.
		 */
		eERROR_COMMON,
		/** 既に応援したかの表示.
		 */
		eERROR_GREET,
		/** ギルドに新メンバー加入のメッセージ.
		 */
		eJOIN,
		/** ギルドに応援された.
		 */
		eGREETED,
		/** ギルドに応援されたが対象がギルド員本人の時のメッセージ.
		 */
		eGREETED_ALONE,
		/** 応援回数が超えた場合.
		 */
		eGREET_MAX,
		/** メンテナンス中 */
		eMAINTENANCE,
	};


	public void Initialize()
	{
		// 二重初期化の防止
		if (m_is_initialize){ return; }
		m_is_initialize = true;


		// 最低限
		GameObject.Find("Shop_Sub_Panel/window/Many").SetActiveRecursively(false);
		GameObject.Find("Shop_Sub_Panel/window/Hihou").SetActiveRecursively(false);
		m_back = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window = GameObject.Find("Shop_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
		m_back_anim = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").animation;
		m_window_anim = GameObject.Find("Shop_Sub_Panel/window").animation;
		m_text = GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent("UILabel") as UILabel;
		// The label is moved to y = 30 before m_pos is captured, so that height is what StartSub
		// and UpdateSub restore.
		Vector3 w_pos = m_text.transform.localPosition;
		w_pos.y = 30f;
		m_text.transform.localPosition = w_pos;
		m_button_yes = GameObject.Find("Shop_Sub_Panel/window/Btn_Yes");
		m_button_no= GameObject.Find("Shop_Sub_Panel/window/Btn_No");
		m_button_ok = GameObject.Find("Shop_Sub_Panel/window/Btn_Ok");
		m_pos = m_text.transform.localPosition;

		// Starts fully transparent and hidden with all buttons off, so nothing shows until Show.
		SetAlpha(0f, string.Empty);
		EndSub();
	}



	// 呼出し
	public void Show(EMsgId i_txt_fmt, eSubWindowButton i_yn)
	{
		m_yn_mode = i_yn;
		// An id outside the template array leaves the previous text in the label but still opens
		// the window.
		if((0 <= (int)i_txt_fmt) && (m_str_base.Length > (int)i_txt_fmt)){
			string w_text = m_str_base[(int)i_txt_fmt];
			w_text = w_text.Replace("<guild_name>", m_guild_name);
			w_text = w_text.Replace("<member_name>", m_member_name);
			w_text = w_text.Replace("<applicant_name>", m_applicant_name);
			w_text = w_text.Replace("<bomb_befor>", m_bomb_befor.ToString());
			w_text = w_text.Replace("<bomb_after>", m_bomb_after.ToString());
			w_text = w_text.Replace("<greeted_num>", m_greeted_num.ToString());
			// The error code is inserted as its numeric enum value.
			w_text = w_text.Replace("<error_code>", ((int)m_error_code).ToString());

			m_text.text = w_text;
		}

		// Yes/No or OK
		if(m_yn_mode == eSubWindowButton.YES_NO){
			SetValidButtonVisible(m_button_yes, true);
			SetValidButtonVisible(m_button_no, true);
			SetValidButton(m_button_ok, false);
		} else if(m_yn_mode == eSubWindowButton.OK){
			SetValidButton(m_button_yes, false);
			SetValidButton(m_button_no, false);
			SetValidButtonVisible(m_button_ok, true);
		} else if(eSubWindowButton.NONE == m_yn_mode){
			SetValidButton(m_button_yes, false);
			SetValidButton(m_button_no, false);
			SetValidButtonVisible(m_button_ok, false);
		}

		StartSub();
	}
	public void Close()
	{
		// Colliders go off first so no further click is taken while the window closes.
		ButtonDisabled();
		m_elpasedTime = 0.0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
	}
	public void ClickButtonYes()
	{
		// Does not close the window; it restarts the timer and sets FADEOUT so following calls to
		// UpdateSub fade the contents out and back in with the OK button.
		m_elpasedTime = 0.0f;
		m_status = eStatus.FADEOUT;
	}
	public void ClickButtonNo()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
	}
	public void ClickButtonOk()
	{
		m_elpasedTime = 0.0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
	}

	private void StartSub()
	{
		m_elpasedTime = 0.0f;
		m_back.enabled = true;
		m_window.enabled = true;
		m_text.transform.localPosition = m_pos;
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
	}
	private void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;

		SetValidButton(m_button_yes, false);
		SetValidButton(m_button_no, false);
		SetValidButton(m_button_ok, false);
	}

	public bool IsEndInAnim()
	{
		// Also advances the contents fade, which reaches full opacity after m_leftTime, one third
		// of a second.
		IncrementAlpha();

		if(true == m_back_anim.IsPlaying("SubWin_bk_In_ani")){ return false; }
		if(true == m_window_anim.IsPlaying("SubWindow_In_ani")){ return false; }

		// In NONE mode no collider is enabled, so the window cannot be closed by a click.
		if(m_yn_mode == eSubWindowButton.YES_NO){
			SetValidButtonCollision(m_button_yes, true);
			SetValidButtonCollision(m_button_no, true);
		} else if(m_yn_mode == eSubWindowButton.OK){
			SetValidButtonCollision(m_button_ok, true);
		}
		return true;
	}
	public bool IsEndOutAnim()
	{
		DecrementAlpha();

		if(true == m_back_anim.IsPlaying("SubWin_bk_Out_ani")){ return false; }
		if(true == m_window_anim.IsPlaying("SubWindow_Out_ani")){ return false; }

		EndSub();
		return true;
	}

	//---------------------------------------------------------------------
	// α値操作
	private void IncrementAlpha(){
		m_elpasedTime += Time.deltaTime;
		float w_alpha = m_elpasedTime / m_leftTime;
		if(1.0f < w_alpha){ w_alpha = 1.0f; }
		SetAlpha(w_alpha, string.Empty);
	}
	private void DecrementAlpha(){
		m_elpasedTime += Time.deltaTime;
		// Computes 1 - t / m_leftTime, clamped at 0; after 0.1 s that is 1 - 0.3 = 0.7.
		float w_alpha = -(m_elpasedTime / m_leftTime);
		if(-1.0f > w_alpha){ w_alpha = -1.0f; }
		w_alpha ++;
		SetAlpha(w_alpha, string.Empty);
	}
	private bool IncrementAlpha2(){
		m_elpasedTime += Time.deltaTime;
		// Reports true on the first call where the ratio passes 1, e.g. after 0.2 s with
		// m_leftTime2 of 1/6 the ratio is 1.2, clamped to 1.
		float w_alpha = m_elpasedTime / m_leftTime2;
		bool w_over = false;
		if(1.0f < w_alpha){
			w_alpha = 1.0f;
			w_over = true;
		}
		SetAlpha(w_alpha, "SubWindow");
		return w_over;
	}
	private bool DecrementAlpha2(){
		m_elpasedTime += Time.deltaTime;
		float w_alpha = -(m_elpasedTime / m_leftTime2);
		bool w_over = false;
		if(-1.0f > w_alpha){
			w_alpha = -1.0f;
			w_over = true;
		}
		w_alpha ++;
		SetAlpha(w_alpha, "SubWindow");
		return w_over;
	}
	public void SetAlpha(float i_alpha, string i_name)
	{
		// Applies the same alpha to every label and sprite under the window, skipping any whose
		// name equals i_name; the faster fades pass "SubWindow" so that one keeps its alpha.
		UILabel[] w_ui_lbls = m_window.GetComponentsInChildren<UILabel>();
		foreach(UILabel w_ui_lbl in w_ui_lbls){
			if(w_ui_lbl.name == i_name){continue;}
			w_ui_lbl.alpha = i_alpha;
		}
		UISprite[] w_ui_spr = m_window.GetComponentsInChildren<UISprite>();
		foreach(UISprite w_ui_sp in w_ui_spr){
			if(w_ui_sp.name == i_name){continue;}
			w_ui_sp.alpha = i_alpha;
		}
	}
	//---------------------------------------------------------------------
	// ボタン操作
	private void SetValidButton(GameObject i_button, bool i_valid)
	{
		SetValidButtonCollision(i_button, i_valid);
		SetValidButtonVisible(i_button, i_valid);
	}
	private void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		// A button without a collider, or without a sprite below, is left as it is.
		BoxCollider w_box = i_button.GetComponent("BoxCollider") as BoxCollider;
		if(null != w_box){
			w_box.enabled = i_valid;
		}
	}
	private void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		UISprite w_sp = i_button.GetComponentInChildren<UISprite>();
		if(null != w_sp){
			w_sp.enabled = i_valid;
		}
	}

	//---------------------------------------------------------------------
	// 文字操作
	public void SetGuildName(string i_str)
	{
		m_guild_name = i_str;
	}

	public void SetMemeberName(string i_str)
	{
		m_member_name = i_str;
	}

	public void SetApplicantName( string i_str ){
		m_applicant_name = i_str;
	}

	public void SetBombBefor( uint i_num){
		m_bomb_befor = i_num;
	}

	public void SetBombAfter( uint i_num){
		m_bomb_after = i_num;
	}
    
    public void SetGreetedNum(uint i_num) {
        m_greeted_num = i_num;
    }
	//---------------------------------------------------------------------
	public void SetErrorCode(eErrorCode i_code)
	{
		m_error_code = i_code;
	}

	//---------------------------------------------------------------------
	// サブシーン更新
	public bool UpdateSub()
	{
		// Fades the contents out over m_leftTime2, then moves the text back to y = 30, hides Yes
		// and No, shows OK and switches to FADEIN; once the fade-in completes the OK collider is
		// enabled and true is returned.
		if(m_status == eStatus.FADEOUT)
		{
			if(DecrementAlpha2() == true)
			{
				m_elpasedTime = 0.0f;
				Vector3 w_pos = m_pos;
				w_pos.y = 30f;
				m_text.transform.localPosition = w_pos;
				SetValidButton(m_button_yes, false);
				SetValidButton(m_button_no, false);
				SetValidButtonVisible(m_button_ok, true);
				m_status = eStatus.FADEIN;
			}
		}
		else if(m_status == eStatus.FADEIN)
		{
			if(IncrementAlpha2() == true)
			{
				SetValidButtonCollision(m_button_ok, true);
				return true;
			}
		}

		return false;
	}

	public void ButtonDisabled()
	{
		// Turns off only the colliders; the button sprites stay as they are.
		SetValidButtonCollision(m_button_yes, false);
		SetValidButtonCollision(m_button_no, false);
		SetValidButtonCollision(m_button_ok, false);
	}
}
