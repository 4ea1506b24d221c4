using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MivelinLMMeasurementLib;
using Xunit;

namespace DebugTerminal.Tests
{
    public class MemoryAndUpgradeTests
    {
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);

        /// <summary>An image of the given size, erased (0xFF) but for a few blocks of data, apart from each other.</summary>
        public static byte[] Image(int size, int block, params int[] blocks)
        {
            byte[] b = Enumerable.Repeat((byte)0xFF, size).ToArray();
            var random = new Random(size);
            foreach (int i in blocks)
                for (int j = 0; j < block; j++)
                    b[(i < 0 ? size / block + i : i) * block + j] = (byte)random.Next(256);
            return b;
        }

        private static byte[] Bytes(ushort[] words) => words.SelectMany(w => new[] { (byte)w, (byte)(w >> 8) }).ToArray();

        [Fact]
        public void SensorMemoryDumpIsSavedWordByWordLowByteFirst()
        {
            var head = Enumerable.Range(0, 1024).Select(i => (ushort)(i * 97)).ToArray();
            string file = TempFile("sensor.bin");
            using (new OnBus(new Meter { HeadMemory = head }))
            using (var t = new Terminal())
            using (var dialogs = new Dialogs())
            {
                new ProfileWindow("Memory").LastPath = file;
                t.Call("toolStripReadSensorEEprom_Click", null, null);
                Assert.Equal(new[] { "Save As", "saveFile" }, dialogs.Captions);
            }
            Assert.Equal(Bytes(head), File.ReadAllBytes(file));
        }

        [Fact]
        public void DeviceMemoryDumpSaves1024Words()
        {
            string file = TempFile("device.bin");
            using (var bus = new OnBus(new Meter()))
            using (var t = new Terminal())
            using (new Dialogs())
            {
                new ProfileWindow("Memory").LastPath = file;
                t.Call("toolStripButtonReadDeviceEEprom_Click", null, null);
                Assert.Equal(Bytes(bus.Meter.DeviceMemory), File.ReadAllBytes(file));
                Assert.Equal(2048, new FileInfo(file).Length);
            }
        }

        [Fact]
        public void MemoryReadStopsAtTheFirstChunkTheMeterRefuses()
        {
            using (var bus = new OnBus(new Meter()))
            using (var t = new Terminal())
            {
                Assert.False((bool)t.Call("Read_memory", (uint)1024));
                Assert.Contains("size != READ_SIZE size=0", t.Text);
                byte[] read = t.Get<byte[]>("BYTE_MEMORY");
                Assert.Equal(Bytes(bus.Meter.HeadMemory), read.Take(512));
                Assert.All(read.Skip(512), b => Assert.Equal(0, b));
            }
        }

        [Fact]
        public void ApplicationUpgradeOverUsbWritesTheImageIntoTheMeter()
        {
            byte[] image = Image(0x36000, 128, 0, 1, 2, 100, -1);
            string file = TempFile("app.bin");
            File.WriteAllBytes(file, image);
            using (var bus = new OnBus(new Meter { Type = "JNRS" }))
            using (var t = new Terminal())
            using (var dialogs = new Dialogs())
            {
                Array.Clear(bus.Meter.Flash, 0xA000, 0x100);
                new ProfileWindow("UPGRADE_FILE").LastPath = file;
                t.Call("btnUpgrade_Click", null, null);
                Assert.Equal(new[] { "Open Upgrade File", "PASSED" }, dialogs.Captions);
                Assert.Contains("$ES 789", t.Text);
                Assert.Equal(image, bus.Meter.Flash.Skip(0xA000));
            }
        }

        [Fact]
        public void IlxUpgradeWritesTheBootImageIntoTheUnitBehindTheMeter()
        {
            byte[] image = Image(0x9800, 16, 0, 1, 40, -1);
            string file = TempFile("ilx.bin");
            File.WriteAllBytes(file, image);
            var ilx = new Meter { Type = "ILX" };
            using (var bus = new OnBus(new Meter { Type = "938-R", Attached = ilx }))
            using (var t = new Terminal())
            using (var dialogs = new Dialogs())
            {
                new ProfileWindow("UPGRADE_FILE").LastPath = file;
                t.Call("toolStripButtonILX_Click", null, null);
                Assert.Equal("PASSED", dialogs.Captions.Last());
                Assert.Contains("$XZ$RS 8", t.Text);
                Assert.Equal(image, ilx.Flash.Skip(0x800).Take(0x9800));
                // A plain boot upgrade afterwards goes to the meter itself, not through the ILX route.
                bus.Meter.Type = "JNRS";
                t.Call("toolStripbtnUpgradeBoot_Click", null, null);
                Assert.Equal("PASSED", dialogs.Captions.Last());
                Assert.Equal(image, bus.Meter.Flash.Skip(0x800).Take(0x9800));
            }
        }

        [Fact]
        public void UpgradeRefusesAnImageOfTheWrongSize()
        {
            string file = TempFile("short.bin");
            File.WriteAllBytes(file, new byte[1000]);
            using (var bus = new OnBus(new Meter { Type = "JNRS" }))
            using (var t = new Terminal())
            using (var dialogs = new Dialogs())
            {
                new ProfileWindow("UPGRADE_FILE").LastPath = file;
                t.Call("toolStripbtnUpgradeBoot_Click", null, null);
                Assert.Contains("File size does not match specification: 38912", t.Text);
                Assert.Equal("Wrong file size", dialogs.Captions.Last());
                Assert.DoesNotContain("$JA", t.Text);
            }
        }

        [Fact]
        public void BlockChecksumIsTheWrappedSumOfBigEndianWords()
        {
            using (var t = new Terminal())
            {
                byte[] b = { 0x12, 0x34, 0xFF, 0xFF };
                Assert.Equal((ushort)0x1233, t.Call("CalculateCS", b, (ulong)0, (ulong)4));
            }
        }
    }
}
