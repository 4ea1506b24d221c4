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

        Assert.NotSame(settings, loaded);
        Assert.True(loaded.UseRS232Devices);
        Assert.True(loaded.StartupRestartDevices);
        Assert.Equal(GeneralSettings.OpenDeviceType.FixedConfiguration, loaded.OnStartup);
        Assert.Equal("bench.pmcfg", loaded.FixedConfigFilename);
        WRs232PortInfo port = Assert.Single(loaded.Rs232Ports);
        Assert.Equal(3, port.portNumber);
        Assert.Equal(115200, port.baudrate);
    }

    [Fact]
    public void FirstRunSearchesUsbOnlyAndReopensNothing()
    {
        GeneralSettings settings = GeneralSettings.Get();

        Assert.True(settings.UseUsbDevices);
        Assert.False(settings.UseWirelessDevices || settings.UseEthernetDevices || settings.UseRS232Devices);
        Assert.False(settings.StartupRestartDevices);
        Assert.False(settings.AllowFirmwareDowngrade || settings.UseSoftwareRendering || settings.Use6Digits);
        Assert.Empty(settings.WirelessDevices);
        Assert.Empty(settings.EthernetDevices);
        Assert.Empty(settings.Rs232Ports);
    }

    [Fact]
    public void EditingACopyLeavesTheSourceAsItWas()
    {
        GeneralSettings source = GeneralSettings.Get();
        var copy = new GeneralSettings(source);
        copy.Rs232Ports.Add(new WRs232PortInfo(1, 9600));
        copy.UseEthernetDevices = true;

        Assert.Empty(source.Rs232Ports);
        Assert.False(source.UseEthernetDevices);
    }

    [Fact]
    public void TurboSettingsAreKeptForEachHead()
    {
        AppTurboSettings.Set("711111", new TurboSettings(1000, 500, false));

        TurboSettings stored = AppTurboSettings.Get("711111");
        TurboSettings other = AppTurboSettings.Get("722222");

        Assert.Equal(1000, stored.ExpectedFrequency);
        Assert.Equal(500, stored.StopAfterCount);
        Assert.False(stored.Enabled);
        Assert.Equal(0, other.ExpectedFrequency);
        Assert.True(other.Enabled);
    }

    [Fact]
    public void PerWindowLogSettingsSetAreWhatANewWindowStartsWith()
    {
        LogPerWindowSettings settings = AppLogSettings.GetPerWindow();
        settings.FileLocation = m_folder;
        settings.Note = "beam 2";
        AppLogSettings.Set(settings);

        LogPerWindowSettings loaded = AppLogSettings.GetPerWindow();

        Assert.Equal(m_folder, loaded.FileLocation);
        Assert.Equal("beam 2", loaded.Note);
    }
}
