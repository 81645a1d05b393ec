using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Xml.Serialization;
using System.Threading;
using System.Windows.Threading;

namespace SPConfig
{
    public partial class MainWindow : Window
    {
        #region

        /// <summary>
        /// Raised on a System.IO.Ports worker thread, not the UI thread; it only signals and never
        /// touches the window.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Thread.Sleep(1);
            // Wakes one waiting reader of autoResetForComPort, which then resets automatically.
            Globals.autoResetForComPort.Set();
        }
        #endregion
    }
}
