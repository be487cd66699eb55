/*
 * Drives the third boss stage: a top-level state machine (start, main, clear, game over, pause)
 * runs each frame, and during the main state it steps through an inspector-set script of boss and
 * camera orders. Awake builds delegate tables indexed by the status and order enums, Start gathers
 * the scene objects, and Update dispatches by m_status. Each script entry gets its Init handler
 * once, then its Update handler every frame until it calls StartNextOrder. Most boss handlers
 * finish only when m_b_act_end turns true, and MessageActEnd is the method that sets it. Clear and
 * game over write the score and load the result scene.
 */
using UnityEngine;

public class Boss3StageSceneController : StageSceneController
{
	/// <summary>
	/// Values double as indices into m_init_main_boss and m_update_main_boss, so the order here
	/// must match those table entries; NUM sizes the tables at 13.
	/// </summary>
	public enum eBossOrder
	{
		CAM_PLAY				= 0,
		CAM_PAUSE				,
		CAM_RESUME				,
		BOSS_WAIT				,
		BOSS_MOVE_A				,
		BOSS_MOVE_B				,
		BOSS_CALL				,
		BOSS_HOLD				,
		BOSS_RELEASE			,
		BOSS_ATTACK				,
		BOSS_MOVE_A_WITH_CAM	,
		BOSS_MOVE_C_WITH_CAM,
		GOTO_ORDER,
		NUM						,
	};
	/// <summary>
	/// One scripted step; pur_value is read differently per order: a camera frame, seconds to wait,
	/// a child count, a look-at flag (nonzero means true) or a jump index.
	/// </summary>
	[System.Serializable]
	public class cBossOrder
	{
		public eBossOrder boss_order;
		public float pur_value;
		public Vector3 pos;
		public float speed;

		private cBossOrder()
		{
			boss_order	= eBossOrder.NUM;
			pur_value	= 0.0f;
			pos			= Vector3.zero;
			speed		= 0.0f;
		}
	}
	
	private delegate void					UpDateMain();
	private delegate void InitMainBoss();
	private delegate void UpdateMainBoss();
	
	/// <summary>
	/// Indexed by (int)m_status, so the entries must follow the eStatus order START, MAIN, CLEAR,
	/// GAMEOVER, PAUSE.
	/// </summary>
	private UpDateMain[]			m_update_main;
	private InitMainBoss[]			m_init_main_boss;
	private UpdateMainBoss[]		m_update_main_boss;

	public cBossOrder[] m_boss_order;
	/// <summary>
	/// False means the current order still needs its Init handler; UpdateMain sets it after calling
	/// Init and StartNextOrder clears it when the order changes.
	/// </summary>
	private bool		m_b_init_boss_order;
	private int			m_cur_order_index;

	private EnemyGroup			m_boss_eg;
	private EnemyController	m_boss_ec;
	private Boss3				m_boss;

	/// <summary>
	/// Completion flag for the current boss action; each boss Init resets it and the matching
	/// Update waits for it.
	/// </summary>
	private bool		m_b_act_end;
	/// <summary>
	/// Used only by the MoveC camera order to require the camera frame to wrap before pausing.
	/// </summary>
	private bool		m_camera_looped;

	private float m_wait_time;

