/*
 * Controls the boss HP bar on the result screen. SetVisible shows or hides every sprite under
 * HP_Bar. SetScaleHpBar shrinks the inner bar's x scale by the ratio of remaining HP to total HP.
 */
using UnityEngine;

public class UIBossResultItemHpBar :
    UIBossResultItemBase
{
    GameObject m_go_hp_bar;

    //---------------------------------------------------------------
    //
    public UIBossResultItemHpBar()
    {
        m_go_hp_bar = GameObject.Find("ResultBoss_Detail/HP_Bar");
    }

	//---------------------------------------------------------------
	//
    public void SetVisible( bool i_visible )
    {
        UISprite[] sp = m_go_hp_bar.GetComponentsInChildren<UISprite>();
        foreach( UISprite spr in sp ) {
            spr.enabled = i_visible;
        }
    }

	//---------------------------------------------------------------
	//
    public void SetScaleHpBar(int i_hp, int i_total_hp)
    {
        // A total of zero or less returns early, which avoids dividing by zero and leaves the bar
        // unchanged.
        if( i_total_hp <= 0 ) {
            return;
        }
        float val = (float)i_hp / (float)i_total_hp;
        if( val > 1.0f ) {
            val = 1.0f;
        }

        GameObject go_hp_bar = GameObject.Find("ResultBoss_Detail/HP_Bar/BossHP_Bar");
        Vector3 s = go_hp_bar.transform.localScale;
        // The ratio multiplies the current x scale rather than setting it outright. For example,
        // 300 of 1200 leaves a quarter of the width the bar had before the call.
        s.x *= val;
        go_hp_bar.transform.localScale = s;
    }
}
