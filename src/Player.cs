using UnityEngine;

public class Player : MonoBehaviour
{
	public enum eStatus
	{
		STOP = 0,
		LIVE
	};

	private eStatus m_status = eStatus.STOP;
	public int m_hp = 5;
	public float m_double_touch_time = 0.5f; //ダブルタッチの座標差分を求める時間値
	public float m_qte_range = 0.5f; //QTEの判定範囲
	
	public eStatus Status
	{
		get {return m_status;}
		set {m_status = value;}
	}
	
	
	// Use this for initialization
	void Awake ()
	{
	}

	void Start ()
	{
		// Disabled in Start, so Update stays off until something enables it.
		enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
