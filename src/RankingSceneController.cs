/*
 * Drives a guild ranking screen as a per-frame state machine. Update calls the handler that Awake
 * registered for the current eStatus, and each handler either waits on a screen, window or API
 * object or moves m_status on. Start sets up the UI, a 6×20 cache of list rows and guild details,
 * and the API objects. It then begins a startup chain that updates the playing date, reads the
 * user's guild id and join permission, loads the MY list and that guild's detail, and only then
 * fades the screen in, optionally running a one-time tutorial that grants a present. Afterwards,
 * button handlers accepted only in MAIN fetch uncached pages or guild details through request/wait
 * state pairs and send join requests, while any failing request stores its error and a retry state
 * and parks in NETWORK_ERROR for OnGUI to resolve.
 */
using UnityEngine;

public class RankingSceneController : MonoBehaviour
{
    /// <summary>
    /// Number of cached pages: five ranking pages plus slot 5, which the code fills with the list
    /// shown under UIRanking.ePage.MY.
    /// </summary>
    private const uint PAGE_MAX = 6;
    /// <summary>
    /// Rows per page, and also the count sent with each ranking list request, so a page's response
    /// must hold at most 20 entries to fit its row array.
    /// </summary>
    private const uint COLUMN_MAX = 20;

    /// <summary>
    /// Signature of the per-state handlers stored in m_update_impl.
    /// </summary>
    private delegate void UpdateImpl( );

    /// <summary>
    /// States of the scene. The integer value of each one indexes m_update_impl and NUM sizes that
    /// table, so new states go before NUM and need a handler registered in Awake. Request states
    /// send one call and move to their WAIT_ partner in the same frame.
    /// </summary>
    public enum eStatus
    {
        FADEIN = 0,
        TUTORIAL_1, TUTORIAL_2, TUTORIAL_3, TUTORIAL_4, MAIN,
        SUB_START, SUB, SUB_END,
        FADEOUT,
        REQUEST_GUILD_MEMBER, WAIT_GUILD_MEMBER,
        REQUEST_CHECK_JOIN_GUILD, WAIT_CHECK_JOIN_GUILD,
        REQEST_LIST, WAIT_REQEST_LIST,
        REQEST_MY_LIST, WAIT_REQEST_MY_LIST,
        REQEST_GUILD_INFO, WAIT_REQEST_GUILD_INFO,
		UPDATE_PLAYINGDATE,
		REQEST_GUILD_JOIN, WAIT_REQEST_GUILD_JOIN,
        NETWORK_ERROR,
        NUM,
    };
    /// <summary>
    /// The initial value is replaced by UPDATE_PLAYINGDATE in Start before the first Update runs.
    /// </summary>
    private eStatus m_status           = eStatus.FADEIN;
    /// <summary>
    /// State the error dialog returns to on retry, and that OnGUI inspects on skip to choose
    /// between fading in and MAIN.
    /// </summary>
    private eStatus m_retry_status     = eStatus.FADEIN;
    /// <summary>
    /// Code and message of the last failure, shown by the dialog in OnGUI.
    /// </summary>
    private int     m_error_code       = 0;
    private string  m_error_mes        = string.Empty;
    /// <summary>
    /// Where WAIT_REQEST_GUILD_INFO goes next: FADEIN at the end of the startup chain, MAIN after a
    /// page or row selection.
    /// </summary>
    private eStatus m_get_guild_next_status;
    private UpdateImpl[] m_update_impl = null;

    /// <summary>
    /// One cached ranking row. The two flags say whether rank_list_data and guild_data have been
    /// filled, since the structs themselves start with default values.
    /// </summary>
    public struct GuildInfo
    {
        public bool is_get_list_data;
        public bool is_get_guild_data;
        public getGuildRankingList.listData rank_list_data;
        public getGuildData.responseData guild_data;
    };
    /// <summary>
    /// Indexed [page][row]; Start allocates it as PAGE_MAX arrays of COLUMN_MAX entries.
    /// </summary>
    private GuildInfo[][] m_guild_data = null;

    /// <summary>
    /// Page, guild id and row shared between the click handlers and the request states. They say
    /// which list to fetch, which guild's detail to fetch or join, and where to store the answer.
    /// </summary>
    private uint m_request_page    = 0;
    private uint m_request_guild_id;
    private uint m_request_index;
    /// <summary>
    /// The user's own guild id from getGuildMemberData. It is compared against list rows to find
    /// the MY row and to keep the join button off for the user's own guild.
    /// </summary>
    private uint m_guild_id;
    /// <summary>
    /// Set from checkJoinGuildEnable. While it is false every join button stays disabled, and a
    /// successful join sets it false again.
    /// </summary>
    private bool m_join_flag       = false;
    /// <summary>
    /// Row of the user's guild on the MY page. It keeps its previous value (0 initially) if no
    /// returned row matches m_guild_id.
    /// </summary>
    private uint m_my_guild_index;

    /// <summary>
    /// Per page, whether its list has been received. It is set even for an empty list, so an empty
    /// page is not fetched again.
    /// </summary>
    private bool[] m_is_get_page_info;

    /// <summary>
    /// Scene loaded once the fade-out finishes; only the back button sets it.
    /// </summary>
    private string m_next_scene    = string.Empty;

    //  object;
    private ScreenManager    m_screen        = null;
    private UserDataManager  m_user_data     = null;
    private SoundManager     m_snd_manager   = null;
    private UIRanking        m_ui            = null;
    private UIRankingConsole m_ui_console    = null;
    private UIRankingSub     m_ui_sub        = null;
    private UIConnecting     m_ui_connecting = null;
    private UIQuit           m_ui_quit       = null;
    private TutorialWindowMenu m_tutorial_window = null;
    private TutorialSubWindow m_tutorial_sub_window = null;
    private addPresent       m_add_present_api = null;
    private ScoreManager m_score_mng = null;

