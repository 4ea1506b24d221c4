using Settings;

namespace Antelope
{
    /// <summary>
    /// What the first main window opens at start: the configuration file given on the command
    /// line; else, where the settings restart devices, every device found or the fixed
    /// configuration's heads; else the devices the user selects.
    /// </summary>
    public class StartupChoice
    {
        public StartupChoice(string configPath, GeneralSettings settings)
        {
            if (!string.IsNullOrEmpty(configPath))
            {
                ConfigurationFile = configPath;
            }
            else if (settings.StartupRestartDevices)
            {
                if (settings.OnStartup == GeneralSettings.OpenDeviceType.FixedConfiguration)
                {
                    // With no fixed file chosen the user selects, as without a restart.
                    if (!string.IsNullOrEmpty(settings.FixedConfigFilename))
                        ConfigurationFile = settings.FixedConfigFilename;
                }
                else
                {
                    OpenAll = true;
                }
            }
        }

        /// <summary>
        /// Null when no configuration is opened.
        /// </summary>
        public string ConfigurationFile { get; private set; }

        /// <summary>
        /// Every device found is opened, without the user selecting.
        /// </summary>
        public bool OpenAll { get; private set; }
    }
}
