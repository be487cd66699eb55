/*
 * Runs the boss stage scene, dispatching each frame to a per-status handler. Awake builds two
 * lookup tables of delegates indexed by eStatus and eBossOrder, and Start caches the player, UI,
 * camera, timer and boss references that every later handler reads. In MAIN, the inspector-filled
 * m_boss_order array acts as a script: each entry's init runs once and its update runs every frame
 * until it advances m_cur_order_index. Pause and quit requests come in through flags set in Update
 * and are acted on inside the handlers. Clear and game over both store clear times, save the score
 * and load "AfterStage".
 */
using UnityEngine;
using System;

public class Boss5StageSceneController : StageSceneController
{
	/// <summary>
	/// Parameterless callbacks stored in arrays so that a status or order value picks its handler
	/// by index instead of through a switch.
	/// </summary>
	private delegate void InitMainBoss();
	private delegate void UpDateMain();
	private delegate void UpdateMainBoss();

	/// <summary>
	/// Each value indexes both boss tables, and NUM sets their length.
	/// </summary>
	public enum eBossOrder : int
	{
		CAM_PLAY = 0,		// カメラコントロールの再生
		CAM_PAUSE,		// カメラコントロールのポーズ
		CAM_RESUME,		// カメラの再開
		BOSS_START,		// ボスの開始
		BOSS_BASE,		// ボス本体
		NUM,			// 最大数
	}

	/// <summary>
	/// Unity serializes this class, so the m_boss_order entries can be set in the inspector.
	/// pur_value is read as a camera frame threshold by CAM_PAUSE, and pur_pos is exposed through
	/// OrderPos.
	/// </summary>
	[Serializable]
	public class cBossOrder
	{
		public eBossOrder			boss_order;		// ボス指示の順
		public float				pur_value;		// 取得した値
		public Vector3				pur_pos;		// 取得した位置
		// プライベートコンストラクタ
		private cBossOrder()
		{
			// NUM equals the table length, so it is not a usable order. Every serialized entry
			// needs a real order before UpdateMain indexes the tables with it.
			boss_order = eBossOrder.NUM;
			pur_value = 0.0f;
			pur_pos = Vector3.zero;
		}
	}

	// メイン更新関数
	private UpDateMain[]			m_update_main;

	// メインボス処理初期化
	private InitMainBoss[]			m_init_main_boss;

	// ボス演出アップデート
	private UpdateMainBoss[]		m_update_main_boss;

	// 順番情報
	public cBossOrder[]				m_boss_order;

	// 順番の初期化
	private bool					m_b_init_boss_order;

	// 現在の命令
	private int						m_cur_order_index;

	// ボスのグループ
	private EnemyGroup				m_boss_eg;

	// ボスのエネミーコントロール
	private EnemyController			m_boss_ec;

	// 処理が終わったフラグ
	private bool					m_b_act_end;

	protected override void Awake()
	{
		m_status = eStatus.START;

		// メイン処理の初期化
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		// A status left without an entry here stays null, and Update would invoke that null when
		// the status is reached.
		m_update_main[(int)eStatus.START]		= UpdateStart;
		m_update_main[(int)eStatus.MAIN]		= UpdateMain;
		m_update_main[(int)eStatus.CLEAR]		= UpdateClear;
		m_update_main[(int)eStatus.GAMEOVER]	= UpdateGameOver;
		m_update_main[(int)eStatus.PAUSE]		= UpdatePause;

		// 順番の初期化
		m_b_init_boss_order = false;

		// 最初に指示されたメインボスの初期化処理
		m_init_main_boss = new InitMainBoss[(int)eBossOrder.NUM];
		m_update_main_boss = new UpdateMainBoss[(int)eBossOrder.NUM];
		// Init and update are registered in pairs. UpdateMain calls the init once when an order
		// becomes current, then calls the update every frame after that.
		m_init_main_boss[(int)eBossOrder.CAM_PLAY]		= InitMainBossCamPlay;
		m_update_main_boss[(int)eBossOrder.CAM_PLAY]	= UpdateMainBossCamPlay;
		m_init_main_boss[(int)eBossOrder.CAM_PAUSE]		= InitMainBossCamPause;
		m_update_main_boss[(int)eBossOrder.CAM_PAUSE]	= UpdateMainBossCamPause;
		m_init_main_boss[(int)eBossOrder.CAM_RESUME]	= InitMainBossCamResume;
		m_update_main_boss[(int)eBossOrder.CAM_RESUME]	= UpdateMainBossCamResume;
		m_init_main_boss[(int)eBossOrder.BOSS_START]	= InitMainBossBossStart;
		m_update_main_boss[(int)eBossOrder.BOSS_START]	= UpdateMainBossBossStart;
		m_init_main_boss[(int)eBossOrder.BOSS_BASE]		= InitMainBossBossBase;
		m_update_main_boss[(int)eBossOrder.BOSS_BASE]	= UpdateMainBossBossBase;


		// 指示インデックスの初期化
		m_cur_order_index = 0;

		BgmManager.GetInstance().StartBGM("Game");
	}

