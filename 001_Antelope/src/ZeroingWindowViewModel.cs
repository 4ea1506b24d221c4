/*
 * Runs one instrument zeroing session through a Wrapper.CWZeroing object. Start launches the
 * device zeroing and two DispatcherTimers: one refreshes the elapsed time every second, and the
 * other polls GetStatus every two seconds. Any status other than in-progress stops both timers
 * through UpdateEndZeroingStatus, and only success enables Save. ExitZeroing aborts a running
 * session and stops the device, guarded by _exitZeroingDone and _zeroingStopRequired. The panel
 * visibilities are held as Visibility name strings, with the progress panel always the opposite of
 * the completed panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;

namespace Antelope
{
	using System.Windows;
	using System.Windows.Input;

    public class ZeroingWindowViewModel : ViewModelBase
	{
		Wrapper.CWZeroing _zeroing;
		string _captionHeadInfo;
		string _zeroingStatus;
		/// <summary>
		/// Starts as Hidden, so the progress panel shows first.
		/// </summary>
		string _zeroingCompletedVisibility = Visibility.Hidden.ToString();
		string _elapsedTime;
		DispatcherTimer _timerElapsedTime;
        DispatcherTimer _timerStatus;
		DateTime _zeroingStartTime;
		/// <summary>
		/// Set by Start and cleared only after a successful Stop in Save or ExitZeroing, so a
		/// failed Stop is retried on exit.
		/// </summary>
		bool _zeroingStopRequired;
		bool _exitZeroingDone;
		bool _isRunning;
		bool _zeroingCompleted;
		string _labelStart;
		string _labelNote;
		string _labelTurnOff;

		const string _captionPrefix = "Zeroing Instrument - ";

		ICommand _startCommand;
		ICommand _saveCommand;

		public ZeroingWindowViewModel(Wrapper.CWZeroing zeroing, string captionHeadInfo)
		{
			_captionHeadInfo = captionHeadInfo;
			_zeroing = zeroing;
			ElapsedTime = " ";
			// This call is outside any try, so a device error here propagates out of the
			// constructor.
			int zeroingDuration = _zeroing.GetZeroingDuration();
			this.LabelStart = "Press Start to Zero:";
			this.LabelNote = "Note: zeroing takes about " + zeroingDuration.ToString() + " seconds.";			
			// The laser warning is shown only when caption info is present.
			if (string.IsNullOrEmpty(captionHeadInfo))
				this.LabelTurnOff = string.Empty;
			else
				this.LabelTurnOff = "Turn off laser before zeroing.";

			// The timers are created here but started only by Start; their ticks run on this
			// dispatcher's thread.
			_timerElapsedTime = new DispatcherTimer();
			_timerElapsedTime.Tick += new EventHandler(elapsedTimeTimer_Tick);
			_timerElapsedTime.Interval = TimeSpan.FromMilliseconds(1000);

			_timerStatus = new DispatcherTimer();
			_timerStatus.Tick += new EventHandler(statusTimer_Tick);
			_timerStatus.Interval = TimeSpan.FromMilliseconds(2000);
		}

        public string WindowTitle
        {
            get
            {
                return _captionPrefix + _captionHeadInfo;
            }
        }

        public string LabelNote
        {
            get
            {
                return _labelNote;
            }
            set
            {
                _labelNote = value;
                OnPropertyChanged("LabelNote");
            }
        }


        public string LabelTurnOff
        {
            get
            {
                return _labelTurnOff;
            }
            set
            {
                _labelTurnOff = value;
                OnPropertyChanged("LabelTurnOff");
            }
        }

        public string ZeroingStatus
        {
            get
            {
                return _zeroingStatus;
            }
            set
            {
                _zeroingStatus = value;
                OnPropertyChanged("ZeroingStatus");
            }
        }

		public string ElapsedTime
		{
			get
			{
				return _elapsedTime;
			}
			set
			{
				
				_elapsedTime = value;
				OnPropertyChanged("ElapsedTime");
			}
		}

		public string LabelStart
		{
			get
			{
				return _labelStart;
			}
			set
			{

				_labelStart = value;
				OnPropertyChanged("LabelStart");
			}
		}

        public ICommand StartCommand
        {
            get
            {
                if (_startCommand == null)
                {
                    _startCommand = new RelayCommand(param => Start(), param => CanStart());
                }
                return _startCommand;
            }
        }

        void Start()
        {
			// CanStart already returns false for a null object, so this guard only matters when
			// Start is called directly.
			if (_zeroing == null)
			{
				// Communication error.
				return;
			}

            try
            {
				// Hides the completed panel before a restart so the progress panel shows again.
				ZeroingCompletedVisibility = Visibility.Hidden.ToString();
				_zeroing.Start();
            }
            catch (Wrapper.WException)
            {
                MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                return;
            }

            _isRunning = true;
            _zeroingStopRequired = true;
            // Reset so that ExitZeroing can act again for this new session.
            _exitZeroingDone = false;
			_timerElapsedTime.Start();
            _timerStatus.Start();
			_zeroingStartTime = DateTime.Now;
			_zeroingCompleted = false;
			// Shows 00:00 at once instead of waiting for the first one-second tick.
			DisplayElapsedTime();
            this.ZeroingStatus = "Zeroing in progress...";
        }

        bool CanStart()
        {
			if (_zeroing == null || IsRunning)
				return false;
			else
				return true;
        }

		bool IsRunning
		{
			get
			{
				return _isRunning;
			}
			set
			{
				_isRunning = value;
			}
		}

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Execute does nothing; the command only enables its button through CanSave,
                    // and the saving itself is done by the public Save method.
                    _saveCommand = new RelayCommand(param => { }, param => CanSave());
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// Stop is attempted whether or not Save succeeded. If Stop fails, _zeroingStopRequired
        /// stays true, so ExitZeroing tries again.
        /// </summary>
        public void Save()
        {
            try
            {
                _zeroing.Save();
                MsgBoxResult okAnswer = MsgBox.Show("Zeroing saved\nQuit zeroing mode", "Zeroing Instrument", MsgBoxButton.OK, MsgBoxImage.Exclamation); 
            }
            catch (Wrapper.WException)
            {
                MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
            }

			try
			{
				_zeroing.Stop();
				_zeroingStopRequired = false;
			}
			catch (Wrapper.WException)
			{
				// Ignore error since it will most likely highlight an unreachable device.
			}
        }

        bool CanSave()
        {
			if (_zeroingCompleted)
				return true;
			else
				return false;
        }

		void DisplayElapsedTime()
		{
			// Update the elapsed time (from start of zeroing until now in minutes/seconds format).
			DateTime currentTime = DateTime.Now;
			TimeSpan timeDiff = currentTime - _zeroingStartTime;
			// TimeSpan.Minutes is 0–59, so hours are not shown: 61 minutes displays as 01:00.
			int minutes = timeDiff.Minutes;
			int seconds = timeDiff.Seconds;

			// Round to next second if milliseconds exceed half second.
			if (timeDiff.Milliseconds > 500)
				seconds++;

			// A time of 1:59.6 rounds seconds to 60, which becomes 02:00.
			if (seconds == 60)
			{
				minutes++;
				seconds = 0;
			}
			
			ElapsedTime = "Elapsed time: " + String.Format("{0:D2}:{1:D2}", minutes, seconds);
		}

		void UpdateZeroingProgressStatus()
		{
			try
			{
				Wrapper.EnumZeroingStatus zeroingStatus = _zeroing.GetStatus();
				// Only EZEROING_IN_PROGRESS keeps polling; every other status, including unlisted
				// values, ends the session as a failure.
				switch (zeroingStatus)
				{
					case Wrapper.EnumZeroingStatus.EZEROING_IN_PROGRESS:
						// Zeroing in progress.
						ZeroingStatus = "Zeroing in progress...";
						break;
					case Wrapper.EnumZeroingStatus.EZEROING_SUCCEEDED:
						// Zeroing success.
						UpdateEndZeroingStatus(true);
						break;
					case Wrapper.EnumZeroingStatus.EZEROING_STOPPED:
						// Zeroing interrupted
						UpdateEndZeroingStatus(false);
						break;
					case Wrapper.EnumZeroingStatus.EZEROING_DID_NOT_START:
						// Zeroing interrupted
						UpdateEndZeroingStatus(false);
						break;
					case Wrapper.EnumZeroingStatus.EZEROING_FAILED:
						// Invalid zeroing state or other failure.
						// Zeroing interrupted
						UpdateEndZeroingStatus(false);
						break;
					default:
						UpdateEndZeroingStatus(false);
						break;
				}
			}
			catch (Wrapper.WException)
			{
				// Communication error
				UpdateEndZeroingStatus(false);
				MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
				// IsRunning was already cleared above, so this exit sends no Abort and only
				// attempts the pending Stop.
				this.ExitZeroing();
			}
		}

		/// <summary>
		/// Stops both timers and clears running. _zeroingCompleted becomes true only on success,
		/// which is what enables SaveCommand.
		/// </summary>
		void UpdateEndZeroingStatus(bool successStatus)
		{
			_timerElapsedTime.Stop();
			_timerStatus.Stop();

			IsRunning = false;
			LabelStart = "Press Start to Zero:";

			_zeroingCompleted = successStatus;

			if (successStatus)
			{
				ZeroingStatus = "Zeroing completed";
			}
			else
			{
				ZeroingStatus = "Zeroing failed";
			}

			ZeroingCompletedVisibility = Visibility.Visible.ToString();
			// Needed because the IsRunning setter raises no notification, so the Start and Save
			// buttons would otherwise keep their old state.
			CommandManager.InvalidateRequerySuggested();
		}

		public string ZeroingProgressVisibility
		{
			get
			{
				// Any value other than the Hidden string, not only Visible, hides the progress
				// panel.
				if (_zeroingCompletedVisibility == Visibility.Hidden.ToString())
				{
					return Visibility.Visible.ToString();
				}
				else
				{
					return Visibility.Hidden.ToString();
				}
			}
		}

		public string ZeroingCompletedVisibility
		{
			get
			{
				return _zeroingCompletedVisibility;
			}
			set
			{
				_zeroingCompletedVisibility = value;
				OnPropertyChanged("ZeroingCompletedVisibility");
				OnPropertyChanged("ZeroingProgressVisibility");
			}
		}

		void elapsedTimeTimer_Tick(object sender, EventArgs e)
		{
			DisplayElapsedTime();
		}

        void statusTimer_Tick(object sender, EventArgs e)
        {
            UpdateZeroingProgressStatus();
        }

        /// <summary>
        /// Runs once per session: Start resets _exitZeroingDone, and a later call returns
        /// immediately.
        /// </summary>
        public void ExitZeroing()
        {
            if (_exitZeroingDone)
                return;

            _exitZeroingDone = true;

			_timerElapsedTime.Stop();
            _timerStatus.Stop();

            if (IsRunning)
            {
                IsRunning = false;
                try
                {
                    // Abort is sent only for a session still running; a finished one skips
                    // straight to Stop.
                    _zeroing.Abort();
                    MsgBox.Show("Zeroing aborted\nQuit zeroing mode", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Exclamation);
                }
                catch
                {
                    MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                }
            }

            if (_zeroingStopRequired)
            {
                try
                {
                    _zeroing.Stop();
                    _zeroingStopRequired = false;
                }
                catch (Wrapper.WException)
                {
                    MsgBox.Show("Communication error\nCannot reach the device", AppConsts.applicationCaption, MsgBoxButton.OK, MsgBoxImage.Error);
                }
            }
        }
    }
}
