/*
 * Declares a running total struct and the contract a view model exposes for a channel's advanced
 * functions. Scaling pairs a double sum with an int count. The interface extends
 * INotifyPropertyChanged so bound views can refresh. It exposes one command per advanced action,
 * plus option lists for line frequency, TTL output and analog output.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.ComponentModel;
using System.Windows.Input;
using Wrapper;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Windows.Resources;

namespace Antelope
{
    public struct Scaling
    {
        public double sum;
        public int count;
    }

    public interface IAdvancedChannelFunctions : INotifyPropertyChanged
    {
        /// <summary>
        /// Any is read-only here, so an implementer reports its changes through PropertyChanged for
        /// bound views to update.
        /// </summary>
        bool Any { get; }
        ICommand ZeroingCommand { get; }
        ICommand CalibrationCommand { get; }
        ICommand FlowRateSettingsCommand { get; }
        ICommand TemperatureSettingsCommand { get; }
        ICommand TriggerCommand { get; }
        ICommand ResponseCommand { get; }
        ICommand TurboCommand { get; }
        ICommand TurboFastCommand { get; }
        IList<AdvanedFunctionMultiOption> LineFrequencyOptions { get; }
        IList<AdvanedFunctionMultiOption> TtlOutputOptions { get; }
        IList<AdvanedFunctionMultiOption> AnalogOutputOptions { get; }
        IList<AdvanedFunctionMultiOption> AnalogOutputTypeOptions { get; }
        string ChannelInfo { get; }
    }
}
