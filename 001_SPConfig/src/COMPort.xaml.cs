/*
 * Lets the user pick the serial port for the main window and keeps one reusable window instance in
 * a static field. showWindow fills and preselects the port list, translates the named controls and
 * starts a background thread. Every 3 seconds that thread posts a list refresh to the UI thread. A
 * second thread, started by the user, searches the WMI Plug and Play device list for a device with
 * fixed vendor and product ID strings and selects its port; picking a port by hand stops that
 * search. The OK button test-opens the chosen port, stores it in MainWindow.comPortName, updates
 * the main window's status and read controls, stops the threads and hides the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO.Ports;
using System.Management;
using System.Threading;
using System.Data;

namespace SPConfig
{
    /// <summary>
    /// Interaction logic for COMPort.xaml
    /// </summary>
    public partial class COMPort : Window
    {
        /// <summary>
        /// The single shared instance. showWindow creates it on first use and replaces it when it
        /// can no longer be shown.
        /// </summary>
        private static COMPort comPort;
        /// <summary>
        /// Thread running scanAllPorts. It is static so that each showWindow call can abort the
        /// thread started by the call before it.
        /// </summary>
        private static Thread scanThread;
        private static string lastPortName;
        /// <summary>
        /// Loop flag of searchedFirstCOMPort. It is cleared when a matching device is found, when
        /// the window is closing and when OK is accepted.
        /// </summary>
        private bool nowSearching = false;
        private Thread portThread;
        /// <summary>
        /// True from a mouse press on the port list until its drop-down closes, so only selection
        /// changes made by the user stop the device search.
        /// </summary>
        private bool clicked = false;

        private COMPort()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shows the shared window and rebuilds the port list. It then selects portName, or the
        /// empty entry when that name is not among the current ports, and restarts the rescan
        /// thread.
        /// </summary>
        public static COMPort showWindow(string currentLanguage, DataTable dt, string portName)
        {
            if (comPort == null)
            {
                comPort = new COMPort();
            }
            try
            {
                comPort.Show();
            }
            catch
            {
                // Show throws on a window that has been closed, so a fresh instance replaces it; a
                // window that was only hidden is shown again as it is.
                comPort = new COMPort();
                comPort.Show();
            }
            // The list is filled before setPortName runs, because setPortName picks an index in
            // getPortNames, and that index only matches once the combo holds the same entries.
            comPort.ScanSerial();
            comPort.setPortName(portName);
            // A window shown again gets a new rescan thread, so the one still running stops.
            try
            {
                scanThread.Abort();
            }
            catch { }
            scanThread = new Thread(comPort.scanAllPorts);
            scanThread.Start();

            IEnumerable<Control> controls = Functions.FindVisualChildren<Control>(comPort);
            foreach (Control control in controls)
            {
                if (control.Name != "")
                {
                    Translator.SetControlTranslation(control, currentLanguage, dt);
                }
            }
            return comPort;
        }
        private void ScanSerial()//get available COM ports as ComboBox
        {
            object oldCOM = cmbCOMPort.SelectedItem;
            int oldSelectedIndex = cmbCOMPort.SelectedIndex;
            string[] com = getPortNames();
            // The combo is rebuilt only when the names or their order differ, so an unchanged list
            // keeps its current selection untouched.
            if (comPortListsEqual(com) == false)//check changes in COM-lists
            {
                cmbCOMPort.Items.Clear();
                ComboBoxItem cbi;
                foreach (string comName in com)
                {
                    cbi = new ComboBoxItem();
                    cbi.Content = comName;
                    cmbCOMPort.Items.Add(cbi);
                }
                if (oldCOM != null)
                {
                    // The old port is selected again by its name, wherever it now stands; when it
                    // is gone, the first entry is selected below.
                    cmbCOMPort.SelectedIndex = Array.IndexOf(com, (string)((ComboBoxItem)oldCOM).Content);
                }
                // Example: COM3 is selected and the list changes from "", COM3 to "", COM4.
                // IndexOf returns -1, so index 0 is selected, which is always the empty entry.
                if ((cmbCOMPort.SelectedIndex == -1) && (cmbCOMPort.HasItems == true))//select first cmb item
                {
                    cmbCOMPort.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Compares item by item in order, so the same ports in another order count as a change.
        /// For example, names "", COM1, COM3 against items "", COM3, COM1 return false at index 1.
        /// </summary>
        private bool comPortListsEqual(string[] comList)
        {
            if (comList.Length != cmbCOMPort.Items.Count)
            {
                return false;
            }
            for (int i = 0; i < comList.Length; i++)
            {
                ComboBoxItem item = (ComboBoxItem)(cmbCOMPort.Items[i]);
                string itemName = (string)item.Content;
                if (itemName != comList[i])
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Looks portName up among the current system ports, with the empty entry at index 0, and
        /// selects that index. An unknown or empty name selects index 0.
        /// </summary>
        public void setPortName(string portName)
        {
            string[] portNames = this.getPortNames();
            int index = 0;
            for (int i = 0; i < portNames.Length; i++)
            {
                if (portNames[i] == portName)
                {
                    index = i;
                    break;
                }
            }
            cmbCOMPort.SelectedIndex = index;
        }
        /// <summary>
        /// Return COM port names with an empty ("") first entry
        /// </summary> 
        /// <returns></returns>
        private string[] getPortNames()
        {
            // Index 0 always holds the empty entry that stands for no port, so a port at index i
            // of SerialPort.GetPortNames appears at index i + 1.
            string[] portNames = SerialPort.GetPortNames();
            List<string> list = new List<string>(portNames);
            list.Insert(0, "");
            portNames = list.ToArray();
            return portNames;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Ends the search loop and the rescan thread; any exception from Abort is ignored.
                nowSearching = false;
                scanThread.Abort();
            }
            catch { }
        }
        /// <summary>
        /// A port is accepted in three cases: it opens and closes with the InitSerial settings, it
        /// already equals MainWindow.comPortName, or the empty entry is chosen, which skips the
        /// test.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)//Save COM port name
        {
            bool errosInInitAndOpenSerialCOM = false;
            try
            {
                if (cmbCOMPort.SelectedIndex != 0)
                {
                    SerialPort sp = InitSerial(this.cmbCOMPort.Text);
                    sp.Open();
                    sp.Close();
                }
            }
            catch
            {
                errosInInitAndOpenSerialCOM = true;
            }
            // Example: COM4 fails to open. If MainWindow.comPortName is already COM4 the choice is
            // still kept; otherwise the translated "port is used" message is shown and the window
            // stays open.
            if ((errosInInitAndOpenSerialCOM == false) || (MainWindow.comPortName == this.cmbCOMPort.Text))
            {
                MainWindow.comPortName = this.cmbCOMPort.Text;
                Globals.mainWindow.statusLabelCOM.Content = "State: " + this.cmbCOMPort.Text;
                
                // With no port chosen, reading from the module is disabled on both the button and
                // the menu item.
                if (cmbCOMPort.Text == "")
                {
                    Globals.mainWindow.btnRead.IsEnabled = false;
                    Globals.mainWindow.mniReadFromModule.IsEnabled = false;
                }
                else
                {
                    Globals.mainWindow.btnRead.IsEnabled = true;
                    Globals.mainWindow.mniReadFromModule.IsEnabled = true;
                }
                try
                {
                    nowSearching = false;
                    Globals.mainWindow.comPortWindow.Abort();
                }
                catch { }

                try
                {
                    scanThread.Abort();
                }
                catch { }
                // The window is hidden rather than closed, so showWindow can show this same
                // instance again.
                this.Hide();
            }
            else
            {
                MessageBox.Show(Translator.GetTranslation("msgPortIsUsed", Globals.Language, Globals.mainWindow.dt));
            }
        }
        /// <summary>
        /// Init serial port
        /// </summary>
        /// <param name="comport"></param>
        /// <returns></returns>
        public SerialPort InitSerial(string comport)
        {
            // Sets 115200 baud, 8 data bits, no parity, one stop bit, no handshake, 5-second read
            // and write timeouts and ASCII text.
            return new SerialPort(comport)
            {
                BaudRate = 115200,
                DataBits = 8,
                Handshake = Handshake.None,
                StopBits = StopBits.One,
                Parity = Parity.None,
                ReadTimeout = 5 * 1000,
                WriteTimeout = 5 * 1000,
                Encoding = Encoding.ASCII
            };
        }

        private void runStatus()
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                }), null);
        }
        /// <summary>
        /// Search COM pors every 3seconds
        /// </summary>
        public void scanAllPorts()
        {
            // scanning is never cleared, so the loop ends only when the thread is aborted.
            bool scanning = true;
            while (scanning)
            {
                // ScanSerial touches the combo, which belongs to the UI thread, so the call is
                // posted to the dispatcher instead of made on this worker thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    comPort.ScanSerial();
                }), null);
                Thread.Sleep(3000);
            }
        }
        /// <summary>
        /// Starts a fresh device search after aborting the previous one. On the first click
        /// portThread is null, and the exception this raises is ignored.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                portThread.Abort();
            }
            catch { }
            portThread = new Thread(searchedFirstCOMPort);
            portThread.Start();
        }
        private void searchedFirstCOMPort()
        {
            // The action is built once and then posted again every 3 seconds, so the WMI query and
            // the combo updates run on the UI thread.
            Action act = null;
            string portName = "";
            try
            {
                nowSearching = true;
                while (nowSearching)
                {
                    Dispatcher dispatcher = comPort.Dispatcher;
                    if (act == null)
                        act = new Action(() =>
                        {
                            ManagementObjectSearcher objMOS = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");
                            ManagementObjectCollection objMOC = objMOS.Get();
                            string pnpDeviceId, name;
                            int i;
                            foreach (ManagementObject mo in objMOC)
                            {
                                pnpDeviceId = mo.GetPropertyValue("PNPDeviceID") as string;
                                name = mo.GetPropertyValue("Name") as string;
                                // A device counts only when its PNPDeviceID contains both fixed ID
                                // strings, and the first such device ends the search.
                                if (pnpDeviceId != null && pnpDeviceId.Contains("VID_04D8") && pnpDeviceId.Contains("PID_000A"))
                                {
                                    // Example: the Name "USB Serial Device (COM5)" becomes "COM5)"
                                    // after the text through '(' is removed. The ')' at index 4 is
                                    // then cut, giving "COM5". A bracket text without "COM" gives
                                    // the empty entry.
                                    i = name.IndexOf('(');
                                    portName = name.Remove(0, i + 1);
                                    i = portName.IndexOf(')');
                                    if (portName.Contains("COM"))
                                    {
                                        portName = portName.Remove(i, portName.Length - i);
                                    }
                                    else
                                    {
                                        portName = "";
                                    }
                                    this.ScanSerial();
                                    this.setPortName(portName);
                                    // Stops the loop and aborts the worker thread from the UI
                                    // thread, so no further query is posted.
                                    nowSearching = false;
                                    this.portThread.Abort();
                                    break;
                                }
                            }
                            objMOC.Dispose();
                            objMOS.Dispose();
                            // When this pass found no matching device, the empty entry is
                            // selected.
                            if (nowSearching == true)
                            {
                                this.setPortName("");
                            }
                        });
                    dispatcher.BeginInvoke(act, null);
                    Thread.Sleep(3000);
                }
            }
            catch (ManagementException) { }
        }

        private void cmbCOMPort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only a selection the user makes through the list stops the search, so the
                // search's own setPortName calls do not end it.
                if (clicked == true)
                {
                    this.portThread.Abort();
                }
            }
            catch { }
        }

        private void cmbCOMPort_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            clicked = true;
        }

        private void cmbCOMPort_DropDownClosed(object sender, EventArgs e)
        {
            clicked = false;
        }
    }
}
