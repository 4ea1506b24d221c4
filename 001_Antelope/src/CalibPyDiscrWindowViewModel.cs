using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Linq.Expressions;

namespace Antelope
{
    /// <summary>
    /// Dialog state for two factors: the overall factor and a laser-specific factor shown as
    /// _userMultiInstFactor; preview and save both convert between the shown laser factor and
    /// _factorLaser through _mivelinTweak.
    /// </summary>
    class CalibPyDiscrWindowViewModel : ViewModelBase
    {  
        /// <summary>
        /// Reference to extra data' we'll need that will be passed into our class from the LiveChannelWindow (i.e. reading, factors, etc.)
        /// </summary>
        private CalibPyDiscrWindowData _calibPyDiscrWindowData;

        /// <summary>
        /// Minimum slider factor limit: 0.0003
        /// </summary>
        private double _minFactorOverallValue = 0.0003;

        /// <summary>
        /// Maximum slider factor limit: 1.9999
        /// </summary>
        private double _maxFactorOverallValue = 1.9999;
        
        /// <summary>
        /// Minimum slider factor limit: 0.0003
        /// </summary>
        private double _minFactorLaserSpecific = 0.0003;

        /// <summary>
        /// Maximum slider factor limit: 1.9999 / curr_userMultiInstFactor
        /// </summary>
        private double _maxFactorLaserSpecific;

        /// <summary>
        /// Amount by which Mivelin tweaks user calibration factors: +/-3%
        /// </summary>
        private double _mivelinTweak;

        /// <summary>
        /// Read-only property that returns Caption string for use in the XAML binding.
        /// </summary>
        private String _reading;

        /// <summary>
        /// Read-only property that returns Overall Tweak string for use in the XAML binding.
        /// </summary>
        private String _overallTweak;

        /// <summary>
        /// Read-only property that returns Laser Specific Tweak string for use in the XAML binding.
        /// </summary>
        private String _laserSpecificTweak;

        /// <summary>
        /// Adjusted reading string for updating after calculations have been made.
        /// </summary>
        private String _readingAdj;

        /// <summary>
        /// Adjusted overall tweak label for updating after calculations have been made.
        /// </summary>
        private String _overallTweakAdj;

        /// <summary>
        /// Adjusted laser-specific tweak label for updating after calculations have been made.
        /// </summary>
        private String _laserSpecificTweakAdj;

        /// <summary>
        /// String variable that holds formatted overall calibration factor based on value of corresponding _factorOverall slider.
        /// </summary>
        private String _factorOverall;

        /// <summary>
        /// String variable that holds formatted laser-specific calibration factor based on value of corresponding _factorLaser slider.
        /// </summary>
        private String _factorLaser;

        /// <summary>
        /// Sets Overall Calibration Factor slider to be enabled or disabled if device/detector is reporting alternating laser types.
        /// </summary>
        private bool _sliderOverallEnabled;

        /// <summary>
        /// Sets Laser-specific Calibration Factor slider to be enabled or disabled if device/detector is reporting alternating laser types.
        /// </summary>
        private bool _sliderLaserSpecEnabled;

        /// <summary>
        /// Sets Overall Calibration Factor textbox to be enabled or disabled if device/detector is reporting alternating laser types.
        /// </summary>
        private bool _editOverallEnabled;

        /// <summary>
        /// Sets Laser-specific Calibration Factor textbox to be enabled or disabled if device/detector is reporting alternating laser types.
        /// </summary>
        private bool _editLaserSpecEnabled;

        /// <summary>
        /// Enables Save function when user changes value of either of (1) overall cal factor slider OR (2) laser-specific cal factor slider.
        /// </summary>
        private bool _calibrationChanged;

        /// <summary>
        /// String constant to prefix all three dialog windows.
        /// </summary>
        private const String _captionPrefix = "Adjust Calibration Factors - ";

        /// <summary>
        /// Bound by the save button, activate and deactivate buttons.
        /// </summary>
        private ICommand _SaveCommand;

