/*
 * Backs a trigger configuration dialog that edits a trigger mode, an optional window time and
 * per-channel on/off switches held in Wrapper setting objects. The constructor turns the mode
 * setting's values into display names, builds one TriggerOnOffConfigurationViewModel per channel
 * and selects the current mode. Through UpdateSelectedValues, that selection decides whether the
 * window time is shown and which channels may be toggled. CanSave combines window-time validation
 * with change detection, and Save writes the mode, the window time and the channel states back
 * through each setting's Set method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Antelope
{
    // *************************************************************************
    // *                                                                       *
    // * TriggerConfigurationWindowViewModel                                   *
    // *                                                                       *
    // *************************************************************************
    public class TriggerConfigurationWindowViewModel : ViewModelBase
    {
        // *************************************************************************
        // *                                                                       *
        // * Internal attributes                                                   *
        // *                                                                       *
        // *************************************************************************
        #region Internal Attributes
        // *************************************************************************
        // * data                                                                  *
        // *************************************************************************
        private string _caption;
        /// <summary>
        /// Text of the window time; it stays null when no window-time setting was supplied, which
        /// keeps the window-time field hidden in every mode.
        /// </summary>
        private string _windowTime;
        /// <summary>
        /// Set by any WindowTime or SelectedConfigurationIndex assignment, including clamping
        /// during validation; only the constructor clears it.
        /// </summary>
        private bool _configurationChanged;
        private bool _onOffChanged;
        private int _selectedConfigurationIndex;
        private Wrapper.CWAdvanceFunctionMultiOptionsSetting triggerModeSetting;      
        private Wrapper.CWAdvanceFunctionMultiOptionsSetting triggerWindowTimeSetting;
        /// <summary>
        /// Maps raw option names of the mode setting to display text; names not listed here are
        /// shown as they are.
        /// </summary>
        private Dictionary<String, String> _modeNames = new Dictionary<String, String>() {
            {"Rising", "Rising Edge"},
            {"Falling" , "Falling Edge"},
            {"High" , "High Level"},
            {"Low" , "Low Level"}
        };

        // *************************************************************************
        // *                                                                       *
        // * Internal constants                                                    *
        // *                                                                       *
        // *************************************************************************
        private const int _minWindowTime = 1;
        /// <summary>
        /// Inclusive bounds that ValidateWindowTime clamps the window time into.
        /// </summary>
        private const int _maxWindowTime = 50000;
        #endregion //Internal Attributes

        // *************************************************************************
        // *                                                                       *
        // * Constructor                                                            *
        // *                                                                       *
        // *************************************************************************
        #region Constructor

        public TriggerConfigurationWindowViewModel(Wrapper.HeadInfo[] headInfo, 
                    string channelInfo,
                    Wrapper.CWAdvanceFunctionMultiOptionsSetting modeSetting,
                    IList<Wrapper.CWAdvanceFunctionMultiOptionsSetting> onOffSetting,
                    Wrapper.CWAdvanceFunctionMultiOptionsSetting windowTimeSetting
        )
        {
            this._caption = "Trigger Configuration - " + channelInfo;
            this.triggerModeSetting = modeSetting;
            this.ConfigurationModes = modeSetting.Values().Select(
                (string s) => _modeNames.ContainsKey(s) ? _modeNames[s] : s
            ).ToList();

            this._triggerOnOffConfigurations = new ObservableCollection<TriggerOnOffConfigurationViewModel>();
            // One view model per channel, up to the shorter of headInfo and onOffSetting; channel
            // numbers start at 1.
            for (var i = 0; i < headInfo.Length && i < onOffSetting.Count; i++) {
                this._triggerOnOffConfigurations.Add(new TriggerOnOffConfigurationViewModel(headInfo[i], onOffSetting[i], i + 1));
            }

            if (windowTimeSetting != null)
            {
                this.triggerWindowTimeSetting = windowTimeSetting;
                // The setting's current index is used directly as the initial window-time text.
                this.WindowTime = windowTimeSetting.CurrentIndex().ToString();
            } else
            {
                this.WindowTimeVisibility = "Hidden";
            }

            // Assigned through the setter so UpdateSelectedValues runs after the channels and
            // WindowTime exist; the setter also marks a change, which is why the flag is reset
            // afterwards.
            this.SelectedConfigurationIndex  = modeSetting.CurrentIndex();
            this._configurationChanged       = false;
        }
        #endregion //Constructor

        // *************************************************************************
        // *                                                                       *
        // * Public interface                                                      *
        // *                                                                       *
        // *************************************************************************
        #region Public interface
        #region Caption
        // *************************************************************************
        // * Caption                                                               *
        // *************************************************************************
        public string Caption
        {
            get { return this._caption; }
        }
        #endregion //Caption

        #region WindowTime
        // *************************************************************************
        // * Window time for trigger modes Rising, Falling                         *
        // *************************************************************************
        public string WindowTime
        {
            get { return this._windowTime; }
            // Every assignment counts as a change, even one that writes the same text.
            set { this._windowTime = value; this._configurationChanged = true; this.OnPropertyChanged("WindowTime"); }
        }

        // *************************************************************************
        // * WindowTime range                                                      *
        // *************************************************************************
        public int MinWindowTime
        {
            get { return _minWindowTime; }
        }
        public int MaxWindowTime
        {
            get { return _maxWindowTime; }
        }
        #endregion //WindowTime

        #region Trigger Configuration
        // *************************************************************************
        // * Configuration mode (Rising, Falling, High, ...                        *
        // *************************************************************************
        public int SelectedConfigurationIndex
        {
            get { return this._selectedConfigurationIndex; }
            set { this._selectedConfigurationIndex = value; this._configurationChanged = true; this.UpdateSelectedValues(); this.OnPropertyChanged("SelectedConfigurationIndex"); this.OnPropertyChanged("SelectedConfiguration");  }
        }
        public string SelectedConfiguration
        {
            // The index must lie within ConfigurationModes; otherwise this getter throws.
            get { return this.ConfigurationModes[this.SelectedConfigurationIndex]; }
        }
        public List<string> ConfigurationModes { get; private set; }

        /// <summary>
        /// Indices 1 and 2 show the window time when one exists, then disable every channel whose
        /// IsPyro is not true. Any other index, or a missing window time, hides it and re-enables
        /// every channel that has a head. Example: a PM10 head on channel 1 and some other head
        /// type on channel 2 leave only channel 1 enabled at index 1.
        /// </summary>
        private void UpdateSelectedValues()
        {
            if (SelectedConfigurationIndex == 1 || this.SelectedConfigurationIndex == 2)
            {
                if (WindowTime != null)
                {
                    this.WindowTimeVisibility = "Visible";
                    foreach (TriggerOnOffConfigurationViewModel params1 in this.TriggerOnOffConfigurations)
                    {
                        if (!params1.IsPyro.GetValueOrDefault())
                            params1.IsChannelEnabled = false;
                    }
                    return;
                }
            }
            this.WindowTimeVisibility = "Hidden";
            foreach (TriggerOnOffConfigurationViewModel params1 in this.TriggerOnOffConfigurations)
            {
                // Channels without a head have no IsPyro value and stay disabled.
                if (params1.IsPyro.HasValue)
                    params1.IsChannelEnabled = true;
            }
        }
        #endregion //Trigger Configuration
        #endregion //Public interface

        // *************************************************************************
        // *                                                                       *
        // * Validation                                                            *
        // *                                                                       *
        // *************************************************************************
        #region Validation
        private bool IsStringMissing(string value)
        {
            return (String.IsNullOrEmpty(value) || value.Trim() == string.Empty);
        }

        private string ValidateWindowTime()
        {
            if (IsStringMissing(this.WindowTime))
                return "WindowTimeError";

            // Leading minus signs pass the pattern so negative input reaches the range check and
            // is clamped; a text such as "--5" matches but fails conversion and is caught.
            var reg = new Regex("^-*[0-9]+$"); //integers only
            if (!reg.IsMatch(this.WindowTime))
            {
                return "WindowTimeError";
            }

            try
            {
                // Out-of-range values are corrected in place rather than rejected, e.g. "0"
                // becomes "1" and "60000" becomes "50000". The write goes through the setter, so
                // it notifies and marks a change. Values too large for an int throw and end in the
                // catch.
                if (Convert.ToInt32(this.WindowTime) < MinWindowTime)
                {
                    this.WindowTime = MinWindowTime.ToString();
                }
                else if (Convert.ToInt32(this.WindowTime) > MaxWindowTime)
                {
                    this.WindowTime = MaxWindowTime.ToString();
                }
                return null;
            }
            catch (Exception)
            {
                return "WindowTimeError";
            }
        }
        #endregion //Validation

        // *************************************************************************
        // *                                                                       *
        // * Control changed                                                       *
        // *                                                                       *
        // *************************************************************************
        #region Control changed
        private string _windowTimeVisibility;
        public String WindowTimeVisibility
        {
            get
            {
                return this._windowTimeVisibility;
            }
            set
            {
                this._windowTimeVisibility = value;
                this.OnPropertyChanged("WindowTimeVisibility");
            }
        }

        private ObservableCollection<TriggerOnOffConfigurationViewModel> _triggerOnOffConfigurations;
        public ObservableCollection<TriggerOnOffConfigurationViewModel> TriggerOnOffConfigurations
        {
            get
            {
                return this._triggerOnOffConfigurations;
            }
            set
            {
                this._triggerOnOffConfigurations = value;
                this.OnPropertyChanged("TriggerOnOffConfigurations");
            }
        }

        public bool OnOffChanged {
            get
            {
                // Recomputed on every read from the channels, so a value assigned through the
                // setter lasts only until the next read.
                _onOffChanged = false;
                foreach (TriggerOnOffConfigurationViewModel conf in this.TriggerOnOffConfigurations)
                {
                    // A channel with a head counts as changed when its switch disagrees with its
                    // setting, where index 0 means off and 1 means on; channels without a head are
                    // ignored.
                    if (conf.ChannelHeadType != Wrapper.HeadType.NONE && 
                        (!conf.IsChannelOn && conf.setting.CurrentIndex() != 0 ||
                         conf.IsChannelOn && conf.setting.CurrentIndex() != 1))
                    {
                        _onOffChanged = true;
                    }
                }

                return _onOffChanged;
            }
            set
            {
                _onOffChanged = value;
            }
        }

        #endregion Control changed

        // *************************************************************************
        // *                                                                       *
        // * Save changes                                                          *
        // *                                                                       *
        // *************************************************************************
        #region Save Command
        private ICommand _SaveCommand;
        public ICommand SaveCommand
        {
            get
            {
                // Built once on first access; CanSave serves as the can-execute check.
                if (_SaveCommand == null)
                {
                    _SaveCommand = new RelayCommand(
                        param => this.Save(),
                        param => this.CanSave()
                    );
                }
                return _SaveCommand;
            }
        }
        #region Save Command Methods

        public void Save()
        {
            try
            {
                // Writes go in the order mode, window time, channels; the bare catch swallows any
                // exception, so a failure part way through leaves the earlier writes in place.
                triggerModeSetting.Set(this._selectedConfigurationIndex);
                int windowTime;
                // Skipped when no window-time setting was supplied, since _windowTime is then
                // null, and also when the text does not parse.
                if (this._windowTime != null && int.TryParse(this._windowTime, out windowTime)) {
                    triggerWindowTimeSetting.Set(windowTime);
                }
                foreach (TriggerOnOffConfigurationViewModel conf in this.TriggerOnOffConfigurations) {
                    // Channels without a head keep their setting untouched; a switch that is on
                    // maps to option 1, and off maps to 0.
                    if (conf.ChannelHeadType != Wrapper.HeadType.NONE)
                    {
                        conf.setting.Set(conf.IsChannelOn ? 1 : 0);
                    }
                }
                // Raised so bindings re-read the channel collection after the settings are
                // written.
                OnPropertyChanged("TriggerOnOffConfigurations");
            }
            catch
            {
            }
        }

        private bool CanSave()
        {
            // The window time is validated, and possibly clamped, only while it is visible; at
            // least one mode, window-time or switch change is also required.
            return ((WindowTimeVisibility == "Hidden" ||
                    string.IsNullOrEmpty(this.ValidateWindowTime())
                 ) && 
                 (this._configurationChanged || this.OnOffChanged)
                   );
        }
        #endregion Save Command Methods
        #endregion Save Command
    }
    /// <summary>
    /// Holds one channel's on/off switch together with the head type that decides whether the
    /// switch may be changed.
    /// </summary>
    public class TriggerOnOffConfigurationViewModel : ViewModelBase
    {

        public Wrapper.HeadType ChannelHeadType { get; set; }
        public String ChannelName { get; set; }

        /// <summary>
        /// Save and OnOffChanged in the window view model read and write this setting.
        /// </summary>
        public Wrapper.CWAdvanceFunctionMultiOptionsSetting setting { get; set; }

        private bool _isChannelOn;
        private bool _isChannelEnabled;
        private bool? _isPyro;

        public TriggerOnOffConfigurationViewModel(Wrapper.HeadInfo headInfo, Wrapper.CWAdvanceFunctionMultiOptionsSetting onOffSetting, int index)
        {
            // If either argument is null nothing is assigned: setting stays null, and the switch
            // starts off and disabled.
            if (headInfo != null && onOffSetting != null)
            {
                setting = onOffSetting;
                ChannelHeadType = headInfo.Type;
                // Option index 1 means on; any other index reads as off.
                this._isChannelOn       = onOffSetting.CurrentIndex() == 1;
                this.ChannelName        = "Channel " + index;
                // Null for no head, true for PM5, PM10 and PM50 heads, and false for every other
                // head type.
                this._isPyro = ChannelHeadType == Wrapper.HeadType.NONE ? default(bool?) : (bool?)(
                    ChannelHeadType == Wrapper.HeadType.PM5 ||
                    ChannelHeadType == Wrapper.HeadType.PM10 ||
                    ChannelHeadType == Wrapper.HeadType.PM50
                );
                this._isChannelEnabled  = !(ChannelHeadType == Wrapper.HeadType.NONE);
            }
        }

        public bool IsChannelOn
        {
            get
            {
                return this._isChannelOn;
            }
            set
            {
                this._isChannelOn = value;
                this.OnPropertyChanged("IsChannelOn");
            }
        }

        public bool IsChannelEnabled
        {
            get
            {
                return this._isChannelEnabled;
            }
            set
            {
                this._isChannelEnabled = value;
                this.OnPropertyChanged("IsChannelEnabled");
            }
        }

        public bool? IsPyro
        {
            get
            {
                return this._isPyro;
            }
            set
            {
                this._isPyro = value;
                this.OnPropertyChanged("IsPyro");
            }
        }
    }
}
