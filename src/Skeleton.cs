/*
 * Drives a skeleton enemy whose weapon type and colour, set on the component, choose its stats,
 * animation clips, materials and break-apart model. Awake fills the per-action Init and Update
 * delegate tables and can copy HP, score, rewards and attack from a table entry keyed by stage,
 * weapon and colour. Start loads the prefabs, clips and materials, and spawns a hidden broken copy
 * under the skeleton. Each registered action pairs an Init method that starts a clip with an
 * Update method that calls StartNextAct(true) once its clip or move ends. The damage, death and
 * visibility overrides swap clips and toggle the intact and broken renderer sets, and ReActive
 * resets the state so the enemy can be reused.
 */
using UnityEngine;

public class Skeleton : Enemy {

#region enum
	/// <summary>
	/// The weapon type picks every per-weapon clip name, the broken prefab and the ID code, and its
	/// declared order gives the table number 0 to 4 in GetEnemyTableID. THROW and DANCE have no
	/// base, walk, run, landing or QTE clips.
	/// </summary>
	public enum eWPType{

		SWORD=0,			//1つの刀を持ったスケルトン
		GUN,				//銃を持ったスケルトン
		SD_SHIELD,			//攻撃が大振りになったスケルトン
		THROW,				//投げるスケルトン
		DANCE,				//踊るスケルトン
	};
	
	/// <summary>
	/// DEFAULT keeps the model's own materials. Every other value swaps in a material from
	/// Resources and adds its own code to the enemy ID.
	/// </summary>
	public enum eColor{
		DEFAULT=0,
		GREEN,
		BLUE,
		BLACK,
		GOLD,
		WHITE,
	};
#endregion

#region public variable
	public eWPType  m_wp_type = eWPType.SWORD;
	public eColor m_color = eColor.DEFAULT;
#endregion

#region private member
#endregion

#region member

	/// <summary>
	/// Chosen in Start by weapon type when not already assigned. SWORD, GUN and SD_SHIELD each have
	/// their own prefab, and any other type uses ske_dance_broken.
	/// </summary>
	protected GameObject m_broken_prefab;
	/// <summary>
	/// Spawned copy of the prefab, parented under the Bip01 bone and kept hidden until start_broken
	/// plays it.
	/// </summary>
	protected GameObject m_broken_instance;
	/// <summary>
	/// Renderers of the broken copy. OverSetVisible toggles them as a set, opposite to the intact
	/// model's renderers.
	/// </summary>
	protected SkinnedMeshRenderer[] m_broken_skin_mesh_renderer;
	protected MeshRenderer[] m_broken_mesh_renderer;
	/// <summary>
	/// True while the broken copy is the model shown. set_broken changes it, and ReActive clears it
	/// through set_broken(false).
	/// </summary>
	protected bool m_b_broken;

	/// <summary>
	/// Keeps one throw act from spawning more than one bottle. InitActThrow clears it and
	/// UpdateThrowBottle sets it.
	/// </summary>
	private bool m_b_throw;

	private SoundManager m_sound_manager;

#endregion

// =========================================.
	private void Awake()
	{
		// Each table maps an Enemy.eActType value, cast to int, to its delegate. Slots for act
		// types not registered below stay null, and an act type whose value is 96 or more would
		// fall outside both arrays.
		m_list_add_act_type = new System.Collections.Generic.List< Enemy.eActType >();
		m_char_ctrl = this.GetComponent< CharacterController >();
		//データ配列を作る.
		m_init_action = new Enemy.InitializeAction[ 96 ];
		m_update_action = new Enemy.UpDateAction[ 96 ];
		
		//各々のデータ.
		m_init_action[ (int)Enemy.eActType.QTE_ATK00 ] = new Enemy.InitializeAction(InitActQTEAtk00);
		m_update_action[ (int)Enemy.eActType.QTE_ATK00 ] = new Enemy.UpDateAction(UpdateActQTEAtk00);
		m_init_action[ (int)Enemy.eActType.QTE_ATK01 ] = new Enemy.InitializeAction(InitActQTEAtk01);
		m_update_action[ (int)Enemy.eActType.QTE_ATK01 ] = new Enemy.UpDateAction(UpdateActQTEAtk01);
		m_init_action[ (int)Enemy.eActType.QTE_ATK02 ] = new Enemy.InitializeAction(InitActQTEAtk02);
		m_update_action[ (int)Enemy.eActType.QTE_ATK02 ] = new Enemy.UpDateAction(UpdateActQTEAtk02);
		m_init_action[ (int)Enemy.eActType.BASE ] = new Enemy.InitializeAction(InitActBase);
		m_update_action[ (int)Enemy.eActType.BASE ] = new Enemy.UpDateAction(UpdateActBase);
		m_init_action[ (int)Enemy.eActType.D_SHOOT ] = new Enemy.InitializeAction(InitActDownShoot);
		m_update_action[ (int)Enemy.eActType.D_SHOOT ] = new Enemy.UpDateAction(UpdateActDownShoot);
		m_init_action[ (int)Enemy.eActType.LANDING ] = new Enemy.InitializeAction(InitActLanding);
		m_update_action[ (int)Enemy.eActType.LANDING ] = new Enemy.UpDateAction(UpdateActLanding);
		m_init_action[ (int)Enemy.eActType.L_SHOOT ] = new Enemy.InitializeAction(InitActLeftShoot);
		m_update_action[ (int)Enemy.eActType.L_SHOOT ] = new Enemy.UpDateAction(UpdateActLeftShoot);
		m_init_action[ (int)Enemy.eActType.R_SHOOT ] = new Enemy.InitializeAction(InitActRightShoot);
		m_update_action[ (int)Enemy.eActType.R_SHOOT ] = new Enemy.UpDateAction(UpdateActRightShoot);
		m_init_action[ (int)Enemy.eActType.SHOOT ] = new Enemy.InitializeAction(InitActShoot);
		m_update_action[ (int)Enemy.eActType.SHOOT ] = new Enemy.UpDateAction(UpdateActShoot);
		m_init_action[ (int)Enemy.eActType.THROW ] = new Enemy.InitializeAction(InitActThrow);
		m_update_action[ (int)Enemy.eActType.THROW ] = new Enemy.UpDateAction(UpdateActThrow);
		m_init_action[ (int)Enemy.eActType.WALK ] = new Enemy.InitializeAction(InitActWalk);
		m_update_action[ (int)Enemy.eActType.WALK ] = new Enemy.UpDateAction(UpdateActWalk);
		m_init_action[ (int)Enemy.eActType.RUN ] = new Enemy.InitializeAction(InitActRun);
		m_update_action[ (int)Enemy.eActType.RUN ] = new Enemy.UpDateAction(UpdateActRun);
		m_init_action[ (int)Enemy.eActType.CLIM ] = new Enemy.InitializeAction(InitActClim);
		m_update_action[ (int)Enemy.eActType.CLIM ] = new Enemy.UpDateAction(UpdateActClim);
		m_init_action[ (int)Enemy.eActType.DANCE00 ] = new Enemy.InitializeAction(InitActDance00);
		m_update_action[ (int)Enemy.eActType.DANCE00 ] = new Enemy.UpDateAction(UpdateActDance00);
		m_init_action[ (int)Enemy.eActType.DANCE01 ] = new Enemy.InitializeAction(InitActDance01);
		m_update_action[ (int)Enemy.eActType.DANCE01 ] = new Enemy.UpDateAction(UpdateActDance01);

		// This first set holds only the intact model's renderers. Start gathers them again after
		// the broken copy has been parented in.
		m_all_skin_mesh_renderer = GetComponentsInChildren< SkinnedMeshRenderer >();
		m_all_mesh_renderer = GetComponentsInChildren< MeshRenderer >();	

		// The lookup reads m_wp_type and m_color, so both must already hold their serialized
		// values. A failed lookup only logs and leaves the current stat values as they are.
		if( m_is_set_data_from_csv ){
			if( !this.SetEnemyData() ){
				CustomDebug.Log( "[E] Skeleton SetEnemyData Failed" );	
			}
		}
		// Runs after the table values have been copied, so it sees the loaded stats.
		SetOriInfo();
	}

