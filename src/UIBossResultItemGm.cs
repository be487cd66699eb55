/*
 * Shows a number on the boss result screen's GM panel using seven digit sprites. The constructor
 * binds the panel and hides it. SetGm looks up the seven sprites on every call and passes them,
 * with the capped value, to the base class's SetSpriteUI.
 */
using UnityEngine;

public class UIBossResultItemGm : UIBossResultItemBase
{
	public UIBossResultItemGm()
	{
		SetUIObject( "ResultBoss_Detail/GM" );
		Visible = false;
	}

	public	void	SetGm( int	i_val )
	{
		UISprite[]	m_ui_sprite = null;

		int	num = 7;

		m_ui_sprite = new UISprite[ num ];

		m_ui_sprite[0] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_1" ).GetComponent( "UISprite" ) as UISprite;
		m_ui_sprite[1] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_2" ).GetComponent( "UISprite" ) as UISprite;
		m_ui_sprite[2] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_3" ).GetComponent( "UISprite" ) as UISprite;
		m_ui_sprite[3] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_4" ).GetComponent( "UISprite" ) as UISprite;
		m_ui_sprite[4] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_5" ).GetComponent( "UISprite" ) as UISprite;
		m_ui_sprite[5] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_6" ).GetComponent( "UISprite" ) as UISprite;
		m_ui_sprite[6] = GameObject.Find( "ResultBoss_Detail/GM/GmNum_7" ).GetComponent( "UISprite" ) as UISprite;

		int	n = i_val;
		// Only seven digit sprites exist, so values above 9999999 are capped: 12345678 is shown as
		// 9999999.
		if( n > 9999999 )
		{
			n = 9999999; 
		}

		SetSpriteUI( n, num, m_ui_sprite, SPRITE_TEXT_NUM_S, true );
	}
}
