/*
 * Runs a boss stage as a state machine. Each frame, Update turns the quit dialog opening and
 * closing into pause and resume requests, then calls the handler for the current eStatus. In MAIN
 * the fight follows the serialized m_boss_order script: the current entry's init delegate runs
 * once, guarded by m_b_init_boss_order, and its update delegate runs every frame until it calls
 * StartNextOrder. Boss-action orders set the boss's action type, pause the camera and wait for
 * m_b_act_end through MessageActEnd. Camera orders compare the looped camera frame with the
 * entry's value. Clear and game over save the score and load AfterStage.
 */
using UnityEngine;

public class BossStageSceneController : StageSceneController
{
	/// <summary>
	/// Each value indexes the init and update delegate tables built in Awake; NUM gives their size.
	/// </summary>
	public enum eBossOrder
	{
		CAM_PLAY,   //スタート（プレイヤー後方移動停止）（パラメータ：開始フレーム）
		CAM_PAUSE,  //一時停止（プレイヤー固定）（パラメータ：一時停止フレーム）
		CAM_RESUME,     //再開（プレイヤー後方移動停止）（パラメータ：なし）
		GOTO_ORDER, //指定オーダーまで移動（プレイヤー固定）（パラメータ：指定オーダーindex）
		BOSS_START, //ボススタート
		BOSS_SHOOT,     //ボス行動遠距離
		BOSS_ATTACK,    //ボス行動近距離
		BOSS_R_JUMP,    //ボス行動リードジャンプ右
		BOSS_L_JUMP,    //ボス行動リードジャンプ左
		BOSS_CALL,  //ボス行動呼び出し
		BOSS_BASE,
		NUM,
	}

	private delegate void InitMainBoss();
	private delegate void UpdateMainBoss();
	/// <summary>
	/// One scripted step. pur_value is read per kind: a looped camera frame for CAM_PAUSE, or a
	/// target index for GOTO_ORDER. pur_pos is the jump target for the two jump orders.
	/// </summary>
	[System.Serializable]
	public class cBossOrder
	{
		public eBossOrder	boss_order;	//オーダー
		public float		pur_value;	//ボスのパラメータ
		public Vector3		pur_pos;	//ボスのパラメータ座標情報
		private cBossOrder() {
			boss_order = eBossOrder.NUM;
			pur_value = 0.0f;
			pur_pos = Vector3.zero;
		}
	}
	///　各ボス行動ごとの初期化関数
	private InitMainBoss[]		m_init_main_boss;
	///　各ボス行動ごとのアップデート
	private UpdateMainBoss[]	m_update_main_boss;

	delegate void UpDateMain();

	//各状態の更新関数
	private UpDateMain[] m_update_main;
	/// <summary>
	/// The script walked by m_cur_order_index. When the index reaches Length, UpdateMain stops
	/// running orders but still checks time-out and boss death.
	/// </summary>
	public cBossOrder[]	m_boss_order;
	/// <summary>
	/// False means the current entry's init delegate has not run yet. Only StartNextOrder resets
	/// it, and only when a next entry exists.
	/// </summary>
	private bool m_b_init_boss_order;
	private int	m_cur_order_index;

	private EnemyGroup m_boss_eg;
	private EnemyController m_boss_ec;

	///　ボスの行動の終了
	private bool m_b_act_end;