    //API
    private getGuildRankingList  m_get_ranking_api   = null;
    private getGuildData         m_get_guild_api     = null;
    private requestGuild         m_request_guild_api = null;
    private getGuildMemberData   m_get_guild_member_api = null;
    private getMyGuildRankingList m_get_my_ranking_api = null;
    private checkJoinGuildEnable m_check_join_guild = null;
    private itemDataList[] m_tutorial_present_item = null;
    /// <summary>
    /// Present type id that addPresent sends during the tutorial.
    /// </summary>
    private string m_tutorial_present_type_id = "PRE00014";
    private setTutorialData m_api_tutorial = null;
    /// <summary>
    /// Created in Awake rather than Start so it exists before UPDATE_PLAYINGDATE, the first state,
    /// runs.
    /// </summary>
    private UpdatePlayingDateAPIManager m_playingdate_api_mgr = null;

    //=========================================================================
    void Awake()
    {
        m_playingdate_api_mgr = new UpdatePlayingDateAPIManager();
        m_playingdate_api_mgr.Initialize();
        // Every state below NUM gets a handler here, so the dispatch in Update never finds an
        // empty slot for a valid status.
        m_update_impl = new UpdateImpl[ (int)eStatus.NUM ];
        m_update_impl[(int)eStatus.FADEIN]                = UpdateFadein;
        m_update_impl[(int)eStatus.TUTORIAL_1]            = UpdateTutorial_1;
        m_update_impl[(int)eStatus.TUTORIAL_2]            = UpdateTutorial_2;
        m_update_impl[(int)eStatus.TUTORIAL_3]            = UpdateTutorial_3;
        m_update_impl[(int)eStatus.TUTORIAL_4]            = UpdateTutorial_4;
        m_update_impl[(int)eStatus.MAIN]                  = UpdateMain;
        m_update_impl[(int)eStatus.SUB_START]             = UpdateSubStart;
        m_update_impl[(int)eStatus.SUB]                   = UpdateSub;
        m_update_impl[(int)eStatus.SUB_END]               = UpdateSubEnd;
        m_update_impl[(int)eStatus.FADEOUT]               = UpdateFadeout;
        m_update_impl[(int)eStatus.REQUEST_GUILD_MEMBER]  = UpdateRequestGuildMember;
        m_update_impl[(int)eStatus.WAIT_GUILD_MEMBER]     = UpdateWaitGuildMember;
        m_update_impl[(int)eStatus.REQUEST_CHECK_JOIN_GUILD] = UpdateRequestCheckJoinGuild;
        m_update_impl[(int)eStatus.WAIT_CHECK_JOIN_GUILD] = UpdateWaitCheckJoinGuild;
        m_update_impl[(int)eStatus.REQEST_LIST]           = UpdateRequestList;
        m_update_impl[(int)eStatus.WAIT_REQEST_LIST]      = UpdateWaitRequestList;
        m_update_impl[(int)eStatus.REQEST_MY_LIST]        = UpdateRequestMyList;
        m_update_impl[(int)eStatus.WAIT_REQEST_MY_LIST]   = UpdateWaitRequestMyList;
        m_update_impl[(int)eStatus.REQEST_GUILD_INFO]     = UpdateRequestGuildInfo;
        m_update_impl[(int)eStatus.WAIT_REQEST_GUILD_INFO]= UpdateWaitRequestGuildInfo;
		m_update_impl[(int)eStatus.UPDATE_PLAYINGDATE]		= UpdatePlayingDate;
		m_update_impl[(int)eStatus.REQEST_GUILD_JOIN]	= UpdateRequestGuildJoin;
		m_update_impl[(int)eStatus.WAIT_REQEST_GUILD_JOIN]	= UpdateWaitRequestGuildJoin;
        m_update_impl[(int)eStatus.NETWORK_ERROR]         = UpdateNetworkError;
    }

    void Start()
    {
        // Tutorial
        m_tutorial_window = GameObject.Find("TutorialSystem").GetComponent<TutorialWindowMenu>(); m_tutorial_window.Initialize();
        m_tutorial_sub_window = GameObject.Find("TutorialSystem").GetComponent<TutorialSubWindow>(); m_tutorial_sub_window.Initialize();

        // Page and row flags are cleared explicitly so every cached entry counts as not yet
        // fetched.
        m_guild_data = new GuildInfo[PAGE_MAX][];
        m_is_get_page_info = new bool[PAGE_MAX];
        for ( uint page = 0; page < PAGE_MAX; page++ )
        {
            m_is_get_page_info[page] = false;
            m_guild_data[page] = new GuildInfo[COLUMN_MAX];
            for ( uint index = 0; index < COLUMN_MAX; index++ )
            {
                m_guild_data[page][index].is_get_list_data = false;
                m_guild_data[page][index].is_get_guild_data = false;
            }
        }

        m_screen = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
        m_user_data = UserDataManager.GetInstance();
        m_score_mng = ScoreManager.GetInstance();

        m_snd_manager = SoundManager.GetInstance();
        // The UI components are fetched from this same GameObject and each must be present, since
        // the result is used without a null check.
        m_ui_connecting = GetComponent("UIConnecting") as UIConnecting; m_ui_connecting.Initialize();
        m_ui_quit = GetComponent("UIQuit") as UIQuit; m_ui_quit.Initialize();
        m_ui = GetComponent("UIRanking") as UIRanking; m_ui.Initialize();
        m_ui_console = GetComponent("UIRankingConsole") as UIRankingConsole; m_ui_console.Initialize();
        m_ui_sub = GetComponent("UIRankingSub") as UIRankingSub; m_ui_sub.Initialize();

        m_get_ranking_api   = new getGuildRankingList( );
        m_get_guild_api     = new getGuildData( );
        m_request_guild_api = new requestGuild();
        m_get_guild_member_api = new getGuildMemberData( );
        m_get_my_ranking_api    = new getMyGuildRankingList();
        m_check_join_guild  = new checkJoinGuildEnable();

        // Starts the startup chain: playing date, guild member, join check, MY list, guild detail,
        // then fade-in. The screen fades in only when that chain reaches FADEIN through the guild
        // detail wait or an error skip.
        m_status = eStatus.UPDATE_PLAYINGDATE;

    }

