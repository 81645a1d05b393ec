using System;
using System.Windows.Controls;
using SPConfig.GV14.ChangePassword;
using SPConfig.GV14.GV14UserControls;

namespace SPConfig.GV14.firmware
{
    /// <summary>
    /// Writes the firmware to the GV14 over the module link, BlockSize bytes a request ("FW" with
    /// the block's index), with the module's password. Runs on the UI thread: after each block the
    /// progress bar moves and the screen repaints. At the end the status tells how it went and the
    /// main window is enabled again.
    /// </summary>
    public class RewriteFirmware
    {
        public const int BlockSize = 128;

        public RewriteFirmware(ModuleLink deviceHandle, byte[] firmware, ProgressBar progress, GV14Firmware owner)
        {
            progress.Minimum = 0;
            progress.Maximum = 100;
            progress.Value = 0;
            bool written = WriteBlocks(deviceHandle, ChangePasswordData.GetObject().Password, firmware, delegate (int percent)
            {
                progress.Value = percent;
                owner.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
            });
            Globals.mainWindow.statusLabelStatus.Content = Translator.GetTranslation(written ? "msgFirmwareWritten" : "msgFirmwareNotWritten", Globals.Language, Globals.mainWindow.dt);
            Globals.mainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Stops at the first block the module does not take; progress gets the percentage written.
        /// </summary>
        public static bool WriteBlocks(ModuleLink link, string password, byte[] firmware, Action<int> progress)
        {
            int blocks = (firmware.Length + BlockSize - 1) / BlockSize;
            for (int i = 0; i < blocks; i++)
            {
                byte[] block = new byte[Math.Min(BlockSize, firmware.Length - i * BlockSize)];
                Array.Copy(firmware, i * BlockSize, block, 0, block.Length);
                if (link.RequestData("FW", password, i, block) == null)
                    return false;
                progress((i + 1) * 100 / blocks);
            }
            return true;
        }
    }
}
