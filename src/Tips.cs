/*
 * Shows or hides one tip message from the scene together with shared frame objects: SubWindow,
 * Hukidashi, naviko and a background. Initialize must run before the other methods. It looks up
 * each message by a path built from its index and hides everything it finds. SetVisible then
 * switches one message and all four frame objects on or off together.
 */
using UnityEngine;

public class Tips : MonoBehaviour
{
	public enum eType
	{
		MSG01,
		MSG02,
		MSG03,
		MSG04,
		MSG05,
		MSG06,
		MSG07,
		MSG08,
		MSG09,
		MSG10,
		MSG11,
		MSG12,
		MSG13,
		MSG14,
		MSG15,
		MSG16,
		MSG17,

		NUM
	}

	private GameObject[] m_game_obj;

	private GameObject m_game_obj_window;
	private GameObject m_game_obj_hukidashi;
	private GameObject m_game_obj_navi;
	private GameObject m_game_obj_bg;

	public void Initialize()
	{
		m_game_obj = new GameObject[(int)eType.NUM];

		for (int i = 0; i < (int)eType.NUM; ++i)
		{
			// Index 0 maps to Msg_01 and index 16 to Msg_17 through two-digit zero padding; a
			// message not found stays null and is skipped here and in SetVisible.
			m_game_obj[i] = GameObject.Find(string.Format("Tips_Anchor/Tips_Panel/window/Msg/Msg_{0:D2}", i + 1));
			if (m_game_obj[i] != null)
			{
				m_game_obj[i].SetActiveRecursively(false);
			}
		}

		m_game_obj_window = GameObject.Find("Tips_Anchor/Tips_Panel/window/SubWindow");
		m_game_obj_hukidashi = GameObject.Find("Tips_Anchor/Tips_Panel/window/Hukidashi");
		m_game_obj_navi = GameObject.Find("Tips_Anchor/Tips_Panel/window/naviko");
		m_game_obj_bg = GameObject.Find("Tips_Anchor/Tips_Panel/SubWindow_Back");

		m_game_obj_window.SetActiveRecursively(false);
		m_game_obj_hukidashi.SetActiveRecursively(false);
		m_game_obj_navi.SetActiveRecursively(false);
		m_game_obj_bg.SetActiveRecursively(false);
	}

	public void SetVisible(eType i_type, bool i_visible)
	{
		if (m_game_obj[(int)i_type] != null)
		{
			m_game_obj[(int)i_type].SetActiveRecursively(i_visible);
		}

		// The frame follows only the latest call, so hiding any one message also hides the frame,
		// even while another message is still active.
		m_game_obj_window.SetActiveRecursively(i_visible);
		m_game_obj_hukidashi.SetActiveRecursively(i_visible);
		m_game_obj_navi.SetActiveRecursively(i_visible);
		m_game_obj_bg.SetActiveRecursively(i_visible);
	}

	public void InVisibleAll()
	{
		for (int i = 0; i < (int)eType.NUM; ++i)
		{
			// Each pass hides one message and hides the four frame objects again.
			SetVisible((eType)i, false);
		}
	}
}
