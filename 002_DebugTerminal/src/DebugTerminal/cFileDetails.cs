/*
 * Reads a file's name, extension, directory and size from FileInfo once at construction, and
 * compares its bytes with another file's. If the path is null or empty or the file is missing, the
 * fields keep their defaults, so the strings stay null and IsExist is false. Exceptions are caught
 * and recorded in IsException and LastError instead of being thrown. binCompareWith depends on
 * that recorded state and reads both files whole, so the size cap keeps memory use bounded.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace DebugTerminal {
    public class cFileDetails {
        /// <summary>
        /// Byte limit for either file in binCompareWith; a file of exactly this size is still
        /// compared.
        /// </summary>
        public const long MAX_FILE_SIZE = 8000000;

        public enum Comparing {
            NotEqual = 0,
            Equal,
            TooLarge,
            NotExist,
            Error
        }
        private string name;
        public string Name { get { return name; } }

        private string nameNoExt;

        public string NameNoExt { get { return nameNoExt; } }

        private string extension;

        public string Extension { get { return extension; } }

        private string fullPath;

        public string FullPath { get { return fullPath; } }

        private string pathOnly;

        public string PathOnly { get { return pathOnly; } }

        private long size;

        public long Size { get { return size; } }

        private bool isReadOnly;

        private bool isExist;

        public bool IsExist { get { return isExist; } }

        private bool isException;

        public bool IsException { get { return isException; } }

        private string lastError;

        public string LastError { get { return lastError; } }

        public cFileDetails(string FilePath) {
            ProcessFile(FilePath);
        }

        private void ProcessFile(string path) {
            try {
                if (path == null) { return; }
                if (path.Length == 0) { return; }
                FileInfo fi = new FileInfo(path);
                // Set before the early return, so IsExist reflects a missing file even when
                // nothing else is filled in.
                isExist = fi.Exists;

                if (!fi.Exists) { return; }

                fullPath = path;
                isReadOnly = fi.IsReadOnly;

                name = fi.Name;
                // The directory always ends with a backslash, ready for a file name to be
                // appended.
                pathOnly = fi.DirectoryName + @"\";
                extension = fi.Extension.TrimStart(new char[] { '.' });
                int i;
                // The name is searched backward for its last dot. "a.b.txt" gives "a.b", ".bashrc"
                // gives "", and a name without a dot is kept whole.
                for (i = name.Length - 1; i >= 0; i--) {
                    if (name[i] == '.') { break; }
                }
                nameNoExt = (i >= 0) ? name.Remove(i, (name.Length - i)) : name;
                size = fi.Length;

            } catch (Exception ex) {
                isException = true;
                lastError = ex.ToString();
            }
        }

        /// <summary>
        /// The checks run in order: both files exist, both are under the cap, then lengths match,
        /// then every byte matches. The cap uses this file's size from construction, but the bytes
        /// are read now. Any exception returns Error.
        /// </summary>
        public Comparing binCompareWith(string fileB) {
            try {
                if (!isExist) { return Comparing.NotExist; }
                if (!File.Exists(fileB)) { return Comparing.NotExist; }
                FileInfo fi = new FileInfo(fileB);
                if ((fi.Length > MAX_FILE_SIZE) || (size > MAX_FILE_SIZE)) { return Comparing.TooLarge; }
                byte[] fileA0 = File.ReadAllBytes(fullPath);
                byte[] fileB0 = File.ReadAllBytes(fileB);
                if (fileA0.Length == fileB0.Length) {
                    for (int i = 0; i < fileA0.Length; i++) {
                        if (fileA0[i] != fileB0[i]) { return Comparing.NotEqual; }
                    }
                    return Comparing.Equal;
                } else {
                    return Comparing.NotEqual;
                }
            } catch {
                return Comparing.Error;
            }
        }
    }
}
