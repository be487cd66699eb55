/*
 * Runs one raid-boss stage as a per-frame state machine. Update dispatches to one of five stage
 * handlers (start, main, clear, game over, pause) through a delegate table indexed by the stage
 * status. While in the main state, the boss is driven by the inspector-set list m_boss_order. Each
 * entry's type selects an init delegate, run once, and an update delegate, run every frame until
 * it calls StartNextOrder. Camera orders wait on animation frames, and boss orders set the enemy's
 * act type and wait for m_b_act_end to turn true. The stage ends on boss death or time-over,
 * writes results to ScoreManager and loads the AfterStage scene.
 */
using UnityEngine;

public class RaidBoss1StageSceneController : StageSceneController {
	//ミッションボスのを制御する

	private delegate void UpDateMain();
	/// <summary>
	/// Stage handlers, indexed by (int)m_status; the slot order set in Awake must match the eStatus
	/// values.
	/// </summary>
	private UpDateMain[] m_update_main;

	// ミッションボスの行動を制御する
	private delegate void InitMainBoss();
	/// <summary>
	/// Per-order init and update tables, indexed by (int)eBossOrder; slot i of both arrays belongs
	/// to the enum member with value i.
	/// </summary>
	private InitMainBoss[] m_init_main_boss;
	private delegate void UpdateMainBoss();
	private UpdateMainBoss[] m_update_main_boss;

	public enum eBossOrder{
		CAM_PLAY = 0,		//カメラ再生
		CAM_PAUSE,			//カメラ停止
		CAM_RESUME,			//カメラ再開
		GOTO_ORDER,			//順番まで飛ぶ
		BOSS_START,			//ボス始動
		BOSS_SHOOT,			//ボス射撃
		BOSS_ATTACK,		//ボス攻撃
		BOSS_JUMP,			//ボスジャンプ
		BOSS_CALL,			//ボス召喚
		BOSS_BASE,			//ボス待機
		BOSS_LAND,			//ボス着地
		NUM
	}
	[System.Serializable]
	public class cBossOrder{
		public eBossOrder	boss_order;		//ボスの序列
		public float		pur_value;		//ボスの時間　など様々使用
		public Vector3		pur_pos;		//ボスの移動位置　など様々
		private cBossOrder(){
			boss_order	= eBossOrder.NUM;
			pur_value	= 0;
			pur_pos		= Vector3.zero;
		}
	}
	/// <summary>
	/// Script of boss orders run in sequence from index 0, with per-order parameters in pur_value
	/// and pur_pos.
	/// </summary>
	public cBossOrder[] m_boss_order;		//ボスの順番
	/// <summary>
	/// False means the current order's init delegate has not run yet; UpdateMain runs it and sets
	/// this true, and StartNextOrder clears it to hand off to the next order.
	/// </summary>
	private bool m_b_init_boss_order;		//ボスの初期化できたか
	private int  m_cur_order_index;			//現在の序列インデックス

	private EnemyGroup	 m_boss_eg;			//ボスのグループ
	private EnemyController m_boss_ec;		//ボスのコントローラ
	/// <summary>
	/// Completion flag for the current boss action; each boss init clears it through MessageActEnd
	/// and the matching update waits for it.
	/// </summary>
	private bool		 m_b_act_end;		//行動が終了したか

