/*
 * Bridges a native histogram collector to managed subscribers and keeps a map from channel id to
 * each managed channel added. The constructor creates the collector handle, registers onSetData as
 * the native callback and then sets the bin count. The native side later calls onSetData with a
 * channel id and bin counts, which become the mapped managed channel and a list before
 * SetDataEvent is raised. AddChannel and RemoveChannel update both the map and the collector, and
 * Dispose removes every mapped channel before releasing the handle.
 */
namespace Wrapper;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

public class HistogramGraphData : IDisposable
{
    private readonly CliUtil.HistogramCollectorHandle m_histogramDataCollector;
    private readonly Dictionary<ChannelId, WChannel> m_channels;
    private Action<WChannel, List<int>> m_setDataEvent;

    public unsafe HistogramGraphData(int binsNumber)
    {
        m_histogramDataCollector = new CliUtil.HistogramCollectorHandle();
        m_channels = new Dictionary<ChannelId, WChannel>();
        // The core hands over a channel's bin counts through this.
        m_onSetData = onSetData;
        // The field keeps the delegate alive for as long as native code may call the pointer made
        // from it.
        m_histogramDataCollector.op_MemberSelection()->SetDataCallback(Marshal.GetFunctionPointerForDelegate(m_onSetData));
        ConfigureBinsNumber(binsNumber);
    }

    private readonly HistogramGraphDataCallbacks.SetDataDelegate m_onSetData;

    private unsafe void onSetData(CChannelId channelId, std.NativeVector* values)
    {
        List<int> bins = new List<int>();
        // Copies bins from m_first up to m_last; an empty native range gives an empty list.
        for (int* bin = values->m_first; bin != values->m_last; bin++)
            bins.Add(*bin);
        // The id must belong to a channel added through AddChannel, since the dictionary indexer
        // throws KeyNotFoundException for any other id.
        raise_SetDataEvent(m_channels[new ChannelId(channelId.value)], bins);
    }

    private void RemoveAllChannels()
    {
        // Values are copied out first because RemoveChannel removes from m_channels, and changing
        // a dictionary while enumerating it throws.
        List<WChannel> list = new List<WChannel>();
        foreach (KeyValuePair<ChannelId, WChannel> kvp in m_channels)
        {
            list.Add(kvp.Value);
        }
        int i = 0;
        if (0 < list.Count)
        {
            do
            {
                RemoveChannel(list[i]);
                i = i + 1;
            } while (i < list.Count);
        }
        GC.KeepAlive(this);
    }

    public event Action<WChannel, List<int>> SetDataEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setDataEvent = (Action<WChannel, List<int>>)Delegate.Combine(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setDataEvent = (Action<WChannel, List<int>>)Delegate.Remove(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetDataEvent(WChannel value0, List<int> value1)
    {
        Action<WChannel, List<int>> obj = m_setDataEvent;
        if (obj != null)
        {
            obj(value0, value1);
        }
    }

    public unsafe void AddChannel(WChannel channel, double minvalue, double maxvalue)
    {
        // A duplicate channel Id makes Dictionary.Add throw before the native collector is called,
        // so that channel is not registered natively a second time.
        m_channels.Add(channel.Id, channel);
        HistogramDataCollector* ptr = m_histogramDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hiv(ptr, native, minvalue, maxvalue);
        GC.KeepAlive(this);
    }

    public unsafe void RemoveChannel(WChannel channel)
    {
        WChannel value = null;
        if (m_channels.TryGetValue(channel.Id, out value))
        {
            m_channels.Remove(channel.Id);
        }
        // The native removal runs even when the channel was not in the map.
        HistogramDataCollector* ptr = m_histogramDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hiu(ptr, native);
        GC.KeepAlive(this);
    }

    public unsafe void ConfigureLimits(WChannel channel, double min, double max)
    {
        HistogramDataCollector* ptr = m_histogramDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hit(ptr, native, min, max);
        GC.KeepAlive(this);
    }

    public unsafe void ConfigureBinsNumber(int number)
    {
        Module1.his(m_histogramDataCollector.op_MemberSelection(), number);
        GC.KeepAlive(this);
    }

    public unsafe void Clear(WChannel channel)
    {
        HistogramDataCollector* ptr = m_histogramDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hir(ptr, native);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (!disposing)
        {
            return;
        }
        try
        {
            // The finally block releases the collector handle even if removing a channel throws.
            RemoveAllChannels();
        }
        finally
        {
            m_histogramDataCollector.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
