/*
 * Runs the fourth boss stage as a per-frame state machine. Update handles the quit dialog and
 * pause requests, then calls the handler in m_update_main for the current eStatus: intro, play,
 * clear, game over or pause. During play, UpdateMain walks the inspector-set m_boss_order list. It
 * runs each entry's init delegate once, then runs that entry's update delegate every frame until
 * the update advances m_cur_order_index. Orders either follow the camera's frame, pause or resume
 * the camera, jump to another entry, or switch the boss enemy's action type and wait for
 * m_b_act_end. Awake fills the delegate tables and Start looks up the scene objects the handlers
 * use.
 */
using UnityEngine;


public class Boss4StageSceneController : StageSceneController
{
	/// <summary>
	/// Each value except NUM indexes m_init_main_boss and m_update_main_boss. NUM sizes those
	/// tables and is the default of an unset cBossOrder, so such an entry would index past their
	/// end and throw.
	/// </summary>
	public enum eBossOrder
	{
		CAM_PLAY = 0,				// カメラ制御を開始するまで待つ
		CAM_PAUSE,					// カメラ制御を一時停止するまで待つ
		CAM_RESUME,					// カメラ制御を再開するまで待つ
		GOTO_ORDER,					// 指定した命令まで移動する
		BOSS_START,					// ボス起動
		BOSS_BASE,					// 本体制御
		BOSS_ATK_00,				// 手攻撃0
		BOSS_ATK_01,				// 手攻撃1
		BOSS_SHOT,					// 射撃攻撃
		BOSS_HAND_ATK,				// ハンドハンマー攻撃
		NUM
	}

	private delegate void InitMainBoss();
	private delegate void UpDateMain();
	private delegate void UpdateMainBoss();

	UpDateMain[] m_update_main;
	InitMainBoss[] m_init_main_boss;
	UpdateMainBoss[] m_update_main_boss;

	[System.Serializable]
	public class cBossOrder
	{
		private cBossOrder()
		{
			boss_order	= eBossOrder.NUM;
			pur_value	= 0f;
			pur_pos		= Vector3.zero;
		}

		public eBossOrder	boss_order;		// 命令の種類
		public float		pur_value;		// 指定値
		public Vector3		pur_pos;		// 指定座標
	}

	public cBossOrder[] m_boss_order;			// 指示リスト
	/// <summary>
	/// False means the current entry's init has not run yet. UpdateMain runs the init and sets this
	/// true, and StartNextOrder clears it to schedule the next entry's init.
	/// </summary>
	bool m_b_init_boss_order;					// 指示の初期化フラグ

	int m_cur_order_index;						// 現在の命令
	/// <summary>
	/// True while another entry follows the current one; for example, with 4 entries it becomes
	/// false once the index reaches 3.
	/// </summary>
	public bool IsNextOrder { get { return m_cur_order_index + 1 >= m_boss_order.Length ? false : true; } }
	/// <summary>
	/// Advances only when IsNextOrder holds. On the last entry nothing changes, so the flag stays
	/// true and that entry's update keeps running every frame without a new init. Passing false
	/// keeps the index, which GOTO_ORDER relies on after setting the index itself.
	/// </summary>
	void StartNextOrder( bool b_plus_index )
	{
		if ( IsNextOrder )
		{
			m_b_init_boss_order = false;
			if ( b_plus_index )
			{
				++m_cur_order_index;
			}
		}
	}

	public float OrderValue { get { return m_boss_order[ m_cur_order_index ].pur_value; } }
	public Vector3 OrderPos { get { return m_boss_order[ m_cur_order_index ].pur_pos; } }
	/// <summary>
	/// Wraps the camera's playing frame into one loop: PlayingFrame 305 with MaxFrame 300 gives 5.
	/// MaxFrame must cast to a nonzero int, or the integer modulo throws.
	/// </summary>
	public int CamFrm { get { return ( int )m_camera_ctrl.PlayingFrame % ( int )m_camera_ctrl.MaxFrame; } }

