using System;
using System.Collections.Generic;

namespace Settings
{
    /// <summary>
    /// Lists of recently used files kept in the settings store, each under its own name: the
    /// newest first, each file once, at most MaxCount of them.
    /// </summary>
    public static class AppRecentFiles
    {
        public const string ConfigurationFiles = "RecentConfigurationFiles";
        public const string LogFiles = "RecentLogFiles";
        public const int MaxCount = 10;

        public static List<string> Get(string listName)
        {
            List<string> files = new List<string>();
            AppSettings.Load(listName, files);
            return files;
        }

        /// <summary>
        /// Puts the file first; a file already listed (the same path in any letter case) moves
        /// there, and the oldest beyond MaxCount drop off.
        /// </summary>
        public static void Add(string listName, string fileName)
        {
            List<string> files = Get(listName);
            files.RemoveAll(f => string.Equals(f, fileName, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, fileName);
            if (files.Count > MaxCount)
                files.RemoveRange(MaxCount, files.Count - MaxCount);
            AppSettings.Save(listName, files);
        }
    }
}
