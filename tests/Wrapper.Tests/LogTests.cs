/*
 * Tests how StartLogging turns per-window log settings into the native log config of a live group,
 * and how GetLogFileName names the log file. After each start the config is read back from the
 * group's native log, so each assertion sees the settings of the latest start. The settings file
 * points into a temporary folder that Dispose deletes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Settings;
using Wrapper;
using Xunit;

public class LogTests : IDisposable
{
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public LogTests()
    {
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
    }

    public void Dispose()
    {
        if (Directory.Exists(m_folder))
            Directory.Delete(m_folder, true);
    }

    static unsafe CLogConfig Config(WLiveChannelGroup group)
    {
        return group.GetNative()->m_log->m_config;
    }

    [Fact]
    public unsafe void LogStopsAsTheWindowSettingsSay()
    {
        AppMain main = (AppMain)Activator.CreateInstance(typeof(AppMain), true);
        WLiveChannelGroup group = main.CreateLiveChannelGroup(ChannelGroupTests.Heads("Probe"));
        // This 30-second period is what the default stop mode uses as the stop time.
        group.GraphSetup.TimePeriod = TimeSpan.FromSeconds(30);
        LogPerWindowSettings window = new LogPerWindowSettings { Filename = "a.txt", TO_StopAfterSeconds = 90, TO_TimeIntervalSec = 5, AF_StopAfterReadingCount = 7, AF_OneOfIndex = 2, AF_SampleMode = LogSampleMode.Average };

        group.StartLogging(window, new LogPerApplicationSettings());
        CLogConfig config = Config(group);
        Assert.Equal("a.txt", new string(config.fileName));
        // With the default stop mode, logging stops after the graph's 30 s time period and ignores
        // TO_StopAfterSeconds of 90.
        Assert.Equal(new[] { (int)LogStopMode.Time, 30 }, new[] { config.stopMode, config.stopAfter });

        window.DefaultHundred = true;
        group.StartLogging(window, new LogPerApplicationSettings());
        // DefaultHundred switches the default to stopping after 100 readings.
        Assert.Equal(new[] { (int)LogStopMode.ReadingCount, 100 }, new[] { Config(group).stopMode, Config(group).stopAfter });

        window.DefaultStopMode = false;
        group.StartLogging(window, new LogPerApplicationSettings());
        config = Config(group);
        // With the window's own Time mode, logging stops after 90 s and samples every 5 s. The
        // sample mode stays Sample although AF_SampleMode is Average.
        Assert.Equal(new[] { (int)LogStopMode.Time, 90, 5, (int)LogSampleMode.Sample }, new[] { config.stopMode, config.stopAfter, config.interval, config.sampleMode });

        window.StopMode = LogStopMode.ReadingCount;
        group.StartLogging(window, new LogPerApplicationSettings());
        config = Config(group);
        // In reading-count mode the AF_ settings apply: 7 readings, interval 2 from AF_OneOfIndex,
        // and Average.
        Assert.Equal(new[] { (int)LogStopMode.ReadingCount, 7, 2, (int)LogSampleMode.Average }, new[] { config.stopMode, config.stopAfter, config.interval, config.sampleMode });

        main.CloseChannelGroup(group);
        main.Dispose();
    }

    [Fact]
    public void LogFileIsNamedAfterThePrefixAndTheTimeInTheFolder()
    {
        string name = CWUtilFun.GetLogFileName("A", ".txt", m_folder);
        Assert.Equal(m_folder, Path.GetDirectoryName(name));
        // The name is the prefix, an underscore, eight digits, an underscore, six digits, then the
        // extension, inside the given folder.
        Assert.Matches(new Regex(@"^A_\d{8}_\d{6}\.txt$"), Path.GetFileName(name));
    }
}
