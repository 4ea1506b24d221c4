/*
 * Plain record of the hardware facts an upgrade object reports.
 */
namespace Wrapper
{
	public class UpgradingHardwareInfo
	{
		public string caption;
		public string hardwareType;
		public int version;
		public bool needVersionUpgrade;
	}
}
