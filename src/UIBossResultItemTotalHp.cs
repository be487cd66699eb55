/*
 * Shows a total HP value in eight digit sprites under ResultBoss_Detail/HP_total. The constructor
 * binds and hides the panel. SetHp looks up the sprites, clamps the value to eight digits, and
 * writes it right-aligned with no leading zeros, the same way the HP item does.
 */
using UnityEngine;

public class UIBossResultItemTotalHp :
    UIBossResultItemBase
{
    //---------------------------------------------------------------
    //
    public UIBossResultItemTotalHp()
    {
        SetUIObject("ResultBoss_Detail/HP_total");
        Visible = false;
    }

    //---------------------------------------------------------------
    //
    public void SetHp(int i_hp)
    {
        UISprite[]  sp = null;
        int         sprite_num = 8;

        sp = new UISprite[sprite_num];
        sp[0] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_1").GetComponent("UISprite") as UISprite;
        sp[1] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_2").GetComponent("UISprite") as UISprite;
        sp[2] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_3").GetComponent("UISprite") as UISprite;
        sp[3] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_4").GetComponent("UISprite") as UISprite;
        sp[4] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_5").GetComponent("UISprite") as UISprite;
        sp[5] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_6").GetComponent("UISprite") as UISprite;
        sp[6] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_7").GetComponent("UISprite") as UISprite;
        sp[7] = GameObject.Find("ResultBoss_Detail/HP_total/HPtotalNum_8").GetComponent("UISprite") as UISprite;

		// Clamping keeps the digit count within the eight sprites. For example, 1200 fills slots
		// 4-7, and the four slots before them stay hidden.
		int set_val = i_hp;
		if( 99999999 < set_val ) {
			set_val = 99999999;
		}
		SetSpriteUINew( set_val, sprite_num, sp, SPRITE_TEXT_NUM );
    }
}
