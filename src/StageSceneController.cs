/*
 * Runs one stage scene as a state machine whose per-frame handler is picked from a delegate table
 * indexed by eStatus: START waits for the intro display, MAIN runs the scripted order list and
 * periodic score saving, CLEAR and GAMEOVER save the result and load "AfterStage", and PAUSE
 * restores the saved state when unpaused. Scripted orders in m_order are keyed to the camera's
 * PlayingFrame and each goes through WAIT, ACT and END. Pause requests from the quit panel and
 * from application pause are raised as flags in Update and applied by the status handlers. Pausing
 * stores which enemies, projectiles, camera, game timer and gun were running, so resuming restarts
 * only what was running before.
 */
using UnityEngine;

public class StageSceneController : MonoBehaviour {
	public const float INVINCIBLE_TIME = 2.0f;

	/// <summary>
	/// Seconds between the automatic score saves made by UpdateScoreSave while the stage is in
	/// MAIN.
	/// </summary>
	private const float SCORE_SAVE_INTERVAL = 5.0f;

	/// <summary>
	/// NUM is the count of real states and sizes m_update_main, so every state added before NUM
	/// needs a handler registered in Awake.
	/// </summary>
	public enum eStatus
	{
		START = 0,
		MAIN,
		CLEAR,
		GAMEOVER,
		PAUSE,

		NUM
	}

	/// <summary>
	/// Script commands carried by cOrder entries; each has an InitOrder handler run once when the
	/// entry leaves WAIT and an UpdateOrder handler run each frame while it is ACT.
	/// </summary>
	public enum eOrder
	{
		CAM_PLAY = 0,
		CAM_PAUSE,
		CAM_PLAY_NO_ENEMY,
		ENE_GP_ACT,
		AREA_CLEAR,
		CAM_JUMP,
		LOOP_ORDER,
		ENE_GP_DESTROY,
		TT_CAM_PLAY_TRESURE_DESTROY,
		TT_CAM_PAUSE,
		TT_WINDOW,
		TT_RESTRICT_ACTION,

		NUM
	}

	/// <summary>
	/// Lifecycle of one cOrder: WAIT until its start frame is reached, ACT while its update runs,
	/// END once finished; END entries are skipped by UpdateMain.
	/// </summary>
	public enum eOrderState
	{
		WAIT = 0,
		ACT,
		END
	}
	
	protected eStatus m_status;
	/// <summary>
	/// Status to return to when PAUSE ends; set by Pause().
	/// </summary>
	protected eStatus m_prev_status;
	/// <summary>
	/// Status captured when the quit panel opened, so closing the panel only requests a resume if
	/// the game was not already paused.
	/// </summary>
	protected eStatus m_quit_status;

	protected ScoreManager m_score;

	private delegate void UpDateMain();
	/// <summary>
	/// Handlers indexed by (int)eStatus; Update calls the one for m_status each frame.
	/// </summary>
	private UpDateMain[] m_update_main;

	protected TimeManager m_time_manager;
	protected PlayerController m_player_ctrl;
    protected CameraController m_camera_ctrl;
	protected Game2DController m_2d_ctrl;
	protected UIQuit m_ui_quit;
	protected GunController m_gun_ctrl;
	protected GameObject m_enemy;
	protected EnemyGroup[] m_enemy_group;
	/// <summary>
	/// Game timer reading taken at stage start; elapsed clear time is computed as this minus the
	/// current reading, and a recovery in UpdateGameOver adds the recovered time to it.
	/// </summary>
	protected float m_start_time;
	/// <summary>
	/// Second start reading used for ClearTimeServer; unlike m_start_time it is reset to the
	/// maximum time on recovery instead of being accumulated.
	/// </summary>
	protected float m_start_time_server;

	protected TutorialWindowGame m_tutorial_window;
	protected TutorialArrow m_tutorial_arrow;
	/// <summary>
	/// Message number chosen by the last TT_WINDOW order; read when the window closes to decide
	/// which arrow to show.
	/// </summary>
	protected int m_tutorial_msg_id;

	/// <summary>
	/// Whether TutorialResume restarts the camera; cleared for messages 20, 21 and 22 so the camera
	/// stays paused after those windows close.
	/// </summary>
	protected bool m_tutorial_window_resume_cam = true;

	[System.Serializable]
	public class cOrder {
		private cOrder() {
			order = eOrder.NUM;
			start_frm = 0;
			m_eg_name = "NONE";
			act_st = eOrderState.WAIT;
			pur_value = 0f;
		}

		public eOrder order;
		/// <summary>
		/// Compared against the camera's PlayingFrame; the entry is eligible once PlayingFrame is
		/// at least this value.
		/// </summary>
		public float start_frm;
		public string m_eg_name;
		private eOrderState act_st;
		public eOrderState ActState {
			get {
				return act_st;
			}
			set {
				act_st = value;
			}
		}

		/// <summary>
		/// Command-specific parameter: target frame for CAM_JUMP and LOOP_ORDER, message number for
		/// TT_WINDOW, restrict-action flags for TT_RESTRICT_ACTION.
		/// </summary>
		public float pur_value;
	}


	/// <summary>
	/// Scanned in array order each MAIN frame; the first eligible entry that is not END is the only
	/// one handled that frame, so an entry held in ACT blocks every later entry.
	/// </summary>
	public cOrder[] m_order;

	protected bool m_is_camera_pause;

	protected bool m_is_pause_enemy;
	protected bool m_is_pause_projectile;
	/// <summary>
	/// Snapshots taken by Pause and by the time-over transition of whether enemies and projectiles
	/// were already paused, so resume leaves those still paused.
	/// </summary>
	protected bool m_is_pause_enemy_tmp;
	protected bool m_is_pause_projectile_tmp;

	/// <summary>
	/// Seconds left until the next automatic save; counts down by Time.deltaTime and is refilled
	/// with SCORE_SAVE_INTERVAL.
	/// </summary>
	private float m_score_save_cnt;

	protected bool m_is_enable_gun_tmp;

	protected bool m_is_enable_time_count_tmp;

	/// <summary>
	/// Flipped on every OnApplicationPause call, so odd calls mean paused and even calls mean
	/// resumed.
	/// </summary>
	protected bool m_is_app_pause;
	protected bool m_is_requested_pause;
	protected bool m_is_requested_resume;

