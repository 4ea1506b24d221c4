using System;
using System.Configuration;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using Wrapper;

namespace Antelope
{
    public partial class App : Application
    {
        public static Dispatcher _currentDispatcher;

        private SingleInstance _singleInstance;

        #region AppStartup/AppExit

        protected override void OnStartup(StartupEventArgs e)
        {
            // Kept so arguments from later instances, which arrive on another thread, can be
            // marshalled to the UI thread.
            _currentDispatcher = Dispatcher.CurrentDispatcher;

            string configPath = null;
            // Try loading configuration file
            if (e.Args.Length > 0)
                configPath = e.Args[0];

            string mutexName = null;

            try
            {
                // Must run before the mutex name is built, since that name reads keys from the
                // configuration.
                if (!CheckConfigFile())     // Check for configuration and config file entries
                {                           // Exit if missing config file or  missing key
                    App.Current.Shutdown();
                    return;
                }
                #region Old Mutex aspproach
                // Test to see if instance already running if it is then throw exception and shutdown
                // **** !!! Using hard coded HASH!!! --a takeover mutex
                // The hash is placed as a suffix to the application friendly name to insure mutex is unique to application
                string HASH = "{479248A4-7727-4C65-81FD-19A87E3FEDCC}";

                // The Global prefix makes the name span all sessions on the machine. The name
                // combines the configured company and application names with a fixed suffix.
                mutexName = string.Format("Global\\{0} {1}",
                    ConfigurationManager.AppSettings[AppConfigKeys.Keys.companyName] + ConfigurationManager.AppSettings[AppConfigKeys.Keys.applicationName],
                    HASH);

                _singleInstance = new SingleInstance(mutexName);

                if (_singleInstance.IsFirstInstance)
                {
                    this._singleInstance.ArgumentsReceived += singleInstance_ArgumentsReceived;
                    this._singleInstance.ListenForArgumentsFromSuccessiveInstances();
                }
                else
                {
                    // A later instance forwards its arguments to the first and exits without
                    // showing a window.
                    _singleInstance.PassArgumentsToFirstInstance(e.Args);
                    App.Current.Shutdown();
                    return;
                }

                #endregion
            }
            catch (Exception)
            {
                App.Current.Shutdown();
                return;
            }
            // Runs only for the first instance with a valid configuration.
            base.OnStartup(e);

            // Initialize the render mode of the fist window - which is always Software rendering
            RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;

            // Creates instance of AppMain singleton class which initializes anything in the core needed
            AppMain.CreateInstance();

            // Trace mutexName that has already been uniquely constructed
            AppTrace.Trace(Module.Application, Level.Info, "Mutex name:" + mutexName);

            //Create a window
            AppWindow appWindow = new AppWindow();
            AppWindowViewModel appWindowViewModel = new AppWindowViewModel(appWindow, null, null);
            appWindow.DataContext = appWindowViewModel;
            appWindow.Show();
            appWindowViewModel.AppStartup(configPath);
            // After window effects/animations are applied use the setting to either use hardware or software rendering
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { RenderOptions.ProcessRenderMode = Settings.GeneralSettings.Get().UseSoftwareRendering ?
                System.Windows.Interop.RenderMode.SoftwareOnly : System.Windows.Interop.RenderMode.Default; }));

        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Shutdown can happen before AppMain was created, so it is destroyed only if it
            // exists.
            if (AppMain.HasInstance())
                // Destroy the AppMain singleton class which then transitively destroys all other singletons
                AppMain.DestroyInstance();

            base.OnExit(e);
        }

        #endregion

        #region AppConfig

        /// <summary>
        /// Returns false if app.config file doesn't exist or
        /// does not have the required keys to properly start up
        /// this application
        /// </summary>
        /// <returns>Boolean</returns>
        private bool CheckConfigFile()
        {
            String strConfigFile = "";
            String strAppName = "";

            try
            {
                // The message box in the catch uses these values, so they are set to empty strings
                // first in case reading them throws.
                strConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                strAppName = AppDomain.CurrentDomain.FriendlyName;

                if (!File.Exists(strConfigFile))
                {
                    MsgBox.Show("Configuration file " + strConfigFile + " does not exist." + "\nPlease reinstall the application.",
                                        strAppName,
                                        MsgBoxButton.OK,
                                        MsgBoxImage.Error);

                    return false;
                }

                if (!AppConfigKeys.Validate())
                {
                    MsgBox.Show("Missing key in the configuration file " + strConfigFile + " !" + "\nClosing the application.",
                                        strAppName,
                                        MsgBoxButton.OK,
                                        MsgBoxImage.Error);

                    return false;
                }

                return true;
            }
            catch
            {
                MsgBox.Show("Configuration file " + strConfigFile + " could not be loaded." + "\nPlease reinstall the application.",
                                        strAppName,
                                        MsgBoxButton.OK,
                                        MsgBoxImage.Error);
                return false;
            }
        }
        #endregion

        #region Single Instance

        /// <summary>
        /// Handles ArgumentsReceived event when new instances are started
        /// The event occurs because a new instance has been started and
        /// that instance has serialized itself to the first instance.
        /// The Deserialization results in a string array in args element of
        /// the ArgumentsReceivedEventArgs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void singleInstance_ArgumentsReceived(object sender, ArgumentsReceivedEventArgs e)
        {
            string ConfigPath = null;

            if (e.Args.Length > 0)
                ConfigPath = e.Args[0];

            // Raised off the UI thread, so the configuration is opened on the dispatcher and only
            // in the first running window.
            App._currentDispatcher.BeginInvoke(new Action(() =>
            {
                if (AppWindowViewModel.RunningAppVMs != null)
                    AppWindowViewModel.RunningAppVMs[0].OpenConfigurationFile(ConfigPath);
            }));
        }

        #endregion
    }
}
