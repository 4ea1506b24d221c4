/*
 * Bridges a native gauge collector to managed subscribers. The constructor creates the collector
 * handle from dilute, registers onSetData as its data callback and then applies the persistence
 * flag. From then on the native side calls onSetData, which copies the range, the two optional
 * bounds and the position vector into managed values and raises SetDataEvent. The other public
 * methods forward channel, bin, persistence and clear requests to the collector, and Dispose
 * releases the handle.
 */
namespace Wrapper;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Wrapper = global::Wrapper;

public class GaugeGraphData : IDisposable
{
    private readonly CliUtil.GaugeCollectorHandle m_gaugeGraphDataCollector;
    private readonly Dictionary<Wrapper.ChannelId, Wrapper.WChannel> m_channels;
    private Action<GraphData?, double?, double?, List<int>> m_setDataEvent;

    public unsafe GaugeGraphData(int dilute, [MarshalAs(UnmanagedType.U1)] bool persistence)
    {
        m_gaugeGraphDataCollector = new CliUtil.GaugeCollectorHandle(dilute);
        m_channels = new Dictionary<Wrapper.ChannelId, Wrapper.WChannel>();
        // The core hands over the last reading, the lowest and highest, and the needle positions
        // kept for persistence through this.
        m_onSetData = onSetData;
        // m_onSetData is assigned before its pointer is handed over, and the field keeps the
        // delegate from being collected while this object lives, because a pointer from
        // GetFunctionPointerForDelegate does not keep its delegate alive.
        m_gaugeGraphDataCollector.op_MemberSelection()->SetDataCallback(Marshal.GetFunctionPointerForDelegate(m_onSetData));
        SetPersistence(persistence);
    }

    private readonly GaugeGraphDataCallbacks.SetDataDelegate m_onSetData;

    private unsafe void onSetData(boost.NativeRange* data, boost.NativeOptionalValue lower, boost.NativeOptionalValue upper, std.NativeVector* values)
    {
        List<int> positions = new List<int>();
        // Copies ints from m_first up to, but not including, m_last; when the two pointers are
        // equal the list stays empty.
        for (int* position = values->m_first; position != values->m_last; position++)
            positions.Add(*position);
        raise_SetDataEvent(GraphData.FromNative(data),
            *(byte*)&lower != 0 ? (double?)*Module1.iab(&lower) : null, *(byte*)&upper != 0 ? (double?)*Module1.iab(&upper) : null, positions);
    }

    public event Action<GraphData?, double?, double?, List<int>> SetDataEvent
    {
        // Synchronized locks the instance, so concurrent subscribes and unsubscribes cannot lose a
        // handler.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setDataEvent = (Action<GraphData?, double?, double?, List<int>>)Delegate.Combine(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setDataEvent = (Action<GraphData?, double?, double?, List<int>>)Delegate.Remove(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetDataEvent(GraphData? value0, double? value1, double? value2, List<int> value3)
    {
        // Reading the field once into a local means an unsubscribe on another thread after the
        // null check cannot leave a null delegate to invoke.
        Action<GraphData?, double?, double?, List<int>> obj = m_setDataEvent;
        if (obj != null)
        {
            obj(value0, value1, value2, value3);
        }
    }

    public unsafe void AddChannel(Wrapper.WChannel channel, double minRange, double maxRange)
    {
        GaugeDataCollector* ptr = m_gaugeGraphDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.him(ptr, native, minRange, maxRange);
        // Keeps this object, and so its collector handle, reachable until the native call has
        // returned.
        GC.KeepAlive(this);
    }

    public unsafe void RemoveChannel(Wrapper.WChannel channel)
    {
        GaugeDataCollector* ptr = m_gaugeGraphDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hil(ptr, native);
        GC.KeepAlive(this);
    }

    public unsafe void ConfigSetting(int binNumber, double minValue, double maxValue)
    {
        Module1.hik(m_gaugeGraphDataCollector.op_MemberSelection(), binNumber, minValue, maxValue);
        GC.KeepAlive(this);
    }

    public unsafe void SetPersistence([MarshalAs(UnmanagedType.U1)] bool persistence)
    {
        Module1.hij(m_gaugeGraphDataCollector.op_MemberSelection(), persistence);
        GC.KeepAlive(this);
    }

    public unsafe void Clear()
    {
        Module1.hii(m_gaugeGraphDataCollector.op_MemberSelection());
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
        }
        finally
        {
            m_gaugeGraphDataCollector.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
