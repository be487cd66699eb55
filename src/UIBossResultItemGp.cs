/*
 * Shows the guild point value and a point unit label. The constructor binds the GP panel, hides
 * it, and keeps a separate text sprite that VisibleTextGuildPoint toggles. SetGp clamps the value
 * to seven digits. It moves the unit label to sit after the digits and writes them left-aligned
 * using the GP digit sprites.
 */
using UnityEngine;

public class UIBossResultItemGp : UIBossResultItemBase
{
    UISprite m_sp_gp_txt;

    //---------------------------------------------------------------
    //
    public UIBossResultItemGp()
    {
        SetUIObject("ResultBoss_Detail/GP");
        Visible = false;

        m_sp_gp_txt = GameObject.Find("ResultBoss_Detail/Sprite (Text_GP)").GetComponent("UISprite") as UISprite;
    }

	//---------------------------------------------------------------
	//
	public bool VisibleTextGuildPoint
	{
		get{ return m_sp_gp_txt.enabled; }
		set{ m_sp_gp_txt.enabled = value; }
	}

	//---------------------------------------------------------------
	//
    public void SetGp(long i_gp)
    {
        UISprite[] sp = null;
        int sprite_num = 7;

        // The extra slot holds the Text_Pt unit sprite. SetSpriteUI is given sprite_num, so it
        // touches only the seven digit slots.
        sp = new UISprite[sprite_num+1];
        sp[0] = GameObject.Find("ResultBoss_Detail/GP/GpNum_1").GetComponent("UISprite") as UISprite;
        sp[1] = GameObject.Find("ResultBoss_Detail/GP/GpNum_2").GetComponent("UISprite") as UISprite;
        sp[2] = GameObject.Find("ResultBoss_Detail/GP/GpNum_3").GetComponent("UISprite") as UISprite;
        sp[3] = GameObject.Find("ResultBoss_Detail/GP/GpNum_4").GetComponent("UISprite") as UISprite;
        sp[4] = GameObject.Find("ResultBoss_Detail/GP/GpNum_5").GetComponent("UISprite") as UISprite;
        sp[5] = GameObject.Find("ResultBoss_Detail/GP/GpNum_6").GetComponent("UISprite") as UISprite;
        sp[6] = GameObject.Find("ResultBoss_Detail/GP/GpNum_7").GetComponent("UISprite") as UISprite;

		long set_val = i_gp;
		if( 9999999L < set_val ) {
			set_val = 9999999L;
		}

		// Digits are counted after clamping, so the label never moves past the seventh digit's
		// position.
		int num = set_val.ToString().Length;

		sp[sprite_num] = GameObject.Find("ResultBoss_Detail/GP/Text_Pt").GetComponent("UISprite") as UISprite;
		Vector3 pos = sp[sprite_num].transform.localPosition;
		// The label sits 18 units per digit plus 14. For example, 1234 gives x = 4 * 18 + 14 = 86.
		pos.x = num * 18 + 14;
		sp[sprite_num].transform.localPosition = pos;

        SetSpriteUI( set_val, sprite_num, sp, SPRITE_TEXT_NUM_GP, true );
    }
}
