/*
 * Drives a hand the boss throws. It first rises from below at m_appear_speed per update until it
 * reaches GroundHeight, then slides horizontally toward the target with its height pinned to the
 * ground while spinning by m_delta_rot. When broken, it spawns m_broken_prefab as a child and
 * hides its own renderers and colliders. It flags itself Killed, plays a rock sound, and leaves
 * the base break handling until the debris animation stops. Breaking and disappearing both tell
 * the linked Boss4ThrowGenerator through SetUnuse, which runs at most once. SetParam links that
 * generator after creation.
 */
using UnityEngine;

/// <summary>
/// ボスが投げた手
/// </summary>
public class Boss4HandThrow : ProjectileStraight
{
	/// <summary>
	/// 地面高さ
	/// </summary>
	public float GroundHeight { get { return this.m_ground_height; } set { this.m_ground_height = value; } }
	/// <summary>
	/// The height the hand rises to and then stays at while it moves; it is set through
	/// GroundHeight.
	/// </summary>
	float m_ground_height;

	// 出現処理
	public float m_appear_speed = 1.0f;		// 出現から地面に出るまでのスピード
	//-----

	// 破損時演出用PreFab
	public GameObject m_broken_prefab;		// 破損時演出用PreFab
	/// <summary>
	/// Set once debris has been spawned; from then on, UpdateCore only waits for the debris
	/// animation.
	/// </summary>
	bool m_b_broken;						// 破損中か
	//-----

	// 射出した際に地割れ発生系
	Boss4ThrowGenerator m_generator;					// 射出した地割れ発生系
	/// <summary>
	/// Defaults to ID.Max until SetParam assigns the real hand ID.
	/// </summary>
	Boss4ThrowGenerator.ID m_id = Boss4ThrowGenerator.ID.Max;	// 手ID
	/// <summary>
	/// Both breaking and disappearing call SetUnuse, so this flag keeps the generator from being
	/// told twice.
	/// </summary>
	bool m_b_set_unuse = false;	// 地割れ含めた全処理で、既にsetuseしたか
	//-----

	// リソースの大きさに対する定数
	public float m_base_scale_rate = 1.0f;
	public float BaseScaleRate { get { return this.m_base_scale_rate; } }
	//-----

	// 出現済みか
	bool m_b_appeared = false;

	/// <summary>
	/// 生成時クラス代入
	/// </summary>
	/// <param name="i_id">手ID</param>
	public void SetParam(Boss4ThrowGenerator i_generator, Boss4ThrowGenerator.ID i_id)
	{
		// Without this call, m_generator stays null and the hand never reports back when it ends.
		this.m_generator = i_generator;
		this.m_id = i_id;
	}
	
	//--------------------------------

	// 射出前
	protected override void PreThrowCalc()
	{
		this.m_dir = this.m_target_pos - this.m_start_pos;
		// Dropping y keeps the motion flat: from the origin, target (3,5,4) gives a direction of
		// (0.6,0,0.8).
		this.m_dir.y = 0.0f;
		this.m_dir.Normalize();
	}
	//-----

	// 更新処理
	protected override void UpdateCore()
	{
		if(this.m_b_broken) {
			// Base break handling runs only after the debris animation has stopped playing.
			if(!this.m_broken_instance.animation.isPlaying) {
				base.OnStateBreakCore();
			}
		}
		else {
			if(!this.m_b_appeared) {
				// 出現中
				
				Vector3 new_pos = this.transform.position;
				new_pos.y += this.m_appear_speed;
				// Clamped rise: with y=-2, speed 1 and ground 0.5, the steps are -1, 0, then 1,
				// clamped to 0.5, which marks the hand as appeared.
				if(new_pos.y >= this.m_ground_height) {
					new_pos.y = this.m_ground_height;
					this.m_b_appeared = true;
				}
				this.transform.position = new_pos;
			}
			else {
				// 移動処理
				Vector3 new_pos = transform.position;
				// Moves Speed units along the flat direction on each update call, with no time
				// scaling.
				new_pos += m_dir * Speed;
				// Re-pinning y each step keeps the hand on the ground line while it moves.
				new_pos.y = this.m_ground_height;	// これが無いと、移動時に差が出る
				this.transform.position = new_pos;
				this.transform.localRotation = m_delta_rot * this.transform.localRotation;
			}
		}
	}
	//-----

	// 大破時
	protected override void OnStateBreakCore()
	{
		if(this.m_generator != null) {
			this.SetUnuse();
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

				// Copies the hand's scale so the debris matches its size.
				this.m_broken_instance.transform.localScale = this.transform.localScale;
				// As a child, the debris moves with the hand and is destroyed along with it.
				this.m_broken_instance.transform.parent = this.transform;	// 子供設定して、アニメーション終了時にDetroyをかけると一番良い感じになる

				this.FlagOn(Flag.Killed);

				this.m_b_broken = true;

				// SE
				SoundManager sound_manager = SoundManager.GetInstance();
				if(sound_manager != null) {
					sound_manager.PlaySe(SoundManager.eSound.ROCK_COLLAPSE);
				}
		
				// Returning here skips base.OnStateBreakCore; UpdateCore calls it later, once the
				// animation has ended.
				return;
			}
		}

		// Reached when there is no prefab or instantiation gave null, so the break completes at
		// once.
		base.OnStateBreakCore();
	}
	//-----

	// 消去
	protected override void OnDisappearCore()
	{
		if(this.m_generator != null) {
			this.SetUnuse();
		}

		base.OnDisappearCore();
	}
	//-----

	// 使わなくなる設定
	void SetUnuse()
	{
		// The guard returns early on the second call, whether it comes from breaking or
		// disappearing.
		if(this.m_b_set_unuse) {
			return;
		}

		if(this.m_generator != null) {
			this.m_generator.SetUnuse(this.m_id);
		}

		this.m_b_set_unuse = true;
	}
	//-----
}
