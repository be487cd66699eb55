/*
 * Draws a boss HP bar with a trailing damage bar. SetHp records each drop in HP, and each Update
 * scales both sprites to a fraction of the maximum. Initialize must run before Update, because it
 * finds the two sprites. The damage totals and the wait timer are static, so every instance shares
 * them.
 */
using UnityEngine;

public class BossHPController {
	private const float m_max_damage_wait_time = 0.2f;
	private const float m_damage_anim_time = 0.3f;

	private float m_time_now_num;
	private float m_time_max_num;

	private static float m_now_damage;

	private static float m_max_damage;

	private static float m_now_damage_wait_time;

	private UISprite m_hp_bar;
	private UISprite m_damage_bar;

	public BossHPController() {
	}

	public void Initialize() {
		m_hp_bar = GameObject.Find("BossHP_Bar/Sprite (BossHP_Bar)").GetComponent("UISprite") as UISprite;
		m_damage_bar = GameObject.Find("BossHP_Bar_Damage/Sprite (BossHP_Bar_Damage)").GetComponent("UISprite") as UISprite;

		m_now_damage_wait_time = m_max_damage_wait_time;
	}

	public void SetHpNow(float i_time) {
		m_now_damage = 0.0f;

		m_time_now_num = i_time;
	}

	public void SetHpMax(float i_max_time) {
		m_time_max_num = i_max_time;
	}

	public void SetHp(float i_time) {
		if (m_time_now_num == i_time) {
			return;
		}

		// A drop from 80 to 60 adds 20 to both totals. A rise gives a negative total, which Update
		// then clears to zero.
		m_now_damage += m_time_now_num - i_time;
		m_max_damage += m_time_now_num - i_time;

		m_time_now_num = i_time;

		m_now_damage_wait_time = m_max_damage_wait_time;
	}

	public void Update() {
		if (0.0f < m_now_damage) {
			if (m_now_damage_wait_time <= 0.0f) {
				m_now_damage_wait_time = 0.0f;
				// Drains at the full total per 0.3 seconds, so the gap closes in about 0.3 seconds
				// after the 0.2 second wait.
				m_now_damage -= m_max_damage * Time.deltaTime / m_damage_anim_time;

				if (m_now_damage < 0.0f) {
					m_now_damage = 0.0f;
					m_max_damage = 0.0f;
				}
			} else {
				m_now_damage_wait_time -= Time.deltaTime;
			}
		} else {
			m_now_damage = 0.0f;
			m_max_damage = 0.0f;
		}

		UpdateTimeBar(m_time_now_num / m_time_max_num);
		// Spans current HP plus pending damage: 60 plus 20 out of 100 shows 0.8 until it drains to
		// 0.6.
		UpdateDamageBar((m_time_now_num + m_now_damage) / m_time_max_num);
	}

	private void UpdateTimeBar(float i_scale) {
		Vector3 scale = m_hp_bar.transform.localScale;
		scale.x = i_scale;

		// Clamped to the 0 to 1 range, since the ratio can fall outside it.
		if (scale.x < 0.0f) {
			scale.x = 0.0f;
		} else if (1.0f < scale.x) {
			scale.x = 1.0f;
		}

		m_hp_bar.transform.localScale = scale;
	}

	private void UpdateDamageBar(float i_scale) {
		Vector3 scale = m_damage_bar.transform.localScale;
		scale.x = i_scale;

		if (scale.x < 0.0f) {
			scale.x = 0.0f;
		} else if (1.0f < scale.x) {
			scale.x = 1.0f;
		}

		m_damage_bar.transform.localScale = scale;
	}
}
