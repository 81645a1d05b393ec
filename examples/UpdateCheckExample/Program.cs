/*
 * Runs an update check from the command line. The first five arguments are the ftp address, login,
 * password, program name and version; they reach CheckAndUpdate in the order name, version, login,
 * password, address. The result is printed, and only a newer version together with a sixth
 * argument "--install" calls NewVersionFound to download and start the update.
 */
using System;
using UpdateChecker;

namespace UpdateCheckExample
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Fewer than five arguments print the usage line and return exit code 2.
            if (args.Length < 5)
            {
                Console.Error.WriteLine("Usage: UpdateCheckExample.exe <ftp address> <login> <password> <program name> <version> [--install]");
                return 2;
            }
            // "--install" counts only as the sixth argument; anything else there is ignored.
            bool install = args.Length > 5 && args[5] == "--install";

            var checker = new CheckAndUpdate(args[3], args[4], args[1], args[2], args[0]);
            bool newer = checker.CheckForUpdates();
            Console.WriteLine(newer ? "newer version found" : "no newer version");

            if (newer && install)
            {
                checker.NewVersionFound("A newer version is available. Download and install it now?", "Update available",
                    "The update could not be downloaded or started.", "Update failed",
                    "Downloading the update...", "Update", true);
            }
            return 0;
        }
    }
}
