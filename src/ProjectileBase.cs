/*
 * Common base for thrown objects, in which a bit-flag state decides which path Update takes each
 * frame. Subclasses supply the path maths (PreThrowCalc), the per-frame movement (UpdateCore) and
 * the cleanup hook (OnDisappearCore). A generator sets StartPos, Rot and Scale, TargetPos and
 * Speed come from the setters or the inspector, and then Throw computes the path and enables
 * movement. Damage lowers HP, and at zero it swaps the normal renderers for a hidden broken copy
 * made in Start. Update polls that copy's animation until OnDisappear hides everything and
 * destroys the object. Stay pins the object to a parent instead.
 */
using UnityEngine;

public abstract class ProjectileBase : MonoBehaviour
{
	/**
	* プロパティフラグ
	*/
	protected enum Flag
	{
		/// <summary>
		/// The low bits hold life-cycle state, bits 8 to 10 control updating and breaking, and bit
		/// 16 records whether Throw must still place the transform. Flags combine with | and are
		/// tested through the helpers at the end of the class.
		/// </summary>
		None				= 0,
		Killed				= 0x1 << 0,
		Breaked				= 0x1 << 1,
		
			
		EnableUpdate		= 0x1 << 8,		// 移動処理実行
		Stay				= 0x1 << 9,		// 固定
		

		
		DisableBreak		= 0x1 << 10,					// 壊れることを受け付けないフラグ
		
		InitializedTransform = 0x1 << 16,
	}

/*------------------          変数宣言         -----------------*/
	//----- 可変変数 -----//
	// オブジェクトの状態
	protected Flag m_flag;

	// signal parent
	protected GameObject m_parent;

	//壊れた時のオブジェクトのインスタンス
	protected GameObject m_broken_instance;

	// 壊れる前のメッシュのデータ
	protected SkinnedMeshRenderer[] m_normal_skin_mesh_renderer;
	protected MeshRenderer[] m_normal_mesh_renderer;

	// 壊れた時のメッシュのデータ
	protected SkinnedMeshRenderer[] m_broken_skin_mesh_renderer;
	protected MeshRenderer[] m_broken_mesh_renderer;

	//----- 公開変数 -----//
	// 壊れた時のオブジェクトの元
	public GameObject m_broken_obj;		
	
	// HP
	public int m_hp;
	
	public float m_player_damage;
	
	// 攻撃力
	public int m_attack_power;
	
	// 座標
	public Vector3 m_scale = new Vector3(1,1,1);
	/// <summary>
	/// Throw or Stay copies these values onto the transform; the identity quaternion (0,0,0,1) is
	/// the default, so an unset rotation is still valid.
	/// </summary>
	public Quaternion m_rot = new Quaternion(0,0,0,1);
	/// <summary>
	/// The subclasses' UpdateCore multiplies this onto the local rotation on every movement update,
	/// so a non-identity value spins the object by a fixed step each frame.
	/// </summary>
	public Quaternion m_delta_rot = new Quaternion(0,0,0,1);
	/// <summary>
	/// Throw uses this as the world start position, while Stay treats it as an offset added to the
	/// parent's position.
	/// </summary>
	public Vector3 m_start_pos = new Vector3(0,0,0);
	public Vector3 m_target_pos = new Vector3(0,0,0);

	// ダメージSE
	public SoundManager.eSound m_sound_id_break = SoundManager.eSound.NUM;
	
	// 移動速度
	public float m_speed;
	
	// アクセサ
	public int HP
	{
		get{ return m_hp; }
		set{ m_hp = value ; }
	}
	
	public float PlayerDamage
	{
		get { return m_player_damage; }
		set { m_player_damage= value; }
	}
	
	public int AttackPower
	{
		get{ return m_attack_power; }
		set{ m_attack_power= value; }
	}
	
	public Vector3 Scale
	{
		get{ return m_scale; }
		set{ m_scale = value; }
	}

	public Quaternion Rot
	{
		get{ return m_rot; }
		set{ m_rot = value; }
	}

	public Quaternion DeltaRot
	{
		get{ return m_delta_rot; }
		set{ m_delta_rot = value; }
	}

	public Vector3 StartPos
	{
		get{ return m_start_pos; }
		set{ m_start_pos = value; }
	}

	public Vector3 TargetPos
	{
		get{ return m_target_pos; }
		set{ m_target_pos = value; }
	}
	
