/**
 * クリティカルQTE
 * 指定のサークル上のゲージを狙ったところで止めるやつ
 */
using UnityEngine;

/// <summary>
/// A critical QTE that runs through four components on the "Qte" object: a timer, an input check, a
/// result display and the target marks.
/// </summary>
public class QteCritical : QteBase {
	//------------------
	// 定数定義
	private const float COMP_WAIT_TIME = 0.3f;
	
	//------------------
	// メンバ変数
	QteCriticalLeftTime			m_QteCriticalLeftTime;
	QteCriticalInputCheck		m_QteCriticalInputCheck;
	QteCriticalInputResult		m_QteCriticalInputResult;
	QteCriticalTargetMark		m_QteCriticalTargetMark;

	//ＳＥ
	SoundManager	m_sound;

	/// <summary>
	/// Counts the seconds spent in RESULT. It is reset both when entering and when leaving that
	/// state.
	/// </summary>
	float			m_comp_wait_cnt;

	//------------------
	//
	/**
	  * MonoBehaviourクラスからの継承
	  */
	private void Awake () 
	{
	}

	/**
	  * MonoBehaviourクラスからの継承
	  */
	private void Start ()
	{
		GameObject qte					= GameObject.Find ( "Qte" );
		
		m_QteCriticalLeftTime			= qte.GetComponent( "QteCriticalLeftTime" )  as QteCriticalLeftTime;
		m_QteCriticalInputCheck			= qte.GetComponent( "QteCriticalInputCheck" )  as QteCriticalInputCheck;
		m_QteCriticalInputResult		= qte.GetComponent( "QteCriticalInputResult" )  as QteCriticalInputResult;
		m_QteCriticalTargetMark			= qte.GetComponent( "QteCriticalTargetMark" )  as QteCriticalTargetMark;
		
		m_sound = SoundManager.GetInstance();

		// Sets WAIT and disables the component, so nothing runs until the controller starts it.
		stopQte();
	}
	
	/**
	 *	継承先がオーバーライドするメソッド
	 */

	/**
	 *	待機中処理
	 */
	protected override void UpdateWait()
	{
	}
	
	/**
	 *	QTE開始処理
	 */
	protected override void UpdateStart()
	{
		if( m_sound != null ){
			m_sound.PlaySe( SoundManager.eSound.QTE_START );
		}

		m_QteCriticalInputCheck.QteStart();
		m_QteCriticalLeftTime.QteStart();
		m_QteCriticalTargetMark.QteStart();
		
		// The sound and the three components are started once. RUN begins on the next frame.
		setNextState();
	}

	/**
	 *	QTEメイン処理
	 */
	protected override void UpdateMain()
	{
		// The timeout is checked before the input, so if both are true in the same frame, the
		// result is FAILURE.
		if( m_QteCriticalLeftTime.IsTimeOver )
		{
			m_QteCriticalInputCheck.QteEnd();
			m_QteCriticalLeftTime.QteEnd();
			m_QteCriticalTargetMark.QteEnd();
			
			m_QteCriticalInputResult.Results	= QteCriticalInputResult.eResult.FAILURE;
			m_QteCriticalInputResult.Play();
			
			m_comp_wait_cnt = 0.0f;

			// Both outcomes end all three components, show the result and reset the wait counter
			// before moving to RESULT.
			setNextState();
		}
		else if( m_QteCriticalInputCheck.IsSuccess )
		{
			m_QteCriticalInputCheck.QteEnd();
			m_QteCriticalLeftTime.QteEnd();
			m_QteCriticalTargetMark.QteEnd();
			
			m_QteCriticalInputResult.Results	= QteCriticalInputResult.eResult.SUCCESS;
			m_QteCriticalInputResult.Play();

			m_comp_wait_cnt = 0.0f;
			
			setNextState();
		}
	}
	
	/**
	 *	QTE結果処理
	 */
	protected override void UpdateResult()
	{
		// At 60 frames per second, about 18 frames pass before the 0.3-second wait ends and the
		// state reaches COMPLETE.
		m_comp_wait_cnt += Time.deltaTime;

		// Complete wait
		if( m_comp_wait_cnt >= COMP_WAIT_TIME )
		{
			m_comp_wait_cnt = 0.0f;
			
			setNextState();
		}
	}
	
	/**
	 *	QTE終了済処理
	 */
	protected override void UpdateComplete()
	{
	}

	/**
	 * QTEでタイミングよく取れたかを返す
	 */
	public override bool isSuccess()
	{
		// isFailed is the plain negation of this, so exactly one of the two is true at any time.
		return m_QteCriticalInputResult.Results == QteCriticalInputResult.eResult.SUCCESS;
	}

	/**
	 * QTEでタイミングよく取れなかったかを返す
	 */
	public override bool isFailed()
	{
		return !isSuccess();
	}

	/// <summary>
	/// time for qte
	/// </summary>
	/// <param name="i_time"></param>
	public override void SetLeftTime(float i_time)
	{
		m_QteCriticalLeftTime.SetLeftTime(i_time);
	}

	/**
	 *	QTE開始要求
	 *  
	 *  引数： なし
	 *  返値： 呼び出し成功ならtrue, 既にQTE実行中ならfalse
	 */
	public override bool startQte()
	{
		// QTE待機中なら
		if (m_QteState == QteDefine.State.WAIT) {
			// The base call resets to WAIT and enables the component. setNextState then moves to
			// START, so the next Update runs UpdateStart. Any other state returns false and
			// changes nothing.
			base.startQte();
			setNextState();
			return true;
		}

		// 何もしない
		return false;
	}
	
	/**
	 * Qteのクリア
	 */
	public override void completeQte()
	{
		m_QteCriticalInputResult.End();

		// Called after COMPLETE, this moves back to WAIT, which lets QteController.startQte start
		// the next QTE.
		setNextState();
	}

	/// <summary>
	/// pause Qte
	/// </summary>
	public override void pauseQte()
	{
		// Only the target mark and the timer are told to pause. The hooks themselves stop through
		// the Pause flag that QteController sets.
		m_QteCriticalTargetMark.QtePause();
		m_QteCriticalLeftTime.QtePause();
	}

	/// <summary>
	/// resume Qte
	/// </summary>
	public override void resumeQte()
	{
		m_QteCriticalTargetMark.QteResume();
		m_QteCriticalLeftTime.QteResume();
	}
}