	/// <summary>
	/// m_update_main has five slots indexed by the eStatus cast, so each of the five registered
	/// statuses must map to 0..4.
	/// </summary>
	protected override void Awake()
	{
		m_status = eStatus.START;

		m_update_main = new UpDateMain[5];
		m_update_main[(int)eStatus.START] = new UpDateMain(UpdateStart);
		m_update_main[(int)eStatus.MAIN] = new UpDateMain(UpdateMain);
		m_update_main[(int)eStatus.CLEAR] = new UpDateMain(UpdateClear);
		m_update_main[(int)eStatus.GAMEOVER] = new UpDateMain(UpdateGameOver);
		m_update_main[(int)eStatus.PAUSE] = new UpDateMain(UpdatePause);

		m_b_init_boss_order = false;
		//各ボス行動ごとの初期化関数
		m_init_main_boss = new InitMainBoss[(int)eBossOrder.NUM];
		// Both tables are sized NUM, and every kind below NUM is registered, so any script entry
		// with a valid kind can be dispatched.
		m_update_main_boss = new UpdateMainBoss[(int)eBossOrder.NUM];
		m_init_main_boss[(int)eBossOrder.CAM_PLAY]		= InitMainBossCamPlay;
		m_update_main_boss[(int)eBossOrder.CAM_PLAY]	= UpdateMainBossCamPlay;
		m_init_main_boss[(int)eBossOrder.CAM_PAUSE]		= InitMainBossCamPause;
		m_update_main_boss[(int)eBossOrder.CAM_PAUSE]	= UpdateMainBossCamPause;
		m_init_main_boss[(int)eBossOrder.CAM_RESUME]	= InitMainBossCamResume;
		m_update_main_boss[(int)eBossOrder.CAM_RESUME]	= UpdateMainBossCamResume;
		m_init_main_boss[(int)eBossOrder.GOTO_ORDER]	= InitMainBossGotoOrder;
		m_update_main_boss[(int)eBossOrder.GOTO_ORDER]	= UpdateMainBossGotoOrder;
		m_init_main_boss[(int)eBossOrder.BOSS_START]	= InitMainBossBossStart;
		m_update_main_boss[(int)eBossOrder.BOSS_START]	= UpdateMainBossBossStart;
		m_init_main_boss[(int)eBossOrder.BOSS_SHOOT]	= InitMainBossBossShoot;
		m_update_main_boss[(int)eBossOrder.BOSS_SHOOT]	= UpdateMainBossBossShoot;
		m_init_main_boss[(int)eBossOrder.BOSS_ATTACK]	= InitMainBossBossAttack;
		m_update_main_boss[(int)eBossOrder.BOSS_ATTACK]	= UpdateMainBossBossAttack;
		m_init_main_boss[(int)eBossOrder.BOSS_R_JUMP]	= InitMainBossBossRightJump;
		m_update_main_boss[(int)eBossOrder.BOSS_R_JUMP]	= UpdateMainBossBossRightJump;
		m_init_main_boss[(int)eBossOrder.BOSS_L_JUMP]	= InitMainBossBossLeftJump;
		m_update_main_boss[(int)eBossOrder.BOSS_L_JUMP]	= UpdateMainBossBossLeftJump;
		m_init_main_boss[(int)eBossOrder.BOSS_CALL]		= InitMainBossBossCall;
		m_update_main_boss[(int)eBossOrder.BOSS_CALL]	= UpdateMainBossBossCall;
		m_init_main_boss[(int)eBossOrder.BOSS_BASE]		= InitMainBossBossBase;
		m_update_main_boss[(int)eBossOrder.BOSS_BASE]	= UpdateMainBossBossBase;

		m_cur_order_index = 0;

		BgmManager.GetInstance().StartBGM("Game");

	}
	// Use this for initialization
	protected override void Start()
	{
		// Player, GameSystem, Enemy, MainSystem and /GunController are found by object name.
		m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();
		m_player_ctrl.Initialize();
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();
		m_2d_ctrl.Initialize();

		m_camera_ctrl = GameObject.Find("Player").GetComponent<CameraController>();

		m_enemy = GameObject.Find("Enemy");
		m_time_manager = TimeManager.GetInstance();
		if(m_time_manager == null)  m_time_manager = GameObject.Find("MainSystem").GetComponent<TimeManager>();
		m_score = ScoreManager.GetInstance();

		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();

		m_ui_quit = GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit = false;
		m_b_act_end = false;
		// m_enemy_group must be filled before GetBossEnemyGroup iterates it on the next line.
		if (m_enemy != null) m_enemy_group = m_enemy.GetComponentsInChildren<EnemyGroup>();
		m_boss_eg = this.GetBossEnemyGroup();
		// m_boss_ec is set only when a group named BossGroup exists. The boss's hp and death are
		// read through it every MAIN frame.
		if(m_boss_eg != null) {
			//一旦全アクティブにする
			m_boss_eg.Active();
			//ボスの敵コントローラーを取得しておく
			m_boss_ec = m_boss_eg.GetEnemyController("bos_base");
		}

		m_score.InitializeScore();

		// Clear time is later computed as start minus current time, so the clock counts down. For
		// example, start 120 and now 75 gives 45.
		m_start_time = m_time_manager.GetTime();
		m_start_time_server = m_start_time;
		m_2d_ctrl.StartIntroDisp();
		// During the intro the pause button is off and game time is not counted. UpdateStart
		// switches both on.
		m_2d_ctrl.SetValidPauseButton(false);
		m_time_manager.SetCountGameTime(false);
		m_time_manager.DisableInvincible();


		if(Debug.isDebugBuild)
		{
			// 本体用 Symbolsが変更できないのでここに
			// 通常はMyScoreからもらう！
			m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;	// チュートリアル済み
		}
	}