	protected override void Awake()
	{
		m_status			= eStatus.START;
		
		m_update_main		= new UpDateMain[]
		{
			UpdateStart,			// START
			UpdateMain,				// MAIN
			UpdateClear,			// CLEAR
			UpdateGameOver,			// GAMEOVER
			UpdatePause,			// PAUSE
		};

		m_b_init_boss_order	= false;
		m_init_main_boss	= new InitMainBoss[(int)eBossOrder.NUM]
		{
			InitMainBossCamPlay,
			InitMainBossCamPause,
			InitMainBossCamResume,
			InitMainBossBossWait,
			InitMainBossBossMoveA,
			InitMainBossBossMoveB,
			InitMainBossBossCall,
			InitMainBossBossHold,
			InitMainBossBossRelease,
			InitMainBossBossAttack,
			InitMainBossBossMoveA_Cam,
			InitMainBossBossMoveC_Cam,
			InitMainBossGotoOrder
		};
		// Same index order as m_init_main_boss; a mismatch would pair one order's Init with
		// another order's Update.
		m_update_main_boss	= new UpdateMainBoss[(int)eBossOrder.NUM]
		{
			UpdateMainBossCamPlay,
			UpdateMainBossCamPause,
			UpdateMainBossCamResume,
			UpdateMainBossBossWait,
			UpdateMainBossBossMoveA,
			UpdateMainBossBossMoveB,
			UpdateMainBossBossCall,
			UpdateMainBossBossHold,
			UpdateMainBossBossRelease,
			UpdateMainBossBossAttack,
			UpdateMainBossBossMoveA_Cam,
			UpdateMainBossBossMoveC_Cam,
			UpdateMainBossGotoOrder
		};
		m_cur_order_index	= 0;

		BgmManager.GetInstance().StartBGM("Game");
	}
	
	// 初期設定.
	protected override void Start()
	{
		// PlayerのController.
		m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();
		m_player_ctrl.Initialize();
		
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();
		m_2d_ctrl.Initialize();
		
		// カメラコントローラー.
		m_camera_ctrl = GameObject.Find("Player").GetComponent<CameraController>();
		
		// 敵グループ取得.
		m_enemy = GameObject.Find("Enemy");
		
		// 時間管理.
		m_time_manager = TimeManager.GetInstance();
		if (m_time_manager == null)
			m_time_manager = GameObject.Find("MainSystem").GetComponent<TimeManager>();
		
		// スコア管理.
		m_score = ScoreManager.GetInstance();
		
		//GunControllerの取得
		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();
		
		// 終了UIコンポーネントの取得.
		m_ui_quit = GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit = false;

		m_b_act_end	= false;

		if (m_enemy != null)
			m_enemy_group	= m_enemy.GetComponentsInChildren<EnemyGroup>();
		
		//ボスグループ.
		m_boss_eg	= GetBossEnemyGroup();
		//ボスの取得.
		if (m_boss_eg != null)
			m_boss_ec	= m_boss_eg.GetEnemyController("bos3_base");
		// Finding "bos3_base" depends on the BossGroup lookup above, which itself needs
		// m_enemy_group to be filled first.
		m_boss = m_boss_ec.GetEnemy().GetComponent<Boss3>();
		// The player's sphere collider radius becomes the boss's target distance range.
		m_boss.TargetDistRange = GameObject.Find("Player").GetComponent<SphereCollider>().radius;
		
		// スコア関連初期化.
		m_score.InitializeScore();
		
		// ゲーム開始時間.
		m_start_time		= m_time_manager.GetTime();
		// Both start times begin equal; clear time is later computed as start minus current time.
		m_start_time_server	= m_start_time;
		
		// 導入演出開始.
		m_2d_ctrl.StartIntroDisp();
		
		// ボスウィンドウ表示が終了するまでポーズボタンを無効にしておく.
		m_2d_ctrl.SetValidPauseButton(false);
		
		// ゲーム時間カウントを止める.
		m_time_manager.SetCountGameTime(false);
		// Until the intro ends the clock is stopped and the pause button is disabled; UpdateStart
		// turns both back on.
		m_time_manager.DisableInvincible();
		
		// デバッグ版なら、チュートリアルを飛ばす.
		if (Debug.isDebugBuild)
			m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
	}
	
	// 更新.
	protected override void Update()
	{
		// 終了するか、しないか、の問い合わせが来たか.
		bool is_disp_quit = m_ui_quit.UpdateQuit();
		// When the quit dialog opens, the current status is remembered and a pause requested; when
		// it closes, a resume is requested only if the game was not already paused before the
		// dialog.
		if (is_disp_quit)
		{
			if (m_is_disp_quit == false)
			{
				m_quit_status			= m_status;
				m_is_requested_pause	= true;
			}
		}
		else
		{
			if (m_is_disp_quit && (m_quit_status != eStatus.PAUSE))
				m_is_requested_resume	= true;
		}
		m_is_disp_quit = is_disp_quit;
		
		// ポーズ要求をクリア.
		if ((m_status != eStatus.START) && (m_status != eStatus.MAIN) && (m_status != eStatus.CLEAR))
			m_is_requested_pause	= false;
		if (m_status != eStatus.PAUSE)
			m_is_requested_resume	= false;
		
		// Dispatches to the per-status handler; the cast relies on m_status staying within the
		// five table entries.
		m_update_main[(int)m_status]();
	}
	
