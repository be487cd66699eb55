/*
 * Holds the four on-screen target marks that the line and touch inputs hit-test against. Start
 * looks up each mark's panel, sprites, colour tween, collider and button by object path and hides
 * them. While enabled, Update fades every mark by the time left from QteFTLeftTime. Clear restores
 * full visibility, QteEnd hides and unhighlights all marks, and pausing disables colliders, tweens
 * and hit tests.
 */
using UnityEngine;

/// <summary>
/// QTE的マーク
/// </summary>
public class QteFTTargetMark : MonoBehaviour
{
	public const int s_qteMarkNum = 4;			// QTEマーク数

	/// <summary>
	/// Because this is a struct, GetTargetMarkData returns a copy; its fields are references,
	/// though, so changes made through them still reach the scene objects.
	/// </summary>
	public struct TargetMarkData
	{
		public GameObject  panel;			// パネル
		public UISprite    spriteMark;		// スプライトマーク
		public UISprite    spriteNumber;	// スプライトナンバー
		public UIImageButton button;		// ボタン
		public TweenColor  tweenColor;		// トゥイーンカラー
		public BoxCollider boxCollider;		// ボックスコライダー
		public Color       fromColor;		// 開始カラー
		public Color       toColor;			// 終了カラー
	}
	
	// 参照取得
	private    QteFTLeftTime		m_QteFTLeftTime;					// QTE残り時間

	private TargetMarkData[]		m_targetMark = new TargetMarkData[s_qteMarkNum];	// QTEマーク

	private	   int					m_qteMarkIndex;						// QTEマークインデックス

	private	   bool					m_is_pause;							// ポーズしているかどうか

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// 参照取得
		m_QteFTLeftTime = GetComponent("QteFTLeftTime") as QteFTLeftTime;
		
		for( int i = 0 ; i < s_qteMarkNum ; i++ )
		{
			// Marks are numbered from 1 in the object names, so array entry 0 maps to mark1_Panel.
			m_targetMark[i].spriteMark = GameObject.Find("mark" + (i + 1) + "_Panel/base_btn/Background").GetComponent("UISprite") as UISprite;
			m_targetMark[i].spriteNumber = GameObject.Find ("mark" + (i + 1) + "_Panel/Sprite (QTE_num" + (i + 1) + ")").GetComponent("UISprite") as UISprite;
			m_targetMark[i].spriteMark.alpha = 0.0f;
			m_targetMark[i].spriteNumber.alpha = 0.0f;	
			m_targetMark[i].tweenColor = GameObject.Find ("mark" + (i + 1) + "_Panel/Sprite (QTEmark_ef)").GetComponent("TweenColor") as TweenColor;
			// The tween colours are saved before their alpha is zeroed, because Update and Clear
			// rebuild the visible colours from these saved values.
			m_targetMark[i].fromColor = m_targetMark[i].tweenColor.from;
			m_targetMark[i].toColor = m_targetMark[i].tweenColor.to;
			m_targetMark[i].tweenColor.to.a = 0.0f;
			m_targetMark[i].tweenColor.from.a = 0.0f;
			m_targetMark[i].boxCollider = GameObject.Find("mark" + (i + 1) + "_Panel/base_btn").GetComponent("BoxCollider") as BoxCollider;
			m_targetMark[i].panel = GameObject.Find("mark" + (i + 1) + "_Panel");
			m_targetMark[i].button = (GameObject.Find("mark" + (i + 1) + "_Panel/base_btn").GetComponent("UIImageButton") as UIImageButton);
		}

		m_is_pause = false;