	// Update is called once per frame
	protected override void Update ()
	{
		// The frame the quit dialog opens, the current status is remembered and a pause is
		// requested. The frame it closes, a resume is requested unless the game was already in
		// PAUSE, so a manual pause stays in place.
		bool is_quit = m_ui_quit.UpdateQuit();
		if(is_quit) {
			if(!m_is_disp_quit) {
				m_quit_status = m_status;
				m_is_requested_pause = true;
			}
		} else if(m_is_disp_quit) {
			if(m_quit_status != eStatus.PAUSE) {
				m_is_requested_resume = true;
			}
		}
		m_is_disp_quit = is_quit;
		// Pause requests are only honored in START, MAIN and CLEAR, and resume requests only in
		// PAUSE. Stale requests are dropped so they cannot fire in a later state.
		if(m_status != eStatus.START && m_status != eStatus.MAIN
		   && m_status != eStatus.CLEAR) {
			m_is_requested_pause = false;
		}
		if(m_status != eStatus.PAUSE) {
			m_is_requested_resume = false;
		}

		//現在の状態ごとの更新関数実行
		m_update_main[(int)m_status]();
	}

	private void UpdateStart()
	{
		if(!m_2d_ctrl.IsBossWindowDisp()) {
			m_2d_ctrl.SetValidPauseButton(true);
		}
		// A pause request takes effect only while the pause button is valid. Either way it is
		// consumed on the next line.
		if(m_is_requested_pause && m_2d_ctrl.GetValidPauseButton()) {
			m_2d_ctrl.SetPauseState(true);
		}
		if(m_is_requested_pause) m_is_requested_pause = false;
		if(m_2d_ctrl.IsPause()
		   && m_2d_ctrl.GetValidPauseButton())
		{
			Pause();
		}
		else
		{
			// Once the intro display ends, play begins: the player is activated, the gun is
			// enabled and game time starts counting.
			if(!m_2d_ctrl.IsStartIntroDisp()) {
				m_player_ctrl.ActivePlayer = true;
				//イントロ表示終了
				m_status = eStatus.MAIN;
				//メイン時の処理
				m_gun_ctrl.SetEnableGun(true);
				m_gun_ctrl.SetInvalidBombTime();
				m_time_manager.SetCountGameTime(true);

				CheckGrdDurabilityMaxFromStart();
			}
		}
	}

