/*
 * Reward dialog for the tutorial. SetMoney, SetMoneyRM, SetItemName and SetItemNum fill the labels
 * and raise flags; StartSub2 then shows the panels those flags select, writes the message looked
 * up in PresentTypeDataManager and starts the fade-in. Repeated UpdateSub calls finish the fade-in
 * and enable the Ok button. The Ok click starts the fade-out, and when it completes EndSub hides
 * everything and clears the flags. Initialize must run first, since the other methods use the
 * references it finds.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用のサブウインドウ
/// 複数場所から呼び出される共通サブウインドウ
/// </summary>
public class TutorialSubWindow : TutorialWindowBase
{
	// 種別
	public enum eKind
	{
		ITEM = 0,	// アイテム
		MANY = 1,	// お金
		BOTH = 1,	// 両方

		KIND_NUM,	// 種別の数
	}

	// UIPanel
	private UILabel				m_text;

	private UILabel				m_text1;
	private UILabel				m_text2;
	private UILabel				m_gm_num;

	// アイテム
	private UIPanel				m_item;
	private UIPanel				m_many;
	private UIPanel				m_item_back;
	private UIPanel				m_many_back;
	private UISprite				m_many_sprite;

	/// <summary>
	/// These flags are set by the setters and cleared by EndSub, so they must be set again before
	/// each StartSub2.
	/// </summary>
	private bool				m_use_item;
	private bool				m_use_money;
	private bool				m_use_money_rm;
	private GameObject			m_button_ok = null;

	// サウンドマネージャ
	private SoundManager		m_sound_manager = null;

	private PresentTypeDataManager			m_present_type_manager				= null;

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

		// UIPanel
		m_back			= GameObject.Find("Tutorial_Sub_Panel" + "/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_back_anim		= GameObject.Find("Tutorial_Sub_Panel" + "/SubWindow_Back").animation;
		m_window		= GameObject.Find("Tutorial_Sub_Panel" + "/window").GetComponent("UIPanel") as UIPanel;
		m_window_anim	= GameObject.Find("Tutorial_Sub_Panel" + "/window").animation;
		m_text			= GameObject.Find("Tutorial_Sub_Panel" + "/window/Label_Text").GetComponent("UILabel") as UILabel;

		m_item			= GameObject.Find("Tutorial_Sub_Panel" + "/window/Item").GetComponent("UIPanel") as UIPanel;
		m_item_back		= GameObject.Find("Tutorial_Sub_Panel" + "/window/Item/Item_back").GetComponent("UIPanel") as UIPanel;
		m_text1			= GameObject.Find("Tutorial_Sub_Panel" + "/window/Item/Label_Item").GetComponent("UILabel") as UILabel;
		m_text2			= GameObject.Find("Tutorial_Sub_Panel" + "/window/Item/Label_Num").GetComponent("UILabel") as UILabel;
		m_many			= GameObject.Find("Tutorial_Sub_Panel" + "/window/Many").GetComponent("UIPanel") as UIPanel;
		m_many_back		= GameObject.Find("Tutorial_Sub_Panel" + "/window/Many/GM_back").GetComponent("UIPanel") as UIPanel;
		m_gm_num		= GameObject.Find("Tutorial_Sub_Panel" + "/window/Many/Label_Num").GetComponent("UILabel") as UILabel;
		m_many_sprite	= GameObject.Find("Tutorial_Sub_Panel" + "/window/Many/GM_back/GMplate2").GetComponent("UISprite") as UISprite;

		// ButtonOk
		m_button_ok = GameObject.Find("Tutorial_Sub_Panel" + "/window/Btn_Ok");
		// UIButtonMessage calls the handler by this name on the TutorialSystem object, so renaming
		// ClickButtonOkTutorialSubWindow breaks the button.
		GameObject.Find("Tutorial_Sub_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().target = GameObject.Find("TutorialSystem");
		GameObject.Find("Tutorial_Sub_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().functionName = "ClickButtonOkTutorialSubWindow";

		// 位置取得しておく
		m_pos = m_text.transform.localPosition;

		m_use_item			= false;
		m_use_money			= false;
		m_use_money_rm		= false;

		// サウンドマネージャ取得
		m_sound_manager = SoundManager.GetInstance();

		m_present_type_manager = PresentTypeDataManager.GetInstance();
		// Present type data is loaded here so StartSub2 can look up its message by type.
		m_present_type_manager.LoadPresentTypeData();

		// Initialization ends with the window hidden, its Ok button off and the flags cleared.
		EndSub();
	}

	// <summary>
	// Okボタンタッチコールバック
	// </summary>
	protected void ClickButtonOkTutorialSubWindow()
	{
		// 全ダイアログ表示中は操作不能
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// Fade-out timing restarts from zero, and the out animations play alongside the alpha fade
		// that UpdateSub drives.
		m_elpasedTime = 0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
		m_status = TutorialWindowBase.eStatus.FADEOUT;

		// SE
		m_sound_manager.PlaySe(SoundManager.eSound.OK);
	}

	// <summary>
	// プレゼントBOXチュートリアル用
	// 報酬受け取り時の演出
	// </summary>
	public void StartSub2(string i_type)
	{
		m_elpasedTime = 0f;

		// 表示・アニメイベント設定
		m_back.enabled = true;
		m_window.enabled = true;

		// Every content panel is hidden first, so only the ones flagged since the last EndSub are
		// shown.
		m_item.enabled = false;
		m_item_back.enabled = false;
		m_many.enabled = false;
		m_many_back.enabled = false;

		if (m_use_item == true)
		{
			m_item.enabled = true;
			m_item_back.enabled = true;
		}

		if (m_use_money == true)
		{
			m_many.enabled = true;
			m_many_back.enabled = true;
			m_many_sprite.spriteName = "Maney_base_GM";
		}

		// Money and RM share one panel and one count label; if both flags are set, this later
		// check leaves the RM sprite in place.
		if (m_use_money_rm == true)
		{
			m_many.enabled = true;
			m_many_back.enabled = true;
			m_many_sprite.spriteName = "Maney_base_RM";
		}

		// 初期位置に戻す
		m_text.transform.localPosition = m_pos;

		// サブウィンドウを開く
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
		m_status = TutorialWindowBase.eStatus.FADEIN;

		// The entity found for i_type supplies two message lines, which are joined with a newline
		// into the main label.
		PresentTypeDataBase entity = m_present_type_manager.GetPresentTypeDataEntity(i_type);
		m_text.text = entity.m_message_1st + "\n" + entity.m_message_2nd;

		return;
	}

	// <summary>
	// 終了
	// </summary>
	protected override void EndSub()
	{
		// 表示・アニメイベント設定
		m_back.enabled = false;
		m_window.enabled = false;

		m_item.enabled = false;
		m_many.enabled = false;
		m_item_back.enabled = false;
		m_many_back.enabled = false;

		// The button's collider and sprite stay off until the next fade-in completes.
		SetValidButton(m_button_ok, false);

		// 立ち絵・テキスト表示フラグを落とす
		m_use_item			= false;
		m_use_money			= false;
		m_use_money_rm		= false;
		return;
	}

	// <summary>
	// お金設定
	// </summary>
	public void SetMoney (int i_num)
	{
		m_use_money = true;
		m_gm_num.text = i_num.ToString();
	}
	/// <summary>
	/// This setter shares m_gm_num with SetMoney, so whichever runs last sets the shown number.
	/// </summary>
	public void SetMoneyRM(int i_num)
	{
		m_use_money_rm = true;
		m_gm_num.text = i_num.ToString();
	}

	public void SetItemName(string i_name)
	{
		m_use_item = true;
		m_text1.text = i_name;
	}

	/// <summary>
	/// No flag is set here, so the count shows only when SetItemName has also been called.
	/// </summary>
	public void SetItemNum (int i_num)
	{
		m_text2.text = "× " + i_num.ToString();
	}

	// <summary>
	// 更新
	// </summary>
	public override TutorialWindowBase.eStatus UpdateSub()
	{
		switch(m_status)
		{
		case TutorialWindowBase.eStatus.FADEOUT : 
			if (DecrementAlpha2() == true)
			{
				m_elpasedTime = 0f;

				// 表示・アニメイベント設定
				m_many.enabled = false;
				m_item.enabled = false;
				m_many_back.enabled = false;
				m_item_back.enabled = false;

				// After the fade-out the text label is parked 50 units below its start, so y 20
				// becomes -30; StartSub2 moves it back to m_pos.
				Vector3 i_pos = m_pos;
				i_pos.y = m_pos.y - 50.0f;
				m_text.transform.localPosition = i_pos;

				m_status = TutorialWindowBase.eStatus.NONE;
				EndSub();
			}
			break;
		case TutorialWindowBase.eStatus.FADEIN: 
				if (IncrementAlpha2() == true)
				{
					// The Ok button becomes clickable only once the window has fully faded in.
					SetValidButtonCollision(m_button_ok, true);
					SetValidButtonVisible(m_button_ok, true);
					m_status = TutorialWindowBase.eStatus.DISP;
				}
				break;
		}
		return m_status;
	}
}