	protected override void Start()
	{
		m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();
		m_player_ctrl.Initialize();		
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();
		m_2d_ctrl.Initialize();
		m_camera_ctrl = GameObject.Find("Player").GetComponent<CameraController>() as CameraController;
		m_enemy = GameObject.Find("Enemy") as GameObject;
		m_time_manager = TimeManager.GetInstance();
		m_score = ScoreManager.GetInstance();

		m_ui_quit = this.GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit = false;

		// イベントフラグの初期化
		m_b_act_end = false;

		if(m_enemy != null)
		{
			m_enemy_group = m_enemy.GetComponentsInChildren<EnemyGroup>();
		}

		// This lookup needs m_enemy_group, which is filled just above, so it must stay below that
		// step.
		m_boss_eg = GetBossEnemyGroup();
		if(m_boss_eg != null)
		{
			// The boss controller found here is what UpdateMain, UpdateClear and UpdateGameOver
			// read for death checks and HP display.
			m_boss_ec = m_boss_eg.GetEnemyController("bos_base");
		}

		m_score.InitializeScore();	// スコア初期化
		m_start_time = m_time_manager.GetTime(); // ゲーム開始時間を記憶
		m_start_time_server = m_start_time;

		m_2d_ctrl.StartIntroDisp();
		// During the intro, pause is blocked and game time is not counted. UpdateStart re-enables
		// the pause button once the boss window is hidden.
		m_2d_ctrl.SetValidPauseButton(false);
		m_time_manager.SetCountGameTime(false);
		m_time_manager.DisableInvincible();

		if(Debug.isDebugBuild == true)
		{
	        m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
		}
	}

	protected override void Update()
	{
		// This detects edges of the quit dialog. When it opens, the current status is saved and a
		// pause is requested. When it closes, a resume is requested, unless the game was already
		// paused when it opened, so a manual pause survives the dialog.
		bool b_disp_quit = m_ui_quit.UpdateQuit();
		if (b_disp_quit)
		{
			if (m_is_disp_quit == false)
			{
				m_quit_status = m_status;
				m_is_requested_pause = true;
			}
		}
		else
		{
			if (m_is_disp_quit == true && m_quit_status != eStatus.PAUSE)
			{
				m_is_requested_resume = true;
			}
		}
		m_is_disp_quit = b_disp_quit;
		// Pause requests only matter in START, MAIN and CLEAR, and resume requests only in PAUSE.
		// Clearing them elsewhere stops a stale request firing after a later status change.
		if (m_status != eStatus.START && m_status != eStatus.MAIN && m_status != eStatus.CLEAR)
		{
			m_is_requested_pause = false;
		}
		if (m_status != eStatus.PAUSE)
		{
			m_is_requested_resume = false;
		}

		// メイン処理の更新
		m_update_main[(int)m_status]();
	}