	public float Speed
	{
		get { return m_speed; }
		set { m_speed = value; }
	}

	// 壊れることを受け付けないフラグのアクセサ
	public bool DisableBreak
	{
		get{ return FlagCheck(Flag.DisableBreak); }
		set{ FlagSet(Flag.DisableBreak,value); }
	}
	
/*---------------          関数宣言          ----------------*/
	/**
	* 初期化処理
	*/
	public virtual void Start(){
	//  弾ける初期化
		InitBreak();
		
	}
    
	/// <summary>
	/// Awake runs before Start calls InitBreak, so these arrays hold only the original renderers
	/// and not those of the broken copy later parented under this object.
	/// </summary>
	public virtual void Awake(){
		// Mesh情報取得
		m_normal_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_normal_mesh_renderer      = GetComponentsInChildren<MeshRenderer>();
	}

	protected abstract void OnDisappearCore();

	/**
	* 更新処理
	*/
	public virtual void Update(){
		// 動かない判定
		if(FlagCheck(Flag.Stay)){
			// Stay is checked first, so a pinned object keeps following its parent even while
			// updating is off or after it breaks.
			UpdateStay();
			return ;
		}
		
		// 移動してよい条件を
		// 満たしていないので何もしない
		if(!FlagCheck(Flag.EnableUpdate)){
			// EnableUpdate is required before either remaining path, so Pause and Brake freeze the
			// object, including a broken one that is waiting on its animation.
			return ;
		}
		// 壊れた
		if(FlagCheck(Flag.Breaked)){
			// Damage sets Breaked without clearing EnableUpdate, so from then on each frame polls
			// the break animation instead of moving.
			UpdateBreakCore();
			return ;
		}
		
		UpdateCore();
		
	}


	protected abstract void PreThrowCalc();

	public virtual void Throw(){
		// This runs before the transform is placed, so subclasses compute the path from StartPos
		// and TargetPos rather than from the current transform.
		PreThrowCalc();

		// transformが未初期化だったら初期化する
		if(!FlagCheck(Flag.InitializedTransform))
		{
			// The object is moved to StartPos only on the first Throw or after SetTransform(...,
			// false); later throws continue from its current place.
			transform.position   = StartPos;
			transform.rotation   = Rot;
			transform.localScale = Scale;

			FlagOn(Flag.InitializedTransform);
		}

		// 止まってたら動けるように
		FlagOff( Flag.Killed | Flag.Breaked );
		// Killed and Breaked are cleared before update is enabled, so Update takes the movement
		// path rather than the break path.
		FlagOn(  Flag.EnableUpdate );
	}

	// 固定オブジェクト用
	public void Stay(GameObject i_parent){
		m_parent = i_parent;
		// StartPos acts as an offset here: a parent at (0,5,0) with StartPos (1,0,0) puts the
		// object at (1,5,0), and UpdateStay keeps applying the same offset.
		transform.position = m_parent.transform.position + StartPos;
		transform.localScale = Scale;
		transform.rotation = Rot;

		FlagOff( Flag.Killed | Flag.Breaked );
		FlagOn(  Flag.Stay );
	}
	
	public void Brake(){
		// This sets Breaked but turns updating off, so Update returns early and neither UpdateCore
		// nor UpdateBreakCore runs until Resume.
		FlagOn(  Flag.Breaked );
		FlagOff( Flag.EnableUpdate );
	}
	
	public virtual void Pause(){
		FlagOff( Flag.EnableUpdate );
	}
	
	public virtual void Resume(){
		FlagOn( Flag.EnableUpdate );
	}
	
