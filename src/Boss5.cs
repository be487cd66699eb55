/*
 * Sets up a boss with the shared boss HP and effects and keeps it disabled until something enables
 * it. Its damage and down states report done at once, so a hit just sets damage status and returns
 * to the current act's state.
 */
using UnityEngine;

public class Boss5 : BossBase
{
	// Use this for initialization
	void Awake ()
	{
		m_char_ctrl = GetComponent<CharacterController>();

		m_all_skin_mesh_renderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		m_all_mesh_renderer = GetComponentsInChildren<MeshRenderer>();
	}

	void Start ()
	{
		animation.Stop();
		enabled = false;

		InitBossCommon();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public override void InitDamage()
	{
		if( m_qte_state == Enemy.eQTEState.BOSS_WAIT )
		{

		}

		// Moves the hit threshold below current HP when HP has reached it.
		UpdateDamageMotionHp();
	}

	public override bool UpdateDamage()
	{
		bool ret = true;

		return ret;
	}

	public override void InitDown()
	{
	}

	public override bool UpdateDown()
	{
		bool ret = false;

	
		ret = true;

		return ret;
	}

	public override void OverInitDamage() 
	{
		Status = eStatus.DAMAGE;

	}
	public override void OverUpdateDamage()
	{
		SetStateFromAct();
	}

	protected override StageSceneController GetStageSceneCtrl()
	{
		return null;
	}
}
