/*
 * Holds one channel row for the turbo logging window: its caption, whether it is selected, and the
 * expected frequency and pulse count with their upper limits. Selection changes are reported to
 * the owning TurboFastWindowViewModel, which reads these values to configure and save each head.
 * The two value setters reject out-of-range input by throwing.
 */
using System;
using System.Windows.Input;

namespace Antelope
{
    public class TurboFastDataItem : ViewModelBase
    {
        private TurboFastWindowViewModel _owner;
        private bool _isChecked;
        private Int32? _expectedFreq;
        private Int32? _expectedNumberOfPulses;

        /// <summary>
        /// Builds an editable row for a head that supports turbo; a null frequency or pulse count
        /// leaves the field empty and makes IsValid false until a value is entered.
        /// </summary>
        public TurboFastDataItem(
            TurboFastWindowViewModel owner,
            string caption,
            bool isChecked,
            Int32? expectedFreq,
            int maxFrequency,
            Int32? expectedNumberOfPulses,
            int maxPulseNum,
            ICommand applyToAllCommand,
            int index)
        {
            _owner = owner;
            IsEnabled = true;
            ChannelCaption = caption;
            // Goes through the IsChecked setter, so the owner's OnSensorSelectionChanged already
            // runs here, while the owner is still filling its row list.
            IsChecked = isChecked;
            _expectedFreq = expectedFreq;
            MaxFrequency = maxFrequency;
            _expectedNumberOfPulses = expectedNumberOfPulses;
            MaxPulseNum = maxPulseNum;
            ApplyToAllCommand = applyToAllCommand;
            DataItemIndex = index;
        }

        /// <summary>
        /// Builds a disabled placeholder row for a head without turbo; with both maxima at zero no
        /// value can pass the setters, and IsValid stays false.
        /// </summary>
        public TurboFastDataItem(TurboFastWindowViewModel owner, string caption)
        {
            _owner = owner;
            IsEnabled = false;
            ChannelCaption = caption;
            IsChecked = false;
            _expectedFreq = null;
            MaxFrequency = 0;
            _expectedNumberOfPulses = null;
            MaxPulseNum = 0;
            ApplyToAllCommand = null;
            DataItemIndex = 0;
        }

        public bool IsEnabled { get; private set; }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                _owner.OnSensorSelectionChanged();
            }
        }
        public string ChannelCaption { get; private set; }
        public Int32? ExpectedFreq
        {
            get
            {
                return _expectedFreq;
            }
            set
            {
                // A null value fails this lifted comparison, so clearing the field throws just
                // like an out-of-range number; with MaxFrequency 1000, for example, 1000 is stored
                // and 1001 throws.
                if (value > 0 && value <= MaxFrequency)
                {
                    _expectedFreq = value;
                    OnPropertyChanged("ExpectedFreq");
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public string ExpectedFreqError
        {
            get
            {
                return "Frequency must be between 1 and " + MaxFrequency.ToString();
            }
        }
        public string NumOfPulsesError
        {
            get
            {
                return "Pulse number must be between 1 and " + MaxPulseNum.ToString();
            }
        }
        public int MaxFrequency { get; private set; }
        public Int32? ExpectedNumberOfPulses
        {
            get
            {
                return _expectedNumberOfPulses;
            }
            set
            {
                // Same range rule as ExpectedFreq, checked against MaxPulseNum, but the rejection
                // is a plain Exception.
                if (value > 0 && value <= MaxPulseNum)
                {
                    _expectedNumberOfPulses = value;
                    OnPropertyChanged("ExpectedNumberOfPulses");
                }
                else
                {
                    throw new Exception();
                }
            }
        }
        public int MaxPulseNum { get; private set; }
        public ICommand ApplyToAllCommand { get; private set; }
        public int DataItemIndex { get; private set; }
        public string ExpectedLaserFrequencyText
        {
            get
            {
                return "Expected Laser Frequency";
            }
        }

        public string ExpectedNumberOfPulsesText
        {
            get
            {
                return "Expected Number of Pulses";
            }
        }

        /// <summary>
        /// Null values compare false, so a row is valid only when both fields hold numbers from 1
        /// to their maximum; StartStop and CanStartStop rely on this.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (ExpectedFreq > 0 && ExpectedFreq <= MaxFrequency) && (ExpectedNumberOfPulses > 0 && ExpectedNumberOfPulses <= MaxPulseNum);
            }
        }
    }
}
