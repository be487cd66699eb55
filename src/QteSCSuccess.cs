/*
 * Plays the sword sequence after a successful QTE. On each frame where the previous sword action
 * has finished, or on the first frame, it fires one sword action, effect and sound from the next
 * marker pair, once per entry in the action's number array. It then waits for the sword and effect
 * to finish before IsEnd turns true.
 */
using UnityEngine;

public class QteSCSuccess : MonoBehaviour {

	private QteSCData m_QteSCData;
	private SwordController m_swordCtrl;
	private Game2DController m_2dCtrl;
	private SoundManager m_sound;
	private int m_actionTypeIndex;
	private int m_actionType;
	private int m_swordType;
	private int m_markIndex;
	private bool m_b_end;

	void Start () {
		
		m_QteSCData = GetComponent( "QteSCData" ) as QteSCData;
		m_swordCtrl = GameObject.Find( "Sword" ).GetComponent<SwordController>();
		m_2dCtrl = GameObject.Find( "GameSystem" ).GetComponent<Game2DController>();
		m_sound = SoundManager.GetInstance();
		this.enabled = false;
	}

	void Update () {
		
		QteSCData.ActionData actionData = m_QteSCData.actionData;
		
		if(m_actionTypeIndex < actionData.number.Length) {
			
			if((m_actionType == -1)||( m_swordCtrl.IsEnd( m_swordType, m_actionType ) )){
				
				Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f );
				float rot = 0.0f;
				
				// Marker positions are centred coordinates, so half the screen size is added; the
				// angle is in radians with its sign flipped, and the sword is placed at the pair's
				// midpoint.
				float interX = Screen.width/2;
				float interY = Screen.height/2;
				
				Vector3 pointFrom = actionData.target[ m_markIndex ].pos;
				Vector3 pointTo = actionData.target[ m_markIndex+1 ].pos;
				
				pointFrom.x += interX;
				pointFrom.y += interY;
				pointTo.x += interX;
				pointTo.y += interY;
				
				pos = pointTo - pointFrom;
				rot = -Mathf.Atan2( pos.y, pos.x );
				
				Vector3 offset = new Vector3( 0.5f, 0.5f, 0.5f );
				pos.Scale( offset );
				pos = pos + pointFrom;
				
				// Markers advance in pairs, matching the two-marker step in QteSCInputCheck, so
				// steps 0 and 1 use markers 0–1 and 2–3.
				m_markIndex += 2;
				
				m_actionType = 0;
				
				m_swordCtrl.Use( m_swordType, m_actionType, pos, rot );
				m_2dCtrl.PlaySwordEffect();
				
				if( m_sound != null ){
					m_sound.PlaySe( SoundManager.eSound.SWORD_STAB_SMALL );
				}
				
				m_actionTypeIndex ++;
			}
		}
		else{
			if( m_swordCtrl.IsEnd( m_swordType, m_actionType ) 
			   && ( m_2dCtrl.IsPlayingSwordEffect() == false ) ){
				m_b_end = true;
			}
		}
	}
	
	public void SuccessStart(){
		
		m_swordType = 0;
		m_actionType = -1;
		m_actionTypeIndex = 0;
		m_markIndex = 0;
		m_b_end = false;
		this.enabled = true;
	}
	
	public void SuccessEnd(){
		
		this.enabled = false;
	}
	
	public bool IsEnd{ get{ return m_b_end; }}
}
