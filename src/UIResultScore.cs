/*
 * Shows the result screen. Start looks up the result panels and buttons, hides them and disables
 * the buttons. It then reads every value from the ScoreManager singleton into digit, rank, stage
 * and item sprites, and decides whether a treasure was obtained. UpdateAnim steps a state machine
 * that reveals the time, score, GP, EXP and GM sections in that order, then items, rank and
 * level-up/new-record when they apply, and finally fades the buttons in. IsEndAllAnim reports when
 * that machine reaches END, and SetValidButtonColision toggles button hit areas using the same
 * ScoreManager flags and m_is_treasure. UpdateAnim depends on the objects and values Start caches.
 */
using UnityEngine;

public class UIResultScore : MonoBehaviour {

	// このクラスのステータス
	private enum eStatus{
		/// <summary>
		/// States advance in declaration order, except that ITEM_ICON, RANK and LEVEL_UP are
		/// skipped when the result does not call for them; NUM is not referenced anywhere in this
		/// class.
		/// </summary>
		START = 0,	// 開始直後

		TIME,		// タイム

		SCORE,		// スコア

		GP,		// GP(ギルドポイント)

		EXP,		// EXP(経験値)

		GM,		// GM(ゲームマネー)

		ITEM_ICON,	// アイテム加算
		
		RANK,		// ランク

		LEVEL_UP,	// レベルアップ

		BUTTON,		// ボタン

		END,

		NUM
	}
	
	// ステータス
	private eStatus	m_status;

	// タイマー
	private float	m_timer;
	// 待機する時間
	public	float	m_wait_time;

	/// <summary>
	/// Number of item kinds with a nonzero count, set by SetItem; the GM state shows the item row
	/// only when it is above zero.
	/// </summary>
	private int m_item_num;

	// 宝箱が取れたか
	private bool m_is_treasure;

	// 経験値
	private GameObject m_exp;
	// ゲームマネー
	private GameObject m_game_money;
	// ギルドポイント
	private GameObject m_guild_point;
	// 入手したアイテム
	private GameObject m_item_icon;
	// ランク
	private GameObject m_rank;
	// スコア
	private GameObject m_score;
	// クリア時間
	private GameObject m_time;
	// レベルアップ
	private GameObject m_levelup;
	// 新記録
	private GameObject m_new_record;

	// ボタン（戻る）
	private GameObject m_button_menu;
	// ボタン（次へ）
	private GameObject m_button_next;
	// ボタン（宝箱）
	private GameObject m_button_treasure;
	// ボタン（ランキング）
	private GameObject m_button_ranking;

	// スコア管理
	private ScoreManager m_score_manager;

	// SE
	private SoundManager m_sound_manager;
	

	// UISpriteの数字切り替えで使う、名前のリスト（小）
	private string[] SPRITE_TEXT_NUM_S = {
		"TextNum_s0", "TextNum_s1", "TextNum_s2", "TextNum_s3", "TextNum_s4",
		"TextNum_s5", "TextNum_s6", "TextNum_s7", "TextNum_s8", "TextNum_s9"
	};

	// UISpriteの数字切り替えで使う、名前のリスト
	private string[] SPRITE_TEXT_NUM = {
		"TextNum_0", "TextNum_1", "TextNum_2", "TextNum_3", "TextNum_4",
		"TextNum_5", "TextNum_6", "TextNum_7", "TextNum_8", "TextNum_9"
	};
	// GP専用
	private string[] SPRITE_TEXT_NUM_GP = {
		"TextNum_Gp0", "TextNum_Gp1", "TextNum_Gp2", "TextNum_Gp3", "TextNum_Gp4",
		"TextNum_Gp5", "TextNum_Gp6", "TextNum_Gp7", "TextNum_Gp8", "TextNum_Gp9"
	};
	// UISpriteのランク切り替えで使う、名前のリスト
	private string[] SPRITE_RANK = {
		"Rank_D", "Rank_C", "Rank_B", "Rank_A", "Rank_S"
	};


	// レベルアップのスプライト
	private UISprite	m_levelup_sprite;
	// 新記録のスプライト
	private UISprite	m_new_record_sprite;
	// ボタン（戻る）のスプライト
	private UISprite	m_button_menu_sprite;
	// ボタン（次へ）のスプライト
	private UISprite	m_button_next_sprite;
	// ボタン（宝箱）のスプライト
	private UISprite	m_button_treasure_sprite;
	// ボタン（ランキング）のスプライト
	private UISprite	m_button_ranking_sprite;


