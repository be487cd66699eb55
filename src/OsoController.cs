/*
 * Applies hits to the sibling Oso component, adding its score and calling OnStateBreak once HP
 * drops to 0 or below.
 */
using UnityEngine;

public class OsoController : MonoBehaviour
{
	private Oso m_oso;
	private ScoreManager m_score;

	// Use this for initialization
	void Awake ()
	{
		m_oso = gameObject.GetComponent<Oso>();
	}

	void Start ()
	{
		m_score = ScoreManager.GetInstance();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void Damage(OsoDamageParameter i_param)
	{
		// Later hits are ignored. For example, HP 3 hit by 2 leaves 1; a further hit by 2 gives -1
		// and breaks it once.
		if(m_oso.HP <= 0){
			return;
		}

		m_oso.HP -= i_param.m_hit_num;

		//----HPが0以下になったらお死にになります
		if(m_oso.HP <= 0)
		{
			//----点数加算
			m_score.AddScore (m_oso.m_score);
			
			m_oso.OnStateBreak();
		}
	}

	public void Stop()
	{
		m_oso.Status = Oso.eStatus.STOP;
	}

	public void ReStart()
	{
		m_oso.Status = Oso.eStatus.LIVE;
	}

	public int GetScore()
	{
		if(m_oso == null) {
			return 0;
		}

		return m_oso.m_score;
	}

}
