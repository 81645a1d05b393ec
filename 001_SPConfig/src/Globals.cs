using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Management;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using UpdateChecker;

namespace SPConfig
{
    /// <summary>
    /// Shared application-wide state. Many members must be set before other classes run:
    /// rcSp231PartitionsData reads remoteControlLanguage and remoteCondtrolDataTable in its field
    /// initializers, and it reads valueRow, Data, rcUserRights, rcSP231Partitions and
    /// mainRemoteControlWindow when loading areas.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Selects which panel family is being driven. Only SP3 changes area handling here: in
        /// SetStartingDataG16 it turns on stay zones and the stay and sleep captions.
        /// </summary>
        public enum RelayDevice
        {
            SP2 = 0,
            SP3 = 1,
            SK3 = 2
        }
        public static RelayDevice relayDevice;
        public static string[] pumps;
        public static string[] sizes;
        public static string[] workTypes;
        public static string[] bombSizes;
        public static string[] s;
        public static string[] pAvidas;
        public static string[] haidrostats;
        public static string[] perdas;
        public static string[] blioks;
        public static string[] boritimai;
        public static string[] cheks;
        public static string[] baterjus;
        public static string[] v;
        public static string[] volts;
        public static string[] KtypesWrt;
        public static string[] KtypesRdd;
        public static string[] ktypesSp3WrtSK3Phone;
        public static string[] Languages;
        public static string[] LanguagesInDB;

        public static double lang;

        public static int gaunamuImasIlgis;

        public static double butina;
        public static double sustoktas;

        /// <summary>
        /// Register image read from the panel. SetData reads area blocks from it starting at index
        /// 20112, so it must hold at least 20081 + 31 * areaCount + 30 entries.
        /// </summary>
        public static int[] Data;

        public static bool klaidaCRC;

        public static bool[] Coils;
        public static bool[] CoilsSet;

        public static int[] Input;

        public static int[] Wrt;

        public static int[] IntIn;

        public static int[] UserWrt;

        public static int[] UserRdd;

        public static bool[] Discret;
        public static bool[] DiscreteSet;

        public static int[] NormalMode;

        public static int[] HyconectedSensors;

        public static int[] WrtBuf;
        public static int[] RddBuf;

        /// <summary>
        /// Starts at zero explicitly. Every other numeric field starts at its type default.
        /// </summary>
        public static int daugkartines = 0;

        public static bool compare;

        public static byte S;

        public static bool[] SwithBoolValues;

        public static int lenrtn;

        public static int[] Rdd;

        public static int begin;
        public static int prev;

        public static int tipai;
        public static int tipui;
        public static int tipuiSP3;
        public static int tipuiSK3Phone;

        public static DataTable dataTableMEM;

        public static bool[] connectedIRSensors;
        public static bool pasibaige;

        public static bool IKopija;

        public static double versija;
        public static double versija100;

        public static string[] inputTypesT;
        public static bool[] inputTypesF;
        public static int[] inputTypesI;
        public static string[] inputTypesSP3WrtSK3Phone;
        public static string[] inputCats;
        public static bool[] inputTypesHasCat;
        public static string[] outputTypesT;
        public static bool[] outputTypesF;
        public static int[] outputTypesI;
        public static string[] SComonitoringDescriptionT;
        public static bool[] SComonitoringDescriptionF;
        public static int[] SComonitoringDescriptionI;
        public static string[] bitMask;
        public static bool sendListIFC;
        public static string deviceID;
        public static string deviceSecurityID;
        public static string crc;
        public static string actualPilnoCRCIndex;
        public static string actualPilnoCRCKeyForWrite;
        public static string pilnoCRCKeyForWrite;
        public static string actualPilnoCRC;
        /// <summary>
        /// Comma-separated row. The fifth field (index 4) holds two state characters per area, in
        /// area order, so 8 areas need 16 characters.
        /// </summary>
        public static string valueRow;

        public static int begin1;
        public static int begin2;
        public static int begin3;
        public static int begin4;

        public static bool startas;
        public static bool sustok;

        public static int[] ioModulis;
        public static bool trisLygio;
        public static bool protEtiketesNustatymai;
        public static bool wasConnect;
        public static bool pinOpened;
        public static bool pincodeFromDB;
        public static System.Windows.Threading.DispatcherTimer kronas;
        public static int senosIi;

        public static bool[] skyriaiGaliUzdaryti;

        public static bool[] irenginiogaliuzdaryti;

        public static bool[] armed;

        public static int from01;
        public static int to02;

        public static int intUserLogin;

        public static int normalModeOff;

        public static bool modeStayEnabled;
        public static bool modeSleepEnabled;

        public static bool pagalbaAtidaryta;

        public static bool exitAfterRead;

        public static bool armSensors;

