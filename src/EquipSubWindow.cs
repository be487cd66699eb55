/*
 * Runs a confirmation sub-window for buying one item with real money, and then drives the purchase
 * through a per-frame state machine. UpWindow stores the price and shows the prompt, and YesButton
 * hides the window and enters GEIQIAN. GEIQIAN sends a negative real-money request, and QIAN waits
 * for it, deducts locally and sends an item request chosen by price. SUO waits for that request
 * and reports the price to EquipSceneController. Start must have run before UpWindow, because
 * every UI reference is found there by scene path.
 */
using UnityEngine;

public class EquipSubWindow : MonoBehaviour {

	/// <summary>
	/// Each value indexes updateMain, so this order must match the slots Awake fills; the array has
	/// four slots, so state must never hold MAX.
	/// </summary>
	public enum STATE
	{
		NONE,
		QIAN,
		GEIQIAN,
		SUO,
		MAX
	}
	/// <summary>
	/// Starting at NONE makes Update run the empty handler until YesButton starts a purchase.
	/// </summary>
	private STATE state = STATE.NONE;

	private delegate void UpdateMain();
	//規定関数デリゲート
	UpdateMain[] updateMain;


	//     ---Window			:UIPanel
	//   |-subBack			:UISlicedSprite
	//   |-yesButton		:BoxCollider
	//   |-noButton		:BoxCollider
	//   |-okButton		:BoxCollider
	//   |-yesButtonSprite	:UISprite
	//   |-noButtonSprite	:UISprite
	//   |-okButtonSprite	:UISprite
	//   |-uiLabel			:UILabel
	private UIPanel window;
	private UISlicedSprite subBack;
	private BoxCollider yesButton;
	private BoxCollider noButton;
	private BoxCollider okButton;
	private UISprite yesButtonUISprite;
	private UISprite noButtonUISprite;
	private UISprite okButtonUISprite;

	
	private bool setOk = false;//Okボタン押されたフラグ
	
	private UILabel uiLabel;

	UIEquip m_ui_equip;
	/// <summary>
	/// Set by UpWindow; reused as the negative amount sent, the local deduction and the key that
	/// picks the item code.
	/// </summary>
	private int qtsPrice;
	private bool check = false;

	//購入処理
	addItem m_buy_api;//購入API
	string m_user_id;

	GameObject m;
	/// <summary>
	/// Indexed through labelTextNum, so entries must stay in QTS1, QTS2, QTS3 order.
	/// </summary>
	string[] labelText = { "\n\n使用200金币购买一个枪套！",
									 "\n\n是否使用300金币购买一个枪套？",
									 "\n\n是否使用600金币购买一个枪套？",  };//词条数组
	
	enum labelTextNum
	{
		QTS1= 0,
		QTS2,
		QTS3
	};

	addUserGmRm m_add_money_api;//金額足りるの場合、現金で購入の時必要金額を購入の前に減らし
	
	debugResetGmRm m_reset_money_api;//購入成功の時、購入失敗の時必要金額を購入の前に戻ることのAPI

	UIConsoleEquip m_ui_console;
	EquipSceneController m_Equip_Scene_Controller;
	/// <summary>
	/// Fills the handler table before the first Update can index it; NONE maps to the empty
	/// UpdateMax.
	/// </summary>
	void Awake()
	{
		updateMain = new UpdateMain[4];
		updateMain[(int)STATE.QIAN] = UpdateQian;
		updateMain[(int)STATE.GEIQIAN] = UpdateGeiQian;
		updateMain[(int)STATE.SUO] = UpdateSuo;
		updateMain[(int)STATE.NONE] = UpdateMax;
		Debug.Log("0000000000000000000000000000000000000000000" + updateMain[(int)STATE.NONE]);
	}
	
	void Start () {//重要シート

		m_Equip_Scene_Controller = GameObject.Find("System/Scene").GetComponent("EquipSceneController") as EquipSceneController;
		m_ui_equip = GameObject.Find("System/Scene").GetComponent("UIEquip") as UIEquip;
		m_ui_console = GameObject.Find("System/Scene").GetComponent("UIConsoleEquip") as UIConsoleEquip;

		window = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window").GetComponent<UIPanel>();
		
		subBack = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/SubWindow_Back").GetComponent<UISlicedSprite>();
		
		yesButton = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Yes").GetComponent<BoxCollider>();
		
		noButton = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_No").GetComponent<BoxCollider>();
		
		okButton = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Ok").GetComponent<BoxCollider>();
		
		yesButtonUISprite = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Yes/Background").GetComponent<UISprite>();
		
		noButtonUISprite = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_No/Background").GetComponent<UISprite>();
		
		okButtonUISprite = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Ok/Background").GetComponent<UISprite>();
		
		uiLabel = GameObject.Find("2D/_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Label_Text1").GetComponent<UILabel>();
			
		// Cached here for the item request sent from UpdateQian.
		m_user_id = UserDataManager.GetInstance ().UserID;
	}
	
	
	void Update () {	
		// Dispatches to the handler for the current state each frame.
		updateMain[(int)state]();
	}