	protected bool m_is_disp_quit;

	protected bool IsCameraPause
	{
		get{return m_is_camera_pause;}
		set{m_is_camera_pause = value;}
	}

	/// <summary>
	/// Never changed in this class, so group names for ENE_GP_ACT and ENE_GP_DESTROY always get the
	/// level prefix.
	/// </summary>
	private bool m_is_level_check_gp_act = true;

	/// <summary>
	/// Registers a handler for every eStatus before the first Update, since Update indexes the
	/// table directly.
	/// </summary>
	protected virtual void Awake() {
		m_status = eStatus.START;

		m_update_main = new UpDateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.START] = UpdateStart;
		m_update_main[(int)eStatus.MAIN] = UpdateMain;
		m_update_main[(int)eStatus.CLEAR] = UpdateClear;
		m_update_main[(int)eStatus.GAMEOVER] = UpdateGameOver;
		m_update_main[(int)eStatus.PAUSE] = UpdatePause;

		BgmManager.GetInstance().StartBGM("Game");
	}

	/// <summary>
	/// Looks up the scene objects, configures gun and tutorial restrictions from the current
	/// tutorial stage, and leaves the player inactive and the game timer stopped until UpdateStart
	/// sees the intro display end.
	/// </summary>
	protected virtual void Start () {
		//チュートリアルマネージャ
		GameObject o = GameObject.Find("TutorialSystem");
		if(o != null){
			m_tutorial_window = o.GetComponent<TutorialWindowGame>();
			m_tutorial_window.Initialize();
			m_tutorial_arrow = o.GetComponent<TutorialArrow>();
		}
		
		m_ui_quit = this.GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();
		m_is_disp_quit = false;

		m_score = ScoreManager.GetInstance();
		m_player_ctrl = GameObject.Find("Player").GetComponent<PlayerController>();
		m_player_ctrl.Initialize();
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();

		// In the Equip tutorial the default gun of the equipment is selected; in every other stage
		// index 0 is used.
		if (m_score.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Equip) {
			m_2d_ctrl.SetUseGunIndex(m_player_ctrl.GetPlayerEquip().GetDefaultGunIndex());
		}
		else {
			m_2d_ctrl.SetUseGunIndex(0);
		}
		m_2d_ctrl.Initialize();
		m_camera_ctrl = GameObject.Find("Player").GetComponent<CameraController>();
		m_enemy = GameObject.Find("Enemy");
		m_time_manager = TimeManager.GetInstance();
		if(m_time_manager == null) {
			m_time_manager = GameObject.Find("MainSystem").GetComponent<TimeManager>();
		}
		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();
		if(m_enemy != null) {
			m_enemy_group = m_enemy.GetComponentsInChildren<EnemyGroup>();
		}

		// Score is reset and the first automatic save is scheduled one full interval after the
		// stage enters MAIN.
		m_score.InitializeScore();
		m_score_save_cnt = SCORE_SAVE_INTERVAL;

		m_start_time = m_time_manager.GetTime();
		m_start_time_server = m_start_time;

		m_2d_ctrl.StartIntroDisp();
		m_2d_ctrl.SetValidPauseButton(true);

		m_player_ctrl.ActivePlayer = false;

		m_gun_ctrl.ClearInvalidBombTime();

		//デバッグ起動時はチュートリアルで止まるのでフラグを
		if (Debug.isDebugBuild) {
			string level_name = Application.loadedLevelName;
			if (string.Empty == level_name) {
				level_name = ScoreManager.GetStageSceneName();
			}
			// Any level other than the two tutorial scenes has its tutorial stage forced to End,
			// so non-tutorial stages launched directly in debug builds do not stop on tutorial
			// messages.
			if (! ((level_name == "Tuto0001")||(level_name == "Tuto0002"))) {
				m_score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			}
		}



		// Tutorial stages start with the gun disabled; Intro loads 4 rounds and blocks shooting,
		// Equip blocks changing guns. UpdateStart only re-enables the gun when the tutorial has
		// ended or is not set.
		switch(m_score.TutorialStateAdvance) {
		case ScoreManager.eTutorialStateAdvance.Intro:
			m_gun_ctrl.SetEnableGun(false);
			m_gun_ctrl.UseGun.NowLoadedNum = 4;
			m_gun_ctrl.SetRestrictAction(GunController.eRestrictAction.Shot);
			
			m_player_ctrl.SetEnableTutorialReload();	//ここの前で使われるイニシャライズでは残弾管理してないので、ここで上書き
			break;
		case ScoreManager.eTutorialStateAdvance.Equip:
			m_gun_ctrl.SetEnableGun(false);
			m_gun_ctrl.SetRestrictAction(GunController.eRestrictAction.Change);
			break;
		}

		// The game timer starts counting only when UpdateStart leaves START, and not at all during
		// Intro or Equip tutorials.
		m_time_manager.SetCountGameTime(false);

		m_time_manager.DisableInvincible();
	}

	//MEMO: CHANGEメッセージ出たあとのアプリケーション停止時にパネルが消えないため暫定的にポーズ処理を追加
	private void OnApplicationPause(){
		// Uses its own toggle rather than a parameter: each call flips m_is_app_pause and only the
		// pausing call raises a pause request.
		m_is_app_pause = ! m_is_app_pause;

		if(m_is_app_pause){
			m_is_requested_pause = true;
			CustomDebug.Log("[I] pause.");
		}else{
			CustomDebug.Log("[I] resume.");
		}
	}


	protected virtual void Update () {

		//Quit
		bool is_quit = m_ui_quit.UpdateQuit();
		// A pause is requested only on the frame the quit panel appears, and the current status is
		// remembered for the matching resume.
		if(is_quit){
			if(!m_is_disp_quit){
				m_quit_status = m_status;
				m_is_requested_pause = true;
			}
		}else{
			// On the frame the panel closes, a resume is requested unless the game was already
			// paused when it opened; in that case it stays paused.
			if(m_is_disp_quit && (m_quit_status != eStatus.PAUSE)){
				m_is_requested_resume = true;
			}
		}
		m_is_disp_quit = is_quit;

		//チュートリアル中にポーズ起因でアプリケーションが停止した場合ポーズメッセージ表示で止まるのを防ぐ対応
		//ポーズ要求を無効にしている
		if ((m_status != eStatus.START) && (m_status != eStatus.MAIN) && (m_status != eStatus.CLEAR)){
			// Pause requests raised in GAMEOVER or PAUSE are dropped here so they cannot apply
			// later.
			m_is_requested_pause = false;
		}

		//ポーズ解除要求はポーズ状態にならないと無効にしている
		if ((m_status != eStatus.PAUSE)){
			// Resume requests are only meaningful in PAUSE, so outside it they are dropped rather
			// than left pending.
			m_is_requested_resume = false;
		}



		// Dispatches to the handler registered in Awake for the current status.
		m_update_main[(int)(m_status)]();
	}
		
	/// <summary>
	/// Handles the intro phase: applies pending pause requests, and once the intro display has
	/// ended switches to MAIN and starts play.
	/// </summary>
	private void UpdateStart() {

		// 要求フラグと座標が違うことがあるので、ここでセット
		if(m_is_requested_pause && m_2d_ctrl.GetValidPauseButton()){
			// The request only sets the pause UI state when the pause button is valid; the request
			// flag is cleared either way below, so a request made while the button is invalid is
			// lost.
			m_2d_ctrl.SetPauseState(true);
		}

		if(m_is_requested_pause){
			m_is_requested_pause = false;
		}
		
		if(m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton()) {
			Pause ();
			return;
		}

		// Intro has ended: activate the player and move to MAIN.
		if(!m_2d_ctrl.IsStartIntroDisp()) {
			m_player_ctrl.ActivePlayer = true;
			m_status = eStatus.MAIN;
			// Gun stays disabled during Intro and Equip tutorials; TT_WINDOW orders enable it
			// there.
			if(m_score.IsEndTutorialAdvance() || m_score.IsNoneTutorialAdvance()) {
				m_gun_ctrl.SetEnableGun(true);
			}
			if ((m_score.TutorialStateAdvance != ScoreManager.eTutorialStateAdvance.Intro)
				&& (m_score.TutorialStateAdvance != ScoreManager.eTutorialStateAdvance.Equip)) {
				m_time_manager.SetCountGameTime(true);
			}

			m_score.CalculateRankJudgeScore();


			// Records, at the moment play begins, whether the active guard is at full durability;
			// CheckGrdDurabilityZero relies on this on clear.
			CheckGrdDurabilityMaxFromStart();
		}
	}

	/// <summary>
	/// Each frame: checks time over, applies pause requests, advances at most one scripted order,
	/// fires pending destroy orders and makes the periodic save.
	/// </summary>
	private void UpdateMain() {
#region デバッグ用ステージクリア
		// Debug builds only: a right click jumps straight to CLEAR with the same steps as an
		// AREA_CLEAR order plus a camera pause.
		if(Debug.isDebugBuild && Input.GetMouseButtonDown(1)) {
			m_status = eStatus.CLEAR;
			m_2d_ctrl.PlayStageClear();
			PauseAllEnemy();
			PauseAllProjectile();
			m_camera_ctrl.Pause();
			//GameDataManagerにEquip情報更新
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
			//メインステージ時間停止
			m_time_manager.SetCountGameTime(false);
		}
#endregion
		// Time over counts only while the game timer is counting, so tutorial phases with a
		// stopped timer cannot end the stage this way.
		if(m_time_manager.IsGameOver() && m_time_manager.IsCountGameTime()) {
			m_status = eStatus.GAMEOVER;
			m_2d_ctrl.PlayTimeOver();
			m_2d_ctrl.SetValidPauseButton(false);
			// Pause states are saved before pausing so a continue in UpdateGameOver restores only
			// what was running.
			m_is_pause_enemy_tmp = m_is_pause_enemy;
			m_is_pause_projectile_tmp = m_is_pause_projectile;
			PauseAllEnemy();
			PauseAllProjectile();
			//GameDataManagerにEquip情報更新
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();

			// Camera pause state is saved the same way for the continue path.
			IsCameraPause = m_camera_ctrl.IsPause();
			m_camera_ctrl.Pause();
			m_player_ctrl.PauseQte();
			return;
		}
		
		
		// 要求フラグと座標が違うことがあるので、ここでセット
		if(m_is_requested_pause && m_2d_ctrl.GetValidPauseButton()){
			m_2d_ctrl.SetPauseState(true);
		}

		if(m_is_requested_pause){
			m_is_requested_pause = false;
		}
		
		if(m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton()) {
			Pause ();
			return;
		}

		// Scans entries in order; the break after handling one entry means a single order advances
		// per frame.
		for(int i = 0; i < m_order.Length; ++i)
		{
			// Entries whose start frame is later than the camera frame are skipped but do not stop
			// the scan.
			if(m_order[i].start_frm <= m_camera_ctrl.PlayingFrame) {
				if(m_order[i].ActState == eOrderState.WAIT) {
					switch(m_order[i].order) {
					case eOrder.CAM_PLAY:				 InitOrderCamPlay();
														break;
					case eOrder.CAM_PAUSE:				 InitOrderCamPause();
														break;
					case eOrder.ENE_GP_DESTROY:			 InitOrderEnemyGPDestroy(m_order[i]);
														break;
					case eOrder.CAM_PLAY_NO_ENEMY:		 InitOrderPlayCamNoEnemy();
														break;
					case eOrder.ENE_GP_ACT:				 InitOrderEnemyGPAct(m_order[i]);
														break;
					case eOrder.CAM_JUMP:				 InitOrderCamJump(m_order[i]);
														break;
					case eOrder.LOOP_ORDER:				 InitOrderLoopOrder(m_order[i]);
														break;
					case eOrder.AREA_CLEAR:				 InitOrderAreaClear(m_order[i]);
														break;
					case eOrder.TT_CAM_PLAY_TRESURE_DESTROY:	InitOrderTutorialCamPlayTresureDestroy(m_order[i]);
															break;
					case eOrder.TT_CAM_PAUSE:			InitOrderTutorialCamPause(m_order[i]);
														break;
					case eOrder.TT_WINDOW:				InitOrderTutorialWindow(m_order[i]);
														break;
					case eOrder.TT_RESTRICT_ACTION:		InitOrderTutorialRestrictAction(m_order[i]);
														break;
					default:							
														break;
					}
					// Set after the init handler, so an init that marks its own entry END, or
					// LOOP_ORDER which resets all entries to WAIT, is overwritten with ACT here.
					m_order[i].ActState = eOrderState.ACT;
					// Starting one order ends this frame's scan; its update first runs on a later
					// frame.
					break;
				}
				else if(m_order[i].ActState == eOrderState.ACT) {
					switch(m_order[i].order) {
					case eOrder.CAM_PLAY:				UpdateOrderCamPlay(m_order[i]);
														break;
					case eOrder.CAM_PAUSE:				UpdateOrderCamPause(m_order[i]);
														break;
					case eOrder.ENE_GP_DESTROY:			UpdateOrderEnemyGPDestroy(m_order[i]);
														break;
					case eOrder.CAM_PLAY_NO_ENEMY:		UpdateOrderPlayCamNoEnemy(m_order[i]);
														break;
					case eOrder.ENE_GP_ACT:				UpdateOrderEnemyGPAct(m_order[i]);
														break;
					case eOrder.CAM_JUMP:				UpdateOrderCamJump(m_order[i]);
														break;
					case eOrder.LOOP_ORDER:				UpdateOrderLoopOrder(m_order[i]);
														break;
					case eOrder.AREA_CLEAR:				UpdateOrderAreaClear(m_order[i]);
														break;
					case eOrder.TT_CAM_PLAY_TRESURE_DESTROY:	UpdateOrderTutorialCamPlayTresureDestroy(m_order[i]);
															break;
					case eOrder.TT_CAM_PAUSE:			UpdateOrderTutorialCamPause(m_order[i]);
														break;
					case eOrder.TT_WINDOW:				UpdateOrderTutorialWindow(m_order[i]);
														break;
					case eOrder.TT_RESTRICT_ACTION:		UpdateOrderTutorialRestrictAction(m_order[i]);
														break;
					default:							
														break;
					}
					// An ACT entry also ends the scan, so entries whose update never sets END hold
					// back all later entries.
					break;
				}
			}
		}

		// Runs after the scan, so destroy orders fire as soon as their frame is reached even if an
		// earlier entry is still blocking the scan.
		CheckEnemyKillOrder();

		UpdateScoreSave();
	}

	/// <summary>
	/// Waits for the clear display to finish, then stores the result with ClearFlag true, saves it
	/// and loads the result scene.
	/// </summary>
	private void UpdateClear() {
		if(m_is_requested_pause && m_2d_ctrl.GetValidPauseButton()){
			m_2d_ctrl.SetPauseState(true);
		}

		if(m_is_requested_pause){
			m_is_requested_pause = false;
		}

		if(m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton()) {
			Pause ();
			return;
		}

		if(!m_2d_ctrl.IsPlaying(Game2DController.eText.CLEAR)) {
			float now_time = m_time_manager.GetTime();
			// Elapsed time as start reading minus current reading; with a start of 60 and a
			// current reading of 42 this gives 18.
			float clear_time = m_start_time - now_time;
			float clear_time_server = m_start_time_server - now_time;

			m_score.ClearTime = clear_time;

			m_score.ClearTimeServer = clear_time_server;
			m_score.ClearFlag = true;

			// Saved before CheckGrdDurabilityZero and the scene load, so the score is stored even
			// if the achievement check does not change anything.
			SaveDataManager.GetInstance().SaveScore();

			//耐久ゼロ
			CheckGrdDurabilityZero();

			Application.LoadLevel ("AfterStage");
		}
	}

		/// <summary>
		/// Only acts once IsEndTimeOver is true, so GAMEOVER stays idle during the time-over
		/// display.
		/// </summary>
		private void UpdateGameOver() {
			// Nothing happens until the time-over display has ended; using the item continues the
			// stage, otherwise the stage ends.
			if(m_2d_ctrl.IsEndTimeOver()) {
				//２倍回復使用時
				if(m_2d_ctrl.IsTimeOverUseItem()) {
					// Continue path: returns to MAIN with restored time, full ammunition and
					// invincibility.
					m_status = eStatus.MAIN;
					
					m_time_manager.RecoverTime();
					// Adds the recovered reading so later elapsed times cover both rounds; start
					// 60, timer run down to 0, recovered to 60 makes the start 120, and a later
					// reading of 30 then gives 90 elapsed.
					m_start_time += m_time_manager.GetTime();
					// The server reading is reset to the maximum time instead of being
					// accumulated, so ClearTimeServer measures only from the continue.
					m_start_time_server = m_time_manager.GetMaxTime();

					m_2d_ctrl.SetValidPauseButton(true);
					m_2d_ctrl.ContinueGame();	
					// Enemies and projectiles are resumed only if they were running when time ran
					// out.
					if(!m_is_pause_enemy_tmp) {
						ResumeAllEnemy();
					}
					if(!m_is_pause_projectile_tmp) {
						ResumeAllProjectile();
					}
					if(!IsCameraPause) {
						m_camera_ctrl.Resume();
					}
					
					m_player_ctrl.ResumeQte();
					
					m_player_ctrl.ResetBulletNum();
					m_2d_ctrl.UpdateBulletLoadedNum(false);
					m_2d_ctrl.UpdateBulletTotalNum(false);
					
					m_2d_ctrl.Stop(Game2DController.eText.RELOAD);
					m_2d_ctrl.Stop(Game2DController.eText.CHANGE);
					
					//無敵時間
					m_time_manager.EnableInvincible(2.0f);
					
				}
				else {
					// No continue: stores the result with ClearFlag false and leaves for the
					// result scene.
					float now_time = m_time_manager.GetTime();
					float clear_time = m_start_time - now_time;
					float clear_time_server = m_start_time_server - now_time;

					m_score.ClearTime = clear_time;

					m_score.ClearTimeServer = clear_time_server;
					m_score.ClearFlag = false;
			
					SaveDataManager.GetInstance().SaveScore();
			
					Application.LoadLevel ("AfterStage");

				}
		}
	}

	private void UpdatePause() {
		// The pause button is valid only while the quit panel is hidden, so the pause screen
		// cannot be closed underneath it.
		if(m_ui_quit.IsDisp()){
			m_2d_ctrl.SetValidPauseButton(false);
		}
		else{
			m_2d_ctrl.SetValidPauseButton(true);
		}

		// A resume requested from the quit panel closes the pause UI state once.
		if(m_is_requested_resume){
			m_2d_ctrl.SetPauseState(false);
			m_is_requested_resume = false;
		}

		// Leaves PAUSE when the UI is unpaused and the button is valid, undoing each step of Pause
		// in turn using the snapshots it took.
		if(!m_2d_ctrl.IsPause() && m_2d_ctrl.GetValidPauseButton()) {
			Time.timeScale = 1.0f;
			m_status = m_prev_status;

			//もし銃が使えない状態でポーズされてたら、解除不要
			if(m_is_enable_gun_tmp) {
				m_2d_ctrl.ContinueGame();
			}

			//UI再表示
			m_2d_ctrl.ResumeUI();

			//メインステージの時間
			m_time_manager.SetCountGameTime(m_is_enable_time_count_tmp);

			//QTE
			m_player_ctrl.ResumeQte();

			//チュートリアルポーズ
			ResumeTutorialArrow();

			//カメラを停止後動いた敵は別途再開
			if(!m_is_pause_enemy_tmp) {
				// Only what was running before the pause is resumed; things paused by the camera
				// or an order stay paused.
				ResumeAllEnemy();
			}
			if(!m_is_pause_projectile_tmp) {
				ResumeAllProjectile();
			}
			if(!IsCameraPause) {
				m_camera_ctrl.Resume();
			}
		}
	}
	
	/// <summary>
	/// Freezes the game by setting timeScale to 0 and enters PAUSE, first recording the current
	/// status and the enemy, projectile, camera, timer and gun states for UpdatePause to restore.
	/// </summary>
	public void Pause () {
		Time.timeScale = 0.0f;

		m_prev_status = m_status;
		m_status = eStatus.PAUSE;

		//現在動いている敵を保存して停止
		m_is_pause_enemy_tmp = m_is_pause_enemy;
		// Snapshots are taken before PauseAllEnemy and PauseAllProjectile, which set both flags to
		// true.
		m_is_pause_projectile_tmp = m_is_pause_projectile;
		PauseAllEnemy();
		PauseAllProjectile();

		// Camera state is recorded before pausing it, so a camera that was already paused is not
		// resumed later.
		IsCameraPause = m_camera_ctrl.IsPause();
		m_camera_ctrl.Pause();

		//スタート状態からポーズが押された場合も考慮
		m_is_enable_time_count_tmp = m_time_manager.IsCountGameTime();
		m_time_manager.SetCountGameTime(false);

		m_is_enable_gun_tmp = m_2d_ctrl.IsEnebleGun();
		m_2d_ctrl.PauseGame();

		//UI非表示
		m_2d_ctrl.PauseUI();

		//QTE
		m_player_ctrl.PauseQte();

		//チュートリアルポーズ
		PauseTutorialArrow();

		//クイットパネルのときは、ポーズボタンが押せて、プレパウスフラグが上がってしまうの防止
		if(m_ui_quit.IsDisp()){
			// Called from inside a status handler while the quit panel is shown, so the button is
			// disabled right away; UpdatePause keeps it in sync afterwards.
			m_2d_ctrl.SetValidPauseButton(false);
		}
	}

	public EnemyGroup GetCurrentEnemyGroup() {
		return null;
	}

	/// <summary>
	/// Acts only on groups that are non-null and active; inactive groups are left as they are.
	/// </summary>
	public void StopAllEnemy() {
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.IsActive()) {
				eg.EnemyStop();
			}
		}
	}

	public void ActiveAllEnemy() {
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.IsActive()) {
				eg.EnemyActive();
			}
		}
	}

	/// <summary>
	/// The flag is set even if no group was active; Pause and time over read it as "enemies were
	/// already paused".
	/// </summary>
	public void PauseAllEnemy() {
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.IsActive()) {
				eg.EnemyPause();
			}
		}
		// Records that enemies are paused; ResumeAllEnemy clears it.
		m_is_pause_enemy = true;
	}

	public void ResumeAllEnemy() {
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.IsActive()) {
				eg.EnemyResume();
			}
		}
		m_is_pause_enemy = false;
	}
	
	/// <summary>
	/// Finds projectiles by the "Projectile" tag on each call, so projectiles spawned after a pause
	/// are not included unless this is called again.
	/// </summary>
	public void PauseAllProjectile() {
		GameObject[] projs = GameObject.FindGameObjectsWithTag("Projectile");
		foreach(GameObject proj in projs) {
			ProjectileBase projectile = proj.GetComponent<ProjectileBase>();
			// Tagged objects without a ProjectileBase component are skipped.
			if(projectile == null) {
				continue;
			}
			projectile.Pause();
		}
		m_is_pause_projectile = true;
	}
	
	public void ResumeAllProjectile() {
		GameObject[] projs = GameObject.FindGameObjectsWithTag("Projectile");
		foreach(GameObject proj in projs) {
			ProjectileBase projectile = proj.GetComponent<ProjectileBase>();
			if(projectile == null) {
				continue;
			}
			projectile.Resume();
		}
		m_is_pause_projectile = false;
	}

	/// <summary>
	/// Pauses enemies and projectiles during a QTE; QTEEnd resumes both without checking what was
	/// paused before.
	/// </summary>
	public void QTEStart() {
		PauseAllEnemy();
		PauseAllProjectile();
	}

	public void QTEEnd() {
		ResumeAllEnemy();
		ResumeAllProjectile();
	}

	//「カメラ再生」オーダー開始
	protected void InitOrderCamPlay() {
		// Starts camera playback; the matching update marks the entry END on the next frame it is
		// reached.
		m_camera_ctrl.Play();
	}
	
	//「カメラ再生」オーダー更新
	protected void UpdateOrderCamPlay(cOrder i_order) {
		// Finishes one frame after the init, releasing the scan to later entries.
		i_order.ActState = eOrderState.END;
	}
	//「カメラ再生」オーダー終了

	//「カメラ停止」オーダー開始
	protected void InitOrderCamPause() {
		m_camera_ctrl.Pause();
	}
	
	//「カメラ停止」オーダー更新
	protected void UpdateOrderCamPause(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「カメラ停止」オーダー終了

	//「かめらを再生する。敵がいない時のみ」オーダー開始
	private void InitOrderPlayCamNoEnemy() {

		// The camera resumes only when no non-null, active group reports active enemies.
		bool is_enemy_active = false;
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.IsActive() && eg.IsEnemyActive()) {
				is_enemy_active = true;
				break;
			}
		}
		
		if(!is_enemy_active) {
			m_camera_ctrl.Resume();
		}
	}

	//「かめらを再生する。敵がいない時のみ」オーダー更新
	private void UpdateOrderPlayCamNoEnemy(cOrder i_order) {
		bool is_enemy_active = false;
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.IsActive() && eg.IsEnemyActive()) {
				is_enemy_active = true;
				break;
			}
		}
		// Stays ACT, blocking later orders, until no active enemies remain or the camera is
		// already running; either way the camera is resumed and the entry ends.
		if( (!is_enemy_active) || ! m_camera_ctrl.IsPause()) {
			m_camera_ctrl.Resume();
			i_order.ActState = eOrderState.END;
		}
	}
	//「かめらを再生する。敵がいない時のみ」オーダー終了

	//「一定時間でカメラを再生する」オーダー開始 
	private void InitOrderPlayCamAsTime() {
	}

	//「一定時間でカメラを再生する」オーダー更新
	private void UpdateOrderPlayCamAsTime(cOrder i_order) {

		bool is_enemy_active = false;

		if( ! is_enemy_active) {
			m_camera_ctrl.Resume();
			i_order.ActState = eOrderState.END;
		}
	}
	//「一定時間でカメラを再生する」オーダー終了 

	//「敵を出現させる」オーダー開始 
	private void InitOrderEnemyGPAct(cOrder i_order) {
		// Builds the group name from the level; StageLevel 0 with m_eg_name "GP01" gives "L1GP01".
		string gp_name = string.Empty;

		if(m_is_level_check_gp_act){
			ScoreManager score_manager = ScoreManager.GetInstance();
			gp_name = "L" + (score_manager.StageLevel + 1);
			gp_name += i_order.m_eg_name;
		}
		else{
			gp_name = i_order.m_eg_name;
		}

		// Only the first group with a matching name is activated; if none matches, nothing happens
		// and the order still proceeds.
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null && eg.name == gp_name) {
				eg.Active();
				break;
			}
		}
	}

	//「敵を出現させる」オーダー更新
	private void UpdateOrderEnemyGPAct(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「敵を出現させる」オーダー終了 

	//「カメラが進むフレーム数を変更する」オーダー開始 
	private void InitOrderCamJump(cOrder i_order) {
		// Sets the camera's playing frame to pur_value, truncated by nothing; the order list is
		// not changed.
		m_camera_ctrl.SetPlayingFrame(i_order.pur_value);
	}

	//「カメラが進むフレーム数を変更する」オーダー更新
	private void UpdateOrderCamJump(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「カメラが進むフレーム数を変更する」オーダー終了 

	//「指定のカメラの位置まで戻る」オーダー開始
	private void InitOrderLoopOrder(cOrder i_order) {

		// Moves the camera to pur_value and then resets every entry to WAIT, so entries whose
		// start frame is at or below the new frame run again; this entry is set back to ACT by
		// UpdateMain.
		InitOrderCamJump(i_order);

		foreach(cOrder o in m_order){
			o.ActState = eOrderState.WAIT;
		}
	}
	
	//「指定のカメラの位置まで戻る」オーダー更新
	private void UpdateOrderLoopOrder(cOrder i_order) {
	}
	//「指定のカメラの位置まで戻る」オーダー終了

	//「ステージクリア」オーダー開始
	private void InitOrderAreaClear(cOrder i_order) {
		// Switches to CLEAR right away; UpdateClear then waits for the clear display before saving
		// and loading the result scene.
		m_status = eStatus.CLEAR;
		m_2d_ctrl.PlayStageClear();
		PauseAllEnemy();
		PauseAllProjectile();

		m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();
		//メインステージ時間停止
		m_time_manager.SetCountGameTime(false);
	}

	//「ステージクリア」オーダー更新
	private void UpdateOrderAreaClear(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「ステージクリア」オーダー終了

	protected void SetBossHp(int i_hp) {
		// Stores the boss HP under the current stage number.
		m_score.SetBossHp(m_score.StageNum, i_hp);
	}

	//「敵を殲滅する」オーダー開始
	private void InitOrderEnemyGPDestroy(cOrder i_order) {
		string gp_name = string.Empty;

		// Same level-prefixed naming as InitOrderEnemyGPAct.
		if(m_is_level_check_gp_act){
			ScoreManager score_manager = ScoreManager.GetInstance();
			gp_name = "L" + (score_manager.StageLevel + 1);
			gp_name += i_order.m_eg_name;
		}
		else{
			gp_name = i_order.m_eg_name;
		}

		// Makes only the first matching group disappear; null entries are logged and skipped.
		foreach(EnemyGroup eg in m_enemy_group) {
			if(eg != null) {
				if(eg.name == gp_name) {
					eg.EnemyDisappear();
					break;
				}
			}else{
				// Logs each null entry in m_enemy_group met before a match is found.
				CustomDebug.Log("[E]InitOrderEnemyGPDestroy:eg = null!!" + "name = " + gp_name);
			}
		}
		
	}

	//「敵を殲滅する」オーダー更新
	private void UpdateOrderEnemyGPDestroy(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「敵を殲滅する」オーダー終了

	//「宝命令で再開する」オーダー開始
	private void InitOrderTutorialCamPlayTresureDestroy(cOrder i_order) {
		// Camera resumes when the tutorial has ended or the player has destroyed the tutorial
		// treasure.
		bool is_onexed = false;
		if(m_score.IsEndTutorialAdvance()) {
			is_onexed = true;
		}
		else if(m_player_ctrl.IsTutorialTresureDestory()) {
			is_onexed = true;
		}
		
		// On the first frame this may already be true; otherwise the update keeps checking every
		// frame while the entry is ACT.
		if(is_onexed) {
			m_camera_ctrl.Resume();
		}
	}
	
	private void UpdateOrderTutorialCamPlayTresureDestroy(cOrder i_order) {
		bool is_onexed = false;
		if(m_score.IsEndTutorialAdvance()) {
			is_onexed = true;
		}
		else if(m_player_ctrl.IsTutorialTresureDestory()) {
			is_onexed = true;
		}

		// The entry ends only once the condition holds, so later orders wait until then.
		if(is_onexed) {
			m_camera_ctrl.Resume();
			i_order.ActState = eOrderState.END;
		}
	}
	//「宝命令で再開する」オーダー終了

	//「チュートリアルで一度見たらカメラを停止」オーダー開始
	private void InitOrderTutorialCamPause(cOrder i_order) {

		// Once the tutorial has ended this order does nothing and just moves on to END.
		if(!m_score.IsEndTutorialAdvance()) {
			m_camera_ctrl.Pause();
		}
	}
	
	private void UpdateOrderTutorialCamPause(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「チュートリアルで一度見たらカメラを停止」オーダー終了

	private void InitOrderTutorialWindow(cOrder i_order) {

		//メッセージ番号取得
		int msg_id = (int)i_order.pur_value;

		//最初にやるべきメッセージじゃない場合NO_MESSAGEにする
		if((10 <= msg_id) && (msg_id < 20)) {
			// Messages 10–19 belong to the Intro stage and 20–29 to the Equip stage; in any other
			// stage the number becomes 0, so 21 during Intro falls to the default case and the
			// order ends without showing anything.
			if(m_score.TutorialStateAdvance != ScoreManager.eTutorialStateAdvance.Intro) {
				msg_id = 0;
			}
		}else if((20 <= msg_id) && (msg_id < 30)) {
			if(m_score.TutorialStateAdvance != ScoreManager.eTutorialStateAdvance.Equip) {
				msg_id = 0;
			}
		}
		// Kept for UpdateOrderTutorialWindow, which chooses the arrow from it.
		m_tutorial_msg_id = msg_id;

		TutorialWindowGame.eMess mess = TutorialWindowGame.eMess.NO_MESSAGE;
		GunController.eRestrictAction res_act = GunController.eRestrictAction.None;
		// Reset to true for each window; only messages 20, 21 and 22 turn it off.
		m_tutorial_window_resume_cam = true;
		switch(msg_id) {
		case 10:	mess = TutorialWindowGame.eMess.GAME_GUN_INFO;
					res_act = GunController.eRestrictAction.Shot;
					break;
		case 11:	mess = TutorialWindowGame.eMess.GAME_GUN_STOP;
					res_act = GunController.eRestrictAction.Shot | GunController.eRestrictAction.Reload;
					break;
		case 12:	mess = TutorialWindowGame.eMess.GAME_TREASURE;
					res_act = GunController.eRestrictAction.Shot | GunController.eRestrictAction.Reload;
					break;

		case 20:	mess = TutorialWindowGame.eMess.GAME_EQUIP;
					m_player_ctrl.IsTutorialChange = true;
					res_act = GunController.eRestrictAction.Change;
					m_tutorial_window_resume_cam = false;
					break;
		case 21:	mess = TutorialWindowGame.eMess.GAME_ENEMY;
					res_act = GunController.eRestrictAction.None;
					m_tutorial_window_resume_cam = false;
					break;
		case 22:	mess = TutorialWindowGame.eMess.GAME_WAO;
					m_player_ctrl.IsTutorialHelper = true;
					res_act = GunController.eRestrictAction.Change | GunController.eRestrictAction.Bomb;
					m_tutorial_window_resume_cam = false;
					break;
		case 23:	mess = TutorialWindowGame.eMess.GAME_TIMEBAR;
					res_act = GunController.eRestrictAction.All;
					break;
		// Unknown numbers and 0 end the entry here without pausing or restricting; UpdateMain then
		// overwrites END with ACT, so the update handler ends it on a later frame.
		default:	i_order.ActState = eOrderState.END;
					return;
		}

		//銃禁止
		m_gun_ctrl.SetEnableGun(false);
		// The gun stays disabled while the window is shown; the update re-enables it when the
		// window closes.
		m_gun_ctrl.SetRestrictAction(res_act);

		//メッセージ表示
		TutorialPause();
		// Enemies, projectiles and camera are paused before the window opens.
		m_tutorial_window.SetMessage(mess);
		m_tutorial_window.StartSub();
	}
	
	private void UpdateOrderTutorialWindow(cOrder i_order) {

		// If the tutorial has ended or is not set, the window is not run and the entry ends
		// immediately.
		if(m_score.IsEndTutorialAdvance() || m_score.IsNoneTutorialAdvance()) {
			i_order.ActState = eOrderState.END;
			return;
		}
		
		//メッセージウィンドウ
		TutorialWindowBase.eStatus status = m_tutorial_window.UpdateSub();
		// Waits through fade-in, display and fade-out; only NONE, meaning the window has closed,
		// moves on.
		switch(status) {
		case TutorialWindowBase.eStatus.FADEOUT:
		case TutorialWindowBase.eStatus.FADEIN:
		case TutorialWindowBase.eStatus.DISP:
			break;
		// After the window closes, an arrow is shown for messages 12, 20 and 22, play resumes and
		// the gun is enabled.
		case TutorialWindowBase.eStatus.NONE:

			//矢印表示
			if(m_tutorial_msg_id == 12) {	//マスターオーの宝
				m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.BOX);
			}
			else if(m_tutorial_msg_id == 20) {
				m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.CHANGE_GUN);
			}
			else if(m_tutorial_msg_id == 22) {
				m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.HELPER_ICON);
			}


			// Camera resumes here only if m_tutorial_window_resume_cam is still true for this
			// message.
			TutorialResume();
			//銃を使えるように 
			m_gun_ctrl.SetEnableGun(true);
			
			i_order.ActState = eOrderState.END;
			break;
		}
	}

	//「チュートリアルで一度見たら行動制限」オーダー開始
	private void InitOrderTutorialRestrictAction(cOrder i_order) {

		if(!m_score.IsEndTutorialAdvance()) {
			// pur_value is truncated to an int and used as eRestrictAction flags, so a value of
			// 3.0 means the flags with values 1 and 2 combined.
			m_gun_ctrl.SetRestrictAction((GunController.eRestrictAction)(int)i_order.pur_value);
		}
	}
	
	private void UpdateOrderTutorialRestrictAction(cOrder i_order) {
		i_order.ActState = eOrderState.END;
	}
	//「チュートリアルで一度見たら行動制限」オーダー終了

	public void DispEndTutorialArrow() {
		
		// The arrow exists only when a "TutorialSystem" object was found in Start, so all three
		// arrow methods do nothing without it.
		if(m_tutorial_arrow == null) {
			return;
		}
		
		m_tutorial_arrow.DispEnd();
	}

	public void PauseTutorialArrow() {
		
		if(m_tutorial_arrow == null) {
			return;
		}
		
		m_tutorial_arrow.Pause();
	}
	
	public void ResumeTutorialArrow() {
		
		if(m_tutorial_arrow == null) {
			return;
		}
		
		m_tutorial_arrow.Resume();
	}

	/// <summary>
	/// Saves the running score every SCORE_SAVE_INTERVAL seconds while in MAIN, skipping tutorial
	/// phases and the last moments before time runs out.
	/// </summary>
	protected void UpdateScoreSave() {
		// Intro and Equip tutorials are never saved this way.
		if( (m_score.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Intro)
			|| (m_score.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Equip)){
			return;
		}

		//残り時間が少ない時はセーブしない
		if (m_time_manager.GetTime() < 8.0f) {
			// While the timer reads below 8 the countdown does not advance, so a save cannot fire
			// until the reading is back to 8 or more.
			return;
		}

		// With the 5-second interval and about 60 frames per second, a save happens roughly every
		// 300 frames.
		m_score_save_cnt -= Time.deltaTime;
		// Saves the current equipment and elapsed times without touching ClearFlag.
		if(m_score_save_cnt <= 0f) {
			//装備情報をゲームデータマネージャーへセット
			m_player_ctrl.GetPlayerEquip().SetEquipData_ToGameDataManager();

			//仮でセーブ
			float now_time = m_time_manager.GetTime();
			// Same elapsed-time calculation as UpdateClear.
			float clear_time = m_start_time - now_time;
			float clear_time_server = m_start_time_server - now_time;
			
			m_score.ClearTime = clear_time;
			
			m_score.ClearTimeServer = clear_time_server;

			SaveDataManager.GetInstance().SaveScore();

			// Refilled only after a save, so the countdown restarts from the full interval.
			m_score_save_cnt = SCORE_SAVE_INTERVAL;
		}
	}

	/// <summary>
	/// Stops enemies, projectiles and camera while a tutorial window is shown; unlike Pause it does
	/// not change timeScale or the status.
	/// </summary>
	public void TutorialPause() {
		PauseAllEnemy();
		PauseAllProjectile();
		m_camera_ctrl.Pause();
	}
	
	/// <summary>
	/// Resumes enemies and projectiles without checking what was paused before; the camera only
	/// when the current message allows it.
	/// </summary>
	public void TutorialResume() {
		ResumeAllEnemy();
		ResumeAllProjectile();
		if (m_tutorial_window_resume_cam) {
			m_camera_ctrl.Resume();
		}
	}

	/// <summary>
	/// Called once when START ends; skipped after the durability-zero achievement has been cleared.
	/// </summary>
	protected void CheckGrdDurabilityMaxFromStart()
	{
		AchievementDataManager adm = AchievementDataManager.GetInstance();
		
		//もし既にクリアしてたら、確認しない
		if(adm.GetClearAchievement(AchievementDataManager.eAcievementFlag.DURABILITY_ZERO)) {
			return;
		}

		//ガードの耐久があるうちは常にMAXフラグを更新
		PlayerEquip equip = m_player_ctrl.GetPlayerEquip();		//プレイヤー3Dのガードの状況をチェックするのが一番正確
		// Uses the guard that is active in the player's equipment when play begins.
		Guard grd = equip.GetActiveGuard();
		// True only when current durability equals the maximum, for example 100 of 100; 99 of 100
		// gives false.
		bool is_max_grd_durability = (grd.NowDurabilityPoint == grd.MaxDurabilityPoint) ? true : false;
		adm.IsGrdDurabilityMaxFromStart = is_max_grd_durability;
	}
	/// <summary>
	/// Runs on clear: if the guard began the stage at full durability and is now at zero, the
	/// achievement is set; otherwise it is set with false.
	/// </summary>
	protected void CheckGrdDurabilityZero()
	{
		AchievementDataManager adm = AchievementDataManager.GetInstance();

		//もし既にクリアしてたら、確認しない
		if(adm.GetClearAchievement(AchievementDataManager.eAcievementFlag.DURABILITY_ZERO)) {
			return;
		}

		//ゼロ以外なステージではチェック不要
		if(! adm.IsGrdDurabilityMaxFromStart) {
			return;
		}

		//耐久ゼロをチェック 
		PlayerEquip equip = m_player_ctrl.GetPlayerEquip();
		Guard grd = equip.GetActiveGuard();
		// Only an exact zero counts; any durability left gives false.
		bool is_zero_grd_dur = (grd.NowDurabilityPoint == 0) ? true : false;

		// Called with false as well, so a stage that does not meet the condition still makes this
		// call.
		adm.SetClearAchievement(AchievementDataManager.eAcievementFlag.DURABILITY_ZERO, is_zero_grd_dur);
	}

	/// <summary>
	/// Runs every MAIN frame: each destroy order that is still WAIT and whose start frame has
	/// passed gets its init run again, without any state change, until UpdateMain advances it.
	/// </summary>
	private void CheckEnemyKillOrder() {

		// Scans every entry, not just the first eligible one, so destroy orders further down are
		// not blocked by an earlier ACT entry.
		foreach(cOrder o in m_order){
			if(o.start_frm <= m_camera_ctrl.PlayingFrame) {					//開始フレーム
				if(	o.order == eOrder.ENE_GP_DESTROY) {
					// Only WAIT entries fire here; once UpdateMain has moved an entry to ACT, this
					// check stops repeating it.
					if((o.ActState == eOrderState.WAIT)){
						InitOrderEnemyGPDestroy(o);
					}
				}
			}
		}
	}
}
