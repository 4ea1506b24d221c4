/*
 * Base view model for a channel window page: it answers the page interface with neutral defaults
 * (no logging, no upload command, no channels, no title, empty alert) that subclasses override. It
 * owns one advanced-functions object for its whole life. Subclasses refill that object through
 * UpdateAdvancedFunctions, which replaces all thirteen values together and then signals a full
 * property refresh. The two events are raised only through their protected On methods, so
 * subclasses decide when numeric data or title changes are announced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Antelope
{
    public class ChannelWindowViewModel : ViewModelBase, IPageViewModel
    {
        public event Action NumericDataEvent;
        /// <summary>
        /// Raises the event only when someone has subscribed, since invoking a null delegate would
        /// throw.
        /// </summary>
        protected virtual void OnNumericDataEvent()
        {
            if (NumericDataEvent != null)
                NumericDataEvent();
        }

        public event Action WindowTitleChangedEvent;

        /// <summary>
        /// Same null guard as OnNumericDataEvent.
        /// </summary>
        protected virtual void OnWindowTitleChangedEvent()
        {
            if (WindowTitleChangedEvent != null)
                WindowTitleChangedEvent();
        }

        #region IPageViewModel
        public string Name { get { return "ChannelWindowViewModel"; } }

        /// <summary>
        /// Returns a new NullLoggingViewModel on every read; a subclass overrides this to supply
        /// real logging.
        /// </summary>
        public virtual ILoggingViewModel Logging { get { return new NullLoggingViewModel(); } }

        public IAdvancedChannelFunctions AdvancedFunctions { get { return _advancedFunctions; } }

        /// <summary>
        /// Bindable holder for the advanced channel actions and option lists; only Update writes
        /// its properties, because their setters are private.
        /// </summary>
        class AdvancedChannelFunctionsImpl : ViewModelBase, IAdvancedChannelFunctions
        {
            public void Update(ICommand zeroingCommand,
                ICommand calibrationCommand,
                ICommand flowRateSettingsCommand,
                ICommand temperatureSettingsCommand,
                ICommand triggerCommand,
                ICommand responseCommand,
                ICommand turboCommand,
                ICommand turboFastCommand,
                IList<AdvanedFunctionMultiOption> lineFrequencyOptions,
                IList<AdvanedFunctionMultiOption> ttlOutputOptions,
                IList<AdvanedFunctionMultiOption> analogOutputOptions,
                IList<AdvanedFunctionMultiOption> analogOutputTypeOptions,
                String channelInfo)
            {
                ZeroingCommand = zeroingCommand;
                CalibrationCommand = calibrationCommand;
                FlowRateSettingsCommand = flowRateSettingsCommand;
                TemperatureSettingsCommand = temperatureSettingsCommand;
                TriggerCommand = triggerCommand;
                ResponseCommand = responseCommand;
                TurboCommand = turboCommand;
                TurboFastCommand = turboFastCommand;
                LineFrequencyOptions = lineFrequencyOptions;
                TtlOutputOptions = ttlOutputOptions;
                AnalogOutputOptions = analogOutputOptions;
                AnalogOutputTypeOptions = analogOutputTypeOptions;
                ChannelInfo = channelInfo;

                // Passes an empty property name, which WPF treats as all properties changed, so
                // one notification covers all thirteen values and Any.
                OnPropertyChanged("");
            }

            /// <summary>
            /// True when at least one of the thirteen values is non-null, and an empty option list
            /// still counts. Example: only channelInfo given and everything else null gives true;
            /// all null gives false.
            /// </summary>
            public bool Any
            {
                get
                {
                    return new object[] { ZeroingCommand, CalibrationCommand, FlowRateSettingsCommand, TemperatureSettingsCommand, TriggerCommand, ResponseCommand, TurboCommand, TurboFastCommand, LineFrequencyOptions, TtlOutputOptions, AnalogOutputOptions, AnalogOutputTypeOptions, ChannelInfo }
                        .Any(i => i != null);
                }
            }
            public ICommand ZeroingCommand { get; private set; }
            public ICommand CalibrationCommand { get; private set; }
            public ICommand FlowRateSettingsCommand { get; private set; }
            public ICommand TemperatureSettingsCommand { get; private set; }
            public ICommand TriggerCommand { get; private set; }
            public ICommand ResponseCommand { get; private set; }
            public ICommand TurboCommand { get; private set; }
            public ICommand TurboFastCommand { get; private set; }
            public IList<AdvanedFunctionMultiOption> LineFrequencyOptions { get; private set; }
            public IList<AdvanedFunctionMultiOption> TtlOutputOptions { get; private set; }
            public IList<AdvanedFunctionMultiOption> AnalogOutputOptions { get; private set; }
            public IList<AdvanedFunctionMultiOption> AnalogOutputTypeOptions { get; private set; }
            public String ChannelInfo { get; private set; }
        }

        /// <summary>
        /// The defaults here mean no upload command, no adding heads, no channels and no title
        /// until a subclass overrides them.
        /// </summary>
        public virtual ICommand UploadInstrumentFilesCommand { get { return null; } }

        public virtual bool CanAddHeads { get { return false; } }

        public virtual bool SomeChannelExists { get { return false; } }

        public virtual string WindowTitle { get { return null; } }

        #endregion

        /// <summary>
        /// Created once with the view model, so AdvancedFunctions is never null and bindings keep
        /// the same object across updates.
        /// </summary>
        AdvancedChannelFunctionsImpl _advancedFunctions = new AdvancedChannelFunctionsImpl();
        /// <summary>
        /// Subclasses call this to replace every advanced function at once; pass null for any
        /// command or list that should be absent, which also lowers Any when everything is null.
        /// </summary>
        protected void UpdateAdvancedFunctions(ICommand zeroingCommand,
            ICommand calibrationCommand,
            ICommand flowRateSettingsCommand,
            ICommand temperatureSettingsCommand,
            ICommand triggerCommand,
            ICommand responseCommand,
            ICommand turboCommand,
            ICommand turboFastCommand,
            IList<AdvanedFunctionMultiOption> lineFrequencyOptions,
            IList<AdvanedFunctionMultiOption> ttlOutputOptions,
            IList<AdvanedFunctionMultiOption> analogOutputOptions,
            IList<AdvanedFunctionMultiOption> analogOutputTypeOptions,
            String channelInfo)
        {
            _advancedFunctions.Update(zeroingCommand,
                calibrationCommand,
                flowRateSettingsCommand,
                temperatureSettingsCommand,
                triggerCommand,
                responseCommand,
                turboCommand,
                turboFastCommand,
                lineFrequencyOptions,
                ttlOutputOptions,
                analogOutputOptions,
                analogOutputTypeOptions,
                channelInfo);
        }

        /// <summary>
        /// Empty by default, meaning no alert.
        /// </summary>
        public virtual string AlertText
        {
            get 
            {
                return "";
            }
        }
    }
}
