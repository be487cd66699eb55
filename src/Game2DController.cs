/*
 * Drives the 2D HUD layer of a shooting stage. Awake finds scene objects by fixed names and caches
 * their sprites, animations and UI parts. Initialize, called from outside after Awake, reads the
 * score, time, equipment and artifact singletons to fill the HUD, and builds the boss damage pool.
 * Update then polls that shared state every frame to refresh score, time, ammo, item pop-ups, boss
 * HP and the pause buttons. The Play methods switch one-shot effects on, and Update or the end of
 * their animation switches them off again. Button handlers check GunController flags before they
 * act.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Game2DController : MonoBehaviour {
	// 定数
	const int	s_reload_x = 50;
	/// <summary>
	/// Seconds the damage overlay stays visible; Update hides it once the accumulated time goes
	/// past this value.
	/// </summary>
	const float	s_DISP_DAMAGE_TIME  = 0.5f;
	const float	s_DISP_BOMB_TIME    = 0.5f;
	/// <summary>
	/// Gap in seconds between two item-get pop-ups after the previous animation has ended.
	/// </summary>
	const float s_DISP_ITEMGET_WAIT_TIME = 0.2f;
	/// <summary>
	/// Size of the boss damage number pool; PlayBossDamage cycles through it, so an eleventh hit
	/// reuses the first panel.
	/// </summary>
	const uint	s_boss_damage_max   = 10;
	/// <summary>
	/// Digit sprites per boss damage panel, so only the lowest five digits of a damage value can be
	/// shown.
	/// </summary>
	const uint	s_boss_digit_max    = 5;
	const uint	s_help_effect_num = 10;
	const float s_help_effect_delay_max = 0.5f;

	static protected float	s_2d_screen_width  = 854.0f;
	static protected float	s_2d_screen_height = 480.0f;
	/// <summary>
	/// A value of -1 means "not computed yet"; AdjustSprite fills both rates on its first call, and
	/// because they are static they are then reused by every later call.
	/// </summary>
	static protected float	s_2d_adjust_w_rate = -1.0f;
	static protected float	s_2d_adjust_h_rate = -1.0f;

	/// <summary>
	/// Label object names, indexed by the integer value of ScoreManager.eItem passed to GetItem, so
	/// an item value must stay below the length of this array.
	/// </summary>
	string[]		ITEM_GET_LABEL_NAME = {
		"Get_SandGlass",
		"Get_GoldBox",
		"Get_SilverBox",
		"Get_BronzeBox",
		"Get_GoldKey",
		"Get_SilverKey",
		"Get_BronzeKey",
		"Get_Map",
	};

	// メンバ

	SignText[]			m_txt_game;
	UITimeOver			m_ui_over;
	UIGameScore			m_ui_score;
	UIGameTime			m_ui_time;
	UIGameGun			m_ui_gun;
	UIBossWindow		m_ui_boss;
	ScoreManager		m_score;

	UISprite			m_damage_sprite;
	Animation			m_damage_anim;
	/// <summary>
	/// Seconds the damage overlay has been visible; reset to 0 both when it starts and when it
	/// hides.
	/// </summary>
	float				m_damage_count;

	UISprite			m_bomb_sprite;
	Animation			m_bomb_anim;
	float				m_bomb_count;

	TimeManager			m_time_manager;

	Animation			m_help_anim;
	UILabel				m_help_label;
	struct HelpEffect
	{
		public GameObject		base_obj;
		public ParticleSystem	particle;
	};
	HelpEffect[]		m_help_effect;

	UISprite			m_sword_sprite;
	Animation			m_sword_anim;

	UIPanel				m_item_get_panel;
	UISprite			m_item_get_bg;
	UILabel[]			m_item_get_label;
	/// <summary>
	/// Pending item indices waiting to be shown one at a time by Update; stays null when the scene
	/// has no ItemGet object.
	/// </summary>
	Queue<int>			m_item_get_queue;
	float				m_item_get_disp_time;
	/// <summary>
	/// Countdown that Update runs only after the pop-up animation has stopped; a new item is
	/// dequeued only when it reaches 0.
	/// </summary>
	float				m_item_get_disp_wait_time;

	struct BossDamage
	{
		public GameObject		base_obj;
		public UIPanel			panel;
		public UISprite[]		num_spr;
	};
	/// <summary>
	/// Pool of boss damage number panels; null outside boss or raid stages, which PlayBossDamage
	/// and Update check before use.
	/// </summary>
	BossDamage[] 		m_boss_damage_obj;
	/// <summary>
	/// Ring index of the panel the next PlayBossDamage call will use.
	/// </summary>
	uint 				m_boss_damage_next;

	BossHPController	m_boss_hp_ctrl;

	/// <summary>
	/// Values 0 to 4 index m_txt_game in the order Awake fills it; NUM is the array size and the
	/// upper bound checked by Play, Stop and IsPlaying.
	/// </summary>
	public enum eText {
		START = 0,
		CLEAR,
		RELOAD,
		START2,
		CHANGE,
		NUM = 5,
	}

	TweenColor	m_reload_color;
	TweenColor	m_change_color;

	GameObject	m_play_btn;
	GameObject	m_pause_btn;
	UIPanel		m_pause_bg_panel;
	BoxCollider	m_play_btn_coli;
	BoxCollider	m_pause_btn_coli;
	HelpSubWindow helpSubWindow;
	UIButtonMessage		m_play_btn_msg;
	UIButtonMessage		m_pause_btn_msg;
	/// <summary>
	/// Gate for ClickPauseBtn; SetValidPauseButton sets it, and it stays false after Awake until
	/// that call.
	/// </summary>
	bool				m_is_enable_pause;
	/// <summary>
	/// Shared pause flag toggled by either pause button and read every frame by UpdatePauseButton.
	/// </summary>
	public bool			m_is_pause;
	UIArtifact			m_ui_artifact;

	Camera	m_2d_camera;		///< カメラ

	Gun		m_current_gun;
	/// <summary>
	/// Last score pushed to the score UI, so Update only calls SetScore when ScoreManager's total
	/// has changed.
	/// </summary>
	int		m_back_score;

	PlayerEquip			m_player_equip;
	PlayerController	m_player_ctrl;
	GunTargetController	m_gun_target_ctrl;
	GunController		m_gun_ctrl;
	Vector3				m_pos_prev;
	/// <summary>
	/// Index into the equipped guns; SetUseGunIndex must run before Initialize for the choice to
	/// apply to the first active gun.
	/// </summary>
	int					m_use_gun_index;

	SoundManager		m_snd_mgr;

	public void SetUseGunIndex( int i_index )
	{
		// Out-of-range indices are ignored and the previous index is kept; m_player_equip comes
		// from Awake, so this needs Awake to have run.
		if( (i_index < 0) || (m_player_equip.EquipGunNum <= i_index) ) {
			return;
		}
		m_use_gun_index	= i_index;
	}

	void Awake() {
		m_player_equip = GameObject.Find( "Player" ).GetComponent( "PlayerEquip" ) as PlayerEquip;

		// フォント読み込み
		GameObject		fontObj = Resources.Load( "Common/Font/GameFont_Atls3" ) as GameObject;
		UIAtlas			fontAtlas = fontObj.GetComponent( "UIAtlas" ) as UIAtlas;

		// The START text has a separate effect sprite; it copies the base sprite's scale and sits
		// one unit lower in local z at the same x and y.
		UISprite		add = GameObject.Find( "textStart_Anchor/textStart_Panel_start/Sprite (text_START)" ).GetComponent( "UISprite" ) as UISprite;
		UISprite		addef = GameObject.Find( "textStart_Anchor/textStart_Panel_start/Sprite (text_START_ef)" ).GetComponent( "UISprite" ) as UISprite;

		addef.transform.localScale				= add.transform.localScale;
		Vector3		pos = add.transform.localPosition;
		pos.z -= 1;
		addef.transform.localPosition			= pos;


		// Entries 0 to 4 match eText START, CLEAR, RELOAD, START2 and CHANGE in order.
		m_txt_game = new SignText[(int)eText.NUM];
		// Also read by IsStartIntroDisp; StartIntroDisp sets the real starting value.
		m_intro_status = 0;
		m_txt_game[0] = GameObject.Find( "textStart_Anchor" ).GetComponent<SignText>();
		m_txt_game[1] = GameObject.Find( "textClear_Anchor" ).GetComponent<SignText>();
		m_txt_game[2] = GameObject.Find( "textReload_Anchor" ).GetComponent<SignText>();
		m_txt_game[3] = GameObject.Find( "textStart2_Anchor" ).GetComponent<SignText>();
		m_txt_game[4] = GameObject.Find( "textWeapon_Anchor" ).GetComponent<SignText>();

		AdjustSprite( m_txt_game[0].transform.Find( "Panel/Sprite (Screen)" ).GetComponent( "UISprite" ) as UISprite );

		m_reload_color	= GameObject.Find( "textReload_Panel" ).GetComponent( "TweenColor" ) as TweenColor;
		m_change_color	= GameObject.Find( "textWeapon_Panel" ).GetComponent( "TweenColor" ) as TweenColor;

		m_ui_over	= GameObject.Find( "GameSystem" ).GetComponent( "UITimeOver" ) as UITimeOver;
		m_ui_score	= GameObject.Find( "GameSystem" ).GetComponent( "UIGameScore" ) as UIGameScore;
		m_ui_time	= GameObject.Find( "GameSystem" ).GetComponent( "UIGameTime" ) as UIGameTime;
		m_ui_gun	= GameObject.Find( "GameSystem" ).GetComponent( "UIGameGun" ) as UIGameGun;
		m_ui_artifact	= GameObject.Find( "GameSystem" ).GetComponent( "UIArtifact" ) as UIArtifact;

		AdjustSprite( GameObject.Find( "TimeOver_Anchor/Black/Sprite (WhiteChip)" ).GetComponent( "UISprite" ) as UISprite );

		m_damage_sprite	= GameObject.Find( "Sprite (Damage)" ).GetComponent( "UISprite" ) as UISprite;
		// Each effect (damage, bomb, help cut-in, sword) starts hidden with its animation stopped
		// and disabled; the Play methods turn them back on.
		m_damage_sprite.enabled	= false;
		m_damage_anim	= GameObject.Find( "Damage_Panel" ).GetComponent( "Animation" ) as Animation;
		m_damage_anim.Stop();
		m_damage_anim.Stop();
		m_damage_anim.enabled	= false;

		m_bomb_sprite	= GameObject.Find( "Sprite (Bom)" ).GetComponent( "UISprite" ) as UISprite;
		m_bomb_sprite.enabled	= false;
		m_bomb_anim		= GameObject.Find( "gameBom_Panel" ).GetComponent( "Animation" ) as Animation;
		m_bomb_anim.Stop();
		m_bomb_anim.enabled	= false;

		m_help_anim		= GameObject.Find( "HelpCutIn_Panel" ).GetComponent( "Animation" ) as Animation;
		m_help_anim.Stop();
		m_help_anim.enabled	= false;
		m_help_label		= GameObject.Find( "HelpCutIn_Panel/Label_MsgText" ).GetComponent( "UILabel" ) as UILabel;
		// Builds the cut-in text from the helper name with a suffix when a name is set, and uses a
		// fixed phrase otherwise, then appends a common ending.
		m_help_label.text	= GameDataManager.GetInstance().HelperName.Length > 0 ? GameDataManager.GetInstance().HelperName + "的" : "已使用";
		m_help_label.text	+= "火力掩护。";
		m_help_label.font.atlas = fontAtlas;


		m_sword_sprite	= GameObject.Find( "Sprite (SwordHitEf)" ).GetComponent( "UISprite" ) as UISprite;
		m_sword_sprite.enabled	= false;
		m_sword_anim	= GameObject.Find( "SwordHitEf_Panel" ).GetComponent( "Animation" ) as Animation;
		m_sword_anim.Stop();
		m_sword_anim.enabled	= false;

		AdjustSpriteScreenSize(m_bomb_sprite);
		AdjustSprite(m_sword_sprite);

		m_play_btn		= GameObject.Find( "Pause_Panel/Btn_Play" );
		m_play_btn_coli	= m_play_btn.GetComponent( "BoxCollider" ) as BoxCollider;
		m_play_btn_msg				= m_play_btn.GetComponent<UIButtonMessage>();
		// Both the play and pause buttons send ClickPauseBtn to GameSystem, so either one toggles
		// the same pause flag.
		m_play_btn_msg.target		= GameObject.Find( "GameSystem" );
		m_play_btn_msg.functionName	= "ClickPauseBtn";
		m_pause_btn		= GameObject.Find( "Play_Panel/Btn_Pause" );
		m_pause_btn_coli = m_pause_btn.GetComponent( "BoxCollider" ) as BoxCollider;
		helpSubWindow = GameObject.Find ("_SubWindow_Big").GetComponent<HelpSubWindow> ();
		m_pause_btn_msg				= m_pause_btn.GetComponent<UIButtonMessage>();
		m_pause_btn_msg.target		= GameObject.Find( "GameSystem" );
		m_pause_btn_msg.functionName	= "ClickPauseBtn";
		m_pause_bg_panel = GameObject.Find( "Pause_Anchor/Pause_Panel/Pause_BG" ).GetComponent( "UIPanel" ) as UIPanel;
		m_pause_bg_panel.enabled = false;
		// The play button starts hidden and unclickable; UpdatePauseButton later sets its
		// visibility each frame from m_is_pause.
		SetValidButton( m_play_btn, false );
		m_is_pause = false;
		m_is_enable_pause = false;
		AdjustSprite( GameObject.Find( "Pause_Anchor/Pause_Panel/Pause_BG/Back" ).GetComponent( "UISprite" ) as UISprite );


		m_2d_camera = GameObject.Find( "2D_Camera" ).GetComponent( "Camera" ) as Camera;

		// ヘルプエフェクト
		GameObject	particle_obj = Resources.Load( "Common/Effect/Particle/Gun_Hit/Layout/Effect_GunHit" ) as GameObject;
		// Pool of helper-shot particles reused by PlayHelpEffect rather than instantiated per use.
		m_help_effect = new HelpEffect[s_help_effect_num];
		for( uint populate_i=0; populate_i<s_help_effect_num; populate_i++ )
		{
			Game2DController.HelpEffect anHelpEffect = new HelpEffect();
			anHelpEffect.base_obj		= Instantiate( particle_obj ) as GameObject;
			anHelpEffect.particle		= anHelpEffect.base_obj.GetComponent("ParticleSystem") as ParticleSystem;
			// Staggers the bursts: particle 0 starts at once and particle 9 after 0.45 s.
			anHelpEffect.particle.startDelay	= 0.05f * populate_i;
			anHelpEffect.particle.startSize = s_DISP_ITEMGET_WAIT_TIME;
			anHelpEffect.particle.startColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

			m_help_effect[populate_i]	= anHelpEffect;
		}


		// The item-get HUD only exists in some scenes; without it the panel and queue stay null
		// and GetItem and Update skip the pop-ups.
		if( GameObject.Find( "ItemGet" ) != null )
		{
			m_item_get_panel = GameObject.Find( "ItemGet_Panel" ).GetComponent( "UIPanel" ) as UIPanel;
			m_item_get_bg = GameObject.Find( "ItemGet_Panel/Bg" ).GetComponent( "UISprite" ) as UISprite;
			m_item_get_bg.enabled = false;
			m_item_get_label = new UILabel[ITEM_GET_LABEL_NAME.Length];
			for( int label_i=0; label_i<m_item_get_label.Length; label_i++ )
			{
				m_item_get_label[label_i] = GameObject.Find( ITEM_GET_LABEL_NAME[label_i] ).GetComponent( "UILabel" ) as UILabel;
				m_item_get_label[label_i].font.atlas = fontAtlas;
				m_item_get_label[label_i].enabled = false;
			}
			m_item_get_queue = new Queue<int>();

			Vector3	it_pos = m_item_get_panel.transform.localPosition;
			// Pins the panel's x to -427 plus half the background width; for a background scale of
			// 200 this gives x = -327.
			it_pos.x = -427.0f + m_item_get_bg.transform.localScale.x * 0.5f;
			it_pos.y = +125.0f;
			m_item_get_panel.transform.localPosition = it_pos;
		}

		m_damage_count	= 0.0f;
		m_bomb_count	= 0.0f;
	}

	//----------------------------------------------------------------------
	void	Start() {
		// Each stage object found by name gets its texture reloaded from Resources; missing
		// objects are skipped, so only the current stage's objects are touched.
		GameObject	ship_out = GameObject.Find("map001_ship_alpha");
		if( null != ship_out ) {
			Texture	ship_out_tex = Resources.Load("Stage1/Model/Common/StageTex/tex_map001_ship_alpha") as Texture;
			ship_out.renderer.material.mainTexture = ship_out_tex;
		}

		GameObject	ship_in = GameObject.Find("map002_insideShip_alpha");
		if( null != ship_in ) {
			Texture	ship_in_tex = Resources.Load("Stage1/Model/Common/StageTex/tex_map002_insideship_alpha") as Texture;
			ship_in.renderer.material.mainTexture = ship_in_tex;
		}

		GameObject	esta_out = GameObject.Find("map012_smallBay_alpha");
		if( null != esta_out ) {
			Texture	esta_out_tex = Resources.Load("Stage3/Model/Common/tex_map012_smallbay_alpha") as Texture;
			esta_out.renderer.material.mainTexture = esta_out_tex;
		}

		GameObject	esta_tree = GameObject.Find("map009_bigTree_alpha");
		if( null != esta_tree ) {
			Texture	esta_tree_tex = Resources.Load("Stage3/Model/Common/tex_map009_bigTree_alpha") as Texture;
			esta_tree.renderer.material.mainTexture = esta_tree_tex;
		}

		GameObject	town_town = GameObject.Find("map004_town_alpha");
		if( null != town_town ) {
			Texture	town_town_tex = Resources.Load("Stage2/Model/Common/StageTex/tex_map004_town_alpha") as Texture;
			town_town.renderer.material.mainTexture = town_town_tex;
		}

		GameObject	town_alley = GameObject.Find("map006_town_alpha");
		if( null != town_alley ) {
			Texture	town_alley_tex = Resources.Load("Stage2/Model/Common/StageTex/tex_map004_town_alpha") as Texture;
			town_alley.renderer.material.mainTexture = town_alley_tex;
		}

		GameObject	town_alpha = GameObject.Find("map005_townAlley_alpha");
		if( null != town_alpha ) {
			Texture	town_alpha_tex = Resources.Load("Stage2/Model/Common/StageTex/tex_map005_townAlley_alpha") as Texture;
			town_alpha.renderer.material.mainTexture = town_alpha_tex;
		}
	}

	
	/// <summary>
	/// Must run after Awake: it uses m_player_equip, the UI components and m_txt_game cached there.
	/// Update reads m_score, m_time_manager and m_current_gun, which are only set here.
	/// </summary>
	public void Initialize()
	{
		m_snd_mgr = SoundManager.GetInstance();

		m_score = ScoreManager.GetInstance();
		// The boss intro window is used only in area 4 when the next fight is not a raid boss;
		// otherwise m_ui_boss stays null, which IsBossWindowDisp checks.
		if( (m_score.AreaNum == 4) && (m_score.NextRaidBoss == false) ) {
			m_ui_boss	= GameObject.Find( "GameSystem" ).GetComponent( "UIBossWindow" ) as UIBossWindow;
			m_ui_boss.Initialize();
		} else {
			m_ui_boss	= null;
		}


		// Damage numbers and the HP bar are set up both for area 4 and for raid bosses, a wider
		// condition than the boss window above.
		if( (m_score.AreaNum == 4) || (m_score.NextRaidBoss == true) )
		{
			m_boss_damage_obj	= new BossDamage[s_boss_damage_max];
			m_boss_damage_next	= 0;
			GameObject	boss_damage_obj = Resources.Load( "Common/Effect/2D/game_BossDamage/Layout/BossDamage" ) as GameObject;
			for( uint populate_i=0; populate_i<s_boss_damage_max; populate_i++ )
			{
				BossDamage		boss_damage;
				boss_damage.base_obj	= Instantiate( boss_damage_obj ) as GameObject;
				boss_damage.panel		= boss_damage.base_obj.transform.Find( "BossDamage_Anchor/BossDamage_Panel" ).GetComponent( "UIPanel" ) as UIPanel;
				boss_damage.panel.enabled	= false;
				boss_damage.num_spr		= new UISprite[s_boss_digit_max];
				for( uint num_i=0; num_i<s_boss_digit_max; num_i++ )
				{
					// Children are looked up in reverse, so num_spr[0] is "Num_5" and num_spr[4]
					// is "Num_1"; PlayBossDamage fills index 0 with the ones digit.
					string	str_num	= "Num_" + (s_boss_digit_max - num_i);
					boss_damage.num_spr[num_i] = boss_damage.panel.transform.Find( str_num ).GetComponent( "UISprite" ) as UISprite;
				}
				m_boss_damage_obj[populate_i]	= boss_damage;
			}

			GameObject	boss_hp_obj = Resources.Load( "Common/2D/Game/Layout/BossHP" ) as GameObject;
			Instantiate( boss_hp_obj );
			m_boss_hp_ctrl = new BossHPController();
			m_boss_hp_ctrl.Initialize();
			if( m_score.NextRaidBoss == true ) {
				// A raid boss takes its max HP from a dedicated raid value, while a normal boss
				// uses the per-stage max HP; the current HP always comes from the stage.
				m_boss_hp_ctrl.SetHpMax( m_score.BattleStageRaidBossMaxHP );
			} else {
				m_boss_hp_ctrl.SetHpMax( m_score.GetBossMaxHp( m_score.StageNum ) );
			}
			m_boss_hp_ctrl.SetHpNow( m_score.GetBossHp( m_score.StageNum ) );
		} else
		{
			m_boss_damage_obj	= null;
			m_boss_hp_ctrl		= null;
		}


		m_time_manager = TimeManager.GetInstance();
		m_time_manager.Initialize();

		m_player_ctrl		= GameObject.Find( "Player" ).GetComponent( "PlayerController" ) as PlayerController;
		m_gun_target_ctrl	= GameObject.Find( "/GunTarget" ).GetComponent<GunTargetController>();
		m_gun_ctrl			= GameObject.Find( "/GunController" ).GetComponent<GunController>();

		// Applies the index chosen through SetUseGunIndex, then mirrors the resulting gun into the
		// controller, reticle and HUD without the change animation.
		m_player_equip.SetActiveGun( m_use_gun_index );
		SetActiveGun( m_player_equip.GetActiveGun(), false );

		for( int rel_i=0; rel_i<(int)eText.NUM; rel_i++ )
		{
			// Clears every sign and stops the alarm sound started by the RELOAD and CHANGE
			// prompts.
			Stop( (eText)rel_i );
		}

		m_ui_over.Initialize();
		m_ui_over.SetEnablePanelAll( false );
		m_ui_score.SetScore( m_score.TotalScore );
		m_back_score = m_score.TotalScore;
		m_ui_time.SetTimeMax( m_time_manager.GetMaxTime() );

		UpdateBulletLoadedNum( false );
		UpdateBulletTotalNum( false );
		m_ui_gun.SetBombNum( m_player_ctrl.GetBarrelBombNum() );
		m_ui_gun.SetHelpNum( m_player_ctrl.GetHelpBombNum() );

		if( (m_item_get_panel != null) && (m_item_get_queue != null) )
		{
			m_item_get_queue.Clear();
			m_item_get_disp_wait_time		= 0.0f;
		}

		m_ui_artifact.Initialize();
		ArtifactManager	am = ArtifactManager.GetInstance();
		// Checks artifact ids 0 to 5 and shows an icon only for effects that exist and are marked
		// valid.
		for( int id=0; id<6; id++ )
		{
			ArtifactManager.artifactEffect	temp = am.GetArtifactEffect( (ArtifactManager.eArtifact)id );
			if( temp != null ) {
				if( temp.valid ) {
					m_ui_artifact.SetVisible( (ArtifactManager.eArtifact)id, true );
				}
			}
		}
	}

	//----------------------------------------------------------------------
	void	Update()
	{
		// 界面表示
		if( m_damage_sprite.enabled ) {
			// Counts up only while the overlay is visible and hides it after more than 0.5 s.
			// Because PlayDamage ignores calls while it is visible, repeated hits do not extend
			// the time.
			m_damage_count	+= Time.deltaTime;
			if( m_damage_count > s_DISP_DAMAGE_TIME ) {
				m_damage_sprite.enabled	= false;
				m_damage_count	= 0.0f;
				m_damage_anim.Stop();
				m_damage_anim.enabled	= false;
			}
		}

		if( m_bomb_sprite.enabled ) {
			m_bomb_count	+= Time.deltaTime;
			if( m_bomb_count > s_DISP_BOMB_TIME ) {
				m_bomb_sprite.enabled	= false;
				m_bomb_count	= 0.0f;
				m_bomb_anim.Stop();
				m_bomb_anim.enabled		= false;
			}
		}

		// The sword effect has no timer; it hides as soon as its animation stops playing.
		if( m_sword_sprite.enabled ) {
			if( !m_sword_anim.isPlaying ) {
				m_sword_sprite.enabled	= false;
				m_sword_anim.Stop();
				m_sword_anim.enabled	= false;
			}
		}

		if( m_back_score != m_score.TotalScore ) {
			m_ui_score.SetScore( m_score.TotalScore );
			m_back_score = m_score.TotalScore;
		}
		// Time and damage are pushed every frame, unlike the score, which is only pushed when it
		// changes.
		m_ui_time.SetTimeNow( m_time_manager.GetTime(), m_time_manager.GetDamage() );

		// Durability and loaded bullets are refreshed every frame without animation, so changes
		// made elsewhere by firing show up on the next frame.
		UpdateEndurance();
		UpdateBulletLoadedNum( false );

		if( (m_item_get_panel != null) && (m_item_get_queue != null) )
		{
			// The queue waits while a pop-up animation runs, then waits a further 0.2 s before
			// showing the next item.
			if( m_item_get_panel.animation.isPlaying == false )
			{
				m_item_get_disp_wait_time -= Time.deltaTime;
				if( m_item_get_disp_wait_time < 0.0f ) {
					m_item_get_disp_wait_time = 0.0f;
				}
				if( (m_item_get_queue.Count > 0) && (m_item_get_disp_wait_time <= 0.0f) )
				{
					int	ge_i = m_item_get_queue.Dequeue();
					// Hides all labels so only the dequeued item's label is visible with the
					// background.
					for( int label_i=0; label_i<m_item_get_label.Length; label_i++ ) {
						m_item_get_label[label_i].enabled = false;
					}
					m_item_get_label[ge_i].enabled = true;
					m_item_get_bg.enabled = true;
					m_item_get_panel.animation.Play();
					m_item_get_disp_wait_time = s_DISP_ITEMGET_WAIT_TIME;
					m_snd_mgr.PlaySe( SoundManager.eSound.CUT_IN );
				}
			}
		}

		// Boss damage panels hide themselves once their number animation has ended.
		if( m_boss_damage_obj != null )
		{
			foreach( BossDamage populate in m_boss_damage_obj ) {
				if( populate.panel.enabled == true ) {
					if( populate.panel.animation.isPlaying == false ) {
						populate.panel.enabled = false;
					}
				}
			}
		}

		if( m_boss_hp_ctrl != null ) {
			// Boss HP is pulled from ScoreManager every frame rather than pushed by the damage
			// code.
			m_boss_hp_ctrl.SetHp( m_score.GetBossHp(m_score.StageNum) );
			m_boss_hp_ctrl.Update();
		}

		// 一時停止の表示更新
		UpdatePauseButton();
	}

	//----------------------------------------------------------------------
	// リロードステートの解除
	public void	ClearReload2D()
	{
		// Turns off both ammo prompt signs and silences the shared alarm; used before the boss
		// window so no prompt stays on screen.
		m_txt_game[(int)eText.RELOAD].Enable = false;
		Stop( eText.RELOAD );

		m_txt_game[(int)eText.CHANGE].Enable = false;
		Stop( eText.CHANGE );
	}


	//----------------------------------------------------------------------
	public bool IsPlaying( eText i_text )
	{
		if( ((int)i_text >= (int)eText.NUM) || ((int)i_text < 0) )
		{
			return	false;
		}
		return m_txt_game[(int)i_text].IsPlaying;
	}


	public void Play( eText i_text )
	{
		if( ((int)i_text >= (int)eText.NUM) || ((int)i_text < 0) )
		{
			return;
		}
		// RELOAD and CHANGE do not run their sign animation here; they raise the tween start alpha
		// to 1 and start the alarm sound with the second argument set to true.
		if( i_text == eText.RELOAD )
		{
			m_reload_color.from.a	= 1.0f;
			m_snd_mgr.PlaySe( SoundManager.eSound.ALARM, true );
		} else if( i_text == eText.CHANGE )
		{
			m_change_color.from.a	= 1.0f;
			m_snd_mgr.PlaySe( SoundManager.eSound.ALARM, true );
		} else
		{
			// Other signs play their animation and are enabled.
			m_txt_game[(int)i_text].Play();
			m_txt_game[(int)i_text].Enable = true;
		}
	}

	public void PlayTimeOver() {
		m_gun_ctrl.SetEnableGun( false );
		m_ui_over.TimeOverStart();
	}

	public void PlayStageClear() {
		m_gun_ctrl.SetEnableGun( false );
		Play( eText.CLEAR );
		// Stopping the gun first keeps shots from being taken while the clear sign runs.
		m_snd_mgr.PlaySe( SoundManager.eSound.RAID_BOSS_SUBJUGATION_FANFARE );
	}


	public void PauseGame()
	{
		m_gun_ctrl.SetEnableGun( false );
	}
	public void ContinueGame()
	{
		m_gun_ctrl.SetEnableGun( true );
	}
	public bool IsEnebleGun()
	{
		return	m_gun_ctrl.IsEnableGun;
	}


	public bool IsEndTimeOver() {
		// The time-over sequence counts as finished when its status is back to NONE.
		return	(m_ui_over.GetStatus() == UITimeOver.eStatus.NONE);
	}
	public bool IsTimeOverUseMoney() {
		return	m_ui_over.IsUseMoney();
	}
	public bool IsTimeOverUseItem() {
		return	m_ui_over.IsUseItem();
	}


	//----------------------------------------------------------------------
	public void Stop( eText i_text )
	{
		if( ((int)i_text >= (int)eText.NUM) || ((int)i_text < 0) )
		{
			return;
		}
		if( i_text == eText.RELOAD )
		{
			// Both prompts share the ALARM sound, so stopping either one silences the alarm even
			// if the other prompt is still set.
			m_reload_color.from.a	= 0.0f;
			m_snd_mgr.StopSe( SoundManager.eSound.ALARM );
		} else if( i_text == eText.CHANGE )
		{
			m_change_color.from.a	= 0.0f;
			m_snd_mgr.StopSe( SoundManager.eSound.ALARM );
		} else
		{
			m_txt_game[(int)i_text].Stop();
			m_txt_game[(int)i_text].Enable = false;
		}
	}

	public void PlayBossWindow()
	{
		ClearReload2D();
		m_ui_boss.BossWindowStart();
	}
	public bool IsPlayingBossWindow()
	{
		// Returns true when the boss window status is NONE, that is, when it has finished or never
		// started. m_ui_boss is null outside boss area 4, so callers must only use this there.
		return	(m_ui_boss.GetStatus() == UIBossWindow.eStatus.NONE);
	}

	public void PlayBossDamage( uint i_damage, Vector3 i_pos )
	{
		if( m_boss_damage_obj == null ) {
			return;
		}

		// Reuses the next pool slot; if that slot's animation is still running it is cut off and
		// restarted with the new value.
		BossDamage	boss_damage_p = m_boss_damage_obj[m_boss_damage_next];
		if( boss_damage_p.panel.animation.isPlaying ) {
			boss_damage_p.panel.animation.Stop();
		}

		Vector3	panel_pos = boss_damage_p.panel.transform.localPosition;
		panel_pos.x		= i_pos.x;
		panel_pos.y		= i_pos.y;
		boss_damage_p.panel.transform.localPosition	= panel_pos;

		uint	temp_damage = i_damage;
		uint	digit_num = 0;
		// Writes digits from the ones place upward. For example, 345 writes 5, 4 and 3 into slots
		// 0 to 2, then stops with digit_num 3; a damage of 0 still shows one digit 0.
		for( uint disp_i=0; disp_i<s_boss_digit_max; disp_i++ ) {
			uint	temp_i	= temp_damage % 10;
			boss_damage_p.num_spr[disp_i].spriteName = "TimeNum_m" + temp_i;
			boss_damage_p.num_spr[disp_i].enabled	= true;
			temp_damage		= (uint)((float)(temp_damage - temp_i) * 0.1f);
			digit_num++;
			// temp_damage is unsigned, so this test is true only when it reaches 0.
			if( 0 >= temp_damage ) {
				break;
			}
		}
		// Hides the unused higher-digit slots, such as slots 3 and 4 for 345.
		for( uint disp_i=digit_num; disp_i<s_boss_digit_max; disp_i++ ) {
			boss_damage_p.num_spr[disp_i].enabled	= false;
		}

		panel_pos = boss_damage_p.panel.transform.localPosition;
		// Shifts the panel left by 11 units for each unused digit slot; 345 moves it 22 units left
		// of the hit position.
		panel_pos.x		-= 11 * (s_boss_digit_max - digit_num);
		boss_damage_p.panel.transform.localPosition	= panel_pos;

		boss_damage_p.panel.enabled	= true;
		boss_damage_p.panel.animation.Play();

		// Advances the ring, wrapping from 9 back to 0.
		m_boss_damage_next = (m_boss_damage_next+1) % s_boss_damage_max;
	}

	//----------------------------------------------------------------------
	// ステートによるバトルへ戻るリトライ中は呼ばぬように
	public void PlayDamage()
	{
		// Only starts the overlay when it is hidden, so a hit while it is already showing is
		// ignored.
		if( m_damage_sprite.enabled == false ) {
			m_damage_sprite.enabled	= true;
			m_damage_count	= 0.0f;
			m_damage_anim.Play();
			m_damage_anim.enabled	= true;
		}
	}
	public void PlayBombEffect()
	{
		if( m_bomb_sprite.enabled == false ) {
			m_bomb_sprite.enabled	= true;
			m_bomb_count	= 0.0f;
			m_bomb_anim.Play();
			m_bomb_anim.enabled	= true;
		}
		// The explosion sound plays on every call, even when the bomb overlay was already showing.
		if( m_snd_mgr != null ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.EXPLOSION_LARGE );
		}
	}

	public void PlayHelpCutin()
	{
		// The cut-in restarts from the beginning unless the gun UI's help animation is already
		// running.
		if( m_ui_gun.IsPlayingHelpAnim() == false ) {
			m_help_anim.Stop();
			m_help_anim.Play();
			m_help_anim.enabled	= true;
		}
		if( m_snd_mgr != null ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.CUT_IN );
		}
	}

	public void PlayHelpEffect()
	{
		// Every pooled particle is moved and replayed on each call, including ones still running
		// from a previous use.
		foreach( HelpEffect populate in m_help_effect ) {
			if( populate.particle.isPlaying == false ) {
				populate.particle.Stop();
			}

			// Picks a random pixel on screen. ScreenToWorldPoint takes z as the distance from the
			// camera, here 0, and the ray direction then pushes the particle 0.2 units along the
			// ray through that pixel.
			Vector3	screen_p = new Vector3( Screen.width * UnityEngine.Random.value, Screen.height * UnityEngine.Random.value, 0.0f );
			Vector3	dir_unit = Camera.mainCamera.ScreenPointToRay(screen_p).direction;
			Vector3	world_p = Camera.mainCamera.ScreenToWorldPoint( screen_p );
			// Parenting to the main camera keeps the bursts fixed on screen while the camera
			// moves.
			populate.particle.transform.parent = Camera.mainCamera.transform;
			populate.particle.transform.position = world_p + (dir_unit * s_DISP_ITEMGET_WAIT_TIME);
			populate.particle.Play();
		}
		if( m_snd_mgr != null ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.EXPLOSION_LARGE );
		}
	}

	public void PlaySwordEffect()
	{
			// Unlike the damage and bomb effects, this restarts the animation on every call;
			// Update hides the sprite when it ends.
			m_sword_sprite.enabled	= true;
			m_sword_anim.Stop();
			m_sword_anim.Play();
			m_sword_anim.enabled	= true;
	}

	public bool	IsPlayingSwordEffect()
	{
		return	m_sword_anim.isPlaying;
	}


	//----------------------------------------------------------------------
	// ボタン操作
	void ClickGunPanel( GameObject obj )
	{
		// Gun change needs both gun input and gun change to be allowed by GunController.
		if( m_gun_ctrl.IsEnableGun == false ) {
			return;
		}

		if( m_gun_ctrl.IsEnableChange == false ) {
			return;
		}

		// In the gun change tutorial step, the tutorial arrow is ended and GunController is
		// restricted to the reload action before the swap goes ahead.
		if( m_player_ctrl.IsTutorialChange ) {
			m_player_ctrl.DispEndTutorialArrow();
			m_gun_ctrl.SetRestrictAction( GunController.eRestrictAction.Reload );
			m_player_ctrl.IsTutorialChange	= false;
		}

		int	have_gun_num	= m_player_equip.EquipGunNum;
		// With one gun or none there is nothing to cycle, so the index is left unchanged.
		if( have_gun_num <= 1 ) {
			return;
		}

		// Cycles through the equipped guns; with 3 guns the index goes 0, 1, 2 and back to 0.
		m_use_gun_index++;
		if( m_use_gun_index >= have_gun_num ) {
			m_use_gun_index	= 0;
		}

		m_player_equip.SetActiveGun( m_use_gun_index );
		SetActiveGun( m_player_equip.GetActiveGun(), true );
		if( m_snd_mgr != null ) {
			m_snd_mgr.PlaySe( SoundManager.eSound.CHANGE_WEAPON );
		}
		UpdateEndurance();
		UpdateBulletLoadedNum( false );
		UpdateBulletTotalNum( false );
		// Picks the prompt for the new gun: no prompt when it is loaded, RELOAD when reserve ammo
		// remains or ammo is unlimited, otherwise CHANGE.
		if( m_current_gun.NowLoadedNum > 0 ) {
			Stop( eText.RELOAD );
			Stop( eText.CHANGE );
		} else {
			if( (m_current_gun.RemainedNum > 0) || (m_current_gun.Inexhaustive == true) ) {
				Stop( eText.CHANGE );
				Play( eText.RELOAD );
			} else {
				Stop( eText.RELOAD );
				Play( eText.CHANGE );
			}
		}
	}
	void SetActiveGun( Gun i_gun, bool i_is_play_anim )
	{
		m_current_gun = i_gun;
		m_gun_ctrl.SetUseGun( m_current_gun );

		// レティクルを変更したい
		Vector3	target_scale = new Vector3( 1.0f, 1.0f, 0.0f );
		// The reticle scales from 80 units by the gun's radius rate; a rate of 1.5 gives 120 on x
		// and y, and z is forced back to 1.
		target_scale *= 80.0f * m_current_gun.TargetRadiusRate;
		target_scale.z	= 1.0f;
		m_gun_target_ctrl.SetScale( target_scale );
		m_gun_target_ctrl.SetColor( m_current_gun.TargetColor );

		m_ui_gun.ChangeGun( m_current_gun.m_icon_name, m_current_gun.m_status_icon_name, i_is_play_anim );
	}
	void UpdateEndurance()
	{
		// Guns without durability limits show a full 1 of 1 bar.
		if( m_current_gun.DurabilityInexhaustive == true ) {
			m_ui_gun.SetGunEndurance( 1, 1 );
		} else {
			m_ui_gun.SetGunEndurance( m_current_gun.MaxDurabilityPoint, m_current_gun.NowDurabilityPoint );
		}
	}
	public void UpdateBulletLoadedNum( bool i_is_play_anim )
	{
		m_ui_gun.UpdateBulletLoadedNum( m_current_gun.NowLoadedNum, m_current_gun.MaxLoadedNum, i_is_play_anim );
	}
	public void UpdateBulletTotalNum( bool i_is_play_anim )
	{
		m_ui_gun.UpdateBulletTotalNum( m_current_gun.RemainedNum, m_current_gun.Inexhaustive, i_is_play_anim );
	}

	void OnReloadPanelAction( GameObject obj )
	{
		if( m_gun_ctrl.IsEnableGun == false ) {
			return;
		}

		// リロードキャンセル
		if( m_gun_ctrl.IsEnableReload == false ) {
			return;
		}

		if( m_player_ctrl.IsTutorialReload ) {
			m_player_ctrl.DispEndTutorialArrow();
			m_player_ctrl.IsTutorialReload = false;
		}




		Gun	active_gun	= m_player_equip.GetActiveGun();
		// A reload counts as done only when the loaded count actually changed, so a full magazine
		// or empty reserve leaves the HUD and RELOAD prompt as they are.
		int	loaded_num_b	= active_gun.NowLoadedNum;
		active_gun.Reload();
		if( active_gun.NowLoadedNum != loaded_num_b ) {
			UpdateBulletLoadedNum( true );
			UpdateBulletTotalNum( true );
			Stop( eText.RELOAD );
		}
	}

	void ClickBomPanel( GameObject obj )
	{
		if( m_gun_ctrl.IsEnableGun == false ) {
			return;
		}

		// ※ヘルプ弾ボタンは別ハンドルなのでここではチェックしない
		if( (m_gun_ctrl.IsEnableBomb == false) || (m_gun_ctrl.IsEnableBombBarrel == false) ) {
			return;
		}

		// The guards run in order: gun input, bomb permission, a bomb cooldown window, bombs left,
		// and the bomb HUD animation; any failure drops the tap.
		if( m_gun_ctrl.IsInvalidBombTime() == true ) {
			return;
		}

		if( m_player_ctrl.GetBarrelBombNum() <= 0 ) {
			return;
		}

		if( m_ui_gun.IsPlayingBombAnim() ) {
			return;
		}

		// Consumes the bomb first so the count shown afterwards is the new value.
		m_player_ctrl.UseBarrelBomb();
		PlayBombEffect();
		m_ui_gun.UseBomb();
		m_ui_gun.SetBombNum( m_player_ctrl.GetBarrelBombNum() );
	}

	public void ClickHelpPanel( GameObject obj )
	{
		if( m_gun_ctrl.IsEnableGun == false ) {
			print( 111 );
			return;
		}

		if( (m_gun_ctrl.IsEnableBomb == false) || (m_gun_ctrl.IsEnableBombHelp == false) ) {
			print( 222 );
			return;
		}

		if( m_gun_ctrl.IsInvalidBombTime() == true ) {
			print( 333 );
			return;
		}

		// With no helper shots left, the help sub window is opened instead of firing.
		if( m_player_ctrl.GetHelpBombNum() <= 0 ) {
			print( 444 );
			helpSubWindow.UpHelpSubWindow ();
			return;
		}

		// Because this returns while the help animation plays, PlayHelpCutin below always finds it
		// stopped on this path and restarts the cut-in.
		if( m_ui_gun.IsPlayingHelpAnim() ) {
			print( 555 );
			return;
		}
		if( m_player_ctrl.IsTutorialHelper ) {
			m_player_ctrl.DispEndTutorialArrow();
			m_player_ctrl.IsTutorialHelper	= false;
		}


		m_player_ctrl.UseHelpBomb();
		PlayHelpEffect();
		PlayHelpCutin();
		m_ui_gun.UseHelp();
		m_ui_gun.SetHelpNum( m_player_ctrl.GetHelpBombNum() );
	}

	// Pauseボタン表示の更新。PlayButtonがオブジェクトを表示したときも呼ぶこと
	void UpdatePauseButton()
	{
		// Runs every frame from Update: exactly one of the two buttons is visible, and the dimmed
		// background shows only while paused.
		if( m_is_pause == false )
		{
			SetValidButtonVisible( m_pause_btn, true );
			SetValidButtonVisible( m_play_btn, false );
			m_pause_bg_panel.enabled = false;
		} else {
			SetValidButtonVisible( m_pause_btn, false );
			SetValidButtonVisible( m_play_btn, true );
			m_pause_bg_panel.enabled = true;
		}
	}

	void ClickPauseBtn( GameObject obj )
	{
		if( m_is_enable_pause == false ) {
			return;
		}

		string	obj_name	= obj.name;
		// Only the two button names toggle; a message from any other object is ignored.
		switch( obj_name ) {
			case "Btn_Pause":
			case "Btn_Play":
				m_is_pause	= !m_is_pause;
				break;
		}
	}

	public void	SetValidPauseButton( bool i_is_valid )
	{
		m_is_enable_pause	= i_is_valid;
		// When disabled, both buttons lose their colliders and are tinted to half grey; when
		// enabled they regain collision and full white.
		if( i_is_valid == true ) {
			SetValidButtonCollision( m_play_btn, true );
			SetButtonColor( m_play_btn, new Color( 1.0f, 1.0f, 1.0f, 1.0f ) );
			SetValidButtonCollision( m_pause_btn, true );
			SetButtonColor( m_pause_btn, new Color( 1.0f, 1.0f, 1.0f, 1.0f ) );
		} else {
			SetValidButtonCollision( m_play_btn, false );
			SetButtonColor( m_play_btn, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			SetValidButtonCollision( m_pause_btn, false );
			SetButtonColor( m_pause_btn, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
		}
	}
	public bool	GetValidPauseButton()
	{
		return	m_is_enable_pause;
	}
	public void	SetPauseState( bool i_is_pause )
	{
		// Refreshes the buttons at once instead of waiting for the next Update.
		m_is_pause	= i_is_pause;
		UpdatePauseButton();
	}
	public bool	IsPause()
	{
		return	m_is_pause;
	}

	//----------------------------------------------------------------------
	public void PauseUI()
	{
		m_ui_gun.SetValidTweenColor( false );
	}
	public void ResumeUI()
	{
		m_ui_gun.SetValidTweenColor( true );
	}

	//----------------------------------------------------------------------
	// 判定系

	public bool	IsHitUI( Vector3 i_pos )
	{
		if( IsHitGunUI( i_pos ) ) {
			return	true;
		}

		if( IsHitPauseUI( i_pos ) ) {
			return	true;
		}

		return	false;
	}
	public bool	IsHitGunUI( Vector3 i_pos )
	{
		return	m_ui_gun.IsHitPanel( i_pos );
	}
	public bool	IsHitPauseUI( Vector3 i_pos )
	{
		// Casts a ray from the 2D camera through the screen point and tests it against each pause
		// button collider up to 100 units.
		Ray	ray	= m_2d_camera.ScreenPointToRay( i_pos );
		RaycastHit	hit;
		if( m_play_btn_coli.Raycast( ray, out hit, 100.0f ) ) {
			return	true;
		}
		if( m_pause_btn_coli.Raycast( ray, out hit, 100.0f ) ) {
			return	true;
		}
		return	false;
	}

	int		m_intro_status;
	public void		StartIntroDisp()
	{
		// Boss area 4 without a raid starts the boss window and sets status 0; any other stage
		// plays START and sets status 1.
		m_intro_status	= 1;
		if( (m_score.AreaNum == 4) && (m_score.NextRaidBoss == false) ) {
			m_ui_boss.BossWindowStart();
			m_intro_status	= 0;
		} else {
			Play( eText.START );
		}
	}
	public bool		IsStartIntroDisp()
	{
		bool	ret	= true;
		// In status 0, this waits for the boss window to finish, then plays START2 and moves to
		// status 1. It keeps returning true until the current intro sign stops playing.
		if( m_intro_status == 0 ) {
			if( m_ui_boss.GetStatus() == UIBossWindow.eStatus.NONE ) {
				Play( eText.START2 );
				m_intro_status++;
			}
		} else if( (m_score.AreaNum == 4) && (m_score.NextRaidBoss == false) ) {
			ret	= IsPlaying( eText.START2 );
		} else {
			ret	= IsPlaying( eText.START );
		}
		return	ret;
	}

	public bool		IsBossWindowDisp()
	{
		// A null window means the stage has no boss window, which counts as not displayed.
		if( m_ui_boss == null ) {
			return	false;
		}
		return	(m_ui_boss.GetStatus() != UIBossWindow.eStatus.NONE);
	}

	public void	GetItem( ScoreManager.eItem i_item )
	{
		if( (m_item_get_panel != null) && (m_item_get_queue != null) )
		{
			// Items are only queued here; Update shows them one at a time with a gap between
			// pop-ups.
			m_item_get_queue.Enqueue( (int)i_item );
		}
	}

	void	SetValidButton( GameObject i_button, bool i_valid )
	{
		SetValidButtonCollision( i_button, i_valid );
		SetValidButtonVisible( i_button, i_valid );
	}
	void	SetValidButtonCollision( GameObject i_button, bool i_valid )
	{
		BoxCollider	button_coli = i_button.GetComponent( "BoxCollider" ) as BoxCollider;
		if( button_coli != null ) {
			button_coli.enabled	= i_valid;
		}
	}
	void	SetValidButtonVisible( GameObject i_button, bool i_valid )
	{
		// Only the first UISprite found under the button is shown or hidden.
		UISprite button_sprite = i_button.GetComponentInChildren<UISprite>();
		if( button_sprite != null ) {
			button_sprite.enabled	= i_valid;
		}
	}
	public void SetButtonColor( GameObject i_button, Color i_color )
	{
		UISprite button_sprite = i_button.GetComponentInChildren<UISprite>();
		if( button_sprite != null ) {
			button_sprite.color	= i_color;
		}
	}

	public static void		AdjustSprite( UISprite i_sprite )
	{
		if( 0.0f >= s_2d_adjust_w_rate ) {
			s_2d_adjust_w_rate	= 1.0f;
		}
		if( 0.0f >= s_2d_adjust_h_rate ) {
			// Height rate for a screen scaled to the 854 width. At 1024x768 the width factor is
			// 1.199, so the rate is 768 / 575.5, about 1.33; at 1280x720 it is about 1.0.
			s_2d_adjust_h_rate	= Screen.height / (s_2d_screen_height * (Screen.width / s_2d_screen_width));
		}
		Vector3	sprite_scale = i_sprite.transform.localScale;
		sprite_scale.x	*= s_2d_adjust_w_rate;
		sprite_scale.y	*= s_2d_adjust_h_rate;
		i_sprite.transform.localScale	= sprite_scale;
	}

	public static void	AdjustSpriteScreenSize( UISprite i_sprite )
	{
		// Unlike AdjustSprite, both axes scale independently and are recomputed on each call;
		// 1280x720 gives about 1.5 on both axes.
		float	adjust_w_rate = Screen.width / (s_2d_screen_width);
		float	adjust_h_rate = Screen.height / (s_2d_screen_height);

		Vector3	sprite_scale = i_sprite.transform.localScale;
		sprite_scale.x	*= adjust_w_rate;
		sprite_scale.y	*= adjust_h_rate;
		i_sprite.transform.localScale	= sprite_scale;
	}
}