	// 開始処理.
	void UpdateStart()
	{
		// ボスウィンドウ表示が終わったら、ポーズボタン表示.
		if (m_2d_ctrl.IsBossWindowDisp() == false)
			m_2d_ctrl.SetValidPauseButton(true);
		
		// ポーズ要求か.
		if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton())
			m_2d_ctrl.SetPauseState(true);
		
		// ポーズ要求をクリア.
		if (m_is_requested_pause)
			m_is_requested_pause	= false;
		
		// ポーズ処理.
		if (m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton())
		{
			// Returning here skips the intro check, so the switch to MAIN waits until the game is
			// unpaused.
			Pause();
			return;
		}
		
		// 導入演出が終わるとメイン状態へ.
		if (m_2d_ctrl.IsStartIntroDisp() == false)
		{
			// Player, gun and game clock are only enabled once the intro display finishes; bombs
			// stay blocked.
			m_player_ctrl.ActivePlayer	= true;
			m_status					= eStatus.MAIN;
			
			// 使っていい武器にしてくれい.
			m_gun_ctrl.SetEnableGun(true);
			// ボムは、打てんよ.
			m_gun_ctrl.SetInvalidBombTime();
			
			// ゲーム時間カウント開始.
			m_time_manager.SetCountGameTime(true);

			// 壊れた装備数をチェック.
			CheckGrdDurabilityMaxFromStart();
		}
	}
	
	// メイン.
	void UpdateMain()
	{
		// ゲームオーバーか.
		if (m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime())
		{
			// Enemy, projectile and camera pause states are saved before pausing everything, so a
			// continue resumes only what was running before time ran out.
			m_status							= eStatus.GAMEOVER;
			m_2d_ctrl.PlayTimeOver();
			m_2d_ctrl.SetValidPauseButton(false);
			m_is_pause_enemy_tmp	= m_is_pause_enemy;
			m_is_pause_projectile_tmp	= m_is_pause_projectile;
			PauseAllEnemy();
			PauseAllProjectile();
			IsCameraPause = m_camera_ctrl.IsPause();
			m_camera_ctrl.Pause();
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			m_player_ctrl.PauseQte();
		}
		// ボス倒したか.
		else if (m_boss_ec.IsDead())
		{
			// Clearing takes priority over pause handling in this frame, and the game clock stops
			// so the clear time is fixed.
			m_status						= eStatus.CLEAR;
			m_2d_ctrl.PlayStageClear();
			PauseAllEnemy();
			m_time_manager.SetCountGameTime(false);
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
		}
		else
		{
			// ポーズ要求か.
			if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton())
				m_2d_ctrl.SetPauseState(true);

			// ポーズ要求をクリア.
			if (m_is_requested_pause)
				m_is_requested_pause	= false;
				
			// ポーズ処理.
			if (m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton())
			{
				Pause();
				return;
			}

			// Past the end of the script the boss gets no more orders, though HP and score saving
			// below are also skipped.
			if (m_cur_order_index >= m_boss_order.Length)
				return;
			int boss_order	= (int)m_boss_order[m_cur_order_index].boss_order;
			// Init runs once per order; StartNextOrder clears the flag so the next order's Init
			// runs on the following frame.
			if (!m_b_init_boss_order)
			{
				m_init_main_boss[boss_order]();
				m_b_init_boss_order	= true;
			}
			m_update_main_boss[boss_order]();
			
			SetBossHp(m_boss_ec.GetEnemy().m_hp);
			UpdateScoreSave();
		}
	}

	// ステージクリア.
	void UpdateClear()
	{
		// ポーズ要求か.
		if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton())
			m_2d_ctrl.SetPauseState(true);

		// ポーズ要求をクリア.
		if (m_is_requested_pause)
			m_is_requested_pause	= false;
			
		// ポーズ処理.
		if (m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton())
		{
			Pause();
			return;
		}
		if (m_2d_ctrl.IsPlaying(Game2DController.eText.CLEAR) == false)
		{
			// クリア時間をスコアに入れる.
			float cur_time			= m_time_manager.GetTime();
			// Time counts down, so start minus current is the elapsed time: start 120 and current
			// 45 give a clear time of 75.
			float clear_time		= m_start_time - cur_time;
			float clear_time_server	= m_start_time_server - cur_time;
			m_score.ClearTime			= clear_time;
			m_score.ClearTimeServer		= clear_time_server;
			m_score.ClearFlag			= true;
			SetBossHp(m_boss_ec.GetEnemy().m_hp);
			SaveDataManager.GetInstance().SaveScore();
			
			// 獲得した装備をチェック.
			CheckGrdDurabilityZero();
			
			// 実績情報を更新.
			AchievementDataManager a_dm	= AchievementDataManager.GetInstance();
			// Boss kill count is increased only on a clear, not on game over.
			a_dm.KillBossNum++;
			
			// リザルト画面へ.
			Application.LoadLevel("AfterStage");
		}
	}
	
	// ゲームオーバー.
	void UpdateGameOver()
	{
		// タイムオーバー演出が終了したか.
		if (m_2d_ctrl.IsEndTimeOver())
		{
			// 使用してゲームを再開するか.
			if (m_2d_ctrl.IsTimeOverUseItem())
			{
				// メインに戻し.
				m_status					= eStatus.MAIN;
				// 時間を進め.
				m_time_manager.RecoverTime();
				// Adding the recovered time keeps start minus current equal to total play: start
				// 120, timed out at 0, recovered to 60 makes start 180, so at current 30 the
				// elapsed time is 150.
				m_start_time			+= m_time_manager.GetTime();
				m_start_time_server		= m_time_manager.GetMaxTime();
				// ポーズボタンを押せるように.
				m_2d_ctrl.SetValidPauseButton(true);
				// 停止中の演出を進める.
				m_2d_ctrl.ContinueGame();

				// 進行停止中の、敵を再開.
				if (m_is_pause_enemy_tmp == false)
					ResumeAllEnemy();

				// 進行停止中の、射出物を再開.
				if (m_is_pause_projectile_tmp == false)
					ResumeAllProjectile();

				// カメラ停止中かどうか.
				if (IsCameraPause == false)
					m_camera_ctrl.Resume();
				// QTEを再開.
				m_player_ctrl.ResumeQte();
				// リロードを再開.
				m_player_ctrl.ResetBulletNum();
				// Ammo display and the reload and change prompts are reset so the player resumes
				// with a full load.
				m_2d_ctrl.UpdateBulletLoadedNum(false);
				m_2d_ctrl.UpdateBulletTotalNum(false);
				m_2d_ctrl.Stop(Game2DController.eText.RELOAD);
				m_2d_ctrl.Stop(Game2DController.eText.CHANGE);
				
				// 無敵を付与.
				m_time_manager.EnableInvincible(2.0f);
			}
			else
			{
				// クリア時間をスコアに入れる.
				float cur_time				= m_time_manager.GetTime();
				float clear_time			= m_start_time - cur_time;
				float clear_time_server		= m_start_time_server - cur_time;
				m_score.ClearTime			= clear_time;
				m_score.ClearTimeServer		= clear_time_server;
				m_score.ClearFlag			= false;
				// On game over the boss HP is saved together with ClearFlag set to false.
				SetBossHp(m_boss.m_hp);
				SaveDataManager.GetInstance().SaveScore();
				
				// リザルト画面へ.
				Application.LoadLevel("AfterStage");
			}
		}
	}
	
	// ポーズ.
	void UpdatePause()
	{
		// ゲーム終了UIが表示されているときは.
		if (m_ui_quit.IsDisp())
		{
			// UI経由でのポーズ終了は出来ない.
			m_2d_ctrl.SetValidPauseButton(false);
		}
		else
		{
			// UI経由のポーズ終了を戻す.
			m_2d_ctrl.SetValidPauseButton(true);
		}
		
		// ポーズ終了要求.
		if (m_is_requested_resume)
		{
			// A resume request from the quit dialog closes the pause state, which the check below
			// then treats like a button press.
			m_2d_ctrl.SetPauseState(false);
			m_is_requested_resume	= false;
		}
		
		// ポーズボタンを推したら.
		if ((m_2d_ctrl.IsPause() == false) && m_2d_ctrl.GetValidPauseButton())
		{
			// 時間再開.
			Time.timeScale		= 1.0f;
			// ステータスを戻し.
			m_status			= m_prev_status;
			// 銃を使っていいなら.
			if (m_is_enable_gun_tmp)
				// 進行を再開.
				m_2d_ctrl.ContinueGame();
			// 停止前のUI状態に.
			m_2d_ctrl.ResumeUI();
			// ポーズ前の時間カウント状態に.
			m_time_manager.SetCountGameTime(m_is_enable_time_count_tmp);
			// ポーズ入ったのでQTEを進める.
			m_player_ctrl.ResumeQte();
			// 進行停止中の、敵を再開.
			if (m_is_pause_enemy_tmp == false)
				ResumeAllEnemy();
			// 進行停止中の、射出物を再開.
			if (m_is_pause_projectile_tmp == false)
				ResumeAllProjectile();
			
			// カメラ停止中かどうか.
			if (IsCameraPause == false)
				m_camera_ctrl.Resume();
		}
	}
	
	#region public variables.
	
	public bool IsNextOrder
	{
		// True only when another entry follows: with 5 orders, index 3 gives true and index 4
		// gives false.
		get { return (((m_cur_order_index + 1) >= m_boss_order.Length) ? false : true); }
	}
	
	// 次の指示に変更.
	private void StartNextOrder(bool b_plus_index)
	{
		// At the last order nothing changes, so the init flag stays set and that order's Update
		// keeps running every frame without a new Init.
		if (IsNextOrder)
		{
			m_b_init_boss_order				= false;
			// False is used by GotoOrder, which has already set the index and only needs the init
			// flag cleared.
			if (b_plus_index)
				++m_cur_order_index;
		}
	}
	public float OrderValue
	{
		get { return m_boss_order[m_cur_order_index].pur_value; }
	}
	public Vector3 OrderPos
	{
		get { return m_boss_order[m_cur_order_index].pos; }
	}
	public float OrderSpeed
	{
		get { return m_boss_order[m_cur_order_index].speed; }
	}
	public int CamFrm
	{
		// Wraps the camera's playing frame into one loop: frame 250 with a max of 200 gives 50.
		get { return (int)m_camera_ctrl.PlayingFrame % (int)m_camera_ctrl.MaxFrame; }
	}
	
	#endregion// public variables.
	#region private methods.
	
	/// <summary>
	/// Returns the first non-null group named "BossGroup", or null if there is none.
	/// </summary>
	private EnemyGroup GetBossEnemyGroup()
	{
		EnemyGroup eg	= null;
		
		foreach (EnemyGroup e in m_enemy_group)
		{
			if (e != null)
			{
				if (e.name.Equals("BossGroup"))
				{
					eg	= e;
					break;
				}
			}
		}
		
		return eg;
	}
	
	/// <summary>
	/// Sets the flag the boss order handlers poll to end their current action.
	/// </summary>
	private void MessageActEnd(bool i_flag)
	{
		m_b_act_end	= i_flag;
	}
	
	private void InitMainBossCamPlay()
	{
		m_camera_ctrl.Play();
	}
	private void UpdateMainBossCamPlay()
	{
		// Camera play, resume and similar orders finish in a single frame.
		m_b_init_boss_order	= true;
		StartNextOrder(true);
	}
	private void InitMainBossCamPause()
	{
	}
	private void UpdateMainBossCamPause()
	{
		// Waits until the looped camera frame reaches pur_value, then pauses the camera and moves
		// on.
		if (CamFrm >= (int)OrderValue)
		{
			m_camera_ctrl.Pause();
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossCamResume()
	{
		m_camera_ctrl.Resume();
	}
	private void UpdateMainBossCamResume()
	{
		m_b_init_boss_order	= true;
		StartNextOrder(true);
	}
	
	private void InitMainBossBossWait()
	{
		m_boss.CurrentType	= Enemy.eActType.BOSS3_BASE;
		m_wait_time			= 0.0f;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossWait()
	{
		// Accumulates seconds, so pur_value 2.5 ends the wait after about 2.5 seconds; m_b_act_end
		// can also end it sooner.
		m_wait_time+= Time.deltaTime;
		if (m_wait_time >= OrderValue)
			m_b_act_end	= true;
		
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossMoveA()
	{
		// Runs before the switch, so the boss group is activated even when the hold state matches
		// no case.
		m_boss_eg.EnemyActive();// まず、ボスを活動状態に.
		
		Enemy.eActType type	= Enemy.eActType.BOSS3_BASE;
		switch (m_boss.HoldState)
		{
		case Boss3.Hold.Barrel	: type	= Enemy.eActType.BOSS3_START_TR; break;
		case Boss3.Hold.Skeleton: type	= Enemy.eActType.BOSS3_START_SK; break;
		case Boss3.Hold.None	: type	= Enemy.eActType.BOSS3_START; break;
		// Early return leaves the type, target and the act end flag unchanged.
		default					: return;
		}
		m_boss.CurrentType	= type;
		// pur_value works as a flag here: zero turns looking at the player off, anything else
		// turns it on.
		m_boss.LookAtPlayer	= OrderValue == 0.0f ? false : true;
		m_boss.TargetPos	= OrderPos;
		m_boss.Speed		= OrderSpeed;
		m_boss.IsTargetPos	= true;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossMoveA()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossMoveB()
	{
		Enemy.eActType type	= Enemy.eActType.BOSS3_BASE;
		switch (m_boss.HoldState)
		{
		case Boss3.Hold.Barrel	: type	= Enemy.eActType.BOSS3_MOVE_TR; break;
		case Boss3.Hold.Skeleton: type	= Enemy.eActType.BOSS3_MOVE_SK; break;
		case Boss3.Hold.None	: type	= Enemy.eActType.BOSS3_MOVE; break;
		default					: return;
		}
		m_boss.CurrentType	= type;
		m_boss.LookAtPlayer	= OrderValue == 0.0f ? false : true;
		m_boss.TargetPos	= OrderPos;
		m_boss.Speed		= OrderSpeed;
		m_boss.IsTargetPos	= true;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossMoveB()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossCall()
	{
		m_boss.CurrentType		= Enemy.eActType.BOSS3_CALL;
		m_boss.CallChildEnemyNum= (int)OrderValue;
		m_b_act_end				= false;
	}
	private void UpdateMainBossBossCall()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossHold()
	{
		Enemy.eActType type	= Enemy.eActType.BOSS3_BASE;
		// Range(0, 1000) yields 0 to 999, so values 0 to 499 pick Barrel: an even 500 in 1000
		// split.
		m_boss.HoldState	= UnityEngine.Random.Range(0, 1000) < 500 ? Boss3.Hold.Barrel : Boss3.Hold.Skeleton;
		switch (m_boss.HoldState)
		{
		case Boss3.Hold.Barrel	: type	= Enemy.eActType.BOSS3_START_TR; break;
		case Boss3.Hold.Skeleton: type	= Enemy.eActType.BOSS3_START_SK; break;
		case Boss3.Hold.None	: CustomDebug.LogWarning("InitMainBossHold : Hold.None"); type	= Enemy.eActType.BOSS3_START; break;
		default					: return;
		}
		// The held item is generated for the chosen state before the boss switches to its start
		// action.
		m_boss.GenerateHoldItem(m_boss.HoldState);
		m_boss.CurrentType	= type;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossHold()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossRelease()
	{
		Enemy.eActType type	= Enemy.eActType.BOSS3_BASE;
		switch (m_boss.HoldState)
		{
		case Boss3.Hold.Barrel	: type	= Enemy.eActType.BOSS3_DROP_TR; break;
		case Boss3.Hold.Skeleton: type	= Enemy.eActType.BOSS3_DROP_SK; break;
		// With nothing held, the type stays BOSS3_BASE and the warning is logged.
		case Boss3.Hold.None	: CustomDebug.LogWarning("InitMainBossHold : Hold.None"); break;
		default					: return;
		}
		m_boss.CurrentType	= type;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossRelease()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossAttack()
	{
		m_boss.CurrentType	= Enemy.eActType.BOSS3_ATK;
		// The target is the main camera's position at Init time; later camera movement is not
		// followed.
		m_boss.TargetPos	= Camera.mainCamera.transform.position;
		m_boss.IsTargetPos	= true;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossAttack()
	{
		if (m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossMoveA_Cam()
	{
		Enemy.eActType type	= Enemy.eActType.BOSS3_BASE;
		switch (m_boss.HoldState)
		{
		case Boss3.Hold.Barrel	: type	= Enemy.eActType.BOSS3_START_TR; break;
		case Boss3.Hold.Skeleton: type	= Enemy.eActType.BOSS3_START_SK; break;
		case Boss3.Hold.None	: type	= Enemy.eActType.BOSS3_START; break;
		default					: return;
		}
		m_boss.CurrentType	= type;
		m_boss.TargetPos	= OrderPos;
		m_boss.Speed		= OrderSpeed;
		m_boss.IsTargetPos	= true;
		m_boss.LookAtPlayer	= false;
		m_b_act_end			= false;
	}
	private void UpdateMainBossBossMoveA_Cam()
	{
		// Pauses the camera once it reaches pur_value; the order ends only when both the camera is
		// paused and the boss action has finished, in either order.
		if ((m_camera_ctrl.IsPause() == false) && (CamFrm >= (int)OrderValue))
			m_camera_ctrl.Pause();
		
		if (m_camera_ctrl.IsPause() && m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossMoveC_Cam()
	{
		m_boss.CurrentType	= Enemy.eActType.BOSS3_MOVE_UP;
		m_boss.LookAtPlayer	= false;
		m_boss.TargetPos	= OrderPos;
		m_boss.Speed		= OrderSpeed;
		m_boss.IsTargetPos	= true;
		m_b_act_end			= false;
		m_camera_looped		= false;
	}
	private void UpdateMainBossBossMoveC_Cam()
	{
		// If the camera frame is already past pur_value at start, this waits for it to wrap: with
		// value 100 and frame 150 it runs on through the loop, is marked at frame 0 or later, then
		// pauses once it reaches 100.
		if ((m_camera_looped == false) && (CamFrm <= (int)OrderValue))
			m_camera_looped	= true;
		if (m_camera_looped && (m_camera_ctrl.IsPause() == false) && (CamFrm >= (int)OrderValue))
			m_camera_ctrl.Pause();
		
		if (m_camera_ctrl.IsPause() && m_b_act_end)
		{
			m_b_init_boss_order	= true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossGotoOrder()
	{
	}
	private void UpdateMainBossGotoOrder()
	{
		// pur_value is an order index here; an out-of-range value leaves the index as it is, so
		// this same order runs again.
		int n_idx	= (int)OrderValue;
		if ((0 <= n_idx) && (n_idx < m_boss_order.Length))
			m_cur_order_index	= n_idx;
		m_b_init_boss_order	= true;
		// Jumping to the last index leaves the init flag set, because IsNextOrder is false there,
		// so that order's Init does not run.
		StartNextOrder(false);
	}
	
	#endregion// private methods.
}
