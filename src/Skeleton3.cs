/*
 * Runs a bottle-throwing skeleton enemy on top of the Enemy base by registering init and update
 * delegates per eActType in the base's handler arrays. Awake wires five acts, caches renderers,
 * can pull stats from EnemyDataManager using table 6 and an ID ending in "SKMRDF", and then calls
 * SetOriInfo. Start adds attack, run, damage and down clips under their enum names and disables
 * the component. During THROW, once the clip reaches frame 25, one projectile is spawned at the
 * "Bip01 L Finger0" bone and sent toward the camera, guarded by m_b_throw. ReActive resets fields
 * and colliders for reuse.
 */
using UnityEngine;

public class Skeleton3 : Enemy
{
	/// <summary>
	/// Cleared when a THROW act starts and set after the bottle is spawned, so the per-frame frame
	/// check produces only one throw per act.
	/// </summary>
	private bool			m_b_throw;

	/// <summary>
	/// Looked up by (int)eAnimType, so the order of paths must match that enum; unused slots point
	/// at the attack_00 clip.
	/// </summary>
	private string[]		ANIM_PATH3 = new string[]
	{
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_base",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_throw",
		"Common/Model/ske3/ske3_walk",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_run",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_damage",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_dawn",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
		"Common/Model/ske3/ske3_attack_00",
	};


	/* =================================================
					include methods
	==================================================*/
	/// <summary>
	/// Indicate the references in time of the movement to be used in generic Update, Fixed update and Inspector GUI.
	/// </summary>
	private void Awake()
	{
		// Start appends QTE_ATK00 and RUN to this list, so it must exist before Start runs.
		m_list_add_act_type = new System.Collections.Generic.List< Enemy.eActType >();
		this.m_char_ctrl = GetComponent< CharacterController >();

        // Sized by eActType.NUM. Only QTE_ATK00, BASE, THROW, WALK and RUN get handlers below;
        // every other slot stays null.
        m_init_action = new Enemy.InitializeAction[ (int)eActType.NUM ];
        m_update_action = new Enemy.UpDateAction[ (int)eActType.NUM ];

		m_init_action[ (int)eActType.QTE_ATK00 ] = new InitializeAction( this.InitActQTEAtk00 );
		m_update_action[ (int)eActType.QTE_ATK00 ] = new UpDateAction( this.UpdateActQTEAtk00 );

		m_init_action[ (int)eActType.BASE ] = new InitializeAction( this.InitActBase );
		m_update_action[ (int)eActType.BASE ] = new UpDateAction( this.UpdateActBase );

		m_init_action[ (int)eActType.THROW ] = new InitializeAction( this.InitActThrow );
		m_update_action[ (int)eActType.THROW ] = new UpDateAction( this.UpdateActThrow );

		m_init_action[ (int)eActType.WALK ] = new InitializeAction( this.InitActWalk );
		m_update_action[ (int)eActType.WALK ] = new UpDateAction( this.UpdateActWalk );
		m_init_action[ (int)eActType.RUN ] = new InitializeAction( this.InitActRun );
		m_update_action[ (int)eActType.RUN ] = new UpDateAction( this.UpdateActRun );

		// Stored for OverSetVisible; renderers created after Awake are not tracked.
		m_all_skin_mesh_renderer = GetComponentsInChildren< SkinnedMeshRenderer >();
		m_all_mesh_renderer = GetComponentsInChildren< MeshRenderer >();

        // Stats are fetched only when m_is_set_data_from_csv is true; a failed fetch is logged and
        // the existing field values stay in place.
        if( this.m_is_set_data_from_csv && !this.SetEnemyData() )
		{
			CustomDebug.Log( "[E] Skeleton3 SetEnemyData Failed" );
		}

		// Runs after any stat load, so the values it captures include the loaded ones; ReActive
		// restores from the m_ori_ fields.
		SetOriInfo();
	}

    

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Start ()
	{
		// Stops any playing clip before more are added and turns off Update calls for this
		// component.
		animation.Stop();
        this.enabled = false;

        // The base clip loading runs first, before the hand-added clips below.
        LoadUseAnim();
	
		// Only the QTE_ATK00, SKE_RUN, DAMAGE00 and DOWN00 slots are filled; a missing asset
		// leaves null and makes the matching AddClip throw.
		GameObject[] obj = new GameObject[ (int)eAnimType.NUM ];
		obj[ (int)eAnimType.QTE_ATK00 ] = Resources.Load( this.ANIM_PATH3[ (int)eAnimType.QTE_ATK00 ] ) as GameObject;
		obj[ (int)eAnimType.SKE_RUN ] = Resources.Load( this.ANIM_PATH3[ (int)eAnimType.SKE_RUN ] ) as GameObject;
		obj[ (int)eAnimType.DAMAGE00 ] = Resources.Load( this.ANIM_PATH3[ (int)eAnimType.DAMAGE00 ] ) as GameObject;
		obj[ (int)eAnimType.DOWN00 ] = Resources.Load( this.ANIM_PATH3[ (int)eAnimType.DOWN00 ] ) as GameObject;

        // Using the enum name as the clip name is what lets the string literals elsewhere find
        // these states.
        animation.AddClip( obj[ (int)eAnimType.QTE_ATK00 ].animation.clip, eAnimType.QTE_ATK00.ToString() );
		animation.AddClip( obj[ (int)eAnimType.SKE_RUN ].animation.clip, eAnimType.SKE_RUN.ToString() );
		animation.AddClip( obj[ (int)eAnimType.DAMAGE00 ].animation.clip, eAnimType.DAMAGE00.ToString() );
		animation.AddClip( obj[ (int)eAnimType.DOWN00 ].animation.clip, eAnimType.DOWN00.ToString() );


		// The attack and down clips hold their final pose, the run loops, and the damage clip
		// plays once and stops.
		animation[ eAnimType.QTE_ATK00.ToString() ].wrapMode = WrapMode.ClampForever;
		animation[ eAnimType.SKE_RUN.ToString() ].wrapMode = WrapMode.Loop;
		animation[ eAnimType.DAMAGE00.ToString() ].wrapMode = WrapMode.Once;
		animation[ eAnimType.DOWN00.ToString() ].wrapMode = WrapMode.ClampForever;

		// Putting DAMAGE00 on layer 2 lets it override lower-layer clips while it plays, since
		// Unity weights higher layers first.
		animation[ eAnimType.DAMAGE00.ToString() ].layer = 2;	// ダメージ表示レイヤーに移す



		// These two acts match the clips Start loaded itself; RUN is served by the SKE_RUN clip.
		m_list_add_act_type.Add( eActType.QTE_ATK00 );
		m_list_add_act_type.Add( eActType.RUN );

		EnemyType = eEnemyType.SKELETON;
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
    }

