/*
 * View model behind the firmware upgrade window. The constructor scans the firmware folder for the
 * newest acceptable image and registers a progress callback with the upgrading wrapper. The
 * callback may arrive on another thread, so it is re-dispatched to the view's thread, where it
 * updates status, progress and the running flag. Browse lets the user pick another image and
 * checks the version in its name. Start runs the upgrade, downgrade and same-version checks before
 * handing the file to the wrapper. UpgradeStarted, _fileOK and IsRunning decide which commands the
 * window enables.
 */
using System;
using System.IO;
using System.Configuration;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows;
using Wrapper;
using Settings;
using Microsoft.Win32;
using System.Windows.Threading;


namespace Antelope
{
    public class UpgradingWindowViewModel : ViewModelBase
    {
        #region variables
        private readonly Window _appWindow;

        private string      _caption;
        private string      _file;
        private string      _upgradeTime;
        private int         _percentDone;
        private UpgradingStatus _upgradeStatus;
        private UpgradingRowStatus _upgradeRowStatus;

        private bool        _fileOK;

        private string      _hardwareNameHeader;
        private string      _hardwareName;
        private int         _version;
        private int         _upgradeVersion;

        private bool        _isRunning;

        private ICommand    _browseCommand;
        private ICommand    _startCommand;
        private ICommand    _doneCommand;

        public bool UpgradeStarted
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the setting on every access, and writes it back as a whole, so the value is shared
        /// with the rest of the application and is not cached here.
        /// </summary>
        private bool _allowDowngrade
        {
            get
            {
                return GeneralSettings.Get().AllowFirmwareDowngrade;
            }
            set
            {
                GeneralSettings generalSettings = GeneralSettings.Get();
                generalSettings.AllowFirmwareDowngrade = value;
                GeneralSettings.Set(generalSettings);
            }
        }

        private WInternalUpgrading _upgrading;
        private Dispatcher _currentDispatcher;
        #endregion

        public delegate void InvokeDelegate(UpgradingStatus upgradingStatus, int percentDone);
        public event Action<bool> _setIsRunning;

        #region constructor
        public UpgradingWindowViewModel(Window window, WInternalUpgrading upgrading)
        {
            _appWindow = window;
            _upgrading = upgrading;
            UpgradeStarted = false;

            _fileOK = false;

            // save dispatcher. We have problem accessing the dispatcher ones
            // we are running callbacks
            _currentDispatcher = Dispatcher.CurrentDispatcher;

            string hardwareType     = upgrading.GetUpgradingHardwareInfo().hardwareType;
            
            _caption                = "Upgrade " + upgrading.GetUpgradingHardwareInfo().hardwareType + " Software";
            _version                = upgrading.GetUpgradingHardwareInfo().version;

            // Find the latest version number
            string firmwareDir      = AppDomain.CurrentDomain.BaseDirectory + @"firmware";
            string upgradeFilter    = _upgrading.GetUpgradingUserInfo().filePrefix + "*.bin";
            string [] firmwareList  = Directory.GetFiles(firmwareDir, upgradeFilter);

            // Starting one below minVersion means only files at or above minVersion are chosen.
            // Example: minVersion 5 with files ending in 3, 7 and 6 gives a start of 4; 3 is
            // skipped, 7 is taken, and 6 is not above 7, so the version-7 file wins.
            _upgradeVersion         = upgrading.GetUpgradingUserInfo().minVersion - 1;
            string file = "";
            foreach (string f in firmwareList)
            {
                // Files with no trailing digits return -1 and are never picked. If nothing
                // qualifies, the file stays empty and _fileOK stays false, so Start is disabled
                // until a file is browsed.
                int fileVer = ExtractFileVersion(f);
                if (fileVer > _upgradeVersion)
                {
                    _upgradeVersion = fileVer;
                    file = f;
                    _fileOK = true;
                }
            }

            _file                   = file;
            _upgradeTime            = "This will take about " + upgrading.GetUpgradingUserInfo().upgradeTimeMinutes.ToString() + " minutes";

            _hardwareNameHeader     = upgrading.GetUpgradingHardwareInfo().hardwareType + " Name";
            _hardwareName           = upgrading.GetUpgradingHardwareInfo().caption;
            UpgradeRowStatus = UpgradingRowStatus.notStarted;
            // From here on, progress reports arrive through OnUpgradeInfoCallback.
            _upgrading.RegisterUpgrade(OnUpgradeInfoCallback);
            IsRunning = false;
        }
        #endregion

