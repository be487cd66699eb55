/*
 * Runs the login bonus scene as a per-frame state machine. SET_DATA fills the UI for the current
 * playing day, then the scene fades in, plays the UI animations, waits for the OK button, fades
 * out and loads NextScene. Each frame the quit UI gets the first chance to consume the update. The
 * scene needs the LoginBonusDataManager singleton to already exist with its table loaded, since
 * Start only fetches that instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusSceneController : MonoBehaviour
{
	public enum eStatus{
		SET_DATA = 0,
		FADEIN,
		ANIMATION,
		WAIT ,
		FADEOUT  ,
		NUM,  
	}
			
	private eStatus m_status;
	
	//ステータス関数定義用変数
	private  delegate void UpdateMain();
	private UpdateMain[]	m_update_main;
	
	private ScreenManager m_screen;
	private UILoginBonusManager m_ui;
	private UIQuit m_ui_quit;
	private LoginBonusDataManager m_data_mgr;
	private SoundManager m_sound_manager;
	private static Dictionary< string, int > bm;
	
	//=---------------------------------
	//初期化
	//---------------------------------=
	void Awake () {
		// Awake only builds the handler table. Start then resolves the scene references and sets
		// SET_DATA again, so the first Update runs UpdateSetData with those references in place.
		m_status = eStatus.SET_DATA;

		m_update_main = new UpdateMain[(int)eStatus.NUM];
		m_update_main[(int)eStatus.SET_DATA] = UpdateSetData;
		m_update_main[(int)eStatus.FADEIN]   = UpdateFadein;
		m_update_main[(int)eStatus.ANIMATION]   = UpdateAnimation;
		m_update_main[(int)eStatus.WAIT]    = UpdateWait;
		m_update_main[(int)eStatus.FADEOUT]   = UpdateFadeout;
		
	}

	
	
	void Start(){		
		m_screen = (ScreenManager)GameObject.Find("Screen").GetComponent( "ScreenManager" );
		m_ui = (UILoginBonusManager)GetComponent( "UILoginBonusManager" );
		m_ui_quit = (UIQuit)GetComponent( "UIQuit" );
		m_ui_quit.Initialize();
		m_data_mgr = LoginBonusDataManager.GetInstance();
		m_sound_manager = SoundManager.GetInstance();
		m_status = eStatus.SET_DATA;
	}
	
	

	//=---------------------------------
	//メインループ
	//--------------------------------=
	void Update () 
	{
		//終了時専用UI
		if( m_ui_quit.UpdateQuit() ){
			return;
		}
		
		// No handler exists for NUM, so the status must always be a real state.
		m_update_main[(int)m_status]();
	}
	
	
	void UpdateSetData()
	{
		UILoginBonusManager.cLoginBonusData data = new UILoginBonusManager.cLoginBonusData();		
		data.LoginDays = m_data_mgr.PlayingDays;
		// These four lines look up the same entry. If the table has no row for the current day,
		// GetBonusListEntity returns null and each of these lines throws.
		data.ItemNum = m_data_mgr.GetBonusListEntity( (ushort)data.LoginDays ).m_item_num;
		data.ItemType = m_data_mgr.GetBonusListEntity( (ushort)data.LoginDays ).m_item_type;
		data.ItemId = m_data_mgr.GetBonusListEntity( (ushort)data.LoginDays ).m_item_id;
		data.IconId = m_data_mgr.GetBonusListEntity( (ushort)data.LoginDays ).m_icon;
		// This fills the icons for days 1 to 7: i is 0 to 6 and j is i plus 1, so slot 0 gets day
		// 1's icon. A missing day among 1 to 7 makes item_list null and throws.
		data.item_name = new string[7];
		for( ushort i = 0; i < 7; i++ )
		{
			ushort j = i;
			j++;
			LoginBonusData item_list = m_data_mgr.GetBonusListEntity( (ushort)j );
			data.item_name[i] = item_list.m_icon;
		}
		m_ui.SetData( data );
		
		m_screen.Fadein();
		m_status = eStatus.FADEIN;
	}
	
	void UpdateFadein()
	{
		// The animation state starts only after the fade-in has fully finished.
		if(!m_screen.IsPlaying())
		{
			m_status = eStatus.ANIMATION;
		}
	}
	
	void UpdateAnimation()
	{
		m_ui.UpdateAnim();
		if (m_ui.IsEndAllAnim()) {
			m_status= eStatus.WAIT;
		}
	}
	
	/// <summary>
	/// WAIT does nothing here. The only way out is the OK button handled in ClickButton.
	/// </summary>
	void UpdateWait()
	{
	}
	
	void UpdateFadeout()
	{
		if(!m_screen.IsPlaying())
		{
			// Once the fade-out finishes, this loads the scene named by the data manager's
			// NextScene.
			Application.LoadLevel( m_data_mgr.NextScene );
		}
	}
	
	//-------------------------------------------------------------------------------
	//ボタンクリックイベント
	//-------------------------------------------------------------------------------
	void ClickButton( GameObject obj )
	{
		// Clicks outside WAIT are ignored, so OK cannot start a second fade-out.
		if( m_status != eStatus.WAIT ){
			return;
		}

		// Clicks are also ignored while the quit-save window is showing.
		if (QuitSaveBehaviour.GetInstance().DispWindow)
			return;

		string name = obj.name;
		switch( name )
		{
		case "Btn_Ok":
			m_status = eStatus.FADEOUT;
			m_screen.Fadeout();
			m_sound_manager.PlaySe( SoundManager.eSound.OK );
			break;
		}
	}
}
