/*
 * Tests that points passed to the native collector's add-data callback reach a chart series. Their
 * times are shifted by the zero time and their values scaled, and while frozen, points past the
 * max time are held back. It also tests that a mode-change callback reaches a head channel's
 * event. Both tests fetch function pointers that the wrapper stored in native structs and call
 * them as the core would.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Abt.Controls.SciChart.Model.DataSeries;
using CliUtil;
using Wrapper;
using Xunit;

public class GraphDataCallbackTests
{
    [Fact]
    public unsafe void CollectedPointsGoOnTheTimeLineScaledAndWhileFrozenThoseAfterTheMaxTimeWait()
    {
        XyLineGraphData graph = new XyLineGraphData(new DateTime(100), 1000, false, false);
        XyDataSeries<DateTime, double> series = new XyDataSeries<DateTime, double>();
        bool frozen = true;
        // The lambda captures the local, so flipping frozen later changes what the graph sees on
        // the next call.
        graph.AddChannel(ChannelTests.Channel(1), series, () => frozen);
        // The zero time is 10 ticks and the max time is 20 ticks.
        graph.SetZeroTime(new DateTime(10));
        graph.SetMaxTime(new DateTime(20));
        FieldInfo field = typeof(XyLineGraphData).GetField("m_XyLineDataCollector", BindingFlags.NonPublic | BindingFlags.Instance);
        CXyLineDataCollector* collector = ((NativeCollectorHandle)field.GetValue(graph)).op_MemberSelection();
        XyLineGraphDataCallbacks.AddDataDelegate addData = (XyLineGraphDataCallbacks.AddDataDelegate)Marshal.GetDelegateForFunctionPointer(collector->m_addData, typeof(XyLineGraphDataCallbacks.AddDataDelegate));
        boost.NativeRange* points = stackalloc boost.NativeRange[3];
        points[0] = new boost.NativeRange { m_time = 20, m_value = 0.001 };
        points[1] = new boost.NativeRange { m_time = 30, m_value = 0.002 };
        points[2] = new boost.NativeRange { m_time = 40, m_value = 0.003 };

        // m_last is one past the end, so this list holds the points at times 20 and 30.
        std.NativeList list = new std.NativeList { m_first = points, m_last = points + 2 };
        addData(new CChannelId { value = 1 }, &list);
        // While frozen, only the point at 20, not past the max of 20, is added, at 20 - 10 = 10
        // ticks. The point at 30 is held.
        Assert.Equal(new[] { new DateTime(10) }, series.XValues);
        frozen = false;
        // This list holds only the point at time 40.
        list = new std.NativeList { m_first = points + 2, m_last = points + 3 };
        addData(new CChannelId { value = 1 }, &list);

        // Once unfrozen, the held point (30 becomes 20) and the new one (40 becomes 30) are added
        // in order.
        Assert.Equal(new[] { new DateTime(10), new DateTime(20), new DateTime(30) }, series.XValues);
        // The values come out 1000 times the raw ones: 0.001 becomes 1, 0.002 becomes 2 and 0.003
        // becomes 3.
        Assert.Equal(new[] { 1.0, 2.0, 3.0 }, series.YValues);
    }

    [Fact]
    public unsafe void ACoreReportOfAModeChangeReachesTheHeadChannelsListeners()
    {
        CHeadChannel* native = (CHeadChannel*)Marshal.AllocHGlobal(sizeof(CHeadChannel));
        *native = default(CHeadChannel);
        // A null setup and null head info are enough for the wrapper to install its mode-change
        // callback.
        WHeadChannel channel = new WHeadChannel(native, null, null);
        int changes = 0;
        channel.ModeChangedEvent += () => changes++;

        ((WHeadChannel.ModeChangedDelegate)Marshal.GetDelegateForFunctionPointer(native->m_modeChanged, typeof(WHeadChannel.ModeChangedDelegate)))(CHead.CMeasurementMode.energy);

        Assert.Equal(1, changes);
    }
}
