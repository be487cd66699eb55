/*
 * Runs the second boss stage as a per-frame state machine: Update first handles the retire dialog,
 * then calls one handler per eStatus (START, MAIN, CLEAR, GAMEOVER, PAUSE) through a delegate
 * table built in Awake. During MAIN the boss follows the serialized m_boss_order list. Each
 * entry's eBossOrder selects an init delegate, which runs once, and an update delegate, which runs
 * every frame until it moves m_cur_order_index forward. Camera steps wait on the camera frame,
 * boss steps give the boss Enemy an action type and wait for m_b_act_end, and GOTO_ORDER loops the
 * script back. The stage ends in CLEAR when the boss dies or in GAMEOVER when time runs out; both
 * record the score and load AfterStage, unless a time-recovery item continues play.
 */
using System;
using UnityEngine;

public class Boss2StageSceneController : StageSceneController
{
	/// <summary>
	/// One scripted step of the boss sequence, serialized so the step list can be edited on the
	/// component; which of the other fields matter depends on boss_order.
	/// </summary>
	[Serializable]
	public class cBossOrder
	{
		/// <summary>
		/// Used as an index into both delegate tables, so every entry must hold a real order; the
		/// default NUM equals the table length and is out of range.
		/// </summary>
		public eBossOrder boss_order = eBossOrder.NUM;	// ボスの動作種類
		/// <summary>
		/// Read through OrderValue: the camera frame to stop at for CAM_PAUSE, the action time for
		/// BOSS_BASE, and the step index to jump to for GOTO_ORDER (truncated to int).
		/// </summary>
		public float pur_value = 0.0f;					// 値設定用
		/// <summary>
		/// Read through OrderPos as the boss target for BOSS_L_MOVE, BOSS_R_MOVE and BOSS_JUMP;
		/// other orders ignore it.
		/// </summary>
		public Vector3 pur_pos = Vector3.zero;			// 位置設定用

		/// <summary>
		/// Private, so other code cannot create steps with new.
		/// </summary>
		private cBossOrder()
		{
		}
	}

	/// <summary>
	/// The values double as indices into m_init_main_boss and m_update_main_boss, so NUM is the
	/// table size; a new order has to go before NUM and be registered in Awake.
	/// </summary>
	public enum eBossOrder{
		CAM_PLAY = 0,
		CAM_PAUSE,
		CAM_RESUME,
		BOSS_START,
		BOSS_BASE,
		BOSS_L_MOVE,
		BOSS_R_MOVE,
		BOSS_ATK00,
		BOSS_ATK01,
		BOSS_ATK02,
		BOSS_JUMP,
		BOSS_LANDING,
		GOTO_ORDER,
		
		NUM
	};


	private delegate void UpDateMain();
	private delegate void InitMainBoss();
	private delegate void UpdateMainBoss();

	/// <summary>
	/// Indexed by (int)eStatus; Update calls the entry for m_status every frame.
	/// </summary>
	private UpDateMain[] m_update_main;
	/// <summary>
	/// Indexed by (int)eBossOrder: the init entry runs once when a step becomes current, and the
	/// update entry runs every MAIN frame after that.
	/// </summary>
	private InitMainBoss[] m_init_main_boss;
	private UpdateMainBoss[] m_update_main_boss;

	/// <summary>
	/// Array position is play order, and GOTO_ORDER targets are positions in this array.
	/// </summary>
	public cBossOrder[] m_boss_order;				// ボスの動作順序

	/// <summary>
	/// False means the current step's init has not run yet; StartNextOrder clears it, and
	/// UpdateMain sets it right after calling init.
	/// </summary>
	private bool m_b_init_boss_order = false;		// 一度だけ必要な初期化に使用
	private int m_cur_order_index;					// 現在の動作の順番インデックス

	private EnemyGroup m_boss_eg;					// ボス一まとめ
	private EnemyController m_boss_ec;				// ボスそのもの

	/// <summary>
	/// Set to true only through MessageActEnd and reset to false by each boss step's init, so a
	/// boss step ends on the first action-end message after its init.
	/// </summary>
	private bool m_b_act_end;						// 一つの動作が終了したかのフラグ