    void Update()
    {
        // While the quit window consumes the frame, neither the console nor the state handler
        // runs.
        if ( m_ui_quit.UpdateQuit() )
        {
            return;
        }

        m_ui_console.UpdateConsole();

        // Dispatches one handler per frame; a handler that changes m_status takes effect on the
        // next frame.
        if ( m_update_impl[(int)m_status] != null )
        {
            m_update_impl[(int)m_status]( );
        }
    }
    /// <summary>
    /// Runs after the fade-in started by UpdateWaitRequestGuildInfo or an error skip. Once the
    /// screen stops playing, either the one-time ranking tutorial starts with letter input disabled
    /// or the screen becomes interactive.
    /// </summary>
    private void UpdateFadein()
    {
        if ( !m_screen.IsPlaying() )
        {
            if ( IsNeedTutorial() )
            {
                RequestTutorialWindow();
                m_status = eStatus.TUTORIAL_1;
                m_ui_console.SetValidLetter( false );
            }
            else
            {
                m_status = eStatus.MAIN;
            }
        }
    }
    /// <summary>
    /// Tutorial steps chain: menu message window, sub window naming the present, addPresent
    /// request, then setTutorialData request. Each step starts the next only when its own update
    /// returns true.
    /// </summary>
    private void UpdateTutorial_1()
    {
        if ( UpdateTutorialWindow() )
        {
            RequestTutorialSubWindow();
            m_status = eStatus.TUTORIAL_2;
        }
    }
    private void UpdateTutorial_2()
    {
        if ( UpdateTutorialSubWindow() )
        {
            RequestTutorialNetwork();
            m_status = eStatus.TUTORIAL_3;
        }
    }
    private void UpdateTutorial_3()
    {
        if(UpdateTutorialNetwork())
        {
            RequestSetTutorialNetwork();
            m_status = eStatus.TUTORIAL_4;
        }
    }
    private void UpdateTutorial_4()
    {
        // True only after the tutorial data request completes without error. The connecting
        // indicator, shown since the present request, is then hidden.
        if(UpdateSetTutorialNetwork())
        {
            m_ui_connecting.EndDisp();
            m_status = eStatus.MAIN;
            m_ui_console.SetValidLetter( true );
        }
    }
    /// <summary>
    /// Idle state; only the click handlers move the scene out of MAIN.
    /// </summary>
    private void UpdateMain()
    {
    }

    /// <summary>
    /// Entered after the join dialog is shown. Returning to MAIN once its in-animation ends is what
    /// lets Btn_Yes and Btn_No clicks pass the MAIN check in ClickButton.
    /// </summary>
    private void UpdateSubStart()
    {
        if ( m_ui_sub.IsEndInAnim() )
        {
            m_ui_sub.SetAlpha( 1.0f, string.Empty );
            m_status = eStatus.MAIN;
        }
    }

    /// <summary>
    /// Leaves SUB when the sub window's own update reports that it is done.
    /// </summary>
    private void UpdateSub()
    {
        if ( m_ui_sub.UpdateSub() )
        {
            m_status = eStatus.MAIN;
        }
    }

    /// <summary>
    /// Entered after the join dialog closes; alpha 0 hides it once the out-animation ends.
    /// </summary>
    private void UpdateSubEnd()
    {
        if ( m_ui_sub.IsEndOutAnim() )
        {
            m_ui_sub.SetAlpha( 0.0f, string.Empty );
            m_status = eStatus.MAIN;
        }
    }

	/// <summary>
	/// Polls the playing-date manager each frame. On error, ReStart is called before parking in
	/// NETWORK_ERROR so a retry of this state starts a fresh update.
	/// </summary>
	private void UpdatePlayingDate(){
		m_playingdate_api_mgr.UpdatePlayingDate();
		if(m_playingdate_api_mgr.IsCompleteUpdatePlayingDate()){
            m_status = eStatus.REQUEST_GUILD_MEMBER;
		}else if(m_playingdate_api_mgr.IsErrorUpdatePlayingDate())
        {
			m_error_code = m_playingdate_api_mgr.GetErrorCode();
			m_error_mes = m_playingdate_api_mgr.GetErrorMessage();
			m_retry_status = eStatus.UPDATE_PLAYINGDATE;
			m_playingdate_api_mgr.ReStart();
			m_status = eStatus.NETWORK_ERROR;
		}
	}

    /// <summary>
    /// Sends the user's own id as both caller and target, so the response carries the user's guild
    /// id.
    /// </summary>
    private void UpdateRequestGuildMember()
    {
        getGuildMemberData.requestData req;
        req.userId = UserDataManager.GetInstance().UserID;
        req.targetUserId = UserDataManager.GetInstance().UserID;
        m_get_guild_member_api.request( req );
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.WAIT_GUILD_MEMBER;
    }

