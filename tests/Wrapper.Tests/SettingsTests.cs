/*
 * Checks that channel calculation and graph settings saved under a head name are read back from
 * the settings file. Each test points AppSettings.FilePath into a fresh temp folder. Dispose
 * removes that folder only if it exists, since a test may end without it having been created.
 */
using System;
using System.IO;
using Settings;
using Wrapper;
using Xunit;
using Range = Wrapper.IGraphChannelSetup.Range;

public class SettingsTests : IDisposable
{
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public SettingsTests()
    {
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
    }

    public void Dispose()
    {
        if (Directory.Exists(m_folder))
            Directory.Delete(m_folder, true);
    }

    static GraphChannelSetup Setup()
    {
        // Line and Histogram are both allowed types, so a saved histogram type can be restored.
        return new GraphChannelSetupWithSiUnitsInitializer("W", new Range(0, 1), v => v.ToString()).MakeSetup(GraphType.Line, new[] { GraphType.Line, GraphType.Histogram });
    }

    [Fact]
    public void ChannelSettingsSavedUnderAHeadAreLoadedFromTheFile()
    {
        GraphChannelSetup saved = Setup();
        saved.TypeNameId = GraphType.Histogram.NameId;
        saved.HistogramBinCount = 20;
        saved.CurrentRange = new Range(0, 5);
        saved.PassFailMode = true;
        saved.PassFailRange = new Range(1, 2);
        WMathChannel channel = ChannelTests.Channel(1, saved);
        channel.CalculationSettings.OffsetMode = true;
        channel.CalculationSettings.AverageWindow = 3000000;
        channel.CalculationSettings.DensityType = DensityType.Rectangular;
        AppChannelSettings.Save("HEAD-1", channel);
        // A second head is saved as well, so loading must pick the record by its name.
        AppChannelSettings.Save("HEAD-2", ChannelTests.Channel(2, Setup()));

        // A fresh setup and channel receive the loaded values, so each assertion below reads what
        // came from the file.
        GraphChannelSetup loaded = Setup();
        WMathChannel loadedChannel = ChannelTests.Channel(1, loaded);
        AppChannelSettings.Load("HEAD-1", loadedChannel);

        Assert.True(loadedChannel.CalculationSettings.OffsetMode);
        Assert.Equal(3000000, loadedChannel.CalculationSettings.AverageWindow);
        Assert.Equal(DensityType.Rectangular, loadedChannel.CalculationSettings.DensityType);
        Assert.Same(GraphType.Histogram, loaded.Type);
        Assert.Equal(20, loaded.HistogramBinCount);
        Assert.Equal(new Range(0, 5), loaded.CurrentRange);
        Assert.True(loaded.PassFailMode);
        Assert.Equal(new Range(1, 2), loaded.PassFailRange);
    }

    [Fact]
    public void UnknownNameLeavesTheSettingsAsTheyAre()
    {
        GraphChannelSetup loaded = Setup();
        AppChannelSettings.Load("HEAD-9", ChannelTests.Channel(9, loaded));
        // No record for HEAD-9 exists, so the setup keeps its initial Line type.
        Assert.Same(GraphType.Line, loaded.Type);
    }
}
