/*
 * Counts elapsed seconds against a limit for the critical QTE. QteStart clears the count and
 * enables Update. Update adds each frame's deltaTime unless paused and sets IsTimeOver once the
 * limit is reached. GetLeftTimeRate turns the count into a ratio from 1 down to 0, which is used
 * to fade the marks.
 */
using UnityEngine;

public class QteCriticalLeftTime : MonoBehaviour {

//	パブリック変数
	public float	m_leftTime = 5;
	
	// Use this for initialization
	private void Start () {
		m_elpasedTime	= 0;
		m_b_timeover	= false;
		m_b_pause		= false;
		// Start sets the limit back to 5 seconds, replacing any inspector value, so any other
		// limit has to come through SetLeftTime after Start has run.
		m_leftTime		= 5;
	
		this.enabled	= false;				// Update更新を止める
	}
	
	private void Awake() {
	}
	
	// Update is called once per frame
	private void Update () {
		if(m_b_pause) {
			return;
		}
	
		m_elpasedTime += Time.deltaTime;
	
		if(m_elpasedTime >= m_leftTime) {
			m_b_timeover = true;
		}
	}
	
	//--------------------------------
	// 残り時間のEndflagを返す
	//--------------------------------
	public bool IsTimeOver {
		get {
			return m_b_timeover;
		}
	}
	
	//--------------------------------
	// 残り時間を設定する
	//--------------------------------
	public void SetLeftTime(float i_time) {
		m_leftTime = i_time;
	}
	
	//--------------------------------
	// 残り時間を返す
	//--------------------------------
	public float GetLeftTimeRate() {
		// Returns 1 minus the elapsed share, floored at 0. With a 5 s limit, 2 s elapsed gives 1 -
		// 0.4 = 0.6, and 7 s elapsed gives 0.
		float a_value = -(m_elpasedTime / m_leftTime);

		if(a_value < -1) {
			a_value = -1;
		}

		a_value = 1 + a_value;
		
		return a_value;
	}
	
	//--------------------------------
	// 状態をClear
	//--------------------------------
	public void Clear() {
		m_elpasedTime	= 0;
		m_b_timeover	= false;
	}
	
	//--------------------------------
	// QTEStart
	//--------------------------------
	public void QteStart() {
		Clear();
		
		this.enabled	= true;
	}
	
	//--------------------------------
	// QTEEnd
	//--------------------------------
	public void QteEnd() {
		this.enabled	= false;
	}
	
	//--------------------------------
	// QTEStop
	//--------------------------------
	public void QtePause() {
		m_b_pause = true;
	}
	
	//--------------------------------
	// QTEPlay
	//--------------------------------
	public void QteResume() {
		m_b_pause = false;
	}
	
//	プライベート変数
	private float	m_elpasedTime;
	private bool	m_b_timeover;													// TimeOverしたかどうかflag
	private bool	m_b_pause;														// 停止flag
}