	//==============================================
	// 初期化処理
	//==============================================
	void Start()
	{
		// リザルトアニメーションのステータスを初期化
		m_status = eStatus.START;
		// The timer measures the pause after each section's animation ends; every transition
		// resets it so each pause starts from zero.
		m_timer	 = 0.0f;
		
		//---------------------
		// ボタン初期化
		//---------------------
		// リザルトオブジェクト取得
		m_exp = GameObject.Find("Result_Detail/EXP");
		m_game_money = GameObject.Find("Result_Detail/GM");
		m_guild_point = GameObject.Find("Result_Detail/GP");
		m_item_icon = GameObject.Find("Result_Detail/ItemIcon");
		m_rank = GameObject.Find("Result_Detail/Rank");
		m_score = GameObject.Find("Result_Detail/Score");
		m_time = GameObject.Find("Result_Detail/Time");
		m_levelup = GameObject.Find("Result_Detail/LevelUp");
		m_new_record = GameObject.Find("Result_Detail/NewRecord");
	
		// いったん全てのパネルをOFFにする
		UIPanel panel_work = null;
		// Disabling each section's UIPanel keeps it hidden until UpdateAnim enables it in its
		// turn. GameObject.Find returns null for a path that does not exist, so every path above
		// must be present in the scene or these calls throw.
		panel_work = m_exp.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_game_money.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_guild_point.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_item_icon.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_rank.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_score.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_time.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_levelup.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
		panel_work = m_new_record.GetComponent("UIPanel") as UIPanel;
		panel_work.enabled = false;
	
		// アイテムアイコンにあるパネルも（親より先に）全てOFFにする
		UIPanel[] panel_work_list = null;
		panel_work_list = m_item_icon.GetComponentsInChildren<UIPanel>();
		foreach( UIPanel panel in panel_work_list )
		{
			panel.enabled = false;
		}
		// The rank's child panels are switched off as well; the GM or ITEM_ICON state switches
		// them back on together with the rank panel when a cleared result reaches the rank step.
		panel_work_list = m_rank.GetComponentsInChildren<UIPanel>();
		foreach( UIPanel panel in panel_work_list )
		{
			panel.enabled = false;
		}
		
		// ボタンオブジェクト取得
		m_button_menu = GameObject.Find("Result_Anchor/Result_MenuBtn/Btn_MainMenu");
		m_button_next = GameObject.Find("Result_Anchor/Result_MenuBtn/Btn_NexrArea");
		m_button_treasure = GameObject.Find("Result_Anchor/Result_MenuBtn/Btn_Treasure");
		m_button_ranking = GameObject.Find("Result_Anchor/Result_Detail/Btn_Ranking");
	
		// シーンオブジェクトにボタンメッセージセット
		GameObject scene_object = GameObject.Find("System/Scene");
		UICommon.SetButtonMessage(m_button_menu, scene_object, "ClickButton");
		UICommon.SetButtonMessage(m_button_next, scene_object, "ClickButton");
		UICommon.SetButtonMessage(m_button_treasure, scene_object, "ClickButton");
		UICommon.SetButtonMessage(m_button_ranking, scene_object, "ClickButton");
		
		// 無効にしておく
		SetValidButton(m_button_menu, false);
		SetValidButton(m_button_next, false);
		SetValidButton(m_button_treasure, false);
		SetValidButton(m_button_ranking, false);
		
		// スコア管理クラスから値取得
		m_score_manager = ScoreManager.GetInstance();
		// Initialize runs before any value or flag is read below, because every displayed number
		// and every branch in UpdateAnim comes from this manager.
		m_score_manager.Initialize();

		m_sound_manager = SoundManager.GetInstance();

		// 各スプライト取得
		m_levelup_sprite = m_levelup.GetComponentInChildren<UISprite>();
		// These cached sprites are the ones whose alpha UpdateAnim fades; GetComponentInChildren
		// takes the first UISprite found on the object or below it.
		m_new_record_sprite = m_new_record.GetComponentInChildren<UISprite>();
		m_button_menu_sprite = m_button_menu.GetComponentInChildren<UISprite>();
		m_button_next_sprite = m_button_next.GetComponentInChildren<UISprite>();
		m_button_treasure_sprite = m_button_treasure.GetComponentInChildren<UISprite>();
		m_button_ranking_sprite = m_button_ranking.GetComponentInChildren<UISprite>();
	
		// ステージ番号をモード別に設定
		{
			UISprite picture_stage_num = null;
			UISprite picture_area_num = null;
			UISprite picture_level_num = null;
			
			picture_stage_num = GameObject.Find("Text_StageName").GetComponent("UISprite") as UISprite;
			picture_area_num = GameObject.Find("Num_Area").GetComponent("UISprite") as UISprite;
			picture_level_num = GameObject.Find("Num_Level").GetComponent("UISprite") as UISprite;

			// Normal stages turn zero-based indices into 1-based sprite names: StageNum 0, AreaNum
			// 2 and StageLevel 1 give StageName_Stage1, AreaLvNum_3 and AreaLvNum_2. When
			// NextTutorial is set, the name comes from AreaNum and area and level both show the
			// hyphen sprite.
			if (!m_score_manager.NextTutorial)
			{
				picture_stage_num.spriteName = "StageName_Stage"+(m_score_manager.StageNum+1);
				picture_area_num.spriteName = "AreaLvNum_"+(m_score_manager.AreaNum+1);
				picture_level_num.spriteName = "AreaLvNum_"+(m_score_manager.StageLevel+1);
			}
			else
			{
				picture_stage_num.spriteName = "StageName_Tutorial"+(m_score_manager.AreaNum+1);
				picture_area_num.spriteName = "AreaLvNum_hyphen";
				picture_level_num.spriteName = "AreaLvNum_hyphen";
			}
			
			// 宝箱が取れたか
			if (m_score_manager.GetItem(1) != 0 || m_score_manager.GetItem(2) != 0 || m_score_manager.GetItem(3) != 0)
			{
				m_is_treasure = true;
			}
			else
			{
				m_is_treasure = false;
			}
		}
		
		// 宝箱が取れなかったらボタンの位置を調整する
		if (!m_is_treasure)
		{
			// Without treasure the menu and next buttons are split to x = -150 and x = 150, both
			// keeping the menu button's y and z. UpdateAnim may later recenter the menu button at
			// x = 0 when the next button stays disabled.
			Vector3 pos = new Vector3();
			pos = m_button_menu.transform.localPosition;
			pos.x = -150.0f;
			m_button_menu.transform.localPosition = pos;
			pos.x = 150.0f;
			m_button_next.transform.localPosition = pos;
		}

		// テキスト設定
		SetExp();
		SetGM();
		SetGP();
		SetTime();
		SetScore();
		SetRank();
		SetItem();
	}

	// 全てのアニメーションの処理が終了したか
	public bool IsEndAllAnim()
	{
		// Only END counts as finished; every earlier state, including BUTTON while its fade is
		// still running, returns false.
		if (m_status == eStatus.END)
		{
			return true;
		}
		
		return false;
	}
	
