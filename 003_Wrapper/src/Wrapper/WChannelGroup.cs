using System.Collections.Generic;
using System.Linq;

namespace Wrapper
{
    /// <summary>
    /// Base of the live and log channel groups: the channels, their lookup by id and the selected
    /// channel.
    /// </summary>
    public abstract class WChannelGroup
    {
        internal delegate void onChannelSelectionChangedDelegate();
        internal unsafe delegate void onChannelsAddedDelegate(std.fz* channels);
        internal unsafe delegate void onChannelRemovedDelegate(CChannel* channel);

        private WChannel m_selectedChannel;

        public abstract IEnumerable<WChannel> Channels { get; }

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

        public virtual WChannel SelectedChannel
        {
            get { return m_selectedChannel; }
            set { m_selectedChannel = value; }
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
    }
}
