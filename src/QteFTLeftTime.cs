using UnityEngine;

/// <summary>
/// QTE残り時間
/// </summary>
public class QteFTLeftTime : MonoBehaviour
{
	public		float		m_leftTime = 5.0f;		// 残り時間
	private		float		m_elpasedTime = 0.0f;	// 経過時間
		
	private		bool		m_b_timeover = false;	// タイムオーバーしたかどうか
	
	private		bool		m_b_pause = false;		// ポーズしたかどうか

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		m_elpasedTime = 0.0f;
		m_b_timeover = false;
		m_b_pause = false;
		// Start always resets the limit to 5 seconds, replacing any Inspector value.
		m_leftTime = 5.0f;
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
		// While paused, elapsed time is frozen. Clear and QteStart leave the pause flag unchanged.
		if( m_b_pause ) return;
		
		m_elpasedTime += Time.deltaTime;
		
		if( m_elpasedTime >= m_leftTime )
		{
			// Latches: stays true until Clear, even if the limit is raised later.
			m_b_timeover = true;
		}
	}

	/// <summary>
	/// （アクセサー）タイム満了しているかどうか
	/// </summary>
	public bool IsTimeOver
	{
		get{ return m_b_timeover; }
	}
			
	/// <summary>
	/// （アクセサー）残り時間を設定
	/// </summary>
	public void SetLeftTime(float i_time)
	{
		m_leftTime = i_time;
	}

	/// <summary>
	/// （アクセサー）残り時間率を取得
	/// </summary>
	public float GetLeftTimeRate()
	{
		// Returns 1 - elapsed/limit, floored at 0. Example: a limit of 5 with 2 elapsed gives 0.6;
		// with 6 elapsed it gives 0.
		float rate = -(m_elpasedTime / m_leftTime);

		if( rate < -1.0f )
		{
			rate = -1.0f;
		}

		rate += 1.0f;

		return rate;
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		m_elpasedTime = 0.0f;
		m_b_timeover = false;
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
		this.enabled = false;
	}

	/// <summary>
	/// QTEポーズ
	/// </summary>
	public void QtePause()
	{
		m_b_pause = true;
	}

	/// <summary>
	/// QTEレジューム
	/// </summary>
	public void QteResume()
	{
		m_b_pause = false;
	}
}