	//==============================================
	// アニメーション更新
	//==============================================
	// アニメーション更新処理
	public void UpdateAnim()
	{
		// Each call makes at most one transition. A waiting state first requires the current
		// section's legacy Animation to stop playing. It then adds Time.deltaTime until m_timer
		// exceeds m_wait_time, starts the next section's animation, enables its panel and resets
		// the timer. For example, with m_wait_time at 0.5 and 60 calls per second, the 31st call
		// after an animation ends moves on.
		UIPanel panel_work = null;

		// 状態によって動かす変数が変わる
		switch( m_status )
		{
			// 開始直後
			case eStatus.START:	// 開始直後

				// START does not wait: the first call starts the time section immediately.
				m_time.animation.Play();				// アニメーション開始
				panel_work = m_time.GetComponent("UIPanel") as UIPanel;	// パネル取得
				panel_work.enabled = true;				// パネル活性化
				m_status = eStatus.TIME;						// ステータス変更
				m_timer = 0.0f;							// タイマー初期化

				break;
	
			// クリアタイム
			case eStatus.TIME:

				// アニメーションが終了まで待つ
				if( m_time.animation.isPlaying == false )
				{
					// 待機時間分のみ処理を止める
					m_timer += Time.deltaTime;
					if( m_timer > m_wait_time)
					{
						m_score.animation.Play();				// アニメーション開始
						panel_work = m_score.GetComponent("UIPanel") as UIPanel;	// パネル取得
						panel_work.enabled = true;				// パネル活性化
						m_status = eStatus.SCORE;						// ステータス変更
						m_timer = 0.0f;							// タイマー初期化
					}
				}
				break;
	
			// スコア
			case eStatus.SCORE:

				// アニメーションが終了まで待つ
				if( m_score.animation.isPlaying == false )
				{
					// 待機時間分のみ処理を止める
					m_timer += Time.deltaTime;
					if( m_timer > m_wait_time)
					{
						m_guild_point.animation.Play();				// アニメーション開始
						panel_work = m_guild_point.GetComponent("UIPanel") as UIPanel;	// パネル取得
						panel_work.enabled = true;				// パネル活性化
						m_status = eStatus.GP;						// ステータス変更
						m_timer = 0.0f;							// タイマー初期化
					}
				}
				break;
	
			// ギルドポイント
			case eStatus.GP:

				// アニメーションが終了まで待つ
				if( m_guild_point.animation.isPlaying == false )
				{
					// 待機時間分のみ処理を止める
					m_timer += Time.deltaTime;
					if( m_timer > m_wait_time)
					{
						m_exp.animation.Play();				// アニメーション開始
						panel_work = m_exp.GetComponent("UIPanel") as UIPanel;	// パネル取得
						panel_work.enabled = true;				// パネル活性化
						m_status = eStatus.EXP;						// ステータス変更
						m_timer = 0.0f;							// タイマー初期化
					}
				}
				break;
	
			// 経験値
			case eStatus.EXP:

				// アニメーションが終了まで待つ
				if( m_exp.animation.isPlaying == false )
				{
					// 待機時間分のみ処理を止める
					m_timer += Time.deltaTime;
					if( m_timer > m_wait_time)
					{
						m_game_money.animation.Play();				// アニメーション開始
						panel_work = m_game_money.GetComponent("UIPanel") as UIPanel;	// パネル取得
						panel_work.enabled = true;				// パネル活性化
						m_status = eStatus.GM;						// ステータス変更
						m_timer = 0.0f;							// タイマー初期化
					}
				}
				break;
	
			// ゲームマネー
			case eStatus.GM:

				// アニメーションが終了まで待つ
				if( m_game_money.animation.isPlaying == false )
				{
					// 待機時間分のみ処理を止める
					m_timer += Time.deltaTime;
					// From GM the next state depends on the result. The item row comes next if
					// SetItem found any items. Otherwise the rank follows on a clear, then
					// level-up/new-record if either flag is set, and otherwise the buttons are
					// shown directly.
					if( m_timer > m_wait_time)
					{
						// アイテムが入手できていたら
						if ( m_item_num > 0 )
						{
							m_item_icon.animation.Play();				// アニメーション開始
							panel_work = m_item_icon.GetComponent("UIPanel") as UIPanel;	// パネル取得
							panel_work.enabled = true;				// パネル活性化
							
							// アイテムアイコンにあるパネルも（親より先に）全てONにする
							UIPanel[] panel_work_list = null;
							// Child panels of the item row are enabled here, matching the way
							// Start disabled them.
							panel_work_list = m_item_icon.GetComponentsInChildren<UIPanel>();
							foreach( UIPanel panel in panel_work_list )
							{
								panel.enabled = true;
							}

							m_status = eStatus.ITEM_ICON;			// ステータス変更
							m_timer = 0.0f;							// タイマー初期化
						}
						else	// アイテムが入って「ない」
						{
							// ランク（クリア成功）
							if( m_score_manager.ClearFlag == true )
							{
								m_rank.animation.Play();				// アニメーション開始
								panel_work = m_rank.GetComponent("UIPanel") as UIPanel;	// パネル取得
								panel_work.enabled = true;				// パネル活性化
								
								// ランクにあるパネルも（親より先に）全てONにする
								UIPanel[] panel_work_list = null;
								panel_work_list = m_rank.GetComponentsInChildren<UIPanel>();
								foreach( UIPanel panel in panel_work_list )
								{
									panel.enabled = true;
								}
								
								// 背景？を見えなくしておく
								UISprite[] sprite_list = null;
								// Every UISprite under the rank object, including the rank letters
								// chosen in SetRank, is made fully transparent. This class never
								// raises their alpha again.
								sprite_list = m_rank.GetComponentsInChildren<UISprite>();
								
								foreach( UISprite sprite in sprite_list )
								{
									Color tmp_color = sprite.color;
									tmp_color.a = 0.0f;
									sprite.color = tmp_color;
								}
								
								m_status = eStatus.RANK;			// ステータス変更
								m_timer = 0.0f;						// タイマー初期化
							}
							else	// ランク表示しない
							{
								// レベルアップしているかどうか
								if( m_score_manager.LevelUpFlag == true || m_score_manager.NewRecordFlag == true )
								{
									if(m_score_manager.LevelUpFlag){
										// Level-up and new record can both be shown at once. Each
										// starts its animation with its sprite at alpha 0 and
										// plays its own sound effect, and the LEVEL_UP state then
										// fades in whichever flags are set.
										m_levelup.animation.Play();				// アニメーション開始
										panel_work = m_levelup.GetComponent("UIPanel") as UIPanel;	// パネル取得
										panel_work.enabled = true;				// パネル活性化
									
										// α地を最小にしておく
										m_levelup_sprite.alpha = 0.0f;
										m_sound_manager.PlaySe( SoundManager.eSound.CLEAR_FANFARE );
									}
									
									if(m_score_manager.NewRecordFlag){
										m_new_record.animation.Play();				// アニメーション開始
										panel_work = m_new_record.GetComponent("UIPanel") as UIPanel;	// パネル取得
										panel_work.enabled = true;				// パネル活性化
									
										// α地を最小にしておく
										m_new_record_sprite.alpha = 0.0f;
										m_sound_manager.PlaySe( SoundManager.eSound.NEW_RECORD );
									}

									m_status = eStatus.LEVEL_UP;				// ステータス変更
									m_timer = 0.0f;							// タイマー初期化
									// The wait time is overwritten with 0.3 seconds here and in
									// the matching branches and is never restored, so from here on
									// it is the LEVEL_UP state's minimum duration.
									m_wait_time = 0.3f;						// 待機時間
								}
								else	// レベルアップ「してない」
								{
									// Going straight to BUTTON without a clear keeps the next
									// button disabled. The menu button is centered at x = 0 when
									// there is no treasure; otherwise the menu and treasure
									// buttons take x = -150 and x = 150.
									m_status = eStatus.BUTTON;				// ステータス変更
									// ボタンの位置を調整する
									if (!m_is_treasure)
									{
										Vector3 pos = new Vector3();
										pos = m_button_menu.transform.localPosition;
										pos.x = 0.0f;
										m_button_menu.transform.localPosition = pos;
									}
									else
									{
										Vector3 pos = new Vector3();
										pos = m_button_menu.transform.localPosition;
										pos.x = -150.0f;
										m_button_menu.transform.localPosition = pos;
										pos.x = 150.0f;
										m_button_treasure.transform.localPosition = pos;
									}
									
									// ボタンを有効にしておく
									SetValidButton(m_button_menu, true);
									SetValidButton(m_button_next, false);
									// The treasure button becomes usable only when one of item
									// slots 1 to 3 was obtained.
									SetValidButton(m_button_treasure, m_is_treasure);
									// チュートリアルが終了していたら、無効にしておく
									if( m_score_manager.IsEndTutorialAdvance() )
									{
										SetValidButton(m_button_ranking, false);
									}
									
									// α値最小
									m_button_menu_sprite.alpha = 0.0f;
									m_button_next_sprite.alpha = 0.0f;
									m_button_treasure_sprite.alpha = 0.0f;
									m_button_ranking_sprite.alpha = 0.0f;
								}
							}
						}
					}
				}
				break;
	
			// アイテム加算
			case eStatus.ITEM_ICON:

				// アニメーションが終了まで待つ
				if( m_item_icon.animation.isPlaying == false )
				{
					// 待機時間分のみ処理を止める
					m_timer += Time.deltaTime;
					// ITEM_ICON has the same wait as the earlier sections, then chooses rank,
					// level-up/new-record or buttons exactly as the no-item path of GM does.
					if( m_timer > m_wait_time)
					{
						// ランク（クリア成功）
						if( m_score_manager.ClearFlag == true )
						{
							m_rank.animation.Play();				// アニメーション開始
							panel_work = m_rank.GetComponent("UIPanel") as UIPanel;	// パネル取得
							panel_work.enabled = true;				// パネル活性化
							
							// ランクにあるパネルも（親より先に）全てONにする
							UIPanel[] panel_work_list = null;
							panel_work_list = m_rank.GetComponentsInChildren<UIPanel>();
							foreach( UIPanel panel in panel_work_list )
							{
								panel.enabled = true;
							}
							
							// 背景？を見えなくしておく
							UISprite[] sprite_list = null;
							sprite_list = m_rank.GetComponentsInChildren<UISprite>();
							
							foreach( UISprite sprite in sprite_list )
							{
								Color tmp_color = sprite.color;
								tmp_color.a = 0.0f;
								sprite.color = tmp_color;
							}
							
							m_status = eStatus.RANK;			// ステータス変更
							m_timer = 0.0f;						// タイマー初期化
						}
						else	// ランク表示しない
						{
							// レベルアップしているかどうか
							if( m_score_manager.LevelUpFlag == true || m_score_manager.NewRecordFlag == true )
							{
								if(m_score_manager.LevelUpFlag){
									m_levelup.animation.Play();				// アニメーション開始
									panel_work = m_levelup.GetComponent("UIPanel") as UIPanel;	// パネル取得
									panel_work.enabled = true;				// パネル活性化
								
									// α地を最小にしておく
									m_levelup_sprite.alpha = 0.0f;
									m_sound_manager.PlaySe( SoundManager.eSound.CLEAR_FANFARE );
								}
									
								if(m_score_manager.NewRecordFlag){
									m_new_record.animation.Play();				// アニメーション開始
									panel_work = m_new_record.GetComponent("UIPanel") as UIPanel;	// パネル取得
									panel_work.enabled = true;				// パネル活性化
								
									// α地を最小にしておく
									m_new_record_sprite.alpha = 0.0f;
									m_sound_manager.PlaySe( SoundManager.eSound.NEW_RECORD );
								}
								
								m_status = eStatus.LEVEL_UP;				// ステータス変更
								m_timer = 0.0f;							// タイマー初期化
								m_wait_time = 0.3f;						// 待機時間
							}
							else	// レベルアップ「してない」
							{
								m_status = eStatus.BUTTON;				// ステータス変更
								// ボタンの位置を調整する
								if (!m_is_treasure)
								{
									Vector3 pos = new Vector3();
									pos = m_button_menu.transform.localPosition;
									pos.x = 0.0f;
									m_button_menu.transform.localPosition = pos;
								}
								else
								{
									Vector3 pos = new Vector3();
									pos = m_button_menu.transform.localPosition;
									pos.x = -150.0f;
									m_button_menu.transform.localPosition = pos;
									pos.x = 150.0f;
									m_button_treasure.transform.localPosition = pos;
								}
								
								// ボタンを有効にしておく
								SetValidButton(m_button_menu, true);
								SetValidButton(m_button_next, false);
								SetValidButton(m_button_treasure, m_is_treasure);
								// チュートリアルが終了していたら、無効にしておく
								if( m_score_manager.IsEndTutorialAdvance() )
								{
									SetValidButton(m_button_ranking, false);
								}
									
								// α値最小
								m_button_menu_sprite.alpha = 0.0f;
								m_button_next_sprite.alpha = 0.0f;
								m_button_treasure_sprite.alpha = 0.0f;
								m_button_ranking_sprite.alpha = 0.0f;
							}
						}
					}
				}
				break;

			// ランク
			case eStatus.RANK:

				// アニメーションが終了まで待つ
				if( m_rank.animation.isPlaying == false )
				{
					// レベルアップしているかどうか
					if( m_score_manager.LevelUpFlag == true || m_score_manager.NewRecordFlag == true )
					{
						// Once the rank animation has stopped, which in RANK involves no extra
						// m_wait_time pause, the level-up and new-record displays start if their
						// flags are set.
						if(m_score_manager.LevelUpFlag){
							m_levelup.animation.Play();				// アニメーション開始
							panel_work = m_levelup.GetComponent("UIPanel") as UIPanel;	// パネル取得
							panel_work.enabled = true;				// パネル活性化
									
							// α地を最小にしておく
							m_levelup_sprite.alpha = 0.0f;
							m_sound_manager.PlaySe( SoundManager.eSound.CLEAR_FANFARE );
						}
						
						if(m_score_manager.NewRecordFlag){
							m_new_record.animation.Play();				// アニメーション開始
							panel_work = m_new_record.GetComponent("UIPanel") as UIPanel;	// パネル取得
							panel_work.enabled = true;				// パネル活性化
									
							// α地を最小にしておく
							m_new_record_sprite.alpha = 0.0f;
							m_sound_manager.PlaySe( SoundManager.eSound.NEW_RECORD );
						}

						m_status = eStatus.LEVEL_UP;				// ステータス変更
						m_timer = 0.0f;							// タイマー初期化
						m_wait_time = 0.3f;						// 待機時間
					}
					else	// レベルアップ「してない」
					{
						m_status = eStatus.BUTTON;				// ステータス変更
						// A cleared result disables the next button when AreaNum is 4 or
						// NextTutorial is set, and lays the buttons out as in the no-clear case.
						// Otherwise next is enabled and the positions stay as Start left them,
						// e.g. menu at -150 and next at 150 when there was no treasure.
						if (m_score_manager.AreaNum==4||m_score_manager.NextTutorial)
						{// 4なら（エリア５で終了）次のエリアへのボタンが押せない
						// ボタンの位置を調整する
							if (!m_is_treasure)
							{
								Vector3 pos = new Vector3();
								pos = m_button_menu.transform.localPosition;
								pos.x = 0.0f;
								m_button_menu.transform.localPosition = pos;
							}
							else
							{
								Vector3 pos = new Vector3();
								pos = m_button_menu.transform.localPosition;
								pos.x = -150.0f;
								m_button_menu.transform.localPosition = pos;
								pos.x = 150.0f;
								m_button_treasure.transform.localPosition = pos;
							}
							
							// ボタンを有効にしておく
							SetValidButton(m_button_menu, true);
							SetValidButton(m_button_next, false);
							SetValidButton(m_button_treasure, m_is_treasure);
							// チュートリアルが終了していたら、無効にしておく
							if( m_score_manager.IsEndTutorialAdvance() )
							{
								SetValidButton(m_button_ranking, false);
							}
									
							// α値最小
							m_button_menu_sprite.alpha = 0.0f;
							m_button_next_sprite.alpha = 0.0f;
							m_button_treasure_sprite.alpha = 0.0f;
							m_button_ranking_sprite.alpha = 0.0f;
						}
						else	// 次エリアへのボタン押せる
						{
							// ボタンを有効にしておく
							SetValidButton(m_button_menu, true);
							SetValidButton(m_button_next, true);
							SetValidButton(m_button_treasure, m_is_treasure);
							// チュートリアルが終了していたら、無効にしておく
							if( m_score_manager.IsEndTutorialAdvance() )
							{
								SetValidButton(m_button_ranking, false);
							}
									
							// α値最小
							m_button_menu_sprite.alpha = 0.0f;
							m_button_next_sprite.alpha = 0.0f;
							m_button_treasure_sprite.alpha = 0.0f;
							m_button_ranking_sprite.alpha = 0.0f;
						}
					}
				}
				break;
			// レベルアップ
			case eStatus.LEVEL_UP:

				// α値が1.0になったら、ステータス変更
				bool f_alpha;
				// Each active sprite gains 0.1 alpha per call, and a flag that is off leaves its
				// check true, so only active sprites can hold the state. A fade from 0 takes about
				// ten calls, but the state also needs m_timer above m_wait_time (0.3 on entry), so
				// it lasts whichever is longer.
				bool f_alpha2;
				f_alpha=f_alpha2=true;
				
				if( m_score_manager.LevelUpFlag == true )
				{
					m_levelup_sprite.alpha += 0.1f;
					if( m_levelup_sprite.alpha < 1.0f )
					{
						f_alpha = false;
					}
				}
				if( m_score_manager.NewRecordFlag == true )
				{
					m_new_record_sprite.alpha += 0.1f;
					if( m_new_record_sprite.alpha < 1.0f )
					{
						f_alpha2 = false;
					}
				}
					
				m_timer += Time.deltaTime;
				if( m_wait_time < m_timer && f_alpha && f_alpha2 )
				{
					if(m_score_manager.LevelUpFlag){
						// Alphas are snapped to exactly 1.0 once the fade is judged complete, so
						// any overshoot from the 0.1 steps is removed.
						m_levelup_sprite.alpha = 1.0f;
					}
					if(m_score_manager.NewRecordFlag){
						m_new_record_sprite.alpha = 1.0f;
					}
					
					// Without a clear, the menu button and, if a treasure was obtained, the treasure
					// button are laid out and enabled.
					if( m_score_manager.ClearFlag == false )
					{
						m_status = eStatus.BUTTON;				// ステータス変更
						// ボタンの位置を調整する
						if (!m_is_treasure)
						{
							Vector3 pos = new Vector3();
							pos = m_button_menu.transform.localPosition;
							pos.x = 0.0f;
							m_button_menu.transform.localPosition = pos;
						}
						else
						{
							Vector3 pos = new Vector3();
							pos = m_button_menu.transform.localPosition;
							pos.x = -150.0f;
							m_button_menu.transform.localPosition = pos;
							pos.x = 150.0f;
							m_button_treasure.transform.localPosition = pos;
						}
						
						// ボタンを有効にしておく
						SetValidButton(m_button_menu, true);
						SetValidButton(m_button_next, false);
						SetValidButton(m_button_treasure, m_is_treasure);
						// チュートリアルが終了していたら、無効にしておく
						if( m_score_manager.IsEndTutorialAdvance() )
						{
							SetValidButton(m_button_ranking, false);
						}
							
						// α値最小
						m_button_menu_sprite.alpha = 0.0f;
						m_button_next_sprite.alpha = 0.0f;
						m_button_treasure_sprite.alpha = 0.0f;
					}
					else
					{
						m_status = eStatus.BUTTON;				// ステータス変更
						// With a clear, the next button follows the same rule as in RANK: it stays
						// disabled when AreaNum is 4 or NextTutorial is set.
						if (m_score_manager.AreaNum==4||m_score_manager.NextTutorial)
						{// 4なら（エリア５で終了）次のエリアへのボタンが押せない
						// ボタンの位置を調整する
							if (!m_is_treasure)
							{
								Vector3 pos = new Vector3();
								pos = m_button_menu.transform.localPosition;
								pos.x = 0.0f;
								m_button_menu.transform.localPosition = pos;
							}
							else
							{
								Vector3 pos = new Vector3();
								pos = m_button_menu.transform.localPosition;
								pos.x = -150.0f;
								m_button_menu.transform.localPosition = pos;
								pos.x = 150.0f;
								m_button_treasure.transform.localPosition = pos;
							}
							
							// ボタンを有効にしておく
							SetValidButton(m_button_menu, true);
							SetValidButton(m_button_next, false);
							SetValidButton(m_button_treasure, m_is_treasure);
							// チュートリアルが終了していたら、無効にしておく
							if( m_score_manager.IsEndTutorialAdvance() )
							{
								SetValidButton(m_button_ranking, false);
							}
									
							// α値最小
							m_button_menu_sprite.alpha = 0.0f;
							m_button_next_sprite.alpha = 0.0f;
							m_button_treasure_sprite.alpha = 0.0f;
							m_button_ranking_sprite.alpha = 0.0f;
						}
						else	// 次エリアへのボタン押せる
						{
							// ボタンを有効にしておく
							SetValidButton(m_button_menu, true);
							SetValidButton(m_button_next, true);
							SetValidButton(m_button_treasure, m_is_treasure);
							// チュートリアルが終了していたら、無効にしておく
							if( m_score_manager.IsEndTutorialAdvance() )
							{
								SetValidButton(m_button_ranking, false);
							}
									
							// α値最小
							m_button_menu_sprite.alpha = 0.0f;
							m_button_next_sprite.alpha = 0.0f;
							m_button_treasure_sprite.alpha = 0.0f;
							m_button_ranking_sprite.alpha = 0.0f;
						}
					}
				}
				break;

			// ボタン
   			case eStatus.BUTTON:

				// α値を加算
				m_button_menu_sprite.alpha += 0.1f;
				m_button_next_sprite.alpha += 0.1f;
				m_button_treasure_sprite.alpha += 0.1f;
				m_button_ranking_sprite.alpha += 0.1f;

				// α値が1.0になったら、ステータス変更
				if( m_button_menu_sprite.alpha >= 1.0f
					&& m_button_next_sprite.alpha >= 1.0f
					&& m_button_treasure_sprite.alpha >= 1.0f)
				{
					m_button_menu_sprite.alpha = 1.0f;
					m_button_next_sprite.alpha = 1.0f;
					m_button_treasure_sprite.alpha = 1.0f;
					m_button_ranking_sprite.alpha = 1.0f;

					// END is terminal: the switch has no END case, so later calls do nothing and
					// IsEndAllAnim keeps returning true.
					m_status = eStatus.END;
				}
				break;
		}
	}
	
