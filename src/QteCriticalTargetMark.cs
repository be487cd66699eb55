/*
 * Owns the three on-screen marks of the critical QTE. Each mark is a parent object holding a
 * waiting panel (mark and arrow) and a clear panel with its own animation. Start finds them by
 * name and hides them. QteStart restores full alpha and enables Update, which fades the marks in
 * use with the remaining-time ratio. IsHit checks a flick's direction against the rotation
 * QteCriticalData gives for a mark, SetSprite swaps a mark to its clear panel, and QteEnd lets the
 * last clear animation finish before everything is hidden.
 */
using UnityEngine;

public class QteCriticalTargetMark : MonoBehaviour {

	public  struct MarkData {
		public GameObject	parent;											// 親
		public UIPanel		baseObject;										// 待機状態オブジェクト
		public UIPanel		clearObject;									// Clear状態オブジェクト
		public UISprite		arrow;											// 矢印
		public UISprite		mark;											// 印
		
		public Color		fromColor;										// 点滅開始色
		public Color		toColor;										// 点滅終了色
		
		public UISprite		clearArrow;										// クリア矢印
		public UISprite		clearMark;										// クリア印
	};
	
	public const int MARK_MAX = 3;

	// Use this for initialization
	private void Start () {
		m_QteCriticalLeftTime		= GetComponent("QteCriticalLeftTime") as QteCriticalLeftTime;
		m_QteCriticalData			= GetComponent("QteCriticalData") as QteCriticalData;

		// マウスFind
		for(int i = 0; i < MARK_MAX; i++) {
			string strRootName				= "CQTE_" + (i + 1);
			string strBaseObjectName		= "base_" + (i + 1);
			string strArrowName				= "Arrow_" + (i + 1);
			string strMarkName				= "Sprite (CQTEmark)";
			
			string strClearObjectName		= "clear_" + (i + 1);
			string strClearArrowName		= "clearArrow";
			string strClearMarkName			= "Sprite (CQTE_base_ov)";
			
			m_Mark[i].parent				= GameObject.Find(strRootName);
			m_Mark[i].baseObject			= GameObject.Find(strRootName + "/" + strBaseObjectName).GetComponent("UIPanel") as UIPanel;
			m_Mark[i].clearObject			= GameObject.Find(strRootName + "/" + strClearObjectName).GetComponent("UIPanel") as UIPanel;
			
			m_Mark[i].arrow					= GameObject.Find(strRootName + "/" + strBaseObjectName + "/" + strArrowName).GetComponent("UISprite") as UISprite;
			m_Mark[i].mark					= GameObject.Find(strRootName + "/" + strBaseObjectName + "/" + strMarkName).GetComponent("UISprite") as UISprite;
			
			m_Mark[i].clearArrow			= GameObject.Find(strRootName + "/" + strClearObjectName + "/" + strClearArrowName).GetComponent("UISprite") as UISprite;
			m_Mark[i].clearMark				= GameObject.Find(strRootName + "/" + strClearObjectName + "/" + strClearMarkName).GetComponent("UISprite") as UISprite;
				
			m_Mark[i].baseObject.enabled	= false;
			m_Mark[i].clearObject.enabled	= false;
		}
				
		m_bQteEnd						= false;
		
		m_is_pause						= false;
		
		this.enabled					= false;		// Update更新を止める
	}
	
	private void Awake() {
	}
	
	
	// Update is called once per frame
	private void Update () {
		
		// The marks and arrows of the marks in use fade from alpha 1 to 0 as time runs out.
		// QteNumber must not exceed MARK_MAX, or the index goes past the end of m_Mark.
		float a_fRate = m_QteCriticalLeftTime.GetLeftTimeRate();							// タイムゲージ
				
		for(int i = 0; i < m_QteCriticalData.QteNumber;i++) {
			m_Mark[i].mark.alpha = a_fRate;
			m_Mark[i].arrow.alpha = a_fRate;
		}
				

		if(m_bQteEnd) {
			// Waits on the clear animation of the last mark in use, since marks are cleared in
			// order; with QteNumber 2 that is m_Mark[1].
			if(!m_Mark[m_QteCriticalData.QteNumber - 1].clearObject.animation.isPlaying) {
				for(int i = 0; i < MARK_MAX; i++) {
					m_Mark[i].baseObject.enabled	= false;
					m_Mark[i].clearObject.enabled	= false;
					
					m_Mark[i].mark.alpha			= 0;
					m_Mark[i].arrow.alpha			= 0;
					
					// SetSprite(i, false) runs after the lines above. Each base panel therefore
					// ends up enabled again, but with its mark and arrow at alpha 0, and each
					// clear animation rewound and stopped.
					SetSprite(i, false);
				}
				
				this.enabled					= false;		// Update更新を止める
			}
		}
	}
	
	//--------------------------------
	// マーク値を全て取ってくる
	//--------------------------------
	public MarkData GetMarkData(int i_index) {
		return m_Mark[i_index];
	}
	