	/// <summary>
	/// Builds the dispatch tables before any Update runs; the status table has five slots, one for
	/// each status the controller handles.
	/// </summary>
	protected override void Awake()
	{
		m_status = eStatus.START;
		
		m_update_main = new UpDateMain[5];
		m_update_main[(int)eStatus.START] = UpdateStart;
		m_update_main[(int)eStatus.MAIN] = UpdateMain;
		m_update_main[(int)eStatus.CLEAR] = UpdateClear;
		m_update_main[(int)eStatus.GAMEOVER] = UpdateGameOver;
		m_update_main[(int)eStatus.PAUSE] = UpdatePause;
		
		m_b_init_boss_order = false;

		m_init_main_boss = new InitMainBoss[(int)eBossOrder.NUM];
		m_update_main_boss = new UpdateMainBoss[(int)eBossOrder.NUM];

		m_init_main_boss[(int)eBossOrder.CAM_PLAY] = InitMainBossCamPlay;
		m_update_main_boss[(int)eBossOrder.CAM_PLAY] = UpdateMainBossCamPlay;
		m_init_main_boss[(int)eBossOrder.CAM_PAUSE] = InitMainBossCamPause;
		m_update_main_boss[(int)eBossOrder.CAM_PAUSE] = UpdateMainBossCamPause;
		m_init_main_boss[(int)eBossOrder.CAM_RESUME] = InitMainBossCamResume;
		m_update_main_boss[(int)eBossOrder.CAM_RESUME] = UpdateMainBossCamResume;
		m_init_main_boss[(int)eBossOrder.BOSS_START] = InitMainBossBossStart;
		m_update_main_boss[(int)eBossOrder.BOSS_START] = UpdateMainBossBossStart;
		m_init_main_boss[(int)eBossOrder.BOSS_BASE] = InitMainBossBossBase;
		m_update_main_boss[(int)eBossOrder.BOSS_BASE] = UpdateMainBossBossBase;
		m_init_main_boss[(int)eBossOrder.BOSS_L_MOVE] = InitMainBossLeftMove;
		m_update_main_boss[(int)eBossOrder.BOSS_L_MOVE] = UpdateMainBossLeftMove;
		m_init_main_boss[(int)eBossOrder.BOSS_R_MOVE] = InitMainBossRightMove;
		m_update_main_boss[(int)eBossOrder.BOSS_R_MOVE] = UpdateMainBossRightMove;
		m_init_main_boss[(int)eBossOrder.BOSS_ATK00] = InitMainBossAttack00;
		m_update_main_boss[(int)eBossOrder.BOSS_ATK00] = UpdateMainBossAttack00;
		m_init_main_boss[(int)eBossOrder.BOSS_ATK01] = InitMainBossAttack01;
		m_update_main_boss[(int)eBossOrder.BOSS_ATK01] = UpdateMainBossAttack01;
		m_init_main_boss[(int)eBossOrder.BOSS_ATK02] = InitMainBossAttack02;
		m_update_main_boss[(int)eBossOrder.BOSS_ATK02] = UpdateMainBossAttack02;
		m_init_main_boss[(int)eBossOrder.BOSS_JUMP] = InitMainBossJump;
		m_update_main_boss[(int)eBossOrder.BOSS_JUMP] = UpdateMainBossJump;
		m_init_main_boss[(int)eBossOrder.BOSS_LANDING] = InitMainBossLanding;
		m_update_main_boss[(int)eBossOrder.BOSS_LANDING] = UpdateMainBossLanding;
		m_init_main_boss[(int)eBossOrder.GOTO_ORDER] = InitMainBossGotoOrder;
		m_update_main_boss[(int)eBossOrder.GOTO_ORDER] = UpdateMainBossGotoOrder;

		// Play always begins at the first step.
		m_cur_order_index = 0;

		// BGMスタート
		BgmManager.GetInstance().StartBGM("Game");
	}
	