	//==============================================
	// 経験値
	//==============================================
	private void SetExp()
	{
		// Finds the seven sprites ExpNum_1 to ExpNum_7 in order and writes Experience into them
		// left-aligned with the small digit set; slots past the number's length stay hidden.
		UISprite[] pitcherResult_list = null;
		string		sprite_name = string.Empty;
		int digit = 7;		// けた数
		pitcherResult_list = new UISprite[digit];
		for(int i = 0; i < digit; i++)
		{
			sprite_name = "Result_Detail/EXP/ExpNum_"+(i+1);
			pitcherResult_list[i] = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
		}
		
		SetSpriteUI( m_score_manager.Experience, digit, pitcherResult_list, SPRITE_TEXT_NUM_S );
	}

	//==============================================
	// ゲームマネー
	//==============================================
	private void SetGM()
	{
		// Same seven-slot, left-aligned layout as SetExp, filled from GameMoney.
		UISprite[] pitcherResult_list = null;
		string		sprite_name = string.Empty;
		int digit = 7;			// けた数
		pitcherResult_list = new UISprite[digit];
		for(int i = 0; i < digit; i++)
		{
			sprite_name = "Result_Detail/GM/GmNum_"+(i+1);
			pitcherResult_list[i] = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
		}
		
		SetSpriteUI( m_score_manager.GameMoney, digit, pitcherResult_list, SPRITE_TEXT_NUM_S );
	}

