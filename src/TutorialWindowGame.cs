/*
 * In-game tutorial dialog that shows one of several message objects. A caller picks the message
 * with SetMessage. StartSub hides all message objects, activates the chosen one, resets the window
 * to transparent and starts the fade-in; repeated UpdateSub calls finish the fade and enable the
 * Ok button. The Ok click plays a sound and starts the fade-out, after which EndSub hides the
 * panels and disables the button.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用のサブウインドウ
/// 複数場所から呼び出される共通サブウインドウ
/// </summary>
public class TutorialWindowGame : TutorialWindowBase
{
	public enum eMess
	{
		// ゲーム 
		GAME_GUN_INFO = 0,	// 銃
		GAME_GUN_STOP,		// 一時停止
		GAME_TREASURE,		// 宝箱
		GAME_SENSE,			// センス
		GAME_EQUIP,			// 装備
		GAME_ENEMY,			// 的
		GAME_WAO,			// ワンワント
		GAME_TIMEBAR,		// タイムバー
		GAME_LEVELUP,		// レベルアップ
		GAME_LETGO,			// レが

		GAME_RAIDBOSS,		// レイドボス

		MAX_GAME_MESSAGE,	// ゲームで表示するもの

		NO_MESSAGE,			// メッセージなし
	}

	private GameObject			m_button_ok = null;

	// ダイアログテキスト
	protected UIPanel			m_msg;

	// サウンドマネージャ
	private SoundManager		m_sound_manager = null;

	private GameObject[]	m_mess_obj = null;
	/// <summary>
	/// This holds an eMess value as an int. The default NO_MESSAGE is 12, past MAX_GAME_MESSAGE
	/// (11), so StartSub shows no message until SetMessage is called.
	/// </summary>
	private int				m_disp_message = (int)eMess.NO_MESSAGE;
	/// <summary>
	/// Objects are found by index, so the order of these names must match eMess, from GAME_GUN_INFO
	/// (0) to GAME_RAIDBOSS (10).
	/// </summary>
	private string[]		m_msg_text = new string[]
	{
		// ゲーム
		"Msg_02",	//銃
		"Msg_03",	//一時停止
		"Msg_04",	//宝箱
		"Msg_05",	//センス
		"Msg_06",	//装備
		"Msg_07",	//的
		"Msg_08",	//ワンわン
		"Msg_09",	//タイムバー
		"Msg_10",	//レベルアップ
		"Msg_11",	//レが

		"Msg_RaidBoss",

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

		// UIコンポーネント
		m_back			= GameObject.Find("TutorialG_Panel" + "/SubWindow_Back").GetComponent("UISprite") as UISprite;
		m_back_anim		= GameObject.Find("TutorialG_Panel" + "/SubWindow_Back").animation;
		m_window		= GameObject.Find("TutorialG_Panel" + "/window").GetComponent("UIPanel") as UIPanel;
		m_window_anim	= GameObject.Find("TutorialG_Panel" + "/window").animation;

		// ButtonOk
		m_button_ok		= GameObject.Find("TutorialG_Panel" + "/window/Btn_Ok");
		m_msg			= GameObject.Find("TutorialG_Panel" + "/window/Msg").GetComponent("UIPanel") as UIPanel;

		GameObject.Find("TutorialG_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().target = GameObject.Find("TutorialSystem");
		// UIButtonMessage calls ClickButtonOkTutorialWindowGame by name on the TutorialSystem
		// object, so this string must match the method.
		GameObject.Find("TutorialG_Panel" + "/window/Btn_Ok").GetComponent<UIButtonMessage>().functionName = "ClickButtonOkTutorialWindowGame";

		// このスプライトだけ特殊な処理をする
		Game2DController.AdjustSprite(GameObject.Find("TutorialG_Anchor/TutorialG_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite);
		// The array length equals MAX_GAME_MESSAGE, one slot for each entry of m_msg_text.
		m_mess_obj = new GameObject[(int)eMess.MAX_GAME_MESSAGE];
		for (int i = 0; i < (int)eMess.MAX_GAME_MESSAGE; i++)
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
		// The value is only stored; it takes effect at the next StartSub.
		m_disp_message = (int)i_mess;
	}

	/// <summary>
	/// Okボタンタッチコールバック
	/// </summary>
	public void ClickButtonOkTutorialWindowGame()
	{
		// 全ダイアログ表示中は操作不能
		if (QuitSaveBehaviour.GetInstance().DispWindow)
		{
			return;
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

		// The contents start fully transparent so that IncrementAlpha2 fades them up from 0.
		m_back.alpha		= 0.0f;
		SetAlpha(0.0f, "SubWindow");

		// メッセージが複数あるときは全て非表示にしてから処理する
		for (int i = 0; i < (int)eMess.MAX_GAME_MESSAGE; i++)
		{
			if (m_mess_obj[i] != null)
			{
				m_mess_obj[i].SetActiveRecursively(false);
			}
		}
		// Values at or past MAX_GAME_MESSAGE, such as NO_MESSAGE, leave every message hidden
		// instead of indexing past the array.
		if (m_disp_message < (int)eMess.MAX_GAME_MESSAGE && m_mess_obj[m_disp_message] != null)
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
		m_back.enabled = false;
		m_window.enabled = false;
		m_msg.enabled = false;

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
					// EndSub disables the Ok button again, so it stays unclickable until the next
					// fade-in completes.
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