	// =========================================.
	private void Start () {
		// Cached for the break sound in InitDown.
		m_sound_manager = SoundManager.GetInstance();
		animation.Stop();
		// Turning the component off stops Unity from calling its per-frame Update.
		enabled = false;

		// An inspector-assigned prefab is kept. Otherwise the weapon type picks one, and THROW and
		// DANCE both get the dance prefab.
		if( m_broken_prefab == null ){
			if( m_wp_type == eWPType.SWORD ){
				m_broken_prefab = Resources.Load( "Common/Enemy/ske_broken" ) as GameObject;
			}else if( m_wp_type == eWPType.GUN ){
				m_broken_prefab = Resources.Load( "Common/Enemy/ske_broken_gn" ) as GameObject;
			}else if( m_wp_type == eWPType.SD_SHIELD ){
				m_broken_prefab = Resources.Load( "Common/Enemy/ske_broken_sd" ) as GameObject;
			}else{
				m_broken_prefab = Resources.Load( "Common/Enemy/ske_dance_broken" ) as GameObject;
			}
		}
		// Only GUN skeletons need the muzzle flash prefab, and an assigned one is kept.
		if( m_wp_type == eWPType.GUN && m_gun_fire_eff_prefab == null){
			m_gun_fire_eff_prefab = Resources.Load( "Common/Effect/Particle/Gun_Fire_Ske/Gun_Particle_System" ) as GameObject;
		}

		// Must run before the renderer arrays are refreshed. The broken copy becomes a child, so
		// the arrays gathered next also hold its renderers, and SetMaterial then recolours its
		// skinned pieces as well.
		init_broken_instance();
		
		m_all_skin_mesh_renderer = GetComponentsInChildren< SkinnedMeshRenderer >();
		m_all_mesh_renderer = GetComponentsInChildren< MeshRenderer >();

		SetMaterial();

		LoadUseAnim();

		// Fixed slot numbers pair each loaded model with the clip name added below. Only the
		// assigned slots are read, so the weapon checks here must match the ones at the AddClip
		// calls, or AddClip would read an empty slot.
		GameObject[] obj = new GameObject[ 117 ];
		
		if( m_wp_type == eWPType.SWORD ){
			obj[0] = Resources.Load( "Common/Model/ske_attack_00" ) as GameObject;
		}else if( m_wp_type == eWPType.SD_SHIELD ){
			obj[1] = Resources.Load( "Common/Model/ske_attack_00_sd" ) as GameObject;
		}
		if( m_wp_type == eWPType.SD_SHIELD ){
			obj[16] = Resources.Load( "Common/Model/ske_sword_run" ) as GameObject;
		}
		if( m_wp_type == eWPType.SWORD ){
			obj[21] = Resources.Load( "Common/Model/ske_run" ) as GameObject;
		}
		// The damage and broken models load for every weapon type, so these six clips exist on
		// every skeleton.
		obj[24] = Resources.Load( "Common/Model/ske_damage_00" ) as GameObject;
		obj[25] = Resources.Load( "Common/Model/ske_damage_00_gn" ) as GameObject;
		obj[26] = Resources.Load( "Common/Model/ske_damage_00_sd" ) as GameObject;
		obj[36] = Resources.Load( "Common/Model/ske_broken" ) as GameObject;
		obj[37] = Resources.Load( "Common/Model/ske_broken_gn" ) as GameObject;
		obj[38] = Resources.Load( "Common/Model/ske_broken_sd" ) as GameObject;

		if( m_wp_type == eWPType.SWORD ){
			animation.AddClip( obj[0].animation.clip, "QTE_ATK00" );
		}else if( m_wp_type == eWPType.SD_SHIELD ){
			animation.AddClip( obj[1].animation.clip, "QTE_ATK00_SD" );
		}
		if( m_wp_type == eWPType.SD_SHIELD ){
			animation.AddClip( obj[16].animation.clip, "SWORD_RUN" );
		}
		if( m_wp_type == eWPType.SWORD ){
			animation.AddClip( obj[21].animation.clip, "SKE_RUN" );
		}

		animation.AddClip( obj[24].animation.clip, "DAMAGE00" );
		animation.AddClip( obj[25].animation.clip, "DAMAGE00_GN" );
		animation.AddClip( obj[26].animation.clip, "DAMAGE00_SD" );
		animation.AddClip( obj[36].animation.clip, "BROKEN" );
		animation.AddClip( obj[37].animation.clip, "BROKEN_GN" );
		animation.AddClip( obj[38].animation.clip, "BROKEN_SD" );
		
		// ClampForever holds the last frame instead of stopping. That is why the act and damage
		// code below rewinds or stops these clips itself.
		if( m_wp_type == eWPType.SWORD ){
			animation[ "QTE_ATK00" ].wrapMode = WrapMode.ClampForever;
		}else if( m_wp_type == eWPType.SD_SHIELD ){
			animation[ "QTE_ATK00_SD" ].wrapMode = WrapMode.ClampForever;
		}
		if( m_wp_type == eWPType.SD_SHIELD ){
			animation[ "SWORD_RUN" ].wrapMode = WrapMode.Loop;
		}
		if( m_wp_type == eWPType.SWORD ){
			animation[ "SKE_RUN" ].wrapMode = WrapMode.Loop;
		}
	
		animation[ "DAMAGE00" ].wrapMode = WrapMode.ClampForever;
		animation[ "DAMAGE00_GN" ].wrapMode = WrapMode.ClampForever;
		animation[ "DAMAGE00_SD" ].wrapMode = WrapMode.ClampForever;
		animation[ "BROKEN" ].wrapMode = WrapMode.ClampForever;
		animation[ "BROKEN_GN" ].wrapMode = WrapMode.ClampForever;
		animation[ "BROKEN_SD" ].wrapMode = WrapMode.ClampForever;

		// In Unity's legacy blending, layer 2 sits above the default layer 0. A hit clip therefore
		// overrides the current motion, and its crossfade does not fade out the layer 0 clips.
		animation[ "DAMAGE00" ].layer = 2;
		animation[ "DAMAGE00_GN" ].layer = 2;
		animation[ "DAMAGE00_SD" ].layer = 2;
		
		// コライダーの必要なQTE攻撃登録
		m_list_add_act_type.Add( Enemy.eActType.QTE_ATK00 );
		m_list_add_act_type.Add( Enemy.eActType.RUN );

		EnemyType = eEnemyType.SKELETON;

		// Applies the current visibility to the renderer sets gathered above. While m_b_broken is
		// false this also hides the broken copy.
		OverSetVisible(m_b_visible);
	}

