/*
 * Drives a turbo logging session for one head through _turboData.turbo and lets the user choose
 * the log file. The constructor starts the turbo object, loads the saved settings for the head's
 * serial number, derives the input bounds and registers two device callbacks. StartStop writes the
 * validated inputs to settings and to the device, then calls StartCollect. Collection ends either
 * from the button or from the readings-collected callback, which is marshalled onto the captured
 * dispatcher; both paths reach Stop, which prints the readings to FullPathFileName. Whether the
 * commands are enabled depends on the shared flags _commError, _frequencyValidated,
 * _numberOfMeasurementsValidated and Running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Antelope
{
	using System.IO;
	using System.Windows;
	using System.Windows.Input;
	using Wrapper;

	class TurboWindowViewModel : ViewModelBase
	{
		const string _expectedLaserFrequencyText = "Expected Laser Frequency";
		const string _expectedNumberOfMeasurementsText = "Expected Number of Measurements";
		const string _logFileText = "Logging to File:";
		const string _turboInProgress = "Turbo Logging in Progress...";
		const string _turboProcessing = "Processing Readings...";
		const string _turboFinished = "Finished";
		const string _creatingTurboLogFile = "Creating Turbo log file";
		const string _loggingToFileFailed = "Logging to file failed";
		const string _logCannotCreateFile = "Cannot create a log file. Use Browse to select a different folder.";
		const string _turboGeneralError = "Cannot start Turbo Mode";
		const string _turboIncorrectPulseModeError = "Cannot start Turbo Mode with current Pulse Width";

		SingleHeadTurboData _turboData;
		bool _running;
		bool _stopTurboDone;
		bool _commError;
		bool _frequencyValidated;
		bool _numberOfMeasurementsValidated;
		bool _isAutomaticFilename;
		string _startStopLabel;
		int _percentDone;
		string _expectedNumberOfMeasurements;
		string _expectedFrequency;
		/// <summary>
		/// Each of the two minimums is 1 when the device requires that value and 0 otherwise; a
		/// minimum of 0 lets a blank entry pass ValidateInt.
		/// </summary>
		int _minFrequency;
		int _maxFrequency;
		int _minStopAfter;
		/// <summary>
		/// Fixed upper bound for the measurement count; the frequency bound comes from the device
		/// instead.
		/// </summary>
		const int _maxStopAfter = 5000000;
		string _turboStatus;
		string _browsePath;
		string _fullPathFileName;
		const string _captionPrefix = "Turbo Mode - ";
		ICommand _startStopCommand;
		ICommand _browseCommand;
		ICommand _exitCommand;
		System.Windows.Threading.Dispatcher _currentDispatcher;
		bool _turboPrintCompletedCompletedVisible;

		/// <summary>
		/// Raised from the Running setter on every assignment, even when the value does not change.
		/// </summary>
		public event Action<bool> _setIsRunning;

		public TurboWindowViewModel(SingleHeadTurboData turboData)
		{
			_turboData = turboData;
			_commError = false;
			this.Running = false;
			_frequencyValidated = false;
			_numberOfMeasurementsValidated = false;
			_isAutomaticFilename = false;
			_browsePath = Settings.AppLogSettings.GetPerWindow().FileLocation;
			// CreateFileName may move _browsePath to the folder of the generated path, so
			// _browsePath must be set first.
			FullPathFileName = CreateFileName();
			_stopTurboDone = false;

			try
			{
				// If this call or any later device query throws, the rest of the setup is skipped,
				// including callback registration and dispatcher capture, and _commError disables
				// both Start/Stop and Browse.
				_turboData.turbo.Start();
				TurboSettings turboSettings = Settings.AppTurboSettings.Get(turboData.headSerialNumber);
				_minFrequency = _turboData.turbo.FrequencyRequired(0) ? 1 : 0;
				_maxFrequency = _turboData.turbo.MaxFrequency(0);

				// A saved frequency above the device maximum is treated as unset.
				if (turboSettings.ExpectedFrequency > _maxFrequency)
				{
					turboSettings.ExpectedFrequency = 0;
				}

				// A nonzero value goes through the validating setter so that _frequencyValidated
				// reflects it; if the setter throws, the catch below handles it.
				if (turboSettings.ExpectedFrequency != 0)
					ExpectedFrequency = turboSettings.ExpectedFrequency.ToString();
				else
				{
					_expectedFrequency = "";
					// A blank frequency counts as valid only when the device does not require one.
					_frequencyValidated = _minFrequency == 0;
				}

				_minStopAfter = _turboData.turbo.PulseCountRequired(0) ? 1 : 0;

				if (turboSettings.StopAfterCount != 0)
					ExpectedNumberOfMeasurements = turboSettings.StopAfterCount.ToString();
				else
				{
					_expectedNumberOfMeasurements = "";
					// As with frequency, a blank count is valid only when the minimum is 0.
					_numberOfMeasurementsValidated = _minStopAfter == 0;
				}

				_turboData.turbo.RegisterReadingsCollectedCallback(OnReadingsCollectedCallback);
				_turboData.turbo.RegisterPrintedReadingsCallback(OnPrintedReadingsCallback);
				// The dispatcher of the constructing thread; both callbacks post their work to it.
				_currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
			}
			catch
			{
				// Communication error.
				_commError = true;
				MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
			}
		}

		/// <summary>
		/// Runs its body at most once per view model; the finally clears Running even when Stop
		/// throws.
		/// </summary>
		public void ExitTurbo()
		{
			if (_stopTurboDone)
				return;

			_stopTurboDone = true;

			try
			{
				_turboData.turbo.Stop();
			}
			catch
			{
				// Communication error.
				_commError = true;
				MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
			}
			finally
			{
				this.Running = false;
			}
		}

		public string WindowTitle
		{
			get
			{
				return _captionPrefix + _turboData.captionHeadInfo;
			}
		}

		public string ExpectedLaserFrequencyText
		{
			get
			{
				return "Expected Laser Frequency (maximum " + _maxFrequency.ToString() + ")";
			}
		}

		public string ExpectedFrequency
		{
			get
			{
				return _expectedFrequency;
			}
			set
			{
				// Invalid text keeps the previous _expectedFrequency, clears the flag so
				// CanStartStop returns false, and throws to reject the entry.
				if (!ValidateInt(value, _minFrequency, _maxFrequency))
				{
					_frequencyValidated = false;
					throw new Exception();
				}
				else
				{
					_frequencyValidated = true;
					_expectedFrequency = value;
					OnPropertyChanged("ExpectedFrequency");
				}
			}
		}

		private bool IsStringMissing(string value)
		{
			// Whitespace-only text such as "  " counts as missing.
			return String.IsNullOrEmpty(value) || value.Trim() == string.Empty;
		}

		/// <summary>
		/// Blank input passes only when minValue is 0; anything else must parse as an int within
		/// the inclusive range. With min 1 and max 1000: "" fails, "0" fails, "1000" passes, "12.5"
		/// fails.
		/// </summary>
		private bool ValidateInt(string value, int minValue, int maxValue)
		{
			if (IsStringMissing(value))
			{
				if (minValue == 0)
					return true;
				else
					return false;
			}
			else
			{
				// Check if number is an int and between min & max.
				int output;
				bool ok = int.TryParse(value, out output);
				if (ok && output >= minValue && output <= maxValue)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public string ExpectedNumberOfMeasurementsText
		{
			get
			{
				return "Expected Number of Measurements (maximum " + _maxStopAfter.ToString() + ")";
			}
		}

		public string ExpectedNumberOfMeasurements
		{
			get
			{
				return _expectedNumberOfMeasurements;
			}
			set
			{
				if (!ValidateInt(value, _minStopAfter, _maxStopAfter))
				{
					_numberOfMeasurementsValidated = false;
					throw new Exception();
				}
				else
				{
					_numberOfMeasurementsValidated = true;
					_expectedNumberOfMeasurements = value;
					OnPropertyChanged("ExpectedNumberOfMeasurements");
				}
			}
		}

		public string LogFileText
		{
			get
			{
				return _logFileText;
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

		public string StartStopLabel
		{
			get { return _startStopLabel; }
			set
			{
				_startStopLabel = value;
				OnPropertyChanged("StartStopLabel");
				// Makes WPF query CanExecute again on every command, so the button states follow
				// the new label.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public bool Running
		{
			get
			{
				return _running;
			}
			// Besides storing the flag, updates the label, notifies both Running and NotRunning,
			// and makes the commands query CanExecute again.
			private set
			{
				_running = value;
				SetStartStopLabel();
				OnPropertyChanged("Running");
				OnPropertyChanged("NotRunning");
				CommandManager.InvalidateRequerySuggested();

				if (_setIsRunning != null)
					_setIsRunning(_running);

			}
		}

		public bool NotRunning
		{
			get { return !Running; }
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

		public delegate void InvokeDelegate();
		public void OnReadingsCollectedCallback()
		{
			// BeginInvoke returns at once, so the device callback does not wait; Stop runs later
			// on the UI thread.
			_currentDispatcher.BeginInvoke(new InvokeDelegate(ReadingsCollectedCallback));
		}

		public delegate void InvokeDelegatePrintedReadings(Int32 percentDone);
		public void OnPrintedReadingsCallback(Int32 percentDone)
		{
			// Invoke is synchronous: the calling thread waits until PercentDone has been updated.
			_currentDispatcher.Invoke(new InvokeDelegatePrintedReadings(PrintedReadingsCallback), percentDone);
		}

		public bool TurboProcessingVisible
		{
			get
			{
				return !TurboPrintCompletedCompletedVisible;
			}
		}

		/// <summary>
		/// TurboProcessingVisible is always the opposite of this value, so both are notified
		/// together.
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

		public ICommand StartStopCommand
		{
			get
			{
				if (_startStopCommand == null)
				{
					_startStopCommand = new RelayCommand(param => StartStop(), param => CanStartStop());
				}
				return _startStopCommand;
			}
		}

		void StartStop()
		{
			// The same command toggles the session: while running it stops collection and prints
			// the readings.
			if (_running)
			{
				Stop();
			}
			else
			{
				try
				{
					// The log path is resolved and saved before the device is touched.
					UpdateLoggingParams();
					TurboSettings turboSettings = Settings.AppTurboSettings.Get(_turboData.headSerialNumber);

					// Blank inputs are stored as 0. Non-blank text has already passed ValidateInt
					// through the setters, so Convert.ToInt32 receives an in-range integer.
					if (IsStringMissing(ExpectedFrequency))
						turboSettings.ExpectedFrequency = 0;
					else
						turboSettings.ExpectedFrequency = Convert.ToInt32(ExpectedFrequency);

					if (IsStringMissing(ExpectedNumberOfMeasurements))
						turboSettings.StopAfterCount = 0;
					else
						turboSettings.StopAfterCount = Convert.ToInt32(ExpectedNumberOfMeasurements);

					// The settings are saved before StartCollect, so they persist even when the
					// start is rejected.
					Settings.AppTurboSettings.Set(_turboData.headSerialNumber, turboSettings);
					_turboData.turbo.SetFrequency(0, turboSettings.ExpectedFrequency);
					_turboData.turbo.SetPulseCount(0, turboSettings.StopAfterCount);
					_turboData.turbo.SetEnabled(0, true);
					StartCollectSuccess startCollectSuccess = _turboData.turbo.StartCollect();
					// Only ESUCCESS enters the running state. The three error results listed below
					// show a message, and any other result shows nothing.
					if (startCollectSuccess == StartCollectSuccess.ESUCCESS)
					{
						this.Running = true;
						this.TurboStatus = _turboInProgress;
						this.PercentDone = 0;
						TurboPrintCompletedCompletedVisible = false;
					}
					else if (startCollectSuccess == StartCollectSuccess.EFUNCTION_IN_PROGRESS || startCollectSuccess == StartCollectSuccess.EFAILED)
					{
						MsgBox.Show(_turboGeneralError, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
					}
					else if (startCollectSuccess == StartCollectSuccess.EPULSE_MODE_INCORRECT)
					{
						MsgBox.Show(_turboIncorrectPulseModeError, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
					}

				}
				catch
				{
					// Communication error.
					_commError = true;
					// Nothing in this class clears _commError, so once it is set, Start/Stop and
					// Browse stay disabled for this view model.
					MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// This also controls Stop while running: a communication error or input that becomes
		/// invalid disables the Stop button as well.
		/// </summary>
		bool CanStartStop()
		{
			if (!_commError && _frequencyValidated && _numberOfMeasurementsValidated)
			{
				return true;
			}
			return false;
		}

		public ICommand BrowseCommand
		{
			get
			{
				if (_browseCommand == null)
				{
					_browseCommand = new RelayCommand(param => Browse(), param => CanBrowse());
				}
				return _browseCommand;
			}
		}

		/// <summary>
		/// Clears the status line, and any exception from the dialog or path handling is swallowed
		/// without a message.
		/// </summary>
		public void Browse()
		{
			try
			{
				this.TurboStatus = "";

				BrowseForLogfile();
			}
			catch
			{

			}
		}

		bool CanBrowse()
		{
			if (Running || _commError)
			{
				return false;
			}
			return true;
		}

		public ICommand ExitCommand
		{
			get
			{
				if (_exitCommand == null)
				{
					// Execute does nothing; the command only reports through CanExecute whether
					// exit is allowed, which is false while running.
					_exitCommand = new RelayCommand(param => { }, param => CanExit());
				}
				return _exitCommand;
			}
		}

		bool CanExit()
		{
			if (Running)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reached through the dispatcher when the device reports that all readings are collected;
		/// it ends the session the same way the Stop button does.
		/// </summary>
		void ReadingsCollectedCallback()
		{
			Stop();
		}

		void PrintedReadingsCallback(Int32 percentDone)
		{
			PercentDone = (int)percentDone;
		}

		void SetStartStopLabel()
		{
			if (_running)
			{
				StartStopLabel = "Stop";
			}
			else
			{
				StartStopLabel = "Start";
			}
		}

		/// <summary>
		/// StopCollect comes before printing. Any failure in either call shows the logging-failed
		/// message and leaves the status unchanged, and the finally always clears Running.
		/// </summary>
		void Stop()
		{
			try
			{
				_turboData.turbo.StopCollect();
				this.TurboStatus = _turboProcessing;
				// The file path comes from this window while the print options come from the
				// per-application log settings.
				_turboData.turbo.PrintFile(FullPathFileName, _turboData.header, _turboData.name, Settings.AppLogSettings.GetPerApplication());
				this.TurboStatus = _turboFinished;
				TurboPrintCompletedCompletedVisible = true;
			}
			catch
			{
				MsgBox.Show(_loggingToFileFailed, AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
			}
			finally
			{
				this.Running = false;
			}
		}

		/// <summary>
		/// An empty result from GetLogFileName signals failure. In that case a message is shown and
		/// _browsePath is kept; otherwise _browsePath moves to the folder of the returned path.
		/// </summary>
		string CreateFileName()
		{
			string browsePath = _browsePath;
			string path = CWUtilFun.GetLogFileName(_turboData.headSerialNumber, AppConsts.LogFileSuffix, browsePath);
			string fileFolder = path == "" ? _browsePath : System.IO.Path.GetDirectoryName(path);

			if (fileFolder != _browsePath)
				_browsePath = fileFolder;

			if (path == "")
			{
				MsgBox.Show(_logCannotCreateFile, _creatingTurboLogFile, MsgBoxButton.OK, MsgBoxImage.Error);
			}

			return path;
		}

		string GetFileFolder()
		{
			string path = CWUtilFun.GetLogFilesFolderPath();
			return path;
		}

		void UpdateLoggingParams()
		{
			string fileName = CreateFileName();
			LogPerWindowSettings perWindow = Settings.AppLogSettings.GetPerWindow();

			// When no automatic name is in use and the saved file does not exist, the current file
			// name is kept but moved to the generated folder. For example, C:\a\run.txt with a
			// generated D:\logs\X.txt becomes D:\logs\run.txt. In every other case the generated
			// name is used and the flag is set.
			if (!_isAutomaticFilename && !File.Exists(perWindow.Filename))
			{
				FullPathFileName = System.IO.Path.GetDirectoryName(fileName) + @"\" + System.IO.Path.GetFileName(FullPathFileName);
			}
			else
			{
				_isAutomaticFilename = true;
				FullPathFileName = fileName;
			}

			// The location always comes from the generated name, which is the same folder in both
			// branches above.
			perWindow.FileLocation = System.IO.Path.GetDirectoryName(fileName);
			perWindow.Filename = FullPathFileName;

			Settings.AppLogSettings.Set(perWindow);
		}

		void BrowseForLogfile()
		{
			UpdateLoggingParams();

			System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

			// Without a remembered folder, the dialog opens in the default log folder.
			if ((string.IsNullOrEmpty(_browsePath)))
				dlg.InitialDirectory = GetFileFolder();
			else
				dlg.InitialDirectory = _browsePath;

			string fileName = System.IO.Path.GetFileName(FullPathFileName);

			dlg.FileName = System.IO.Path.GetFileName(fileName);
			dlg.Filter = "Text files (*.txt)|*.txt";
			dlg.Title = "Set Log File As";

			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// The automatic-name flag survives only if the user confirms exactly the current
				// path; any other choice clears it.
				_isAutomaticFilename = FullPathFileName == dlg.FileName ? _isAutomaticFilename : false;
				_browsePath = System.IO.Path.GetDirectoryName(dlg.FileName);
				// The dialog's folder becomes the base for a fresh generated path, and that path's
				// folder is joined with the file name the user picked.
				string path = CreateFileName();
				FullPathFileName = System.IO.Path.GetDirectoryName(path) + @"\" + System.IO.Path.GetFileName(dlg.FileName);

				LogPerWindowSettings perWindow = Settings.AppLogSettings.GetPerWindow();
				perWindow.FileLocation = _browsePath;
				perWindow.Filename = FullPathFileName;

				Settings.AppLogSettings.Set(perWindow);

				// An existing file at the chosen path is deleted straight away, not when logging
				// starts, but only when it is the path picked in the dialog.
				if (File.Exists(FullPathFileName) && string.Equals(FullPathFileName, dlg.FileName, StringComparison.OrdinalIgnoreCase))
					File.Delete(FullPathFileName);
			}
		}
	}
}
