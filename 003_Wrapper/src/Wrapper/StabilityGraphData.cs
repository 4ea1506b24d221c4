/*
 * Wraps a native stability collector set up with a log-viewer flag, a sample count and autoscale.
 * Channels, limits, sample count, autoscale, zoom, scroll and history clearing are all forwarded
 * to it, and it calls back with the grid counts plus the stability figures, and with new limits.
 * onSetData copies the native vector into a list, finds its largest count and converts the native
 * figures into WStabilityNumeric before raising SetDataEvent. The limits callback goes straight to
 * SetGraphLimitsEvent, and Dispose frees the collector through its handle.
 */
namespace Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

/// <summary>
/// Forwards channels to a native stability collector, which counts positions in the cells of a
/// square grid around a centre and raises the counts with the stability figures.
/// </summary>
public class StabilityGraphData : IDisposable
{
    private readonly CliUtil.StabilityCollectorHandle m_stabilityDataCollector;
    /// <summary>
    /// These backing fields change only under the instance lock that the synchronized add and
    /// remove accessors take.
    /// </summary>
    private Action<List<int>, int, WStabilityNumeric> m_setDataEvent;
    private Action<double, double, double> m_setGraphLimitsEvent;

    public unsafe StabilityGraphData([MarshalAs(UnmanagedType.U1)] bool isLogViewer, int sampleCount, [MarshalAs(UnmanagedType.U1)] bool autoscale)
    {
        m_stabilityDataCollector = new CliUtil.StabilityCollectorHandle(isLogViewer, sampleCount, autoscale);
        // The core hands over the cell counts and the stability figures, and the limits it moved
        // to, through these.
        m_onSetData = onSetData;
        m_onSetGraphLimits = raise_SetGraphLimitsEvent;
        // The collector keeps only the function pointers, so the delegates stay referenced by
        // readonly fields for the object's life; a collected delegate would leave the collector
        // calling a freed thunk.
        m_stabilityDataCollector.op_MemberSelection()->SetDataCallbacks(Marshal.GetFunctionPointerForDelegate(m_onSetData), Marshal.GetFunctionPointerForDelegate(m_onSetGraphLimits));
    }

    private readonly StabilityGraphDataCallbacks.SetDataDelegate m_onSetData;
    private readonly StabilityGraphDataCallbacks.SetGraphLimitsDelegate m_onSetGraphLimits;

    private unsafe void onSetData(std.NativeVector* values, int count, StabilityNumeric numeric)
    {
        // Copies exactly count values starting at m_first; the vector's own end is not consulted,
        // so count alone decides how many cells are read.
        List<int> cells = new List<int>();
        for (int i = 0; i < count; i++)
            cells.Add(values->m_first[i]);
        // Max throws on an empty list, so zero cells give a largest count of 0, while cells 3, 0
        // and 7 give 7. elapsedTime goes through the single-argument TimeSpan constructor, so it
        // is read as 100-nanosecond ticks.
        raise_SetDataEvent(cells, count == 0 ? 0 : cells.Max(), new WStabilityNumeric { elapsedTime = new TimeSpan(numeric.elapsedTime), samplesSize = numeric.samplesSize, errorCount = numeric.errorCount,
            lastPositionX = numeric.lastPositionX, lastPositionY = numeric.lastPositionY, dXCenter = numeric.dXCenter, dYCenter = numeric.dYCenter, dAzimuth = numeric.dAzimuth,
            dXStability = numeric.dXStability, dYStability = numeric.dYStability, dPosStability = numeric.dPosStability });
    }

    /// <summary>
    /// Raised with the count in each cell, the largest count and the stability figures.
    /// </summary>
    public event Action<List<int>, int, WStabilityNumeric> SetDataEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setDataEvent = (Action<List<int>, int, WStabilityNumeric>)Delegate.Combine(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setDataEvent = (Action<List<int>, int, WStabilityNumeric>)Delegate.Remove(m_setDataEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetDataEvent(List<int> value0, int value1, WStabilityNumeric value2)
    {
        // Copying the field to a local keeps the null check and the call on one delegate while
        // another thread adds or removes handlers. Handlers run on the thread the collector calls
        // back on.
        Action<List<int>, int, WStabilityNumeric> obj = m_setDataEvent;
        if (obj != null)
        {
            obj(value0, value1, value2);
        }
    }

    /// <summary>
    /// Raised with the centre and cell size the collector moved to, as autoscale does.
    /// </summary>
    public event Action<double, double, double> SetGraphLimitsEvent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            m_setGraphLimitsEvent = (Action<double, double, double>)Delegate.Combine(m_setGraphLimitsEvent, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            m_setGraphLimitsEvent = (Action<double, double, double>)Delegate.Remove(m_setGraphLimitsEvent, value);
            GC.KeepAlive(this);
        }
    }

    [SpecialName]
    protected void raise_SetGraphLimitsEvent(double value0, double value1, double value2)
    {
        // Handed to the collector as its limits callback, so the three values reach handlers in
        // the order the collector passes them.
        Action<double, double, double> obj = m_setGraphLimitsEvent;
        if (obj != null)
        {
            obj(value0, value1, value2);
        }
    }

    public unsafe void AddChannel(WChannel channel)
    {
        m_stabilityDataCollector.op_MemberSelection()->AddChannel(channel.GetNative());
        // KeepAlive holds this wrapper, and so the collector handle, until the native call
        // returns.
        GC.KeepAlive(this);
    }

    public unsafe void RemoveChannel(WChannel channel)
    {
        m_stabilityDataCollector.op_MemberSelection()->RemoveChannel(channel.GetNative());
        GC.KeepAlive(this);
    }

    public unsafe void SetGraphLimits(double centerX, double centerY, double cellSize)
    {
        // Sets the centre and cell size from outside, whereas SetGraphLimitsEvent reports the
        // limits the collector moved to on its own.
        m_stabilityDataCollector.op_MemberSelection()->SetGraphLimits(centerX, centerY, cellSize);
        GC.KeepAlive(this);
    }

    public unsafe void SetSampleCount(int sampleCount)
    {
        m_stabilityDataCollector.op_MemberSelection()->SetSampleCount(sampleCount);
        GC.KeepAlive(this);
    }

    public unsafe void SetAutoscale([MarshalAs(UnmanagedType.U1)] bool autoscale)
    {
        m_stabilityDataCollector.op_MemberSelection()->SetAutoscale(autoscale);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Zooms in (positive level) or out (negative) keeping the fixed point where it is.
    /// </summary>
    public unsafe void Zoom(double zoomLevel, double fixedPointX, double fixedPointY)
    {
        m_stabilityDataCollector.op_MemberSelection()->Zoom(zoomLevel, fixedPointX, fixedPointY);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Moves the grid by hundredths of a cell.
    /// </summary>
    public unsafe void Scroll(int x, int y)
    {
        m_stabilityDataCollector.op_MemberSelection()->Scroll(x, y);
        GC.KeepAlive(this);
    }

    public unsafe void ClearHistory()
    {
        // Takes no channel, so the whole collector's history is cleared at once, unlike the
        // per-channel Clear of the pulse data.
        m_stabilityDataCollector.op_MemberSelection()->ClearHistory();
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Only an explicit Dispose frees the collector; with false, nothing is released here.
        if (disposing)
        {
            m_stabilityDataCollector.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
