/*
 * Drives a single-channel needle gauge. A GaugeGraphData connector is built with a fixed constant
 * and the setup's persistence flag, and it raises SetDataEvent into SetData. SetData moves the
 * needle, pinning overloads to the range ends, and sets the reading text, colour and pass/fail
 * status from the selected channel. When persistence is on, it also updates the min/max text and
 * appends new persistence values to a bound collection. Channel add/remove, limit changes and
 * persistence toggles are forwarded to the connector and clear the displayed history. Dispose
 * detaches handlers, removes every channel and disposes the connector.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using System.Windows.Media;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Annotations;
using Wrapper;
namespace Antelope
{
    public class GraphGaugeViewModel : GraphBaseViewModel
    {
        #region private member variables
        /// <summary>
        /// Needle position bound to the UI; SetData sets it to the reading, or to
        /// _minRange/_maxRange for overloads.
        /// </summary>
        private double _graphData;
        private Color _channelColor;
        private string _minReadingVal;
        private string _maxReadingVal;
        /// <summary>
        /// Raw reading text only; the StringGaugeData getter appends a newline and PassFailStatus
        /// to it.
        /// </summary>
        private string _stringGaugeData;
        /// <summary>
        /// SetData switches this between "Red" (Under/Over) and "Black" (otherwise).
        /// </summary>
        private string _gaugeDataColor = "Black";
        private double _minRange, _maxRange;
        private ICommand _clearCommand;
        /// <summary>
        /// Persistence values exposed to the UI; _persistentData holds the same values so SetData
        /// can skip duplicates.
        /// </summary>
        RangeEnabledObservableCollection<int> _observableData;
        /// <summary>
        /// Membership set used by SetData to decide which incoming persistence values are new;
        /// cleared together with _observableData.
        /// </summary>
        private HashSet<int> _persistentData;
        private string _passFailStatus;
        /// <summary>
        /// Owned by this view model: created in the constructor and disposed in Dispose.
        /// </summary>
        private GaugeGraphData _cliDataConnector;
        /// <summary>
        /// The same constant goes to the connector at construction and again in ConfigSetting when
        /// limits change.
        /// </summary>
        private const int _diluteValue = 720;
        #endregion private member variables
        #region Constructor(s)/Deconstructor
        public GraphGaugeViewModel(ISingleGraphSetup setup)
            : base(setup)
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel ctor begin");

            // Empty strings so the min/max labels show nothing until SetData first supplies both
            // values.
            _minReadingVal = string.Empty;
            _maxReadingVal = string.Empty;
            _observableData = new RangeEnabledObservableCollection<int>();
            _persistentData = new HashSet<int>();

            // The connector starts with the current persistence setting; later changes reach it
            // through onShowPersistenceChanged.
            _cliDataConnector = new GaugeGraphData(_diluteValue, _graphSetup.NeedleShowPersistence);
            _cliDataConnector.SetDataEvent += SetData;

            // Detached again in Dispose, so setup changes stop reaching this object once it is
            // disposed.
            _graphSetup.NeedleShowPersistenceChangedEvent += onShowPersistenceChanged;

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel ctor end");
        }
        #region Deconstructor

        public override void Dispose()
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel Dispose begin");

            // Both handlers are detached before channels are removed and the connector is
            // disposed, so connector callbacks no longer reach SetData during teardown.
            _graphSetup.NeedleShowPersistenceChangedEvent -= onShowPersistenceChanged;

            _cliDataConnector.SetDataEvent -= SetData;
            // Iterates over a copy so that RemoveChannel, which calls base.RemoveChannel, can
            // change _channelList without breaking the enumeration.
            List<WChannel> tempList = new List<WChannel>(_channelList);
            foreach (WChannel channel in tempList)
            {
                RemoveChannel(channel);
            }

            // Disposed only after every channel has been removed from it through RemoveChannel.
            _cliDataConnector.Dispose();

            base.Dispose();

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel Dispose end");
        }
        #endregion //Deconstructor
        #endregion Constructor(s)/Deconstructor
        #region UI-Hooked Properties
        /// <summary>
        /// Created lazily once; it can only execute while Persistent is true (see CanClear).
        /// </summary>
        public ICommand ClearDataCommand
        {
            get
            {
                if (_clearCommand == null)
                {
                    _clearCommand = new RelayCommand(param => this.ClearHistory(), param => this.CanClear());
                }

                return _clearCommand;
            }
        }
        #endregion UI-Hooked Properties
        #region private helper Methods

        /// <summary>
        /// Handler for ClearDataCommand: resets the needle to MinRange, empties all text and
        /// persistence data, and clears the connector.
        /// </summary>
        private void ClearHistory()
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel ClearHistory begin");

            StringGaugeData = string.Empty;
            GaugeData = MinRange;
            _observableData.Clear();
            _persistentData.Clear();
            MinReadingValue = string.Empty;
            MaxReadingValue = string.Empty;

            // Like ClearData, this also drops the connector's accumulated data, and then turns
            // persistence back on.
            _cliDataConnector.Clear();
            _cliDataConnector.SetPersistence(true);

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel ClearHistory end");
        }
       /// <summary>
       /// Shared reset used by the notification overrides: onDataCleared and onCalculationsChanged
       /// pass true, while limit and persistence changes pass false and leave the needle where it
       /// was.
       /// </summary>
       private void ClearData(bool resetGaugeData)
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel ClearData begin");

            StringGaugeData = string.Empty;
            _observableData.Clear();
            _persistentData.Clear();
            MinReadingValue = string.Empty;
            MaxReadingValue = string.Empty;
            if (resetGaugeData)
            {
                GaugeData = MinRange;
            }
            _cliDataConnector.Clear();

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel ClearData end");
        }
        /// <summary>
        /// Clearing is only offered while persistence is shown, because that is the only time
        /// min/max and persistence data build up.
        /// </summary>
        private bool CanClear()
        {
            return Persistent;
        }
        #endregion
        #region gauge actions
        /// <summary>
        /// Connector callback. A null lastReading leaves the needle and text unchanged, but the
        /// persistence part still runs. For a range of 0..100, a Positive_Overload reading moves
        /// the needle to 100 and is formatted as 100.
        /// </summary>
        public void SetData(Nullable<GraphData> lastReading, Nullable<double> minVal, Nullable<double> maxVal, List<int> listPersistence)
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel SetData begin");
            if (lastReading.HasValue)
            {
                bool shouldDisplay = true;
                GraphData gd = lastReading.Value;
                if (gd.Status == GraphDataStatus.Normal)
                {
                    GaugeData = gd.Value;
                }
                else if (gd.Status == GraphDataStatus.Positive_Overload || gd.Status == GraphDataStatus.Overload)
                {
                    GaugeData = _maxRange;
                }
                else if (gd.Status == GraphDataStatus.Negative_Overload)
                {
                    GaugeData = _minRange;
                }
                else
                {
                    // Any other status leaves needle, text and colour as they were.
                    shouldDisplay = false;
                }
                if (shouldDisplay)
                {
                    // The clamped needle value is written back so that the formatted text matches
                    // the needle and not the raw overload value.
                    gd.Value = GaugeData;
                    // Requires SelectedChannel to be set; AddChannel assigns it before the
                    // connector is given the channel.
                    WNumericData numericResultValue = SelectedChannel.BuildNumericResult(gd);

                    if (numericResultValue.flag == NumericFlags.Under)
                    {
                        GaugeDataColor = "Red";
                        PassFailStatus = "Under";
                    }
                    else if (numericResultValue.flag == NumericFlags.Over)
                    {
                        GaugeDataColor = "Red";
                        PassFailStatus = "Over";
                    }
                    else
                    {
                        GaugeDataColor = "Black";
                        PassFailStatus = string.Empty; ;
                    }
                    // Assigned after PassFailStatus so that its change notification makes the
                    // bound text read the new status, because the PassFailStatus setter raises no
                    // StringGaugeData change.
                    StringGaugeData = numericResultValue.numericStr;
                }
            }
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel SetData 1");
            // Reads the setup flag directly, so a toggle takes effect on the next callback even
            // before onShowPersistenceChanged runs.
            if (Persistent)
            {
                // Both bounds are required; if either is null, the min/max labels keep their
                // previous text.
                if (minVal != null && maxVal != null)
                {
                    GraphData gd;
                    // Wraps the bound in a Normal reading so it is formatted the same way the
                    // needle value is.
                    gd = new GraphData(GraphDataStatus.Normal, minVal.Value, new DateTime(0));
                    MinReadingValue = SelectedChannel.BuildNumericResult(gd).numericStr;
                    gd = new GraphData(GraphDataStatus.Normal, maxVal.Value, new DateTime(0));
                    MaxReadingValue = SelectedChannel.BuildNumericResult(gd).numericStr;
                }
                List<int> listToAdd = new List<int>();
                // listPersistence must be non-null here. Example: with {3,5} already stored and
                // [5,7,7] arriving, only 7 is added, once, because the first 7 enters the set
                // before the second one is checked.
                foreach (int persistence in listPersistence)
                {
                    if (!_persistentData.Contains(persistence))
                    {
                        _persistentData.Add(persistence);
                        listToAdd.Add(persistence);
                    }
                }

                // Returns early when nothing is new, which avoids an empty collection update; the
                // end trace is skipped in that case.
                if (listToAdd.Count == 0)
                    return;

                // New values are added in one batch rather than one by one.
                _observableData.AddRange(listToAdd);
                AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel SetData end");
            }
        }
        #endregion gauge actions
        #region gauge Properties
        /// <summary>
        /// Gets or sets the graph data.
        /// </summary>
        /// <value>The graph data.</value>
        public double GaugeData
        {
            get
            {
                return _graphData;
            }
            set
            {
                // Raises the change notification on every assignment, even if the value is
                // unchanged.
                _graphData = value;
                OnPropertyChanged("GaugeData");
            }
        }

        /// <summary>
        /// Gets or sets the string data.
        /// </summary>
        /// <value>The string data.</value>
        public string StringGaugeData
        {

            get
            {
                // For "12.5" and "Over" this returns "12.5\nOver"; a null status concatenates as
                // empty, leaving a trailing newline.
                return _stringGaugeData +"\n"+ PassFailStatus;
            }
            set
            {
                _stringGaugeData = value;
                OnPropertyChanged("StringGaugeData");
            }
        }
        public string GaugeDataColor
        {
            get
            {
                return _gaugeDataColor;
            }
            set
            {
                _gaugeDataColor = value;
                OnPropertyChanged("GaugeDataColor");
            }
        }

        public string PassFailStatus
        {
            get
            {
                return _passFailStatus;
            }
            set
            {
                _passFailStatus = value;
                OnPropertyChanged("PassFailStatus");
            }

        }

        /// <summary>
        /// Gets or sets the min reading value.
        /// </summary>
        /// <value>The min reading value.</value>
        public string MinReadingValue
        {
            get { return _minReadingVal; }

            set
            {
                // Unchanged values raise no notification; SetData assigns these on every
                // persistent callback.
                if (_minReadingVal == value)
                    return;

                _minReadingVal = value;
                OnPropertyChanged("MinReadingValue");
            }
        }
        /// <summary>
        /// Gets or sets the max reading value.
        /// </summary>
        /// <value>The max reading value.</value>
        public string MaxReadingValue
        {
            get { return _maxReadingVal; }
            set
            {
                if (_maxReadingVal == value)
                    return;

                _maxReadingVal = value;
                OnPropertyChanged("MaxReadingValue");
            }
        }
        public double MinRange
        {
            get { return _minRange; }
            set
            {
                _minRange = value;
                OnPropertyChanged("MinRange");
            }
        }

        public double MaxRange
        {
            get { return _maxRange; }
            set
            {
                _maxRange = value;
                OnPropertyChanged("MaxRange");
            }
        }

        /// <summary>
        /// Has no backing field; the setter raises nothing itself, and the "Persistent"
        /// notification comes from onShowPersistenceChanged when the setup reports the change.
        /// </summary>
        public bool Persistent
        {
            get { return _graphSetup.NeedleShowPersistence; }
            set
            {
                _graphSetup.NeedleShowPersistence = value;
            }
        }

        public Color GaugeChannelColor
        {
            get { return _channelColor; }
            set
            {
                _channelColor = value;
                OnPropertyChanged("GaugeChannelColor");
            }
        }

        #endregion gauge Properties
        #region Graphing
        /// <summary>
        /// Items bound to the gauge's persistence display; ClearData empties it, and SetData
        /// appends to it.
        /// </summary>
        public RangeEnabledObservableCollection<int> PersistentDataCollection
        {
            get { return _observableData; }
            set
            {
                _observableData = value;
                OnPropertyChanged("PersistentDataCollection");
            }
        }
        #endregion Graphing

        #region WChannel Handing
        /// <summary>
        /// Adds the channel.
        /// </summary>
        /// <param name="channel">The channel to add</param>
        public override void AddChannel(WChannel channel)
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel AddChannel begin " + channel.Id.Value.ToString());
            // Selected first so that SetData can format readings as soon as the connector starts
            // reporting for this channel.
            SelectedChannel = channel;
            base.AddChannel(channel);
            GaugeChannelColor = GetChannelColor(channel);

            // Range is taken from the channel's graph setup and handed to the connector, which
            // receives the same bounds SetData uses for overload pinning.
            MinRange = channel.GraphSetup.CurrentRange.Min;
            MaxRange = channel.GraphSetup.CurrentRange.Max;
            _cliDataConnector.AddChannel(channel, MinRange, MaxRange);

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel AddChannel end " + channel.Id.Value.ToString());
        }

        /// <summary>
        /// Removes the channel.
        /// </summary>
        /// <param name="channel">The channel to remove</param>
        public override void RemoveChannel(WChannel channel)
        {
            // A null channel is ignored.
            if (channel == null)
            {
                return;
            }
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel RemoveChannel begin " + channel.Id.Value.ToString());
            // Removed from the connector before the base class, mirroring AddChannel, where the
            // connector is the last to receive the channel.
            _cliDataConnector.RemoveChannel(channel);
            base.RemoveChannel(channel);

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel RemoveChannel end " + channel.Id.Value.ToString());
        }
        #region WChannel Handing
        public override WChannel SelectedChannel
        {
            get
            {
                return base.SelectedChannel;
            }
            set
            {
                // Skips reassigning the base property when the same channel is selected again.
                if (value == SelectedChannel)
                {
                    return;
                }

                base.SelectedChannel = value;
            }
        }
        #endregion WChannel Handing

        #region base class overrides
        /// <summary>
        /// Notification method called when the data of one of our channels is cleared.
        /// </summary>
        /// <param name="channel">the <see cref="WChannel">WChannel</see> whose data was cleared</param>
        protected override void onDataCleared(WChannel channel)
        {
            ClearData(true);
        }

        /// <summary>
        /// SAL notification method called after one of our channels handles a CalculationChanged notification.
        /// </summary>
        /// <param name="channel">the <see cref="WChannel">WChannel</see>whose Calculations have changed</param>
        protected override void onCalculationsChanged(WChannel channel)
        {
            base.onCalculationsChanged(channel);
            ClearData(true);
        }

        /// <summary>
        /// Notification method called after the graph limits of one of our channels have changed.
        /// </summary>
        /// <param name="channel">the <see cref="WChannel">WChannel</see>whose graph limits have changed</param>
        protected override void onGraphChannelLimitsChanged(WChannel channel)
        {
            // Re-reads the range, reconfigures the connector with it, then clears history without
            // moving the needle; for example, changing limits from 0..100 to 0..50 refreshes
            // MinRange/MaxRange and discards the old persistence data.
            MinRange = channel.GraphSetup.CurrentRange.Min;
            MaxRange = channel.GraphSetup.CurrentRange.Max;
            _cliDataConnector.ConfigSetting(_diluteValue, MinRange, MaxRange);
            ClearData(false);
            if (channel == SelectedChannel)
            {
                // The selected-channel notification is raised only when the changed channel is the
                // one shown.
                OnSelectedChannelLimitsChanged();
            }
        }

        protected void onShowPersistenceChanged()
        {
            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel onShowPersistenceChanged begin");

            // The connector is updated before clearing, so data collected under the old setting is
            // not kept; the Persistent notification then refreshes bindings.
            _cliDataConnector.SetPersistence(_graphSetup.NeedleShowPersistence);
            ClearData(false);
            OnPropertyChanged("Persistent");

            AppTrace.Trace(Module.UI, Level.AppFlow, "GraphGaugeViewModel onShowPersistenceChanged end");
        }
        #endregion base class overrides
        #endregion WChannel Handing
        /// <summary>
        /// Cached formatter; created on first read of DisplayValueFormatter.
        /// </summary>
        private Func<double, string> _displayValueFormatter;
        /// <summary>
        /// Create a func to convert a number into a string that will be displayed on axis.
        /// </summary>
        public Func<double, string> DisplayValueFormatter
        {
            get 
            {
                if (_displayValueFormatter == null)
                {
                    _displayValueFormatter = new Func<double, string>(reading =>
                    {
                        // Looks up SelectedChannel on each call, not when the func is created, so
                        // it always formats with the currently selected channel.
                        return SelectedChannel.GraphSetup.FormatValueForDisplay(reading);
                    });
                }
                return _displayValueFormatter; 
            }
        }

    }
}
