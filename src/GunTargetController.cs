/*
 * Drives an aiming reticle on a 2D UI panel. The reticle follows the mouse, can be resized, tinted
 * and flashed, and tests whether the mouse lies inside its circle. Awake finds the reticle sprite,
 * the effect sprite and the child panel, and records the panel-to-sprite scale ratio that SetScale
 * relies on. SetPos, SetScale and IsInTarget all use the same formula to map a mouse position from
 * screen pixels, with the origin at bottom left, to panel-local units centred on the screen and
 * scaled to an 854-wide layout.
 */
using UnityEngine;

/// <summary>
/// ターゲット コントローラ
/// </summary>
public class GunTargetController : MonoBehaviour
{
	/// メンバ変数

	private const float s_2d_screen_width = 854f;
	private const float s_2d_screen_height = 480f;
	private UISprite m_sprite;			// スプライト
	private UISprite m_sprite_ef;		// スプライト(エフェクト用)
	private UIPanel m_panel;			// ないと使用できない
	private float m_radius;				// 半径
	private Vector3 m_init_scale;		// Spriteの初期スケール
	private float m_adjust = 4.0f;		// 半径のあたり判定調整
	private Vector3 m_mouse_pos = new Vector3( Screen.width / 2f, Screen.height / 2f, 0f );	// 座標計算→終了時に書き換える必要があるので



	/// 処理

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// If the object is found but has no UISprite, Awake logs and stops. The later fields are
		// then left unset, and the scale ratio stays at zero.
		m_sprite = GameObject.Find("GunTarget_Panel/Sprite (target)").GetComponent("UISprite") as UISprite;
		if( m_sprite == null ) {
			CustomDebug.Log( "GunTargetController m_sprite == null" );
			return;
		}

		m_sprite_ef = GameObject.Find("GunTarget_Panel/target_ef").GetComponent("UISprite") as UISprite;
		if( m_sprite_ef == null ) {
			CustomDebug.Log( "GunTargetController m_sprite_ef == null" );
			return;
		}

		m_panel = this.transform.GetComponentInChildren<UIPanel>();
		if( m_panel == null ) {
			CustomDebug.Log( "GunTargetController m_panel == null" );
			return;
		}

