// Plain stand-in for the data types of the Gaia platform SDK (namespace GaiaTypes): a person as the
// sign-in service reports it.
namespace GaiaTypes
{
	public class PeopleData
	{
		private string m_id;
		private string m_display_name;

		public PeopleData(string i_id, string i_display_name)
		{
			m_id = i_id;
			m_display_name = i_display_name;
		}

		public string GetId() { return m_id; }
		public string GetDisplayName() { return m_display_name; }
	}
}
