/*
 * Shared fade-in and fade-out machinery for the tutorial dialog windows. Subclasses fill in the
 * back sprite, window panel and animations in Initialize, and StartSub sets FADEIN. Each UpdateSub
 * call advances m_elpasedTime by Time.deltaTime through IncrementAlpha2 or DecrementAlpha2 until
 * the status reaches DISP or NONE, so the timing assumes one call per frame. SetAlpha fades the
 * labels and sprites under m_window, and the SetValidButton helpers switch the Ok button's
 * collider and sprite. The virtual methods here are empty defaults.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用で使う共通のサブウインドウ
/// 今のところ全部同じなので継承したものをreturnさせている
/// </summary>
public class TutorialWindowBase : MonoBehaviour
{
	// ステータス
	public enum eStatus
	{
		FADEOUT = 0,// 消える中
		FADEIN,		// 現れる中
		DISP,		// ゲーム中
		NONE,		// 表示してない

		NUM,		// 種類の数
	};

	/// <summary>
	/// This is the fade length in seconds: alpha is elapsed / 0.16666667, so after 0.05 s alpha is
	/// about 0.3, and the fade ends once more than about 0.167 s has passed.
	/// </summary>
	private const float					m_leftTime2 = 0.16666667f;

	// UI
	public bool							m_is_initialize = false;
	protected UISprite					m_back;
	protected UIPanel					m_window;
	protected Animation					m_back_anim;
	protected Animation					m_window_anim;

	protected float						m_elpasedTime;		// 経過時間
	protected eStatus					m_status = eStatus.NONE;
	protected Vector3					m_pos = Vector3.zero;

	/// <summary>
	/// Alpha値を上げる処理2
	/// </summary>
	protected bool IncrementAlpha2()
	{
		m_elpasedTime += Time.deltaTime;
		float i_alpha = m_elpasedTime / m_leftTime2;

		bool i_is_finish = false;
		if (1.0f < i_alpha)
		{
			i_alpha = 1.0f;
			i_is_finish = true;
		}

		// ウインドウ内の立ち絵とテキストを更新する
		SetAlpha(i_alpha, "SubWindow");

		return i_is_finish;
	}

	/// <summary>
	/// Alpha値を下げる処理2
	/// </summary>
	protected bool DecrementAlpha2()
	{
		m_elpasedTime += Time.deltaTime;
		// The negated ratio is clamped at -1 and then shifted by +1, giving 1 - elapsed/duration;
		// 0.05 s gives 0.7, and past the duration the value stays at 0.
		float i_alpha = -(m_elpasedTime / m_leftTime2);

		bool i_is_finish = false;
		if (i_alpha < -1.0f)
		{
			i_alpha = -1.0f;
			i_is_finish = true;
		}
		i_alpha = i_alpha + 1.0f;

		// ウインドウ内の立ち絵とテキストを更新する
		SetAlpha(i_alpha, "SubWindow");

		return i_is_finish;
	}

	/// <summary>
	/// ウインドウ内の立ち絵とテキストを更新する
	/// </summary>
	protected void SetAlpha(float i_alpha, string i_name)
	{
		UILabel[] label = m_window.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < label.Length; i++)
		{
			// Children named i_name keep their alpha; callers pass "SubWindow", so objects with
			// that name are left out of the fade.
			if (label[i].name == i_name)
			{
				continue;
			}
			label[i].alpha = i_alpha;
		}

		// 立ち絵
		UISprite[] chara = m_window.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < chara.Length; i++)
		{
			if (chara[i].name == i_name)
			{
				continue;
			}
			chara[i].alpha = i_alpha;
		}
		return;
	}

	/// <summary>
	/// ボタン有効無効設定
	/// </summary>
	protected void SetValidButton(GameObject i_button, bool i_valid)
	{
		SetValidButtonCollision(i_button, i_valid);
		SetValidButtonVisible(i_button, i_valid);
	}
	protected void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		// A missing collider or sprite is skipped, so a button without one is left unchanged.
		BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
		if (collider != null)
		{
			collider.enabled = i_valid;
		}
		return;
	}
	protected void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		UISprite sprite = i_button.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			sprite.enabled = i_valid;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void Initialize()
	{

	}
	public virtual void StartSub()
	{

	}
	protected virtual void EndSub()
	{

	}
	public virtual TutorialWindowBase.eStatus UpdateSub()
	{
		return TutorialWindowBase.eStatus.NONE;
	}

	/// <summary>
	/// ステータス取得
	/// </summary>
	public TutorialWindowBase.eStatus GetStatus()
	{
		return m_status;
	}

}
