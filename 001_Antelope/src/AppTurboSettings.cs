using Antelope;

namespace Settings
{
    /// <summary>
    /// Turbo setup kept in the settings store for each head, by its serial number.
    /// </summary>
    public static class AppTurboSettings
    {
        /// <summary>
        /// A head with nothing stored gets the defaults of a new TurboSettings.
        /// </summary>
        public static TurboSettings Get(string serialNumber)
        {
            TurboSettings settings = new TurboSettings();
            AppSettings.Load(storeName(serialNumber), settings);
            return settings;
        }

        public static void Set(string serialNumber, TurboSettings settings)
        {
            AppSettings.Save(storeName(serialNumber), settings);
        }

        private static string storeName(string serialNumber)
        {
            return "TurboSettings " + serialNumber;
        }
    }
}