        /// <summary>
        /// Constructor
        ///     Read in _captionHeadInfo variable which (1) Device Name and (2) Probe Head Serial Number
        ///     Read macro reading value and convert to string for binding
        ///     Read in calibration factor values from spectrum and convert to string for binding
        /// </summary>
        /// <param name="calibPyDiscrData"></param>
        /// <param name="error"></param>
        public CalibPyDiscrWindowViewModel(CalibPyDiscrWindowData calibPyDiscrData, out bool error)
        {
            _calibPyDiscrWindowData = calibPyDiscrData;
            error = false;

            // A zero reading skips the callback and shows "0.000" followed by the unit text.
            if ((_calibPyDiscrWindowData._reading) != 0)
            {    
                // Format 4 sigfigs               
                _reading = "Measurement: " + _calibPyDiscrWindowData._formatMeasureCallback(calibPyDiscrData._reading);
            }
            
            else
            {
                _reading = "Measurement: " + "0.000" + calibPyDiscrData._maxRefUnits;
            }

            // Until an edit, the adjusted preview matches the original reading.
            _readingAdj = _reading;

            if (_calibPyDiscrWindowData._factorLaser != 0)
            {
                // Ratio between the shown laser factor and the stored one; example: 1.03 / 0.5 =
                // 2.06. Shown = stored × ratio, and Save divides by it.
                _mivelinTweak = _calibPyDiscrWindowData._userMultiInstFactor / _calibPyDiscrWindowData._factorLaser;
            }

            else
            {
                // A zero laser factor leaves the ratio at 0 and later disables every input.
                error = true;
            }
            
            // Read _overallTweak
            _overallTweak = "Overall Calibration Factor: " + _calibPyDiscrWindowData._factorOverall.ToString("F4");
            _overallTweakAdj = _overallTweak;

            _factorOverall = _calibPyDiscrWindowData._factorOverall.ToString("F4");

            if (_calibPyDiscrWindowData._factorLaser != 0)
            {
                // Upper limit of the shown laser factor; example: 1.9996 × 1.03 / 0.5 = 4.119176.
                _maxFactorLaserSpecific = (1.9996 * _calibPyDiscrWindowData._userMultiInstFactor) / _calibPyDiscrWindowData._factorLaser;
            }

            else
            {
                error = true;
            }

            // Read _laserSpecTweak
            _laserSpecificTweak = "Laser Factor: " + _calibPyDiscrWindowData._userMultiInstFactor.ToString("F4");
            _laserSpecificTweakAdj = _laserSpecificTweak;

            // The laser textbox starts from _userMultiInstFactor, not from _factorLaser.
            _factorLaser = _calibPyDiscrWindowData._userMultiInstFactor.ToString("F4");

            // Initialize to enabled
            this.SliderOverallEnabled = true;
            this.SliderLaserSpecEnabled = true;
            this.EditOverallEnabled = true;
            this.EditLaserSpecEnabled = true;

            // Set after the initial values so that Save stays off until the user edits a value.
            _calibrationChanged = false;

            // With either zero-factor error, all sliders and textboxes stay off, so no edit and no
            // Save can happen.
            if (error)
            {
                this.SliderOverallEnabled = false;
                this.SliderLaserSpecEnabled = false;
                this.EditOverallEnabled = false;
                this.EditLaserSpecEnabled = false;
            }
        }

        /// <summary>
        /// Property for retrieving the adjust window title.
        /// </summary>
        public String WindowTitle
        {
            get
            {
                return (_captionPrefix + _calibPyDiscrWindowData._captionHeadInfo);
            }
        }

        /// <summary>
        /// Property for retrieving the reading string.
        /// </summary>
        public String Reading
        {
            get
            {
                return (_reading);
            }
        }

        /// <summary>
        /// Property for retrieving the overall tweak string.
        /// </summary>
        public String OverallTweak
        {
            get
            {
                return (_overallTweak);
            }
        }

