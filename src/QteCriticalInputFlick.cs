/*
 * Accepts one flick for a given mark. QteCriticalInputFlickStart stores the mark index, clears the
 * hit flag and enables Update. Update measures the first touch from press to release and asks
 * QteCriticalTargetMark whether that direction matches the mark. A hit shows the mark's clear
 * sprite, plays a sound and keeps the flag set until the next start.
 */
using UnityEngine;

public class QteCriticalInputFlick : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		m_QteCriticalTargetMark	= GetComponent("QteCriticalTargetMark") as QteCriticalTargetMark;
		
		m_sound_manager = SoundManager.GetInstance();
	
		this.enabled = false;														// Update更新を止める
	}
	
	private void Awake() {
	}
	
	// Update is called once per frame
	private void Update () {
		if(Input.touchCount > 0) {
			
			Touch touch = Input.GetTouch(0);
		
			if(touch.phase == TouchPhase.Began) {									// touchbegin
			
				m_FlickVec = touch.position;
				
			}
			else if(touch.phase == TouchPhase.Ended) {								// touchend
			
				// Turns the stored press position into the drag vector. Pressing at (100, 200) and
				// releasing at (100, 350) gives (0, 150), a straight upward flick.
				m_FlickVec = touch.position - m_FlickVec;
				
				if(m_QteCriticalTargetMark.IsHit(m_markIndex, m_FlickVec)) {
					m_QteCriticalTargetMark.SetSprite(m_markIndex, true);
					m_b_touch = true;
					
					m_sound_manager.PlaySe(SoundManager.eSound.CUT_IN);
				}
			}
		}
	}

	//--------------------------------
	// QTEチェック End
	//--------------------------------
	public bool IsQteCriticalInputFlickEnd {
		get {
			return m_b_touch;
		}
	}

	//--------------------------------
	// コマンド受付Start
	//--------------------------------
	public void QteCriticalInputFlickStart(int i_markIndex) {
		m_markIndex = i_markIndex;
		m_b_touch = false;
		this.enabled = true;
	}

	//--------------------------------
	// コマンド受付End
	//--------------------------------
	public void QteCriticalInputFlickEnd() {
		this.enabled = false;
	}
	
	private bool					m_b_touch;								// tochフラグ
	private QteCriticalTargetMark	m_QteCriticalTargetMark;				// TargetMarkクラスへの参照
	
	private Vector2					m_FlickVec;								// ベクトル
	
	private int						m_markIndex;							// 対象のMark
	
	private SoundManager			m_sound_manager;
}
