/**
 * QTE基底クラス
 */
using UnityEngine;

/// <summary>
/// Base for QTE components. Each frame, Update calls one of five per-state hooks, and subclasses
/// move through the states by calling setNextState.
/// </summary>
public abstract class QteBase : MonoBehaviour {
	//------------------
	// メンバ変数
	protected QteDefine.State	m_QteState;
	public QteDefine.State QteState {
		get { 
			return m_QteState; 
		}

		set{
			m_QteState = value;
		}
		
	}
	
	private bool m_is_pause;
	public bool Pause {
		get { 
			return m_is_pause; 
		}
		
		set{
			m_is_pause = value;
		}
		
	}
	
	protected abstract void UpdateWait();
	protected abstract void UpdateStart();
	protected abstract void UpdateMain();
	protected abstract void UpdateResult();
	protected abstract void UpdateComplete();
	public abstract bool isSuccess(); 
	public abstract bool isFailed(); 
	public abstract void SetLeftTime(float i_time);

	//------------------
	/**
	 * MonoBehaviourクラスからの継承
	 */
	private void Update () 
	{
		// A paused QTE skips its hooks entirely, so time counted inside a hook, such as
		// QteCritical's result wait, stops as well.
		if( Pause )
		{
			return;
		}

		switch (m_QteState) {
			case QteDefine.State.WAIT:		UpdateWait();		break;
			case QteDefine.State.START:		UpdateStart();		break;
			case QteDefine.State.RUN:		UpdateMain();		break;
			case QteDefine.State.RESULT:	UpdateResult();		break;
			case QteDefine.State.COMPLETE:	UpdateComplete();	break;
		}
	}
	
	/**
	 *	継承先がオーバーライドするメソッド
	 */


	
	/**
	 *	QTE開始要求
	 *  
	 *  引数： なし
	 *  返値： 呼び出し成功ならtrue, 既にQTE実行中ならfalse
	 */
	public virtual bool startQte()
	{
		Pause = false;

		// Resetting to WAIT and enabling the component restarts the cycle. This base version
		// always returns true, so only an override such as QteCritical.startQte checks whether a
		// QTE is already running.
		m_QteState	= QteDefine.State.WAIT;
		this.enabled	= true;
		
		return true;
	}
	
	/**
	 *	QTE停止要求
	 *  
	 *  引数： なし
	 *  返値： 停止成功ならtrue, 失敗したらfalse
	 */
	public bool stopQte()
	{
		m_QteState	= QteDefine.State.WAIT;
		// Disabling the component stops Unity from calling Update, so no hook runs until startQte
		// enables it again.
		this.enabled	= false;
		
		return true;
	}

	/**
	 * QTE待機中かを返す
	 */
	public bool isWait
	{
		get { return m_QteState == QteDefine.State.WAIT; }
	}
	
	/**
	 * QTE終了しているかを返す
	 */
	public bool isComplete
	{
		get { return m_QteState == QteDefine.State.COMPLETE; }
	}
	
	/**
	 * 状態を次のステップに進める
	 */
	public void setNextState()
	{
		// The cycle is WAIT, START, RUN, RESULT, COMPLETE and back to WAIT. Each call advances
		// exactly one step.
		switch (m_QteState) {
			case QteDefine.State.RUN:		m_QteState = QteDefine.State.RESULT;	break;
			case QteDefine.State.RESULT:	m_QteState = QteDefine.State.COMPLETE;	break;
			case QteDefine.State.START:		m_QteState = QteDefine.State.RUN;		break;
			case QteDefine.State.WAIT:		m_QteState = QteDefine.State.START;		break;
			case QteDefine.State.COMPLETE:	m_QteState = QteDefine.State.WAIT;		break;
		}
	}

	/**
	 * QTEのクリア・一時停止・再開
	 * */
	public abstract void completeQte();
	public abstract void pauseQte();
	public abstract void resumeQte();

}
