// Stand-in for a laser power/energy meter with a head attached: it keeps the meter's state and
// answers the meter's text commands from it ("*..." for a good answer, "?..." for an unknown one).
// Used by the USB stand-in (CoLMMeasurement) and by the RS232 stand-in (stubs/SerialMeter).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MivelinLMMeasurementLib
{
    public class Meter
    {
        public string Type = "LMT", SerialNumber = "LM100001", Name = "LaserMeter", Version = "1.23";
        public string HeadType = "TH", HeadSerial = "123456", HeadName = "T30";
        public List<int> Modes = new List<int> { 2, 3 };
        public int Mode = 2;
        public List<string> Ranges = new List<string> { "AUTO", "3W", "300mW", "30mW" };
        public int Range = -1;
        public List<string> Wavelengths = new List<string> { "1064", "532", "10600" };
        public int WavelengthIndex = 1;
        public double Reading = 0.0123;
        // Unit reached with the "XZ$" prefix (a sensor behind this meter); "AZ$" addresses the meter itself.
        public Meter Attached;
        // Head memory (RB) and device memory (RA), in 16-bit words; the device memory is made at
        // its first read, from the type the meter then has.
        public ushort[] HeadMemory, DeviceMemory;
        // Program flash: boot area below AppStart, application area from AppStart to the end.
        // Running the downloader (DL 777) opens the application area for writing; the application
        // (JA, RS) opens the boot area.
        public byte[] Flash = Enumerable.Repeat((byte)0xFF, 0x40000).ToArray();
        public int AppStart = 0xA000, BlockSize = 128, WriteAddress;
        public bool Downloader;
        public Dictionary<string, int> Settings = new Dictionary<string, int>();

        public Meter()
        {
            HeadMemory = Eeprom(256, HeadType + " " + HeadSerial + " " + HeadName);
        }

        // Erased words (0xFFFF) with the text at the start, two characters a word, low byte first.
        private static ushort[] Eeprom(int words, string text)
        {
            ushort[] m = Enumerable.Repeat((ushort)0xFFFF, words).ToArray();
            for (int i = 0; i < text.Length; i++)
                m[i / 2] = (ushort)(i % 2 == 0 ? (m[i / 2] & 0xFF00) | text[i] : (m[i / 2] & 0x00FF) | (text[i] << 8));
            return m;
        }

        public string Answer(string command)
        {
            command = command.Trim();
            if (command.StartsWith("XZ$", StringComparison.OrdinalIgnoreCase))
                return Attached == null ? "?NO UNIT" : Attached.Answer(command.Substring(3));
            if (command.StartsWith("AZ$", StringComparison.OrdinalIgnoreCase))
                command = command.Substring(3);
            if (command.Length > 2 && command.StartsWith("WF", StringComparison.OrdinalIgnoreCase))
                return Program(Hex(command.Substring(2)));
            string[] w = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return "?BAD COMMAND";
            return Handle(w[0].ToUpperInvariant(), w.Skip(1).ToArray()) ?? "?BAD COMMAND " + string.Join(" ", w);
        }

        // Length of a binary "$WX" frame: prefix, one block, checksum (2), 0x00, 0x0A.
        public int FrameLength { get { return 3 + BlockSize + 4; } }

        // A binary frame as sent over the line: "$WX" and a block for Program.
        public string Frame(byte[] frame)
        {
            if (frame.Length < 3 || frame[0] != '$' || frame[1] != 'W' || frame[2] != 'X')
                return "?BAD FRAME";
            return Program(frame.Skip(3).ToArray());
        }

        // Block = payload with each byte pair swapped, checksum (sum of big-endian payload words)
        // high byte first, 0x00, 0x0A. Written at WriteAddress in file order; the address advances.
        public string Program(byte[] block)
        {
            int n = block == null ? -1 : block.Length - 4;
            if (n <= 0 || n % 2 != 0 || block[n + 2] != 0 || block[n + 3] != 0x0A)
                return "?BAD FRAME";
            ushort cs = 0;
            for (int j = 0; j < n; j += 2)
                cs += (ushort)(block[j] << 8 | block[j + 1]);
            if (cs != (block[n] << 8 | block[n + 1]))
                return "?CHECKSUM";
            if (!Writable(WriteAddress, n))
                return "?ADDRESS";
            for (int j = 0; j < n; j += 2)
            {
                if (Flash[WriteAddress + j] != 0xFF || Flash[WriteAddress + j + 1] != 0xFF)
                    return "?NOT ERASED";
                Flash[WriteAddress + j] = block[j + 1];
                Flash[WriteAddress + j + 1] = block[j];
            }
            WriteAddress += n;
            return "*";
        }

        private bool Writable(int address, int length)
        {
            return Downloader ? address >= AppStart && address + length <= Flash.Length : address >= 0 && address + length <= AppStart;
        }

        private static byte[] Hex(string text)
        {
            if (text.Length % 2 != 0)
                return null;
            byte[] b = new byte[text.Length / 2];
            for (int i = 0; i < b.Length; i++)
                if (!byte.TryParse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b[i]))
                    return null;
            return b;
        }

        // "RB/RA <hex address> <words>": "*<address> <words>" and the words in hex.
        private static string Read(ushort[] memory, string[] p)
        {
            int a, n;
            if (p.Length != 2 || !int.TryParse(p[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a)
                || !int.TryParse(p[1], out n) || n < 1 || a + n > memory.Length)
                return null;
            return "*" + p[0] + " " + n + string.Concat(memory.Skip(a).Take(n).Select(x => " " + x.ToString("X4")));
        }

        private string Handle(string cmd, string[] p)
        {
            int n;
            switch (cmd)
            {
                case "II": return "*" + Type + " " + SerialNumber + " " + Name;
                case "VE": return "*VE" + Version;
                case "HI": return "*" + HeadType + " " + HeadSerial + " " + HeadName;
                case "SI": return Mode == 3 ? "*J" : "*W";
                case "SP": return "*" + Reading.ToString("0.000E+00", CultureInfo.InvariantCulture);
                case "MM":
                    if (p.Length == 0)
                        return "*" + Mode + " " + string.Join(" ", Modes);
                    if (!int.TryParse(p[0], out n) || !Modes.Contains(n))
                        return null;
                    Mode = n;
                    return "*" + Mode;
                case "AR":
                    return "*" + Range + " " + string.Join(" ", Ranges);
                case "WN":
                    if (p.Length == 0 || !int.TryParse(p[0], out n) || n < -1 || n >= Ranges.Count - 1)
                        return null;
                    Range = n;
                    return "*" + Range;
                case "AW":
                    return "*DISCRETE " + WavelengthIndex + " " + string.Join(" ", Wavelengths);
                case "WI":
                    if (p.Length == 0 || !int.TryParse(p[0], out n) || n < 1 || n > Wavelengths.Count)
                        return null;
                    WavelengthIndex = n;
                    return "*" + n;
                case "WL":
                    if (p.Length == 0 || !int.TryParse(p[0], out n) || n <= 0)
                        return null;
                    Wavelengths[WavelengthIndex - 1] = p[0];
                    return "*" + n;
                case "RB": return Read(HeadMemory, p);
                case "RA": return Read(DeviceMemory ?? (DeviceMemory = Eeprom(1024, Type + " " + SerialNumber + " " + Name)), p);
                case "HP": return "*";
                case "FS":
                case "DP":
                    if (p.Length != 1 || !int.TryParse(p[0], out n))
                        return null;
                    Settings[cmd] = n;
                    return "*" + n;
                case "DL":
                    if (p.Length != 1 || p[0] != "777")
                        return null;
                    Downloader = true;
                    return "*";
                case "JA":
                    Downloader = false;
                    return "*";
                case "RS":
                    if (p.Length != 1 || !int.TryParse(p[0], out n))
                        return null;
                    Downloader = false;
                    WriteAddress = 0;
                    return "*";
                case "BC":
                    int from = Downloader ? AppStart : 0, to = Downloader ? Flash.Length : AppStart;
                    for (int i = from; i < to; i++)
                        if (Flash[i] != 0xFF)
                            return "?NOT BLANK";
                    return "*OK";
                case "ES":
                case "EB":
                    if (p.Length != 1 || p[0] != "789" || Downloader != (cmd == "ES"))
                        return null;
                    for (int i = Downloader ? AppStart : 0; i < (Downloader ? Flash.Length : AppStart); i++)
                        Flash[i] = 0xFF;
                    return "*";
                case "FA":
                    if (p.Length != 2 || !int.TryParse(p[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n) || !Writable(n, 0))
                        return null;
                    WriteAddress = n;
                    return "*";
            }
            return null;
        }
    }
}