    /// <summary>
    /// The wait handlers share one pattern. They do nothing until isComplete; then they either
    /// store the response and advance, or record the code, the message and the request state to
    /// retry, and park in NETWORK_ERROR.
    /// </summary>
    private void UpdateWaitGuildMember()
    {
        if ( m_get_guild_member_api.isComplete() )
        {
            if ( !m_get_guild_member_api.isError() )
            {
                getGuildMemberData.responseData res = m_get_guild_member_api.getResponse();
                m_guild_id = res.guildId;
                m_status = eStatus.REQUEST_CHECK_JOIN_GUILD;
            }
            else
            {
                m_error_code = m_get_guild_member_api.GetErrorCode;
                m_error_mes = m_get_guild_member_api.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_GUILD_MEMBER;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("[E] getGuildMemberData error. EErrorCode:" + (eErrorCode)m_get_guild_member_api.GetErrorCode);
            }
        }
    }

    /// <summary>
    /// Asks whether this user may join a guild; the answer sets m_join_flag.
    /// </summary>
    private void UpdateRequestCheckJoinGuild()
    {
        m_check_join_guild.request( UserDataManager.GetInstance().UserID );
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.WAIT_CHECK_JOIN_GUILD;
    }

    private void UpdateWaitCheckJoinGuild()
    {
        if ( m_check_join_guild.isComplete() )
        {
            if ( !m_check_join_guild.isError() )
            {
                checkJoinGuildEnable.responseData res = m_check_join_guild.getResponse();
                // Only a value of exactly 1 allows joining; any other value leaves the join
                // buttons disabled.
                m_join_flag = ( res.joinFlag == 1 ) ? true : false;
                CustomDebug.Log( string.Format("joinFlag:{0}", res.joinFlag) );
                // The join check leads to the MY list, not to page one; ranking pages are fetched
                // only when their buttons are pressed.
                m_status = eStatus.REQEST_MY_LIST;
            }
            else
            {
                m_error_code = m_check_join_guild.GetErrorCode;
                m_error_mes = m_check_join_guild.GetErrorMessage;
                m_retry_status = eStatus.REQUEST_CHECK_JOIN_GUILD;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("[E] checkJoinGuildEnable error. EErrorCode:" + (eErrorCode)m_check_join_guild.GetErrorCode);
            }
        }
    }

    /// <summary>
    /// Requests COLUMN_MAX rows of page m_request_page; the page buttons set m_request_page before
    /// entering this state.
    /// </summary>
    private void UpdateRequestList()
    {
        getGuildRankingList.requestData req;
        req.userId = UserDataManager.GetInstance().UserID;
        req.count   = (int)COLUMN_MAX;
        req.page    = (int)m_request_page;
        m_get_ranking_api.request( req );
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.WAIT_REQEST_LIST;
    }

    private void UpdateWaitRequestList( )
    {
        if( m_get_ranking_api.isComplete() )
        {
            if ( !m_get_ranking_api.isError() )
            {
                getGuildRankingList.responseData rsp = m_get_ranking_api.getResponse();
                for ( uint i = 0; i < rsp.listCount; i++ )
                {
                    // Rows are written to the requested page at the same row index as in the
                    // response, and pushed to the UI at once.
                    m_guild_data[m_request_page][i].is_get_list_data = true;
                    m_guild_data[m_request_page][i].rank_list_data = rsp.guildDataList[i];
                    m_ui.SetList( (UIRanking.ePage)m_request_page, i, rsp.guildDataList[i] );
                }
                m_is_get_page_info[m_request_page] = true;
                // The page is shown with row 0 selected, matching the detail fetched next.
                m_ui.SelectPage( (UIRanking.ePage)m_request_page, 0 );
                // A non-empty page chains into fetching the first guild's detail and then returns
                // to MAIN. An empty page clears the detail panel and disables joining. Example: a
                // response with listCount 0 leaves all 20 rows unflagged but marks the page as
                // fetched.
                if ( rsp.listCount > 0 )
                {
                    m_request_guild_id = rsp.guildDataList[0].guildId;
                    m_request_index = 0;
                    m_get_guild_next_status = eStatus.MAIN;
                    m_status = eStatus.REQEST_GUILD_INFO;
                }
                else
                {
                    m_ui_connecting.EndDisp();
                    m_ui.InitializeGuildDetail();
                    m_ui.SetValidNyudanButton( false );
                    m_status = eStatus.MAIN;
                }
            }
            else
            {
                m_error_code = m_get_ranking_api.GetErrorCode;
                m_error_mes = m_get_ranking_api.GetErrorMessage;
                m_retry_status = eStatus.REQEST_LIST;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("[E] getGuildRankingList error. EErrorCode:" + (eErrorCode)m_get_ranking_api.GetErrorCode);
            }
        }
    }

    /// <summary>
    /// Sends the user's guild id, which UpdateWaitGuildMember stored earlier in the chain.
    /// </summary>
    private void UpdateRequestMyList()
    {
        getMyGuildRankingList.requestData req;
        req.userId = UserDataManager.GetInstance().UserID;
        req.guildId = m_guild_id;
        m_get_my_ranking_api.request( req );
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.WAIT_REQEST_MY_LIST;
    }

