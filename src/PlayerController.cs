/*
 * Runs the player's side of a stage: touch input for shooting and moving the target, contact with
 * enemies and projectiles, the sword QTE against one enemy at a time, damage to the player, and a
 * reload tutorial. Start finds the tutorial, QTE, sound and artifact objects. Initialize must then
 * be called separately to find the gun, bomb, target, 2D and scene controllers and to build the
 * equipment. Update handles tutorial progress first, then does nothing more until ActivePlayer is
 * true. QTEs that cannot start are queued and retried from Update, and m_enemy_ctrl plus
 * m_qte_result track the QTE that is running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤー管理コンポーネント
/// </summary>
public class PlayerController : MonoBehaviour {

	// 大きなダメージ
	private const int LARGE_SE_DAMAGE = 6;

	// public:
	Queue<EnemyController> m_enemy_que = new  Queue<EnemyController>();

	/// <summary>
	///   プレイヤーがアクティブ(動作状態)であるか.
	/// </summary>
	public bool ActivePlayer {
		get { return m_active_flag; }
		set { m_active_flag = value; }
	}

	/// <summary>
	/// プレイヤー装備取得.
	/// </summary>
	public PlayerEquip GetPlayerEquip () {
		return m_player_equip;
	}
	
	/// <summary>
	///	リロードチュートリアルを通ったかどうかのフラグ
	/// </summary>
	public bool IsTutorialReload {
		get { return m_tutorial_reload; }
		set { m_tutorial_reload = value; }
	}

	/// <summary>
	///	マップチュートリアルを通ったかどうかのフラグ
	/// </summary>
	public bool IsTutorialChange {
		get { return m_tutorial_change; }
		set { m_tutorial_change = value; }
	}

	/// <summary>
	///	ヘルプチュートリアルを通ったかどうかのフラグ
	/// </summary>
	public bool IsTutorialHelper {
		get { return m_tutorial_helper; }
		set { m_tutorial_helper = value; }
	}

	/// <summary>
	///   初期化処理時に呼ばれる.
	/// </summary>
	void Awake()
	{}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Start () {

		m_player = GetComponent<Player>();
		// The player starts inactive, so Update only advances the reload tutorial until
		// ActivePlayer is set to true.
		m_active_flag = false;

		//チュートリアルウィンドウ参照	
		GameObject go_game_system = GameObject.Find("TutorialSystem");
		// The tutorial object is optional; without it m_tutorial_window and m_tutorial_arrow stay
		// null, which DispEndTutorialArrow checks for.
		if ( go_game_system != null ) {
			m_tutorial_window = go_game_system.GetComponent<TutorialWindowGame>();
			m_tutorial_window.Initialize();
			m_tutorial_arrow  = go_game_system.GetComponent<TutorialArrow>();
		}

		//相手を吹き飛ばすQTEコントローラ参照
		GameObject go_qte_system = GameObject.Find("Qte");
		// Unlike TutorialSystem, the Qte object is not null-checked here, so it has to exist in
		// the scene before Start runs.
		m_qte_ctrl = go_qte_system.GetComponent<QteController>();

		//SoundManager取得
		m_snd_mgr = SoundManager.GetInstance();

		//ArtifactManager取得
		m_artifact_mgr = ArtifactManager.GetInstance();

	}
	
	/// <summary>
	/// 各コンポーネントの初期化処理.
	/// </summary>
	public void Initialize()
	{
		// Depends on scene objects that Start does not look up, and must run before the player is
		// made active, because Update and PlayerDamage use these references.
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>(); //2Dクラス
		m_gun_ctrl = GameObject.Find("/GunController").GetComponent<GunController>();	//銃の動作クラス
		m_bomb_ctrl = GameObject.Find("/Bomb").GetComponent<BombController>();	//爆弾の動作クラス
		m_bomb_ctrl.Initialize();
		m_gun_tag_ctrl = GameObject.Find("GunTarget").GetComponent<GunTargetController>();	//ターゲットの動作クラス
		m_player_equip = GameObject.Find("Player").GetComponent("PlayerEquip") as PlayerEquip;	//装備クラス
		scene_ctrl = GameObject.Find("GameSystem").GetComponent<StageSceneController>();	//シーンクラス

		// Equipment is rebuilt here from the game data (or the built-in defaults), so the active
		// sword and guard read later in this class come from this call.
		m_player_equip.Initialize ();
		m_time_manager = TimeManager.GetInstance();	//時間クラス
		m_time_manager.Initialize();
		m_score_mng = ScoreManager.GetInstance();

		// QTE難易度
		StageDataManager stage_data_mng;
		stage_data_mng = StageDataManager.GetInstance();
		int stage_level = m_score_mng.StageLevel;
		string scene_name = ScoreManager.GetStageSceneName();

		// During the Equip tutorial stage a fixed base time is used; otherwise it comes from the
		// current stage scene's data for the current stage level.
		if(m_score_mng.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Equip)) {
			m_qte_base_time = 10000000;
		} else {
			m_qte_base_time = stage_data_mng.GetStageDataListEntity(scene_name).GetLevelData(stage_level).m_qte_base_time;
		}
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update () {

		//リロードチュートリアル
		if( m_tutorial_reload_state == 2 ) {
			//リロード直後のターゲット移動停止を待つ
			m_tutorial_reload_cnt += Time.deltaTime;
			// Counts 1.5 seconds of frame time from RequestTutorialReload so the target can stop
			// moving before the game is paused for the message.
			if( m_tutorial_reload_cnt >= 1.5f ) {
				
				//ポーズをかけて銃を止める
				scene_ctrl.TutorialPause();
				m_gun_ctrl.SetEnableGun(false);
				// While the message is up the gun is disabled and limited to the reload action,
				// until UpdateTutorialReload re-enables it.
				m_gun_ctrl.SetRestrictAction(GunController.eRestrictAction.Reload);

				//リロードチュートリアルのメッセージを出す
				m_tutorial_window.SetMessage( TutorialWindowGame.eMess.GAME_GUN_STOP );
				m_tutorial_window.StartSub();
				// From state 3 on, UpdateTutorialReload is called every frame until the tutorial
				// window reports it has closed.
				m_tutorial_reload_state = 3;
			}
		}
		else if( m_tutorial_reload_state == 3 ) {
			// This tutorial block sits above the active check, so the tutorial keeps progressing
			// while the player is inactive.
			UpdateTutorialReload();
		}


		//動作状態でなければ、リターン
		if(!m_active_flag)
		{
			return;
		}

		//QTEが始まっていなければ、射撃、ターゲット移動を可能にする
		if(!m_gun_ctrl.isQteStarted)
		{
			//タッチ判定
			bool is_game_touch = true;
			// If any touch, not only the first, lands on UI, all shooting and target movement is
			// skipped for this frame.
			for( int i = 0; i < Input.touches.Length; ++i ){
				if( m_2d_ctrl.IsHitUI(Input.touches[i].position) ) {
					is_game_touch = false;
					break;
				}
			}
			if( is_game_touch ) {
				//銃の発射
				if( Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Began) {
						// A touch that has just begun fires once, moves the target's mouth and
						// moves the target, whatever the gun type.
						m_gun_ctrl.Use ();	//銃の発射
						m_gun_tag_ctrl.PlayAnimation ();	//ターゲットの口を動かす
						m_gun_tag_ctrl.SetPos ();	//ターゲット移動
				} else if( Input.touches.Length > 0 ) {
					// A held or moving touch fires again only for these two gun types, giving
					// continuous fire; other guns only move the target.
					Gun.Type type = m_gun_ctrl.GetGunType();
					if( type == Gun.Type.AssaultRifle || type == Gun.Type.SBAssaultGun ) {
						m_gun_ctrl.Use ();	//銃の発射
					}
					m_gun_tag_ctrl.SetPos ();	//ターゲット移動
				}
			}
			// Enemies whose QTE could not start wait in m_enemy_que; one is taken per frame while
			// the QTE controller is waiting and no QTE is running.
			if( m_qte_ctrl.isWait && m_enemy_que.Count > 0)
			{
				StartQte(m_enemy_que.Dequeue());
			}
		}

		//QTE待機中でなければ、相手がいないか倒れている場合にQTEを終了する
		if(m_qte_ctrl.isWait == false) {
			// Once a QTE is running, it is closed and the gun is re-enabled if the target enemy
			// was never set or has already dropped to zero HP.
			if((null == m_enemy_ctrl) || (0 >= m_enemy_ctrl.GetEnemy().HP)) {
				scene_ctrl.QTEEnd();
				m_qte_ctrl.stopQte();
				m_gun_ctrl.isQteStarted = false;//QTE終了時は再度銃が撃てるように
				m_gun_ctrl.SetEnableGun(true);
			}
		}


		//QTE成功/失敗(QTEバーが上まで到達したか、QTEバーからはみ出てしまったか)
		if(m_qte_ctrl.isComplete)
		{
			// m_qte_result latches the outcome, so a completed QTE is applied only once even if
			// isComplete stays true over several frames; StartQte clears it.
			if(!m_qte_result) {
				//相手を吹き飛ばすQTEが成功だったら...
				//失敗だったら...
				scene_ctrl.QTEEnd();
				m_enemy_ctrl.StopQte (m_qte_ctrl.isSuccess);
				if(m_qte_ctrl.isSuccess) {
					// ボス特別処理
					if(m_enemy_ctrl.GetEnemy().EnemyType == Enemy.eEnemyType.BOSS) {
						// A boss takes a fixed 500 damage, shown at the screen origin. Any other
						// enemy is hit for its current HP, so an enemy with 30 HP receives
						// Damage(30) and is defeated.
						m_enemy_ctrl.Damage(500);

						// 2Dダメージ
						Vector3 s_pos = new Vector3(0.0f, 0.0f, 0.0f);
						m_2d_ctrl.PlayBossDamage((uint)500, s_pos);
					} else {
						m_enemy_ctrl.Damage(m_enemy_ctrl.GetEnemy().HP);
					}

					// QTE成功回数、QTE成功回数（失敗時は無し）
					m_score_mng.CountQte++;
					AchievementDataManager achieve_data_mng = AchievementDataManager.GetInstance();
					achieve_data_mng.QteSuccessNum++;
				} else {
					// 失敗時
					m_enemy_ctrl.Attack ();
				}
				// After success or failure the gun can fire again, and the controller is told the
				// QTE result has been consumed.
				m_gun_ctrl.isQteStarted = false;//QTE終了時は再度銃が撃てるように
				m_gun_ctrl.SetEnableGun(true);
				m_qte_ctrl.completeQte();
			}
			m_qte_result = true;
		}	

	} // Update()

	/// <summary>
	/// 接触処理
	/// </summary>
	/// <param name="i_other">Collider</param>
	void OnTriggerEnter(Collider i_other)
	{
		//敵生成スクリプトがアタッチされている場合
		Enemy enemy = i_other.GetComponent<Enemy>();
		// Enemies are checked before projectiles, and the enemy branch always returns, so an
		// object with both components is treated only as an enemy.
		if(enemy != null)
		{

			// チュートリアル避け男登場の影響防止
			if(enemy.m_b_act == false) {
				// Enemies that are not acting, or that have no HP left, are ignored on contact.
				return;
			}

			// すでに体力が0以下のばあい、リターン
			if(enemy.m_hp <= 0) {
				return;
			}

			//ダメージ判定
			if(enemy.m_coli_damage)
			{
				//ダメージ計算
				float rate = m_artifact_mgr.GetArtifactEffect(ArtifactManager.eArtifact.CORAL).rate;
				// A contact-damage enemy hurts the player by an amount computed from the enemy,
				// the active guard and the CORAL artifact rate, then disappears; m_coli_damage
				// takes priority over m_coli_qte.
				PlayerDamage(DamageCalc.EnemyToPlayer(enemy,m_player_equip.GetActiveGuard(), rate));

				//敵消滅
				enemy.Disappear();
			}
			//QTE判定
			else if(enemy.m_coli_qte)
			{
				//ui switch
				scene_ctrl.QTEStart();

				//QTE開始
				StartQte(i_other.GetComponent<EnemyController>());
			}
			return;
		}
		//爆弾生成スクリプトがアタッチされている場合
		ProjectileBase projectile = i_other.GetComponent<ProjectileBase>();
		// A projectile is removed before its damage is applied, and the damage uses the same guard
		// and CORAL rate as enemy contact.
		if(projectile != null)
		{
			CustomDebug.Log("ProjectileBase : Player Hit!!");

			//消滅
			projectile.OnDisappear();

			//ダメージ計算
			float rate = m_artifact_mgr.GetArtifactEffect(ArtifactManager.eArtifact.CORAL).rate;
			PlayerDamage(DamageCalc.ProjectileToPlayer(projectile,m_player_equip.GetActiveGuard(), rate));
			return;
		}
	}

	/// <summary>
	/// QTE再開.
	/// </summary>
	public void EventStartQte( EnemyController i_ctrl )
	{
		//ui switch
		scene_ctrl.QTEStart();
		
		//QTE開始
		StartQte(i_ctrl);
	}

	/// <summary>
	/// QTE開始処理
	/// </summary>
	public void StartQte(EnemyController i_ctrl)
	{
		//使用したしたソードの耐久力を減らす
		m_player_equip.GetActiveSrword().DecDurability();

		// すでに死亡状態であれば
		if( 0 >= i_ctrl.GetEnemy().HP ) {
			// Sword durability has already been reduced by the time this check runs, even for an
			// enemy that is already defeated.
			return;
		}

		//QTE開始
		float rate = m_artifact_mgr.GetArtifactEffect(ArtifactManager.eArtifact.CROWN).rate;
		// The QTE duration comes from the active sword, the base time and the CROWN artifact rate.
		// If the controller refuses to start, the enemy is queued and Update retries it.
		if(m_qte_ctrl.startQte(DamageCalc.PlayerToEnemySword(m_player_equip.GetActiveSrword(), m_qte_base_time, rate)))
		{
			// m_enemy_ctrl changes only when a QTE actually starts, so Update's end and result
			// checks always refer to the enemy of the running QTE.
			m_enemy_ctrl = i_ctrl;

			//相手を受付中状態に
			m_enemy_ctrl.StartQte();

			//銃の発射を連射されないようにする
			m_gun_ctrl.isQteStarted = true;
			m_gun_ctrl.SetEnableGun(false);
			// Clearing the latch lets Update apply this QTE's result once it completes.
			m_qte_result = false;
		}
		else
		{
			m_enemy_que.Enqueue(i_ctrl);
		}
		return;
	}

	/// <summary>
	///	プレイヤー動作停止
	/// <summary>
    public void Stop() {
		m_player.Status = Player.eStatus.STOP;
	}

	/// <summary>
	///	プレイヤー アクティブ
	/// <summary>
    public void Active() {
		m_player.Status = Player.eStatus.LIVE;
	}

	/// <summary>
	///	プレイヤーのダメージ計算
	/// <summary>
	public void PlayerDamage(float i_damage_point)
	{
		//ダメージを受けない状態であるかどうか
		bool isNotDamage = false;
		bool isNoDisplay = false; // ダメージ表示なし
		// The managers are fetched lazily because damage can arrive before Initialize has run; if
		// there is no singleton, the component on MainSystem is initialized and used.
		if( m_score_mng == null ) {
			m_score_mng = ScoreManager.GetInstance();
			if( m_score_mng == null ) {
				m_score_mng = GameObject.Find("MainSystem").GetComponent<ScoreManager>();
				m_score_mng.Initialize();
			}
		}
		if( m_time_manager == null ) {
			m_time_manager = TimeManager.GetInstance();	//時間クラス
			if( m_time_manager == null ) {
				m_time_manager = GameObject.Find("MainSystem").GetComponent("TimeManager") as TimeManager;
				m_time_manager.Initialize();
			}
		}
		// In the Intro and Equip tutorial stages hits cost nothing, but the sound and damage
		// display still play.
		if(m_score_mng.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Intro || m_score_mng.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Equip) {
			isNotDamage = true;
		}
		// While invincible, hits cost nothing and show nothing, but the damage sound is still
		// played.
		if(m_time_manager.IsInvincible()) {
			isNotDamage = true;
			isNoDisplay = true;
		}

		if(!isNotDamage) {
			// Damage is taken from the remaining time, and each hit that counts wears the active
			// guard by one use.
			m_time_manager.AddTime(-i_damage_point,i_damage_point);
			m_player_equip.GetActiveGuard().DecDurability();
		}

		//ダメージの大きさによってSE分ける
		if (m_snd_mgr != null) {
			// The sound depends only on the raw damage value: 5.5 plays the small sound, while 6
			// or more plays the large one.
			if(i_damage_point < LARGE_SE_DAMAGE) {
				m_snd_mgr.PlaySe(SoundManager.eSound.DAMAGE_SMALL);
			}
			else {
				m_snd_mgr.PlaySe(SoundManager.eSound.DAMAGE_LARGE);
			}
		}
		// 表示有無
		if(!isNoDisplay) {
			m_2d_ctrl.PlayDamage ();
		}
	} // PlayerDamage()

	/// <summary>
	///	ドラム缶爆弾使用
	/// <summary>
    public void UseBarrelBomb() {
		if( m_bomb_ctrl == null ) {
			return;
		}
		m_bomb_ctrl.UseBarrelBomb();
	}

	/// <summary>
	///	ドラム缶爆弾使用可能数取得
	/// <summary>
    public int GetBarrelBombNum() {
		if( m_bomb_ctrl == null ) {
			return 0;
		}
		return m_bomb_ctrl.GetBarrelBombNum();
	}

	/// <summary>
	///	応援爆弾使用
	/// <summary>
    public void UseHelpBomb() {
		if( m_bomb_ctrl == null ) {
			return;
		}
		m_bomb_ctrl.UseHelpBomb();
	}

	/// <summary>
	///	応援爆弾使用可能数取得
	/// <summary>
    public int GetHelpBombNum() {
		if( m_bomb_ctrl == null ) {
			return 0;
		}
		return m_bomb_ctrl.GetHelpBombNum();
	}

	/// <summary>
	///	お宝が破壊されたかどうか（チュートリアル時のみ）
	/// <summary>
	public bool IsTutorialTresureDestory() {
		// Outside the Intro tutorial this always reports false, whatever the flag holds.
		if(!m_score_mng.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Intro)) {
			return false;
		}
		return m_tutorial_tresure_destroy;
	}
	
	public void SetTutorialTresureDestroy() {
		// The flag can only be set during the Intro tutorial and is never cleared in this class.
		if(!m_score_mng.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Intro)) {
			return;
		}
		m_tutorial_tresure_destroy = true;
	}
	
	/// <summary>
	///	チュートリアル・リロード時に呼ばれる処理.
	/// <summary>
	public void RequestTutorialReload() {
		// Only moves on from state 1, which SetEnableTutorialReload sets, so reloads before that
		// or after the tutorial has run are ignored.
		if( m_tutorial_reload_state != 1 ) {
			return;
		}
		m_tutorial_reload_state = 2;
		m_tutorial_reload_cnt   = 0.0f;
	}

	/// <summary>
	/// チュートリアル・エリア移動ターゲット時に呼ばれる処理.
	/// </summary>
	public bool IsEnableBreakTreasure() {
		// Outside the Intro tutorial treasure can always be broken; during it, only while the
		// tutorial arrow is shown.
		if(!m_score_mng.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Intro)) {
			return true;
		}
		if( m_tutorial_arrow.IsDisp() ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// チュートリアル・リロード時の更新処理.
	/// </summary>
	void UpdateTutorialReload() {
		TutorialWindowGame.eStatus status;
		status = m_tutorial_window.UpdateSub();
		// While the window is fading or displayed the state stays at 3; the tutorial only finishes
		// once the window reports NONE.
		switch(status) {
		case TutorialWindowBase.eStatus.FADEOUT:
		case TutorialWindowBase.eStatus.FADEIN:
		case TutorialWindowBase.eStatus.DISP:
			break;
		// Completion shows the arrow on the reload button, re-enables the gun and resumes the
		// game. State 4 is final, since nothing in this class moves it on from there.
		case TutorialWindowBase.eStatus.NONE:
			//矢印(リロードボタン)を表示して、リロードチュートリアル完了状態に.
			m_tutorial_arrow.DispStart(TutorialArrow.ePositionType.RELOAD);
			m_tutorial_reload = true;
			m_gun_ctrl.SetEnableGun(true);
			scene_ctrl.TutorialResume();
			m_tutorial_reload_state = 4;
			break;
		}
	}

	public void SetEnableTutorialReload() {
		// The reload tutorial goes 0 to 1 here, 1 to 2 in RequestTutorialReload, 2 to 3 after the
		// delay in Update, and 3 to 4 in UpdateTutorialReload; this call can only start that
		// sequence.
		if( m_tutorial_reload_state == 0 ) {
			m_tutorial_reload_state = 1;
		}
	}

	public void DispEndTutorialArrow() {
		if( m_tutorial_arrow == null ) {
			return;
		}
		m_tutorial_arrow.DispEnd();
	}

	public void PauseQte() {
		m_qte_ctrl.pauseQte();
	}

	public void ResumeQte() {
		m_qte_ctrl.resumeQte();
	}

	/// <summary>
	/// 使用可能数がゼロのときのみ弾を使用可能にする（チャレンジ処理）
	/// </summary>
	public void ResetBulletNum() {
		// Covers every slot up to EquipGunNum, including the default gun in the last slot.
		for(int i = 0; i < m_player_equip.EquipGunNum; i++) {
			//銃取得
			Gun gun = m_player_equip.GetEquipGun(i);

			//使用可能数回復
			gun.ResetBulletNum();
		}
	} // ResetBulletNum()

	//private
	//コンポーネント
	private Player m_player;									//プレイヤークラス
	private GunController m_gun_ctrl;							//銃の動作クラス
	private BombController m_bomb_ctrl;							//爆弾の動作クラス
	private GunTargetController m_gun_tag_ctrl;					//ターゲット動作クラス

	private PlayerEquip m_player_equip;
	private TimeManager m_time_manager;
	private Game2DController m_2d_ctrl;	//2dコントローラ
	private QteController m_qte_ctrl;	//相手を吹き飛ばせ~  QTeコントローラ
	private bool m_active_flag;
	private EnemyController m_enemy_ctrl;							// 敵コントローラ
	private StageSceneController scene_ctrl; 	//シーンクラス
	/// <summary>
	/// Only a starting value; Initialize always replaces it.
	/// </summary>
	private float m_qte_base_time = 6f;				//QTEの基礎時間
	/// <summary>
	/// Starts false, but Update only reads it after m_qte_ctrl reports completion.
	/// </summary>
	private bool m_qte_result = false;				//結果を受け取ったか
	protected SoundManager m_snd_mgr;				//音楽クラス
	protected ArtifactManager m_artifact_mgr;		//アーティファクトの管理クラス

	/*チュートリアル*/
	private bool m_tutorial_tresure_destroy = false;	// お宝を破壊したかどうか

	/*チュートリアル（リロード）*/
	private int m_tutorial_reload_state  = 0;
	private float m_tutorial_reload_cnt  = 0.0f;
	private TutorialWindowGame  m_tutorial_window = null;
	private TutorialArrow       m_tutorial_arrow  = null;
	private bool m_tutorial_reload = false;			//リロードの処理を通ったかどうか
	private bool m_tutorial_change = false;			//タイトルに戻ったかどうか
	private bool m_tutorial_helper = false;			//HELPの処理を通ったかどうか

	private ScoreManager m_score_mng = null;		//スコアマネージャ
}
