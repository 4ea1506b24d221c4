/*
 * Holds application-wide strings: a caption and a data subfolder built from app settings when the
 * type is first used, plus fixed messages and the log file suffix.
 */
using System.Configuration;
using System.Windows.Controls;
using Wrapper;

namespace Antelope
{
	public class AppConsts
	{
		public readonly static string applicationCaption = ConfigurationManager.AppSettings[AppConfigKeys.Keys.applicationName] + " Application";
		/// <summary>
		/// Both ends carry a backslash; settings X and Y give \X\Y\.
		/// </summary>
		public readonly static string applicationDataSubFolder = @"\" + ConfigurationManager.AppSettings[AppConfigKeys.Keys.companyName] + @"\" + ConfigurationManager.AppSettings[AppConfigKeys.Keys.applicationName] + @"\";

		public const string cantReachDevice = "Communication error\nCannot reach the device";
		public const string calibrationFactorChanged = "Calibration Factor has changed.\nSave new settings ?";

        public const string LogFileSuffix = ".txt";
	}
}
