/*
 * Runs the time-over dialog that offers to spend, or to buy and then spend, a sandglass item.
 * Initialize caches panels, buttons and labels once and resets the purchase flags. TimeOverStart
 * moves the state machine from NONE to START, and Update then advances it each frame through the
 * intro animation, the window, the button fades and the server requests. The Yes, No and OK
 * handlers act only in the selection states, and OnGUI drives the network-error dialog. An SMS
 * payment is polled at the top of Update through Gaia while startCheckMessagePay is set.
 */
using System;
using UnityEngine;

/// <summary>
/// UITimeOver
/// </summary>
public class UITimeOver : MonoBehaviour
{
		/// <summary>
		/// 表示するメッセージタイプの種類.
		/// </summary>
		public enum eMessageType
		{
				/// <summary>
				/// Values index m_msg_text, so the order here must match that array.
				/// </summary>
				HAVE = 0,	//!< 時之砂あり
				NOT_HAVE,	//!< 時之砂なし
				NO_MONEY,	//!< お金足りない
				BUY,		//!< 時之砂購入報告
				WAITTING,	//<! 支払い待機中
				FAILD,		//<! 支払い失敗
		}
		/// <summary>
		/// Item id used with category 3 for the item lookup and for the buy request.
		/// </summary>
		private const string SANDGLASS_ID = "ITM00000";
		/// <summary>
		/// 表示するメッセージの種類.
		/// </summary>
		private string[] m_string_sprite = new String[] {
				"TimeOver_Anchor/Text",
				"TimeOver_Anchor/Black",
				"TimeOver_Anchor/Window",
				"TimeOver_Anchor/Window/ItemHave",
				"TimeOver_Anchor/Window/Maney",
		};
		/// <summary>
		/// System message of purchase.
		/// </summary>
		private string[] m_msg_text = new string[] {
				"使用时之砂的话，可以恢复游戏时间！\n" +
				"使用时之砂吗？",
				"使用时之砂的话，可以恢复游戏时间！\n\n" +
				"现在，你还没有时之砂。\n" +
				"想要购买吗？",
				"购买时之砂的金币不足！\n" +
				"确认使用短信购买吗？",
				"已经购买了时之砂，想要使用吗？",
				"支付中，请稍等片刻......",
				"支付失败了，请重试！",
		};
		/// <summary>
		/// Digit counts passed to SetNumberUI; 7 matches the 9999999 cap on the displayed money.
		/// </summary>
		private const int s_item_digit = 3;
		private const int s_money_digit = 7;

		/// <summary>
		/// Two index sets share this enum. TEXT to MONEY (NUM = 5) index m_uipanel and
		/// m_string_sprite, while YES, NO and OK restart at 0 (BUTTON_NUM = 3) and index the button
		/// arrays, so YES equals TEXT numerically.
		/// </summary>
		public enum ePanel
		{
				TEXT = 0,
				BLACK,
				WINDOW,
				HAVE_ITEM,
				MONEY,
				NUM,
				YES		= 0,
				NO,
				OK,
				BUTTON_NUM,
		}
		
		/// <summary>
		/// NONE is both the idle state that TimeOverStart requires and the state the dialog returns
		/// to after closing.
		/// </summary>
		public enum eStatus
		{
				NONE	= 0,
				START,					//!< 開始
				SHOW_WINDOW,			//!< ウィンドウ表示
				SHOW_WINDOW_WAIT,		//!< ウィンドウ表示(演出)
				SELECT_WINDOW_USE,		//!< ユーザー選択(使用)
				SELECT_WINDOW_BUY,		//!< ユーザー選択(購入)
				SELECT_WINDOW_BUY_USE,	//!< 選択結果表示
				SHOW_WINDOW_BUTTON,		//!< ボタン演出
				REQUEST_BUY,			//!< 購入要求
				REQUEST_USE,			//!< 使用要求
				SHOW_WINDOW_OUT,		//!< ウィンドウ終了
				NETWORK_ERROR,			//!< ネットワークエラー
				NUM,
		}
		private UIPanel[] m_uipanel;
		private GameObject[] m_uibutton;
		private UISprite[] m_uibutton_sprite;
		private eStatus m_status;
		/// <summary>
		/// State that the fade in SHOW_WINDOW_BUTTON hands over to once its two seconds pass.
		/// </summary>
		private eStatus m_next_status;
		private eStatus m_retry_status;		//!< リトライ(ネットワークエラー)時に戻るステータス
		/// <summary>
		/// Guards the one-time scene lookups in Initialize; the per-run flags are reset on every
		/// call regardless.
		/// </summary>
		private bool m_initialize = false;
		
