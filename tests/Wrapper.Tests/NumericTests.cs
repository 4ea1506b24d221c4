/*
 * Checks how the wrapper turns channel readings and statistics into text with SI prefixes and
 * pass/fail flags, and how typed text is parsed back into numbers. The constructor switches the
 * current culture to invariant so decimals print with a dot, and Dispose restores the saved
 * culture after each test.
 */
using System;
using System.Globalization;
using System.Linq;
using Wrapper;
using Xunit;
using Range = Wrapper.IGraphChannelSetup.Range;

public class NumericTests : IDisposable
{
    readonly CultureInfo m_culture = CultureInfo.CurrentCulture;

    public NumericTests()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = m_culture;
    }

    /// <summary>
    /// Copies value into a native character buffer and ends it with a null character, so the buffer
    /// must hold value.Length + 1 characters.
    /// </summary>
    internal static unsafe void Text(char* target, string value)
    {
        for (int i = 0; i < value.Length; i++)
            target[i] = value[i];
        target[value.Length] = '\0';
    }

    static unsafe WChannel Watts(bool passFail = false)
    {
        // The channel is in watts with a 0 to 1 range; with pass/fail on, readings from 0.001 to
        // 0.002 count as inside.
        GraphChannelSetup setup = new GraphChannelSetupWithSiUnitsInitializer("W", new Range(0, 1), v => v.ToString()).MakeSetup(GraphType.Line, new[] { GraphType.Line });
        setup.PassFailMode = passFail;
        setup.PassFailRange = new Range(0.001, 0.002);
        WChannel channel = ChannelTests.Channel(1, setup);
        // The unit text is also written into the native channel so it matches the setup's units.
        Text(channel.GetNative()->m_units, "W");
        return channel;
    }

    static GraphData Reading(GraphDataStatus status, double value)
    {
        return new GraphData(status, value, new DateTime(0));
    }

    [Fact]
    public void ReadingIsShownInItsUnitsAndFlaggedOutsideThePassFailRange()
    {
        WChannel channel = Watts(true);
        WNumericData inside = channel.BuildNumericResult(Reading(GraphDataStatus.ok, 0.0015));
        Assert.Equal("1.5 mW", inside.numericStr);
        Assert.Equal(NumericFlags.Regular, inside.flag);
        // 0.0015 prints as 1.5 with the milli prefix; 0.0005 lies below 0.001 and 0.003 lies above
        // 0.002, giving the under and over flags.
        Assert.Equal(NumericFlags.PassFailUnder, channel.BuildNumericResult(Reading(GraphDataStatus.ok, 0.0005)).flag);
        Assert.Equal(NumericFlags.PassFailOver, channel.BuildNumericResult(Reading(GraphDataStatus.ok, 0.003)).flag);
    }

    [Fact]
    public void OverRangeIsWayOverAndAMissingReadingHasNoText()
    {
        WChannel channel = Watts(true);
        // A wayover status gives WayOver even with pass/fail on, while with pass/fail off an
        // out-of-band value stays Regular.
        Assert.Equal(NumericFlags.WayOver, channel.BuildNumericResult(Reading(GraphDataStatus.wayover, 0.003)).flag);
        Assert.Equal(NumericFlags.Regular, Watts(false).BuildNumericResult(Reading(GraphDataStatus.ok, 0.003)).flag);
        Assert.Equal(string.Empty, channel.BuildNumericResult(Reading(GraphDataStatus.missing, 0.0015)).numericStr);
    }

    [Fact]
    public unsafe void NoReadingYetGivesEmptyThenTheLastReading()
    {
        WChannel channel = Watts();
        // Until the native side marks a reading as present, NumericResult is Empty; after that it
        // formats m_lastValue.
        Assert.Equal(WNumericData.Empty, channel.NumericResult);
        channel.GetNative()->m_hasReading = true;
        channel.GetNative()->m_lastValue = 2;
        Assert.Equal("2 W", channel.NumericResult.numericStr);
    }

    [Fact]
    public unsafe void StatisticsAreCountsHertzOrTheChannelUnits()
    {
        WChannel channel = Watts();
        CChannel* native = channel.GetNative();
        native->m_statisticCount = 3;
        native->m_statisticIds[0] = (int)WStatistics.Aver;
        native->m_statistics[0] = 0.0015;
        native->m_statisticIds[1] = (int)WStatistics.TotalPulses;
        native->m_statistics[1] = 12;
        native->m_statisticIds[2] = (int)WStatistics.Frequency;
        native->m_statistics[2] = 10;

        // The average takes the channel units and a prefix, the pulse count is a bare number, and
        // frequency uses hertz. The frequency entry comes back with the PULSE_REPETITION_RATE id.
        Assert.Equal(new[] { "1.5 mW", "12", "10 Hz" }, channel.StatisticsResults.Select(s => s.Data));
        Assert.Equal(WStatistics.PULSE_REPETITION_RATE, channel.StatisticsResults[2].statisticsId);
    }

    [Fact]
    public void TypedValuesAreReadWithTheirPrefix()
    {
        WNumberUnitFormat format = new WNumberUnitFormat("W", CultureInfo.InvariantCulture);
        Assert.Equal(0.0015, format.Parse(" 1.5 mW"));
        Assert.Equal(2, format.Parse("2 W"));
        // A prefix may stand without the unit, while a different unit or a unit without a number
        // gives null.
        Assert.Equal(3000, format.Parse("3k"));
        Assert.Null(format.Parse("2 mJ"));
        Assert.Null(format.Parse("W"));
    }

    [Fact]
    public void WithoutUnitsAnyUnitsFollowTheNumber()
    {
        // With no units given, any unit text after the number is accepted and only its prefix
        // scales the value, so -250m gives -0.25.
        WNumberUnitFormat format = new WNumberUnitFormat(null, null);
        Assert.Equal(2000, format.Parse("2 kJ"));
        Assert.Equal(5, format.Parse("5 W"));
        Assert.Equal(-0.25, format.Parse("-250m"));
    }
}
