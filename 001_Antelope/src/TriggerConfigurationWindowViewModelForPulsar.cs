/*
 * Backs a trigger configuration dialog built on a TriggerConfigurationWindowDataForPulsar object,
 * editing a trigger mode chosen from six fixed names and an external trigger window time. The
 * constructor copies the object's fields into its own properties, whose setters mark a change; the
 * mode setter also refreshes whether the window time is shown. SaveCommand runs Save only after
 * CanSave has validated, and possibly clamped, the window time and seen a change. Save then writes
 * both values back into the same object.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Antelope
{
    // *************************************************************************
    // *                                                                       *
    // * TriggerConfigurationWindowViewModelForPulsar                                  *
    // *                                                                       *
    // *************************************************************************
    public class TriggerConfigurationWindowViewModelForPulsar : ViewModelBase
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
        TriggerConfigurationWindowDataForPulsar _triggerWindowData;  // pointer to TriggerConfigurationWindow's data provided by invoker

        private string _caption;
        /// <summary>
        /// Window time as text; it is validated and clamped into 1..65535 each time the mode
        /// changes or CanSave runs.
        /// </summary>
        private string _windowTime;
        /// <summary>
        /// Set by every WindowTime or SelectedConfigurationIndex assignment, including clamping;
        /// only the constructor clears it.
        /// </summary>
        private bool _configurationChanged;
        /// <summary>
        /// Integer value of Wrapper.EnumInstrumentTriggerConfiguration, also used as the position
        /// in ConfigurationModes.
        /// </summary>
        private int _selectedConfigurationIndex;

        // *************************************************************************
        // *                                                                       *
        // * Internal constants                                                    *
        // *                                                                       *
        // *************************************************************************
        private const int _minWindowTime = 1;
        /// <summary>
        /// Upper bound for clamping; larger values are written back as 65535.
        /// </summary>
        private const int _maxWindowTime = 65535;
        #endregion //Internal Attributes

        // *************************************************************************
        // *                                                                       *
        // * Constructuor                                                          *
        // *                                                                       *
        // *************************************************************************
        #region Constructor

        public TriggerConfigurationWindowViewModelForPulsar(
                    TriggerConfigurationWindowDataForPulsar triggerWindowData
        )
        {
            this._triggerWindowData = triggerWindowData;

            this._caption                    = "Trigger Configuration - " + this._triggerWindowData._channelInfo;
            // WindowTime must be set first, because the mode setter below validates it through
            // UpdateSelectedValues and would leave the visibility unset while the text is still
            // missing.
            this.WindowTime                  = triggerWindowData._extTriggerWindowTime.ToString();
            // The setter marks a change, so the flag is reset afterwards.
            this.SelectedConfigurationIndex  = (int)triggerWindowData._instrTriggerConfiguration;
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
            // Every assignment counts as a change, including the constructor's and the one made by
            // clamping.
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
        // * Configuration mode (Rising, Falling, High, ...                           *
        // *************************************************************************
        public int SelectedConfigurationIndex
        {
            get { return this._selectedConfigurationIndex; }
            set { this._selectedConfigurationIndex = value; this._configurationChanged = true; this.UpdateSelectedValues(); this.OnPropertyChanged("SelectedConfigurationIndex"); this.OnPropertyChanged("SelectedConfiguration");  }
        }
        public string SelectedConfiguration
        {
            // Valid only for indices 0 to 5; any other value throws here.
            get { return this.ConfigurationModes[this.SelectedConfigurationIndex]; }
        }
        public string[] ConfigurationModes
        {
            get
            {
                // A new array is built on every read; its order must match the integer values of
                // the trigger configuration enum, since the selected index is that value.
                var configurationModes = new[] {"Rising Edge",
                                                "Falling Edge" ,
                                                "High Level",
                                                "Low Level" ,
                                                "Output High",
                                                "Output Low"
                                                };
                return configurationModes;
            }
        }
        private void UpdateSelectedValues()
        {
            // An invalid window time leaves the visibility as it was; validation may also clamp
            // the text and mark a change.
            if (!string.IsNullOrEmpty(this.ValidateWindowTime()))
                return;     //Invalid window time

            // Only the RISING and FALLING values show the window time.
            if (this.SelectedConfigurationIndex == (int)Wrapper.EnumInstrumentTriggerConfiguration.RISING
                || this.SelectedConfigurationIndex == (int)Wrapper.EnumInstrumentTriggerConfiguration.FALLING
               )
            {
                this.WindowTimeVisibility = "Visible";

            }
            else
            {
                this.WindowTimeVisibility = "Hidden";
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

            // Leading minus signs pass the pattern so negative input is clamped to 1; a text like
            // "--5" matches but fails conversion and is caught.
            var reg = new Regex("^-*[0-9]+$"); //integers only
            if (!reg.IsMatch(this.WindowTime))
            {
                return "WindowTimeError";
            }

            try
            {
                // Corrected in place through the setter, e.g. "0" becomes "1" and "70000" becomes
                // "65535"; values beyond the int range throw and return WindowTimeError.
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
        public string WindowTimeVisibility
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
                // Created once on first access; CanSave acts as its can-execute check.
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
                // The index is cast back to the enum as it is, and the window time is converted
                // with the current culture; exceptions are swallowed, so if the conversion fails
                // the mode has already been written.
                this._triggerWindowData._instrTriggerConfiguration = (Wrapper.EnumInstrumentTriggerConfiguration)this.SelectedConfigurationIndex;
                this._triggerWindowData._extTriggerWindowTime = Convert.ToInt32(this.WindowTime);
            }
            catch
            {
            }
        }

        private bool CanSave()
        {
            // The window time is validated whatever the mode, so an invalid text blocks saving
            // even while the field is hidden.
            return (string.IsNullOrEmpty(this.ValidateWindowTime())
                 && this._configurationChanged
                   );
        }
        #endregion Save Command Methods
        #endregion Save Command
    }
}