		/// <summary>
		/// Set in SHOW_WINDOW by comparing price with balance, and forced true or false by the
		/// payment poll in Update.
		/// </summary>
		private bool m_have_money = false;
		private bool m_have_item = false;
		/// <summary>
		/// Result flags read by the caller: m_item_use is set once the sandglass use completes,
		/// m_money_use once a buy request finishes.
		/// </summary>
		private bool m_item_use = false;
		private bool m_money_use = false;
		
		private int m_money_num = 0;
		private int m_price_num = 0;
		
		private UserDataManager m_user_data;
		private ItemDataManager m_item_mgr;
		
		private SoundManager m_sound_mng = null;
		
		private UILabel m_msg_label;
		
		private UILabel m_item_have_label;
		private UILabel m_money_have_label;
		private UILabel m_money_price_label;
		
		private UIButtonMessage m_btn_msg_no;
		private UIButtonMessage m_btn_msg_ok;
		private UIButtonMessage m_btn_msg_yes;
		
		/// <summary>
		/// Each request object is created anew per attempt and stays null until first sent, which
		/// the add-money check in Update relies on.
		/// </summary>
		private buyItem m_buy_api = null;
		private useTimeSand m_sand_api = null;
		private addUserGmRm m_add_money_api = null;
		private debugResetGmRm m_reset_money_api = null;
		
		// エラー表示用
		private int m_error_code = 0;
		private string m_error_mes = string.Empty;
		/// <summary>
		/// Seconds since the button fade began; it is reset to 0 before SHOW_WINDOW_BUTTON is
		/// entered.
		/// </summary>
		private float m_timer = 0.0f;
		
		/// <summary>
		/// ステージ開始からの経過時間
		/// </summary>
		private float m_start_time = 0.0f;

		/// <summary>
		/// True after the not-enough-money message is shown, so the next Yes press starts an SMS
		/// payment instead of showing the message again.
		/// </summary>
		private bool m_use_rmbpay = false;
		/// <summary>
		/// While true, Update polls Gaia.CheckIsPaySuccess every frame.
		/// </summary>
		private bool startCheckMessagePay = false;
	
		/// <summary>
		/// 「使用する」か「購入する」かのパネルを有効/無効にする.
		/// </summary>
		public void SetEnablePanelAll(bool i_flag)
		{
				// Covers only TEXT to MONEY; the buttons are controlled separately through
				// UICommon.
				for (int n = 0; n < (int)ePanel.NUM; ++n) {
						m_uipanel[n].enabled = i_flag;
				}
		}

		/// <summary>
		/// 指定したUIPanelを有効/無効にする.
		/// </summary>
		public void SetEnablePanel(ePanel i_part, bool i_flag) {
				// Values outside 0 to NUM-1 are ignored; the button members fall inside that range
				// and would address TEXT, BLACK and WINDOW.
				if (i_part < 0 || i_part >= ePanel.NUM) {
						return;
				}
				m_uipanel[(int)i_part].enabled = i_flag;
		}

		/// <summary>
		/// 指定したUIPanelが有効か取得する.
		/// </summary>
		/// <returns><c>true</c>, if enable panel was gotten, <c>false</c> otherwise.</returns>
		/// <param name="i_part">I_part.</param>
		/// <param name="i_flag">If set to <c>true</c> i_flag.</param>
		public bool GetEnablePanel(ePanel i_part, bool i_flag) {
				// Returns false for out-of-range values; i_flag does not affect the result.
				if (i_part < 0 || i_part >= ePanel.NUM) {
						return false;
				}
				return m_uipanel[(int)i_part].enabled;
		}

		/// <summary>
		/// UIのNumber部の表示設定
		/// </summary>
		void SetNumberUI(int i_num, int i_digit_num)
		{
		}

		/// <summary>
		/// タイムオーバーUIのアイテム使用した.
		/// </summary>
		/// <returns><c>true</c>, if using the item points, <c>false</c> otherwise.</returns>
		public bool IsUseItem()
		{
				return m_item_use;
		}
	
		/// <summary>
		/// タイムオーバーUIのお金を使用した.
		/// </summary>
		/// <returns><c>true</c>, if using the Money points, <c>false</c> otherwise.</returns>
		public bool IsUseMoney()
		{
				return m_money_use;
		}
	
