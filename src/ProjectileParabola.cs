/*
 * Moves a fixed Speed per update along the straight line from StartPos to TargetPos and adds a
 * vertical push that m_frame_gravity reduces on each update, so the path arcs toward Height.
 * Breaking destroys the object at once instead of playing a broken copy.
 */
using UnityEngine;

public class ProjectileParabola : ProjectileBase {
	
	// 移動処理用の変数
	private Vector3 m_dir;
	
	// 放物線制御用
	public float m_height;
	
	private Vector3 m_power = Vector3.zero;
	public Vector3 m_frame_gravity = Vector3.zero;
 
	public float Height{
		get { return m_height;}
		set { m_height = value; }
	}
	
	public float Gravity{
		get { return m_frame_gravity.y; }
		set { m_frame_gravity.y = value;}
	}
	
	/// <summary>
	/// Awake is emptied, so the renderer arrays stay null and OnDisappear's null checks skip hiding
	/// them.
	/// </summary>
	public override void Awake() {
	}
	
	public void SetRealGravity(){
		// Replaces all three axes, unlike the Gravity property, which sets only y.
		m_frame_gravity = Physics.gravity / 3600;
	}

	protected override void PreThrowCalc() {
		// 方向を求める
		// ターゲット位置 - 開始
		m_dir  = m_target_pos - m_start_pos;
		float dist = m_dir.magnitude;
		
		//ここで飛翔時間計算。
		float len = dist/m_speed;
		
		// 正規化
		m_dir.Normalize();

		// 指定の高さよりも開始位置が低かったら引力を打ち消す初速を求める
		if(m_start_pos.y < m_height){
			// 高さの差分（上下）
			float dif_1 = m_height - m_start_pos.y;
			// The rise time is the flight time split by the share of the climb. For example, start
			// y 0, Height 10 and target y 0 give dif 20 and time = len/2, so the push falls to
			// zero, the peak, halfway. When the start is at or above Height, m_power keeps its
			// earlier value.
			float dif_2 = m_height - m_target_pos.y;
			float dif = dif_1 + dif_2;
			// 上昇時間
			float time = len * dif_1/dif;

			// 斜め投げ引力軽減計算
			m_power = -m_frame_gravity*time;
		}
	}

	// 更新処理
	protected override void UpdateCore() {
		transform.position  += m_dir*Speed;
		transform.localRotation = m_delta_rot*transform.localRotation;
		
		// 計算後のためちょっとややっこしいがこっちに
		// 初期軽減値はあるけど
		if(m_frame_gravity.magnitude != 0){
			// The position takes the current push before gravity is added, so the first update
			// moves by the full initial push.
			transform.position += m_power;
			m_power+=m_frame_gravity;
		}

	}

	// 弾けた時
	protected override void OnStateBreakCore(){

		// Only objects whose name contains bottle, in any letter case, play the glass sound; the
		// base broken-copy swap is not used here.
		if(this.name.IndexOf("bottle",System.StringComparison.OrdinalIgnoreCase) >= 0){
				SoundManager.GetInstance().PlaySe(SoundManager.eSound.GLASS_BREAK);
		}

		FlagOn( Flag.Killed );
		FlagOff( Flag.EnableUpdate );
		
		Destroy(gameObject);
	}

	// 消えた時
	protected override void OnDisappearCore(){
	}
}
