/*
 * Tests GraphChannelSetup as built by the SI-unit, exponent-unit and single-unit initializers. It
 * covers the unit chosen for a range, value formatting in that unit, validation of ranges and
 * types, bounds on type-specific settings, and the events raised on change. Watts(max) builds a
 * Line setup in watts for 0 to max that offers Line and Histogram. Unit reads the symbol of the
 * current unit.
 */
using System;
using System.Globalization;
using Wrapper;
using Xunit;
using Range = Wrapper.IGraphChannelSetup.Range;

public class GraphChannelSetupTests
{
    static readonly GraphType[] Available = { GraphType.Line, GraphType.Histogram };

    /// <summary>
    /// Invariant culture with at most three decimals keeps the expected strings the same on every
    /// machine.
    /// </summary>
    static string Format(double value) { return value.ToString("0.###", CultureInfo.InvariantCulture); }

    static GraphChannelSetup Watts(double max)
    {
        return new GraphChannelSetupWithSiUnitsInitializer("W", new Range(0, max), Format).MakeSetup(GraphType.Line, Available);
    }

    static string Unit(IGraphChannelSetup setup) { return setup.Units[setup.CurrentUnitIndex].Symbol; }

    [Fact]
    public void SiUnitsShowTheRangeWithTheMostDigits()
    {
        GraphChannelSetup setup = Watts(0.002);
        // A range of 0 to 0.002 W is shown as 0 to 2 mW, so mW is chosen.
        Assert.Equal("mW", Unit(setup));
        // 0.0015 W in mW is 1.5.
        Assert.Equal("1.5", setup.FormatValueForDisplay(0.0015));
    }

    [Fact]
    public void ZeroDisplayMinimumAllowsNegativeValues()
    {
        GraphChannelSetup setup = Watts(0.5);
        // A negative minimum is accepted. The range -500 to 500 mW keeps mW.
        setup.CurrentRange = new Range(-0.5, 0.5);
        Assert.Equal("mW", Unit(setup));
    }

    [Fact]
    public void ExponentUnitsStepByThousands()
    {
        GraphChannelSetup setup = new GraphChannelSetupWithExponentUnitsInitializer(new Range(0, 5e-6), Format).MakeSetup(GraphType.Line, Available);
        // 5e-6 falls in the E-6 step, where it shows as 5.
        Assert.Equal("E-6", Unit(setup));
        Assert.Equal("5", setup.FormatValueForDisplay(5e-6));
    }

    [Fact]
    public void SingleUnitUsesTheDisplayRangeAsCurrentRange()
    {
        GraphChannelSetup setup = new GraphChannelSetupWithSingleUnitInitializer("%", new Range(0, 100), Format).MakeSetup(GraphType.Line, Available);
        // With a single unit, the display range itself becomes the current range, and the unit
        // list has exactly one entry.
        Assert.Equal(new Range(0, 100), setup.CurrentRange);
        Assert.Equal("%", Assert.Single(setup.Units).Symbol);
    }

    [Fact]
    public void SetLimitsReappliesRangeAndUnitsOnce()
    {
        GraphChannelSetup setup = Watts(0.002);
        int raised = 0;
        setup.LimitsChangedEvent += () => raised++;
        // Applying new limits of 0 to 2 W moves the unit from mW to W and raises LimitsChanged
        // only once.
        new GraphChannelSetupWithSiUnitsInitializer("W", new Range(0, 2), Format).SetLimits(setup);
        Assert.Equal("W", Unit(setup));
        Assert.Equal(1, raised);
    }

    [Fact]
    public void CurrentRangeNeedsMaxAboveMin()
    {
        GraphChannelSetup setup = Watts(0.002);
        // Equal min and max make the setter throw. TrySetCurrentRange reports the same failure as
        // false instead.
        Assert.Throws<ArgumentException>(() => setup.CurrentRange = new Range(1, 1));
        Assert.False(setup.TrySetCurrentRange(new Range(2, 1)));
        Assert.True(setup.TrySetCurrentRange(new Range(0, 2000)));
        // 0 to 2000 W is 0 to 2 kW, so the unit moves to kW.
        Assert.Equal("kW", Unit(setup));
    }

    [Fact]
    public void TypeMustBeAvailableAndNamed()
    {
        GraphChannelSetup setup = Watts(1);
        int raised = 0;
        setup.TypeChangedEvent += () => raised++;
        // Pulse is not among the available types, and an unknown name id is rejected. Only the
        // valid change raises TypeChanged.
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.Type = GraphType.Pulse);
        Assert.Throws<ArgumentException>(() => setup.TypeNameId = "Bogus");
        setup.TypeNameId = GraphType.Histogram.NameId;
        Assert.Same(GraphType.Histogram, setup.Type);
        Assert.Equal(1, raised);
    }

    [Fact]
    public void TypeSpecificSettingsAreBounded()
    {
        GraphChannelSetup setup = Watts(1);
        // 4 bins are rejected and 5 are accepted, so the lowest allowed bin count is 5. A
        // stability sample count of zero is also rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.HistogramBinCount = 4);
        Assert.Throws<ArgumentOutOfRangeException>(() => setup.StabilitySampleCount = 0);
        setup.HistogramBinCount = 5;
        Assert.Equal(5, setup.HistogramBinCount);
    }

    [Fact]
    public void PassFailChangesAreAnnounced()
    {
        GraphChannelSetup setup = Watts(1);
        int raised = 0;
        setup.PassFailChangedEvent += () => raised++;
        setup.PassFailMode = true;
        setup.PassFailRange = new Range(0.2, 0.8);
        Assert.Equal(new Range(0.2, 0.8), setup.PassFailRange);
        // Turning on the mode and setting the range each raise the event once.
        Assert.Equal(2, raised);
    }
}
