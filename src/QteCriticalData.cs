/*
 * Builds a random critical-QTE pattern of one to three target marks. Setup hides every mark, then
 * picks how many to show from the score manager's tutorial, raid-boss and stage-level values. Each
 * shown mark gets a random rotation in 45-degree steps and a fixed horizontal position. QteNumber
 * and getRotation then expose the chosen count and angles.
 */
using UnityEngine;

/**
 * Playerが死ぬまでに発生するクリティカルQTEデータ管理
 * 
 */
public class QteCriticalData : MonoBehaviour {
	//------------------
	// メンバ変数
	QteCriticalTargetMark		m_QteCriticalTargetMark;
	int							m_QteNumber;
	float[]						m_QteRotation = new float[3];

	public TextAsset m_textFile = new TextAsset();
	//------------------

	//------------------
	//
	/**
	 * MonoBehaviourクラスからの継承
	 */
	private void Start () 
	{
		m_QteCriticalTargetMark		= base.GetComponent("QteCriticalTargetMark" ) as QteCriticalTargetMark;
    }
	
	// Update is called once per frame
	private void Update ()
	{
	}
	
	/**
	 * QTEパターンを作成する
	 */
	public void Setup()
	{
		// All three slots are hidden and zeroed first, so marks from an earlier, larger pattern do
		// not stay visible.
		for (int i = 0; i < 3; i++) {
			m_QteCriticalTargetMark.SetVisible(i, false);
			m_QteRotation[i] = 0;
		}

		ScoreManager score = ScoreManager.GetInstance();
		// A tutorial, or stage level 0, limits the pattern to one mark. Every other case allows up
		// to three.
		float rand_max = 3;
		if( score.NextTutorial ){
			rand_max = 1;
		}else if( score.NextRaidBoss ){
			rand_max = 3;
		}else if( (int)score.StageLevel == 0 ){
			rand_max = 1;
		}

		// Random.value can be exactly 1, so with rand_max 3 the sum can reach 4. Mathf.Min clamps
		// it back to 3, which keeps the count between 1 and rand_max.
		m_QteNumber = Mathf.Min((int)(Random.value * rand_max) + 1, (int)rand_max);
		
		for (int i = 0; i < m_QteNumber; i++) {
			// Gives 0, 45 and so on up to 315 degrees, or 360 when Random.value is exactly 1.
			m_QteRotation[i] = (int)(Random.value * 8) * 45;
		}
		
		switch (m_QteNumber) {
			// 1個用パターン
			case 1:
				m_QteCriticalTargetMark.SetVisible( 0, true );
				m_QteCriticalTargetMark.SetPos( 0,    0.0f, 0.0f );
				m_QteCriticalTargetMark.SetRotation( 0, m_QteRotation[0] );
				break;
			
			// 2個用パターン
			case 2:
				m_QteCriticalTargetMark.SetVisible( 0, true );
				// Marks are spaced 250 units apart and centred on 0, so two marks sit at ±125 and
				// three at -250, 0 and 250.
				m_QteCriticalTargetMark.SetPos( 0, -125.0f, 0.0f );
				m_QteCriticalTargetMark.SetRotation( 0, m_QteRotation[0] );
				
				m_QteCriticalTargetMark.SetVisible( 1, true );
				m_QteCriticalTargetMark.SetPos( 1,  125.0f, 0.0f );
				m_QteCriticalTargetMark.SetRotation( 1, m_QteRotation[1] );
				break;
			
			// 3個用パターン
			case 3:
				m_QteCriticalTargetMark.SetVisible( 0, true );
				m_QteCriticalTargetMark.SetPos( 0, -250.0f, 0.0f );
				m_QteCriticalTargetMark.SetRotation( 0, m_QteRotation[0] );
				
				m_QteCriticalTargetMark.SetVisible( 1, true );
				m_QteCriticalTargetMark.SetPos( 1,    0.0f, 0.0f );
				m_QteCriticalTargetMark.SetRotation( 1, m_QteRotation[1] );
				
				m_QteCriticalTargetMark.SetVisible( 2, true );
				m_QteCriticalTargetMark.SetPos( 2,  250.0f, 0.0f );
				m_QteCriticalTargetMark.SetRotation( 2, m_QteRotation[2] );
				break;
			default:
				throw new System.Exception("target length is out of range");
		}
	}

	/**
	 * 出題数を返す
	 * 
	 * 引数： なし
	 * 返値： 出題数
	 */
	public int QteNumber
	{
		get { 
			return m_QteNumber; 
		}
	}
	
	/**
	 * 指定の出題の角度を返す
	 * 
	 * 引数： 出題のインデックス
	 * 返値： rotation
	 */
	public float getRotation( int i_Index )
	{
		// Indices 0 to 2 are valid. After Setup, slots at or beyond QteNumber read 0.
		return m_QteRotation[i_Index];
	}
	
}
