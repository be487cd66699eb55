/*
 * Shows the remaining time as a minutes-and-seconds sprite display, plus a time bar and a damage
 * bar scaled against the limit. SetTimeMax must be called before SetTimeNow, since both bars
 * divide by that limit. The digit sprites are found in Start, so SetTimeNow cannot draw before
 * Start has run.
 */
using UnityEngine;

/// <summary>
/// タイム情報UI
/// </summary>
public class UIGameTime : MonoBehaviour {
    private UISprite[] m_time_now;
    private UISprite m_time_bar;
    private UISprite m_damage_bar;

    private string[] m_string_time_now = new string[4] { "Time_s1", "Time_s2", "Time_m1", "Time_m2" };
    private string[] m_string_timeM_num = new string[10] { "TimeNum_m0", "TimeNum_m1", "TimeNum_m2",
        "TimeNum_m3", "TimeNum_m4", "TimeNum_m5", "TimeNum_m6", "TimeNum_m7", "TimeNum_m8", "TimeNum_m9" };
    private string[] m_string_timeS_num = new string[10] { "TimeNum_s0", "TimeNum_s1", "TimeNum_s2",
        "TimeNum_s3", "TimeNum_s4", "TimeNum_s5", "TimeNum_s6", "TimeNum_s7", "TimeNum_s8", "TimeNum_s9" };

    private float m_time_now_num;
    private float m_time_max_num;
    private float m_damage_now;

    /// <summary>
    /// 現在のタイムを設定する
    /// </summary>
    /// <param name="i_time"></param>
    /// <param name="i_damage"></param>
    public void SetTimeNow(float i_time, float i_damage)
    {
        m_time_now_num = i_time;
        m_damage_now = i_damage;
        // Seconds are split into minutes and seconds and packed as MMSS; for example, 125.7
        // becomes 2 and 5, giving 205.
        int mi_num = (int)i_time / 60;
        int s_num = (int)i_time % 60;
        int time_num = mi_num * 100 + s_num;

        SetTimeSpriteUI(time_num);
        UpdateTimeBar(m_time_now_num / m_time_max_num);
        // The damage bar extends past the time bar by the damage amount. For example, 60 left with
        // 15 damage and a limit of 120 gives 0.5 and 0.625.
        UpdateDamageBar((m_time_now_num + m_damage_now) / m_time_max_num);
    }

    /// <summary>
    /// 制限時間を設定する
    /// </summary>
    /// <param name="i_max_time"></param>
    public void SetTimeMax(float i_max_time)
    {
        m_time_max_num = i_max_time;
    }

    /// <summary>
    /// 残り時間バーの更新
    /// </summary>
    /// <param name="i_scale"></param>
    public void UpdateTimeBar(float i_scale)
    {
        // The scale is clamped to 0 to 1, so a time past the limit or below zero still draws a bar
        // within its frame.
        Vector3 vec_ = m_time_bar.transform.localScale;
        vec_.x = i_scale;

        if (vec_.x < 0f) {
            vec_.x = 0f;
        }
        else if (1f < vec_.x) {
            vec_.x = 1f;
        }
        
        m_time_bar.transform.localScale = vec_;
    }

    /// <summary>
    /// 被ダメ時間バーの更新
    /// </summary>
    /// <param name="i_scale"></param>
    public void UpdateDamageBar(float i_scale)
    {
        Vector3 vec_ = m_damage_bar.transform.localScale;
        vec_.x = i_scale;

        if (vec_.x < 0f) {
            vec_.x = 0f;
        }
        else if (1f < vec_.x) {
            vec_.x = 1f;
        }

        m_damage_bar.transform.localScale = vec_;
    }

	/// <summary>
	/// Walks the four places from 1000 down. Indices 3 and 2 are the minute digits and 1 and 0 the
	/// second digits, so 205 draws 0, 2, 0, 5 from Time_m2 to Time_s1.
	/// </summary>
	private void SetTimeSpriteUI(int i_num)
	{
		int digit_base_ = 1;
		int now_num_ = i_num;
		
		for (int ii = 1; ii < m_string_time_now.Length; ii++)
		{
			digit_base_ *= 10;
		}
		for (int ii = (m_string_time_now.Length - 1); ii >= 0; ii--)
		{
			if (ii <= 1)
			{
				m_time_now[ii].spriteName = m_string_timeS_num[now_num_ / digit_base_];
			}
			else
			{
				m_time_now[ii].spriteName = m_string_timeM_num[now_num_ / digit_base_];
			}
			now_num_ %= digit_base_;
			digit_base_/= 10;
		}
	}

	void Awake()
	{
        // Only the array is made here; the sprites are bound in Start.
        m_time_now = new UISprite[m_string_time_now.Length];
	}

    void Start () {
        for (int ii = 0; ii < m_string_time_now.Length; ii++)
        {
            m_time_now[ii] = GameObject.Find(m_string_time_now[ii]).GetComponent("UISprite") as UISprite;
        }
        m_time_bar = GameObject.Find("Time_Bar/Sprite (Time_Bar)").GetComponent("UISprite") as UISprite;
        m_damage_bar = GameObject.Find("Time_Bar_Damage/Sprite (Time_Bar)").GetComponent("UISprite") as UISprite;
    }

    void Update () {
    }
}