	protected override void Awake() {
		m_status	= eStatus.START;

		// メインの制御関数
		// 関数ポインタでステータスを変更できるようにしておく
		m_update_main = new UpDateMain[5];
		m_update_main[0] = UpdateStart;
		m_update_main[1] = UpdateMain;
		m_update_main[2] = UpdateClear;
		m_update_main[3] = UpdateGameOver;
		m_update_main[4] = UpdatePause;

		//ボス順番フラグ
		m_b_init_boss_order = false;

		//ボス初期化関数
		m_init_main_boss = new InitMainBoss[11];
		// Eleven slots, one per eBossOrder member before NUM.
		m_update_main_boss = new UpdateMainBoss[11];
		
		m_init_main_boss[0] = InitMainBossCamPlay;
		m_update_main_boss[0] = UpdateMainBossCamPlay;
		m_init_main_boss[1] = InitMainBossCamPause;
		m_update_main_boss[1] = UpdateMainBossCamPause;
		m_init_main_boss[2] = InitMainBossCamResume;
		m_update_main_boss[2] = UpdateMainBossCamResume;
		m_init_main_boss[3] = InitMainBossGotoOrder;
		m_update_main_boss[3] = UpdateMainBossGotoOrder;
		m_init_main_boss[4] = InitMainBossBossStart;
		m_update_main_boss[4] = UpdateMainBossBossStart;
		m_init_main_boss[5] = InitMainBossBossShoot;
		m_update_main_boss[5] = UpdateMainBossBossShoot;
		m_init_main_boss[6] = InitMainBossBossAttack;
		m_update_main_boss[6] = UpdateMainBossBossAttack;
		m_init_main_boss[7] = InitMainBossBossJump;
		m_update_main_boss[7] = UpdateMainBossBossJump;
		m_init_main_boss[8] = InitMainBossBossCall;
		m_update_main_boss[8] = UpdateMainBossBossCall;
		m_init_main_boss[9] = InitMainBossBossBase;
		m_update_main_boss[9] = UpdateMainBossBossBase;
		m_init_main_boss[10] = InitMainBossBossLand;
		m_update_main_boss[10] = UpdateMainBossBossLand;
		
		// ボスの順番
		m_cur_order_index	= 0;

		//BGM
		BgmManager.GetInstance ().StartBGM ("RaidBoss");
	}

	// 初期化
	protected override void Start () {
		//プレイヤー
		m_player_ctrl	= GameObject.Find("Player").GetComponent<PlayerController>();
		// Player and UI controllers are initialized here in Start, so anything that needs them
		// ready must run after this point.
		m_player_ctrl.Initialize();

		//UI
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();
		m_2d_ctrl.Initialize();

		//カメラ
		m_camera_ctrl	= GameObject.Find("Player").GetComponent<CameraController>();

		//Enemy
		m_enemy		= GameObject.Find("Enemy");

		//時間管理
		m_time_manager	= TimeManager.GetInstance();
		if(m_time_manager == null) {
			// Falls back to the component on the MainSystem object when the singleton accessor
			// returns null.
			m_time_manager	= GameObject.Find("MainSystem").GetComponent<TimeManager>();
		}

		//スコア
		m_score = ScoreManager.GetInstance();

		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();

		//終了画面
		m_ui_quit		= this.GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit	= false;

		//ボス行動
		m_b_act_end = false;

		//エネミーの初期化--------------------------
		//グループ検索して、初期化する
		if(m_enemy != null) {
			m_enemy_group	= m_enemy.GetComponentsInChildren<EnemyGroup>();
		}

		//Enemy
		m_boss_eg	= GetBossEnemyGroup();
		if(m_boss_eg != null) {
			m_boss_eg.Active();
			// The boss controller is the enemy named "ride1_base" inside the boss group;
			// UpdateMain and the result handlers read its death state and HP every frame.
			m_boss_ec		= m_boss_eg.GetEnemyController("ride1_base");
		}
		//----------------------------
        m_score.InitializeScore();

		//開始時刻
		m_start_time	= m_time_manager.GetTime();

		// The server start time starts equal to the local one and is only changed when the player
		// continues after a time-over.
		m_start_time_server	= m_start_time;
		
		//UI
		//==========================
		//開始演出
		m_2d_ctrl.StartIntroDisp();
		
		//ポーズボタンを有効にするのは演出が終わってから
		m_2d_ctrl.SetValidPauseButton( false );

		//カウント
		m_time_manager.SetCountGameTime(false);
		
		//無敵を解除する
		m_time_manager.DisableInvincible();

		if( UnityEngine.Debug.isDebugBuild ){
			// In development builds the tutorial state is forced to End.
			m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
		}
	}