	EnemyGroup m_boss_eg;
	/// <summary>
	/// Returns the first group named exactly BossGroup, or null if there is none. m_enemy_group
	/// must be non-null here, since foreach over a null array throws.
	/// </summary>
	EnemyGroup GetBossEnemyGroup()
	{
		EnemyGroup result = null;
		foreach (EnemyGroup eg in m_enemy_group)
		{
			if (eg != null && eg.name.Equals("BossGroup"))
			{
				result = eg;
				break;
			}
		}
		return result;
	}

	EnemyController m_boss_ec;
	bool m_b_act_end;
	/// <summary>
	/// Sets the flag the boss action orders poll. The handlers in this class only reset it to
	/// false, so the true value arrives through this method.
	/// </summary>
	void MessageActEnd( bool i_flag )
	{
		m_b_act_end = i_flag;
	}

	// =================================================
	// カメラ制御開始
	// =================================================
	void InitMainBossCamPlay()
	{
		m_camera_ctrl.Play();		// カメラ制御を開始する
	}
	void UpdateMainBossCamPlay()
	{
		m_b_init_boss_order = true;
		StartNextOrder( true );
	}
	// =================================================
	// 指定フレームまでカメラを制御したら一時停止
	// =================================================
	void InitMainBossCamPause()
	{
	}
	void UpdateMainBossCamPause()
	{
		// With pur_value 120, the camera pauses on the first frame whose wrapped frame reaches
		// 120, and the next entry's init runs the following frame.
		if ( CamFrm >= OrderValue )
		{
			m_camera_ctrl.Pause();
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	// =================================================
	// カメラ再開
	// =================================================
	void InitMainBossCamResume()
	{
		m_camera_ctrl.Resume();
	}
	void UpdateMainBossCamResume()
	{
		m_b_init_boss_order = true;				// 再開と同じフレームで遷移させる

		StartNextOrder( true );
	}
	// =================================================
	// 指定したフレームまで移動
	// =================================================
	void InitMainBossGotoOrder()
	{
	}
	void UpdateMainBossGotoOrder()
	{
		// カメラの ( 制御終了フレーム - 1 ) で判定しないと
		// StageGroup のステージに移動するフレームもしくは	カメラ最終フレームで判定してしまう
		// カメラ最終フレームで判定しようとすると、カメラが最終フレームに居るフレームが無くなり利用できない
		// カメラの最終フレーム時に移動先が指定されている為、
		// カメラが最終フレームになる瞬間で判定させてちらつかないようにする

		if ( CamFrm >= ( int )m_camera_ctrl.MaxFrame - 1 )
		{
			// pur_value holds the target entry index, so 2.0 jumps to m_boss_order[2]. An
			// out-of-range value leaves the index on this GOTO entry, whose empty init runs again
			// before the check repeats.
			int order = ( int )OrderValue;

			// 指定した命令が範囲内であれば移動する
			if ( order >= 0 && order < m_boss_order.Length )
			{
				m_cur_order_index = order;
			}

			m_b_init_boss_order = false;				// 再開と同じフレームで遷移させる
			
			// The flag is cleared here, so the target's init runs even when the target is the
			// last entry.
			StartNextOrder( false );				// 移動先の命令から利用する
		}
	}
	// =================================================
	// ボス起動
	// =================================================
	void InitMainBossStart()
	{
		// Starts the boss group's enemies and puts the boss into its start action; the order then
		// waits for m_b_act_end.
		m_boss_eg.EnemyActive();
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS4_START;

		m_b_act_end = false;
	}
	void UpdateMainBossStart()
	{
		if ( m_b_act_end )
		{
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	// =================================================
	// 本体制御
	// =================================================
	void InitMainBossBase()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS4_BASE;

		m_b_act_end = false;
	}
	void UpdateMainBossBase()
	{
		if ( m_b_act_end )
		{
			m_b_init_boss_order = true;
			StartNextOrder( true );
		}
	}
	// =================================================
	// 手攻撃0
	// =================================================
	void InitMainBossAtk00()
	{
		// Each attack order pauses the camera for its duration and resumes it unconditionally once
		// m_b_act_end turns true. A camera already paused by CAM_PAUSE would therefore also be
		// resumed when an attack finishes.
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS4_ATK_00;

		m_camera_ctrl.Pause();					// 手攻撃の間はカメラ制御を一時的に止める
		MessageActEnd( false );
	}
	void UpdateMainBossAtk00()
	{
		if ( m_b_act_end )
		{
			m_b_init_boss_order = true;
			StartNextOrder( true );				// カメラの停止もまとめて実行する為、こちらでカメラを再開設定する

			// Resume runs after StartNextOrder, so the next entry's init, which runs the following
			// frame, starts with a moving camera unless it pauses it again.
			m_camera_ctrl.Resume();
		}
	}
	// =================================================
	// 手攻撃１
	// =================================================
	void InitMainBossAtk01()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS4_ATK_01;

		m_camera_ctrl.Pause();					// 手攻撃の間はカメラ制御を一時的に止める
		MessageActEnd( false );
	}
	void UpdateMainBossAtk01()
	{
		if ( m_b_act_end )
		{
			m_b_init_boss_order = true;
			StartNextOrder( true );				// カメラの停止もまとめて実行する為、こちらでカメラを再開設定する

			m_camera_ctrl.Resume();
		}
	}
	// =================================================
	// 射撃攻撃
	// =================================================
	void InitMainBossShot()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS4_SHOT;

		m_camera_ctrl.Pause();					// 攻撃の間はカメラ制御を一時的に止める
		MessageActEnd( false );
	}
	void UpdateMainBossShot()
	{
		if ( m_b_act_end )
		{
			m_b_init_boss_order = true;
			StartNextOrder( true );				// カメラの停止もまとめて実行する為、こちらでカメラを再開設定する

			m_camera_ctrl.Resume();
		}
	}
	// =================================================
	// ハンドハンマー攻撃
	// =================================================
	void InitMainBossHandAtk()
	{
		m_boss_ec.GetEnemy().CurrentType = Enemy.eActType.BOSS4_HAND_ATK;
		m_camera_ctrl.Pause();					// 手攻撃の間はカメラ制御を一時的に止める

		MessageActEnd( false );
	}
	void UpdateMainBossHandAtk()
	{
		if ( m_b_act_end )
		{
			m_b_init_boss_order = true;
			StartNextOrder( true );				// カメラの停止もまとめて実行する為、こちらでカメラを再開設定する

			m_camera_ctrl.Resume();
		}
	}

	protected override void Awake()
	{
		// Starting in START makes Update dispatch to UpdateStart until the intro ends.
		m_status = eStatus.START;

		// 各パターンの処理を登録
		m_update_main = new UpDateMain[ ( int )eStatus.NUM ];
		m_update_main[ ( int )eStatus.START ]	= UpdateStart;
		m_update_main[ ( int )eStatus.MAIN ]	= UpdateMain;
		m_update_main[ ( int )eStatus.CLEAR]	= UpdateClear;
		m_update_main[ ( int )eStatus.GAMEOVER ]= UpdateGameOver;
		m_update_main[ ( int )eStatus.PAUSE ]	= UpdatePause;

		// 使用フラグ
		m_b_init_boss_order = false;

		// Both tables have one slot per eBossOrder value. An order left unregistered would hold a
		// null delegate and throw when UpdateMain invokes it.
		m_init_main_boss = new InitMainBoss[( int )eBossOrder.NUM];
		m_update_main_boss = new UpdateMainBoss[( int )eBossOrder.NUM];

		m_init_main_boss[ ( int )eBossOrder.CAM_PLAY			] = InitMainBossCamPlay;
		m_update_main_boss[ ( int )eBossOrder.CAM_PLAY			] = UpdateMainBossCamPlay;

		m_init_main_boss[ ( int )eBossOrder.CAM_PAUSE			] = InitMainBossCamPause;
		m_update_main_boss[ ( int )eBossOrder.CAM_PAUSE			] = UpdateMainBossCamPause;

		m_init_main_boss[ ( int )eBossOrder.CAM_RESUME			] = InitMainBossCamResume;
		m_update_main_boss[ ( int )eBossOrder.CAM_RESUME		] = UpdateMainBossCamResume;

		m_init_main_boss[ ( int )eBossOrder.GOTO_ORDER			] = InitMainBossGotoOrder;
		m_update_main_boss[ ( int )eBossOrder.GOTO_ORDER		] = UpdateMainBossGotoOrder;

		m_init_main_boss[ ( int )eBossOrder.BOSS_START			] = InitMainBossStart;
		m_update_main_boss[ ( int )eBossOrder.BOSS_START		] = UpdateMainBossStart;

		m_init_main_boss[ ( int )eBossOrder.BOSS_BASE			] = InitMainBossBase;
		m_update_main_boss[ ( int )eBossOrder.BOSS_BASE			] = UpdateMainBossBase;

		m_init_main_boss[ ( int )eBossOrder.BOSS_ATK_00			] = InitMainBossAtk00;
		m_update_main_boss[ ( int )eBossOrder.BOSS_ATK_00		] = UpdateMainBossAtk00;

		m_init_main_boss[ ( int )eBossOrder.BOSS_ATK_01			] = InitMainBossAtk01;
		m_update_main_boss[ ( int )eBossOrder.BOSS_ATK_01		] = UpdateMainBossAtk01;

		m_init_main_boss[ ( int )eBossOrder.BOSS_SHOT			] = InitMainBossShot;
		m_update_main_boss[ ( int )eBossOrder.BOSS_SHOT			] = UpdateMainBossShot;

		m_init_main_boss[ ( int )eBossOrder.BOSS_HAND_ATK		] = InitMainBossHandAtk;
		m_update_main_boss[ ( int )eBossOrder.BOSS_HAND_ATK		] = UpdateMainBossHandAtk;

		// Playback begins at entry 0 with its init still pending.
		m_cur_order_index = 0;

		BgmManager.GetInstance().StartBGM("Game");
	}

	// 変数の初期化
	protected override void Start()
	{
		// プレイヤー関連を取得
		m_player_ctrl = GameObject.Find( "Player" ).GetComponent<PlayerController>();
		m_player_ctrl.Initialize();		// プレイヤーの初期化はここでやる
		
		// 2D関連を取得
		m_2d_ctrl = GameObject.Find( "GameSystem" ).GetComponent<Game2DController>();
		m_2d_ctrl.Initialize();			// 2Dの初期化はここでやる
		
		// カメラの参照を取得
		m_camera_ctrl = GameObject.Find( "Player" ).GetComponent<CameraController>();

		// 原点を取得
		m_enemy = GameObject.Find( "Enemy" );

		// 時間管理を取得
		m_time_manager = TimeManager.GetInstance();
		// Falls back to the component on MainSystem when no TimeManager instance is returned.
		if ( m_time_manager == null )
		{
			m_time_manager = GameObject.Find( "MainSystem" ).GetComponent<TimeManager>();
		}
		
		// スコアを取得
		m_score = ScoreManager.GetInstance();

		// 銃を制御
		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();

		// UI関係はこっちで取得
		m_ui_quit = transform.GetComponent( "UIQuit" ) as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit = false;

		m_b_act_end = false;
		
		// 全てのエネミーグループを取得
		if ( m_enemy != null )
		{
			m_enemy_group = m_enemy.GetComponentsInChildren<EnemyGroup>();
		}

		// m_boss_ec stays null unless a BossGroup containing bos4_base exists. UpdateMain and
		// every boss order dereference it, so the scene must provide both.
		m_boss_eg = GetBossEnemyGroup();
		if ( m_boss_eg != null )
		{
			// ボスのエネミーグループをActiveにする
			m_boss_eg.Active();
			m_boss_ec = m_boss_eg.GetEnemyController( "bos4_base" );
		}

		// スコアの初期化
		m_score.InitializeScore();

		// Elapsed time is later computed as this value minus the current time, so the clock is
		// read as decreasing.
		m_start_time = m_time_manager.GetTime();
		m_start_time_server = m_start_time;

		// 始めはポーズできないように
		m_2d_ctrl.StartIntroDisp();			// イントロ表示開始
		// Pause stays disabled until UpdateStart sees the boss window closed.
		m_2d_ctrl.SetValidPauseButton( false );

		// 時間のカウント停止
		m_time_manager.SetCountGameTime( false );

		// 無敵時間を外す
		m_time_manager.DisableInvincible();

		// デバッグ環境でチュートリアル状態を解除しとく
		if ( Debug.isDebugBuild )
		{
			m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
		}
	}

	protected override void Update()
	{
		// ゲームを終了するか確認
		bool b_quit = m_ui_quit.UpdateQuit();

		if ( b_quit )
		{
			// On the frame the quit dialog opens, the current status is kept and a pause is forced
			// so play stops behind the dialog.
			if ( !m_is_disp_quit )
			{
				m_quit_status = m_status;
				m_is_requested_pause = true;		// ゲーム終了UIがポーズ中に呼び出された場合、ポーズ画面も後ろで出てしまうので
			}									// 強制的にポーズ
		}
		else if ( m_is_disp_quit && m_quit_status != eStatus.PAUSE )
		{
			// When the dialog closes, resume is requested only if the game was not already paused
			// before it opened; otherwise the pause screen stays.
			m_is_requested_resume = true;			// ゲーム終了非表示処理 ( ポーズ中でなければ )
		}

		m_is_disp_quit = b_quit;								// 前フレーム状態を記憶

		// プレイ中、クリア演出中以外ではポーズ禁止
		if ( m_status != eStatus.START &&
			 m_status != eStatus.MAIN &&
			 m_status != eStatus.CLEAR )
		{
			// Pause requests raised during GAMEOVER or PAUSE are dropped, not kept for later.
			m_is_requested_pause = false;
		}

		// ポーズ状態でなければポーズ解除要求を消す
		if ( m_status != eStatus.PAUSE )
		{
			m_is_requested_resume = false;
		}

		// 処理実行
		m_update_main[ ( int )m_status ]();
	}
	
	// ゲームスタート
	void UpdateStart()
	{
		// イントロが終了したら
		// 説明表示中もポーズ解禁
		if ( !m_2d_ctrl.IsBossWindowDisp() ) {
			m_2d_ctrl.SetValidPauseButton( true );
		}
		
		// A pending request sets the pause state only while the button is enabled, and it is
		// cleared either way, so a request made while the button is disabled is lost.
		if ( m_is_requested_pause &&					// ポーズ要求があった && ポーズ中であるかどうか
			 m_2d_ctrl.GetValidPauseButton() )
		{
			m_2d_ctrl.SetPauseState( true );
		}
		if ( m_is_requested_pause )
		{
			m_is_requested_pause = false;		// ゲーム終了ポーズ処理
		}

		if ( m_2d_ctrl.IsPause() &&					// ポーズボタンが押された && ポーズ中であるかどうか
			 m_2d_ctrl.GetValidPauseButton() )
		{
			Pause();							// ポーズ
			return;
		}
		
		// イントロ表示終了
		if ( !m_2d_ctrl.IsStartIntroDisp() )
		{
			// プレイヤーのポップフラグをアクティブに
			m_player_ctrl.ActivePlayer = true;
			
			// プレイ中に移行
			m_status = eStatus.MAIN;
			// From MAIN on, the gun is enabled and game time counts, which UpdateMain's game-over
			// test requires.
			m_gun_ctrl.SetEnableGun( true );
			m_gun_ctrl.SetInvalidBombTime();

			// 時間のカウント開始
			m_time_manager.SetCountGameTime( true );

			CheckGrdDurabilityMaxFromStart();
		}
	}

	// ゲーム中
	void UpdateMain()
	{
		// チュートリアル考慮
		if ( m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime() )
		{
			m_status = eStatus.GAMEOVER;
			m_2d_ctrl.PlayTimeOver();

			// ポーズボタンを消す
			m_2d_ctrl.SetValidPauseButton( false );

			// Records whether enemies and projectiles were already paused, so a continue in
			// UpdateGameOver resumes only what this step stopped.
			m_is_pause_enemy_tmp = m_is_pause_enemy;
			m_is_pause_projectile_tmp = m_is_pause_projectile;

			PauseAllEnemy();				// 敵を止める
			PauseAllProjectile();			// 発射物を止める
			// Likewise records whether the camera was already paused, for example by a CAM_PAUSE
			// order, before pausing it.
			IsCameraPause = m_camera_ctrl.IsPause();
			m_camera_ctrl.Pause();
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();	// 装備データを保存

			m_player_ctrl.PauseQte();		// QTE 一時停止	

			return;
		}

		// ボスの死亡フラグが立ったらクリア演出へ
		if ( m_boss_ec.IsDead() )
		{
			// Boss death is checked before pause handling and orders, so no order runs on the
			// frame the boss dies. This path stops enemies and time but leaves the camera and
			// projectiles as they are.
			m_status = eStatus.CLEAR;
			m_2d_ctrl.PlayStageClear();

			// ステージクリア時の敵ストップ処理はここでやってしまう
			PauseAllEnemy();
			m_time_manager.SetCountGameTime( false );
			
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();	// 装備データを保存

			return;
		}

		// ポーズ要求があった && ポーズボタンが有効
		if ( m_is_requested_pause &&
			 m_2d_ctrl.GetValidPauseButton() )
		{
			m_2d_ctrl.SetPauseState( true );
		}

		// ポーズ要求状態をOFF
		if ( m_is_requested_pause )
		{
			m_is_requested_pause = false;
		}
		
		// ポーズボタンが押された && ポーズ中であるかどうか
		if ( m_2d_ctrl.IsPause() &&					
			 m_2d_ctrl.GetValidPauseButton() )
		{
			Pause();							// ポーズ
			return;
		}

		// 指示がもう無い場合は制御しない
		if ( m_cur_order_index >= m_boss_order.Length )
		{
			// Reached only when m_boss_order is empty, since StartNextOrder never moves past the
			// last entry and GOTO_ORDER checks its range.
			return;
		}

		// The init for a newly reached entry runs in the same frame as its first update.
		eBossOrder order = m_boss_order[ m_cur_order_index ].boss_order;
		if ( !m_b_init_boss_order )
		{
			// 初期化処理を指定したインデックスで行う
			m_init_main_boss[ ( int )order ]();
			m_b_init_boss_order = true;
		}

		// 更新処理を指定したインデックスで行う
		m_update_main_boss[ ( int )order ]();

		// ボスのHPデータ保存
		SetBossHp( m_boss_ec.GetEnemy().m_hp );

		//　スコアデータを保存
		UpdateScoreSave();
	}

	// クリア演出中
	void UpdateClear()
	{
		// ポーズ要求があった && ポーズボタンが有効
		if ( m_is_requested_pause &&
			 m_2d_ctrl.GetValidPauseButton() )
		{
			m_2d_ctrl.SetPauseState( true );
		}

		// ポーズ要求状態をOFF
		if ( m_is_requested_pause )
		{
			m_is_requested_pause = false;
		}

		// ポーズボタンが押された && ポーズ中であるかどうか
		if ( m_2d_ctrl.IsPause() &&					
			 m_2d_ctrl.GetValidPauseButton() )
		{
			Pause();							// ポーズ
			return;
		}

		// クリア文字が点滅し終わったらステータス更新
		if ( !m_2d_ctrl.IsPlaying( Game2DController.eText.CLEAR ) )
		{
			// With a start of 180 and a current time of 95, the recorded clear time is 85.
			float cur_time = m_time_manager.GetTime();

			// クリアにかかった時間を算出
			float clear_sec = m_start_time - cur_time;
			// m_start_time_server is reset rather than extended on continue, so after one continue
			// it measures only from the maximum time.
			float clear_sec_server = m_start_time_server - cur_time;
			
			// クリア時間をスコアに記録
			m_score.ClearTime = clear_sec;
			m_score.ClearTimeServer = clear_sec_server;
			
			// スコアにクリアを記録
			m_score.ClearFlag = true;

			// ボスのHPデータ保存
			SetBossHp( m_boss_ec.GetEnemy().m_hp );

			// スコアを保存、初回に作成する	
			SaveDataManager.GetInstance().SaveScore();
			
			CheckGrdDurabilityZero();

			// 実績のカウントアップ
			AchievementDataManager amng = AchievementDataManager.GetInstance();
			// A boss kill is counted only on clear, not on the give-up path.
			amng.KillBossNum += 1;

			// 終了命令執行
			Application.LoadLevel( "AfterStage" );
		}
	}

	// ゲームオーバー演出中
	void UpdateGameOver()
	{
		// 演出されていたら
		if ( m_2d_ctrl.IsEndTimeOver() )
		{
			// コンテニューが選択されていたら
			if ( m_2d_ctrl.IsTimeOverUseItem() )
			{
				m_status = eStatus.MAIN;
				
				// 時間を回復させる
				m_time_manager.RecoverTime();
				// Adding the recovered time keeps the elapsed time across the continue. For
				// example, start at 180, run down to 0 and recover to 180, giving 360; clearing at
				// 100 then records 260.
				m_start_time += m_time_manager.GetTime();
				m_start_time_server = m_time_manager.GetMaxTime();

				// ポーズボタン復活
				m_2d_ctrl.SetValidPauseButton( true );

				// ゲームオーバー中は止めていたエネミーと発射物の制御を再開する
				m_2d_ctrl.ContinueGame();
				if ( !m_is_pause_enemy_tmp )
				{
					ResumeAllEnemy();
				}
				if ( !m_is_pause_projectile_tmp )
				{
					ResumeAllProjectile();
				}
				
				// クリア演出のためにカメラが停止されていることがあるので
				if ( !IsCameraPause )
				{
					m_camera_ctrl.Resume();				// カメラ動作
				}

				// QTE再開
				m_player_ctrl.ResumeQte();
				
				// Itemで回復
				m_player_ctrl.ResetBulletNum();
				
				//弾数ロード
				m_2d_ctrl.UpdateBulletLoadedNum(false);
				m_2d_ctrl.UpdateBulletTotalNum(false);

				// 敵が隣にいるケースも考えて、時間操作終了時にReloadとChangeは終了させる
				m_2d_ctrl.Stop( Game2DController.eText.RELOAD );
				m_2d_ctrl.Stop( Game2DController.eText.CHANGE );

				// 時間操作したキャラの位置と敵が近く、
				// 一定時間経過しないと、なん時間操作しても死ぬシーンを強制出来る
				m_time_manager.EnableInvincible( 2.0f );	// 2秒間無敵
			}
			// 演出が終了し、諦めた場合
			// ハイスコア更新演出とリザルトへ
			else
			{
				float cur_time = m_time_manager.GetTime();
				
				// クリアにかかった時間を算出
				float clear_sec = m_start_time - cur_time;
				float clear_sec_server = m_start_time_server - cur_time;
				
				// クリア時間をスコアに記録
				m_score.ClearTime = clear_sec;
				m_score.ClearTimeServer = clear_sec_server;
				
				// スコアにクリアを記録
				m_score.ClearFlag = false;
				
				// ボスのHPデータ保存
				SetBossHp( m_boss_ec.GetEnemy().m_hp );

				// スコアを保存、初回に作成する	
				SaveDataManager.GetInstance().SaveScore();

				// 終了命令執行
				Application.LoadLevel( "AfterStage" );
			}
		}
	}

	// ポーズ中
	void UpdatePause()
	{
		// 終了系UIが表示されている間はポーズUIをいじれないように
		if ( m_ui_quit.IsDisp() )
		{
			// While the quit dialog is shown the pause button is disabled, which also keeps the
			// unpause check below from firing.
			m_2d_ctrl.SetValidPauseButton( false );
		}
		else
		{
			m_2d_ctrl.SetValidPauseButton( true );
		}

		// 解除要求があったらポーズ解除
		if ( m_is_requested_resume )
		{
			// A resume request clears the pause state, and the check below then restores play in
			// the same frame.
			m_2d_ctrl.SetPauseState( false );
			m_is_requested_resume = false;
		}
		
		// ポーズを解除
		if ( !m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton() )
		{
			Time.timeScale = 1.0f;
			// Returns to m_prev_status and reapplies the gun, time-count, enemy, projectile and
			// camera states held in the *_tmp fields and IsCameraPause.
			m_status = m_prev_status;
			if ( m_is_enable_gun_tmp )
			{
				m_2d_ctrl.ContinueGame();
			}
			m_2d_ctrl.ResumeUI();
			m_time_manager.SetCountGameTime( m_is_enable_time_count_tmp );
			
			// QTE再開
			m_player_ctrl.ResumeQte();
			
			if ( !m_is_pause_enemy_tmp )
			{
				ResumeAllEnemy();
			}
			if( !m_is_pause_projectile_tmp )
			{
				ResumeAllProjectile();
			}
			
			// クリア演出のためにカメラが停止されていることがあるので
			if ( !IsCameraPause )
			{
				m_camera_ctrl.Resume();				// カメラ動作
			}
		}
	}
}
