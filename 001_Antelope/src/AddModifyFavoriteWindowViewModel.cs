/*
 * Backs a window for adding or modifying a favorite value by wrapping one AddModifyFavoriteData
 * object and reading and writing its fields directly, so edits land in the caller's instance.
 * Range bounds, labels and units pass straight through. The WvlValue setter parses the text,
 * checks it against MinValue and MaxValue, normalizes it, records any message in AddModifyError
 * and sets the flag that enables SubmitCommand. Submit and HScroll snap values above 10000 down to
 * whole hundreds and write them back through that same setter, so every change is checked in one
 * place.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace Antelope
{
    public class AddModifyFavoriteWindowViewModel : ViewModelBase
    {
        #region Private

        /// <summary>
        /// This is the caller's own object, not a copy; property setters write into it, so the
        /// caller sees the edited values without any copy-back step.
        /// </summary>
        private AddModifyFavoriteData _favoriteData;
        private string _title;
        private ICommand _SubmitCommand;
        private string _actionLabel;
        /// <summary>
        /// Starts false, so SubmitCommand stays disabled until WvlValue has accepted a value; each
        /// failed check sets it back to false.
        /// </summary>
        private bool _canSave;
        private string _addModifyError;

        #endregion

        #region ctor

        public AddModifyFavoriteWindowViewModel(AddModifyFavoriteData favoriteData)
        {
            _favoriteData = favoriteData;
            _actionLabel = _favoriteData._addModifyAction.ToString() + " " + favoriteData._name;
            // Title contains _name and _captionHeadInfo, and the WvlValue setter searches Title
            // for "Wavelength", so the name or caption decides whether decimal input is rounded to
            // a whole number.
            _title = _actionLabel + " " + favoriteData._captionHeadInfo;
        }

        #endregion

        #region Properties

        public string Title
        {
            get
            {
                return _title;
            }
        }

        public string ActionLabel
        {
            get
            {
                return _actionLabel;
            }
        }

        public string Units
        {
            get
            {
                return _favoriteData._units;
            }
            set
            {
                _favoriteData._units = value;
                OnPropertyChanged("Units");
            }
        }

        public double MinValue
        {
            get
            {
                return _favoriteData._minValue;
            }
            set
            {
                _favoriteData._minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public double MaxValue
        {
            get
            {
                return _favoriteData._maxValue;
            }
            set
            {
                _favoriteData._maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public string WvlValue
        {
            get
            {
                return _favoriteData._wvlValue;
            }
            set
            {

                // Empty input is rejected by storing the message in AddModifyError, disabling
                // submit and throwing, so the message reaches both property listeners and the
                // caller of the setter.
                if(string.IsNullOrEmpty(value))
                {
                AddModifyError = "Field can not be empty";
                _canSave = false;
                    throw new Exception(AddModifyError);
                }

                double dVal;
                // Text that does not parse as a number is ignored: the stored value, the error
                // text and the save flag all keep their previous state.
                if(double.TryParse(value, out dVal) == false)
                    return;

                // The range checks use the parsed number before any rounding, and values equal to
                // either bound are accepted.
                if(dVal < MinValue)
                {
                    AddModifyError = string.Format("{0} < MinValue[{1}]", dVal, MinValue);
                    _canSave = false;
                    throw new Exception(AddModifyError);
                }
                if (dVal > MaxValue)
                {
                    AddModifyError = string.Format("{0} > MaxValue[{1}]", dVal, MaxValue);
                    _canSave = false;
                    throw new Exception(AddModifyError);
                }

                    
                // For a Wavelength title, any input containing a decimal point is rounded to a
                // whole number and stored in that form; for example "1550.6" is stored as "1551".
                if (value.Contains(DECIMAL) && _title.Contains(WAVELENGTH))
                {
                    dVal = Math.Round(dVal, 0);
                    AddModifyError = null;
                    _canSave = true;
                    _favoriteData._wvlValue = dVal.ToString();
                    OnPropertyChanged("WvlValue");
                    return;
                }

                // nWholeCnt is the count of digits after the decimal point: the length of the
                // number's text minus its integer part, minus one for the separator. For 12.34567
                // that is 8 - 2 - 1 = 5, which is above 3, so "12.346" is stored; for 500 it is -1
                // and the typed text is kept as is.
                int nWholeCnt = dVal.ToString().Length - ((int)dVal).ToString().Length - 1;
                if(nWholeCnt > MAX_WHOLE_DIGITS)
                {
                    dVal = Math.Round(dVal, ROUNDING_DIGITS);
                    _favoriteData._wvlValue = dVal.ToString();
                }
                else
                _favoriteData._wvlValue = value;
                AddModifyError = null;
                _canSave = true;
                OnPropertyChanged("WvlValue");

            }
        }

        public string AddModifyError
        {
            get
            {
                return _addModifyError;
            }
            set
            {
                _addModifyError = value;
                OnPropertyChanged("AddModifyError");
            }
        }

        public string MinLabel
        {
            get
            {
                return _favoriteData._minLabel;
            }
            set
            {
                _favoriteData._minLabel = value;
                OnPropertyChanged("MinLabel");
            }
        }

        public string MaxLabel
        {
            get
            {
                return _favoriteData._maxLabel;
            }
            set
            {
                _favoriteData._maxLabel = value;
                OnPropertyChanged("MaxLabel");
            }
        }

        public ICommand SubmitCommand
        {
            get
            {
                if (_SubmitCommand == null)
                {
                    // Built on first access and cached; CanSave is its enable predicate, so the
                    // command is available only while the last accepted WvlValue passed
                    // validation.
                    _SubmitCommand = new RelayCommand(
                            param => this.Submit(),
                            param => this.CanSave

                            );
                }
                return _SubmitCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Values up to 10000 are left alone. Larger ones are floored to the hundred below and
        /// raised to MinValue if that drops under it, so 15432 becomes 15400. The result is stored
        /// through WvlValue so that the setter checks it again. Stored text that is not numeric
        /// leaves everything unchanged.
        /// </summary>
        public void Submit()
        {
            double dVal;
            if (double.TryParse(WvlValue, out dVal) == false)
                return;

            double dTmp = dVal;
            if (dTmp <= 10000)
            {
                return;
            }
            else
            {
                dTmp = Math.Floor(dTmp/100)*100;
                if (dTmp < MinValue)
                    dTmp = MinValue;
                WvlValue = dTmp.ToString();
            }
        }

        private bool IsStringMissing(string value)
        {
            // True for null, empty or whitespace-only text.
            return String.IsNullOrEmpty(value) || value.Trim() == String.Empty;
        }

        /// <summary>
        /// Snaps a scroll position above 10000 to a multiple of 100; positions at or below 10000
        /// change nothing. With small steps, 15450 becomes 15549 and then 15500 on SmallIncrement,
        /// or 15351 and then 15300 on SmallDecrement; all other requests are only floored.
        /// </summary>
        public void HScroll(ScrollRequest scrollRequest, double newValue)
        {
            if(newValue <= 10000)
            {
                return;
            }
            else
            {
                double dValue = newValue;
                switch(scrollRequest)
                {
                    case ScrollRequest.SmallDecrement:
                        dValue = dValue - 99;
                        break;
                    case ScrollRequest.SmallIncrement:
                        dValue = dValue + 99;
                        break;
                }
                dValue = Math.Floor(dValue/100) * 100;
                // The cap is MaxValue floored to its hundred (16789 gives 16700), so the result
                // stays a multiple of 100 and within range; MinValue is applied last and is not
                // rounded.
                if(dValue >= MaxValue)
                {
                    dValue = Math.Floor(MaxValue/100) * 100;
                }
                if(dValue < MinValue)
                    dValue = MinValue;
                // Goes through the WvlValue setter, which validates, may round, and raises the
                // change notification.
                WvlValue = dValue.ToString();
            }
        }

        #endregion

        #region Helper Methods

        private bool CanSave
        {
            get
            {
                return _canSave;
            }
        }

        #endregion

        #region Constants
        /// <summary>
        /// MAX_WHOLE_DIGITS is the number of decimal places allowed before WvlValue rounds to
        /// ROUNDING_DIGITS places; DECIMAL and WAVELENGTH are the substrings the setter looks for
        /// in the input and in Title.
        /// </summary>
        private const int MAX_WHOLE_DIGITS = 3;
        private const int ROUNDING_DIGITS = 3;
        private const string DECIMAL = ".";
        private const string WAVELENGTH = "Wavelength";
        #endregion
    }
}