	// 更新
	protected override void Update () {
		//終了画面
		bool d = m_ui_quit.UpdateQuit();
		// The quit screen's visibility is compared with last frame's, so a pause is requested only
		// on the frame it opens and a resume only on the frame it closes. The status is recorded
		// when it opens, so if the game was already paused then, closing it does not resume.
		if( d ) {
			if( !m_is_disp_quit ) {
				m_quit_status		= m_status;
				m_is_requested_pause	= true;
			}
		} else {
			if( m_is_disp_quit && m_quit_status != eStatus.PAUSE ) {
				m_is_requested_resume = true;
			}
		}
		m_is_disp_quit	= d;

		//ポーズリクエストは、特定の状態で要求が来る
		if( (m_status != eStatus.START) &&
			(m_status != eStatus.MAIN) &&
			(m_status != eStatus.CLEAR) ) {
			//リクエストを無視
			m_is_requested_pause	= false;
		}
		//レジュームリクエストは、ポーズ状態のときしか要求が来ない
		if( m_status != eStatus.PAUSE ) {
			// Requests that the current status cannot handle are dropped here, so they never carry
			// over into a later status.
			m_is_requested_resume	= false;
		}

		//ステータスに応じてメイン関数を変更する
		m_update_main[(int)m_status]();
	}

	//ゲーム開始
	private void UpdateStart() {

		//演出が終わったらゲームを表示する
		if( !m_2d_ctrl.IsBossWindowDisp() ) {
			//ポーズボタンを有効にする
			m_2d_ctrl.SetValidPauseButton( true );
		}
		
		//ポーズボタンの処理
		if( m_is_requested_pause 
			&& m_2d_ctrl.GetValidPauseButton() ) {
			// A pause request is honoured only once the pause button is valid, which happens after
			// the boss intro window is gone.
			m_2d_ctrl.SetPauseState(true);
		}
		//一度処理したら、消去する
		if( m_is_requested_pause ) {
			// The request is consumed every frame whether or not it was honoured.
			m_is_requested_pause	= false;
		}

		//ポーズの処理
		if( m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() ){
			Pause();
		}else{
			//演出終了時、プレイヤーを動かせるようにする
			if( !m_2d_ctrl.IsStartIntroDisp() ) {
				m_player_ctrl.ActivePlayer = true;
				// Once the intro has ended, MAIN is entered and the player, gun and game-time
				// counting are enabled together, in a single frame.
				m_status = eStatus.MAIN;

				m_gun_ctrl.SetEnableGun( true );
				m_gun_ctrl.SetInvalidBombTime();
				//カウント
				m_time_manager.SetCountGameTime(true);
				
				//グリッドの耐久力が１００％か調べる
				CheckGrdDurabilityMaxFromStart();
			}
		}
	}

	//ゲームメイン
	private void UpdateMain () {
		//ゲームオーバー
		//==========================
		if(m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime()) {
			m_status	= eStatus.GAMEOVER;
			
			//時間切れ表示
			m_2d_ctrl.PlayTimeOver();
			m_2d_ctrl.SetValidPauseButton( false );
			
			// The current pause states of enemies, projectiles and camera are saved before
			// everything is paused, so UpdateGameOver can resume only what was running before the
			// time-over.
			m_is_pause_enemy_tmp		= m_is_pause_enemy;
			m_is_pause_projectile_tmp	= m_is_pause_projectile;
			
			PauseAllEnemy();
			PauseAllProjectile();
			
			IsCameraPause = m_camera_ctrl.IsPause();
			m_camera_ctrl.Pause();

			//選択していたアイテムを消費する処理
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();

			//QTEを止める
			m_player_ctrl.PauseQte();
			// Time-over is checked before boss death, so if both happen in the same frame the
			// stage goes to GAMEOVER.
			return;
		}

		// ボスの死亡が確認されたらクリア
		if( m_boss_ec.IsDead() ){
			m_status	= eStatus.CLEAR;
			// 倒したときの演出
			m_2d_ctrl.PlayStageClear();
			// エネミーの攻撃を止める
			PauseAllEnemy();
			//カウント止める
			m_time_manager.SetCountGameTime(false);
		
			//選択していたアイテムを消費する処理
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			return;
		}

		//ポーズリクエストは立っていたら強制実行
		if( m_is_requested_pause 
			&& m_2d_ctrl.GetValidPauseButton() ) {
			m_2d_ctrl.SetPauseState(true);
		}
		//一度処理したら、消去する
		if( m_is_requested_pause ) {
			m_is_requested_pause	= false;
		}

		//ポーズの処理
		if( m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() ){
			Pause();
		} else {
			// オーダー終了
			if( m_cur_order_index >= m_boss_order.Length ) {
				// Past the end of the order list no boss order runs, but the game-over and death
				// checks above still run every frame.
				return;
			}

			// 現在のオーダー
			eBossOrder cur_order	= m_boss_order[m_cur_order_index].boss_order;

			// オーダーの初期化
			if( !m_b_init_boss_order ) {
				// Init runs once per order; the update below then runs every frame, including the
				// frame of the init.
				m_init_main_boss[(int)cur_order]();
				m_b_init_boss_order	= true;
			}

			m_update_main_boss[(int)cur_order]();
			// The boss HP is pushed every frame an order runs, so the stored value is current when
			// the stage ends.
			SetBossHp( m_boss_ec.GetEnemy().m_hp );

			UpdateScoreSave();
		}
	}

