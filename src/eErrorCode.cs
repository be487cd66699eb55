/// <summary>
/// Error codes of the API calls. ERR_NONE is the only success value; the server's result codes
/// and the client's own codes share this list. ERR_MAINTENANCE is the code that ErrorDialog shows
/// as maintenance (0x7FFF0000); the transport error code (2147483646) stays outside the list.
/// </summary>
public enum eErrorCode
{
	ERR_NONE = 0,

	// server result codes
	ERR_GUILD_NOT_FOUND = 1,
	ERR_GUILD_REQUEST_TOO_MANY = 2,
	ERR_GREETING_GREET_USER_GREETED = 3,
	ERR_GREETING_GREET_USER_USER_NO_GUILD_MEMBER = 4,
	ERR_GREETING_GREET_USER_TARGET_NO_GUILD_MEMBER = 5,
	ERR_HELPER_GET_HELPER_NO_GUILD = 6,
	BILLINGRESULT_GAMEMONEY_MAX = 7,
	RETRY_UNMATCH = 8,

	// client codes
	ERR_UNKNOWN_RESPONSE = 101,
	ASSET_BUNDLE_DOWNLOAD_ERROR = 102,
	SHOP_ACTIVE_ITEM_NULL_ERROR = 103,
	BILLING_ITEM_DATA_NULL_ERROR = 104,
	IN_APP_BILLING_MANAGER_NULL_ERROR = 105,
	BILLING_ITEM_DATA_MANAGER_NULL_ERROR = 106,
	FINISH_BILLING_NULL_ERROR = 107,
	ACHIEVEMENT_API = 108,
	RANKING_API = 109,

	ERR_MAINTENANCE = 0x7FFF0000,
}
