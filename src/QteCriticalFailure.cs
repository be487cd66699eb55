/*
 * Shows the damage sprite and plays the damage panel animation as the failure effect. Start finds
 * both by object name and hides them, FailureStart shows and plays them, FailureEnd hides and
 * stops them, and IsEnd reports whether the animation has finished.
 */
using UnityEngine;

public class QteCriticalFailure : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		m_sprite = GameObject.Find("Sprite (Damage)").GetComponent("UISprite") as UISprite;
		m_sprite.enabled = false;
		
		m_anim	 = GameObject.Find("Damage_Panel").GetComponent("Animation") as Animation;
		m_anim.Stop();
		m_anim.enabled = false;
	
		this.enabled = false;														// Update更新を止める
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	private void Awake() {
	}
	
	//--------------------------------
	// 演出When it beings
	//--------------------------------
	public void FailureStart() {
		m_sprite.enabled = true;
		m_anim.enabled = true;
		m_anim.Play();
		
		this.enabled = true;														// UpdateDepart!!!
	}

	//--------------------------------
	// 演出When ends
	//--------------------------------
	public void FailureEnd() {
		m_sprite.enabled = false;
		m_anim.Stop();
		m_anim.enabled = false;
		this.enabled = false;														// Update更新を止める
	}
	
	public bool IsEnd {
		get {
			// Also true before FailureStart and after FailureEnd, because the animation is stopped
			// at those times.
			return m_anim.isPlaying? false : true;
		}
	}
	
	private UISprite	m_sprite;
	private Animation	m_anim;
}