	//ゲームクリア
	private void UpdateClear () {
		
		//ポーズボタンを押したとき
		if( m_is_requested_pause 
			&& m_2d_ctrl.GetValidPauseButton() ) {
			m_2d_ctrl.SetPauseState(true);
		}
		//一度処理したら、消去する
		if( m_is_requested_pause ) {
			m_is_requested_pause	= false;
		}

		//ポーズの処理
		if( m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() ){
			Pause();
		} else {
			// クリア表示が終わったら
			if( !m_2d_ctrl.IsPlaying (Game2DController.eText.CLEAR) ) {
				//クリア時間と、サーバー用タイム計算
				float end_time		= m_time_manager.GetTime();
				// Clear time is start minus end, and the server variant uses the start value that
				// a continue may have replaced.
				float clear_time	= m_start_time - end_time;
				float clear_time_server	= m_start_time_server - end_time;
				
				m_score.ClearTime		= clear_time;
				m_score.ClearTimeServer	= clear_time_server;
				m_score.ClearFlag		= true;
				
				//ダメにした量
				SetBossHp( m_boss_ec.GetEnemy().m_hp );

				//安全率
				CheckGrdDurabilityZero();

				//実績データマネージャー
				AchievementDataManager achievementManager = AchievementDataManager.GetInstance();
				//レイドボスを倒したフラグが立っていなかったら立てる
				if(!achievementManager.GetClearAchievement(AchievementDataManager.eAcievementFlag.KILL_RAID_BOSS)) {
					// The raid-boss achievement is only written when it is not already set.
					achievementManager.SetClearAchievement(AchievementDataManager.eAcievementFlag.KILL_RAID_BOSS, true);
				}
				Application.LoadLevel ("AfterStage");
			}
		}
	}

