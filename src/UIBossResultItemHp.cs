/*
 * Shows an HP value in eight digit sprites under ResultBoss_Detail/HP. The constructor binds and
 * hides the panel. SetHp looks up the sprites, clamps the value to eight digits, and writes it
 * right-aligned with no leading zeros.
 */
using UnityEngine;

public class UIBossResultItemHp :
    UIBossResultItemBase
{
    //---------------------------------------------------------------
    //
    public UIBossResultItemHp()
    {
        SetUIObject("ResultBoss_Detail/HP");
        Visible = false;
    }

    //---------------------------------------------------------------
    //
    public void SetHp(int i_hp)
    {
        UISprite[]  sp = null;
        int         sprite_num = 8;

        sp = new UISprite[sprite_num];
        sp[0] = GameObject.Find("ResultBoss_Detail/HP/HPNum_1").GetComponent("UISprite") as UISprite;
        sp[1] = GameObject.Find("ResultBoss_Detail/HP/HPNum_2").GetComponent("UISprite") as UISprite;
        sp[2] = GameObject.Find("ResultBoss_Detail/HP/HPNum_3").GetComponent("UISprite") as UISprite;
        sp[3] = GameObject.Find("ResultBoss_Detail/HP/HPNum_4").GetComponent("UISprite") as UISprite;
        sp[4] = GameObject.Find("ResultBoss_Detail/HP/HPNum_5").GetComponent("UISprite") as UISprite;
        sp[5] = GameObject.Find("ResultBoss_Detail/HP/HPNum_6").GetComponent("UISprite") as UISprite;
        sp[6] = GameObject.Find("ResultBoss_Detail/HP/HPNum_7").GetComponent("UISprite") as UISprite;
        sp[7] = GameObject.Find("ResultBoss_Detail/HP/HPNum_8").GetComponent("UISprite") as UISprite;

		// The clamp keeps the digit count at eight or fewer, as SetSpriteUINew requires. For
		// example, 12345 fills slots 3-7, and slots 0-2 stay hidden.
		int set_val = i_hp;
		if( 99999999 < set_val ) {
			set_val = 99999999;
		}
		SetSpriteUINew( set_val, sprite_num, sp, SPRITE_TEXT_NUM );
    }
}
