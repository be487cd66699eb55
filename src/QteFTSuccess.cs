/*
 * Replays a successful QTE as sword strikes. Each frame it checks whether the previous strike has
 * ended and, if so, fires the next action from QteFTData at the matching target marks. A LINE
 * action strikes at the midpoint between two marks, angled along them, and a TOUCH action strikes
 * at one mark. Once all actions are used, it waits for the last strike and the sword effect to
 * finish before setting IsEnd.
 */
using UnityEngine;

/// <summary>
/// QTE的成功演出
/// </summary>
public class QteFTSuccess : MonoBehaviour
{
	// 参照取得
	private QteFTData			m_QteFTData;			// QTEデータ
	private SwordController		m_swordCtrl;			// 剣コントローラ
	private Game2DController	m_2dCtrl;				// ２Ｄコントローラ
	private SoundManager        m_sound;
	
	private int					m_actionTypeIndex;		// アクションタイプインデックス
	private int					m_actionType;			// アクションタイプ
	private int					m_swordType;			// 剣のタイプ
	
	private int					m_markIndex;			// マークインデックス

	private bool				m_b_end = false;		// 終了しているかどうか

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// 参照取得
		m_QteFTData = GetComponent("QteFTData") as QteFTData;
		m_swordCtrl = GameObject.Find ("Sword").GetComponent<SwordController>();
		m_2dCtrl = GameObject.Find("GameSystem").GetComponent<Game2DController>();
        m_sound = SoundManager.GetInstance();

		this.enabled = false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		QteFTData.ActionData data = m_QteFTData.actionData;

		// アクションタイプインデックスが範囲内か
		if( m_actionTypeIndex < data.actionType.Length )
		{
			// アクションタイプが開始か剣が終了しているか
			if( m_actionType == -1 ||
			    m_swordCtrl.IsEnd(m_swordType, m_actionType) )
			{
				Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
				float   angle = 0.0f;
				// Screen.width and Screen.height are ints, so the half sizes are truncated; a
				// width of 855 gives 427.
				float   x = Screen.width  / 2;
				float   y = Screen.height / 2;

				switch( data.actionType[m_actionTypeIndex] )
				{
				case QteFTData.eActionType.LINE:
					{
						Vector3 from_pos = data.target[m_markIndex].pos;
						Vector3 to_pos   = data.target[m_markIndex + 1].pos;
					
						from_pos.x += x;
						from_pos.y += y;

						to_pos.x += x;
						to_pos.y += y;

						Vector3 point = to_pos - from_pos;

						// On an 854x480 screen, marks at (-100,0) and (100,0) become (327,240) and
						// (527,240). This gives an angle of 0 radians, negated, and a midpoint of
						// (427,240).
						angle = -Mathf.Atan2(point.y, point.x);

						point *= 0.5f;
						point += from_pos;
					
						pos = point;

						m_markIndex += 2;
						m_actionType = 0;
					}
					break;
				case QteFTData.eActionType.TOUCH:
					pos = data.target[m_markIndex].pos;

					pos.x += x;
					pos.y += y;

					m_markIndex++;
					m_actionType = 1;
					break;
				}

				// Wraps the mark index back to 0 once it reaches the number of targets.
				if( data.target.Length <= m_markIndex )
				{
					m_markIndex = 0;
				}

				// 剣を使用する
				m_swordCtrl.Use(m_swordType, m_actionType, pos, angle);
				m_2dCtrl.PlaySwordEffect ();
                if (m_sound != null)
                {
                    m_sound.PlaySe(SoundManager.eSound.SWORD_STAB_SMALL);
                }

				m_actionTypeIndex++;
			}
		}
		else
		{
			// 剣が終了しているか
			// エフェクトが終了しているか
			if( m_swordCtrl.IsEnd(m_swordType, m_actionType) &&
			   !m_2dCtrl.IsPlayingSwordEffect () )
			{
				m_b_end = true;
			}
		}
	}

	/// <summary>
	/// 成功開始
	/// </summary>
	public void SuccessStart()
	{
		m_swordType = 0;
		// -1 means no strike has been made yet, so the first action fires on the first update
		// without asking the sword.
		m_actionType = -1;
		m_actionTypeIndex = 0;
		m_markIndex = 0;
		m_b_end = false;

		this.enabled = true;
	}

	/// <summary>
	/// 成功終了
	/// </summary>
	public void SuccessEnd()
	{
		this.enabled = false;
	}

	/// <summary>
	/// （アクセサ）終了したかどうか
	/// </summary>
	public bool IsEnd
	{
		get
		{
			return m_b_end;
		}
	}
}
