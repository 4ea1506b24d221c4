/*
 * Tests the fixed GraphType instances: each name id maps back to the same instance, and
 * CanShowInMode filters by measurement mode, by log viewing, and by whether logged data has time
 * stamps. In these calls the second argument is the log-viewer flag and the third tells whether
 * time stamps exist.
 */
using System;
using Wrapper;
using Xunit;
using Mode = CHead.CMeasurementMode;

public class GraphTypeTests
{
    static readonly GraphType[] All = { GraphType.Line, GraphType.Needle, GraphType.Histogram, GraphType.Stability, GraphType.Pulse, GraphType.Position, GraphType.Exposure };

    [Fact]
    public void NameIdsRoundTrip()
    {
        foreach (GraphType type in All)
            Assert.Same(type, GraphType.FromNameId(type.NameId));
        Assert.False(GraphType.IsValidNameId("Bogus"));
        Assert.Throws<ArgumentException>(() => GraphType.FromNameId("Bogus"));
    }

    [Fact]
    public void ModeDecidesTheTypes()
    {
        // In energy mode Pulse is allowed and Stability is not. In exposure mode Line is refused
        // and Exposure is allowed.
        Assert.True(GraphType.Pulse.CanShowInMode(Mode.energy, false, true));
        Assert.False(GraphType.Stability.CanShowInMode(Mode.energy, false, true));
        Assert.False(GraphType.Line.CanShowInMode(Mode.exposure, false, true));
        Assert.True(GraphType.Exposure.CanShowInMode(Mode.exposure, false, true));
    }

    [Fact]
    public void LogViewerShowsNoLiveOnlyTypeAndNeedsTimeStampsForTimeBasedTypes()
    {
        // Needle is refused in the log viewer even with time stamps. Line needs time stamps there,
        // and Histogram does not.
        Assert.False(GraphType.Needle.CanShowInMode(Mode.power, true, true));
        Assert.False(GraphType.Line.CanShowInMode(Mode.power, true, false));
        Assert.True(GraphType.Line.CanShowInMode(Mode.power, true, true));
        Assert.True(GraphType.Histogram.CanShowInMode(Mode.power, true, false));
    }
}
