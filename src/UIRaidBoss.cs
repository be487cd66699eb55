/*
 * Builds and animates a raid boss info window shown either on the main menu or on the result
 * screen. Initialize runs once: it takes the screen mode, caches every widget, routes the three
 * buttons to the scene object under one message name with their colliders off, then hides what the
 * chosen mode does not use. The Set methods fill in the icon, name, HP, member count and time.
 * Callers start an in or out animation and poll IsEndInAnim or IsEndOutAnim until it returns true.
 * The in check enables the mode's two buttons and the weak point panel, and the out check disables
 * that panel.
 */
using UnityEngine;


public class UIRaidBoss : MonoBehaviour
{
	public enum eScreen
	{
		MAIN_MENU,		// メインメニュー画面
		RESULT,			// リザルト画面
		NUM
	}


	// 変数定

	private bool m_is_initialize = false;
	/// <summary>
	/// This mode decides which two buttons, which clips and which layout every later method uses.
	/// The first Initialize call fixes it.
	/// </summary>
	private eScreen m_screen = eScreen.MAIN_MENU;	// 画面

	private Animation m_bg_anim;				// 背景アニメーション
	private Animation m_window_anim;			// 窓アニメーション
	private UIPanel m_bg_panel;
	private UIPanel m_window_panel;
	private UISprite m_boss_icon;				// ボスアイコン
	private UILabel m_boss_name;				// ボス名
	private UIPanel m_weak_point;
	private UILabel m_hp_label;					// HP数値
	private UISprite m_hp_bar;					// HPバー
	private UILabel m_member_label;				// 出現人数
	private UILabel m_time_label;				// 戦闘時間

	private GameObject m_button_back;			// 戻るボタン
	private GameObject m_button_fight;			// 戦うボタン
	private GameObject m_button_not_fight;		// 戦わないボタン

	private string m_member_str = string.Empty;						// 出現人数(後にstring.Replace()で置換するために保持)
	/// <summary>
	/// Read once, so SetHp always scales from the bar's full scene size and not from the last value
	/// shown.
	/// </summary>
	private Vector3 m_scale_bar = Vector3.zero;						// バーの大きさ



	// 処理


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="i_screen">表示画面</param>
	public void Initialize( eScreen i_screen )
	{
		// Later calls are ignored even when they pass another mode, so the mode cannot change
		// after the first call.
		if( m_is_initialize ) {
			return;
		}
		m_is_initialize = true;

		m_screen = i_screen;

		InitializeCommon();		// 共通部分の初期化

		if( m_screen == eScreen.MAIN_MENU ) {
			// メインメニュー画面の初期化
			InitializeMainMenu();
		}
		else if( m_screen == eScreen.RESULT ) {
			// リザルト画面の初期化
			InitializeResult();
		}
	}


	// 初期化 -------------------------------------------------------------------

