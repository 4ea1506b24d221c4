/*
 * Drives logging for one window's live channel group. It exposes start, pause, stop, setup, note
 * and file-location commands, a one-second status timer and a setup summary string.
 * updateLoggingParams refreshes the settings, taken from the window configuration or app defaults,
 * before logging starts, before setup opens and before browsing. startLogging chooses a status
 * format from the stop mode, sets LogState to logOn and starts the group. Each timer tick then
 * polls CheckLogStatus and formats StatusString until the group reports completion, which runs
 * stopLogging. Channel removal stops an active log once no channels remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Wrapper;

namespace Antelope
{
    // Per window logging
    public class LoggingViewModel : ViewModelBase, ILoggingViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Owner window for the setup and note dialogs.
        /// </summary>
        private Window _appWindow;
        private WLiveChannelGroup _liveChannelGroup;
        private AppWindowCommands _appWindowCommands;
        /// <summary>
        /// A DispatcherTimer ticks on the dispatcher of the thread that created it, so
        /// checkLogStatus can set bound properties directly.
        /// </summary>
        private DispatcherTimer _logStatusTimer;
        /// <summary>
        /// Chooses how StatusString shows progress. It is set in startLogging and read by
        /// checkLogStatus and stopLogging.
        /// </summary>
        private enum LogStatusDisplayFormat { timeCountDown, timeCountUp, readingsPercent, readingsCount }
        private LogStatusDisplayFormat _logStatusDisplayFormat;
        /// <summary>
        /// The initial object is replaced in the constructor. showLogSetup and browseLogFile later
        /// swap in a whole new settings object.
        /// </summary>
        private LogPerWindowSettings _logSettings = new LogPerWindowSettings();

        public LoggingViewModel(Window appWindow, WLiveChannelGroup liveChannelGroup, AppWindowCommands appWindowCommands,
            Settings.AppConfigurationSettings.Window configuration)
        {
            _appWindow = appWindow;
            _liveChannelGroup = liveChannelGroup;
            _appWindowCommands = appWindowCommands;

            // Uses the window's saved settings when present, otherwise the application's
            // per-window defaults.
            _logSettings = configuration != null && configuration.LogSettings != null ?
                configuration.LogSettings : Settings.AppLogSettings.GetPerWindow();
            _logSettings.FilenamePrefix = LogFilePrefix;
            _logSettings.Filename = CWUtilFun.GetLogFileName(_logSettings.FilenamePrefix, ".txt", _logSettings.FileLocation);
            // DefaultHundred is false for line graphs and true for any other graph type. With no
            // selected channel it keeps its loaded value here, whereas updateLoggingParams resets
            // it to false first.
            if (_liveChannelGroup.SelectedChannel != null)
            {
                if (_liveChannelGroup.SelectedChannel.GraphSetup.Type == GraphType.Line)
                {
                    _logSettings.DefaultHundred = false;
                }
                else
                {
                    _logSettings.DefaultHundred = true;
                }
            }

            // Start needs logging off and at least one channel that CanLog. Pause and Stop need
            // logging on or paused. Settings needs logging off.
            StartCommand = new RelayCommand(p => { startLogging(); },
                p => LogState == Antelope.LogState.logOff && _liveChannelGroup.Channels.Any(c => c.CanLog));

            PauseUnpauseCommand = new RelayCommand(p => { pauseUnpauseLogging(); },
                p => LogState != Antelope.LogState.logOff);

            StopCommand = new RelayCommand(p => { stopLogging(); },
                p => LogState != Antelope.LogState.logOff);

            SettingsCommand = new RelayCommand(p => { showLogSetup(); },
                p => LogState == Antelope.LogState.logOff);

            EditNoteCommand = new RelayCommand(p => { showLogNote(); });

            LogFileLocationCommand = new RelayCommand(p => { openLogFileLocation(); });

            _logStatusTimer = new DispatcherTimer();
            _logStatusTimer.Tick += (s, e) => { checkLogStatus(); };
            // The one-second polling period for checkLogStatus. The timer only runs between
            // startLogging and stopLogging.
            _logStatusTimer.Interval = TimeSpan.FromMilliseconds(1000);

            updateLogSetupString();

            _liveChannelGroup.ChannelsAddedEvent += onChannelsAdded;
            _liveChannelGroup.ChannelRemovedEvent += onChannelRemoved;
        }

        /// <summary>
        /// An active log is stopped first, so the group stops logging and the file is added to the
        /// recent list before the handlers are removed.
        /// </summary>
        public override void Dispose()
        {
            if (LogState != Antelope.LogState.logOff)
            {
                stopLogging();
            }
            _liveChannelGroup.ChannelsAddedEvent -= onChannelsAdded;
            _liveChannelGroup.ChannelRemovedEvent -= onChannelRemoved;
        }

        public void GetConfiguration(Settings.AppConfigurationSettings.Window configuration)
        {
            // Stores a new object built from the current settings rather than handing out the one
            // this view model keeps editing.
            configuration.LogSettings = new LogPerWindowSettings(_logSettings);
        }

        public LogState LogState
        {
            get { return _logState; }
            private set
            {
                _logState = value;
                OnPropertyChanged("LogState");
                // Asks WPF's CommandManager to raise RequerySuggested, which prompts command-bound
                // controls to re-check the LogState-based predicates set in the constructor.
                CommandManager.InvalidateRequerySuggested();
            }
        }
        private LogState _logState = Antelope.LogState.logOff;

        public string StatusString
        {
            get { return _statusString; }
            private set
            {
                _statusString = value;
                OnPropertyChanged("StatusString");
            }
        }
        /// <summary>
        /// Matches the value stopLogging writes back for a countdown.
        /// </summary>
        private string _statusString = "00:00:00";

        public string SetupString
        {
            get { return _setupString; }
            set
            {
                _setupString = value;
                OnPropertyChanged("SetupString");
            }
        }
        private string _setupString = "";

        public ICommand StartCommand { get; private set; }
        public ICommand PauseUnpauseCommand { get; private set; }
        public ICommand StopCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }
        public ICommand EditNoteCommand { get; private set; }
        public ICommand LogFileLocationCommand { get; private set; }

        public string LogFilePrefix
        {
            // Returns "" without a group and the serial number of the only head channel when there
            // is exactly one head and no math channels. Any other mix returns "Multi"; for
            // example, two heads, or one head plus one math channel.
            get
            {
                if (_liveChannelGroup == null)
                {
                    return "";
                }
                else if (_liveChannelGroup.HeadChannels.Count() == 1 && _liveChannelGroup.MathChannels.Count() == 0)
                {
                    return _liveChannelGroup.HeadChannels.ElementAt(0).HeadSerialNumber;
                }
                else
                {
                    return "Multi";
                }
            }
        }

        public string LastLogFullPathFilename
        {
            get { return _lastLogFullPathFilename; }
            private set
            {
                _lastLogFullPathFilename = value;
                OnPropertyChanged("LastLogFullPathFilename");
                // LastLogFilename is derived from the full path, so it is notified together with
                // it.
                OnPropertyChanged("LastLogFilename");
            }
        }
        private string _lastLogFullPathFilename = "";

        /// <summary>
        /// Only the file name part, for display. It is "" until the first log starts.
        /// </summary>
        public string LastLogFilename { get { return Path.GetFileName(_lastLogFullPathFilename); } }

        public string Note { get { return _logSettings.Note; } }

        private void updateLoggingParams()
        {
            // Only a manual filename whose file does not exist takes this branch. Every other
            // case, including a manual filename whose file already exists, switches to automatic
            // naming below.
            if (!_logSettings.IsAutomaticFilename && !File.Exists(_logSettings.Filename))
            {
                // A manual filename that doesn't exist is modified to use the current working directory. This is used on load
                // from a saved file if the path was not there (e.g. when saved on another machine).
                string filename = Path.GetFileName(_logSettings.Filename);
                string newfilename = CWUtilFun.GetLogFileName(_logSettings.FilenamePrefix, ".txt", _logSettings.FileLocation);
                // Keeps the manual file name but moves it to the folder of a freshly generated
                // name. For example, D:\old\run.txt becomes C:\Logs\run.txt when the generated
                // name lies in C:\Logs.
                _logSettings.Filename = Path.GetDirectoryName(newfilename) + "\\" + filename;
                _logSettings.FileLocation = Path.GetDirectoryName(_logSettings.Filename);
            }
            else
            {
                // update automatically
                _logSettings.IsAutomaticFilename = true;
                _logSettings.FilenamePrefix = LogFilePrefix;
                _logSettings.Filename = CWUtilFun.GetLogFileName(_logSettings.FilenamePrefix, ".txt", _logSettings.FileLocation);
                // When no name could be generated, FileLocation keeps its previous value, and
                // startLogging then falls back to browsing.
                if (!string.IsNullOrEmpty(_logSettings.Filename))
                {
                    _logSettings.FileLocation = Path.GetDirectoryName(_logSettings.Filename);
                }
            }

            // Reset first, so with no selected channel DefaultHundred ends up false.
            _logSettings.DefaultHundred = false;
            if (_liveChannelGroup.SelectedChannel != null)
            {
                if (_liveChannelGroup.SelectedChannel.GraphSetup.Type == GraphType.Line)
                {
                    _logSettings.DefaultHundred = false;
                }
                else
                {
                    _logSettings.DefaultHundred = true;
                }
            }
        }

        private void startLogging()
        {
            // Group data is cleared before the filename checks, so it is cleared even when the
            // user then cancels the browse.
            _liveChannelGroup.ClearData();

            updateLoggingParams();
            // An empty filename forces a browse. Cancelling leaves LogState off and the timer
            // stopped.
            if (string.IsNullOrEmpty(_logSettings.Filename))
            {
                bool fileOpened = browseLogFile();
                if (!fileOpened)
                {
                    MsgBox.Show("No log file chosen; cannot log", AppConsts.applicationCaption,
                        MsgBoxButton.OK, MsgBoxImage.Error);
                    return;
                }
            }
            LastLogFullPathFilename = _logSettings.Filename;
            _logStatusTimer.Start();

            // Default stop mode shows a countdown for a line graph or no selection, and a readings
            // percentage otherwise. TimeOut counts up when unlimited and down when bounded. Any
            // other stop mode shows a reading count when unlimited and a percentage when bounded.
            if (_logSettings.DefaultStopMode)
            {
                if (_liveChannelGroup.SelectedChannel == null || _liveChannelGroup.SelectedChannel.GraphSetup.Type == GraphType.Line) _logStatusDisplayFormat = LogStatusDisplayFormat.timeCountDown;
                else _logStatusDisplayFormat = LogStatusDisplayFormat.readingsPercent;
            }
            else if (_logSettings.StopMode == LogStopMode.TimeOut)
            {
                if (_logSettings.TO_Unlimited) _logStatusDisplayFormat = LogStatusDisplayFormat.timeCountUp;
                else _logStatusDisplayFormat = LogStatusDisplayFormat.timeCountDown;
            }
            else
            {
                if (_logSettings.AF_Unlimited) _logStatusDisplayFormat = LogStatusDisplayFormat.readingsCount;
                else _logStatusDisplayFormat = LogStatusDisplayFormat.readingsPercent;
            }

            // LogState changes before the group starts, so the commands re-check against logOn.
            // The group receives both the per-window and the per-application settings.
            LogState = Antelope.LogState.logOn;
            _liveChannelGroup.StartLogging(_logSettings, Settings.AppLogSettings.GetPerApplication());
        }

        private void pauseUnpauseLogging()
        {
            // The same group call is made when pausing and when resuming; only LogState records
            // which way it went.
            _liveChannelGroup.PauseLogging();
            LogState = LogState == Antelope.LogState.logPaused ? Antelope.LogState.logOn : Antelope.LogState.logPaused;
        }

        private void stopLogging()
        {
            // Turning the state off first stops checkLogStatus from acting on a tick that is
            // already queued.
            LogState = Antelope.LogState.logOff;
            _logStatusTimer.Stop();
            // Bounded formats are shown as finished. Count-up and reading-count keep their last
            // value.
            if (_logStatusDisplayFormat == LogStatusDisplayFormat.readingsPercent)
            {
                StatusString = "100%";
            }
            else if (_logStatusDisplayFormat == LogStatusDisplayFormat.timeCountDown)
            {
                StatusString = "00:00:00";
            }
            _liveChannelGroup.StopLogging();

            if (Settings.AppLogSettings.GetPerApplication().AutomaticViewer && _appWindowCommands.openLogViewerCommand.CanExecute(_logSettings.Filename))
            {
                _appWindowCommands.openLogViewerCommand.Execute(_logSettings.Filename);
            }

            // The file goes on the recent list whether or not the viewer opened.
            AppWindowViewModel.AddLogFileToRecentList(_logSettings.Filename);
        }

        private void showLogSetup()
        {
            // Set filename automatically as applicable before opening setup window
            using (new AppMain.Busy())
            {
                // Refreshing first lets the dialog show the automatic filename and the current
                // DefaultHundred value.
                updateLoggingParams();

                // The dialog edits a copy; cancelling leaves _logSettings unchanged.
                LogSetupWindowViewModel vm = new LogSetupWindowViewModel(
                    new LogPerWindowSettings(_logSettings), LogState == Antelope.LogState.logOff);
                LogSetupWindow w = new LogSetupWindow() { Owner = _appWindow, DataContext = vm };
                bool? result = w.ShowDialog();
                if (result.GetValueOrDefault())
                {
                    // Accepting adopts the dialog's settings, saves them as app-wide defaults and
                    // rebuilds the summary.
                    _logSettings = vm.LogSettings;
                    Settings.AppLogSettings.Set(_logSettings);
                    updateLogSetupString();
                }
            }
        }

        private bool browseLogFile()
        {
            // Set filename automatically as applicable before browsing
            using (new AppMain.Busy())
            {
                updateLoggingParams();

                // Browses with the same copy pattern as showLogSetup but opens no setup window.
                // SetupString is not rebuilt here.
                LogSetupWindowViewModel vm = new LogSetupWindowViewModel(
                    new LogPerWindowSettings(_logSettings), LogState == Antelope.LogState.logOff);
                bool fileSelected = vm.Browse();
                if (fileSelected)
                {
                    _logSettings = vm.LogSettings;
                    Settings.AppLogSettings.Set(_logSettings);
                }
                return fileSelected;
            }
        }

        private void showLogNote()
        {
            using (new AppMain.Busy())
            {
                LogNoteWindowVM vm = new LogNoteWindowVM(
                    _logSettings.Note, _liveChannelGroup.MaxNoteSize());
                LogNoteWindow w = new LogNoteWindow() { Owner = _appWindow, DataContext = vm };
                bool? result = w.ShowDialog();
                if (result.GetValueOrDefault())
                {
                    // An accepted note is stored only in the settings and is passed to the group
                    // at the next start.
                    _logSettings.Note = vm.NoteString;
                }
            }
        }

        private void openLogFileLocation()
        {
            string filename = _logSettings.Filename;

            try
            {
                // Explorer selects the file when it exists. Otherwise it opens the file's folder,
                // and if that folder does not exist a message is shown instead.
                if (File.Exists(filename))
                {
                    Process.Start("explorer.exe", "/select, \"" + filename + "\"");
                }
                else
                {
                    string directory = Path.GetDirectoryName(filename);
                    if (!Directory.Exists(directory))
                    {
                        MsgBox.Show("No folder location", AppConsts.applicationCaption,
                            MsgBoxButton.OK, MsgBoxImage.Exclamation);
                    }
                    else
                    {
                        Process.Start("explorer.exe", "\"" + directory + "\"");
                    }
                }

            }
            catch (Exception ex)
            {
                string str = "openLogFileLocation " + ex.Message;
                AppTrace.Trace(Module.GUI, Level.ERROR, str);

                MsgBox.Show("Open file location failed", AppConsts.applicationCaption,
                    MsgBoxButton.OK, MsgBoxImage.Exclamation);
            }
        }

        private void checkLogStatus()
        {
            // Ticks that arrive after stopping are ignored.
            if (LogState == Antelope.LogState.logOff) return;

            WLogStatus status = _liveChannelGroup.CheckLogStatus();
            // Completion reported by the group ends logging the same way the Stop command does.
            if (status.completed)
            {
                stopLogging();
            }
            else
            {
                TimeSpan ts;
                switch (_logStatusDisplayFormat)
                {
                    case LogStatusDisplayFormat.timeCountDown:
                        ts = TimeSpan.FromSeconds(status.countdown_s);
                        // Hours include whole days, so long runs go past 24. For example, 90061 s
                        // is 1 day, 1 h, 1 min and 1 s, shown as "25:01:01".
                        StatusString = string.Format("{0:00}:{1:00}:{2:00}", ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
                        break;
                    case LogStatusDisplayFormat.timeCountUp:
                        ts = TimeSpan.FromSeconds(status.elapsedTime_s);
                        StatusString = string.Format("{0:00}:{1:00}:{2:00}", ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
                        break;
                    case LogStatusDisplayFormat.readingsPercent:
                        // The group's percentage is shown as it is, for example "42%".
                        StatusString = status.progressPercent.ToString() + "%";
                        break;
                    case LogStatusDisplayFormat.readingsCount:
                        StatusString = status.readingCount.ToString();
                        break;
                }
            }
        }

        private void updateLogSetupString()
        {
            // Summary is built at construction and again when the setup dialog is accepted.
            if (_logSettings.DefaultStopMode)
            {
                SetupString = "Log one screen of data.";
            }
            else if (_logSettings.StopMode == LogStopMode.TimeOut)
            {
                if (_logSettings.TO_Unlimited)
                {
                    // Intervals use TimeSpan's default format; for example, 90 seconds prints as
                    // 00:01:30.
                    SetupString = string.Format("Unlimited time. Interval={0} [{1}]",
                        TimeSpan.FromSeconds(_logSettings.TO_TimeIntervalSec).ToString(),
                        _logSettings.TO_SampleMode == LogSampleMode.SampleNow ? "Sample" : "Average");
                }
                else
                {
                    SetupString = string.Format("Stop after Time Out. Duration={0}, Interval={1} [{2}]",
                        TimeSpan.FromSeconds(_logSettings.TO_StopAfterSeconds).ToString(),
                        TimeSpan.FromSeconds(_logSettings.TO_TimeIntervalSec).ToString(),
                        _logSettings.TO_SampleMode == LogSampleMode.SampleNow ? "Sample" : "Average");
                }
            }
            else if (_logSettings.StopMode == LogStopMode.AnyReading)
            {
                if (_logSettings.AF_Unlimited)
                {
                    SetupString = string.Format("Unlimited number of readings. {0} [{1}]",
                        ReadingRates.RateString(_logSettings.AF_OneOfIndex),
                        _logSettings.AF_SampleMode == LogSampleMode.SampleNow ? "Sample" : "Average");
                }
                else
                {
                    SetupString = string.Format("Stop after Readings. Number Of Readings={0}, {1} [{2}]",
                        _logSettings.AF_StopAfterReadingCount,
                        ReadingRates.RateString(_logSettings.AF_OneOfIndex),
                        _logSettings.AF_SampleMode == LogSampleMode.SampleNow ? "Sample" : "Average");
                }
            }
        }

        /// <summary>
        /// Adding channels can change LogFilePrefix and the Start command's condition, so all
        /// bindings are refreshed.
        /// </summary>
        private void onChannelsAdded(int index, IEnumerable<WChannel> channels)
        {
            OnPropertyChanged("");
        }

        private void onChannelRemoved(WChannel removedChannel)
        {
            // Logging is stopped only when the last channel is gone and a log is on or paused.
            if (!_liveChannelGroup.Channels.Any() && LogState != Antelope.LogState.logOff)
            {
                stopLogging();
            }
            OnPropertyChanged("");
        }
    }
}
