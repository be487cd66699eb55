/*
 * Two-page tutorial notice shown on the title screen. Initialize finds both page objects, hides
 * them and sets the current page to the first. StartSub shows the current page and fades the
 * window in, and UpdateSub drives the fade until DISP. The first Ok click swaps to the second page
 * without closing; the next click starts the fade-out, which ends with EndSub hiding the window
 * and disabling the button.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用のタイトルでの注意事項表示
/// </summary>
public class TutorialTitleWindow : TutorialWindowBase
{
	// メッセージ
	public enum eMess
	{
		// タイトル 
		TITLE_1 = 0,	// 1枚目
		TITLE_2 = 1,	// 2枚目

		MAX_TITLE_NUM,	// タイトルで表示するもの
		NO_MESSAGE,		// メッセージなし
	}

	private GameObject			m_button_ok = null;

	// ダイアログテキスト
	protected UIPanel			m_msg;

	// サウンドマネージャ
	private SoundManager		m_sound_manager = null;

	private GameObject[] m_mess_obj = null;
	/// <summary>
	/// This is the index into m_mess_obj of the page to show. It starts as NO_MESSAGE (3), outside
	/// the two-entry array, until Initialize sets TITLE_1.
	/// </summary>
	private int m_disp_message = (int)eMess.NO_MESSAGE;
	private string[] m_msg_text = new string[]
	{
		// タイトル
		"Tutorial_Title/TutorialT_Anchor/TutorialT_Panel/window/Msg/Msg_01",
		"Tutorial_Title/TutorialT_Anchor/TutorialT_Panel/window/Msg/Msg_02",
	};

	// <summary>
	// 初期化
	// </summary>
	public override void Initialize()
	{
		if (m_is_initialize == true)
		{
			return;
		}
		m_is_initialize = true;

		// UI
		m_back			= GameObject.Find("TutorialT_Panel" + "/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_back_anim		= GameObject.Find("TutorialT_Panel" + "/SubWindow_Back").animation;
		m_window		= GameObject.Find("TutorialT_Panel" + "/window").GetComponent("UIPanel") as UIPanel;
		m_window_anim	= GameObject.Find("TutorialT_Panel" + "/window").animation;

		// ButtonOk
		m_button_ok  = GameObject.Find("TutorialT_Panel" + "/window/Btn_Ok");
		m_msg		= GameObject.Find("TutorialT_Panel" + "/window/Msg").GetComponent("UIPanel") as UIPanel;

		GameObject.Find("TutorialT_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().target = GameObject.Find("TutorialSystem");
		GameObject.Find("TutorialT_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().functionName = "ClickButtonOkTutorialTitleWindow";

		// テキスト表示窓
		m_mess_obj = new GameObject[(int)eMess.MAX_TITLE_NUM];
		for (int i = 0; i < (int)eMess.MAX_TITLE_NUM; i++)
		{
			// The paths in m_msg_text line up with the eMess indices, TITLE_1 at 0 and TITLE_2 at
			// 1.
			m_mess_obj[i] = GameObject.Find(m_msg_text[i]);
			m_mess_obj[i].SetActiveRecursively(false);
		}

		UICommon.ButtonControl(m_button_ok, true);
		// EndSub leaves the window hidden, with the Ok button off until a fade-in completes.
		EndSub();

		// フォーカス
		m_disp_message = (int)eMess.TITLE_1;

		// サウンドマネージャ取得
		m_sound_manager = SoundManager.GetInstance();
		return;
	}

	// <summary>
	// Okボタンタッチコールバック
	// </summary>
	public void ClickButtonOkTutorialTitleWindow()
	{
		// 全ダイアログ表示中は操作不能
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// SE
		m_sound_manager.PlaySe(SoundManager.eSound.OK);

		// 次のメッセージがあるか
		if (m_disp_message == (int)eMess.TITLE_1)
		{
			// 今表示中のものを消して
			for (int i = 0; i < (int)eMess.MAX_TITLE_NUM; i++)
			{
				if (m_mess_obj[i] != null)
				{
					m_mess_obj[i].SetActiveRecursively(false);
				}
			}
			// 2枚目を出す
			m_disp_message = (int)eMess.TITLE_2;
			// After this swap m_disp_message stays TITLE_2, so a later StartSub opens on the
			// second page and one click closes it.
			if (m_mess_obj[m_disp_message] != null)
			{
				m_mess_obj[m_disp_message].SetActiveRecursively(true);
			}

			return;
		}

		// This point is reached only from the second page; the sound effect above plays on both
		// clicks.
		m_elpasedTime = 0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
		m_status = TutorialWindowBase.eStatus.FADEOUT;
	}

	// <summary>
	// 開始
	// </summary>
	public override void StartSub()
	{
		m_elpasedTime = 0f;

		// 表示・アニメイベント設定
		m_back.enabled = true;
		m_window.enabled = true;

		// サブウィンドウを開く
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
		m_status = TutorialWindowBase.eStatus.FADEIN;

		// There is no range check here, so Initialize must have set m_disp_message to a page index
		// before StartSub runs.
		if (m_mess_obj[m_disp_message] != null)
		{
			m_mess_obj[m_disp_message].SetActiveRecursively(true);
		}
		return;
	}

	/// <summary>
	/// 終了
	/// </summary>
	protected override void EndSub()
	{
		// 表示・アニメイベント設定
		m_back.enabled		= false;
		m_window.enabled	= false;

		SetValidButton(m_button_ok, false);
		return;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override TutorialWindowBase.eStatus UpdateSub()
	{
		switch (m_status)
		{
		case TutorialWindowBase.eStatus.FADEOUT:
			{
				if (DecrementAlpha2() == true)
				{
					m_elpasedTime = 0f;
					Vector3 i_pos = m_pos;
					i_pos.y = m_pos.y - 50.0f;
					m_status = TutorialWindowBase.eStatus.NONE;
					EndSub();
				}
				break;
			}
		case TutorialWindowBase.eStatus.FADEIN:
			{
				if (IncrementAlpha2() == true)
				{
					// The Ok button becomes clickable only after the fade-in finishes.
					SetValidButtonCollision(m_button_ok, true);
					SetValidButtonVisible(m_button_ok, true);
					m_status = TutorialWindowBase.eStatus.DISP;
				}
				break;
			}
		}
		return m_status;
	}
}