	void UpdateMax()
	{
	}
	
	void UpdateQian()
	{
		// When MembershipFlag is false nothing happens and the state is kept, so the same check
		// repeats next frame.
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			bool flag = false;
			// Polls the request instance that UpdateGeiQian created and sent before switching to
			// QIAN.
			if(m_add_money_api.isComplete())
			{
				Debug.Log("isComplete");
				flag = true;
			}
			
			if(flag)
			{
				// The local balance and the console display are reduced only after the money
				// request reports complete.
				UserDataManager.GetInstance().RealMoney -= qtsPrice;
				m_ui_console.SetRealMoney(UserDataManager.GetInstance().RealMoney);
				
				//購入処理
				m_buy_api = new addItem();

				// The price selects the item code, e.g. UpWindow(2, 300) leads to "QTS002"; only
				// 200, 300 and 600 send a request and move on to SUO.
				if(qtsPrice == 200)
				{
					m_buy_api.request(m_user_id,8,"QTS001",1);
					state = STATE.SUO;
				}
				else if(qtsPrice == 300)
				{
					m_buy_api.request(m_user_id,8,"QTS002",1);
					state = STATE.SUO;
				}
				else if(qtsPrice == 600)
				{
					m_buy_api.request(m_user_id,8,"QTS003",1);
					state = STATE.SUO;
				}				
			}
		}
	
	}
	
	void UpdateGeiQian()
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			// This instance is the one UpdateQian later polls, so it must be stored in the field
			// before the state changes.
			m_add_money_api = new addUserGmRm();
			bool flag =false;

			if(m_add_money_api.isComplete())
			{
				flag = true;
			}
			
			if(flag)
			{//金額を拡充して置く
				//request data
				addUserGmRm.requestData request;
				request = new addUserGmRm.requestData();
				
				request.userId     = UserDataManager.GetInstance().UserID;
				request.gameMoney = 0;
				// The price is sent as a negative real-money change, e.g. 600 becomes -600.
				request.realMoney = -qtsPrice;
				
				
				//apiで金額を記録する
				m_add_money_api.request(request);
				
				state = STATE.QIAN;
			}
		}
	}
	
	
	//状態=====================================
	void UpdateSuo()//現金で購入（API完了）
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			//API完了したか
			bool flag = false;
			if(m_buy_api.isComplete())
			{
				flag = true;
			}
			
			if(flag)
			{
				//枪套の購入完成
				m_Equip_Scene_Controller.QTSCallBack(qtsPrice);
				state =STATE.NONE;
			}
		}
	}

	
	/////////////以下public////////////////////////////////////
	public void UpWindow(int QTSnum,int price)
	{//判斷枪套的号数
		// Shows Yes/No by default; QTSnum 1 swaps these for OK alone, and values outside 1–3 leave
		// the label text unchanged.
		qtsPrice = price;
		

			
		window.enabled = true;
		
		subBack.enabled = true;
		
		yesButton.enabled = true;
		yesButtonUISprite.enabled = true;
		
		noButton.enabled = true;
		noButtonUISprite.enabled = true;
		
		okButton.enabled = false;
		okButtonUISprite.enabled = false;
		
		
		if (QTSnum == 1)
		{
			uiLabel.text = labelText[(int)labelTextNum.QTS1];
			
			yesButton.enabled = false;
			yesButtonUISprite.enabled = false;
			noButton.enabled = false;
			noButtonUISprite.enabled = false;
			
			okButton.enabled = true;
			okButtonUISprite.enabled = true;
		}
		
		else if (QTSnum == 2)
		{
			uiLabel.text = labelText[(int)labelTextNum.QTS2];
		}
		
		else if (QTSnum == 3)
		{
			uiLabel.text = labelText[(int)labelTextNum.QTS3];
		}
	}
	
	
	public void DownWindow()
	{
		window.enabled = false;
		
		subBack.enabled = false;
		
		yesButton.enabled = false;
		yesButtonUISprite.enabled = false;

		noButton.enabled = false;
		noButtonUISprite.enabled = false;
		
		okButton.enabled = false;
		okButtonUISprite.enabled = false;
		
		// Lets the equip screen's buttons take input again once the dialog is gone.
		m_ui_equip.SetButtonCollision(true);
	}
	
	/// <summary>
	/// The purchase continues in Update after the window closes, because only the state carries it
	/// forward.
	/// </summary>
	public void YesButton()
	{
		//金萬不足現金必要
		state = STATE.GEIQIAN;
		DownWindow();
	}
	
	/// <summary>
	/// Leaves state untouched, so declining starts no request.
	/// </summary>
	public void NoButton()
	{
		DownWindow();
	}
}
