/*
 * Registers the device for push messages, reports the result to the server, then moves on to the
 * InitialDownload scene. Start passes sendID and apiKey to a native Android class and asks it to
 * register, and OnRegistered stores the id that comes back. Update waits for that id, sends one
 * registration request and polls it: success loads InitialDownload, while failure sets m_is_error,
 * which pauses Update and lets OnGUI offer retry or skip.
 */
using UnityEngine;

public class SceneInitialGcmController : MonoBehaviour {
	public string sendID = string.Empty;
	public string apiKey = string.Empty;
	private string	m_error_mes = string.Empty;

	//device token
	private AndroidJavaClass clazz;
	private string registerd;
	private int m_error_code;
	private bool m_is_error;
	private UIConnecting m_ui_connecting;
	/// <summary>
	/// Null until an id has been sent; being null again is also what lets a retry send it a second
	/// time.
	/// </summary>
	private setGcmRegistration m_api_gcm_registration = null;

	void Start () {
		m_ui_connecting = GetComponent("UIConnecting") as UIConnecting;

		m_ui_connecting.Initialize();
		m_ui_connecting.StartDispLoading();

		AndroidJavaClass playerClass	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity		= playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		clazz							= new AndroidJavaClass("jp.galdatix.android.osusume_ninki_kaizoku_10237.MainActivity");
		clazz.SetStatic("sendID", sendID);
		clazz.SetStatic("apiKey", apiKey);
		clazz.CallStatic("gcmRegistrar", activity);
		CustomDebug.Log("GcmInit");
		m_is_error = false;
	}

	void Update () {
		// While the error dialog is up, no request is sent and the failed one is not polled again.
		if (m_is_error) return;
		//レスポンスに一回追加
		if (m_api_gcm_registration == null && registerd != null) {
			//API set_gcm_registration
			m_api_gcm_registration = new setGcmRegistration();
			UserDataManager userData = UserDataManager.GetInstance();
			setGcmRegistration.requestData requestData = new setGcmRegistration.requestData();
			requestData.userId = userData.UserID;
			requestData.registrationId = registerd;
			requestData.isAndroid = '1';
			m_api_gcm_registration.request(requestData);
			// Swaps the loading indicator started in Start for the connecting indicator while the
			// request runs.
			m_ui_connecting.EndDisp();
			m_ui_connecting.StartDispConnecting();
		} else if (m_api_gcm_registration != null && m_api_gcm_registration.isComplete()) {
			if (m_api_gcm_registration.isError()) {
				m_error_code = m_api_gcm_registration.GetErrorCode;
				m_error_mes  = m_api_gcm_registration.GetErrorMessage;
				CustomDebug.Log ("[E] SceneInitialGcmController::Update() : err_code = " + m_error_code + "(" + (eErrorCode)m_error_code + ")");
				m_ui_connecting.EndDisp();
				m_is_error = true;
			} else {
				m_ui_connecting.EndDisp();
				Application.LoadLevel("InitialDownload");
			}
		}
	}
	void OnGUI() {
		if (!m_is_error) return;
		//ウィンドウ系の表示
		if(QuitSaveBehaviour.GetInstance ().DispWindow)
		{
			return;
		}
		//エラー時の表示
		//xmlからメッセージの表示
		if (ErrorDialog.NetworkErrorDisp(m_error_code,m_error_mes)) {
			//再試行
			m_api_gcm_registration = null;
			// With the request cleared, the next Update resends it using the same stored id.
			m_is_error = false;
		} else if (ErrorDialog.NetworkErrorSkip()) {
			//スキップ
			m_is_error = false;
			Application.LoadLevel("InitialDownload");
		}
	}

	public void OnRegistered(string reg) {
		CustomDebug.Log("OnRegistered: " + reg);
		// Once this is non-null, Update can start the server request.
		registerd = reg;
	}
	
	public void OnUnregistered(string unreg) {
	}
	
	public void OnError(string err) {
	}
	
	public void OnMessage(string msg) {
	}
}