	//==============================================
	// ギルドポイント
	//==============================================
	private void SetGP()
	{
		UISprite[] pitcherResult_list = null;
		string		sprite_name = string.Empty;
		int digit = 7;			// けた数
		// The array has one extra slot holding the Text_Pt sprite. SetSpriteUI hides only slots 0
		// to 6 and shows as many as GuildPoint has characters, so for up to seven digits the label
		// is moved but keeps its own enabled state.
		pitcherResult_list = new UISprite[digit+1];
		for(int i = 0; i < digit; i++)
		{
			sprite_name = "Result_Detail/GP/GpNum_"+(i+1);
			pitcherResult_list[i] = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
		}
		int tmpGpChars = m_score_manager.GuildPoint.ToString().Length;
		pitcherResult_list[digit] = GameObject.Find( "Result_Detail/GP/Text_Pt" ).GetComponent( "UISprite" ) as UISprite;
		Vector3 tmpPos = pitcherResult_list[digit].transform.localPosition;
		// The label sits just after the digits: x = characters * 18 + 14, so a GuildPoint of 350
		// (3 characters) puts it at x = 68.
		tmpPos.x = tmpGpChars*18+14;
		pitcherResult_list[digit].transform.localPosition = tmpPos;
		SetSpriteUI( m_score_manager.GuildPoint, digit, pitcherResult_list, SPRITE_TEXT_NUM_GP );
	}

