/*
 * Runs the scene's startup checks as a per-frame state machine. Awake fills a delegate table
 * indexed by eState, and Update calls the entry for m_state once per frame unless the quit UI
 * takes the frame. Release builds go through these steps in order: version check, then the
 * first-login choice or platform login, user info, member or guest registration (or a mobile ID
 * check), playing date, tutorial, achievements, billing check and finish, and finally the Title
 * scene. Any failing step stores an error code, an error message and m_backstate, then switches to
 * NET_ERROR. OnGUI shows the error dialog and, once it is confirmed, restarts from the state that
 * m_backstate selects.
 */
using UnityEngine;

/// <summary>
/// 起動＆通信チェックコントローラクラス.
/// </summary>
public class SceneInitialCheckController : MonoBehaviour {

	/// <summary>
	/// Each value indexes m_update_main, so NUM must stay last because it sizes that table. Every
	/// state before NUM gets a handler in Awake. A state added without a handler would leave a null
	/// delegate, and Update would throw when it invokes it.
	/// </summary>
	public enum eState {
		VERSION_CHECK = 0,
		VERSION_CHECK_WAIT,
		VERSION,
		PLATFORM_CHECK,
		REGIST_USER,
		REGIST_USER_WAIT,
		REGIST_GUEST_USER_WAIT,
		CHECK_MOBILE_ID_WAIT,
		UPDATE_PLAYINGDATE,
		GET_TUTORIAL,
		GET_TUTORIAL_WAIT,
		GET_ACHIEVEMENT,
		GET_ACHIEVEMENT_WAIT,

		CHECK_BILLING,			//決済チェック.

		FINISH_BILLING,			//決済終了API.

		NEXT,

		GET_USER_INFO,

		NET_ERROR,

		LOGIN_INDUCTION,
		FIRST_LOGIN_CHECK,
		FIRST_LOGIN,
		ADD_REGISTERED_WAIT,
		DEBUG,
		NUM,
	}

	/// <summary>
	/// Read by Update and OnGUI. It is written by the state handlers, the login button callbacks
	/// and the retry logic in OnGUI.
	/// </summary>
	private eState 		m_state;			//状態.
	/// <summary>
	/// Set only together with a switch to NET_ERROR. It records which step failed, so that OnGUI
	/// can choose where to resume after the error dialog is confirmed.
	/// </summary>
	private eState 		m_backstate;
	
	//状態ごとの各処理.
	private delegate void UpdateMain();

	/// <summary>
	/// Filled once in Awake, with one delegate per eState value; Update calls the entry for the
	/// current state.
	/// </summary>
	private UpdateMain[] m_update_main;

	/// <summary>
	/// ユーザ登録API.
	/// </summary>
	private registUser m_registUser = new registUser();

	/// <summary>
	/// ゲストユーザ登録API.
	/// </summary>
	private registGuestUser m_registGuestUser = new registGuestUser();

	/// <summary>
	/// モバイルID同期化API.
	/// </summary>
	private checkUserMobileId m_check_mobile_id = new checkUserMobileId();

	/// <summary>
	/// エラーコード.
	/// </summary>
	private int m_error_code;
	/// <summary>
	/// Paired with m_error_code; both are handed to ErrorDialog.NetworkErrorDisp while the state is
	/// NET_ERROR.
	/// </summary>
	private string m_error_mes = string.Empty;

	/// <summary>
	/// プラットフォーム取得(Gameコントローラから移動).
	/// </summary>
	protected CPlatformLogin m_platform;

	/// <summary>
	/// Counts the frames in which the platform reports a FAILED user-info status, and is reset to 0
	/// whenever a user-info fetch starts. On the 121st failing frame the flow switches to
	/// NET_ERROR.
	/// </summary>
	private int m_disconnect_count;

	//誘導ボタン
	private InductionWindow		m_ui_window;

	//バージョンボタン
	private VersionWindow 		m_ver_window;

	/// <summary>
	/// IAP管理クラス.
	/// </summary>
	private InAppBillingManager					m_iab_manager;

	/// <summary>
	/// 課金用商品データ管理クラス.
	/// </summary>
	private BillingItemDataManager				m_billing_item_data_manager;
	/// <summary>
	/// バージョンチェックAPI.
	/// </summary>
	private getReleaseVersion					m_api_check_version;

	/// <summary>
	/// ユーザの決算チェックAPI.
	/// </summary>
	private checkBilling						m_api_check_billing;

	/// <summary>
	/// ユーザの決算終了API.
	/// </summary>
	private finishBilling						m_api_finish_billing;

	/// <summary>
	/// 決算処理に必要な一意のID.
	/// </summary>
	private uint								m_billing_unique_id;

	/// <summary>
	/// 決済アイテムのID.
	/// </summary>
	private string								m_billing_item_id;

	/// <summary>
	/// RMの加算値.
	/// </summary>
	private int 								m_billing_rm;

	/// <summary>
	/// 決算結果.
	/// 0:成功、1:キャンセル.
	/// </summary>
	private uint 								m_billing_result = 1;

	/// <summary>
	/// Seconds accumulated from Time.deltaTime while in CHECK_BILLING, counted only once the
	/// billing support status is no longer CHECKING. StartCheckBilling resets it to 0. An undecided
	/// purchase result becomes a cancel once this reaches 30.
	/// </summary>
	private float 								m_check_billing_time;

	/// <summary>
	/// チュートリアルを読み込むAPI
	/// </summary>
	private getTutorialData						m_get_tutorial_api;

	/// <summary>
	/// アチーブメントを読み込むAPI
	/// </summary>
	private getAchievementList					m_get_achievement_api;

	/// <summary>
	/// プレイ日時API管理クラス
	/// </summary>
	private UpdatePlayingDateAPIManager			m_playingdate_api_mgr;

	/// <summary>
	/// ネットワーク接続中UI
	/// </summary>
	private UIConnecting						m_ui_connecting;

	/// <summary>
	/// Update checks this first and skips the state handler on any frame where UpdateQuit returns
	/// true.
	/// </summary>
	private UIQuit 								m_ui_quit;

	/// <summary>
	/// サウンドマネージャ.
	/// </summary>
	private SoundManager						m_sound_manager;

