using System;
using System.Linq;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows;

namespace Antelope
{
    /// <summary>
    /// Single-factor form of the calibration dialog; the preview scales the reading by the new
    /// factor over the original.
    /// </summary>
    class CalibSimpleWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Reference to extra data' we'll need that will be passed into our class from the LiveChannelWindow (i.e. reading, factors, etc.)
        /// </summary>
        private CalibSimpleWindowData _calibSimpleWindowData;

        /// <summary>
        /// Minimum  factor limit: 0.0003
        /// </summary>
        private const double _minFactorValue = 0.0003;

        /// <summary>
        /// Maximum factor limit: 1.9999
        /// </summary>
        private const double _maxFactorValue = 1.9999;
        
        /// <summary>
        /// Read-only property that returns Caption string for use in the XAML binding.
        /// </summary>
        private String _reading;

        /// <summary>
        /// Read-only property that returns Overall Tweak string for use in the XAML binding.
        /// </summary>
        private String _overallTweak;

        /// <summary>
        /// Adjusted reading string for updating after calculations have been made.
        /// </summary>
        private String _readingAdj;

        /// <summary>
        /// Adjusted overall tweak label for updating after calculations have been made.
        /// </summary>
        private String _overallTweakAdj;

        /// <summary>
        /// String variable that holds formatted overall calibration factor based on value of corresponding _factorOverall slider.
        /// </summary>
        private String _factor;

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
        /// <param name="calibSimpleData"></param>
        public CalibSimpleWindowViewModel(CalibSimpleWindowData calibSimpleData)
        {
            _calibSimpleWindowData = calibSimpleData;  
       
            // Unlike the two-factor dialog, a zero reading goes through the callback here too.
            _reading = "Measurement: " + calibSimpleData._formatMeasureCallback(calibSimpleData._reading);
            _readingAdj = _reading;

            // Read _overallTweak
            _overallTweak = "Calibration Factor: " + calibSimpleData._factor.ToString("F4");
            _overallTweakAdj = _overallTweak;

            // Goes through the setter, which sets _calibrationChanged and refreshes the preview,
            // so the flag must be reset afterwards.
            Factor = calibSimpleData._factor.ToString("F4");

            // Must follow the Factor assignment, or Save would be on before any user edit.
            _calibrationChanged = false;
        }

        /// <summary>
        /// Property for retrieving the adjust window title.
        /// </summary>
        public String WindowTitle
        {
            get
            {
                return (_captionPrefix + _calibSimpleWindowData._captionHeadInfo);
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
                return (_calibSimpleWindowData._currentLaser);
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
        public String Factor
        {
            get
            {
                return (this._factor);
            }
            set
            {
                double val;

                if (!double.TryParse(value, out val))
                    return;

                val = Math.Round(val, 4);
                // Rounded to 4 places and stored as plain ToString, so "0.5000" becomes "0.5".
                this._factor = val.ToString();

                _calibrationChanged = true;
                UpdateAdjustedValues();
                OnPropertyChanged("Factor");
            }
        }

        /// <summary>
        /// Read-only property for retrieving min factor overall slider value to bind in XAML file.
        /// </summary>
        public double MinFactorValue
        {
            get { return _minFactorValue; }
        }

        /// <summary>
        /// Read-only property for retrieving max factor overall slider value to bind in XAML file.
        /// </summary>
        public double MaxFactorValue
        {
            get { return _maxFactorValue; }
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
        ///     Parse overall calibration factor string variable into double to be return to LiveChannelWindow for updating detector calibration factors
        /// </summary>
        public void Save()
        {
            try
            {
                // Conversion failures are dropped silently and leave _factor unchanged.
                _calibSimpleWindowData._factor = Convert.ToDouble(Factor);
            }
            catch (Exception ignore_exception) { };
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
        private String ValidateFactor()
        {
            if (IsStringMissing(Factor))
            {
                return "FactorError";
            }

            // Only a leading run of minus signs and then digits, commas or dots can pass; the
            // range check then rejects negatives.
            Regex regex = new Regex(@"^" +
                                        @"-*" +
                                        @"[0-9,\.]+" +
                                        "$");

            if (!regex.IsMatch(Factor))
            {
                return "FactorError";
            }

            try
            {
                // Range is inclusive: 0.0003 to 1.9999.
                if (Convert.ToDouble(Factor) >= MinFactorValue &&
                    Convert.ToDouble(Factor) <= MaxFactorValue &&
                    Convert.ToDouble(Factor) != 0)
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
        /// Enables Save button when user changes value of either of (1) overall cal factor slider OR (2) laser-specific cal factor slider.
        /// </summary>
        /// <returns></returns>
        private bool CanSave()
        {
            // Save needs a valid factor and at least one accepted edit.
            return (string.IsNullOrEmpty(ValidateFactor()) && _calibrationChanged);
        }

        /// <summary>
        /// Function to update the adjusted overall tweak calibration factor value
        /// based on the current value of the laser-specific calibration factor
        /// </summary>
        /// <returns></returns>
        private String UpdateAdjustedValues()
        {
            try
            {
                if (!String.IsNullOrEmpty(ValidateFactor()))
                {
                    OverallTweakAdj = "Calibration Factor: " + "---";
                    ReadingAdj = "Measurement: " + "---";
                    return null;
                }

                // Shows the rounded text as stored, so it can have fewer than four decimals.
                OverallTweakAdj = "Calibration Factor: " + Factor;

                double val = 0;

                double curr_Factor = Convert.ToDouble(_calibSimpleWindowData._factor);

                // Example: reading 10, original factor 0.5, new factor 0.6 give 10 × 0.6 / 0.5 =
                // 12.
                if (curr_Factor != 0)
                {
                    val = Convert.ToDouble(_calibSimpleWindowData._reading) *
                              (Convert.ToDouble(Factor)) /
                              (curr_Factor);
                }

                // Format 4 sigfigs
                if (val == 0)
                {
                    ReadingAdj = "Measurement: " + "0.000" + _calibSimpleWindowData._maxRefUnits;
                }

                else
                {
                    ReadingAdj = "Measurement: " + _calibSimpleWindowData._formatMeasureCallback(val);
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
