/*
 * Checks rules of the main window through plain classes: the recent-file lists in AppRecentFiles,
 * the StartupChoice made from the command line and GeneralSettings, and reading configuration
 * files back with AppConfigurationSettings. Each test gets a fresh temp folder and points the
 * shared AppSettings.FilePath into it before any settings are touched, so values saved by one test
 * are not read by the next. xUnit builds a new instance for each test, so the constructor and
 * Dispose run around every one.
 */
using System;
using System.IO;
using System.Linq;
using Antelope;
using Settings;
using Xunit;

// The settings store's file is one for the process, so classes that point it elsewhere run one
// after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules of the main window that load without WPF: its recent lists, what it opens at start, and
// reading a configuration file.
public class MainWindowRulesTests : IDisposable
{
    /// <summary>
    /// A GUID name keeps each test's folder apart from any other in the temp directory.
    /// </summary>
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public MainWindowRulesTests()
    {
        Directory.CreateDirectory(m_folder);
        // Must be set before any Get or Add call, since those read and write the file at this
        // path.
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
    }

    public void Dispose()
    {
        // Deletes the folder with everything written into it, settings and configuration files
        // alike.
        Directory.Delete(m_folder, true);
    }

    [Fact]
    public void RecentFileComesFirstOnceAndTheOldestDropOff()
    {
        // Adds log0.txt to log11.txt; the assertions below hold only with MaxCount 10, so log0 and
        // log1 fall off the end.
        for (int i = 0; i < AppRecentFiles.MaxCount + 2; i++)
            AppRecentFiles.Add(AppRecentFiles.LogFiles, "log" + i + ".txt");
        // Differs from log5.txt only in case, so it replaces that entry and moves to the front:
        // the list stays at ten, with LOG5.TXT, log11.txt and log10.txt first.
        AppRecentFiles.Add(AppRecentFiles.LogFiles, "LOG5.TXT");

        var files = AppRecentFiles.Get(AppRecentFiles.LogFiles);

        Assert.Equal(AppRecentFiles.MaxCount, files.Count);
        Assert.Equal(new[] { "LOG5.TXT", "log11.txt", "log10.txt" }, files.Take(3));
        Assert.DoesNotContain("log5.txt", files);
        Assert.DoesNotContain("log1.txt", files);
        // Adding log files leaves the configuration list empty, so each list is kept apart.
        Assert.Empty(AppRecentFiles.Get(AppRecentFiles.ConfigurationFiles));
    }

    /// <summary>
    /// Changes the settings object in memory only; nothing here saves it.
    /// </summary>
    static GeneralSettings Settings(bool restart, GeneralSettings.OpenDeviceType onStartup, string fixedFile)
    {
        GeneralSettings settings = GeneralSettings.Get();
        settings.StartupRestartDevices = restart;
        settings.OnStartup = onStartup;
        settings.FixedConfigFilename = fixedFile;
        return settings;
    }

    [Fact]
    public void ConfigurationGivenAtStartWinsOverTheSettings()
    {
        var choice = new StartupChoice("bench.pmcfg", Settings(true, GeneralSettings.OpenDeviceType.AllDevices, "fixed.pmcfg"));

        Assert.Equal("bench.pmcfg", choice.ConfigurationFile);
        // A file named at start wins even when the settings ask to open every device.
        Assert.False(choice.OpenAll);
    }

    [Fact]
    public void RestartOpensAllDevicesOrTheFixedConfiguration()
    {
        var all = new StartupChoice(null, Settings(true, GeneralSettings.OpenDeviceType.AllDevices, "fixed.pmcfg"));
        // An empty string counts as no file given, so the fixed configuration is used.
        var fixedFile = new StartupChoice("", Settings(true, GeneralSettings.OpenDeviceType.FixedConfiguration, "fixed.pmcfg"));

        Assert.True(all.OpenAll);
        Assert.Null(all.ConfigurationFile);
        Assert.False(fixedFile.OpenAll);
        Assert.Equal("fixed.pmcfg", fixedFile.ConfigurationFile);
    }

    [Fact]
    public void UserSelectsWithoutRestartOrWithoutAFixedFile()
    {
        var noRestart = new StartupChoice(null, Settings(false, GeneralSettings.OpenDeviceType.FixedConfiguration, "fixed.pmcfg"));
        // An empty fixed file name gives no file to open, so the user is left to choose.
        var noFile = new StartupChoice(null, Settings(true, GeneralSettings.OpenDeviceType.FixedConfiguration, ""));

        Assert.False(noRestart.OpenAll || noFile.OpenAll);
        Assert.Null(noRestart.ConfigurationFile);
        Assert.Null(noFile.ConfigurationFile);
    }

    [Fact]
    public void ConfigurationFileIsReadBackOrRefused()
    {
        string file = Path.Combine(m_folder, "bench.pmcfg");
        var window = new AppConfigurationSettings.Window();
        window.HeadChannels.Add(new AppConfigurationSettings.HeadChannelDetails { SerialNumber = "711111" });
        // Writes one window with one head channel to the file, which Get must read back.
        AppConfigurationSettings.SetFixed(new[] { window }, file);
        string notConfiguration = Path.Combine(m_folder, "log.txt");
        File.WriteAllText(notConfiguration, "Timestamp\tA\n");

        var windows = AppConfigurationSettings.Get(file);

        Assert.Equal("711111", Assert.Single(Assert.Single(windows).HeadChannels).SerialNumber);
        // A text file that is not a configuration and a missing file both give null, not an
        // exception.
        Assert.Null(AppConfigurationSettings.Get(notConfiguration));
        Assert.Null(AppConfigurationSettings.Get(Path.Combine(m_folder, "none.pmcfg")));
    }
}