	/// <summary>
	/// Finds and caches scene objects by name; Update and the status handlers then use them
	/// directly, so these objects have to exist in the scene.
	/// </summary>
	protected override void Start()
	{
		// プレイヤー取得
		m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();
		m_player_ctrl.Initialize();
		
		// 2Dコントローラー取得
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();
		m_2d_ctrl.Initialize();
		
		// カメラコントローラー取得
		m_camera_ctrl = GameObject.Find("Player").GetComponent<CameraController>();
		
		// エネミー設定
		m_enemy = GameObject.Find("Enemy");
		
		// タイムマネージャー初期化
		m_time_manager = TimeManager.GetInstance();
		// Falls back to the component on MainSystem when GetInstance returns null.
		if (m_time_manager == null)
		{
			m_time_manager = GameObject.Find("MainSystem").GetComponent<TimeManager>();
		}
		
		// スコアマネージャー取得
		m_score = ScoreManager.GetInstance();
		
		// ガンコントローラー取得
		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();

		// リタイアUI取得
		m_ui_quit = GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit = false;

		// 動作終了初期化
		m_b_act_end = false;

		// エネミーグループ取得
		if (m_enemy != null)
		{
			// GetBossEnemyGroup searches this array for the boss group.
			m_enemy_group = m_enemy.GetComponentsInChildren<EnemyGroup>();
		}

		// ボスグループ取得
		m_boss_eg = GetBossEnemyGroup();
		// The boss controller is looked up inside the boss group by the object name bos2_base, and
		// UpdateMain reads it every frame.
		if (m_boss_eg != null)
		{
			// ボスコントローラー取得
			m_boss_ec = m_boss_eg.GetEnemyController("bos2_base");
		}

		// スコア初期化
		m_score.InitializeScore();
		
		
		// 開始した時間を取得
		m_start_time = m_time_manager.GetTime();
		// Both start readings begin equal and only diverge when a time-out continue resets the
		// server one.
		m_start_time_server = m_start_time;
		
		// チュートリアル開始
		m_2d_ctrl.StartIntroDisp();
		
		//「一時停止ボタン無効
		m_2d_ctrl.SetValidPauseButton(false);
		
		// 経過時間カウント無効
		m_time_manager.SetCountGameTime(false);
		
		// プレイヤー無敵モードを無効
		m_time_manager.DisableInvincible();
		
		// デバッグ用チュートリアル無しプレイ
		if (Debug.isDebugBuild)
		{
			// Debug builds mark the tutorial as finished.
			m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
		}
	}
	
	/// <summary>
	/// The retire-dialog bookkeeping runs first, so pause and resume requests raised this frame
	/// reach the status handler called at the end.
	/// </summary>
	protected override void Update()
	{
		// リタイアダイアログ更新
		bool b_quit_update = m_ui_quit.UpdateQuit();
		if (b_quit_update)
		{
			// The dialog has just opened: remember the status it opened in and request a pause.
			if (!m_is_disp_quit)
			{
				m_quit_status = m_status;
				m_is_requested_pause = true;
			}
		}
		else
		{
			if (m_is_disp_quit)
			{
				// The dialog has just closed: resume only if the game was not already paused
				// before the dialog opened, so closing it over a manual pause keeps the pause.
				if (m_quit_status != eStatus.PAUSE)
				{
					m_is_requested_resume = true;
				}
			}
		}
		m_is_disp_quit = b_quit_update;
		
		// ポーズ状態にできないステータスなら強制解除しとく
		if (m_status != eStatus.START && m_status != eStatus.MAIN && m_status != eStatus.CLEAR)
		{
			// Pause requests only count in START, MAIN and CLEAR; anywhere else they are dropped
			// so they cannot fire later.
			m_is_requested_pause = false;
		}
		
		// ポーズ状態じゃないなら強制解除しとく
		if (m_status != eStatus.PAUSE)
		{
			// A resume request outside PAUSE is thrown away rather than kept for a later pause.
			m_is_requested_resume = false;
		}

		// 状態更新
		m_update_main[(int)m_status]();
	}
	
	/// <summary>
	/// Waits for the intro to end while allowing pause, then switches to MAIN and enables the
	/// player, the gun and game-time counting.
	/// </summary>
	private void UpdateStart()
	{
		if (!m_2d_ctrl.IsBossWindowDisp())
		{
			//「一時停止ボタン有効
			m_2d_ctrl.SetValidPauseButton(true);
		}
		
		if (m_is_requested_pause)
		{
			// A pause request only takes effect while the pause button is valid; it is cleared
			// either way just below.
			if (m_2d_ctrl.GetValidPauseButton())
			{
				// 一時停止状態に
				m_2d_ctrl.SetPauseState(true);
			}
		}
		
		// 一時停止要求解除
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}
		