    /// \attention	SKE-Lv1.の出力テンプレートは特殊出力なので、ANIM_PATHβを設ける。
	protected override void LoadAnim( eAnimType i_anim_type )
	{
		// Loads the prefab at ANIM_PATH3[(int)type] and adds its default clip under the enum name;
		// reading .animation on a failed load throws.
		eAnimType anim_type = i_anim_type;
		
		GameObject obj = Resources.Load( ANIM_PATH3[ (int)anim_type ] ) as GameObject;
		animation.AddClip( obj.animation.clip, anim_type.ToString() );
	}

	protected override void LoadAnimByType( eActType i_type )
	{
		// Unlisted act types are ignored; RUN loads the SKE_RUN clip.
		switch( i_type )
		{
		case eActType.QTE_ATK00:	LoadAnim4QTEAtk00();		break;
		case eActType.BASE:			LoadAnim4Base();			break;
		case eActType.THROW:		LoadAnim4Throw();			break;
		case eActType.WALK:			LoadAnim4Walk();			break;
		case eActType.RUN:			LoadAnim4Run();				break;
		}
	}


	/// <summary>
	/// The clip must be added before its wrap mode is set, since the state is looked up by name.
	/// </summary>
	private void LoadAnim4QTEAtk00()
	{
		eAnimType anim_type = eAnimType.QTE_ATK00;
		LoadAnim( anim_type );
		animation[ anim_type.ToString() ].wrapMode = WrapMode.ClampForever;
	}

	private void LoadAnim4Base()
	{
		eAnimType anim_type = eAnimType.BASE;
		LoadAnim( anim_type );
		animation[ anim_type.ToString() ].wrapMode = WrapMode.Loop;		
	}

	private void LoadAnim4Throw()
	{
		eAnimType anim_type = eAnimType.THROW;
		LoadAnim( anim_type );
		animation[ anim_type.ToString() ].wrapMode = WrapMode.ClampForever;		
	}

