/*
 * Runs a breakable barrel. OsoController.Damage calls OnStateBreak when HP runs out. That call
 * counts the barrel, grants a key if a type is set, and spawns up to two effects: a child effect
 * from m_broken_prefab (the barrel's renderers and colliders are hidden first) and a detached
 * particle effect. If the child effect was spawned, the component turns itself on so Update can
 * wait for that effect's animation to end before destroying the barrel. Otherwise the barrel is
 * destroyed at once.
 */
using UnityEngine;

public class Barrel : Oso
{
	public GameObject m_broken_prefab; //破壊エフェクト(quadで万物が吹っ飛ぶ)
	private GameObject m_broken_instance; //破壊エフェクト

	public GameObject m_broken_eff_prefab; //破壊エフェクト(Cubeが飛んでいく系)
	public float m_broken_eff_offset_y; //破壊エフェクト(Cubeが飛んでいく系)のY調整用パラメータ

	private bool m_b_broken; //破壊されたフラグ
	/// <summary>
	/// Left at NONE, a break grants no key; the setter must be called before the break for a key to
	/// be given.
	/// </summary>
	private TreasureBox.eType m_type = TreasureBox.eType.NONE; //宝箱のタイプ
	
	public TreasureBox.eType Type
	{
		get {return m_type;}
		set {m_type = value;}
	}

	// Use this for initialization
	void Awake ()
	{
		// Update stays off until OnStateBreak enables it. The resource load below replaces any
		// prefab assigned in the inspector.
		enabled = false;

		//----エフェクトのロード
		m_broken_eff_prefab = Resources.Load("Common/Effect/Particle/Barrel_Break/Barrel_Smoke_Particle System") as GameObject;
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		//----樽が破壊されている場合は、エフェクトが破壊されるまで待つ
		if(m_b_broken)
		{
			bool b_broken = true;
			// A missing instance, or one whose animation has stopped, ends the wait, so the barrel
			// is destroyed on the first frame that check passes.
			if((m_broken_instance != null) && m_broken_instance.animation.isPlaying){
				b_broken = false;
			}
			
			if(b_broken){
				Destroy (gameObject);
			}
		}
	}

	public override void OnStateBreak()
	{
		bool b_broken = false;

		ScoreManager score = ScoreManager.GetInstance();
		Game2DController game2DC = GameObject.Find ("GameSystem").GetComponent<Game2DController>();

		// Counted for every break, whatever the type.
		score.CountBarrel++; //樽の取得数をカウント
		
		//----木箱の種類ごとに処理
		switch (m_type)
		{
		case TreasureBox.eType.NONE:
			break;
		case TreasureBox.eType.GOLD:
			score.SetItem(4, 1); //アイテム情報の設定
			game2DC.GetItem(ScoreManager.eItem.GOLD_KEY); //鍵を無条件でゲットの処理
			break;
		case TreasureBox.eType.SILVER:
			score.SetItem(5, 1); //アイテム情報の設定
			game2DC.GetItem(ScoreManager.eItem.SILVER_KEY); //鍵を無条件でゲットの処理
			break;
		case TreasureBox.eType.BRONZE:
			score.SetItem(6, 1); //アイテム情報の設定
			game2DC.GetItem(ScoreManager.eItem.BRONZE_KEY); //鍵を無条件でゲットの処理
			break;
		// Types such as NUM only log a warning and grant nothing.
		default:
			CustomDebug.Log("[W] Barrel: invalid type.");
			break;
		}


		//----Quadで周りを吹っ飛ばす処理
		if(m_broken_prefab != null)
		{
			m_broken_instance = Object.Instantiate(m_broken_prefab, transform.position, transform.rotation) as GameObject;
			if(m_broken_instance != null)
			{
				Vector3 new_scale = m_broken_instance.transform.localScale;//プレハブのスケールを保管しておく
				// These lookups run before the instance is parented at 105, so the new effect's
				// own renderers and colliders are not among those disabled.
				SkinnedMeshRenderer[] skinned_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
				MeshRenderer[] renderer = GetComponentsInChildren<MeshRenderer>();
				Collider[] collider = GetComponentsInChildren<Collider>();

				foreach(SkinnedMeshRenderer sr in skinned_renderer){
					sr.enabled = false;
				}
				foreach(MeshRenderer r in renderer){
					r.enabled = false;
				}
				foreach(Collider c in collider){
					c.enabled = false;
				}

				m_broken_instance.transform.parent = transform;
				// Parenting keeps the world scale by changing localScale. Restoring the prefab's
				// local value makes the effect scale with the barrel.
				m_broken_instance.transform.localScale = new_scale;

				b_broken = true; //破壊フラグON
			}
		}

		//----エフェクト出す
		if(m_broken_eff_prefab != null)
		{
			GameObject broken_eff = Object.Instantiate(m_broken_eff_prefab) as GameObject;
			if(broken_eff != null)
			{
				// The net result is a world rotation of the barrel's rotation times the prefab's
				// own. The effect ends up unparented, so destroying the barrel does not remove it.
				Quaternion eff_rot = broken_eff.transform.localRotation;
				broken_eff.transform.position = transform.position;
				broken_eff.transform.rotation = transform.rotation;
				broken_eff.transform.localScale = transform.lossyScale;
				broken_eff.transform.parent = transform;
				broken_eff.transform.localRotation = eff_rot;
				broken_eff.transform.parent = null;

				//----エフェクトのposition
				Vector3 eff_position = broken_eff.transform.position;
				eff_position.y += m_broken_eff_offset_y;
				// With no parent, localPosition is the world position, so the offset is in world
				// units.
				broken_eff.transform.localPosition = eff_position;

				// Adds an AutoDestructParticleSystemObject only when the effect has none anywhere
				// in its hierarchy.
				AutoDestructParticleSystemObject[] aspso = broken_eff.GetComponentsInChildren<AutoDestructParticleSystemObject>();
				if(aspso == null || aspso.Length <= 0)
				{
					broken_eff.AddComponent<AutoDestructParticleSystemObject>();
				}
			}
		}


		//----Quadが生成された場合は、それができあがるまで待つ、そうじゃない場合は即死
		if(b_broken)
		{
			// Update now polls each frame until the child effect's animation ends.
			this.m_b_broken = true;
			enabled = true;
		}
		else {
			Destroy(gameObject);
		}
	}
}