		// This is the ratio of panel scale to sprite scale on each axis. For example, a panel
		// scale of 1 and a sprite scale of 0.5 give 2, and SetScale multiplies its argument by
		// this ratio to get the new panel scale.
		m_init_scale.x = m_panel.transform.localScale.x / m_sprite.transform.localScale.x;
		m_init_scale.y = m_panel.transform.localScale.y / m_sprite.transform.localScale.y;
		m_init_scale.z = m_panel.transform.localScale.z / m_sprite.transform.localScale.z;
	}

	/// <summary>
	/// 表示・非表示 呼出し関数 SW
	/// </summary>
	public void SetVisible( bool i_visible )
	{
		m_sprite.enabled = i_visible;
	}

	/// <summary>
	/// 座標のセット
	/// </summary>
	public void SetPos()
	{
		// マウス座標を取得 左下が原点になっています
		Vector3 pos = Input.mousePosition;

		// The raw pixel position is stored so that SetScale can place the reticle again after the
		// panel scale changes. Until the first call it is the screen centre.
		m_mouse_pos = pos;

		// 座標調整 属性をpublicにしてインスペクターで手動で調整してもいいかも
		pos.x = ( pos.x - Screen.width  * 0.5f ) * ( s_2d_screen_width  / Screen.width  ) / m_panel.transform.localScale.x;
		// Both axes use the width ratio, so the mapping is uniform. For example, on a
		// 1708-pixel-wide screen, mouse x 1708 gives (1708 - 854) * 0.5 = 427, which is then
		// divided by the panel's x scale.
		pos.y = ( pos.y - Screen.height * 0.5f ) * ( s_2d_screen_width / Screen.width ) / m_panel.transform.localScale.y;

		m_sprite.transform.localPosition = pos;
		m_sprite_ef.transform.localPosition = pos;
	}

	/// <summary>
	/// サイズを変更
	/// </summary>
	public void SetScale( Vector3 i_scale )
	{
		Vector3 tmp = m_sprite.transform.localScale;
		float sprite_scale_x = tmp.x;
		// This is the sprite's current x scale divided by the requested one. For example, a sprite
		// x of 80 and a requested x of 2 give 40, so the radius below becomes 1 - 4 / 40 = 0.9.
		float before_actual_scale_x = sprite_scale_x / i_scale.x;
		tmp.x = i_scale.x * m_init_scale.x;
		tmp.y = i_scale.y * m_init_scale.y;
		tmp.z = i_scale.z * m_init_scale.z;

		// サイズを変更
		m_panel.transform.localScale = tmp;

		// IsInTarget recomputes m_radius from the sprite scale before it tests, so this value
		// holds only until the next hit test.
		m_radius = ( i_scale.x / 2.0f ) - ( m_adjust / before_actual_scale_x );

		// サイズを変更したことによる座標位置のずれをなおす
		Vector3 pos = m_mouse_pos;
		// The stored pixel position is mapped again with the new panel scale, because the local
		// position that matches a given screen point depends on that scale.
		pos.x = (pos.x - Screen.width  * 0.5f ) * ( s_2d_screen_width  / Screen.width ) / m_panel.transform.localScale.x;
		pos.y = (pos.y - Screen.height * 0.5f ) * ( s_2d_screen_width / Screen.width ) / m_panel.transform.localScale.y;
		m_sprite.transform.localPosition = pos;
		m_sprite_ef.transform.localPosition = pos;
	}

	/// <summary>
	/// ターゲット内にあるかを判定
	/// </summary>
	public bool IsInTarget()
	{
		// 中心を原点として、マウス位置を取得
		Vector3 scale = m_sprite.transform.localScale;
		float scale_x_half =  scale.x * 0.5f;
		// The radius is half the sprite's x scale minus the margin. For example, a sprite x of 64
		// gives 32 - 4 = 28, so a hit must fall slightly inside the visible edge.
		m_radius = scale_x_half - m_adjust;

		Vector3 mouse_pos = Input.mousePosition;
		mouse_pos.x = (mouse_pos.x - Screen.width  * 0.5f ) * ( s_2d_screen_width  / Screen.width ) / m_panel.transform.localScale.x;
		mouse_pos.y = (mouse_pos.y - Screen.height * 0.5f ) * ( s_2d_screen_width / Screen.width ) / m_panel.transform.localScale.y;

		// スプライトと、スプライトとの距離
		Vector3 pos = m_sprite.transform.localPosition;
		// Both points are in panel-local units. The comparison is strict, so a mouse exactly on
		// the radius misses.
		float distance = Vector3.Distance( pos, mouse_pos );

		// 距離が半径より小さいかどうか判定
		if( distance < m_radius ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// アニメーションを再生
	/// </summary>
	public void PlayAnimation()
	{
		if( !m_panel ) {
			return;
		}
		// Stopping first makes the effect restart from the beginning when it is already running.
		m_sprite_ef.animation.Stop();
		m_sprite_ef.animation.Play();
	}

	/// <summary>
	/// 色を設定
	/// </summary>
	public void SetColor( Color i_color )
	{
		m_sprite.color = i_color;
		// The effect sprite takes the tint with zero alpha. Any TweenColor on it gets that same
		// colour at both ends, replacing the colours it had.
		m_sprite_ef.color = new Color(i_color.r, i_color.g, i_color.b, 0f);
		TweenColor tween = m_sprite_ef.GetComponent<TweenColor>();
		if( tween != null )
		{
			tween.from = m_sprite_ef.color;
			tween.to = m_sprite_ef.color;
		}
	}
}
