/*
 * Holds a note being edited and enforces a maximum length measured in UTF-8 bytes. EnableOK and
 * NoteError are updated together on every assignment, so the OK button and the error text always
 * agree.
 */
namespace Antelope
{
    using System;
    using System.Windows;
    using System.Text;


    internal class LogNoteWindowVM : ViewModelBase
    {
        private string _noteString;
        private string _noteError;
        private int _maxLength;
        private bool _enableOK;

        /// <summary>
        /// The initial note is stored without the length check, and OK starts enabled even if that
        /// note is already too long.
        /// </summary>
        public LogNoteWindowVM(string note, int maxLen)
        {
            _noteString = note;
            _maxLength = maxLen;
            EnableOK = true;
            NoteError = null;
        }

        public bool EnableOK
        {
            get { return _enableOK; }
            set
            {
                _enableOK = value;
                OnPropertyChanged("EnableOK");
            }
        }

        public string NoteString
        {
            get { return _noteString; }
            set
            {
                string fullErrMsg = "Note too long";
                // Counts bytes, not characters. For example, with maxLen 4, "café" is 5 bytes and
                // is rejected even though it has 4 characters.
                int len = Encoding.UTF8.GetByteCount(value);
                if (len <= _maxLength)
                {
                    NoteError = null;
                    EnableOK = true;
                    _noteString = value;
                }
                else
                {
                    // The error state is published before the throw. The rejected value is never
                    // stored, so _noteString keeps its previous text.
                    NoteError = fullErrMsg;
                    EnableOK = false;
                    throw new Exception(fullErrMsg);
                }
            }
        }

        public string NoteError
        {
            get { return _noteError; }
            set
            {
                _noteError = value;
                OnPropertyChanged("NoteError");
            }
        }
    }
}
