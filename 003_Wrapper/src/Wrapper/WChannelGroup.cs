using System;
using System.Collections.Generic;
using System.Linq;

namespace Wrapper
{
    /// <summary>
    /// Base of the live and log channel groups: the channels, their lookup by id, the selected
    /// channel, and the graph setup the group's graphs share. Adding and removing channels and
    /// changing the selection are reported through events.
    /// </summary>
    public abstract class WChannelGroup
    {
        internal delegate void onChannelSelectionChangedDelegate();
        internal unsafe delegate void onChannelsAddedDelegate(std.fz* channels);
        internal unsafe delegate void onChannelRemovedDelegate(CChannel* channel);

        private WChannel m_selectedChannel;
        private readonly SharedGraphSetup m_graphSetup;

        protected WChannelGroup(bool isLogViewer)
        {
            m_graphSetup = new SharedGraphSetup(isLogViewer);
        }

        public abstract IEnumerable<WChannel> Channels { get; }

        public SharedGraphSetup GraphSetup { get { return m_graphSetup; } }

        /// <summary>
        /// Raised with the place of the first added channel among Channels, and the added channels.
        /// </summary>
        public event Action<int, IEnumerable<WChannel>> ChannelsAddedEvent;

        /// <summary>
        /// Raised once the channel has left the group and, if it was selected, the selection.
        /// </summary>
        public event Action<WChannel> ChannelRemovedEvent;

        public event Action ChannelSelectionChangedEvent;

        protected void raise_ChannelsAddedEvent(int index, IEnumerable<WChannel> channels)
        {
            Action<int, IEnumerable<WChannel>> handler = ChannelsAddedEvent;
            if (handler != null) handler(index, channels);
        }

        protected void raise_ChannelRemovedEvent(WChannel channel)
        {
            if (m_selectedChannel == channel)
                SelectedChannel = null;
            Action<WChannel> handler = ChannelRemovedEvent;
            if (handler != null) handler(channel);
        }

        public abstract void RemoveChannel(WChannel channel);

        public virtual WChannel GetChannel(ChannelId id)
        {
            return Channels.FirstOrDefault(c => c.Id == id);
        }

        public virtual WHeadChannel GetHeadChannel(ChannelId id)
        {
            return GetChannel(id) as WHeadChannel;
        }

        public virtual WMathChannel GetMathChannel(ChannelId id)
        {
            return GetChannel(id) as WMathChannel;
        }

        /// <summary>
        /// Setting the channel already selected changes nothing and raises nothing.
        /// </summary>
        public virtual WChannel SelectedChannel
        {
            get { return m_selectedChannel; }
            set
            {
                if (m_selectedChannel == value)
                    return;
                m_selectedChannel = value;
                Action handler = ChannelSelectionChangedEvent;
                if (handler != null) handler();
            }
        }

        public virtual WHeadChannel SelectedHeadChannel
        {
            get { return m_selectedChannel as WHeadChannel; }
            set { SelectedChannel = value; }
        }

        public virtual void StartMeasurement() { }

        public virtual void StopMeasurement() { }

        /// <summary>
        /// Clears the collected data of every channel.
        /// </summary>
        public virtual unsafe void ClearData()
        {
            foreach (WChannel channel in Channels)
                CSharpWrapper.WClearData(channel.GetNative());
        }

        /// <summary>
        /// A setup over the range 0 to max offering the graph types the channel's mode allows
        /// here, the first of them chosen.
        /// </summary>
        internal static unsafe GraphChannelSetup MakeGraphSetup(CChannel* channel, bool logViewer, bool hasTime, double max)
        {
            List<GraphType> types = GraphType.s_all.Where(GraphTypeFilters.CanShowInModeFunc.Make(channel->m_mode, logViewer, hasTime)).ToList();
            return Module1.fga(channel, GraphChannelSetupType.GRAPH_SETUP_DEFAULT, new IGraphChannelSetup.Range(0, max)).MakeSetup(types[0], types);
        }
    }
}
