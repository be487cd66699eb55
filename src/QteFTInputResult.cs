/*
 * Plays the success or failure presentation chosen by Results and reports when it has finished.
 * Results must be set before Play. End stops the matching presentation and resets Results to NONE.
 */
using UnityEngine;

/// <summary>
/// QTE的成功・失敗演出
/// </summary>
public class QteFTInputResult : MonoBehaviour
{
	public enum eResult
	{
		NONE,
		SUCCESS,
		FAILURE,
	}

	private QteFTFailure m_QteFTFailure;
	private QteFTSuccess m_QteFTSuccess;
	private eResult m_result;

	/// <summary>
	/// 開始
	/// </summary>
	void Start ()
	{
		m_QteFTFailure = GetComponent ("QteFTFailure") as QteFTFailure;
		m_QteFTSuccess = GetComponent ("QteFTSuccess") as QteFTSuccess;

		this.enabled = false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
	}

	/// <summary>
	/// (アクセサ)結果
	/// </summary>
	public eResult Results
	{
		get
		{
			return m_result;
		}

		set
		{
			m_result = value;
		}
	}

	/// <summary>
	/// 再生
	/// </summary>
	public void Play()
	{
		switch( m_result )
		{
		case eResult.SUCCESS:
			m_QteFTSuccess.SuccessStart();
			break;
		case eResult.FAILURE:
			m_QteFTFailure.FailureStart();
			break;
		}
		
		// With NONE nothing plays, yet the component is still enabled.
		this.enabled = true;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void End()
	{
		switch( m_result )
		{
		case eResult.SUCCESS:
			m_QteFTSuccess.SuccessEnd();
			break;
		case eResult.FAILURE:
			m_QteFTFailure.FailureEnd();
			break;
		}

		// The result is cleared only after the switch above, because the switch needs the old
		// value to stop the right presentation.
		m_result = eResult.NONE;
		this.enabled = false;
	}

	/// <summary>
	/// 終了しているかどうか
	/// </summary>
	public bool IsEnd
	{
		get
		{
			bool is_end = false;

			switch( m_result )
			{
			case eResult.SUCCESS:
				if( m_QteFTSuccess.IsEnd ) is_end = true;
				break;
			case eResult.FAILURE:
				if( m_QteFTFailure.IsEnd ) is_end = true;
				break;
			}

			// NONE yields false, so after End this stays false until a new result is set and
			// played.
			return is_end;
		}
	}
}
