/*
 * Edits a channel's body and disk temperature limits as text, validates each as it changes, and
 * writes both to the wrapped settings object on Save. A setter that gets a new value marks the
 * model dirty and validates only its own field. The error setters and IsDirty raise CanSave, so
 * the save command re-evaluates. CanSave needs both errors null and the dirty flag set, and Save
 * clears the flag after writing.
 */
using System.Windows.Input;
using Wrapper;

namespace Antelope
{
    class TemperatureSettingsViewModel : ViewModelBase
    {
        string channelCaption;

        WTemperatureSettings settings;

        string maxBodyTemperature;
        string maxDiskTemperature;

        bool isDirty;
        string maxBodyTemperatureError;
        string maxDiskTemperatureError;

        public TemperatureSettingsViewModel(WTemperatureSettings settings, string channelCaption)
        {
            this.channelCaption = channelCaption;
            this.settings = settings;

            // The limits start as plain integer text. Validation does not run here, so the
            // starting values count as valid until the user changes them.
            maxBodyTemperature = settings.MaxBodyTemperature.ToString();
            maxDiskTemperature = settings.MaxDiskTemperature.ToString();

            SaveCommand = new RelayCommand(param => Save(), param => CanSave);
        }

        public string WindowTitle
        {
            get { return "Temperature Settings - " + channelCaption; }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            private set
            {
                if (value != isDirty)
                {
                    isDirty = value;
                    OnPropertyChanged("IsDirty");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public string MaxBodyTemperature
        {
            get { return maxBodyTemperature; }
            set
            {
                if (value != maxBodyTemperature)
                {
                    maxBodyTemperature = value;
                    OnPropertyChanged("MaxBodyTemperature");
                    IsDirty = true;
                    // The dirty flag is set before validating, so an edit that fails still counts
                    // as a change, but its error keeps CanSave false.
                    validateMaxBodyTemperature();
                }
            }
        }

        public string MaxBodyTemperatureError
        {
            get { return maxBodyTemperatureError; }
            set
            {
                if (value != maxBodyTemperatureError)
                {
                    maxBodyTemperatureError = value;
                    OnPropertyChanged("MaxBodyTemperatureError");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public string MaxDiskTemperature
        {
            get { return maxDiskTemperature; }
            set
            {
                if (value != maxDiskTemperature)
                {
                    maxDiskTemperature = value;
                    OnPropertyChanged("MaxDiskTemperature");
                    IsDirty = true;
                    validateMaxDiskTemperature();
                }
            }
        }

        public string MaxDiskTemperatureError
        {
            get { return maxDiskTemperatureError; }
            set
            {
                if (value != maxDiskTemperatureError)
                {
                    maxDiskTemperatureError = value;
                    OnPropertyChanged("MaxDiskTemperatureError");
                    OnPropertyChanged("CanSave");
                }
            }
        }

        public ICommand SaveCommand { get; }

        public void Save()
        {
            // Repeats the CanSave check so a direct call cannot parse text that failed validation;
            // int.Parse below then only sees validated strings or the constructor's own text.
            if (!CanSave) { return; }

            settings.MaxBodyTemperature = int.Parse(maxBodyTemperature);
            settings.MaxDiskTemperature = int.Parse(maxDiskTemperature);

            IsDirty = false;
        }

        public bool CanSave
        {
            get
            {
                return (MaxBodyTemperatureError == null &&
                        MaxDiskTemperatureError == null &&
                        IsDirty == true);
            }
        }

        // ------------------------

        private void validateMaxBodyTemperature()
        {
            int temp;

            // Only whole numbers pass, so "12.5" fails TryParse. The accepted body range is 1 to
            // 400 inclusive: 400 passes and 401 fails.
            if (!int.TryParse(maxBodyTemperature, out temp))
            {
                MaxBodyTemperatureError = "Must be a whole number";
            }
            else if ((temp < 1) || (temp > 400))
            {
                MaxBodyTemperatureError = "Temperature must be between 1 and 400";
            }
            else
            {
                MaxBodyTemperatureError = null;
            }
        }

        private void validateMaxDiskTemperature()
        {
            int temp;

            // Disk limits use a narrower range, 50 to 195 inclusive; 45 parses but gets the range
            // error.
            if (!int.TryParse(maxDiskTemperature, out temp))
            {
                MaxDiskTemperatureError = "Must be a whole number";
            }
            else if ((temp < 50) || (temp > 195))
            {
                MaxDiskTemperatureError = "Temperature must be between 50 and 195";
            }
            else
            {
                MaxDiskTemperatureError = null;
            }
        }
    }
}
