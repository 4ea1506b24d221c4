/*
 * Drives one main window over a live channel group. The constructor picks the first channel,
 * builds the logging, channel box, numeric and graph container view models, hooks the group's
 * events, then starts measuring and a 100 ms DispatcherTimer that calls TreatData. Channel events
 * attach or drop per-channel NewData handlers, which are kept in ChannelCleanupHandlers, and
 * refresh the title. A selection change rebuilds the advanced-function commands from the selected
 * head's operations. Each function opens a modal dialog owned by the application window inside
 * AppMain.Busy. Dispose undoes all of this in reverse: timer, handlers, child view models,
 * measurement, and finally closes the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Settings;
using Wrapper;


namespace Antelope
{
    /// <summary>
    /// View model for the heads open in one main window, over the live channel group opened for
    /// them; Dispose closes the group.
    /// </summary>
    public class LiveChannelWindowViewModel : ChannelWindowViewModel
    {
        /// <summary>
        /// Formats a reading with the channel's units for the calibration dialogs.
        /// </summary>
        public delegate string FormatMeasureDelegate(double measure);

        #region Constructors

        /// <summary>
        /// Measurement and the timer start only after every handler is attached, so the timer
        /// cannot call TreatData before the new-data handlers exist.
        /// </summary>
        public LiveChannelWindowViewModel(Window appWindow, WLiveChannelGroup liveChannelGroup, AppWindowCommands appWindowCommands, AppConfigurationSettings.Window configuration)
        {
            AppTrace.Trace(Module.LiveChannelWindowVM, Level.L1, "LiveChannelWindowViewModel ctor begin GroupID " + liveChannelGroup.Id);

            _appWindow = appWindow;
            _liveChannelGroup = liveChannelGroup;
            // The window starts in the standard readings view, and ToggleReadingsView switches
            // between the two views.
            _readingsView = LogViewerViewModel.ReadingsView.Standard;

            // The logging and the channel box read the selection, so it is made first.
            _liveChannelGroup.SelectedChannel = _liveChannelGroup.Channels.FirstOrDefault();

            // Logging comes before the graphs, which keep the window's logging.
            _logging = new LoggingViewModel(appWindow, liveChannelGroup, appWindowCommands, configuration);
            _channelBoxVM = new ChannelBoxViewModel(this, appWindow, liveChannelGroup, appWindowCommands, configuration);
            // The numeric view gets a command that toggles this window's readings view.
            _numericVM = new NumericViewViewModel(this, liveChannelGroup, new RelayCommand(param => ToggleReadingsView()));
            _graphContainerVM = new GraphContainerViewModel(liveChannelGroup, this);

            // The command is enabled only while CanUploadInstrumentFiles holds, that is while a
            // head is selected and logging is off.
            _uploadInstrumentFilesCommand = new RelayCommand(param => UploadInstrumentFiles(), param => CanUploadInstrumentFiles());

            // Every handler added here is removed in Dispose.
            _liveChannelGroup.GraphSetup.DisplayModeChangedEvent += onGraphDisplayModeChanged;
            _graphContainerVM.CanChangeDisplayModeChangedEvent += onCanChangeDisplayModeChanged;
            _liveChannelGroup.ChannelsAddedEvent += onChannelsAdded;
            _liveChannelGroup.ChannelRemovedEvent += onChannelRemoved;
            _liveChannelGroup.ChannelSelectionChangedEvent += onChannelSelectionChanged;
            // The channels already in the group go through the same path as channels added later,
            // so each one gets a NewData handler and the title is raised.
            onChannelsAdded(0, _liveChannelGroup.Channels);
            // Builds the first set of commands for the channel selected above, or none if the
            // group is empty.
            updateAdvancedFunctions();

            // The group measures from now on; its readings are taken in on this thread.
            _liveChannelGroup.StartMeasurement();
            _treatDataTimer = new DispatcherTimer();
            _treatDataTimer.Tick += (s, e) => { _liveChannelGroup.TreatData(); };
            // With _treatDataInterval at 100 ms, the group's data is treated about ten times a
            // second.
            _treatDataTimer.Interval = TimeSpan.FromMilliseconds(_treatDataInterval);
            _treatDataTimer.Start();

            AppTrace.Trace(Module.LiveChannelWindowVM, Level.L1, "LiveChannelWindowViewModel ctor end");
        }


        public override void Dispose()
        {
            AppTrace.Trace(Module.LiveChannelWindowVM, Level.L1, "LiveChannelWindowViewModel Dispose begin");

            // The timer stops first, so no tick calls TreatData on a group that is stopped and
            // closed further down.
            _treatDataTimer.Stop();

            _liveChannelGroup.GraphSetup.DisplayModeChangedEvent -= onGraphDisplayModeChanged;
            _graphContainerVM.CanChangeDisplayModeChangedEvent -= onCanChangeDisplayModeChanged;
            _liveChannelGroup.ChannelsAddedEvent -= onChannelsAdded;
            _liveChannelGroup.ChannelRemovedEvent -= onChannelRemoved;
            _liveChannelGroup.ChannelSelectionChangedEvent -= onChannelSelectionChanged;

            // Logging first, so a running log is stopped and its file closed while the channels
            // are there.
            _logging.Dispose();
            _channelBoxVM.Dispose();
            _numericVM.Dispose();
            _graphContainerVM.Dispose();
            // Removes the NewData handlers of every channel that is still in the group.
            _cleanupHandlers.Dispose();

            // Measurement stops only after every child view model has been disposed, and closing
            // the group through AppMain comes after that.
            _liveChannelGroup.StopMeasurement();
            AppMain.Instance.CloseChannelGroup(_liveChannelGroup);

            base.Dispose();

            AppTrace.Trace(Module.LiveChannelWindowVM, Level.L1, "LiveChannelWindowViewModel Dispose end");
        }

        #endregion


        #region public props

        public IPageViewModel ChannelBoxViewModel
        {
            get { return _channelBoxVM; }
        }


        public IPageViewModel NumericViewModel
        {
            get { return _numericVM; }
        }


        public IPageViewModel GraphContainerViewModel
        {
            get { return _graphContainerVM; }
        }


        /// <summary>
        /// The heads this window measures, as detection found them.
        /// </summary>
        public IEnumerable<HeadInfo.HeadPtr> Heads
        {
            // ToList builds a new list on each read, so a later change to the heads does not
            // change a list a caller already holds.
            get { return _liveChannelGroup.HeadChannels.Select(c => c.Info.Head).ToList(); }
        }


        /// <summary>
        /// What a configuration file keeps of this window: its logging and, for each head, the
        /// head's serial number and how its channel is shown.
        /// </summary>
        public AppConfigurationSettings.Window GetConfiguration()
        {
            // A fresh Window is filled each time: the logging adds its part, then each of the
            // group's HeadChannels adds one entry with its serial number and the channel box's
            // settings.
            AppConfigurationSettings.Window configuration = new AppConfigurationSettings.Window();
            _logging.GetConfiguration(configuration);
            foreach (WHeadChannel channel in _liveChannelGroup.HeadChannels)
            {
                AppConfigurationSettings.HeadChannelDetails details = new AppConfigurationSettings.HeadChannelDetails { SerialNumber = channel.HeadSerialNumber };
                _channelBoxVM.GetConfiguration(channel, details);
                configuration.HeadChannels.Add(details);
            }
            return configuration;
        }

        #endregion


        #region Readings view

        public LogViewerViewModel.ReadingsView ReadingsViewType
        {
            get
            { return _readingsView; }
            set
            {
                _readingsView = value;
                OnPropertyChanged("ReadingsViewType");
            }
        }


        private void ToggleReadingsView()
        {
            // Standard switches to Numeric, and any other view switches back to Standard.
            if (ReadingsViewType == LogViewerViewModel.ReadingsView.Standard)
            {
                ReadingsViewType = LogViewerViewModel.ReadingsView.Numeric;
            }
            else
            {
                ReadingsViewType = LogViewerViewModel.ReadingsView.Standard;
                // Statistics hidden in the numeric view are shown again when the standard view
                // returns.
                _numericVM.HideStatistics = false;
            }
        }


        public GraphDisplayMode DisplayMode
        {
            get
            {
                return _liveChannelGroup.GraphSetup.DisplayMode;
            }
            set
            {
                // Setting the mode already in use does nothing. A different mode shows the wait UI
                // before the graph setup switches, and the DisplayMode change notice comes back
                // through onGraphDisplayModeChanged.
                if (_liveChannelGroup.GraphSetup.DisplayMode != value)
                {
                    UiUtil.ShowWaitUi();
                    _liveChannelGroup.GraphSetup.DisplayMode = value;
                }
            }
        }


        public bool CanChangeDisplayMode
        {
            get { return _graphContainerVM.CanChangeDisplayMode; }
        }


        void onGraphDisplayModeChanged()
        {
            OnPropertyChanged("DisplayMode");
        }


        void onCanChangeDisplayModeChanged()
        {
            OnPropertyChanged("CanChangeDisplayMode");
        }

        #endregion


        #region Channels

        /// <summary>
        /// Any new data from any channel turns into one numeric-data notification, which also
        /// refreshes the alert.
        /// </summary>
        void onNewData(WChannel channel)
        {
            // Each new reading also raises AlertText, because the selected head's alerts may have
            // changed with it.
            OnNumericDataEvent();
            OnPropertyChanged("AlertText");
        }


        void onChannelsAdded(int index, IEnumerable<WChannel> channels)
        {
            foreach (var newChannel in channels)
            {
                // Each channel gets its own lambda, and that same delegate instance is stored for
                // cleanup, so the -= removes exactly the handler added here.
                WChannel channel = newChannel;
                Action newDataDelegate = () => onNewData(channel);
                channel.NewDataEvent += newDataDelegate;
                // The cleanup action is kept under its channel, so onChannelRemoved and Dispose
                // can run it.
                _cleanupHandlers.Add(channel, () => channel.NewDataEvent -= newDataDelegate);
            }

            OnPropertyChanged("SomeChannelExists");
            OnPropertyChanged("WindowTitle");
            OnWindowTitleChangedEvent();
        }


        void onChannelRemoved(WChannel removedChannel)
        {
            // The removed channel's NewData handler is detached before the title and
            // SomeChannelExists are refreshed.
            _cleanupHandlers.Cleanup(removedChannel);
            OnPropertyChanged("SomeChannelExists");
            OnPropertyChanged("WindowTitle");
            OnWindowTitleChangedEvent();
        }


        void onChannelSelectionChanged()
        {
            updateAdvancedFunctions();
            OnPropertyChanged("AlertText");
        }

        #endregion


        #region Advanced functions

        /// <summary>
        /// Offers what the selected head's operations hold; with no head selected, nothing. The
        /// response function has no dialog, so it is never offered.
        /// </summary>
        void updateAdvancedFunctions()
        {
            // The group's selected head channel may be null, for example when nothing is selected.
            WHeadChannel channel = _liveChannelGroup.SelectedHeadChannel;
            if (channel == null)
            {
                // All thirteen arguments are null, so no function is offered and no channel
                // details are passed.
                UpdateAdvancedFunctions(null, null, null, null, null, null, null, null, null, null, null, null, null);
                return;
            }
            WChannelOperations operations = channel.Operations;
            // A function whose operation is null gets a null command and is not offered. Trigger
            // is offered when either Trigger or TriggerMode exists.
            UpdateAdvancedFunctions(
                operations.Zeroing == null ? null : new RelayCommand(param => ShowZeroing(channel)),
                operations.Calibration == null ? null : new RelayCommand(param => ShowCalibration(channel)),
                operations.FlowRateSettings == null ? null : new RelayCommand(param => ShowFlowRateSettings(channel)),
                operations.TemperatureSettings == null ? null : new RelayCommand(param => ShowTemperatureSettings(channel)),
                operations.Trigger == null && operations.TriggerMode == null ? null : new RelayCommand(param => ShowTrigger(channel)),
                null,
                operations.Turbo == null ? null : new RelayCommand(param => ShowTurbo(channel)),
                operations.TurboFast == null ? null : new RelayCommand(param => ShowTurboFast(channel)),
                multiOptions(operations.LineFrequency),
                multiOptions(operations.TtlOutput),
                multiOptions(operations.AnalogOutput),
                multiOptions(operations.AnalogOutputType),
                channel.ChannelInfo);
        }


        /// <summary>
        /// One option for each value the setting offers; choosing one sets it on the head.
        /// </summary>
        IList<AdvanedFunctionMultiOption> multiOptions(CWAdvanceFunctionMultiOptionsSetting setting)
        {
            if (setting == null)
            {
                return null;
            }
            // The current index is read once, so exactly the option at that index is marked until
            // the commands are rebuilt.
            int current = setting.CurrentIndex();
            // For values "A", "B", "C" with current index 1, three options are made and only "B"
            // is marked. Choosing "C" calls Set(2) and then rebuilds every command, so the mark
            // moves to "C".
            return setting.Values().Select((name, index) => new AdvanedFunctionMultiOption(name,
                new RelayCommand(param => { setting.Set(index); updateAdvancedFunctions(); }),
                index == current)).ToList();
        }


        void ShowZeroing(WHeadChannel channel)
        {
            // The Busy scope covers the whole modal dialog and ends when the dialog closes.
            using (new AppMain.Busy())
            {
                // The window saves the zero point through the view model.
                ZeroingWindowViewModel vm = new ZeroingWindowViewModel(channel.Operations.Zeroing, DialogCaptionHeadInfo.BuildDialogCaption(channel));
                new ZeroingWindow { Owner = _appWindow, DataContext = vm }.ShowDialog();
            }
        }


        /// <summary>
        /// The dialog follows the factors the head has: with a laser-specific factor and a
        /// sensitivity the thermal power one, with a laser-specific factor only the discriminator
        /// one, else the single-factor one. Saved factors are written back into the head.
        /// </summary>
        void ShowCalibration(WHeadChannel channel)
        {
            using (new AppMain.Busy())
            {
                CWCalibration calibration = channel.Operations.Calibration;
                WFactors factors = calibration.GetFactors();
                string caption = DialogCaptionHeadInfo.BuildDialogCaption(channel);
                // The reading is taken once before the dialog opens, and every calibration dialog
                // works from that value.
                double reading = channel.GetReadingProcessedForCalib();
                string units = channel.UnitsSuffix;
                // The formatter uses the channel's own number format and units suffix, with an
                // empty string as the third argument.
                FormatMeasureDelegate format = measure => channel.CalculationSettings.FormatNumber(measure, units, string.Empty);
                bool error;

                if (factors.sensitivity.HasValue && factors.laserSpecific.HasValue)
                {
                    CalibThPowWindowData data = new CalibThPowWindowData { _captionHeadInfo = caption, _reading = reading, _maxRefUnits = " " + units, _formatMeasureCallback = format,
                        _factorOverall = factors.overall, _factorLaser = factors.laserSpecific.Value, _userMultiInstFactor = factors.laserOverall ?? factors.laserSpecific.Value, _sensitivity = factors.sensitivity.Value };
                    CalibThPowWindowViewModel vm = new CalibThPowWindowViewModel(data, out error);
                    // Factors are written back only when ShowDialog returns true. A cancelled or
                    // closed dialog leaves the head as it was. Only overall and laserSpecific
                    // change; the other factors are sent back as they were read.
                    if (new CalibThPowWindow { Owner = _appWindow, DataContext = vm }.ShowDialog() == true)
                    {
                        factors.overall = data._factorOverall;
                        factors.laserSpecific = data._factorLaser;
                        calibration.SetFactors(factors);
                    }
                }
                else if (factors.laserSpecific.HasValue)
                {
                    CalibPyDiscrWindowData data = new CalibPyDiscrWindowData { _captionHeadInfo = caption, _reading = reading, _maxRefUnits = " " + units, _formatMeasureCallback = format,
                        _factorOverall = factors.overall, _factorLaser = factors.laserSpecific.Value, _userMultiInstFactor = factors.laserOverall ?? factors.laserSpecific.Value };
                    CalibPyDiscrWindowViewModel vm = new CalibPyDiscrWindowViewModel(data, out error);
                    if (new CalibPyDiscrWindow { Owner = _appWindow, DataContext = vm }.ShowDialog() == true)
                    {
                        factors.overall = data._factorOverall;
                        factors.laserSpecific = data._factorLaser;
                        calibration.SetFactors(factors);
                    }
                }
                else
                {
                    CalibSimpleWindowData data = new CalibSimpleWindowData { _captionHeadInfo = caption, _reading = reading, _maxRefUnits = " " + units, _formatMeasureCallback = format,
                        _factor = factors.overall };
                    CalibSimpleWindowViewModel vm = new CalibSimpleWindowViewModel(data);
                    if (new CalibSimpleWindow { Owner = _appWindow, DataContext = vm }.ShowDialog() == true)
                    {
                        factors.overall = data._factor;
                        calibration.SetFactors(factors);
                    }
                }
            }
        }


        void ShowFlowRateSettings(WHeadChannel channel)
        {
            using (new AppMain.Busy())
            {
                // The view model writes the settings on its own Save.
                FlowRateSettingsViewModel vm = new FlowRateSettingsViewModel(channel.Operations.FlowRateSettings, DialogCaptionHeadInfo.BuildDialogCaption(channel));
                new FlowRateSettingsWindow { Owner = _appWindow, DataContext = vm }.ShowDialog();
            }
        }


        void ShowTemperatureSettings(WHeadChannel channel)
        {
            using (new AppMain.Busy())
            {
                TemperatureSettingsViewModel vm = new TemperatureSettingsViewModel(channel.Operations.TemperatureSettings, DialogCaptionHeadInfo.BuildDialogCaption(channel));
                new TemperatureSettingsWindow { Owner = _appWindow, DataContext = vm }.ShowDialog();
            }
        }


        /// <summary>
        /// An instrument with a trigger configuration of its own gets the Pulsar dialog, written
        /// back on save; one with trigger mode settings gets the other, which sets them on save.
        /// </summary>
        void ShowTrigger(WHeadChannel channel)
        {
            using (new AppMain.Busy())
            {
                WChannelOperations operations = channel.Operations;
                CWTriggerConfiguration trigger = operations.Trigger;
                // When the instrument has its own trigger configuration, that dialog is used even
                // if TriggerMode is also present.
                if (trigger != null)
                {
                    InstrTriggerConfiguration configuration = trigger.Get();
                    TriggerConfigurationWindowDataForPulsar data = new TriggerConfigurationWindowDataForPulsar { _channelInfo = channel.ChannelInfo,
                        _instrTriggerConfiguration = configuration.enumInstrumentTriggerConfiguration, _extTriggerWindowTime = configuration.extTriggerWindowTime };
                    TriggerConfigurationWindowViewModelForPulsar vm = new TriggerConfigurationWindowViewModelForPulsar(data);
                    if (new TriggerConfigurationWindowForPulsar { Owner = _appWindow, DataContext = vm }.ShowDialog() == true)
                    {
                        // Only these two fields are taken from the dialog; the rest of the
                        // configuration goes back as Get returned it.
                        configuration.enumInstrumentTriggerConfiguration = data._instrTriggerConfiguration;
                        configuration.extTriggerWindowTime = data._extTriggerWindowTime;
                        trigger.Set(configuration);
                    }
                }
                else
                {
                    // The operations hold no channel on/off setting, so the dialog lists no
                    // channels to switch.
                    TriggerConfigurationWindowViewModel vm = new TriggerConfigurationWindowViewModel(channel.InstrumentInformation.Heads, channel.ChannelInfo,
                        operations.TriggerMode, new List<CWAdvanceFunctionMultiOptionsSetting>(), operations.TriggerWindowTime);
                    new TriggerConfigurationWindow { Owner = _appWindow, DataContext = vm }.ShowDialog();
                }
                // The commands are rebuilt after either dialog, whatever its result, so they
                // reflect the head's settings as they are now.
                updateAdvancedFunctions();
            }
        }


        void ShowTurbo(WHeadChannel channel)
        {
            using (new AppMain.Busy())
            {
                // The turbo dialog gets the head's turbo operation together with its caption,
                // title, channel details and serial number.
                SingleHeadTurboData data = new SingleHeadTurboData { turbo = channel.Operations.Turbo, captionHeadInfo = DialogCaptionHeadInfo.BuildDialogCaption(channel),
                    name = channel.BriefTitle, header = channel.ChannelInfo, headSerialNumber = channel.HeadSerialNumber };
                new TurboWindow { Owner = _appWindow, DataContext = new TurboWindowViewModel(data) }.ShowDialog();
            }
        }


        void ShowTurboFast(WHeadChannel channel)
        {
            using (new AppMain.Busy())
            {
                new TurboFastWindow { Owner = _appWindow, DataContext = new TurboFastWindowViewModel(channel.Operations.TurboFast) }.ShowDialog();
            }
        }

        #endregion


        #region Upload

        /// <summary>
        /// Lists the files the selected head's instrument logged and uploads those chosen; the
        /// window shows only when there is something to upload.
        /// </summary>
        void UploadInstrumentFiles()
        {
            using (new AppMain.Busy())
            {
                // This runs only through the command, which is enabled only while a head is
                // selected, so SelectedHeadChannel is not null here.
                UploadingFilesWindowViewModel vm = new UploadingFilesWindowViewModel(_appWindow, _liveChannelGroup.SelectedHeadChannel.InstrumentInformation.UploadingFiles);
                // When Initialize returns false, no window is shown.
                if (vm.Initialize())
                {
                    new UploadingFilesWindow { Owner = _appWindow, DataContext = vm }.ShowDialog();
                }
            }
        }


        bool CanUploadInstrumentFiles()
        {
            // Uploading requires a selected head and logging switched off.
            return _liveChannelGroup.SelectedHeadChannel != null && _logging.LogState == LogState.logOff;
        }

        #endregion


        #region ChannelWindowViewModel

        public override ILoggingViewModel Logging
        {
            get { return _logging; }
        }


        public override ICommand UploadInstrumentFilesCommand
        {
            get { return _uploadInstrumentFilesCommand; }
        }


        /// <summary>
        /// Heads join the window only while it logs nothing.
        /// </summary>
        public override bool CanAddHeads
        {
            get { return _logging.LogState == LogState.logOff; }
        }


        public override bool SomeChannelExists
        {
            // False for an empty group, which the window reports whenever channels are added or
            // removed.
            get { return _liveChannelGroup.Channels.Any(); }
        }


        /// <summary>
        /// The channels' titles, e.g. "A:Probe, B:Disk".
        /// </summary>
        public override string WindowTitle
        {
            // With no channels the title is an empty string.
            get { return string.Join(", ", _liveChannelGroup.Channels.Select(c => c.BriefTitle)); }
        }


        /// <summary>
        /// The selected head's alerts.
        /// </summary>
        public override string AlertText
        {
            get
            {
                WHeadChannel channel = _liveChannelGroup.SelectedHeadChannel;
                // With no head selected the alert text is empty rather than null.
                return channel == null ? "" : channel.Alerts.DisplayString();
            }
        }

        #endregion


        Window _appWindow;
        WLiveChannelGroup _liveChannelGroup;

        LoggingViewModel _logging;
        ChannelBoxViewModel _channelBoxVM;
        NumericViewViewModel _numericVM;
        GraphContainerViewModel _graphContainerVM;

        LogViewerViewModel.ReadingsView _readingsView;
        ICommand _uploadInstrumentFilesCommand;

        DispatcherTimer _treatDataTimer;
        const int _treatDataInterval = 100 /*milli-seconds*/;

        /// <summary>
        /// Created with the view model and filled by onChannelsAdded; Dispose runs whatever
        /// cleanups are left.
        /// </summary>
        ChannelCleanupHandlers _cleanupHandlers = new ChannelCleanupHandlers();
    }
}
