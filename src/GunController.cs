/*
 * Turns a fire request into a cursor-aimed shot. Use checks the enable flags, the magazine and the
 * gun's fire interval, fires the current gun, then aims from the camera through the mouse
 * position. CheckHit capsule-casts along that direction, keeps the hits CheckHitCore recognises by
 * tag, sorts them nearest first and trims them by gun type. Use then sends damage to each kept hit
 * according to its tag and plays a hit or miss particle taken from the per-gun EffectTypeData.
 * Enable flags, set one by one or through the SetRestrictAction bitmask, gate the actions, and a
 * short timer counted down in Update marks when bombs are invalid.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunController : MonoBehaviour {
	/////////////////////////////////////////////
	// constants
	/////////////////////////////////////////////
	private const float		s_2d_screen_width = 854f;
	private const float		s_2d_screen_height = 480f;
	/// <summary>
	/// Seconds that IsInvalidBombTime reports true after SetInvalidBombTime; Update subtracts
	/// Time.deltaTime until it reaches 0.
	/// </summary>
	private const float		INVALID_BOMB_TIME = 0.3f;


	/////////////////////////////////////////////
	// public
	/////////////////////////////////////////////
	public float					m_effect_distance = 0.2f;
	public EffectTypeData			m_effect_handgun	= null;
	public EffectTypeData			m_effect_assaultrifle = null;
	public EffectTypeData			m_effect_shotgun = null;
	public EffectTypeData			m_effect_piyo = null;
	public EffectTypeData			m_effect_sb_handgun = null;
	public EffectTypeData			m_effect_sb_assaultgun = null;
	public EffectTypeData			m_effect_sb_shotgun = null;
	
	/// <summary>
	/// Bit flags for SetRestrictAction; each set bit leaves the matching action enabled, so a mask
	/// lists what stays allowed.
	/// </summary>
	public enum eRestrictAction {
		None	= 0x00,
		Shot	= 0x01,
		Reload	= 0x02,
		Change	= 0x04,
		Bomb	= 0x08,
		BombHelp= 0x10,
		BombBarrel= 0x20,
		/// <summary>
		/// All covers only Shot, Reload, Change and Bomb, so SetRestrictAction(All) turns BombHelp
		/// and BombBarrel off.
		/// </summary>
		All     = Shot | Reload | Change | Bomb
	};

	/////////////////////////////////////////////
	// private
	/////////////////////////////////////////////
	private bool					m_enable_gun_control = false;
	private bool					m_enable_shot = true;
	private bool					m_enable_reload = true;
	private bool					m_enable_change = true;
	private bool					m_enable_bomb = true;
	private bool					m_enable_bomb_help = true;
	private bool					m_enable_bomb_barrel = true;

	private Vector3					m_mouse_pos;
	private Vector3					m_dir;
	/// <summary>
	/// Time.realtimeSinceStartup of the last shot Use accepted; compared against Gun.Interval to
	/// space shots.
	/// </summary>
	private float					m_shot_time = 0;
	private Gun						m_use_gun;

	private Game2DController		m_2d_ctrl;
	private GunTargetController		m_gun_target_ctrl;
	/// <summary>
	/// While true, Use deals no damage to Enemy_Shield and Enemy_Damage parts of enemies that are
	/// not down, and those hits leave the effect choice unchanged.
	/// </summary>
	private bool					m_is_qte_started = false;

	/// <summary>
	/// Seconds left in the invalid-bomb window; 0 means the window is closed.
	/// </summary>
	private float					m_invalid_bomb_cnt = 0f;
	
	private PlayerController m_player_ctrl;
	private ScoreManager m_score_mng;

	//
	private ArtifactManager				m_artifact_mng;
	private SoundManager				m_snd_mgr;

	
	////////////////////////////////////////
	// public properties (set)
	////////////////////////////////////////
	public Gun										UseGun { get { return m_use_gun; } set { m_use_gun = value; } }
	public bool isQteStarted { get { return m_is_qte_started; } set { m_is_qte_started = value; } }
	
	/// <summary>
	/// Read-only here; only SetEnableGun changes the flag, and Use refuses to shoot while it is
	/// false.
	/// </summary>
	public bool										IsEnableGun { get { return m_enable_gun_control; } }
	public bool										IsEnableShot { get { return m_enable_shot; } set { m_enable_shot = value; } }
	public bool										IsEnableReload { get { return m_enable_reload; } set { m_enable_reload = value; } }
	public bool										IsEnableChange { get { return m_enable_change; } set { m_enable_change = value; } }
	public bool										IsEnableBomb { get { return m_enable_bomb; } set { m_enable_bomb = value; } }
	public bool										IsEnableBombHelp { get { return m_enable_bomb_help; } set { m_enable_bomb_help = value; } }
	public bool										IsEnableBombBarrel { get { return m_enable_bomb_barrel; } set { m_enable_bomb_barrel = value; } }


	/// <summary>
	/// Looks up the GameSystem, GunTarget and Player objects by name, so those objects must exist
	/// in the scene when this component wakes.
	/// </summary>
	void		Awake () {
		m_2d_ctrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();	
		m_gun_target_ctrl = GameObject.Find("GunTarget").GetComponent<GunTargetController>();
		m_player_ctrl = GameObject.Find( "Player" ).GetComponent<PlayerController>();

		// When no Effect_GunHit_Snow object exists under Effect, loads that prefab, hands its
		// ParticleSystem to all three SB effect sets and parents it under Effect, so the three SB
		// guns share one particle system; if the object already exists, their inspector particles
		// are kept.
		if(GameObject.Find( "Effect/Effect_GunHit_Snow") == null){
			GameObject effect = GameObject.Find( "Effect" );
			Object prefFile = Resources.Load( "Common/Effect/Particle/Gun_Hit/Layout/Effect_GunHit_Snow" );
			GameObject g = GameObject.Instantiate( prefFile ) as GameObject;
			ParticleSystem particleSystem = g.GetComponent( "ParticleSystem" ) as ParticleSystem;
			m_effect_sb_handgun.m_particle = particleSystem;
			m_effect_sb_assaultgun.m_particle = particleSystem;
			m_effect_sb_shotgun.m_particle = particleSystem;
			g.transform.parent = effect.transform;
		}

	}
	
	
	void	Start() 
	{
		m_score_mng = ScoreManager.GetInstance();

		m_artifact_mng = ArtifactManager.GetInstance();
		m_snd_mgr = SoundManager.GetInstance();

	}

	/// <summary>
	/// Counts the invalid-bomb window down by frame time and clamps it at 0; with 0.3 s at 60
	/// frames per second it closes after about 18 frames.
	/// </summary>
	void Update(){
		if( m_invalid_bomb_cnt > 0 ){
			this.m_invalid_bomb_cnt -= Time.deltaTime;
			if( m_invalid_bomb_cnt < 0 )m_invalid_bomb_cnt = 0;
		}
	}
	
	/// <summary>
	/// Returns true only when a shot is taken: gun control and shooting are enabled, the magazine
	/// holds at least one round, and more than Gun.Interval real seconds have passed since the last
	/// accepted shot. UseGun must be set before the first call.
	/// </summary>
	public bool Use()
	{
		if( !this.IsEnableGun ){
			return false;
		}

		if( !IsEnableShot ){
			return false;
		}


		Gun gun = this.UseGun;

		if(gun.NowLoadedNum <= 0){
			return false;
		}

		float time = Time.realtimeSinceStartup;
		// Uses unscaled real time, so Time.timeScale does not change the interval. With Interval
		// 0.2 and the last shot at 10.0, a call at 10.15 returns false and one at 10.25 fires.
		if(time - m_shot_time > gun.Interval){
			// The hit test and damage below run whichever way Fire returns.
			if(!gun.Fire()){
				//現在装填数が０なら各リロード表示を開始
				if(gun.RemainedNum > 0 || gun.Inexhaustive){
					Disp2D_Reload(true);
				}else{
					Disp2D_Change(true);
				}
				//チュートリアル発動
				if ( !m_score_mng.IsEndTutorialAdvance() ) {
					m_player_ctrl.RequestTutorialReload();
				}			
			}


			// Places this object at the cursor's screen point at depth 0 from the camera and takes
			// the camera ray direction through it; CheckHit casts from here along m_dir, and
			// PlayParticle places effects along the same line.
			m_mouse_pos.Set(Input.mousePosition.x, Input.mousePosition.y, 0);
			transform.position = Camera.mainCamera.ScreenToWorldPoint(m_mouse_pos);
			m_mouse_pos.z = 1;
			m_dir = Camera.mainCamera.ScreenPointToRay(m_mouse_pos).direction;
			
			List<HitResult> results = CheckHit(gun);
			if(results == null || results.Count == 0){
				PlayParticleMiss(gun);
			}else{
				// 0 plays nothing, 1 plays the miss particle after a wall hit, 2 plays the hit
				// particle; a wall only raises 0 to 1, so it never downgrades a hit.
				int effect_type = 0;
				foreach(HitResult result in results){
					GameObject own = result.own;
					float i_atk_buf = m_artifact_mng.GetArtifactEffect(ArtifactManager.eArtifact.AUBE).rate;
					Enemy enemy = result.GetParentEnemy();

					int damage = DamageCalc.PlayerToEnemyGun( gun , i_atk_buf );
					
					// A live enemy's shield marks a hit, plays a repel sound for skeletons, and
					// breaks out of the loop, so hits farther along the sorted list (only shotguns
					// keep more than one) get no damage.
					if(own.tag.Equals("Enemy_Shield") && enemy.m_status != Enemy.eStatus.DOWN ){
						if(isQteStarted == false){
							effect_type = 2;

							if( enemy.EnemyType == Enemy.eEnemyType.SKELETON ){
								m_snd_mgr.PlaySe( SoundManager.eSound.SHIELD_REPEL );
							}
							break;
						}
					}else if(own.tag.Equals("Enemy_Damage") && enemy.m_status != Enemy.eStatus.DOWN ){
						if(isQteStarted == false){
							effect_type = 2;
							
							// An enemy with DisableDamage still counts as a hit for the effect but
							// takes no damage, and the loop stops here.
							if(enemy.DisableDamage) break;

						    // Adds up to a 5% random bonus, truncated: base 100 with Random.value
						    // 0.6 gives 100 + (int)3.0 = 103.
						    damage += (int)(damage * 0.05f * Random.value );
							enemy.SendMessage("Damage" , damage);

							//ボスの場合特殊処理
						    if ( enemy.EnemyType == Enemy.eEnemyType.BOSS && 0 <= damage )
						    {
						        Vector3 i_disp_pos = m_mouse_pos;
						        // Converts the cursor's pixel position to the 854-wide 2D layout
						        // centred on the screen; both axes use the width ratio and y is
						        // raised by 15. On a 1708x960 screen a cursor at (1281, 480) gives
						        // (213.5, 15).
						        i_disp_pos.x = (i_disp_pos.x - Screen.width * 0.5f) * (s_2d_screen_width / Screen.width);
						        i_disp_pos.y = (i_disp_pos.y - Screen.height * 0.5f) * (s_2d_screen_width / Screen.width) + 15;
						        m_2d_ctrl.PlayBossDamage( (uint)damage, i_disp_pos );
						    }
						}
					}else if(own.tag.Equals("Projectile")){
						if( own.GetComponent<ProjectileBase>().DisableBreak == false ){
							own.SendMessage("Damage" , damage);
						}
						effect_type = 2;
					}else if(own.tag.Equals("Wall")){
						if(effect_type == 0) effect_type = 1;
					}else if(own.tag.Equals("barrel")){
						// Barrels, treasure boxes and stones receive damage with the shot
						// direction but do not change effect_type, so a shot that hits only them
						// plays no particle.
						OsoDamageParameter osoDamageParameter = new OsoDamageParameter(damage ,m_dir);
						own.SendMessage("Damage" , osoDamageParameter);
					}else if(own.tag.Equals("treasurebox")){

						// Treasure boxes take damage only when the player controller allows
						// breaking them; otherwise the hit is ignored.
						if( m_player_ctrl.IsEnableBreakTreasure() == true ){
							OsoDamageParameter osoDamageParameter = new OsoDamageParameter(damage ,m_dir);
							own.SendMessage("Damage" , osoDamageParameter);
							//破壊対象発見
							m_player_ctrl.SetTutorialTresureDestroy();
						}
					}else if(own.tag.Equals("stone")){
						OsoDamageParameter osoDamageParameter2 = new OsoDamageParameter(damage ,m_dir);
						own.SendMessage("Damage" , osoDamageParameter2);
					}else{
						CustomDebug.Log("NOT FOUND TAG : " + own.tag);
					}
				}
		     	switch(effect_type)
				{
				case 1:
					PlayParticleMiss(gun);
					break;
				case 2:
					PlayParticleHit(gun);
					break;
				}
			}
			// Recorded only for shots that passed the interval check, so rejected calls do not
			// delay the next shot.
			m_shot_time = time;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns hits nearest first: every hit for shotgun types, only the nearest for the other
	/// listed guns, and an empty list for any other type. Because trimming follows sorting, a wall
	/// in front of an enemy leaves only the wall for a single-target gun.
	/// </summary>
	public List<HitResult> CheckHit(Gun i_gun)
	{
		List<HitResult> hit_list = new List<HitResult>();
		HitResult temp_hit;
		// Sweeps a capsule of radius Gun.m_width, whose axis runs one unit along m_dir from this
		// object, for 30 units along m_dir.
		RaycastHit[] hits = Physics.CapsuleCastAll(this.transform.position, this.transform.position + m_dir, i_gun.m_width, m_dir, 30f);
		foreach (RaycastHit hit in hits)
		{
			temp_hit = CheckHitCore(hit);
			if (temp_hit.IsValid())
			{
				hit_list.Add(temp_hit);
			}
		}

		// Needed before the trim: with zero hits, RemoveRange(1, -1) would throw.
		if (hit_list.Count == 0)
		{
			return hit_list;
		}

		hit_list.Sort(SortHitResult_Dist);

		switch (i_gun.GunType)
		{
			case Gun.Type.ShotGun:
			case Gun.Type.SBShotGun:
				break;
			case Gun.Type.HandGun:
			case Gun.Type.AssaultRifle:
			case Gun.Type.PiyoGun:
			case Gun.Type.SBHandGun:
			case Gun.Type.SBAssaultGun:
				hit_list.RemoveRange(1, hit_list.Count - 1);
				break;
			default :
				hit_list.RemoveRange(0, hit_list.Count);
				break;
		}

		return hit_list;
	}

	/// <summary>
	/// Recognises a hit by its collider's tag. Enemy parts also get the enclosing object tagged
	/// Enemy as parent, other known tags get no parent, and any other tag returns own = null, which
	/// IsValid rejects.
	/// </summary>
	public HitResult CheckHitCore(RaycastHit i_hit)
	{
		HitResult result;
		switch (i_hit.collider.gameObject.tag)
		{
			case "Enemy_Damage":
			case "Enemy_Shield":
				result.dist = i_hit.distance;
				result.own = i_hit.collider.gameObject;
				result.parent = result.own;
				//親が見つかるまで登る
				while (result.parent.tag != "Enemy")
				{
					// Climbs the transform hierarchy one level per pass until it reaches an object
					// tagged Enemy.
					result.parent = result.parent.transform.parent.gameObject;
					if (result.parent == null)
					{
						break;
					}
				}
				return result;
			case "Projectile":
			case "Wall":
			case "barrel":
			case "treasurebox":
            case "stone":
				result.dist = i_hit.distance;
				result.own = i_hit.collider.gameObject;
				result.parent = null;
				return result;
			default:
				result.dist = 0;
				result.own = null;
				result.parent = null;
				return result;
		}
	}

	/// <summary>
	/// Ascending distance, so List.Sort puts the nearest hit first.
	/// </summary>
	private int SortHitResult_Dist(HitResult i_l, HitResult i_r)
	{
		if (i_l.dist < i_r.dist)
		{
			return -1;
		}
		else if (i_l.dist > i_r.dist)
		{
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Logs and returns when the particle is null; otherwise sets size and colour, parents the
	/// system to the main camera and plays it m_effect_distance units along the aim ray from this
	/// object.
	/// </summary>
	private void PlayParticle(ParticleSystem i_particle, Color i_color, float i_start_size)
	{
		if (i_particle == null)
		{
			CustomDebug.Log("PlayPartice : particle = null.");
			return;
		}

		i_particle.startSize = i_start_size;
		i_particle.startColor = i_color;
		i_particle.transform.parent = Camera.mainCamera.transform;
		i_particle.transform.position = this.transform.position + m_dir * m_effect_distance;
		i_particle.Play();
	}

	/// <summary>
	/// Hand gun, assault rifle and shotgun take the small hit data when Gun.EffectType is 0 and the
	/// big one otherwise; the other listed types always use small. Unknown gun types return without
	/// playing anything.
	/// </summary>
	private void PlayParticleHit(Gun i_gun)
	{
		ParticleSystem particle = null;
		EffectData effect_data = null;

		switch (i_gun.m_gun_type)
		{
		case Gun.Type.HandGun:
			particle = m_effect_handgun.m_particle;

			if( i_gun.EffectType  == 0 ){
				effect_data = m_effect_handgun.m_hit_small;
			}else{
				effect_data = m_effect_handgun.m_hit_big;
			}
			break;
		case Gun.Type.AssaultRifle:
			particle = m_effect_assaultrifle.m_particle;
			
			if( i_gun.EffectType  == 0 ){
				effect_data = m_effect_assaultrifle.m_hit_small;
			}else{
				effect_data = m_effect_assaultrifle.m_hit_big;
			}
			break;
		case Gun.Type.ShotGun:
			particle = m_effect_shotgun.m_particle;

			if( i_gun.EffectType  == 0 ){
				effect_data = m_effect_shotgun.m_hit_small;
			}else{
				effect_data = m_effect_shotgun.m_hit_big;
			}
			break;
		case Gun.Type.PiyoGun:
			particle = m_effect_piyo.m_particle;
			effect_data = m_effect_piyo.m_hit_small;
			break;
		case Gun.Type.SBHandGun:
			particle = this.m_effect_sb_handgun.m_particle;
			effect_data = m_effect_sb_handgun.m_hit_small;
			break;
		case Gun.Type.SBAssaultGun:
			particle = this.m_effect_sb_assaultgun.m_particle;
			effect_data = m_effect_sb_assaultgun.m_hit_small;
			break;
		case Gun.Type.SBShotGun:
			particle = this.m_effect_sb_shotgun.m_particle;
			effect_data = m_effect_sb_shotgun.m_hit_small;
			break;
		default:
			return;
		}

		PlayParticle(particle, effect_data.color, effect_data.size);
	}

	/// <summary>
	/// Takes the miss data from the current gun's effect set; unknown gun types play nothing.
	/// </summary>
	private void PlayParticleMiss(Gun i_gun)
	{
		ParticleSystem particle = null;
		EffectData effect_data = null;

		switch (i_gun.m_gun_type)
		{
		case Gun.Type.HandGun:
			particle = m_effect_handgun.m_particle;
			effect_data = m_effect_handgun.m_miss;
			break;
		case Gun.Type.AssaultRifle:
			particle = m_effect_assaultrifle.m_particle;
			effect_data = m_effect_assaultrifle.m_miss;
			break;
		case Gun.Type.ShotGun:
			particle = m_effect_shotgun.m_particle;
			effect_data = m_effect_shotgun.m_miss;
			break;
		case Gun.Type.PiyoGun:
			particle = m_effect_piyo.m_particle;
			effect_data = m_effect_piyo.m_miss;
			break;
		case Gun.Type.SBHandGun:
			particle = this.m_effect_sb_handgun.m_particle;
			effect_data = this.m_effect_sb_handgun.m_miss;
			break;
		case Gun.Type.SBAssaultGun:
			particle = this.m_effect_sb_assaultgun.m_particle;
			effect_data = this.m_effect_sb_assaultgun.m_miss;
			break;
		case Gun.Type.SBShotGun:
			particle = this.m_effect_sb_shotgun.m_particle;
			effect_data = this.m_effect_sb_shotgun.m_miss;
			break;
		default:
			return;
		}
		
		PlayParticle(particle, effect_data.color, effect_data.size);
	}
		
	public Gun.Type GetGunType()
	{
		return UseGun.GunType;
	}

	public void SetUseGun(Gun i_gun)
	{
		UseGun = i_gun;
	}


	public void Disp2D_Reload(bool i_disp)
	{
		if (i_disp)
		{
			m_2d_ctrl.Play(Game2DController.eText.RELOAD);
		}
		else
		{
			m_2d_ctrl.Stop(Game2DController.eText.RELOAD);
		}
	}

	public void Disp2D_Change(bool i_disp)
	{
		if (i_disp)
		{
			m_2d_ctrl.Play(Game2DController.eText.CHANGE);
		}
		else
		{
			m_2d_ctrl.Stop(Game2DController.eText.CHANGE);
		}
	}

	/// <summary>
	/// Shows or hides the gun target with the flag. Enabling with an empty magazine shows the
	/// reload prompt when rounds remain or the gun is inexhaustive, else the change prompt;
	/// disabling hides both. UseGun must be set before enabling.
	/// </summary>
	public void SetEnableGun(bool i_enable)
	{
		m_enable_gun_control = i_enable;
		m_gun_target_ctrl.SetVisible( i_enable );
		if(i_enable){
			if(UseGun.NowLoadedNum <= 0){
				if(UseGun.RemainedNum > 0 || UseGun.Inexhaustive ){
					Disp2D_Reload(true);
				}else{
					Disp2D_Change(true);
				}
			}
		}else{
			Disp2D_Reload(false);
			Disp2D_Change(false);
		}
	}


	/// <summary>
	/// Each flag follows its own bit: Shot | Reload enables shooting and reloading and disables
	/// change, bomb, bomb help and bomb barrel; None disables all six.
	/// </summary>
	public void SetRestrictAction( eRestrictAction i_act ){
		IsEnableShot = (i_act & eRestrictAction.Shot) != 0;
		IsEnableReload = (i_act & eRestrictAction.Reload) != 0;
		IsEnableChange = (i_act & eRestrictAction.Change) != 0;
		IsEnableBomb = (i_act & eRestrictAction.Bomb) != 0;
		IsEnableBombHelp = (i_act & eRestrictAction.BombHelp) != 0;
		IsEnableBombBarrel = (i_act & eRestrictAction.BombBarrel) != 0;
	}

	public void ClearInvalidBombTime(){
		m_invalid_bomb_cnt = 0;
	}

	/// <summary>
	/// Opens a 0.3 second window during which IsInvalidBombTime returns true; ClearInvalidBombTime
	/// closes it at once.
	/// </summary>
	public void SetInvalidBombTime(){
		m_invalid_bomb_cnt = INVALID_BOMB_TIME;
	}

	public bool IsInvalidBombTime(){
		return m_invalid_bomb_cnt > 0;
	}

	[System.Serializable]
	public class EffectData
	{
		public float	size	= 0;
		public Color	color;
	}

	/// <summary>
	/// Per-gun effect set: one particle system plus size and colour for big hits, small hits and
	/// misses.
	/// </summary>
	[System.Serializable]
	public class EffectTypeData
	{
		public ParticleSystem	m_particle	= null;
		public EffectData		m_hit_big;
		public EffectData		m_hit_small;
		public EffectData		m_miss;
	}

	/// <summary>
	/// One collider hit; own is null when the tag is unrecognised, and parent is the enemy root for
	/// enemy parts and null for everything else.
	/// </summary>
	public struct	HitResult
	{
		public float		dist;
		public GameObject	own;
		public GameObject	parent;

		public bool IsValid()
		{
			return own != null;
		}

		public Enemy GetParentEnemy()
		{
			if (this.parent == null) return null;
			return this.parent.GetComponent<Enemy>();
		}
	}
}
