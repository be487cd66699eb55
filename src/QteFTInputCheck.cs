/*
 * Steps through the action list from QteFTData one entry at a time, handing each entry to the line
 * or touch input component and advancing once that component reports completion. Each entry runs a
 * START, MAIN, END cycle, where END closes the input and moves on to the next action and the next
 * unused mark. QteStart must run first so the indices are cleared and the state is START.
 */
using UnityEngine;

public class QteFTInputCheck : MonoBehaviour
{
	public enum eState
	{
		START,
		MAIN,
		END,
	}

	private QteFTData m_QteFTData;
	private QteFTInputLine m_qteLine;
	private QteFTInputTouch m_qteTouch;
	private int m_qteMarkIndex;
	private int m_qteIndex = 0;
	private eState  m_state = eState.END;

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		m_qteIndex = 0;
		m_state = eState.END;
		m_QteFTData = GetComponent ("QteFTData") as QteFTData;
		m_qteLine = GetComponent ("QteFTInputLine") as QteFTInputLine;
		m_qteTouch = GetComponent ("QteFTInputTouch") as QteFTInputTouch;

		this.enabled = false;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// This is checked before indexing actionType, because m_qteIndex equals its length once
		// every action is done.
		if( IsSuccess ) return;

		switch( m_QteFTData.actionData.actionType[m_qteIndex] )
		{
		case QteFTData.eActionType.LINE:
			// LINE passes through two marks and LINE2 through three.
			UpdateLine(2);
			break;
		case QteFTData.eActionType.LINE2:
			UpdateLine(3);
			break;
		case QteFTData.eActionType.TOUCH:
			UpdateTouch();
			break;
		}
	}

	/// <summary>
	/// 更新タッチ
	/// </summary>
	private void UpdateTouch()
	{
		switch( m_state )
		{
		case eState.START:
			m_qteTouch.QteFTInputTouchStart(m_qteMarkIndex);
			m_state = eState.MAIN;
			break;
		case eState.MAIN:
			if( m_qteTouch.IsQteFTInputTouchEnd )
			{
				QteFTInputTouchEnd();
			}
			break;
		case eState.END:
			m_qteTouch.QteFTInputTouchEnd();
			m_qteIndex++;
			// Marks are consumed in order: for actions [LINE, TOUCH], the line uses marks 0 and 1
			// and the touch uses mark 2.
			m_qteMarkIndex++;
			m_state = eState.START;
			break;
		}
	}

	/// <summary>
	/// 更新ライン
	/// </summary>
	/// <param name="i_markPassNum">通過マーク数</param>
	private void UpdateLine(int i_markPassNum)
	{
		switch( m_state )
		{
		case eState.START:
			m_qteLine.QteFTInputLineStart(m_qteMarkIndex, i_markPassNum);
			m_state = eState.MAIN;
			break;
		case eState.MAIN:
			if( m_qteLine.IsQteFTInputLineEnd )
			{
				QteFTInputLineEnd();
			}
			break;
		case eState.END:
			m_qteLine.QteFTInputLineEnd();
			m_qteIndex++;
			m_qteMarkIndex += i_markPassNum;
			m_state = eState.START;
			break;
		}
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		m_qteIndex = 0;
		m_qteMarkIndex = 0;
		m_state = eState.START;
	}

	/// <summary>
	/// QTEラインの入力を終了
	/// </summary>
	public void QteFTInputLineEnd()
	{
		m_state = eState.END;
	}

	/// <summary>
	/// QTEタッチの入力を終了
	/// </summary>
	public void QteFTInputTouchEnd()
	{
		m_state = eState.END;
	}

	/// <summary>
	/// 成功かどうか
	/// </summary>
	public bool IsSuccess
	{
		get
		{
			return m_qteIndex >= m_QteFTData.actionData.actionType.Length ? true : false;
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void QteStart()
	{
		Clear();
		m_QteFTData.Setup();
		this.enabled = true;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void QteEnd()
	{
		// Both input components are disabled as well, so neither keeps reading touches after the
		// QTE ends.
		this.enabled = false;
		m_qteLine.QteFTInputLineEnd();
		m_qteTouch.QteFTInputTouchEnd();
	}
}
