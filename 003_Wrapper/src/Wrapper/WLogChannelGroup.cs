using System;
using System.Collections.Generic;

namespace Wrapper
{
    /// <summary>
    /// Channel group read from a log file. Statistics over a time span (or, in a file uploaded
    /// from an instrument, a pulse range) are computed by the core on request.
    /// </summary>
    public class WLogChannelGroup : WChannelGroup
    {
        internal delegate bool onLogReaderProgressDelegate(int progress);

        private unsafe readonly CLogChannelGroup* m_native;

        private readonly List<WLogChannel> m_channels = new List<WLogChannel>();

        internal unsafe WLogChannelGroup(CLogChannelGroup* native)
            : base(true)
        {
            m_native = native;
            for (int i = 0; i < native->m_channelCount; i++)
            {
                CChannel* channel = &native->m_channels[i].m_channel;
                m_channels.Add(new WLogChannel(&native->m_channels[i], MakeGraphSetup(channel, true, channel->m_hasTimestamps, 1.0)));
            }
        }

        internal unsafe CLogChannelGroup* GetNative()
        {
            return m_native;
        }

        public override IEnumerable<WChannel> Channels { get { return m_channels; } }

        public override void RemoveChannel(WChannel channel)
        {
            if (m_channels.Remove(channel as WLogChannel))
                raise_ChannelRemovedEvent(channel);
        }

        public unsafe bool IsUploadedFile { get { var ret = m_native->m_isUploadedFile; GC.KeepAlive(this); return ret; } }
        public unsafe bool IsTurboMode { get { var ret = m_native->m_isTurboMode; GC.KeepAlive(this); return ret; } }

        /// <summary>
        /// Only a UTF-8 file can have its comment changed.
        /// </summary>
        public unsafe bool IsUTF8Format { get { var ret = m_native->m_isUTF8Format; GC.KeepAlive(this); return ret; } }

        /// <summary>
        /// Bytes of UTF-8 the comment line holds, as many as a live log writes.
        /// </summary>
        public int MaxNoteSize { get { return 60; } }

        public unsafe string UserComment { get { var ret = new string(m_native->m_userComment); GC.KeepAlive(this); return ret; } }

        public unsafe void ChangeCommentLineInFile(string fileName, string comment)
        {
            fixed (char* file = fileName, text = comment)
                m_native->ChangeCommentLineInFile(file, text);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Statistics of the channel over the readings from one time to another.
        /// </summary>
        public unsafe void UpdateStatisticsRegular(WLogChannel channel, DateTime from, DateTime to)
        {
            m_native->UpdateStatisticsRegular(channel.m_channel, from.Ticks, to.Ticks);
            GC.KeepAlive(this);
        }

        public unsafe void ClearStatisticsRegular(WLogChannel channel)
        {
            m_native->ClearStatisticsRegular(channel.m_channel);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Statistics of every channel over the pulses from firstPulse up to lastPulse, from the
        /// figures the instrument recorded with the file.
        /// </summary>
        public unsafe void updateStatisticsUploaded(int firstPulse, int lastPulse)
        {
            m_native->UpdateStatisticsUploaded(firstPulse, lastPulse);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// True when the uploaded file holds the figures updateStatisticsUploaded needs.
        /// </summary>
        public unsafe bool VerifyUploadedFileForStats()
        {
            bool ret = m_native->VerifyUploadedFileForStats();
            GC.KeepAlive(this);
            return ret;
        }
    }
}
