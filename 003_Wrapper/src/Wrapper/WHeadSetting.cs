using cliext;
using CliUtil;

namespace Wrapper
{
	public class WHeadSetting
	{
		/// <summary>
		/// Stores the native setting pointer as given, without copying or owning it.
		/// </summary>
		public unsafe WHeadSetting(CHeadSetting* setting)
		{
			m_setting = setting;
		}

		private unsafe CHeadSetting* m_setting;
	}
}
