/// <summary>
/// Concrete QuestDataBase adding nothing, letting QuestDataManager instantiate rows.
/// </summary>
public class QuestData : QuestDataBase
{
	public QuestData() : base() {}
}
