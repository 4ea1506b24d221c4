/*
 * Plain record of the upgrade file and user guidance WInternalUpgrading copies.
 */
namespace Wrapper
{
	public class UpgradingUserInfo
	{
		public string filePrefix;

		public string userInstruction;

		public int minVersion;

		public int upgradeTimeMinutes;
	}
}
