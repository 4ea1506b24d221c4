/*
 * Describes the settings a graph channel exposes: its graph type, the graph types it can choose
 * from, a value range with a validated setter, selectable display units and value formatting,
 * pass/fail limits, and options for the histogram, pulse chart, needle and stability views. Most
 * settable values come with an Action event. Members marked JsonIgnore are left out of JSON
 * serialization, so the graph type is stored only through TypeNameId.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Wrapper
{
    public interface IGraphChannelSetup
    {
        [JsonIgnore] GraphType Type { get; set; }
        event System.Action TypeChangedEvent;

        // need a separate parameter because type serialization does not easily support plugin-defined graph types
        string TypeNameId { get; set; }

        [JsonIgnore] IEnumerable<GraphType> AvailableGraphTypes { get; }
        event System.Action AvailableGraphTypesChangedEvent;

        /// <summary>
        /// Each operator applies the same scalar to both ends, so Range(1, 4) * 2 gives (2, 8).
        /// Nothing reorders the ends: Range(1, 4) * -1 gives (-1, -4), where Min is greater than
        /// Max.
        /// </summary>
        public struct Range
        {
            /// <summary>
            /// As a struct, default(Range) has both ends at 0.
            /// </summary>
            public Range(double min, double max) { this.min = min; this.max = max; }
            private double min, max;
            public double Min { get { return min; } set { min = value; } }
            public double Max { get { return max; } set { max = value; } }

            public static Range operator+(Range op1, double op2) { return new Range(op1.min + op2, op1.max + op2); }
            public static Range operator-(Range op1, double op2) { return new Range(op1.min - op2, op1.max - op2); }
            public static Range operator*(Range op1, double op2) { return new Range(op1.min * op2, op1.max * op2); }
            /// <summary>
            /// Follows double rules, so dividing Range(1, 0) by 0 gives (+Infinity, NaN).
            /// </summary>
            public static Range operator/(Range op1, double op2) { return new Range(op1.min / op2, op1.max / op2); }
        }
        Range CurrentRange { get; set; }
        // if value is valid, sets it and returns true; otherwise sets nothing and returns false
        bool TrySetCurrentRange(Range value);

        // in output-unit scaling as opposed to raw channel scaling
        [JsonIgnore] Range DisplayUnitRange { get; }

        public struct DisplayUnit
        {
            /// <summary>
            /// DisplayUnit pairs a scale factor with a unit symbol, and both are public mutable
            /// fields.
            /// </summary>
            public DisplayUnit(double displayScaling, string symbol) { DisplayScaling = displayScaling; Symbol = symbol; }
            public double DisplayScaling;
            public string Symbol;
        }
        [JsonIgnore] IList<DisplayUnit> Units { get; }
        /// <summary>
        /// Selects one entry of Units.
        /// </summary>
        [JsonIgnore] int CurrentUnitIndex { get; set; }   // applies a raw -> output-unit rescaling

        string FormatValueForDisplay(double value);
        string FormatDisplayValue(double displayValue);

        event System.Action LimitsChangedEvent;
        bool PassFailMode { get; set; }
        Range PassFailRange { get; set; }
        event System.Action PassFailChangedEvent;


        /// <summary>
        /// Each view option below has its own change event.
        /// </summary>
        int HistogramBinCount { get; set; }
        event System.Action HistogramBinCountChangedEvent;
        int HistogramBinInitialSize { get; set; }
        event System.Action HistogramBinInitialSizeChangedEvent;

        int PulseChartPulseCount { get; set; }
        event System.Action PulseChartPulseCountChangedEvent;

        bool NeedleShowPersistence { get; set; }
        event System.Action NeedleShowPersistenceChangedEvent;

        bool StabilityAutoscale { get; set; }
        event System.Action StabilityAutoscaleChangedEvent;
        int StabilitySampleCount { get; set; }
        event System.Action StabilitySampleCountChangedEvent;
    }
}
