/*
 * Loads and saves a channel's calculation settings and graph setup under a given name. It wraps
 * both in a private holder object and passes that holder to AppSettings.
 */
using Wrapper;

namespace Settings {
    public static class AppChannelSettings {
        public static void Load(string name, WChannel channel) {
            AppSettings.Load(name, new Settings(channel));
        }

        public static void Save(string name, WChannel channel) {
            AppSettings.Save(name, new Settings(channel));
        }

        /// <summary>
        /// The holder carries only these two fields read from the channel, so nothing else about
        /// the channel is saved or loaded under the name.
        /// </summary>
        private class Settings {
            public Settings(WChannel channel) {
                CalculationSettings = channel.CalculationSettings;
                GraphSetup = channel.GraphSetup;
            }

            public WCalculationSettings CalculationSettings;
            public IGraphChannelSetup GraphSetup;
        }
    }
}
