/*
 * Shows the EXP value. The constructor binds the ResultBoss_Detail/EXP panel and hides it. SetExp
 * looks up the seven digit sprites on each call and clamps the value to seven digits. It writes
 * the digits left-aligned using the small digit sprites.
 */
using UnityEngine;

public class UIBossResultItemExp : UIBossResultItemBase
{
    //---------------------------------------------------------------
    //
    public UIBossResultItemExp() {
        SetUIObject("ResultBoss_Detail/EXP");
        Visible = false;
    }

	//---------------------------------------------------------------
	//
	public void SetExp(int i_val)
	{
		UISprite[] sp = null;
		int sprite_num = 7;

		sp = new UISprite[sprite_num];
		sp[0] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_1").GetComponent("UISprite") as UISprite;
		sp[1] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_2").GetComponent("UISprite") as UISprite;
		sp[2] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_3").GetComponent("UISprite") as UISprite;
		sp[3] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_4").GetComponent("UISprite") as UISprite;
		sp[4] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_5").GetComponent("UISprite") as UISprite;
		sp[5] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_6").GetComponent("UISprite") as UISprite;
		sp[6] = GameObject.Find("ResultBoss_Detail/EXP/ExpNum_7").GetComponent("UISprite") as UISprite;

		// Clamping to 9999999 keeps the digit count within the seven sprites, so SetSpriteUI never
		// indexes past the array.
		int set_val = i_val;
		if( 9999999 < set_val ) {
			set_val = 9999999;
		}
		SetSpriteUI( set_val, sprite_num, sp, SPRITE_TEXT_NUM_S, true );
	}
}