        /// <summary>
        /// Callback function for status update of ongoing upgrade operation.
        /// Dispatch the call to the thread of the view.
        /// </summary>
        /// <param name="upgradingStatus"></param>
        /// <param name="percentDone"></param>
        public void OnUpgradeInfoCallback( UpgradingStatus upgradingStatus, int percentDone )
        {
            // BeginInvoke queues the call and returns at once, so the reporting thread is not
            // blocked waiting for the UI.
            _currentDispatcher.BeginInvoke( new InvokeDelegate(TreatUpgradeInfo),
                                            new object[] { upgradingStatus, percentDone} );
        }

        private void TreatUpgradeInfo( UpgradingStatus upgradingStatus, int percentDone )
        {
            // The cast maps the two enums by their underlying numeric values.
            UpgradeRowStatus = (UpgradingRowStatus)upgradingStatus;
            // Progress only moves forward while the status stays the same; a new status resets it.
            // Example: with status unchanged, 40 followed by 35 keeps 40; if the status changes,
            // 35 is accepted.
            if (percentDone > PercentDone || upgradingStatus != UpgradeStatus)
            {
                PercentDone = percentDone;
                UpgradeStatus = upgradingStatus;
            }

            if (upgradingStatus == UpgradingStatus.UpgradeSuccess)
            {
                // The device version is bumped only on success, so a failed run leaves the shown
                // version unchanged.
                Version = _upgradeVersion;
                IsRunning = false;
                // WPF re-queries CanExecute only on its own triggers, so this forces Done to
                // become enabled now that the run is over.
                CommandManager.InvalidateRequerySuggested();
            }
            else if (upgradingStatus == UpgradingStatus.UpgradeFailure)
            {
                IsRunning = false;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #region commands
        #region Caption
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
                OnPropertyChanged("Caption");
            }
        }
        #endregion Caption

        #region File
        public string File
        {
            get
            {
                return _file;
            }
            set
            {
                _file = value;
                OnPropertyChanged("File");
            }
        }
        #endregion File

        #region UpgradeTime
        public string UpgradeTime
        {
            get
            {
                return _upgradeTime;
            }
            set
            {
                _upgradeTime = value;
                OnPropertyChanged("UpgradeTime");
            }
        }
        #endregion UpgradeTime

        #region PercentDone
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
        #endregion PercentDone

        #region TotalTime
        public UpgradingStatus UpgradeStatus
        {
            get
            {
                return _upgradeStatus;
            }
            set
            {
                _upgradeStatus = value;
                OnPropertyChanged("UpgradeStatus");
            }
        }

        public UpgradingRowStatus UpgradeRowStatus
        {
            get
            {
                return _upgradeRowStatus;
            }
            set
            {
                _upgradeRowStatus = value;
                OnPropertyChanged("UpgradeRowStatus");
            }
        }
        #endregion TotalTime

        #region HardwareName
        public string HardwareNameHeader
        {
            get
            {
                return _hardwareNameHeader;
            }
        }

        public string HardwareName
        {
            get
            {
                return _hardwareName;
            }
        }
        #endregion HardwareName

