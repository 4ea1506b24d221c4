/*
 * Edits a channel's flow-rate settings through string and enum fields, validates them as they
 * change, and writes them to the wrapped settings object only on Save. Each setter that gets a new
 * value marks the model dirty and reruns its validator, which sets or clears an error string for
 * its field. CanSave needs all three errors null and the dirty flag set. The error setters and
 * IsDirty both raise CanSave so bound controls re-evaluate it. Save parses the strings into the
 * settings object and clears the dirty flag.
 */
using System;
using System.Windows.Input;
using Wrapper;

namespace Antelope
{
    class FlowRateSettingsViewModel : ViewModelBase
    {
        string channelCaption;

        WFlowRateSettings settings;

        FlowRateType type;
        FlowRateOutOfRangeControl outOfRangeControl;

        string limitsMin;
        string limitsMax;
        string calibration;

        bool isDirty;
        string minFlowRateError;
        string maxFlowRateError;
        string calibrationError;

        public FlowRateSettingsViewModel(WFlowRateSettings settings, string channelCaption)
        {
            this.channelCaption = channelCaption;
            this.settings = settings;

            type = settings.Type;
            outOfRangeControl = settings.OutOfRangeControl;

            FlowRateLimits limits = settings.Limits;
            // Limits are shown with three decimals and calibration with one, so a minimum of 0.5
            // appears as "0.500" and a calibration of 12 as "12.0". Both ToString and double.Parse
            // in Save use the current culture, so these texts parse back.
            limitsMin = limits.min.ToString("f3");
            limitsMax = limits.max.ToString("f3");

            calibration = settings.Calibration.ToString("f1");

            // The command's can-execute reads CanSave, so saving stays disabled until something is
            // edited and no error is set.
            SaveCommand = new RelayCommand(param => Save(), param => CanSave);
        }

        public string WindowTitle
        {
            get { return "Flow Rate Settings - " + channelCaption; }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            private set
            {
                // Assigning the value it already holds raises no notification.
                if (value != isDirty)
                {
                    isDirty = value;
                    OnPropertyChanged("IsDirty");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public FlowRateType Type
        {
            get { return type; }
            set
            {
                if (value != type)
                {
                    type = value;
                    OnPropertyChanged("Type");
                    IsDirty = true;
                }
            }
        }

        public FlowRateOutOfRangeControl OutOfRangeControl
        {
            get { return outOfRangeControl; }
            set
            {
                if (value != outOfRangeControl)
                {
                    outOfRangeControl = value;
                    OnPropertyChanged("OutOfRangeControl");
                    IsDirty = true;
                }
            }
        }

        public string MinFlowRate
        {
            get { return limitsMin; }
            set
            {
                if (value != limitsMin)
                {
                    limitsMin = value;
                    OnPropertyChanged("MinFlowRate");
                    IsDirty = true;
                    // Both limits are rechecked together because each one's error depends on the
                    // other; correcting the minimum can clear an error shown on the maximum.
                    validateLimits();
                }
            }
        }

        public string MinFlowRateError
        {
            get { return minFlowRateError; }
            set
            {
                if (value != minFlowRateError)
                {
                    minFlowRateError = value;
                    OnPropertyChanged("MinFlowRateError");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public string MaxFlowRate
        {
            get { return limitsMax; }
            set
            {
                if (value != limitsMax)
                {
                    limitsMax = value;
                    OnPropertyChanged("MaxFlowRate");
                    IsDirty = true;
                    validateLimits();
                }
            }
        }

        public string MaxFlowRateError
        {
            get { return maxFlowRateError; }
            set
            {
                if (value != maxFlowRateError)
                {
                    maxFlowRateError = value;
                    OnPropertyChanged("MaxFlowRateError");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public string Calibration
        {
            get { return calibration; }
            set
            {
                if (value != calibration)
                {
                    calibration = value;
                    OnPropertyChanged("Calibration");
                    IsDirty = true;
                    validateCalibration();
                }
            }
        }

        public string CalibrationError
        {
            get { return calibrationError; }
            set
            {
                if (value != calibrationError)
                {
                    calibrationError = value;
                    OnPropertyChanged("CalibrationError");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public ICommand SaveCommand { get; }

        public void Save()
        {
            // Repeats the CanSave check so a direct call cannot write invalid text. The parses
            // below only see strings that passed validation or the strings formatted in the
            // constructor.
            if (!CanSave) { return; }

            settings.Type = type;
            settings.OutOfRangeControl = outOfRangeControl;
            settings.Limits = new FlowRateLimits() { min = double.Parse(limitsMin), max = double.Parse(limitsMax) } ;
            settings.Calibration = double.Parse(calibration);

            // Clearing the dirty flag also raises CanSave, so the command turns off until the next
            // edit.
            IsDirty = false;
        }

        public bool CanSave
        {
            get
            {
                return (MinFlowRateError == null &&
                        MaxFlowRateError == null &&
                        CalibrationError == null &&
                        IsDirty == true);
            }
        }

        // ------------------------

        private void validateLimits()
        {
            double min;
            double max;

            // Both fields are parsed first so each check can look at the other. The ordering check
            // is skipped when the other side is not a number, which leaves only that side's "Must
            // be a number" error. For example, min "5" and max "2" are both inside 0.001–1000 but
            // fail the ordering, so both fields show an error; equal values fail too, because min
            // must be strictly less than max.
            bool isNumericMin = double.TryParse(limitsMin, out min);
            bool isNumericMax = double.TryParse(limitsMax, out max);

            if (!isNumericMin)
            {
                MinFlowRateError = "Must be a number";
            }
            else if ((min < 0.001) || (min > 1000))
            {
                MinFlowRateError = "Flow rate must be between 0.001 and 1000";
            }
            else if (isNumericMax && (min >= max))
            {
                MinFlowRateError = "Minimum flow rate must be less than maximum flow rate";
            }
            else
            {
                MinFlowRateError = null;
            }

            if (!isNumericMax)
            {
                MaxFlowRateError = "Must be a number";
            }
            else if ((max < 0.001) || (max > 1000))
            {
                MaxFlowRateError = "Flow rate must be between 0.001 and 1000";
            }
            else if (isNumericMin && (max <= min))
            {
                MaxFlowRateError = "Maximum flow rate must be greater than minimum flow rate";
            }
            else
            {
                MaxFlowRateError = null;
            }
        }

        private void validateCalibration()
        {
            double cal;

            // Accepts any number from 0.1 to 65535 inclusive; "0.05" fails the range check and
            // "abc" fails the parse.
            if (!double.TryParse(calibration, out cal))
            {
                CalibrationError = "Must be a number";
            }
            else if ((cal < 0.1) || (cal > 65535))
            {
                CalibrationError = "Calibration must be between 0.1 and 65535";
            }
            else
            {
                CalibrationError = null;
            }
        }
    }
}