        public static byte serialNumberFirst;
        public static byte serialNumberSecond;
        public static byte serialNumberThird;

        public static bool deviceIsSk3;

        public static byte[] smsTemp;

        public static string presetConfigPath;
        public static bool presetConfigExport;

        public static int maxDevicesCount;

        public static string ethIP;
        public static string ethMask;
        public static string ethGateway;
        public static string ethDns;
        public static string ethLocalPort;
        public static string ethRemotePort;
        public static string wifiIP;
        public static string wifiMask;
        public static string wifiGateway;
        public static string wifiDns;
        public static string wifiLocalPort;
        public static string wifiRemotePort;
        public static string gprsAPN;
        public static string gprsLogin;
        public static string gprsPass;
        public static string mobGatewayIP;
        public static string mobGatewayPort;
        public static string remoteComputerPort;
        public static string monitoringDir;
        public static string mobGatewayDir;
        public static string CSCode;
        public static string dnsIP;
        public static string SPAdminPass;
        public static string SPMonitoringPass;
        public static string DeviceLogin;
        public static string DevicePass;

        public static List<System.Windows.Controls.Control> changedControls;
        public static List<System.Windows.Controls.Control> activeControls;

        public static int GHour;
        public static int GMinute;
        public static int GSecond;
        public static int GDay;
        public static int GMonth;
        public static int GYear;

        public static double updateCheckCtrl;

        public static decimal controlPanelSummerVersion;

        public static bool windowShowSatus;

        public static WindowState mainWindowState;

        public static bool needToTranslate;
        public static int languageLengh;
        public static int startAdressOfLanugage;
        public static string configurationFileName;
        public static string language;
        public static string platform;

        public static string pinKeyboardCode;
        public static string pinArm;
        public static string pinDisa;
        public static string pinPera;

        public static int MSPortNameDiff;

        public static double softwareVersion;
        public static bool console;

        public static string SmsPassword;
        /// <summary>
        /// Off by default, so SMS code checking stays on unless something enables it.
        /// </summary>
        public static bool SmsCodeIgnoringEnabled = false;

        public static string SmsOutputAlarmOn;
        public static string SmsOutputAlarmOff;

        /// <summary>
        /// Language index passed to Translator together with remoteCondtrolDataTable. Both are read
        /// once, when an rcSp231PartitionsData is created, so changing them later does not
        /// re-translate existing captions.
        /// </summary>
        public static int remoteControlLanguage;

        public static string[] rcUserList;

        public static DataTable remoteCondtrolDataTable;
        public static bool connectedWithComputer;

        public static string credentialsFileName;

        /// <summary>
        /// By default only the state view and the grid view are shown; the image view and structure
        /// view start hidden.
        /// </summary>
        public static bool partitionDisplayState = true;
        public static bool partitionDisplayGrid = true;
        public static bool partitionDisplayImage = false;
        public static bool partitionDisplayStructure = false;

        public static int GraphicHangingFileNameNumber;

        /// <summary>
        /// Font family name applied by name, so it must exist on the machine or WPF falls back to
        /// another font.
        /// </summary>
        public static string MainFont = "Calibri";

        public static bool DelayFirstStart = false;
        public static bool MessageForDelay = true;

        public static int lenbyte;

        /// <summary>
        /// Set by the main window's constructor, before any tab or window code runs.
        /// </summary>
        public static MainWindow mainWindow;

        /// <summary>
        /// The language the texts are shown in: the column of the translation table.
        /// </summary>
        public static string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Set when the serial port receives data; the module link waits on it.
        /// </summary>
        public static System.Threading.AutoResetEvent autoResetForComPort;

        // GV17
        /// <summary>
        /// Code page of the texts in the module's records; set from the SMS charset before each
        /// conversion.
        /// </summary>
        public static int CodePage = 1252;

        /// <summary>
        /// True when the module is reached through the cloud service instead of the USB link.
        /// </summary>
        public static bool ThrouRemoteControl;

        /// <summary>
        /// Gives the time as "HH:mm" with hours 0-23 and minutes 0-59; text that is no time gives
        /// "00:00".
        /// </summary>
        public static string CheckTimeFormat(string time)
        {
            string[] parts = (time ?? "").Replace('_', '0').Split(':');
            int hour;
            int minute;
            if (parts.Length != 2 || !int.TryParse(parts[0], out hour) || !int.TryParse(parts[1], out minute) || hour < 0 || minute < 0)
            {
                return "00:00";
            }
            return System.Math.Min(hour, 23).ToString("00") + ":" + System.Math.Min(minute, 59).ToString("00");
        }

        // GV14E10
        /// <summary>
        /// The E10 access code last accepted, its role ("Admin" or "Installer") and whether it is
        /// remembered.
        /// </summary>
        public static bool e10RememberPass;
        public static string e10CurrentRole;
        public static string e10CurrentPass;
        public static bool e10PassOk;