	// =========================================.
	private void Update () {
	} 
	

	// =========================================.
	protected override void LoadAnimByType( eActType i_type)
	{

		// Routes an act type to a loader that picks the weapon's clip. For example, RUN on an
		// SD_SHIELD skeleton loads SWORD_RUN with Loop, while RUN on GUN, THROW or DANCE loads
		// nothing. Act types not listed load nothing.
		switch( i_type )
		{
		case Enemy.eActType.QTE_ATK00:
			LoadAnim4QTEAtk00();
			break;
		case Enemy.eActType.QTE_ATK01:
			LoadAnim4QTEAtk01();
			break;
		case Enemy.eActType.QTE_ATK02:
			LoadAnim4QTEAtk02();
			break;
		case Enemy.eActType.BASE:
			LoadAnim4Base();
			break;
		case Enemy.eActType.D_SHOOT:
			LoadAnim4DownShoot();
			break;
		case Enemy.eActType.LANDING:
			LoadAnim4Landing();
			break;
		case Enemy.eActType.L_SHOOT:
			LoadAnim4LeftShoot();
			break;
		case Enemy.eActType.R_SHOOT:
			LoadAnim4RightShoot();
			break;
		case Enemy.eActType.SHOOT:
			LoadAnim4Shoot();
			break;
		case Enemy.eActType.THROW:
			LoadAnim4Throw();
			break;
		case Enemy.eActType.WALK:
			LoadAnim4Walk();
			break;
		case Enemy.eActType.RUN:
			LoadAnim4Run();
			break;
		case Enemy.eActType.CLIM:
			LoadAnim4Clim();
			break;
		case Enemy.eActType.DANCE00:
			LoadAnim4Dance00();
			break;
		case Enemy.eActType.DANCE01:
			LoadAnim4Dance01();
			break;
		default:
			break;
		}
	}
	private void LoadAnim4QTEAtk00()
	{
		// Only SWORD and SD_SHIELD have QTE attack clips, and the SD variant replaces the sword
		// clip.
		if( m_wp_type == eWPType.GUN || 
			m_wp_type == eWPType.THROW ||
			m_wp_type == eWPType.DANCE)
		{
			return;
		}

		Enemy.eAnimType type = Enemy.eAnimType.QTE_ATK00;
		if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.QTE_ATK00_SD;
		}
		LoadAnim( type );
		// Indexing by type.ToString() relies on LoadAnim registering the clip under the enum
		// member's name.
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4QTEAtk01()
	{
		if( m_wp_type == eWPType.GUN || 
			m_wp_type == eWPType.THROW ||
			m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.QTE_ATK01;
		if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.QTE_ATK01_SD;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4QTEAtk02()
	{
		if( m_wp_type == eWPType.GUN || 
			m_wp_type == eWPType.THROW ||
			m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.QTE_ATK02;
		if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.QTE_ATK02_SD;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4Base()
	{
		// THROW and DANCE have no idle clip. SWORD uses BASE, GUN uses BASE_GN and SD_SHIELD uses
		// BASE_SD.
		if( m_wp_type == eWPType.THROW ||
		    m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.BASE;
		if( m_wp_type == eWPType.GUN )
		{
			type = Enemy.eAnimType.BASE_GN;
		}else if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.BASE_SD;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.Loop;
	}
	private void LoadAnim4DownShoot()
	{
		// All four shooting clips exist only for GUN.
		if( m_wp_type != eWPType.GUN )
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.D_SHOOT;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4Landing()
	{
		// SWORD uses LAND_SWORD, GUN uses LAND_GUN and SD_SHIELD uses LAND_SWORD_SD, each held on
		// its last frame.
		if( m_wp_type == eWPType.THROW ||
		    m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.LAND_SWORD;
		if( m_wp_type == eWPType.GUN )
		{
			type =Enemy.eAnimType.LAND_GUN;
		}else if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.LAND_SWORD_SD;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4LeftShoot()
	{
		if( m_wp_type != eWPType.GUN )
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.L_SHOOT;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4RightShoot()
	{
		if( m_wp_type != eWPType.GUN )
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.R_SHOOT;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4Shoot()
	{
		if( m_wp_type != eWPType.GUN )
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.SHOOT;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4Throw()
	{
		// Only the THROW type has the throwing clip.
		if( m_wp_type != eWPType.THROW )
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.THROW;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}
	private void LoadAnim4Walk()
	{
		if( m_wp_type == eWPType.THROW ||
		    m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.WALK;
		if( m_wp_type == eWPType.GUN )
		{
			type = Enemy.eAnimType.WALK_GN;
		}else if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.WALK_SD;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.Loop;
	}
	private void LoadAnim4Run()
	{
		// GUN has no run clip, which matches the error that PlayAnimRun logs for it.
		if( m_wp_type == eWPType.GUN || 
			m_wp_type == eWPType.THROW ||
			m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.SKE_RUN;
		if( m_wp_type == eWPType.SD_SHIELD )
		{
			type = Enemy.eAnimType.SWORD_RUN;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.Loop;
	}
	private void LoadAnim4Clim()
	{
		// Only SWORD and GUN have climbing clips.
		if( m_wp_type == eWPType.SD_SHIELD || 
		    m_wp_type == eWPType.THROW ||
		    m_wp_type == eWPType.DANCE)
		{
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.CLIM_SWORD;
		if( m_wp_type == eWPType.GUN )
		{
			type = Enemy.eAnimType.CLIM_GUN;
		}
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.ClampForever;
	}

	private void LoadAnim4Dance00()
	{
		// Both dance clips loop and exist only for the DANCE type.
		if( m_wp_type != eWPType.DANCE ){

			return;
		}

		Enemy.eAnimType type = Enemy.eAnimType.DANCE00;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.Loop;
	}
	private void LoadAnim4Dance01()
	{
		if( m_wp_type != eWPType.DANCE ){
			
			return;
		}
		
		Enemy.eAnimType type = Enemy.eAnimType.DANCE01;
		LoadAnim( type );
		animation[ type.ToString() ].wrapMode = WrapMode.Loop;
	}

	
	// =========================================.
	// [TableParamに応じてマテリアルを差し替える]
	private void SetMaterial()
	{
		
		// Returns before any loading, so DEFAULT skeletons keep their model's own materials.
		if( m_color == eColor.DEFAULT ){
			
			return;
		}
		
		string path = "Common/Model/Materials/";
		
		// Each non-default colour maps to one material asset in the shared folder. For example,
		// GOLD loads Common/Model/Materials/ske_tex04.
		if( m_color == eColor.BLACK ){
			
			path += "ske_tex01";
			
		}else if( m_color == eColor.BLUE ){
			
			path += "ske_tex02";
			
		}else if( m_color == eColor.GREEN ){
			
			path += "ske_tex03";
			
		}else if( m_color == eColor.GOLD ){
			
			path += "ske_tex04";
			
		}else if( m_color == eColor.WHITE ){
			
			path += "ske_tex05";
		}
		
		// Every skinned renderer gets its own instantiated copy of the loaded material. A change
		// to one renderer's material therefore does not reach the loaded asset or the other
		// renderers.
		foreach( SkinnedMeshRenderer ren in m_all_skin_mesh_renderer )
		{
			ren.material = Instantiate(Resources.Load( path )) as Material;	
		}
	}
	
	// =========================================.
	private bool SetEnemyData() {
		
		// Builds the string key and the table number from weapon and colour. The overload below
		// does the lookup and copies the fields.
		string enemy_id = CreateEnemyID();
		int table_id = GetEnemyTableID();
		if( !SetEnemyData( table_id, enemy_id )) {
			
			return false;
		}
		return true;
	}
	/// <summary>
	/// Joins a stage code, a weapon code and a colour code. For example, stage level 1 with
	/// SD_SHIELD and GOLD gives L2SK + SLD + GLD = L2SKSLDGLD. A stage level other than 0, 1 or 2
	/// adds no stage code.
	/// </summary>
	private string CreateEnemyID()
	{
		string ret = string.Empty;
		ScoreManager score_manager = ScoreManager.GetInstance();
		// When no instance is registered, it falls back to the ScoreManager on the object named
		// MainSystem and initialises it. That object must exist in the scene.
		if( score_manager == null ){
			score_manager = GameObject.Find("MainSystem").GetComponent("ScoreManager") as ScoreManager;
			score_manager.Initialize();
		}
		
		if( score_manager.StageLevel == 0 ){
			ret += "L1SK";
		}else if( score_manager.StageLevel == 1 ){
			ret += "L2SK";
		}else if( score_manager.StageLevel == 2 ){
			ret += "L3SK";
		}
		
		if( m_wp_type == eWPType.SWORD ){
			ret += "SW";//剣
		}else if( m_wp_type == eWPType.GUN ){
			ret += "GN";//銃
		}else if( m_wp_type == eWPType.SD_SHIELD ){
			ret += "SLD";//盾
		}else if( m_wp_type == eWPType.THROW ){
			ret += "TW";//投げ
		}else if( m_wp_type == eWPType.DANCE ){
			ret += "DN";//踊り
		}
		if( m_color == eColor.DEFAULT ){
			ret += "DF";
		}else if( m_color == eColor.GREEN ){
			ret += "GRN";
		}else if( m_color == eColor.BLUE ){
			ret += "BLU";
		}else if( m_color == eColor.BLACK ){
			ret += "BLK";
		}else if( m_color == eColor.GOLD ){
			ret += "GLD";
		}else if( m_color == eColor.WHITE ){
			ret += "WH";
		}
		return ret;
	}
	/// <summary>
	/// Returns 0 to 4 in the same order as eWPType's members. It returns -1 only for a value
	/// outside them.
	/// </summary>
	private int GetEnemyTableID()
	{
		int ret = -1;
		
		if( m_wp_type == eWPType.SWORD ){
			ret = 0;
		}else if( m_wp_type == eWPType.GUN ){
			ret = 1;
		}else if( m_wp_type == eWPType.SD_SHIELD ){
			ret = 2;
		}else if( m_wp_type == eWPType.THROW ){
			ret = 3;
		}else if( m_wp_type == eWPType.DANCE ){
			ret = 4;
		}
		return ret;
	}
	private bool SetEnemyData( int i_table_id, string i_enemy_id) {
		EnemyDataManager enemy_data = EnemyDataManager.GetInstance();
		// Same MainSystem fallback as CreateEnemyID, here for the enemy data manager.
		if( enemy_data == null ){
			enemy_data = GameObject.Find("MainSystem").GetComponent("EnemyDataManager") as EnemyDataManager;
			enemy_data.Initialize();
		}
		if( !enemy_data.IsInitialize ){
			CustomDebug.Log( "[E] SetEnemyData EnemyDataManager is not initialize" );	
			return false;
		}
		
		// The as-cast yields null when the entry found is not the weapon's own data class. That
		// case is reported the same way as a missing entry.
		EnemyDataBase data = null;
		if( m_wp_type == eWPType.SWORD ){
			data = enemy_data.GetEnemyListEntity( i_table_id, i_enemy_id ) as EnemyDataSksw;
		}else if( m_wp_type == eWPType.GUN ){
			data = enemy_data.GetEnemyListEntity( i_table_id, i_enemy_id ) as EnemyDataSkgn;
		}else if( m_wp_type == eWPType.SD_SHIELD ){
			data = enemy_data.GetEnemyListEntity( i_table_id, i_enemy_id ) as EnemyDataSksld;
		}else if( m_wp_type == eWPType.THROW ){
			data = enemy_data.GetEnemyListEntity( i_table_id, i_enemy_id ) as EnemyDataSktw;
		}else if( m_wp_type == eWPType.DANCE ){
			data = enemy_data.GetEnemyListEntity( i_table_id, i_enemy_id ) as EnemyDataSkdn;
		}
		if( data == null ){
			CustomDebug.Log( "[E] SetEnemyData GetEnemyListEntity is failed" );
			return false;
		}
		m_hp = data.m_hp;
		m_score = data.m_score;
		m_money = data.m_game_money;
		m_guild_point = data.m_guild_point;
		// While ScoreManager's NextTutorial flag is set, the experience reward is halved, so a
		// table value of 40 gives 20.
		if(ScoreManager.GetInstance().NextTutorial){
			m_exp = data.m_exp / 2;
		}else{
			m_exp = data.m_exp;
		}
		m_atk = data.m_attack;
		return true;
	}



	// =========================================.
	// [Act初期化処理関数]
	private void InitActQTEAtk00()
	{
		PlayAtk00();
	}
	//[Act処理関数]
	private void UpdateActQTEAtk00()
	{
		// Ends the act as soon as the attack clip stops playing. For GUN, IsPlayAtk00 is always
		// false, so the act ends on its first update.
		if( !IsPlayAtk00() ){
			StartNextAct( true );
		}
	}
	private void InitActQTEAtk01()
	{
		PlayAtk01();
	}
	private void UpdateActQTEAtk01()
	{
		if( !IsPlayAtk01() ){
			StartNextAct( true );
		}
	}
	private void InitActQTEAtk02()
	{
		PlayAtk02();
	}
	private void UpdateActQTEAtk02()
	{
		if( !IsPlayAtk02() ){
			StartNextAct( true );
		}
	}
	private void InitActBase()
	{
		PlayAnimBase();
	}
	private void UpdateActBase()
	{
		// Idle has no clip end to wait for. It lasts until IsActEnd is set.
		if( IsActEnd ){
			StartNextAct( true );
		}
	}
	private void InitActDownShoot()
	{
		AttackStart();
		// A ClampForever clip that has finished still counts as playing in Unity. When the helper
		// reports it as done, it is rewound so the shot restarts from its first frame.
		if(animation.IsPlaying("D_SHOOT") && !is_animation_playing("D_SHOOT")) {
			animation.Rewind("D_SHOOT");
		}
		animation.Play("D_SHOOT");			
	}
	private void UpdateActDownShoot()
	{
		// Samples the attack flag before and after UpdateAttack. The muzzle flash fires only on
		// the update where the flag turns on, so it fires once per shot and not on every frame the
		// flag stays on.
		bool before = CurrentActAtkFlag;
		UpdateAttack( "D_SHOOT", 46.0f );
		if( before==false && CurrentActAtkFlag==true )
		{
			ReqGunFireEffectSkelton();
		}
		if( !is_animation_playing("D_SHOOT") ){
			StartNextAct( true );
		}
	}
	private void InitActLanding()
	{
		// Blocks InitDamage from swapping in a hit clip mid-landing. The flag comes back when the
		// landing clip ends.
		IsPlayDamageMotion = false;
		PlayAnimLanding();
	}
	private void UpdateActLanding()
	{
		if( !IsPlayAnimLanding() ){
			IsPlayDamageMotion = true;
			StartNextAct( true );
		}		
	}
	private void InitActLeftShoot()
	{
		// Same rewind rule as the downward shot, but this shot blends in with CrossFade instead of
		// cutting in with Play.
		if(animation.IsPlaying("L_SHOOT") && !is_animation_playing("L_SHOOT")) {
			animation.Rewind("L_SHOOT");
		}
		animation.CrossFade("L_SHOOT");
		AttackStart();	
	}
	private void UpdateActLeftShoot()
	{
		bool before = CurrentActAtkFlag;
		UpdateAttack( "L_SHOOT", 44.0f );
		if( before==false && CurrentActAtkFlag==true )
		{
			ReqGunFireEffectSkelton();
		}
		if( !is_animation_playing("L_SHOOT") ){
			StartNextAct( true );
		}
	}
	private void InitActRightShoot()
	{
		if(animation.IsPlaying("R_SHOOT") && !is_animation_playing("R_SHOOT")) {
			animation.Rewind("R_SHOOT");
		}
		animation.CrossFade("R_SHOOT");
		AttackStart();			
	}
	private void UpdateActRightShoot()
	{
		bool before = CurrentActAtkFlag;
		// Same one-flash-per-shot edge check as the other shooting acts, with this clip's own
		// frame value.
		UpdateAttack( "R_SHOOT", 29.0f );
		if( before==false && CurrentActAtkFlag==true )
		{
			ReqGunFireEffectSkelton();
		}
		if( !is_animation_playing("R_SHOOT") ){
			StartNextAct( true );
		}
	}
	private void InitActShoot()
	{
		if(animation.IsPlaying("SHOOT") && !is_animation_playing("SHOOT")) {
			animation.Rewind("SHOOT");
		}
		animation.CrossFade("SHOOT");
		AttackStart();
	}
	private void UpdateActShoot()
	{
		bool before = CurrentActAtkFlag;
		UpdateAttack( "SHOOT", 8.0f );
		if( before==false && CurrentActAtkFlag==true )
		{
			ReqGunFireEffectSkelton();
		}
		if( !is_animation_playing("SHOOT") ){
			StartNextAct( true );
		}
	}
	
	private void InitActThrow()
	{
		// Rewinds only when the clip is not running, so a throw that starts while THROW still
		// plays keeps its current frame.
		if( !is_animation_playing("THROW") ){
			animation.Rewind("THROW");
		}
		animation.CrossFade("THROW");
		// Re-arms the one-bottle guard for this throw.
		m_b_throw = false;
		StartWaitByPurTime();
	}
	
	private void UpdateActThrow()
	{
		UpdateWaitByPurTime("THROW", 2.0f );
		// From frame 20 of THROW onward, a bottle is requested on each update, but m_b_throw
		// limits it to one spawn per act.
		if( GetCurAnimFrm( "THROW" ) >= 20.0f ){
			UpdateThrowBottle();
		}
		if( !is_animation_playing("THROW") ){
			StartNextAct( true );
		}
	}
	
	private void InitActWalk(){
		
		PlayAnimWalk();
		
	}
	
	private void UpdateActWalk(){
		
		UpdateMove( false, true );
		if( IsMoveEnd( true )){
			StartNextAct( true );
		}
	}
	
	private void InitActRun(){
		
		// A run started during a QTE becomes a LEAVE, and any other run is a plain MOVE.
		if( m_is_qte ){
			m_status = eStatus.LEAVE;
		}else
		{
			m_status = eStatus.MOVE;
		}
		
		PlayAnimRun();
	}
	private void UpdateActRun(){
		
		UpdateMove( false, true );
		if( IsMoveEnd( true )){
			StartNextAct( true );
		}
	}
	private void InitActClim()
	{
		// As with landing, hit clips are blocked until the climb clip ends.
		IsPlayDamageMotion = false;
		PlayAnimClim();
	}
	private void UpdateActClim()
	{
		if( !IsPlayAnimClim() ){
			IsPlayDamageMotion = true;
			StartNextAct( true );
		}
	}
	private void InitActDance00()
	{
		// Dancing only blends into its looping clip. Like idle, it lasts until IsActEnd is set.
		animation.CrossFade("DANCE00");
	}
	
	private void UpdateActDance00()
	{
		if( IsActEnd ){
			StartNextAct( true );
		}
	}
	
	private void InitActDance01()
	{
		animation.CrossFade("DANCE01");
	}
	
	private void UpdateActDance01()
	{
		if( IsActEnd ){
			StartNextAct( true );
		}
	}
	// =========================================.
	// [被ダメージ処理関数]
	public override void InitDamage()
	{
		// Does nothing while IsPlayDamageMotion is false. Landing, climbing and a hit clip already
		// under way all set it false, so repeated hits do not restart the clip.
		if(IsPlayDamageMotion == true){
			if (m_wp_type == eWPType.SWORD) {
				this.animation.CrossFade("DAMAGE00", DMG_ANM_CF_TIME);
				
			} else if (m_wp_type == eWPType.GUN) {
				float cross_fade_time = DMG_ANM_CF_TIME;
				// For left and right shots, the GUN hit clip starts at once with Play. The root is
				// then moved horizontally onto the Bip01 bone's world position at its current
				// height. The position before the move is saved in m_tmp so UpdateDamage or
				// StartQteIfTheDamageMotion can put it back.
				if( IsNeedPosSet() ){
					animation.Play("DAMAGE00_GN");
					foreach( Transform ba_trans in this.GetComponentsInChildren< Transform >() )
					{
						const string BASE_FINGER_NAME = "Bip01";
						string name = ba_trans.name;
						if( name == BASE_FINGER_NAME ){
							m_tmp = transform.position;
							Vector3 vec = ba_trans.position;
							vec.y = m_tmp.y;
							transform.position = vec;
						}
					}
				}else{
					this.animation.CrossFade("DAMAGE00_GN", cross_fade_time );
				}
				
			} else if (m_wp_type == eWPType.SD_SHIELD) {
				this.animation.CrossFade("DAMAGE00_SD", DMG_ANM_CF_TIME );
				
			}else {
				this.animation.CrossFade("DAMAGE00", DMG_ANM_CF_TIME);
				
			}
			IsPlayDamageMotion = false;
		}
	}

	// =========================================.
	public override bool UpdateDamage()
	{
		// Returns true on the update where the weapon's hit clip is found not playing. It stops
		// the clamped clip so layer 2 no longer holds its last frame, restores the saved position
		// after a left or right shot, and re-arms IsPlayDamageMotion for the next hit.
		bool result = false;
		string type_name = "DAMAGE00";
		if (m_wp_type == eWPType.SWORD)
		{
			type_name = "DAMAGE00";
		}
		else if (m_wp_type == eWPType.GUN)
		{
			type_name = "DAMAGE00_GN";
		}
		else if (m_wp_type == eWPType.SD_SHIELD)
		{
			type_name = "DAMAGE00_SD";
		}
		else
		{
			type_name = "DAMAGE00";
		}
		if (is_animation_playing(type_name) == false)
		{
			this.animation.Stop(type_name);
			result = true;
			if( IsNeedPosSet()){
				this.transform.position = m_tmp;
			}
			IsPlayDamageMotion = true;
		}
		return result;
	}
	public override void StartQteIfTheDamageMotion()
	{
		// Cuts the hit clip short without waiting for it to end. It restores the position and
		// re-arms the flag as UpdateDamage does, and also sets the status to IDLE.
		m_status = eStatus.IDLE;
		string type_name = "DAMAGE00";
		if (m_wp_type == eWPType.SWORD)
		{
			type_name = "DAMAGE00";
		}
		else if (m_wp_type == eWPType.GUN)
		{
			type_name = "DAMAGE00_GN";
		}
		else if (m_wp_type == eWPType.SD_SHIELD)
		{
			type_name = "DAMAGE00_SD";
		}
		else
		{
			type_name = "DAMAGE00";
		}
		animation.Stop(type_name);
		if( IsNeedPosSet() ){
			transform.position = m_tmp;
		}
		IsPlayDamageMotion = true;
	}
	//===================================.
	//[爆散処理関数]
	public override void InitDown()
	{
		// Plays the break sound and shows and starts the broken copy. It then stops every clip on
		// the skeleton's own Animation, while the copy's separate Animation keeps running.
		m_sound_manager.PlaySe( SoundManager.eSound.SKELETON_BROKEN );
		this.start_broken();
		this.animation.Stop();
	}

	public override bool UpdateDown()
	{
		// Reports the death sequence as finished once the broken copy's animation stops, or at
		// once when no copy was created.
		bool result = false;

		bool is_playing = false;
		if( m_broken_instance != null ){
			is_playing = m_broken_instance.animation.isPlaying;
		}
		if( is_playing == false ){
			result = true;
		}

		return result;
	}
	
	// ===============.
	//idleの処理.
	public override void Stop()
	{
		// THROW and DANCE fall back to the sword idle BASE. Unlike PlayAnimBase, this also sets
		// Status to IDLE.
		if (m_wp_type == eWPType.SWORD)
		{
			this.animation.CrossFade("BASE");
		}
		else if (m_wp_type == eWPType.GUN)
		{
			this.animation.CrossFade("BASE_GN");
		}
		else if (m_wp_type == eWPType.SD_SHIELD)
		{
			this.animation.CrossFade("BASE_SD");
		}
		else
		{
			this.animation.CrossFade("BASE");
		}
		Status = eStatus.IDLE;
	}
	// ====================.
	public override void PlayAnimQTEAttack()
	{
		PlayAtk00();
	}

	// ====================.	
	private void PlayAtk00()
	{
		// GUN only logs an error, and THROW or DANCE play nothing. Only SWORD and SD_SHIELD get a
		// clip here.
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.CrossFade("QTE_ATK00");
			
		} else if(m_wp_type == eWPType.GUN ){
			CustomDebug.Log( "[E]PlayAtk00():No Anim Gun ATK00" );

		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.CrossFade("QTE_ATK00_SD");

		}
	}
	
	// ====================.

	private bool IsPlayAtk00()
	{
		// GUN answers false at once. THROW and DANCE fall back to checking QTE_ATK00.
		string animName = "QTE_ATK00";
		if( m_wp_type == eWPType.SWORD )
		{
			animName = "QTE_ATK00";
		} else if(m_wp_type == eWPType.GUN ){

			return false;
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			animName = "QTE_ATK00_SD";
			
		}
		return is_animation_playing(animName);
	}

	// ====================.
	
	private void PlayAtk01()
	{
		// Same weapon split as PlayAtk00, for the second QTE attack clip.
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.CrossFade("QTE_ATK01");
			
		} else if(m_wp_type == eWPType.GUN ){
			CustomDebug.Log( "[E]PlayAtk01():No Anim Gun ATK01" );
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.CrossFade("QTE_ATK01_SD");
			
		}
	}
	
	// ====================.
	
	private bool IsPlayAtk01()
	{
		// Same fallbacks as IsPlayAtk00, for the second QTE attack clip.
		string animName = "QTE_ATK01";
		if( m_wp_type == eWPType.SWORD )
		{
			animName = "QTE_ATK01";
		} else if(m_wp_type == eWPType.GUN ){
			
			return false;
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			animName = "QTE_ATK01_SD";
			
		}
		return is_animation_playing(animName);
	}
	
	// ====================.
	
	private void PlayAtk02()
	{
		// Same weapon split as PlayAtk00, for the third QTE attack clip.
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.CrossFade("QTE_ATK02");
			
		} else if(m_wp_type == eWPType.GUN ){
			CustomDebug.Log( "[E]PlayAtk02():No Anim Gun ATK02" );
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.CrossFade("QTE_ATK02_SD");
			
		}
	}
	
	// ====================.
	
	private bool IsPlayAtk02()
	{
		string animName = "QTE_ATK02";
		if( m_wp_type == eWPType.SWORD )
		{
			animName = "QTE_ATK02";
		} else if(m_wp_type == eWPType.GUN ){
			
			return false;
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			animName = "QTE_ATK02_SD";
			
		}
		return is_animation_playing(animName);
	}

	// ====================.
	
	private void PlayAnimWalk()
	{
		// THROW and DANCE start no clip here.
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.CrossFade("WALK");
			
		} else if(m_wp_type == eWPType.GUN ){
			this.animation.CrossFade("WALK_GN");
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.CrossFade("WALK_SD");
			
		}
	}
	
	// ====================.
	private void PlayAnimBase()
	{
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.CrossFade("BASE");
			
		} else if(m_wp_type == eWPType.GUN ){
			this.animation.CrossFade("BASE_GN");
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.CrossFade("BASE_SD");
			
		}
	}
	
	// ====================.
	
	private void PlayAnimLanding()
	{
		// Play instead of CrossFade starts the landing clip at once, replacing the current clip on
		// its layer.
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.Play("LAND_SWORD");
			
		} else if(m_wp_type == eWPType.GUN ){
			this.animation.Play("LAND_GUN");
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.Play("LAND_SWORD_SD");
			
		}
	}

	// ====================.

	private bool IsPlayAnimLanding()
	{
		// THROW and DANCE fall back to checking LAND_GUN.
		string animName = "LAND_GUN";
		if( m_wp_type == eWPType.SWORD )
		{
			animName = "LAND_SWORD";
			
		} else if(m_wp_type == eWPType.GUN ){
			animName = "LAND_GUN";
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			animName = "LAND_SWORD_SD";
			
		}
		return is_animation_playing(animName);
	}

	// ====================.

	private void PlayAnimRun()
	{
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.CrossFade("SKE_RUN");
			
		} else if(m_wp_type == eWPType.GUN ){
			CustomDebug.Log( "[E]PlayAnimRun():No Anim Gun RUN" );
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			this.animation.CrossFade("SWORD_RUN");
			
		}
	}

	// ====================.
	
	private bool IsPlayAnimRun()
	{
		string animName = "SKE_RUN";
		
		if( m_wp_type == eWPType.SWORD )
		{
			animName = "SKE_RUN";
			
		} else if(m_wp_type == eWPType.GUN ){
			
			return false;
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			animName = "SWORD_RUN";
		}
		
		return is_animation_playing(animName);
	}

	// ====================.

	private void PlayAnimClim()
	{
		// SD_SHIELD only logs. IsPlayAnimClim returns false for it, so the climb act ends on its
		// first update.
		if( m_wp_type == eWPType.SWORD )
		{
			this.animation.Play("CLIM_SWORD");
			
		} else if(m_wp_type == eWPType.GUN ){
			this.animation.Play("CLIM_GUN");
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			CustomDebug.Log( "[E]PlayAnimClim():No Anim Sword Clim" );
			
		}
	}

	// ====================.

	private bool IsPlayAnimClim()
	{
		string animName = "CLIM_SWORD";
		if( m_wp_type == eWPType.SWORD )
		{
			animName = "CLIM_SWORD";
			
		} else if(m_wp_type == eWPType.GUN ){
			animName = "CLIM_GUN";
			
		} else if (m_wp_type == eWPType.SD_SHIELD ) 
		{
			return false;
			
		}
		return is_animation_playing(animName);
	}
	// ===================================.
	public override void QteMotionSet()
	{
		// Blends into whichever QTE clip GetQTEAnimName picks for the weapon.
		string qte_anim_name = GetQTEAnimName();
		this.animation.CrossFade( qte_anim_name );
	}

#region utility
	// ===================================.
	// [爆散用表示物準備]
	private void init_broken_instance()
	{
		// Without a prefab no copy exists, and the broken renderer arrays stay null, which
		// OverSetVisible checks for.
		if( m_broken_prefab == null ){
			return;
		}
		// The copy is spawned once, at the skeleton's position and rotation. Later calls reuse it.
		if( m_broken_instance == null ){
			m_broken_instance = GameObject.Instantiate( m_broken_prefab, transform.position, transform.rotation ) as GameObject;
			if( m_broken_instance == null ){
				m_broken_skin_mesh_renderer = null;
				m_broken_mesh_renderer = null;
				return;
			}
		}
		// Setting a Unity parent keeps the world scale by changing the local scale. The prefab's
		// local scale is saved here and put back after parenting, so the copy follows the bone's
		// scale.
		Vector3 ori_scale = m_broken_instance.transform.localScale;
		
		//名前がBip01のものに教師生成物をつける.
		//このスクリプトが付いているゲームオブジェクトの子供を取ってくる.
		Transform[] trans_array = GetComponentsInChildren< Transform >();
		Transform base_trans = null;
		
		//調べる.
		foreach( Transform trans in trans_array )
		{
			// Takes the first Bip01 found, and uses the skeleton's own transform when there is
			// none.
			if( trans.name == "Bip01" )
			{
				base_trans = trans;
				break;
			}
		}
		if( base_trans == null ){
			base_trans = transform;
		}
		//親子付け&位置調整.
		m_broken_instance.transform.parent = base_trans;

		m_broken_instance.transform.localScale = ori_scale;

		// The copy starts stopped with every renderer off. m_b_broken false then makes
		// OverSetVisible keep it hidden.
		m_broken_instance.animation.Stop();
		m_broken_skin_mesh_renderer = m_broken_instance.GetComponentsInChildren< SkinnedMeshRenderer >();
		m_broken_mesh_renderer = m_broken_instance.GetComponentsInChildren< MeshRenderer >();

		foreach( SkinnedMeshRenderer ren in m_broken_skin_mesh_renderer ){
			ren.enabled = false;
		}

		foreach( MeshRenderer ren in m_broken_mesh_renderer ){
			ren.enabled = false;
		}
		m_b_broken = false;
	}
	private void start_broken()
	{
		// Runs once per death, since later calls return while m_b_broken stays true. It needs the
		// copy made by init_broken_instance, because it calls the copy's Animation without a null
		// check.
		if( m_b_broken ){
			return;
		}
		this.set_broken( true );
		//アニメーションの頭から再生.
		m_broken_instance.animation.Rewind();
		m_broken_instance.animation.Play();
	}
	private void set_broken( bool i_b_broken )
	{
		// Reapplies visibility only when the flag changes. It keeps the current m_b_visible choice
		// while swapping which renderer set is shown.
		if( m_b_broken == i_b_broken ){
			return;
		}
		m_b_broken = i_b_broken;
		OverSetVisible( m_b_visible );
	}
	public override void OverSetVisible(bool i_b_visible)
	{
		m_b_visible = i_b_visible;
		// After Start, the skeleton's arrays also hold the broken pieces. So, when visible, the
		// set that should show is enabled last: broken shows only the copy, and intact shows
		// everything except the copy. When hidden, turning off the skeleton's arrays alone also
		// covers the broken pieces.
		if( i_b_visible )
		{
			if( m_b_broken )
			{
				if( m_all_skin_mesh_renderer != null ){
					foreach( SkinnedMeshRenderer ren in m_all_skin_mesh_renderer ){
						ren.enabled = false;
					}
				}
				if( m_all_mesh_renderer != null ){
					foreach( MeshRenderer ren in m_all_mesh_renderer ){
						ren.enabled = false;
					}
				}
				if( m_broken_skin_mesh_renderer != null ){
					foreach( SkinnedMeshRenderer ren in m_broken_skin_mesh_renderer ){
						ren.enabled = i_b_visible;
					}
				}
				if( m_broken_mesh_renderer != null ){
					foreach( MeshRenderer ren in m_broken_mesh_renderer ){
						ren.enabled = i_b_visible;
					}
				}
			}
			else
			{
				if( m_all_skin_mesh_renderer != null ){
					foreach( SkinnedMeshRenderer ren in m_all_skin_mesh_renderer ){
						ren.enabled = i_b_visible;
					}
				}
				if( m_all_mesh_renderer != null ){
					foreach( MeshRenderer ren in m_all_mesh_renderer ){
						ren.enabled = i_b_visible;
					}
				}
				if( m_broken_skin_mesh_renderer != null ){
					foreach( SkinnedMeshRenderer ren in m_broken_skin_mesh_renderer ){
						ren.enabled = false;
					}
				}
				if( m_broken_mesh_renderer != null ){
					foreach( MeshRenderer ren in m_broken_mesh_renderer ){
						ren.enabled = false;
					}
				}
			}

		}else
		{
			if( m_all_skin_mesh_renderer != null ){
				foreach( SkinnedMeshRenderer ren in m_all_skin_mesh_renderer ){
					ren.enabled = i_b_visible;
				}
			}
			if( m_all_mesh_renderer != null ){
				foreach( MeshRenderer ren in m_all_mesh_renderer ){
					ren.enabled = i_b_visible;
				}
			}
		}
	}
	
	public override void ReActive()
	{
		//ENEMYの再配置で呼ばれる事.
		//outの設定.
		m_hp = m_ori_hp;
		m_start_act_time = m_ori_st_act_time;
		//各々の値の初期化.
		transform.position = m_ori_transe;
		m_b_act = true;	
		m_status = eStatus.IDLE;
		m_cr_act_index = 0;
		m_b_pause = false;
		m_step = 0;
		m_timer = 0.0f;
		m_tmp = Vector3.zero;
		m_qte_state = eQTEState.START;
		m_b_init_act = false;
		m_is_qte = false;
		m_b_init_enemy = false;
		m_disable_damage = false;
		m_is_play_damage_mot = true;
		//アクションリストの初期化.
		foreach( Enemy.cAction act in m_act )
		{
			// Each action's timing goes back to its stored origin time.
			act.SetOriginTime();
		}
		// Hides the broken copy and shows the intact model again, keeping the current visibility.
		set_broken( false );
		DisableCollider( ColliderType.All, false );
	}
	private void UpdateThrowBottle()
	{
		// Spawns one bottle per throw act. The start rotation is zero degrees about the vertical
		// axis, the throw rotation is -20 degrees about Z, and the damage is 10.
		if( !m_b_throw ){
			Quaternion start_rot = Quaternion.AngleAxis( 0.0f, new Vector3( 0.0f, 1.0f, 0.0f ) );
			Quaternion throw_rot = Quaternion.AngleAxis( -20, new Vector3( 0.0f, 0.0f, 1.0f ) );
			ReqThrowBottle( "ske_throw/Bip01/Bip01_Pelvis/Bip01_Spine/Chest/Bip01_Neck/Bip01_R_Clavicle/R_Shoulder", start_rot, throw_rot, 10.0f );
			m_b_throw = true;
		}
	}
	private void ReqThrowBottle( string i_obj_path, Quaternion i_start_rot, Quaternion i_throw_rot, float i_damage )
	{
		// Requires a scene object named BottleThrowGenerator and a bone named Bip01 R Finger0
		// under this skeleton. The bottle spawns at that bone's world position, using the bone's
		// local scale.
		ProjectileGenerator generator = GameObject.Find( "BottleThrowGenerator" ).GetComponent< ProjectileGenerator >();
		
		Transform start_trans = null;
		foreach( Transform trans in GetComponentsInChildren< Transform >() )
		{
			string name = trans.name;
			if( name == "Bip01 R Finger0" ){
				start_trans = trans;
				break;
			}
		}
		GameObject obj = generator.Generate( start_trans.position , i_start_rot, start_trans.localScale );
		ProjectileParabola proj = obj.GetComponent< ProjectileParabola >();
		// The bottle is aimed at the camera with height 4 and speed 0.1. The float damage goes to
		// PlayerDamage and is truncated to int for AttackPower, so 10.0 gives 10.
		proj.SetTargetToCamera();
		proj.Height = 4.0f;
		proj.Speed = 0.1f;
		proj.DeltaRot = i_throw_rot;
		proj.PlayerDamage = i_damage;
		proj.AttackPower = (int)i_damage;
		proj.Throw();			
	}
	// QTE攻撃のアニメ名を取る.
	public override string GetQTEAnimName()
	{
		// SD_SHIELD uses its own QTE clip, and every other type uses the sword clip name.
		string anim_name = "QTE_ATK00";
		if( m_wp_type == eWPType.SD_SHIELD ){
			anim_name = "QTE_ATK00_SD";
		}
		return anim_name;
	}
	public override float GetQTEAnimStopFram()
	{
		// Every weapon type uses the same stop frame.
		return 12.0f;
	}
	// 逃走時のアニメ名を取る.
	public override string GetLeaveAnimName()
	{
		// SD_SHIELD runs away with SWORD_RUN, and every other type uses SKE_RUN.
		string anim_name = "SKE_RUN";
		if( m_wp_type == eWPType.SD_SHIELD ){
			anim_name = "SWORD_RUN";
		}
		return anim_name;
	}
	private void ReqGunFireEffectSkelton()
	{
		// Passes the name muzzle to the base class's gun fire effect request.
		ReqGunFireEffect( "muzzle" );
	}
	private bool IsNeedPosSet()
	{
		// y座標がおかしくなりやすいアニメ.
		bool ret = false;
		// InitDamage, UpdateDamage and StartQteIfTheDamageMotion each read CurrentType when they
		// are called. The position save and restore pair up only if the act type has not changed
		// in between.
		if( CurrentType == eActType.L_SHOOT ||
		    CurrentType == eActType.R_SHOOT )
		{
			ret = true;
		}
		return ret;
	}

#endregion		// utility.
}
