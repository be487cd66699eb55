/*
 * Drives a confirmation sub-window with in and out animations and a matching alpha fade.
 * Initialize runs once: it finds the panels, labels and three buttons under Shop_Sub_Panel,
 * registers each button with System/Scene under ClickButton, keeps the label texts as templates,
 * and hides everything. ClickButtonRelease shows Yes and No and starts the in-animations, after
 * which the caller polls IsEndInAnim each frame. ClickButtonYes and ClickButtonNo start the
 * out-animations, after which the caller polls IsEndOutAnim until it hides the window. Both fades
 * share m_elpasedTime, and each start resets it.
 */
using System;
using UnityEngine;

public class UIProfileConf : MonoBehaviour
{
	bool m_is_initialize = false;	// 初期化したかのフラグ

	// 背景とウィンドウ
	UISprite m_back;
	UIPanel m_window;

	// アニメーション
	Animation m_back_anim;
	Animation m_window_anim;

	// テキスト
	UILabel m_text;
	UIPanel m_artifact;
	UIPanel m_artifact_back;
	UILabel m_effect;
	UILabel m_time;
	string m_str_text = string.Empty;
	string m_str_time = string.Empty;

	// ボタン
	GameObject m_button_yes;
	GameObject m_button_no;
	GameObject m_button_ok;

	// その他
	float m_elpasedTime = 0.0f;
	/// <summary>
	/// Fade length in seconds: with 1/3, alpha reaches its end value a third of a second after the
	/// timer was reset.
	/// </summary>
	float m_leftTime = 1.0f / 3.0f;	// フェードにかかる時間

	#region Public Method

	/** @brief 初期化 */
    public void Initialize()
	{
		if (m_is_initialize) {
			return;
		}
		m_is_initialize = true;

		// Find script from hierarchy.
		m_back = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_window = GameObject.Find("Shop_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
		m_back_anim = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").animation;
		m_window_anim = GameObject.Find("Shop_Sub_Panel/window").animation;
		m_text = GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent("UILabel") as UILabel;
		m_artifact = GameObject.Find("Shop_Sub_Panel/window/Hihou").GetComponent("UIPanel") as UIPanel;
		m_artifact_back = GameObject.Find("Shop_Sub_Panel/window/Hihou/Hihou_back").GetComponent("UIPanel") as UIPanel;
		m_effect = GameObject.Find("Shop_Sub_Panel/window/Hihou/Label_Kouka").GetComponent("UILabel") as UILabel;
		m_time = GameObject.Find("Shop_Sub_Panel/window/Hihou/Label_Time").GetComponent("UILabel") as UILabel;

		// ボタン設定
		m_button_yes = GameObject.Find("Shop_Sub_Panel/window/Btn_Yes");
		m_button_no = GameObject.Find("Shop_Sub_Panel/window/Btn_No");
		m_button_ok = GameObject.Find("Shop_Sub_Panel/window/Btn_Ok");
		GameObject scene = GameObject.Find("System/Scene");
		UICommon.SetButtonMessage(m_button_yes, scene, "ClickButton");
		UICommon.SetButtonMessage(m_button_no, scene, "ClickButton");
		UICommon.SetButtonMessage(m_button_ok, scene, "ClickButton");

		// テキスト保存
		m_str_text = m_text.text;
		m_str_time = m_time.text;

		// 中身を削除しておく
		GameObject many = GameObject.Find("Shop_Sub_Panel/window/Many");
		many.SetActiveRecursively(false);

		// 透明化しておく
		SetAlpha(0.0f, string.Empty);

		EndSub();
	}


	// フェードイン
    /** @brief ボタンが離されたときの処理 */
    public void ClickButtonRelease()
    {
        // Yes and No become visible now, but their colliders stay off until IsEndInAnim sees both
        // in-animations finished.
        SetValidButtonVisible(m_button_yes, true);
        SetValidButtonVisible(m_button_no, true);
        SetValidButton(m_button_ok, false);

		StartSub();
    }

    /** @brief はいボタンが押されたときの処理 */
    public void ClickButtonYes()
    {
		// Resetting the shared timer makes the fade in IsEndOutAnim start from full alpha.
		m_elpasedTime = 0.0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
    }

    /** @brief いいえボタンが押されたときの処理 */
    public void ClickButtonNo()
    {
		m_elpasedTime = 0.0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
    }

	// アイテム効果サブ出現・退出
	private void StartSub()
	{
		m_elpasedTime = 0.0f;
		m_back.enabled = true;
		m_window.enabled = true;
		m_artifact.enabled = true;
		m_artifact_back.enabled = true;

		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
	}

	private void EndSub()
	{
		m_back.enabled = false;
		m_window.enabled = false;
		m_artifact.enabled = false;
		m_artifact_back.enabled = false;

		// ボタン設定
		SetValidButton(m_button_yes, false);
		SetValidButton(m_button_no, false);
		SetValidButton(m_button_ok, false);
	}
	//完了したかどうか取得可能に
	public bool IsEndInAnim(){
		//イン用アルファ演算.
		IncrementAlpha();

		// The fade above advances on every call, so this is polled once per frame; true comes only
		// after both in-animations have stopped.
		if(m_back_anim.IsPlaying("SubWin_bk_In_ani"))
		{	return false;	}

		if(m_window_anim.IsPlaying("SubWindow_In_ani"))
		{	return false;	}
		

		// ボタン設定
		SetValidButtonCollision(m_button_yes, true);
		SetValidButtonCollision(m_button_no, true);

		return true;
	}

	public bool IsEndOutAnim(){
		//アウト用アルファ演算.
		DecrementAlpha();			
		if(m_back_anim.IsPlaying("SubWin_bk_Out_ani"))
		{	return false;	}

		if(m_window_anim.IsPlaying("SubWindow_Out_ani"))
		{	return false;	}

		// Once the out-animations stop, EndSub disables the panels and hides and disables all
		// three buttons.
		EndSub();
		return true;
	}
	// アルファ増減
	private void IncrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;

		// Example: 0.1 s elapsed over 1/3 s gives 0.3; from 1/3 s on it is clamped to 1.
		float alpha = m_elpasedTime / m_leftTime;
		if(1.0 < alpha) {
			alpha = 1.0f;
		}

		SetAlpha(alpha, string.Empty);
	}

