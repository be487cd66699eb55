/*
 * Runs one QTE built from the QteSC components on the Qte object, driven by the state updates of
 * QteBase. The start state launches every part and moves on. The main state waits for time-out or
 * success, then ends all parts and records and plays the result. The result state waits
 * COMP_WAIT_TIME before moving on, and completeQte ends the result presentation.
 */
using UnityEngine;

public class QteSC : QteBase
{
    const float COMP_WAIT_TIME = 0.3f;
    private QteSCLeftTime m_QteSCLeftTime;
    private QteSCInputCheck m_QteSCInputCheck;
    private QteSCInputResult m_QteSCInputResult;
	private QteSCTargetMark m_QteSCTargetMark;
	private QteSCTargetLine m_QteSCTargetLine;
	private QteSCTargetCounter m_QteSCTargetCounter;
    private SoundManager m_sound;
    private float m_comp_wait_cnt;

    void Awake()
    {
    }

    void Start()
    {
        // All references come from this one object found by name, so every QteSC component must
        // sit on the Qte object.
        GameObject p_obj = GameObject.Find("Qte");

		m_QteSCLeftTime = p_obj.GetComponent ("QteSCLeftTime") as QteSCLeftTime;
		m_QteSCInputCheck = p_obj.GetComponent ("QteSCInputCheck") as QteSCInputCheck;
		m_QteSCInputResult = p_obj.GetComponent ("QteSCInputResult") as QteSCInputResult;
		m_QteSCTargetMark = p_obj.GetComponent ("QteSCTargetMark") as QteSCTargetMark;
		m_QteSCTargetLine = p_obj.GetComponent ("QteSCTargetLine") as QteSCTargetLine;
		m_QteSCTargetCounter = p_obj.GetComponent ("QteSCTargetCounter") as QteSCTargetCounter;

        m_sound = SoundManager.GetInstance();

        stopQte();
    }

    protected override void UpdateWait()
    {
    }

    protected override void UpdateStart()
    {
        if (m_sound != null)
        {
            m_sound.PlaySe(SoundManager.eSound.QTE_START);
        }

		m_QteSCInputCheck.QteStart ();
		m_QteSCLeftTime.QteStart();
		m_QteSCTargetMark.QteStart ();
		m_QteSCTargetLine.QteStart ();
		m_QteSCTargetCounter.QteStart ();

        setNextState();
    }

    protected override void UpdateMain()
    {
        // Time-out is tested first, so if time runs out on the same frame the last input succeeds,
        // the result is a failure.
        if (m_QteSCLeftTime.IsTimeOver)
        {
            m_QteSCInputCheck.QteEnd();
			m_QteSCLeftTime.QteEnd();
			m_QteSCTargetMark.QteEnd();
			m_QteSCTargetLine.QteEnd();
			m_QteSCTargetCounter.QteEnd();

            m_QteSCInputResult.Results = QteSCInputResult.eResult.FAILURE;
            m_QteSCInputResult.Play();

            // Resets the counter used by UpdateResult, so the 0.3 second wait is measured from the
            // moment the result is set.
            m_comp_wait_cnt = 0.0f;
            setNextState();
        }
        else if (m_QteSCInputCheck.IsSuccess)
        {
            m_QteSCInputCheck.QteEnd();
			m_QteSCLeftTime.QteEnd();
			m_QteSCTargetMark.QteEnd();
			m_QteSCTargetLine.QteEnd();
			m_QteSCTargetCounter.QteEnd();

            m_QteSCInputResult.Results = QteSCInputResult.eResult.SUCCESS;
            m_QteSCInputResult.Play();

            m_comp_wait_cnt = 0.0f;
            setNextState();
        }
    }

    protected override void UpdateResult()
    {
        m_comp_wait_cnt += Time.deltaTime;
        // At 60 frames per second, the wait passes after about 18 frames.
        if (m_comp_wait_cnt >= COMP_WAIT_TIME)
        {

            m_comp_wait_cnt = 0.0f;
            setNextState();
        }
    }

    protected override void UpdateComplete()
    {
    }

    public override bool isSuccess()
    {
        return m_QteSCInputResult.Results == QteSCInputResult.eResult.SUCCESS;
    }

    public override bool isFailed()
    {
        // This is also true while no result is set, since it is only the negation of isSuccess.
        return !isSuccess();
    }

    public override void SetLeftTime(float i_time)
    {
        m_QteSCLeftTime.SetLeftTime(i_time);
    }

    public override bool startQte()
    {
        // A QTE can only start from WAIT; in any other state nothing changes and false is
        // returned.
        if (m_QteState != QteDefine.State.WAIT)
        {
            return false;
        }

        base.startQte();
        setNextState();

        return true;
    }

    public override void completeQte()
    {
        m_QteSCInputResult.End();
        setNextState();
    }

	public override void pauseQte()
	{
		// Only the marks and the timer pause; the input check, line and counter stay enabled.
		m_QteSCTargetMark.QtePause ();
		m_QteSCLeftTime.QtePause ();
	}

	public override void resumeQte()
	{
		m_QteSCTargetMark.QteResume ();
		m_QteSCLeftTime.QteResume ();
	}
}