        #region Version
        public int Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                OnPropertyChanged("Version");
            }
        }
        #endregion Version

        #region IsRunning
        /// <summary>
        /// Unlike the other properties, this one does not raise PropertyChanged; it notifies only
        /// the _setIsRunning subscribers.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                _isRunning = value;

                if( _setIsRunning != null )
                {
                    _setIsRunning(_isRunning);
                }
            }
        }
        #endregion IsRunning

        #region Browse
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

        public void Browse()
        {
            // Exceptions from the dialog or the checks are swallowed here, so a failed browse
            // leaves the current selection in place.
            try
            {
                BrowseForFirmware();
            }
            catch (Exception)
            {
                // Change the option here if you don't want the catch-all-exception to be unhandled.
            }
        }

        /// <summary>
        /// Once an upgrade has been started, nothing in this class sets UpgradeStarted back to
        /// false, so browsing stays disabled for the lifetime of the view model.
        /// </summary>
        private bool CanBrowse()
        {
            if (UpgradeStarted == true)
            {
                return false;
            }

            return true;
        }
        #endregion Browse

        #region Start
        public ICommand StartCommand
        {
            get
            {
                if (_startCommand == null)
                {
                    _startCommand = new RelayCommand(param => this.Start(), param => this.CanStart());
                }

                return _startCommand;
            }
        }

        private void Start()
        {
            if (_upgrading == null)
            {
                return;
            }

            try
            {
                // IsRunning is true only if StartUpgrading actually handed the file to the
                // wrapper; a declined confirmation leaves it false.
                IsRunning = StartUpgrading();
            }
            catch (WException)
            {
                MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                IsRunning = false;
            }
        }

        /// <summary>
        /// Start needs a valid file from the constructor scan or from Browse, and it needs that no
        /// upgrade has begun yet.
        /// </summary>
        private bool CanStart()
        {
            if (UpgradeStarted == false && _fileOK == true)
            {
                return true;
            }

            return false;
        }
        #endregion Start

        #region Done
        public ICommand DoneCommand
        {
            get
            {
                if (_doneCommand == null)
                {
                    // The command has no action; it exists only so the bound button is disabled
                    // while an upgrade runs.
                    _doneCommand = new RelayCommand(param => { }, param => this.CanDone());
                }

                return _doneCommand;
            }
        }

        private bool CanDone()
        {
            if(_isRunning == true)
            {
                return false;
            }

            return true;
        }
        #endregion Done
        #endregion commands

        #region implementations
        private void BrowseForFirmware()
        {
            // Init
            _fileOK = false;

            // Configure open file dialog box
            OpenFileDialog dlg = new OpenFileDialog();
            string filter = _upgrading.GetUpgradingUserInfo().filePrefix + "*.bin";
            dlg.Filter = "Firmware (" + filter + ")|" + filter;

            dlg.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + @"firmware";

            // Open document
            bool? result = true;

            // The dialog reopens after each rejected file and stops once a valid file is chosen or
            // the user cancels (ShowDialog not returning true).
            while( _fileOK == false && (result == true) )
            {
                result = dlg.ShowDialog();

                if (result == true)
                {
                    string fullFileName = dlg.FileName;

                    int fileVersion = ExtractFileVersion (fullFileName);
                    // Rejected when the name has no trailing digits.
                    if (fileVersion == -1)
                    {
                        string msg = String.Format("{0} load file selected is illegal. File name prefix must end with at least one digit.", _upgrading.GetUpgradingHardwareInfo().hardwareType);
                        MsgBox.Show(msg, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                    }
                    else if (fileVersion < _upgrading.GetUpgradingUserInfo().minVersion)
                    {
                        string msg = String.Format("{0} load file selected will not work with this\nversion of software (must be {1}{2} or higher).", 
                                                    _upgrading.GetUpgradingHardwareInfo().hardwareType, _upgrading.GetUpgradingUserInfo().filePrefix, _upgrading.GetUpgradingUserInfo().minVersion);
                        MsgBox.Show(msg, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                    }
                    else
                    {
                        File = fullFileName;
                        // This replaces the version found by the constructor scan, and
                        // StartUpgrading compares it against the device version.
                        _upgradeVersion = fileVersion;
                        _fileOK = true;
                    }
                }
            }

            // After a cancel, an earlier selection (from the scan or a previous browse) stays
            // usable.
            if (File != "")
            {
                _fileOK = true;
            }
        }

        /// <summary>
        /// Returns the number formed by the trailing digits of the file name without its extension,
        /// or -1. Example: "prefix12.bin" gives 12, and "prefix.bin" gives -1. A digit run too
        /// large for Int32 makes Convert throw, which is caught and also gives -1.
        /// </summary>
        private int ExtractFileVersion(string fileName)
        {
            string fn = Path.GetFileNameWithoutExtension (fileName);

            Regex regexCaption = new Regex(@"\d+$");
            string versionStr = "";

            Match m = regexCaption.Match(fn);
            if (m.Success)
            {
                versionStr = m.Value;
            }
            else
            {
                return -1;
            }

            try
            {
                return Convert.ToInt32(versionStr);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Decides whether the chosen file may be written, based on the device version compared
        /// with _upgradeVersion. A higher file version starts at once, an equal one asks the user
        /// to confirm, and a lower one is treated as a downgrade. It returns whether the upgrade
        /// was started.
        /// </summary>
        private bool StartUpgrading()
        {
            bool okToCont = false;

            bool checkDowngrade = false;

            // 0. Special case: In a temp override situation, we will never ask about
            //    upgrade or and downgrade
            if (_upgrading.GetUpgradingHardwareInfo().needVersionUpgrade == true)
            {
                okToCont = true;
            }
            // 1. Upgrading?
            else if (_upgrading.GetUpgradingHardwareInfo().version < _upgradeVersion)
            {
                okToCont = true; // Upgrading always begin
            }
            // 2. Upgrading with same version?
            else if (_upgrading.GetUpgradingHardwareInfo().version == _upgradeVersion)
            {
                string verMsg = _upgrading.GetUpgradingHardwareInfo().hardwareType + " is already loaded with this version. continue?";

                MsgBoxResult answer = MsgBox.Show(verMsg, _upgrading.GetUpgradingHardwareInfo().caption, MsgBoxButton.OKCancel, MsgBoxImage.Question);

                if (answer == MsgBoxResult.Ok)
                {
                    okToCont = true;
                }
            }
            // 3. Downgrading
            else if (_upgrading.GetUpgradingHardwareInfo().version > _upgradeVersion)
            {
                checkDowngrade = true;
            }

            // Example: the device has 7 and the file has 5. With the setting off, the downgrade
            // window is shown and nothing starts. With it on, the user must confirm, and Cancel is
            // the default answer.
            if (checkDowngrade)
            {
                if (_allowDowngrade == false)
                {
                    DowngradingWindowViewModel vm = new DowngradingWindowViewModel(HardwareName);

                    DowngradingWindow dlg = new DowngradingWindow();

                    dlg.Owner = _appWindow;
                    dlg.DataContext = vm;

                    dlg.ShowDialog();
                    // Closing the downgrade window never starts the upgrade, whatever the user did
                    // in it.
                    okToCont = false;
                }
                else
                {
                    string verMsg = ConfigurationManager.AppSettings[AppConfigKeys.Keys.applicationName] + " has detected that the \"Allow device firmware downgrade\" option has been enabled.";
                    MsgBoxResult answer = MsgBox.Show(verMsg, _upgrading.GetUpgradingHardwareInfo().caption, MsgBoxButton.OKCancel, MsgBoxImage.None, MsgBoxResult.Cancel);
                    if (answer == MsgBoxResult.Ok)
                    {
                        okToCont = true;
                    }
                }
            }

            if (okToCont)
            {
                // UpgradeStarted is set before the wrapper call, so Browse and Start are disabled
                // for this view model from here on.
                UpgradeStarted = true;
                _upgrading.Start(File);
                // Clearing the shared setting after starting means a downgrade permission applies
                // to a single upgrade only.
                _allowDowngrade = false;
            }

            return okToCont;
        }
        #endregion
    }
}