    private void UpdateWaitRequestMyList()
    {
        if( m_get_my_ranking_api.isComplete() )
        {
            if ( !m_get_my_ranking_api.isError() )
            {
                getMyGuildRankingList.responseData rsp = m_get_my_ranking_api.getResponse();
                for( uint i=0; i<rsp.listCount; i++ )
                {
                    // Fields are copied one by one from the MY response into the shared listData
                    // shape. This lets the MY page go through the same SetList and
                    // SetValidNyudanButton paths as the ranking pages.
                    m_guild_data[5][i].is_get_list_data = true;
                    m_guild_data[5][i].rank_list_data.rank = rsp.guildDataList[i].rank;
                    m_guild_data[5][i].rank_list_data.guildId = rsp.guildDataList[i].guildId;
                    m_guild_data[5][i].rank_list_data.guildName = rsp.guildDataList[i].guildName;
                    m_guild_data[5][i].rank_list_data.point = rsp.guildDataList[i].point;
                    m_guild_data[5][i].rank_list_data.isJoin = rsp.guildDataList[i].isJoin;
                    m_ui.SetList( UIRanking.ePage.MY, i, m_guild_data[5][i].rank_list_data );

                    // If several rows matched, the last one would win; with no match the index
                    // keeps its earlier value.
                    if ( rsp.guildDataList[i].guildId == m_guild_id )
                    {
                        m_my_guild_index = i;
                    }
                }
                m_is_get_page_info[5] = true;
                m_ui.SelectPage( UIRanking.ePage.MY, m_my_guild_index );
                m_ui.StopPageButtonAnim( UIRanking.ePage.MY );
                // Fetches the detail of the user's own guild into the MY slot at its row. FADEIN
                // is set as the next state, which ends the startup chain.
                m_request_guild_id = m_guild_id;
                m_request_page = 5;
                m_request_index = m_my_guild_index;
                m_get_guild_next_status = eStatus.FADEIN;
                m_status = eStatus.REQEST_GUILD_INFO;
            }
            else
            {
                m_error_code = m_get_my_ranking_api.GetErrorCode;
                m_error_mes = m_get_my_ranking_api.GetErrorMessage;
                m_retry_status = eStatus.REQEST_MY_LIST;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("[E] getMyGuildRankingList error. EErrorCode:" + (eErrorCode)m_get_my_ranking_api.GetErrorCode);
            }
        }
    }

    /// <summary>
    /// Sends m_request_guild_id; the caller sets it together with m_request_page, m_request_index
    /// and m_get_guild_next_status.
    /// </summary>
    private void UpdateRequestGuildInfo()
    {
        getGuildData.requestData req;
        req.userId = UserDataManager.GetInstance().UserID;
        req.guildId = m_request_guild_id;
        m_get_guild_api.request( req );
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.WAIT_REQEST_GUILD_INFO;
    }
    private void UpdateWaitRequestGuildInfo( )
    {
        if( m_get_guild_api.isComplete() )
        {
            if ( !m_get_guild_api.isError() )
            {
                getGuildData.responseData rsp = m_get_guild_api.getResponse();
                // The detail is cached at the page and row recorded when the request was made, so
                // later clicks on that row skip the request.
                m_guild_data[m_request_page][m_request_index].is_get_guild_data = true;
                m_guild_data[m_request_page][m_request_index].guild_data = rsp;
                m_ui.SelectList( m_request_index );
                m_ui.SetGuildDetail( rsp );
                SetValidNyudanButton( m_guild_data[m_request_page][m_request_index].rank_list_data );
                m_status = m_get_guild_next_status;
            }
            else
            {
                // A failed detail fetch does not open the error dialog. The row is still selected,
                // the panel is cleared, joining is disabled and the chain moves on, with
                // is_get_guild_data left false so a later click fetches again.
                m_ui.SelectList( m_request_index );
                m_ui.InitializeGuildDetail();
                m_ui.SetValidNyudanButton( false );
                m_status = m_get_guild_next_status;
                CustomDebug.Log("[E] getGuildData error. EErrorCode:" + (eErrorCode)m_get_guild_api.GetErrorCode);
            }

            // Reaching FADEIN here is how the startup chain ends: the screen is enabled and fades
            // in while UpdateFadein waits for it. Both branches hide the connecting indicator,
            // which stays up across the chained requests until this point.
            if ( m_status == eStatus.FADEIN )
            {
                m_screen.enabled = true;
                m_screen.Fadein();
                m_ui_connecting.EndDisp();
            }
            else if ( m_status == eStatus.MAIN )
            {
                m_ui_connecting.EndDisp();
            }
        }
    }

    /// <summary>
    /// Joins the guild in m_request_guild_id, which Btn_Yes sets from the UI's current page and
    /// row.
    /// </summary>
    private void UpdateRequestGuildJoin( )
    {
        requestGuild.requestData req;
        req.userId = UserDataManager.GetInstance().UserID;
        req.guildId = m_request_guild_id;
        m_request_guild_api.request( req );
        m_ui_connecting.StartDispConnecting();
        m_status = eStatus.WAIT_REQEST_GUILD_JOIN;
    }

    private void UpdateWaitRequestGuildJoin( )
    {
        if( m_request_guild_api.isComplete() )
        {
            if ( !m_request_guild_api.isError() )
            {
                // After a successful join the user may not join again in this scene: the flag goes
                // false and the join button is disabled before the dialog closes.
                m_ui_connecting.EndDisp();
                m_ui.SetValidButton( true );
                m_join_flag = false;
                m_ui.SetValidNyudanButton( false );
                m_ui_sub.Close();
                m_status = eStatus.SUB_END;
            }
            else
            {
                m_error_code = m_request_guild_api.GetErrorCode;
                m_error_mes = m_request_guild_api.GetErrorMessage;
                m_retry_status = eStatus.REQEST_GUILD_JOIN;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log("[E] requestGuild error. EErrorCode:" + (eErrorCode)m_request_guild_api.GetErrorCode);
            }
        }
    }

    /// <summary>
    /// The error display and the retry or skip choice happen in OnGUI; this state only keeps the
    /// other handlers from running.
    /// </summary>
    private void UpdateNetworkError()
    {

    }

