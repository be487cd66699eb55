/// <summary>
/// Item types of the present items sent to addPresent and getItemHistoryListFromType. They share
/// the server's itemType space, which is the ItemDataManager table id.
/// </summary>
public class PresentDataManager
{
	public enum eItemType
	{
		GUN_TYPE = (int)ItemDataManager.EItemDataTable.eGUN,
		SWORD_TYPE = (int)ItemDataManager.EItemDataTable.eSWD,
		GUARD_TYPE = (int)ItemDataManager.EItemDataTable.eGRD,
		ITEM_TYPE = (int)ItemDataManager.EItemDataTable.eITM,
		TREASURE = (int)ItemDataManager.EItemDataTable.eTRS,
		GAMEMONEY = (int)ItemDataManager.EItemDataTable.eGMY,
		// Real money (RMN00000) has no master table; it takes the first id past the tables.
		MONEY = (int)ItemDataManager.EItemDataTable.eNUM,
	}
}
