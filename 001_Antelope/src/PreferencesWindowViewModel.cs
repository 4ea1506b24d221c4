/*
 * Backs a preferences window by exposing general settings and per-application log settings as
 * bindable properties that write straight through to the two settings objects given to the
 * constructor and raise change notifications. Flush period and time resolution are shown as fixed
 * option lists: the constructor maps the stored values to list indexes, and the index setters map
 * indexes back to stored values. Commands open file dialogs that pick or save a configuration
 * file. Other commands open owned modal dialogs that edit a copy of the general settings for
 * wireless, Ethernet and RS-232 devices, and the copy is adopted only when the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using Settings;

namespace Antelope
{
	internal class PreferencesWindowViewModel : ViewModelBase
	{
		/// <summary>
		/// Pairs a flush period in seconds with its display caption, for example 3 giving "3 sec";
		/// ToString returns the caption, so a plain list shows it without a template.
		/// </summary>
		public struct FlushOption
		{
			/// <summary>
			/// Chaining to this() initialises the struct's fields first, which lets the constructor
			/// assign the auto-properties.
			/// </summary>
			public FlushOption(int periodSeconds)
				:this()
			{
				Caption = string.Format("{0} sec", periodSeconds);
				PeriodSeconds = periodSeconds;
			}

			public string Caption { get; private set;}

			public int PeriodSeconds { get; private set;}

			public override string ToString()
			{
				return Caption;
			}
		}

		/// <summary>
		/// Set in the constructor and replaced by the device configuration commands when their
		/// dialog returns OK; the bound properties below read and write whichever instance is
		/// current.
		/// </summary>
		public GeneralSettings GeneralSettings { get; private set;}

		public Wrapper.LogPerApplicationSettings LogSettings { get; private set;}

		public bool StartupRestartDevices
		{
			get
			{
				return GeneralSettings.StartupRestartDevices;
			}
			set
			{
				GeneralSettings.StartupRestartDevices = value;
				OnPropertyChanged("StartupRestartDevices");
			}
		}

		public Settings.GeneralSettings.OpenDeviceType OnStartup
		{
			get
			{
				return GeneralSettings.OnStartup;
			}
			set
			{
				GeneralSettings.OnStartup = value;
				OnPropertyChanged("OnStartup");
			}
		}

		public string ConfigurationFileName
		{
			get
			{
				return GeneralSettings.FixedConfigFilename;
			}
			set
			{
				GeneralSettings.FixedConfigFilename = value;
				OnPropertyChanged("ConfigurationFileName");
			}
		}

		public ICommand SelectConfigurationFileCommand { get; private set;}

		public ICommand SaveConfigurationFileCommand { get; private set;}

		public bool UseUsbDevices
		{
			get
			{
				return GeneralSettings.UseUsbDevices;
			}
			set
			{
				GeneralSettings.UseUsbDevices = value;
				OnPropertyChanged("UseUsbDevices");
			}
		}

		public bool UseWirelessDevices
		{
			get
			{
				return GeneralSettings.UseWirelessDevices;
			}
			set
			{
				GeneralSettings.UseWirelessDevices = value;
				OnPropertyChanged("UseWirelessDevices");
			}
		}

		public ICommand ConfigureWirelessCommand { get; private set;}

		public bool UseEthernetDevices
		{
			get
			{
				return GeneralSettings.UseEthernetDevices;
			}
			set
			{
				GeneralSettings.UseEthernetDevices = value;
				OnPropertyChanged("UseEthernetDevices");
			}
		}

		public ICommand ConfigureEthernetCommand { get; private set;}

		public bool UseRS232Devices
		{
			get
			{
				return GeneralSettings.UseRS232Devices;
			}
			set
			{
				GeneralSettings.UseRS232Devices = value;
				OnPropertyChanged("UseRS232Devices");
			}
		}

		public ICommand ConfigureRS232Command { get; private set;}

		/// <summary>
		/// Shared by all instances and read-only; the periods are distinct, so at most one entry
		/// can match a stored interval.
		/// </summary>
		private static readonly IList<FlushOption> _flushLogFileOptions = new List<FlushOption>
		{
			new FlushOption(3),
			new FlushOption(10),
			new FlushOption(60)
		}.AsReadOnly();

		public IList<FlushOption> FlushLogFileOptions
		{
			get
			{
				return _flushLogFileOptions;
			}
		}

		/// <summary>
		/// Index into the flush options, or -1 when the stored interval matches none of them.
		/// </summary>
		private int _flushLogFileCurrentIndex;

		public int FlushLogFileCurrentIndex
		{
			get
			{
				return _flushLogFileCurrentIndex;
			}
			set
			{
				// The setting is written before the field, so an index outside 0 to 2 throws from
				// the list indexer and leaves both unchanged. For example, index 2 stores 60
				// seconds.
				LogSettings.FlushIntervalSec = FlushLogFileOptions[value].PeriodSeconds;
				_flushLogFileCurrentIndex = value;
				OnPropertyChanged("FlushLogFileCurrentIndex");
			}
		}

		public struct TimeResolutionOption
		{
			public TimeResolutionOption(int resolutionMicroseconds, string caption)
				:this()
			{
				ResolutionMicroseconds = resolutionMicroseconds;
				Caption = caption;
			}

			public string Caption { get; private set;}

			public int ResolutionMicroseconds { get; private set;}

			public override string ToString()
			{
				return Caption;
			}
		}

		/// <summary>
		/// Resolutions in microseconds; 66667 is one fifteenth of a second rounded, matching the 15
		/// Hz caption. The values are distinct, like the flush periods.
		/// </summary>
		private static readonly IList<TimeResolutionOption> _timeResolutionLogFileOptions = new List<TimeResolutionOption>
		{
			new TimeResolutionOption(1, "None"),
			new TimeResolutionOption(100, "100 microsec"),
			new TimeResolutionOption(1000, "1 millisec"),
			new TimeResolutionOption(66667, "15 Hz"),
			new TimeResolutionOption(1000000, "1 sec"),
		}.AsReadOnly();

		public IList<TimeResolutionOption> TimeResolutionLogFileOptions
		{
			get
			{
				return _timeResolutionLogFileOptions;
			}
		}

		private int _timeResolutionLogFileCurrentIndex;

		public int TimeResolutionLogFileCurrentIndex
		{
			get
			{
				return _timeResolutionLogFileCurrentIndex;
			}
			set
			{
				// Same order as the flush index setter: index 3 stores 66667 microseconds.
				LogSettings.TimeResolutionMicrosec = TimeResolutionLogFileOptions[value].ResolutionMicroseconds;
				_timeResolutionLogFileCurrentIndex = value;
				OnPropertyChanged("TimeResolutionLogFileCurrentIndex");
			}
		}

		public Wrapper.LogPerApplicationSettings.LogFormatOption LogFormat
		{
			get
			{
				return LogSettings.LogFormat;
			}
			set
			{
				LogSettings.LogFormat = value;
				OnPropertyChanged("LogFormat");
			}
		}

		public bool AutomaticLogViewer
		{
			get
			{
				return LogSettings.AutomaticViewer;
			}
			set
			{
				LogSettings.AutomaticViewer = value;
				OnPropertyChanged("AutomaticLogViewer");
			}
		}

		public bool AllowFirmwareDowngrade
		{
			get
			{
				return GeneralSettings.AllowFirmwareDowngrade;
			}
			set
			{
				GeneralSettings.AllowFirmwareDowngrade = value;
				OnPropertyChanged("AllowFirmwareDowngrade");
			}
		}

		public bool UseSoftwareRendering
		{
			get
			{
				return GeneralSettings.UseSoftwareRendering;
			}
			set
			{
				GeneralSettings.UseSoftwareRendering = value;
				OnPropertyChanged("UseSoftwareRendering");
			}
		}

		public bool Use6Digits
		{
			get
			{
				return GeneralSettings.Use6Digits;
			}
			set
			{
				GeneralSettings.Use6Digits = value;
				OnPropertyChanged("Use6Digits");
			}
		}

		/// <summary>
		/// Owner of the modal device configuration dialogs.
		/// </summary>
		private System.Windows.Window _appWindow;

		public PreferencesWindowViewModel(System.Windows.Window window, GeneralSettings generalSettings, Wrapper.LogPerApplicationSettings logSettings)
		{
			_appWindow = window;
			GeneralSettings = generalSettings;
			LogSettings = logSettings;
			// Pairs each option with its position, keeps those whose period equals the stored
			// interval and takes the position; DefaultIfEmpty yields -1 when none match, and
			// Single then returns that one value. A stored interval of 10 gives 1. The field is
			// assigned directly, so the setter does not rewrite LogSettings.
			_flushLogFileCurrentIndex = _flushLogFileOptions.Select((f, i) => new { PeriodSeconds = f.PeriodSeconds, i = i })
				.Where(f => f.PeriodSeconds == LogSettings.FlushIntervalSec)
				.Select(f => f.i)
				.DefaultIfEmpty(-1)
				.Single();

			// Same lookup for the time resolution: a stored 1000 gives index 2, and a value not in
			// the list gives -1.
			_timeResolutionLogFileCurrentIndex = _timeResolutionLogFileOptions.Select((f, i) => new { ResolutionMicroseconds = f.ResolutionMicroseconds, i = i })
				.Where(f => f.ResolutionMicroseconds == LogSettings.TimeResolutionMicrosec)
				.Select(f => f.i)
				.DefaultIfEmpty(-1)
				.Single();

			// Each command ignores its parameter and runs the matching private method.
			SelectConfigurationFileCommand = new RelayCommand((object param) => { SelectConfigurationFile(); });
			SaveConfigurationFileCommand = new RelayCommand((object param) => { SaveConfigurationfile(); });
			ConfigureWirelessCommand = new RelayCommand((object param) => { ConfigureWireless(); });
			ConfigureEthernetCommand = new RelayCommand((object param) => { ConfigureEthernet(); });
			ConfigureRS232Command = new RelayCommand((object param) => { ConfigureRS232(); });
		}

		/// <summary>
		/// Opens in the log files folder; on OK the chosen path goes through the
		/// ConfigurationFileName setter, which stores it in GeneralSettings and notifies the view,
		/// while Cancel leaves the setting as it was.
		/// </summary>
		private void SelectConfigurationFile()
		{
			string directory = Wrapper.CWUtilFun.GetLogFilesFolderPath();
			var dlg = new Microsoft.Win32.OpenFileDialog();
			dlg.InitialDirectory = directory;
			dlg.DefaultExt = ".pmcfg";
			dlg.Filter = "Configurations|*.pmcfg";
			dlg.Title = "Select Configuration";

			var result = dlg.ShowDialog();
			if (true == result)
			{
				ConfigurationFileName = dlg.FileName;
			}
		}

		private void SaveConfigurationfile()
		{
			var dlg = new System.Windows.Forms.SaveFileDialog();
			string directory = Wrapper.CWUtilFun.GetLogFilesFolderPath();
			dlg.InitialDirectory = directory;
			dlg.DefaultExt = ".pmcfg";
			dlg.Filter = "Configurations|*.pmcfg";
			dlg.Title = "Save Current Configuration";

			var result = dlg.ShowDialog();
			if (System.Windows.Forms.DialogResult.OK == result)
			{
				// Only on OK: the configuration of all windows is written to the chosen file, the
				// file is added to the recent list, and then it becomes the fixed configuration
				// file.
				AppConfigurationSettings.SetFixed(AppWindowViewModel.GetAllWindowsConfiguration(), dlg.FileName);

				// Add the filename to the list of recently used.
				AppWindowViewModel.AddConfigurationFileToRecentList(dlg.FileName);

				ConfigurationFileName = dlg.FileName;
			}
		}

		private void ConfigureWireless()
		{
			// The dialog edits a copy built from the current settings, so Cancel discards its
			// changes; on OK the copy replaces GeneralSettings. The using block disposes the
			// dialog's view model in both cases.
			using (var viewModel = new ConfigureWirelessWindowViewModel(new GeneralSettings(GeneralSettings)))
			{
				var window = new ConfigureWirelessWindow { Owner = _appWindow, DataContext = viewModel };
				bool? dialogResult = window.ShowDialog();
				if (dialogResult.HasValue && dialogResult.Value)
				{
					GeneralSettings = viewModel.GeneralSettings;
				}
			}
		}

		private void ConfigureEthernet()
		{
			// Same copy-and-adopt steps as the wireless dialog, for Ethernet settings.
			using (var viewModel = new ConfigureEthernetWindowViewModel(new GeneralSettings(GeneralSettings)))
			{
				var window = new ConfigureEthernetWindow { Owner = _appWindow, DataContext = viewModel };
				bool? dialogResult = window.ShowDialog();
				if (dialogResult.HasValue && dialogResult.Value)
				{
					GeneralSettings = viewModel.GeneralSettings;
				}
			}
		}

		private void ConfigureRS232()
		{
			// Same copy-and-adopt steps as the wireless dialog, for RS-232 settings.
			using (var viewModel = new ConfigureRS232WindowViewModel(new GeneralSettings(GeneralSettings)))
			{
				var window = new ConfigureRS232Window { Owner = _appWindow, DataContext = viewModel };
				bool? dialogResult = window.ShowDialog();
				if (dialogResult.HasValue && dialogResult.Value)
				{
					GeneralSettings = viewModel.GeneralSettings;
				}
			}
		}
	}
}
