/*
 * Saves GeneralSettings and per-serial TurboSettings through the store at AppSettings.FilePath and
 * checks that a later Get returns what was set. The folder is not created in the constructor, so
 * Dispose removes it only if saving made it.
 */
using System;
using System.IO;
using Antelope;
using Settings;
using Wrapper;
using Xunit;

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

    [Fact]
    public void GeneralSettingsSetAreWhatTheNextRunGets()
    {
        GeneralSettings settings = GeneralSettings.Get();
        settings.UseRS232Devices = true;
        settings.StartupRestartDevices = true;
        settings.OnStartup = GeneralSettings.OpenDeviceType.FixedConfiguration;
        settings.FixedConfigFilename = "bench.pmcfg";
        settings.Rs232Ports.Add(new WRs232PortInfo(3, 115200));
        GeneralSettings.Set(settings);

        GeneralSettings loaded = GeneralSettings.Get();

        // Get builds a new object from the stored file, so the values checked below come from disk
        // and not from the instance just set.
        Assert.NotSame(settings, loaded);
        Assert.True(loaded.UseRS232Devices);
        Assert.True(loaded.StartupRestartDevices);
        Assert.Equal(GeneralSettings.OpenDeviceType.FixedConfiguration, loaded.OnStartup);
        Assert.Equal("bench.pmcfg", loaded.FixedConfigFilename);
        WRs232PortInfo port = Assert.Single(loaded.Rs232Ports);
        Assert.Equal(3, port.portNumber);
        Assert.Equal(115200, port.baudrate);

        AppTurboSettings.Set("711111", new TurboSettings(1000, 500, false));
        Assert.False(AppTurboSettings.Get("711111").Enabled);
        // A serial with nothing saved reads back as enabled.
        Assert.True(AppTurboSettings.Get("722222").Enabled);
    }
}