	private void UpdateMain()
	{
		// The time-out check comes first, so it wins over boss death on the same frame. The
		// current pause states of enemies, projectiles and camera are saved so a continue restores
		// only what was running.
		if(m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime())
		{
			m_status = eStatus.GAMEOVER;
			m_2d_ctrl.PlayTimeOver();
			m_2d_ctrl.SetValidPauseButton(false);
			m_is_pause_enemy_tmp = m_is_pause_enemy;
			m_is_pause_projectile_tmp = m_is_pause_projectile;
			PauseAllEnemy();
			PauseAllProjectile();
			IsCameraPause = m_camera_ctrl.IsPause();
			m_camera_ctrl.Pause();
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			m_player_ctrl.PauseQte();
		}
		else if(m_boss_ec.IsDead())
		{
			// Boss death moves the stage to CLEAR. Only enemies are paused, and the game-time
			// count is switched off.
			m_status = eStatus.CLEAR;
			m_2d_ctrl.PlayStageClear();
			PauseAllEnemy();
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			m_time_manager.SetCountGameTime(false);
		}
		else
		{
			if(m_is_requested_pause && m_2d_ctrl.GetValidPauseButton()) {
				m_2d_ctrl.SetPauseState(true);
			}
			if(m_is_requested_pause) m_is_requested_pause = false;
			if(m_2d_ctrl.IsPause()
			   && m_2d_ctrl.GetValidPauseButton())
			{
				Pause();
			}
			else
			{
				//今のorderから動作を決める
				if(m_cur_order_index >= m_boss_order.Length) return;	//オーバーしてたら何もしない
				// The kind of the current script entry picks which init and update delegates run.
				eBossOrder	cur_order = m_boss_order[m_cur_order_index].boss_order;

				if(!m_b_init_boss_order)
				{
					m_init_main_boss[(int)cur_order]();
					m_b_init_boss_order = true;
				}

				// The update delegate runs every MAIN frame, including the frame its init ran.
				m_update_main_boss[(int)cur_order]();


				// Boss hp and score are saved every frame while orders run.
				SetBossHp(m_boss_ec.GetEnemy().m_hp);
				UpdateScoreSave();
			}
		}
	}

	/// <summary>
	/// While the clear text plays, the stage waits. After that the clear time is recorded, the
	/// score is saved and AfterStage is loaded.
	/// </summary>
	private void UpdateClear()
	{
		if(m_is_requested_pause && m_2d_ctrl.GetValidPauseButton()) {
			m_2d_ctrl.SetPauseState(true);
		}
		if(m_is_requested_pause) m_is_requested_pause = false;
		if(m_2d_ctrl.IsPause()
		   && m_2d_ctrl.GetValidPauseButton())
		{
			Pause();
		}
		else
		{
			//クリアタイム取得、ハイスコア保存
			if(!m_2d_ctrl.IsPlaying(Game2DController.eText.CLEAR))
			{
				float time = m_time_manager.GetTime();
				float clear_time = m_start_time - time;
				float clear_time_server = m_start_time_server - time;
				m_score.ClearTime = clear_time;
				m_score.ClearTimeServer = clear_time_server;
				m_score.ClearFlag = true;

				SetBossHp(m_boss_ec.GetEnemy().m_hp);
				SaveDataManager.GetInstance().SaveScore();

				// 耐久ゼロのパーツがないかチェック
				CheckGrdDurabilityZero();

				// ボス撃破回数保存
				AchievementDataManager achieve = AchievementDataManager.GetInstance();
				// The boss kill count increases only on this clear path, never on game over.
				achieve.KillBossNum++;

				Application.LoadLevel("AfterStage");
			}
		}
	}

