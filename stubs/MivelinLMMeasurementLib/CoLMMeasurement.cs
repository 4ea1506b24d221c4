// Stand-in for the USB COM library's CoLMMeasurement class: one meter (Meter) on the USB bus,
// opened by serial number; each Write is answered from the meter's state and read back by Read.
// A Write of binary digits only (eight a byte) is a binary frame, as MivelinCom.SendBinary sends it.
// METER_TYPE sets the meter's type and, for the ILX route, the type of the unit behind it
// (e.g. "JNRS", "938-R ILX"), as stubs/SerialMeter takes them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivelinLMMeasurementLib
{
    public class CoLMMeasurement
    {
        public static readonly List<Meter> Bus = new List<Meter> { Plugged((Environment.GetEnvironmentVariable("METER_TYPE") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) };
        private readonly Dictionary<int, Meter> m_open = new Dictionary<int, Meter>();
        private readonly Dictionary<int, string> m_answer = new Dictionary<int, string>();
        private readonly HashSet<int> m_streams = new HashSet<int>();

        public event _ICoLMMeasurementEvents_PlugAndPlayEventHandler PlugAndPlay;

        public void ScanUSB(out object devices)
        {
            devices = Bus.ConvertAll(m => m.SerialNumber + " " + m.Name).ToArray();
        }

        public void OpenUSBDevice(string serialNumber, out int handle)
        {
            int i = Bus.FindIndex(m => m.SerialNumber == serialNumber);
            handle = i < 0 ? -1 : i + 1;
            if (i >= 0)
                m_open[handle] = Bus[i];
        }

        public void Write(int handle, string command)
        {
            bool bits = command.Length > 0 && command.Length % 8 == 0 && command.All(c => c == '0' || c == '1');
            m_answer[handle] = bits ? Device(handle).Frame(Enumerable.Range(0, command.Length / 8).Select(i => Convert.ToByte(command.Substring(8 * i, 8), 2)).ToArray())
                : Device(handle).Answer(command);
        }

        public void Read(int handle, out string answer)
        {
            Device(handle);
            m_answer.TryGetValue(handle, out answer);
            m_answer.Remove(handle);
        }

        public void Close(int handle)
        {
            m_open.Remove(handle);
        }

        public void StartStream(int handle, int channel) { Device(handle); m_streams.Add(handle * 16 + channel); }
        public void StopStream(int handle, int channel) { m_streams.Remove(handle * 16 + channel); }
        public void StopAllStreams() { m_streams.Clear(); }

        public void GetData(int handle, int channel, out object results, out object timeStamps, out object numberTypes)
        {
            bool on = m_streams.Contains(handle * 16 + channel);
            results = on ? new[] { Device(handle).Reading } : new double[0];
            timeStamps = on ? new[] { (double)(Environment.TickCount & 0xFFFFFF) } : new double[0];
            numberTypes = on ? new[] { 1 } : new int[0];
        }

        private static Meter Plugged(string[] types)
        {
            Meter m = new Meter();
            if (types.Length > 0)
                m.Type = types[0];
            if (types.Length > 1)
                m.Attached = new Meter { Type = types[1] };
            return m;
        }

        private Meter Device(int handle)
        {
            Meter m;
            if (!m_open.TryGetValue(handle, out m))
                throw new InvalidOperationException("USB device " + handle + " is not open");
            return m;
        }
    }
}