        /// <summary>
        /// Wrong E10 access codes in a row; each locks the password window for 3 s more, up to 12 s.
        /// waitComplete is false while a lockout runs.
        /// </summary>
        public static int countForPasswordTimeout;
        public static bool waitComplete = true;

        /// <summary>
        /// The GV14 firmware screen's update button and file box, and whether a file was chosen.
        /// </summary>
        public static System.Windows.Controls.Button gv14FirmwareButton;
        public static System.Windows.Controls.TextBox gv14FirmwareFile;
        public static bool gv14FirmwareFileOpened;

        /// <summary>
        /// The link to the connected GV14, set by Read.
        /// </summary>
        public static ModuleLink currentDeviceHandle;

        // SP231
        /// <summary>
        /// Graded installation: the primary channel is fixed, bell time is 90..900 s and remote
        /// arming cannot be changed.
        /// </summary>
        public static bool grade;
        /// <summary>
        /// Grade 3: the GPRS ping checkbox is not enabled by the reporting page.
        /// </summary>
        public static bool grade3;
        /// <summary>
        /// Partitions may be armed by dialling, where remote arming is on.
        /// </summary>
        public static bool dialPartitions;

        /// <summary>
        /// The partitions grid and the partition checkboxes above it (index 0 is P1), set by the
        /// partitions tab.
        /// </summary>
        public static System.Windows.Controls.DataGrid partitionsGrid;
        public static List<System.Windows.Controls.CheckBox> partitionsCheckboxs;

        /// <summary>
        /// Filled by the SP231 screens, translated by the SP231 panel.
        /// </summary>
        public static List<System.Windows.Controls.DataGrid> datagridsForTranslateSP231 = new List<System.Windows.Controls.DataGrid>();
        public static List<System.Windows.Controls.Control> controlsForTranslateSP231 = new List<System.Windows.Controls.Control>();

        /// <summary>
        /// The partition checkboxes as the last recheck left them.
        /// </summary>
        private static bool[] partitionsChecked = new bool[8];

        /// <summary>
        /// Brings each partition's checkbox and its row's Enable together: the one that changed
        /// since the last recheck gives its value to the other. Rows are matched by their place in
        /// the tab's list, so the grid's sort order does not matter.
        /// </summary>
        public static void PartitionsRecheck()
        {
            var settingsList = ((SP231.Data.SP231SystemPartitionsTabData)partitionsGrid.DataContext).SettingsList;
            for (int i = 0; i < partitionsCheckboxs.Count; i++)
            {
                bool isChecked = partitionsCheckboxs[i].IsChecked == true;
                if (isChecked != partitionsChecked[i])
                {
                    settingsList[i].Enable = isChecked;
                }
                else
                {
                    partitionsCheckboxs[i].IsChecked = settingsList[i].Enable;
                }
                partitionsChecked[i] = settingsList[i].Enable;
            }
        }

        /// <summary>
        /// Cancels a paste whose text matches rejectRegex.
        /// </summary>
        public static void CheckPaste(object sender, DataObjectPastingEventArgs e, string rejectRegex)
        {
            string text = e.DataObject.GetData(typeof(string)) as string;
            if (text != null && System.Text.RegularExpressions.Regex.IsMatch(text, rejectRegex))
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// CheckPaste for a grid, only while its current column is the one at displayIndex.
        /// </summary>
        public static void CheckPasteGrid(object sender, DataObjectPastingEventArgs e, string rejectRegex, int displayIndex)
        {
            System.Windows.Controls.DataGrid grid = (System.Windows.Controls.DataGrid)sender;
            if (grid.CurrentColumn != null && grid.CurrentColumn.DisplayIndex == displayIndex)
            {
                CheckPaste(sender, e, rejectRegex);
            }
        }

        // CG17
        /// <summary>
        /// The CG17 grids whose headers are translated together; screens add theirs when built.
        /// </summary>
        public static List<System.Windows.Controls.DataGrid> datagridsForTranslateCG17 = new List<System.Windows.Controls.DataGrid>();

        /// <summary>
        /// True while read data is put into the CG17 forms.
        /// </summary>
        public static bool cg17PutingDataToForms;

        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                foreach (object rawChild in LogicalTreeHelper.GetChildren(depObj))
                {
                    if (rawChild is DependencyObject)
                    {
                        DependencyObject child = (DependencyObject)rawChild;
                        if (child is T)
                        {
                            yield return (T)child;
                        }
                        foreach (T childOfChild in FindLogicalChildren<T>(child))
                        {
                            yield return childOfChild;
                        }
                    }
                }
            }
        }
    }
}
