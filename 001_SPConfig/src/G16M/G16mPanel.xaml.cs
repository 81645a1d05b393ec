using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPConfig.G16M.G16mUserControls.RsModules;
using SPConfig.TConfig.ChangeConfig.G16m;

namespace SPConfig.G16M
{
    /// <summary>
    /// The G16M module's panel: its identity (type, subtype, firmware, hardware) and its screens,
    /// read from and written to the module's settings.
    /// </summary>
    public partial class G16mPanel : UserControl
    {
        public G16mType ModuleType;
        public G16mSubType ModuleSubType;

        /// <summary>
        /// True on GT models with the M-117 modem; only they have a connection type and bands.
        /// </summary>
        public bool GtWithM_117;

        public G16mMenu G16mMenu;
        public ModuleLink readWrite;

        /// <summary>
        /// The module's factory password.
        /// </summary>
        public string password = "123456";

        private Dictionary<string, string> settings;

        public G16mPanel()
        {
            InitializeComponent();
            readWrite = Globals.mainWindow.link;
            G16mMenu = new G16mMenu();
            ccG16mMenu.Content = G16mMenu;
            foreach (Control c in new Control[] { lblFwG16m, lblHwG16m, btnWriteG16m,
                G16mMenu.SimCardConnectionType.lblConnTypeLbl, G16mMenu.SimCardConnectionType.lblConnTypeSelectAll,
                G16mMenu.SimCardConnectionType.cmiConnType0100, G16mMenu.SimCardConnectionType.cmiConnType0101,
                G16mMenu.ArcReporting.tbiGprsReportingReporting, G16mMenu.ArcReporting.tbiGprsReportingSettings })
                Translator.SetControlTranslation(c, Globals.Language, Globals.mainWindow.dt);
        }

        /// <summary>
        /// Reads the module's settings and hands them to the screens. Writing is enabled only
        /// after a read, as the screens write into the settings read.
        /// </summary>
        public void Read()
        {
            settings = readWrite.ReadSettings(password);
            if (settings == null)
            {
                MessageBox.Show(Translator.GetTranslation("msgG16mNotRead", Globals.Language, Globals.mainWindow.dt));
                return;
            }
            string value;
            G16mType type;
            G16mSubType subType;
            ModuleType = settings.TryGetValue("ModuleType", out value) && Enum.TryParse(value, out type) ? type : G16mType.G16;
            ModuleSubType = settings.TryGetValue("ModuleSubType", out value) && Enum.TryParse(value, out subType) ? subType : G16mSubType.x42;
            lblFw.Content = settings.TryGetValue("Fw", out value) ? value : "";
            lblHw.Content = settings.TryGetValue("Hw", out value) ? value : "";
            GtWithM_117 = settings.TryGetValue("GtWithM_117", out value) && value == "1";

            G16mMenu.SimCardConnectionType.GetDataContext.SetData(settings);

            // Slave 0's first record holds its module type code (2 characters) and its serial.
            string record = settings.TryGetValue("00A0", out value) && value.Length >= 2 ? value : "36";
            W17u_1D rsModule = G16mMenu.RsModule;
            G16mMenu.RsModulesList.GetDataContext.SlaveList[0].ModuleTypeId = G16mMenu.RsModulesList.GetDataContext.GetModuleTypeId(record.Substring(0, 2));
            rsModule.modCode = record.Substring(0, 2);
            rsModule.TranslateForm();
            rsModule.ReArangeByVersion();
            rsModule.GetDataContext.SetSerial(record.Substring(2));
            rsModule.GetDataContext.SetData(settings);
            rsModule.GetDataContext.SetDataEvents(settings);
            btnWriteG16m.IsEnabled = true;
        }

        private void btnWriteG16m_Click(object sender, RoutedEventArgs e)
        {
            settings = G16mMenu.SimCardConnectionType.GetDataContext.GetDataForCommunicator(settings);
            settings = G16mMenu.RsModule.GetDataContext.GetDataForCommunicator(settings);
            string message = readWrite.WriteSettings(settings, password) ? "msgG16mWritten" : "msgG16mNotWritten";
            MessageBox.Show(Translator.GetTranslation(message, Globals.Language, Globals.mainWindow.dt));
        }

        /// <summary>
        /// fw is "major.minor"; any other text counts as lower.
        /// </summary>
        public bool CheckIfFwVersionIsBigerOrEqualThan(string fw, int major, int minor)
        {
            string[] parts = (fw ?? "").Split('.');
            int fwMajor, fwMinor;
            if (parts.Length < 2 || !int.TryParse(parts[0], out fwMajor) || !int.TryParse(parts[1], out fwMinor))
                return false;
            return fwMajor > major || (fwMajor == major && fwMinor >= minor);
        }

        /// <summary>
        /// Asks whether the receiver settings now in the module still hold; false when the user
        /// says they do not.
        /// </summary>
        public bool CheckAndAskIfArcSettingsIsLegit()
        {
            return MessageBox.Show(Translator.GetTranslation("msgG16mArcSettingsStillValid", Globals.Language, Globals.mainWindow.dt), "", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }
    }
}
