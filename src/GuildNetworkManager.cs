/*
 * Runs guild-related server calls one at a time and lets callers poll for their progress and
 * results. A public Load or Request method starts a call only when m_nt_req_state is eAVAILABLE.
 * It hands the request to that operation's API object, marks the operation's ENetLoadState as
 * eREQUEST, and claims the shared slot for it. Each frame, Update dispatches on the slot to the
 * matching handler, which waits for the API object to complete, records eSUCCEEDED or eFAILED,
 * sets LastError and frees the slot. Callers then read the Is* properties and fetch converted data
 * through the Get* methods, which return empty or default values until the operation has
 * succeeded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using Ionic.Zlib;

public class GuildNetworkManager : MonoBehaviour
{
	/// <summary>
	/// Lifecycle of one operation, stored separately per operation. eRECIEVED has the same value 2
	/// as eSUCCEEDED, so a comparison against either name matches the same state. Enum fields
	/// default to 0, so every per-operation field starts at eNONE without explicit initialisation.
	/// </summary>
	public enum ENetLoadState {
		eNONE		= 0,	// 未リクエスト
		eREQUEST	= 1,	// リクエスト中.
		eSUCCEEDED	= 2,	// 受信済み.
		eFAILED		= 3,	// 通信失敗.
		// alias.
		eRECIEVED	= 2,	// 受信済み.
	}

	/// <summary>
	/// Names the single operation that currently owns the request slot. eAVAILABLE is the first
	/// member and so has value 0. That makes it the default of m_nt_req_state, and the manager
	/// accepts a request as soon as it exists. Only one member is active at a time, so a second
	/// Load call made while another is pending is refused.
	/// </summary>
	public enum ENetReqState {
		eAVAILABLE,					// 受付可能.
		eGUILD_DATA,				// ギルドデータ読み込み.
		eMEMBER_DATA,				// メンバーデータ化読み込み.
		eMEMBER_LIST,				// メンバーリスト化読み込み.
		eJOIN_LIST,					// ギルドリスト読み込み.
		eREQUEST_LIST,				// ギルド申請リスト読み込み.
		eREQUEST_GUILD,				// ギルド申請.
		eACCEPT_REQUEST,			// ギルド申請を受け入れる.
		eREJECT_REQUEST,			// ギルド申請を拒否する.
		eLEAVE_GUILD,				// ギルドを脱退する.
		eEXPEL_GUILD,				// ギルドメンバーを追放する.
		eCHECK_JOIN_GUILD,			// 新規ギルドに加入できるか？
		eGREET_LIST,				// 挨拶が必要なユーザーリストの取得.
		eGREET_USER,				// ユーザーに挨拶を送る.
		eEQUIP_LIST,				// 装備リストの取得.
		eBOMB_DATA,					// 爆弾データを取得する.
		eGET_GREETED_LIST,			// 挨拶されているユーザーリストを取得する.
		eSET_GREETED_LIST,			// 挨拶されているユーザーリストを確認済みにする.
		eCLEAR_MEM_STATE,			// ギルドメンバー状態をクリアする.
		eGET_AVATAR_LIST,			// アバターURLを取得する.
	};
	
	//! HTTPリクエスト(非同期通信)管理用.
	private ENetReqState m_nt_req_state;

	/// <summary>
	/// Per-operation state fields. The matching Load or Request method sets them to eREQUEST, the
	/// matching Update handler sets them to eSUCCEEDED or eFAILED, and the Is* properties read
	/// them. After a result, a field keeps it until the same operation is started again. Only the
	/// greeting list and greet user fields have Reset methods that return them to eNONE.
	/// </summary>
	private ENetLoadState m_nt_guild_data_state;

	private ENetLoadState m_nt_member_data_state;

	private ENetLoadState m_nt_member_list_state;

	private ENetLoadState m_nt_guild_list_state;

	private ENetLoadState m_nt_request_list_state;

	private ENetLoadState m_nt_request_guild_state;

	private ENetLoadState m_nt_accept_request_state;

	private ENetLoadState m_nt_reject_request_state;

	private ENetLoadState m_nt_leave_guild_state;

	private ENetLoadState m_nt_expel_guild_state;

	private ENetLoadState m_nt_check_join_guild_state;

	private ENetLoadState m_nt_greet_list_state;

	private ENetLoadState m_nt_greet_user_state;
	
	private ENetLoadState m_nt_get_equip_list_state;
	
	/// <summary>
	/// Tracks the call made through m_api_start_main_menu; LoadBombData and BombDataUpdate drive
	/// it.
	/// </summary>
	private ENetLoadState m_nt_get_bomb_data_state;
	
	private ENetLoadState m_nt_get_greeted_list_state;
	
	private ENetLoadState m_nt_set_greeted_list_state;
	
	private ENetLoadState m_nt_clear_member_st_state;
	
	private ENetLoadState m_nt_get_avatar_list_state;
	
	/// <summary>
	/// Set once in Start and sent as the caller's own userId by most requests. Until Start has run
	/// it is null, so requests issued earlier would carry a null id.
	/// </summary>
	private string		m_user_id;
	
	// エラー情報.
	private eErrorCode m_last_error;
	/// <summary>
	/// Overwritten whenever any operation completes: ERR_NONE on success, or the API object's error
	/// code cast to eErrorCode on failure. It therefore describes only the most recently finished
	/// operation. Starting a new request does not clear it.
	/// </summary>
	internal eErrorCode LastError {
		get {
			return m_last_error;
		}
		set {
			m_last_error = value;
		}
	}

	// 通信用ネットワークオブジェクト.
	private getGuildData m_api_get_guild_data = new getGuildData();
	/// <summary>
	/// Each API object is created once and reused for every call of its kind. The Get* methods read
	/// back the object's latest response, so a new request on the same object replaces the data
	/// those methods return.
	/// </summary>
	private getGuildMemberData m_api_get_guild_member_data = new getGuildMemberData();
	private getGuildMemberList m_api_get_guild_member_list = new getGuildMemberList();
	private getJoinGuildList m_api_get_join_guild_list = new getJoinGuildList();
	private getRequestGuildList m_api_get_request_list = new getRequestGuildList();
	private requestGuild m_api_request_guild = new requestGuild();
	private leaveGuild m_api_leave_guild = new leaveGuild();
	private expelGuild m_api_expel_guild = new expelGuild();
	private checkJoinGuildEnable m_api_check_join_guild = new checkJoinGuildEnable();
	private getGreetingList m_api_get_greeting_list = new getGreetingList();
	private greetUser m_api_greet_user = new greetUser();
	private acceptRequestGuild m_api_accept_request = new acceptRequestGuild();
	private rejectRequestGuild m_api_reject_request = new rejectRequestGuild();
	private getEquipList m_api_get_equip_list = new getEquipList();
	/// <summary>
	/// Used for the bomb data calls: LoadBombData sends through it and GetBombData decodes its
	/// response.
	/// </summary>
	private startMainMenu m_api_start_main_menu = new startMainMenu();
	private getGreetedList m_api_get_greeted_list = new getGreetedList();
	private setConfirmGreetedList m_api_set_greeted_list = new setConfirmGreetedList();
	private clearGuildMemberState m_api_clear_member_state = new clearGuildMemberState();
	private getAvatarUrlList m_api_get_avatar_list = new getAvatarUrlList();

	/// <summary>
	/// Picks the id used in requests. It uses the UserDataManager id when one is present, and falls
	/// back to a fixed literal id when that id is null or empty.
	/// </summary>
	private void Start () {
		UserDataManager user_data = UserDataManager.GetInstance();
		if (user_data.UserID != null && string.Empty != user_data.UserID)
		{
			m_user_id = user_data.UserID;
		}
		else
		{
			m_user_id = "user123456789";
		}
	}
	/// <summary>
	/// Polls only the handler that matches the operation in the slot, so at most one API object is
	/// checked per frame. In eAVAILABLE nothing is polled. Completion is only noticed here, so the
	/// component must be active and updating for the Is* results to change.
	/// </summary>
	private void Update () {
		
		switch(m_nt_req_state){
		case ENetReqState.eAVAILABLE:
			break;
		case ENetReqState.eGUILD_DATA:
			GuildDataLoadUpdate();
			break;
		case ENetReqState.eMEMBER_DATA:
			MemberDataLoadUpdate();
			break;
		case ENetReqState.eMEMBER_LIST:
			MemberListLoadUpdate();
			break;
		case ENetReqState.eJOIN_LIST:
			GuildListLoadUpdate();
			break;
		case ENetReqState.eREQUEST_LIST:
			RequestListLoadUpdate();
			break;
		case ENetReqState.eREQUEST_GUILD:
			RequestGuildUpdate();
			break;
		case ENetReqState.eACCEPT_REQUEST:
			AcceptRequestUpdate();
			break;
		case ENetReqState.eREJECT_REQUEST:
			RejectRequestUpdate();
			break;
		case ENetReqState.eLEAVE_GUILD:
			LeaveGuildUpdate();
			break;
		case ENetReqState.eEXPEL_GUILD:
			ExpelGuildUpdate();
			break;
		case ENetReqState.eCHECK_JOIN_GUILD:
			CheckJoinGuildUpdate();
			break;
		case ENetReqState.eGREET_LIST:
			GreetListUpdate();
			break;
		case ENetReqState.eGREET_USER:
			GreetUserUpdate();
			break;
		case ENetReqState.eEQUIP_LIST:
			EquipListUpdate();
			break;
		case ENetReqState.eBOMB_DATA:
			BombDataUpdate();
			break;
		case ENetReqState.eGET_GREETED_LIST:
			GetGreetedListUpdate();
			break;
		case ENetReqState.eSET_GREETED_LIST:
			SetGreetedListUpdate();
			break;
		case ENetReqState.eCLEAR_MEM_STATE:
			ClearMemberStateUpdate();
			break;
		case ENetReqState.eGET_AVATAR_LIST:
			GetAvatarListUpdate();
			break;
		}
	}

	/// <summary>
	/// Shared pattern for every handler below. While its state is eREQUEST it waits for isComplete.
	/// It then records the result, sets LastError and returns the slot to eAVAILABLE. Both branches
	/// free the slot, so a failed call does not block later ones. If the state is not eREQUEST, the
	/// handler does nothing and the slot stays claimed.
	/// </summary>
	private void GuildDataLoadUpdate () {
		if(m_nt_guild_data_state == ENetLoadState.eREQUEST ){
			if(m_api_get_guild_data.isComplete()){
				if(!m_api_get_guild_data.isError()){
					m_nt_guild_data_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_guild_data_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_guild_data.GetErrorCode;
				}
			}
		}
	}
	/// <summary>
	/// Completes the call started by LoadMemberData, following the same pattern as
	/// GuildDataLoadUpdate.
	/// </summary>
	private void MemberDataLoadUpdate () {
		if(m_nt_member_data_state == ENetLoadState.eREQUEST ){
			if(m_api_get_guild_member_data.isComplete()){
				if(!m_api_get_guild_member_data.isError()){
					m_nt_member_data_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_member_data_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_guild_member_data.GetErrorCode;
				}
			}
		}
	}
	private void MemberListLoadUpdate () {
		if(m_nt_member_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_guild_member_list.isComplete()){
				if(!m_api_get_guild_member_list.isError()){
					m_nt_member_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_member_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_guild_member_list.GetErrorCode;
				}
			}
		}
	}
	private void GuildListLoadUpdate () {
		if(m_nt_guild_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_join_guild_list.isComplete()){
				if(!m_api_get_join_guild_list.isError()){
					m_nt_guild_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_guild_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_join_guild_list.GetErrorCode;
				}
			}
		}
	}
	private void RequestListLoadUpdate () {
		if(m_nt_request_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_request_list.isComplete()){
				if(!m_api_get_request_list.isError()){
					m_nt_request_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_request_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_request_list.GetErrorCode;
				}
			}
		}
	}
	private void RequestGuildUpdate () {
		if(m_nt_request_guild_state == ENetLoadState.eREQUEST ){
			if(m_api_request_guild.isComplete()){
				if(!m_api_request_guild.isError()){
					m_nt_request_guild_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_request_guild_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_request_guild.GetErrorCode;
				}
			}
		}
	}

	private void AcceptRequestUpdate () {
		if(m_nt_accept_request_state == ENetLoadState.eREQUEST ){
			if(m_api_accept_request.isComplete()){
				if(!m_api_accept_request.isError()){
					m_nt_accept_request_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_accept_request_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_accept_request.GetErrorCode;
				}
			}
		}
	}

	private void RejectRequestUpdate () {
		if(m_nt_reject_request_state == ENetLoadState.eREQUEST ){
			if(m_api_reject_request.isComplete()){
				if(!m_api_reject_request.isError()){
					m_nt_reject_request_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_reject_request_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_reject_request.GetErrorCode;
				}
			}
		}
	}
	
	private void LeaveGuildUpdate () {
		if(m_nt_leave_guild_state == ENetLoadState.eREQUEST ){
			if(m_api_leave_guild.isComplete()){
				if(!m_api_leave_guild.isError()){
					m_nt_leave_guild_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_leave_guild_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_leave_guild.GetErrorCode;
				}
			}
		}
	}
	
	private void ExpelGuildUpdate () {
		if(m_nt_expel_guild_state == ENetLoadState.eREQUEST ){
			if(m_api_expel_guild.isComplete()){
				if(!m_api_expel_guild.isError()){
					m_nt_expel_guild_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_expel_guild_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_expel_guild.GetErrorCode;
				}
			}
		}
	}
	
	private void CheckJoinGuildUpdate () {
		if(m_nt_check_join_guild_state == ENetLoadState.eREQUEST ){
			if(m_api_check_join_guild.isComplete()){
				if(!m_api_check_join_guild.isError()){
					m_nt_check_join_guild_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_check_join_guild_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_check_join_guild.GetErrorCode;
				}
			}
		}
	}
	
	/// <summary>
	/// Completes LoadGreetingList. If ResetGreetingList sets the state to eNONE while this call is
	/// pending, the eREQUEST check here never passes and the slot stays at eGREET_LIST.
	/// </summary>
	private void GreetListUpdate () {
		if(m_nt_greet_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_greeting_list.isComplete()){
				if(!m_api_get_greeting_list.isError()){
					m_nt_greet_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_greet_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_greeting_list.GetErrorCode;
				}
			}
		}
	}

	private void GreetUserUpdate () {
		if(m_nt_greet_user_state == ENetLoadState.eREQUEST ){
			if(m_api_greet_user.isComplete()){
				if(!m_api_greet_user.isError()){
					m_nt_greet_user_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_greet_user_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_greet_user.GetErrorCode;
				}
			}
		}
	}

	private void EquipListUpdate () {
		if(m_nt_get_equip_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_equip_list.isComplete()){
				if(!m_api_get_equip_list.isError()){
					m_nt_get_equip_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_get_equip_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_equip_list.GetErrorCode;
				}
			}
		}
	}
	
	/// <summary>
	/// Completes LoadBombData by polling m_api_start_main_menu. The isError result is read into a
	/// local first, but the branching is the same as in the other handlers.
	/// </summary>
	private void BombDataUpdate () {
		if(m_nt_get_bomb_data_state == ENetLoadState.eREQUEST ){
			if(m_api_start_main_menu.isComplete()){
				bool status = m_api_start_main_menu.isError();
				if(!status){
					m_nt_get_bomb_data_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_get_bomb_data_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_start_main_menu.GetErrorCode;
				}
			}
		}
	}
	
	private void GetGreetedListUpdate () {
		if(m_nt_get_greeted_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_greeted_list.isComplete()){
				if(!m_api_get_greeted_list.isError()){
					m_nt_get_greeted_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_get_greeted_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_greeted_list.GetErrorCode;
				}
			}
		}
	}
	
	private void SetGreetedListUpdate () {
		if(m_nt_set_greeted_list_state == ENetLoadState.eREQUEST ){
			if(m_api_set_greeted_list.isComplete()){
				if(!m_api_set_greeted_list.isError()){
					m_nt_set_greeted_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_set_greeted_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_set_greeted_list.GetErrorCode;
				}
			}
		}
	}
	
	private void ClearMemberStateUpdate () {
		if(m_nt_clear_member_st_state == ENetLoadState.eREQUEST ){
			if(m_api_clear_member_state.isComplete()){
				if(!m_api_clear_member_state.isError()){
					m_nt_clear_member_st_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_clear_member_st_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_clear_member_state.GetErrorCode;
				}
			}
		}
	}
	
	private void GetAvatarListUpdate () {
		if(m_nt_get_avatar_list_state == ENetLoadState.eREQUEST ){
			if(m_api_get_avatar_list.isComplete()){
				if(!m_api_get_avatar_list.isError()){
					m_nt_get_avatar_list_state = ENetLoadState.eSUCCEEDED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = eErrorCode.ERR_NONE;
				}else{
					m_nt_get_avatar_list_state = ENetLoadState.eFAILED;
					m_nt_req_state = ENetReqState.eAVAILABLE;
					LastError = (eErrorCode)m_api_get_avatar_list.GetErrorCode;
				}
			}
		}
	}
	/// <summary>
	/// Returns false without sending anything when another operation holds the slot, so callers
	/// must check the result or IsAvailable and retry later. The request is handed off before the
	/// states are set, and Update only sees those states on a later frame.
	/// </summary>
	public bool LoadGuildData ( uint i_guild_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		getGuildData.requestData client_data = new getGuildData.requestData();
		client_data.userId = m_user_id;
		client_data.guildId = i_guild_id;
		// API通信.
		m_api_get_guild_data.request( client_data );
		m_nt_guild_data_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eGUILD_DATA;
		
		return true;
	}

	/// <summary>
	/// Returns a freshly constructed GuildData with default fields unless the last guild data call
	/// succeeded. It does not say whether a call failed or is still pending; the Is* properties
	/// tell those cases apart.
	/// </summary>
	public GuildSceneController.GuildData GetGuildData ()
	{
		GuildSceneController.GuildData data = new GuildSceneController.GuildData();
		
		if( false == IsGuildDataRecieved )
			return data;

		getGuildData.responseData responseData = m_api_get_guild_data.getResponse();

		// The guild's display name field is filled from the response's masterName.
		data.m_name				= responseData.masterName;
		data.m_gp				= responseData.point;
		data.m_member_max		= responseData.memberMax;
		data.m_member_num		= responseData.memberCount;
		data.m_rank				= responseData.weeklyRank;
        data.m_best_rank        = responseData.bestRank;
		return data;
	}

	/// <summary>
	/// True for eREQUEST, eSUCCEEDED and eFAILED alike, so it stays true after the call finishes.
	/// Nothing in this class puts the guild data state back to eNONE.
	/// </summary>
	public bool IsGuildDataRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_guild_data_state );
		}
	}

	public bool IsGuildDataRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_guild_data_state );
		}
	}

	public bool IsGuildDataFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_guild_data_state );
		}
	}

	/// <summary>
	/// Queries the caller's own membership: userId and targetUserId are both the caller's own id.
	/// </summary>
	public bool LoadMemberData ()
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;

		getGuildMemberData.requestData client_data = new getGuildMemberData.requestData();
		client_data.userId = m_user_id;
		client_data.targetUserId = m_user_id;
		m_api_get_guild_member_data.request( client_data );
		m_nt_member_data_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eMEMBER_DATA;
		
		return true;
	}
	
	/// <summary>
	/// Returns default MemberData unless the member data call succeeded. Otherwise it converts the
	/// numeric codes in the response into flags.
	/// </summary>
	public GuildSceneController.MemberData GetMemberData ()
	{
		GuildSceneController.MemberData data = new GuildSceneController.MemberData();
		
		if( false == IsMemberDataRecieved )
			return data;

		getGuildMemberData.responseData responseData = m_api_get_guild_member_data.getResponse();

		data.m_guild_id		= responseData.guildId;
		// Only position 0 counts as leader and only state 1 counts as joined. For example,
		// position 2 with state 1 gives m_is_leader false and m_is_join true.
		data.m_is_leader	= ( 0 == responseData.position )? true: false; 
		data.m_is_join		= ( 1 == responseData.state )? true: false; 
		return data;
	}

	public bool IsMemberDataRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_member_data_state );
		}
	}
	
	public bool IsMemberDataRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_member_data_state );
		}
	}
	
	public bool IsMemberDataFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_member_data_state );
		}
	}

	/// <summary>
	/// Requests the member list of the given guild, sending the caller's own id alongside the guild
	/// id.
	/// </summary>
	public bool LoadMemberList ( uint i_guild_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		getGuildMemberList.requestData client_data = new getGuildMemberList.requestData();
		client_data.userId		= m_user_id;
		client_data.guildId		= i_guild_id;
		// API通信.
		m_api_get_guild_member_list.request( client_data );
		m_nt_member_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eMEMBER_LIST;
		
		return true;
	}

	/// <summary>
	/// Returns an empty list both when the call has not succeeded and when the response has no
	/// memberList. Otherwise it copies id, name and level of each member in response order.
	/// </summary>
	public List<GuildSceneController.GuildMemberData> GetMemberList ()
	{
		List<GuildSceneController.GuildMemberData> retlist = new List<GuildSceneController.GuildMemberData>();
		
		if( false == IsMemberListRecieved )
			return retlist;

		getGuildMemberList.responseData responseData = m_api_get_guild_member_list.getResponse();
		if( null == responseData.memberList )
			return retlist;
		foreach( getGuildMemberList.memberData responseList in responseData.memberList )
		{
			GuildSceneController.GuildMemberData data = new GuildSceneController.GuildMemberData();
			data.m_user_id	= responseList.userId;
			data.m_name		= responseList.userName;
			data.m_level	= responseList.level;
			retlist.Add(data);
		}
		return retlist;
	}

	public bool IsMemberListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_member_list_state );
		}
	}
	
	public bool IsMemberListRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_member_list_state );
		}
	}
	
	public bool IsMemberListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_member_list_state );
		}
	}

	/// <summary>
	/// count and page are passed through unchanged for paging; the response's totalCount lets the
	/// caller work out how many pages exist.
	/// </summary>
	public bool LoadGuildList ( uint i_guild_id, int i_count, int i_page )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;

		
		getJoinGuildList.requestData client_data = new getJoinGuildList.requestData();
		client_data.userId	= m_user_id;
		client_data.count	= i_count;
		client_data.page	= i_page;
		m_api_get_join_guild_list.request( client_data );
		m_nt_guild_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eJOIN_LIST;
		
		return true;
	}
	
	/// <summary>
	/// When the call has not succeeded, the result is returned as constructed, without a list
	/// assigned here. Otherwise m_total_count is copied and a new list is built from guildList in
	/// response order.
	/// </summary>
	public GuildSceneController.GuildListData GetGuildList ()
	{
		GuildSceneController.GuildListData retdata = new GuildSceneController.GuildListData();
		
		if( false == IsGuildListRecieved )
			return retdata;
		
		getJoinGuildList.responseData responseData = m_api_get_join_guild_list.getResponse();
		retdata.m_total_count = responseData.totalCount;
		retdata.m_join_guild_list = new List<GuildSceneController.JoinGuildData>();
		foreach( getJoinGuildList.listData responseData_guild in responseData.guildList )
		{
			GuildSceneController.JoinGuildData data = new GuildSceneController.JoinGuildData();
			data.m_guild_id			= responseData_guild.guildId;
			data.m_master_id		= responseData_guild.masterUserId;
			data.m_master_name		= responseData_guild.masterName;
			// The list response carries no per-guild details, so this field is left null for each
			// entry.
			data.m_guild_data		= null;
			retdata.m_join_guild_list.Add( data );
		}
		return retdata;
	}

	public bool IsGuildListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_guild_list_state );
		}
	}
	
	public bool IsGuildListRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_guild_list_state );
		}
	}
	
	public bool IsGuildListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_guild_list_state );
		}
	}

	/// <summary>
	/// Sends guild id, page and count with the caller's own id; the response fills GetRequestList.
	/// </summary>
	public bool LoadRequestList ( uint i_guild_id, int i_count, int i_page )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;

		
		getRequestGuildList.requestData client_data = new getRequestGuildList.requestData();
		client_data.userId	= m_user_id;
		client_data.guildId	= i_guild_id;
		client_data.page	= i_page;
		client_data.count	= i_count;
		m_api_get_request_list.request( client_data );
		m_nt_request_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eREQUEST_LIST;
		return true;
	}
	
	/// <summary>
	/// Returns an empty list until the request list call succeeds. The level arrives as text and is
	/// converted with int.Parse, which throws FormatException on non-numeric text and aborts the
	/// whole conversion.
	/// </summary>
	public List<GuildSceneController.GuildRequestData> GetRequestList ()
	{
		List<GuildSceneController.GuildRequestData> retlist = new List<GuildSceneController.GuildRequestData>();

		if( !IsRequestListRecieved )
        {
			return retlist;
        }

		getRequestGuildList.responseData responseData = m_api_get_request_list.getResponse();
		foreach( getRequestGuildList.listData responseList in responseData.requestList )
		{
			GuildSceneController.GuildRequestData data = new GuildSceneController.GuildRequestData();
			data.m_user_id	= responseList.userId;
			data.m_name		= responseList.userName;
			data.m_level	= int.Parse(responseList.level);
			retlist.Add(data);
		}
		return retlist;
	}

	public bool IsRequestListRequested {
		get {
			return !( ENetLoadState.eNONE == m_nt_request_list_state );
		}
	}
	
	public bool IsRequestListRecieved {
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_request_list_state );
		}
	}

	public bool IsRequestListFailed {
		get {
			return ( ENetLoadState.eFAILED == m_nt_request_list_state );
		}
	}

	/// <summary>
	/// Sends the caller's application to join the given guild. Success is read through
	/// IsRequestGuildSucceeded; this operation has no Get method.
	/// </summary>
	public bool RequestGuild ( uint i_guild_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		requestGuild.requestData client_data = new requestGuild.requestData();
		client_data.userId = m_user_id;
		client_data.guildId = i_guild_id;
		m_api_request_guild.request( client_data );
		m_nt_request_guild_state = ENetLoadState.eREQUEST;
		m_nt_req_state			 = ENetReqState.eREQUEST_GUILD;
		return true;
	}

	public bool IsRequestGuildRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_request_guild_state );
		}
	}
	
	public bool IsRequestGuildSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_request_guild_state );
		}
	}
	
	public bool IsRequestGuildFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_request_guild_state );
		}
	}

	/// <summary>
	/// Accepts the target user's application to the given guild on behalf of the caller. The
	/// outcome is only the success or failure state.
	/// </summary>
	public bool AcceptRequest ( string i_target_id, uint i_guild_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		acceptRequestGuild.requestData client_data = new acceptRequestGuild.requestData();
		client_data.userId = m_user_id;
		client_data.targetUserId = i_target_id;
		client_data.guildId = i_guild_id;
		m_api_accept_request.request( client_data );
		m_nt_accept_request_state = ENetLoadState.eREQUEST;
		m_nt_req_state			 = ENetReqState.eACCEPT_REQUEST;
		return true;
	}

	public bool IsAcceptRequestRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_accept_request_state );
		}
	}
	
	public bool IsAcceptRequestSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_accept_request_state );
		}
	}
	
	public bool IsAcceptRequestFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_accept_request_state );
		}
	}

	/// <summary>
	/// Rejects the target user's application to the given guild; the argument order matches
	/// AcceptRequest.
	/// </summary>
	public bool RejectRequest ( string i_target_user_id, uint i_guild_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		rejectRequestGuild.requestData client_data = new rejectRequestGuild.requestData();
		client_data.userId = m_user_id;
		client_data.targetUserId = i_target_user_id;
		client_data.guildId = i_guild_id;
		m_api_reject_request.request( client_data );
		m_nt_reject_request_state = ENetLoadState.eREQUEST;
		m_nt_req_state			 = ENetReqState.eREJECT_REQUEST;
		return true;
	}

	public bool IsRejectRequestRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_reject_request_state );
		}
	}
	
	public bool IsRejectRequestSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_reject_request_state );
		}
	}
	
	public bool IsRejectRequestFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_reject_request_state );
		}
	}
		
	/// <summary>
	/// Takes the id from the UserId property, which returns m_user_id, so it sends the same id as
	/// the other requests.
	/// </summary>
	public bool LeaveGuild ( uint i_guild_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;		
		
		leaveGuild.requestData client_data = new leaveGuild.requestData();
		client_data.userId = this.UserId;
		client_data.guildId = i_guild_id;
		m_api_leave_guild.request( client_data );
		m_nt_leave_guild_state = ENetLoadState.eREQUEST;
		m_nt_req_state			 = ENetReqState.eLEAVE_GUILD;
		return true;
	}
	
	public bool IsLeaveGuildRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_leave_guild_state );
		}
	}
	
	public bool IsLeaveGuildSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_leave_guild_state );
		}
	}
	
	public bool IsLeaveGuildFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_leave_guild_state );
		}
	}
	
	/// <summary>
	/// Removes the target user from the given guild. Note that the guild id comes first here, while
	/// AcceptRequest and RejectRequest take the target first.
	/// </summary>
	public bool ExpelGuild ( uint i_guild_id, string i_target_user_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;		
		
		expelGuild.requestData client_data = new expelGuild.requestData();
		client_data.userId			= m_user_id;
		client_data.guildId			= i_guild_id;
		client_data.targetUserId	= i_target_user_id;
		m_api_expel_guild.request( client_data );
		m_nt_expel_guild_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eEXPEL_GUILD;
		return true;
	}
	
	public bool IsExpelGuildRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_expel_guild_state );
		}
	}
	
	public bool IsExpelGuildSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_expel_guild_state );
		}
	}
	
	public bool IsExpelGuildFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_expel_guild_state );
		}
	}
	
	/// <summary>
	/// The API object takes the user id directly instead of a requestData structure.
	/// </summary>
	public bool CheckJoinGuild ()
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		m_api_check_join_guild.request( m_user_id );
		m_nt_check_join_guild_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eCHECK_JOIN_GUILD;
		return true;
	}
	
	/// <summary>
	/// Returns false both when the check has not succeeded and when joinFlag is anything other than
	/// 1. Callers use IsCheckJoinGuildFailed to tell a failed call from a refusal.
	/// </summary>
	public bool GetJoinFlag ()
	{
		if( false == IsCheckJoinGuildRecieved )
			return false;
		
		checkJoinGuildEnable.responseData data = m_api_check_join_guild.getResponse();

		return ( 1 == data.joinFlag );
	}
	
	public bool IsCheckJoinGuildRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_check_join_guild_state );
		}
	}
	
	public bool IsCheckJoinGuildRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_check_join_guild_state );
		}
	}
	
	public bool IsCheckJoinGuildFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_check_join_guild_state );
		}
	}
	
	/// <summary>
	/// Asks for the users that still need a greeting, passing only the caller's id.
	/// </summary>
	public bool LoadGreetingList ()
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		m_api_get_greeting_list.request( m_user_id );
		m_nt_greet_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eGREET_LIST;
		return true;
	}
	
	/// <summary>
	/// Returns a new empty list until the call succeeds. Otherwise it returns the response's
	/// TargetUserList without conversion.
	/// </summary>
	public List<string> GetGreetingList ()
	{
		if( false == IsGreetingListRecieved )
			return new List<string>();
		
		greetingData responseData = m_api_get_greeting_list.getResponse();
		return responseData.TargetUserList;
	}
	
	public bool IsGreetingListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_greet_list_state );
		}
	}
	
	public bool IsGreetingListRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_greet_list_state );
		}
	}
	
	public bool IsGreetingListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_greet_list_state );
		}
	}
	
	/// <summary>
	/// Clears only the greeting list state back to eNONE, so IsGreetingListRequested and
	/// IsGreetingListRecieved become false. Call it only after the request has finished, because of
	/// the eREQUEST check in GreetListUpdate.
	/// </summary>
	public void ResetGreetingList()
	{
		m_nt_greet_list_state = ENetLoadState.eNONE;
	}

	/// <summary>
	/// Sends a greeting from the caller to i_send_user_id; the numeric result is read through
	/// GetGreetBombResult.
	/// </summary>
	public bool GreetUser ( string i_send_user_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		m_api_greet_user.request( m_user_id, i_send_user_id );
		m_nt_greet_user_state	= ENetLoadState.eREQUEST;
		m_nt_req_state			= ENetReqState.eGREET_USER;
		return true;
	}

	/// <summary>
	/// Returns 0 until the greet call succeeds. Otherwise it returns the API object's response
	/// value unchanged.
	/// </summary>
	public uint GetGreetBombResult ()
	{
		if( false == IsGreetUserSucceeded )
			return 0;
		
		return m_api_greet_user.getResponse();
	}

	public bool IsGreetUserRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_greet_user_state );
		}
	}
	
	public bool IsGreetUserSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_greet_user_state );
		}
	}
	
	public bool IsGreetUserFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_greet_user_state );
		}
	}
	
	/// <summary>
	/// Same rule as ResetGreetingList: call it only after the greet call has completed. Otherwise
	/// GreetUserUpdate never frees the slot.
	/// </summary>
	public void ResetGreetUser ()
	{
		m_nt_greet_user_state = ENetLoadState.eNONE;
	}

	/// <summary>
	/// Unlike most requests, the user id is supplied by the caller, so any user's equipment can be
	/// requested.
	/// </summary>
	public bool LoadEquipList ( string i_user_id )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		m_api_get_equip_list.request( i_user_id );
		m_nt_get_equip_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eEQUIP_LIST;
		return true;
	}
	
	/// <summary>
	/// Returns a new default equipData until the call succeeds. Otherwise it returns the response
	/// as given by the API object.
	/// </summary>
	public equipData GetEquipList ()
	{
		if( false == IsEquipListRecieved )
			return new equipData();
		
		return m_api_get_equip_list.getResponse();
	}
	
	public bool IsEquipListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_get_equip_list_state );
		}
	}
	
	public bool IsEquipListRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_get_equip_list_state );
		}
	}
	
	public bool IsEquipListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_get_equip_list_state );
		}
	}
	
	/// <summary>
	/// Bomb figures are fetched through the startMainMenu API with the caller's id.
	/// </summary>
	public bool LoadBombData ()
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		m_api_start_main_menu.request( m_user_id );
		m_nt_get_bomb_data_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eBOMB_DATA;
		return true;
	}
	
	/// <summary>
	/// Returns default BombData until the call succeeds. bombCharge packs two values: the hundreds
	/// and above give the count held, and the last two digits give the charge.
	/// </summary>
	public GuildSceneController.BombData GetBombData ()
	{
		GuildSceneController.BombData retdata = new GuildSceneController.BombData();
		
		if( false == IsBombDataRecieved )
			return retdata;
		
		startMainMenu.responseData responseData = m_api_start_main_menu.getResponse();
		// For example, a bombCharge of 250 gives m_charge 50 and m_have_num 2. With integer
		// division, any value under 100 gives m_have_num 0.
		retdata.m_charge	= responseData.bombCharge % 100;
		retdata.m_have_num	= responseData.bombCharge / 100;
		retdata.m_max_num	= responseData.bombCount;
		
		return retdata;
	}
	
	public bool IsBombDataRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_get_bomb_data_state );
		}
	}
	
	public bool IsBombDataRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_get_bomb_data_state );
		}
	}
	
	public bool IsBombDataFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_get_bomb_data_state );
		}
	}
	
	/// <summary>
	/// Asks for the users who have greeted the caller; GetGreetedList converts the response.
	/// </summary>
	public bool LoadGreetedList ()
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		getGreetedList.requestData requestData = new getGreetedList.requestData();
		requestData.userId = m_user_id;
		m_api_get_greeted_list.request( requestData );
		m_nt_get_greeted_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eGET_GREETED_LIST;
		return true;
	}
	
	/// <summary>
	/// m_new_count is copied whenever the call has succeeded. The name array is only created when
	/// memberCount is above zero; otherwise m_greeted_list keeps its default from the constructor.
	/// </summary>
	public GuildSceneController.GreetedData GetGreetedList ()
	{
		GuildSceneController.GreetedData retlist = new GuildSceneController.GreetedData();
		
		if( false == IsGetGreetedListRecieved )
			return retlist;
		
		getGreetedList.responseData responseData = m_api_get_greeted_list.getResponse();
		retlist.m_new_count = responseData.newGreetedCount;
		if( 0 < responseData.memberCount )
		{
			// The array is sized from memberCount and filled from greetedList in order.
			// greetedList must not hold more than memberCount entries, or the index runs past the
			// end and throws IndexOutOfRangeException.
			retlist.m_greeted_list = new string[ responseData.memberCount ];
			int idx = 0;
			foreach( string greeter in responseData.greetedList )
			{
				retlist.m_greeted_list[ idx ] = greeter;
				idx++;
			}
		}
		return retlist;
	}

	public bool IsGetGreetedListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_get_greeted_list_state );
		}
	}
	
	public bool IsGetGreetedListRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_get_greeted_list_state );
		}
	}
	
	public bool IsGetGreetedListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_get_greeted_list_state );
		}
	}

	/// <summary>
	/// i_user_list must not be null: reading Length throws before the slot is claimed, so no
	/// request is sent. An empty array still sends a request, with listCount 0 and an empty target
	/// list.
	/// </summary>
	public bool LoadAvatarList ( string[] i_user_list )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		getAvatarUrlList.requestData requestData = new getAvatarUrlList.requestData();
		requestData.userId = m_user_id;
		requestData.listCount = (uint)i_user_list.Length;
		requestData.targetUserId = new List<string>();
		foreach( string user in i_user_list )
		{
			requestData.targetUserId.Add( user );
		}
		m_api_get_avatar_list.request( requestData );
		m_nt_get_avatar_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eGET_AVATAR_LIST;
		return true;
	}
	
	/// <summary>
	/// Returns an empty list until the avatar call succeeds. Otherwise it copies each user id with
	/// its avatar URL in response order.
	/// </summary>
	public List<GuildSceneController.AvatarData> GetAvatarList ()
	{
		List<GuildSceneController.AvatarData> retlist = new List<GuildSceneController.AvatarData>();
		
		if( false == IsGetAvatarListRecieved )
			return retlist;
		
		getAvatarUrlList.responseData responseData = m_api_get_avatar_list.getResponse();
		foreach( getAvatarUrlList.responseData.Data data in responseData.list )
		{
			GuildSceneController.AvatarData adt = new GuildSceneController.AvatarData();
			adt.m_user_id = data.userId;
			adt.m_url = data.avatarUrl;
			retlist.Add( adt );
		}
		return retlist;
	}
	
	public bool IsGetAvatarListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_get_avatar_list_state );
		}
	}
	
	public bool IsGetAvatarListRecieved
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_get_avatar_list_state );
		}
	}
	
	public bool IsGetAvatarListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_get_avatar_list_state );
		}
	}
	
	/// <summary>
	/// Marks the given users' greetings as seen. memberCount is taken from the copied list after
	/// the loop, so a three-element array gives 3. As in LoadAvatarList, a null array throws before
	/// the slot is claimed.
	/// </summary>
	public bool RequestSetGreetedList ( string[] i_user_list )
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		setConfirmGreetedList.requestData requestData = new setConfirmGreetedList.requestData();
		requestData.userId = m_user_id;
		requestData.greetedList = new List<string>();
		foreach( string user in i_user_list )
		{
			requestData.greetedList.Add( user );
		}
		requestData.memberCount = (uint)requestData.greetedList.Count;
		m_api_set_greeted_list.request( requestData );
		m_nt_set_greeted_list_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eSET_GREETED_LIST;
		return true;
	}
	
	public bool IsSetGreetedListRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_set_greeted_list_state );
		}
	}
	
	public bool IsSetGreetedListSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_set_greeted_list_state );
		}
	}
	
	public bool IsSetGreetedListFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_set_greeted_list_state );
		}
	}
	
	/// <summary>
	/// Only the caller's id is sent; the outcome is read through IsClearMemberStateSucceeded or
	/// IsClearMemberStateFailed.
	/// </summary>
	public bool RequestClearMemberState ()
	{
		if( ENetReqState.eAVAILABLE != m_nt_req_state )
			return false;
		
		clearGuildMemberState.requestData requestData = new clearGuildMemberState.requestData();
		requestData.userId = m_user_id;
		m_api_clear_member_state.request( requestData );
		m_nt_clear_member_st_state	= ENetLoadState.eREQUEST;
		m_nt_req_state				= ENetReqState.eCLEAR_MEM_STATE;
		return true;
	}

	public bool IsClearMemberStateRequested
	{
		get {
			return !( ENetLoadState.eNONE == m_nt_clear_member_st_state );
		}
	}
	
	public bool IsClearMemberStateSucceeded
	{
		get {
			return ( ENetLoadState.eSUCCEEDED == m_nt_clear_member_st_state );
		}
	}
	
	public bool IsClearMemberStateFailed
	{
		get {
			return ( ENetLoadState.eFAILED == m_nt_clear_member_st_state );
		}
	}
	
	/// <summary>
	/// True exactly when a Load or Request method would be accepted rather than return false.
	/// </summary>
	public bool IsAvailable
	{
		get {
			return ( ENetReqState.eAVAILABLE == m_nt_req_state );
		}
	}
	
	/// <summary>
	/// Exposes m_user_id as chosen in Start; it is null until Start has run.
	/// </summary>
	public string UserId
	{
		get {
			return m_user_id;
		}
	}
};
