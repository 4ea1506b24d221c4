// Stand-in for a laser power/energy meter with a head attached: it keeps the meter's state and
// answers the meter's text commands from it ("*..." for a good answer, "?..." for an unknown one).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MivelinLMMeasurementLib
{
    public class Meter
    {
        public string Type = "NOVA", SerialNumber = "SPO6705F", Name = "NovaII", Version = "1.23";
        public string HeadType = "TH", HeadSerial = "123456", HeadName = "3A";
        public List<int> Modes = new List<int> { 2, 3 };
        public int Mode = 2;
        public List<string> Ranges = new List<string> { "AUTO", "3W", "300mW", "30mW" };
        public int Range = -1;
        public List<string> Wavelengths = new List<string> { "1064", "532", "10600" };
        public int WavelengthIndex = 1;
        public double Reading = 0.0123;

        public string Answer(string command)
        {
            string[] w = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return "?BAD COMMAND";
            return Handle(w[0].ToUpperInvariant(), w.Skip(1).ToArray()) ?? "?BAD COMMAND " + string.Join(" ", w);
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
            }
            return null;
        }
    }
}
