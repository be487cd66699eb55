/*
 * Runs a breakable stone. Breaking it grants the map item, spawns an effect scaled like the stone,
 * and destroys the stone. The local b_broken stays false, so the else branch at the end always
 * runs and the Update wait path is never entered.
 */
using UnityEngine;

public class Stone : Oso
{
	public GameObject m_broken_eff_prefab; //破壊エフェクト
	private bool m_b_broken; //破壊されたフラグ

	// Use this for initialization
	void Awake ()
	{
		enabled = false;
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		//----破壊されている場合は、エフェクトが破壊されるまで待つ
		if(m_b_broken)
		{
			bool b_broken = true;
			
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
		
		// Granted on every break, with no type check.
		score.SetItem(7, 1);//アイテム情報の設定
		game2DC.GetItem(ScoreManager.eItem.MAP); //マップを無条件でゲットの処理
		
		//----エフェクトの発生
		if(m_broken_eff_prefab != null)
		{
			GameObject broken_eff = Object.Instantiate(m_broken_eff_prefab, transform.position, transform.rotation) as GameObject;
			if(broken_eff != null)
			{
				AutoDestructParticleSystemObject[] aspso = broken_eff.GetComponentsInChildren<AutoDestructParticleSystemObject>();
				if(aspso == null || aspso.Length <= 0)
				{
					broken_eff.AddComponent<AutoDestructParticleSystemObject>();
				}

				broken_eff.transform.localScale = transform.lossyScale;
				// Keeps the prefab's X tilt, takes the stone's Y heading and zeroes Z. For
				// example, a prefab at X 90 on a stone facing Y 45 gives (90, 45, 0).
				broken_eff.transform.eulerAngles = new Vector3(m_broken_eff_prefab.transform.eulerAngles.x, transform.eulerAngles.y, 0 );
			}
		}
		
		//----リーフボールが生成された場合は、それができあがるまで待つ、そうじゃない場合は即死
		if(b_broken)
		{
			this.m_b_broken = true;
			enabled = true;
		}
		else {
			Destroy(gameObject);
		}
	}
}