	//==============================================
	// スコア
	//==============================================
	private void SetScore()
	{
		UISprite[] pitcherResult_list = null;
		string		sprite_name = string.Empty;
		int digit = 6;			// けた数
		pitcherResult_list = new UISprite[digit];
		for(int i = 0; i < digit; i++)
		{
			sprite_name = "Result_Detail/Score/ScoreNum_"+(i+1);
			pitcherResult_list[i] = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
		}
		UISprite[] pitcherResult_list2 = null;
		int digit2 = 3;			// けた数
		pitcherResult_list2 = new UISprite[digit2];
		for(int i = 0; i < digit2; i++)
		{
			sprite_name = "Result_Detail/Score/TbNum_"+(i+1);
			pitcherResult_list2[i] = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
		}
		// CalcResultScore must run before ResultScore is read, both for the six-digit score and
		// for the bonus below.
		m_score_manager.CalcResultScore();
		SetSpriteUI( m_score_manager.ResultScore, digit, pitcherResult_list, SPRITE_TEXT_NUM );
		// The bonus is the percentage by which ResultScore exceeds TotalScore, truncated by the
		// int cast: ResultScore 1250 and TotalScore 1000 give 125 - 100 = 25, and equal scores
		// give 0.
		int tbMD = (int)((float)m_score_manager.ResultScore/(float)m_score_manager.TotalScore * 100.0f)-100;
		SetSpriteUI( tbMD, digit2, pitcherResult_list2, SPRITE_TEXT_NUM_GP ); 
		UISprite picture_ui = GameObject.Find( "Result_Detail/Score/Sprite (Text_TimeBonus_Par)" ).GetComponent( "UISprite" ) as UISprite;
		Vector3 tmpPos	= picture_ui.transform.localPosition;
		// The percent sprite moves 18 units left for each character the bonus falls short of
		// three: 25 gives 249 - 18 = 231, and 100 gives 249.
		tmpPos.x = (249-(18*(3-tbMD.ToString().Length)));
		picture_ui.transform.localPosition = tmpPos;
		// With no bonus, the three TimeBonus sprites and the three bonus digit sprites are all
		// hidden.
		if(tbMD==0){
			UISprite pi_ui = GameObject.Find( "Result_Detail/Score/Sprite (Text_TimeBonus)" ).GetComponent( "UISprite" ) as UISprite;
			UISprite pi_ui2 = GameObject.Find( "Result_Detail/Score/Sprite (Text_TimeBonus_Plas)" ).GetComponent( "UISprite" ) as UISprite;
			pi_ui.enabled=false;
			picture_ui.enabled=false;
			pi_ui2.enabled=false;
			pitcherResult_list2[0].enabled=false;
			pitcherResult_list2[1].enabled=false;
			pitcherResult_list2[2].enabled=false;
		}
	}

