/*
 * Bridges a native position collector to managed subscribers. The constructor creates the
 * collector handle and registers onSetData as its callback. When the native side calls it with
 * three native ranges, each is converted with GraphData.FromNative and SetDataEvent is raised with
 * x, y and size in that order. AddChannel and RemoveChannel pass the channel's native pointer to
 * the collector, Clear passes only the collector, and Dispose releases the handle.
 */
namespace Wrapper;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

public class PositionGraphData : IDisposable
{
    private readonly CliUtil.PositionCollectorHandle m_positionGraphDataCollector;
    private Action<GraphData?, GraphData?, GraphData?> m_setDataEvent;

    public unsafe PositionGraphData()
    {
        m_positionGraphDataCollector = new CliUtil.PositionCollectorHandle();
        // The core hands over the beam's x, y and size through this.
        m_onSetData = onSetData;
        // The field keeps the delegate alive for as long as native code may call the pointer made
        // from it.
        m_positionGraphDataCollector.op_MemberSelection()->SetDataCallback(Marshal.GetFunctionPointerForDelegate(m_onSetData));
    }

    private readonly PositionGraphDataCallbacks.SetDataDelegate m_onSetData;

    private unsafe void onSetData(boost.NativeRange* x, boost.NativeRange* y, boost.NativeRange* size)
    {
        raise_SetDataEvent(GraphData.FromNative(x), GraphData.FromNative(y), GraphData.FromNative(size));
    }

    public event Action<GraphData?, GraphData?, GraphData?> SetDataEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setDataEvent = (Action<GraphData?, GraphData?, GraphData?>)Delegate.Combine(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setDataEvent = (Action<GraphData?, GraphData?, GraphData?>)Delegate.Remove(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetDataEvent(GraphData? value0, GraphData? value1, GraphData? value2)
    {
        // Copying the field to a local keeps a concurrent unsubscribe from nulling the delegate
        // between the check and the call.
        Action<GraphData?, GraphData?, GraphData?> obj = m_setDataEvent;
        if (obj != null)
        {
            obj(value0, value1, value2);
        }
    }

    public unsafe void AddChannel(WChannel channel)
    {
        PositionDataCollector* ptr = m_positionGraphDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hjd(ptr, native);
        // Keeps this object, and so its collector handle, reachable until the native call returns.
        GC.KeepAlive(this);
    }

    public unsafe void RemoveChannel(WChannel channel)
    {
        PositionDataCollector* ptr = m_positionGraphDataCollector.op_MemberSelection();
        CChannel* native = channel.GetNative();
        Module1.hjc(ptr, native);
        GC.KeepAlive(this);
    }

    public unsafe void Clear()
    {
        Module1.hjb(m_positionGraphDataCollector.op_MemberSelection());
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
            m_positionGraphDataCollector.Dispose();
        }
    }

    public void Dispose()
    {
        // SuppressFinalize tells the runtime not to run a finalizer for this object once disposal
        // is done.
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
