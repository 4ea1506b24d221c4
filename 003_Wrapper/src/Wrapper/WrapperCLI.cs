/*
 * Exposes a native head channel to managed code, and defines two math-operation types that build
 * formula text. WHeadChannel reads most head and thermal values from the native object through its
 * raw pointer on every access, and follows each such call with GC.KeepAlive. Name, serial number,
 * type name and head type come from the cached m_info instead. Private handlers such as
 * onRangeChanged update graph ranges before firing events, or post work to a dispatcher;
 * subscribers attach through accessors that lock the instance. WSimpleMathOperation stores two
 * operands and an index into a fixed operator list, and AsFormula turns it into a
 * WFormulaMathOperation holding the joined text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;




namespace Wrapper
{
    public unsafe partial class WHeadChannel : WChannel
    {
        #region Members
        /// <summary>
        /// Backing delegates for the four public events. Each one is only ever replaced, never
        /// changed in place, by Delegate.Combine or Remove under the instance lock, so a raise
        /// method can take a snapshot without locking.
        /// </summary>
        private Action m_headSettingsChanged;
        private Action m_stoppedMeasuring;
        private Action m_rangeChanged;
        private Action m_modeChanged;
        public bool sensorChangedFlag;
        private Boolean m_channelConnected;
        private HeadInfo m_info;
        #endregion
        #region Internal Routines
          /// <summary>
        /// Pointer to underlying native object
        /// </summary>
        public CHeadChannel* GetNative() { return (CHeadChannel*)nativeChannel; }
        #endregion
        #region CommonProperties
        /// <summary>
        /// Head information
        /// </summary>
        public HeadInfo Info { get { return m_info; } }
        /// <summary>
        /// Head serial number
        /// </summary>
        public String HeadSerialNumber { get { return m_info.SerialNumber; } }
        /// <summary>
        /// Head name
        /// </summary>
        public override String HeadName { get { return m_info.Name; } }
        /// <summary>
        /// Like HeadName and HeadSerialNumber, this reads the cached m_info rather than the native
        /// head, unlike the capability and status properties, which query native state on every
        /// read.
        /// </summary>
        public String TypeName { get { return m_info.TypeName; } }
        /// <summary>
        /// Indicates if this head has energy information
        /// </summary>
        public Boolean HasEnergyCapability { get { var ret =  Module1.GetChannelHeadInfo(GetNative())->hasEnergyCapability; GC.KeepAlive(this); return ret; } }
        /// <summary>
        /// Indicates if this head has tracking capability
        /// </summary>
        public Boolean HasTrackCapability { get { var ret =  Module1.GetChannelHeadInfo(GetNative())->hasTrackCapability; GC.KeepAlive(this); return ret; } }
        /// <summary>
        /// Type of head
        /// </summary>
        public HeadType HeadType { get { return m_info.Type; } }
        /// <summary>
        /// Returns if the head is programmable (true) or factory preset (false)
        /// </summary>
        public Boolean Programmable { get { var ret =  Module1.GetChannelHeadInfo(GetNative())->isProgrammable; GC.KeepAlive(this); return ret; } }
        /// <summary>
        /// Returns the ROM version
        /// </summary>
        public Int32 RomVersion { get { var ret =  Module1.GetChannelHeadInfo(GetNative())->romVersion; GC.KeepAlive(this); return ret; } }
        /// <summary>
        /// Indicates the hardware status
        /// </summary>
        public HardwareStatus HardwareStatus { get { var ret =  (HardwareStatus)Module1.GetChannelHeadInfo(GetNative())->m_hardwareStatus; GC.KeepAlive(this); return ret; } }
        /// <summary>
        /// Returns the instrument information, such as the internal ROM version
        /// </summary>
        public InstrumentInfo InstrumentInformation { get { var ret =  Module1.hln(GetNative()) == null ? (InstrumentInfo)null : ( new InstrumentInfo(Module1.GetInstrument(Module1.hln(GetNative())))); GC.KeepAlive(this); return ret; } }
        #endregion
        #region Delegates
        /// <summary>
        /// Triggered when head has a general setting change, in particular Dual channel mode or Trigger mode of Thermal heads.
        /// Note: any commands with the instrument may trigger this event
        /// </summary>
        public event Action HeadSettingsChangedEvent
        {
            // Synchronized on an instance accessor locks on this object, so concurrent add and
            // remove calls cannot overwrite each other's read-modify-write of
            // m_headSettingsChanged.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine returns a new delegate instance; passing a null handler leaves the list
                // unchanged.
                m_headSettingsChanged = (Action)Delegate.Combine(m_headSettingsChanged, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that is not subscribed returns the list unchanged; removing
                // the last one yields null, which the raise methods allow for with the
                // null-conditional invoke.
                m_headSettingsChanged = (Action)Delegate.Remove(m_headSettingsChanged, value);
                GC.KeepAlive(this);
            }
        }
        protected void raise_HeadSettingsChangedEvent()
        {
            // Copying the field to a local first means a concurrent remove cannot set it to null
            // between the null check and the call.
            Action action = m_headSettingsChanged;
            action?.Invoke();
        }
        /// <summary>
        /// Triggered when instrument is out of data acquisition mode
        /// </summary>
        public event Action StoppedMeasuring
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_stoppedMeasuring = (Action)Delegate.Combine(m_stoppedMeasuring, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_stoppedMeasuring = (Action)Delegate.Remove(m_stoppedMeasuring, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Same behaviour as the public Stopped method further down; both invoke a snapshot of
        /// m_stoppedMeasuring.
        /// </summary>
        protected void raise_StoppedMeasuring()
        {
            Action action = m_stoppedMeasuring;
            action?.Invoke();
        }
        /// <summary>
        /// Carries a measurement mode, but ModeChangedEvent itself is a plain Action, so the mode
        /// never reaches subscribers.
        /// </summary>
        public delegate void ModeChangedDelegate(CHead.CMeasurementMode A_0);
        /// <summary>
        /// Triggered when the range changes.  The new channel Min/Max will be updated before the trigger
        /// </summary>
        public event Action RangeChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_rangeChanged = (Action)Delegate.Combine(m_rangeChanged, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_rangeChanged = (Action)Delegate.Remove(m_rangeChanged, value);
                GC.KeepAlive(this);
            }
        }
        protected void raise_RangeChangedEvent()
        {
            // Subscribers run synchronously on the thread that calls this method, in the order
            // they were added.
            Action action = m_rangeChanged;
            action?.Invoke();
        }

        /// <summary>
        /// Triggered when the mode changes
        /// </summary>
        public event Action ModeChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_modeChanged = (Action)Delegate.Combine(m_modeChanged, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_modeChanged = (Action)Delegate.Remove(m_modeChanged, value);
                GC.KeepAlive(this);
            }
        }
        protected void raise_ModeChangedEvent()
        {
            Action action = m_modeChanged;
            action?.Invoke();
        }


        #endregion
        #region Events
        /// <summary>
        /// Public counterpart of raise_StoppedMeasuring with identical behaviour, letting code
        /// outside the class and its subclasses fire StoppedMeasuring.
        /// </summary>
        public void Stopped()
        {
            Action action = m_stoppedMeasuring;
            action?.Invoke();
        }
        #endregion
        #region Energy Channel Routines
        /// <summary>
        /// Returns the processed reading for calibration.
        /// </summary>
        public Double GetReadingProcessedForCalib() { var ret =  Module1.hme(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; }
        public Boolean IsReadyState() { var ret =  Module1.GetEnergyReadyFlag(((CHeadChannel*)GetNative())) == EnergyReadyFlag.ENERGY_READY_FLAG_UNREADY; GC.KeepAlive(this); return ret; }
        public void SetEnergyFlag(Boolean onOff) { Module1.SetEnergyReadyFlag(((CHeadChannel*)GetNative()), onOff ? EnergyReadyFlag.ENERGY_READY_FLAG_UNREADY : EnergyReadyFlag.ENERGY_READY_FLAG_READY);
 GC.KeepAlive(this); }
        #endregion
        #region Thermal Channel Routines
        /// <summary>
        /// Each thermal getter makes a fresh native call per read with no caching, so two reads of
        /// one property can differ. The KeepAlive keeps the wrapper reachable until the call on its
        /// raw pointer has returned.
        /// </summary>
        public Double MaxTemperature { get { var ret =  Module1.hma(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Double FlowLowLimit { get { var ret =  Module1.hlz(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Double FlowHighLimit { get { var ret =  Module1.hly(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Double Temperature { get { var ret =  Module1.hlx(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Double WaterFlow { get { var ret =  Module1.hlw(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Double PulseWidth { get { var ret =  Module1.hlu(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Double PfpEnergy { get { var ret =  Module1.hlt(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Int32 Flags { get { var ret =  Module1.hls(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public Boolean HasInterlock { get { var ret =  Module1.hlr(((CHeadChannel*)GetNative())); GC.KeepAlive(this); return ret; } }
        public void ResetInterlock() { Module1.hlq(((CHeadChannel*)GetNative()));
 GC.KeepAlive(this); }
        #region Alert Types
        /// <summary>
        /// Value type around a bit set of alert flags. The query methods test single bits, so
        /// several conditions can hold at once, for example both IsHot and IsFlowLow.
        /// </summary>
        public struct AlertTypes
        {
            public CsReading.Alerts alerts;

            /// <summary>
            /// Needs the whole value to equal ALERT_OK, so any value that differs from ALERT_OK in
            /// any bit is not None.
            /// </summary>
            public Boolean IsNone() { return alerts == CsReading.Alerts.ALERT_OK; }
            public Boolean IsHot() { return ((alerts & CsReading.Alerts.ALERT_HOT) != 0); }
            /// <summary>
            /// True when either flow bit is set, the same as IsFlowLow() || IsFlowHigh().
            /// </summary>
            public Boolean IsFlow() { return (alerts & (CsReading.Alerts.ALERT_FLOW_LOW | CsReading.Alerts.ALERT_FLOW_HIGH)) != 0; }
            public Boolean IsFlowLow() { return ((alerts & CsReading.Alerts.ALERT_FLOW_LOW) != 0); }
            public Boolean IsFlowHigh() { return ((alerts & CsReading.Alerts.ALERT_FLOW_HIGH) != 0); }

            /// <summary>
            /// Parts always appear in the order hot, low, high. For example, alerts holding HOT and
            /// FLOW_HIGH give "TOO HOT; FLOW HIGH". When none of the three bits is set the result
            /// is null rather than an empty string, so callers must check for null.
            /// </summary>
            public String DisplayString()
            {
                List<String> l = new List<String>();
                if ((alerts & CsReading.Alerts.ALERT_HOT) != 0)
                    l.Add("TOO HOT");
                if ((alerts & CsReading.Alerts.ALERT_FLOW_LOW) != 0)
                    l.Add("FLOW LOW");
                if ((alerts & CsReading.Alerts.ALERT_FLOW_HIGH) != 0)
                    l.Add("FLOW HIGH");
                return (l.Count == 0) ? null : String.Join("; ", l);
            }
        }
        /// <summary>
        ///Gets extended alerts for Thermal channel
        /// </summary>
        public AlertTypes Alerts {
            get {
         // Every read builds a new struct from the current native alert value. Because the struct
         // is copied by value, a previously read AlertTypes does not change when the head's alerts
         // later change.
         AlertTypes ret = new AlertTypes {alerts = Module1.hlp(((CHeadChannel*)GetNative()))};
                GC.KeepAlive(this);
                return ret;
            }
        }
        #endregion
        #endregion
        #region Data Related
        /// <summary>
        /// Use to disconnect this channel from its head
        /// </summary>
        public void DisconnectChannel() { m_channelConnected = false; }
        private protected unsafe CHeadChannel* m_channel { get { return (CHeadChannel*)nativeChannel; } }

        /// <summary>
        /// Resets the default graph limits whenever the calculation changes. The range always
        /// starts at zero and ends at the value from Module1.hmr; for example, hmr returning 2.5
        /// gives 0 to 2.5. The limits are set before base.onCalculationChanged is called, so they
        /// are already in place when the base handler runs.
        /// </summary>
        private protected override unsafe void onCalculationChanged()
        {
            IGraphChannelSetup.Range r = new IGraphChannelSetup.Range();
            Double max = Module1.hmr(((CHeadChannel*)GetNative()));
            r.Min = 0;
            r.Max = max;
            Module1.fga(nativeChannel, GraphChannelSetupType.GRAPH_SETUP_DEFAULT, r).SetLimits(m_graphSetup);
 base.onCalculationChanged();
        }


        #endregion
        #region Private Helpers
        /// <summary>
        /// Same behaviour as raise_HeadSettingsChangedEvent, but callable only from inside this
        /// class.
        /// </summary>
        private void onHeadSettingsChanged()
        {
            Action action = m_headSettingsChanged;
            action?.Invoke();
        }
        /// <summary>
        /// The mode argument is discarded, and ModeChangedEvent is raised with no data.
        /// </summary>
        private void onModeChanged(CHead.CMeasurementMode mode) { raise_ModeChangedEvent(); }
        /// <summary>
        /// BeginInvoke queues the handler and returns at once, so the calling thread never runs
        /// handleEvents or handleIdleEvents itself; they run later on the dispatcher's thread in
        /// queue order. isIdleEvent chooses which of the two is queued.
        /// </summary>
        private void onHeadEvent(Boolean isIdleEvent)
        {
            if (isIdleEvent)
                m_dispatcher.BeginInvoke(new Action(() => this.handleIdleEvents()));
            else
                m_dispatcher.BeginInvoke(new Action(() => this.handleEvents()));
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Sets GraphSetup.CurrentRange before invoking handlers, which keeps the RangeChangedEvent
        /// promise that Min and Max are already updated. Reversing the two steps would let
        /// subscribers read the old range. For example, hmr returning 10 gives a CurrentRange of 0
        /// to 10 before any handler runs.
        /// </summary>
        private unsafe void onRangeChanged()
        {
            IGraphChannelSetup.Range r = new IGraphChannelSetup.Range();
            r.Min = 0;
            r.Max = Module1.hmr(((CHeadChannel*)GetNative()));
            GraphSetup.CurrentRange = r;
            Action action = m_rangeChanged;
            action?.Invoke();
        }
        private void CanLogChanged() { raise_CanLogChangedEvent(); }
        private System.Windows.Threading.Dispatcher m_dispatcher;
        #endregion
    }


    /// <summary>
    /// Two-operand operation whose operator is selected by index into the shared static Operators
    /// list.
    /// </summary>
    public class WSimpleMathOperation : IMathOperation
    {
        #region Members
        private string m_operand1;
        private String m_operand2;
        private Int32 m_operatorIndex;
        /// <summary>
        /// Shared by all instances: index 0 is "/", 1 is "+", 2 is "*" and 3 is "-", so
        /// OperatorIndex must lie in 0 to 3.
        /// </summary>
        private static IList<String> m_operators;
        #endregion
        static WSimpleMathOperation()
        {
            // AsReadOnly makes Add and Remove throw NotSupportedException, so every operator index
            // keeps the same meaning.
            m_operators = new List<String>(new String[] { "/", "+", "*", "-" }).AsReadOnly();
        }
        /// <summary>
        /// The arguments are stored without checks; an index out of range only fails later, in
        /// AsFormula.
        /// </summary>
        public WSimpleMathOperation(String operand1, String operand2, Int32 operatorIndex) {
            m_operand1 = operand1;
            m_operand2 = operand2;
            m_operatorIndex = operatorIndex;
        }
        #region Properties
        public String Operand1 { get { return m_operand1; } set { m_operand1 = value; } }
        public String Operand2 { get { return m_operand2; } set { m_operand2 = value; } }
        public Int32 OperatorIndex { get { return m_operatorIndex; } set { m_operatorIndex = value; } }
        /// <summary>
        /// A list of operator strings currently supported by wrapper
        /// </summary>
        public static IList<String> Operators { get { return m_operators; } }
        #endregion
        #region Methods

        /// <summary>
        /// Joins operand1, operator and operand2 with no spaces or parentheses: operands "a" and
        /// "b" with index 3 give "a-b". An index outside 0 to 3 throws ArgumentOutOfRangeException
        /// from the list indexer, and a null operand is joined as an empty string.
        /// </summary>
        public virtual WFormulaMathOperation AsFormula() {
            String ret;
            {
                String operand2 = m_operand2;
                Int32 opIndex = m_operatorIndex;
                ret = m_operators[opIndex] + operand2;
            }
            {
                WFormulaMathOperation formula = new WFormulaMathOperation(this.m_operand1 + ret);
                GC.KeepAlive(this);
                return formula;
            }
        }
        /// <summary>
        /// Clone a copy of this wrapper object
        /// </summary>
        public WSimpleMathOperation Clone() { { Int32 opIndex = m_operatorIndex; String operand2 = m_operand2; return new WSimpleMathOperation(this.m_operand1, operand2, opIndex); } }
        /// <summary>
        /// This is a virtual method to be used by inherited classes when implement their own Clone method
        /// </summary>
        protected virtual IMathOperation baseClone() { return Clone(); }
        /// <summary>
        /// Routes through the virtual baseClone, so a subclass that overrides baseClone gets its
        /// own type back from IMathOperation.Clone. The copy shares the operand strings, which is
        /// harmless because strings are immutable.
        /// </summary>
        IMathOperation IMathOperation.Clone() { return this.baseClone(); }
        #endregion
    }

    /// <summary>
    /// Holds a whole formula as one string; this class neither parses nor checks it.
    /// </summary>
    public class WFormulaMathOperation : IMathOperation
    {
        #region Members
        private string m_formula;
        #endregion
        /// <summary>
        /// Create an instance of a mathematical operation
        /// </summary>
        /// <param name="formula">Mathematical operation</param>
        public WFormulaMathOperation(String formula) { m_formula = formula; }
        #region Properties
        /// <summary>
        /// Gets or sets the mathematical operation
        /// </summary>
        public String Formula { get { return m_formula; } set { m_formula = value; } }
        #endregion
        /// <summary>
        /// Converts the wrapper to and instance of this Math operation, if possible.
        /// Returns null if this is not possible
        /// </summary>
        public virtual WFormulaMathOperation AsFormula() { return this; }

        /// <summary>
        /// Clone a copy of this wrapper object
        /// </summary>
        public virtual WFormulaMathOperation Clone() { return new WFormulaMathOperation(m_formula); }
        /// <summary>
        /// This is a virtual method to be used by inherited classes when implement their own Clone method
        /// </summary>
        protected virtual IMathOperation baseClone() { return Clone(); }
        /// <summary>
        /// Goes through the virtual baseClone, as in WSimpleMathOperation, so subclasses control
        /// what IMathOperation.Clone returns. Unlike Clone, AsFormula returns this same instance,
        /// so changes to Formula made through its result affect the original.
        /// </summary>
        IMathOperation IMathOperation.Clone() { return this.baseClone(); }
    }
}