	public void OnDisappear(){
		// A pinned object skips the cleanup hook and flag changes, but it is still hidden and
		// destroyed below.
		if(!FlagCheck(Flag.Stay)){
			// 各オブジェクトのクリーンアップ
			OnDisappearCore();
			// 移動に関わる部分を無効化
			enabled = false;
			// 削除対象をON
			FlagOn(  Flag.Killed );
			FlagOff( Flag.EnableUpdate );				
		}



		// 元々のオブジェクトを非表示に
		// 不便なので親オブジェクトを作るの断念
		if(m_normal_skin_mesh_renderer != null){
			// The null checks cover subclasses whose Awake override does not cache these arrays.
			foreach(SkinnedMeshRenderer smr in m_normal_skin_mesh_renderer){
				smr.enabled = false;
			}
		}

		if(m_normal_mesh_renderer != null){
			foreach(MeshRenderer mr in m_normal_mesh_renderer){
				mr.enabled = false;
			}
		}

		// Broken renderers exist only when a broken prefab is assigned and InitBreak got far
		// enough to collect them.
		if(m_broken_obj != null){
			if(m_broken_skin_mesh_renderer != null){
				foreach(SkinnedMeshRenderer smr in m_broken_skin_mesh_renderer){
					smr.enabled = false;
				}
			}
		
			if(m_broken_mesh_renderer != null){
				foreach(MeshRenderer mr in m_broken_mesh_renderer){
					mr.enabled = false;
				}
			}
		}

		// 即座に削除してみる
		Destroy(gameObject);
	}
	
	public bool IsAlive()
	{
		// Returns true until OnDisappear sets Killed; Throw and Stay clear the flag again.
		return !FlagCheck(Flag.Killed);
	}
	
	/// <summary>
	/// Places the transform and also stores the values as StartPos, Rot and Scale; passing true
	/// makes the next Throw keep this placement, and passing false makes Throw place it again from
	/// the stored values.
	/// </summary>
	public void SetTransform(Transform i_transform
		,bool i_initialized){
		transform.position   = i_transform.position;
		transform.rotation   = i_transform.rotation;
		transform.localScale = i_transform.localScale;
		
		StartPos = i_transform.position;
		Rot      = i_transform.rotation;
		Scale    = i_transform.localScale;
		
		if(i_initialized){
			FlagOn(Flag.InitializedTransform);
		}else{
			FlagOff(Flag.InitializedTransform);
		}
	}

	//=========================================================================
	//	カメラのポジションをターゲット座標とする
	//=========================================================================
	public void SetTargetToCamera()
	{
		TargetPos = Camera.mainCamera.transform.position;
	}

	//=========================================================================
	//	カメラを中心に回転しながら指定の距離の指定の角度の場所をターゲット座標とする
	//=========================================================================
	public void SetTargetToAroundCamera(float i_dist, float i_angle)
	{
		// The target lies on a circle of radius i_dist in the camera's view plane: the camera's
		// right vector is turned by i_angle degrees about its forward axis and scaled by i_dist.
		// For example, angle 0 with distance 2 gives the camera position plus twice its right
		// vector.
		var cam_tr = Camera.mainCamera.transform;
		// カメラの前軸を中心に回転させる
		var rot_q = Quaternion.AngleAxis(i_angle, cam_tr.forward);
		// 指定の角度に対して指定の距離でターゲット座標を設定する
		var trs = Matrix4x4.TRS(Vector3.zero, rot_q, new Vector3(i_dist, i_dist, i_dist));
		// 右ベクトルをトレースする
		var vec = trs.MultiplyVector(cam_tr.right);
		// 自身とカメラのポジションに加算する
		TargetPos = cam_tr.position + vec;
	}


	// ダメージ判定
	public void Damage(int i_damage)
	{
		// HP is lowered only while it is positive, so a zero or negative HP goes straight to the
		// break check; for example, HP 3 hit for 5 becomes -2 and breaks.
		if(HP > 0)
			HP -= i_damage;
		
		if(HP <= 0)
		{
			CustomDebug.Log("Projectile Break!! ");
			// The Breaked test means later hits on an already broken object only log.
			if(!FlagCheck(Flag.Breaked))
			{
				OnStateBreak();
			}
		}else{
			CustomDebug.Log("Projectile Damage! ");
		}
	}

	// 弾けることが可能な状態へ
	// このオブジェクトが弾けることが可能になります
	public void OnStateBreak(){
		// The core runs before Breaked is set, so an override still sees the state from before the
		// break; with no broken copy, the base core destroys the object at once.
		OnStateBreakCore();
		FlagOn(Flag.Breaked);
	}

