/*
 * Counts elapsed time while enabled and not paused, and raises IsTimeOver once it reaches
 * m_leftTime. Start resets m_leftTime to 5, so SetLeftTime only takes effect after Start.
 */
using UnityEngine;

public class QteSCLeftTime : MonoBehaviour {

	private float m_elpasedTime = 0.0f;
	private bool m_b_timeover = false;
	private bool m_b_pause = false;
	public float m_leftTime = 5.0f;
	
	void Start () {
		
		m_elpasedTime = 0.0f;
		m_b_timeover = false;
		m_b_pause = false;
		
		m_leftTime = 5.0f;
		
		this.enabled = false;
	}
	
	void Awake () {
	}
	
	void Update () {
		
		if( m_b_pause )
			return;
		
		m_elpasedTime += Time.deltaTime;
		
		if( m_elpasedTime >= m_leftTime ){
			m_b_timeover = true;
		}
	}
	
	public bool IsTimeOver{ get{ return m_b_timeover; }}
	
	public void SetLeftTime( float i_time ){
		m_leftTime = i_time;
	}
	
	public float GetLeftTimeRate(){
		// Returns the remaining fraction, clamped at 0: with 5 seconds allowed, 2 elapsed give 0.6
		// and 7 give 0.
		float time = -( m_elpasedTime / m_leftTime );
		
		if( -1.0f > time )
			time = -1.0f;
		
		time+=1;
		
		return time;
	}

	public void Clear( ){
		m_elpasedTime = 0;
		m_b_timeover = false;
	}
	
	public void QteStart(){
		
		Clear();
		
		this.enabled = true;
	}
	
	public void QteEnd(){
		
		this.enabled = false;
	}
	
	public void QtePause(){
		
		m_b_pause = true;
	}
	
	public void QteResume(){
		
		m_b_pause = false;
	}
	
}