	//==============================================
	// クリアタイム
	//==============================================
	private void SetTime()
	{
		UISprite[] pitcherResult_list = null;
		int digit = 4;			// けた数
		pitcherResult_list = new UISprite[digit];
		pitcherResult_list[0] = GameObject.Find( "Result_Detail/Time/TimeNum_m1" ).GetComponent( "UISprite" ) as UISprite;
		pitcherResult_list[1] = GameObject.Find( "Result_Detail/Time/TimeNum_m2" ).GetComponent( "UISprite" ) as UISprite;
		pitcherResult_list[2] = GameObject.Find( "Result_Detail/Time/TimeNum_s1" ).GetComponent( "UISprite" ) as UISprite;
		pitcherResult_list[3] = GameObject.Find( "Result_Detail/Time/TimeNum_s2" ).GetComponent( "UISprite" ) as UISprite;
		// ClearTime in seconds becomes a four-digit mmss value: 125.7 gives min 2, sec 5 and min7
		// = 205, which is shown as 02 and 05.
		float totaltime = m_score_manager.ClearTime;
		int min	 = (int)(totaltime/60);
		int sec	 = (int)(totaltime%60);
		int min7 = min*100+sec;
		// Clamping keeps the value within the four digit slots; 100 minutes or more shows 9999.
		if (9999 < min7)
		{
			min7=9999;
		}
		if (min7 < 0){
			min7=0;
		}
		// The zero-padding variant is used so minutes and seconds always fill all four slots.
		SetSpriteUIOld( min7, digit, pitcherResult_list, SPRITE_TEXT_NUM );
	}

	//==============================================
	// ランク
	//==============================================
	private void SetRank()
	{
		// JudgeRank's result is cast to an index into SPRITE_RANK (0 to 4). Any other value
		// returns without touching the rank sprites, which keep whatever the scene set.
		int rank = (int)m_score_manager.JudgeRank();
		if ( rank < 0 || SPRITE_RANK.Length <= rank )
		{
			return;
		}
		
		UISprite picture_ui = null;
		picture_ui = GameObject.Find("Result_Detail/Rank/Rank_ef/Text_Rank_ef").GetComponent("UISprite") as UISprite;
		// The effect text and the plain rank text get the same sprite name so both show the same
		// rank.
		picture_ui.spriteName = SPRITE_RANK[ rank ];
		picture_ui = GameObject.Find("Result_Detail/Rank/Text_Rank").GetComponent("UISprite") as UISprite;
		picture_ui.spriteName = SPRITE_RANK[ rank ];
		
	}

