/*
 * Plays the success effect as a series of sword strikes, one per mark, in mark order. SuccessStart
 * resets the counters and enables Update. Each frame, Update starts the next strike once the
 * previous sword action has ended, aiming it at the next mark's position. After QteNumber strikes
 * it waits for both the sword action and the 2D sword effect to finish before IsEnd reads true.
 */
using UnityEngine;

public class QteCriticalSuccess : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		m_QteCriticalData		= GetComponent("QteCriticalData") as QteCriticalData;
		m_QteCriticalTargetMark	= GetComponent("QteCriticalTargetMark") as QteCriticalTargetMark;
		
		m_swordCtrl			= GameObject.Find("Sword").GetComponent<SwordController>();
		
		m_2dCtrl			= GameObject.Find("GameSystem").GetComponent<Game2DController>();
		m_sound = SoundManager.GetInstance();
		
		this.enabled		= false;															// Update更新を止める
	}
	
	// Update is called once per frame
	private void Update () {
		if(m_actionTypeIndex < m_QteCriticalData.QteNumber) {
			// m_actionType is -1 only before the first strike, so that strike starts at once
			// without asking the sword whether an earlier action has ended.
			if(m_actionType == -1 || m_swordCtrl.IsEnd(m_swordType, m_actionType)) {
				float a_fPower = 0;				// 対象の強さ
				// Shifts the mark's local position by half the screen size, halved by an integer
				// shift. On a 1280×720 screen, a mark at (-100, 50) becomes (540, 410).
				float a_WidthHarfSize = Screen.width >> 1;
				float a_HeightHarfSize = Screen.height >> 1;
								
				Vector3	a_vec = m_QteCriticalTargetMark.GetPos(m_markIndex);
				a_vec.x += a_WidthHarfSize;
				a_vec.y += a_HeightHarfSize;
				
				m_markIndex++;
				
				
				m_actionType = 0;
				m_swordCtrl.Use (m_swordType, m_actionType, a_vec, a_fPower);		// 順番に切りつける
				m_2dCtrl.PlaySwordEffect();
				if(m_sound != null)
				{
					m_sound.PlaySe(SoundManager.eSound.SWORD_STAB_SMALL);
				}
				m_actionTypeIndex++;
			}
		}
		else{
			// Both checks must pass, so the end flag waits for whichever of the sword action and
			// the 2D effect runs longer.
			if(m_swordCtrl.IsEnd(m_swordType, m_actionType) && m_2dCtrl.IsPlayingSwordEffect()==false){
				m_b_end = true;
			}
		}
	}
	
	//--------------------------------
	// 演出開始を通知するcall-back
	//--------------------------------
	public void SuccessStart() {
		m_swordType			= 0;
		m_actionType		= -1;
		m_actionTypeIndex	= 0;
		m_markIndex			= 0;
		
		m_b_end				= false;
		
		this.enabled		= true;																// UpdateDepart!!!
	}
	
	//--------------------------------
	// 演出終わりを通知するcall-back
	//--------------------------------
	public void SuccessEnd() {
		this.enabled		= false;															// Update更新を止める
	}
	
	//--------------------------------
	// SuccessEndinspectionするプロパティ
	//--------------------------------
	public bool IsEnd {
		get {
			return m_b_end;
		}
	}

	private QteCriticalData			m_QteCriticalData;											// QteCriticalData
	private QteCriticalTargetMark	m_QteCriticalTargetMark;									// TargetMarkData

	private SwordController			m_swordCtrl;												// 剣のController
	
	private Game2DController			m_2dCtrl;													// 2Dエフェクト
	
	private int						m_actionTypeIndex;											// Action回数
	private int 					m_actionType;												// SwordのActionタイプ
	private int						m_swordType;												// Sword切り方
	private int						m_markIndex;												// Mark番号
	
	private bool					m_b_end;													// 終了フラグ
	private SoundManager			m_sound;													// サウンド用
}
