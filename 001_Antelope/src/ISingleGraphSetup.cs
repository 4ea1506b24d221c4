/*
 * Describes one graph's settings as properties, each paired with a parameterless event that the
 * implementer raises when that value changes. Consumers subscribe to these events, because the
 * interface does not extend INotifyPropertyChanged. Only IsLogViewer has no matching event.
 * CanApplyToAll and AvailableGraphTypes are read-only but still have change events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Wrapper;
using Newtonsoft.Json;
using Windows = System.Windows;
using System.Windows.Controls;


namespace Antelope
{
    public interface ISingleGraphSetup
    {
        bool IsLogViewer { get; }
        bool CanApplyToAll { get; }
        event System.Action CanApplyToAllChangedEvent;

        TimeSpan TimePeriod { get; set; }
        event System.Action TimePeriodChangedEvent;

        IEnumerable<GraphType> AvailableGraphTypes { get; }
        event System.Action AvailableGraphTypesChangedEvent;

        GraphType Type { get; set; }
        event System.Action TypeChangedEvent;

        int HistogramBinCount { get; set; }
        event System.Action HistogramBinCountChangedEvent;

        int HistogramBinInitialSize { get; set; }
        event System.Action HistogramBinInitialSizeChangedEvent;

        int PulseChartPulseCount { get; set; }
        event System.Action PulseChartPulseCountChangedEvent;

        bool NeedleShowPersistence {get;set;}
        event System.Action NeedleShowPersistenceChangedEvent;

        bool StabilityAutoscale { get; set; }
        event System.Action StabilityAutoscaleChangedEvent;

        int StabilitySampleCount { get; set; }
        event System.Action StabilitySampleCountChangedEvent;
    }
}
