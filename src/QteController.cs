/**
 * QTEコントローラ
 * QTEを制御するクラス
 */
using UnityEngine;

/// <summary>
/// Holds the three QTE kinds found on the "Qte" object and hands each new startQte to the next one
/// in turn. Every other call goes to the current QTE.
/// </summary>
public class QteController : MonoBehaviour {
	//------------------
	// メンバ変数
	QteBase m_CurrentQte;
	QteBase[] m_QteBase = new QteBase[3];
	int m_QteSwitch;

	bool m_is_pause;


	/// <summary>
	/// MonoBehaviourクラスからの継承
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// MonoBehaviourクラスからの継承
	/// </summary>
	private void Start ()
	{
		GameObject qte = GameObject.Find("Qte");

		m_QteBase[0] = qte.GetComponent("QteFT") as QteFT;					// コンポーネントを取得
		
		m_QteBase[1] = qte.GetComponent("QteCritical") as QteCritical;	// コンポーネントを取得
		
		m_QteBase[2] = qte.GetComponent("QteSC") as QteSC;				// コンポーネントを取得
		
		// Starting at index 2 means the first startQte moves to (2+1)%3 = 0. So QteFT runs first,
		// then QteCritical, then QteSC, and the cycle repeats.
		m_QteSwitch	= 2;
		m_CurrentQte = m_QteBase[m_QteSwitch];

		this.m_is_pause = false;
		this.enabled		= false;
	}

	/// <summary>
	/// MonoBehaviourクラスからの継承
	/// </summary>
	private void Update ()
	{
	}
	
	/**
	 *	QTE開始要求
	 *  
	 *  引数： QTEの制限時間
	 *  返値： 呼び出し成功ならtrue, 既にQTE実行中ならfalse
	 */
	public bool startQte( float i_time )
	{
		if (this.m_is_pause) {
			return false;
		}

		// A new QTE is refused while paused, or while the current one has not returned to WAIT.
		// For QteCritical, that happens only when its completeQte moves it from COMPLETE back to
		// WAIT.
		if (!m_CurrentQte.isWait) {
			return false;
		}

		// Qte Change
		m_QteSwitch = (m_QteSwitch+1)%m_QteBase.Length;
		m_CurrentQte = m_QteBase[m_QteSwitch];
		// The time limit is passed before starting, so the chosen QTE's timer already holds it
		// when its START step runs.
		m_CurrentQte.SetLeftTime(i_time);
		return m_CurrentQte.startQte();
		
	}
	
	/**
	 *	QTE停止要求
	 *  
	 *  引数： なし
	 *  返値： 停止成功ならtrue, 失敗したらfalse
	 */
	public bool stopQte()
	{
		return m_CurrentQte.stopQte();
	}

	public void completeQte()
	{
		m_CurrentQte.completeQte();
	}

	public void pauseQte()
	{
		m_CurrentQte.pauseQte();

		// Setting Pause on the QTE stops its Update hooks. The controller's own flag blocks
		// startQte until resumeQte is called.
		m_CurrentQte.Pause	= true;
		this.m_is_pause		= true;
	}

	public void resumeQte()
	{
		m_CurrentQte.resumeQte();

		m_CurrentQte.Pause	= false;
		this.m_is_pause		= false;
	}

	/**
	 * Qteが待機中かを返す
	 */
	public bool isWait
	{
		get { return m_CurrentQte.isWait; }
	}
	
	/**
	 * Qteが終了したかを返す
	 */
	public bool isComplete
	{
		get { return m_CurrentQte.isComplete; }
	}
	
	/**
	 * Qteの結果が成功したかを返す
	 */
	public bool isSuccess
	{
		get { return m_CurrentQte.isSuccess(); }
	}

	/**
	 * Qteの結果が失敗したかを返す
	 */
	public bool isFailed
	{
		get { return m_CurrentQte.isFailed(); }
	}
}
