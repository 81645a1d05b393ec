/*
 * Runs a real FTP server for tests by starting pyftpdlib under python3 on a free loopback port,
 * serving a fresh temporary folder with one fixed user. The constructor returns only after the
 * port accepts a TCP connection. Add fills the folder with files, and Dispose stops the process
 * and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    // Local pyftpdlib server on 127.0.0.1 serving a temporary folder.
    public sealed class FtpServer : IDisposable
    {
        public const string User = "user";
        public const string Password = "pass";

        private readonly Process _process;

        public string Root { get; }
        public int Port { get; }
        public string Url { get { return "ftp://127.0.0.1:" + Port + "/"; } }

        public FtpServer()
        {
            Root = Path.Combine(Path.GetTempPath(), "ftp_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Port = FreePort();
            var psi = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -d \"" + Root + "\" -u " + User + " -P " + Password)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _process = Process.Start(psi);
            // Output and error are drained asynchronously so the server never blocks writing to
            // full redirected pipes.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Polls up to 100 times, 100 ms apart (about ten seconds), until a connect succeeds; a
            // server that has already exited ends the wait at once.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, Port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (_process.HasExited)
                        break;
                    Thread.Sleep(100);
                }
            }
            // Cleans up before throwing, since a constructor that throws hands the caller nothing
            // to dispose.
            Dispose();
            throw new InvalidOperationException("pyftpdlib did not start on port " + Port);
        }

        /// <summary>
        /// Binding port 0 lets the system pick a free port; the listener is stopped so the server
        /// can bind that number.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Creates files (relative to Root) whose content is their own name.
        public void Add(params string[] files)
        {
            foreach (string file in files)
            {
                string path = Path.Combine(Root, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file);
            }
        }

        public void Dispose()
        {
            try
            {
                // Kill is skipped for an ended process; the InvalidOperationException raised when
                // it ends between the check and Kill is ignored.
                if (!_process.HasExited)
                {
                    _process.Kill();
                    _process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            _process.Dispose();
            // Deleting the folder is best effort: an IOException leaves it in place.
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