	/// <summary>
	/// 共通部分の初期化
	/// </summary>
	private void InitializeCommon()
	{
		// コンポーネントを取得

		m_bg_anim = (GameObject.Find("RaidBoss_Anchor/Back")).animation;
		m_window_anim = (GameObject.Find("RaidBoss_Anchor/Window")).animation;
		m_bg_panel = (UIPanel)(GameObject.Find("RaidBoss_Anchor/Back").GetComponent("UIPanel"));
		m_window_panel = (UIPanel)(GameObject.Find("RaidBoss_Anchor/Window").GetComponent("UIPanel"));
		m_boss_icon = (UISprite)(GameObject.Find("RaidBoss_Anchor/Window/Boss_Detail/BossIcon").GetComponent("UISprite"));
		m_boss_name = (UILabel)(GameObject.Find("RaidBoss_Anchor/Window/Boss_Detail/Label_Name").GetComponent("UILabel"));
		m_weak_point = (UIPanel)(GameObject.Find("RaidBoss_Anchor/Window/Boss_Detail/WeekPoint").GetComponent("UIPanel"));
		// The panel stays off until the in animation ends, when IsEndInAnim switches it on.
		m_weak_point.enabled = false;
		m_hp_label = (UILabel)(GameObject.Find("RaidBoss_Anchor/Window/HP/Label_HP").GetComponent("UILabel"));
		m_hp_bar = (UISprite)(GameObject.Find("RaidBoss_Anchor/Window/HP/Boss_HP_Bar").GetComponent("UISprite"));
		m_member_label = (UILabel)(GameObject.Find("RaidBoss_Anchor/Window/Member/Label_Member").GetComponent("UILabel"));
		m_time_label = (UILabel)(GameObject.Find("RaidBoss_Anchor/Window/Time/Label_Time").GetComponent("UILabel"));

		// インスタンス変数に保持

		m_member_str = m_member_label.text;
		m_scale_bar = m_hp_bar.transform.localScale;

		// インゲーム用メッセージ送信先

		GameObject ingame_target = GameObject.Find("System/Scene");

		// ボタンを取得

		m_button_back = GameObject.Find("RaidBoss_Anchor/Window/Btn_Back");
		m_button_fight = GameObject.Find("RaidBoss_Anchor/Window/Btn_Tatakau");
		m_button_not_fight = GameObject.Find("RaidBoss_Anchor/Window/Btn_Tatakawanai");

		// ボタンのメッセージを送信先設定

		UICommon.SetButtonMessage( m_button_back, ingame_target, "ClickButtonRaidBoss" );
		UICommon.SetButtonMessage( m_button_fight, ingame_target, "ClickButtonRaidBoss" );
		UICommon.SetButtonMessage( m_button_not_fight, ingame_target, "ClickButtonRaidBoss" );

		// ボタンのコライダを無効に設定

		UICommon.ButtonControlCollision( m_button_back, false );
		UICommon.ButtonControlCollision( m_button_fight, false );
		UICommon.ButtonControlCollision( m_button_not_fight, false );
	}

	/// <summary>
	/// メインメニュー画面の初期化
	/// </summary>
	private void InitializeMainMenu()
	{
		GameObject obj_member = GameObject.Find("RaidBoss_Anchor/Window/Encounter");
		GameObject obj_caution = GameObject.Find("RaidBoss_Anchor/Window/Title_Encounter");

		// 出現以下を非表示
		m_button_not_fight.SetActiveRecursively( false );
		obj_member.SetActiveRecursively( false );
		obj_caution.SetActiveRecursively( false );

		// 戦うボタン位置調整
		GameObject obj_fight = GameObject.Find("RaidBoss_Anchor/Window/Btn_Tatakau");
		Vector3 v = obj_fight.transform.localPosition;
		v.x = 0f;
		obj_fight.transform.localPosition = v;
	}

	/// <summary>
	/// リザルト画面の初期化
	/// </summary>
	private void InitializeResult()
	{
		GameObject obj_member = GameObject.Find("RaidBoss_Anchor/Window/Member");
		GameObject obj_caution = GameObject.Find("RaidBoss_Anchor/Window/Title_Caution");

		// 出現以下を非表示
		m_button_back.SetActiveRecursively( false );
		obj_member.SetActiveRecursively( false );
		obj_caution.SetActiveRecursively( false );

		// 非表示
		SetVisible( false );

		// 位置オフセット

		// 窓
		GameObject obj_window = GameObject.Find("RaidBoss_Anchor/Window");
		// The result layout uses fixed y offsets for the window and its sections, so these numbers
		// must follow any change to the prefab layout.
		Vector3 v = obj_window.transform.localPosition;
		v.y = -8f;
		obj_window.transform.localPosition = v;
		// ボス情報
		GameObject obj_detail = GameObject.Find("RaidBoss_Anchor/Window/Boss_Detail");
		v = obj_detail.transform.localPosition;
		v.y = -11f;
		obj_detail.transform.localPosition = v;
		// HP
		GameObject obj_hp = GameObject.Find("RaidBoss_Anchor/Window/HP");
		v = obj_hp.transform.localPosition;
		v.y = -5f;
		obj_hp.transform.localPosition = v;
		// 戦闘時間
		GameObject obj_time = GameObject.Find("RaidBoss_Anchor/Window/Time");
		v = obj_time.transform.localPosition;
		v.y = 2f;
		obj_time.transform.localPosition = v;
	}