	//==============================================
	// 入手したアイテム
	//==============================================
	private void SetItem()
	{
		UISprite picture_ui = null;
		string		sprite_name = string.Empty;

		// アイテムを初期化
		int num = 0;
		// count is the 1-based number of the next display slot to fill; num is the total number of
		// item kinds found, used for centering.
		int count = 1;

		// 先にアイテムの個数をカウントしておく
		for( int i = 0; i < 8; i++ )
		{
			// The first pass only counts kinds so the row can be centered before any slot is
			// placed.
			int item_count = m_score_manager.GetItem( i );
			if ( item_count > 0 )
			{
				num++;
			}
		}
		
		// アイテム取得分ループ
		for ( int i = 0; i < 8; i++ )
		{
			int item_count = m_score_manager.GetItem( i );
			// Counts above 9 are shown as 9, since the count is a single sprite.
			if (9<item_count)
			{
				item_count=9;
			}
			// アイテムが入手できていたら
			if ( item_count > 0 )
			{
				// Obtained items fill slots Item1, Item2 and so on in item order, with no gaps.
				// Item index i maps to icon Item00(i+1), so index 2 shows Item003 in whichever
				// slot is next.
				sprite_name = "Item" + count + "/Item" + count + "_Icon/Item_Icon";
				picture_ui = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
				picture_ui.spriteName = "Item00" + (i+1);
				sprite_name = "Item" + count + "/Item" + count + "_Num/Item_Num";
				picture_ui = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
				picture_ui.spriteName = "Item_Num_" + item_count;
				
				// X座標の位置
				sprite_name = "Item" + count;
				Transform transform = GameObject.Find( sprite_name ).transform;
				// Slots are 100 units apart and shifted left by 50 per extra item to stay centered
				// on 350: with num = 3 the slots go to 250, 350 and 450, and with one item it sits
				// at 350.
				transform.localPosition = new Vector3( 350.0f - 50.0f * ( num - 1 ) + 100 * ( count - 1 ), transform.position.y, transform.position.z );
				
				count++;
			}
		}
		
		// 実際に入手したアイテム数
		m_item_num = count - 1;
		
		// 入手したアイテム以外は非表示
		for ( int j = m_item_num; j < 8; j++ )
		{
			// Slots from m_item_num + 1 through 8 are hidden, covering the icon, count,
			// Item_Kakeru and plate sprites; with two items, Item3 to Item8 are hidden.
			sprite_name = "Item" + (j+1) + "/Item" + (j+1) + "_Icon/Item_Icon";
			picture_ui = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
			picture_ui.enabled = false;
			sprite_name = "Item" + (j+1) + "/Item" + (j+1) + "_Num/Item_Num";
			picture_ui = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
			picture_ui.enabled = false;

			sprite_name = "Item" + (j+1) + "/Item" + (j+1) + "_Num/Item_Kakeru";
			picture_ui = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
			picture_ui.enabled = false;
			
			sprite_name = "Item" + (j+1) + "/Item_Plate";
			picture_ui = GameObject.Find( sprite_name ).GetComponent( "UISprite" ) as UISprite;
			picture_ui.enabled = false;
		}
	}

	//==============================================
	// UISpriteに表示したい「数値」セット
	//==============================================
	private void SetSpriteUI(int i_num, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list)
	{
		// Writes i_num left-aligned. Its character count decides how many slots show, and
		// tmp_magni starts at 10 to the power of (count - 1); slots beyond that count are hidden.
		// The array must have at least as many slots as i_num has characters.
		int tmp_num = i_num.ToString().Length;	// 指定された数値の桁数
		int tmp_magni = 1;		// 倍率用
			
		// 桁数を1から計算
		for (int i = 1; i < tmp_num; i++)
		{
			tmp_magni *= 10;
		}
			
		// 最大桁数分だけ、スプライトを非表示に
		for (int i = 0; i < i_digit_num; i++)
		{
			i_sprite[i].enabled = false;
		}
				
		// 指定された数値桁数分だけ、スプライトを表示
		for (int i = 0; i < tmp_num; i++)
		{
			// Each step takes the leading digit, then drops it: for 1234, tmp_magni runs 1000,
			// 100, 10, 1, giving digits 1, 2, 3 and 4 in slots 0 to 3.
			i_sprite[i].spriteName = i_sp_name_list[i_num/tmp_magni];
			i_num %= tmp_magni;
			tmp_magni /= 10;
			i_sprite[i].enabled = true;
		}
	}

	//==============================================
	// UISpriteに表示したい「数値」セット（非表示けた目があっても０表示）
	//==============================================
	private void SetSpriteUIOld(int i_num, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list)
	{
		// Writes i_num right-aligned and zero-padded without changing any sprite's enabled state:
		// 205 in four slots gives 0, 2, 0, 5.
		int tmp_num = i_num.ToString().Length;	// 指定された数値の桁数
		int tmp_magni = 1;		// 倍率用
			
		// 桁数を1から計算
		for (int i = 1; i < tmp_num; i++)
		{
			tmp_magni *= 10;
		}
			
		// 最大桁数分だけ、スプライトを０表示に
		for (int i = 0; i < i_digit_num - tmp_num; i++)
		{
			i_sprite[i].spriteName =  i_sp_name_list[0];
		}
				
		// 指定された数値桁数分だけ、スプライトを表示
		for (int i = i_digit_num - tmp_num; i < i_digit_num; i++)
		{
			i_sprite[i].spriteName = i_sp_name_list[i_num/tmp_magni];
			i_num %= tmp_magni;
			tmp_magni /= 10;
		}
	}

	//==============================================
	// ボタンの有効無効セット
	//==============================================
	private void SetValidButton( GameObject i_button, bool i_valid )
	{
		// Thin wrapper so every enable or disable in this class goes through
		// UICommon.ButtonControl.
		UICommon.ButtonControl( i_button, i_valid );
	}

	//==============================================
	// 当たり判定の有効無効セット
	//==============================================
	public void SetValidButtonColision( bool i_valid )
	{
		// Only hit areas change here. The menu button always follows i_valid. Next is toggled only
		// for a cleared result with NextTutorial false, and treasure only when m_is_treasure is
		// set and NextTutorial is false; otherwise those buttons keep their current collision
		// state. The ranking button is never touched.
		UICommon.ButtonControlCollision( m_button_menu, i_valid );
		// ゲームクリアをしていて、特殊なスコア表示でなければ、当たり判定をして良い
		if( m_score_manager.ClearFlag == true && m_score_manager.NextTutorial == false)
		{
			UICommon.ButtonControlCollision( m_button_next, i_valid );
		}
		// 宝箱をゲットしていて、特殊なスコア表示でなければ、当たり判定をして良い
		if( m_is_treasure == true && m_score_manager.NextTutorial == false)
		{
			UICommon.ButtonControlCollision( m_button_treasure, i_valid );
		}
	}
}
