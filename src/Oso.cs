using UnityEngine;

/// <summary>
/// Base class for breakable objects. OsoController calls OnStateBreak when HP reaches 0, and the
/// default only destroys the object.
/// </summary>
public class Oso : MonoBehaviour
{
	public enum eStatus
	{
		LIVE = 0,
		STOP,
		DEAD
	};


	public int m_hp = 3;
	public int m_score = 100;
	private eStatus m_status = eStatus.STOP;
	
	public int HP{
		get {return m_hp;}
		set {m_hp = value;}
	}
	
	public eStatus Status{
		get {return m_status;}
		set {m_status = value;}
	}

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

	}

	public virtual void OnStateBreak()
	{
		//----最後にOsoのデータを消去
		Destroy (gameObject);
	}
}
