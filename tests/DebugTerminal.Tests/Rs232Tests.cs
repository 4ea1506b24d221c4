/*
 * Runs frmMain over a serial line instead of USB. SerialLine starts socat to make a linked
 * pseudo-terminal pair, waits for both links, then starts the SERIAL_METER program under mono on
 * the far end with the given meter type; Dispose stops both processes and removes the links. The
 * tests pick the near end in the form's combo boxes and check a typed reply and a boot upgrade
 * over the line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;

namespace DebugTerminal.Tests
{
    /// <summary>
    /// The RS232 stand-in for one test: a socat pseudo-terminal pair whose near end is linked as
    /// /dev/ttyUSB&lt;n&gt; (a name SerialPort.GetPortNames lists on Mono) and whose far end is
    /// answered by stubs/SerialMeter. The test host preloads its modem-line stand-in (runsettings).
    /// </summary>
    public sealed class SerialLine : IDisposable
    {
        /// <summary>
        /// Built from the process id, so it lies far above any real ttyUSB number and two test
        /// processes get different names.
        /// </summary>
        public readonly string Port = "/dev/ttyUSB" + (70000 + Process.GetCurrentProcess().Id);
        private readonly string m_far = Path.Combine(Path.GetTempPath(), "serial-meter-" + Guid.NewGuid().ToString("N"));
        private readonly Process m_socat, m_meter;

        public SerialLine(string meterArgs)
        {
            m_socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Port} pty,raw,echo=0,link={m_far}") { UseShellExecute = false });
            // Waits up to five seconds for socat to create both links; the result is not checked.
            Dialogs.Until(() => File.Exists(Port) && File.Exists(m_far), 5000);
            m_meter = Process.Start(new ProcessStartInfo("mono", $"\"{Environment.GetEnvironmentVariable("SERIAL_METER")}\" {m_far} {meterArgs}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the redirected output keeps the pipe from filling and stalling the meter
            // program.
            m_meter.BeginOutputReadLine();
        }

        public void Dispose()
        {
            // Kills the meter before socat, waiting up to five seconds for each.
            foreach (Process p in new[] { m_meter, m_socat })
            {
                if (!p.HasExited)
                    p.Kill();
                p.WaitForExit(5000);
            }
            // The links are deleted so the next test in the process can create them again under
            // the same name.
            File.Delete(Port);
            File.Delete(m_far);
        }
    }

    public class Rs232Tests
    {
        private static void OpenPort(Terminal t, SerialLine line)
        {
            // Ticking RS232 and picking port and rate opens the port through the form's handlers;
            // the tests check the "Opened." line that follows.
            t.Get<RadioButton>("rbRS232").Checked = true;
            t.Get<ComboBox>("cbComPort").SelectedItem = line.Port;
            t.Get<ComboBox>("comboBoxBaudRate").SelectedItem = "9600";
        }

        [Fact]
        public void PickedPortOpensAndATypedCommandGetsItsReply()
        {
            using (var line = new SerialLine("JNRS"))
            using (var t = new Terminal())
            {
                // The link must be among the port names for the form to list it.
                Assert.Contains(line.Port, SerialPort.GetPortNames());
                OpenPort(t, line);
                Assert.Contains(line.Port + "Opened.", t.Text);
                Assert.Equal(9600, t.Form.ComPort.BaudRate);
                t.Send("II");
                // The reply comes back asynchronously over the line, so the test polls for it.
                Assert.True(Dialogs.Until(() => t.Text.Contains("$II\n*JNRS LM100001 LaserMeter"), 5000), t.Text);
            }
        }

        [Fact]
        public void BootUpgradeSendsWholeBinaryFramesToDownloadComplete()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "boot.bin");
            // A 0x9800-byte image in 128-byte blocks: blocks 0, 1, 5 and 303 carry data.
            File.WriteAllBytes(file, MemoryAndUpgradeTests.Image(0x9800, 128, 0, 1, 5, -1));
            using (var line = new SerialLine("JNRS"))
            using (var t = new Terminal())
            using (var dialogs = new Dialogs())
            {
                OpenPort(t, line);
                new ProfileWindow("UPGRADE_FILE").LastPath = file;
                t.Call("toolStripbtnUpgradeBoot_Click", null, null);
                Assert.Equal("PASSED", dialogs.Captions[dialogs.Captions.Count - 1]);
                Assert.Contains("Download complete", t.Text);
            }
        }
    }
}
