// Stands in for the module device, which is not rebuilt: it answers the program's module link
// ("command;password;block;HEXDATA" lines) on a serial device from its own memory.
// Usage: mono ModuleStandIn.exe --port /dev/pts/N --type gv17 [--password 123456] [--image FILE] [--set KEY=VALUE]...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace ModuleStandIn
{
    public static class Program
    {
        public static string type = "gv17";
        public static string password = "123456";
        static byte[] image = new byte[65536];
        static byte[] users = new byte[0];
        static TimeSpan clockOffset = TimeSpan.Zero;
        static readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        static readonly Dictionary<int, byte[]> firmware = new Dictionary<int, byte[]>();

        public static int Main(string[] args)
        {
            string portName = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": portName = args[i + 1]; break;
                    case "--type": type = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    case "--image": image = File.ReadAllBytes(args[i + 1]); break;
                    case "--set":
                        int equals = args[i + 1].IndexOf('=');
                        settings[args[i + 1].Substring(0, equals)] = args[i + 1].Substring(equals + 1);
                        break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (portName == null)
            {
                Console.Error.WriteLine("usage: ModuleStandIn --port /dev/pts/N --type gv17 [--password 123456] [--image FILE] [--set KEY=VALUE]...");
                return 2;
            }
            // The settings of COMPort.InitSerial; Mono raises no DataReceived, so lines are read in turn.
            SerialPort port = new SerialPort(portName)
            {
                BaudRate = 115200,
                DataBits = 8,
                Handshake = Handshake.None,
                StopBits = StopBits.One,
                Parity = Parity.None,
                Encoding = Encoding.ASCII
            };
            Stream stream;
            try
            {
                port.Open();
                stream = port.BaseStream;
            }
            catch (IOException)
            {
                // Mono's SerialPort cannot open a pty (it sets DTR by an ioctl a pty lacks); socat made it raw already.
                stream = new FileStream(portName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\n" };
            Console.WriteLine("module " + type + " on " + portName);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                writer.WriteLine(Answer(line));
            }
            return 0;
        }

        public static string Answer(string line)
        {
            string[] parts = line.Split(';');
            int block;
            byte[] data;
            if (parts.Length != 4 || !int.TryParse(parts[2], out block) || (data = FromHex(parts[3])) == null)
            {
                return "ERR:command";
            }
            string command = parts[0];
            if (command == "TYPE")
            {
                return "TYPE:" + type;
            }
            if (parts[1] != password)
            {
                return "ERR:password";
            }
            switch (command)
            {
                case "RD":
                    if (data.Length != 2 || block < 0 || block + (data[0] << 8 | data[1]) > image.Length)
                    {
                        return "ERR:address";
                    }
                    byte[] part = new byte[data[0] << 8 | data[1]];
                    Array.Copy(image, block, part, 0, part.Length);
                    return "OK:" + ToHex(part);
                case "WR":
                    if (block < 0 || block + data.Length > image.Length)
                    {
                        return "ERR:address";
                    }
                    Array.Copy(data, 0, image, block, data.Length);
                    return "OK:";
                case "UR":
                    return "OK:" + ToHex(users);
                case "UW":
                    users = data;
                    return "OK:";
                case "UC":
                    users = new byte[0];
                    return "OK:";
                case "TR":
                    return "TIM:" + DateTime.Now.Add(clockOffset).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case "TW":
                    DateTime time;
                    if (!DateTime.TryParseExact(Encoding.ASCII.GetString(data), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                    {
                        return "ERR:time";
                    }
                    clockOffset = time - DateTime.Now;
                    return "OK:";
                case "KR":
                    StringBuilder text = new StringBuilder();
                    foreach (KeyValuePair<string, string> setting in settings)
                    {
                        text.Append(setting.Key + "=" + setting.Value + "\n");
                    }
                    return "OK:" + ToHex(Encoding.ASCII.GetBytes(text.ToString()));
                case "KW":
                    foreach (string pair in Encoding.ASCII.GetString(data).Split('\n'))
                    {
                        int equals = pair.IndexOf('=');
                        if (equals > 0)
                        {
                            settings[pair.Substring(0, equals)] = pair.Substring(equals + 1);
                        }
                    }
                    return "OK:";
                case "FW":
                    firmware[block] = data;
                    return "OK:";
                default:
                    return "ERR:command";
            }
        }

        static string ToHex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        static byte[] FromHex(string hex)
        {
            if (hex.Length % 2 != 0)
            {
                return null;
            }
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                if (!byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data[i]))
                {
                    return null;
                }
            }
            return data;
        }
    }
}
