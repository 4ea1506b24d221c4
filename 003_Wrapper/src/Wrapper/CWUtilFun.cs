using System;
using System.Globalization;
using System.IO;

namespace Wrapper
{
    /// <summary>
    /// Where log files go and what they are called.
    /// </summary>
    public static class CWUtilFun
    {
        /// <summary>
        /// The folder logs go to when none is chosen; it is made if missing.
        /// </summary>
        public static string GetLogFilesFolderPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Log Files");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A file in folder (the default folder when folder is empty) named after the prefix and
        /// the time now, e.g. "A_20240131_235959.txt".
        /// </summary>
        public static string GetLogFileName(string prefix, string extension, string folder)
        {
            if (string.IsNullOrEmpty(folder))
                folder = GetLogFilesFolderPath();
            return Path.Combine(folder, prefix + DateTime.Now.ToString("_yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + extension);
        }
    }
}