	private void LoadAnim4Walk()
	{
		eAnimType anim_type = eAnimType.WALK;
		LoadAnim( anim_type );
		animation[ anim_type.ToString() ].wrapMode = WrapMode.Loop;		
	}

	private void LoadAnim4Run()
	{
		eAnimType anim_type = eAnimType.SKE_RUN;
		LoadAnim( anim_type );
		animation[ anim_type.ToString() ].wrapMode = WrapMode.Loop;		
	}

    
    
	/* =================================================
					private methods
	==================================================*/
    // 敵データをセット C#CSV用
	private bool SetEnemyData()
	{
        // Succeeds only if the overload finds and copies an entry.
        string enemy_id = this.CreateEnemyID();

		int tableID = this.GetEnemyTableID();

        if (!this.SetEnemyData(tableID, enemy_id))
		{
			return false;
		}
		return true;
	}

    private string CreateEnemyID()
    {
        // Example: StageLevel 2 gives "L3SK" plus "MR" plus "DF", which is "L3SKMRDF"; any level
        // other than 0, 1 or 2 leaves only "MRDF".
        string enemy_id = string.Empty;
		ScoreManager scoreManager = ScoreManager.GetInstance();
		// When no instance is registered, the manager is taken from "MainSystem" and initialized
		// before StageLevel is read.
		if (scoreManager == null)
		{
			scoreManager = GameObject.Find ("MainSystem").GetComponent ("ScoreManager") as ScoreManager;
			scoreManager.Initialize ();
		}
        if( scoreManager.StageLevel == 0 )
		{
			enemy_id += "L1SK";
		}
        else if ( scoreManager.StageLevel == 1 )
        {
            enemy_id += "L2SK";
        }
		else if ( scoreManager.StageLevel == 2 )
		{
			enemy_id += "L3SK";
		}

		//　SKMRなので、次文字は「MR」
		enemy_id += "MR";

		//　火力型なので、次文字は「DF」
		enemy_id += "DF";

        return enemy_id;
    }

	private int GetEnemyTableID()
	{
		// The initial -1 is replaced immediately, so table 6 is returned every time.
		int returnCode = -1;

        returnCode = 6;

		return returnCode;
	}

	private bool SetEnemyData( int i_table_id, string i_enemy_id )
	{
		// Falls back to the component on "MainSystem" and initializes it, then bails out if the
		// manager still reports not initialized.
		EnemyDataManager m_enemyData = EnemyDataManager.GetInstance();
		if (m_enemyData == null)
		{
			m_enemyData = GameObject.Find ("MainSystem").GetComponent ("EnemyDataManager") as EnemyDataManager;
			m_enemyData.Initialize ();
		}
		if (!m_enemyData.IsInitialize)
		{
			CustomDebug.Log ("[E] SetEnemyData EnemyDataManager is not initialize");
			return false;
		}

		EnemyDataBase enemy = null;

		// An entry that is not EnemyDataSkmr becomes null through the as-cast and fails like a
		// missing one.
		enemy = m_enemyData.GetEnemyListEntity( i_table_id, i_enemy_id ) as EnemyDataSkmr;
		
		if (enemy == null)
		{
			CustomDebug.Log ("[E] SetEnemyData GetEnemyListEntity is failed");
			return false;
		}

        // Six stat fields are taken from the entry; nothing else on the enemy is changed.
        m_hp = enemy.m_hp;
        m_score = enemy.m_score;
        m_money = enemy.m_game_money;
        m_guild_point = enemy.m_guild_point;
        m_exp = enemy.m_exp;
		m_atk = enemy.m_attack;

        return true;
	}

    
	private void InitActQTEAtk00()
	{
		PlayAtk00();
	}
	
	/// <summary>
	/// Moves to the next act when QTE_ATK00 stops being reported as playing.
	/// </summary>
	private void UpdateActQTEAtk00()
	{
		if (!IsPlayAtk00())
		{
            StartNextAct(true);
			return;
		}
	}

	private void InitActBase()
	{
		PlayAnimBase();
	}
	
	private void UpdateActBase()
	{
        // Stays in BASE until the base class reports IsActEnd.
        if (this.IsActEnd)
		{
			StartNextAct(true);
			return;
		}
	}
	