	//==============================
	//	弾ける準備
	//	作成した弾けるオブジェクトを非表示にする。
	//==============================
	protected virtual void InitBreak()
	{
		// Without a broken prefab nothing is prepared, and breaking falls back to OnDisappear in
		// OnStateBreakCore.
		if(m_broken_obj == null){
			return;
		}

		// インスタンス生成
		m_broken_instance = Instantiate(
			 m_broken_obj, transform.position, transform.rotation ) as GameObject;
		if(m_broken_instance == null){
			return;
		}
		
		// m_broken_objのサイズを保存する。
		var broken_size = m_broken_instance.transform.localScale;

		// The copy is parented to the first transform named Bip01 in this hierarchy, with this
		// object itself included in the search, or to this object when none is found. Reparenting
		// keeps world scale and changes localScale, so the saved prefab scale is restored
		// afterwards.
		Transform bip = null;
		Transform[] trans = GetComponentsInChildren<Transform>();
		foreach(Transform tran in trans)
		{
			if(tran.name == "Bip01")
			{
				bip = tran;
				break;
			}
		}
		if(bip == null)
		{
			bip = transform;
		}
	
		// 親検索
		m_broken_instance.transform.parent =  bip;

		// サイズ合わせ
		m_broken_instance.transform.localScale = broken_size;
		
		// AnimationをStopさせる。
		m_broken_instance.animation.Stop();
			
		// スキンメッシュ情報取得
		m_broken_skin_mesh_renderer = m_broken_instance.GetComponentsInChildren<SkinnedMeshRenderer>();

		// スタティックメッシュ情報取得
		m_broken_mesh_renderer = m_broken_instance.GetComponentsInChildren<MeshRenderer>();
		
		// 非表示処理
		foreach (SkinnedMeshRenderer var in m_broken_skin_mesh_renderer) {
			// The copy starts hidden, and OnStateBreakCore enables these renderers when the object
			// breaks.
			var.enabled = false;
		}
		foreach (MeshRenderer var in m_broken_mesh_renderer) {
			var.enabled = false;
		}
		
		// After setup the object is left in the unbroken state, even if Breaked had been set
		// before.
		FlagOff(Flag.Breaked);
	}
	
	//==============================
	//	壊れた状態にオブジェクトを設定する
	//	初期化時にm_broken_objからインスタンスを生成し、非表示を設定しておく
	//	ここではインスタンスを表示し、Animationを再生させる
	//==============================
	protected virtual void OnStateBreakCore()
	{
		// Without a broken copy the object disappears immediately instead of animating.
		if(m_broken_instance == null){
			OnDisappear();
			return ;
		}
		else
		{
			// 元々のオブジェクトを非表示に
			foreach(SkinnedMeshRenderer smr in m_normal_skin_mesh_renderer){
				smr.enabled = false;
			}
			foreach(MeshRenderer mr in m_normal_mesh_renderer){
				mr.enabled = false;
			}
	
			// 壊れたオブジェクトを表示制御に
			foreach(SkinnedMeshRenderer smr in m_broken_skin_mesh_renderer){
				smr.enabled = true;
			}
			foreach(MeshRenderer mr in m_broken_mesh_renderer){
				mr.enabled = true;
			}

		// ここでAnimationをRewindさせる。
		m_broken_instance.animation.Rewind();
		// Animationを再生させる
		m_broken_instance.animation.Play();
		}
	}
	
	//==============================
	//	壊れた状態の処理
	//==============================
	protected virtual void UpdateBreakCore(){
		// Polled each frame while Breaked and EnableUpdate are both set; the object disappears
		// once the broken copy's animation stops playing.
		if(!m_broken_instance.animation.isPlaying)
		{
			OnDisappear();
		}
	}

	// 永続オブジェクト用更新処理
	protected virtual void UpdateStay(){
		// With no parent the object stays where it is.
		if(m_parent==null){
			return ;
		}
		transform.position   = m_parent.transform.position + m_start_pos;
	}

	protected abstract void UpdateCore();

	
	// 状態フラグ
	protected bool FlagCheck(Flag i_flag){
		// FlagCheck is true when any of the given bits is set, FlagSame only when all of them are;
		// for example, with only Killed set, Killed|Breaked passes FlagCheck but fails FlagSame.
		return !((m_flag&i_flag) == 0);
	}
	protected bool FlagSame(Flag i_flag){
		return ((m_flag&i_flag) == i_flag);
	}
	protected void FlagOn(Flag i_flag){
		m_flag|=i_flag;
	}
	protected void FlagOff(Flag i_flag){
		m_flag&= (~i_flag);
	}
	protected void FlagSet(Flag i_flag , bool i_enable){
		if(i_enable)
		{
			FlagOn(i_flag);
		}else{
			FlagOff(i_flag);
		}
	}
}
