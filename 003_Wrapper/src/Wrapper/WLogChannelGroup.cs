using System.Collections.Generic;

namespace Wrapper
{
    /// <summary>
    /// Channel group read from a log file.
    /// </summary>
    public class WLogChannelGroup : WChannelGroup
    {
        internal delegate bool onLogReaderProgressDelegate(int progress);

        private readonly List<WLogChannel> m_channels = new List<WLogChannel>();

        public override IEnumerable<WChannel> Channels { get { return m_channels; } }
    }
}
