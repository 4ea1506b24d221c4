using Wrapper;

namespace Settings
{
    /// <summary>
    /// The log settings kept in the settings store: those a new channel window starts logging
    /// with, and those of the whole application.
    /// </summary>
    public static class AppLogSettings
    {
        private const string _perWindowName = "LogPerWindowSettings";
        private const string _perApplicationName = "LogPerApplicationSettings";

        public static LogPerWindowSettings GetPerWindow()
        {
            LogPerWindowSettings settings = new LogPerWindowSettings();
            AppSettings.Load(_perWindowName, settings);
            return settings;
        }

        public static LogPerApplicationSettings GetPerApplication()
        {
            LogPerApplicationSettings settings = new LogPerApplicationSettings();
            AppSettings.Load(_perApplicationName, settings);
            return settings;
        }

        public static void Set(LogPerWindowSettings settings)
        {
            AppSettings.Save(_perWindowName, settings);
        }

        public static void Set(LogPerApplicationSettings settings)
        {
            AppSettings.Save(_perApplicationName, settings);
        }
    }
}