	private void UpdateGameOver()
	{
		// Waits for the time-over display to end, then either continues with a used item or
		// records a failed run.
		if(m_2d_ctrl.IsEndTimeOver())
		{
			if(m_2d_ctrl.IsTimeOverUseItem()) {
				m_status = eStatus.MAIN;
				m_time_manager.RecoverTime();
				// After RecoverTime, the recovered time is added so start minus current still
				// gives total play. For example, start 120 and recover to 60 gives 180; ending at
				// 20 gives 160, which is 120 + 40.
				m_start_time += m_time_manager.GetTime();
				// The server start is reset to the maximum time, so ClearTimeServer counts only
				// from the continue.
				m_start_time_server = m_time_manager.GetMaxTime();
				m_2d_ctrl.SetValidPauseButton(true);
				m_2d_ctrl.ContinueGame();
				// Only things that were running before the time-out are resumed, using the flags
				// saved in UpdateMain.
				if(!m_is_pause_enemy_tmp) ResumeAllEnemy();
				if(!m_is_pause_projectile_tmp) ResumeAllProjectile();
				if(!IsCameraPause) {
					m_camera_ctrl.Resume();
				}
				m_player_ctrl.ResumeQte();
				m_player_ctrl.ResetBulletNum();
				m_2d_ctrl.UpdateBulletLoadedNum(false);
				m_2d_ctrl.UpdateBulletTotalNum(false);
				m_2d_ctrl.Stop(Game2DController.eText.RELOAD);
				m_2d_ctrl.Stop(Game2DController.eText.CHANGE);

				//無敵にしよう
				m_time_manager.EnableInvincible(2.0f);
			}
			else
			{
				//クリアタイム取得、ハイスコア保存
				float time = m_time_manager.GetTime();
				float clear_time = m_start_time - time;
				float clear_time_server = m_start_time_server - time;
				m_score.ClearTime = clear_time;
				m_score.ClearTimeServer = clear_time_server;
				m_score.ClearFlag = false;

				SetBossHp(m_boss_ec.GetEnemy().m_hp);
				SaveDataManager.GetInstance().SaveScore();

				Application.LoadLevel("AfterStage");
			}
		}
	}

	private void UpdatePause()
	{
		// While the quit dialog is shown, the pause button is invalid, so the game cannot be
		// unpaused beneath it.
		if(m_ui_quit.IsDisp()) {
			m_2d_ctrl.SetValidPauseButton(false);
		} else {
			m_2d_ctrl.SetValidPauseButton(true);
		}
		if(m_is_requested_resume) {
			m_2d_ctrl.SetPauseState(false);
			m_is_requested_resume = false;
		}
		// On unpause, timeScale goes back to 1 and the status returns to m_prev_status. Gun, time
		// count, enemies, projectiles and camera are restored from the saved flags.
		if(!m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton())
		{
			Time.timeScale = 1.0f;

			m_status = m_prev_status;
			if(m_is_enable_gun_tmp) {
				m_2d_ctrl.ContinueGame();
			}
			m_2d_ctrl.ResumeUI();
			m_time_manager.SetCountGameTime(m_is_enable_time_count_tmp);
			m_player_ctrl.ResumeQte();
			if(!m_is_pause_enemy_tmp) ResumeAllEnemy();
			if(!m_is_pause_projectile_tmp) ResumeAllProjectile();
			if(!IsCameraPause) {
				m_camera_ctrl.Resume();
			}
		}
	}

	//===GETTER
	public bool IsNextOrder {
		// True while another entry follows the current one. For example, with Length 5, index 3
		// gives true and index 4 gives false.
		get {	return (m_cur_order_index + 1 >= m_boss_order.Length ? false : true);	}
	}

	//-----------------------------------------
	//　Function	: オーダーの段取りを始める
	//　param[in]	: b_plus_index = true	次へ
	//　            : b_plus_index = false	次のindexをそのまま使う
	//　return	: 
	//-----------------------------------------
	private void StartNextOrder(bool b_plus_index)
	{
		// On the last entry nothing changes, so its update delegate keeps running each frame
		// without its init repeating.
		if(IsNextOrder)
		{
			m_b_init_boss_order = false;
			// GOTO_ORDER passes false because it has already written the target index itself.
			if(b_plus_index)	m_cur_order_index++;
		}
	}

	public float OrderValue {
		get {	return m_boss_order[m_cur_order_index].pur_value;	}
	}

	public Vector3 OrderPos {
		get {	return m_boss_order[m_cur_order_index].pur_pos;	}
	}