	private void InitActThrow()
	{
		// A THROW clip that is already playing keeps its position; only a stopped clip is rewound
		// to the start.
		if( !is_animation_playing( "THROW" ) )
		{
			animation.Rewind( "THROW" );
		}
		animation.CrossFade( "THROW" );

		// Allows one new throw for this act and starts the wait advanced in UpdateActThrow.
		m_b_throw = false;
		StartWaitByPurTime();
	}
	
	private void UpdateActThrow()
	{
		// Steps the wait with the THROW clip and 2f on each frame.
		UpdateWaitByPurTime( "THROW", 2f );
		// From frame 25 on this is true on every frame, so UpdateThrowBottle depends on m_b_throw
		// to throw once.
		if( GetCurAnimFrm( "THROW" ) >= 25 )
		{
			UpdateThrowBottle();
		}
		
		// Once THROW stops playing, the next act starts.
		if( !is_animation_playing( "THROW" ) )
		{
			StartNextAct(true);
			return;
		}
	}
	
	private void InitActWalk()
	{
		PlayAnimWalk();
		
	}
	
	private void UpdateActWalk()
	{
        // The walk finishes when IsMoveEnd(true) returns true.
        UpdateMove(false, true);

        if (IsMoveEnd(true))
		{
			StartNextAct(true);
			return;
		}
	}
	
	private void InitActRun()
	{
        // In a QTE the status becomes LEAVE; otherwise it is MOVE.
        if (this.m_is_qte == true)
        {
            this.m_status = eStatus.LEAVE;
        }
        else
        {
            this.m_status = eStatus.MOVE;
        }
		PlayAnimRun();
	}
	
	private void UpdateActRun()
	{
        UpdateMove(false, true);

        if (IsMoveEnd(true))
		{
			StartNextAct(true);
			return;
		}
	}

	public override void InitDamage()
	{
		// Crossfades into DAMAGE00 only while the flag is set and then clears it, so repeated
		// calls do not restart the clip until UpdateDamage or StartQteIfTheDamageMotion sets it
		// again.
		if( IsPlayDamageMotion == true )
		{
			animation.CrossFade( "DAMAGE00", DMG_ANM_CF_TIME );
			
			// ダメージモーション用フラグをOFF
			IsPlayDamageMotion = false;
		}
	}

	/// <summary>
	/// Finishes when DAMAGE00 has stopped, and re-enables the damage motion for the next hit.
	/// </summary>
	public override bool UpdateDamage()
	{
		bool isFinish = false;
		string damage = "DAMAGE00";

		if (!is_animation_playing (damage))
		{
			isFinish = true;

			// ダメージモーション用フラグをON
			IsPlayDamageMotion = true;
		}
		return isFinish;
	}

	public override void StartQteIfTheDamageMotion()
	{
		// Goes to IDLE and cuts the damage clip immediately instead of letting it end.
		m_status = eStatus.IDLE;
		string damage = "DAMAGE00";

		// ダメージモーションを切る
		animation.Stop( damage );

		// ダメージモーション用フラグをON
		IsPlayDamageMotion = true;
	}

	public override void InitDown()
	{
		// アニメーションを再生ずる
		animation.CrossFade( "DOWN00" );
	}

	/// <summary>
	/// Returns true once DOWN00 is no longer playing.
	/// </summary>
	public override bool UpdateDown()
	{
		bool isFinish = false;
		string down = "DOWN00";
		
		bool isPlayAnim = false;
		
		isPlayAnim = is_animation_playing (down);
		
		// アニメーションが出終わるまでループ
		if (!isPlayAnim)
		{
			isFinish = true;
		}
		
		return isFinish;
	}

	public override void Stop()
	{
		// Returns to the looping BASE clip and sets idle through the Status property.
		animation.CrossFade("BASE");
		Status = eStatus.IDLE;
	}

	
    #region PlayAnim

	public override void PlayAnimQTEAttack()
	{
		PlayAtk00();
	}
	

	private void PlayAtk00()
	{
		animation.CrossFade( "QTE_ATK00" );
	}
	
	private bool IsPlayAtk00()
	{
		string qte_atk00 = "QTE_ATK00";
		
		return is_animation_playing( qte_atk00 );
	}

	private void PlayAnimWalk()
	{
		animation.CrossFade( "WALK" );
	}

	private void PlayAnimBase()
	{
		animation.CrossFade( "BASE" );
	}

	private void PlayAnimRun()
	{
		animation.CrossFade( "SKE_RUN" );
	}

