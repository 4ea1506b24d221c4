/*
 * Backs a dialog that lets the user edit two calibration factors, an overall one and a
 * laser-specific one, and previews their effect on a measured reading and on the overall
 * sensitivity before anything is stored. The constructor derives a ratio from the invoker's
 * CalibThPowWindowData, formats the starting texts, and disables every control if that ratio
 * cannot be formed. Each accepted edit of FactorOverall or FactorLaser marks the calibration as
 * changed and calls UpdateAdjustedValues. That method validates both texts and recomputes the
 * adjusted strings through UpdateSensitivity. Save is reached through SaveCommand once CanSave
 * passes, and it converts the edited texts back and writes them into the data object the invoker
 * passed in.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Antelope
{
    // *************************************************************************
    // *                                                                       *
    // * CalibThPowWindowViewModel                                             *
    // *                                                                       *
    // *************************************************************************
    internal class CalibThPowWindowViewModel : ViewModelBase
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

        private CalibThPowWindowData _calibThPowWindowData;  // pointer to CalibThPowWindow's data provided by invoker

        /// <summary>
        /// Ratio of the data's _userMultiInstFactor to its _factorLaser, set once in the
        /// constructor; dividing the displayed laser factor by it converts that factor back into
        /// the data's own laser-factor scale, and it stays 0 when _factorLaser is 0.
        /// </summary>
        private double _mivelinTweak;  // the 'real Mivelin tweak' factor
        private string _reading;  // formatted reading
        private string _overallTweak;  // formatted overall Sensitivity

        private string _laserSpecificTweak;  // formatted 'calibration factor'
        /// <summary>
        /// Preview copies of the three texts above; they start equal to them, and only these copies
        /// are replaced by UpdateAdjustedValues, so the originals keep the values formed at
        /// construction.
        /// </summary>
        private string _readingAdj;
        private string _overallTweakAdj;
        private string _laserSpecificTweakAdj;
        /// <summary>
        /// Fixed inclusive bounds that ValidateOverallFactor checks the edited overall factor
        /// against.
        /// </summary>
        private const double _minFactorOverallValue = 0.0003;
        private const double _maxFactorOverallValue = 1.9999;
        /// <summary>
        /// Text of the overall factor; the constructor fills it with four decimals, while the
        /// setter stores the rounded value's default ToString, e.g. "1.5" rather than "1.5000".
        /// </summary>
        private string _factorOverall;
        private const double _minFactorLaserSpecific = 0.0003;
        /// <summary>
        /// Equals 1.9996 times _mivelinTweak, e.g. _userMultiInstFactor 1.0 and _factorLaser 0.5
        /// give 3.9992; it stays 0 when _factorLaser is 0, which makes every laser factor fail
        /// validation.
        /// </summary>
        private double _maxFactorLaserSpecific; // calulated in constructor
        /// <summary>
        /// Text of the laser factor in the _userMultiInstFactor scale rather than the data's
        /// _factorLaser scale; the field name matches the data's double field but holds a string.
        /// </summary>
        private string _factorLaser;
        private bool _sliderOverallEnabled;
        private bool _sliderLaserSpecEnabled;
        private bool _editOverallEnabled;
        private bool _editLaserSpecEnabled;
        /// <summary>
        /// Set by either factor setter and cleared only by the constructor; CanSave requires it, so
        /// Save stays unavailable until the user has edited a factor.
        /// </summary>
        private bool _calibrationChanged;

        // *************************************************************************
        // *                                                                       *
        // * Internal constants                                                    *
        // *                                                                       *
        // *************************************************************************
        private const string _captionPrefix = "Adjust Calibration Factors - ";
        #endregion // Internal Attributes

        // *************************************************************************
        // *                                                                       *
        // * vievModelBase interface                                               *
        // *                                                                       *
        // *************************************************************************
        // *************************************************************************
        //
        // CalibThPowWindowViewModel
        //
        // *************************************************************************
        public CalibThPowWindowViewModel(
                CalibThPowWindowData calibThPowData,
                out bool error
        )
        {
            this._calibThPowWindowData = calibThPowData;
            error = false;

            // A zero reading skips the formatting callback and shows a fixed zero text with the
            // maximum reference units appended directly, without a separator.
            if (calibThPowData._reading != 0.0)
            {
                this._reading = "Measurement: " + calibThPowData._formatMeasureCallback(calibThPowData._reading);
            }
            else
            {
                this._reading = "Measurement: 0.000" + calibThPowData._maxRefUnits;
            }
            this._readingAdj = this._reading;

            // A zero laser factor cannot form the ratio, so the error flag is set and
            // _mivelinTweak stays 0; UpdateSensitivity then keeps the sensitivity text at ---.
            if (calibThPowData._factorLaser != 0.0)
            {
                this._mivelinTweak = calibThPowData._userMultiInstFactor / calibThPowData._factorLaser;
            }
            else
            {
                error = true;
            }

            this._factorOverall = string.Format("{0:F4}", calibThPowData._factorOverall);
            if (calibThPowData._factorLaser != 0.0)
            {
                this._maxFactorLaserSpecific = 1.9996 * calibThPowData._userMultiInstFactor / calibThPowData._factorLaser;
            }
            else
            {
                error = true;
            }
            // The laser factor is shown and edited in the _userMultiInstFactor scale; Save divides
            // it by _mivelinTweak to get back the data's _factorLaser.
            this._laserSpecificTweak = "Laser Factor: " + calibThPowData._userMultiInstFactor.ToString("F4");
            this._laserSpecificTweakAdj = this._laserSpecificTweak;
            this._factorLaser = string.Format("{0:F4}", calibThPowData._userMultiInstFactor);

            // Must run after _mivelinTweak, _factorOverall and _factorLaser are set, since
            // UpdateSensitivity reads all three; with unedited factors the result equals the
            // data's _sensitivity, up to the four-decimal rounding of the texts.
            this.UpdateSensitivity(out this._overallTweak);
            this._overallTweakAdj = this._overallTweak;
            // The setters are used so each enabled flag raises its change notification.
            this.SliderOverallEnabled = true;
            this.SliderLaserSpecEnabled = true;
            this.EditOverallEnabled = true;
            this.EditLaserSpecEnabled = true;
            // Cleared after the initial texts are formed so CanSave starts out false.
            this._calibrationChanged = false;
            // A failed ratio disables both sliders and both edit fields, so neither factor can be
            // changed.
            if (error)
            {
                this.SliderOverallEnabled = false;
                this.SliderLaserSpecEnabled = false;
                this.EditOverallEnabled = false;
                this.EditLaserSpecEnabled = false;
            }
        }

        // *************************************************************************
        // * WindowTitle
        // *************************************************************************
        public string WindowTitle
        {
            get
            {
                return _captionPrefix + this._calibThPowWindowData._captionHeadInfo;
            }
        }

        // *************************************************************************
        // * (Measured) Reading
        // *************************************************************************
        public string Reading
        {
            get
            {
                return this._reading;
            }
        }

        // *************************************************************************
        // * Overall Sensitivity
        // *************************************************************************
        public string OverallTweak
        {
            get
            {
                return this._overallTweak;
            }
            set
            {
                this._overallTweak = value;
                this.OnPropertyChanged("OverallTweak");
            }
        }

        public string CurrentLaser
        {
            get
            {
                return this._calibThPowWindowData._currentLaser;
            }
        }

        // *************************************************************************
        // * Adjusted (Measured) Reading
        // *************************************************************************
        public string ReadingAdj
        {
            get
            {
                return this._readingAdj;
            }
            set
            {
                this._readingAdj = value;
                this.OnPropertyChanged("ReadingAdj");
            }
        }

        // *************************************************************************
        // * Adjusted Overall Sensitivity
        // *************************************************************************
        public string OverallTweakAdj
        {
            get
            {
                return this._overallTweakAdj;
            }
            set
            {
                this._overallTweakAdj = value;
                this.OnPropertyChanged("OverallTweakAdj");
            }
        }

        // *************************************************************************
        // * Overall Tweak Factor
        // *************************************************************************
        public string FactorOverall
        {
            get
            {
                return this._factorOverall;
            }
            set
            {
                double dbl;
                // Text that does not parse as a double is dropped without notice: the stored text,
                // the changed flag and the previews stay as they were.
                if (!double.TryParse(value, out dbl))
                {
                    return;
                }
                // Rounding to four places limits the value to the precision the constructor shows,
                // e.g. 0.123456 becomes 0.1235.
                dbl = Math.Round(dbl , 4);
                this._factorOverall = dbl.ToString();
                // UpdateAdjustedValues runs before the FactorOverall notification, so the preview
                // texts are already updated when bindings re-read the factor.
                this._calibrationChanged = true;
                this.UpdateAdjustedValues();
                this.OnPropertyChanged("FactorOverall");
            }
        }

        // *************************************************************************
        // * Laser specific 'calibration factor'
        // *************************************************************************
        public string LaserSpecificTweak
        {
            get
            {
                return this._laserSpecificTweak;
            }
        }

        // *************************************************************************
        // * Adjusted 'calibrations factor'
        // *************************************************************************
        public string LaserSpecificTweakAdj
        {
            get
            {
                return this._laserSpecificTweakAdj;
            }
            set
            {
                this._laserSpecificTweakAdj = value;
                this.OnPropertyChanged("LaserSpecificTweakAdj");
            }
        }

        // *************************************************************************
        // *                                                                       *
        // * Laser Calibration Factors                                                 *
        // *                                                                       *
        // *************************************************************************
        public string FactorLaser
        {
            get
            {
                return this._factorLaser;
            }
            set
            {
                double dbl;
                // Handled like FactorOverall: unparsable text is ignored, and parsed text is
                // rounded to four places, flagged as a change and previewed.
                if (!double.TryParse(value, out dbl))
                {
                    return;
                }
                dbl = Math.Round(dbl, 4);
                this._factorLaser = dbl.ToString();
                this._calibrationChanged = true;
                this.UpdateAdjustedValues();
                this.OnPropertyChanged("FactorLaser");
            }
        }

        // *************************************************************************
        // * Min / max values for factor
        // *************************************************************************
        public double MinFactorOverallValue
        {
            get
            {
                return _minFactorOverallValue;
            }
        }
        public double MaxFactorOverallValue
        {
            get
            {
                return _maxFactorOverallValue;
            }
        }
        public double MinFactorLaserSpecific
        {
            get
            {
                return _minFactorLaserSpecific;
            }
        }
        /// <summary>
        /// Unlike the overall bounds, this upper bound depends on the data passed to the
        /// constructor.
        /// </summary>
        public double MaxFactorLaserSpecific
        {
            get
            {
                return this._maxFactorLaserSpecific;
            }
        }

        // *************************************************************************
        // * Slider for overall factor control enabled
        // *************************************************************************
        public bool SliderOverallEnabled
        {
            get
            {
                return this._sliderOverallEnabled;
            }
            set
            {
                this._sliderOverallEnabled = value;
                this.OnPropertyChanged("SliderOverallEnabled");
            }
        }


        // *************************************************************************
        // * Slider for laser specific  factor control enabled
        // *************************************************************************
        public bool SliderLaserSpecEnabled
        {
            get
            {
                return this._sliderLaserSpecEnabled;
            }
            set
            {
                this._sliderLaserSpecEnabled = value;
                this.OnPropertyChanged("SliderLaserSpecEnabled");
            }
        }


        // *************************************************************************
        // * Edit control for overall factor control enabled
        // *************************************************************************
        public bool EditOverallEnabled
        {
            get
            {
                return this._editOverallEnabled;
            }
            set
            {
                this._editOverallEnabled = value;
                this.OnPropertyChanged("EditOverallEnabled");
            }
        }

        // *************************************************************************
        // * Edit control for laser specific factor control enabled
        // *************************************************************************
        public bool EditLaserSpecEnabled
        {
            get
            {
                return this._editLaserSpecEnabled;
            }
            set
            {
                this._editLaserSpecEnabled = value;
                this.OnPropertyChanged("EditLaserSpecEnabled");
            }
        }

        // *************************************************************************
        // * Save changes
        // *************************************************************************
        #region Save Command
        private ICommand _SaveCommand;
        public ICommand SaveCommand
        {
            get
            {
                // The command is built once on first access and reused; CanSave serves as its
                // can-execute check.
                if (this._SaveCommand == null)
                {
                    this._SaveCommand =
                        new RelayCommand(
                            param => this.Save()
                          , param => this.CanSave()
                        );
                }
                return this._SaveCommand;
            }
        }

        public void Save()
        {
            try
            {
                this._calibThPowWindowData._factorOverall = Convert.ToDouble(this.FactorOverall);
                // Divides the user-scale laser factor by _mivelinTweak, e.g. 2.0 / 2.0 stores a
                // _factorLaser of 1.0; any exception is swallowed, and if this line throws, the
                // overall factor above has already been written.
                this._calibThPowWindowData._factorLaser = Convert.ToDouble(this.FactorLaser) / this._mivelinTweak;
            }
            catch (Exception)
            {
            }
        }

        private bool CanSave()
        {
            // Both factor texts must validate, and at least one factor must have been edited.
            return (
                   string.IsNullOrEmpty(this.ValidateOverallFactor())
                && string.IsNullOrEmpty(this.ValidateLaserFactor())
                && this._calibrationChanged
            );
        }
        #endregion Save Command

        // *************************************************************************
        // * Validate overall factor
        // *************************************************************************
        private bool IsStringMissing(string value)
        {
            // Whitespace-only text counts as missing.
            return (String.IsNullOrEmpty(value) || value.Trim() == string.Empty);
        }

        private string ValidateOverallFactor()
        {
            if (IsStringMissing(FactorOverall))
            {
                return "FactorError";
            }

            // The pattern admits only optional leading minus signs followed by digits, commas and
            // dots, so letters and exponents are rejected before conversion; a matching text that
            // still fails to convert is reported through the catch.
            var reg = new Regex("^-*[0-9,\\.]+$");
            if (!reg.IsMatch(this.FactorOverall))
            {
                return "FactorError";
            }

            try
            {
                // The range is inclusive on both ends, and the lower bound is positive, so zero
                // and negative values fail here as well, e.g. "2.5" and "-1" both return
                // FactorError.
                if (Convert.ToDouble(this.FactorOverall) >= MinFactorOverallValue
                 && Convert.ToDouble(this.FactorOverall) <= MaxFactorOverallValue
                 && Convert.ToDouble(this.FactorOverall) != 0
                )
                {
                    return null;
                }
                return "FactorError"; ;
            }
            catch (Exception)
            {
                return "FactorError"; ;
            }
        }

        // *************************************************************************
        // * Validate laser specific factor
        // *************************************************************************
        private string ValidateLaserFactor()
        {
            if (IsStringMissing(FactorLaser))
            {
                return "FactorError";
            }

            var reg = new Regex("^-*[0-9,\\.]+$");
            if (!reg.IsMatch(this.FactorLaser))
            {
                return "FactorError";
            }

            try
            {
                // Same inclusive range check, but the upper bound is MaxFactorLaserSpecific from
                // the constructor, e.g. 3.9992 when the ratio is 2.0.
                if (Convert.ToDouble(this.FactorLaser) >= MinFactorLaserSpecific
                 && Convert.ToDouble(this.FactorLaser) <= MaxFactorLaserSpecific
                 && Convert.ToDouble(this.FactorLaser) != 0
                )
                {
                    return null;
                }
                return "FactorError"; ;
            }
            catch (Exception)
            {
                return "FactorError"; ;
            }
        }

        // *************************************************************************
        // *                                                                       *
        // * Update Values                                                         *
        // *                                                                       *
        // *************************************************************************
        private string UpdateAdjustedValues()
        {
            try
            {
                // An invalid overall factor blanks the sensitivity and reading previews but leaves
                // the laser-factor preview at its last value.
                if (!string.IsNullOrEmpty(this.ValidateOverallFactor()))
                {
                    this.OverallTweakAdj = "Overall Sensitivity: ---";
                    this.ReadingAdj = "Measurement: ---";
                    return null;
                }

                // An invalid laser factor blanks all three previews.
                if (!string.IsNullOrEmpty(this.ValidateLaserFactor()))
                {
                    this.OverallTweakAdj = "Overall Sensitivity: ---";
                    this.LaserSpecificTweakAdj = "Laser Factor: ---";
                    this.ReadingAdj = "Measurement: ---";
                    return null;
                }

                // Update Laser Specific 'Calibration Factor'
                this.LaserSpecificTweakAdj = "Laser Factor: " + string.Format("{0:F4}", Convert.ToDouble(this.FactorLaser));

                // Update overall Sensitivity
                string tmpStr;
                // The current texts are converted inside the surrounding try, so a conversion
                // failure here ends in the catch.
                this.UpdateSensitivity(out tmpStr);
                this.OverallTweakAdj = tmpStr;

                // Update adjusted reading
                double adjReading = 0;

                double mivelinTweak = 0;

                if (this._mivelinTweak != 0)
                {
                    // The edited laser factor brought back to the data's scale, the same quotient
                    // that Save stores; it stays 0 if the ratio is 0.
                    mivelinTweak = Convert.ToDouble(this._factorLaser) / this._mivelinTweak;
                }

                // Adjusted reading = reading × (new overall × new laser) / (old overall × old
                // laser). Example: old factors 1.0 and 0.5 give a ratio of 2.0; raising the laser
                // text from 1.0 to 2.0 makes the scaled laser factor 1.0, so the reading doubles
                // while UpdateSensitivity halves the sensitivity.
                if (this._calibThPowWindowData._factorOverall 
                  * this._calibThPowWindowData._factorLaser != 0)
                {
                    adjReading = this._calibThPowWindowData._reading
                               * (Convert.ToDouble(this._factorOverall)
                                * mivelinTweak
                                / (this._calibThPowWindowData._factorOverall * this._calibThPowWindowData._factorLaser)
                                );
                }

                // A zero result, whether from a zero reading or a zero product of the stored
                // factors, uses the same fixed zero text as the constructor.
                if (adjReading == 0)
                {
                    this.ReadingAdj = "Measurement: 0.000" + this._calibThPowWindowData._maxRefUnits;
                }
                else
                {
                    this.ReadingAdj = "Measurement: " + this._calibThPowWindowData._formatMeasureCallback(adjReading);
                }
            }
            catch (Exception)
            {
                // Conversion or formatting failures end here; both setters ignore the returned
                // string.
                return "AdjustedReadingError";
            }
            return null;
        }

        // *************************************************************************
        // * calculate Overall Sensitivity
        // *************************************************************************
        private void UpdateSensitivity(out string tweak)
        {
            // The default text stays whenever the ratio is 0 or the new factor product is 0.
            tweak = "Overall Sensitivity: ---";

            double mivelinTweak = 0;

            if (this._mivelinTweak == 0)
            {
            }
            else
            {
                mivelinTweak = Convert.ToDouble(this._factorLaser) / this._mivelinTweak;

                if (Convert.ToDouble(this._factorOverall) * mivelinTweak != 0)
                {
                    // Sensitivity scales inversely with the factor product: sensitivity × (old
                    // overall × old laser) / (new overall × new laser). It is formatted in
                    // exponent notation with four decimals, e.g. 0.0012345 becomes 1.2345E-003
                    // A/W.
                    double overallSens = this._calibThPowWindowData._sensitivity
                                       * (this._calibThPowWindowData._factorOverall
                                        * this._calibThPowWindowData._factorLaser
                                        / (Convert.ToDouble(this._factorOverall) * mivelinTweak)
                                         );
                    tweak = "Overall Sensitivity: " + overallSens.ToString("E4") + " A/W";
                }
            }
        }
    }
}
