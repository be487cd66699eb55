/*
 * Runs the FT quick-time event through the QteBase state handlers, coordinating the time-limit,
 * input-check, result, target-mark and target-line components found on the object named Qte.
 * startQte moves on from WAIT. UpdateStart starts every component, and UpdateMain waits for a
 * time-out or a success, then stops the components and plays the result. UpdateResult holds for
 * COMP_WAIT_TIME, and completeQte ends the result effect and moves on again.
 */
using UnityEngine;

public class QteFT : QteBase {

	private const float COMP_WAIT_TIME = 0.3f;	// 成功条件終了演出time

	private QteFTLeftTime		m_QteFTLeftTime;
	private QteFTInputCheck		m_QteFTInputCheck;
	private QteFTInputResult	m_QteFTInputResult;
	private QteFTTargetMark		m_QteFTTargetMark;
	private QteFTTargetLine		m_QteFTTargetLine;
	
	private SoundManager		m_sound;
	
	private float				m_comp_wait_cnt;
	
	private void Awake() {
	}

	// Use this for initialization
	private void Start() {		
		GameObject baseObject = GameObject.Find("Qte");
		
		m_QteFTLeftTime		 = baseObject.GetComponent("QteFTLeftTime") as QteFTLeftTime;
		m_QteFTInputCheck	 = baseObject.GetComponent("QteFTInputCheck") as QteFTInputCheck;
		m_QteFTInputResult   = baseObject.GetComponent("QteFTInputResult") as QteFTInputResult;
		m_QteFTTargetMark	 = baseObject.GetComponent("QteFTTargetMark") as QteFTTargetMark;
		m_QteFTTargetLine	 = baseObject.GetComponent("QteFTTargetLine") as QteFTTargetLine;
		
		m_sound = SoundManager.GetInstance();
		
		
		stopQte();								// updateWaitへ
	}

	protected override void UpdateWait() {
	}
	
	protected override void UpdateStart() {
		if(m_sound != null)
		{
			m_sound.PlaySe(SoundManager.eSound.QTE_START);
		}
		m_QteFTInputCheck.QteStart();
		m_QteFTLeftTime.QteStart();
		m_QteFTTargetMark.QteStart();
		m_QteFTTargetLine.QteStart();
		
		setNextState();
	}
	
	protected override void UpdateMain() {

		// Time-out is tested first, so if time runs out in the same frame as the final successful
		// input, the result is FAILURE.
		if(m_QteFTLeftTime.IsTimeOver) {
			m_QteFTInputCheck.QteEnd();
			m_QteFTLeftTime.QteEnd();
			m_QteFTTargetMark.QteEnd();
			m_QteFTTargetLine.QteEnd();
						
			m_QteFTInputResult.Results	= QteFTInputResult.eResult.FAILURE;
			m_QteFTInputResult.Play();
			
			m_comp_wait_cnt = 0;
			
			setNextState();
		}
		else if(m_QteFTInputCheck.IsSuccess) {
			m_QteFTInputCheck.QteEnd();
			m_QteFTLeftTime.QteEnd();
			m_QteFTTargetMark.QteEnd();
			m_QteFTTargetLine.QteEnd();
			
			m_QteFTInputResult.Results	= QteFTInputResult.eResult.SUCCESS;
			m_QteFTInputResult.Play();
			
			m_comp_wait_cnt = 0;

			setNextState();
		}
	}
	
	protected override void UpdateResult() {
		this.m_comp_wait_cnt += Time.deltaTime;
		
		// m_comp_wait_cnt was zeroed in UpdateMain, so this moves on once 0.3 s of deltaTime has
		// added up.
		if(this.m_comp_wait_cnt >= COMP_WAIT_TIME) {
			m_comp_wait_cnt = 0;
			setNextState();
		}
	}
	
	protected override void UpdateComplete() {

	}
	
	//QTE成功したか
	public override bool isSuccess() {
		//結果を調べる
		if(m_QteFTInputResult.Results == QteFTInputResult.eResult.SUCCESS) {
			return true;
		}
		
		return false;
	}
	
	//QTE失敗したか
	public override bool isFailed(){
		// Any result other than SUCCESS counts as failed, including NONE before a result is set.
		return this.isSuccess() ? false : true;
	}
	
	//制限time設定
	public override void SetLeftTime(float i_time) {
		m_QteFTLeftTime.SetLeftTime(i_time);
	}
	
	// QTEを開始
	public override bool startQte() {
		//idle状態のときだけstartQte()できる
		if(m_QteState == QteDefine.State.WAIT) {
	
			base.startQte();
			
			setNextState();
			
			return true;
		}
		
		return false;
	}
	
	// QTEを終了
	public override void completeQte() {
		m_QteFTInputResult.End();
		
		setNextState();
	}
	
	// QTEを一時停止
	public override void pauseQte() {
		// Only the mark and the timer pause; the input check keeps running.
		m_QteFTTargetMark.QtePause();
		m_QteFTLeftTime.QtePause();
	}
	
	// QTE再開
	public override void resumeQte() {
		m_QteFTTargetMark.QteResume();
		m_QteFTLeftTime.QteResume();
	}
}
