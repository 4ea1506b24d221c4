/*
 * Tests that a WMathChannel passes the core's data callbacks on to its events, and that
 * FindFirstMatchingIdVx returns the offset of the first channel with a given id.
 * SharedGraphSetupTests checks the allowed ranges of the graph time period and display mode, and
 * the change events they raise. Channel(id) builds a zeroed native CMathChannel in unmanaged
 * memory with the given id, and other test files reuse it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using cliext;
using Wrapper;
using Xunit;

public class ChannelTests
{
    internal static unsafe WMathChannel Channel(int id, GraphChannelSetup setup = null)
    {
        // AllocHGlobal does not zero memory, so the next line clears the struct before the id is
        // set.
        CMathChannel* native = (CMathChannel*)Marshal.AllocHGlobal(sizeof(CMathChannel));
        *native = default(CMathChannel);
        native->m_channel.m_id.value = id;
        return new WMathChannel(native, setup);
    }

    [Fact]
    public unsafe void CoreReportsOfNewAndClearedDataReachTheChannelsListeners()
    {
        WChannel channel = Channel(1);
        List<string> events = new List<string>();
        channel.NewDataEvent += () => events.Add("new");
        channel.DataClearedEvent += () => events.Add("cleared");

        ((Action)Marshal.GetDelegateForFunctionPointer(channel.GetNative()->m_newData, typeof(Action)))();
        ((Action)Marshal.GetDelegateForFunctionPointer(channel.GetNative()->m_dataCleared, typeof(Action)))();

        Assert.Equal(new[] { "new", "cleared" }, events);
    }

    [Fact]
    public void SearchFindsTheFirstChannelWithTheIdOrEnd()
    {
        MathChannelVector channels = new MathChannelVector();
        foreach (int id in new[] { 1, 2, 2 })
            channels.insert_n(channels.size(), 1, Channel(id));
        MathChannelSearchResult begin = new MathChannelSearchResult { _Mycont = channels };
        // The end marker is offset 3, one past the last channel.
        MathChannelSearchResult end = new MathChannelSearchResult { _Mycont = channels, _Myoffset = channels.size() };

        // Id 2 first occurs at offset 1, not 2. Id 9 is absent, so the search returns the end
        // offset 3.
        Assert.Equal(1, Module1.FindFirstMatchingIdVx(begin, end, new Wrapper.ChannelFilters.HasId(new ChannelId(2)))._Myoffset);
        Assert.Equal(3, Module1.FindFirstMatchingIdVx(begin, end, new Wrapper.ChannelFilters.HasId(new ChannelId(9)))._Myoffset);
    }
}

public class SharedGraphSetupTests
{
    [Fact]
    public void LiveTimePeriodRunsFromOneSecondTo99Hours()
    {
        SharedGraphSetup setup = new SharedGraphSetup(false);
        int raised = 0;
        setup.TimePeriodChangedEvent += () => raised++;
        // The default value already lies between one second and 99:59:59.
        Assert.InRange(setup.TimePeriod, TimeSpan.FromSeconds(1), new TimeSpan(99, 59, 59));
        // 999 ms is just below the lower bound, and the next line's 100 hours is just above the
        // upper bound.
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.TimePeriod = TimeSpan.FromMilliseconds(999));
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.TimePeriod = new TimeSpan(100, 0, 0));
        setup.TimePeriod = new TimeSpan(99, 59, 59);
        Assert.Equal(new TimeSpan(99, 59, 59), setup.TimePeriod);
        // Of three attempts only the accepted one raised the event, so rejected values raise
        // nothing.
        Assert.Equal(1, raised);
    }

    [Fact]
    public void LogTimePeriodMayBeZeroButNotNegative()
    {
        // With true, the setup accepts zero and has no 99-hour cap, since 200 hours is taken. A
        // negative value still throws and leaves 200 hours in place.
        SharedGraphSetup setup = new SharedGraphSetup(true);
        setup.TimePeriod = TimeSpan.Zero;
        setup.TimePeriod = new TimeSpan(200, 0, 0);
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.TimePeriod = TimeSpan.FromSeconds(-1));
        Assert.Equal(new TimeSpan(200, 0, 0), setup.TimePeriod);
    }

    [Fact]
    public void DisplayModeMustBeNamed()
    {
        SharedGraphSetup setup = new SharedGraphSetup(false);
        int raised = 0;
        setup.DisplayModeChangedEvent += () => raised++;
        // 5 is not a named GraphDisplayMode value, so it is rejected without raising the event.
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.DisplayMode = (GraphDisplayMode)5);
        setup.DisplayMode = GraphDisplayMode.Split;
        Assert.Equal(GraphDisplayMode.Split, setup.DisplayMode);
        Assert.Equal(1, raised);
    }
}
