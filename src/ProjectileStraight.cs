/*
 * Moves Speed units per update along the normalised direction from StartPos to TargetPos and
 * applies DeltaRot on each update.
 */
using UnityEngine;

public class ProjectileStraight : ProjectileBase {
	
	// 移動処理用の変数
	protected Vector3 m_dir;

	protected override void PreThrowCalc(){
		//ここで方向を算定。
		m_dir   = m_target_pos - m_start_pos;
		
		// 正規化
		m_dir.Normalize();
	}

	// 更新処理
	protected override void UpdateCore() {
		// If TargetPos equals StartPos, Normalize leaves a zero vector and the object only
		// rotates.
		transform.position  += m_dir*Speed;
		transform.localRotation = m_delta_rot*transform.localRotation;
	}

	// 消えた時
	protected override void OnDisappearCore() {
	}
}
