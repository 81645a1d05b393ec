using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using SPConfig;

namespace Tests
{
    /// <summary>
    /// A linked pair of serial devices (socat ptys): the module stand-in answers on one end, Link is
    /// the program's ModuleLink on the other. With type null no module answers; options are more of the
    /// stand-in's arguments (--image FILE, --set KEY=VALUE). Dispose stops both.
    /// </summary>
    public sealed class ModulePair : IDisposable
    {
        public const string Password = "123456";

        private readonly Process socat;
        private readonly Process module;
        private readonly SerialPort port;

        public ModuleLink Link { get; private set; }

        public ModulePair(string type, int timeout = 2000, string options = "")
        {
            // With -d -d socat logs the pty paths on standard error, so only error is redirected
            // for it.
            socat = Start("socat", "-d -d pty,raw,echo=0 pty,raw,echo=0", false);
            string[] ends = new string[2];
            // Reads socat's log until two "PTY is" lines give both paths; the log ending first
            // means socat failed.
            for (int found = 0; found < 2;)
            {
                string line = socat.StandardError.ReadLine();
                if (line == null)
                {
                    throw new InvalidOperationException("socat gave no pty pair");
                }
                int at = line.IndexOf("PTY is ");
                if (at >= 0)
                {
                    ends[found++] = line.Substring(at + 7).Trim();
                }
            }
            if (type != null)
            {
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModuleStandIn.exe");
                module = Start("mono", "\"" + exe + "\" --port " + ends[0] + " --type " + type + " --password " + Password + " " + options, true);
                if (module.StandardOutput.ReadLine() == null)
                {
                    // Stops socat here, since a throwing constructor leaves the caller nothing to
                    // dispose.
                    Dispose();
                    throw new InvalidOperationException("the module stand-in did not start");
                }
            }
            AutoResetEvent received = new AutoResetEvent(false);
            port = new SerialPort(ends[1])
            {
                BaudRate = 115200,
                DataBits = 8,
                Handshake = Handshake.None,
                StopBits = StopBits.One,
                Parity = Parity.None,
                ReadTimeout = 5 * 1000,
                WriteTimeout = 5 * 1000,
                Encoding = System.Text.Encoding.ASCII
            };
            // Each DataReceived sets the event that is handed to ModuleLink with the timeout.
            port.DataReceived += (sender, e) => received.Set();
            OpenOnPty(port);
            Link = new ModuleLink(port, received, timeout);
        }

        private static Process Start(string file, string arguments, bool output)
        {
            return Process.Start(new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = output,
                RedirectStandardError = !output
            });
        }

        /// <summary>
        /// Mono's SerialPort.Open fails on a pty: after setting the line it sets DTR by an ioctl a pty
        /// lacks. This opens the port as Open does, less the modem signals.
        /// </summary>
        private static void OpenOnPty(SerialPort port)
        {
            try
            {
                port.Open();
                return;
            }
            catch (IOException)
            {
            }
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            Type streamType = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream");
            // GetUninitializedObject runs no constructor, so the fields the stream needs are set
            // by hand below.
            object stream = FormatterServices.GetUninitializedObject(streamType);
            // The device is opened and its line settings applied with the port's own values, the
            // steps Open takes before it sets DTR.
            int fd = (int)streamType.GetMethod("open_serial", flags).Invoke(null, new object[] { port.PortName });
            streamType.GetMethod("set_attributes", flags).Invoke(null, new object[] { fd, port.BaudRate, port.Parity, port.DataBits, port.StopBits, port.Handshake });
            streamType.GetField("fd", flags).SetValue(stream, fd);
            streamType.GetField("read_timeout", flags).SetValue(stream, port.ReadTimeout);
            streamType.GetField("write_timeout", flags).SetValue(stream, port.WriteTimeout);
            // With its private stream and is_open set, the SerialPort acts as open and later calls
            // use this stream.
            typeof(SerialPort).GetField("stream", flags).SetValue(port, stream);
            typeof(SerialPort).GetField("is_open", flags).SetValue(port, true);
        }

        public void Dispose()
        {
            // Link is null when the constructor threw before building it.
            if (Link != null)
            {
                Link.Close();
            }
            // module is null when no type was given. Each running process is killed and waited on
            // for up to two seconds.
            foreach (Process process in new[] { module, socat })
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(2000);
                }
            }
        }
    }
}
