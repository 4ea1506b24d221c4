/*
 * View model for one head channel. It exposes titles, serial number, color, device type,
 * calibration notices, battery status and alert text for binding, plus a list of HeadSettingsLine
 * rows built from the channel's head settings. The constructor subscribes to the channel's
 * settings-changed event and fills the rows, and the rows are rebuilt each time that event fires.
 * Rows are handed add, modify and remove callbacks that pause the channel, show a modal dialog,
 * apply the change and save the head settings. Dispose unhooks the event and clears Channel, after
 * which the getters that depend on Channel return fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Settings;
using Wrapper;
using static Wrapper.AppMain;

namespace Antelope
{
    internal class HeadChannelViewModel : ChannelViewModelBase
    {
        #region Members

        /// <summary>
        /// Used as the Owner of the modal favourite dialogs opened by the setting callbacks.
        /// </summary>
        private readonly Window _appWindow;
        /// <summary>
        /// Cleared in Dispose; CloseChannel does nothing once it is null.
        /// </summary>
        private WChannelGroup _channelGroup;
        private ObservableCollection<HeadSettingsLine> _headSettingsLines;
        private ChannelFunctions _functions;
        private ICommand _closeChannelCommand;
        /// <summary>
        /// Stays null until onNewData first runs; the battery converters in this code turn null
        /// into no image.
        /// </summary>
        private WCsBatteryStatus? _batteryStatus;
        private string _alertText;

        #endregion

        #region Constructor

        /// <summary>
        /// configuration is optional; when it is missing or has no SettingsExpanded value, the
        /// settings panel starts expanded.
        /// </summary>
        public HeadChannelViewModel(WChannelGroup channelGroup, WHeadChannel channel, ChannelWindowViewModel windowVM, Window window, AppConfigurationSettings.HeadChannelDetails configuration = null)
            : base(channel, windowVM)
        {
            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel ctor begin " + channel.Id.Value);

            _appWindow = window;
            _channelGroup = channelGroup;
            Channel = channel;
            _headSettingsLines = new ObservableCollection<HeadSettingsLine>();
            _functions = new ChannelFunctions(channel);

            if (configuration != null && configuration.SettingsExpanded.HasValue)
            {
                InitialSettingsExpanded = configuration.SettingsExpanded.Value;
            }
            else
            {
                InitialSettingsExpanded = true;
            }

            // The handler is attached before the first fill, so a settings change from then on
            // rebuilds the rows.
            Channel.HeadSettingsChangedEvent += onHeadSettingsChanged;
            // refillSettings returns early when Channel is null, so it has to run after Channel is
            // assigned above.
            refillSettings();

            // Device type
            if (Channel.Info.IsIntegratedHead)
            {
                DeviceType = new List<string>(){ "Sensor", Channel.InstrumentInformation.TypeName, Channel.HeadName };
            }
            else
            {
                DeviceType = new List<string> { "Sensor", Channel.TypeName, Channel.HeadName };
            }

            // CalibrationDue holds up to two lines. The newline separator is set only when the
            // sensor line is written, so if both dates have passed the text is "Sensor calibration
            // due: …\nInstrument calibration due: …", and if only the instrument date has passed
            // it is that single line with no leading newline.
            CalibrationDue = string.Empty;
            string separator = string.Empty;
            DateTime? nextCalibration = channel.GetNextCalibration();
            // A date counts as due only once the current time is strictly later than it; a missing
            // date never counts. In the format, "/" is the culture's date separator and "MMM" the
            // culture's short month name.
            if (nextCalibration.HasValue && DateTime.Now > nextCalibration)
            {
                CalibrationDue = "Sensor calibration due: " + nextCalibration.Value.ToString("MMM/dd/yyyy");
                separator = "\n";
            }

            nextCalibration = channel.InstrumentInformation.NextCalibration;
            if (nextCalibration.HasValue && DateTime.Now > nextCalibration)
            {
                CalibrationDue += separator + "Instrument calibration due: " + nextCalibration.Value.ToString("MMM/dd/yyyy");
            }

            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel ctor end " + channel.Id.Value);
        }

        #endregion

        #region Properties

        public WHeadChannel Channel
        {
            get;
            private set;
        }

        /// <summary>
        /// The order matters: the event is unhooked while Channel is still set, and Channel is
        /// nulled only after that.
        /// </summary>
        public override void Dispose()
        {
            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel Dispose begin");

            _functions.Dispose();
            Channel.HeadSettingsChangedEvent -= onHeadSettingsChanged;
            // From here on the Channel-dependent getters return their empty or white defaults, and
            // the setting callbacks return at once.
            Channel = null;
            _channelGroup = null;
            // Each row built by refillSettings is disposed before the base class is disposed.
            foreach (var setting in HeadSettingsLines)
            {
                setting.Dispose();
            }
            base.Dispose();

            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel Dispose end");
        }

        public bool InitialSettingsExpanded
        {
            get;
            private set;
        }

        /// <summary>
        /// The configuration is left untouched when nothing has subscribed to GetSettingsExpanded.
        /// </summary>
        public void GetConfiguration(AppConfigurationSettings.HeadChannelDetails configuration)
        {
            if(GetSettingsExpanded != null)
                configuration.SettingsExpanded = GetSettingsExpanded();
        }

        public ObservableCollection<HeadSettingsLine> HeadSettingsLines
        {
            get
            {
                return _headSettingsLines;
            }

            set
            {
                AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel HeadSettingsLines set begin");

                _headSettingsLines = value;
                OnPropertyChanged("HeadSettingsLines");

                AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel HeadSettingsLines set end");
            }
        }

        public ChannelFunctions Functions
        {
            get
            {
                return _functions;
            }
        }

        public ICommand CloseChannelCommand
        {
            get
            {
                // Created on first access and reused afterwards, so every binding gets the same
                // command object.
                if (_closeChannelCommand == null)
                {
                    _closeChannelCommand = new RelayCommand(param => this.CloseChannel(), null);
                }

                return _closeChannelCommand;
            }
        }

        private void CloseChannel()
        {
            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel CloseChannel begin");

            // After Dispose the group is null and the method returns quietly, without writing its
            // end trace.
            if (_channelGroup == null)
            {
                return;
            }

            _channelGroup.RemoveChannel(Channel);

            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel CloseChannel end");
        }

        public string SerialNumber
        {
            get
            {
                if (Channel == null)
                {
                    return "";
                }

                return Channel.HeadSerialNumber;
            }
        }

        public string ChannelTitle
        {
            get
            {
                if (Channel == null)
                {
                    return "";
                }

                return Channel.BriefTitle;
            }
        }

        public string ChannelTitleSecondLine
        {
            get
            {
                if (Channel == null)
                {
                    return "";
                }

                // For example a serial number "A1" gives "s/n:A1".
                return string.Format("s/n:{0}",Channel.HeadSerialNumber);
            }
        }

        private string FullChannelTitle
        {
            get
            {
                if (Channel == null)
                {
                    return "";
                }

                // Used as the message box caption. For example Name "Ch1", HeadName "H" and serial
                // "7" give "Ch1:H (s/n:7)".
                return string.Format("{0}:{1} (s/n:{2})", Channel.Name, Channel.HeadName, Channel.HeadSerialNumber);
            }
        }

        public string ChannelToolTip
        {
            get
            {
                if (Channel == null)
                {
                    return "";
                }

                return Channel.ChannelInfo;
            }
        }

        public Wrapper.RGBColor ChannelColor
        {
            get
            {
                if (Channel == null)
                {
                    // A disposed view model reports white.
                    return new Wrapper.RGBColor(255, 255, 255);
                }

                return Channel.Color;
            }
        }

        public string CalibrationDue
        {
            get;
            private set;
        }

        public bool CalibrationNeeded
        {
            get
            {
                // CalibrationDue starts as string.Empty in the constructor and is never null, so
                // this is true only when at least one due date has passed.
                return CalibrationDue != string.Empty;
            }
        }

        /// <summary>
        /// The owning view supplies the current expanded state through this. With several handlers,
        /// invoking the delegate returns the last handler's result.
        /// </summary>
        public event Func<bool> GetSettingsExpanded;

        #endregion

        #region Event Handlers

        private void onHeadSettingsChanged()
        {
            refillSettings();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handed to each row so it can raise a warning box captioned with the full channel title.
        /// </summary>
        private void changeSettingsMessage(String message)
        {
            MsgBox.Show(message, FullChannelTitle, MsgBoxButton.OK, MsgBoxImage.Exclamation);
        }

        private void settingAddValue(WHeadSetting setting)
        {
            if (Channel == null)
            {
                return;
            }

            // The two using blocks stop the channel for the lifetime of the dialog and the save,
            // then dispose in reverse order, so the channel restarts before Busy ends, even if an
            // exception escapes.
            using (new Busy())
            using (new MeasurementPauser(Channel))
            {
                AddModifyFavoriteWindow dialog = new AddModifyFavoriteWindow();
                dialog.Owner = _appWindow;

                AddModifyFavoriteData initialData = new AddModifyFavoriteData();

                initialData._minValue = setting.Min;
                initialData._maxValue = setting.Max;
                // An added value starts at the setting's minimum.
                initialData._wvlValue = setting.Min.ToString();
                initialData._minLabel = setting.Min.ToString();
                initialData._maxLabel = setting.Max.ToString();
                initialData._units = setting.Units;
                initialData._addModifyAction = AddModifyAction.Add;
                initialData._name = setting.Name;
                initialData._captionHeadInfo = DialogCaptionHeadInfo.BuildDialogCaption(Channel);

                AddModifyFavoriteWindowViewModel vm = new AddModifyFavoriteWindowViewModel(initialData);
                dialog.DataContext = vm;

                bool? dialogResult = dialog.ShowDialog();
                double newValue;
                // The value is read back from initialData after the dialog closes, so it differs
                // from the seed only if the dialog's view model writes into that same object.
                // Parsing uses the current culture.
                double.TryParse(initialData._wvlValue, out newValue);

                if (dialogResult != null && dialogResult.Value)
                {
                    // The wait UI appears only when the dialog was accepted.
                    UiUtil.ShowWaitUi();
                    try
                    {
                        setting.Add(newValue);
                        // Settings are saved after every single change. A failure is traced here
                        // and not shown to the user.
                        Channel.SaveHeadSettings();
                    }
                    catch(Exception e)
                    {
                        string msg = "settingAddValue " + e.Message;
                        AppTrace.Trace(Module.UI, Level.Error, msg);
                    }
                }
            }
        }

        private void settingModifyValue(WHeadSetting setting)
        {
            if (Channel == null)
            {
                return;
            }

            using (new Busy())
            using (new MeasurementPauser(Channel))
            {
                AddModifyFavoriteWindow dialog = new AddModifyFavoriteWindow();
                dialog.Owner = _appWindow;

                AddModifyFavoriteData initialData = new AddModifyFavoriteData();

                initialData._minValue = setting.Min;
                initialData._maxValue = setting.Max;
                // The dialog is seeded with the currently selected entry, which Modify below
                // replaces in place.
                initialData._wvlValue = setting.Values[setting.CurrentIndex];
                initialData._minLabel = initialData._minValue.ToString();
                initialData._maxLabel = initialData._maxValue.ToString();
                initialData._units = setting.Units.ToString();
                initialData._addModifyAction = AddModifyAction.Modify;
                initialData._name = setting.Name;
                initialData._captionHeadInfo = DialogCaptionHeadInfo.BuildDialogCaption(Channel);

                AddModifyFavoriteWindowViewModel vm = new AddModifyFavoriteWindowViewModel(initialData);
                dialog.DataContext = vm;

                bool? dialogResult = dialog.ShowDialog();
                double newValue;
                double.TryParse(initialData._wvlValue, out newValue);

                if (dialogResult != null && dialogResult.Value)
                {
                    UiUtil.ShowWaitUi();
                    try
                    {
                        setting.Modify(setting.CurrentIndex, newValue);
                        Channel.SaveHeadSettings();
                    }
                    catch (Exception e)
                    {
                        string msg = "settingModifyValue " + e.Message;
                        AppTrace.Trace(Module.UI, Level.Error, msg);
                    }
                }
            }
        }

        private void settingRemoveValue(WHeadSetting setting)
        {
            if (Channel == null)
            {
                return;
            }

            using (new Busy())
            using (new MeasurementPauser(Channel))
            {
                RemoveFavoriteWindow dialog = new RemoveFavoriteWindow();
                dialog.Owner = _appWindow;

                RemoveFavoriteData initialData = new RemoveFavoriteData();

                // -1 means nothing was chosen, so accepting the dialog without a selection removes
                // nothing.
                initialData._removeIndex = -1;
                initialData._values = setting.Values;
                initialData._name = setting.Name;
                initialData._captionHeadInfo = DialogCaptionHeadInfo.BuildDialogCaption(Channel);

                RemoveFavoriteWindowViewModel vm = new RemoveFavoriteWindowViewModel(initialData);
                dialog.DataContext = vm;

                bool? dialogResult = dialog.ShowDialog();

                if (dialogResult != null && dialogResult.Value && initialData._removeIndex != -1)
                {
                    UiUtil.ShowWaitUi();
                    try
                    {
                        // The index chosen in the dialog is read back from initialData, like the
                        // value in the add and modify paths.
                        setting.Remove(initialData._removeIndex);
                        Channel.SaveHeadSettings();
                    }
                    catch (Exception e)
                    {
                        string msg = "settingRemoveValue " + e.Message;
                        AppTrace.Trace(Module.UI, Level.Error, msg);
                    }
                }
            }
        }

        private void refillSettings()
        {
            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel RefillSettings begin");

            if (Channel == null)
            {
                return;
            }

            // Rows are rebuilt from scratch, so each refill gives one new row per head setting, in
            // the channel's order.
            HeadSettingsLines.Clear();

            foreach (WHeadSetting setting in Channel.HeadSettings)
            {
                HeadSettingsLines.Add(new HeadSettingsLine(setting, Channel,
                    changeSettingsMessage, settingAddValue, settingModifyValue, settingRemoveValue));
            }

            AppTrace.Trace(Module.UI, Level.Info, "HeadChannelViewModel RefillSettings end");
        }

        public IList<string> DeviceType
        {
            get;
            private set;
        }

        /// <summary>
        /// The base handling runs first, then battery status and alert text are refreshed from the
        /// channel.
        /// </summary>
        protected override void onNumericDataEvent()
        {
            base.onNumericDataEvent();

            onNewData();
        }

        private void onNewData()
        {
            // After Dispose both values are cleared, which the battery converters turn into no
            // image.
            if (Channel != null)
            {
                BatteryStatus = Channel.BatteryStatus;
                AlertText = Channel.Alerts.DisplayString();
            }
            else
            {
                BatteryStatus = null;
                AlertText = null;
            }
        }

        public WCsBatteryStatus? BatteryStatus
        {
            get
            {
                return _batteryStatus;
            }
            set
            {
                _batteryStatus = value;
                // Change notification is raised on every assignment, even if the value is the
                // same.
                OnPropertyChanged("BatteryStatus");
            }
        }

        public string AlertText
        {
            get
            {
                return _alertText;
            }
            set
            {
                _alertText = value;
                OnPropertyChanged("AlertText");
            }
        }

        /// <summary>
        /// Passes the pop-up window on to the channel functions object.
        /// </summary>
        public void setFunctionsWindow(FunctionsPopUpWindow window)
        {
            Functions.FunctionsWindow = window;
        }
        #endregion
    }
}
