using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Settings {
    /// <summary>
    /// Named settings kept as one JSON object in a file, so they persist between runs.
    /// </summary>
    public static class AppSettings {
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Wrapper", "settings.json");

        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { Error = Module1.MarkErrorHandled };

        /// <summary>
        /// Fills value from the settings stored under name; a missing file or name leaves it as it is.
        /// </summary>
        public static void Load(string name, object value) {
            JToken stored;
            if (ReadAll().TryGetValue(name, out stored))
                JsonConvert.PopulateObject(stored.ToString(), value, s_settings);
        }

        public static void Save(string name, object value) {
            JObject all = ReadAll();
            all[name] = JToken.Parse(JsonConvert.SerializeObject(value, s_settings));
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, all.ToString());
        }

        private static JObject ReadAll() {
            return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }
    }
}
