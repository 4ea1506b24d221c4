using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Wrapper;

namespace Settings
{
    /// <summary>
    /// A configuration: what each open main window shows, its heads and its logging, written to a
    /// configuration file.
    /// </summary>
    public static class AppConfigurationSettings
    {
        public class Window
        {
            public Window()
            {
                HeadChannels = new List<HeadChannelDetails>();
            }

            /// <summary>
            /// Null when the window keeps no logging of its own and takes the stored defaults.
            /// </summary>
            public LogPerWindowSettings LogSettings { get; set; }
            public List<HeadChannelDetails> HeadChannels { get; set; }
        }

        public class HeadChannelDetails
        {
            public string SerialNumber { get; set; }
            /// <summary>
            /// Null when the configuration does not say whether the head's settings are shown.
            /// </summary>
            public bool? SettingsExpanded { get; set; }
        }

        /// <summary>
        /// The windows written to the file; null when it cannot be read as a configuration.
        /// </summary>
        public static List<Window> Get(string fileName)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<Window>>(File.ReadAllText(fileName));
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the windows to the file, which then serves as the fixed configuration.
        /// </summary>
        public static void SetFixed(IEnumerable<Window> windows, string fileName)
        {
            File.WriteAllText(fileName, JsonConvert.SerializeObject(windows, Formatting.Indented));
        }
    }
}