    /// <summary>
    /// Btn_Back starts the fade-out, and the next scene loads only after it finishes.
    /// </summary>
    private void UpdateFadeout()
    {
        if ( !m_screen.IsPlaying() )
        {
            //        Setting this to none now that we're leaving this scene.
            AchievementDataManager.GetInstance().CheckType = AchievementDataManager.eAcievementCheckType.CHECK_NOTHING;

            Application.LoadLevel( m_next_scene );
        }
    }

    /// <summary>
    /// Handles named buttons, accepted only in MAIN and when no quit-save window is shown, so
    /// clicks during requests, animations or errors are ignored.
    /// </summary>
    private void ClickButton( GameObject obj )
    {
        if ( m_status != eStatus.MAIN )
        {
            return;
        }
        if ( QuitSaveBehaviour.GetInstance().DispWindow )
        {
            return;
        }
        string name = obj.name;

        if ( name == "Btn_Back" )
        {
            m_next_scene = "MainMenu";
            m_screen.Fadeout();
            m_status = eStatus.FADEOUT;
            m_snd_manager.PlaySe( SoundManager.eSound.CANCEL );
        }
        else if ( name == "Btn_Rank01-20" )
        {
            // The five ranking page buttons share one pattern. A fetched page is shown from the
            // cache with row 0 selected and its detail either restored or cleared. An unfetched
            // page sets m_request_page and starts REQEST_LIST, which then fetches row 0's detail.
            if ( m_is_get_page_info[(int)UIRanking.ePage.FIRST] == true )
            {
                m_ui.SelectPage( UIRanking.ePage.FIRST, 0 );
                if ( m_guild_data[(int)UIRanking.ePage.FIRST][0].is_get_guild_data == true )
                {
                    m_ui.SetGuildDetail( m_guild_data[(int)UIRanking.ePage.FIRST][0].guild_data );
                    SetValidNyudanButton( m_guild_data[(int)UIRanking.ePage.FIRST][0].rank_list_data );
                }
                else
                {
                    m_ui.InitializeGuildDetail();
                    m_ui.SetValidNyudanButton( false );
                }
            }
            else
            {
                m_request_page = (uint)UIRanking.ePage.FIRST;
                m_status = eStatus.REQEST_LIST;
            }
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if ( name == "Btn_Rank21-40" )
        {
            if ( m_is_get_page_info[(int)UIRanking.ePage.SECOND] == true )
            {
                m_ui.SelectPage( UIRanking.ePage.SECOND, 0 );
                if ( m_guild_data[(int)UIRanking.ePage.SECOND][0].is_get_guild_data == true )
                {
                    m_ui.SetGuildDetail( m_guild_data[(int)UIRanking.ePage.SECOND][0].guild_data );
                    SetValidNyudanButton( m_guild_data[(int)UIRanking.ePage.SECOND][0].rank_list_data );
                }
                else
                {
                    m_ui.InitializeGuildDetail();
                    m_ui.SetValidNyudanButton( false );
                }
            }
            else
            {
                m_request_page = (uint)UIRanking.ePage.SECOND;
                m_status = eStatus.REQEST_LIST;
            }
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if( name == "Btn_Rank41-60" )
        {
            if ( m_is_get_page_info[(int)UIRanking.ePage.THIRD] == true )
            {
                m_ui.SelectPage( UIRanking.ePage.THIRD, 0 );
                if ( m_guild_data[(int)UIRanking.ePage.THIRD][0].is_get_guild_data == true )
                {
                    m_ui.SetGuildDetail( m_guild_data[(int)UIRanking.ePage.THIRD][0].guild_data );
                    SetValidNyudanButton( m_guild_data[(int)UIRanking.ePage.THIRD][0].rank_list_data );
                }
                else
                {
                    m_ui.InitializeGuildDetail();
                    m_ui.SetValidNyudanButton( false );
                }
            }
            else
            {
                m_request_page = (uint)UIRanking.ePage.THIRD;
                m_status = eStatus.REQEST_LIST;
            }
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if ( name == "Btn_Rank61-80" )
        {
            if ( m_is_get_page_info[(int)UIRanking.ePage.FOURTH] == true )
            {
                m_ui.SelectPage( UIRanking.ePage.FOURTH, 0 );
                if ( m_guild_data[(int)UIRanking.ePage.FOURTH][0].is_get_guild_data == true )
                {
                    m_ui.SetGuildDetail( m_guild_data[(int)UIRanking.ePage.FOURTH][0].guild_data );
                    SetValidNyudanButton( m_guild_data[(int)UIRanking.ePage.FOURTH][0].rank_list_data );
                }
                else
                {
                    m_ui.InitializeGuildDetail();
                    m_ui.SetValidNyudanButton( false );
                }
            }
            else
            {
                m_request_page = (uint)UIRanking.ePage.FOURTH;
                m_status = eStatus.REQEST_LIST;
            }
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if ( name == "Btn_Rank81-100" )
        {
            if ( m_is_get_page_info[(int)UIRanking.ePage.FIFTH] == true )
            {
                m_ui.SelectPage( UIRanking.ePage.FIFTH, 0 );
                if ( m_guild_data[(int)UIRanking.ePage.FIFTH][0].is_get_guild_data == true )
                {
                    m_ui.SetGuildDetail( m_guild_data[(int)UIRanking.ePage.FIFTH][0].guild_data );
                    SetValidNyudanButton( m_guild_data[(int)UIRanking.ePage.FIFTH][0].rank_list_data );
                }
                else
                {
                    m_ui.InitializeGuildDetail();
                    m_ui.SetValidNyudanButton( false );
                }
            }
            else
            {
                m_request_page = (uint)UIRanking.ePage.FIFTH;
                m_status = eStatus.REQEST_LIST;
            }
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if( name == "Btn_RankMy" )
        {
            // Shows the MY page from the slot filled during startup, without a request and without
            // checking the fetched flags.
            m_ui.SelectPage( UIRanking.ePage.MY, m_my_guild_index );
            m_ui.SetGuildDetail( m_guild_data[5][m_my_guild_index].guild_data );
            SetValidNyudanButton( m_guild_data[5][m_my_guild_index].rank_list_data );
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if ( name == "Btn_Nyudan" )
        {
            // The join dialog targets the page and row selected in the UI, not m_request_page and
            // m_request_index.
            uint page = (uint)m_ui.GetSelectPage();
            uint index = m_ui.GetSelectIndex();
            m_ui.SetValidButton( false );
            m_ui_sub.SetGuildName( m_guild_data[page][index].rank_list_data.guildName );
            m_ui_sub.ShowNyudan();
            m_status = eStatus.SUB_START;
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
        else if ( name == "Btn_AboutRank" )
        {
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
            Gaia.StartDialogWebViewer( GlobalDefine.GetInstance().ServerAddress + "/data/html/ranking/RANK0000.html");
        }
        else if ( name == "Btn_Yes" )
        {
            // Reads the same UI selection again to find the guild to join, so it matches the guild
            // the dialog named.
            uint page = (uint)m_ui.GetSelectPage();
            uint index = m_ui.GetSelectIndex();
            m_request_guild_id = m_guild_data[page][index].rank_list_data.guildId;
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
            m_status = eStatus.REQEST_GUILD_JOIN;
        }
        else if ( name == "Btn_No" )
        {
            // Declining closes the dialog and re-enables the buttons that were disabled when it
            // opened.
            m_ui.SetValidButton( true );
            m_ui_sub.Close();
            m_snd_manager.PlaySe( SoundManager.eSound.CANCEL );
            m_status = eStatus.SUB_END;
        }
        else if( name == "Btn_Ok" )
        {
            // Only plays the confirm sound.
            m_snd_manager.PlaySe( SoundManager.eSound.OK );
        }
    }

    /// <summary>
    /// Handles a click on a ranking row. GetListIndex returns -1 for objects that are not rows, and
    /// those clicks are ignored.
    /// </summary>
    private void ClickButtonList( GameObject obj )
    {
        if ( m_status != eStatus.MAIN )
        {
            return;
        }
        if ( QuitSaveBehaviour.GetInstance().DispWindow )
        {
            return;
        }
        int index = m_ui.GetListIndex( obj );
        if ( index != -1 )
        {
            int page = (int)m_ui.GetSelectPage();
            m_request_index = (uint)index;
            m_request_page = (uint)m_ui.GetSelectPage();
            // A cached detail is shown at once. Otherwise the row's guild is fetched, and
            // WAIT_REQEST_GUILD_INFO selects the row and stores the detail at this page and index
            // before returning to MAIN.
            if ( m_guild_data[page][index].is_get_guild_data == true )
            {
                m_ui.SelectList( m_request_index );
                m_ui.SetGuildDetail( m_guild_data[page][index].guild_data );
                SetValidNyudanButton( m_guild_data[page][index].rank_list_data );
            }
            else
            {
                m_request_guild_id = m_guild_data[page][index].rank_list_data.guildId;
                m_get_guild_next_status = eStatus.MAIN;
                m_status = eStatus.REQEST_GUILD_INFO;
            }
        }
    }

    /// <summary>
    /// Decides the join button for one listing: off for the user's own guild or when joining is not
    /// allowed, otherwise on only when the row's isJoin equals the character '1'. Example: own
    /// guild 3, m_join_flag true and row guild 7 with isJoin '1' gives enabled; the same row with
    /// m_join_flag false gives disabled.
    /// </summary>
    private void SetValidNyudanButton( getGuildRankingList.listData i_list_data )
    {
        if ( ( i_list_data.guildId == m_guild_id ) || ( m_join_flag == false ) )
        {
            m_ui.SetValidNyudanButton( false );
        }
        else
        {
            m_ui.SetValidNyudanButton( i_list_data.isJoin == '1' );
        }
    }

    /// <summary>
    /// Draws the network error dialog only in NETWORK_ERROR and not while the quit-save window is
    /// shown. Being OnGUI, it can run several times per frame.
    /// </summary>
    private void OnGUI()
    {
        if ( m_status != eStatus.NETWORK_ERROR )
        {
            return;
        }

        if ( QuitSaveBehaviour.GetInstance().DispWindow )
        {
            return;
        }

        // A true result returns to the request state recorded with the error, so the same call is
        // sent again; otherwise the connecting indicator is hidden.
        if ( ErrorDialog.NetworkErrorDisp( m_error_code, m_error_mes )  == true )
        {
            m_status = m_retry_status;
        }
        else
        {
            m_ui_connecting.EndDisp();
        }

        // Choosing skip drops the failed request. During the startup chain it goes on to the
        // fade-in; otherwise it returns to MAIN, with letter input enabled again after a tutorial step.
        if ( ErrorDialog.NetworkErrorSkip() == true )
        {
            // The four states listed are the retry states of the startup chain before the guild
            // detail request. Example: a skipped REQEST_MY_LIST leaves slot 5 unfetched and
            // m_my_guild_index at 0.
            if ( m_retry_status == eStatus.UPDATE_PLAYINGDATE || m_retry_status == eStatus.REQUEST_GUILD_MEMBER
                || m_retry_status == eStatus.REQUEST_CHECK_JOIN_GUILD || m_retry_status == eStatus.REQEST_MY_LIST )
            {
                m_screen.enabled = true;
                m_screen.Fadein();
                m_status = eStatus.FADEIN;
            }
            else
            {
                // TUTORIAL_2 and TUTORIAL_3 are the retry states of the present and tutorial-data
                // requests, the only requests sent while letter input is disabled.
                if ( m_retry_status == eStatus.TUTORIAL_2 || m_retry_status == eStatus.TUTORIAL_3 )
                {
                    m_ui_console.SetValidLetter( true );
                }
                m_status = eStatus.MAIN;
            }
        }
    }

    /// <summary>
    /// True until the score manager records the ranking tutorial as done, which
    /// UpdateTutorialNetwork does after the present is granted.
    /// </summary>
    private bool IsNeedTutorial()
    {
        return m_score_mng.IsNeedTutorialOnce( ScoreManager.eTutorialStateOnce.Ranking );
    }

    private void RequestTutorialWindow()
    {
        m_tutorial_window.SetMessage( TutorialWindowMenu.eMess.MENU_RANKING );
        m_tutorial_window.StartSub();
    }

    /// <summary>
    /// True once the window's UpdateSub reports NONE or any status other than FADEOUT, FADEIN or
    /// DISP; false while the window is still animating or shown.
    /// </summary>
    private bool UpdateTutorialWindow()
    {
        switch ( m_tutorial_window.UpdateSub() )
        {
        case TutorialWindowBase.eStatus.NONE:
            break;
        case TutorialWindowBase.eStatus.FADEOUT:
        case TutorialWindowBase.eStatus.FADEIN:
        case TutorialWindowBase.eStatus.DISP:
            return false;
        }
        return true;
    }

    private void RequestTutorialSubWindow()
    {
        // Builds the single-item present list that RequestTutorialNetwork later sends. The sub
        // window shows that item's name and count, looked up through the ItemDataManager on the
        // MainSystem object.
        m_tutorial_present_item = new itemDataList[1];
        m_tutorial_present_item[0] = new itemDataList();
        m_tutorial_present_item[0].itemType = 3;
        m_tutorial_present_item[0].itemId = "ITM00004";
        m_tutorial_present_item[0].itemCount = 1;
        string name =
            GameObject.Find("MainSystem").GetComponent<ItemDataManager>()
            .GetItemListEntity( (int)m_tutorial_present_item[0].itemType, m_tutorial_present_item[0].itemId ).m_name;
        m_tutorial_sub_window.SetItemName( name );
        m_tutorial_sub_window.SetItemNum( m_tutorial_present_item[0].itemCount );
        m_tutorial_sub_window.StartSub2( "PRE00014" );
    }

    private bool UpdateTutorialSubWindow()
    {
        switch ( m_tutorial_sub_window.UpdateSub() )
        {
        case TutorialWindowBase.eStatus.NONE:
            break;
        case TutorialWindowBase.eStatus.FADEOUT:
        case TutorialWindowBase.eStatus.FADEIN:
        case TutorialWindowBase.eStatus.DISP:
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sends the present list built by RequestTutorialSubWindow, so that method must run first. The
    /// connecting indicator stays up until TUTORIAL_4 finishes.
    /// </summary>
    private void RequestTutorialNetwork()
    {
        m_add_present_api = new addPresent();
        string userId = UserDataManager.GetInstance().UserID;
        uint count = (uint)m_tutorial_present_item.Length;
        m_add_present_api.request( userId, m_tutorial_present_type_id, count, m_tutorial_present_item );
        m_ui_connecting.StartDispConnecting();
    }

    /// <summary>
    /// True only on success. On error it parks in NETWORK_ERROR with TUTORIAL_2 as the retry state
    /// and returns false, so TUTORIAL_3 does not advance.
    /// </summary>
    private bool UpdateTutorialNetwork()
    {
        if ( !m_add_present_api.isComplete() )
        {
            return false;
        }
        if ( m_add_present_api.isError() )
        {
            m_error_code = m_add_present_api.GetErrorCode;
            m_error_mes = m_add_present_api.GetErrorMessage;
            m_retry_status = eStatus.TUTORIAL_2;
            m_status = eStatus.NETWORK_ERROR;
            CustomDebug.Log( "[W] failed add present request. ErrorCode:" + (eErrorCode)m_add_present_api.GetErrorCode );
            return false;
        }
        // Marking the tutorial done before RequestSetTutorialNetwork runs means the flags sent
        // next already include it.
        m_score_mng.SetEndTutorialOnce( ScoreManager.eTutorialStateOnce.Ranking );
        return true;
    }

    /// <summary>
    /// Sends the score manager's current tutorial step and once-flags as unsigned values for this
    /// user.
    /// </summary>
    private void RequestSetTutorialNetwork()
    {
        setTutorialData.requestData req = new setTutorialData.requestData();
        req.userId = m_user_data.UserID;
        req.tutorialStep = (uint)m_score_mng.TutorialStateAdvance;
        req.tutorialFlag = (uint)m_score_mng.TutorialStateOnce;
        m_api_tutorial = new setTutorialData();
        m_api_tutorial.request( req );
        m_ui_connecting.StartDispConnecting();
    }

    /// <summary>
    /// False while the request is pending, or after switching to NETWORK_ERROR with TUTORIAL_3 as
    /// the retry state; true once the request succeeds.
    /// </summary>
    private bool UpdateSetTutorialNetwork()
    {
        if ( m_api_tutorial.isComplete() )
        {
            if ( !m_api_tutorial.isError() )
            {
            }
            else
            {
                m_error_code = m_api_tutorial.GetErrorCode;
                m_error_mes = m_api_tutorial.GetErrorMessage;
                m_retry_status = eStatus.TUTORIAL_3;
                m_status = eStatus.NETWORK_ERROR;
                CustomDebug.Log( "[W] failed set tutorial request. ErrorCode:" + (eErrorCode)m_api_tutorial.GetErrorCode );
                return false;
            }
            return true;
        }
        return false;
    }
}
