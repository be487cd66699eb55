using UnityEngine;


/// <summary>
/// プレイ中のコンボ演出
/// </summary>
public class SignText : MonoBehaviour
{
	UIPanel[] m_uipanel;

	void Awake()
	{
		// Only panels under this object that are active at Awake are collected. Each panel needs
		// an Animation component for IsPlaying, Play and Stop.
		m_uipanel = transform.GetComponentsInChildren<UIPanel>();
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
/*
	-------------------------------------------
	プロパティ
	-------------------------------------------
*/
	/// <summary>
	/// 再生状態
	/// </summary>
	public bool IsPlaying
	{
		get
		{
			foreach( UIPanel panel in m_uipanel )
			{
				if( panel.animation.isPlaying ) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// 文字列を有効にするかどうか
	/// </summary>
	public bool Enable
	{ 
		get		
		{ 
			// Reports the first panel only and throws when no panel was found.
			return m_uipanel[0].enabled;
		}
		set		
		{ 
			foreach( UIPanel panel in m_uipanel )
			{
				panel.enabled = value;
			}
		}	
	}

	/// <summary>
	/// SetEnableParts
	/// </summary>
	public void SetEnableParts( int i_parts, bool i_value )
	{
		// i_parts indexes panels in the order GetComponentsInChildren returned them.
		m_uipanel[i_parts].enabled = i_value;
	}

	/// <summary>
	/// GetEnableParts
	/// </summary>
	public bool GetEnableParts( int i_parts )
	{
		return m_uipanel[i_parts].enabled;
	}


	/// <summary>
	/// 文字のアニメを再生する
	/// </summary>
	public void Play()
	{
		foreach( UIPanel panel in m_uipanel )
		{
			panel.animation.Play();
		}
	}

	/// <summary>
	/// 文字のアニメを終了する
	/// </summary>
	public void Stop()
	{
		foreach( UIPanel panel in m_uipanel )
		{
			panel.animation.Stop();
		}
	}
}