	//ゲームオーバー
	private void UpdateGameOver() {
	
		//時間切れ表示が終わったら
		if(m_2d_ctrl.IsEndTimeOver()) {
			// When the time-over display ends, the game either continues, if an item was used, or
			// records a failed result and leaves the stage.
			if(m_2d_ctrl.IsTimeOverUseItem() ) {
				m_status = eStatus.MAIN;
				
				//復帰しただけ時間経過させる
				m_time_manager.RecoverTime();
				// The start times are shifted after the time is recovered, so later clear-time
				// subtraction uses the new values.
				m_start_time	+= m_time_manager.GetTime();
				m_start_time_server	= m_time_manager.GetMaxTime();
				
				//復帰した
				m_2d_ctrl.SetValidPauseButton( true );
				m_2d_ctrl.ContinueGame();
				
				// Only systems that were running before the time-over, as saved in UpdateMain, are
				// resumed.
				if( !m_is_pause_enemy_tmp ) {
					ResumeAllEnemy();
				}
				if( !m_is_pause_projectile_tmp ) {
					ResumeAllProjectile();
				}
				
				if( !IsCameraPause ) {
					m_camera_ctrl.Resume();
				}
				
				//QTEを続ける
				m_player_ctrl.ResumeQte();
				
				//ゲーム復帰　弾を０個にしておく
				m_player_ctrl.ResetBulletNum();
				m_2d_ctrl.UpdateBulletLoadedNum(false);
				m_2d_ctrl.UpdateBulletTotalNum(false);
				m_2d_ctrl.Stop (Game2DController.eText.RELOAD);
				m_2d_ctrl.Stop (Game2DController.eText.CHANGE);

				//2秒ほど無敵にしておく
				m_time_manager.EnableInvincible( 2.0f );
				
			} else {
				//クリア判定
				float end_time		= m_time_manager.GetTime();
				float clear_time	= m_start_time - end_time;
				float clear_time_server	= m_start_time_server - end_time;
				
				m_score.ClearTime		= clear_time;
				m_score.ClearTimeServer	= clear_time_server;
				m_score.ClearFlag		= false;
				
				//ダメにした量
				SetBossHp( m_boss_ec.GetEnemy().m_hp );

				Application.LoadLevel ("AfterStage");
			}
		}
	}

	//ポーズ
	private void UpdatePause () {
		if( m_ui_quit.IsDisp() ) {
			// While the quit screen is shown, the pause button is made invalid, and that keeps the
			// end-of-pause branch below from running.
			m_2d_ctrl.SetValidPauseButton( false );
		} else {
	
			m_2d_ctrl.SetValidPauseButton( true );
		}

		//ポーズ状態で止めた部分を元に戻す
		if( m_is_requested_resume ) {
			m_2d_ctrl.SetPauseState( false );
			//要求消去
			m_is_requested_resume	= false;
		}

		//ポーズを終了
		if( !m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() ){

			// Leaving pause resets the timescale to 1 and restores m_prev_status and the saved
			// gun, time-count, enemy, projectile and camera states.
			Time.timeScale	= 1.0f;
			//前回のステータスに復帰
			m_status		= m_prev_status;
			if( m_is_enable_gun_tmp ) {			//発射可能なら
				m_2d_ctrl.ContinueGame();
			}
			m_2d_ctrl.ResumeUI();
			
			m_time_manager.SetCountGameTime( m_is_enable_time_count_tmp );
			
			//QTEを再開
			m_player_ctrl.ResumeQte();
			
			if( !m_is_pause_enemy_tmp ) {
				ResumeAllEnemy();
			}
			if( !m_is_pause_projectile_tmp ) {
				ResumeAllProjectile();
			}

			if( !IsCameraPause ) {
				m_camera_ctrl.Resume();
			}
		}
	}

	//---------------
	//次のオーダーがあるか
	public bool IsNextOrder{
		get{
			// True while another entry follows the current one; for example, with 4 orders and
			// index 3, 3+1 >= 4 gives false.
			if( m_cur_order_index+1 >= m_boss_order.Length ){
				return false;
			}
			return true;
		}
	}

	//---------------
	//次のオーダーを開始する
	private void StartNextOrder( bool b_plus_index ){
		// On the last order nothing changes: the index stays and the init flag stays set, so the
		// last order's update keeps running every frame without running its init again.
		if( IsNextOrder ){
			m_b_init_boss_order	= false;
			if( b_plus_index ){
				m_cur_order_index++;
			}
		}
	}

	//オーダーの値
	public float OrderValue{
		get{
			// The meaning depends on the order: a frame threshold for CAM_PAUSE, a target index
			// for GOTO_ORDER, or an action time for BOSS_BASE.
			return m_boss_order[m_cur_order_index].pur_value;
		}
	}

	//オーダーの位置
	public Vector3 OrderPos{
		get{
			// Used by BOSS_LAND as the boss's target position.
			return m_boss_order[m_cur_order_index].pur_pos;
		}
	}

	//---------------
	//カメラアニメーションのフレームをとる
	public int CamFrm{
		get{
			// Both values are truncated to int before the modulo, so the frame wraps within one
			// loop: for example, PlayingFrame 130.7 with MaxFrame 120 gives 130 % 120 = 10.
			return (int)m_camera_ctrl.PlayingFrame % (int)m_camera_ctrl.MaxFrame;
		}
	}