        /// <summary>
        /// Property for retrieving the current laser string.
        /// </summary>
        public String CurrentLaser
        {
            get
            {
                return (_calibPyDiscrWindowData._currentLaser);
            }
        }

        /// <summary>
        /// Property for retrieving and setting the laser-specific tweak string for updating after calculatios have been made.
        /// </summary>
        public String ReadingAdj
        {
            get
            {
                return (_readingAdj);
            }

            set
            {
                _readingAdj = value;
                OnPropertyChanged("ReadingAdj");
            }
        }

        /// <summary>
        /// Property for retrieving and setting the overall tweak string for updating after calculatios have been made.
        /// </summary>
        public String OverallTweakAdj
        {
            get
            {
                return (_overallTweakAdj);
            }

            set
            {
                _overallTweakAdj = value;
                OnPropertyChanged("OverallTweakAdj");
            }
        }

        /// <summary>
        /// Property for retrieving and setting the overall calibration factor in the editline textbox as well as
        /// updating the corresponding overall calibration factor slider when editline value is changed.
        /// </summary>
        public String FactorOverall
        {
            get
            {
                return (this._factorOverall);
            }
            set
            {
                double val;

                // Unparsable text is ignored: the field keeps its last value and no change is
                // raised.
                if (!double.TryParse(value, out val))
                    return;

                // Rounded to 4 places and stored as plain ToString, so "1.23456" becomes "1.2346"
                // and trailing zeros such as in "0.5000" are dropped.
                val = Math.Round(val, 4);
                this._factorOverall = val.ToString();

                // Any parsable input marks the dialog as changed, even if it equals the starting
                // value.
                _calibrationChanged = true;
                UpdateAdjustedValues();
                OnPropertyChanged("FactorOverall");
            }
        }

        /// <summary>
        /// Property for retrieving the laser-specific tweak string.
        /// </summary>
        public String LaserSpecificTweak
        {
            get
            {
                return (_laserSpecificTweak);
            }
        }

        /// <summary>
        /// Property for retrieving and setting the laser-specific tweak string for updating after calculatios have been made.
        /// </summary>
        public String LaserSpecificTweakAdj
        {
            get
            {
                return (_laserSpecificTweakAdj);
            }

            set
            {
                _laserSpecificTweakAdj = value;
                OnPropertyChanged("LaserSpecificTweakAdj");
            }
        }

        /// <summary>
        /// Property for retrieving and setting the laser-specific calibration factor in the editline textbox as well as
        /// updating the corresponding overall calibration factor slider when editline value is changed.
        /// </summary>
        public String FactorLaser
        {
            get
            {
                return (this._factorLaser);
            }
            set
            {
                double val;

                if (!double.TryParse(value, out val))
                    return;

                // Same rounding as FactorOverall; this value is in the shown laser-factor scale,
                // not the stored one.
                val = Math.Round(val, 4);
                this._factorLaser = val.ToString();
                _calibrationChanged = true;

                UpdateAdjustedValues();
                OnPropertyChanged("FactorLaser");
            }
        }

        /// <summary>
        /// Read-only property for retrieving min factor overall slider value to bind in XAML file.
        /// </summary>
        public double MinFactorOverallValue
        {
            get { return _minFactorOverallValue; }
        }

        /// <summary>
        /// Read-only property for retrieving max factor overall slider value to bind in XAML file.
        /// </summary>
        public double MaxFactorOverallValue
        { 
            get { return _maxFactorOverallValue; }
        }

        /// <summary>
        /// Read-only property for retrieving min factor laser slider value to bind in XAML file.
        /// </summary>
        public double MinFactorLaserSpecific
        {
            get { return _minFactorLaserSpecific; }
        }

        /// <summary>
        /// Read-only property for retrieving max factor laser slider value to bind in XAML file.
        /// </summary>
        public double MaxFactorLaserSpecific
        {
            get { return _maxFactorLaserSpecific; }
        }

