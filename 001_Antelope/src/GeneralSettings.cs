using System.Collections.Generic;
using Wrapper;

namespace Settings
{
    /// <summary>
    /// Application-wide preferences, kept in the settings store between runs. Get hands out a new
    /// object each time, so a caller edits its own copy and only Set makes the change stand.
    /// </summary>
    public class GeneralSettings
    {
        private const string _storeName = "GeneralSettings";

        /// <summary>
        /// What a start with StartupRestartDevices opens without asking: every device found, or
        /// the heads of the fixed configuration file.
        /// </summary>
        public enum OpenDeviceType
        {
            AllDevices,
            FixedConfiguration
        }

        public static GeneralSettings Get()
        {
            GeneralSettings settings = new GeneralSettings();
            AppSettings.Load(_storeName, settings);
            return settings;
        }

        public static void Set(GeneralSettings settings)
        {
            AppSettings.Save(_storeName, settings);
        }

        private GeneralSettings()
        {
            OnStartup = OpenDeviceType.AllDevices;
            FixedConfigFilename = string.Empty;
            UseUsbDevices = true;
            WirelessDevices = new List<WWirelessDeviceInfo>();
            EthernetDevices = new List<WEthernetDeviceInfo>();
            Rs232Ports = new List<WRs232PortInfo>();
        }

        /// <summary>
        /// The device lists are copied, so editing the copy's lists leaves the source as it was.
        /// </summary>
        public GeneralSettings(GeneralSettings source)
        {
            StartupRestartDevices = source.StartupRestartDevices;
            OnStartup = source.OnStartup;
            FixedConfigFilename = source.FixedConfigFilename;
            UseUsbDevices = source.UseUsbDevices;
            UseWirelessDevices = source.UseWirelessDevices;
            UseEthernetDevices = source.UseEthernetDevices;
            UseRS232Devices = source.UseRS232Devices;
            AllowFirmwareDowngrade = source.AllowFirmwareDowngrade;
            UseSoftwareRendering = source.UseSoftwareRendering;
            Use6Digits = source.Use6Digits;
            WirelessDevices = new List<WWirelessDeviceInfo>(source.WirelessDevices);
            EthernetDevices = new List<WEthernetDeviceInfo>(source.EthernetDevices);
            Rs232Ports = new List<WRs232PortInfo>(source.Rs232Ports);
        }

        public bool StartupRestartDevices { get; set; }
        public OpenDeviceType OnStartup { get; set; }
        public string FixedConfigFilename { get; set; }

        public bool UseUsbDevices { get; set; }
        public bool UseWirelessDevices { get; set; }
        public bool UseEthernetDevices { get; set; }
        public bool UseRS232Devices { get; set; }

        public bool AllowFirmwareDowngrade { get; set; }
        public bool UseSoftwareRendering { get; set; }
        public bool Use6Digits { get; set; }

        public List<WWirelessDeviceInfo> WirelessDevices { get; set; }
        public List<WEthernetDeviceInfo> EthernetDevices { get; set; }
        public List<WRs232PortInfo> Rs232Ports { get; set; }
    }
}
