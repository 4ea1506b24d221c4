/*
 * Exercises the wrapper calls the main and live channel windows rely on: opening a log file,
 * watching calculation settings on a live channel, and reading and writing calibration factors.
 * xUnit builds a new instance for each test, so every test gets its own temp folder with
 * AppSettings.FilePath pointed into it before any call. Dispose then disposes the AppMain and
 * deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Settings;
using Wrapper;
using Xunit;

// Wrapper calls the WPF program's main and live channel windows end in.
public class MainWindowCallTests : IDisposable
{
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// AppMain has no public constructor, so it is created through reflection with nonPublic set to
    /// true.
    /// </summary>
    readonly AppMain m_main = (AppMain)Activator.CreateInstance(typeof(AppMain), true);

    public MainWindowCallTests()
    {
        Directory.CreateDirectory(m_folder);
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
    }

    public void Dispose()
    {
        m_main.Dispose();
        Directory.Delete(m_folder, true);
    }

    [Fact]
    public void LogFileThatCannotBeOpenedGivesAnEmptyGroupToClose()
    {
        LogError error;
        int line;
        WLogChannelGroup group = m_main.OpenLogChannelGroup(Path.Combine(m_folder, "none.txt"), out error, out line);

        Assert.Equal(LogError.FailedToOpen, error);
        // A file that cannot be opened still yields a group object with no channels, and that
        // group is closed like any other.
        Assert.Empty(group.Channels);
        m_main.CloseChannelGroup(group);
    }

    [Fact]
    public void ChangingACalculationSettingIsReported()
    {
        WLiveChannelGroup group = m_main.CreateLiveChannelGroup(ChannelGroupTests.Heads("Probe"));
        WChannel channel = group.Channels.Single();
        int changes = 0;
        channel.CalculationChangedEvent += () => changes++;

        channel.CalculationSettings.ScaleFactorMode = true;
        channel.CalculationSettings.SetOffsetAsCurrent();

        // One event fires per change: switching on scale factor mode and taking the current value
        // as offset each raise it once.
        Assert.Equal(2, changes);
        m_main.CloseChannelGroup(group);
    }

    [Fact]
    public unsafe void CalibrationFactorsAreReadAndWrittenBack()
    {
        CCalibration* native = (CCalibration*)Module1.@new((uint)sizeof(CCalibration));
        native->m_factors.overall = 1.0;
        native->m_factors.hasLaserOverall = true;
        native->m_factors.laserOverall = 1.02;
        var calibration = new CWCalibration(native);

        WFactors factors = calibration.GetFactors();
        factors.overall = 1.1;
        factors.laserSpecific = 0.9;
        calibration.SetFactors(factors);
        WFactors saved = calibration.GetFactors();

        Assert.Equal(1.02, factors.laserOverall);
        Assert.Null(factors.sensitivity);
        Assert.Equal(1.1, saved.overall);
        Assert.Null(saved.laserSpecific);
    }
}
