/*
 * Wraps a native pulse collector created with a page size and two viewer flags. Channels are
 * added, removed and cleared through it, and it calls back with a page of pulses and with the
 * total pulse count. onSetData turns the native array of a page into a list of WPulseInfo before
 * raising SetDataEvent, while the total count goes straight to SetTotalPulsesCountEvent. Dispose
 * frees the collector through its handle.
 */
namespace Wrapper;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

/// <summary>
/// Forwards channels to a native pulse collector, which pages the pulses of all its channels
/// and raises them with the total pulse count.
/// </summary>
public class PulseGraphData : IDisposable
{
    private readonly CliUtil.PulseCollector m_pulseDataCollector;
    /// <summary>
    /// These backing fields change only under the instance lock that the synchronized add and
    /// remove accessors take.
    /// </summary>
    private Action<List<WPulseInfo>> m_setDataEvent;
    private Action<int> m_setTotalPulsesCountEvent;

    public unsafe PulseGraphData(int pulseCount, [MarshalAs(UnmanagedType.U1)] bool isLogViewer, [MarshalAs(UnmanagedType.U1)] bool isFreezeViewer)
    {
        m_pulseDataCollector = new CliUtil.PulseCollector(pulseCount, isLogViewer, isFreezeViewer);
        // The core hands over the page's pulses, each with its channel, and the total pulse count
        // through these.
        m_onSetData = onSetData;
        m_onSetTotalPulses = raise_SetTotalPulsesCountEvent;
        // The collector keeps only function pointers to these callbacks. The two delegates
        // therefore stay in readonly fields for the object's whole life, since a collected
        // delegate would leave the collector calling a freed thunk.
        m_pulseDataCollector.op_MemberSelection()->SetDataCallbacks(Marshal.GetFunctionPointerForDelegate(m_onSetData), Marshal.GetFunctionPointerForDelegate(m_onSetTotalPulses));
    }

    private readonly PulseGraphDataCallbacks.SetDataDelegate m_onSetData;
    private readonly PulseGraphDataCallbacks.SetTotalPulsesDelegate m_onSetTotalPulses;

    private unsafe void onSetData(std.NativeArray* data)
    {
        List<WPulseInfo> pulses = new List<WPulseInfo>();
        // Walks the half-open range from m_first up to, but not including, m_last. An equal pair
        // gives an empty list that is still raised, and three blocks give three WPulseInfo in
        // native order, each with its own channel id.
        for (PulseDataBlock* pulse = data->m_first; pulse != data->m_last; pulse++)
            pulses.Add(new WPulseInfo(new ChannelId(pulse->m_channelId.value), GraphData.FromNative(&pulse->m_pulse).Value));
        raise_SetDataEvent(pulses);
    }

    public event Action<List<WPulseInfo>> SetDataEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setDataEvent = (Action<List<WPulseInfo>>)Delegate.Combine(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setDataEvent = (Action<List<WPulseInfo>>)Delegate.Remove(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetDataEvent(List<WPulseInfo> value0)
    {
        // Reading the field once into a local keeps the null check and the call on the same
        // delegate, even if another thread removes a handler in between. Handlers run on whatever
        // thread the collector calls back on.
        Action<List<WPulseInfo>> obj = m_setDataEvent;
        if (obj != null)
        {
            obj(value0);
        }
    }

    public event Action<int> SetTotalPulsesCountEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setTotalPulsesCountEvent = (Action<int>)Delegate.Combine(m_setTotalPulsesCountEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setTotalPulsesCountEvent = (Action<int>)Delegate.Remove(m_setTotalPulsesCountEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetTotalPulsesCountEvent(int value0)
    {
        Action<int> obj = m_setTotalPulsesCountEvent;
        if (obj != null)
        {
            obj(value0);
        }
    }

    /// <summary>
    /// Adds the channels one at a time in enumeration order, and a null sequence throws before any
    /// channel is added.
    /// </summary>
    public void AddChannels(IEnumerable<WChannel> channels)
    {
        foreach (WChannel channel in channels)
        {
            AddChannel(channel);
        }
    }

    public unsafe void AddChannel(WChannel channel)
    {
        m_pulseDataCollector.op_MemberSelection()->AddChannel(channel.GetNative());
        // KeepAlive holds this wrapper, and with it the collector handle, until the native call
        // has returned.
        GC.KeepAlive(this);
    }

    public unsafe void RemoveChannel(WChannel channel)
    {
        m_pulseDataCollector.op_MemberSelection()->RemoveChannel(channel.GetNative());
        GC.KeepAlive(this);
    }

    public unsafe void Clear(WChannel channel)
    {
        m_pulseDataCollector.op_MemberSelection()->Clear(channel.GetNative());
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Number of pulses on one page.
    /// </summary>
    public unsafe void ConfigurePulseNumber(int pulseCount)
    {
        m_pulseDataCollector.op_MemberSelection()->ConfigurePulseNumber(pulseCount);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The pulse a log viewer's page starts at.
    /// </summary>
    public unsafe void SetViewerPageIndex(int pageIndex)
    {
        m_pulseDataCollector.op_MemberSelection()->SetViewerPageIndex(pageIndex);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Only an explicit Dispose frees the collector; with false, nothing is released here.
        if (disposing)
        {
            m_pulseDataCollector.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
