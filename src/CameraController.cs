using UnityEngine;

/**
*
*	@brief リザルト用カメラコントローラ
*
*	@note 必要最低限の機能のみ
*/
public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Nothing in this class changes the index from 0, so every per-clip member acts on the first
	/// clip.
	/// </summary>
	private int m_animIndex;							// どのアニメーションか
	private Animation m_anim;
	private AnimationState[] m_anime_states;
	// Use this for initialization
	void Start ()
	{
		m_anim = animation;
		m_animIndex = 0;

		// アニメーションの総カウント分確保
		m_anime_states = new AnimationState[m_anim.GetClipCount()];
		
		// 回しながらアニメーションを保持
		int i = 0;
		// Enumerating Animation yields one AnimationState per clip, which fills the array sized by
		// GetClipCount.
		foreach( AnimationState anime in m_anim ){
			m_anime_states[i] = anime;
			i++;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void PlayNext()
	{
	}  
	
	// 次のアニメーションを再生する
	public bool IsPlayNext {
		get {
			return (m_animIndex >= m_anim.GetClipCount() ) ? false : true;
		}	
	}

	
	/**
	* @brief アニメーション再生中
	* 
	* @retval true  : 再生中
	* @retval false : 再生してない
	*/
	public bool IsPlaying()
	{
		return m_anim.isPlaying;
	}


	/**
	* @brief アニメーションを止める
	* 
	* @note 呼び出した時点で停止
	*/
	public void Stop()
	{
		m_anim.Stop();
	}
	
	/**
	* @brief 一時停止
	* 
	* @note 何かイベントをしてその処理を読んだ場合のこと more処理用
	*/
	public void Pause()
	{
		// Speed 0 keeps the clip's time. IsPause compares with exactly 0, so setting Speed to 0
		// also counts as paused.
		m_anime_states[m_animIndex].speed = 0.0f;
	}
	
	/**
	* @brief 再開
	* 
	* @note 何かイベントをしてその処理を読んだ場合のこと more処理用
	*/
	public void Resume()
	{
		m_anime_states[m_animIndex].speed = 1.0f;
	}
	
	/**
	* @brief 一時停止状態かを返す
	* 
	* @note 何かイベントをしてその処理を読んだ場合のこと more処理用
	*/
	public bool IsPause()
	{
		return (m_anime_states[m_animIndex].speed == 0.0f);
	}


	/**
	* @brief アニメーション再生
	* 
	* @note 何もされてないとき
	*/
	public void Play()
	{
		if( IsPlaying() ) {
			return;
		}
		m_anim.Play();
	}
	
	/**
	* @brief 全部再生終了したか
	* 
	* @retval true  : 再生終了
	* @retval false : 再生中
	*/
	public bool IsAllEnd()
	{
		if( IsPlaying() ) {
			return false;
		}
		
		// True requires the index to have reached the clip count as well as nothing playing.
		if( m_animIndex < m_anim.GetClipCount() ) {
			return false;
		}
		
		return true;
	}
	
	
	/**
	* @brief 現在再生中のアニメーション名取得
	*/
	public string PlayingName
	{
		get {
			return m_anime_states[m_animIndex].name;
		}
	}
	
	/**
	* @brief 現在再生中のアニメーションフレーム情報取得
	*/
	public float PlayingFrame
	{
		get{
			if( m_anime_states == null || m_anime_states[m_animIndex] == null ) {
				return 0.0f;
			}
			// Assumes 30 frames per second. For example, 2.5 s gives frame 75, and
			// SetPlayingFrame(45) sets 1.5 s.
			return m_anime_states[m_animIndex].time * 30.0f;
		}
	}

	/*
	* @brief 現在再生中のアニメーション速度取得
	*/
	public float Speed
	{
		get{
			return m_anime_states[m_animIndex].speed;
		}
		set{
			m_anime_states[m_animIndex].speed = value;
		}
	}

	/**
	* @brief 現在再生中のアニメーションフレーム情報設定
	*/
	public void SetPlayingFrame( float i_frm )
	{
		if( m_anime_states == null || m_anime_states[m_animIndex] == null ) {
			return;
		}
		m_anime_states[m_animIndex].time = i_frm / 30.0f;
	}
	
	/**
	* @brief 最大フレーム数取得
	* 
	* @return 最大フレーム数
	*/
	public float MaxFrame {
		get {
			return m_anime_states[m_animIndex].length * 30.0f;
		}
	}
	
}