	/// <summary>
	/// アチーブメントデータ管理クラス.
	/// </summary>
	private AchievementDataManager				m_achieve_manager;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake() {

		//デバッグビルドならばユーザ登録から開始.
		if( UnityEngine.Debug.isDebugBuild ) {
			// Debug builds skip the version check and platform login and go straight to
			// registration, which then uses the fixed ID in UpdateRegistUser.
			m_state = eState.REGIST_USER;
		}
		else {
			m_state = eState.VERSION_CHECK;
		}

		
		// The table is sized by NUM, so every enum value below NUM has a slot, and the assignments
		// below fill each one.
		m_update_main = new UpdateMain[(int)eState.NUM];
		m_update_main[(int)eState.VERSION_CHECK]			= UpdateVersionCheck;
		m_update_main[(int)eState.VERSION_CHECK_WAIT]		= UpdateVersionCheckWait;
		m_update_main[(int)eState.VERSION]					= UpdateVersion;
		m_update_main[(int)eState.PLATFORM_CHECK]			= UpdatePlatForm;
		m_update_main[(int)eState.REGIST_USER]				= UpdateRegistUser;
		m_update_main[(int)eState.REGIST_USER_WAIT]			= UpdateRegistUserWait;
		m_update_main[(int)eState.REGIST_GUEST_USER_WAIT]	= UpdateRegistGuestUserWait;
		m_update_main[(int)eState.CHECK_MOBILE_ID_WAIT]		= UpdateCheckMobileIDWait;
		m_update_main[(int)eState.UPDATE_PLAYINGDATE]		= UpdatePlayingDate;
		m_update_main[(int)eState.GET_TUTORIAL]				= UpdateGetTutorial;
		m_update_main[(int)eState.GET_TUTORIAL_WAIT]		= UpdateGetTutorialWait;
		m_update_main[(int)eState.GET_ACHIEVEMENT]			= UpdateGetAchievement;
		m_update_main[(int)eState.GET_ACHIEVEMENT_WAIT]		= UpdateGetAchievementWait;
		m_update_main[(int)eState.NEXT]						= UpdateNext;

		m_update_main[(int)eState.CHECK_BILLING]			= UpdateCheckBilling;			//決済チェック.
		m_update_main[(int)eState.FINISH_BILLING]			= UpdateFinishBilling;			//決済終了.

		m_update_main[(int)eState.GET_USER_INFO]			= UpdateGetUserInfo;
		m_update_main[(int)eState.NET_ERROR]				= UpdateNetError;

		m_update_main[(int)eState.LOGIN_INDUCTION]			= UpdateInduction;
		m_update_main[(int)eState.FIRST_LOGIN_CHECK]		= UpdateLoginCheck;
		m_update_main[(int)eState.FIRST_LOGIN]				= UpdateLogin;
		m_update_main[(int)eState.ADD_REGISTERED_WAIT]		= UpdateAddRegisteredWait;

		m_update_main[(int)eState.DEBUG]					= UpdateDebug;

		// Both windows are looked up on the object named "InitialCheck". If a component is missing
		// there, the as-cast yields null and Start fails when it calls Initialize.
		m_ui_window = GameObject.Find("InitialCheck").GetComponent("InductionWindow") as InductionWindow;
		m_ver_window = GameObject.Find("InitialCheck").GetComponent("VersionWindow") as VersionWindow;

		// Created in Awake, unlike the other API objects, because UpdatePlayingDate drives this
		// manager across frames.
		m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
		m_playingdate_api_mgr.Initialize();
	}

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start() {
		
		Debug.Log("InitialCheck");

		// The login induction window starts hidden and its buttons start disabled. Only
		// UpdatePlatForm (on CLOSED) and UpdateLoginCheck make it visible and clickable.
		m_ui_window.Initialize(InductionWindow.eKind.LOGIN);
		m_ver_window.Initialize();

		// The platform login component lives on the same "InitialCheck" object. It must be
		// initialized before any state calls startPlatformCheck or startUserInfo.
		m_platform = GameObject.Find("InitialCheck").GetComponent("CPlatformLogin") as CPlatformLogin;
		m_platform.Initialize();
		
		m_ui_window.SetVisible( false );
		m_ui_window.SetWindowButtonCollision( InductionWindow.eKind.LOGIN, false );

		// These singletons may come back null. StartCheckBilling reports each null as an error,
		// and RetryStartCheckBilling fetches them again.
		m_iab_manager = InAppBillingManager.GetInstance();
		m_billing_item_data_manager = BillingItemDataManager.GetInstance();
		// The item table is loaded here so that UpdateCheckBilling can later resolve the server's
		// billingItemId with GetBillingItemData.
		if(m_billing_item_data_manager != null)
		{
			m_billing_item_data_manager.LoadBillingItemData();
		}
		// The API objects are created in Start. Unity runs Start before the first Update, so the
		// handlers that use them find them ready.
		m_api_check_billing = new checkBilling();
		m_api_finish_billing = new finishBilling();

		m_get_tutorial_api = new getTutorialData();
		m_api_check_version = new getReleaseVersion();
		
		m_get_achievement_api = new getAchievementList();
		// UIConnecting and UIQuit are taken from this controller's own GameObject. The connecting
		// display is started by each request and ended in UpdateNext, UpdateGetAchievementWait,
		// UpdateFinishBilling or OnGUI.
		m_ui_connecting = GetComponent("UIConnecting") as UIConnecting;
		m_ui_connecting.Initialize();

		m_ui_quit = GetComponent("UIQuit") as UIQuit;
		m_ui_quit.Initialize();

		m_sound_manager = SoundManager.GetInstance();

		m_achieve_manager = AchievementDataManager.GetInstance();

		// The common save data must be loaded before FIRST_LOGIN_CHECK reads
		// CommonData.is_first_reqisted. UpdateNext saves it again before leaving the scene.
		SaveDataManager.GetInstance().LoadCommon();	// 起動時、共通セーブデータのロード

	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update() {
		if( m_ui_quit.UpdateQuit() ) {
			return;
		}

		// Dispatches to the handler for the current state; a handler only has to assign m_state to
		// take effect on the next frame.
		m_update_main[(int)m_state]();
	}


	/// <summary>
	/// プラットフォームチェック続行.
	/// </summary>
	private void UpdatePlatForm() {

		// Polls the login status every frame, and any status not listed here keeps waiting.
		// SUCCESS starts the user-info fetch and resets the failure counter. CLOSED shows the
		// login window with its buttons enabled. FAILED records PLATFORM_CHECK as the back state,
		// so the retry starts the platform check again.
		switch( m_platform.getPlatformStatus() ){
		case CPlatformLogin.eLoginState.SUCCESS:
			Debug.Log("SceneInitalCheckController.cs UpdatePlatForm() 認証完了 and m_platform.startUserInfo() ");
			m_platform.startUserInfo();
			m_disconnect_count = 0;
			m_state = eState.GET_USER_INFO;
			break;

		case CPlatformLogin.eLoginState.CLOSED:
			m_ui_window.SetVisible( true );
			m_ui_window.SetWindowButtonCollision( InductionWindow.eKind.LOGIN, true );

			m_state = eState.LOGIN_INDUCTION;
			break;
		
		case CPlatformLogin.eLoginState.FAILED:
			m_state = eState.NET_ERROR;
			m_backstate = eState.PLATFORM_CHECK;
			m_error_code = 0x60010000;
			m_error_mes = "LOGIN_ERROR";
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// ユーザ情報取得中.
	/// </summary>
	private void UpdateGetUserInfo(){

		switch( m_platform.getUserInfoStatus() ){
		case CPlatformLogin.eUserState.SUCCESS:
			// A successful user-info fetch marks the player as a member. The later steps use this
			// flag to choose between the member and guest paths.
			GameDataManager.GetInstance().MembershipFlag = true;
			m_state = eState.REGIST_USER;
			break;

		case CPlatformLogin.eUserState.FAILED:
			m_disconnect_count++;

			// Once the count passes 120 failing frames, the error is reported. The retry in OnGUI
			// calls startUserInfo again and resets the count.
			if( m_disconnect_count > 120 ) {
				m_state = eState.NET_ERROR;
				m_backstate = eState.GET_USER_INFO;
				m_error_code = 0x60010001;
				m_error_mes = "GET_USER_INFO_ERROR";
			}
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Updates the net error.
	/// </summary>
	private void UpdateNetError(){

	}

	/// <summary>
	/// Does nothing. LOGIN_INDUCTION is left only when OnLoginYesButton or OnLoginNoButton assigns
	/// a new state.
	/// </summary>
	private void UpdateInduction(){

	}

	/// <summary>
	/// ユーザ登録.
	/// </summary>
	private void UpdateRegistUser() {
		UserDataManager userdata_manager = UserDataManager.GetInstance();
		Debug.Log("SceneInitialCheckController.cs UpdateRegistUser() begin into");
		// Only release builds with membership take the ID and name from the platform. Debug builds
		// and guests share a fixed literal used as both ID and name.
		if( !UnityEngine.Debug.isDebugBuild && GameDataManager.GetInstance().MembershipFlag ) {

			Debug.Log("SceneInitialCheckController.cs UpdateRegistUser() m_platform.getUserID(): " + m_platform.getUserID());
			userdata_manager.UserID = m_platform.getUserID();
			userdata_manager.UserName = m_platform.getUserName();
			userdata_manager.AvatarThumbnailUrl = Gaia.GetAvatarThumbnailURL();
		}
		else {
			userdata_manager.UserID = "WO+_00000000000001";
			userdata_manager.UserName = "WO+_00000000000001";
			userdata_manager.AvatarThumbnailUrl = Gaia.GetAvatarThumbnailURL();
		}

		// The registration route depends only on MembershipFlag, not on the build type. Both
		// request methods change m_state, so this state runs once per entry.
		if( GameDataManager.GetInstance().MembershipFlag ) {
			RequestRegistUser();
		}
		else {
			RequestRegistGuestUser();
		}
	}
	
	/// <summary>
	/// ユーザ登録のAPIリクエスト.
	/// </summary>
	private void RequestRegistUser() {
		UserDataManager userdata_manager = UserDataManager.GetInstance();
		// The directory is named after UserID, so UpdateRegistUser must have set the ID before
		// this call.
		CreateUserDirectory();

		// セーブデータのロード
		// セーブデータが存在し、かつ、登録済みフラグが立っていた場合はチェックのみを行う.
		bool isCheck = false;
		// A successful load that reports IsRegisted leads only to the mobile ID check. Every other
		// case sends a full registration request.
		if( SaveDataManager.GetInstance().Load() ){
			if( userdata_manager.IsRegisted ) {
				isCheck = true;
			}
		}

		if( isCheck ) {

			// The request carries the stored user ID and mobile ID. UpdateCheckMobileIDWait
			// replaces the mobile ID with the one the server returns.
			checkUserMobileId.requestData request;

			request.userId = userdata_manager.UserID;
			request.mobileId = userdata_manager.MobileID;

			m_check_mobile_id.request(request);

			m_ui_connecting.StartDispConnecting();
			CustomDebug.Log("[I] check mobile id start.");
			
			m_state = eState.CHECK_MOBILE_ID_WAIT;
		}
		else {

			// ユーザ登録リクエスト.
			registUser.registUserEntity userEntity;
			userEntity.userId = userdata_manager.UserID;
			userEntity.userName = userdata_manager.UserName;
			userEntity.avatarUrl = userdata_manager.AvatarThumbnailUrl;

			// A null avatar URL from UserDataManager is replaced by the head image from Gaia
			// before the request is sent.
			if( userEntity.avatarUrl == null ){
				userEntity.avatarUrl = Gaia.GetUserHeadImage();
			}

			m_registUser.request(userEntity);
			m_ui_connecting.StartDispConnecting();
			CustomDebug.Log("[I] regist user start.");
			m_state = eState.REGIST_USER_WAIT;
		}
	}
	
	/// <summary>
	/// ユーザ登録の完了を待つ.
	/// </summary>
	private void UpdateRegistUserWait() {
		Debug.Log("begin into UpdateRegistUserWait()");
		// Polls every frame until the request completes. On success it marks the user as
		// registered, stores the returned mobile ID and saves at once. On error the retry from
		// OnGUI goes back to REGIST_USER, which decides the whole registration route again.
		if(m_registUser.isComplete())
		{
			Debug.Log("m_registUser.isComplete() == true");
			if(m_registUser.isError()== false){

				CustomDebug.Log("[I] regist user complete.");

				// ユーザ登録結果.
				registUser.responseData registUserRespons;
				registUserRespons = m_registUser.getResponse();

				UserDataManager.GetInstance().IsRegisted = true;
				UserDataManager.GetInstance().MobileID = registUserRespons.mobileId;


				// 登録成功時は、すぐに、セーブデータを更新しておく.
				SaveDataManager.GetInstance().Save(true);

				m_state = eState.UPDATE_PLAYINGDATE;
			}else{
				Debug.Log("m_registUser.isError() == true");
				eErrorCode error_code = (eErrorCode)m_registUser.GetErrorCode;
				CustomDebug.Log("[E] regist user failed. ErrorCode:" + error_code);

				m_error_code = m_registUser.GetErrorCode;
				m_error_mes = m_registUser.GetErrorMessage;
				
				m_backstate = eState.REGIST_USER_WAIT;
				m_state = eState.NET_ERROR;
			}
		}
		
	}
	
	/// <summary>
	/// ゲストユーザ登録のAPIリクエスト.
	/// </summary>
	private void RequestRegistGuestUser() {
		UserDataManager userdata_manager = UserDataManager.GetInstance();
		CreateUserDirectory();

		// The guest data is loaded and LoadFlag is set before the save check.
		// UpdateGetTutorialWait later reads TutorialRespons from this manager for guests.
		GuestUserDataManager.GetInstance().Load();
		GuestUserDataManager.GetInstance().LoadFlag = true;

		// セーブデータのロード
		if( SaveDataManager.GetInstance().Load() ){
			//　登録済みであれば次へ.
			if( userdata_manager.IsRegisted ) {
				// An already-registered guest sends no request. UPDATE_PLAYINGDATE then moves
				// guests straight on to GET_TUTORIAL.
				m_state = eState.UPDATE_PLAYINGDATE;
				return;
			}
		}
		CustomDebug.Log("[I] regist guest user start.");
		// ユーザ登録リクエスト.
		m_registGuestUser.request();

		m_ui_connecting.StartDispConnecting();

		m_state = eState.REGIST_GUEST_USER_WAIT;
	
	}
	
	/// <summary>
	/// ゲストユーザ登録の完了を待つ.
	/// </summary>
	private void UpdateRegistGuestUserWait() {
		// Same polling pattern as member registration, but no response data is read. Only
		// IsRegisted is set and saved.
		if(m_registGuestUser.isComplete())
		{
			if(m_registGuestUser.isError()== false){

				CustomDebug.Log("[I] regist guest user complete.");

				UserDataManager.GetInstance().IsRegisted = true;

				SaveDataManager.GetInstance().Save(true);

				m_state = eState.UPDATE_PLAYINGDATE;
			}else{
				eErrorCode error_code = (eErrorCode)m_registGuestUser.GetErrorCode;
				CustomDebug.Log("[E] regist guest user failed. ErrorCode:" + error_code);
				m_error_code = m_registGuestUser.GetErrorCode;
				m_error_mes = m_registGuestUser.GetErrorMessage;
				
				m_backstate = eState.REGIST_GUEST_USER_WAIT;
				m_state = eState.NET_ERROR;
			}
		}
		
	}

	/// <summary>
	/// モバイルIDチェックの完了を待つ.
	/// </summary>
	private void UpdateCheckMobileIDWait() {
		// On success the server's mobile ID overwrites the stored one and is saved at once. On
		// error the retry goes back to REGIST_USER, which reloads the save and repeats the check.
		if(m_check_mobile_id.isComplete())
		{
			if(m_check_mobile_id.isError()== false){

				CustomDebug.Log("[I] check mobile id complete.");

				// モバイルID同期化確認結果.
				checkUserMobileId.responseData checkRespons;
				checkRespons = m_check_mobile_id.getResponse();

				UserDataManager.GetInstance().IsRegisted = true;
				UserDataManager.GetInstance().MobileID = checkRespons.mobileId;

				// 登録成功時は、すぐに、セーブデータを更新しておく.
				SaveDataManager.GetInstance().Save(true);

				m_state = eState.UPDATE_PLAYINGDATE;
			}else{
				eErrorCode error_code = (eErrorCode)m_check_mobile_id.GetErrorCode;
				CustomDebug.Log("[E] check mobile id failed. ErrorCode:" + error_code);
				m_error_code = m_check_mobile_id.GetErrorCode;
				m_error_mes = m_check_mobile_id.GetErrorMessage;

				m_backstate = eState.CHECK_MOBILE_ID_WAIT;
				m_state = eState.NET_ERROR;
			}
		}
	}

	/// <summary>
	/// 端末上のユーザディクトリを生成する
	/// </summary>
	private void CreateUserDirectory() {
		var userdata_manager = UserDataManager.GetInstance();
		// The path is persistentDataPath, a slash and UserID. For example, UserID "abc" gives
		// ".../abc".
		var dir_path = Application.persistentDataPath + "/" + userdata_manager.UserID;		// パス名を取得

		try {
			CustomDebug.Log("[I] create directory start.");
			// Directory.CreateDirectory does nothing when the directory already exists. Any
			// exception is only logged, so registration continues either way.
			System.IO.Directory.CreateDirectory(dir_path);	// ディレクトリを作成
			CustomDebug.Log("[I] create directory complete. path:" + dir_path);
		}
		catch( System.Exception e ){
			CustomDebug.Log( "[I] failed to create directory. Reason:" + e.Message );
		}
	}

	/// <summary>
	/// プレイ日時を更新する処理
	/// </summary>
	private void UpdatePlayingDate(){
		// ゲストの時はスキップ
		if( ! GameDataManager.GetInstance().MembershipFlag){
			// Guests never call the playing-date API and go straight to the tutorial step.
			m_state = eState.GET_TUTORIAL;
			return;
		}
		// 成功したら、State更新
		m_playingdate_api_mgr.UpdatePlayingDate();
		if( m_playingdate_api_mgr.IsCompleteUpdatePlayingDate() ){
			m_state = eState.GET_TUTORIAL;
		}else if( m_playingdate_api_mgr.IsErrorUpdatePlayingDate() ){
			m_error_code = m_playingdate_api_mgr.GetErrorCode();
			m_error_mes = m_playingdate_api_mgr.GetErrorMessage();

			m_backstate = eState.UPDATE_PLAYINGDATE;

			// ReStart is called on the manager before switching to NET_ERROR. The retry then
			// returns directly to UPDATE_PLAYINGDATE.
			m_playingdate_api_mgr.ReStart();

			m_state = eState.NET_ERROR;
		}
	}

	/// <summary>
	/// チュートリアルデータを取得する
	/// </summary>
	private void UpdateGetTutorial() {
		//ゲストユーザかどうか
		if( GameDataManager.GetInstance().MembershipFlag ) {
			Debug.Log("GameDataManager.GetInstance().MembershipFlag is true");

			// Only members send a tutorial request. Guests move to the wait state without a
			// request, and the wait handler uses the guest data instead.
			getTutorialData.requestData request;
			request = new getTutorialData.requestData();
			request.userId = UserDataManager.GetInstance().UserID;

			Debug.Log("ScencInitialCheckController.cs UpdateGetTutorial() data.userId is :" + request.userId);
			
			m_get_tutorial_api.request( request );
			m_ui_connecting.StartDispConnecting();
		}
		
		m_state = eState.GET_TUTORIAL_WAIT;
	}


	/// <summary>
	/// チュートリアルデータ読み込み待ち
	/// </summary>
	private void UpdateGetTutorialWait() {
	
		// Set when tutorial data is ready: immediately for guests, and after a completed,
		// error-free request for members.
		bool andThenLoadTutorialFlag = false;
		//ゲストユーザかどうか
		if( GameDataManager.GetInstance().MembershipFlag ) {
		
			if( m_get_tutorial_api.isComplete() ){
				if( !m_get_tutorial_api.isError() ){
					andThenLoadTutorialFlag = true;
				}else{
					m_error_code = m_get_tutorial_api.GetErrorCode;
					m_error_mes = m_get_tutorial_api.GetErrorMessage;

					m_backstate = eState.GET_TUTORIAL_WAIT;
					m_state = eState.NET_ERROR;
					CustomDebug.Log("[W] failed get tutorial request. ErrorCode:" + (eErrorCode)m_get_tutorial_api.GetErrorCode );
				}
			}
		}else{
			// Guests do not wait, because their tutorial data comes from GuestUserDataManager.
			andThenLoadTutorialFlag = true;
		}


		if( andThenLoadTutorialFlag ) {
			Debug.Log("SceneInitialCheckController.cs UpdateGetTutorialWait() fetch tutorialFlag and tutorialStep");

			// チュートリアル詳細結果.
			getTutorialData.responseData tutorialRespons;
			if( GameDataManager.GetInstance().MembershipFlag ) {
				tutorialRespons = m_get_tutorial_api.getResponse();
			}
			else {
				tutorialRespons = GuestUserDataManager.GetInstance().TutorialRespons;
			}

			Debug.Log("getTutorialData.responseData is :" + tutorialRespons);
			ScoreManager score_manager = ScoreManager.GetInstance();
			// The step and the flag are cast to int and stored in ScoreManager as the advance
			// state and the once state.
			score_manager.SetTutorialStateAdvance((int)tutorialRespons.tutorialStep);
			score_manager.SetTutorialStateOnce((int)tutorialRespons.tutorialFlag);

			CustomDebug.Log("tutorial_advance:"+score_manager.TutorialStateAdvance);
			CustomDebug.Log("tutorial_once:"+score_manager.TutorialStateOnce);
			//ゲストユーザかどうか
			if( GameDataManager.GetInstance().MembershipFlag ){
				m_state = eState.GET_ACHIEVEMENT;
			}
			else {
				m_state = eState.NEXT;
			}
		}
	}

	/// <summary>
	/// アチーブメントを取得する
	/// </summary>
	private void UpdateGetAchievement() {
		//ゲストユーザかどうか
		if( !GameDataManager.GetInstance().MembershipFlag ) {
			// Guard for guests: no achievement request is sent for them.
			m_state = eState.NEXT;
			return;
		}

		//多言語化対応 アチーブメントUpdate
		CustomDebug.Log("UpdateGetAchievement Start");
		m_get_achievement_api.request( UserDataManager.GetInstance().UserID);
		m_ui_connecting.StartDispConnecting();

		m_state = eState.GET_ACHIEVEMENT_WAIT;
	}



	/// <summary>
	/// Waits for completion. On success each received entry goes through SetUpdateAchievementData
	/// and is then copied into the live data. A count of 0 only logs a warning and leaves the data
	/// unchanged. After that, billing starts. On error the retry returns to GET_ACHIEVEMENT.
	/// </summary>
	private void UpdateGetAchievementWait() {
		if( !m_get_achievement_api.isComplete()){
			return;
		}
		if( !m_get_achievement_api.isError() ){
			CustomDebug.Log("UpdateGetAchievementWait End");
			//多言語化対応
			getAchievementList.responseData update_data;
			update_data = m_get_achievement_api.getResponse();
			if( update_data.count > 0 ){
				foreach( var result in update_data.achieveList){
					m_achieve_manager.SetUpdateAchievementData( result );
				}
				m_achieve_manager.CopyUpdateAchievementDataToAchievementData();


			}else{
				CustomDebug.Log("[W]UpdateGetAchievementWait():clear_data.count = 0" );
			}
			StartCheckBilling();
			m_ui_connecting.EndDisp();
		}else{
			m_error_code = m_get_achievement_api.GetErrorCode;
			m_error_mes = m_get_achievement_api.GetErrorMessage;

			m_backstate = eState.GET_ACHIEVEMENT_WAIT;
			m_state = eState.NET_ERROR;
			CustomDebug.Log("[W] failed get achievement request. ErrorCode:" + (eErrorCode)m_get_achievement_api.GetErrorCode );
		}
	}


	/// <summary>
	/// 決済チェック進行中.
	/// </summary>
	private void UpdateCheckBilling() {
		// Nothing happens, not even the timer, while the store still reports the billing support
		// check as CHECKING.
		if( m_iab_manager != null ){
			if( m_iab_manager.GetBillingSupportedStatus() == InAppBillingManager.eBillingSupportedStatus.CHECKING ) {
				return;
			}
		}

		m_check_billing_time += Time.deltaTime;

		if( m_api_check_billing.isComplete() ) {
			if( ! m_api_check_billing.isError() ) {
				// 正常.

				// 結果をログ出力.
				checkBilling.responseData res;
				res = m_api_check_billing.getResponse();
				
				// No pending billing on the server. The store's pending notifications are still
				// confirmed and the restore request is aborted, then the flow continues to the
				// Title scene.
				if( !res.billingFlag ) {
					CustomDebug.Log("[I][IAB_Log] <InitialCheck> billingFlag=" + res.billingFlag);
					if( m_iab_manager != null ){
						m_iab_manager.SetOuterRecordTransactions( false );
						m_iab_manager.RequestConfirmNotificationsIfTransactionsExists();	// 処理残り行列の残りを除去するため、確認だけはしておく.
						m_iab_manager.RequestAbortRestore();
					}

					// 課金データなし.
					m_state = eState.NEXT;
				}else{
					// The server's item ID is resolved to local item data; its product ID is used
					// to ask the store about the purchase.
					BillingItemDataBase billing_item = m_billing_item_data_manager.GetBillingItemData(res.billingItemId);
					
					if( m_iab_manager != null ){
						if( billing_item != null ){
							InAppBillingManager.ePurchaseResult purchase_result = 
								InAppBillingManager.ePurchaseResult.UNKNOWN;
							// SUCCESS sets the result to 0 and CANCEL sets it to 1. Any other
							// result keeps waiting on later frames until 30 seconds have passed,
							// and then counts as a cancel. For example, at 29.9 seconds it
							// returns, and at 30.0 seconds it cancels.
							purchase_result = m_iab_manager.CheckPurchaseTransaction(billing_item.m_product_id);
							if( purchase_result == InAppBillingManager.ePurchaseResult.SUCCESS ) {
								// 購入成功
								m_billing_result = 0;
								CustomDebug.Log("[I][IAB_Log] <InitialCheck> get SUCCESS. time=" + m_check_billing_time);
							}
							else if( purchase_result == InAppBillingManager.ePurchaseResult.CANCEL ) {
								// 購入キャンセル
								m_billing_result = 1;
								CustomDebug.Log("[I][IAB_Log] <InitialCheck> get CANCEL. time=" + m_check_billing_time);
							}
							else {
								if( m_check_billing_time >= 30 ){
									// 処理エラー
									CustomDebug.Log("[I][IAB_Log] <InitialCheck> wait iab result timeout CANCEL, time=" + m_check_billing_time);
									m_billing_result = 1;
								}
								else {
									return;
								}
							}
						}
						else {
							// An item ID that is not in the local table is reported as a cancel.
							m_billing_result = 1;
							CustomDebug.Log("[I][IAB_Log] <InitialCheck> billing_item is not found.");
						}
						m_iab_manager.SetOuterRecordTransactions( false );
						m_iab_manager.RequestConfirmNotificationsIfTransactionsExists();	// 処理残り行列の残りを除去するため、確認だけはしておく.
						m_iab_manager.RequestAbortRestore();	// リストアの要求を取り消す.
					}			
					
					CustomDebug.Log("[I][IAB_Log] <InitialCheck> billingFlag=" + res.billingFlag + ", result=" + m_billing_result);

					// These values feed StartFinishBilling. If m_iab_manager was null, the block
					// above was skipped and m_billing_result keeps its current value, which starts
					// at 1. The RM amount is the item's game money cast to int, or 0 when the item
					// is unknown.
					m_billing_item_id = res.billingItemId;
					m_billing_unique_id = res.billingId;
					if( billing_item != null ){
						m_billing_rm = (int)(billing_item.m_game_money);
					}
					else {
						m_billing_rm = 0;
					}

					StartFinishBilling();
				}
			} else {
				// エラー.
				CustomDebug.Log("[I][IAB_Log] checkBilling : err=" + m_api_check_billing.GetErrorCode
				          + "(msg=" + m_api_check_billing.GetErrorMessage  + ")" );
				
				// A failed check only clears the store's outer recording and restore. The retry
				// goes through RetryStartCheckBilling.
				if( m_iab_manager != null ){
					m_iab_manager.SetOuterRecordTransactions( false );
					m_iab_manager.RequestAbortRestore();	// リストアの要求を取り消す.
				}

				m_error_code = m_api_check_billing.GetErrorCode;
				m_error_mes = m_api_check_billing.GetErrorMessage ;
				
				m_state = eState.NET_ERROR;
				m_backstate = eState.CHECK_BILLING;
			}
		}
	}


	/// <summary>
	/// 決済終了中.
	/// </summary>
	private void UpdateFinishBilling() {
		// Waits for the finish request. Success counts as done, and so does the one error code the
		// comment below marks as passable. Any other error goes to NET_ERROR with FINISH_BILLING
		// as the back state.
		if( m_api_finish_billing.isComplete() ) {
			// 状態もどす.
			if( m_ui_connecting != null ) {
				m_ui_connecting.EndDisp();
			}

			bool result = false;
			if( ! m_api_finish_billing.isError() ) {
				// 正常.
				result = true;
			}
			else {
				if( m_api_finish_billing.GetErrorCode == 0x00120001 ) {
					// 課金通信データ不対応なので通す.
					result = true;
				}
			}

			if( result ) {
				// 正常.
				if( ! m_api_finish_billing.isError() ) {
					int api_result;
					api_result = m_api_finish_billing.getResult();
					CustomDebug.Log("[I][IAB_Log] finishBilling : result=" + api_result);
				}
				else {
					// エラー.
					CustomDebug.Log("[I][IAB_Log] finishBilling : errorCode=" + m_api_finish_billing.GetErrorCode
					      + "(" + (eErrorCode)m_api_finish_billing.GetErrorCode + ")" );
				}

				// RM is added only when the purchase result was success (0). For example,
				// RealMoney 100 plus m_billing_rm 50 gives 150. A cancel (1) adds nothing.
				if( m_billing_result == 0 ) {
					// ユーザデータのRMを加算する. 開始時にと同じ演出が走るが、そこは諦め.
					var user_data = UserDataManager.GetInstance();
					if( user_data != null ) {
						user_data.RealMoney += m_billing_rm;
					}
				}

				m_state = eState.NEXT;
			}
			else {
				//エラーダイアログ表示
				CustomDebug.Log("[I][IAB_Log] finishBilling : err=" + m_api_finish_billing.GetErrorCode
					+ "(msg=" + m_api_finish_billing.GetErrorMessage + ")" );
				m_error_code = m_api_finish_billing.GetErrorCode;
				m_error_mes = m_api_finish_billing.GetErrorMessage ;
				
				m_state = eState.NET_ERROR;
				m_backstate = eState.FINISH_BILLING;
				// The retry through RetryStartFinishBilling resends the same stored billing ID,
				// item ID and result.
				return;
			}
		}
	}


	/// <summary>
	/// ターイトルへ移動.
	/// </summary>
	private void UpdateNext() {
		// Ends the connecting display, saves the common data and loads the Title scene.
		m_ui_connecting.EndDisp();
		SaveDataManager.GetInstance().SaveCommon(true);
		Application.LoadLevel("Title");
	}

	/// <summary>
	/// ログインのYESボタン.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnLoginYesButton( GameObject obj ){

		// Ignored while the quit-save window is shown. Otherwise it starts the platform check and
		// hides and disables the login window.
		if( QuitSaveBehaviour.GetInstance().DispWindow ){
			return;
		}

		m_platform.startPlatformCheck();
		m_ui_window.SetVisible( false );
		m_ui_window.SetWindowButtonCollision( InductionWindow.eKind.LOGIN, false );
		
		m_state = eState.PLATFORM_CHECK;
		m_sound_manager.PlaySe( SoundManager.eSound.OK );
	}

	/// <summary>
	/// ログインのNOボタン.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnLoginNoButton( GameObject obj ){

		if( QuitSaveBehaviour.GetInstance().DispWindow ){
			return;
		}

		// Declining login makes the player a guest. REGIST_USER then takes the fixed-ID guest
		// registration path.
		GameDataManager.GetInstance().MembershipFlag = false;
		m_state = eState.REGIST_USER;

		m_ui_window.SetVisible( false );
		m_ui_window.SetWindowButtonCollision( InductionWindow.eKind.LOGIN, false );
		m_sound_manager.PlaySe( SoundManager.eSound.CANCEL );
	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	private void OnGUI() {
		
		// Nothing is drawn while the quit-save window is open.
		if( QuitSaveBehaviour.GetInstance().DispWindow ) {
			return;
		}

		//通信エラー
		if( m_state == eState.NET_ERROR ){
			Debug.Log("SceneInitialCheckController.cs ErrorDailg Net_ERROR");
			if( ErrorDialog.NetworkErrorDisp( m_error_code, m_error_mes )){
				if( m_backstate ==eState.PLATFORM_CHECK){
					m_platform.startPlatformCheck();

					m_ui_window.SetVisible( false );
					m_ui_window.SetWindowButtonCollision( InductionWindow.eKind.LOGIN, false );

					m_state = eState.PLATFORM_CHECK;
				}else if( m_backstate == eState.GET_USER_INFO) {
					m_platform.startUserInfo();
					m_disconnect_count = 0;
					
					m_state = eState.GET_USER_INFO;
				}else if( m_backstate == eState.REGIST_USER_WAIT ||
				          m_backstate == eState.REGIST_GUEST_USER_WAIT ||
				          m_backstate == eState.CHECK_MOBILE_ID_WAIT ) {
					m_state = eState.REGIST_USER;
				}
				else if( m_backstate == eState.CHECK_BILLING ) {
					RetryStartCheckBilling();
				}
				else if( m_backstate == eState.FINISH_BILLING ) {
					RetryStartFinishBilling();
				}
				else if( m_backstate == eState.GET_TUTORIAL_WAIT ) {
					m_state = eState.GET_TUTORIAL;
				}
				else if( m_backstate == eState.UPDATE_PLAYINGDATE ) {
					m_state = eState.UPDATE_PLAYINGDATE;
				}
				else if( m_backstate == eState.GET_ACHIEVEMENT_WAIT ) {
					m_state = eState.GET_ACHIEVEMENT;
				}

				else if( m_backstate == eState.VERSION_CHECK_WAIT){
					m_state = eState.VERSION_CHECK;
				}
			}else{
				m_ui_connecting.EndDisp();
			}
		}

	}


	/// <summary>
	/// 決済関連 開始.
	/// </summary>
	private void StartCheckBilling() {
		CustomDebug.Log("[I][IAB_Log] StartCheckBilling()");

		// Each dependency is checked in order, and the first one missing sets its own error code.
		// Every case records CHECK_BILLING, so the retry goes through RetryStartCheckBilling,
		// which fetches the missing pieces again first.
		if( m_api_check_billing == null ){
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartCheckBilling() : checkBilling is null.");
			m_error_code = 0x60020002;
			m_error_mes = "CHECK_BILLING_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.CHECK_BILLING;
			return;
		}
		if( m_billing_item_data_manager == null ) {
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartCheckBilling() : BillingItemDataManager is null.");
			m_error_code = 0x60020003;
			m_error_mes = "BILLING_ITEM_DATA_MANAGER_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.CHECK_BILLING;
			return;
		}
		if( m_iab_manager == null ) {
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartCheckBilling() : InAppBillingManager is null.");
			m_error_code = 0x60020005;
			m_error_mes = "IN_APP_BILLING_MANAGER_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.CHECK_BILLING;
			return;
		}
		if( !m_iab_manager.IsInitialized() ) {
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartCheckBilling() : InAppBillingManager is not initialized.");
			m_error_code = 0x60020008;
			m_error_mes = "IN_APP_BILLING_MANAGER_FAILED_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.CHECK_BILLING;
			return;
		}
		
		UserDataManager user_data_manager;
		user_data_manager = UserDataManager.GetInstance();

		if( user_data_manager == null ){
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartCheckBilling() : UserDataManager is null.");
			m_error_code = 0x60020004;
			m_error_mes = "USER_DATA_MANAGER_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.CHECK_BILLING;
			return;
		}


		// NWでの状態取得.
		checkBilling.requestData param;
		// Sends the check request for the current user, shows the connecting UI and resets the
		// billing timer for UpdateCheckBilling.
		param.userId = user_data_manager.UserID;

		// リクエスト.
		m_api_check_billing.request( param );

		m_ui_connecting.StartDispConnecting();

		m_state = eState.CHECK_BILLING;
		m_check_billing_time = 0;
		
	}
	
	/// <summary>
	/// 決済関連リトライ開始.
	/// </summary>
	private void RetryStartCheckBilling() {
		CustomDebug.Log("[I][IAB_Log] RetryStartCheckBilling()");

		// Recreates or fetches again whatever is null, and initializes the store manager if it is
		// not initialized, before running the same checks as a first start.
		if( m_api_check_billing == null ){
			CustomDebug.Log("[I][IAB_Log] RetryStartCheckBilling() : new checkBilling.");
			m_api_check_billing = new checkBilling();
		}
		if( m_billing_item_data_manager == null ) {
			CustomDebug.Log("[I][IAB_Log] RetryStartCheckBilling() : get BillingItemDataManager.");
			m_billing_item_data_manager = BillingItemDataManager.GetInstance();
		}
		if( m_iab_manager == null ) {
			CustomDebug.Log("[I][IAB_Log] RetryStartCheckBilling() : get InAppBillingManager.");
			m_iab_manager = InAppBillingManager.GetInstance();
		}
		if( m_iab_manager != null && ! m_iab_manager.IsInitialized() ) {
			CustomDebug.Log("[I][IAB_Log] RetryStartCheckBilling() : init InAppBillingManager.");
			m_iab_manager.Initialize();
		}

		StartCheckBilling();
	}
	

	/// <summary>
	/// 決済完了.
	/// </summary>
	private void StartFinishBilling() {
		CustomDebug.Log("[I][IAB_Log] StartFinishBilling()");

		// Same dependency checks as StartCheckBilling, recorded with FINISH_BILLING as the back
		// state.
		if( m_api_finish_billing == null ){
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartFinishBilling() : finishBilling is null.");
			m_error_code = 0x60020001;
			m_error_mes = "FINISH_BILLING_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.FINISH_BILLING;
			return;
		}
		if( m_iab_manager == null ) {
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartFinishBilling() : InAppBillingManager is null.");
			m_error_code = 0x60020005;
			m_error_mes = "IN_APP_BILLING_MANAGER_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.FINISH_BILLING;
			return;
		}
		UserDataManager user_data_manager;
		user_data_manager = UserDataManager.GetInstance();
		if( user_data_manager == null ){
			// エラー.
			CustomDebug.Log("[E][IAB_Log] StartFinishBilling() : UserDataManager is null.");
			m_error_code = 0x60020004;
			m_error_mes = "USER_DATA_MANAGER_NULL_ERROR";
			m_state = eState.NET_ERROR;
			m_backstate = eState.FINISH_BILLING;
			return;
		}
		
		// Every field comes from the values UpdateCheckBilling stored. billingResult is 0 for
		// success and 1 for cancel.
		finishBilling.requestData param;
		param.userId = user_data_manager.UserID;
		param.billingId = m_billing_unique_id;
		param.billingItemId = m_billing_item_id;
		param.billingResult = m_billing_result;
		
		m_api_finish_billing.request( param );

		m_ui_connecting.StartDispConnecting();

		m_state = eState.FINISH_BILLING;
	}
	
	/// <summary>
	/// 決済関連リトライ開始.
	/// </summary>
	private void RetryStartFinishBilling() {
		CustomDebug.Log("[I][IAB_Log] RetryStartFinishBilling()");

		// Restores a null API object or store manager, then sends the finish request again.
		if( m_api_finish_billing == null ){
			CustomDebug.Log("[I][IAB_Log] RetryStartFinishBilling() : new finishBilling.");
			m_api_finish_billing = new finishBilling();
		}
		if( m_iab_manager == null ) {
			CustomDebug.Log("[I][IAB_Log] RetryStartFinishBilling() : get InAppBillingManager.");
			m_iab_manager = InAppBillingManager.GetInstance();
		}

		StartFinishBilling();
	}

	/// <summary>
	/// 更新デバッグ中.
	/// </summary>
	private void UpdateDebug() {

	}

	/// <summary>
	/// バージョンチェック開始.
	/// </summary>
	private void UpdateVersionCheck(){
		
		// Sends a single version request and moves on to waiting for it.
		m_api_check_version.request();

		m_state = eState.VERSION_CHECK_WAIT;
	}

	/// <summary>
	/// バージョンチェック待ち.
	/// </summary>
	private void UpdateVersionCheckWait(){
	
		if( m_api_check_version.isComplete()){
			
			if( ! m_api_check_version.isError() ) {
				// 正常.
				
				getReleaseVersion.responseData res;
				res = m_api_check_version.getResponse();

				string latest_version = null;

				//android開発モードかどうか
				if (GlobalDefine.GetInstance().DevelopAndroid){
					latest_version = res.Android;
				}else{
					latest_version = res.iOS;
				}



				// A newer server version starts the version window, and the VERSION state then
				// only updates that window. Otherwise debug builds go to registration and release
				// builds go to the first-login check.
				if( CompareVersion( latest_version, GlobalDefine.GetInstance().Version ) > 0 ){
					m_ver_window.StartSub();
					
					m_state = eState.VERSION;
					
					CustomDebug.Log( latest_version + " " + GlobalDefine.GetInstance().Version );
				}else{
					//デバッグビルドならば早急にスキップ
					if( UnityEngine.Debug.isDebugBuild ) {
						m_state = eState.REGIST_USER;
					}		
					else {
						// 初回か否かの情報が入っていないので取りに行く
						m_state = eState.FIRST_LOGIN_CHECK;
					}
				}

			} else {
				// エラー.
				m_error_code = m_api_check_version.GetErrorCode;
				m_error_mes = m_api_check_version.GetErrorMessage ;
				
				// The retry from OnGUI goes back to VERSION_CHECK, which sends the request again.
				m_backstate = eState.VERSION_CHECK_WAIT;
				m_state = eState.NET_ERROR;
				CustomDebug.Log("[W] failed get version request. ErrorCode:" + (eErrorCode)m_api_check_version.GetErrorCode );
			}
		}
	}

	/// <summary>
	/// バージョン更新中.
	/// </summary>
	private void UpdateVersion(){
		m_ver_window.UpdateSub();
	}

	/// <summary>
	/// バージョン文字列を区切りごとに数値として比較する.
	/// </summary>
	private static int CompareVersion( string a, string b ){
		// The strings are compared part by part, split at dots, with missing parts counted as "0".
		// "1.10" against "1.9" gives 10 against 9, so the result is positive. "1.2" against
		// "1.2.0" gives 0. A part that is not numeric on either side falls back to a string
		// comparison.
		string[] pa = a.Split('.');
		string[] pb = b.Split('.');
		int n = System.Math.Max( pa.Length, pb.Length );
		for( int i = 0; i < n; i++ ){
			string sa = i < pa.Length ? pa[i] : "0";
			string sb = i < pb.Length ? pb[i] : "0";
			int ia, ib;
			int c;
			if( int.TryParse( sa, out ia ) && int.TryParse( sb, out ib ) ){
				c = ia.CompareTo( ib );
			}else{
				c = sa.CompareTo( sb );
			}
			if( c != 0 ){
				return c;
			}
		}
		return 0;
	}

	/// <summary>
	/// 初回か否か切り替え開始
	/// </summary>
	private void UpdateLoginCheck(){
		// Players with is_first_reqisted set go straight to platform login. Others see the login
		// window, and FIRST_LOGIN waits until OnLoginYesButton or OnLoginNoButton changes the
		// state.
		if( SaveDataManager.GetInstance().CommonData.is_first_reqisted ){
			m_platform.startPlatformCheck();
			m_state = eState.PLATFORM_CHECK;
		}
		else {
			m_ui_window.SetVisible( true );
			m_ui_window.SetWindowButtonCollision( InductionWindow.eKind.LOGIN, true );
			
			m_state = eState.FIRST_LOGIN;
		}
	}

	/// <summary>
	/// ログイン誘導中.
	/// </summary>
	private void UpdateLogin(){
	}


	/// <summary>
	/// Only sets the state. ADD_REGISTERED_WAIT moves to UPDATE_PLAYINGDATE on the next frame.
	/// </summary>
	private void RequestAddRegistered() {
		m_state = eState.ADD_REGISTERED_WAIT;
	}

	private void UpdateAddRegisteredWait() {
		m_state = eState.UPDATE_PLAYINGDATE;
	}

}
