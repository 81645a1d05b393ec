/*
 * Tests CheckAndUpdate against an FtpServer fixture that is filled with named files for each test.
 * They check that an application update is reported only for a strictly newer version that has a
 * matching md5 file, and that an unreachable server gives false. They also check how firmware
 * checks weigh a local file, in a Firmwares folder beside the executable, against the server's
 * files. Each server is disposed by using, and the firmware test removes the folders it creates.
 */
using System;
using System.IO;
using System.Reflection;
using UpdateChecker;
using Xunit;

namespace Tests
{
    public class UpdateCheckerTests
    {
        // Application.ExecutablePath, read by reflection as this project does not reference WinForms.
        private static string ExecutablePath()
        {
            // Passing true makes a missing WinForms assembly throw here instead of returning null.
            Type application = Type.GetType("System.Windows.Forms.Application, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true);
            return (string)application.GetProperty("ExecutablePath").GetValue(null);
        }

        [Theory]
        [InlineData(true, "AppInstall_1.0.0.0.exe", "AppInstall_1.0.0.0.md5", "AppInstall_1.2.10.0.exe", "AppInstall_1.2.10.0.md5")]
        [InlineData(false, "AppInstall_0.9.9.9.exe", "AppInstall_0.9.9.9.md5", "AppInstall_1.2.3.4.exe", "AppInstall_1.2.3.4.md5")]
        [InlineData(false, "AppInstall_1.0.0.0.exe", "AppInstall_1.0.0.0.md5", "AppInstall_2.0.0.0.exe")]
        [InlineData(false, "AppInstall_2.0.0.0.exe")]
        public void CheckForUpdates_FindsOnlyNewerVersionWithMd5(bool expected, params string[] files)
        {
            using (var ftp = new FtpServer())
            {
                ftp.Add(files);
                Assert.Equal(expected, new CheckAndUpdate("App", "1.2.3.4", FtpServer.User, FtpServer.Password, ftp.Url).CheckForUpdates());
            }
        }

        [Fact]
        public void CheckForUpdates_ServerUnreachable_ReturnsFalse()
        {
            // No FtpServer is started on this port, so the check must return false rather than
            // throw.
            string url = "ftp://127.0.0.1:" + FtpServer.FreePort() + "/";
            Assert.False(new CheckAndUpdate("App", "1.2.3.4", FtpServer.User, FtpServer.Password, url).CheckForUpdates());
        }

        // The FTP folder never holds anything newer than the local state, so no question is asked.
        // Checks repeated on one instance list the same folders under the given address.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CheckForUpdatesFirmware_UsesNewerLocalFile(bool localNewer)
        {
            // Eight hex characters of a new GUID keep the firmware name, and so its local folder,
            // distinct between runs.
            string name = "Fw" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string localFolder = Path.Combine(Path.GetDirectoryName(ExecutablePath()), "Firmwares", name);
            using (var ftp = new FtpServer())
            {
                try
                {
                    ftp.Add("fw/" + name + "_010101.enc", "fw/" + name + "_010101.md5", "fw/" + name + "_010202.enc", "fw/" + name + "_010202.md5", "GV14Fw/" + name + "_0101.prg", "GV14Fw/" + name + "_0101.md5");
                    if (localNewer)
                    {
                        Directory.CreateDirectory(localFolder);
                        // 010203 is above the installed 010202 and above every server file, so
                        // only this local file can make the check report true.
                        File.WriteAllText(Path.Combine(localFolder, name + "_010203.enc"), "fw");
                    }
                    var checker = new CheckAndUpdate(true, name, "010202", FtpServer.User, FtpServer.Password, ftp.Url);

                    Assert.Equal(localNewer, checker.CheckForUpdatesFirmware("Download?", "Firmware", "fw/"));
                    string location = checker.ReturnFirmwareFileLocation();
                    if (localNewer)
                    {
                        Assert.EndsWith(name + "_010203.enc", location);
                        Assert.True(File.Exists(location), location + " (backslash paths need MONO_IOMAP=all under Mono)");
                    }
                    else
                    {
                        Assert.Null(location);
                    }
                    // _fttpPath is private, so it is read by reflection.
                    FieldInfo path = typeof(CheckAndUpdate).GetField("_fttpPath", BindingFlags.NonPublic | BindingFlags.Instance);
                    Assert.Equal(localNewer, checker.CheckForUpdatesFirmware("Download?", "Firmware", "fw/"));
                    // A second check on the same instance still leaves the path at the base
                    // address plus fw/.
                    Assert.Equal(ftp.Url + "fw/", path.GetValue(checker));
                    // Even with an empty folder argument, the GV14 check ends with the path at
                    // GV14Fw/ under the base address after two calls.
                    for (int i = 0; i < 2; i++)
                        Assert.False(checker.CheckForUpdatesFirmwareGV14("Download?", "Firmware", ""));
                    Assert.Equal(ftp.Url + "GV14Fw/", path.GetValue(checker));
                }
                finally
                {
                    if (Directory.Exists(localFolder))
                        Directory.Delete(localFolder, true);
                    // The non-recursive delete removes the shared Firmwares folder only when it is
                    // empty, and the IOException thrown otherwise is ignored.
                    try
                    {
                        Directory.Delete(Path.GetDirectoryName(localFolder));
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }
    }
}
