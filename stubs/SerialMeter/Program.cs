// Stand-in for a meter on an RS232 line: reads the far end of a serial line (e.g. one side of a
// socat pseudo-terminal pair, see serial-meter.sh) and answers with the meter logic of Meter.cs.
// Text commands end in '\n' ("$" prefix and '\r' optional); a "$WX" frame is binary and has
// Meter.FrameLength bytes. Each answer goes back with "\r\n" and is logged on the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivelinLMMeasurementLib
{
    public static class SerialMeter
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SerialMeter <serial device> [meter type [type of the unit behind it]]");
                return 2;
            }
            Meter meter = new Meter();
            if (args.Length > 1)
                meter.Type = args[1];
            if (args.Length > 2)
                meter.Attached = new Meter { Type = args[2] };
            Encoding latin1 = Encoding.GetEncoding(28591);
            // Separate streams: Mono's FileStream shares one buffer for reading and writing.
            using (FileStream line = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (FileStream back = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                List<byte> input = new List<byte>();
                int b;
                while ((b = line.ReadByte()) >= 0)
                {
                    input.Add((byte)b);
                    bool frame = input.Count >= 3 && latin1.GetString(input.ToArray(), 0, 3) == "$WX";
                    string command, answer;
                    if (frame && input.Count == meter.FrameLength)
                    {
                        command = "$WX frame at " + meter.WriteAddress.ToString("X");
                        answer = meter.Frame(input.ToArray());
                    }
                    else if (!frame && b == '\n')
                    {
                        command = latin1.GetString(input.ToArray()).TrimEnd('\r', '\n');
                        answer = command.Length == 0 ? null : meter.Answer(command.StartsWith("$") ? command.Substring(1) : command);
                    }
                    else
                        continue;
                    input.Clear();
                    if (answer == null)
                        continue;
                    Console.WriteLine(command + " -> " + answer);
                    byte[] reply = latin1.GetBytes(answer + "\r\n");
                    back.Write(reply, 0, reply.Length);
                    back.Flush();
                }
            }
            return 0;
        }
    }
}
