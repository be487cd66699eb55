/*
 * Shows a play time as hours, minutes and seconds in six digit sprites under
 * ResultBoss_Detail/Time. The constructor binds and hides the panel. SetTime packs the time into
 * one decimal number and writes it right-aligned with leading zeros.
 */
using UnityEngine;

public class UIBossResultItemTime : UIBossResultItemBase
{
    //---------------------------------------------------------------
    //
    public UIBossResultItemTime()
    {
        SetUIObject("ResultBoss_Detail/Time");
        Visible = false;
    }

    //---------------------------------------------------------------
    //
    public void SetTime(float i_time)
    {
        UISprite[] sp = null;
        int sprite_num = 6;

        sp = new UISprite[sprite_num];
        sp[0] = GameObject.Find("ResultBoss_Detail/Time/TimeNum_h1").GetComponent("UISprite") as UISprite;
        sp[1] = GameObject.Find("ResultBoss_Detail/Time/TimeNum_h2").GetComponent("UISprite") as UISprite;
        sp[2] = GameObject.Find("ResultBoss_Detail/Time/TimeNum_m1").GetComponent("UISprite") as UISprite;
        sp[3] = GameObject.Find("ResultBoss_Detail/Time/TimeNum_m2").GetComponent("UISprite") as UISprite;
        sp[4] = GameObject.Find("ResultBoss_Detail/Time/TimeNum_s1").GetComponent("UISprite") as UISprite;
        sp[5] = GameObject.Find("ResultBoss_Detail/Time/TimeNum_s2").GetComponent("UISprite") as UISprite;

		float time = i_time;
		// The seconds are split and packed as hhmmss. For example, 3725.4 gives h 1, m 2 and s 5,
		// which packs to 10205 and displays as 010205.
		int h = (int)time / 3600;
		int m = (int)(time - h*3600) / 60;
		int s = (int)time % 60;

		int set_val = h*10000 + m*100 + s;
		// The clamp only applies at 100 hours or more, and keeps the value within six digits.
		if( 999999 < set_val ) {
			set_val = 999999;
		}

        SetSpriteUI( set_val, sprite_num, sp, SPRITE_TEXT_NUM, false );
    }
}
