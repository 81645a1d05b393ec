using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SPConfig.Remote;
using Xunit;

namespace Tests
{
    public class CloudFixture : IDisposable
    {
        public readonly string Address;
        private readonly Process process;

        public CloudFixture()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudStandIn.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port " + port + " --uid dev1 --code code1 --password 654321")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            process.StandardOutput.ReadLine();
            Address = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    public class RemoteConfigTests : IClassFixture<CloudFixture>
    {
        public RemoteConfigTests(CloudFixture cloud)
        {
            // RemoteConfig keeps these in static members. xUnit makes a new instance per test, so
            // this restores them after a test that changed them.
            RemoteConfig.ServiceAddress = cloud.Address;
            RemoteConfig.PartialUid = "dev1";
            RemoteConfig.CloudAccessCode = "code1";
            RemoteConfig.Password = "654321";
        }

        [Fact]
        public void SetTimeGivesTheClockReadBackAndGetTimeKeepsIt()
        {
            Assert.True(RemoteConfig.IsConnected());
            string set = RemoteConfig.G16SetTime(Encoding.ASCII.GetBytes("2030-01-02 03:04:05"));
            Assert.StartsWith("TIM:2030-01-02 03:04:", set);
            Assert.StartsWith("TIM:2030-01-02 03:04:", RemoteConfig.G16GetTime(5000, 1));
        }

        [Fact]
        public void FailuresGiveNullOrFalse()
        {
            // A wrong password, then an unknown uid, then a port with nothing listening must each
            // give null or false rather than throw.
            RemoteConfig.Password = "111111";
            Assert.Null(RemoteConfig.G16GetTime(5000, 2));
            Assert.Null(RemoteConfig.G16SetTime(Encoding.ASCII.GetBytes("2030-01-02 03:04:05")));
            RemoteConfig.Password = "654321";
            RemoteConfig.PartialUid = "other";
            Assert.False(RemoteConfig.IsConnected());
            Assert.Null(RemoteConfig.G16GetTime(5000, 1));
            RemoteConfig.PartialUid = "dev1";
            RemoteConfig.ServiceAddress = "http://127.0.0.1:1/";
            Assert.False(RemoteConfig.IsConnected());
            Assert.Null(RemoteConfig.G16GetTime(1000, 1));
        }

        [Fact]
        public void UserListWriteSendsThePartBlockAndKeepsWhatLiesBeforeTheStart()
        {
            byte[] list = new byte[1100];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = (byte)i;
            }
            // The list is 1100 bytes, and list.Length / 512 is 2.
            Assert.True(RemoteConfig.Write(list, "654321", list.Length / 512, 11, 0, 100, 512, p => { }));
            Assert.True(RemoteConfig.Write(new byte[] { 0xAA, 0xBB }, "654321", 0, 11, 2, 100, 512, p => { }));
            byte[] read = RemoteConfig.Read("654321", 125, 9, 0, 100, p => { });
            // The read must hold 1026 bytes: byte 1023 still from the first write, and the second
            // write's BB as the last byte.
            Assert.Equal(1026, read.Length);
            Assert.Equal(list[1023], read[1023]);
            Assert.Equal(0xBB, read[1025]);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, RemoteConfig.Read("654321", 1, 9, 1, 100, p => { }));
            // A wrong password must refuse the write, and the read with 11 where the earlier read
            // had 9 must give null.
            Assert.False(RemoteConfig.Write(list, "111111", 2, 11, 0, 100, 512, p => { }));
            Assert.Null(RemoteConfig.Read("654321", 125, 11, 0, 100, p => { }));
        }
    }
}
