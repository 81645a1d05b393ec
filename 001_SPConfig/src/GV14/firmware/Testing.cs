using System;
using System.IO;

namespace SPConfig.GV14.firmware
{
    /// <summary>
    /// Marks the steps of a firmware update in the error log, so a log that ends at a step shows
    /// where an update stopped.
    /// </summary>
    public static class Testing
    {
        public static void FirmwareError(string message)
        {
            try
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "SPConfigErrors.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + "\r\n");
            }
            catch { }
        }
    }
}
