/*
 * Shows the damage sprite and plays the damage panel animation on FailureStart, and hides and
 * stops them on FailureEnd; IsEnd turns true once the animation is no longer playing, which
 * QteSCInputResult polls.
 */
using UnityEngine;

public class QteSCFailure : MonoBehaviour {

	UISprite m_sprite;
	Animation m_anim;
	
	void Start () {
		
		m_sprite = GameObject.Find( "Sprite (Damage)" ).GetComponent( "UISprite" ) as UISprite;
		m_sprite.enabled = false;
		
		m_anim = GameObject.Find( "Damage_Panel" ).GetComponent( "Animation" ) as Animation;
		m_anim.Stop();
		m_anim.enabled = false;
		
		this.enabled = false;
	}
	
	void Awake () {
	}
	
	void Update () {
		
	}
	
	public void FailureStart(){
		
		m_sprite.enabled = true;
		m_anim.enabled = true;
		m_anim.Play();
		
		this.enabled = true;
	}
	
	public void FailureEnd(){
		
		m_sprite.enabled = false;
		m_anim.Stop();
		m_anim.enabled = false;
		
		this.enabled = false;
	}
	
	public bool IsEnd{ get{ return !m_anim.isPlaying; }}
}
