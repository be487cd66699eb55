/*
 * Keeps up to six artifact icon sprites stacked in a column and closes the gaps as icons are shown
 * or hidden. Initialize finds the sprites, disables them and takes the first sprite's position as
 * the top of the column.
 */
using UnityEngine;

public class UIArtifact : MonoBehaviour {

	private const float POS_SPACE = 30.0f;

	private UISprite[] m_sprite;

	private Vector3 m_base_pos;

	public void Initialize()
	{
		m_sprite = new UISprite[6];

		for (int i = 0; i < 6; ++i)
		{
			m_sprite[i] = GameObject.Find(string.Format("Hihou_Panel/Hihou_{0:D2}", i + 1)).GetComponent<UISprite>();

			m_sprite[i].enabled = false;
		}

		m_base_pos = m_sprite[0].transform.localPosition;
	}

	public void SetVisible(ArtifactManager.eArtifact i_type, bool i_enable)
	{
		int pos_count = 0;
		// Enabled sprites are restacked in index order. For example, with only sprites 2 and 5
		// enabled, they land at base y and at base y minus 30.
		for (int i = 0; i < 6; ++i)
		{
			// Only enum values whose integer is 0 to 5 toggle a sprite.
			if (i == (int)i_type)
			{
				m_sprite[i].enabled = i_enable;
			}

			if (m_sprite[i].enabled)
			{
				Vector3 pos = m_sprite[i].transform.localPosition;
				pos.y = m_base_pos.y - POS_SPACE * pos_count;
				m_sprite[i].transform.localPosition = pos;

				++pos_count;
			}

		}
	}
}
