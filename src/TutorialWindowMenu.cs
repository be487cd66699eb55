/*
 * Menu-screen tutorial dialog that shows one of many message objects. SetMessage picks the
 * message. StartSub hides them all, activates the chosen one, resets the window to transparent and
 * begins the fade-in, which repeated UpdateSub calls finish before enabling Ok. The Ok click
 * re-enables button collision on the UIEquip component found under System/Scene when one exists,
 * plays a sound and starts the fade-out, which ends with EndSub hiding the panels and disabling
 * Ok.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用のサブウインドウ
/// 複数場所から呼び出される共通サブウインドウ
/// </summary>
public class TutorialWindowMenu : TutorialWindowBase
{
	public enum eMess
	{
		// メニュー 
		MENU_DAILY = 0,	// デイリー
		MENU_GAMEMONEY,	// G到着
		MENU_GAMEMONEY_NOT_ENOUGH1,	// G足りない
		MENU_GAMEMONEY_NOT_ENOUGH2,	// ステータス
		MENU_QTS0,		// RM不足
		MENU_QTS1,		// クエスト
		MENU_QTS2,		// 森
		MENU_QTS3,		// マップ破壊
		MENU_EQUIP1,	// 装備
		MENU_EQUIP2,	// 装備

		MENU_FEVER,		// ATKBガチャ
		MENU_GUILD,		// ギルド
		MENU_INFO,		// お知らせ
		MENU_RAIDBOSS,	// メニューレイドボス
		MENU_PLOFILE,	// プロフィール
		MENU_RANKING,	// ランキング
		MENU_SHOP,		// ショップ
		MENU_STAGE,		// ステージ
		MENU_TREASURE1,	// 宝箱
		MENU_TREASURE2,	// 鍵

		MENU_YELL,		// 叫び

		MAX_MESS_NUM,	// 全画面共通で表示されるものの数
		NO_MESSAGE,		// メッセージなし
	}

	// UIPanel
	UIEquip				m_UIEquip = null;

	// ボタン
	private GameObject			m_button_ok = null;

	// ダイアログテキスト
	protected UIPanel			m_msg;

	// サウンドマネージャ
	private SoundManager		m_sound_manager = null;

	private GameObject[] m_mess_obj = null;
	/// <summary>
	/// The default NO_MESSAGE is 22, past MAX_MESS_NUM (21), so nothing is shown until SetMessage
	/// picks an index below 21.
	/// </summary>
	private int m_disp_message = (int)eMess.NO_MESSAGE;
	/// <summary>
	/// Names are looked up by index and must follow eMess order, MENU_DAILY at 0 through MENU_YELL
	/// at 20.
	/// </summary>
	private string[] m_msg_text = new string[]
	{

		// メニュー
		"Msg_Daily",	//デイリー
		"Msg_GameMoneyPlus",//G到着
		"Msg_GameMoneyNotEnough1",//G不足
		"Msg_GameMoneyNotEnough2",//ステータス
		"Msg_QTS0",//RM
		"Msg_QTS1",//クエスト
		"Msg_QTS2",//森
		"Msg_QTS3",//マップ
		"Msg_Equip1",//装備
		"Msg_Equip2",//装備

		"Msg_Fever",//ガチャ
		"Msg_Guild",//ギルド
		"Msg_Info",//お知らせ
		"Msg_MenuRaidBoss",
		"Msg_Plofile",//プロフィール
		"Msg_Ranking",//ランキング
		"Msg_Shop",//ショップ
		"Msg_Stage",//ステージ
		"Msg_Tresure1",//宝箱
		"Msg_Tresure2",//鍵

		"Msg_Yell",//叫び
	};

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{
		if (m_is_initialize == true)
		{
			return;
		}
		m_is_initialize = true;


		// UIPanel
		m_UIEquip = GameObject.Find("System/Scene").GetComponent<UIEquip>();

		// UIコンポーネント
		m_back			= GameObject.Find("TutorialM_Panel" + "/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_back_anim		= GameObject.Find("TutorialM_Panel" + "/SubWindow_Back").animation;
		m_window		= GameObject.Find("TutorialM_Panel" + "/window").GetComponent("UIPanel") as UIPanel;
		m_window_anim	= GameObject.Find("TutorialM_Panel" + "/window").animation;

		// ButtonOk
		m_button_ok		= GameObject.Find("TutorialM_Panel" + "/window/Btn_Ok");
		m_msg			= GameObject.Find("TutorialM_Panel" + "/window/Msg").GetComponent("UIPanel") as UIPanel;

		GameObject.Find("TutorialM_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().target = GameObject.Find("TutorialSystem");
		// The click handler is called by name on TutorialSystem, so this string must match
		// ClickButtonOkTutorialWindowMenu.
		GameObject.Find("TutorialM_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().functionName = "ClickButtonOkTutorialWindowMenu";

		m_mess_obj = new GameObject[(int)eMess.MAX_MESS_NUM];
		for (int i = 0; i < (int)eMess.MAX_MESS_NUM; i++)
		{
			m_mess_obj[i] = GameObject.Find(m_msg_text[i]);
			m_mess_obj[i].SetActiveRecursively(false);
		}

		UICommon.ButtonControl(m_button_ok, true);

		EndSub();

		// サウンドマネージャ取得
		m_sound_manager = SoundManager.GetInstance();
	}

	/// <summary>
	/// メッセージ設定
	/// </summary>
	public void SetMessage(eMess i_mess)
	{
		// The value is only stored; the shown message changes at the next StartSub.
		m_disp_message = (int)i_mess;
	}

	/// <summary>
	/// Okボタンタッチコールバック
	/// </summary>
	public void ClickButtonOkTutorialWindowMenu()
	{
		// 全ダイアログ表示中は操作不能
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
		}

		// 装備画面なら解除
		if (m_UIEquip)
		{
			// m_UIEquip is null when System/Scene has no UIEquip component, and the Unity object
			// check then skips this step.
			m_UIEquip.SetButtonCollision(true);
		}

		m_elpasedTime = 0f;
		m_back_anim.Play("SubWin_bk_Out_ani");
		m_window_anim.Play("SubWindow_Out_ani");
		m_status = TutorialWindowBase.eStatus.FADEOUT;

		// SE
		m_sound_manager.PlaySe(SoundManager.eSound.OK);
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override void StartSub()
	{
		m_elpasedTime = 0f;

		// 表示・アニメイベント設定
		m_back.enabled		= true;
		m_window.enabled	= true;
		m_msg.enabled		= true;

		// The back sprite and the contents start at alpha 0 so the fade-in begins from
		// transparent.
		m_back.alpha		= 0.0f;
		SetAlpha(0.0f, "SubWindow");

		// メッセージが複数あるときは全て非表示にしてから処理する
		for (int i = 0; i < (int)eMess.MAX_MESS_NUM; i++)
		{
			if (m_mess_obj[i] != null)
			{
				m_mess_obj[i].SetActiveRecursively(false);
			}
		}
		// Out-of-range values such as NO_MESSAGE skip activation, which leaves all messages
		// hidden.
		if (m_disp_message < (int)eMess.MAX_MESS_NUM && m_mess_obj[m_disp_message] != null)
		{
			m_mess_obj[m_disp_message].SetActiveRecursively(true);
		}

		// サブウィンドウを開く
		m_back_anim.Play("SubWin_bk_In_ani");
		m_window_anim.Play("SubWindow_In_ani");
		m_status = TutorialWindowBase.eStatus.FADEIN;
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
		m_msg.enabled		= false;

		// The Ok button stays off while the window is hidden and is re-enabled only when a fade-in
		// completes.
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
					// The fade-out is done here, and the status is already NONE before EndSub
					// hides the panels.
					EndSub();
				}
				break;
			}
		case TutorialWindowBase.eStatus.FADEIN:
			{
				if (IncrementAlpha2() == true)
				{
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
