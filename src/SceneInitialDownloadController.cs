using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class SceneInitialDownloadController : MonoBehaviour {
	public GUIStyle m_font_style;

	private string	m_error_mes			= string.Empty;
	private checkVersion m_check_version = new checkVersion();
	private delegate void UpdateMain();
	private string	m_tmpversion = string.Empty;
	public enum eState {
		VERSION_CHECK,
		VERSION_CHECK_WAIT,
		DOWNLOAD,
		NEXT,
		NET_ERROR,
		CSV_DATALOAD,
		NUM,
	}
	private eState m_state;
	private eState m_retry_state;

	private UpdateMain[] m_update_main;

	private int m_error_code;
	private ScreenManager m_screen;
	UIConnecting m_ui_connecting;
	UIQuit		 m_ui_quit;

	void Awake() {
		m_update_main = new UpdateMain[(int)eState.NUM];
		m_update_main[(int)eState.VERSION_CHECK      ] = UpdateVersionCheck;
		m_update_main[(int)eState.VERSION_CHECK_WAIT ] = UpdateVersionCheckWait;
		m_update_main[(int)eState.DOWNLOAD		     ] = UpdateDownload;
		m_update_main[(int)eState.NEXT			     ] = UpdateNext;
		m_update_main[(int)eState.NET_ERROR			 ] = UpdateNetworkError;
		m_update_main[(int)eState.CSV_DATALOAD		 ] = UpdateCSVdata;
	}

	// Use this for initialization
	void Start () {
		m_screen		= GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		m_ui_connecting	= GetComponent("UIConnecting") as UIConnecting;
		m_ui_quit		= GetComponent("UIQuit") as UIQuit;

		m_ui_connecting.Initialize();
		m_ui_quit.Initialize();

		m_is_error = false;

		m_timer = 0.0f;
		SaveDataManager.GetInstance().LoadCommon();
		m_state = eState.VERSION_CHECK;
	}

	// Update is called once per frame
	void Update () {
		if(m_ui_quit.UpdateQuit() == true)
		{
			return;
		}
		
		m_update_main[(int)m_state]();
	}

	void UpdateVersionCheck() {
		checkVersion.requestData info;
		info.userId  = UserDataManager.GetInstance().UserID;
		info.version = UserDataManager.GetInstance().AssetBundleVersion;
		info.stageName = string.Empty;
		#if UNITY_ANDROID
		info.platform  = checkVersion.EPlatform.Android;
		#elif UNITY_IPHONE
                    info.platform  = checkVersion.EPlatform.Ios;
		#endif

		m_check_version.request(info);
		m_ui_connecting.StartDispConnecting();

		m_state = eState.VERSION_CHECK_WAIT;
	}

	void UpdateVersionCheckWait() {
		if (m_check_version.isComplete()) {
			if (!m_check_version.isError()) {
				checkVersion.responseData data = m_check_version.getResponse();
				UnityEngine.Debug.Log("SceneInitialDownloadController------UpdateVersionCheckWait------data.newVersion : " + data.newVersion + "------AssetBundleVersion : " + UserDataManager.GetInstance().AssetBundleVersion);
				if (data.newVersion != UserDataManager.GetInstance().AssetBundleVersion) {
					m_tmpversion = data.newVersion;
					//アセットバンドルがあったら古いのを消しておく
					for (int i = 0; i < data.urlList.Length; i++) {
						int index = data.urlList[i].LastIndexOf('/');
						string local_path = UnityEngine.Application.persistentDataPath + "/" + data.urlList[i].Substring(index + 1);
						if (File.Exists(local_path)) File.Delete(local_path);
					}
					if (m_common_file_list != null)
					{
						List<string> tmpList = new List<string>();
						for (int i = 0; i < data.urlList.Length; i++) {
							foreach (string strUrl in m_common_file_list)
							{
								int index = data.urlList [i].LastIndexOf ('/');
								if(strUrl == data.urlList [i].Substring (index + 1))
								{
									tmpList.Add(data.urlList[i]);
									break;
								}
							}
						}
						m_file_url_list = new string[tmpList.Count];
						int j=0;
						foreach (string strUrl in tmpList)
						{
							m_file_url_list[j] = strUrl;
							j++;
						}
					}else{
						m_file_url_list= data.urlList;
					}

					UnityEngine.Debug.Log ("download asset bumdle. version:" + data.newVersion);
					for (int i = 0; i < m_file_url_list.Length; i++) {
						UnityEngine.Debug.Log (string.Format ("url[{0}]:{1}", i, m_file_url_list [i]));
						int index = m_file_url_list[i].LastIndexOf('/');
						string local_path = m_file_url_list[i].Substring(index + 1);
						UnityEngine.Debug.Log (local_path);
					}
					m_load_no = 0;
					
					m_screen.Fadein();
					
					m_state = eState.DOWNLOAD;
				} else {
					// 最初から
					m_state = eState.CSV_DATALOAD;
				}
			} else {
				m_ui_connecting.EndDisp();
				m_error_code = m_check_version.GetErrorCode;
				m_error_mes  = m_check_version.GetErrorMessage;
				m_retry_state = eState.VERSION_CHECK;
				m_state = eState.NET_ERROR;
			}
		}
	}
	private bool m_is_error;
	private float	m_timer;
	void UpdateDownload() {
		if (m_fade == false) {
			if (download == null) {
				if (m_load_no < m_file_url_list.Length) {
					UnityEngine.Debug.Log ("[I] download asset. url:" + m_file_url_list [m_load_no]);
					m_load_end = false;
					StartCoroutine ("AssetBundleDownload", m_file_url_list[m_load_no]);
				}else{
					m_fade = true;
					m_screen.Fadeout();
				}
			} else if (m_load_end) {
				download = null;
				Resources.UnloadUnusedAssets ();
				m_load_end = false;
				m_load_no++;
			}
		}
		//フェードアウトが終わったら
		if (m_fade == true && m_screen.IsPlaying() == false) {
			UserDataManager.GetInstance().AssetBundleVersion = m_tmpversion;
			SaveDataManager.GetInstance().SaveCommon(true);
			m_state = eState.CSV_DATALOAD;
		}
	}
	void UpdateNext() {
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	void UpdateCSVdata ()
	{
		if (GlobalDefine.GetInstance().AssetTextDownload == null) {

			Resources.UnloadUnusedAssets();

			StartCoroutine ("StartCSVload");

		} else {

			AssetBundle bundle = GlobalDefine.GetInstance ().AssetTextDownload.assetBundle;

			if (bundle != null) {

				Object[] objects = bundle.LoadAll ();
				foreach (Object o in objects) {
					if(o.name.Contains("bgm"))
					{
						GlobalDefine.GetInstance ().SetAudioAsset (o.name, o);
					}
					else
					{
						TextAsset t = o as TextAsset;
						GlobalDefine.GetInstance ().SetTextAsset (o.name, t);
					}
				}

				ItemDataManager.GetInstance().LoadItemData();
				BillingItemDataManager.GetInstance().LoadBillingItemData(true);
				EnemyDataManager.GetInstance().LoadEnemyData();
				ItemSetDataManager.GetInstance().LoadItemSetData();
				PresentTypeDataManager.GetInstance().LoadPresentTypeData();
				NewsUserDataManager.GetInstance().LoadNewsUserData();
				QuestDataManager.GetInstance().LoadQuestData();
				StageBossDataManager.GetInstance().LoadStageBossData();
				StageDataManager.GetInstance().LoadQteTimeTable();
				LoginBonusDataManager.GetInstance ().LoadData ();
				
				m_state = eState.NEXT;
			} else if (GlobalDefine.GetInstance ().AssetTextDownload.isDone) {
				GlobalDefine.GetInstance ().AssetTextDownload = null;
				m_error_code = (int)eErrorCode.ASSET_BUNDLE_DOWNLOAD_ERROR;
				m_error_mes  = "ASSET_BUNDLE_DOWNLOAD_ERROR";
				m_retry_state = eState.CSV_DATALOAD;
				m_state = eState.NET_ERROR;
			}
		}
	}
	void UpdateNetworkError() {
	}

	void OnGUI() {
		//ウィンドウ系の表示
		if(QuitSaveBehaviour.GetInstance ().DispWindow)
		{
			return;
		}
		if (m_state == eState.DOWNLOAD) {
			int num = m_file_url_list.Length;
			int progress;
			if (m_load_no >= num) {
				progress = 100;
			} else {
				progress = (int)(((float)m_load_no / num) * 100);
				if (download != null && !download.Chunked) {
					progress += (int)(100.0f / num * download.ReadStreamProgress);
				}
			}
			GUILayout.Label (progress.ToString() + "%", m_font_style);
			if (m_is_error) {
				//エラー時の表示
				//xmlからメッセージの表示
				if (ErrorDialog.NetworkErrorDisp(m_error_code,m_error_mes)) {
					//再試行
					download = null;
					Resources.UnloadUnusedAssets();
					m_load_end = false;
					m_is_error = false;
				} else if (ErrorDialog.NetworkErrorSkip()) {
					//スキップ
					download = null;
					Resources.UnloadUnusedAssets();
					m_load_end = false;
					m_is_error = false;
					m_load_no++;
				}
			}
		} else if (m_state == eState.NET_ERROR) {
			//エラー時の表示
			//xmlからメッセージの表示
			if (ErrorDialog.NetworkErrorDisp(m_error_code,m_error_mes)) {
				m_state = m_retry_state;
			}
			if (ErrorDialog.NetworkErrorSkip()) {
				//状態を進める
				m_state = eState.NEXT;
			}
		}
	}

	public string[] m_common_file_list;
	private string[] m_file_url_list;
	bool	m_load_end;
	bool	m_fade;
	private HTTP.Request download;
	private int m_load_no;
	IEnumerator AssetBundleDownload(string i_url) {
		download = new HTTP.Request("GET", i_url, false);
		download.Send();

		while (true) {
			yield return null;
			if (download.isDone) break;
		}

		if (download.exception == null) {
			int index = i_url.LastIndexOf('/');
			string local_path = UnityEngine.Application.persistentDataPath + "/" + i_url.Substring(index + 1);
			File.WriteAllBytes(local_path, download.response.Bytes);
			
			//終了
			m_load_end = true;

		} else {
			m_error_code = (int)eErrorCode.ASSET_BUNDLE_DOWNLOAD_ERROR;
			m_error_mes  = "ASSET_BUNDLE_DOWNLOAD_ERROR";
			
			m_is_error = true;
		}
		yield return 1;
	}
	
	IEnumerator StartCSVload()
	{
		string str_url = "file://" + UnityEngine.Application.persistentDataPath + "/00000" + ".dat";
		GlobalDefine.GetInstance().AssetTextDownload = new WWW(str_url);

		yield return GlobalDefine.GetInstance().AssetTextDownload;
	}
}
