using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Settings;
using Wrapper;


namespace Antelope
{
    /// <summary>
    /// View model of one main window: its page (nothing open, the heads it measures, or a log
    /// file) and the commands of its menu. Every main window is in RunningAppVMs until it closes.
    /// </summary>
    public class AppWindowViewModel : ViewModelBase
    {
        public static List<AppWindowViewModel> RunningAppVMs = new List<AppWindowViewModel>();

        #region Constructors

        /// <summary>
        /// Opens the heads given, if any, with the window configuration given, if any.
        /// </summary>
        public AppWindowViewModel(Window appWindow, IEnumerable<HeadInfo.HeadPtr> heads, AppConfigurationSettings.Window configuration)
        {
            AppTrace.Trace(Module.AppWindowVM, Level.L1, "AppWindowViewModel ctor begin");

            _appWindow = appWindow;
            _appWindowCommands = new AppWindowCommands
            {
                // With no file name the user picks the log file; a closing window opens none.
                openLogViewerCommand = new RelayCommand(param => OpenLogViewer(param as string), param => RunningAppVMs.Contains(this) && (param == null || File.Exists(param as string))),
                selectDeviceCommand = new RelayCommand(param => SelectDevice(new SelectWindowData(), null)),
                captureScreenCommand = new RelayCommand(param => CaptureScreen())
            };
            OpenConfigurationCommand = new RelayCommand(param => OpenConfiguration(param as string));
            SaveConfigurationCommand = new RelayCommand(param => SaveConfiguration(), param => RunningAppVMs.Any(vm => vm._currentPage is LiveChannelWindowViewModel));
            PreferencesCommand = new RelayCommand(param => ShowPreferences());
            AboutCommand = new RelayCommand(param => ShowAbout());
            ExitCommand = new RelayCommand(param => Application.Current.Shutdown());

            RunningAppVMs.Add(this);
            _appWindow.Closed += onAppWindowClosed;

            CurrentPage = new EmptyViewViewModel();
            if (heads != null)
            {
                OpenHeads(heads, configuration);
            }

            AppTrace.Trace(Module.AppWindowVM, Level.L1, "AppWindowViewModel ctor end");
        }


        void onAppWindowClosed(object sender, EventArgs e)
        {
            _appWindow.Closed -= onAppWindowClosed;
            Dispose();
        }


        /// <summary>
        /// Closes the page, and with it what it opened, and leaves RunningAppVMs.
        /// </summary>
        public override void Dispose()
        {
            RunningAppVMs.Remove(this);
            setPage(null);
            base.Dispose();
        }

        #endregion


        #region Page

        public IPageViewModel CurrentPage
        {
            get { return _currentPage; }
            private set { setPage(value); }
        }


        /// <summary>
        /// The page shown before is disposed once the new one is in place.
        /// </summary>
        void setPage(IPageViewModel page)
        {
            IPageViewModel oldPage = _currentPage;
            ChannelWindowViewModel oldChannelWindow = oldPage as ChannelWindowViewModel;
            if (oldChannelWindow != null)
            {
                oldChannelWindow.WindowTitleChangedEvent -= onWindowTitleChanged;
            }
            _currentPage = page;
            ChannelWindowViewModel channelWindow = page as ChannelWindowViewModel;
            if (channelWindow != null)
            {
                channelWindow.WindowTitleChangedEvent += onWindowTitleChanged;
            }
            OnPropertyChanged("CurrentPage");
            OnPropertyChanged("WindowTitle");
            if (oldPage != null)
            {
                ((IDisposable)oldPage).Dispose();
            }
        }


        void onWindowTitleChanged()
        {
            OnPropertyChanged("WindowTitle");
        }


