/*
 * Drives a rock the boss throws. It flies straight along the full 3D direction from start to
 * target at Speed per update and spins by m_delta_rot. When broken, it spawns m_broken_prefab as a
 * child, hides its own renderers and colliders, marks itself Killed and plays a rock sound. It
 * then waits for the debris animation to stop before running the base break handling. On both
 * break and disappear, it reports its rock ID to the generator through SetRockUnuse.
 */
using UnityEngine;

/// <summary>
/// ボスが岩を投げて攻撃するプログラム
/// この関数は、岩のリソースに直接付けます
/// </summary>
public class Boss4RockThrow : ProjectileStraight
{
	/// <summary>
	/// 地面高さ
	/// </summary>
	public float GroundHeight { get { return this.m_ground_height; } set { this.m_ground_height = value; } }
	float m_ground_height;

	// 破損時演出用PreFab
	public GameObject m_broken_prefab;		// 破損時演出用PreFab
	/// <summary>
	/// Once true, UpdateCore stops moving the rock and only polls the debris animation.
	/// </summary>
	bool m_b_broken;						// 破損中か
	//-----

	// 射出した際に地割れ発生系
	Boss4ThrowGenerator m_generator;	// 射出した地割れ発生系
	/// <summary>
	/// The index passed back to the generator's SetRockUnuse when the rock breaks or disappears.
	/// </summary>
	int m_rock_id;						// 岩ID
	//-----
	
	// リソースの大きさに対する定数
	public float m_base_scale_rate = 1.0f;
	public float BaseScaleRate { get { return this.m_base_scale_rate; } }
	//-----

	/// <summary>
	/// 生成時クラス代入
	/// </summary>
	/// <param name="i_rock_id">岩ID</param>
	public void SetParam(Boss4ThrowGenerator i_generator, int i_rock_id)
	{
		// Until this runs, m_generator is null and the rock reports nothing to the generator.
		this.m_generator = i_generator;
		this.m_rock_id = i_rock_id;
	}
	//--------------------------------

	// 射出前
	protected override void PreThrowCalc()
	{
		this.m_dir = this.m_target_pos - this.m_start_pos;
		// y is kept, so the rock travels along the full 3D line; from the origin, target (0,3,4)
		// gives (0,0.6,0.8).
		this.m_dir.Normalize();
	}
	//-----

	// 更新処理
	protected override void UpdateCore()
	{
		if(this.m_b_broken) {
			// Base break handling runs only after the debris animation has finished.
			if(!this.m_broken_instance.animation.isPlaying) {
				base.OnStateBreakCore();
			}
		}
		else {
			// 移動処理
			Vector3 new_pos = transform.position;
			// Adds Speed units per update call along the normalized direction, with no frame-time
			// scaling.
			new_pos += m_dir * Speed;
			this.transform.position = new_pos;
			this.transform.localRotation = m_delta_rot * this.transform.localRotation;
		}
	}
	//-----

	// 大破時
	protected override void OnStateBreakCore()
	{
		if(this.m_generator != null) {
			// Reported before the debris is spawned, so the generator learns of the rock's end
			// even if instantiation fails.
			this.m_generator.SetRockUnuse(this.m_rock_id);
		}
		
		if(this.m_broken_prefab != null) {

			// 壊す
			this.m_broken_instance = GameObject.Instantiate(this.m_broken_prefab, this.transform.position, this.transform.rotation) as GameObject;
			if(this.m_broken_instance != null) {
				// 自身を消す
				SkinnedMeshRenderer[] arr_smr = this.GetComponentsInChildren<SkinnedMeshRenderer>();
				MeshRenderer[] arr_mr = this.GetComponentsInChildren<MeshRenderer>();
				Collider[] arr_col = this.GetComponentsInChildren<Collider>();

				foreach(var smr in arr_smr) {
					smr.enabled = false;
				}
				foreach(var mr in arr_mr) {
					mr.enabled = false;
				}
				foreach(var col in arr_col) {
					col.enabled = false;
				}

				// As a child, the debris follows the rock and is destroyed with it.
				this.m_broken_instance.transform.parent = this.transform;	// 子供設定して、アニメーション終了時にDetroyをかけると一番良い感じになる

				this.FlagOn(Flag.Killed);

				this.m_b_broken = true;

				// SE
				SoundManager sound_manager = SoundManager.GetInstance();
				if(sound_manager != null) {
					sound_manager.PlaySe(SoundManager.eSound.ROCK_COLLAPSE);
				}

				// Skips the base break for now; UpdateCore runs it when the debris animation
				// stops.
				return;
			}
		}

		// With no prefab or a failed instantiation, the rock breaks immediately through the base
		// handling.
		base.OnStateBreakCore();
	}
	//-----

	// 消去
	protected override void OnDisappearCore()
	{
		if(this.m_generator != null) {
			this.m_generator.SetRockUnuse(this.m_rock_id);
		}
		
		base.OnDisappearCore();
	}
	//-----
}
