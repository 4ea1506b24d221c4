/*
 * Connects a native data collector to SciChart XY series, one per channel. AddChannel registers a
 * series and two pending-point lists for a channel, then attaches the native channel to the
 * collector. The collector pushes batches of time and value points to onAddData, which shifts each
 * point by the zero time, scales its value, and either appends it or holds it while the graph is
 * frozen. SetZeroTime and SetMaxTime pass ticks to the native side and also keep the values here
 * for that filtering. Dispose removes every channel before it releases the native handle.
 */
namespace Wrapper
{
    using Abt.Controls.SciChart.Model.DataSeries;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class XyLineGraphData : IDisposable
    {
        /// <summary>
        /// Owns the native collector, and every native call goes through it. Dispose releases it
        /// last.
        /// </summary>
        private readonly CliUtil.NativeCollectorHandle m_XyLineDataCollector;
        private readonly Dictionary<ChannelId, XyDataSeries<DateTime, double>> m_dataSeries;
        private readonly Dictionary<ChannelId, WChannel> m_channels;
        /// <summary>
        /// Stays unset until SetZeroTime is called. Until then onAddData takes 0 ticks, so no point
        /// is skipped and x is the raw tick value.
        /// </summary>
        private DateTime? m_zeroTime;
        private DateTime m_maxTime;
        private double m_graphReadingScaling;
        /// <summary>
        /// One callback is shared by all channels, and each AddChannel call replaces it with the
        /// newest one.
        /// </summary>
        private IsFreezeDelegate m_isFreeze;
        /// <summary>
        /// Holds the points kept back while the graph is frozen. This list and the one below are
        /// parallel, so the same index holds a point's time and its value.
        /// </summary>
        private readonly Dictionary<ChannelId, List<DateTime>> m_copySeriesDateTime;
        private readonly Dictionary<ChannelId, List<Double>> m_copySeriesValues;

        /// <summary>
        /// The time period, like the zero and max times, is a time of day counted from tick zero.
        /// </summary>
        public unsafe XyLineGraphData(DateTime timePeriod, double graphReadingScaling, bool isLogViewer, bool isFreezeViewer)
        {
            this.m_XyLineDataCollector = new CliUtil.NativeCollectorHandle(isLogViewer, isFreezeViewer);
            this.m_dataSeries = new Dictionary<ChannelId, XyDataSeries<DateTime, double>>();
            this.m_channels = new Dictionary<ChannelId, WChannel>();
            this.m_copySeriesDateTime = new Dictionary<ChannelId, List<DateTime>>();
            this.m_copySeriesValues = new Dictionary<ChannelId, List<double>>();
            this.m_graphReadingScaling = graphReadingScaling;
            // The core hands over a channel's collected points through this.
            this.m_onAddData = this.onAddData;
            // The delegate is held in a field so the garbage collector cannot reclaim it while
            // native code still calls through its function pointer.
            this.m_XyLineDataCollector.op_MemberSelection()->SetDataCallback(Marshal.GetFunctionPointerForDelegate(this.m_onAddData));
            // The data callback is set before the time period, so the collector has somewhere to
            // send points from the start.
            this.SetTimePeriod(timePeriod);
        }

        private readonly XyLineGraphDataCallbacks.AddDataDelegate m_onAddData;

        /// <summary>
        /// Points go on the time line from the zero time, scaled for the graph; points before the
        /// zero time are off it. While the graph is frozen, points after its max time wait in the
        /// copies and follow once it is not.
        /// </summary>
        private unsafe void onAddData(CChannelId channelId, std.NativeList* values)
        {
            ChannelId id = new ChannelId(channelId.value);
            // The indexer throws KeyNotFoundException for a channel that was never added, or has
            // been removed, or was frozen when AddChannel was called.
            XyDataSeries<DateTime, double> series = this.m_dataSeries[id];
            List<DateTime> copyDateTime = this.m_copySeriesDateTime[id];
            List<double> copyValues = this.m_copySeriesValues[id];
            // The freeze state is read once, and that one answer holds for the whole batch.
            bool isFreeze = this.m_isFreeze();
            if (!isFreeze)
            {
                // Held points are appended before the new batch so the series stays in time order.
                for (int i = 0; i < copyDateTime.Count; i++)
                    series.Append(copyDateTime[i], copyValues[i]);
                copyDateTime.Clear();
                copyValues.Clear();
            }
            long zeroTime = this.m_zeroTime.GetValueOrDefault().Ticks;
            // The loop walks from m_first up to m_last, with m_last itself excluded.
            for (boost.NativeRange* point = values->m_first; point != values->m_last; point++)
            {
                if (point->m_time < zeroTime)
                    continue;
                // For example, with a zero time of 1000 ticks, a point at 1500 ticks lands at x =
                // new DateTime(500).
                DateTime x = new DateTime(point->m_time - zeroTime);
                double y = point->m_value * this.m_graphReadingScaling;
                // The test compares raw ticks with m_maxTime, not offset ticks. A point exactly at
                // the max time is still appended.
                if (isFreeze && point->m_time > this.m_maxTime.Ticks)
                {
                    copyDateTime.Add(x);
                    copyValues.Add(y);
                }
                else
                    series.Append(x, y);
            }
            // Keeps this object reachable until the native callback has returned.
            GC.KeepAlive(this);
        }

        public unsafe void SetTimePeriod(DateTime timePeriod)
        {
            this.m_XyLineDataCollector.op_MemberSelection()->SetTimePeriod(timePeriod.Ticks);
            GC.KeepAlive(this);
        }

        public unsafe void SetZeroTime(DateTime zeroTime)
        {
            // Kept here because onAddData subtracts it and drops any earlier points.
            this.m_zeroTime = zeroTime;
            this.m_XyLineDataCollector.op_MemberSelection()->SetZeroTime(zeroTime.Ticks);
            GC.KeepAlive(this);
        }

        public unsafe void SetMaxTime(DateTime maxTime)
        {
            // Kept here because onAddData compares each point with it while the graph is frozen.
            this.m_maxTime = maxTime;
            this.m_XyLineDataCollector.op_MemberSelection()->SetMaxTime(maxTime.Ticks);
            GC.KeepAlive(this);
        }


        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // The finally block disposes the native handle even if removing a channel throws.
                try
                {
                    this.RemoveAllChannels();
                }
                finally
                {
                    ((IDisposable)this.m_XyLineDataCollector).Dispose();
                }
            }
        }

        private void RemoveAllChannels()
        {
            // The channels are copied first because RemoveChannel deletes from m_channels, and
            // changing a dictionary while enumerating it throws InvalidOperationException.
            List<WChannel> list = new List<WChannel>();
            foreach (KeyValuePair<ChannelId, WChannel> pair in this.m_channels)
            {
                list.Add(pair.Value);
            }
            for (int i = 0; i < list.Count; i++)
            {
                this.RemoveChannel(list[i]);
            }
            GC.KeepAlive(this);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public unsafe void AddChannel(WChannel channel, XyDataSeries<DateTime, double> dataSerie, IsFreezeDelegate IsFreezeCallback)
        {
            // Frozen channels are skipped here, just as RemoveChannel skips them.
            if (!channel.IsFreeze)
            {
                // A duplicate channel Id makes this first Add throw ArgumentException before any
                // state changes. The lists are created before lib.init so that callbacks can find
                // them.
                this.m_copySeriesDateTime.Add(channel.Id, new List<DateTime>());
                this.m_copySeriesValues.Add(channel.Id, new List<double>());
                this.m_channels.Add(channel.Id, channel);
                this.m_dataSeries.Add(channel.Id, dataSerie);
                this.m_isFreeze = IsFreezeCallback;
                CXyLineDataCollector* native = this.m_XyLineDataCollector.op_MemberSelection();
                CChannel* channelPtr = channel.GetNative();
                lib.init(native, channelPtr);
            }
            GC.KeepAlive(this);
        }

        public unsafe void Clear(WChannel channel)
        {
            XyDataSeries<DateTime, double> series = null;
            // Only registered channels are cleared, both in the managed series and in the
            // collector's native data.
            if (this.m_dataSeries.TryGetValue(channel.Id, out series))
            {
                series.Clear();
                CXyLineDataCollector* native = this.m_XyLineDataCollector.op_MemberSelection();
                CChannel* channelPtr = channel.GetNative();
                lib.clear(native, channelPtr);
            }
            GC.KeepAlive(this);
        }

        public unsafe void RemoveChannel(WChannel channel)
        {
            List<Double> list = null;
            List<DateTime> list2 = null;
            XyDataSeries<DateTime, double> series = null;
            // Each lookup makes removal of a channel that is not registered harmless on the
            // managed side.
            if (!channel.IsFreeze)
            {
                WChannel channel2 = null;
                if (this.m_channels.TryGetValue(channel.Id, out channel2))
                {
                    this.m_channels.Remove(channel.Id);
                }
                series = null;
                if (this.m_dataSeries.TryGetValue(channel.Id, out series))
                {
                    this.m_dataSeries.Remove(channel.Id);
                }
                list2 = null;
                if (this.m_copySeriesDateTime.TryGetValue(channel.Id, out list2))
                {
                    this.m_copySeriesDateTime.Remove(channel.Id);
                }
                list = null;
                if (this.m_copySeriesValues.TryGetValue(channel.Id, out list))
                {
                    this.m_copySeriesValues.Remove(channel.Id);
                }
                CXyLineDataCollector* native = this.m_XyLineDataCollector.op_MemberSelection();
                CChannel* channelPtr = channel.GetNative();
                lib.destroy(native, channelPtr);
            }
            GC.KeepAlive(this);
        }
    }
}