        /// <summary>
        /// Read-only property for retrieving enaled/disabled state for Overall slider.
        /// </summary>
        public bool SliderOverallEnabled
        {
            get { return this._sliderOverallEnabled; }
            // Setters raise change notification so the bound controls update when the constructor
            // disables them on error.
            set
            {                this._sliderOverallEnabled = value;
                OnPropertyChanged("SliderOverallEnabled"); 
            }
        }

        /// <summary>
        /// Read-only property for retrieving enaled/disabled state for Overall slider.
        /// </summary>
        public bool SliderLaserSpecEnabled
        {
            get { return this._sliderLaserSpecEnabled; }
            
            set
            {
                this._sliderLaserSpecEnabled = value;
                OnPropertyChanged("SliderLaserSpecEnabled"); 
            }
        }

        /// <summary>
        /// Read-only property for retrieving enaled/disabled state for Overall textbox.
        /// </summary>
        public bool EditOverallEnabled
        {
            get { return this._editOverallEnabled; }
            set
            {
                this._editOverallEnabled = value;
                OnPropertyChanged("EditOverallEnabled");
            }
        }

        /// <summary>
        /// Read-only property for retrieving enaled/disabled state for LaserSpec textbox.
        /// </summary>
        public bool EditLaserSpecEnabled
        {
            get { return this._editLaserSpecEnabled; }
            set
            {
                this._editLaserSpecEnabled = value;
                OnPropertyChanged("EditLaserSpecEnabled");
            }
        }

