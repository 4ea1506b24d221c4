using System;

namespace Wrapper
{
    public unsafe partial class WHeadChannel
    {
        /// <summary>
        /// Head events are handled on the dispatcher of the thread that creates the channel.
        /// </summary>
        internal WHeadChannel(CHeadChannel* channel, GraphChannelSetup graphSetup, HeadInfo info)
            : base((CChannel*)channel, graphSetup)
        {
            m_info = info;
            m_dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        private void handleEvents() { m_channel->HandleEvents(); GC.KeepAlive(this); }
        private void handleIdleEvents() { m_channel->HandleIdleEvents(); GC.KeepAlive(this); }
    }
}
