/*
 * Drives a single-channel numeric readout. It shows the selected channel's result with a colour
 * and an under/over status, its statistics, and the head channel's temperature, water flow, alerts
 * and interlock state. A change of channel selection rewires the per-channel handlers and
 * refreshes every value through onNewData, which the channel window's numeric data event also
 * drives. A one-second DispatcherTimer blinks ShowReadyState while a single-shot energy head
 * reports ready. Dispose stops the timer and detaches the group and window handlers, after which
 * the instance holds no channel group.
 */
namespace Antelope
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Wrapper;

    public class NumericViewViewModel : ViewModelBase, IPageViewModel
    {
        #region Member data

        WChannelGroup _channelGroup;
        WChannel _selectedChannel;
        WNumericData _numericResult;
        RGBColor _channelColor;
        string _channelTitle;
        string _numericFormat;
        ICommand _toggleReadingsViewCommand;
        bool _hideStatistics;
        ICommand _HideStatisticsCommand;
        Color _numericBrush;
        bool _showReadyState;
        DispatcherTimer _treatReadyTimer;
        /// <summary>
        /// Tick period of the ready blink. ShowReadyState flips once per tick, so the indicator is
        /// on for one second and off for the next.
        /// </summary>
        const int _timerReadyInterval = 1000 /*milli-seconds*/;
        /// <summary>
        /// Starts as an empty collection so that StatisticsLines.Clear works before the first
        /// update.
        /// </summary>
        ObservableCollection<StatisticsItem> _statistics = new ObservableCollection<StatisticsItem>();
        string _passFailStatus = string.Empty;
        ChannelWindowViewModel _channelVM;

        #endregion

        public NumericViewViewModel(ChannelWindowViewModel channelVM, WChannelGroup channelGroup, ICommand toggleReadingsViewCommand)
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel ctor begin");
            ResetInterlockCommand = new RelayCommand(p => resetInterlock(), p => canResetInterlock());
            _toggleReadingsViewCommand = toggleReadingsViewCommand;
            _channelGroup = channelGroup;
            // The first selection is read directly by the onChannelSelected call below; later
            // selections arrive through this event.
            _channelGroup.ChannelSelectionChangedEvent += onChannelSelected;

            _treatReadyTimer = new DispatcherTimer();
            _treatReadyTimer.Tick += onTreatReadyTimerTick;
            _treatReadyTimer.Interval = TimeSpan.FromMilliseconds(_timerReadyInterval);
            // The timer is started here, but onChannelSelected, through SetReadyTimer, stops it at
            // once unless the selected head is in single-shot energy mode.
            _treatReadyTimer.Start();

            // Runs before _channelVM is assigned; the selection path reads nothing from
            // _channelVM.
            onChannelSelected();

            _channelVM = channelVM;
            _channelVM.NumericDataEvent += onNumericDataEvent;
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel ctor end");
        }

        private void onNumericDataEvent()
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onNumericDataEvent begin");
            onNewData();
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onNumericDataEvent end");
        }

        /// <summary>
        /// Toggling on every tick while the head is ready makes ShowReadyState blink, and any
        /// non-ready tick forces it off. A tick with no group or no head leaves the current value
        /// untouched.
        /// </summary>
        void onTreatReadyTimerTick(object sender, EventArgs e)
        {
            if (null == _channelGroup || null == _channelGroup.SelectedHeadChannel )
              return;

            if( _channelGroup.SelectedHeadChannel.IsReadyState() )
                ShowReadyState = !ShowReadyState;
            else
                ShowReadyState = false;
        }
        /// <summary>
        /// The unsubscriptions below read _channelGroup and _channelVM, so the group is only nulled
        /// after every handler has been detached.
        /// </summary>
        public override void Dispose()
        {
          AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel dispose begin");

          _treatReadyTimer.Stop();

          _channelGroup.ChannelSelectionChangedEvent -= onChannelSelected;
          _channelVM.NumericDataEvent -= onNumericDataEvent;

          // The mode handler is only attached when a channel was selected and a head existed,
          // which matches the condition in onChannelSelected.
          if (_selectedChannel != null && _channelGroup.SelectedHeadChannel != null)
              _channelGroup.SelectedHeadChannel.ModeChangedEvent -= SelectedHeadChannel_ModeChangedEvent;

          _channelGroup = null;
          _selectedChannel = null;
          base.Dispose();

          AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel dispose end");
        }

        #region Events
        /// <summary>
        /// Moves the data, calculation and mode handlers from the previous channel to the newly
        /// selected one, loads the head's limits and refreshes the displayed values. Handlers are
        /// removed before _selectedChannel is replaced, so the old channel no longer calls in.
        /// </summary>
        void onChannelSelected()
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onChannelSelected begin");
            // Called before the null-group check so that the timer is also stopped once the group
            // is gone.
            SetReadyTimer();
            if (null == _channelGroup)  return;

            if (_selectedChannel != null)
            {
                _selectedChannel.DataClearedEvent -= onDataCleared;
                _selectedChannel.CalculationChangedEvent -= onCalculationChanged;
                if (_channelGroup.SelectedHeadChannel != null)
                    _channelGroup.SelectedHeadChannel.ModeChangedEvent -= SelectedHeadChannel_ModeChangedEvent;
            }
            _selectedChannel = _channelGroup.SelectedChannel;
            if (_selectedChannel != null)
            {
                _selectedChannel.DataClearedEvent += onDataCleared;
                _selectedChannel.CalculationChangedEvent += onCalculationChanged;
                if (_channelGroup.SelectedHeadChannel != null)
                {
                    _channelGroup.SelectedHeadChannel.ModeChangedEvent += SelectedHeadChannel_ModeChangedEvent;
                    _channelGroup.SelectedHeadChannel.SetEnergyFlag(true);
                    // These limits become null when there is no head, and their setters also turn
                    // NaN into null.
                    MaxTemperature = _channelGroup.SelectedHeadChannel.MaxTemperature;
                    FlowLowLimit = _channelGroup.SelectedHeadChannel.FlowLowLimit;
                    FlowHighLimit = _channelGroup.SelectedHeadChannel.FlowHighLimit;
                }
                else
                {
                    MaxTemperature = null;
                    FlowLowLimit = null;
                    FlowHighLimit = null;
                }
                ChannelColor = _selectedChannel.Color;
                ChannelTitle = "Channel " + _selectedChannel.Name;
                NumericFormat = _selectedChannel.NumericFormat;
            }
            else
            {
                // With no channel the colour falls back to white and the title is blank.
                ChannelColor = new RGBColor(255, 255, 255);
                ChannelTitle = string.Empty;
                MaxTemperature = null;
            }
            // Refreshes the readings for the new channel right away instead of waiting for the
            // next numeric data event.
            onNewData();
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onChannelSelected end");
        }


        private void SelectedHeadChannel_ModeChangedEvent()
        {
            if (_channelGroup == null || _channelGroup.SelectedHeadChannel == null)
                return;

            SetReadyTimer();
        }

        /// <summary>
        /// Runs the blink timer only for a head in single-shot energy mode. In every other case it
        /// stops the timer and clears ShowReadyState, so the indicator is not left on mid-blink.
        /// </summary>
        private void SetReadyTimer()
        {
            if (_channelGroup == null || _channelGroup.SelectedHeadChannel == null)
            {
                _treatReadyTimer.Stop();
                ShowReadyState = false;
            }
            else if ( _channelGroup.SelectedHeadChannel.IsSingleShotEnergy() )
            {
                _treatReadyTimer.Start();
            }
            else
            {
                _treatReadyTimer.Stop();
                ShowReadyState = false;
            }
        }

        public ObservableCollection<StatisticsItem> StatisticsLines
        {
            get { return _statistics; }
            // Replacing the collection raises a property change; edits made in place rely on
            // ObservableCollection's own events.
            set
            {
                _statistics = value;
                OnPropertyChanged("StatisticsLines");
            }
        }

        public string Name { get { return "NumericView"; } }

        /// <summary>
        /// Reads the latest result and head readings from the model, pushes them to the bound
        /// properties, then rebuilds the statistics. The NEAR_ZERO, LOW and HIGH flags all show
        /// red: LOW shows "Under", HIGH shows "Over" and NEAR_ZERO shows no status. Any other flag
        /// shows black.
        /// </summary>
        void onNewData()
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onNewData begin");
            if (_selectedChannel != null)
            {
                NumericResult = _selectedChannel.NumericResult;
                if (NumericResult.flag == NumericFlags.NEAR_ZERO)
                {
                    NumericReadingColor = System.Windows.Media.Colors.Red;
                    PassFailStatus = string.Empty;
                }
                else if (NumericResult.flag == NumericFlags.LOW)
                {
                    NumericReadingColor = System.Windows.Media.Colors.Red;
                    PassFailStatus = "Under";
                }
                else if (NumericResult.flag == NumericFlags.HIGH)
                {
                    NumericReadingColor = System.Windows.Media.Colors.Red;
                    PassFailStatus = "Over";
                }
                else
                {
                    NumericReadingColor = System.Windows.Media.Colors.Black;
                    PassFailStatus = string.Empty;
                }
            }
            else
            {
                // Without a channel only the result is reset; the colour and status keep their
                // last values.
                NumericResult = WNumericData.Empty;
            }
            var headChannel = _channelGroup?.SelectedHeadChannel;
            if (headChannel != null)
            {
                Temperature = headChannel.Temperature;
                WaterFlow = headChannel.WaterFlow;
                AlertText = headChannel.Alerts.DisplayString();
                AlertTemperature = headChannel.Alerts.IsHot();
                AlertFlow = headChannel.Alerts.IsFlow();
                if (headChannel.HasInterlock)
                {
                    // The interlock counts as active when the 4096 bit of Flags is set. A head
                    // without an interlock reports null rather than false, which also disables
                    // ResetInterlockCommand.
                    InterlockActive = (headChannel.Flags & 4096) != 0;
                }
                else
                {
                    InterlockActive = null;
                }
            }
            else
            {
                Temperature = null;
                WaterFlow = null;
                AlertText = null;
                InterlockActive = null;
            }
            UpdateStatistics();
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onNewData end");
        }


        /// <summary>
        /// Only the numeric result and the statistics are reset; head readings and alerts keep
        /// their values until the next onNewData.
        /// </summary>
        void onDataCleared()
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onDataCleared begin");
            NumericResult = WNumericData.Empty;
            UpdateStatistics();
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onDataCleared end");
        }

        /// <summary>
        /// Only the display format is updated here; the value is updated by the next onNewData.
        /// </summary>
        void onCalculationChanged()
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onCalculationChanged begin");
            if (_selectedChannel == null) return;
            NumericFormat = _selectedChannel.NumericFormat;
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel onCalculationChanged end");
        }
        #endregion

        #region Properties
        public WNumericData NumericResult { get { return _numericResult; } set { _numericResult = value; OnPropertyChanged("NumericResult"); } }
        public Color NumericReadingColor { get { return _numericBrush; } set { _numericBrush = value; OnPropertyChanged("NumericReadingColor"); } }
        public bool ShowReadyState { get { return _showReadyState; } set { _showReadyState = value; OnPropertyChanged("ShowReadyState"); } }
        public RGBColor ChannelColor { get { return _channelColor; } set { _channelColor = value; OnPropertyChanged("ChannelColor"); } }
        public string ChannelTitle { get { return _channelTitle; } set { _channelTitle = value; OnPropertyChanged("ChannelTitle"); } }
        public string NumericFormat { get { return _numericFormat; } set { _numericFormat = value; OnPropertyChanged("NumericFormat"); } }
        #endregion

        #region Private methods

        /// <summary>
        /// Clears the current collection first, then builds a fresh one and swaps it in, so with no
        /// selected channel the view is left with an empty list.
        /// </summary>
        void UpdateStatistics()
        {
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel UpdateStatistics begin");
            StatisticsLines.Clear();
            if (_selectedChannel != null)
            {
                var statistics = new ObservableCollection<StatisticsItem>();
                foreach (WStatisticsItem itm in _selectedChannel.StatisticsResults)
                {
                    var itemw = itm;
                    // Only the pulse repetition rate item is altered: its text is blanked while
                    // IsValidFrequency is false. Every other item passes through as it is.
                    if (itm.statisticsId == WStatistics.PULSE_REPETITION_RATE)
                    {
                        // Pulse Rate too low to detect
                        if (!_selectedChannel.IsValidFrequency)
                            itemw.Data = string.Empty;
                    }
                    statistics.Add(new StatisticsItem(itemw));
                }
                StatisticsLines = statistics;
            }
            AppTrace.Trace(Module.MAIN_WINDOW, Level.Info, "NumericViewViewModel UpdateStatistics end");
        }

        #endregion

        #region Commands

        public ICommand ToggleReadingsViewCommand { get { return _toggleReadingsViewCommand; } }

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand HideStatisticsCommand
        {
            get
            {
                if (_HideStatisticsCommand == null)
                    _HideStatisticsCommand = new RelayCommand(param => HideStatisticsExecute());
                return _HideStatisticsCommand;
            }
        }

        /// <summary>
        /// Nothing in this class sets this back to false; HideStatisticsExecute only sets it to
        /// true.
        /// </summary>
        public bool HideStatistics { get { return _hideStatistics; } set { _hideStatistics = value; OnPropertyChanged("HideStatistics"); } }

        public string PassFailStatus { get { return _passFailStatus; } set { _passFailStatus = value; OnPropertyChanged("PassFailStatus"); } }

        #endregion
        #region Executed methods

        void HideStatisticsExecute()
        {
            HideStatistics = true;
        }
        #endregion

        #region Support properties

        /// <summary>
        /// Requires the group to be a WLogChannelGroup, because the direct cast throws
        /// InvalidCastException otherwise. Uploaded takes precedence over turbo, and the suffix
        /// goes on a second line.
        /// </summary>
        public string LogViewerTitle
        {
            get
            {
                var title = String.Empty;
                title += "Log File";
                if (((WLogChannelGroup)_channelGroup).IsUploadedFile)
                {
                    title += "\n(Uploaded)";
                }
                else if (((WLogChannelGroup)_channelGroup).IsTurboMode)
                {
                    title += "\n(Turbo)";
                }

                return title;
            }
       }

        #region Temperature / Water flow

        double? _temperature;
        public double? Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                // A NaN reading is stored as null, so the view treats an unavailable reading the
                // same as a missing one.
                _temperature = value == null ? null : (double.IsNaN(value.Value) ? null : value);
                OnPropertyChanged("Temperature");
            }
        }

 

        double? _waterFlow;
        public double? WaterFlow
        {
            get
            {
                return _waterFlow;
            }
            set
            {
                _waterFlow = value == null ? null : (double.IsNaN(value.Value) ? null : value);
                OnPropertyChanged("WaterFlow");
            }
        }

        bool? _interlockActive;
        public bool? InterlockActive
        {
            get
            {
                return _interlockActive;
            }
            set
            {
                _interlockActive = value;
                OnPropertyChanged("InterlockActive");
                // Makes WPF re-query CanExecute, so ResetInterlockCommand is enabled or disabled
                // as soon as the interlock state changes.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion
        #region Interlock

        /// <summary>
        /// This command resets interlock for Node power heads
        /// </summary>
        public ICommand ResetInterlockCommand { get; private set; }

        /// <summary>
        /// Resets the interlock on the selected head while the app is marked busy and measurement
        /// is paused. Both using scopes are disposed on every exit, including the early return. A
        /// WException from the head is caught, and the method simply returns.
        /// </summary>
        void resetInterlock()
        {
            var headChannel = _channelGroup.SelectedHeadChannel;
            if (headChannel != null)
            {
                using (new AppMain.Busy())
                {
                    using (new MeasurementPauser(headChannel))
                    {
                        UiUtil.ShowWaitUi();

                        try
                        {
                            headChannel.ResetInterlock();
                        }
                        catch (WException)
                        {
                            return;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// True only when the interlock is known to be active; both null (no interlock) and false
        /// disable the command.
        /// </summary>
        bool canResetInterlock()
        {
            return InterlockActive == true;
        }

        #endregion

        double? _maxTemperature;
        public double? MaxTemperature
        {
            get { return _maxTemperature; }
            private set
            {
                _maxTemperature = value == null ? null : (double.IsNaN(value.Value) ? null : value);
                OnPropertyChanged("MaxTemperature");
            }
        }

        double? _flowLowLimit;
        public double? FlowLowLimit
        {
            get { return _flowLowLimit; }
            private set
            {
                _flowLowLimit = value == null ? null : (double.IsNaN(value.Value) ? null : value);
                OnPropertyChanged("FlowLowLimit");
            }
        }

        double? _flowHighLimit;
        public double? FlowHighLimit
        {
            get { return _flowHighLimit; }
            private set
            {
                _flowHighLimit = value == null ? null : (double.IsNaN(value.Value) ? null : value);
                OnPropertyChanged("FlowHighLimit");
            }
        }

        string _alertText;
        public string AlertText
        {
            get { return _alertText; }
            private set
            {
                // Raises a notification only on an actual change, since onNewData writes the alert
                // values on every data event.
                if (value != _alertText)
                {
                    _alertText = value;
                    OnPropertyChanged("AlertText");
                }
            }
        }

        bool _alertTemperature;
        public bool AlertTemperature
        {
            get { return _alertTemperature; }
            private set
            {
                if (value != _alertTemperature)
                {
                    _alertTemperature = value;
                    OnPropertyChanged("AlertTemperature");
                }
            }
        }

        bool _alertFlow;
        public bool AlertFlow
        {
            get { return _alertFlow; }
            private set
            {
                if (value != _alertFlow)
                {
                    _alertFlow = value;
                    OnPropertyChanged("AlertFlow");
                }
            }
        }

        #endregion
    }
}
