/// <summary>
/// Treasure box grades. The values are the box type that TreasureSceneController switches on
/// (0 and 1 small box, 2 large box) and the index of BOX00000 to BOX00002.
/// </summary>
public class TreasureBoxManager
{
	public enum eBoxType
	{
		BRONZE = 0,
		SILVER = 1,
		GOLD = 2,
	}
}
