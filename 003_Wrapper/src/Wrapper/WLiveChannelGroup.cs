/*
 * Wraps a native live channel group for the managed side. The constructor builds one WHeadChannel
 * for each native head channel, with the settings loaded for its head serial number, and a channel
 * log over the same native group. Channels lists the head channels and then the math channels.
 * Lookups by id search the head channels first and then the math channels. Adding or removing a
 * math channel goes through the native group and raises the base class's events. Logging turns the
 * window and application settings into a CLogConfig for the channel log. Dispose saves each head
 * channel's settings, then disposes the math channels, the head channels and the log, each step in
 * a finally so that a failure still lets the later steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using cliext;
using cliext.impl;

namespace Wrapper
{
    public unsafe class WLiveChannelGroup : WChannelGroup, IDisposable
    {
        private CLiveChannelGroup* m_pLiveChannelGroup;

        private readonly WChannelsLog m_WchannelsLog;

        private readonly CloneableHeadChannelList m_headChannels;

        private readonly MathChannelVector m_mathChannels;

        /// <summary>
        /// One head channel for each head channel of the native group, with the settings saved
        /// for its head the last time it was open.
        /// </summary>
        internal WLiveChannelGroup(CLiveChannelGroup* native)
            : base(false)
        {
            // The native group is not released by this class: Dispose never touches it.
            // AppMain.CloseChannelGroup asks the core to close it after disposing the wrapper.
            m_pLiveChannelGroup = native;
            m_headChannels = new CloneableHeadChannelList();
            m_mathChannels = new MathChannelVector();
            // The log is constructed in memory sized by sizeof(CChannelsLog) and bound to the same
            // native group; Dispose releases it last.
            m_WchannelsLog = new WChannelsLog(Module1.ConstructChannelsLog((CChannelsLog*)Module1.@new((uint)sizeof(CChannelsLog)), native));
            for (int i = 0; i < native->m_headChannelCount; i++)
            {
                CHeadChannel* channel = &native->m_headChannels[i];
                // Each native head channel is cast to CChannel* for MakeGraphSetup. Settings are
                // loaded before the channel is inserted, so it joins the list already configured.
                WHeadChannel headChannel = new WHeadChannel(channel, MakeGraphSetup((CChannel*)channel, false, true, Module1.hmr(channel)), new HeadInfo(Module1.hln(channel)));
                Settings.AppChannelSettings.Load(headChannel.HeadSerialNumber, headChannel);
                // Inserting at size() appends, so head channel i of the native group stays element
                // i here.
                m_headChannels.insert_n(m_headChannels.size(), 1, headChannel);
            }
        }

        internal CLiveChannelGroup* GetNative()
        {
            return m_pLiveChannelGroup;
        }

        private void SaveChannelSettings()
        {
            // Walks from offset 0 up to end, saving each head channel's settings under its head
            // serial number; an empty list saves nothing.
            var end = ((HeadChannelVectorImpl)m_headChannels).end();
            var channel = new HeadChannelIterator { _Mycont = m_headChannels, _Myoffset = 0 };
            while (!channel.equal_to(ref end))
            {
                WHeadChannel headChannel = channel.get_ref();
                Settings.AppChannelSettings.Save(headChannel.HeadSerialNumber, headChannel);
                channel.next();
            }
            GC.KeepAlive(this);
        }

        #region public members

        /// <summary>
        /// The id is read from the native group on each call. AppMain uses it as the key of its
        /// channel group dictionary.
        /// </summary>
        public int Id { get { var ret = m_pLiveChannelGroup->m_id; GC.KeepAlive(this); return ret; } }

        public override IEnumerable<WChannel> Channels
        {
            get
            {

                // Cast and Concat are lazy, so the sequence is built when it is enumerated and
                // reflects channels added or removed after the getter returns. Head channels
                // always come before math channels.
                var all = m_mathChannels.Cast<WChannel>();
                var channels = m_headChannels
                    .Cast<WChannel>()
                    .Concat(all);
                GC.KeepAlive(this);
                return channels;
            }
        }

        public override WChannel GetChannel(ChannelId id)
        {
            var headChannel = GetHeadChannel(id);
            // A null head result falls through to the math channels, so a channel that matches
            // neither comes back null.
            if (headChannel != null) return headChannel;
            return GetMathChannel(id);
        }

        public IEnumerable<WHeadChannel> HeadChannels { get{return m_headChannels;}}
        public override WHeadChannel GetHeadChannel(ChannelId id)
        {
            var model = new ChannelFilters.HasId { id = id };
            var end = ((HeadChannelVectorImpl)m_headChannels).end();
            var begin = new HeadChannelIterator { _Mycont = m_headChannels, _Myoffset = 0 };
            // When no head channel has the id, the search returns the end position, which the next
            // step turns into null.
            var channel = Module1.FindFirstMatchingIdIterator(Module1.ToContainerIterator(begin), Module1.ToContainerIterator(end), model)
                .op_Implicit();

            var result = channel.equal_to(ref end)
                ? null
                : channel.get_ref();

            GC.KeepAlive(this);
            return result;
        }

        public override WHeadChannel SelectedHeadChannel
        {
            set
            {
                // Only a setter is defined here; it forwards to the base SelectedChannel.
                SelectedChannel = value;
            }
        }
        public IEnumerable<WMathChannel> MathChannels { get { return m_mathChannels; } }

        public override WMathChannel GetMathChannel(ChannelId id)
        {
            var model = new ChannelFilters.HasId { id = id };
            var end = ((MathChannelVectorImpl)m_mathChannels).end();
            var begin = new MathChannelIterator { _Mycont = m_mathChannels, _Myoffset = 0 };
            // Same search as GetHeadChannel, over the math channel vector.
            var channel = Module1.FindFirstMatchingIdVx(Module1.ToContainerIteratorVx(begin), Module1.ToContainerIteratorVx(end), model)
                .op_Implicit();

            var result = channel.equal_to(ref end)
                ? null
                : channel.get_ref();

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Stop The measurement thread
        /// </summary>
        public override void StopMeasurement()
        {
            // AppMain calls this on every group before tidying instruments or resetting devices,
            // and calls StartMeasurement afterwards.
            m_pLiveChannelGroup->StopMeasurement();
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Start The measurement thread
        /// </summary>
        public override void StartMeasurement()
        {
            m_pLiveChannelGroup->StartMeasurement();
            GC.KeepAlive(this);
        }

        public void TreatData()
        {
            m_pLiveChannelGroup->TreatData();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Adds a math channel after the other channels.
        /// </summary>
        public void AddMathChannel()
        {
            // The core creates the math channel. Its graph setup passes 1.0 where head channels
            // pass the value from their native channel.
            CMathChannel* native = m_pLiveChannelGroup->AddMathChannel();
            WMathChannel channel = new WMathChannel(native, MakeGraphSetup((CChannel*)native, false, true, 1.0));
            m_mathChannels.insert_n(m_mathChannels.size(), 1, channel);
            // The index reported is the channel's position in Channels. For example, with 3 head
            // channels and 2 math channels after the insert, 3 + 2 - 1 = 4, the last position.
            raise_ChannelsAddedEvent(m_headChannels.size() + m_mathChannels.size() - 1, new WChannel[] { channel });
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A head channel leaves with its settings saved for its head, as when the group closes. A
        /// channel of another group is left alone.
        /// </summary>
        public override void RemoveChannel(WChannel channel)
        {
            WHeadChannel headChannel = channel as WHeadChannel;
            // Remove returns false for a head channel that is not in this group. That channel then
            // falls to the math branch, where the cast gives null, which matches no element, so
            // the method returns without touching the core.
            if (headChannel != null && ((ICollection<WHeadChannel>)m_headChannels).Remove(headChannel))
                Settings.AppChannelSettings.Save(headChannel.HeadSerialNumber, headChannel);
            else
            {
                // The search stops at size() because the backing array can be longer than the
                // number of channels it holds.
                int index = Array.IndexOf(m_mathChannels._Myarray, channel as WMathChannel, 0, m_mathChannels.size());
                if (index < 0)
                    return;
                // erase_n removes the range from index up to index + 1, which is just this one
                // element.
                m_mathChannels.erase_n(index, index + 1);
            }
            // The channel leaves the core, then the event is raised, and only then is it disposed,
            // so event handlers still see a live channel.
            m_pLiveChannelGroup->RemoveChannel(channel.GetNative());
            raise_ChannelRemovedEvent(channel);
            channel.Dispose();
            GC.KeepAlive(this);
        }
        #endregion

        #region log members

        /// <summary>
        /// Logs the group's channels as the window's settings say: one screen of data is the
        /// graph's time period of readings, or a hundred readings where DefaultHundred is set;
        /// otherwise the stop mode picks the time-out or the reading-count settings.
        /// </summary>
        public void StartLogging(LogPerWindowSettings window, LogPerApplicationSettings application)
        {
            CLogConfig config = new CLogConfig();
            // The strings are pinned only while they are copied into the config's fixed buffers of
            // 260 and 128 characters.
            fixed (char* fileName = window.Filename, note = window.Note)
            {
                Module1.wcsncpy_s(config.fileName, 260, fileName);
                Module1.wcsncpy_s(config.note, 128, note);
            }
            if (window.DefaultStopMode)
            {
                // With DefaultHundred, logging stops after 100 readings. Otherwise it stops after
                // the graph's period in whole seconds; for example, 90.7 s becomes 90. Interval
                // and unlimited keep the values new CLogConfig() gave them.
                config.stopMode = (int)(window.DefaultHundred ? LogStopMode.ReadingCount : LogStopMode.Time);
                config.stopAfter = window.DefaultHundred ? 100 : (int)GraphSetup.TimePeriod.TotalSeconds;
                config.sampleMode = (int)LogSampleMode.Sample;
            }
            else if (window.StopMode == LogStopMode.Time)
            {
                config.stopMode = (int)LogStopMode.Time;
                config.stopAfter = window.TO_StopAfterSeconds;
                config.interval = window.TO_TimeIntervalSec;
                config.sampleMode = (int)window.TO_SampleMode;
                config.unlimited = window.TO_Unlimited;
            }
            else
            {
                config.stopMode = (int)LogStopMode.ReadingCount;
                config.stopAfter = window.AF_StopAfterReadingCount;
                config.interval = window.AF_OneOfIndex;
                config.sampleMode = (int)window.AF_SampleMode;
                config.unlimited = window.AF_Unlimited;
            }
            config.format = (int)application.LogFormat;
            config.flushIntervalSec = application.FlushIntervalSec;
            config.timeResolutionMicrosec = application.TimeResolutionMicrosec;
            m_WchannelsLog.Start(&config);
            GC.KeepAlive(this);
        }

        public void StopLogging()
        {
            m_WchannelsLog.Stop();
            GC.KeepAlive(this);
        }

        public void PauseLogging()
        {
            m_WchannelsLog.Pause();
            GC.KeepAlive(this);
        }

        public WLogStatus CheckLogStatus()
        {
            var status = m_WchannelsLog.CheckLogStatus();
            GC.KeepAlive(this);
            return status;
        }

        public int MaxNoteSize()
        {
            return 60;
        }
        #endregion

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                try
                {
                    // Settings are saved first, while the head channels are still intact, and
                    // before anything is disposed.
                    SaveChannelSettings();
                }
                finally
                {
                    // Each dispose sits in the finally of the one before it, so an exception in
                    // one step does not skip the rest.
                    try
                    {
                        ((IDisposable)m_mathChannels).Dispose();
                    }
                    finally
                    {
                        try
                        {
                            ((IDisposable)m_headChannels).Dispose();
                        }
                        finally
                        {
                            ((IDisposable)m_WchannelsLog).Dispose();
                        }
                    }
                }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}
