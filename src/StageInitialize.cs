/*
 * Prepares the player for a stage and then loads the stage scene, driven by a per-frame state
 * machine. Update calls the handler that m_update_main holds for the current eState, and each
 * handler moves m_state on. The server requests run in this order: story history, guild, helper,
 * then area start or a stage or raid boss start, then equipment and items in use. A version check
 * follows, then the stage asset bundles are downloaded when needed, loaded from local storage, and
 * the scene loads once the story panel has shown long enough. Guests skip the server calls and
 * take their data from GuestUserDataManager. Failed requests park in NETWORK_ERROR, where OnGUI
 * offers retry or skip.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HTTP;

public class StageInitialize : MonoBehaviour
{
	/// <summary>
	/// Each REQUEST_ state sends one API call and moves to its WAIT_ partner, which polls the call
	/// each frame until it completes. The integer value of a state indexes m_update_main, so the
	/// order of members here must match the handler order in Awake.
	/// </summary>
	public enum eState
	{
		REQUEST_GET_STORY,
		WAIT_GET_STORY,

		REQUEST_SET_STORY,
		WAIT_SET_STORY,

		REQUEST_GUILD_MEMBER,
		WAIT_GUILD_MEMBER,

		REQUEST_GET_HELPER,
		WAIT_GET_HELPER,

		REQUEST_AREA_START,
		WAIT_AREA_START,

		REQUEST_START_STAGE_BOSS,
		WAIT_START_STAGE_BOSS,
		
		REQUEST_START_RAID_BOSS,
		WAIT_START_RAID_BOSS,
		
		REQUEST_EQUIP_ITEM,
		WAIT_EQUIP_ITEM,
		
		REQUEST_USING_ITEM,
		WAIT_USING_ITEM,
		
		NEXT,
		DEBUG,
		VERSION_CHECK,
		VERSION_CHECK_WAIT,
		VERSION_CHECK_WRONG,
		DOWNLOAD,
		LOAD,
		LOAD_LEVEL,
		WAIT_STORY,
		NETWORK_ERROR,

		NUM
	}
	
	private delegate void UpdateMain();
	/// <summary>
	/// Seconds the story panel stays up before LOAD_LEVEL is allowed. StartDispTips sets the
	/// counter straight to this value, so tips never hold back the load.
	/// </summary>
	private const float STORY_DISP_TIME = 15.0f;

	private eState m_state;
	/// <summary>
	/// Request state that OnGUI restores when the error dialog's retry is chosen. Each WAIT_
	/// handler sets it just before entering NETWORK_ERROR.
	/// </summary>
	private eState m_retry_state;
	private int m_error_code = 0;
	private string m_error_mes = string.Empty;

	private UpdateMain[] m_update_main;

	/// <summary>
	/// Replaced in Start with ScoreManager.GetStageSceneName(). Besides naming the scene to load,
	/// it is the PlayerPrefs key under which the downloaded bundle version is stored.
	/// </summary>
	private string m_next_scene = "Stage0101";
	private areaStart m_area_start_api;
	private startStageBoss m_start_stage_boss_api;
	private startRaidBoss m_start_raid_boss_api;

	private getGuildMemberData m_get_guild_member_api;
	private getHelper m_get_helper_api;
	private checkVersion m_check_version = new checkVersion();
	
	private getStoryHistoryList m_get_story_api;
	private setStoryHistory m_set_story_api;
	
	private getEquipDurabilityList	m_get_equip_list_api;
	
	private getUsingItemList			m_get_using_list_api;
	
	private TimeManager m_time_manager;
	private ScoreManager m_score_manager;

	private string m_user_id;

	private uint m_guild_id;
	
	private GameDataManager m_gd_mng;
	private UserDataManager m_ud_mng;

	/// <summary>
	/// Grows by Time.deltaTime on each frame the quit check does not pause. StartDispStory resets
	/// it to 0 and StartDispTips sets it to STORY_DISP_TIME.
	/// </summary>
	private float m_story_disp_cnt = 0;

	private ScreenManager m_screen = null;
	private UIConnecting m_ui_connecting;
	private UIQuit m_ui_quit;
	private Story m_story;
	private Tips m_tips;

	public GUIStyle m_font_style;
	
	private UIWrongVersion m_ui_wrong_version;
	
	/// <summary>
	/// Bundle URLs picked in UpdateVersionCheckWait; m_load_no indexes the one currently being
	/// fetched.
	/// </summary>
	private List<string> m_file_url_list;
	
	private int m_load_no;
	
	/// <summary>
	/// Set by AssetBundleDownload once a file is written; UpdateDownLoad consumes it and advances
	/// to the next file.
	/// </summary>
	private bool m_load_end = false;
	
	/// <summary>
	/// Set on a failed file download; OnGUI shows the error dialog while it stays true.
	/// </summary>
	private bool m_is_download_error = false;
	
	/// <summary>
	/// Version returned by checkVersion; written to PlayerPrefs only after a file downloads without
	/// an exception.
	/// </summary>
	private string server_version;
	
	public GameObject downLoadProgress;
	
	public UISlider downLoadSlider;
	
	/// <summary>
	/// Non-null from the moment a file request starts until UpdateDownLoad or the error dialog
	/// clears it. UpdateDownLoad treats null as the signal to start the next file.
	/// </summary>
	private Request download = null;
	
	/// <summary>
	/// Fetches one bundle file relative to the server address and stores its bytes under
	/// persistentDataPath with the same file name. On failure it writes nothing and raises the
	/// download error flag instead.
	/// </summary>
	private IEnumerator AssetBundleDownload(string i_url)
	{
		downLoadProgress.SetActive(true);

		i_url = GlobalDefine.GetInstance().ServerAddress + i_url;
		download = new Request("GET", i_url, false);
		download.Send();

		// Polls once per frame until the request reports done; the exception check then tells
		// success from failure.
		while (true) {
			yield return null;

			if(download.isDone)
			{
				//AssetBundleが正しく落ちてきた場合のみプレスリにバージョンを保存する
				if(download.exception == null)
				{
					// Every successful file writes the same key, so with several files the stored
					// version reflects the last success.
					PlayerPrefs.SetString(m_next_scene,server_version);
					Debug.Log("AssetBundleDownload Location Version Key:" + m_next_scene + "  Location Version:" + server_version);
				}
				break;
			}
		}
		if(download.exception == null)
		{
			string file = i_url;
			// urlの最後の「/」以降を取得
			int index = file.LastIndexOf('/');
			string file_name = file.Substring(index+1);
			var local_path = Application.persistentDataPath + "/" + file_name;
			File.WriteAllBytes(local_path, download.response.Bytes);
			m_load_end = true;
		}
		else
		{
			// This code and message reach ErrorDialog through OnGUI, which reads them while the
			// state is DOWNLOAD.
			m_error_code = 1610678274;
			m_error_mes = "ASSET_BUNDLE_DOWNLOAD_ERROR";
			m_is_download_error = true;
		}
		yield return 1;
	}
	
	private IEnumerator StartDownload()	{
		string url = "file://" + Application.persistentDataPath + "/" + ScoreManager.GetAssetBundleStageSceneName() + ".dat";
		GlobalDefine.GetInstance().AssetDownload = new WWW(url);
		Debug.Log(".dat文件的路径. : " + url);
        yield return GlobalDefine.GetInstance().AssetDownload;
		
        // Reading assetBundle loads the bundle; the next Start releases it through GlobalDefine.
        AssetBundle bundle = GlobalDefine.GetInstance().AssetDownload.assetBundle;
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispLoading();
		}

		// The level loads only after WAIT_STORY confirms the story time has passed.
		m_state = eState.WAIT_STORY;
	}
	
	private AsyncOperation m_load_level_async = null;
	
	/// <summary>
	/// Assigns m_load_level_async before its first yield, so UpdateLoadLevel sees it as non-null
	/// from the next frame and never starts a second scene load.
	/// </summary>
	private IEnumerator LoadLevelAsync() {
		
        Debug.Log("[I] StageInitialize : LoadLevelAsync() : Load start.");
		
		// 非同期でレベルをロードする
		m_load_level_async = Application.LoadLevelAsync( m_next_scene ); 
		
		// ロードが終わるまで待機する
		while( !m_load_level_async.isDone ) {
			yield return null;
		}
		
        Debug.Log("[I] StageInitialize : LoadLevelAsync() : Load complete.");
	}

	/// <summary>
	/// Awakeイベント
	/// </summary>
	private void Awake()
	{
		// C# requires an initializer to have exactly as many entries as the constant size NUM.
		// Each delegate must sit at the position of its eState member, because Update indexes this
		// array by (int)m_state.
		m_update_main = new UpdateMain[(int)eState.NUM]
		{
			UpdateRequestGetStory,
			UpdateWaitGetStory,

			UpdateRequestSetStory,
			UpdateWaitSetStory,

			UpdateRequestGuildMember,
			UpdateWaitGuildMember,

			UpdateRequestGetHelper,
			UpdateWaitGetHelper,

			UpdateRequestAreaStart,
			UpdateWaitAreaStart,

			UpdateRequestStartStageBoss,
			UpdateWaitStartStageBoss,
		
			UpdateRequestStartRaidBoss,
			UpdateWaitStartRaidBoss,
		
			UpdateRequestEquipItem,
			UpdateWaitEquipItem,
		
			UpdateRequestUsingItem,
			UpdateWaitUsingItem,

			UpdateNext,
			UpdateDebug,
			UpdateVersionCheck,
			UpdateVersionCheckWait,
			UpdateVersionCheckWrong,
			UpdateDownLoad,
			UpdateLoad,
			UpdateLoadLevel,
			UpdateWaitStory,
			UpdateNetworkError,
		};
	}

	/// <summary>
	/// Startイベント
	/// </summary>
	void Start()
	{
		// Frees the bundle kept from an earlier stage load. Unload(true) also destroys objects
		// that were loaded from it, and UnloadUnusedAssets then reclaims what is left.
		if(GlobalDefine.GetInstance().AssetDownload != null) {
			if(GlobalDefine.GetInstance().AssetDownload.assetBundle != null) {
				GlobalDefine.GetInstance().AssetDownload.assetBundle.Unload(true);
			}
			GlobalDefine.GetInstance().AssetDownload = null;
			Resources.UnloadUnusedAssets();
		}

		m_time_manager = TimeManager.GetInstance();
		if (m_time_manager == null) 
		{
			// Falls back to the component on the MainSystem object when the singleton is not set.
			m_time_manager = GameObject.Find("MainSystem").GetComponent<TimeManager>();
		}

		m_score_manager = ScoreManager.GetInstance();

		m_screen = GameObject.Find( "Screen" ).GetComponent( "ScreenManager" ) as ScreenManager;

		m_ud_mng = UserDataManager.GetInstance();
		m_user_id = m_ud_mng.UserID;
		m_gd_mng = GameDataManager.GetInstance();

		if (downLoadProgress != null)
		{
			downLoadProgress.SetActive(false);
		}
		else
		{
			// Falls back to a scene lookup when the inspector field is empty, then hides the bar
			// until a download starts.
			downLoadProgress = GameObject.Find("2D/DownloadProgress");
			if (downLoadProgress != null)
			{
				downLoadProgress.SetActive(false);
			}
		}

		m_ui_connecting = GetComponent<UIConnecting>();
		if (m_ui_connecting != null)
		{
			m_ui_connecting.Initialize();
		}

		m_ui_quit = GetComponent<UIQuit>();
		if (m_ui_quit != null)
		{
			m_ui_quit.Initialize();
		}

		m_story = GetComponent<Story>();
		if (m_story != null)
		{
			m_story.Initialize();
		}

		m_tips = GetComponent<Tips>();
		if (m_tips != null)
		{
			m_tips.Initialize();
		}

		m_ui_wrong_version = GetComponent<UIWrongVersion>();
		if (m_ui_wrong_version != null)
		{
			m_ui_wrong_version.Initialize();
		}

		m_next_scene = ScoreManager.GetStageSceneName();

		Debug.Log("StageInitialize : Start");
		// The state machine always begins at the story step; Update dispatches from the next frame
		// on.
		m_state = eState.REQUEST_GET_STORY;

		// Game time is kept from counting while the stage is being prepared.
		m_time_manager.SetCountGameTime( false );
	}

	/// <summary>
	/// Updateイベント
	/// </summary>
	void Update()
	{
		// While the quit handling reports true, the whole state machine and the story timer stay
		// paused for that frame.
		if (m_ui_quit.UpdateQuit())
		{
			return;
		}

		m_story_disp_cnt += Time.deltaTime;
		m_update_main[(int)m_state]();
	}
	
	/// <summary>
	/// In the Equip or Intro tutorial states this shows tips and skips both story steps. Otherwise
	/// members request their story history, while guests send nothing and the wait step reads guest
	/// data.
	/// </summary>
	private void UpdateRequestGetStory()
	{
		if (m_score_manager.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Equip) ||
		    m_score_manager.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Intro))
		{
			StartDispTips();
			m_screen.Fadein();
			m_state = eState.REQUEST_GUILD_MEMBER;
			return;
		}

		if (m_gd_mng.MembershipFlag)
		{
			m_get_story_api = new getStoryHistoryList();
			
			getStoryHistoryList.requestData param;
			param.userId = m_user_id;
			
			m_get_story_api.request( param );
			
			if (m_ui_connecting != null)
			{
				m_ui_connecting.StartDispConnecting();
			}
		}

		m_state = eState.WAIT_GET_STORY;
	}
	
	/// <summary>
	/// History read by UpdateRequestSetStory to decide whether the current stage's story has
	/// already been seen.
	/// </summary>
	private getStoryHistoryList.responseData m_story_res;
	
	/// <summary>
	/// is_next stays false while a member's request is pending, so the handler returns without
	/// changing state and polls again next frame.
	/// </summary>
	private void UpdateWaitGetStory()
	{
		bool is_next = false;
		
		if (m_gd_mng.MembershipFlag)
		{
			if (m_get_story_api.isComplete())
			{
				if (m_ui_connecting != null)
				{
					m_ui_connecting.EndDisp();
				}

				if (!m_get_story_api.isError())
				{
					is_next = true;
				}
				else
				{
					m_error_code = m_get_story_api.GetErrorCode;
					m_error_mes = m_get_story_api.GetErrorMessage;

					m_retry_state = eState.REQUEST_GET_STORY;
					m_state = eState.NETWORK_ERROR;	
					is_next = false;
				}
			}
		}
		else
		{
			is_next = true;
		}

		if (is_next)
		{
			getStoryHistoryList.responseData res;
			
			if (m_gd_mng.MembershipFlag)
			{
				res = m_get_story_api.getResponse();
			}
			else
			{
				res = GuestUserDataManager.GetInstance().StoryRespons;
			}

			m_story_res = res;
			
			m_state = eState.REQUEST_SET_STORY;
		}
	}
	
	/// <summary>
	/// Shows the stage story only the first time, and only for stages below 4. Before the story is
	/// shown, the stage is recorded in the member or guest history.
	/// </summary>
	private void UpdateRequestSetStory()
	{
		int stage_num = m_score_manager.StageNum;
		if (stage_num >= 4)
		{
			StartDispTips();
			m_screen.Fadein();
			m_state = eState.REQUEST_GUILD_MEMBER;
			return;
		}
		
		// Example: stage 2 formats as "STR00002", which is compared against each entry of the
		// history list.
		string story_id = string.Format( "STR{0:D5}", stage_num );
		
		// A match means the story was already seen, so tips are shown and the flow moves to the
		// guild step without recording anything.
		for (int i = 0; i < m_story_res.listCount; ++i)
		{
			if (m_story_res.storyId[i] == story_id)
			{
				StartDispTips();
				m_screen.Fadein();
				
				m_state = eState.REQUEST_GUILD_MEMBER;
				return;
			}
		}
		
		setStoryHistory.requestData param;
		param.userId = m_user_id;
		param.storyId = story_id;
		
		if (m_gd_mng.MembershipFlag)
		{
			m_set_story_api = new setStoryHistory();
			m_set_story_api.request( param );
			
			if (m_ui_connecting != null)
			{
				m_ui_connecting.StartDispConnecting();
			}
		}
		else
		{
			// Guests record the story locally, so the wait step passes on the next frame.
			GuestUserDataManager.GetInstance().SetStoryHistory( param );
		}

		m_state = eState.WAIT_SET_STORY;
	}
	
	private void UpdateWaitSetStory()
	{
		bool is_next = false;
		
		if (m_gd_mng.MembershipFlag)
		{
			if (m_set_story_api.isComplete())
			{
				if (m_ui_connecting != null)
				{
					m_ui_connecting.EndDisp();
				}
				
				if (!m_set_story_api.isError())
				{
					is_next = true;
				}
				else
				{
					m_error_code = m_set_story_api.GetErrorCode;
					m_error_mes = m_set_story_api.GetErrorMessage;
					
					m_retry_state = eState.REQUEST_SET_STORY;
					m_state = eState.NETWORK_ERROR;	
					is_next = false;
				}
			}
		}
		else
		{
			is_next = true;
		}

		if (is_next)
		{
			m_state = eState.REQUEST_GUILD_MEMBER;
			
			// The story is shown only after the history write succeeds; a failure retries the
			// write first.
			StartDispStory();
			
			m_screen.Fadein();
		}
	}

	/// <summary>
	/// Members ask for their own guild data by passing their user ID as both requester and target.
	/// </summary>
	private void UpdateRequestGuildMember()
	{
		if(m_gd_mng.MembershipFlag)
		{
			m_get_guild_member_api = new getGuildMemberData();
			
			getGuildMemberData.requestData param;
			param.userId = m_user_id;
			param.targetUserId = m_user_id;
			
			m_get_guild_member_api.request( param );
			
			if (m_ui_connecting != null)
			{
				m_ui_connecting.StartDispConnecting();
			}
		}
				
		m_state = eState.WAIT_GUILD_MEMBER;
	}

	private void UpdateWaitGuildMember()
	{
		// Guests have no guild request in flight, so they go straight to the helper step.
		if (!m_gd_mng.MembershipFlag)
		{
			m_state = eState.REQUEST_GET_HELPER;
			return;
		}

		if (m_get_guild_member_api.isComplete())
		{
			if (m_ui_connecting != null)
			{
				m_ui_connecting.EndDisp();
			}
			
			if (!m_get_guild_member_api.isError())
			{
				getGuildMemberData.responseData res = m_get_guild_member_api.getResponse();
				
				// Kept in a field for the area start and stage boss requests, and copied to
				// UserDataManager for other code.
				m_guild_id = res.guildId;
				m_ud_mng.GuildID = res.guildId;
				
				m_state = eState.REQUEST_GET_HELPER;
				
				Debug.Log( "StageInitialize : GuildMember" );
			}
			else
			{
				m_error_code = m_get_guild_member_api.GetErrorCode;
				m_error_mes = m_get_guild_member_api.GetErrorMessage;

				m_retry_state = eState.REQUEST_GUILD_MEMBER;
				m_state = eState.NETWORK_ERROR;	

				Debug.Log( "fail guild member" );
			}
		}
	}

	private void UpdateRequestGetHelper()
	{
		if (m_gd_mng.MembershipFlag)
		{
			m_get_helper_api = new getHelper();
			
			m_get_helper_api.request( m_user_id );
			
			if (m_ui_connecting != null)
			{
				m_ui_connecting.StartDispConnecting();
			}
		}
				
		m_state = eState.WAIT_GET_HELPER;
	}

	/// <summary>
	/// Finds the helper and then chooses the battle type. Guests clear the helper and only check
	/// for area 4, while members also check NextRaidBoss first.
	/// </summary>
	private void UpdateWaitGetHelper()
	{
		if (!m_gd_mng.MembershipFlag)
		{
			m_gd_mng.HelperID = string.Empty;
			m_gd_mng.HelperName = string.Empty;

			if( m_score_manager.AreaNum == 4 )
			{
				m_state = eState.REQUEST_START_STAGE_BOSS;
			}
			else
			{
				m_state = eState.REQUEST_AREA_START;
			}
			return;
		}

		if (m_get_helper_api.isComplete())
		{
			if (m_ui_connecting != null)
			{
				m_ui_connecting.EndDisp();
			}

			//助っ人登録をしていないとERR_HELPER_GET_HELPER_NO_GUILDエラーが発生するので強制的に次へ
			
			bool is_next = false;
			if (!m_get_helper_api.isError())
			{
				helperData res = m_get_helper_api.getResponse();
				
				m_gd_mng.HelperID = res.TargetUserId;
				m_gd_mng.HelperName = res.TargetUserName;
				Debug.Log( "[I] HelperID:" + m_gd_mng.HelperID );
				Debug.Log( "[I] HelperName:" + m_gd_mng.HelperName );
				is_next = true;
			}
			else
			{
				// The no-guild error is expected for users without a registered helper, so it
				// counts as success with an empty helper. Any other error goes to NETWORK_ERROR.
				eErrorCode error_code = (eErrorCode)m_get_helper_api.GetErrorCode;
				if ( error_code == eErrorCode.ERR_HELPER_GET_HELPER_NO_GUILD )
				{
					m_gd_mng.HelperID = string.Empty;
					m_gd_mng.HelperName = string.Empty;
					is_next = true;
				}
				else
				{
					Debug.Log( "fail GetHelper" );
					is_next = false;
				}
			}

			if (is_next)
			{
				//ボス戦だったら
				if(m_score_manager.NextRaidBoss)
				{
					m_state = eState.REQUEST_START_RAID_BOSS;
				}
				//ボス戦だったら
				else if( m_score_manager.AreaNum == 4 )
				{
					m_state = eState.REQUEST_START_STAGE_BOSS;
				}
				//それ以外なら
				else
				{
					m_state = eState.REQUEST_AREA_START;
				}
				Debug.Log( "StageInitialize : GetHelper" );
			}
			else
			{
				m_error_code = m_get_helper_api.GetErrorCode;
				m_error_mes = m_get_helper_api.GetErrorMessage;

				m_retry_state = eState.REQUEST_GET_HELPER;
				m_state = eState.NETWORK_ERROR;
			}
		}
	}

	/// <summary>
	/// Members send stage, area, level and guild ID to the server; guests skip straight to the wait
	/// step.
	/// </summary>
	private void UpdateRequestAreaStart()
	{
		if (!m_gd_mng.MembershipFlag)
		{
			m_state = eState.WAIT_AREA_START;
			return;
		}
		
		m_area_start_api = new areaStart();
		
		areaStart.requestData param;
		param.userId	= m_user_id;
		param.guildId	= m_guild_id;
		param.stageId	= (uint)m_score_manager.StageNum;
		param.areaId	= (uint)m_score_manager.AreaNum;
		param.level		= (uint)m_score_manager.StageLevel;
		
		m_area_start_api.request( param );
		
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}
		
		m_state = eState.WAIT_AREA_START;
	}

	private void UpdateWaitAreaStart()
	{
		bool is_next = false;
		
		//ゲストユーザーの場合は何もしない
		if (m_gd_mng.MembershipFlag)
		{
			if (m_area_start_api.isComplete())
			{
				if (m_ui_connecting != null)
				{
					m_ui_connecting.EndDisp();
				}
				
				if (!m_area_start_api.isError())
				{
					is_next = true;
				}
				else
				{
					m_error_code = m_area_start_api.GetErrorCode;
					m_error_mes = m_area_start_api.GetErrorMessage;
					
					m_retry_state = eState.REQUEST_AREA_START;
					m_state = eState.NETWORK_ERROR;
					Debug.Log( "fail area start" );
				}
			}
		}
		else
		{
			is_next = true;
		}
		
		if (is_next)
		{
			areaStart.responseData res;
			
			if (m_gd_mng.MembershipFlag)
			{
				res =  m_area_start_api.getResponse();
			}
			else
			{
				// Guests get the same response shape from local data, so the copy below serves
				// both paths.
				res = GuestUserDataManager.GetInstance().UpdateAreaStart();
			}
			
			m_time_manager.SetTime((float)res.restTime);
			m_gd_mng.BombCharge = res.bombCharge;
			// The bomb use count restarts at 0 for a plain area, while both boss paths take it
			// from their responses.
			m_gd_mng.BombUseCount = 0;
			m_score_manager.FeverFlag = res.isFever;
			m_gd_mng.TreasureGoldNum	= res.treasureGold;
			m_gd_mng.TreasureSilverNum	= res.treasureSilver;
			m_gd_mng.TreasureBronzeNum	= res.treasureCopper;
			m_gd_mng.KeyGoldNum			= res.keyGold;
			m_gd_mng.KeySilverNum		= res.keySilver;
			m_gd_mng.KeyBronzeNum		= res.keyCopper;
			m_gd_mng.MapFlag = res.treasureMap;
			
			m_state = eState.REQUEST_EQUIP_ITEM;
			
			Debug.Log( "StageInitialize : AreaStart" );
		}
	}

	/// <summary>
	/// Builds the boss ID from stage and level, keeps it in ScoreManager, and requests the boss
	/// start for members.
	/// </summary>
	private void UpdateRequestStartStageBoss()
	{
		if (!m_gd_mng.MembershipFlag)
		{
			m_state = eState.WAIT_START_STAGE_BOSS;
			return;
		}

		//IDの生成
		m_score_manager.BattleStageBossID = StageBossDataManager.GetStageBossID(
			m_score_manager.StageNum,
			m_score_manager.StageLevel );
		
		m_start_stage_boss_api = new startStageBoss();
		
		startStageBoss.requestData param;
		param = new startStageBoss.requestData();
		
		param.userId	= m_user_id;
		param.guildId	= m_guild_id;
		param.bossId	= m_score_manager.BattleStageBossID;
		param.stageId	= (uint)m_score_manager.StageNum;
		param.areaId	= (uint)m_score_manager.AreaNum;
		param.level		= (uint)m_score_manager.StageLevel;
		
		m_start_stage_boss_api.request( param );
		
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}
		
		m_state = eState.WAIT_START_STAGE_BOSS;
	}

	private void UpdateWaitStartStageBoss()
	{
		bool is_next = false;
		
		//ゲストユーザーの場合は何もしない
		if (m_gd_mng.MembershipFlag)
		{
			if( !m_start_stage_boss_api.isComplete())
			{
				return;
			}
			
			if (m_ui_connecting != null)
			{
				m_ui_connecting.EndDisp();
			}

			if (m_start_stage_boss_api.isError())
			{
				m_error_code = m_start_stage_boss_api.GetErrorCode;
				m_error_mes = m_start_stage_boss_api.GetErrorMessage;

				m_retry_state = eState.REQUEST_START_STAGE_BOSS;
				m_state = eState.NETWORK_ERROR;	
			}
			else
			{
				is_next = true;
			}
		}
		else
		{
			is_next = true;
		}

		if (is_next)
		{
			startStageBoss.responseData res;
			
			if (m_gd_mng.MembershipFlag)
			{
				res =  m_start_stage_boss_api.getResponse();
			}
			else
			{
				// Guests save their local data right after the boss start so the change is
				// persisted.
				res = GuestUserDataManager.GetInstance().UpdateBossStart();
				GuestUserDataManager.GetInstance().Save(true);
			}
			
			m_time_manager.SetTime( (float)res.restTime );
			m_gd_mng.BombCharge = res.bombCharge;
			m_gd_mng.BombUseCount = res.bombCount;
			// The current and starting HP both take the server's remaining HP, so a later battle
			// can be compared against this starting value.
			m_score_manager.SetBossHp( m_score_manager.StageNum, (int)res.restBossHP );
			//一つ前のバトルの時と比較をするためにバトルの最初のHPも保持しておく
			m_score_manager.SetBossFistHp( m_score_manager.StageNum, (int)res.restBossHP );
			
			//MaxHPのセット
			StageBossDataManager boss_data_mng = StageBossDataManager.GetInstance();
			// Max HP comes from the local boss table for this stage and level, not from the
			// server.
			boss_data_mng.LoadStageBossData();
			StageBossDataBase boss_base_data = boss_data_mng.GetStageBossListEntity(
				m_score_manager.StageNum,
				m_score_manager.StageLevel );
			m_score_manager.SetBossMaxHp( m_score_manager.StageNum, (int)boss_base_data.m_max_hp );
			
			m_state = eState.REQUEST_EQUIP_ITEM;
			
			Debug.Log( "StageInitialize : StartStageBoss" );
		}

	}
	
	/// <summary>
	/// Has no guest branch; the only transition into this state comes from the member path of
	/// UpdateWaitGetHelper.
	/// </summary>
	private void UpdateRequestStartRaidBoss()
	{
		//IDの取得
		uint boss_id = m_score_manager.BattleStageRaidBossID;
		
		m_start_raid_boss_api = new startRaidBoss();
		
		startRaidBoss.requestData param;
		param = new startRaidBoss.requestData();
		
		param.userId	= m_user_id;
		param.uniqueId	= boss_id;
		
		m_start_raid_boss_api.request( param );
		
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}
		
		m_state = eState.WAIT_START_RAID_BOSS;
	}

	private void UpdateWaitStartRaidBoss()
	{
		if( !m_start_raid_boss_api.isComplete())
		{
			return;
		}
		
		if (m_ui_connecting != null)
		{
			m_ui_connecting.EndDisp();
		}

		if (m_start_raid_boss_api.isError())
		{
			m_error_code = m_start_raid_boss_api.GetErrorCode;
			m_error_mes = m_start_raid_boss_api.GetErrorMessage;

			m_retry_state = eState.REQUEST_START_RAID_BOSS;
			m_state = eState.NETWORK_ERROR;
		}
		else
		{
			startRaidBoss.responseData res = m_start_raid_boss_api.getResponse();
			
			m_time_manager.SetTime( (float)res.restTime );
			m_gd_mng.BombCharge = res.bombCharge;
			m_gd_mng.BombUseCount = res.bombCount;
			m_score_manager.SetBossHp( m_score_manager.StageNum, (int)res.restHP );
			//一つ前のバトルの時と比較をするためにバトルの最初のHPも保持しておく
			m_score_manager.SetBossFistHp( m_score_manager.StageNum, (int)res.restHP );
			
			m_state = eState.REQUEST_EQUIP_ITEM;
			
			Debug.Log( "StageInitialize : StartRaidBoss" );
		}
	}

	/// <summary>
	/// Members fetch equipment durability; guests skip to the wait step, which copies equip data
	/// from guest storage.
	/// </summary>
	private void UpdateRequestEquipItem()
	{
		//ゲストユーザーは耐久値はセットしない
		if (!m_gd_mng.MembershipFlag)
		{
			m_state = eState.WAIT_EQUIP_ITEM;
			return;
		}
		
		m_get_equip_list_api = new getEquipDurabilityList();
		m_get_equip_list_api.request( m_user_id );
		
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}
		
		m_state = eState.WAIT_EQUIP_ITEM;
	}

	private void UpdateWaitEquipItem()
	{
		bool is_next = false;
		
		//ゲストユーザーの場合は何もしない
		if (m_gd_mng.MembershipFlag)
		{
			if (m_get_equip_list_api.isComplete())
			{
				if (m_ui_connecting != null)
				{
					m_ui_connecting.EndDisp();
				}
				
				if (!m_get_equip_list_api.isError())
				{
					is_next = true;
				}
				else
				{
					m_error_code = m_get_equip_list_api.GetErrorCode;
					m_error_mes = m_get_equip_list_api.GetErrorMessage;
					
					m_retry_state = eState.REQUEST_EQUIP_ITEM;
					m_state = eState.NETWORK_ERROR;
				}
			}
		}
		else
		{
			is_next = true;
		}
		
		if (is_next)
		{
			if (m_gd_mng.MembershipFlag)
			{
				m_gd_mng.EquipData = m_get_equip_list_api.getResponse();
			}
			else
			{
				m_gd_mng.EquipData = GuestUserDataManager.GetInstance().Data.equip_data;
			}
			
			Debug.Log( "StageInitialize : EquipItem" );
			m_state = eState.REQUEST_USING_ITEM;
		}
	}
	
	/// <summary>
	/// Members fetch the items currently in use; guests have none, so the wait step only moves on.
	/// </summary>
	private void UpdateRequestUsingItem()
	{
		//ゲストユーザーは使用している残りアイテムは存在しない
		if (!m_gd_mng.MembershipFlag)
		{
			m_state = eState.WAIT_USING_ITEM;
			return;
		}
		
		m_get_using_list_api = new getUsingItemList();
		m_get_using_list_api.request( m_user_id );
		
		if (m_ui_connecting != null)
		{
			m_ui_connecting.StartDispConnecting();
		}
		
		m_state = eState.WAIT_USING_ITEM;
	}
	
	private void UpdateWaitUsingItem()
	{
		bool is_next = false;
		
		//ゲストユーザーの場合は何もしない
		if (m_gd_mng.MembershipFlag)
		{
			if (m_get_using_list_api.isComplete())
			{
				if (m_ui_connecting != null)
				{
					m_ui_connecting.EndDisp();
				}
				
				if (!m_get_using_list_api.isError())
				{
					is_next = true;
				}
				else
				{
					m_error_code = m_get_using_list_api.GetErrorCode;
					m_error_mes = m_get_using_list_api.GetErrorMessage;
					
					m_retry_state = eState.REQUEST_USING_ITEM;
					m_state = eState.NETWORK_ERROR;
				}
			}
		}
		else
		{
			is_next = true;
		}
		
		if (is_next)
		{
			if (m_gd_mng.MembershipFlag)
			{
				List<usingItemData> data_list = m_get_using_list_api.getResponse();
				
				int elem_num = data_list.Count;
				
				ArtifactManager artifact_mng = ArtifactManager.GetInstance();
				
				//エフェクト情報作成
				ArtifactManager.artifactEffect eff = new ArtifactManager.artifactEffect(); 
				// Each listed item whose ID matches one of the six known IDs turns on its artifact
				// with a fixed rate and the item's remaining seconds. IDs that match none of them
				// are ignored.
				for ( int i = 0 ; i < elem_num ; i++ )
				{
					//ExpIncの遺物
					if (data_list[i].ItemId == "TRS00000")
					{
						eff.rate = 1.5f;
						
						eff.valid = true;
						eff.time = data_list[i].RestUsingSeconds;
						artifact_mng.SetArtifactEffect(ArtifactManager.eArtifact.SKULL, eff);
					}
					//バブルの遺物
					else if (data_list[i].ItemId == "TRS00001")
					{
						eff.rate = 0.9f;
						
						eff.valid = true;
						eff.time = data_list[i].RestUsingSeconds;
						artifact_mng.SetArtifactEffect(ArtifactManager.eArtifact.CHALICE, eff);
					}
					//地図の遺物
					else if (data_list[i].ItemId == "TRS00002")
					{
						eff.rate = 1.0f;
						
						eff.valid = true;
						eff.time = data_list[i].RestUsingSeconds;
						artifact_mng.SetArtifactEffect(ArtifactManager.eArtifact.COMPASS, eff);
					}
					//Bonusの遺物
					else if (data_list[i].ItemId == "TRS00003")
					{
						eff.rate = 1.2f;
						
						eff.valid = true;
						eff.time = data_list[i].RestUsingSeconds;
						artifact_mng.SetArtifactEffect(ArtifactManager.eArtifact.CROWN, eff);
					}
					//増えるブロックの遺物
					else if (data_list[i].ItemId == "TRS00004")
					{
						eff.rate = 1.2f;
						
						eff.valid = true;
						eff.time = data_list[i].RestUsingSeconds;
						artifact_mng.SetArtifactEffect(ArtifactManager.eArtifact.AUBE, eff);
					}
					//岩コラボの遺物
					else if (data_list[i].ItemId == "TRS00005")
					{
						eff.rate = 1.2f;
						
						eff.valid = true;
						eff.time = data_list[i].RestUsingSeconds;
						artifact_mng.SetArtifactEffect(ArtifactManager.eArtifact.CORAL, eff);
					}
				}
			}
			
			Debug.Log( "StageInitialize : UsingItem" );
			m_state = eState.NEXT;
		}
	}

	/// <summary>
	/// Reached after the item step, and also from the error dialog's skip. In the Equip tutorial it
	/// fills in a fixed helper ID and name before the version check.
	/// </summary>
	private void UpdateNext()
	{
		if (m_score_manager.CheckTutorialStateAdvance(ScoreManager.eTutorialStateAdvance.Equip))
		{
			GameDataManager.GetInstance().HelperID = "蜡笔女侠盗";
			GameDataManager.GetInstance().HelperName = "蜡笔女侠盗";
		}
		
		m_state = eState.VERSION_CHECK;
	}

	private void UpdateDebug()
	{
	}

	/// <summary>
	/// Nothing runs here; OnGUI draws the error dialog and changes the state.
	/// </summary>
	private void UpdateNetworkError()
	{
		
	}
	
	/// <summary>
	/// Sends the locally stored version for this scene so the server can answer with the current
	/// version and bundle URLs. The platform is fixed to Android.
	/// </summary>
	private void UpdateVersionCheck()
	{
		checkVersion.requestData param;
		param.userId = UserDataManager.GetInstance().UserID;
		//ゲームバージョンはstageの名前とPlayerPrefsに保存してあるstageの名前でかくにんする
		string web_player_version = PlayerPrefs.GetString(m_next_scene);
		Debug.Log("Location Version Key:" + m_next_scene + "  Location Version:" + web_player_version);
		param.version = web_player_version;
		param.stageName = m_next_scene;
		param.platform = checkVersion.EPlatform.Android;
		m_check_version.request(param);
		
		//UIConnecting接続中表示開始
		m_ui_connecting.StartDispConnecting();
		
		m_state = eState.VERSION_CHECK_WAIT;
	}

	/// <summary>
	/// Compares the server version with the stored one and checks whether the local .dat file
	/// exists. If they match and the file is present it goes to LOAD; otherwise it builds the
	/// download list.
	/// </summary>
	private void UpdateVersionCheckWait()
	{
		if (m_check_version.isComplete()) 
		{
			if ( m_check_version.isError() == false ) 
			{
				checkVersion.responseData response = m_check_version.getResponse();
				server_version = response.newVersion;

				//一度ダウンロードしたassetバンドルをローカルに保存してあったらチェックし上書きしていいのかどうか確認する
				string web_player_version = PlayerPrefs.GetString(m_next_scene);
				Debug.Log("Location Version Key:" + m_next_scene + "  Location Version:" + web_player_version);
				bool is_exists_local_assertbundle = false;
				string local_path = Application.persistentDataPath + "/" + ScoreManager.GetAssetBundleStageSceneName() + ".dat";
				is_exists_local_assertbundle = File.Exists(local_path);

				//すでにダウンロードして保存してあるバージョンと今チェックしたバージョンが一緒だった場合
				if(server_version == web_player_version && is_exists_local_assertbundle)
				{
					m_state = eState.LOAD;
					m_ui_connecting.EndDisp();
					return;
				}
				
				// Reached only when the early return above did not happen, so this condition holds
				// whenever it is tested.
				if(server_version != web_player_version || ! is_exists_local_assertbundle)
				{
					m_file_url_list = new List<string>();

					if( response.urlCount > 0 )
					{
						// Matching uses the bundle name without its last two characters. Example:
						// with a name "S0102" the prefix is "S01", so a URL ending in "/S0103.dat"
						// is selected and one ending in "/T0103.dat" is not.
						string file_name = ScoreManager.GetAssetBundleStageSceneName();
						int file_name_length = file_name.Length - 2;
						file_name = file_name.Substring(0, file_name_length);

						foreach(string url in response.urlList)
						{
							int index = url.LastIndexOf('/');
							// A URL whose tail after the last '/' is shorter than the prefix makes
							// Substring throw ArgumentOutOfRangeException.
							string target_file_name = url.Substring(index + 1,file_name_length);
							if(file_name == target_file_name)
							{
								m_file_url_list.Add( url );
							}
						}

						Debug.Log("download asset bumdle. version:" + response.newVersion);
						
						// urlリストの中身を表示
						for( int i = 0; i < m_file_url_list.Count; i++ )
						{
							Debug.Log("url[" + i + "]:" + m_file_url_list[i]);

							// urlの最後の「/」以降を取得
							int index = m_file_url_list[i].LastIndexOf('/');
							string file_name2 = m_file_url_list[i].Substring(index + 1);
							
							Debug.Log( file_name2 );
						}
					}
					
					// With no URL the download step has nothing to fetch and goes on to loading.
					m_load_no = 0;
					m_load_end = false;
					
					m_state = eState.DOWNLOAD;
				}
			}
			else //エラー発生の場合
			{
				m_ui_connecting.EndDisp();
				m_error_code = m_check_version.GetErrorCode;
				m_error_mes = m_check_version.GetErrorMessage;

				m_retry_state = eState.VERSION_CHECK;
				m_state = eState.NETWORK_ERROR;	
			}
		}
	}
	
	private void UpdateVersionCheckWrong()
	{
		//バージョン誤差処理中
	}
	
	/// <summary>
	/// Downloads the list one file at a time. A null download starts the file at m_load_no, or goes
	/// to LOAD once the index passes the end. A finished file is cleared and the index advanced;
	/// after a failure download stays set and m_load_end false, so this handler waits for the OnGUI
	/// dialog.
	/// </summary>
	private void UpdateDownLoad()
	{
		if(download == null)
		{
			// The loop body always reaches break, so it runs once per frame.
			while(true)
			{
				if(m_load_no < m_file_url_list.Count)
				{
					Debug.Log("[I] download asset. url:" + m_file_url_list[m_load_no]);
					m_load_end = false;
					// AssetBundleDownload assigns download before its first yield, so the next
					// frame takes the else branch instead of starting the same file again.
					StartCoroutine("AssetBundleDownload", m_file_url_list[m_load_no]);
				}
				else
				{
					m_state = eState.LOAD;
					m_ui_connecting.EndDisp();
				}
				break;
			}
		}
		else
		{
			if(m_load_end)
			{
				download = null;
				Resources.UnloadUnusedAssets();
				m_load_end = false;
				m_load_no++;
			}
		}
	}
	
	/// <summary>
	/// Starts StartDownload only while no WWW is stored in GlobalDefine. The coroutine itself moves
	/// the state on to WAIT_STORY.
	/// </summary>
	private void UpdateLoad()
	{
		if(GlobalDefine.GetInstance().AssetDownload == null)
		{
			//初回のwww読み込みの時はUIConnecting接続中表示開始
			if( m_ui_connecting != null )
			{
				m_ui_connecting.StartDispConnecting();
			}
			
			//Managerが破棄されているかもしれないのでAssertBundlの読み込み前にメモリを開放しておく
			Resources.UnloadUnusedAssets();
			StartCoroutine("StartDownload");
		}
	}
	
	/// <summary>
	/// Shows the loading display unless it is already up, then starts the async scene load once.
	/// </summary>
	private void UpdateLoadLevel()
	{
		if(m_load_level_async == null)
		{
			//非同期のロードが始まる前に接続中表示を表示
			if( m_ui_connecting != null && ! m_ui_connecting.IsDispLoading() )
			{
				m_ui_connecting.StartDispLoading();
			}
			
			StartCoroutine("LoadLevelAsync");
		}
	}

	/// <summary>
	/// Example: a story shown when the counter is reset to 0 allows LOAD_LEVEL after 15 seconds of
	/// unpaused frames. After tips the counter is already 15, so the load starts on the first
	/// frame.
	/// </summary>
	private void UpdateWaitStory()
	{
		if (m_story_disp_cnt >= STORY_DISP_TIME)
		{
			m_state = eState.LOAD_LEVEL;
		}
	}

	/// <summary>
	/// ストーリー開始
	/// </summary>
	private void StartDispStory()
	{
		if (m_score_manager.StageNum < 4)
		{
			// StageNum is cast directly to Story.eType, so stages 0 to 3 must have matching story
			// types.
			m_story.SetVisible( (Story.eType)m_score_manager.StageNum , true);
			m_story_disp_cnt = 0;
		}
		else
		{
			StartDispTips();
		}
	}

	/// <summary>
	/// TIPS開始
	/// </summary>
	private void StartDispTips()
	{
		// Random.Range with integers excludes the upper bound, so this picks a tip type from 0 to
		// 10.
		int type = UnityEngine.Random.Range(0, 11);
		
		m_tips.SetVisible((Tips.eType)type, true);
		m_story_disp_cnt = STORY_DISP_TIME;
	}

	/// <summary>
	/// OnGUIイベント
	/// </summary>
	void OnGUI()
	{
		// Draws nothing while the quit window is open, matching the pause in Update.
		if( QuitSaveBehaviour.GetInstance().DispWindow )
		{
			return;
		}
		
		// Retry returns to the failed request state. Skip jumps to NEXT, leaving out the remaining
		// server steps before the version check.
		if (m_state == eState.NETWORK_ERROR)
		{
			if (ErrorDialog.NetworkErrorDisp( m_error_code, m_error_mes))
			{
				//リトライ
				m_state = m_retry_state;					
			}

			//ローカルネットワークが有効になってスキップボタン
			if (ErrorDialog.NetworkErrorSkip())
			{
				m_state = eState.NEXT;
				
				if (m_ui_connecting != null)
				{
					m_ui_connecting.StartDispLoading();
				}
			}
		}
		else if(m_state == eState.DOWNLOAD)
		{
			//全体の進捗率
			int file_num = m_file_url_list.Count;
			int per;
			if(m_load_no >= file_num)
			{
				per = 100;
			}
			else
			{
				
				per = (int)((float)m_load_no / (float)file_num * 100);
				if(download != null && !download.Chunked)
					per += (int)(((100.0f/file_num) * download.ReadStreamProgress));

			}

			downLoadSlider.sliderValue = float.Parse(per.ToString()) / 100;
			GUILayout.Label(per.ToString() + "%",m_font_style);

			// Retry clears the request but keeps m_load_no, so UpdateDownLoad refetches the same
			// file. Skip also advances the index past the failed file.
			if(m_is_download_error)
			{
				if(ErrorDialog.NetworkErrorDisp(m_error_code, m_error_mes))
				{
					download = null;
					Resources.UnloadUnusedAssets();
					m_load_end = false;
					m_is_download_error = false;
				}
				else if(ErrorDialog.NetworkErrorSkip())
				{
					download = null;
					Resources.UnloadUnusedAssets();
					m_load_end = false;
					m_is_download_error = false;
					m_load_no++;
				}
			}
		}
	}

	/// <summary>
	/// Destroyイベント
	/// </summary>
	void OnDestroy()
	{
		// Stops any connecting or loading display still shown when this object is destroyed.
		if (m_ui_connecting != null)
		{
			m_ui_connecting.EndDisp();
		}
	}
}
