/*
 * Controls the seven stamp marks on the login-bonus panel, each a GameObject with an animation and
 * a child icon sprite. Methods taking a login day convert it to a slot and ignore days outside 1
 * to 7. IsPlayAnim and the frame setters take a slot index directly.
 */
using UnityEngine;

public class UILoginBonusItemMark : UILoginBonusItemBase
{
	//----------------------------------------------
	//定数
	//マークアニメ終了フレーム
	private const float MARK_ANIM_END_FRAM		= 12.0f;
	
	//----------------------------------------------
	//変数
	private GameObject[] m_go_mark_icon;
	private UISprite[] m_sp_mark_icon;

	//----------------------------------------------
	//関数

	//コンストラクタ
	public UILoginBonusItemMark()
	{
		m_go_mark_icon = new GameObject[MARK_NUM];
		m_sp_mark_icon = new UISprite[MARK_NUM];
		
		string path;
		// Stamp_1 to Stamp_7 fill slots 0 to 6, so these objects and each icon child must exist in
		// the scene when the constructor runs.
		for( int i = 0; i < MARK_NUM; ++i )
		{
			path = "2D/Login_Sub/Info_Sub_Anchor/Info_Sub_Panel/Stamp_Mark/Stamp_";
			path += i + 1;
			m_go_mark_icon[i] = GameObject.Find (path );
			
			path += "/icon";
			GameObject icon = GameObject.Find( path );
			m_sp_mark_icon[i] = icon.GetComponent("UISprite") as UISprite;
		}
	}
	
	//マークを指定のログイン日以前のログイン日を持つマークをすべて有効にします
	public void SetMarkVisibleFromDay( int i_day )
	{
		int today = ChangeLoginDaysToUILoginDays(i_day);
		
		if( today < 0 || today >= MARK_NUM )
		{
			return;
		}
		
		// Only marks before today are shown: day 3 gives today 2, so slots 0 and 1 are enabled and
		// set to their end frame, leaving today's mark for PlayAnim.
		for( int i = 0; i < today; ++i)
		{
			m_sp_mark_icon[i].enabled = true;
			SetMarkAnimEndFrm(i);
		}
	}
	
	//マークの可視判定を行う
	public void SetVisble( bool i_visble, int i_num)
	{
		int num = ChangeLoginDaysToUILoginDays(i_num);
		
		if( num < 0 || num >= MARK_NUM )
		{
			return;
		}
		
		m_sp_mark_icon[num].enabled = i_visble;
	}
	
	//アニメを再生する
	public void PlayAnim( int i_num )
	{
		int num = ChangeLoginDaysToUILoginDays(i_num);
		
		if( num < 0 || num >= MARK_NUM )
		{
			return;
		}
		m_sp_mark_icon[num].enabled = true;
		m_go_mark_icon[num].animation.Play();
	}
	
	//アニメが再生中かどうか
	public bool IsPlayAnim( int i_num )
	{
		if( i_num < 0 || i_num >= MARK_NUM )
		{
			return false;
		}
		return m_go_mark_icon[i_num].animation.isPlaying;
	}
	
	//マークのアニメ終了フレームを開始
	public void SetMarkAnimEndFrm( int i_num )
	{
		SetMarkAnimFrm( i_num, MARK_ANIM_END_FRAM );
	}

	//指定のマークのアニメ再生時間指定。
	//もし指定の数値が再生時間外の場合、
	//終了フレームを開始
	public void SetMarkAnimFrm( int i_num, float i_time )
	{
		if( i_num < 0 || i_num >= MARK_NUM )
		{
			return;
		}
		
		// Hands the clip and time to SetAnimFrm from the base class, then starts playback.
		SetAnimFrm( m_go_mark_icon[i_num].animation, i_time );
		
		m_go_mark_icon[i_num].animation.Play();
	}
}