		/// <summary>
		/// UIタイムオーバー初期化
		/// </summary>
		public void Initialize()
		{
				//メッセージ支付フラグ
				startCheckMessagePay = false;
				// Clears any payment result left from an earlier run so the poll in Update cannot
				// act on it.
				Gaia.ReSetIsPaySuccessFlag();
				m_use_rmbpay = false;
				m_status = eStatus.NONE;
			
				m_have_money = false;
				m_have_item = false;
				m_item_use = false;
				m_money_use = false;
				m_money_num = 0;
				m_price_num = 0;
			
				// Everything after this point runs only on the first call; later calls just reset
				// the flags above.
				if (m_initialize == true) {
						return;
				}
				
				m_initialize = true;
				m_uipanel = new UIPanel[(int)ePanel.NUM];
				for (int n = 0; n < (int)ePanel.NUM; ++n) {
						// Relies on m_string_sprite being ordered like ePanel, and each path must
						// exist in the scene for GetComponent to be reachable.
						m_uipanel[n] = GameObject.Find(m_string_sprite[n]).GetComponent("UIPanel") as UIPanel;
				}
				m_uibutton = new GameObject[(int)ePanel.BUTTON_NUM];
				m_uibutton[(int)ePanel.YES] = GameObject.Find("TimeOver_Anchor/Window/Btn_Yes");
				m_uibutton[(int)ePanel.NO] = GameObject.Find("TimeOver_Anchor/Window/Btn_No");
				m_uibutton[(int)ePanel.OK] = GameObject.Find("TimeOver_Anchor/Window/Btn_OK");
				
				// 3つのボタンを隠す.
				UICommon.ButtonControl(m_uibutton[(int)ePanel.YES], false);
				UICommon.ButtonControl(m_uibutton[(int)ePanel.NO], false);
				UICommon.ButtonControl(m_uibutton[(int)ePanel.OK], false);
				
				m_uibutton_sprite = new UISprite[(int)ePanel.BUTTON_NUM];
				m_uibutton_sprite[(int)ePanel.YES] = m_uibutton[(int)ePanel.YES].GetComponentInChildren<UISprite>();
				m_uibutton_sprite[(int)ePanel.NO] = m_uibutton[(int)ePanel.NO].GetComponentInChildren<UISprite>();
				m_uibutton_sprite[(int)ePanel.OK] = m_uibutton[(int)ePanel.OK].GetComponentInChildren<UISprite>();
				
				m_msg_label = GameObject.Find("TimeOver_Anchor/Window/Label_MsgText").GetComponent<UILabel>();
			
				m_item_have_label = GameObject.Find("TimeOver_Anchor/Window/ItemHave/Label_haveNum").GetComponent<UILabel>();
				m_money_have_label = GameObject.Find("TimeOver_Anchor/Window/Maney/Label_haveNum").GetComponent<UILabel>();
				m_money_price_label = GameObject.Find("TimeOver_Anchor/Window/Maney/Label_priceNum").GetComponent<UILabel>();
			
				m_btn_msg_no = GameObject.Find("TimeOver_Anchor/Window/Btn_No").GetComponent<UIButtonMessage>();
				// Presses are sent by function name to the object called GameSystem, so these
				// names must match the handlers below.
				m_btn_msg_no.target = GameObject.Find("GameSystem");
				m_btn_msg_no.functionName = "OnNoButtonPanel";
				
				m_btn_msg_ok = GameObject.Find("TimeOver_Anchor/Window/Btn_OK").GetComponent<UIButtonMessage>();
				m_btn_msg_ok.functionName = "OnOkButtonPanel";
				m_btn_msg_ok.target = GameObject.Find("GameSystem");
				

			
				m_btn_msg_yes = GameObject.Find("TimeOver_Anchor/Window/Btn_Yes").GetComponent<UIButtonMessage>();
				m_btn_msg_yes.target = GameObject.Find("GameSystem");
				m_btn_msg_yes.functionName = "OnYesButtonPanel";
				
				
				m_user_data = UserDataManager.GetInstance();
				m_user_data.Initialize();

				m_item_mgr = ItemDataManager.GetInstance();

				m_sound_mng = SoundManager.GetInstance();
			
				// Captured only on the first Initialize; every later use request computes its
				// seconds from this value.
				m_start_time = TimeManager.GetInstance().GetTime();

		}
	