	private bool IsPlayAnimRun()
	{
		string anim_name = "SKE_RUN";
		
		return is_animation_playing( anim_name );
	}

	
	#endregion

	public override void QteMotionSet()
	{
		// Crossfades to whatever clip name the base's GetQTEAnimName returns.
		string anim_name = GetQTEAnimName();
		animation.CrossFade( anim_name );
	}

	public override void OverSetVisible( bool i_b_visible )
	{
		// Stores the flag and applies it to all renderers cached in Awake.
		m_b_visible = i_b_visible;
		foreach( var ren in m_all_skin_mesh_renderer )
		{
			ren.enabled = i_b_visible;
		}
		foreach( var ren in m_all_mesh_renderer )
		{
			ren.enabled = i_b_visible;
		}
	}

    public override void ReActive()
    {
        // Puts HP, act start time and position back to their originals and restarts from act index
        // 0.
        m_hp = m_ori_hp;
        m_start_act_time = this.m_ori_st_act_time;
        this.transform.position = this.m_ori_transe;
        m_b_act = true;
        m_status = eStatus.IDLE;
        m_cr_act_index = 0;

        // Clears pause, step, timer, QTE and init state so no progress carries over into the next
        // run.
        m_b_pause = false;
        m_step = 0;
        m_timer = 0;
        m_tmp = Vector3.zero;
		m_qte_state = eQTEState.START;
        m_b_init_act = false;
        m_is_qte = false;
        m_b_init_enemy = false;
		m_disable_damage = false;

		// Allows the damage motion to play again on the next hit.
		m_is_play_damage_mot = true;
        m_b_visible = true;

        // Resets each act's time to its original.
        foreach (var act in this.m_act)
        {
            act.SetOriginTime();
        }

        DisableCollider(Enemy.ColliderType.All, false);
    }

	
	/// <summary>
	/// ボトルを投げる処理の実行。
	/// </summary>
    private void UpdateThrowBottle()
    {
        // 投げる
        if (m_b_throw == false)
		{
            // A 0-degree turn about Y is the identity rotation, so the bottle spawns unrotated;
            // the -20 degrees about Z is used as DeltaRot, and 10 is the damage.
            Quaternion start_rot = Quaternion.AngleAxis(0, new Vector3(0f, 1f, 0f));
			Quaternion throw_rot = Quaternion.AngleAxis( -20, new Vector3( 0f, 0f, 1f ) );
            this.ReqThrowBottle(start_rot, throw_rot, 10);
            m_b_throw = true;
        }
    }

    /// <summary>
    /// ボトル投げるリクエストを投げる。
    /// </summary>
    /// <param name="i_start_rot">物体の生成時の回転</param>
    /// <param name="i_throw_rot">物体の飛ばすほうの回転</param>
    /// <param name="i_damage">物体が持っているダメージ数値</param>
    private void ReqThrowBottle(Quaternion i_start_rot, Quaternion i_throw_rot, float i_damage)
    {
        // The generator is found by name on each throw, and the spawn point is the first child
        // Transform named "Bip01 L Finger0".
        ProjectileGenerator gene = GameObject.Find("BottleThrowGenerator").GetComponent<ProjectileGenerator>();
        Transform tr = null;
        Transform[] trs = GetComponentsInChildren<Transform>();
        foreach (var t in trs)
        {
            if (t.name == "Bip01 L Finger0")
            {
                tr = t;
                break;
            }
        }
        // The bone's own local scale is passed through unchanged as the projectile's scale.
        GameObject go = gene.Generate(tr.position, i_start_rot, tr.localScale);
        // The spawned object must carry ProjectileParabola, which is set up before Throw.
        ProjectileParabola pp = go.GetComponent<ProjectileParabola>();
        //	方向か座標決める
        pp.SetTargetToCamera();

        // Height 4 and speed 0.1 are fixed; damage and DeltaRot come from the caller.
        pp.Height = 4.0f;
        pp.Speed = 0.1f;

        pp.DeltaRot = i_throw_rot;
        //	ダメージを決める
        pp.PlayerDamage = i_damage;
        // AttackPower gets the damage truncated to an int, so 10f becomes 10.
        pp.AttackPower = (int)i_damage;

        //	投げる！
        pp.Throw();
    }

    public override float GetQTEAnimStopFram()
    {
        // Returns a constant 6 as the QTE animation stop frame.
        return 6f;
    }
}
