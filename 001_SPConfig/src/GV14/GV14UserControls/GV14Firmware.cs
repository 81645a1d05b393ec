/*
 * Lets the user pick a .prg firmware file and start writing it to the connected device. The start
 * button and the GV14 firmware menu item start disabled and are enabled once a file is chosen
 * while the connected device is gv14. The button and the file textbox are also stored in Globals.
 * Starting an update reads the file through ReadFirmwareFile and hands its data, the device
 * handle, the progress bar and this control to RewriteFirmware.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using SPConfig.GV14.Data;
using SPConfig.GV14.firmware;
using Microsoft.Win32;
using System.IO;

namespace SPConfig.GV14.GV14UserControls
{
    /// <summary>
    /// Interaction logic for GV14Firmware.xaml
    /// </summary>
    public partial class GV14Firmware : UserControl
    {
        public GV14Firmware()
        {
            this.InitializeComponent();
            this.btnStartFirmwareUpdate.IsEnabled = false;
            Globals.mainWindow.mniFirmwareUpdateGV14.IsEnabled = false;
            Globals.gv14FirmwareButton =  this.btnStartFirmwareUpdate;
            Globals.gv14FirmwareFile = this.txbFirmwareFile;
        }

        private void btnStartFirmwareUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Testing.FirmwareError("Firmware 1");
                // The main window is disabled for the update, and this method enables it again
                // only in its catch blocks.
                Globals.mainWindow.IsEnabled = false;
                Globals.mainWindow.statusLabelStatus.Content = "Status: waiting";
                // Invoking an empty delegate at Background priority waits until pending
                // higher-priority work, including rendering, has run, so the waiting status shows
                // before the file is read.
                Globals.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));

                ReadFirmwareFile hexFile = new ReadFirmwareFile(this.txbFirmwareFile.Text);
                FirmwareData firmwareData = hexFile.GetFirmwareData;

                // A missing file shows a message, any other error from reading or uploading the
                // status "not written"; either way the main window is enabled again.
                RewriteFirmware FirmwareUpdate = new RewriteFirmware(Globals.currentDeviceHandle, firmwareData.Data, this.firmwareProgress, this);
            }
            catch (FileNotFoundException)
            {
                Globals.mainWindow.IsEnabled = true;
                MessageBox.Show(Translator.GetTranslation("msgFileNotFound", Globals.Language, Globals.mainWindow.dt));
            }
            catch (Exception)
            {
                Globals.mainWindow.IsEnabled = true;
                Globals.mainWindow.statusLabelStatus.Content = Translator.GetTranslation("msgFirmwareNotWritten", Globals.Language, Globals.mainWindow.dt);
            }
        }

        private void btnOpenFirmwareFile_Click(object sender, RoutedEventArgs e)
        {
            #region OpenFileDialog Configuration
            OpenFileDialog selectFile = new OpenFileDialog();

            selectFile.DefaultExt = ".prg";
            selectFile.Filter = " (.prg)|*.prg";

            // Firmware uses its own OpenPathFw registry entry, separate from the dial list's
            // OpenPath, with the same fallback to Documents.
            string oldState = Functions.getFromRegistry("OpenPathFw");
            string path;
            if (oldState != null)
            {
                if (Directory.Exists(System.IO.Path.GetDirectoryName(oldState)))
                {
                    path = Functions.getOnlyPath(oldState);
                    selectFile.InitialDirectory = path;
                }
                else
                {
                    selectFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
            else
            {
                selectFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            #endregion

            Nullable<bool> result = selectFile.ShowDialog();
            if (result == true)
            {
                Functions.writeToRegistry(selectFile.FileName, "OpenPathFw");
                this.txbFirmwareFile.Text = selectFile.FileName;
                if (Globals.mainWindow.ConnectedDevice == "gv14")
                {
                    this.btnStartFirmwareUpdate.IsEnabled = true;
                    Globals.mainWindow.mniFirmwareUpdateGV14.IsEnabled = true;
                }

                // The flag is set even when no GV14 is connected, so the choice is recorded either
                // way.
                Globals.gv14FirmwareFileOpened = true;
            }
        }
    }
}