        /// <summary>
        /// The application's caption, then the page's title where it has one.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                ChannelWindowViewModel channelWindow = _currentPage as ChannelWindowViewModel;
                string pageTitle = channelWindow == null ? null : channelWindow.WindowTitle;
                return string.IsNullOrEmpty(pageTitle) ? AppConsts.applicationCaption : AppConsts.applicationCaption + " - " + pageTitle;
            }
        }

        #endregion


        #region Commands

        public ICommand SelectDeviceCommand { get { return _appWindowCommands.selectDeviceCommand; } }
        public ICommand OpenLogViewerCommand { get { return _appWindowCommands.openLogViewerCommand; } }
        public ICommand CaptureScreenCommand { get { return _appWindowCommands.captureScreenCommand; } }
        /// <summary>
        /// Takes the configuration file's name; with none the user picks the file.
        /// </summary>
        public ICommand OpenConfigurationCommand { get; private set; }
        public ICommand SaveConfigurationCommand { get; private set; }
        public ICommand PreferencesCommand { get; private set; }
        public ICommand AboutCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }

        #endregion


        #region Start up

        /// <summary>
        /// Opens the configuration given, else what the settings say a start opens.
        /// </summary>
        public void AppStartup(string configPath)
        {
            StartupChoice choice = new StartupChoice(configPath, GeneralSettings.Get());
            if (choice.ConfigurationFile != null)
            {
                OpenConfigurationFile(choice.ConfigurationFile);
            }
            else
            {
                SelectDevice(new SelectWindowData { openAll = choice.OpenAll }, null);
            }
        }

        #endregion


        #region Devices

        /// <summary>
        /// Shows the select window; the heads chosen open in this window if it shows nothing, or
        /// join the heads it measures unless the user asks for a new window, else in a new window.
        /// With configurations, each group of heads found opens with its window's configuration,
        /// the groups after the first, and all of them if this window shows something, in new
        /// windows.
        /// </summary>
        void SelectDevice(SelectWindowData data, IList<AppConfigurationSettings.Window> configurations)
        {
            LiveChannelWindowViewModel liveChannelWindow = _currentPage as LiveChannelWindowViewModel;
            data.canChangeOpenHeadsInNewWindow = configurations == null && liveChannelWindow != null && liveChannelWindow.CanAddHeads;
            data.openHeadsInNewWindow = !(_currentPage is EmptyViewViewModel) && !data.canChangeOpenHeadsInNewWindow;

            SelectWindow dialog = new SelectWindow { Owner = _appWindow };
            dialog.DataContext = new SelectWindowViewModel(_appWindow, data);
            if (dialog.ShowDialog() != true || data.headsToOpen == null)
            {
                return;
            }

            bool newWindow = data.openHeadsInNewWindow;
            int index = 0;
            foreach (IEnumerable<HeadInfo.HeadPtr> heads in data.headsToOpen.ToList())
            {
                AppConfigurationSettings.Window configuration = configurations != null && index < configurations.Count ? configurations[index] : null;
                index++;
                if (!heads.Any())
                {
                    continue;
                }
                if (newWindow)
                {
                    OpenWindow(heads, configuration);
                }
                else
                {
                    OpenHeads(heads, configuration);
                    newWindow = true;
                }
            }
        }


        /// <summary>
        /// The heads open as a live channel group on this window's page. A group takes no heads
        /// in, so heads the page measures already reopen with the new ones in one group, with the
        /// page's configuration.
        /// </summary>
        void OpenHeads(IEnumerable<HeadInfo.HeadPtr> heads, AppConfigurationSettings.Window configuration)
        {
            LiveChannelWindowViewModel liveChannelWindow = _currentPage as LiveChannelWindowViewModel;
            if (liveChannelWindow != null)
            {
                configuration = liveChannelWindow.GetConfiguration();
                heads = liveChannelWindow.Heads.Concat(heads).ToList();
                CurrentPage = new EmptyViewViewModel();
            }

            WLiveChannelGroup liveChannelGroup;
            using (new AppMain.Busy())
            {
                UiUtil.ShowWaitUi();
                liveChannelGroup = AppMain.Instance.CreateLiveChannelGroup(heads);
            }
            CurrentPage = new LiveChannelWindowViewModel(_appWindow, liveChannelGroup, _appWindowCommands, configuration);
        }


        /// <summary>
        /// A new main window, shown, with the heads given if any.
        /// </summary>
        static AppWindowViewModel OpenWindow(IEnumerable<HeadInfo.HeadPtr> heads, AppConfigurationSettings.Window configuration)
        {
            AppWindow appWindow = new AppWindow();
            AppWindowViewModel appWindowViewModel = new AppWindowViewModel(appWindow, heads, configuration);
            appWindow.DataContext = appWindowViewModel;
            appWindow.Show();
            return appWindowViewModel;
        }

        #endregion


        #region Log viewer

        /// <summary>
        /// Reads the log file into a log viewer page; a window that shows a page already opens it
        /// in a new window. A file that cannot be shown leaves the page with the reader's message.
        /// </summary>
        void OpenLogViewer(string fileName)
        {
            if (fileName == null)
            {
                fileName = browseFile(new Microsoft.Win32.OpenFileDialog(), "Open Log File", "Log files|*.txt|All files|*.*", AppConsts.LogFileSuffix);
                if (fileName == null)
                {
                    return;
                }
            }
            if (!(_currentPage is EmptyViewViewModel))
            {
                OpenWindow(null, null).OpenLogViewer(fileName);
                return;
            }

            LogError error;
            int errorLine;
            WLogChannelGroup logChannelGroup;
            using (new AppMain.Busy())
            {
                UiUtil.ShowWaitUi();
                logChannelGroup = AppMain.Instance.OpenLogChannelGroup(fileName, out error, out errorLine);
            }

            LogViewerViewModel logViewer = new LogViewerViewModel(logChannelGroup) { LogFilePath = fileName };
            if (error == LogError.Ok || error == LogError.MaximumReadings)
            {
                logViewer.Init(_appWindowCommands);
                AddLogFileToRecentList(fileName);
            }
            logViewer.LogReaderNotification = new LogReaderInfo(error, errorLine, null);
            CurrentPage = logViewer;
        }

        #endregion


        #region Configuration

        /// <summary>
        /// Opens the heads of each window the configuration file holds, as the select window
        /// finds them.
        /// </summary>
        public void OpenConfigurationFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            List<AppConfigurationSettings.Window> windows = AppConfigurationSettings.Get(fileName);
            if (windows == null)
            {
                MsgBox.Show("Cannot open the configuration file\n" + fileName, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                return;
            }
            AddConfigurationFileToRecentList(fileName);
            SelectDevice(new SelectWindowData { openTheseSerialNumbers = windows.Select(w => w.HeadChannels.Select(h => h.SerialNumber).ToList()).ToList() }, windows);
        }


        void OpenConfiguration(string fileName)
        {
            if (fileName == null)
            {
                fileName = browseFile(new Microsoft.Win32.OpenFileDialog(), "Open Configuration", "Configurations|*.pmcfg", ".pmcfg");
            }
            OpenConfigurationFile(fileName);
        }


        void SaveConfiguration()
        {
            string fileName = browseFile(new Microsoft.Win32.SaveFileDialog(), "Save Current Configuration", "Configurations|*.pmcfg", ".pmcfg");
            if (fileName != null)
            {
                AppConfigurationSettings.SetFixed(GetAllWindowsConfiguration(), fileName);
                AddConfigurationFileToRecentList(fileName);
            }
        }


        /// <summary>
        /// A window configuration for each main window that measures heads.
        /// </summary>
        public static List<AppConfigurationSettings.Window> GetAllWindowsConfiguration()
        {
            return RunningAppVMs.Select(vm => vm._currentPage).OfType<LiveChannelWindowViewModel>().Select(page => page.GetConfiguration()).ToList();
        }


        /// <summary>
        /// Null when the user cancels.
        /// </summary>
        string browseFile(Microsoft.Win32.FileDialog dlg, string title, string filter, string defaultExt)
        {
            dlg.InitialDirectory = CWUtilFun.GetLogFilesFolderPath();
            dlg.DefaultExt = defaultExt;
            dlg.Filter = filter;
            dlg.Title = title;
            return dlg.ShowDialog(_appWindow) == true ? dlg.FileName : null;
        }

        #endregion


        #region Recent lists

        public IList<string> RecentConfigurationFiles
        {
            get { return AppRecentFiles.Get(AppRecentFiles.ConfigurationFiles); }
        }


        public IList<string> RecentLogFiles
        {
            get { return AppRecentFiles.Get(AppRecentFiles.LogFiles); }
        }


        public static void AddConfigurationFileToRecentList(string fileName)
        {
            AppRecentFiles.Add(AppRecentFiles.ConfigurationFiles, fileName);
            foreach (AppWindowViewModel vm in RunningAppVMs)
            {
                vm.OnPropertyChanged("RecentConfigurationFiles");
            }
        }


        public static void AddLogFileToRecentList(string fileName)
        {
            AppRecentFiles.Add(AppRecentFiles.LogFiles, fileName);
            foreach (AppWindowViewModel vm in RunningAppVMs)
            {
                vm.OnPropertyChanged("RecentLogFiles");
            }
        }

        #endregion


        #region Dialogs

        /// <summary>
        /// Shows this window as it is; the picture is saved to a file or printed as the user
        /// chooses.
        /// </summary>
        void CaptureScreen()
        {
            string captureFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            SaveToImage.SaveWindow(_appWindow, _captureDpi, captureFile);

            CaptureScreenSettings settings = new CaptureScreenSettings { filePath = captureFile };
            CaptureScreenWindowViewModel vm = new CaptureScreenWindowViewModel(settings);
            if (new CaptureScreenWindow { Owner = _appWindow, DataContext = vm }.ShowDialog() == true)
            {
                if (settings.option == CaptureOption.SaveToImage)
                {
                    string fileName = browseFile(new Microsoft.Win32.SaveFileDialog(), "Save Screen Capture", "PNG images|*.png", ".png");
                    if (fileName != null)
                    {
                        File.Copy(captureFile, fileName, true);
                    }
                }
                else
                {
                    // The default printer takes it without asking.
                    PrintDialog printDialog = new PrintDialog();
                    if (vm.UseDefaultPrinter || printDialog.ShowDialog() == true)
                    {
                        Image image = new Image { Source = vm.ScreenImage };
                        image.Measure(new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight));
                        image.Arrange(new Rect(image.DesiredSize));
                        printDialog.PrintVisual(image, AppConsts.applicationCaption);
                    }
                }
            }
            File.Delete(captureFile);
        }


        /// <summary>
        /// Settings are stored only when the dialog is left with OK.
        /// </summary>
        void ShowPreferences()
        {
            PreferencesWindowViewModel vm = new PreferencesWindowViewModel(_appWindow, GeneralSettings.Get(), AppLogSettings.GetPerApplication());
            if (new PreferencesWindow { Owner = _appWindow, DataContext = vm }.ShowDialog() == true)
            {
                GeneralSettings.Set(vm.GeneralSettings);
                AppLogSettings.Set(vm.LogSettings);
            }
        }


        void ShowAbout()
        {
            AboutDialogInfo info = new AboutDialogInfo
            {
                NameAndVersion = ConfigurationManager.AppSettings[AppConfigKeys.Keys.applicationName] + " " + GetType().Assembly.GetName().Version,
                Drivers = typeof(AppMain).Assembly.GetName().Name + " " + typeof(AppMain).Assembly.GetName().Version
            };
            new AboutWindow { Owner = _appWindow, DataContext = new AboutWindowViewModel(info) }.ShowDialog();
        }

        #endregion


        Window _appWindow;
        AppWindowCommands _appWindowCommands;
        IPageViewModel _currentPage;

        const int _captureDpi = 96;
    }
}
