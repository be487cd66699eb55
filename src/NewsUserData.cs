/// <summary>
/// Concrete news record; all parsing lives in NewsUserDataBase.
/// </summary>
public class NewsUserData : NewsUserDataBase
{
	public NewsUserData()
	{
	}
}
