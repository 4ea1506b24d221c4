/*
 * Creates an ExposureGraphData collector, hooks SetData to its SetDataEvent and passes every
 * channel added to or removed from the graph on to it. Reports from the collector come back
 * through SetData, which formats them with the selected channel and publishes the text as
 * Exposure. Clearing the data or changing the calculations resets the collector and empties the
 * text. Dispose unhooks the event first, then removes each channel, then disposes the collector,
 * and only then calls the base.
 */
using System.Collections.Generic;
using Wrapper;

namespace Antelope
{
    /// <summary>
    /// View model for the exposure graph: shows the exposure that an ExposureGraphData collector
    /// gathers for the selected channel, formatted by that channel.
    /// </summary>
    public class GraphExposureViewModel : GraphBaseViewModel
    {
        private ExposureGraphData _exposureGraphData;
        private string _exposure = string.Empty;

        public GraphExposureViewModel(ISingleGraphSetup setup)
            : base(setup)
        {
            AppTrace.Trace(Module.GraphExposure, Level.Info, "GraphExposureViewModel ctor begin");

            _exposureGraphData = new ExposureGraphData();
            _exposureGraphData.SetDataEvent += SetData;

            AppTrace.Trace(Module.GraphExposure, Level.Info, "GraphExposureViewModel ctor end");
        }

        public override void Dispose()
        {
            AppTrace.Trace(Module.GraphExposure, Level.Info, "GraphExposureViewModel Dispose begin");

            // Unhooking before the channels are removed means no report raised during teardown can
            // reach SetData and update Exposure.
            _exposureGraphData.SetDataEvent -= SetData;
            // Copied first because RemoveChannel changes _channelList.
            foreach (WChannel channel in new List<WChannel>(_channelList))
            {
                RemoveChannel(channel);
            }
            // The collector is disposed only after every channel has been taken out of it.
            _exposureGraphData.Dispose();

            base.Dispose();

            AppTrace.Trace(Module.GraphExposure, Level.Info, "GraphExposureViewModel Dispose end");
        }

        public override string Name { get { return "GraphExposure"; } }

        /// <summary>
        /// The exposure as the selected channel formats it; empty until the collector reports.
        /// </summary>
        public string Exposure
        {
            get { return _exposure; }
            private set
            {
                _exposure = value;
                OnPropertyChanged("Exposure");
            }
        }

        public void SetData(GraphData? exposure)
        {
            // A report without a value, or one that arrives while no channel is selected, leaves
            // the previous Exposure text in place.
            if (exposure.HasValue && SelectedChannel != null)
            {
                Exposure = SelectedChannel.BuildNumericResult(exposure.Value).numericStr;
            }
        }

        public override void AddChannel(WChannel channel)
        {
            AppTrace.Trace(Module.GraphExposure, Level.Info, "GraphExposureViewModel AddChannel begin " + channel.Id.Value.ToString());
            base.AddChannel(channel);
            // Each added channel becomes the selected one, so the channel added last is the one
            // that formats the exposure.
            SelectedChannel = channel;
            _exposureGraphData.AddChannel(channel);
            AppTrace.Trace(Module.GraphExposure, Level.Info, "GraphExposureViewModel AddChannel end " + channel.Id.Value.ToString());
        }

        public override void RemoveChannel(WChannel channel)
        {
            // A null channel is ignored rather than passed to the collector or the base.
            if (channel == null)
            {
                return;
            }
            // The collector lets go of the channel before the base drops it from the graph's
            // channel list.
            _exposureGraphData.RemoveChannel(channel);
            base.RemoveChannel(channel);
        }

        protected override void onDataCleared(WChannel channel)
        {
            _exposureGraphData.Clear();
            // The empty text matches the state before the collector's first report.
            Exposure = string.Empty;
        }

        protected override void onCalculationsChanged(WChannel channel)
        {
            base.onCalculationsChanged(channel);
            // A change of calculations is treated as a data clear once the base has handled it, so
            // no result formatted the old way stays on screen.
            onDataCleared(channel);
        }
    }
}
