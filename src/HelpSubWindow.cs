/*
 * Runs an in-game dialog that sells one more bomb for 30 real money. UpHelpSubWindow pauses time,
 * hides the pause and play panels, disables the gun and shows a Yes/No prompt. PaySuccess starts
 * the purchase when the balance allows, or else shows an OK-only shortage message. GEIQIAN sends a
 * -30 money request, and QIAN waits for it, then adds to the saved bomb count, deducts locally,
 * sets doit and shows the success text. DownHelpSubWindow restores time and the panels and, only
 * when doit is set, adds the bomb and sends an item request.
 */
using UnityEngine;

public class HelpSubWindow : MonoBehaviour {
	
	
	/// <summary>
	/// Each value indexes the three-slot updateMain, so state must never hold MAX.
	/// </summary>
	public enum STATE
	{
		NONE,
		QIAN,
		GEIQIAN,
		MAX
	}
	private STATE state = STATE.NONE;
	
	private delegate void UpdateMain();
	//規定関数デリゲート
	UpdateMain[] updateMain;
	
	
	//HelpSubWindow(Clone)
	//   |-Window			:UIPanel
	//   |-subBack			:UISlicedSprite
	//   |-yesButton		:BoxCollider
	//   |-noButton		:BoxCollider
	//   |-okButton		:BoxCollider
	//   |-yesButtonSprite	:UISprite
	//   |-noButtonSprite	:UISprite
	//   |-okButtonSprite	:UISprite
	//   |-uiLabel			:UILabel
	
	
	
	Game2DController game2DController;
	
	private UIPanel window;
	private UISlicedSprite subBack;
	private BoxCollider yesButton;
	private BoxCollider noButton;
	private BoxCollider okButton;
	private UISprite yesButtonUISprite;
	private UISprite noButtonUISprite;
	private UISprite okButtonUISprite;
	
	private UIPanel pausePanel;
	private UIPanel playPanel;
	private BoxCollider pausePanelButton;
	private BoxCollider playPanelButton;
	
	BombController bombController;
	
	private bool setOk = false;//Okボタン押されたフラグ
	
	private UILabel uiLabel;

	GunController gunController;
	/// <summary>
	/// The help icon object handed to Game2DController.ClickHelpPanel after a successful purchase.
	/// </summary>
	GameObject m;
	/// <summary>
	/// Indexed through labelTextNum, so both must keep the same order.
	/// </summary>
	string[] labelText = { "购买失败\n返回游戏！", 
									 "购买成功\n立即使用！",
									 "支付中，请等待......",
									 "再次使用需要支付30金币\n是否确认支付？",
									 "金币不足，\n返回游戏！"};//词条数组

	enum labelTextNum
	{
		ZHI_FU_BU_CHENG_GONG= 0,
		ZHI_FU_CHENG_GONG,
		ZHI_FU_DENG_DAI,
		SHI_FOU_ZHI_FU,
		QIAN_BU_ZU

	};

	PlayerController m_player_ctrl;
	UIGameGun m_ui_gun;

	UserDataManager m_userdata_manager;

	addUserGmRm m_add_money_api;

	/// <summary>
	/// True only after the money request completes; UpHelpSubWindow clears it, and
	/// DownHelpSubWindow grants the bomb only when it is set.
	/// </summary>
	private bool doit;

	void Awake()
	{
		updateMain = new UpdateMain[3];
		updateMain[(int)STATE.NONE] = UpdateNone;
		updateMain[(int)STATE.QIAN] = UpdateQian;
		updateMain[(int)STATE.GEIQIAN] = UpdateGeiQian;
	}
	
	void Start () {//重要シート
		
		m_userdata_manager = UserDataManager.GetInstance();
		
		m_player_ctrl = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
		m_ui_gun = GameObject.Find("GameSystem").GetComponent("UIGameGun") as UIGameGun;
		
		m = GameObject.Find("BomIcon_Anchor/Help");
		gunController = GameObject.Find("GunController").GetComponent<GunController> ();
		game2DController = GameObject.Find("GameSystem").GetComponent<Game2DController>();
		
		window = GameObject.Find("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window").GetComponent<UIPanel>();

		subBack = GameObject.Find("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/SubWindow_Back").GetComponent<UISlicedSprite>();
	
		yesButton = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Yes").GetComponent<BoxCollider> ();
	
		noButton = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_No").GetComponent<BoxCollider> ();
		
		okButton = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Ok").GetComponent<BoxCollider> ();
		
		yesButtonUISprite = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Yes/Background").GetComponent<UISprite> ();
		
		noButtonUISprite = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_No/Background").GetComponent<UISprite> ();
		
		okButtonUISprite = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Btn_Ok/Background").GetComponent<UISprite> ();
		
		uiLabel = GameObject.Find ("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/window/Label_Text1").GetComponent<UILabel> ();

		pausePanel = GameObject.Find ("Pause/Pause_Anchor/Pause_Panel").GetComponent<UIPanel> ();
		
		playPanel = GameObject.Find ("Pause/Pause_Anchor/Play_Panel").GetComponent<UIPanel> ();
		
		pausePanelButton = GameObject.Find ("Pause/Pause_Anchor/Play_Panel/Btn_Pause").GetComponent<BoxCollider> ();
		
		playPanelButton = GameObject.Find ("Pause/Pause_Anchor/Pause_Panel/Btn_Play").GetComponent<BoxCollider> ();
		
		
		bombController = GameObject.Find ("Bomb").GetComponent<BombController> ();
		
	}
	
	
	void Update () {
		// Unity calls Update even when Time.timeScale is 0, so the purchase proceeds while the
		// dialog has the game paused.
		updateMain[(int)state]();
	}

