/*
 * Tests that AppMain.Detect walks a native comm system and reports through the detect callback. It
 * reports a begin, then each instrument found with its serial number, head names and whether an
 * upgrade record exists, then done. The constructor builds that system by hand: one instrument
 * "123" with heads "Probe" and "Disk" and a non-null upgrading record. Dispose releases the
 * AppMain made through its non-public constructor.
 */
using System;
using System.Collections.Generic;
using Wrapper;
using Xunit;

public class DetectTests : IDisposable
{
    readonly AppMain m_main = (AppMain)Activator.CreateInstance(typeof(AppMain), true);
    readonly List<string> m_reports = new List<string>();
    readonly WCommSystem m_system;

    /// <summary>
    /// Only begin, instrument found and done are recorded. The other notifications do nothing, so
    /// the expected list stays short.
    /// </summary>
    class Callback : IInstrumentsDetectCallback
    {
        readonly List<string> m_reports;
        public Callback(List<string> reports) { m_reports = reports; }
        public void PreloadBegin() { }
        public void PreloadEnd() { }
        public void PreloadFailure(string errorMessage) { }
        public void InitialisationFailed(string systemName, string errorMessage) { }
        public void SystemsDone() { m_reports.Add("done"); }
        public void BeginSystem(bool searchIndividually) { m_reports.Add("begin"); }
        public void BeginDevice(string name) { }
        /// <summary>
        /// This reads Heads[0] and Heads[1], so the instrument needs at least two heads. " upgrade"
        /// is added only when Upgrading is not null.
        /// </summary>
        public void InstrumentFound(InstrumentInfo instrument) { m_reports.Add(instrument.DeviceSerialNumber + " " + instrument.Heads[0].Name + " " + instrument.Heads[1].Name + (instrument.Upgrading != null ? " upgrade" : "")); }
        public void DeviceNotFound() { }
        public void PairingRetry() { }
    }

    public unsafe DetectTests()
    {
        CCommSystem* system = (CCommSystem*)Module1.@new((uint)sizeof(CCommSystem));
        // The count has to match the single instrument allocated on the next line.
        system->m_instrumentCount = 1;
        system->m_instruments = (CInstrument*)Module1.@new((uint)sizeof(CInstrument));
        NumericTests.Text(system->m_instruments->serialNumber, "123");
        system->m_instruments->m_headCount = 2;
        system->m_instruments->m_heads = (CHead*)Module1.@new((uint)(2 * sizeof(CHead)));
        NumericTests.Text(system->m_instruments->m_heads[0].m_name, "Probe");
        NumericTests.Text(system->m_instruments->m_heads[1].m_name, "Disk");
        // This non-null pointer is what makes the report end in " upgrade".
        system->m_instruments->m_upgrading = (CUpgrading*)Module1.@new((uint)sizeof(CUpgrading));
        m_system = new WCommSystem(system);
    }

    public void Dispose()
    {
        m_main.Dispose();
    }

    [Fact]
    public void DetectTellsOfEachInstrumentFoundWithItsHeadsAndUpgrade()
    {
        m_main.Detect(new Callback(m_reports), m_system);
        Assert.Equal(new[] { "begin", "123 Probe Disk upgrade", "done" }, m_reports);
    }
}
