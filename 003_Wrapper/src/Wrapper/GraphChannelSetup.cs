/*
 * Holds the display settings of one graph channel: its graph type, the value range shown, the unit
 * it is shown in, pass/fail limits and per-type options such as histogram bins. Every setter
 * stores its value and then raises a change event, so listeners see the new state; range-checked
 * setters throw before storing anything. Changing the range through CurrentRange or SetLimits
 * re-picks the unit with preferredUnitIndex. Values are formatted by scaling them with the current
 * unit and passing the result to the supplied formatter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wrapper
{
    class GraphChannelSetup: IGraphChannelSetup
    {

        /// <summary>
        /// Both sequences are copied into new lists, so later changes to the caller's collections
        /// are not seen. Ranges and units are stored before preferredUnitIndex runs because it
        /// reads them. No events fire during construction.
        /// </summary>
        public GraphChannelSetup(GraphType type, IEnumerable<GraphType> availableGraphTypes, IGraphChannelSetup.Range currentRange, IGraphChannelSetup.Range displayUnitRange, IEnumerable<IGraphChannelSetup.DisplayUnit> units,  Func<double, string> formatter)
        {
            m_type = type; // graph type
            m_availableGraphTypes = new List<GraphType>(availableGraphTypes);
            m_currentRange = currentRange; // for graphic limit, it's MIN to MAX value. 
            m_displayUnitRange = displayUnitRange;  // it is also MIN to MAX value. 
            m_units = new List<IGraphChannelSetup.DisplayUnit>(units);
            m_currentUnitIndex = preferredUnitIndex();
            m_displayFormatter = formatter; // showing on display.
            // defaults for type-specific properties
            m_histogramBinCount = 100;
            // Each default lies inside the range its setter accepts; the fields are written
            // directly, so no events fire.
            m_histogramBinInitialSize = 100;
            m_pulseChartPulseCount = 100;
            m_needleShowPersistence = false;
            m_stabilityAutoscale = false;
            m_stabilitySampleCount = 1000;
            m_passFailMode = false;
            // NaN marks pass/fail limits as not yet set.
            m_passFailRange.Min = Double.NaN;
            m_passFailRange.Max = Double.NaN;
        }

        /// <summary>
        /// Replaces range, display range, units and formatter together and raises
        /// LimitsChangedEvent once; unlike the CurrentRange setter it does not compare Max with
        /// Min. The unit index is recomputed only after all four are stored.
        /// </summary>
        public void SetLimits(IGraphChannelSetup.Range currentRange, IGraphChannelSetup.Range displayUnitRange, IEnumerable<IGraphChannelSetup.DisplayUnit> units, Func<double, string> formatter)
        { 
            m_currentRange = currentRange; // for graphic limit, it's MIN to MAX value. 
            m_displayUnitRange = displayUnitRange; // it is also MIN to MAX value. 
            m_units = new List<IGraphChannelSetup.DisplayUnit>(units); // unit.
            m_displayFormatter = formatter; // showing on display.
            m_currentUnitIndex = preferredUnitIndex();
            raise_LimitsChangedEvent();
        }

        // IGraphChannelSetup

        public virtual GraphType Type {
            get {
                return m_type;
            }
            set {
                // Contains compares against the list entries; the event fires even when the value
                // equals the current type.
                if (!m_availableGraphTypes.Contains(value)) {
                    throw new ArgumentOutOfRangeException("Graph type not in AvailableGraphTypes");
                }
                m_type = value;
                raise_TypeChangedEvent();
            }
        }
        public virtual event System.Action TypeChangedEvent = delegate { };
        protected virtual void raise_TypeChangedEvent()
        {
            // Copying the event to a local makes the null test and the call use the same delegate;
            // each raise_ method below does the same.
            var ev = TypeChangedEvent; if(ev != null) ev(); }

        public virtual string TypeNameId {
            get {
                return this.m_type.NameId;
            }
            set {
                // An unknown id gives ArgumentException here; a known id then goes through the
                // Type setter, which still throws ArgumentOutOfRangeException when that type is
                // not available.
                if(!GraphType.IsValidNameId(value)) {
                    throw new ArgumentException("Invalid NameId");
                }
                GraphType newType = GraphType.FromNameId(value);
                this.Type = newType;
            }
        }

        public virtual IEnumerable<GraphType> AvailableGraphTypes {
            get {
                return this.m_availableGraphTypes; 
            }
            set {
                // The current Type is left as it is; only later Type assignments are checked
                // against the new list.
                m_availableGraphTypes = new List<GraphType>(value);
                raise_AvailableGraphTypesChangedEvent();
            }
        }
        public virtual event System.Action AvailableGraphTypesChangedEvent = delegate { };
        protected virtual void raise_AvailableGraphTypesChangedEvent()
        {
            var ev = AvailableGraphTypesChangedEvent; if(ev != null) ev(); }

        public virtual IGraphChannelSetup.Range CurrentRange {
            get {
                return this.m_currentRange;
            }
            set {
                // The negated test also rejects NaN, since Max > Min is false when either bound is
                // NaN, and rejects equal bounds such as Min 5, Max 5.
                if (!(value.Max > value.Min)) {
                    throw new ArgumentException("Max must be greater than Min");
                }
                m_currentRange = value;
                // A new range can need a different unit, so the index is re-picked before
                // listeners are told.
                m_currentUnitIndex = preferredUnitIndex();
                raise_LimitsChangedEvent();
            }
        }

        public virtual bool TrySetCurrentRange(IGraphChannelSetup.Range value)
        {
            // Same test as the setter, done first so a bad range returns false with nothing
            // changed and no event.
            if(!(value.Max > value.Min)) {
                return false;
            }
            this.CurrentRange = value;
            return true;
        }

        public virtual IGraphChannelSetup.Range DisplayUnitRange {
            get {
                return this.m_displayUnitRange;
            }
        }

        public virtual IList<IGraphChannelSetup.DisplayUnit> Units {
            get {
                // AsReadOnly wraps the current list; SetLimits swaps in a new list, so a wrapper
                // taken earlier keeps showing the old units.
                return this.m_units .AsReadOnly();
            }
        }

        public virtual int CurrentUnitIndex {
            get {
                return this.m_currentUnitIndex;
            }
            set {
                // Stored as given, without a bounds check or a re-pick.
                this.m_currentUnitIndex = value;
                raise_LimitsChangedEvent();
            }
        }

        public virtual string FormatValueForDisplay(double value)
        {
            // With DisplayScaling 1000, a value of 0.0015 reaches the formatter as 1.5. With an
            // empty unit list the index stays 0 and this lookup throws.
            return this.m_displayFormatter(this.Units[this.CurrentUnitIndex].DisplayScaling*value); 
        }

        public virtual string FormatDisplayValue(double displayValue)
        {
            // The value is taken as already in display units, so no scaling is applied.
            return this.m_displayFormatter(displayValue); 
        }

        public virtual event System.Action LimitsChangedEvent = delegate { };
        protected virtual void raise_LimitsChangedEvent()
        {
            var ev = LimitsChangedEvent; if(ev != null) ev(); }

        public virtual bool PassFailMode { 
            get {
                return this.m_passFailMode;
            }
            set {
                this.m_passFailMode = value;
                raise_PassFailChangedEvent();
            }
        }

        public virtual IGraphChannelSetup.Range PassFailRange { 
            get {
                return this.m_passFailRange;
            }
            set {
                // Neither pass/fail setter checks its value, so the NaN bounds set by the
                // constructor can be stored again; both raise PassFailChangedEvent.
                this.m_passFailRange = value;
                raise_PassFailChangedEvent();
            }
        }

        public virtual event System.Action PassFailChangedEvent = delegate { };
        protected virtual void raise_PassFailChangedEvent()
        {
            var ev = PassFailChangedEvent; if(ev != null) ev(); }

        public void SetTypeSpecificProperties(IGraphChannelSetup source)
        {
            // Each value goes through its property setter, so each is range-checked and raises its
            // own event. If one is out of range, the copy stops there, with the earlier properties
            // already changed. Type, ranges, units and pass/fail settings are not copied.
            this.HistogramBinCount = source.HistogramBinCount;
            this.HistogramBinInitialSize = source.HistogramBinInitialSize;
            this.PulseChartPulseCount = source.PulseChartPulseCount;
            this.NeedleShowPersistence = source.NeedleShowPersistence;
            this.StabilityAutoscale = source.StabilityAutoscale;
            this.StabilitySampleCount = source.StabilitySampleCount;
        }

        public virtual int HistogramBinCount {
            get {
                return m_histogramBinCount;
            }
            set {
                // Accepts 5 to 100 inclusive; any other value throws, and the old value stays with
                // no event.
                if (value >= 5 && value <= 100) {
                    m_histogramBinCount = value;
                    raise_HistogramBinCountChangedEvent();
                } else {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public virtual event System.Action HistogramBinCountChangedEvent = delegate { };
        protected virtual void raise_HistogramBinCountChangedEvent()
        {
            var ev = HistogramBinCountChangedEvent; if(ev != null) ev(); }

        public virtual int HistogramBinInitialSize {
            get {
                return m_histogramBinInitialSize;
            }
            set {
                // Accepts 10 to 1000 inclusive, with the same throw-and-keep behaviour.
                if (value >= 10 && value <= 1000) {
                    m_histogramBinInitialSize = value;
                    raise_HistogramBinInitialSizeChangedEvent();
                } else {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public virtual event System.Action HistogramBinInitialSizeChangedEvent = delegate { };
        protected virtual void raise_HistogramBinInitialSizeChangedEvent()
        {
            var ev = HistogramBinInitialSizeChangedEvent; if(ev != null) ev(); }

        public virtual int PulseChartPulseCount {
            get {
                return m_pulseChartPulseCount;
            }
            set {
                // Accepts 10 to 100 inclusive.
                if (value >= 10 && value <= 100) {
                    m_pulseChartPulseCount = value;
                    raise_PulseChartPulseCountChangedEvent();
                } else {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public virtual event System.Action PulseChartPulseCountChangedEvent = delegate { };
        protected virtual void raise_PulseChartPulseCountChangedEvent()
        {
            var ev = PulseChartPulseCountChangedEvent; if(ev != null) ev(); }

        public virtual bool NeedleShowPersistence {
            get {
                return m_needleShowPersistence;
            }
            set {
                m_needleShowPersistence = value;
                raise_NeedleShowPersistenceChangedEvent();
            }
        }
        public virtual event System.Action NeedleShowPersistenceChangedEvent = delegate { };
        protected virtual void raise_NeedleShowPersistenceChangedEvent()
        {
            var ev = NeedleShowPersistenceChangedEvent; if(ev != null) ev(); }

        public virtual bool StabilityAutoscale {
            get {
                return m_stabilityAutoscale;
            }
            set {
                m_stabilityAutoscale = value;
                raise_StabilityAutoscaleChangedEvent();
            }
        }
        public virtual event System.Action StabilityAutoscaleChangedEvent = delegate { };
        protected virtual void raise_StabilityAutoscaleChangedEvent()
        {
            var ev = StabilityAutoscaleChangedEvent; if(ev != null) ev(); }

        public virtual int StabilitySampleCount {
            get {
                return m_stabilitySampleCount;
            }
            set {
                // Accepts 1 to 1000000 inclusive.
                if (value >= 1 && value <= 1000000) {
                    m_stabilitySampleCount = value;
                    raise_StabilitySampleCountChangedEvent();
                } else {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public virtual event System.Action StabilitySampleCountChangedEvent = delegate { };
        protected virtual void raise_StabilitySampleCountChangedEvent()
        {
            var ev = StabilitySampleCountChangedEvent; if(ev != null) ev(); }

        /// <summary>
        /// Returns the highest index whose scaled current range fits inside the display range, or 0
        /// when none fits or the list is empty.
        /// </summary>
        private int preferredUnitIndex()
        {
            IGraphChannelSetup.DisplayUnit unit;
            IGraphChannelSetup.Range displayUnitRange = this.DisplayUnitRange;
            double maxDisplay = displayUnitRange.Max;
            // A display minimum of exactly 0 is read as a range symmetric about zero: Min 0 and
            // Max 999.9 allow -999.9 to 999.9, so negative values can still fit.
            double minDisplay = displayUnitRange.Min == 0.0 ? -maxDisplay : this.DisplayUnitRange.Min;
            // Example: current range -0.002 to 0.002, with units scaled 1, 1000 and 1000000 in
            // that order. Index 2 gives 2000, above 999.9, so it fails. Index 1 gives -2 to 2,
            // which fits, so 1 is returned.
            for (int i = this.m_units.Count-1; i >= 0; i--) {
                unit = this.m_units[i];
                double displayScaling = unit.DisplayScaling;
                IGraphChannelSetup.Range currentRange = this.CurrentRange;
                // Both ends must fit: the scaled minimum at or above minDisplay and the scaled
                // maximum at or below maxDisplay.
                if (currentRange.Min * displayScaling >= minDisplay) {
                    IGraphChannelSetup.Range range2 = this.CurrentRange;
                    if ((range2.Max * displayScaling) <= maxDisplay) {
                        return i;
                    }
                }
            }
            return 0;
        }

        private GraphType m_type;
        private List<GraphType> m_availableGraphTypes;
        private IGraphChannelSetup.Range m_currentRange;
        private IGraphChannelSetup.Range m_displayUnitRange;
        private List<IGraphChannelSetup.DisplayUnit> m_units;
        /// <summary>
        /// Index into m_units of the unit used by FormatValueForDisplay.
        /// </summary>
        private int m_currentUnitIndex;
        private Func<double, string> m_displayFormatter;
        private int m_histogramBinCount;
        private int m_histogramBinInitialSize;
        private int m_pulseChartPulseCount;
        private bool m_needleShowPersistence;
        private bool m_stabilityAutoscale;
        private int m_stabilitySampleCount;
        private bool m_passFailMode;
        private IGraphChannelSetup.Range m_passFailRange;

    }

}
