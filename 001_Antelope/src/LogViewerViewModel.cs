/*
 * View model for a log-file viewer window built over a WLogChannelGroup. The constructor only
 * stores the group and sets defaults. Init creates the channel list, numeric and graph child view
 * models and subscribes to group and channel events, and Dispose undoes that only if Init
 * completed, then closes the group. A log reader pushes progress and errors through
 * LogReaderNotification, which builds the status text and progress value that the error, warning,
 * button and progress-bar properties derive from. It also edits the user note under a UTF-8 byte
 * limit and writes it back into the log file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Wrapper;


namespace Antelope
{
    public class LogViewerViewModel : ChannelWindowViewModel
    {
        #region Constructors

        /// <summary>
        /// Stores the group and sets defaults only; the child view models and event subscriptions
        /// are created later by Init.
        /// </summary>
        public LogViewerViewModel(WLogChannelGroup logChannelGroup)
        {
            AppTrace.Trace(Module.LogViewer, Level.L1, "LogViewerViewModel ctor begin");

            _logChannelGroup = logChannelGroup; 

            _readingsView = ReadingsView.Standard;

            _openFileAsTextCommand = new RelayCommand(param => OpenFileAsText());

            _logReaderStatus = "\n\n\n";

            // Stays false until Init finishes, so Dispose skips tearing down child view models
            // that were never created, including when Init throws part way through.
            _init = false;
            AppTrace.Trace(Module.LogViewer, Level.L1, "LogViewerViewModel ctor end");
        }


        /// <summary>
        /// Until this runs, the three child view model properties return null and no channel events
        /// are handled.
        /// </summary>
        public void Init(AppWindowCommands appWindowCommands)
        {
            AppTrace.Trace(Module.LogViewer, Level.L1, "LogViewerViewModel Init begin");
            UiUtil.ShowWaitUi();

            // First throws InvalidOperationException on an empty sequence, so the group must hold
            // at least one channel here.
            _logChannelGroup.SelectedChannel = _logChannelGroup.Channels.First();

            _logChannelContainerVM = new LogChannelContainerViewModel(_logChannelGroup, appWindowCommands);

            // Handed to the numeric view so it can switch between standard and numeric readings;
            // CanToggleReadingsView always allows it.
            ICommand toggleReadingsViewCommand = new RelayCommand(param => ToggleReadingsView(), param => CanToggleReadingsView());

            _numericVM = new NumericViewViewModel(this, _logChannelGroup, toggleReadingsViewCommand);

            _graphContainerVM = new GraphContainerViewModel(_logChannelGroup, this);

            // Each of these four subscriptions is removed again in Dispose.
            _logChannelGroup.GraphSetup.DisplayModeChangedEvent += onGraphDisplayModeChanged;
            _graphContainerVM.CanChangeDisplayModeChangedEvent += onCanChangeDisplayModeChanged;

            _logChannelGroup.ChannelsAddedEvent += onChannelsAdded;
            _logChannelGroup.ChannelRemovedEvent += onChannelRemoved;
            // Replays the channels already present through the add handler so they get
            // NewDataEvent hookups too. This must come after _logChannelContainerVM is created,
            // because the handler returns early while that field is null.
            onChannelsAdded(0, _logChannelGroup.Channels);

            // The note is seeded straight into the field, bypassing the size check in the
            // NoteString setter.
            _noteString = _logChannelGroup.UserComment;

            // Full refresh so every binding re-reads now that the children exist.
            OnPropertyChanged("");

            _init = true;

            AppTrace.Trace(Module.LogViewer, Level.L1, "LogViewerViewModel Init end");
        }


        public override void Dispose()
        {
            AppTrace.Trace(Module.LogViewer, Level.L1, "LogViewerViewModel Dispose begin");

            if (_init)
            {
                // Events are detached before the children are disposed so no handler runs against
                // a half-disposed view model.
                _logChannelGroup.GraphSetup.DisplayModeChangedEvent -= onGraphDisplayModeChanged;
                _graphContainerVM.CanChangeDisplayModeChangedEvent -= onCanChangeDisplayModeChanged;
                _logChannelGroup.ChannelsAddedEvent -= onChannelsAdded;
                _logChannelGroup.ChannelRemovedEvent -= onChannelRemoved;

                _logChannelContainerVM.Dispose();
                _numericVM.Dispose();
                _graphContainerVM.Dispose();

                // Nulling the children makes onChannelsAdded return early and CanChangeDisplayMode
                // report false after disposal.
                _logChannelContainerVM = null;
                _numericVM = null;
                _graphContainerVM = null;

                // Runs every remaining cleanup action, unhooking NewDataEvent from channels that
                // were never removed.
                _cleanupHandlers.Dispose();
            }

            // The group is closed even when Init never ran.
            AppMain.Instance.CloseChannelGroup(_logChannelGroup);
            // With the group null, DisplayMode, IsUTF8Format and SomeChannelExists fall back to
            // their defaults.
            _logChannelGroup = null;

            base.Dispose();

            AppTrace.Trace(Module.LogViewer, Level.L1, "LogViewerViewModel Dispose end");
        }

        #endregion

        /// <summary>
        /// Goes through the notification setter like any reader error. BuildFileErrorMessage has no
        /// branch of its own for LoadingFileFailed, so the generic failed-to-load text with the
        /// file name is shown.
        /// </summary>
        public void ShowLoadingFileFailedsMessage()
        { 
            LogReaderNotification = new LogReaderInfo(LogError.LoadingFileFailed);
        }

        /// <summary>
        /// Data from any channel is reported as the same NumericDataEvent, without saying which
        /// channel it came from.
        /// </summary>
        void onNewData(WChannel channel)
        {
            OnNumericDataEvent();
        }

        #region public props

        public IPageViewModel LogChannelContainerViewModel
        {
            get { return _logChannelContainerVM; }
        }


        public IPageViewModel NumericViewModel
        {
            get { return _numericVM; }
        }


        public IPageViewModel GraphContainerViewModel
        {
            get { return _graphContainerVM; }
        }

        #endregion


        #region Readings view

        public enum ReadingsView
        {
            Standard = 0,
            Numeric
        }


        public ReadingsView ReadingsViewType
        {
            get
            { return _readingsView; }
            set
            {
                _readingsView = value;
                OnPropertyChanged("ReadingsViewType");
            }
        }


        /// <summary>
        /// Switching back to Standard also clears HideStatistics on the numeric view; switching to
        /// Numeric leaves it unchanged.
        /// </summary>
        private void ToggleReadingsView()
        {
            if (ReadingsViewType == ReadingsView.Standard)
            {
                ReadingsViewType = ReadingsView.Numeric;
            }
            else
            {
                ReadingsViewType = ReadingsView.Standard;
                _numericVM.HideStatistics = false;
            }
        }


        private bool CanToggleReadingsView()
        {
            return true;
        }


        /// <summary>
        /// Hooks NewDataEvent on each new channel and records, per channel, how to unhook it again.
        /// </summary>
        void onChannelsAdded(int index, IEnumerable<WChannel> channels)
        {
            if (_logChannelContainerVM == null) // NULL if logViewerVM was disposed
            {
                return;
            }
            foreach (var newChannel in channels)
            {
                // The delegate is kept in a variable so the cleanup action removes this exact
                // instance; each loop pass captures its own newChannel.
                Action newDataDelegate = () => onNewData(newChannel);
                newChannel.NewDataEvent += newDataDelegate;
                _cleanupHandlers.Add(newChannel, () => newChannel.NewDataEvent -= newDataDelegate);
            }

            OnPropertyChanged("SomeChannelExists");
        }


        /// <summary>
        /// Expects the channel to have been added first, since Cleanup throws for an unknown
        /// channel.
        /// </summary>
        void onChannelRemoved(WChannel removedChannel)
        {
            _cleanupHandlers.Cleanup(removedChannel);
            OnPropertyChanged("SomeChannelExists");
        }


        void onGraphDisplayModeChanged()
        {
            OnPropertyChanged("DisplayMode");
        }

        /// <summary>
        /// Without a group, reads report SelectedChannel and writes are ignored.
        /// </summary>
        public GraphDisplayMode DisplayMode
        {
            get
            {
                if (_logChannelGroup == null)
                {
                    return GraphDisplayMode.SelectedChannel;
                }
                return _logChannelGroup.GraphSetup.DisplayMode;
            }
            set
            {
                if (_logChannelGroup == null)
                {
                    return;
                }
                // Writes only on a real change, so the wait UI is not shown for no-op sets; the
                // DisplayMode change notification comes from onGraphDisplayModeChanged, not from
                // this setter.
                if (_logChannelGroup.GraphSetup.DisplayMode != value)
                {
                    UiUtil.ShowWaitUi();
                    _logChannelGroup.GraphSetup.DisplayMode = value;
                }
            }
        }


        void onCanChangeDisplayModeChanged()
        {
            OnPropertyChanged("CanChangeDisplayMode");
        }


        public bool CanChangeDisplayMode
        {
            get
            {
                if (_graphContainerVM == null)
                {
                    return false;
                }
                return _graphContainerVM.CanChangeDisplayMode;
            }
        }

        #endregion


        #region Log file reader status

        public string LogReaderStatus
        {
            get { return _logReaderStatus; }
            set
            {
                _logReaderStatus = value;
                OnPropertyChanged("LogReaderStatus");
            }
        }


        /// <summary>
        /// Text pieces that the notification setter and BuildFileErrorMessage join with line breaks
        /// into status messages.
        /// </summary>
        private class LogErrorMessage
        {
            public const string LoadingFile = "Loading log file:";
            public const string DefaultError = "Failed to load file:";
            public const string ErrorHasFound = "An error has been found in file:";
            public const string ViewerCantShowFile = "The Viewer can't show the file!";
            public const string WrongVersion = "Wrong log file version:";
            public const string OpenFileDefaultEditor = "To open it with your default text editor press 'Open'.";
            public const string InvalidFile = "is not a valid log file.";
            public const string NoDataHasFound = "No data has been found in file:";
            public const string AtLineNumber = "at line number: ";
            public const string SmallerTimestamp = "The timestamp is smaller than the one in the previous reading.";
            public const string MissingHeaderData = "Missing data in header.";
            public const string MissingTimestamp = "Missing timestamp value at line number: ";
            public const string MaxDataLines = "Maximum number of data lines read[1,000,000].\nThe rest were ignored.";
        }


        /// <summary>
        /// Turns each reader notification into status text and progress. Ok hides the status panel,
        /// ReadingLines updates the progress text and value, MaximumReadings shows the line-limit
        /// warning, and every other code becomes an error message.
        /// </summary>
        public LogReaderInfo LogReaderNotification
        {
            get { return _logReaderNotification; }
            set
            {
                _logReaderNotification = value;

                if (_logReaderNotification.EnumVal == LogError.Ok)
                {
                    LogReadingStatusVisibility = false;
                }
                else if (_logReaderNotification.EnumVal == LogError.ReadingLines)
                {
                    // Progress needs a known line count: with zero lines this returns before any
                    // text or refresh, which also avoids dividing by zero.
                    if (LogFileNumOfLines == 0)
                    {
                        return;
                    }
                    LogReaderStatus = LogErrorMessage.LoadingFile;
                    LogReaderStatus += "\n";
                    LogReaderStatus += LogFileName;
                    LogReaderStatus += "\n\n";
                    LogReaderStatus += "Reading " + _logReaderNotification.IntVal.ToString() + " lines of " + LogFileNumOfLines.ToString();

                    // Scales progress to MaximumValue. Example: 2500 of 20000 lines uses a maximum
                    // of 1000, giving 2500 / 20000 * 1000 = 125; 500 of 5000 lines uses 100,
                    // giving 10.
                    LogReadingPercentDone = ((double)_logReaderNotification.IntVal / (double)LogFileNumOfLines) * MaximumValue;
                }
                else if (_logReaderNotification.EnumVal == LogError.MaximumReadings)
                {
                    LogReaderStatus = LogErrorMessage.MaxDataLines;
                }
                else
                {
                    LogReaderStatus = BuildFileErrorMessage(_logReaderNotification.EnumVal, _logReaderNotification.IntVal, _logReaderNotification.StringVal);
                }

                // Full refresh so HasError, HasWarning, ShowProgressBar and the other derived
                // flags are re-read.
                OnPropertyChanged("");
            }
        }


        /// <summary>
        /// Any code other than Ok, ReadingLines and MaximumReadings counts as an error; null means
        /// nothing has been reported yet.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (_logReaderNotification == null)
                {
                    return false;
                }
                return ((_logReaderNotification.EnumVal != LogError.Ok) && (_logReaderNotification.EnumVal != LogError.ReadingLines) && (_logReaderNotification.EnumVal != LogError.MaximumReadings));
            }
        }


        /// <summary>
        /// Only the line-limit code is a warning; it is neither an error nor plain progress.
        /// </summary>
        public bool HasWarning
        {
            get
            {
                if (_logReaderNotification == null)
                {
                    return false;
                }
                return (_logReaderNotification.EnumVal == LogError.MaximumReadings);
            }
        }


        /// <summary>
        /// Offers opening in an external editor for every error except InvalidFile.
        /// </summary>
        public bool ShowOpenButton
        {
            get
            {
                if (_logReaderNotification == null)
                {
                    return false;
                }
                return (HasError && (_logReaderNotification.EnumVal != LogError.InvalidFile));
            }
        }


        public bool ShowProgressBar
        {
            get
            {
                // Reduces to "visible and not a warning", so the bar hides when the panel is
                // closed or when the maximum-readings warning is shown.
                return (LogReadingStatusVisibility && ((LogReadingStatusVisibility == false) || (HasWarning == false)));
            }
        }


        public bool ShowNotificationIcon
        {
            get
            {
                if (_logReaderNotification == null)
                {
                    return false;
                }
                return (HasError || HasWarning);
            }
        }
        
        

        /// <summary>
        /// Progress bar range, chosen by file size: 9999 lines gives 100 steps, 10000 or more gives
        /// 1000.
        /// </summary>
        public double MaximumValue
        {
            get
            {
                if (LogFileNumOfLines < 10000)
                {
                    return 100;
                }
                return 1000;
            }
        }

        #endregion


        #region Note

        public string LogFilePath
        {
            get
            {
                return _logFilePath;
            }
            set
            {
                _logFilePath = value;
                OnPropertyChanged("LogFilePath");
            }
        }


        /// <summary>
        /// Needs LogFilePath set, because FileInfo throws for a null or empty path.
        /// </summary>
        public string LogFileName
        {
            get
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(LogFilePath);
                return fileInfo.Name;
            }
        }


        /// <summary>
        /// The limit is counted in UTF-8 bytes, not characters. Example: with MaxNoteSize 10, five
        /// 'é' characters (10 bytes) pass and six (12 bytes) are rejected.
        /// </summary>
        public string NoteString
        {
            get
            {
                return _noteString;
            }
            set
            {
                string errorMsg = "Note too long";
                int maxSize = _logChannelGroup.MaxNoteSize;
                int numBytes = Encoding.UTF8.GetByteCount(value);

                if (numBytes <= maxSize)
                {
                    NoteError = null;
                    _canSaveNote = true;
                    _noteString = value;
                }
                else
                {
                    // NoteError and _canSaveNote are set before throwing, so the error text shows
                    // and saving is disabled while the stored note keeps its previous value.
                    NoteError = errorMsg;
                    _canSaveNote = false;
                    throw new Exception(errorMsg);
                }
            }
        }


        public string NoteError
        {
            get
            {
                return _noteError;
            }
            set
            {
                _noteError = value;
                OnPropertyChanged("NoteError");
            }
        }


        /// <summary>
        /// Raises no change notification. It must be set before ReadingLines notifications arrive,
        /// because a zero count makes them do nothing.
        /// </summary>
        public int LogFileNumOfLines
        {
            get
            {
                return _logFileNumOfLines;
            }
            set
            {
                _logFileNumOfLines = value;
            }
        }


        public double LogReadingPercentDone
        {
            get
            {
                return _percentDone;
            }
            set
            {
                _percentDone = value;
                OnPropertyChanged("LogReadingPercentDone");
            }
        }


        public bool LogReadingStatusVisibility
        {
            get
            {
                return _logReadingStatusVisibility;
            }
            set
            {
                _logReadingStatusVisibility = value;
                OnPropertyChanged("LogReadingStatusVisibility");
            }
        }


        /// <summary>
        /// Info colour while the maximum-readings warning is shown, white otherwise.
        /// </summary>
        public Brush MessageBackground
        {
            get
            {
                if (HasWarning)
                {
                    return SystemColors.InfoBrush;
                }
                return Brushes.White;
            }
        }

        #endregion


        private string BuildFileErrorMessage(LogError logError, int lErrorLine, string textline)
        {
            string msg = string.Empty;

            if (logError == LogError.FailedToOpen)
            {
                msg = LogErrorMessage.ErrorHasFound;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.ViewerCantShowFile;
                msg += "\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else if (logError == LogError.InvalidFile)
            {
                msg = LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.InvalidFile;
            }
            else if (logError == LogError.WrongVersion)
            {
                msg = LogErrorMessage.WrongVersion;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else if (logError == LogError.NoData)
            {
                msg = LogErrorMessage.NoDataHasFound;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else if (logError == LogError.BadDataReading)
            {
                msg = LogErrorMessage.ErrorHasFound;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.AtLineNumber;
                msg += lErrorLine.ToString();
                msg += "\n\n";
                msg += LogErrorMessage.ViewerCantShowFile;
                msg += "\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else if (logError == LogError.BadTimestamp)
            {
                msg = LogErrorMessage.ErrorHasFound;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.AtLineNumber;
                msg += lErrorLine.ToString();
                msg += "\n\n";
                msg += LogErrorMessage.SmallerTimestamp;
                msg += "\n\n";
                msg += LogErrorMessage.ViewerCantShowFile;
                msg += "\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else if (logError == LogError.MissingHeaderData)
            {
                msg = LogErrorMessage.ErrorHasFound;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.MissingHeaderData;
                msg += "\n\n";
                msg += LogErrorMessage.ViewerCantShowFile;
                msg += "\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else if (logError == LogError.MissingTimestamp)
            {
                msg = LogErrorMessage.ErrorHasFound;
                msg += "\n";
                msg += LogFileName;
                msg += "\n\n";
                msg += LogErrorMessage.MissingTimestamp;
                msg += lErrorLine.ToString();
                msg += "\n\n";
                msg += LogErrorMessage.ViewerCantShowFile;
                msg += "\n";
                msg += LogErrorMessage.OpenFileDefaultEditor;
            }
            else
            {
                // Any code without its own branch gets the generic failure text and the file name.
                msg = LogErrorMessage.DefaultError;
                msg += "\n";
                msg += LogFileName;
            }

            return msg;
        }


        /// <summary>
        /// Hands the path to Process.Start, which opens it with the program associated with its
        /// file type; any failure is swallowed, so nothing is shown to the user.
        /// </summary>
        private void OpenFileAsText()
        {
            try
            {
                Process proc;
                proc = System.Diagnostics.Process.Start(LogFilePath);
            }
            catch
            {
                return;
            }
        }


        #region Commands

        public ICommand OpenFileAsTextCommand
        {
            get { return _openFileAsTextCommand; }
        }


        /// <summary>
        /// Created on first read and cached, so bindings always get the same command.
        /// </summary>
        public ICommand CloseMessageCommand
        {
            get
            {
                if (_closeMessageCommand == null)
                {
                    _closeMessageCommand = new RelayCommand(param => CloseMessage());
                }
                return _closeMessageCommand;
            }
        }


        /// <summary>
        /// Enabled only for UTF-8 log files, and only while the last note edit fitted the size
        /// limit.
        /// </summary>
        public ICommand SaveNoteCommand
        {
            get
            {
                if (_saveNoteCommand == null)
                {
                    _saveNoteCommand = new RelayCommand(param => SaveNote(), param => CanSaveNote());
                }
                return _saveNoteCommand;
            }
        }


        public bool IsUTF8Format
        {
            get
            {
                if (_logChannelGroup == null)
                {
                    return false;
                }
                return _logChannelGroup.IsUTF8Format;
            }
        }

        /// <summary>
        /// Explains the disabled save button for files that are not in UTF-8 format.
        /// </summary>
        public string SaveNoteToolTip
        {
            get
            {
                if (IsUTF8Format == false)
                {
                    return "Old log version. Cannot amend notes";
                }
                return "Save notes";
            }
        }


        bool CanSaveNote()
        {
            if (IsUTF8Format == false)
            {
                return false;
            }
            return _canSaveNote;
        }

        #endregion


        public bool ShowLargeNumericButton
        {
            get
            {
                return false;
            }
        }


        #region Commands - functions

        /// <summary>
        /// Hides the status panel; ShowProgressBar derives from the same flag.
        /// </summary>
        private void CloseMessage()
        {
            LogReadingStatusVisibility = false;
        }


        /// <summary>
        /// Writes the current note into the log file's comment line through the group; CanSaveNote
        /// decides whether this can run.
        /// </summary>
        void SaveNote()
        {
            _logChannelGroup.ChangeCommentLineInFile(_logFilePath, _noteString);
        }

        #endregion


        /// <summary>
        /// Each read builds a new wrapper whose log prefix is the log file name without its
        /// extension, so run1.txt gives run1.
        /// </summary>
        public override ILoggingViewModel Logging
        {
            get
            {
                return new LoggingViewModel() { Owner = this };
            }
        }

        class LoggingViewModel : NullLoggingViewModel, ILoggingViewModel
        {
            public LogViewerViewModel Owner;
            string ILoggingViewModel.LogFilePrefix
            {
                get
                {
                    return Path.GetFileNameWithoutExtension(Owner.LogFilePath);
                }
            }
        }

        #region ChannelWindowViewModel

        /// <summary>
        /// A null path gives a null title; if Path.GetFileName throws on a malformed path, the
        /// exception is swallowed and the title stays empty.
        /// </summary>
        public override string WindowTitle
        {
            get
            {
                string title = string.Empty;
                try
                {
                    title = Path.GetFileName(_logFilePath);
                }
                catch
                {
                }
                return title;
            }
        }


        /// <summary>
        /// False after disposal or when the group has no channel list.
        /// </summary>
        public override bool SomeChannelExists
        {
            get
            {
                if (_logChannelGroup == null || _logChannelGroup.Channels == null)
                {
                    return false;
                }
                return _logChannelGroup.Channels.Count() > 0;
            }
        }  

        #endregion


        WLogChannelGroup _logChannelGroup;

        LogChannelContainerViewModel _logChannelContainerVM;
        NumericViewViewModel _numericVM;
        GraphContainerViewModel _graphContainerVM;

        ReadingsView _readingsView;
        ICommand _openFileAsTextCommand;

        ICommand _closeMessageCommand;

        ICommand _saveNoteCommand;
        /// <summary>
        /// Starts false, so saving stays disabled until the note is edited to a size within the
        /// limit.
        /// </summary>
        bool _canSaveNote;
        private string _logReaderStatus;
        private double _percentDone;
        /// <summary>
        /// The status panel starts visible.
        /// </summary>
        private bool _logReadingStatusVisibility = true;
        /// <summary>
        /// Null until the first notification; the Has and Show properties check for that.
        /// </summary>
        private LogReaderInfo _logReaderNotification;

        string _logFilePath;
        int _logFileNumOfLines;

        string _noteError;
        string _noteString;

        bool _init;
        /// <summary>
        /// Holds the NewDataEvent unhook action for every hooked channel.
        /// </summary>
        ChannelCleanupHandlers _cleanupHandlers = new ChannelCleanupHandlers();
    }
}
