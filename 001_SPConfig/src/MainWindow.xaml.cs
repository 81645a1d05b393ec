/*
 * Lets the user pick a serial port, ask the module on it for its type and show the configuration
 * panel that matches that type. The constructor loads the translation table, registers the window
 * in Globals and creates the shared AutoResetEvent. The Read button reuses the open port and
 * ModuleLink unless the chosen port name has changed. Whenever the port receives data, its
 * DataReceived handler signals the same event that was handed to the link. The GV14 firmware menu
 * item is enabled only after a GV14 read while a firmware file is chosen.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Security.Cryptography;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Management;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Threading;
using System.Windows.Threading;
using UpdateChecker;

namespace SPConfig
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fields follow the header layout of the Win32 DEV_BROADCAST_DEVICEINTERFACE structure;
        /// Name holds only the first character of the variable-length device name.
        /// </summary>
        private struct DevBroadcastDeviceinterface
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
            internal Guid ClassGuid;
            internal short Name;
        }

        #region USB_CONNECTIVITY

        /// <summary>
        /// Cdecl lets native code call an instance of this delegate as a callback; packet points at
        /// packetLength bytes owned by the caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveE(
        System.IntPtr packet,
        int packetLength,
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveE2(
        System.IntPtr packet,
        int packetLength
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveHandleCustomMessage(
        System.IntPtr msg,
        int msgLen,
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveOnBusy(
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveOnNoConnection(
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        #endregion

        private delegate void UpdateUiTextDelegate(string text);

        /// <summary>
        /// The port chosen in the COM port window; "" while none is chosen.
        /// </summary>
        public static string comPortName { get; set; } = "";

        /// <summary>
        /// Translation table loaded in the constructor; every Translator.GetTranslation call here
        /// looks up keys in it.
        /// </summary>
        public DataTable dt;
        /// <summary>
        /// Copied into Globals.Language at construction; the lookups below read Globals.Language,
        /// not this field.
        /// </summary>
        public string currentLanguage = "English";
        public string ConnectedDevice = "";
        public Thread comPortWindow;

        /// <summary>
        /// The link to the module on comPortName, made by Read.
        /// </summary>
        public ModuleLink link;

        public G16M.G16mPanel g16m;
        public CG17.Cg17Panel cg17;
        public SPConfig.TConfig.ChangeConfig.Gv17.Gv17Panel gv17;
        public GV14.GV14Menu gv14Menu;
        public E10.E10UserControls.E10Panel e10;
        public SP231.SP231Panel sp231;

        /// <summary>
        /// Set by the COM port menu handler, so that menu must be used before Read first opens a
        /// port.
        /// </summary>
        private COMPort comPort;
        /// <summary>
        /// Kept between reads and replaced only when comPortName changes.
        /// </summary>
        private SerialPort serialPort;

        public MainWindow()
        {
            InitializeComponent();
            // Registered globally so other code can reach this window.
            Globals.mainWindow = this;
            // Resolved against the application directory, so the working directory does not
            // matter.
            dt = Translator.ReadTable(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Translations.txt"));
            Globals.Language = currentLanguage;
            // Starts unsignalled; only the DataReceived handler sets it.
            Globals.autoResetForComPort = new AutoResetEvent(false);
        }

        private void mniComPort_Click(object sender, RoutedEventArgs e)
        {
            // The current name is passed in so the window can show it as the choice.
            comPort = COMPort.showWindow(currentLanguage, dt, comPortName);
        }

        /// <summary>
        /// Asks the module on the chosen port for its type, then shows that module's panel.
        /// </summary>
        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            // Choosing "COM3" twice in a row reuses the open port and link; switching to "COM4"
            // builds both anew.
            if (serialPort == null || serialPort.PortName != comPortName)
            {
                if (link != null)
                {
                    // The old link is closed before its replacement takes the port.
                    link.Close();
                }
                serialPort = comPort.InitSerial(comPortName);
                // Only the new port gets the handler, so no other port can signal the shared
                // event.
                serialPort.DataReceived += serialPort_DataReceived;
                // The link waits on the same event that serialPort_DataReceived sets.
                link = new ModuleLink(serialPort, Globals.autoResetForComPort, 3000);
            }
            string type = link.ReadModuleType();
            // A null type means the module did not answer; the panel shown before is left in
            // place.
            if (type == null)
            {
                statusLabelStatus.Content = Translator.GetTranslation("msgModuleNotAnswering", Globals.Language, dt);
                MessageBox.Show(Translator.GetTranslation("msgModuleNotAnswering", Globals.Language, dt));
                return;
            }
            ConnectedDevice = type;
            statusLabelStatus.Content = Translator.GetTranslation("lblModuleType", Globals.Language, dt) + " " + type;
            // These four types share one panel, which receives the type string.
            if (type == "cg17" || type == "cg17_21" || type == "sp3" || type == "fc")
            {
                cg17 = new CG17.Cg17Panel(type);
                ccModulePanel.Content = cg17;
                cg17.Read();
            }
            if (type == "g16m")
            {
                g16m = new G16M.G16mPanel();
                ccModulePanel.Content = g16m;
                g16m.Read();
            }
            // The GV17 family, in the order of Gv17Type.
            string[] gv17Types = { "gv17", "cwi", "wp17", "ap114", "pt114" };
            if (Array.IndexOf(gv17Types, type) >= 0)
            {
                // Assigned only once built: the users screen's users look at gv17 while it is made.
                gv17 = null;
                SPConfig.TConfig.ChangeConfig.Gv17.Gv17Panel panel = new SPConfig.TConfig.ChangeConfig.Gv17.Gv17Panel(link);
                // The index becomes the enum value: "cwi" is index 1, so it maps to Gv17Type value
                // 1.
                panel.moduleType = (SPConfig.TConfig.ChangeConfig.Gv17.Gv17Type)Array.IndexOf(gv17Types, type);
                gv17 = panel;
                ccModulePanel.Content = panel;
                panel.Read();
            }
            if (type == "gv14")
            {
                // Kept between reads, so a firmware file once chosen stays chosen.
                if (gv14Menu == null)
                    gv14Menu = new GV14.GV14Menu();
                // The link reaches the GV14 menu through Globals because the menu is created
                // without arguments.
                Globals.currentDeviceHandle = link;
                ccModulePanel.Content = gv14Menu;
            }
            // This runs on every successful read, so reading an "e10" after a GV14 disables the
            // button and the menu item again.
            if (Globals.gv14FirmwareButton != null)
            {
                // The firmware update is open only while a GV14 is connected and a file is chosen.
                Globals.gv14FirmwareButton.IsEnabled = type == "gv14" && Globals.gv14FirmwareFileOpened;
                mniFirmwareUpdateGV14.IsEnabled = Globals.gv14FirmwareButton.IsEnabled;
            }
            if (type == "sp231")
            {
                // Like the GV14 menu, this panel is reused, and unlike the cg17 and e10 panels it
                // gets no Read call here.
                if (sp231 == null)
                {
                    sp231 = new SP231.SP231Panel();
                }
                ccModulePanel.Content = sp231;
            }
            if (type == "e10")
            {
                // A fresh panel is created and read on every e10 read.
                e10 = new E10.E10UserControls.E10Panel();
                ccModulePanel.Content = e10;
                e10.Read();
            }
        }

        /// <summary>
        /// Shows the GV14 firmware screen and starts its update.
        /// </summary>
        private void mniFirmwareUpdateGV14_Click(object sender, RoutedEventArgs e)
        {
            // The menu item is enabled only after a GV14 read, and that read creates gv14Menu.
            ccModulePanel.Content = gv14Menu;
            // Selects the item that holds the Firmware content.
            gv14Menu.SelectedItem = gv14Menu.Firmware.Parent;
            // Raising Click runs the button's own handler exactly as a user click would.
            Globals.gv14FirmwareButton.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        #region

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // DataReceived runs on a secondary thread, not the UI thread; Set wakes whoever is
            // waiting on the shared event.
            Thread.Sleep(1);
            Globals.autoResetForComPort.Set();
        }
        #endregion
    }
}