	//ボスの情報を取得する
	private EnemyGroup GetBossEnemyGroup() {
		EnemyGroup ret_enemy_group	= null;

		foreach(EnemyGroup index in m_enemy_group) {
			// Returns the first non-null group named "BossGroup", or null when none matches.
			if(index != null && index.name.Equals("BossGroup")) {
				ret_enemy_group	= index;
				break;
			}
		}

		return ret_enemy_group;
	}

	//--------------------
	//メッセージ受信
	//行動終了したか
	private void MessageActEnd( bool i_flag ){
		// Within this class it is only ever set to false, by each boss init; the true value that
		// ends a boss order has to come in through this method.
		m_b_act_end = i_flag;
	}
		
	//各オーダーの初期化〜更新

	//--------------------
	//カメラ再生
	private void InitMainBossCamPlay(){
		m_camera_ctrl.Play();
	}
	private void UpdateMainBossCamPlay(){
		// Camera play finishes within one frame: init starts the camera and this update moves
		// straight to the next order.
		m_b_init_boss_order = true;
		//カメラを始めたら即終了
		StartNextOrder( true );
	}
	//--------------------
	//カメラ一時停止
	private void InitMainBossCamPause(){
	}
	private void UpdateMainBossCamPause(){
		//現在のフレームが設定値を超えたら
		if( CamFrm >= OrderValue ){
			m_camera_ctrl.Pause();
			m_b_init_boss_order = true;
			//カメラを止めたら即終了
			StartNextOrder( true );
		}
	}
	
	//--------------------
	//カメラ再開
	private void InitMainBossCamResume(){
		m_camera_ctrl.Resume();
	}
	private void UpdateMainBossCamResume(){
		m_b_init_boss_order = true;
		//カメラを始めたら即終了
		StartNextOrder( true );
	}

	//--------------------
	// 任意のインデックスにジャンプ
	private void InitMainBossGotoOrder(){
	}
	private void UpdateMainBossGotoOrder(){
		//最終フレームに達したら
		if( CamFrm >= (int)m_camera_ctrl.MaxFrame-1 ){
			int index = (int)OrderValue;
			if( index >= 0 && index < m_boss_order.Length ){
				// An out-of-range value leaves the index on this order, so this order runs again.
				m_cur_order_index = index;
			}
			m_b_init_boss_order = true;
			// Passing false clears the init flag without advancing, so the jump target's init runs
			// on the next frame.
			StartNextOrder( false );
		}
	}
		
	//--------------------
	//ボス始動
	private void InitMainBossBossStart(){
		// Only this order activates the boss group's enemies before setting the start action, so
		// the other boss orders act on an enemy already activated by it.
		m_boss_eg.EnemyActive();
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_START;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossStart(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			// Each boss-action update has the same shape: wait for the act-end flag, then advance
			// one order.
			StartNextOrder( true );
		}
	}
	//--------------------
	//ボス射撃
	private void InitMainBossBossShoot(){
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_SHOOT;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossShoot(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	//--------------------
	//ボス攻撃
	private void InitMainBossBossAttack(){
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_ATK;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossAttack(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	//--------------------
	//ボスジャンプ
	private void InitMainBossBossJump(){
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_JUMP;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossJump(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	//--------------------
	//ボス召喚
	private void InitMainBossBossCall(){
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_CALL;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossCall(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	//--------------------
	//ボス待機
	private void InitMainBossBossBase(){
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_BASE;
		// The wait time comes from the order's pur_value.
		m_boss_ec.GetEnemy().ActTime	 = OrderValue;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossBase(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	//--------------------
	//ボス着地
	private void InitMainBossBossLand(){
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.RAID_BOSS1_LAND;
		m_boss_ec.GetEnemy().TargetPos	 = OrderPos;
		MessageActEnd( false );
	}
	private void UpdateMainBossBossLand(){
		if( m_b_act_end ){
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
}