		this.enabled = false;
	}

	/// <summary>
	/// 生成
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		if( m_QteFTLeftTime != null )
		{
			// The rate runs from 1 at the start down to 0 at timeout, so the marks fade out
			// linearly; halfway through, a saved tween alpha of 0.8 becomes 0.4.
			float rate = m_QteFTLeftTime.GetLeftTimeRate();

			for( int i = 0 ; i < s_qteMarkNum ; i++ )
			{
				m_targetMark[i].spriteMark.alpha = rate;
				m_targetMark[i].spriteNumber.alpha = rate;
				m_targetMark[i].tweenColor.from.a = m_targetMark[i].fromColor.a * rate;
				m_targetMark[i].tweenColor.to.a = m_targetMark[i].toColor.a * rate;
			}
		}
	}

	/// <summary>
	/// QTEマークデータを取得
	/// </summary>
	public TargetMarkData GetTargetMarkData(int i_index)
	{
		// The index must be 0 to 3, or the array access throws IndexOutOfRangeException.
		return m_targetMark[i_index];
	}
	
	/// <summary>
	/// スプライトを設定
	/// </summary>
	public void SetSprite(int i_index, bool i_b_on)
	{
		if( i_b_on )
		{
			// Every button state gets the same highlighted sprite, so hovering or pressing does
			// not replace it.
			m_targetMark[i_index].button.normalSprite  = "QTE_base_ov";
			m_targetMark[i_index].button.hoverSprite   = "QTE_base_ov";
			m_targetMark[i_index].button.pressedSprite = "QTE_base_ov";
			m_targetMark[i_index].spriteMark.spriteName = "QTE_base_ov";
		}
		else
		{
			m_targetMark[i_index].button.normalSprite  = "QTE_base";
			m_targetMark[i_index].button.hoverSprite   = "QTE_base";
			m_targetMark[i_index].button.pressedSprite = "QTE_base";
			m_targetMark[i_index].spriteMark.spriteName = "QTE_base";
		}
	}
	
	/// <summary>
	/// 位置を設定
	/// </summary>
	public void SetPos(int i_index, float i_x, float i_y)
	{
		GameObject obj = m_targetMark[i_index].panel;
		obj.transform.localPosition = new Vector3(i_x, i_y, 0.0f);
	}

	/// <summary>
	/// 可視化を設定
	/// </summary>
	public void SetVisible(int i_index, bool i_b_visible)
	{
		// Hides or shows the whole mark panel, including its button and collider children.
		m_targetMark[i_index].panel.active = i_b_visible;
	}

	/// <summary>
	/// QTEマークインデックスを取得
	/// </summary>
	public int GetQteMarkIndex()
	{
		return m_qteMarkIndex;
	}

	/// <summary>
	/// ヒットしているかどうか
	/// </summary>
	public bool IsHit(Vector3 i_pos, Vector3 i_center)
	{
		// While paused, no touch can hit any mark.
		if( m_is_pause ) return false;
		
		bool is_hit = false;
		// This is the squared hit radius: a point hits when it is within 65 units of the mark
		// centre. An offset of (39, 52) gives 1521 + 2704 = 4225 and still hits.
		float d = 4225.0f;
		
		float dx = i_pos.x - i_center.x;
		float dy = i_pos.y - i_center.y;
		
		float dist = (dx * dx) + (dy * dy);
		
		if( dist <= d )
		{
			is_hit = true;
		}
		
		return is_hit;
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		m_qteMarkIndex = 0;

		for( int i = 0 ; i < s_qteMarkNum ; i++ )
		{
			m_targetMark[i].spriteMark.alpha = 1.0f;
			m_targetMark[i].spriteNumber.alpha = 1.0f;
			// Restores the full saved colours, alpha included, undoing the fade from any earlier
			// QTE.
			m_targetMark[i].tweenColor.from = m_targetMark[i].fromColor;
			m_targetMark[i].tweenColor.to = m_targetMark[i].toColor;
		}
	}

	/// <summary>
	/// QTE開始
	/// </summary>
	public void QteStart()
	{
		Clear();
		this.enabled = true;
	}
	
	/// <summary>
	/// QTE終了
	/// </summary>
	public void QteEnd()
	{
		for( int i = 0 ; i < s_qteMarkNum ; i++ )
		{
			m_targetMark[i].spriteMark.alpha = 0.0f;
			m_targetMark[i].spriteNumber.alpha = 0.0f;
			m_targetMark[i].tweenColor.from.a = 0.0f;
			m_targetMark[i].tweenColor.to.a = 0.0f;

			// Returns every mark to its normal sprite, so the next QTE starts with none
			// highlighted.
			SetSprite(i, false);
		}

		this.enabled = false;
	}
	
	/// <summary>
	/// QTEポーズ
	/// </summary>
	public void QtePause()
	{
		for( int i = 0 ; i < s_qteMarkNum ; i++ )
		{
			m_targetMark[i].boxCollider.enabled = false;
			m_targetMark[i].tweenColor.enabled = false;
		}
		
		// Works together with the disabled colliders and tweens to block IsHit; QteResume undoes
		// all three.
		m_is_pause = true;
	}
	
	/// <summary>
	/// QTEレジューム
	/// </summary>
	public void QteResume()
	{
		for( int i = 0 ; i < s_qteMarkNum ; i++ )
		{
			m_targetMark[i].boxCollider.enabled = true;
			m_targetMark[i].tweenColor.enabled = true;
		}
		
		m_is_pause = false;
	}
}