	public int CamFrm {
		// The camera's playing frame is wrapped into 0..MaxFrame-1 after truncation. For example,
		// frame 650 with MaxFrame 300 gives 50.
		get {	return ((int)m_camera_ctrl.PlayingFrame % (int)m_camera_ctrl.MaxFrame);	}
	}

	//-----------------------------------------
	//　Function	: 今表示されているボスをリターンする
	//　param	: 
	//　return	: 
	//-----------------------------------------
	private EnemyGroup GetBossEnemyGroup()
	{
		// Returns the first non-null group named exactly BossGroup, or null when there is none.
		EnemyGroup group = null;
		foreach(EnemyGroup eg in m_enemy_group) {
			if( (eg != null) && (eg.name.Equals("BossGroup")) ) {
				group = eg;
				break;
			}
		}
		return group;
	}

	//-----------------------------------------
	//　Function	: アクション終了
	//　param	: 
	//　return	: 
	//-----------------------------------------
	private void MessageActEnd(bool i_flag)
	{
		// Sets m_b_act_end, which the boss-action update delegates poll to know the current action
		// has finished.
		m_b_act_end = i_flag;
	}

	//===	各ボス行動ごとの初期化関数
	private void InitMainBossCamPlay()	{	m_camera_ctrl.Play();	}
	private void UpdateMainBossCamPlay()
	{
		// The flag is set true before StartNextOrder, which clears it only when a next entry
		// exists. On the last entry it stays true.
		m_b_init_boss_order = true;
		StartNextOrder(true);
	}

	private void InitMainBossCamPause()	{}
	private void UpdateMainBossCamPause()
	{
		// Waits until the looped camera frame reaches the entry's value. For example, value 120
		// pauses at frame 120 of the loop.
		if(CamFrm >= this.OrderValue) {
			m_camera_ctrl.Pause();
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	private void InitMainBossCamResume()	{	m_camera_ctrl.Resume();	}
	private void UpdateMainBossCamResume() 
	{
		m_b_init_boss_order = true;
		StartNextOrder(true);
	}

	private void InitMainBossGotoOrder()	{}
	private void UpdateMainBossGotoOrder()
	{
		// Waits for the last frame of the camera loop, then jumps to the truncated OrderValue. An
		// out-of-range value keeps the current index, so this GOTO entry's init runs again and
		// waits for another loop.
		if(CamFrm >= ((int)m_camera_ctrl.MaxFrame - 1)) {
			//ボス攻撃モードにする
			int index = (int)this.OrderValue;
			if(index >= 0 && index < m_boss_order.Length) m_cur_order_index = index;
			m_b_init_boss_order = true;
			StartNextOrder(false);
		}
	}

	private void InitMainBossBossStart()
	{
		// Boss start also activates the boss group's enemies before the first action.
		m_boss_eg.EnemyActive();
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_START;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossStart()
	{
		// Each boss action pauses the camera in its init and resumes it only after the action
		// reports its end.
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}

	private void InitMainBossBossShoot()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_SHOOT;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossShoot()
	{
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}

	private void InitMainBossBossAttack()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_ATK;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossAttack()
	{
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}

	private void InitMainBossBossLeftJump()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_L_JUMP;
		// Jumps hand the entry's pur_pos to the boss as its target position.
		m_boss_ec.GetEnemy().TargetPos = this.OrderPos;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossLeftJump()
	{
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}

	private void InitMainBossBossRightJump()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_R_JUMP;
		m_boss_ec.GetEnemy().TargetPos = this.OrderPos;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossRightJump()
	{
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}

	private void InitMainBossBossCall()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_CALL;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossCall()
	{
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}

	private void InitMainBossBossBase()
	{
		// The base action follows the same pattern: set the type, pause the camera, clear the end
		// flag and wait.
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS_BASE;
		m_camera_ctrl.Pause();
		this.MessageActEnd(false);
	}
	private void UpdateMainBossBossBase()
	{
		if(m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
			m_camera_ctrl.Resume();
		}
	}
}
