/*
 * Builds and maintains the graph view-models shown for a channel group, either one graph per
 * channel or one merged graph for all channels, and tracks the time range their data covers.
 * Channel-group events drive every change: added, removed or reselected channels, a changed
 * display mode, and per-channel graph-type changes each rebuild or patch the graph list. In
 * Separate mode, _registeredChannels and _graphViewModels are kept in step index by index, and
 * selection logic relies on that. In Merged mode a single MergedGraphSetup copies its settings
 * onto every channel, and any channel that cannot take the merged graph type pushes the group back
 * to Separate mode. _zeroTime and _maxTime are widened as new data arrives and pushed to every
 * graph, so all graphs share one time axis.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Wrapper;

namespace Antelope
{
    // This view-model contains the graph-view-models, and is responsible for retreiving data from the channels,
    // and for arranging the graph-view-models either in one graph or in seperate graphs according to the settings.
    public class GraphContainerViewModel : ViewModelBase, IPageViewModel
    {
        // This class contains the setup of a single graph that displays a single channel.
        private class SingleChannelGraphSetup : ISingleGraphSetup
        {
            /// <summary>
            /// Group-wide settings such as the time period and the log-viewer flag come from here
            /// and are shared by every graph in the group.
            /// </summary>
            private SharedGraphSetup _sharedSetup;
            /// <summary>
            /// Per-channel settings; every graph-specific property of this wrapper reads and writes
            /// this object directly.
            /// </summary>
            private IGraphChannelSetup _channelSetup;
            /// <summary>
            /// Consulted only for CanApplyToAll, so a single graph can show or hide its
            /// apply-to-all option from the container's state.
            /// </summary>
            private GraphContainerViewModel _container;

            public SingleChannelGraphSetup(SharedGraphSetup graphSetup, IGraphChannelSetup channelSetup, GraphContainerViewModel container)
            {
                _sharedSetup = graphSetup;
                _channelSetup = channelSetup;
                _container = container;
            }

            /// <summary>
            /// Forwards to the shared setup, so every wrapper in the group reports the same value.
            /// </summary>
            public bool IsLogViewer { get { return _sharedSetup.IsLogViewer; } }

            /// <summary>
            /// Depends on the container's display mode and channel count; the value changes while
            /// this wrapper stays the same object.
            /// </summary>
            public bool CanApplyToAll { get { return _container.CanApplyToAll; } }

            /// <summary>
            /// Handlers are attached to the container's event itself, so removing one through this
            /// wrapper detaches it from the container.
            /// </summary>
            public event Action CanApplyToAllChangedEvent
            {
                add { _container.CanApplyToAllChangedEvent += value; }
                remove { _container.CanApplyToAllChangedEvent -= value; }
            }

            /// <summary>
            /// Setting the time period through any single graph changes it for the whole group,
            /// because the value lives in the shared setup.
            /// </summary>
            public TimeSpan TimePeriod
            {
                get { return _sharedSetup.TimePeriod; }
                set { _sharedSetup.TimePeriod = value; }
            }

            public event Action TimePeriodChangedEvent
            {
                add { _sharedSetup.TimePeriodChangedEvent += value; }
                remove { _sharedSetup.TimePeriodChangedEvent -= value; }
            }

            /// <summary>
            /// Setting Type raises the channel's TypeChangedEvent, which the container handles by
            /// replacing this channel's graph view-model with a new one of the new type.
            /// </summary>
            public GraphType Type
            {
                get { return _channelSetup.Type; }
                set { _channelSetup.Type = value; }
            }

            public event Action TypeChangedEvent
            {
                add { _channelSetup.TypeChangedEvent += value; }
                remove { _channelSetup.TypeChangedEvent -= value; }
            }

            /// <summary>
            /// Comes straight from the channel setup, so the graph offers only the types this
            /// channel supports.
            /// </summary>
            public IEnumerable<GraphType> AvailableGraphTypes { get { return _channelSetup.AvailableGraphTypes; } }

            public event Action AvailableGraphTypesChangedEvent
            {
                add { _channelSetup.AvailableGraphTypesChangedEvent += value; }
                remove { _channelSetup.AvailableGraphTypesChangedEvent -= value; }
            }

            public int HistogramBinCount
            {
                get { return _channelSetup.HistogramBinCount; }
                set { _channelSetup.HistogramBinCount = value; }
            }

            public event Action HistogramBinCountChangedEvent
            {
                add { _channelSetup.HistogramBinCountChangedEvent += value; }
                remove { _channelSetup.HistogramBinCountChangedEvent -= value; }
            }

            public int HistogramBinInitialSize
            {
                get { return _channelSetup.HistogramBinInitialSize; }
                set { _channelSetup.HistogramBinInitialSize = value; }
            }

            public event Action HistogramBinInitialSizeChangedEvent
            {
                add { _channelSetup.HistogramBinInitialSizeChangedEvent += value; }
                remove { _channelSetup.HistogramBinInitialSizeChangedEvent -= value; }
            }

            public int PulseChartPulseCount
            {
                get { return _channelSetup.PulseChartPulseCount; }
                set { _channelSetup.PulseChartPulseCount = value; }
            }

            public event Action PulseChartPulseCountChangedEvent
            {
                add { _channelSetup.PulseChartPulseCountChangedEvent += value; }
                remove { _channelSetup.PulseChartPulseCountChangedEvent -= value; }
            }

            public bool NeedleShowPersistence
            {
                get { return _channelSetup.NeedleShowPersistence; }
                set { _channelSetup.NeedleShowPersistence = value; }
            }

            public event Action NeedleShowPersistenceChangedEvent
            {
                add { _channelSetup.NeedleShowPersistenceChangedEvent += value; }
                remove { _channelSetup.NeedleShowPersistenceChangedEvent -= value; }
            }

            public bool StabilityAutoscale
            {
                get { return _channelSetup.StabilityAutoscale; }
                set { _channelSetup.StabilityAutoscale = value; }
            }

            public event Action StabilityAutoscaleChangedEvent
            {
                add { _channelSetup.StabilityAutoscaleChangedEvent += value; }
                remove { _channelSetup.StabilityAutoscaleChangedEvent -= value; }
            }

            public int StabilitySampleCount
            {
                get { return _channelSetup.StabilitySampleCount; }
                set { _channelSetup.StabilitySampleCount = value; }
            }

            public event Action StabilitySampleCountChangedEvent
            {
                add { _channelSetup.StabilitySampleCountChangedEvent += value; }
                remove { _channelSetup.StabilitySampleCountChangedEvent -= value; }
            }
        }

        // This class contains the setup of a single graph that displays multiple channels of the same graph type.
        private class MergedGraphSetup : ISingleGraphSetup
        {
            /// <summary>
            /// Unlike the single-channel wrapper, keeps its own copy of every setting and pushes
            /// each change out to all merged channels.
            /// </summary>
            private SharedGraphSetup _sharedSetup;
            private GraphType _type;
            private int _histogramBinCount;
            private int _histogramBinInitialSize;
            private int _pulseChartPulseCount;
            private bool _needleShowPersistence;
            private bool _stabilityAutoscale;
            private int _stabilitySampleCount;
            /// <summary>
            /// Channels whose settings follow this setup; the Add method prevents duplicate
            /// entries.
            /// </summary>
            private IList<WChannel> _channels = new List<WChannel>();

            /// <summary>
            /// Seeds every setting from one channel's setup. The list is still empty at this point,
            /// so the setters only store values and raise events that have no subscribers yet.
            /// </summary>
            public MergedGraphSetup(SharedGraphSetup graphSetup, IGraphChannelSetup initialChannelSetup)
            {
                // Reset before Type is assigned, because the Type setter can set CantMerge again
                // when the initial type cannot show several channels.
                CantMerge = false;

                _sharedSetup = graphSetup;
                Type = initialChannelSetup.Type;
                // Fixed here and never refreshed, so the merged graph offers only the types the
                // seeding channel supported.
                AvailableGraphTypes = initialChannelSetup.AvailableGraphTypes;
                HistogramBinCount = initialChannelSetup.HistogramBinCount;
                HistogramBinInitialSize = initialChannelSetup.HistogramBinInitialSize;
                PulseChartPulseCount = initialChannelSetup.PulseChartPulseCount;
                NeedleShowPersistence = initialChannelSetup.NeedleShowPersistence;
                StabilityAutoscale = initialChannelSetup.StabilityAutoscale;
                StabilitySampleCount = initialChannelSetup.StabilitySampleCount;
            }

            /// <summary>
            /// Once set it stays true for the life of this object; only a new MergedGraphSetup
            /// starts with it false again.
            /// </summary>
            public bool CantMerge { get; private set; }

            /// <summary>
            /// A channel joins only if it supports the current merged type; it then gets all
            /// current settings copied onto it. For example, if Type is Histogram and the channel
            /// supports it, the channel's type and bin settings are overwritten before it is added.
            /// Otherwise the channel is left unchanged and CantMerge is set.
            /// </summary>
            public void Add(WChannel channel)
            {
                if (channel.GraphSetup.AvailableGraphTypes.Contains(Type))
                {
                    channel.GraphSetup.Type = Type;
                    channel.GraphSetup.HistogramBinCount = HistogramBinCount;
                    channel.GraphSetup.HistogramBinInitialSize = HistogramBinInitialSize;
                    channel.GraphSetup.PulseChartPulseCount = PulseChartPulseCount;
                    channel.GraphSetup.NeedleShowPersistence = NeedleShowPersistence;
                    channel.GraphSetup.StabilityAutoscale = StabilityAutoscale;
                    channel.GraphSetup.StabilitySampleCount = StabilitySampleCount;
                    // Settings are copied even for a channel already in the list, so adding it
                    // again only refreshes its values.
                    if (!_channels.Contains(channel))
                    {
                        _channels.Add(channel);
                    }
                }
                else
                {
                    CantMerge = true;
                }
            }

            /// <summary>
            /// Leaves CantMerge unchanged, so removing the channel that blocked merging does not
            /// make this setup mergeable again.
            /// </summary>
            public void Remove(WChannel channel)
            {
                _channels.Remove(channel);
            }

            public bool IsLogViewer { get { return _sharedSetup.IsLogViewer; } }

            /// <summary>
            /// Apply-to-all is meaningless when one setup already drives every channel, so it is
            /// always false and its change event keeps no handlers.
            /// </summary>
            public bool CanApplyToAll { get { return false; } }
            public event Action CanApplyToAllChangedEvent { add { } remove { } }

            public TimeSpan TimePeriod
            {
                get { return _sharedSetup.TimePeriod; }
                set { _sharedSetup.TimePeriod = value; }
            }

            public event Action TimePeriodChangedEvent
            {
                add { _sharedSetup.TimePeriodChangedEvent += value; }
                remove { _sharedSetup.TimePeriodChangedEvent -= value; }
            }

            /// <summary>
            /// Switching type applies the new type to every channel that supports it. Channels that
            /// do not support it keep their old type and make CantMerge true, and so does a type
            /// that cannot show several channels. TypeChangedEvent fires in every case, letting the
            /// container rebuild the merged graph or fall back to Separate mode.
            /// </summary>
            public GraphType Type
            {
                get { return _type; }
                set
                {
                    bool canContinueMerging = value.CanMultiChannel;
                    _type = value;
                    foreach (WChannel channel in _channels)
                    {
                        if (channel.GraphSetup.AvailableGraphTypes.Contains(value))
                        {
                            channel.GraphSetup.Type = value;
                        }
                        else
                        {
                            canContinueMerging = false;
                        }
                    }
                    if (!canContinueMerging)
                    {
                        CantMerge = true;
                    }
                    if (TypeChangedEvent != null) { TypeChangedEvent(); }
                }
            }
            public event Action TypeChangedEvent;

            /// <summary>
            /// The change event below is a no-op because this list is assigned only once, in the
            /// constructor.
            /// </summary>
            public IEnumerable<GraphType> AvailableGraphTypes { get; private set; }
            public event Action AvailableGraphTypesChangedEvent { add { } remove { } }

            /// <summary>
            /// This setter and the ones below store the value, copy it onto every merged channel's
            /// own setup, and then raise the matching change event.
            /// </summary>
            public int HistogramBinCount
            {
                get { return _histogramBinCount; }
                set
                {
                    _histogramBinCount = value;
                    foreach (WChannel channel in _channels)
                    {
                        channel.GraphSetup.HistogramBinCount = value;
                    }
                    if (HistogramBinCountChangedEvent != null) { HistogramBinCountChangedEvent(); }
                }
            }
            public event Action HistogramBinCountChangedEvent;

            public int HistogramBinInitialSize
            {
                get { return _histogramBinInitialSize; }
                set
                {
                    _histogramBinInitialSize = value;
                    foreach (WChannel channel in _channels)
                    {
                        channel.GraphSetup.HistogramBinInitialSize = value;
                    }
                    if (HistogramBinInitialSizeChangedEvent != null) { HistogramBinInitialSizeChangedEvent(); }
                }
            }
            public event Action HistogramBinInitialSizeChangedEvent;

            public int PulseChartPulseCount
            {
                get { return _pulseChartPulseCount; }
                set
                {
                    _pulseChartPulseCount = value;
                    foreach(WChannel channel in _channels)
                    {
                        channel.GraphSetup.PulseChartPulseCount = value;
                    }
                    if (PulseChartPulseCountChangedEvent != null) { PulseChartPulseCountChangedEvent(); }
                }
            }
            public event Action PulseChartPulseCountChangedEvent;

            public bool NeedleShowPersistence
            {
                get { return _needleShowPersistence; }
                set
                {
                    _needleShowPersistence = value;
                    foreach (WChannel channel in _channels)
                    {
                        channel.GraphSetup.NeedleShowPersistence = value;
                    }
                    if (NeedleShowPersistenceChangedEvent != null) { NeedleShowPersistenceChangedEvent(); }
                }
            }
            public event Action NeedleShowPersistenceChangedEvent;

            public bool StabilityAutoscale
            {
                get { return _stabilityAutoscale; }
                set
                {
                    _stabilityAutoscale = value;
                    foreach (WChannel channel in _channels)
                    {
                        channel.GraphSetup.StabilityAutoscale = value;
                    }
                    if (StabilityAutoscaleChangedEvent != null) { StabilityAutoscaleChangedEvent(); }
                }
            }
            public event Action StabilityAutoscaleChangedEvent;

            public int StabilitySampleCount
            {
                get { return _stabilitySampleCount; }
                set
                {
                    _stabilitySampleCount = value;
                    foreach (WChannel channel in _channels)
                    {
                        channel.GraphSetup.StabilitySampleCount = value;
                    }
                    if (StabilitySampleCountChangedEvent != null) { StabilitySampleCountChangedEvent(); }
                }
            }
            public event Action StabilitySampleCountChangedEvent;
        }


        /// <summary>
        /// Source of channels and events; set to null on Dispose, which makes
        /// onChannelSelectionChanged return early.
        /// </summary>
        private WChannelGroup _channelGroup;
        /// <summary>
        /// Channels with attached handlers, kept in the group's order by inserting at the event's
        /// index; in Separate mode entry i belongs to graph i.
        /// </summary>
        private List<WChannel> _registeredChannels = new List<WChannel>();
        /// <summary>
        /// Earliest timestamp seen across channels, used as the common zero of time axes; null
        /// until a channel reports timestamps.
        /// </summary>
        private DateTime? _zeroTime;
        /// <summary>
        /// Latest timestamp seen; DateTime(0) marks "no data", so any real timestamp is greater and
        /// replaces it.
        /// </summary>
        private DateTime _maxTime = new DateTime(0);
        private ObservableCollection<GraphBaseViewModel> _graphViewModels = new ObservableCollection<GraphBaseViewModel>();
        /// <summary>
        /// Exists only in Merged mode. It is nulled on every display-mode change so the next merge
        /// is seeded afresh from the then-selected channel.
        /// </summary>
        private MergedGraphSetup _mergedGraphSetup;
        private GraphDisplayMode _displayMode;
        /// <summary>
        /// Holds, per channel, the unsubscribe actions created in registerChannel, so they can
        /// later be run for that channel alone.
        /// </summary>
        private ChannelCleanupHandlers _cleanupHandlers = new ChannelCleanupHandlers();


        /// <summary>
        /// Subscribes to group events first, then replays the group's current channels through
        /// onChannelsAdded at index 0. The existing and future channels thus go through the same
        /// code path.
        /// </summary>
        public GraphContainerViewModel(WChannelGroup channelGroup, ChannelWindowViewModel channelWindowVM)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel ctor begin");

            _channelGroup = channelGroup;

            Logging = channelWindowVM.Logging;


            _channelGroup.ChannelsAddedEvent += onChannelsAdded;
            _channelGroup.ChannelRemovedEvent += onChannelRemoved;
            _channelGroup.ChannelSelectionChangedEvent += onChannelSelectionChanged;
            _channelGroup.GraphSetup.DisplayModeChangedEvent += onGraphDisplayModeChanged;
            
            // Must be read before onChannelsAdded runs, since that method chooses between
            // per-channel graphs and a merged graph from this field.
            _displayMode = _channelGroup.GraphSetup.DisplayMode;


            onChannelsAdded(0, channelGroup.Channels);
            onChannelSelectionChanged();


            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel ctor end");
        }

        /// <summary>
        /// Graphs are detached and disposed before the group events are removed, and the
        /// per-channel data and type handlers are released through the cleanup handlers.
        /// </summary>
        public override void Dispose()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel Dispose begin");

            for (int i = 0; i < _graphViewModels.Count; i++)
            {
                _graphViewModels[i].ApplyToAllEvent -= onApplyToAllEvent;
                _graphViewModels[i].Dispose();
            }
            GraphViewModels.Clear();

            _channelGroup.ChannelsAddedEvent -= onChannelsAdded;
            _channelGroup.ChannelRemovedEvent -= onChannelRemoved;
            _channelGroup.ChannelSelectionChangedEvent -= onChannelSelectionChanged;
            _channelGroup.GraphSetup.DisplayModeChangedEvent -= onGraphDisplayModeChanged;

            _cleanupHandlers.Dispose();

            // Nulling the group makes late selection callbacks return early in
            // onChannelSelectionChanged.
            _channelGroup = null;

            base.Dispose();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel Dispose end");
        }


        /// <summary>
        /// Replacing the collection raises a property change so bound views switch to the new
        /// instance; adding or removing items is reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<GraphBaseViewModel> GraphViewModels
        {
            get
            {
                return _graphViewModels;
            }
            set
            {
                _graphViewModels = value;
                OnPropertyChanged("GraphViewModels");
            }
        }

        public ILoggingViewModel Logging { get; private set; }

        public string Name { get { return "GraphContainerView"; } }


        /// <summary>
        /// Leaving Merged mode is always allowed, and so is any change with no channels. Otherwise
        /// merging needs a type taken from the selected channel, or from the first registered
        /// channel when none is selected. That type must support several channels and be available
        /// on every registered channel. Example: the selected channel is Line, and one channel
        /// lacks Line, so the result is false.
        /// </summary>
        public bool CanChangeDisplayMode
        {
            get
            {
                if (_displayMode == GraphDisplayMode.Merged)
                {
                    return true;
                }
                if (_registeredChannels.Count == 0)
                {
                    return true;
                }

                // _channelGroup is checked because the property can be read by bindings after
                // Dispose has nulled it.
                GraphType type;
                if (_channelGroup != null && _channelGroup.SelectedChannel != null)
                {
                    type = _channelGroup.SelectedChannel.GraphSetup.Type;
                }
                else
                {
                    type = _registeredChannels[0].GraphSetup.Type;
                }

                if (!type.CanMultiChannel)
                {
                    return false;
                }

                foreach (WChannel channel in _registeredChannels)
                {
                    if (!channel.GraphSetup.AvailableGraphTypes.Contains(type))
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        public event Action CanChangeDisplayModeChangedEvent;

        /// <summary>
        /// Raised after any change to channels, graph types or display mode that can alter
        /// CanChangeDisplayMode.
        /// </summary>
        private void onCanChangeDisplayModeChanged()
        {
            if (CanChangeDisplayModeChangedEvent != null) { CanChangeDisplayModeChangedEvent(); }
        }


        /// <summary>
        /// Each handler is a lambda that captures the channel, so one method serves all channels.
        /// The same delegate instance is kept in a cleanup action, because removing an event
        /// handler only works with the instance that was added.
        /// </summary>
        private void registerChannel(int index, WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel registerChannel begin " + index + " " + channel.Id.Value);

            Action newDataDelegate = () => onNewData(channel);
            channel.NewDataEvent += newDataDelegate;
            _cleanupHandlers.Add(channel, () => { channel.NewDataEvent -= newDataDelegate; });

            Action dataClearedDelegate = () => onDataCleared(channel);
            channel.DataClearedEvent += dataClearedDelegate;
            _cleanupHandlers.Add(channel, () => { channel.DataClearedEvent -= dataClearedDelegate; });

            Action graphTypeChangedDelegate = () => onChannelGraphTypeChanged(channel);
            channel.GraphSetup.TypeChangedEvent += graphTypeChangedDelegate;
            _cleanupHandlers.Add(channel, () => { channel.GraphSetup.TypeChangedEvent -= graphTypeChangedDelegate; });

            Action availableGraphTypesChangedDelegate = () => onAvailableGraphTypesChanged(channel);
            channel.GraphSetup.AvailableGraphTypesChangedEvent += availableGraphTypesChangedDelegate;
            _cleanupHandlers.Add(channel, () => { channel.GraphSetup.AvailableGraphTypesChangedEvent -= availableGraphTypesChangedDelegate; });


            // Inserting at the group's index keeps _registeredChannels in the same order as the
            // group's channel list and, in Separate mode, the graph list.
            _registeredChannels.Insert(index, channel);


            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel registerChannel end " + index);
        }

        /// <summary>
        /// Runs the channel's stored unsubscribe actions before dropping it, so later events from
        /// that channel no longer reach this object.
        /// </summary>
        private void unregisterChannel(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel unregisterChannel begin " + channel.Id.Value);

            _cleanupHandlers.Cleanup(channel);
            _registeredChannels.Remove(channel);

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel unregisterChannel end");
        }


        /// <summary>
        /// Wraps the channel's own setup together with the group setup. Pulse graphs in a log
        /// channel group receive the channel through AddChannels, the same path the merged Pulse
        /// case uses, while every other case uses AddChannel. The new graph then selects its only
        /// channel.
        /// </summary>
        private GraphBaseViewModel createSingleChannelGraphViewModel(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel createSingleChannelGraphViewModel begin " + channel.Id.Value);

            SingleChannelGraphSetup setup = new SingleChannelGraphSetup(_channelGroup.GraphSetup, channel.GraphSetup, this);
            GraphBaseViewModel graph = createGraphViewModel(setup);
            if(_channelGroup is WLogChannelGroup &&
                channel.GraphSetup.Type == GraphType.Pulse)
            {
                graph.AddChannels(new List<WChannel>() { channel });
            }
            else
            {
                graph.AddChannel(channel);
            }
            graph.SelectChannel(channel);

            return graph;
        }

        /// <summary>
        /// Keeps at most one merged graph. With no channels it removes any existing graph. With
        /// channels but no graph it creates one, first building the merged setup from the selected
        /// channel, or the group's first channel, when none exists. An existing graph is left as it
        /// is, so callers add channels to _graphViewModels[0] afterwards.
        /// </summary>
        private void arrangeMergedGraphViewModel()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel arrangeMergedGraphViewModel begin");

            // removeGraphViewModel returns early when the list is empty, so this is safe when no
            // merged graph exists.
            if (_registeredChannels.Count == 0)
            {
                removeGraphViewModel(0);
            }
            else if (_graphViewModels.Count == 0)
            {
                if (_mergedGraphSetup == null)
                {
                    IGraphChannelSetup initialChannelSetup;
                    if (_channelGroup.SelectedChannel != null)
                    {
                        initialChannelSetup = _channelGroup.SelectedChannel.GraphSetup;
                    }
                    else
                    {
                        initialChannelSetup = _channelGroup.Channels.First().GraphSetup;
                    }

                    _mergedGraphSetup = new MergedGraphSetup(_channelGroup.GraphSetup, initialChannelSetup);
                    // The merged setup's type changes are routed to onMergedGraphTypeChanged,
                    // which rebuilds the graph or falls back to Separate mode.
                    _mergedGraphSetup.TypeChangedEvent += onMergedGraphTypeChanged;
                }

                addGraphViewModel(createGraphViewModel(_mergedGraphSetup));
            }

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel arrangeMergedGraphViewModel end");
        }

        /// <summary>
        /// Picks the view-model class from the setup's type, with Line and any unmatched type both
        /// giving a Graph2DViewModel. For log viewers the time limits are recomputed first, so the
        /// current _zeroTime and _maxTime are the ones passed to a new 2D graph.
        /// </summary>
        private GraphBaseViewModel createGraphViewModel(ISingleGraphSetup setup)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel createGraphViewModel begin");

            if (setup.IsLogViewer)
            {
                updateTimeLimits();
            }

            if (setup.Type == GraphType.Line)
            {
                return new Graph2DViewModel(setup, _channelGroup, _zeroTime, _maxTime);
            }
            if (setup.Type == GraphType.Exposure)
            {
                return new GraphExposureViewModel(setup);
            }
            if (setup.Type == GraphType.Histogram)
            {
                return new GraphHistogramViewModel(setup, _channelGroup);
            }
            if (setup.Type == GraphType.Pulse)
            {
                return new GraphPulseViewModel(setup, _channelGroup);
            }
            if (setup.Type == GraphType.Needle)
            {
                return new GraphGaugeViewModel(setup);
            }
            if (setup.Type == GraphType.Position)
            {
                return new GraphPositionViewModel(setup);
            }
            if (setup.Type == GraphType.Stability)
            {
                return new GraphStabilityViewModel(setup, _channelGroup);
            }
            return new Graph2DViewModel(setup, _channelGroup, _zeroTime, _maxTime);
        }

        /// <summary>
        /// Every graph added to the list gets the apply-to-all handler; each removal path detaches
        /// it again before disposing the graph.
        /// </summary>
        private void addGraphViewModel(GraphBaseViewModel graph)
        {
            graph.ApplyToAllEvent += onApplyToAllEvent;
            _graphViewModels.Add(graph);
        }


        /// <summary>
        /// True only in Separate mode with at least two channels, because only then is there
        /// another graph to apply a type to.
        /// </summary>
        public bool CanApplyToAll
        {
            get
            {
                return _displayMode == GraphDisplayMode.Separate && _registeredChannels.Count > 1;
            }
        }
        public event Action CanApplyToAllChangedEvent;

        /// <summary>
        /// Gives the chosen type to every other channel that supports it and skips those that
        /// already have it. Each change raises that channel's TypeChangedEvent, so
        /// onChannelGraphTypeChanged rebuilds the matching graph. Example: with channels Line,
        /// Histogram and Pulse, where the Pulse channel lacks Line, applying Line changes only the
        /// Histogram channel.
        /// </summary>
        private void onApplyToAllEvent(GraphType graphType)
        {
            foreach (WChannel channel in _registeredChannels)
            {
                if (channel.GraphSetup.Type.Id != graphType.Id &&
                    channel.GraphSetup.AvailableGraphTypes.Contains(graphType))
                {
                    channel.GraphSetup.Type = graphType;
                }
            }
        }

        private void onCanApplyToAllChanged()
        {
            if (CanApplyToAllChangedEvent != null) { CanApplyToAllChangedEvent(); }
        }
        

        /// <summary>
        /// Used in Separate mode so a graph lands at the same index as its channel in
        /// _registeredChannels.
        /// </summary>
        private void insertGraphViewModel(int index, GraphBaseViewModel graph)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel insertGraphViewModel begin " + index);

            graph.ApplyToAllEvent += onApplyToAllEvent;
            _graphViewModels.Insert(index, graph);

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel insertGraphViewModel end " + index);
        }

        private void removeAllGraphViewModels()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel removeAllGraphViewModels begin");

            for (int i = 0; i < _graphViewModels.Count; i++)
            {
                _graphViewModels[i].ApplyToAllEvent -= onApplyToAllEvent;
                _graphViewModels[i].Dispose();
            }
            _graphViewModels.Clear();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel removeAllGraphViewModels end");
        }

        /// <summary>
        /// Does nothing on an empty list. A non-empty list still needs a valid index, which the
        /// callers take from _registeredChannels.
        /// </summary>
        private void removeGraphViewModel(int index)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel removeGraphViewModel begin " + index);

            if (_graphViewModels.Count == 0)
            {
                return;
            }

            _graphViewModels[index].ApplyToAllEvent -= onApplyToAllEvent;
            _graphViewModels[index].Dispose();
            _graphViewModels.RemoveAt(index);

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel removeGraphViewModel end " + index);
        }

        /// <summary>
        /// Clears all graphs and rebuilds them for the current display mode. In Merged mode each
        /// channel is added to the merged setup before its graph. The first channel that cannot
        /// merge sets the group to Separate mode and stops the rebuild, leaving a rebuild of the
        /// separate graphs to the display-mode change handling.
        /// </summary>
        private void recreateAllGraphViewModels()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel recreateAllGraphViewModels begin");

            removeAllGraphViewModels();
            if (_displayMode == GraphDisplayMode.Separate)
            {
                foreach(WChannel channel in _registeredChannels)
                {
                    addGraphViewModel(createSingleChannelGraphViewModel(channel));
                }
            }
            else
            {
                arrangeMergedGraphViewModel();
                // Pulse graphs in a log channel group take all channels in one AddChannels call.
                // This branch does not check CantMerge.
                if (_channelGroup is WLogChannelGroup && _mergedGraphSetup.Type == GraphType.Pulse)
                {
                    foreach (WChannel channel in _registeredChannels)
                    {
                        _mergedGraphSetup.Add(channel);
                    }
                    _graphViewModels[0].AddChannels(_registeredChannels);
                }
                else
                {
                    foreach (WChannel channel in _registeredChannels)
                    {
                        _mergedGraphSetup.Add(channel);
                        if (_mergedGraphSetup.CantMerge)
                        {
                            // return, not break, skips the selection refresh below; the graph list
                            // here is partly built for a mode that is being abandoned.
                            _channelGroup.GraphSetup.DisplayMode = GraphDisplayMode.Separate;
                            return;
                        }
                        _graphViewModels[0].AddChannel(channel);
                    }
                }
            }
            // The selection refresh resynchronises the merged graph's selected channel and the
            // per-graph selection flags with the rebuilt graphs.
            onChannelSelectionChanged();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel recreateAllGraphViewModels end");
        }


        /// <summary>
        /// Registers all new channels before creating graphs, so _registeredChannels is complete
        /// when graphs or the merged setup read it. Separate mode inserts one graph per channel at
        /// the matching index. Merged mode adds the channels to the single merged graph. The three
        /// change notifications at the end run in every case.
        /// </summary>
        private void onChannelsAdded(int index, IEnumerable<WChannel> channels)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelsAdded begin");


            {
                // The loop index starts at the group's insertion index. Channels inserted at 2
                // therefore take indices 2, 3 and so on, and later channels shift up.
                int i = index;
                foreach (WChannel channel in channels)
                {
                    registerChannel(i, channel);
                    i++;
                }
            }

            if (_displayMode == GraphDisplayMode.Separate)
            {
                int i = index;
                foreach (WChannel channel in channels)
                {
                    insertGraphViewModel(i, createSingleChannelGraphViewModel(channel));
                    i++;
                }
            }
            else
            {
                // Creates the merged graph only when none exists yet, for example on the first
                // channels added to an empty group.
                arrangeMergedGraphViewModel();
                if (_channelGroup is WLogChannelGroup && _mergedGraphSetup.Type == GraphType.Pulse)
                {
                    foreach (WChannel channel in channels)
                    {
                        _mergedGraphSetup.Add(channel);
                    }
                    _graphViewModels[0].AddChannels(channels);
                }
                else
                {
                    foreach (WChannel channel in channels)
                    {
                        _mergedGraphSetup.Add(channel);
                        if (_mergedGraphSetup.CantMerge)
                        {
                            _channelGroup.GraphSetup.DisplayMode = GraphDisplayMode.Separate;
                            // break, unlike the return in recreateAllGraphViewModels, still lets
                            // the notifications below run. Channels after the one that failed are
                            // not added to the merged graph.
                            break;
                        }
                        _graphViewModels[0].AddChannel(channel);
                    }
                }
            }


            onCanChangeDisplayModeChanged();
            SetIsSelectedChannelProperty();
            onCanApplyToAllChanged();


            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelsAdded end");
        }

        /// <summary>
        /// The index is read before unregistering, because unregisterChannel removes the channel
        /// from _registeredChannels and it then has no index. In Separate mode that index is the
        /// position of the graph to remove.
        /// </summary>
        private void onChannelRemoved(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelRemoved begin " + channel.Id.Value);

            int index = _registeredChannels.IndexOf(channel);
            unregisterChannel(channel);

            onCanChangeDisplayModeChanged();

            if (_displayMode == GraphDisplayMode.Merged)
            {
                // The channel is removed from both the graph and the merged setup.
                // arrangeMergedGraphViewModel then removes the merged graph if this was the last
                // channel; the merged setup itself stays until the display mode changes.
                GraphViewModels[0].RemoveChannel(channel);
                _mergedGraphSetup.Remove(channel);
                arrangeMergedGraphViewModel();
            }
            else if (_displayMode == GraphDisplayMode.Separate)
            {
                removeGraphViewModel(index);
            }
            // A full rescan is needed here, because the removed channel may have held the latest
            // timestamp; the rescan only lowers _maxTime when no channel has any data left.
            updateTimeLimits();
            SetIsSelectedChannelProperty();
            onCanApplyToAllChanged();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelRemoved end");
        }

        /// <summary>
        /// In Merged mode the single graph is never marked. With one channel its only graph is not
        /// marked either, so highlighting appears only when there are several graphs to choose
        /// from. Otherwise graph i is marked when channel i is the group's selected channel,
        /// relying on the matching order of both lists.
        /// </summary>
        private void SetIsSelectedChannelProperty()
        {
            if (_displayMode == GraphDisplayMode.Merged)
            {
                if (_graphViewModels != null && _graphViewModels.Count > 0)
                {
                    _graphViewModels[0].IsSelectedChannel = false;
                }
                return;
            }
            if (_registeredChannels.Count == 1)
            {
                _graphViewModels[0].IsSelectedChannel = false;
                return;
            }

            // The extra Count > 1 condition never changes the result, since the single-channel
            // case has already returned.
            for (int i = 0; i < _registeredChannels.Count && _registeredChannels.Count > 1; i++)
            {
                _graphViewModels[i].IsSelectedChannel = _registeredChannels[i] == _channelGroup.SelectedChannel;
            }
        }

        /// <summary>
        /// Runs after the constructor's initial build, after rebuilds, and on group selection
        /// events. In Merged mode it passes the selection to the merged graph; in both modes it
        /// refreshes the selection flags.
        /// </summary>
        private void onChannelSelectionChanged()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelSelectionChanged begin");

            if (_channelGroup == null)
            {
                return;
            }

            if (_displayMode == GraphDisplayMode.Merged && GraphViewModels.Count > 0)
            {
                GraphViewModels[0].SelectChannel(_channelGroup.SelectedChannel);
            }

            SetIsSelectedChannelProperty();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelSelectionChanged end");
        }


        /// <summary>
        /// Only graph types that need time update the limits. The single-channel overload is used
        /// so each data event costs one channel's min/max lookup instead of a scan of the whole
        /// group.
        /// </summary>
        private void onNewData(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onNewData begin " + channel.Id.Value);

            if(channel.GraphSetup.Type.NeedsTime())
            {
                updateTimeLimits(channel);
            }

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onNewData end " + channel.Id.Value);
        }

        /// <summary>
        /// Cleared data can shrink the time range, so the limits are recomputed over all channels.
        /// </summary>
        private void onDataCleared(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onDataCleared begin " + channel.Id.Value);

            updateTimeLimits();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onDataCleared end " + channel.Id.Value);
        }


        /// <summary>
        /// Scans every channel in the group for its min and max timestamps. If none has data, both
        /// limits return to their empty values and every graph is reset. Otherwise _zeroTime is set
        /// only when it is null and _maxTime only grows. Example: channels spanning 100–250 and
        /// 80–200 ticks give min 80 and max 250. A stored zero of 90 is kept, and a stored max of
        /// 300 is kept.
        /// </summary>
        private void updateTimeLimits()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel updateTimeLimits begin");

            DateTime? minTime = null;
            DateTime? maxTime = null;
            foreach (WChannel channel in _channelGroup.Channels)
            {
                DateTime channelMinTime;
                DateTime channelMaxTime;
                if (channel.GetMinMaxTimestamps(out channelMinTime, out channelMaxTime))
                {
                    if (!minTime.HasValue || channelMinTime < minTime)
                    {
                        minTime = channelMinTime;
                    }
                    if (!maxTime.HasValue || channelMaxTime > maxTime)
                    {
                        maxTime = channelMaxTime;
                    }
                }
            }
            // No channel reported timestamps, so graphs get DateTime(0) as their zero while
            // _zeroTime itself goes back to null.
            if (!minTime.HasValue)
            {
                _zeroTime = null;
                _maxTime = new DateTime(0);
                foreach (GraphBaseViewModel graph in GraphViewModels)
                {
                    graph.SetZeroTime(new DateTime(0));
                    graph.SetMaxTime(_maxTime);
                }
            }
            else
            {
                // An existing zero is not moved by a full rescan; only the per-channel overload
                // moves it earlier.
                if (!_zeroTime.HasValue)
                {
                    _zeroTime = minTime;
                    foreach (GraphBaseViewModel graph in GraphViewModels)
                    {
                        graph.SetZeroTime(_zeroTime.Value);
                    }
                }


                if (maxTime.Value > _maxTime)
                {
                    _maxTime = maxTime.Value;
                    foreach (GraphBaseViewModel graph in GraphViewModels)
                    {
                        graph.SetMaxTime(_maxTime);
                    }
                }
            }

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel updateTimeLimits end");
        }

        /// <summary>
        /// Widens the limits with one channel's data. The zero moves only earlier, and the max
        /// moves only later. Example: _zeroTime 100 and _maxTime 250 with channel data 90–300 give
        /// 90 and 300, and each change is pushed to every graph.
        /// </summary>
        private void updateTimeLimits(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel updateTimeLimits begin " + channel.Id.Value);

            DateTime channelMinTime;
            DateTime channelMaxTime;
            if (channel.GetMinMaxTimestamps(out channelMinTime, out channelMaxTime))
            {
                if (!_zeroTime.HasValue || channelMinTime < _zeroTime.Value)
                {
                    _zeroTime = channelMinTime;
                    foreach (GraphBaseViewModel graph in GraphViewModels)
                    {
                        graph.SetZeroTime(_zeroTime.Value);
                    }
                }

                if (channelMaxTime > _maxTime)
                {
                    _maxTime = channelMaxTime;
                    foreach (GraphBaseViewModel graph in GraphViewModels)
                    {
                        graph.SetMaxTime(_maxTime);
                    }
                }
            }

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel updateTimeLimits end " + channel.Id.Value);
        }

        /// <summary>
        /// Maps a clicked graph to its channel by position, using the group's channel list, whose
        /// order registerChannel mirrors. Merged graphs and graphs not in the list leave the
        /// selection unchanged.
        /// </summary>
        public void SelectGraph(GraphBaseViewModel graphVM)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel SelectGraph begin");

            if (_displayMode == GraphDisplayMode.Merged)
            {
                return;
            }

            int index = _graphViewModels.IndexOf(graphVM);
            if (index < 0)
            {
                return;
            }

            // Setting the selected channel is expected to come back through
            // ChannelSelectionChangedEvent, which updates the selection flags.
            _channelGroup.SelectedChannel = _channelGroup.Channels.ElementAt(index);


            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel SelectGraph end");
        }


        /// <summary>
        /// Dropping the merged setup makes the next merge read its settings and type from the
        /// channel selected at that moment, not from an earlier merge.
        /// </summary>
        private void onGraphDisplayModeChanged()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onGraphDisplayModeChanged begin");

            _mergedGraphSetup = null;
            _displayMode = _channelGroup.GraphSetup.DisplayMode;
            recreateAllGraphViewModels();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onGraphDisplayModeChanged end");
        }

        /// <summary>
        /// Ignored in Merged mode, where the merged setup drives every channel's type and
        /// onMergedGraphTypeChanged rebuilds. In Separate mode the channel's graph is replaced at
        /// the same index by one of the new type.
        /// </summary>
        private void onChannelGraphTypeChanged(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelGraphTypeChanged begin " + channel.Id.Value);

            if (_displayMode == GraphDisplayMode.Merged)
            {
                return;
            }
            int index = _registeredChannels.IndexOf(channel);
            removeGraphViewModel(index);
            insertGraphViewModel(index, createSingleChannelGraphViewModel(channel));
            onCanChangeDisplayModeChanged();
            SetIsSelectedChannelProperty();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onChannelGraphTypeChanged end");
        }

        /// <summary>
        /// A channel that loses the merged graph's type can no longer share the merged graph, so
        /// the group falls back to Separate mode. CanChangeDisplayMode is re-announced in every
        /// mode.
        /// </summary>
        private void onAvailableGraphTypesChanged(WChannel channel)
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onAvailableGraphTypesChanged begin " + channel.Id.Value);

            if (_displayMode == GraphDisplayMode.Merged &&
                !channel.GraphSetup.AvailableGraphTypes.Contains(_mergedGraphSetup.Type))
            {
                _channelGroup.GraphSetup.DisplayMode = GraphDisplayMode.Separate;
            }
            onCanChangeDisplayModeChanged();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onAvailableGraphTypesChanged end " + channel.Id.Value);
        }

        /// <summary>
        /// Reacts to a type change made through the merged setup. If any channel refused the type,
        /// the group falls back to Separate mode. Otherwise all graphs are rebuilt;
        /// _mergedGraphSetup is kept, so the new merged graph keeps the current settings.
        /// </summary>
        private void onMergedGraphTypeChanged()
        {
            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onMergedGraphTypeChanged begin");

            if (_mergedGraphSetup.CantMerge)
            {
                _channelGroup.GraphSetup.DisplayMode = GraphDisplayMode.Separate;
                onCanChangeDisplayModeChanged();
                return;
            }
            recreateAllGraphViewModels();

            AppTrace.Trace(Module.UISystem, Level.Verbose, "GraphContainerViewModel onMergedGraphTypeChanged end");
        }
    }
}