        /// <summary>
        /// Bound to the Save button
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (this._SaveCommand == null)
                    this._SaveCommand = new RelayCommand((param) => this.Save(), (param) => this.CanSave());
                return _SaveCommand;
            }
        }

        /// <summary>
        /// Save changes made to the dialog after pressing OK
        ///     Parse string variable into double to be return to LiveChannelWindow for updating detector calibration factors
        /// </summary>
        public void Save()
        {
            try
            {
                _calibPyDiscrWindowData._factorOverall = Convert.ToDouble(FactorOverall);
                // Turns the shown laser factor back to the stored scale; example: 2.06 / 2.06 =
                // 1.0.
                _calibPyDiscrWindowData._factorLaser = Convert.ToDouble(FactorLaser) / _mivelinTweak; 
            }
            catch (Exception ignore_exception) { };
        }

        /// <summary>
        /// Enables Save button when user changes value of either of (1) overall cal factor slider OR 
        /// (2) laser-specific cal factor slider as well as if overall or laser-specific factor values are valid.
        /// </summary>
        /// <returns></returns>
        private bool CanSave()
        {
            // Save needs both factors in range and at least one accepted edit.
            return (string.IsNullOrEmpty(ValidateOverallFactor()) && string.IsNullOrEmpty(ValidateLaserFactor()) && _calibrationChanged);
        }

        /// <summary>
        /// Function to determine whether string object is either (1) null or (2) all whitespace.
        /// </summary>
        /// <param name="value"></param>
        private Boolean IsStringMissing(String value)
        {
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }

        /// <summary>
        /// Validates overall factor
        /// </summary>
        /// <returns></returns>
        private String ValidateOverallFactor()
        {
            if (IsStringMissing(FactorOverall))
            {
                return "FactorError";
            }

            // Only a leading run of minus signs and then digits, commas or dots can pass; the
            // range check then rejects negatives.
            Regex regex = new Regex(@"^" +
                                        @"-*" +
                                        @"[0-9,\.]+" +
                                        "$");

            if (!regex.IsMatch(FactorOverall))
            {
                return "FactorError";
            }

            try
            {
                // Range is inclusive; 0.0003 to 1.9999 by default.
                if (Convert.ToDouble(FactorOverall) >= MinFactorOverallValue &&
                    Convert.ToDouble(FactorOverall) <= MaxFactorOverallValue &&
                    Convert.ToDouble(FactorOverall) != 0)
                {
                    return null;
                }
            }

            catch (Exception ignore_exception) 
            {
                // Text that passes the regex but not the conversion, such as "1.2.3", comes here.
                return "FactorError";
            };

            return "FactorError";          
        }

        /// <summary>
        /// Validates laser-specific factor
        /// </summary>
        /// <returns></returns>
        private String ValidateLaserFactor()
        {
            if (IsStringMissing(FactorLaser))
            {
                return "FactorError";
            }

            Regex regex = new Regex(@"^" +
                                        @"-*" +
                                        @"[0-9,\.]+" +
                                        "$");

            if (!regex.IsMatch(FactorLaser))
            {
                return "FactorError";
            }

            try
            {
                // The upper limit is derived in the constructor and is 0 when _factorLaser is 0,
                // which fails every value.
                if (Convert.ToDouble(FactorLaser) >= MinFactorLaserSpecific &&
                    Convert.ToDouble(FactorLaser) <= MaxFactorLaserSpecific &&
                    Convert.ToDouble(FactorLaser) != 0)
                {
                    return null;
                }

            }

            catch (Exception ignore_exception) 
            {
                return "FactorError";
            };

            return "FactorError";
        }

        /// <summary>
        /// Function to update the adjusted overall tweak calibration factor value
        /// based on the current value of the lasor=r specific calibration factor
        /// </summary>
        /// <returns></returns>
        private String UpdateAdjustedValues()
        {
            try
            {
                // An invalid overall factor blanks the overall label and the reading and returns
                // before the laser factor is checked.
                if (!String.IsNullOrEmpty(ValidateOverallFactor()))
                {
                    OverallTweakAdj = "Overall Calibration Factor: " + "---";
                    ReadingAdj = "Measurement: " + "---";
                    return null;
                }

                // An invalid laser factor leaves the overall label at its new value and blanks
                // only the laser label and reading.
                if (!String.IsNullOrEmpty(ValidateLaserFactor()))
                {
                    LaserSpecificTweakAdj = "Laser Factor: " + "---";
                    ReadingAdj = "Measurement: " + "---";
                    return null;
                }

                OverallTweakAdj = "Overall Calibration Factor: " + String.Format("{0:F4}", Convert.ToDouble(FactorOverall));
                LaserSpecificTweakAdj = "Laser Factor: " + String.Format("{0:F4}", Convert.ToDouble(FactorLaser));

                double val = 0;

                double curr_LaserSpecificFactor = 0;


                if (_mivelinTweak != 0)
                {
                    // Converts the shown laser factor to the stored scale; stays 0 if the ratio is
                    // 0.
                    curr_LaserSpecificFactor = Convert.ToDouble(_factorLaser) / _mivelinTweak;
                }

                // The preview scales the reading by the new product of factors over the original
                // product.
                if (_calibPyDiscrWindowData._factorOverall * _calibPyDiscrWindowData._factorLaser != 0)
                {
                    // Example: reading 10, original factors 1.0 and 0.5, new overall 1.2 and
                    // stored laser 0.5 give 10 × (1.2 × 0.5) / (1.0 × 0.5) = 12.
                    val = _calibPyDiscrWindowData._reading *
                              ((Convert.ToDouble(_factorOverall) * curr_LaserSpecificFactor) /
                              (_calibPyDiscrWindowData._factorOverall * _calibPyDiscrWindowData._factorLaser));
                }

                // Format 4 sigfigs
                if (val == 0)
                {
                    ReadingAdj = "Measurement: " + "0.000" + _calibPyDiscrWindowData._maxRefUnits;
                }

                else
                {
                    ReadingAdj = "Measurement: " + _calibPyDiscrWindowData._formatMeasureCallback(val);
                }
            }

            catch (Exception ignore_exception) 
            { 
                return "AdjustedReadingError";
            }

            return null;
        }
    }
}
