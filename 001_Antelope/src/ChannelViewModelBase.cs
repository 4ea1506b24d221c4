/*
 * Mirrors one channel's numeric format and latest numeric result as bindable properties, and keeps
 * them current from the channel's calculation-changed and data-cleared events and the owning
 * window's numeric-data event. The constructor subscribes these handlers and Dispose removes the
 * same ones. Dispose has to run before the instance is dropped, or the channel and window keep
 * calling into it. Each handler re-reads the channel and writes through the private setters, which
 * raise the change notifications.
 */
using System.Windows;
using Wrapper;
using Settings;

namespace Antelope
{
    public class ChannelViewModelBase : ViewModelBase
    {
        #region Constructors

        public ChannelViewModelBase(WChannel channel,
                                    ChannelWindowViewModel windowViewModel)
        {
            Channel = channel;
            _windowViewModel = windowViewModel;
            
            NumericFormat = Channel.NumericFormat;
            // Starts from the empty result, not the channel's current one, so the displayed value
            // only changes once a numeric-data or data-cleared event arrives.
            ChannelNumeric = WNumericData.Empty;

            Channel.CalculationChangedEvent += onCalculationChanged;
            Channel.DataClearedEvent += onDataCleared;

            // The window view model is optional. Without one, numeric updates reach this instance
            // only through the channel's data-cleared event.
            if (_windowViewModel != null)
            {
                _windowViewModel.NumericDataEvent += onNumericDataEvent;
            }
        }

        public override void Dispose()
        {
            Channel.CalculationChangedEvent -= onCalculationChanged;
            Channel.DataClearedEvent -= onDataCleared;

            if (_windowViewModel != null)
            {
                _windowViewModel.NumericDataEvent -= onNumericDataEvent;
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        public WChannel Channel { get; private set; }

        public string NumericFormat
        {
            get
            {
                return _numericFormat;
            }
            private set
            {
                _numericFormat = value;
                OnPropertyChanged("NumericFormat");
            }
        }

        public WNumericData ChannelNumeric
        {
            get
            {
                return _numericResult;
            }
            private set
            {
                _numericResult = value;
                // Over- and under-range flags replace the displayed text and turn the box red. Any
                // other flag keeps the channel's own text and sets the colour back to black, so a
                // value that returns to range loses the red.
                if (NumericFlags.SettingsExceedHigh == _numericResult.flag)
                {
                    _numericResult.numericStr = "Over";

                    ChannelBoxNumericColor = "Red";
                }
                else if (NumericFlags.SettingsExceedLow == _numericResult.flag)
                {
                    _numericResult.numericStr = "Under";

                    ChannelBoxNumericColor = "Red";
                }
                else
                {
                    ChannelBoxNumericColor = "Black";
                }

                OnPropertyChanged("ChannelNumeric");
            }
        }

        private WNumericData _numericResult;


        public string ChannelBoxNumericColor
        {
            get
            {
                return _channelBoxNumericColor;
            }
            private set
            {
                _channelBoxNumericColor = value;
                OnPropertyChanged("ChannelBoxNumericColor");
            }
        }

        public ILoggingViewModel Logging
        {
            get { return _windowViewModel.Logging; }
        }

        #endregion

        // Member variables

        #region Member Variables

        private ChannelWindowViewModel _windowViewModel;
        private string _numericFormat;
        private string _channelBoxNumericColor;

        #endregion

        // Event handlers

        #region Event Handlers

        protected virtual void onCalculationChanged()
        {
            if (Channel != null)
            {
                // Only the format is refreshed here; the numeric value keeps its last text until
                // the next numeric or cleared event.
                NumericFormat = Channel.NumericFormat;
            }
        }

        protected virtual void onNumericDataEvent()
        {
            if (Channel != null)
            {
                ChannelNumeric = Channel.NumericResult;
            }
        }

        /// <summary>
        /// Clearing data re-reads the same result property as a numeric update, so the view shows
        /// whatever the channel reports after its clear.
        /// </summary>
        protected virtual void onDataCleared()
        {
            if (Channel != null)
            {
                ChannelNumeric = Channel.NumericResult;
            }
        }

        #endregion

    }
}
