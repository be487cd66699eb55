/// <summary>
/// Concrete item-set record; all parsing lives in ItemSetDataBase.
/// </summary>
public class ItemSetData : ItemSetDataBase
{
	public ItemSetData()
	{
	}
}