	// セット -------------------------------------------------------------------

	/// <summary>
	/// ボスアイコン文字情報を設定する
	/// </summary>
	/// <param name="i_icon">アイコン</param>
	public void SetBossIcon( string i_icon )
	{
		m_boss_icon.spriteName = i_icon;
	}

	/// <summary>
	/// ボス名 文字情報を設定する
	/// </summary>
	/// <param name="i_name">ボスの名前</param>
	public void SetBossName( string i_name )
	{
		m_boss_name.text = i_name;
	}

	/// <summary>
	/// HPバーと数値を設定する
	/// </summary>
	/// <param name="i_hp_now">挑戦開始時のボスの現在HP</param>
	/// <param name="i_hp_max">挑戦開始時のボスの最大HP</param>
	public void SetHp( int i_hp_now, int i_hp_max )
	{
		// A maximum of zero or less would make the ratio divide by zero, so the call returns and
		// leaves the label and bar as they were.
		if( i_hp_max <= 0 ) {
			return;
		}

		// 数値

		m_hp_label.text = i_hp_now.ToString() + " / " + i_hp_max.ToString();

		// バー
		float per = (float)i_hp_now / (float)i_hp_max;
		// Clamping keeps the bar between empty and full while the label still shows the raw
		// numbers. For example, 250 of 1000 gives 0.25 and turns a full x scale of 200 into 50,
		// while 1200 of 1000 stays at 200.
		if( per < 0f ) {
			per = 0f;
		} else if( per > 1f ) {
			per = 1f;
		}
		Vector3 v = m_scale_bar;
		v.x *= per;
		m_hp_bar.transform.localScale = v;
	}

	/// <summary>
	/// 出現人数 文字情報を設定する
	/// </summary>
	public void SetMember( int i_member )
	{
		// stringの Replaceは置き換えた文字列を返すだけなので、
		// m_member_strは置き換えの予定がない文字で保持しておく
		m_member_label.text = m_member_str.Replace( "99", i_member.ToString() );
	}

	/// <summary>
	/// 戦闘時間 文字情報を設定する
	/// </summary>
	/// <param name="i_time">ボスの生存時間</param>
	public void SetTime( int i_time )
	{
		// For example, 3725 seconds gives h 1, m 125 / 60 = 2 and s 5, shown as 01 : 02 : 05. Each
		// part is padded to two digits, and hours above 99 show all their digits.
		int h = i_time / 3600;
		int m = (i_time % 3600) / 60;
		int s = (i_time % 3600) % 60;
		string text_h = (h < 10) ? "0" + h.ToString() : h.ToString();
		string text_m = (m < 10) ? "0" + m.ToString() : m.ToString();
		string text_s = (s < 10) ? "0" + s.ToString() : s.ToString();
		m_time_label.text = text_h + " : " + text_m + " : " + text_s;
	}


	// アニメーション系 ---------------------------------------------------------

	/// <summary>
	/// インアニメーションを開始
	/// </summary>
	public void PlayInAnim()
	{
		// Each mode plays its own pair of clip names, and IsEndInAnim checks the same names, so
		// renaming a clip means changing both methods.
		if( m_screen == eScreen.MAIN_MENU ) {
			m_bg_anim.Play( "AreaSelBgIn_ani" );
			m_window_anim.Play( "AreaSelIn_ani" );
		}
		else if( m_screen == eScreen.RESULT ) {
			m_bg_anim.Play( "RaidBossBgIn_ani" );
			m_window_anim.Play( "RaidBossIn_ani" );

			// The result window was hidden in InitializeResult and appears only when its in
			// animation starts.
			SetVisible( true );
		}
	}

