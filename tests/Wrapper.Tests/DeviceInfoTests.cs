/*
 * Tests that wireless, ethernet and RS-232 device entries come back unchanged after saving and
 * loading through AppSettings. It also tests that the ethernet and wireless detectors raise their
 * status and device events in order. Each test points the settings file at a fresh temporary
 * folder and deletes it afterward. Put writes strings into native char buffers and Native
 * allocates zeroed native structs; HeadOperationTests reuses Put.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Settings;
using Wrapper;
using Xunit;

// The settings store's file path is one static for every test that saves settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DeviceInfoTests : IDisposable
{
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public DeviceInfoTests()
    {
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
    }

    public void Dispose()
    {
        if (Directory.Exists(m_folder))
            Directory.Delete(m_folder, true);
    }

    /// <summary>
    /// Put copies the characters and then writes a terminating '\0'. The target must therefore hold
    /// at least text.Length + 1 chars.
    /// </summary>
    internal static unsafe void Put(char* target, string text)
    {
        for (int i = 0; i < text.Length; i++)
            target[i] = text[i];
        target[text.Length] = '\0';
    }

    static unsafe T* Native<T>() where T : unmanaged
    {
        // AllocHGlobal does not zero memory, so the next line clears the struct, leaving its
        // strings empty and its numbers zero.
        T* native = (T*)Marshal.AllocHGlobal(sizeof(T));
        *native = default(T);
        return native;
    }

    /// <summary>
    /// Holds the device lists as the program's general settings do.
    /// </summary>
    class Devices
    {
        public List<WWirelessDeviceInfo> WirelessDevices = new List<WWirelessDeviceInfo>();
        public List<WEthernetDeviceInfo> EthernetDevices = new List<WEthernetDeviceInfo>();
        public List<WRs232PortInfo> Rs232Ports = new List<WRs232PortInfo>();
    }

    [Fact]
    public unsafe void SavedDevicesComeBackWithTheAddressesDetectionMatches()
    {
        EthernetDeviceInfo* ethernet = Native<EthernetDeviceInfo>();
        Put(ethernet->name, "Meter");
        Put(ethernet->address, "10.0.0.7");
        WirelessDeviceInfo* wireless = Native<WirelessDeviceInfo>();
        Put(wireless->name, "Probe");
        Put(wireless->address, "00:0B:57:1A:2B:3C");
        Devices saved = new Devices();
        saved.EthernetDevices.Add(new WEthernetDeviceInfo(ethernet));
        // An entry made from an empty name and a host name loads back as "/meter.local". The host
        // name becomes the identifying address even without a native struct.
        saved.EthernetDevices.Add(new WEthernetDeviceInfo("", "meter.local"));
        saved.WirelessDevices.Add(new WWirelessDeviceInfo(wireless));
        // Port 3 with a baud rate of 0 loads back with baud 0 and the identifying address "COM3".
        saved.Rs232Ports.Add(new WRs232PortInfo(3, 0));
        // Save and Load use the same "GeneralSettings" key, so the loaded object's lists are
        // filled from the saved ones.
        AppSettings.Save("GeneralSettings", saved);

        Devices loaded = new Devices();
        AppSettings.Load("GeneralSettings", loaded);

        Assert.Equal(new[] { "Meter/10.0.0.7", "/meter.local" }, loaded.EthernetDevices.ConvertAll(d => d.Name + "/" + d.IdentifyingAddress));
        Assert.Equal("Probe", loaded.WirelessDevices[0].Name);
        Assert.Equal("00:0B:57:1A:2B:3C", loaded.WirelessDevices[0].IdentifyingAddress);
        Assert.Equal(0, loaded.Rs232Ports[0].baudrate);
        Assert.Equal("COM3", loaded.Rs232Ports[0].IdentifyingAddress);
    }

    [Fact]
    public unsafe void EthernetDetectorReportsWhatTheCoreFindsAndStops()
    {
        EthernetDeviceInfo* found = Native<EthernetDeviceInfo>();
        Put(found->name, "Meter");
        Put(found->address, "10.0.0.7");
        List<string> events = new List<string>();
        using (EthernetDeviceDetector detector = new EthernetDeviceDetector())
        {
            detector.DeviceDetected += d => events.Add(d.Name + " " + d.Address);
            detector.StatusUpdate += s => events.Add(s.ToString());
            detector.Start(0);
            // The test calls the core's reporting hooks directly and in order: Searching, then one
            // found device.
            detector.onStatusUpdate(CEthernetCommSystem.DeviceDetector.Status.Searching);
            detector.onDeviceDetected(found);
            detector.Stop();
        }
        // The core's Searching status reaches listeners as Ongoing. The device comes through as
        // name and address, and Stop reports NotSearching.
        Assert.Equal(new[] { "Ongoing", "Meter 10.0.0.7", "NotSearching" }, events);
    }

    [Fact]
    public void WirelessDetectorStopsAfterStart()
    {
        List<WirelessDeviceDetector.Status> events = new List<WirelessDeviceDetector.Status>();
        using (WirelessDeviceDetector detector = new WirelessDeviceDetector())
        {
            detector.StatusUpdate += events.Add;
            detector.Start();
            detector.Stop();
        }
        // With no core report, Start raises nothing and Stop raises NotSearching exactly once.
        Assert.Equal(WirelessDeviceDetector.Status.NotSearching, Assert.Single(events));
    }
}