	void UpdateStart()
	{

		// The pause button stays disabled while the boss window is shown.
		if (!m_2d_ctrl.IsBossWindowDisp())
		{
			m_2d_ctrl.SetValidPauseButton(true);
		}
		if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton() == true)
		{
			m_2d_ctrl.SetPauseState(true);
		}
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}


		// ポーズ確認 (スコアが更新されるまでスタートUIの表示をするために、順番を変更。)
		if (m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() == true)
		{
			Pause();
			return;
		}

		// スタート演出が終わったら更新切り替え
		if (!m_2d_ctrl.IsStartIntroDisp())
		{
			// The player is enabled in the same frame the intro ends, before MAIN runs.
			m_player_ctrl.ActivePlayer = true;
			m_status = eStatus.MAIN;

			// グレイゾーンの破壊度のスコアチェック
			CheckGrdDurabilityMaxFromStart();
		}
	}

	//*********************************************************
	// ■UpdateMain メイン処理
	// 
	// 役割 : ゲームのメイン処理を行う
	//*********************************************************
	void UpdateMain()
	{
		// 制限時間切れの時の処理
		if (m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime())
		{
			m_status = eStatus.GAMEOVER;			// ゲームオーバー状態に移行
			m_2d_ctrl.PlayTimeOver();				// ゲームオーバー表示
			m_2d_ctrl.SetValidPauseButton(false);	// ポーズ操作を禁止にする

			// オンオフを記憶
			m_is_pause_enemy_tmp = m_is_pause_enemy;
			m_is_pause_projectile_tmp = m_is_pause_projectile;

			// 敵キャラの停止
			PauseAllEnemy();

			// 飛行物体の一時停止
			PauseAllProjectile();

			// カメラの一時停止
			IsCameraPause = m_camera_ctrl.IsPause();	// カメラの起動状況を記憶
			m_camera_ctrl.Pause();

			// 装備データをセーブ
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();

			// 近接攻撃　一時停止状態にする
			m_player_ctrl.PauseQte();

			return;
		}

		// ボスのHPがゼロになったか
		if (m_boss_ec.IsDead())
		{
			// ゲームクリアに移行
			m_status = eStatus.CLEAR;
			m_2d_ctrl.PlayStageClear();

			// 敵の停止
			PauseAllEnemy();

			// 装備データをセーブ
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			return;
		}

		if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton() == true)
		{
			m_2d_ctrl.SetPauseState(true);
		}
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}

		// ポーズ確認
		if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton() == true)
		{
			m_2d_ctrl.SetPauseState(true);
		}
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}
		if (m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() == true)
		{
			Pause();
			return;
		}

		// 定義された指示が全て実行されていたら処理をしない
		if(m_cur_order_index >= m_boss_order.Length)
		{
			return;
		}


		// ボス演出の処理
		eBossOrder boss_ord = m_boss_order[m_cur_order_index].boss_order;
		if (!m_b_init_boss_order)
		{
			m_init_main_boss[(int)boss_ord]();
			m_b_init_boss_order = true;
		}
		m_update_main_boss[(int)boss_ord]();


		// UI系
		SetBossHp(m_boss_ec.GetEnemy().m_hp);
		// スコア更新判定
		UpdateScoreSave();

	}

	//*********************************************************
	// ■UpdateClear クリア状態
	// 
	// 役割 : ゲームクリアの処理を行う
	//*********************************************************

	void UpdateClear()
	{
		if (m_is_requested_pause && m_2d_ctrl.GetValidPauseButton() == true)
		{
			m_2d_ctrl.SetPauseState(true);
		}
		if (m_is_requested_pause)
		{
			m_is_requested_pause = false;
		}

		// ポーズ確認
		if (m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() == true)
		{
			Pause();
			return;
		}


		if (m_2d_ctrl.IsPlaying(Game2DController.eText.CLEAR) == false)
		{
			float crr_time = m_time_manager.GetTime();

			// クリアタイムの計算
			float Clear_time = m_start_time - crr_time;
			// The clear time is start minus current time. For example, a start of 180 and a
			// current time of 60 store 120.
			float Clear_time_server = m_start_time_server - crr_time;
			m_score.ClearTime = Clear_time;
			m_score.ClearTimeServer = Clear_time_server;
			m_score.ClearFlag = true;
			SetBossHp(m_boss_ec.GetEnemy().m_hp);

			// セーブ状態にする
			SaveDataManager.GetInstance().SaveScore();

			// グレイゾーンの破壊度がゼロかどうかチェック
			CheckGrdDurabilityZero();

			// 倒した敵の数
			AchievementDataManager adm = AchievementDataManager.GetInstance();
			// Only a clear increments the boss kill count. The game-over path saves without it.
			adm.KillBossNum++;

			Application.LoadLevel("AfterStage");
		}
	}

	//*********************************************************
	// ■UpdateGameOver ゲームオーバー状態
	// 
	// 役割 : ゲームオーバーの処理を行う
	//*********************************************************

	void UpdateGameOver()
	{
		// ゲームオーバー演出が終わったら次の処理に進む
		if (m_2d_ctrl.IsEndTimeOver())
		{
			// 時間回復アイテムを有効にする
			if (m_2d_ctrl.IsTimeOverUseItem())
			{
				// 通常状態に移行
				m_status = eStatus.MAIN;

				// 一時停止前の制限時間に戻す
				m_time_manager.RecoverTime();

				// ゲームクリア計算用のタイム記憶
				m_start_time += m_time_manager.GetTime();
				m_start_time_server = m_time_manager.GetMaxTime();

				// ポーズ操作を有効にする
				m_2d_ctrl.SetValidPauseButton(true);

				// ゲームコントロール
				m_2d_ctrl.ContinueGame();

				// 敵キャラ再始動
				if (m_is_pause_enemy_tmp == false)
				{
					ResumeAllEnemy();
				}

				// 飛行物体の再始動
				if (m_is_pause_projectile_tmp == false)
				{
					ResumeAllProjectile();
				}

				// カメラ
				if (IsCameraPause == false)
				{
					m_camera_ctrl.Resume();
				}

				// 近接攻撃　再始動状態にする
				m_player_ctrl.ResumeQte();

				// リロード
				m_player_ctrl.ResetBulletNum();
				m_2d_ctrl.UpdateBulletLoadedNum(false);
				m_2d_ctrl.UpdateBulletTotalNum(false);

				m_2d_ctrl.Stop(Game2DController.eText.RELOAD);	// リロード文字を非表示
				m_2d_ctrl.Stop(Game2DController.eText.CHANGE);	// 武器交換文字を非表示

				// 無敵開始
				m_time_manager.EnableInvincible(2.0f);
			}
			else
			{
				// クリアタイムの計算
				float crr_time = m_time_manager.GetTime();
				float Clear_time = m_start_time - crr_time;
				float Clear_time_server = m_start_time_server - crr_time;
				m_score.ClearTime = Clear_time;
				m_score.ClearTimeServer = Clear_time_server;
				m_score.ClearFlag = false;
				SetBossHp(m_boss_ec.GetEnemy().m_hp);

				// セーブ状態にする
				SaveDataManager.GetInstance().SaveScore();

				Application.LoadLevel("AfterStage");
			}
		}
	}

	void UpdatePause()
	{

		// UIが表示された際ボタン早押し対策
		if (m_ui_quit.IsDisp())
		{
			m_2d_ctrl.SetValidPauseButton(false);
		}
		else
		{
			m_2d_ctrl.SetValidPauseButton(true);
		}

		// ポーズ解除する依頼が来たか
		if (m_is_requested_resume)
		{
			m_2d_ctrl.SetPauseState(false);
			m_is_requested_resume = false;
		}

		// Unpausing restores timeScale and m_prev_status, then resumes only the systems the saved
		// flags mark as previously running.
		if (m_2d_ctrl.IsPause() == false && m_2d_ctrl.GetValidPauseButton())
		{
			// ポーズを解除
			Time.timeScale = 1.0f;
			// ゲーム状態を元に戻す
			m_status = m_prev_status;
			if (m_is_enable_gun_tmp)
			{
				m_2d_ctrl.ContinueGame();
			}
			m_2d_ctrl.ResumeUI();
			m_time_manager.SetCountGameTime(m_is_enable_time_count_tmp);

			// 近接攻撃　再始動状態にする
			m_player_ctrl.ResumeQte();

			// 敵キャラ再始動
			if (m_is_pause_enemy_tmp == false)
			{
				ResumeAllEnemy();
			}

			// 飛行物体の再始動
			if (m_is_pause_projectile_tmp == false)
			{
				ResumeAllProjectile();
			}

			// カメラ
			if (IsCameraPause == false)
			{
				m_camera_ctrl.Resume();
			}
		}
	}

	// 次の処理が存在するか
	public bool IsNextOrder
	{
		get{
			// すべての処理が終了したかどうか
			return (m_cur_order_index + 1 >= m_boss_order.Length) ? false : true;
		}
	}

	// 次の処理を実行する
	void StartNextOrder(bool b_plus_index)
	{
		if(IsNextOrder)
		{
			// 処理の初期化を可能にする
			m_b_init_boss_order = false;
			// 実行順を変更
			if(b_plus_index)
			{
				m_cur_order_index++;
			}
		}
	}
	// 現在の求められている値
	public float OrderValue{
		get{
			return m_boss_order[(int)m_cur_order_index].pur_value;
		}
	}

	// 現在の求められている位置
	public Vector3 OrderPos{
		get{
			return m_boss_order[(int)m_cur_order_index].pur_pos;
		}
	}

	// カメラのフレーム
	public int CamFrm
	{
		get{
			// The playing frame wraps within one cycle. For example, frame 250 with a MaxFrame of
			// 200 gives 50.
			return (int)m_camera_ctrl.PlayingFrame % (int)m_camera_ctrl.MaxFrame;
		}
	}

	// ボスのエネミーグループを取得
	EnemyGroup GetBossEnemyGroup()
	{
		// Returns the first non-null group named "BossGroup", or null if there is none.
		EnemyGroup bos_grp = null;
		foreach(EnemyGroup eg in m_enemy_group)
		{
			if(eg != null && eg.name.Equals("BossGroup"))
			{
				bos_grp = eg;
				break;
			}
		}
		return bos_grp;
	}

	// メッセージを受け取ったら起動するフラグ
	private void MessageActEnd(bool i_flag)
	{
		// This sets the flag that BOSS_START and BOSS_BASE wait on before advancing.
		m_b_act_end = i_flag;
	}

	private void InitMainBossCamPlay()
	{
		// カメラのスタート処理
		m_camera_ctrl.Play();
	}
	private void UpdateMainBossCamPlay()
	{
		// 次の命令へ
		m_b_init_boss_order = true;			
		// CAM_PLAY advances in its first frame, right after its init starts the camera.
		StartNextOrder(true);
	}
	private void InitMainBossCamPause()
	{
	}
	private void UpdateMainBossCamPause()
	{
		// カメラがポーズ位置に到達したら次の順番に処理を変更する
		if(CamFrm >= OrderValue)
		{
			m_camera_ctrl.Pause();
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossCamResume()
	{
		// カメラの再起動
		m_camera_ctrl.Resume();
	}
	private void UpdateMainBossCamResume()
	{
		// 次の命令へ
		m_b_init_boss_order = true;
		StartNextOrder(true);
	}
	private void InitMainBossBossStart()
	{
		// ボスを始動
		m_boss_eg.EnemyActive();
		// 処理終了フラグを初期化
		m_b_act_end = false;
	}
	private void UpdateMainBossBossStart()
	{
		// ボスの起動が終了したか
		if(m_b_act_end)
		{
			// 次の命令へ
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}
	private void InitMainBossBossBase()
	{
		// 処理終了フラグを初期化
		m_b_act_end = false;
	}
	private void UpdateMainBossBossBase()
	{
		// ---- 次に進む条件確定
		if(m_b_act_end)
		{
			// If BOSS_BASE is the last entry, this leaves it current, and it keeps polling without
			// re-initializing.
			m_b_init_boss_order = true;
			StartNextOrder(true);
		}
	}
}