	//--------------------------------
	// バッチを設定
	//--------------------------------
	public void SetSprite(int i_index, bool i_b_on) {
		if(i_b_on) {
			m_Mark[i_index].baseObject.enabled		= false;
			m_Mark[i_index].clearObject.enabled		= true;
			
			// Rewinding before Play restarts the clear animation from its first frame even if it
			// already played for this mark.
			m_Mark[i_index].clearObject.animation.Rewind();
			m_Mark[i_index].clearObject.animation.Play();
		}
		else {
			m_Mark[i_index].baseObject.enabled		= true;
			m_Mark[i_index].clearObject.enabled		= false;
			
			m_Mark[i_index].clearObject.animation.Rewind();
			m_Mark[i_index].clearObject.animation.Stop();
		}
	}
	
	//--------------------------------
	// 登場位置を設定
	//--------------------------------
	public void SetPos(int i_index, float i_x, float i_y) {
		m_Mark[i_index].parent.transform.localPosition = new Vector3(i_x, i_y, 0);
	}
	
	public Vector3 GetPos(int i_index) {
		return m_Mark[i_index].parent.transform.localPosition;
	}
	
	//--------------------------------
	// 回転角度を設定
	//--------------------------------
	public void SetRotation(int i_index, float i_z) {
		m_Mark[i_index].parent.transform.localRotation = Quaternion.Euler(0, 0, i_z);
	}
	
	//--------------------------------
	// 表示フラグを設定
	//--------------------------------
	public void SetVisible(int i_index, bool i_b_visible) {
		m_Mark[i_index].baseObject.enabled		= i_b_visible;
		m_Mark[i_index].clearObject.enabled		= i_b_visible;
	}

	//--------------------------------
	// GetMarkNumberの取得
	//--------------------------------
	public int GetQteMarkIndex() {
		return m_QteMarkIndex;
	}
	
	//--------------------------------
	// 当たってるか inspection
	//--------------------------------
	public bool IsHit(int i_index, Vector2 i_pos) {
		if(m_is_pause) {
			return false;
		}
	
		// Flick direction in degrees: 0 is straight up and the angle grows anticlockwise. (0, 150)
		// gives 0, a leftward (-150, 0) gives 90, and a rightward (150, 0) gives -90.
		float a_rotation		= Mathf.Atan2(-i_pos.x, i_pos.y) * Mathf.Rad2Deg;
		
		
		float a_data_rotation	= m_QteCriticalData.getRotation(i_index);
		
		// Picks the tolerance slot from the target rotation in 45-degree steps, with the cast
		// applied before the division. A target of 0 gives slot 0, 90 gives 91 / 45 = 2, and 315
		// gives 316 / 45 = 7.
		int a_index = (int)(a_data_rotation + 1) / 45;
		
		
		// Targets at or below zero compare against the raw -180 to 180 angle. A target of 0 with
		// tolerance 30 accepts flicks strictly between -30 and 30, on both sides of straight up.
		if(a_data_rotation <= 0.000001f) {
			
			if(Mathf.Abs(a_rotation) < m_RotationRange[a_index]) {
				return true;
			}
		}
		else {
			// Other targets compare on a 0 to 360 scale. A rightward flick of -90 becomes 270,
			// which is within a 315 target's tolerance only if that tolerance is greater than 45.
			if(a_rotation < 0) {
				a_rotation += 360;
			}
			
			if(Mathf.Abs(a_rotation - a_data_rotation) < m_RotationRange[a_index]) {
				return true;
			}
		}
		
		return false;
	}

	//--------------------------------
	// 消去
	//--------------------------------
	private void Clear() {
		m_QteMarkIndex				= 0;
		
		for(int i = 0; i < MARK_MAX; i++) {
			m_Mark[i].mark.alpha		= 1;
			m_Mark[i].arrow.alpha		= 1;
			
			m_Mark[i].clearMark.alpha	= 1;
			m_Mark[i].clearArrow.alpha	= 1;
			
			m_Mark[i].clearObject.enabled = false;
		}
	}
	
	//--------------------------------
	// Startさせる
	//--------------------------------
	public void QteStart() {
		Clear();
		this.enabled				= true;
		m_bQteEnd				= false;
	}
	
	//--------------------------------
	// Endさせる
	//--------------------------------
	public void QteEnd() {
		m_bQteEnd = true;
	}
	
	//--------------------------------
	// 一時Stop
	//--------------------------------
	public void QtePause() {
		
		for(int i = 0; i < MARK_MAX; i++) {
		}
		
		// Pausing blocks only IsHit; the fade in Update keeps following GetLeftTimeRate.
		m_is_pause = true;
	}
	
	//--------------------------------
	// 一時Stopから戻す
	//--------------------------------
	public void QteResume() {
		for(int i = 0; i < MARK_MAX; i++) {
		}
		
		m_is_pause = false;
	}
	
	// パブリック変数
	public float[]				m_RotationRange = new float[8];							// タッチ可能範囲
	
	// プライベート変数
	private MarkData[]			m_Mark = new MarkData[MARK_MAX];						// Markの座標など
	
	private QteCriticalLeftTime	m_QteCriticalLeftTime;									// 残り時間
	
	private QteCriticalData		m_QteCriticalData;										// -QteCriticalData
	
	private int					m_QteMarkIndex;											// GetMarkNumber
	
	private bool				m_bQteEnd;												// QTEEndFlag
	
	private bool				m_is_pause;												// 停止flag
}
