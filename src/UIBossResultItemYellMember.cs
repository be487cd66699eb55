/*
 * Shows a yell member count and a unit label. The constructor binds the YellMember panel, hides
 * it, and keeps a separate text sprite that VisibleTextYellMember toggles. SetYm clamps the count
 * to three digits. It moves the unit label to sit after the digits and writes them left-aligned
 * using the small digit sprites.
 */
using UnityEngine;

public class UIBossResultItemYellMember : UIBossResultItemBase
{
	UISprite m_sp_ym_txt;

	//---------------------------------------------------------------
	//
	public UIBossResultItemYellMember()
	{
		SetUIObject("ResultBoss_Detail/YellMember");
		Visible = false;

		m_sp_ym_txt = GameObject.Find("ResultBoss_Detail/Sprite (Text_YellMember)").GetComponent("UISprite") as UISprite;
	}

	//---------------------------------------------------------------
	//
	public bool VisibleTextYellMember
	{
		get{ return m_sp_ym_txt.enabled; }
		set{ m_sp_ym_txt.enabled = value; }
	}

	//---------------------------------------------------------------
	//
	public void SetYm(int i_val)
	{
		UISprite[] sp = null;
		int sprite_num = 3;

		// The extra slot holds the Text_Nin unit sprite. SetSpriteUI is given sprite_num, so it
		// writes only the three digit slots.
		sp = new UISprite[sprite_num+1];
		sp[0] = GameObject.Find("ResultBoss_Detail/YellMember/YellNum_1").GetComponent("UISprite") as UISprite;
		sp[1] = GameObject.Find("ResultBoss_Detail/YellMember/YellNum_2").GetComponent("UISprite") as UISprite;
		sp[2] = GameObject.Find("ResultBoss_Detail/YellMember/YellNum_3").GetComponent("UISprite") as UISprite;

		int set_val = i_val;
		if( 999 < set_val ) {
			set_val = 999;
		}

		int num = set_val.ToString().Length;

		sp[sprite_num] = GameObject.Find("ResultBoss_Detail/YellMember/Text_Nin").GetComponent("UISprite") as UISprite;
		Vector3 pos = sp[sprite_num].transform.localPosition;
		// The label sits 20 units per digit plus 24. For example, a count of 12 gives x = 2 * 20 +
		// 24 = 64.
		pos.x = num * 20 + 24;
		sp[sprite_num].transform.localPosition = pos;

		SetSpriteUI( set_val, sprite_num, sp, SPRITE_TEXT_NUM_S, true );
	}
}
