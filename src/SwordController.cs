/*
 * Plays sword cut or thrust effects at a screen position. Start collects the Sword components on
 * this object, Use picks one by index, aims a camera ray through the given point and plays the
 * matching particle with the given rotation, and IsEnd reports whether that particle has stopped.
 */
using UnityEngine;

public class SwordController : MonoBehaviour {

	//エフェクトの発生位置(カメラからどのくらい離しておくか)
	public float m_effect_distance = 0.2f;
	
	private Vector3 m_effect_pos;
	private Vector3 m_dir;

	private Sword[] m_swords;
	
	void Activate(){
	}
	
	void Start () {
		m_swords = this.transform.GetComponents<Sword>();
	}
	
	void Update () {
	}
	
	public void Use(int i_type, int i_actionType, Vector3 i_pos , float i_rot)
	{
		// i_type indexes the swords in GetComponents order; action 0 cuts, 1 thrusts, and other
		// values play nothing.
		Sword sw = m_swords[i_type];
		m_effect_pos.Set( i_pos.x , i_pos.y , 0 );
		transform.position = Camera.mainCamera.ScreenToWorldPoint(m_effect_pos);
		m_effect_pos.z = 1;
		m_dir = Camera.mainCamera.ScreenPointToRay(m_effect_pos).direction;				
		
		switch( i_actionType )
		{
			case 0://切る
				sw.m_cutParticle.transform.position = transform.position + m_dir * m_effect_distance;
				sw.m_cutParticle.startRotation = i_rot;
				sw.m_cutParticle.Play();
				break;
		
			case 1://突く
				sw.m_thrustParticle.transform.position = transform.position + m_dir * m_effect_distance;
				sw.m_thrustParticle.startRotation = i_rot;
				sw.m_thrustParticle.Play();
				break;
			
		}
	}
	
	public bool IsEnd(int i_type, int i_actionType)
	{
		Sword sw = m_swords[i_type];
		switch( i_actionType )
		{
			case 0://切る
				return !sw.m_cutParticle.isPlaying;//エフェクトが終了したかチェック
				
			case 1://突く	
				return !sw.m_thrustParticle.isPlaying;//エフェクトが終了したかチェック
		}
		// Unknown action types count as finished.
		return true;
	}

}
