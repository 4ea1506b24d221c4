/*
 * Drives the turbo logging window: builds one TurboFastDataItem per head of the WTurbo device,
 * starts and stops fast collection, and writes the collected readings to a log file. Rows are
 * added in head order, so StartStop, Stop and LogFilePrefix address the device by row index. A run
 * starts in StartStop, which pushes checked rows to the device and saves them as per-head
 * settings. It ends either from the user or from the device's readings-collected callback, both
 * reaching Stop, which hands per-head settings to FastPrintFile. The log file name is generated
 * from the selected heads unless one was picked with Browse, after which that name is kept.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Wrapper;

namespace Antelope
{
    public class TurboFastWindowViewModel : ViewModelBase
    {
        public delegate void InvokeDelegate();
        public delegate void InvokeDelegatePrintedReadings(int percentDone);

        /// <summary>
        /// Raised by the Running setter with the new value, letting the window track whether a run
        /// is active.
        /// </summary>
        public event Action<bool> _setIsRunning;

        private ObservableCollection<TurboFastDataItem> _turboFastData = new ObservableCollection<TurboFastDataItem>();
        /// <summary>
        /// Set once ExitTurbo has run, so later calls return without stopping the device again.
        /// </summary>
        private bool _exitTurboDone;
        private bool _running;
        private WTurbo _turbo;
        private ICommand _applyToAll;
        private bool _isAutomaticFilename;
        private ICommand _startStopCommand;
        private ICommand _exitCommand;
        private ICommand _browseCommand;
        private string _browsePath;
        private string _fullPathFileName;
        private int _percentDone;
        private string _turboStatus;
        private string _startStopLabel;
        private Dispatcher _currentDispatcher;
        /// <summary>
        /// Upper bound of 40,000,000, given to every turbo row as its MaxPulseNum.
        /// </summary>
        private const int TRBFAST_MAX_PULSES_NUM = (40 * 1000 * 1000);
        private const string _logFileText = "Logging to File:";
        private const string _turboInProgress = "Turbo Logging in Progress...";
        private const string _turboProcessing = "Processing Readings...";
        private const string _turboFinished = "Finished";
        private const string _creatingTurboLogFile = "Creating Turbo log file";
        private const string _loggingToFileFailed = "Logging to file failed";
        private const string _logCannotCreateFile = "Cannot create a log file. Use Browse to select a different folder.";
        private const string _turboGeneralError = "Cannot start Turbo Mode";
        private bool _turboPrintCompletedCompletedVisible;

        /// <summary>
        /// The order matters: _isAutomaticFilename and _browsePath are set before
        /// InitTurboFastData, because each row's IsChecked setter calls back into
        /// OnSensorSelectionChanged, which may build a file name from them. Any exception is
        /// reported as a communication error and leaves the object partly set up.
        /// </summary>
        public TurboFastWindowViewModel(WTurbo turbo)
        {
            try
            {
                _turbo = turbo;
                _isAutomaticFilename = true;
                _browsePath = Settings.AppLogSettings.GetPerWindow().FileLocation;
                InitTurboFastData();
                Running = false;
                FullPathFileName = String.Empty;
                _exitTurboDone = false;
                _turbo.Start();
                _turbo.RegisterReadingsCollectedCallback(OnReadingsCollectedCallback);
                _turbo.RegisterPrintedReadingsCallback(OnPrintedReadingsCallback);
                _currentDispatcher = Dispatcher.CurrentDispatcher;
                // Generates the initial file name now that all rows exist.
                OnSensorSelectionChanged();
            }
            catch (Exception)
            {
                MsgBox.Show("Communication error" + "\n" + "Cannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
            }
        }
        /// <summary>
        /// A stored value of zero means unset and becomes null, so the field shows empty instead of
        /// a value that would fail validation. Heads without turbo still get a disabled row,
        /// keeping row indices equal to head indices.
        /// </summary>
        private void InitTurboFastData()
        {
            for (int i = 0; i < _turbo.HeadCount(); ++i)
            {
                TurboFastDataItem dataItem;
                if (_turbo.HasTurbo(i))
                {
                    var settings = Settings.AppTurboSettings.Get(_turbo.HeadSerialNumber(i));
                    dataItem = new TurboFastDataItem(
                        owner: this,
                        caption: _turbo.ChannelCaption(i), 
                        isChecked: settings.Enabled,
                        expectedFreq: (settings.ExpectedFrequency == 0 ? (Int32?)null : settings.ExpectedFrequency),
                        maxFrequency: _turbo.MaxFrequency(i),
                        expectedNumberOfPulses: (settings.StopAfterCount == 0 ? (Int32?)null : settings.StopAfterCount),
                        maxPulseNum: TRBFAST_MAX_PULSES_NUM,
                        applyToAllCommand: ApplyToAllCommand,
                        index: i);
                }
                else
                {
                    dataItem = new TurboFastDataItem(this, _turbo.ChannelCaption(i));
                }
                _turboFastData.Add(dataItem);
            }
        }

        public string Caption
        {
            get { return _turbo.Caption(); }
        }

        public ObservableCollection<TurboFastDataItem> TurboFastData
        {
            get { return _turboFastData; }
            set 
            {
                _turboFastData = value;
                OnPropertyChanged("TurboFastData");
            }
        }
        /// <summary>
        /// ApplyToAll casts the command parameter to int and uses it as a row index.
        /// </summary>
        public ICommand ApplyToAllCommand
        {
            get
            {
                if (_applyToAll == null)
                {
                    _applyToAll = new RelayCommand(param => this.ApplyToAll(param));
                }
                return _applyToAll;
            }
        }
        /// <summary>
        /// Copies the source row's frequency and pulse count to every enabled row, the source
        /// included when enabled; if a value is null or over a target row's maximum, that setter
        /// throws and the remaining rows are left unchanged.
        /// </summary>
        private void ApplyToAll(Object index)
        {
            var ChangedDataItem = _turboFastData[(int)index];
            for (int i = 0; i < _turboFastData.Count; ++i)
            {
                var dataItem = _turboFastData[i];
                if (dataItem.IsEnabled)
                {
                    dataItem.ExpectedFreq = ChangedDataItem.ExpectedFreq;
                    dataItem.ExpectedNumberOfPulses = ChangedDataItem.ExpectedNumberOfPulses;
                }
            }
        }

        /// <summary>
        /// Besides storing the flag, refreshes the Start/Stop label, NotRunning and the commands'
        /// CanExecute states, then tells the window through _setIsRunning.
        /// </summary>
        public bool Running
        {
            get
            {
                return _running;
            }
            private set
            {
                _running = value;
                SetStartStopLabel();
                OnPropertyChanged("Running");
                OnPropertyChanged("NotRunning");
                CommandManager.InvalidateRequerySuggested();
                if (_setIsRunning != null)
                {
                    _setIsRunning(_running);
                }
            }
        }

        public bool NotRunning
        {
            get
            {
                return !Running;
            }
        }

        /// <summary>
        /// Runs only once; Running ends false even if the device Stop fails.
        /// </summary>
        public void ExitTurbo()
        {
            if (_exitTurboDone)
            {
                return;
            }
            _exitTurboDone = true;
            try
            {
                _turbo.Stop();
            }
            catch
            {
                MsgBox.Show("Communication error" + "\n" + "Cannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
            }
            finally
            {
                Running = false;
            }
        }

        public ICommand StartStopCommand
        {
            get
            {
                if (_startStopCommand == null)
                {
                    _startStopCommand = new RelayCommand(param => this.StartStop(), param => this.CanStartStop());
                }
                return _startStopCommand;
            }
        }
        /// <summary>
        /// Executing does nothing; only its CanExecute, true while not running, has an effect.
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                if (_exitCommand == null)
                {
                    _exitCommand = new RelayCommand(param => { }, param => this.CanExit());
                }
                return _exitCommand;
            }
        }

        private bool CanExit()
        {
            return !Running;
        }

        private void SetStartStopLabel()
        {
            StartStopLabel = _running ? "Stop" : "Start";
        }

        /// <summary>
        /// Toggles the run: when running it calls Stop, otherwise it sets up the log file,
        /// configures the heads and starts collection.
        /// </summary>
        private void StartStop()
        {
            if (Running)
            {
                Stop();
            }
            else
            {
                try
                {
                    UpdateLoggingParams();
                    for(int i =0; i < _turboFastData.Count; ++i)
                    {
                        // Every head is disabled first, so only rows that are enabled, checked and
                        // valid in this pass are collected, whatever was enabled before.
                        _turbo.SetEnabled(i, false);
                        TurboFastDataItem dataItem = _turboFastData[i];
                        if (dataItem.IsEnabled)
                        {
                            if (dataItem.IsChecked && dataItem.IsValid)
                            {
                                _turbo.SetFrequency(i, dataItem.ExpectedFreq.Value);
                                _turbo.SetPulseCount(i, dataItem.ExpectedNumberOfPulses.Value);
                                _turbo.SetEnabled(i, dataItem.IsEnabled);
                            }
                            // Settings are saved for every turbo row, checked or not, with null
                            // stored as 0; InitTurboFastData turns 0 back into null next time.
                            Settings.AppTurboSettings.Set(_turbo.HeadSerialNumber(i), new TurboSettings(dataItem.ExpectedFreq ?? 0, dataItem.ExpectedNumberOfPulses ?? 0, dataItem.IsChecked));
                        }
                    }
                    // Running turns true only on StartCollectSuccess_OK; any other result shows an
                    // error and the window stays idle.
                    var startCollectSuccess = _turbo.StartCollect();
                    if (startCollectSuccess == StartCollectSuccess.StartCollectSuccess_OK)
                    {
                        TurboStatus = _turboInProgress;
                        PercentDone = 0;
                        Running = true;
                        TurboPrintCompletedCompletedVisible = false;
                    }
                    else
                    {
                        MsgBox.Show(_turboGeneralError, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                    }
                }
                catch (Exception)
                {
                    MsgBox.Show("Communication error" + "\n" + "Cannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Also notifies TurboProcessingVisible, which is its negation.
        /// </summary>
        public bool TurboPrintCompletedCompletedVisible 
        { 
            get
            {
                return _turboPrintCompletedCompletedVisible;
            }
            set
            {
                _turboPrintCompletedCompletedVisible = value;
                OnPropertyChanged("TurboPrintCompletedCompletedVisible");
                OnPropertyChanged("TurboProcessingVisible");
            }
        }

        public int PercentDone
        {
            get
            {
                return _percentDone;
            }
            set
            {
                _percentDone = value;
                OnPropertyChanged("PercentDone");
            }
        }

        public bool TurboProcessingVisible
        {
            get
            {
                return !TurboPrintCompletedCompletedVisible;
            }
        }

        /// <summary>
        /// Ends collection and writes the log: builds one TurboHeadSettings per row, disabled rows
        /// included so the list lines up with head indices, and passes them to FastPrintFile with
        /// the current FullPathFileName. Running is cleared in finally whether printing succeeds or
        /// fails.
        /// </summary>
        private void Stop()
        {
            try
            {
                _turbo.StopCollect();
                TurboStatus = _turboProcessing;
                var deviceIDs = new List<TurboHeadSettings>();
                foreach (var item in _turboFastData)
                {
                    var settings = new TurboHeadSettings();
                    // A head is printed only if it supports turbo and is checked; null values
                    // leave the TurboHeadSettings fields as constructed.
                    settings.enabled = item.IsEnabled && item.IsChecked;
                    if(item.ExpectedNumberOfPulses.HasValue)
                        settings.lStopAfterNumber = item.ExpectedNumberOfPulses.Value;
                    if(item.ExpectedFreq.HasValue)
                        settings.nExpectedFreq = item.ExpectedFreq.Value;

                    deviceIDs.Add(settings);
                }
                // Status becomes Finished before FastPrintFile is called; the completed flag is
                // raised only after it returns without an exception.
                TurboStatus = _turboFinished;
                _turbo.FastPrintFile(FullPathFileName, String.Empty, deviceIDs, Settings.AppLogSettings.GetPerApplication());
                TurboPrintCompletedCompletedVisible = true;
            }
            catch (Exception)
            {
                MsgBox.Show(_loggingToFileFailed, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
            }
            finally
            {
                Running = false;
            }
        }

        public string TurboStatus
        {
            get
            {
                return _turboStatus;
            }
            set
            {
                _turboStatus = value;
                OnPropertyChanged("TurboStatus");
            }
        }

        /// <summary>
        /// Enabled when at least one row is checked and every checked row is valid; unchecked rows
        /// are ignored even with empty fields. For example, one checked valid row plus one
        /// unchecked empty row allow starting.
        /// </summary>
        private bool CanStartStop()
        {
            if (!HasSelectedChannels)
                return false;
            return _turboFastData.All(i => !i.IsChecked || i.IsValid);
        }

        public ICommand BrowseCommand
        {
            get
            {
                if (_browseCommand == null)
                {
                    _browseCommand = new RelayCommand(param => this.Browse(), param => this.CanBrowse());
                }
                return _browseCommand;
            }
        }
        
        /// <summary>
        /// Clears the status text and runs the dialog; any exception is swallowed, so a failed
        /// browse shows no message.
        /// </summary>
        public void Browse()
        {
            try
            {
                TurboStatus = "";
                BrowseForLogfile();
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Browsing needs a stopped run and at least one checked channel.
        /// </summary>
        private bool CanBrowse()
        {
            if (Running)
            {
                return false;
            }
            if (HasSelectedChannels)
            {
                return true;
            }
            return false;
        }

        public bool HasSelectedChannels
        {
            get
            {
                return _turboFastData.Any(i => i.IsChecked);
            }
        }
        /// <summary>
        /// Generates a fresh automatic name, then chooses: in manual mode, if the file stored in
        /// settings does not exist, the current file name is kept but moved into the generated
        /// name's folder; otherwise automatic mode is restored and the generated name is used.
        /// Either way the folder and name are saved per window.
        /// </summary>
        private void UpdateLoggingParams()
        {
            var filename = CreateFileName();
            var appLogSettings = Settings.AppLogSettings.GetPerWindow();
            if (_isAutomaticFilename == false && !File.Exists(appLogSettings.Filename))
                FullPathFileName = Path.GetDirectoryName(filename) + "\\" + Path.GetFileName(FullPathFileName);
            else
            {
                _isAutomaticFilename = true;
                FullPathFileName = filename;
            }
            appLogSettings.FileLocation = Path.GetDirectoryName(filename);
            appLogSettings.Filename = FullPathFileName;
            Settings.AppLogSettings.Set(appLogSettings);
        }

        /// <summary>
        /// Refreshes FullPathFileName first so the dialog opens on the current name, in _browsePath
        /// or, when that is empty, the default log folder.
        /// </summary>
        private void BrowseForLogfile()
        {
            UpdateLoggingParams();
            var dialog = new SaveFileDialog();
            if (string.IsNullOrEmpty(_browsePath))
                dialog.InitialDirectory = GetFileFolder();
            else
                dialog.InitialDirectory = _browsePath;

            var fileName = Path.GetFileName(FullPathFileName);
            dialog.FileName = Path.GetFileName(fileName);
            dialog.Filter = "Text files (*.txt)|*.txt";
            dialog.Title = "Set Log File As";
            var result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Choosing a path different from the current one switches to manual naming;
                // choosing the same one keeps the current mode.
                _isAutomaticFilename = FullPathFileName != dialog.FileName ? false : _isAutomaticFilename;
                _browsePath = Path.GetDirectoryName(dialog.FileName);
                // CreateFileName may move _browsePath to the generated name's folder, and the
                // chosen file name is placed in that folder, not necessarily the one picked in the
                // dialog.
                var filename = CreateFileName();
                FullPathFileName = Path.GetDirectoryName(filename) + "\\" + Path.GetFileName(dialog.FileName);
                var appLogSettings = Settings.AppLogSettings.GetPerWindow();
                appLogSettings.FileLocation = _browsePath;
                appLogSettings.Filename = FullPathFileName;
                Settings.AppLogSettings.Set(appLogSettings);
                // An existing file at the chosen path is deleted at once.
                if (System.IO.File.Exists(FullPathFileName))
                {
                    System.IO.File.Delete(FullPathFileName);
                }
                // Refreshes LogFileText; in manual mode the chosen name is not overwritten.
                OnSensorSelectionChanged();
            }
        }

        private string GetFileFolder()
        {
            var fileFolder = CWUtilFun.GetLogFilesFolderPath();
            return fileFolder;
        }

        /// <summary>
        /// Setting it also re-queries command states.
        /// </summary>
        public string FullPathFileName
        {
            get
            {
                return _fullPathFileName;
            }
            set
            {
                _fullPathFileName = value;
                OnPropertyChanged("FullPathFileName");
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Builds the file name prefix from checked rows: none gives an empty string, one gives
        /// that head's serial number, two or more give "Multi".
        /// </summary>
        private string LogFilePrefix ()
        {
            string prefix = String.Empty;
            for (int i = 0; i < _turboFastData.Count; ++i)
            {
                if (_turboFastData[i].IsChecked)
                {
                    if(prefix.Equals (String.Empty))
                    {
                        prefix = _turbo.HeadSerialNumber(i);
                    }
                    else
                    {
                        prefix = "Multi";
                        break ;
                    }
                }
            }
            return prefix;
        }

        /// <summary>
        /// Asks CWUtilFun for a log name in _browsePath; if the returned name lies in another
        /// folder, _browsePath follows it. An empty result shows an error box, keeps _browsePath
        /// and is returned as is.
        /// </summary>
        private string CreateFileName()
        {
            string altFileLocation = _browsePath;
            var filename = CWUtilFun.GetLogFileName(LogFilePrefix(), ".txt", altFileLocation);
            var fd = filename == "" ? _browsePath : Path.GetDirectoryName(filename);
            if (fd != _browsePath)
                _browsePath = fd;
            if (filename == "")
            {
                MsgBox.Show(_logCannotCreateFile, _creatingTurboLogFile, MsgBoxButton.OK, MsgBoxImage.Error);
            }
            return filename;
        }

        /// <summary>
        /// Empty while no channel is checked.
        /// </summary>
        public string LogFileText
        {
            get
            {
                return HasSelectedChannels ? _logFileText : String.Empty;
            }
        }

        public string StartStopLabel
        {
            get
            {
                return _startStopLabel;
            }
            set
            {
                _startStopLabel = value;
                OnPropertyChanged("StartStopLabel");
                CommandManager.InvalidateRequerySuggested();
            }
        }
        /// <summary>
        /// Device-side callback; BeginInvoke queues Stop on the dispatcher captured in the
        /// constructor and returns without waiting.
        /// </summary>
        public void OnReadingsCollectedCallback()
        {
            _currentDispatcher.BeginInvoke(new InvokeDelegate(ReadingsCollectedCallback));
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the caller waits until PercentDone has been
        /// updated on the dispatcher thread.
        /// </summary>
        public void OnPrintedReadingsCallback(int percentDone)
        {
            _currentDispatcher.Invoke(new InvokeDelegatePrintedReadings(PrintedReadingsCallback), percentDone);
        }
        private void ReadingsCollectedCallback()
        {
            Stop();
        }

        private void PrintedReadingsCallback(int percentDone)
        {
            PercentDone = percentDone;
        }

        /// <summary>
        /// Called by each row's IsChecked setter and after browsing; refreshes LogFileText and, in
        /// automatic mode only, regenerates the file name or clears it when nothing is checked, so
        /// a name chosen with Browse survives selection changes.
        /// </summary>
        public void OnSensorSelectionChanged()
        {
            OnPropertyChanged("LogFileText");
            if (_isAutomaticFilename)
            {
                if (HasSelectedChannels)
                    FullPathFileName = CreateFileName();
                else
                    FullPathFileName = String.Empty;
            }
        }
    }
}
