/*
 * Backs a log setup window: nearly every bound property reads or writes a member of LogSettings,
 * so edits land there as they are made. The constructor clamps the stored reading-rate index,
 * mirrors both sample modes into local flags and picks one of three stop options. StopAfterTime
 * and StopAfterMeas read the shared _stopMethod, so at most one of them reads true. BrowseCommand
 * runs a save dialog that sets the log file name and folder.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using System.IO;
using Wrapper;

namespace Antelope
{
    class LogSetupWindowViewModel : ViewModelBase
    {
        private string _defaultLogString;
        /// <summary>
        /// Display text for the current AF_OneOfIndex; it is refreshed whenever that index is set.
        /// </summary>
        private string _readingsRateString;
        /// <summary>
        /// True means sampling and false means averaging, matching LogSampleMode in LogSettings.
        /// </summary>
        private bool _TO_SampleMode;
        private bool _AF_SampleMode;
        /// <summary>
        /// Which of the three stop options is selected; the StopAfterTime and StopAfterMeas getters
        /// compare against it.
        /// </summary>
        private LogStopMethod _stopMethod;

        private enum LogStopMethod { oneScreen, time, measure};

        public LogPerWindowSettings LogSettings;

        private ICommand _browseCommand;

        /// <summary>
        /// Shown by CreateFileName when no log file name can be produced.
        /// </summary>
        private const string logCannotCreateFile = @"Cannot create a log file. Use Browse to select a different folder.";
        private const string logFile = @"Log file";

        public LogSetupWindowViewModel(LogPerWindowSettings logSettings, bool isEditEnabled)
        {
            LogSettings = logSettings;
            _browseCommand = new RelayCommand(param => this.Browse());
            _defaultLogString = @"Log one screen of data";
            // DefaultHundred only changes the label text; the stop mode is not touched here.
            if (LogSettings.DefaultHundred)
            {
                _defaultLogString = @"Log one screen of data: 100 Readings";
            }
            // RatesSize() - 1 is treated as the highest valid index, so a stored index above it is
            // pulled down; with RatesSize() of 5, a stored 7 becomes 4.
            if(LogSettings.AF_OneOfIndex > ReadingRates.RatesSize()-1)
            {
                LogSettings.AF_OneOfIndex = ReadingRates.RatesSize() - 1;
            }
            ReadingsRateString = ReadingRates.RateString(LogSettings.AF_OneOfIndex);
            // Goes through the property setters, which also write the same mode back into
            // LogSettings.
            this.TO_SampleMode = LogSettings.TO_SampleMode == LogSampleMode.sampling;
            this.AF_SampleMode = LogSettings.AF_SampleMode == LogSampleMode.sampling;
            if (DefaultSetting)
            {
                _stopMethod = LogStopMethod.oneScreen;
            }
            else
            {
                // Any StopMode other than time maps to the measure option.
                _stopMethod = (logSettings.StopMode == LogStopMode.time)?LogStopMethod.time:LogStopMethod.measure;
            }
            IsEditEnabled = isEditEnabled;
        }

        public bool IsEditEnabled { get; set; }

        /// <summary>
        /// Reads and writes LogSettings.DefaultStopMode directly; a true value also selects the
        /// one-screen option in _stopMethod.
        /// </summary>
        public bool DefaultSetting
        {
            get
            {
                return LogSettings.DefaultStopMode;
            }
            set
            {
                if (value)
                {
                    _stopMethod = LogStopMethod.oneScreen;
                }
                LogSettings.DefaultStopMode = value;
            }
        }

        public bool TO_SampleMode
        {
            get
            {
                return _TO_SampleMode;
            }
            set
            {
                _TO_SampleMode = value;
                if (_TO_SampleMode)
                {
                    LogSettings.TO_SampleMode = LogSampleMode.sampling;
                }
                else
                {
                    LogSettings.TO_SampleMode = LogSampleMode.averaging;
                }
            }
        }

        public bool TO_AverageMode
        {
            get
            {
                return !_TO_SampleMode;
            }
            set
            {
                _TO_SampleMode = !value;
            }
        }

        public bool AF_SampleMode
        {
            get
            {
                return _AF_SampleMode;
            }
            set
            {
                _AF_SampleMode = value;
                if (_AF_SampleMode)
                {
                    LogSettings.AF_SampleMode = LogSampleMode.sampling;
                }
                else
                {
                    LogSettings.AF_SampleMode = LogSampleMode.averaging;
                }
            }
        }

        public bool AF_AverageMode
        {
            get
            {
                return !_AF_SampleMode;
            }
            set
            {
                _AF_SampleMode = !value;
           }
        }

        /// <summary>
        /// A true value selects the time option; any value is written to StopMode, true as time and
        /// false as readings.
        /// </summary>
        public bool StopAfterTime
        {
            get
            {
                return _stopMethod == LogStopMethod.time;
            }
            set
            {
                if (value)
                {
                    _stopMethod = LogStopMethod.time;
                }
                LogSettings.StopMode = value ? LogStopMode.time : LogStopMode.readings;
            }
        }

        /// <summary>
        /// A true value selects the measure option; any value is written to StopMode, true as
        /// readings and false as time.
        /// </summary>
        public bool StopAfterMeas
        {
            get
            {
                return _stopMethod == LogStopMethod.measure;
            }
            set
            {
                if (value)
                {
                    _stopMethod = LogStopMethod.measure;
                }
                LogSettings.StopMode = value ? LogStopMode.readings : LogStopMode.time;
            }
        }

        public int TO_LogDuration
        {
            get
            {
                return LogSettings.TO_StopAfterSeconds;
            }
            set
            {
                LogSettings.TO_StopAfterSeconds = value;
            }
        }

        public int TO_TimeIntervalSec
        {
            get
            {
                return LogSettings.TO_TimeIntervalSec;
            }
            set
            {
                LogSettings.TO_TimeIntervalSec = value;
            }
        }

        public int AF_StopAfterNumber
        {
            get
            {
                return LogSettings.AF_StopAfterReadingCount;
            }
            set
            {
                LogSettings.AF_StopAfterReadingCount = value;
            }
        }

        public int AF_OneOfIndex
        {
            get
            {
                return LogSettings.AF_OneOfIndex;
            }
            set
            {
                // The rate text is rebuilt right after the index changes, so the bound text
                // follows the new index.
                LogSettings.AF_OneOfIndex = value;
                ReadingsRateString = ReadingRates.RateString(LogSettings.AF_OneOfIndex);
            }
        }

        /// <summary>
        /// Highest valid index into ReadingRates; with RatesSize() of 5 this returns 4.
        /// </summary>
        public int ReadingsRateSize
        {
            get 
            {
                return ReadingRates.RatesSize()-1;
            }
        }

        public string ReadingsRateString 
        {
            get
            {
                return _readingsRateString;
            }
            set
            { 
                _readingsRateString = value;
                // Raises change notification; most other LogSettings pass-through properties here
                // do not.
                OnPropertyChanged(@"ReadingsRateString");
            }
        }

        public bool TimeUnlimited
        {
            get
            {
                return LogSettings.TO_Unlimited;
            }
            set
            {
                LogSettings.TO_Unlimited = value;
            }
        }

        public bool MeasurementsUnlimited
        {
            get
            {
                return LogSettings.AF_Unlimited;
            }
            set
            {
                LogSettings.AF_Unlimited = value;
            }
        }

        public ICommand BrowseCommand
        {
            get { return _browseCommand; }
        }

        /// <summary>
        /// Any exception from the dialog or the file handling is caught and reported only as a
        /// false result.
        /// </summary>
        public bool Browse()
        {
            bool ret = false;
            try
            {
                ret = BrowseForLogfile();
            }
            catch (System.Exception)
            {
            }

            return ret;
        }

        public string DefaultLogString
        {
            get
            {
                return _defaultLogString;
            }
        }
       
        public string FullPathFileName
        {
            get { return LogSettings.Filename; }
            set
            {
                LogSettings.Filename = value;
                OnPropertyChanged(@"FullPathFileName");
            }
        }

        /// <summary>
        /// Asks CWUtilFun for a name built from FilenamePrefix and the .txt extension in
        /// FileLocation. A non-empty result moves FileLocation to that name's directory if it
        /// differs; an empty result shows the error box and is returned as empty. A null result
        /// skips both steps and comes back as null.
        /// </summary>
        private string CreateFileName()
        {
            string path = LogSettings.FileLocation;
            string fullPathFileName = CWUtilFun.GetLogFileName(LogSettings.FilenamePrefix, @".txt", path);
            if (!string.IsNullOrEmpty(fullPathFileName))
            {
                string newPath = System.IO.Path.GetDirectoryName(fullPathFileName);
                if (newPath != LogSettings.FileLocation)
                {
                    LogSettings.FileLocation = newPath;
                }
            }
            if (fullPathFileName == "")
            {
                MsgBox.Show(logCannotCreateFile, logFile, MsgBoxButton.OK, MsgBoxImage.Error);
            }
            return fullPathFileName;
        }

        private bool BrowseForLogfile()
        {
            bool ret = false;
            var logSaveFileDialog = new System.Windows.Forms.SaveFileDialog();

            // An empty or null FileLocation falls back to the default log folder.
            if (string.IsNullOrEmpty(LogSettings.FileLocation))
            {
                logSaveFileDialog.InitialDirectory = CWUtilFun.GetLogFilesFolderPath();
            }
            else
            {
                logSaveFileDialog.InitialDirectory = LogSettings.FileLocation;
            }

            // Builds the automatic name first; its directory becomes currentPath, which stays
            // empty if no name comes back.
            string fileName = CWUtilFun.GetLogFileName(LogSettings.FilenamePrefix, @".txt", LogSettings.FileLocation);
            string currentPath = "";
            if (!string.IsNullOrEmpty(fileName))
            {
                currentPath = Path.GetDirectoryName(fileName);
            }

            // With a manual name only the file part of the stored Filename is kept and placed in
            // currentPath; a current directory D and a stored name ending run1.txt give
            // D\run1.txt.
            if (!LogSettings.IsAutomaticFilename)
            {
                fileName = currentPath + "\\" + Path.GetFileName(LogSettings.Filename);
            }

            logSaveFileDialog.FileName = Path.GetFileName(fileName);
            logSaveFileDialog.Filter = "Text files (*.txt)|*.txt";
            logSaveFileDialog.Title = "Set Log File As";
            // Sets InitialDirectory again from currentPath, replacing the value chosen above.
            logSaveFileDialog.InitialDirectory = currentPath;

            ret = logSaveFileDialog.ShowDialog() == DialogResult.OK;
            if (ret)
            {
                // The automatic flag is kept only when the chosen path equals the suggested
                // fileName; any other choice turns it off.
                LogSettings.IsAutomaticFilename = ((fileName == logSaveFileDialog.FileName)?LogSettings.IsAutomaticFilename:false);
                LogSettings.FileLocation = Path.GetDirectoryName(logSaveFileDialog.FileName);
                FullPathFileName = logSaveFileDialog.FileName;
                // An existing file at the chosen path is deleted once the dialog is confirmed.
                if (File.Exists(FullPathFileName))
                {
                    File.Delete(FullPathFileName);
                }
            }
            return ret;
        }
    }
}