	private void DecrementAlpha()
	{
		m_elpasedTime += Time.deltaTime;

		// Maps elapsed time from 1 down to 0: 0.1 s gives -0.3, which the increment turns into
		// 0.7; past 1/3 s it clamps to -1 and ends at 0.
		float alpha = 0-(m_elpasedTime / m_leftTime);
		if(alpha < -1.0) {
			alpha = -1.0f;
		}
		alpha ++;

		SetAlpha(alpha, string.Empty);
	}

	public void SetAlpha(float i_alpha, string i_name)
	{
		// Every label and sprite under the window panel is set, except children whose name equals
		// i_name.
		UILabel[] labels = m_window.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels) {
			if(label.name == i_name) {
				continue;
			}
			label.alpha = i_alpha;
		}

		UISprite[] sprites = m_window.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites) {
			if(sprite.name == i_name) {
				continue;
			}
			sprite.alpha = i_alpha;
		}
	}

	public void SetText(string i_name)
	{
		m_text.text = m_str_text.Replace("item_name", i_name);
	}

	public void SetEffect(string i_str)
	{
		m_effect.text = i_str;
	}

	public void SetTime(int i_minute)
	{
		// Example: 135 minutes gives hour 2 and minute 15, written over the hour and minute
		// placeholders of the stored template.
		int hour = i_minute / 60;
		int minute = i_minute % 60;
		string str = m_str_time.Replace("hour", hour.ToString());
		m_time.text = str.Replace("minute", minute.ToString());
	}


	// ヘルパー
	private void SetValidButton(GameObject i_button, bool i_valid)
	{
		SetValidButtonCollision(i_button, i_valid);
		SetValidButtonVisible(i_button, i_valid);
	}

	private void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		// Buttons lacking a BoxCollider or a child UISprite are simply skipped by these helpers.
		BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
		if(collider != null) {
			collider.enabled = i_valid;
		}
	}

	private void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if(sprite != null) {
			sprite.enabled = i_valid;
		}
	}

	#endregion
}