	void UpdateNone()
	{
	}
	
	void UpdateGeiQian()
	{
		// While MembershipFlag is false the state is kept and the check repeats each frame.
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			m_add_money_api = new addUserGmRm();
			bool flag =false;
			
			//api完成したか
			if(m_add_money_api.isComplete())
			{
				flag = true;
			}
			
			if(flag)
			{//金額を拡充して置く
				//request data
				addUserGmRm.requestData request;
				request = new addUserGmRm.requestData();
				
				request.userId   = UserDataManager.GetInstance().UserID;
				request.gameMoney = 0;
				// The 30 here must match the balance check in PaySuccess and the deduction in
				// UpdateQian.
				request.realMoney = -30;
				
				
				//apiで金額を記録する
				m_add_money_api.request(request);
				
				state = STATE.QIAN;
			}
		}
	}

	void UpdateQian()
	{
		if(GameDataManager.GetInstance().MembershipFlag)
		{
			bool flag = false;
			if(m_add_money_api.isComplete())
			{
				Debug.Log("isComplete");
				flag = true;
			}
			
			if(flag)
			{//現金で購入完成出来れば
				// GetInt returns 0 for a missing key, so the first purchase stores 1.
				PlayerPrefs.SetInt ("BombCount", PlayerPrefs.GetInt ("BombCount") + 1);
				
				// Deducted locally only after the server request reports complete.
				UserDataManager.GetInstance().RealMoney -= 30;

				doit = true;
				
				// Swaps Yes/No for OK, so the player closes the dialog through DownHelpSubWindow,
				// which grants the bomb.
				uiLabel.text = labelText[(int)labelTextNum.ZHI_FU_CHENG_GONG];
				
				yesButton.enabled = false;
				noButton.enabled = false;
				okButton.enabled = true;
				
				yesButtonUISprite.enabled = false;
				noButtonUISprite.enabled = false;
				okButtonUISprite.enabled = true;
				
				// Returning to NONE lets PaySuccess accept another purchase.
				state = STATE.NONE;
			}
		}
	}
	
	//支払いの結果取得
	private int  CheckPay()
	{
		return Gaia.CheckIsPaySuccess();
	}
	
	
	//以下public
	public void DownHelpSubWindow()
	{
		//time back
		Time.timeScale = 1f;
		
		window.enabled = false;
		
		subBack.enabled = false;
		yesButton.enabled = false;
		noButton.enabled = false;
		okButton.enabled = false;

		yesButtonUISprite.enabled = false;
		noButtonUISprite.enabled = false;
		okButtonUISprite.enabled = false;
		
		pausePanel.enabled = true;
		playPanel.enabled = true;
		
		pausePanelButton.enabled = true;
		playPanelButton.enabled = true;
		
		gunController.SetEnableGun(true);

		// Without a completed payment, closing only restores the game.
		if(doit)
		{
			print("===================");
			bombController.AddBomb ();
			
			//枠消滅しながらアイコン出現
			game2DController.ClickHelpPanel(m);
			
			//金額引いて帮助购买
			addItem buy = new addItem ();
			
			buy.request(m_userdata_manager.UserID,9,"BOM00000", 0);
		}
		
		setOk = false;
		
		// Runs on every close, whether or not a purchase happened.
		Gaia.ReSetIsPaySuccessFlag ();
	}
	
	
	
	
	public void UpHelpSubWindow()
	{
		// Yes/No prompt shown; time stops and the gun is disabled until DownHelpSubWindow restores
		// them.
		uiLabel.text = labelText [(int)labelTextNum.SHI_FOU_ZHI_FU];
		
		window.enabled = true;
		
		subBack.enabled = true;
		
		yesButton.enabled = true;
		noButton.enabled = true;
		okButton.enabled = false;
		
		yesButtonUISprite.enabled = true;
		noButtonUISprite.enabled = true;
		okButtonUISprite.enabled = false;
		
		pausePanel.enabled = false;
		playPanel.enabled = false;
		
		pausePanelButton.enabled = false;
		playPanelButton.enabled = false;
		
		//time stop
		Time.timeScale = 0f;
		
		gunController.SetEnableGun(false);
		
		// Cleared so that closing without paying grants nothing.
		doit = false;
	}
	
	
	
	/// <summary>
	/// Pauses the game the same way as UpHelpSubWindow but offers only OK, and leaves doit
	/// unchanged.
	/// </summary>
	void QianBuZu()
	{
		uiLabel.text = labelText [(int)labelTextNum.QIAN_BU_ZU];

		window.enabled = true;

		subBack.enabled = true;
		
		yesButton.enabled = false;
		noButton.enabled = false;
		okButton.enabled = true;
		
		yesButtonUISprite.enabled = false;
		noButtonUISprite.enabled = false;
		okButtonUISprite.enabled = true;
		
		pausePanel.enabled = false;
		playPanel.enabled = false;
		
		pausePanelButton.enabled = false;
		playPanelButton.enabled = false;
		
		//time stop
		Time.timeScale = 0f;
		
		gunController.SetEnableGun(false);
		
		
	}
	public void  PaySuccess()//支払い成功のボタンを押す分かれた、直後
	{
		//持っている金額足りるかチェックをする
		if( UserDataManager.GetInstance().RealMoney >= 30 && state == STATE.NONE)
		{
			state = STATE.GEIQIAN;
		}
		else
		{//足りない時
			QianBuZu();
		}
	}
	

}
