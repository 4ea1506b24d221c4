/*
 * Holds one name and value pair a log channel recorded, unchanged after construction.
 */
namespace Wrapper
{
	public class WLogSetting
	{
		public WLogSetting(string name, string value)
		{
			m_name = name;
			m_value = value;
		}

		public string Name
		{
			get { return m_name; }
		}

		public string Value
		{
			get { return m_value; }
		}

		private string m_name;
		private string m_value;
	}
}