	/// <summary>
	/// アウトアニメーションを開始
	/// </summary>
	public void PlayOutAnim()
	{
		if( m_screen == eScreen.MAIN_MENU ) {
			m_bg_anim.Play( "AreaSelBgOut_ani" );
			m_window_anim.Play( "AreaSelOut_ani" );

			// The buttons are disabled as soon as the out animation starts, so they cannot be
			// pressed while the window leaves.
			UICommon.ButtonControlCollision( m_button_back, false );
			UICommon.ButtonControlCollision( m_button_fight, false );
		}
		else if( m_screen == eScreen.RESULT ) {
			m_bg_anim.Play( "RaidBossBgOut_ani" );
			m_window_anim.Play( "RaidBossOut_ani" );

			UICommon.ButtonControlCollision( m_button_fight, false );
			UICommon.ButtonControlCollision( m_button_not_fight, false );
		}
	}

	/// <summary>
	/// インアニメーションの終了を判定
	/// </summary>
	/// <returns>true : 終了した, false : 再生中</returns>
	public bool IsEndInAnim()
	{
		if( m_screen == eScreen.MAIN_MENU ) {
			// The method returns false while either layer still plays, so the button and panel
			// changes below wait until both clips have finished.
			if( m_bg_anim.IsPlaying("AreaSelBgIn_ani") == true ) {
				// 再生中
				return false;
			}
			if( m_window_anim.IsPlaying("AreaSelIn_ani") == true ) {
				// 再生中
				return false;
			}

			// This point is reached only after both clips stop, and each further call that gets
			// here enables the same buttons again.
			UICommon.ButtonControlCollision( m_button_back, true );
			UICommon.ButtonControlCollision( m_button_fight, true );
		}
		else if( m_screen == eScreen.RESULT ) {
			if( m_bg_anim.IsPlaying("RaidBossBgIn_ani") == true ) {
				// 再生中
				return false;
			}
			if( m_window_anim.IsPlaying("RaidBossIn_ani") == true ) {
				// 再生中
				return false;
			}

			UICommon.ButtonControlCollision( m_button_fight, true );
			UICommon.ButtonControlCollision( m_button_not_fight, true );
		}

		// エンドならイベントを有効にする
		m_weak_point.enabled = true;

		return true;	// 終了
	}

	/// <summary>
	/// アウトアニメーションの終了を判定
	/// </summary>
	/// <returns>true : 終了した, false : 再生中</returns>
	public bool IsEndOutAnim()
	{
		// This mirrors IsEndInAnim with the out clips. The buttons were already disabled in
		// PlayOutAnim, so only the weak point panel is switched off here.
		if( m_screen == eScreen.MAIN_MENU ) {
			if( m_bg_anim.IsPlaying("AreaSelBgOut_ani") == true ) {
				// 再生中
				return false;
			}
			if( m_window_anim.IsPlaying("AreaSelOut_ani") == true ) {
				// 再生中
				return false;
			}
		}
		else if( m_screen == eScreen.RESULT ) {
			if( m_bg_anim.IsPlaying("RaidBossBgOut_ani") == true ) {
				// 再生中
				return false;
			}
			if( m_window_anim.IsPlaying("RaidBossOut_ani") == true ) {
				// 再生中
				return false;
			}
		}

		// エンドならイベントを無効にする
		m_weak_point.enabled = false;

		return true;	// 終了
	}

	/// <summary>
	/// 表示制御
	/// </summary>
	/// <param name="i_visible">true : 表示, false 非表示</param>
	private void SetVisible( bool i_visible )
	{
		// Both panels and the weak point panel are switched together with one flag.
		m_bg_panel.enabled = i_visible;
		m_window_panel.enabled = i_visible;
		m_weak_point.enabled = i_visible;
	}


	// フラグ制御 ---------------------------------------------------------------

	/// <summary>
	/// ボタンの当たり判定制御
	/// </summary>
	/// <param name="i_valid">true : 有効にする, false : 無効にする</param>
	public void SetButtonCollision( bool i_valid )
	{
		// Only the two buttons the mode shows are touched, so the hidden one keeps its collider
		// off.
		if( m_screen == eScreen.MAIN_MENU ) {
			UICommon.ButtonControlCollision( m_button_back, i_valid );
			UICommon.ButtonControlCollision( m_button_fight, i_valid );
		}
		else if( m_screen == eScreen.RESULT ) {
			UICommon.ButtonControlCollision( m_button_fight, i_valid );
			UICommon.ButtonControlCollision( m_button_not_fight, i_valid );
		}
	}


}