		/// <summary>
		/// タイムオーバーUI開始
		/// </summary>
		public void TimeOverStart()
		{
				// Ignored unless idle, so a second call while the dialog runs changes nothing.
				if (m_status != eStatus.NONE) {
						return;
				}
				m_uipanel[(int)ePanel.TEXT].enabled = true;
				m_uipanel[(int)ePanel.TEXT].animation.Play();
				m_uipanel[(int)ePanel.HAVE_ITEM].enabled = false;
				m_uipanel[(int)ePanel.MONEY].enabled = false;
				
				// ボタンの表示制御(上に表示される方)
				UICommon.ButtonControl(m_uibutton[(int)ePanel.YES], true);
				UICommon.ButtonControl(m_uibutton[(int)ePanel.NO], true);
				UICommon.ButtonControl(m_uibutton[(int)ePanel.OK], false);
			
				// ボタン当たり判定
				UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.YES], false);
				UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.NO], false);
				
				m_item_use = false;
				m_money_use = false;
			
				m_status = eStatus.START;
		}
		
		public eStatus GetStatus() {
				return m_status;
		}
	
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
		}

		/// <summary>
		/// updating the time limit UI.
		/// </summary>
		void Update()
		{
		
				// 支払いのメッセージを判断して動作する
				if (startCheckMessagePay) {
						// Result 0 restores the no-money prompt with Yes and No clickable. Result
						// 1 records the purchase and moves to SELECT_WINDOW_BUY_USE. Result 2
						// hides and blocks all buttons while waiting. Other values change nothing,
						// and the poll repeats next frame.
						switch (Gaia.CheckIsPaySuccess()) {
						case 0:	// 支払い失敗
							m_msg_label.text = m_msg_text[(int)eMessageType.FAILD];
							m_money_have_label.color = new Color (1f, 0f, 0f);
								// 两个按钮按下，OK按钮隐藏
								m_uibutton_sprite [(int)ePanel.YES].alpha = 1f;
								m_uibutton_sprite [(int)ePanel.NO].alpha = 1f;
								m_uibutton_sprite [(int)ePanel.OK].alpha = 0f;
								//按钮打开
								UICommon.ButtonControl (m_uibutton [(int)ePanel.YES], true);
								UICommon.ButtonControl (m_uibutton [(int)ePanel.NO], true);
								UICommon.ButtonControl (m_uibutton [(int)ePanel.OK], false);
								//碰撞打开
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.YES], true);
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.NO], true);
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.OK], false);
					
								m_uibutton_sprite [(int)ePanel.OK].alpha = 0f;
								
								// Clearing m_use_rmbpay means the next Yes press shows the
								// not-enough-money message again before another payment can start.
								m_use_rmbpay = false;
							startCheckMessagePay = false;
								Gaia.ReSetIsPaySuccessFlag ();
								m_have_money=false;
								break;
							
						case 1:	// 支払い成功
							m_msg_label.text = m_msg_text[(int)eMessageType.BUY];
							// Gm更新(先
							if (GameDataManager.GetInstance ().MembershipFlag) {
				
									// A credit request is sent only when no earlier add request is
									// pending and any reset request has finished, so two credit
									// requests never overlap.
									bool is_send_api = false;
									if (m_add_money_api == null) {
											is_send_api = true;
									} else if (m_add_money_api.isComplete ()) {
											is_send_api = true;
									}
									if (is_send_api && m_reset_money_api != null) {
											if (!m_reset_money_api.isComplete ()) {
													is_send_api = false;
											}
									}
									if (is_send_api) {
											addUserGmRm.requestData request = new addUserGmRm.requestData ();
											request.userId = m_user_data.UserID;
											request.realMoney = 100;
											m_add_money_api = new addUserGmRm ();
											m_add_money_api.request (request);

											// The local balance rises by the same 100 without
											// waiting for the server reply.
											m_user_data.RealMoney += 100;
									}
							}
							
							// 两个按钮按下，OK按钮隐藏
							m_uibutton_sprite [(int)ePanel.YES].alpha = 1f;
							m_uibutton_sprite [(int)ePanel.NO].alpha = 1f;
							m_uibutton_sprite [(int)ePanel.OK].alpha = 0f;
								//按钮打开
								UICommon.ButtonControl (m_uibutton [(int)ePanel.YES], true);
								UICommon.ButtonControl (m_uibutton [(int)ePanel.NO], true);
								UICommon.ButtonControl (m_uibutton [(int)ePanel.OK], false);
								//碰撞打开
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.YES], true);
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.NO], true);
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.OK], false);
					
								startCheckMessagePay = false;
								Gaia.ReSetIsPaySuccessFlag ();
								// Status jumps straight to SELECT_WINDOW_BUY_USE without the
								// button fade, so the next Yes press sends the buy.
								m_have_money=true;
								m_status = eStatus.SELECT_WINDOW_BUY_USE;
								break;
							
						case 2:	// 支払い待機中
							m_msg_label.text = m_msg_text[(int)eMessageType.WAITTING];
								//按钮关闭
								m_uibutton_sprite [(int)ePanel.YES].alpha = 0f;
								m_uibutton_sprite [(int)ePanel.NO].alpha = 0f;
								m_uibutton_sprite [(int)ePanel.OK].alpha = 0f;
								UICommon.ButtonControl (m_uibutton [(int)ePanel.YES], false);
								UICommon.ButtonControl (m_uibutton [(int)ePanel.NO], false);
								UICommon.ButtonControl (m_uibutton [(int)ePanel.OK], false);
								//碰撞关闭
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.YES], false);
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.NO], false);
								UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.OK], false);
								break;
						}
				}
				switch (m_status) {
				case eStatus.START:
					// Waits for the TEXT animation started in TimeOverStart to finish.
					if (m_uipanel [(int)ePanel.TEXT].animation.isPlaying == false) {
							m_status = eStatus.SHOW_WINDOW;
					}
					break;
		
				case eStatus.SHOW_WINDOW:
					{
							ItemDataItm item = null;
							if (m_item_mgr != null) {
									// Without an item manager, a local item with category 3, the
									// same id and price 100 is used instead.
									item = m_item_mgr.GetItemListEntity (3, UITimeOver.SANDGLASS_ID) as ItemDataItm;
							} else {
									item = new ItemDataItm ();
									item.m_category = 3;
									item.m_id = UITimeOver.SANDGLASS_ID;
									item.m_price_rm = 100;
							}
							m_have_item = (m_user_data.Sandglass > 0) ? true : false;
							m_money_num = m_user_data.RealMoney;
							m_price_num = item.m_price_rm;
							// Example: balance 250 and price 100 give true, while balance 80 gives
							// false, which sends a Yes press in SELECT_WINDOW_BUY down the SMS
							// payment path.
							m_have_money = (m_price_num <= m_money_num) ? true : false;
						
							m_item_have_label.text = "× " + m_user_data.Sandglass;
							int disp_money = m_money_num;
							// Caps the shown balance at seven digits, so 12345678 displays as
							// 9999999 while m_money_num keeps the real value.
							if (9999999 < disp_money) {
									disp_money = 9999999;
							}
							m_money_have_label.text = disp_money.ToString ();
							m_money_price_label.text = m_price_num.ToString ();
							
							// The money panel stays hidden in both branches; the Yes handler shows
							// it later.
							if (m_have_item == true) {
									// 時之砂を持っている.
									m_uipanel [(int)ePanel.HAVE_ITEM].enabled = true;
									m_uipanel [(int)ePanel.MONEY].enabled = false;
									m_msg_label.text = m_msg_text [(int)eMessageType.HAVE];
									SetNumberUI (m_user_data.Sandglass, UITimeOver.s_item_digit);
							} else {
							
									// 時之砂を持っていいない.
									m_uipanel [(int)ePanel.HAVE_ITEM].enabled = false;
									m_uipanel [(int)ePanel.MONEY].enabled = false;
							
									m_msg_label.text = m_msg_text [(int)eMessageType.NOT_HAVE];	
							}
						
							m_uipanel [(int)ePanel.TEXT].enabled = false;
							m_uipanel [(int)ePanel.BLACK].enabled = true;
							m_uipanel [(int)ePanel.WINDOW].enabled = true;
						
							// SHOW_WINDOW_WAIT watches the BLACK animation, so its length decides
							// when input opens.
							m_uipanel [(int)ePanel.BLACK].animation.Play("TOevrWindowBgIn_ani");
							m_uipanel [(int)ePanel.WINDOW].animation.Play("TOverWindowIn_ani");
							
							// ボタンの表示制御(上に表示される方)
							UICommon.ButtonControl(m_uibutton[(int)ePanel.YES], true);
							UICommon.ButtonControl(m_uibutton[(int)ePanel.NO], true);
							UICommon.ButtonControl(m_uibutton[(int)ePanel.OK], false);
						
							// ボタン当たり判定
							UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.YES], false);
							UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.NO], false);
						
							m_status = eStatus.SHOW_WINDOW_WAIT;
				}	
				break;
			
				case eStatus.SHOW_WINDOW_WAIT:
					if (m_uipanel [(int)ePanel.BLACK].animation.isPlaying == false) {
					
							if (m_have_item == true) {
									m_status = eStatus.SELECT_WINDOW_USE;	// 時之砂使用選択.
							} else {
									m_status = eStatus.SELECT_WINDOW_BUY;	// 時之砂購入選択.
							}
						
							UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.YES], true);
							UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.NO], true);
					}
					break;
				
				case eStatus.SELECT_WINDOW_USE:		// ユーザー選択待機中(使用)
				
				case eStatus.SELECT_WINDOW_BUY:		// ユーザー選択待機中(購入)
				
				case eStatus.SELECT_WINDOW_BUY_USE:	// ユーザー選択待機中(購入して使用)
					// Nothing happens here per frame; the button handlers move the state on.
					break;	// ButtonEventに任せて終了
					
				case eStatus.SHOW_WINDOW_BUTTON:
					// Buttons stay invisible for the first second and fade in linearly from 1 to 2
					// seconds (m_timer 1.25 gives alpha 0.25). After that they are fully visible
					// and clickable, and the state switches to m_next_status.
					m_timer += Time.deltaTime;
					if (m_next_status == eStatus.SELECT_WINDOW_BUY_USE) {
						Debug.Log ("买成功!!!!!!!!");
							if (2.0f <= m_timer) {
									m_uibutton_sprite [(int)ePanel.YES].alpha = 1f;
									m_uibutton_sprite [(int)ePanel.NO].alpha = 1f;
									UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.YES], true);
									UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.NO], true);

									m_status = m_next_status;
							} else if (1.0f <= m_timer) {
									m_uibutton_sprite [(int)ePanel.YES].alpha = m_timer - 1.0f;
									m_uibutton_sprite [(int)ePanel.NO].alpha = m_timer - 1.0f;
							}
					} else if (m_next_status == eStatus.SELECT_WINDOW_BUY) {
							if (2.0f <= m_timer) {
									m_uibutton_sprite [(int)ePanel.OK].alpha = 1f;
									UICommon.ButtonControlCollision (m_uibutton [(int)ePanel.OK], true);

									m_status = m_next_status;
							} else if (1.0f <= m_timer) {
									m_uibutton_sprite [(int)ePanel.OK].alpha = m_timer - 1.0f;
							}
					}
					break;
					
				case eStatus.REQUEST_BUY:
					// Returns from Update until the reply arrives; the state is unchanged, so the
					// check repeats next frame.
					if (m_buy_api.isComplete() == false) {
						return;
					}
					if (m_buy_api.isError()) {
							
						CustomDebug.Log("[E] buyItem : " + m_buy_api.GetErrorCode);

							m_error_code = m_buy_api.GetErrorCode;
							m_error_mes = m_buy_api.GetErrorMessage;
							// OnGUI resends the buy when the user chooses retry.
							m_retry_status = eStatus.REQUEST_BUY;
							m_status = eStatus.NETWORK_ERROR;
							
						return;
					}
					{
						int result = m_buy_api.getResult();
						// A nonzero result is only logged; the purchase is still applied below.
						if (result != 0) {
							CustomDebug.Log("[W] buyItem : " + result);
						}
					}
					
					m_money_use				= true;
					// Balance and sandglass count are updated locally at once. The sandglass added
					// here is removed again in REQUEST_USE, so the count is unchanged after
					// buy-and-use.
					m_user_data.RealMoney	= m_user_data.RealMoney - m_price_num;
					m_user_data.Sandglass	= m_user_data.Sandglass + 1;
					
					{
							// The use request is sent straight away, so buying and using takes one
							// press.
							float use_second = m_start_time - TimeManager.GetInstance().GetTime();
							m_sand_api = new useTimeSand();
							m_sand_api.request(m_user_data.UserID, (uint)use_second);
							// エラー表示したかったので直接ステータスを変更する
							m_status = eStatus.REQUEST_USE;
					}
					break;
			
				case eStatus.REQUEST_USE:
					{
							bool is_next_step = false;
							// Members wait for the server reply; guests wait only until the local
							// save started in OnYesButtonPanel has finished.
							if (GameDataManager.GetInstance().MembershipFlag) {
									if (m_sand_api.isComplete ()) {
											if (!m_sand_api.isError ()) {
													is_next_step = true;
											} else {
												CustomDebug.Log("[E] useTimeSand : " + m_sand_api.GetErrorCode);

													m_error_code = m_sand_api.GetErrorCode;
													m_error_mes = m_sand_api.GetErrorMessage;
													m_retry_status = eStatus.REQUEST_USE;
													m_status = eStatus.NETWORK_ERROR;
											}
									}	
							} else if (false == GuestUserDataManager.GetInstance().IsDataSaving) {
									is_next_step = true;
							}
							if (is_next_step) {
									m_item_use = true;
									m_user_data.Sandglass = m_user_data.Sandglass - 1;
								
								m_uipanel [(int)ePanel.BLACK].animation.Play("TOevrWindowBgOut_ani");
								m_uipanel [(int)ePanel.WINDOW].animation.Play("TOverWindowOut_ani");
									
									m_status = eStatus.SHOW_WINDOW_OUT;
							}
					}
					break;
				
				case eStatus.SHOW_WINDOW_OUT:
					// Once the out animation ends, all panels are disabled and the state returns
					// to NONE, so TimeOverStart can run again.
					if (m_uipanel [(int)ePanel.BLACK].animation.isPlaying == false) {
						
							// タイムオーバー終了.
							SetEnablePanelAll(false);
							m_status = eStatus.NONE;
					}
					break;
				
				case eStatus.NETWORK_ERROR:
				// Handled in OnGUI, which shows the dialog and chooses between retry and close.
				break;
				}
		}
	
		/// <summary>
		/// On the no button panel.
		/// </summary>
		void OnNoButtonPanel(GameObject obj)
		{
				// Input is ignored while the quit-save window is open.
				if (QuitSaveBehaviour.GetInstance().DispWindow) {
						return;
				}
				// No is honoured only in the three selection states and closes the dialog without
				// using or buying.
				if (m_status == eStatus.SELECT_WINDOW_USE || m_status == eStatus.SELECT_WINDOW_BUY || m_status == eStatus.SELECT_WINDOW_BUY_USE) {

						Debug.Log("OnNoButtonPanel");

						m_uipanel[(int)UITimeOver.ePanel.BLACK].animation.Play("TOevrWindowBgOut_ani");
						m_uipanel[(int)UITimeOver.ePanel.WINDOW].animation.Play("TOverWindowOut_ani");


						m_status = UITimeOver.eStatus.SHOW_WINDOW_OUT;
						m_sound_mng.PlaySe(SoundManager.eSound.CANCEL);
						// Stops any running payment poll, so Update no longer acts on a payment
						// result.
						startCheckMessagePay = false;
						
				}
		}
	
		/// <summary>
		/// On the yes button panel.
		/// </summary>
		void OnYesButtonPanel(GameObject obj)
		{
				if (QuitSaveBehaviour.GetInstance().DispWindow) {
						return;
				}
				switch (m_status) {
				case eStatus.SELECT_WINDOW_USE:
					{
							// 時之砂使用.
							if (GameDataManager.GetInstance().MembershipFlag) {
									float use_second = m_start_time - TimeManager.GetInstance().GetTime();
									m_sand_api = new useTimeSand ();
									m_sand_api.request (m_user_data.UserID, (uint)use_second);
							} else {
									GuestUserDataManager.GetInstance ().UseTimeSand ();
									GuestUserDataManager.GetInstance ().Save (false);
							}
							m_status = eStatus.REQUEST_USE;
							m_sound_mng.PlaySe(SoundManager.eSound.OK);	
					}
					break;
				
				case eStatus.SELECT_WINDOW_BUY:
					// Yes has three outcomes here. With enough money, the buy-and-use prompt fades
					// in. Without money, the first press shows the SMS offer and the next press
					// starts the payment. While a payment is being polled, presses do nothing.
					if (m_have_money == true) {
					
							// 購入して使用する表示へ移行.
							Debug.Log("现在可以使用时之沙了！！！！！！！");
							m_next_status = eStatus.SELECT_WINDOW_BUY_USE;
							m_msg_label.text = m_msg_text[(int)eMessageType.BUY];
						//you can use, close the button emmission, close button collision
						
						m_uibutton_sprite[(int)ePanel.YES].alpha = 0f;
						m_uibutton_sprite[(int)ePanel.NO].alpha = 0f;
						UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.YES], false);
						UICommon.ButtonControlCollision(m_uibutton[(int)ePanel.NO], false);
						
						// Clears polling and the pay flag so a stale payment result cannot
						// override this prompt.
						startCheckMessagePay = false;
						Gaia.ReSetIsPaySuccessFlag();

						m_uipanel[(int)ePanel.MONEY].enabled = true;

							SetNumberUI(m_price_num, UITimeOver.s_money_digit);
							SetNumberUI(m_money_num, UITimeOver.s_money_digit);
						
							m_timer = 0.0f;
							m_status = eStatus.SHOW_WINDOW_BUTTON;
							
							m_sound_mng.PlaySe(SoundManager.eSound.OK);	
					} else{
							if (!m_have_money && !m_use_rmbpay) {
									//金钱不足, 表示可以使用短信支付
									Debug.Log("没有钱！！！！");
									m_msg_label.text = m_msg_text [(int)eMessageType.NO_MONEY];
								m_money_have_label.color = new Color(1f, 0f, 0f);
									m_use_rmbpay = true;
									startCheckMessagePay = false;
									Gaia.ReSetIsPaySuccessFlag ();
								m_uipanel[(int)ePanel.MONEY].enabled = true;

							} else if(!m_have_money && m_use_rmbpay && !startCheckMessagePay){
								m_use_rmbpay = false;
								// The pay id is fetched for item type 2, and the payment result is
								// then read by the poll in Update.
								string payID = Gaia.GetPayIdByItemType (2);
								//发送短代
								Gaia.PaymentManager (m_user_data.UserID, payID);
								Debug.Log("----------发送时之沙短代！！！----------");
								startCheckMessagePay = true; 
							}
					}
					break;

				case eStatus.SELECT_WINDOW_BUY_USE:	// ユーザー選択待機中(購入して使用)
							// The buy is sent here; REQUEST_BUY applies it and chains the use
							// request.
							m_buy_api = new buyItem();
							m_buy_api.request(m_user_data.UserID, 3, UITimeOver.SANDGLASS_ID);
					
							m_status = eStatus.REQUEST_BUY;
							m_sound_mng.PlaySe(SoundManager.eSound.OK);	
		
							break;
				}
		}
	
		/// <summary>
		/// On the ok button panel.
		/// </summary>
		void OnOkButtonPanel(GameObject obj)
		{
				if (QuitSaveBehaviour.GetInstance().DispWindow) {
						return;
				}
				// OK acts only in SELECT_WINDOW_BUY and closes the dialog like No, but plays the
				// OK sound.
				if (m_status == eStatus.SELECT_WINDOW_BUY) {

						Debug.Log("OnOkButtonPanel");

						m_uipanel[(int)UITimeOver.ePanel.BLACK].animation.Play("TOevrWindowBgOut_ani");
						m_uipanel[(int)UITimeOver.ePanel.WINDOW].animation.Play("TOverWindowOut_ani");
						m_status = UITimeOver.eStatus.SHOW_WINDOW_OUT;
						m_sound_mng.PlaySe(SoundManager.eSound.OK);

						startCheckMessagePay = false;
						Gaia.ReSetIsPaySuccessFlag();
				}
		}

		/// <summary>
		/// Raises the GU i event.
		/// </summary>
		void OnGUI()
		{
				if (QuitSaveBehaviour.GetInstance().DispWindow) {
						return;
				}
				if (m_status == UITimeOver.eStatus.NETWORK_ERROR){
					// On retry, the failed request is rebuilt with the same arguments, and the
					// saved state resumes waiting for it.
					if (ErrorDialog.NetworkErrorDisp (m_error_code,m_error_mes) ) {
						if (m_retry_status == eStatus.REQUEST_BUY) {
							m_buy_api = new buyItem ();
							m_buy_api.request (m_user_data.UserID, 3, UITimeOver.SANDGLASS_ID);
						} else if (m_retry_status == eStatus.REQUEST_USE) {
							float use_second = m_start_time - TimeManager.GetInstance ().GetTime ();
							m_sand_api = new useTimeSand ();
							m_sand_api.request (m_user_data.UserID, (uint)use_second);
						}
						m_status = m_retry_status;
					}
					// Skipping closes the dialog without using the item; the out state ends as
					// soon as the BLACK animation is not playing.
					if (ErrorDialog.NetworkErrorSkip()) {
						Debug.Log("HEHEHEHEHEHE");
						m_status = eStatus.SHOW_WINDOW_OUT;
					}
				}
		}

	}
