/*
 * Controls the text-like parts of the boss result screen: the clear banner, the stage and raid
 * boss icons, and the stage, area and level name sprites. It also covers the level-up panel and
 * the next-stage-unlock text. The constructor finds them all and hides the clear banner, stage
 * text, level-up panel and unlock text. The clear and level-up elements play Animation components
 * that callers poll through the IsPlay members. The unlock text uses a manual alpha fade: Start,
 * then repeated Update, then IsPlay.
 */
using UnityEngine;

public class UIBossResultItemText :
    UIBossResultItemBase
{
    GameObject m_go_clear;
    UIPanel m_pl_clear;
    UISprite m_sp_bs_icon;		// ボスに倒された（ステージ用）
	UISprite m_sp_rbs_icon;		// ボスに倒された（レイド用）

    UISprite m_sp_stage;
    UISprite m_sp_area;
    UISprite m_sp_level;

    GameObject m_go_level_up;
    UIPanel m_pl_level_up;

    UISprite m_sp_ns_unlock;

    //---------------------------------------------------------------
	//
    public UIBossResultItemText()
    {
        m_go_clear    = GameObject.Find("ResultBoss_Detail/Clear");
        if( m_go_clear != null ) {
            m_pl_clear = m_go_clear.GetComponent("UIPanel") as UIPanel;
        }
        SetVisibleClear( false );


        m_sp_bs_icon  = GameObject.Find("ResultBoss_Detail/BossIcon_Stage/Boss").GetComponent("UISprite") as UISprite;
        m_sp_rbs_icon = GameObject.Find("ResultBoss_Detail/BossIcon_Raid/Boss").GetComponent("UISprite") as UISprite;

        // These three sprites are found by bare object name rather than full path, so any active
        // object with that name can match.
        m_sp_stage    = GameObject.Find("Text_StageName").GetComponent("UISprite") as UISprite;
        m_sp_area     = GameObject.Find("Num_Area").GetComponent("UISprite") as UISprite;
        m_sp_level    = GameObject.Find("Num_Level").GetComponent("UISprite") as UISprite;
        SetVisibleAreaLVText( false );

        m_go_level_up = GameObject.Find("ResultBoss_Detail/LevelUp");
        if( m_go_level_up != null ) {
            m_pl_level_up = m_go_level_up.GetComponent("UIPanel") as UIPanel;
        }
        // The level-up panel starts hidden, and PlayAnimLevelUp enables it again.
        if( m_pl_level_up != null ) {
            m_pl_level_up.enabled = false;
        }

        m_sp_ns_unlock = GameObject.Find("ResultBoss_Detail/Clear_Unlock/Text").GetComponent("UISprite") as UISprite;
        VisibleNextStageUnlock = false;
    }


    //---------------------------------------------------------------
    //
    public bool VisibleClear
    {
        get{ return m_pl_clear.enabled; }
    }

	//---------------------------------------------------------------
	//
    public bool VisibleLevelUp
    {
        get{ return m_pl_level_up.enabled; }
        set{ m_pl_level_up.enabled = value; }
    }

	//---------------------------------------------------------------
	//
    public bool VisibleNextStageUnlock
    {
        get{ return m_sp_ns_unlock.enabled; }
        set{ m_sp_ns_unlock.enabled = value; }
    }

    //---------------------------------------------------------------
    //
    public bool VisibleBossIcon
    {
        get{ return m_sp_bs_icon.enabled; }
        set{ m_sp_bs_icon.enabled = value; }
    }

	//---------------------------------------------------------------
	//
	public bool VisibleRaidBossIcon
	{
		get{ return m_sp_rbs_icon.enabled; }
		set{ m_sp_rbs_icon.enabled = value; }
	}

    //---------------------------------------------------------------
    //
    public void SetVisibleClear(bool i_visible)
    {
        // The root panel and every child panel are switched together, so nested panels under Clear
        // follow the banner.
        m_pl_clear.enabled = i_visible;
        UIPanel[] pl = null;
        pl = m_go_clear.GetComponentsInChildren<UIPanel>();
        foreach( UIPanel p in pl ) {
            p.enabled = i_visible;
        }
    }

    //---------------------------------------------------------------
    //
    public void SetVisibleAreaLVText(bool i_visible)
    {
        // The StageName panel is looked up again on every call instead of being cached.
        UIPanel pl = GameObject.Find("Result_Anchor/StageName").GetComponent("UIPanel") as UIPanel;
        pl.enabled = i_visible;
        m_sp_stage.enabled = i_visible;
        m_sp_area.enabled = i_visible;
        m_sp_level.enabled = i_visible;
    }

    //---------------------------------------------------------------
    //
    public void SetStageAreaLVText(int i_stage, int i_area, int i_level )
    {
        // Indexes are zero-based, while sprite names are numbered from 1. For example, stage 0
        // maps to "StageName_Stage1" and area 2 maps to "AreaLvNum_3".
        m_sp_stage.spriteName = "StageName_Stage" + (i_stage + 1);
        m_sp_area.spriteName = "AreaLvNum_" + (i_area + 1);
        m_sp_level.spriteName = "AreaLvNum_" + (i_level + 1);
    }

    //---------------------------------------------------------------
    //
    public void SetBossIcon( int i_stage_num )
    {
        // The stage index picks the atlas resource. For example, stage 0 loads
        // "Common/2D/Game/Atlas/gameGUI_3st1_Atls". Only the stage boss icon's atlas changes, and
        // the raid icon is left alone.
        string path = "Common/2D/Game/Atlas/gameGUI_3st" + (i_stage_num+1) + "_Atls";
        GameObject obj = Resources.Load( path ) as GameObject;
        UIAtlas atl = obj.GetComponent("UIAtlas") as UIAtlas;
        m_sp_bs_icon.atlas = atl;
    }

    //---------------------------------------------------------------
    //
    public void PlayAnimLevelUp()
    {
        // The panel is enabled before playing so the animation is visible.
        m_pl_level_up.enabled = true;
        m_go_level_up.animation.Play();
    }

    //---------------------------------------------------------------
    //
    public bool IsPlayAnimLevelUp(){
        // m_pl_level_up sits on m_go_level_up, so this polls the same animation that
        // PlayAnimLevelUp started.
        return m_pl_level_up.animation.isPlaying;
    }

    //---------------------------------------------------------------
    //
    public void PlayAnimClear()
    {
        // After the animation starts, every panel under Clear is enabled and every sprite's alpha
        // is set to 0, so the clear sprites begin fully transparent.
        m_go_clear.animation.Play();
        m_pl_clear.enabled = true;
        UIPanel[] pl = null;
        pl = m_go_clear.GetComponentsInChildren<UIPanel>();
        foreach( UIPanel p in pl ) {
            p.enabled = true;
        }

        UISprite[] sp = null;
        sp = m_go_clear.GetComponentsInChildren<UISprite>();
        foreach( UISprite s in sp ) {
            Color col = s.color;
            col.a = 0.0f;
            s.color = col;
        }
    }

    //---------------------------------------------------------------
    //
    public bool IsPlayAnimClear()
    {
        return m_pl_clear.animation.isPlaying;
    }

    //---------------------------------------------------------------
    //
    public void StartAnimButtonNextStageUnlock()
    {
        // Starts the same fade the buttons use: alpha 0, then about ten updates of 0.1, clamped at
        // 1.
        m_sp_ns_unlock.alpha = 0.0f;
    }

    //---------------------------------------------------------------
    //
    public void UpdateAnimButtonNextStageUnlock()
    {
        m_sp_ns_unlock.alpha += 0.1f;
        if( m_sp_ns_unlock.alpha >= 1.0f ) {
            m_sp_ns_unlock.alpha = 1.0f;
        }
    }

	//---------------------------------------------------------------
	//
	public bool IsPlayAnimButtonNextStageUnlock()
	{
		// A hidden unlock text reports no animation, so a caller polling this does not wait on an
		// element that is never faded in.
		if( !VisibleNextStageUnlock ) {
			return false;
		}
		return (m_sp_ns_unlock.alpha < 1.0f) ? true : false;
	}
}
