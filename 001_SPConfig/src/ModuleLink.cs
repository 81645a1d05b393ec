using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace SPConfig
{
    /// <summary>
    /// The program's side of the USB link to a module. A request is one line,
    /// "command;password;block;data" with the data in hex; the module answers one line: "OK:" and
    /// its data in hex, a line of its own form such as "TIM:yyyy-MM-dd HH:mm:ss" or
    /// "TYPE:gv17", or "ERR:" and the reason. A failed or timed-out exchange gives null.
    /// </summary>
    public class ModuleLink
    {
        private readonly SerialPort port;
        private readonly AutoResetEvent received;
        private readonly int timeout;
        private readonly object exchangeLock = new object();

        /// <summary>
        /// received is set by the port's DataReceived handler; the link also looks at the port
        /// itself between waits, so a missed signal costs only a short wait.
        /// </summary>
        public ModuleLink(SerialPort port, AutoResetEvent received, int timeout)
        {
            this.port = port;
            this.received = received;
            this.timeout = timeout;
        }

        public static string Frame(string command, string password, int block, byte[] data)
        {
            return command + ";" + password + ";" + block + ";" + ToHex(data) + "\n";
        }

        public static string ToHex(byte[] data)
        {
            return data == null ? "" : BitConverter.ToString(data).Replace("-", "");
        }

        /// <summary>
        /// The data of an "OK:" reply; null for any other reply or for bad hex.
        /// </summary>
        public static byte[] ParseData(string reply)
        {
            if (reply == null || !reply.StartsWith("OK:") || reply.Length % 2 != 1)
            {
                return null;
            }
            byte[] data = new byte[(reply.Length - 3) / 2];
            for (int i = 0; i < data.Length; i++)
            {
                if (!byte.TryParse(reply.Substring(3 + i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out data[i]))
                {
                    return null;
                }
            }
            return data;
        }

        /// <summary>
        /// Sends one request and gives the reply line, or null when the port cannot be opened or
        /// the module stays silent for longer than the timeout before the line is whole.
        /// </summary>
        public string Request(string command, string password, int block, byte[] data)
        {
            lock (exchangeLock)
            {
                try
                {
                    if (!port.IsOpen)
                    {
                        port.Open();
                    }
                    port.DiscardInBuffer();
                    port.Write(Frame(command, password, block, data));
                    StringBuilder reply = new StringBuilder();
                    DateTime end = DateTime.Now.AddMilliseconds(timeout);
                    while (DateTime.Now < end)
                    {
                        received.WaitOne(20);
                        if (port.BytesToRead > 0)
                        {
                            // A long reply keeps the exchange alive while it comes in.
                            end = DateTime.Now.AddMilliseconds(timeout);
                            reply.Append(port.ReadExisting());
                            int newLine = reply.ToString().IndexOf('\n');
                            if (newLine >= 0)
                            {
                                return reply.ToString(0, newLine).TrimEnd('\r');
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Sends one request and gives the data of its "OK:" reply, or null.
        /// </summary>
        public byte[] RequestData(string command, string password, int block, byte[] data)
        {
            return ParseData(Request(command, password, block, data));
        }

        /// <summary>
        /// The module's type as it names itself ("cg17", "gv17", ...), or null.
        /// </summary>
        public string ReadModuleType()
        {
            string reply = Request("TYPE", "", 0, null);
            if (reply == null || !reply.StartsWith("TYPE:"))
            {
                return null;
            }
            return reply.Substring(5);
        }

        /// <summary>
        /// Reads length bytes of the configuration image from address 0, block by block; null
        /// when a block fails.
        /// </summary>
        public byte[] ReadImage(string password, int length, int blockLength)
        {
            byte[] image = new byte[length];
            for (int start = 0; start < length; start += blockLength)
            {
                int part = Math.Min(blockLength, length - start);
                byte[] block = RequestData("RD", password, start, new byte[] { (byte)(part >> 8), (byte)part });
                if (block == null || block.Length != part)
                {
                    return null;
                }
                Array.Copy(block, 0, image, start, part);
            }
            return image;
        }

        /// <summary>
        /// Writes the image from address 0, block by block; false when a block is refused.
        /// </summary>
        public bool WriteImage(string password, byte[] image, int blockLength)
        {
            for (int start = 0; start < image.Length; start += blockLength)
            {
                byte[] block = new byte[Math.Min(blockLength, image.Length - start)];
                Array.Copy(image, start, block, 0, block.Length);
                if (Request("WR", password, start, block) != "OK:")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The module's "key=value" settings by key, or null when the module gives none. A line
        /// without '=' is skipped; a value keeps any '=' it holds.
        /// </summary>
        public Dictionary<string, string> ReadSettings(string password)
        {
            byte[] data = RequestData("KR", password, 0, null);
            if (data == null)
            {
                return null;
            }
            Dictionary<string, string> settings = new Dictionary<string, string>();
            foreach (string line in Encoding.ASCII.GetString(data).Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    settings[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
            return settings;
        }

        /// <summary>
        /// Sends the settings; the module merges them into its own.
        /// </summary>
        public bool WriteSettings(Dictionary<string, string> settings, string password)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> setting in settings)
            {
                text.Append(setting.Key + "=" + setting.Value + "\n");
            }
            return Request("KW", password, 0, Encoding.ASCII.GetBytes(text.ToString())) == "OK:";
        }

        public void Close()
        {
            try
            {
                port.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
