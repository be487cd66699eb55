/*
 * Keeps a shared countdown time budget, capped at a maximum, in static fields behind a
 * scene-surviving singleton. Each frame, Update classifies the loaded scene by name. Gameplay
 * scenes drain the time unless the player is invincible or counting is switched off. Other scenes
 * refill it in fixed steps, at an interval scaled by the CHALICE artifact rate. A separate damage
 * value, set through the two-argument AddTime, holds for a wait period and then decays to zero.
 * GetInstance returns null until the first Awake.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
	private static TimeManager s_instance = null;
	// ダメージ加算開始までのウェイト時間
	private const float		m_max_damage_wait_time				= 0.5f;
	// ダメージアニメーションにかかる時間
	private const float		m_damage_anim_time					= 0.1f;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="TimeManager"/> is initialize.
	/// </summary>
	/// <value><c>true</c> if is initialize; otherwise, <c>false</c>.</value>
	public bool IsInitialize
	{
		get { return m_is_initialize; }
		private set { m_is_initialize = value; }
	}
	
	private static bool		m_is_initialize						= false;
	
	private static float	m_max_time;
	
	private static float	m_now_time;
	
	private static float	m_now_recovery_time;
	private static float	m_recovery_time;
	private static float	m_recovery_volume;
	private static float	m_invincible_cnt;				// プレイヤー無敵用
	
	private static float	m_bonus_recovery_time;
	private static float	m_bonus_now_recovery_time;
	private static float	m_bonus_recovery_volume;
	
	// 加算時間
	private static float	m_now_damage;
	private static float	m_max_damage;
	private static float	m_now_damage_wait_time;
	
	// アビリティ管理クラス
	private ArtifactManager m_artifact_manager = null;
	
	/// <summary>
	/// When false, TimeUpdateGame returns at once, freezing the countdown, the invincibility count
	/// and damage decay. Menu recovery is unaffected.
	/// </summary>
	private bool m_b_count_game_time = true;	/// ゲーム中カウントフラグ
	
	public void TimeInit()
	{
		m_max_time				= 60.0f;
		m_now_time				= m_max_time;
		
		
		// Defaults: a 60-second maximum, starting full, refilled by 1 every 20 seconds.
		m_recovery_time			= 20.0f;
		m_now_recovery_time		= m_recovery_time;
		m_recovery_volume		= 1.0f;
		
		m_invincible_cnt		= 0;
		m_bonus_recovery_time	= 0;
		m_bonus_now_recovery_time	= 0;
		m_bonus_recovery_volume	= 0;
		m_now_damage			= 0;
		m_max_damage			= 0;
		m_now_damage_wait_time	= m_max_damage_wait_time;
	}
	
	public void TimeNetworkSync()
	{
		
	}
	
	public void TimeNetworkSend()
	{
		
	}
	public void TimeUpdateMenu()
	{
		// 時間の回復
		m_now_recovery_time -= UnityEngine.Time.deltaTime;
		if(m_now_recovery_time <= 0) {
			m_now_time += m_recovery_volume;
			// 回復回数増加アビリティのレートを取得
			float rate = m_artifact_manager.GetArtifactEffect( ArtifactManager.eArtifact.CHALICE ).rate;
			m_now_recovery_time = m_recovery_time * rate;
		}
		
		// おまけの回復時間
		m_bonus_now_recovery_time -= UnityEngine.Time.deltaTime;
		// With the bonus fields left at zero by TimeInit, this branch fires every frame and adds
		// nothing.
		if(m_bonus_now_recovery_time <= 0) {
			m_now_time += m_bonus_recovery_volume;
			m_bonus_now_recovery_time = m_bonus_recovery_time;
		}
		
		// それぞれのボーダーラインチェック
		if(m_now_time >= m_max_time) {
			m_now_time = m_max_time;
		}
		
	}
	
	public void TimeUpdateGame()
	{
		if( !m_b_count_game_time ){
			return;
		}
		
		// プレイヤー無敵カウント
		m_invincible_cnt -= UnityEngine.Time.deltaTime;
		if( m_invincible_cnt < 0 ){
			m_invincible_cnt = 0.0f;
		}
		
		// プレイヤーが無敵状態なら時間を止める
		if (IsInvincible())
		{
			return;
		}

		// 時間の減少
		m_now_time -= UnityEngine.Time.deltaTime;
		if(m_now_time <= 0) {
			m_now_time = 0;
		}
		
		// 加算時間の減少
		if ( m_now_damage_wait_time <= 0.0f ) {
			m_now_damage_wait_time = 0.0f;
			// Decays at m_max_damage per 0.1 s, so any damage reaches zero 0.1 s after the 0.5 s
			// wait. Example: a damage of 3 drops by 30 per second.
			m_now_damage -= m_max_damage * UnityEngine.Time.deltaTime / m_damage_anim_time;
			if( m_now_damage < 0 ) {
				m_now_damage = 0;
			}
		} else {
			m_now_damage_wait_time -= UnityEngine.Time.deltaTime;
		}
	}

	//---------------------------
	// 加減算処理
	//---------------------------
	public void AddTime(float i_add_time)
	{
		m_now_time += i_add_time;
		// 下限チェック
		if (m_now_time <= 0)
		{
			m_now_time = 0;
		}
		// 上限チェック
		if (m_now_time >= m_max_time)
		{
			m_now_time = m_max_time;
		}
	}

	public void AddTime(float i_add_time, float i_add_damage )
	{
		AddTime( i_add_time );
		// New damage adds to whatever is still shown, is clamped to 0 through m_max_time, and
		// restarts the wait. Rapid hits therefore stack before decaying.
		float damage_time = m_now_damage + i_add_damage;
		// 下限チェック
		if (damage_time <= 0)
		{
			damage_time = 0;
		}
		// 上限チェック
		if (damage_time >= m_max_time)
		{
			damage_time = m_max_time;
		}
		
		// 加算時間判定
		m_max_damage = damage_time;
		m_now_damage = damage_time;
		m_now_damage_wait_time = m_max_damage_wait_time;
	}
	
	public void RecoverTime()
	{
		m_now_time = m_max_time;
	}
	
	//---------------------------
	// ゲームオーバー判定
	//---------------------------
	public bool IsGameOver()
	{
		bool ret = false;
		// 無敵中はゲームオーバーにしない
		if (IsInvincible())
		{
			return false;
		}
		if (m_now_time <= 0) {
			ret = true;
		}
		return ret;
	}
	
	public float GetTime()
	{
		return m_now_time;
	}
	public void SetTime( float i_time )
	{
		m_now_time = i_time;
	}
	
	public float GetMaxTime()
	{
		return m_max_time;
	}
	public void SetMaxTime( float i_time )
	{
		m_max_time = i_time;
	}
	
	public float GetRecoveryTime()
	{
		// Counts the whole refill steps still needed after the running one. Example: max 60, now
		// 57.4 and volume 1 give 60 - 57 = 3, minus one for 2 steps. At rate 1 that is 2 × 20 plus
		// the current countdown.
		int temp_rcv_time = (int)m_max_time - (int)m_now_time;
		if (temp_rcv_time <= 0)
		{
			return 0;
		}
		
		// 秒切捨て調整
		temp_rcv_time--;
		
		int num = temp_rcv_time / (int)m_recovery_volume;
		
		if(m_artifact_manager == null)
		{
			m_artifact_manager = ArtifactManager.GetInstance();
		}
		// 回復回数増加アビリティのレートを取得
		float rate = m_artifact_manager.GetArtifactEffect( ArtifactManager.eArtifact.CHALICE ).rate;
		
		float ret = m_recovery_time * rate * num;
		
		return ret + m_now_recovery_time;
	}
	
	public float GetDamage()
	{
		return m_now_damage;
	}
	
	/// <summary>
	/// カウントダウンの有効/無効を設定
	/// </summary>
	public void SetCountGameTime( bool b_count )
	{
		m_b_count_game_time = b_count;
	}
	
	/// <summary>
	/// カウントダウン中かどうか
	/// </summary>
	public bool IsCountGameTime()
	{
		return m_b_count_game_time;
		
	}
	
	#region 無敵
	
	/// <summary>
	/// 無敵状態を有効に
	/// </summary>
	public void EnableInvincible(float i_time){
		m_invincible_cnt = i_time;
	}
	
	
	/// <summary>
	/// 無敵状態を無効に
	/// </summary>
	public void DisableInvincible(){
		m_invincible_cnt = 0;
	}
	
	
	/// <summary>
	/// 無敵状態か
	/// </summary>
	public bool IsInvincible(){
		// The debug invincibility flag overrides the countdown, which freezes time and blocks game
		// over.
		if ( GameDataManager.GetInstance().DebugData.invincible ) {
			return true ;
		}
		if(m_invincible_cnt > 0 ){
			return true;
		}
		return false;
	}
	
	#endregion
	
	#region life cycle
	
	void Awake() {
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != s_instance) {
			// ２つ目以降のは無い。
			Destroy(gameObject);
			return;
		}
		// 初期化呼び出し（どのシーンで開始してもDontDestroyを行う。）
		Initialize();
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		if (this.IsInitialize) {
			return;
		}
		this.IsInitialize = true;
		this.TimeInit();
	}
	
	// Use this for initialization
	void Start () {
		m_artifact_manager = ArtifactManager.GetInstance();
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void	Update()
	{
		bool	is_game_scene = false;
		// 戦闘中は削っていく
		if( Application.loadedLevelName.IndexOf( "Stage" ) >= 0 ) {
			if( (Application.loadedLevelName.CompareTo( "StageBossYell" ) != 0) &&
			    (Application.loadedLevelName.CompareTo( "StageInitialize" ) != 0 ) ) {
				is_game_scene = true;
			}
		} else if( Application.loadedLevelName.IndexOf( "Raid" ) >= 0 ) {
			is_game_scene = true;
		} else if( Application.loadedLevelName.IndexOf( "Tuto" ) >= 0 ) {
			is_game_scene = true;
		} else if( Application.loadedLevelName == string.Empty ) {	// シーンがない場合は常に戦闘
			is_game_scene = true;
		}

		if(is_game_scene){
			TimeUpdateGame();
		} else {
			TimeUpdateMenu();
		}
	}
	#endregion

	/// <summary>
	/// インスタンスを取得する。
	/// </summary>
	/// <returns>オブジェクト</returns>
	public static TimeManager GetInstance() {
		return s_instance;
	}
}
