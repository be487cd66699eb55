/*
 * Base class for the boss result screen items. It holds a UI object found by its scene path and
 * that object's UIPanel. Visibility is the panel's enabled flag, and animation goes through the
 * object's Animation component. It also writes a number into a row of digit sprites, choosing each
 * sprite's name from a ten-entry table indexed by digit value. Subclass constructors call
 * SetUIObject before setting Visible. Until a panel has been found, Visible reads false and
 * ignores writes.
 */
using UnityEngine;

public class UIBossResultItemBase
{
    /// <summary>
    /// Each digit table is indexed by digit value, so entry 0 is the sprite for the digit 0, up to
    /// entry 9.
    /// </summary>
    protected string[] SPRITE_TEXT_NUM_S = new string[]{
		"TextNum_s0", "TextNum_s1", "TextNum_s2", "TextNum_s3", "TextNum_s4",
		"TextNum_s5", "TextNum_s6", "TextNum_s7", "TextNum_s8", "TextNum_s9",
	};

	protected string[] SPRITE_TEXT_NUM = new string[]{
		"TextNum_0", "TextNum_1", "TextNum_2", "TextNum_3", "TextNum_4",
		"TextNum_5", "TextNum_6", "TextNum_7", "TextNum_8", "TextNum_9",
	};

	protected string[] SPRITE_TEXT_NUM_GP = new string[]{
		"TextNum_Gp0", "TextNum_Gp1", "TextNum_Gp2", "TextNum_Gp3", "TextNum_Gp4",
		"TextNum_Gp5", "TextNum_Gp6", "TextNum_Gp7", "TextNum_Gp8", "TextNum_Gp9",
	};

    protected string[] SPRITE_RANK = new string[]{
        "Rank_D", "Rank_C", "Rank_B", "Rank_A", "Rank_S",
    };

    protected GameObject m_ui_obj;
    protected UIPanel m_panel;

	public bool Visible
	{
		get
		{
			if( m_panel != null ) {
				return m_panel.enabled;
			}
			return false;
		}
		set
		{
			if( m_panel != null ) {
				m_panel.enabled = value;
			}
		}
	}

    //---------------------------------------------------------------
	//
    protected bool SetUIObject(string i_ui_obj_path)
    {
        // Returns true only when both the object and its UIPanel are found. If the object is
        // missing, m_panel keeps whatever value it had before.
        m_ui_obj = GameObject.Find( i_ui_obj_path );
        if( m_ui_obj != null ) {
            m_panel = m_ui_obj.GetComponent( "UIPanel" ) as UIPanel;
        }
        else {
            return false;
        }

        if( m_panel != null ) {
            return true;
        }

        return false;
    }

    //---------------------------------------------------------------
	//
    public void PlayAnim()
    {
        if( m_ui_obj != null ) {
            m_ui_obj.animation.Play();
        }
    }

    //---------------------------------------------------------------
	//
    public bool IsPlayAnim()
    {
        if( m_ui_obj != null ) {
            return m_ui_obj.animation.isPlaying;
        }
        return false;
    }

	//---------------------------------------------------------------
	//
	protected void SetSpriteUI( long i_num, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list, bool i_left )
	{
		// The digit count comes from the decimal string, and fig becomes 10 to the power of (count
		// - 1). For example, 345 gives num 3 and fig 100.
		int num = i_num.ToString().Length;
		int fig = 1;
		for( int index = 1; index < num; index++ ) {
			fig *= 10;
		}


		if( !i_left ) {
			for( int i = 0; i < (i_digit_num - num); i++ ) {
				// 数字の位が置き換える前のスプライトより大きい場合0で埋める
				i_sprite[i].spriteName = i_sp_name_list[0];
			}
			// Each pass takes the leading digit as i_num / fig, removes it with the modulo, and
			// shifts fig down one place. For 345 this gives 3, then 45/10 = 4, then 5/1 = 5, which
			// lands in the last three sprites.
			for( int i = (i_digit_num - num); i < i_digit_num; i++ ) {
				
				i_sprite[i].spriteName = i_sp_name_list[(int)(i_num / fig)];
				i_num %= fig;
				fig /= 10;
			}
		} else {
			// Left-aligned mode hides every sprite and then shows only the first num. For example,
			// 345 in seven sprites fills slots 0-2, and slots 3-6 stay hidden.
			for( int i = 0; i < i_digit_num; i++ ) {
				i_sprite[i].enabled = false;
			}
			for( int i = 0; i < num; i++ ) {
				
				i_sprite[i].spriteName = i_sp_name_list[(int)(i_num / fig)];
				i_num %= fig;
				fig /= 10;

				i_sprite[i].enabled = true;
			}

		}
	}

	//---------------------------------------------------------------
	//
	protected void SetSpriteUINew( long i_num, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list )
	{
		int num = i_num.ToString().Length;
		int fig = 1;
		for( int index = 1; index < num; index++ ) {
			fig *= 10;
		}

		// Right-aligned without zero padding: all slots are hidden, and only the last num slots
		// are filled and shown. For example, 345 in eight slots uses slots 5-7. Callers clamp the
		// value so that num never exceeds i_digit_num.
		for( int i = 0; i < i_digit_num; i++ ) {
			i_sprite[i].enabled = false;
		}
		for( int i = (i_digit_num - num); i < i_digit_num; i++ ) {

			i_sprite[i].spriteName = i_sp_name_list[(int)(i_num / fig)];
			i_num %= fig;
			fig /= 10;

			i_sprite[i].enabled = true;
		}
	}
}