		// Entering pause ends this frame's work, so the intro check waits until play resumes.
		if (m_2d_ctrl.IsPause())
		{
			if (m_2d_ctrl.GetValidPauseButton())
			{
				// ポーズ
				Pause();
				return;
			}
		}
		
		// チュートリアルが終わったらメインステート
		if (!m_2d_ctrl.IsStartIntroDisp())
		{
			//「プレイヤー有効
			m_player_ctrl.ActivePlayer = true;
			
			// メインステートへ
			m_status = eStatus.MAIN;
			
			// ガンコントローラーを有効
			m_gun_ctrl.SetEnableGun(true);
			
			// 爆弾無効時間をセット
			m_gun_ctrl.SetInvalidBombTime();
			
			// 経過時間カウント有効
			m_time_manager.SetCountGameTime(true);
			
			// ダメージ得点計算用の耐久値設定
			CheckGrdDurabilityMaxFromStart();
		}
	}
	
	/// <summary>
	/// The order of checks matters: a time-out wins over boss death in the same frame, and both
	/// come before pause handling and the boss script.
	/// </summary>
	private void UpdateMain()
	{
		// 時間切れになったらタイムオーバー
		if (m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime())
		{
			m_status = eStatus.GAMEOVER;
			m_2d_ctrl.PlayTimeOver();
			
			// ボタンを無効化
			m_2d_ctrl.SetValidPauseButton(false);
			
			// Records whether enemies, projectiles and the camera were already paused, so a
			// continue in UpdateGameOver resumes only what this time-out stopped.
			m_is_pause_enemy_tmp = m_is_pause_enemy;
			m_is_pause_projectile_tmp = m_is_pause_projectile;
			PauseAllEnemy();
			PauseAllProjectile();
			IsCameraPause = m_camera_ctrl.IsPause();
			m_camera_ctrl.Pause();
			
			// 装備を保存
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			m_player_ctrl.PauseQte();
			return;
		}

		// ボスが死んだらステージクリア
		if (m_boss_ec.IsDead())
		{
			// Clear pauses the enemies and stops game-time counting, but leaves projectiles and
			// the camera running.
			m_status = eStatus.CLEAR;
			m_2d_ctrl.PlayStageClear();
			PauseAllEnemy();
			
			m_time_manager.SetCountGameTime(false);
			
			// 装備を保存
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			return;
		}
		
		if (m_is_requested_pause)
		{
			if (m_2d_ctrl.GetValidPauseButton())
			{
				// 一時停止状態に
				m_2d_ctrl.SetPauseState(true);
			}
		}
		
		// 一時停止要求解除
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}
		
		if (m_2d_ctrl.IsPause())
		{
			if (m_2d_ctrl.GetValidPauseButton())
			{
				// ポーズ
				Pause();
				return;
			}
		}

		// This only triggers when m_boss_order is empty, because StartNextOrder and GOTO_ORDER
		// keep the index in range; boss HP and score updates are skipped as well.
		if (m_cur_order_index >= m_boss_order.Length)
		{
			return;
		}

		eBossOrder cur_boss_order = m_boss_order[m_cur_order_index].boss_order;

		// 決められた動作を初回だけ初期化
		if (!m_b_init_boss_order)
		{
			// Init runs in the same frame as the step's first update, so that update always sees
			// the settings init made.
			m_init_main_boss[(int)cur_boss_order]();
			m_b_init_boss_order = true;
		}

		// 決められた動作の更新
		m_update_main_boss[(int)cur_boss_order]();

		SetBossHp(m_boss_ec.GetEnemy().m_hp);

		// スコアのセーブ用更新
		UpdateScoreSave();
	}
	
	/// <summary>
	/// Keeps pause available during the clear display; once the CLEAR text has stopped playing, it
	/// stores the result, saves and loads AfterStage.
	/// </summary>
	private void UpdateClear()
	{
		if (m_is_requested_pause)
		{
			if (m_2d_ctrl.GetValidPauseButton())
			{
				// 一時停止状態に
				m_2d_ctrl.SetPauseState(true);
			}
		}
		
		// 一時停止要求解除
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}
		
		if (m_2d_ctrl.IsPause())
		{
			if (m_2d_ctrl.GetValidPauseButton())
			{
				// ポーズ
				Pause();
				return;
			}
		}

		if (!m_2d_ctrl.IsPlaying(Game2DController.eText.CLEAR))
		{
			float stay_time = m_time_manager.GetTime();
			// The result time is the start reading minus the current reading, e.g. a start of 180
			// and a current reading of 60 give 120.
			float time = m_start_time - stay_time;
			float time_server = m_start_time_server - stay_time;

			m_score.ClearTime = time;
			m_score.ClearTimeServer = time_server;
			m_score.ClearFlag = true;
			SetBossHp(m_boss_ec.GetEnemy().m_hp);

			// ゲームデータの保存
			SaveDataManager.GetInstance().SaveScore();
			
			// 制限時間内にクリアした際に最大耐久値を回復
			CheckGrdDurabilityZero();
			
			// 実績獲得用データ加算
			AchievementDataManager achievement_data_manager = AchievementDataManager.GetInstance();
			achievement_data_manager.KillBossNum++;
			
			Application.LoadLevel("AfterStage");
		}
	}
	
	/// <summary>
	/// Waits for the time-over display to finish, then either continues play after a time-recovery
	/// item or writes a failed result and leaves for AfterStage.
	/// </summary>
	private void UpdateGameOver()
	{
		// 2Dにタイムオーバー演出中かどうかを聞く
		if (!m_2d_ctrl.IsEndTimeOver())
		{
			// Nothing happens until the time-over display has ended.
			return;
		}
		
		// 2Dにタイムオーバー演出中でかつタイムリミット回復フラグが経っていたらゲーム再開
		if (m_2d_ctrl.IsTimeOverUseItem())
		{
			// ステートをメインに
			m_status = eStatus.MAIN;
			
			// 時間回復
			m_time_manager.RecoverTime();
			
			// スタート時間を微調整
			m_start_time += m_time_manager.GetTime();
			// After recovery the local start reading is raised by the recovered time, so later
			// results still subtract from it; e.g. start 180, time out at 0, recover to 60 gives
			// 240, and a clear at 20 gives 240 - 20 = 220. The server start instead restarts from
			// GetMaxTime().
			m_start_time_server = m_time_manager.GetMaxTime();
			
			//「一時停止ボタン有効にする
			m_2d_ctrl.SetValidPauseButton(true);
			
			m_2d_ctrl.ContinueGame();
			
			// Resume only what was running before the time-out, as recorded in UpdateMain.
			if (!m_is_pause_enemy_tmp)
			{
				ResumeAllEnemy();
			}
			if (!m_is_pause_projectile_tmp)
			{
				ResumeAllProjectile();
			}
			if (!IsCameraPause)
			{
				m_camera_ctrl.Resume();
			}
			m_player_ctrl.ResumeQte();
			
			// 残弾が0だとゲームオーバー表示のままになるのを防ぐ
			m_player_ctrl.ResetBulletNum();
			m_2d_ctrl.UpdateBulletLoadedNum(false);
			m_2d_ctrl.UpdateBulletTotalNum(false);

			// リロードと武器交換を終わらせて、動作出来るようにしておく
			m_2d_ctrl.Stop(Game2DController.eText.RELOAD);
			m_2d_ctrl.Stop(Game2DController.eText.CHANGE);
			
			// Turns on player invincibility with a value of 2.0 right after the continue.
			m_time_manager.EnableInvincible(2.0f);
		}
		else
		{
			float stay_time = m_time_manager.GetTime();
			// Same time calculation as in UpdateClear, but ClearFlag is false.
			float time = m_start_time - stay_time;
			float time_server = m_start_time_server - stay_time;
			
			m_score.ClearTime = time;
			m_score.ClearTimeServer = time_server;
			m_score.ClearFlag = false;
			SetBossHp(m_boss_ec.GetEnemy().m_hp);
			
			// ゲームデータの保存
			SaveDataManager.GetInstance().SaveScore();
			
			Application.LoadLevel("AfterStage");
		}
	}
	
	private void UpdatePause()
	{
		// リタイアダイアログ表示
		if (m_ui_quit.IsDisp())
		{
			// A disabled pause button blocks the unpause check below, so the game stays paused
			// while the retire dialog is shown.
			m_2d_ctrl.SetValidPauseButton(false);
		}
		else
		{
			// ポーズボタン有効
			m_2d_ctrl.SetValidPauseButton(true);
		}

		// A resume request from the closing retire dialog clears the pause state, so the check
		// below unpauses in this same frame.
		if (m_is_requested_resume)
		{
			// ポーズして無いことにして復帰
			m_2d_ctrl.SetPauseState(false);
			
			// リクエスト解除
			m_is_requested_resume = false;
		}


		// To undo the pause, restore the time scale and the status saved in m_prev_status, then
		// restart the gun, UI, game-time counting, QTE, enemies, projectiles and camera according
		// to the *_tmp flags.
		if (!m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton())
		{
			// ポーズをとく
			Time.timeScale = 1.0f;
			
			// 先ほどの状態に戻す
			m_status = m_prev_status;
			
			if (m_is_enable_gun_tmp)
			{
				// ガンを使えるようにする
				m_2d_ctrl.ContinueGame();
			}
			
			// UIも表示
			m_2d_ctrl.ResumeUI();
			
			m_time_manager.SetCountGameTime(m_is_enable_time_count_tmp);
			
			// QTE再開
			m_player_ctrl.ResumeQte();
			
			if (!m_is_pause_enemy_tmp)
			{
				ResumeAllEnemy();
			}
			if (!m_is_pause_projectile_tmp)
			{
				ResumeAllProjectile();
			}
			if (!IsCameraPause)
			{
				m_camera_ctrl.Resume();
			}
		}
	}

	// 次の動作が有るか
	public bool IsNextOrder
	{
		get
		{
			// True while the current step is not the last; e.g. with 4 steps at index 3, 4 < 4 is
			// false.
			return m_cur_order_index + 1 < m_boss_order.Length;
		}
	}

	// 動作順序カウントを進める
	private void StartNextOrder(bool b_plus_index)
	{
		// On the last step nothing changes; the caller has already set m_b_init_boss_order, so
		// that step's update keeps running every frame and its init never runs again.
		if (!IsNextOrder)
		{
			return;
		}

		// 進めたら変数を初期化
		m_b_init_boss_order = false;
		
		// カウントを進める
		if (b_plus_index)
		{
			// With b_plus_index false only the init flag is reset; GOTO_ORDER uses this to start
			// the step it jumped to.
			m_cur_order_index++;
		}
	}

	// 値
	public float OrderValue
	{
		get
		{
			// OrderValue and OrderPos both read the current step, so they depend on
			// m_cur_order_index being in range.
			return m_boss_order[m_cur_order_index].pur_value;
		}
	}

	// 移動先の位置
	public Vector3 OrderPos
	{
		get
		{
			return m_boss_order[m_cur_order_index].pur_pos;
		}
	}

	// カメラの現在のフレーム
	public int CamFrm
	{
		get
		{
			// Gives the frame within the current camera loop, with both values truncated to int;
			// e.g. frame 250.7 with MaxFrame 200 gives 250 % 200 = 50.
			return (int)m_camera_ctrl.PlayingFrame % (int)m_camera_ctrl.MaxFrame;
		}
	}

	// ボスのグループを取得( ハードコーディング )
	private EnemyGroup GetBossEnemyGroup()
	{
		// Returns the first non-null group named BossGroup, or null when none matches.
		EnemyGroup eg = null;
		foreach (EnemyGroup v_eg in m_enemy_group)
		{
			if (v_eg != null)
			{
				if (v_eg.name.Equals("BossGroup"))
				{
					eg = v_eg;
					break;
				}
			}
		}

		return eg;
	}

	// 動作終了
	private void MessageActEnd(bool i_flag)
	{
		// Sets the flag that every boss step's update polls; a step advances on the first frame it
		// is true.
		m_b_act_end = i_flag;
	}


	// カメラの再生
	private void InitMainBossCamPlay()
	{
		// CAM_PLAY and CAM_RESUME start the camera in init, and their update advances in the same
		// frame.
		m_camera_ctrl.Play();
	}

	// カメラの再生
	private void UpdateMainBossCamPlay()
	{
		// Finishing at once means the next step's init runs on the following frame.
		m_b_init_boss_order = true;
		StartNextOrder(true);
	}

	// カメラの停止
	private void InitMainBossCamPause()
	{}

	// カメラの停止
	private void UpdateMainBossCamPause()
	{
		// Waits until the wrapped camera frame reaches OrderValue; e.g. with 90 the camera stops
		// once CamFrm is 90 or more.
		if (CamFrm >= OrderValue)
		{
			m_camera_ctrl.Pause();
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}
	
	// カメラの再生再開
	private void InitMainBossCamResume()
	{
		m_camera_ctrl.Resume();
	}

	// カメラの再生再開
	private void UpdateMainBossCamResume()
	{
		m_b_init_boss_order = true;
		StartNextOrder(true);
	}

	// ボスの開始演出
	private void InitMainBossBossStart()
	{
		// エネミーを有効化
		m_boss_eg.EnemyActive();

		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_START;

		// 動作終了初期化
		m_b_act_end = false;
	}
	
	// ボスの開始演出
	private void UpdateMainBossBossStart()
	{
		// Every boss step follows this pattern: init sets the boss action and clears m_b_act_end,
		// and update waits for MessageActEnd and then advances.
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}
	
	// ボスの待機状態
	private void InitMainBossBossBase()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_BASE;
		// BOSS_BASE passes OrderValue to the boss as its action time.
		m_boss_ec.GetEnemy().ActTime = OrderValue;

		// 動作終了初期化
		m_b_act_end = false;
	}
	
	// ボスの待機状態
	private void UpdateMainBossBossBase()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// 左へ移動
	private void InitMainBossLeftMove()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_L_MOVE;
		// Move and jump steps give the boss OrderPos as its target and mark the target as set.
		m_boss_ec.GetEnemy().TargetPos = OrderPos;
		m_boss_ec.GetEnemy().IsTargetPos = true;

		// 動作終了初期化
		m_b_act_end = false;
	}

	// 左へ移動
	private void UpdateMainBossLeftMove()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// 右へ移動
	private void InitMainBossRightMove()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_R_MOVE;
		m_boss_ec.GetEnemy().TargetPos = OrderPos;
		m_boss_ec.GetEnemy().IsTargetPos = true;

		// 動作終了初期化
		m_b_act_end = false;
	}

	// 右へ移動
	private void UpdateMainBossRightMove()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// 炎攻撃
	private void InitMainBossAttack00()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_ATK00;

		// 動作終了初期化
		m_b_act_end = false;
	}
	
	// 炎攻撃
	private void UpdateMainBossAttack00()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// レーザー攻撃
	private void InitMainBossAttack01()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_ATK01;

		// 動作終了初期化
		m_b_act_end = false;
	}
	
	// レーザー攻撃
	private void UpdateMainBossAttack01()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}
	
	// 爆弾攻撃
	private void InitMainBossAttack02()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_ATK02;

		// 動作終了初期化
		m_b_act_end = false;
	}
	
	// 爆弾攻撃
	private void UpdateMainBossAttack02()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// ジャンプ
	private void InitMainBossJump()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_JUMP;
		m_boss_ec.GetEnemy().TargetPos = OrderPos;
		m_boss_ec.GetEnemy().IsTargetPos = true;

		// 動作終了初期化
		m_b_act_end = false;
	}

	// ジャンプ
	private void UpdateMainBossJump()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// 着地
	private void InitMainBossLanding()
	{
		// ボスの行動を設定
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS2_LANDING;

		// 動作終了初期化
		m_b_act_end = false;
	}

	// 着地
	private void UpdateMainBossLanding()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}

	// 指定のオーダーへ更新
	private void InitMainBossGotoOrder()
	{}
	
	// 指定のオーダーへ更新
	private void UpdateMainBossGotoOrder()
	{
		// カメラが最終フレームで
		if (CamFrm >= (int)m_camera_ctrl.MaxFrame - 1)
		{
			// 指定の動作へ飛ぶ
			int order_index = (int)OrderValue;
			// Jumps only once the camera reaches its last frame. An out-of-range OrderValue leaves
			// the index unchanged, so this step stays current and checks again; e.g. OrderValue
			// 2.0 with 5 steps jumps to the third step.
			if (order_index >= 0 && order_index < m_boss_order.Length)
			{
				m_cur_order_index = order_index;
			}

			m_b_init_boss_order = true;
			// Resets the init flag without advancing, so the target step's init runs next frame;
			// if the target is the last step, IsNextOrder is false, the flag stays set and that
			// init does not run.
			StartNextOrder(false);
		}
	}
}
