using System;
using System.Windows.Controls;
using SPConfig.TConfig.ChangeConfig.CG17;

namespace SPConfig.CG17
{
    /// <summary>
    /// The panel of a CG17 family module (CG17, SP3, FC): its screens as tabs, read over the
    /// module link.
    /// </summary>
    public partial class Cg17Panel : UserControl
    {
        public string defaulPassword = "123456";
        public MenuCg17 menuCg17;
        public Cg17ReadWrite readWrite;
        public Cg17Type moduleType;

        /// <summary>
        /// The configuration image last read; Write puts the screens' values back into it.
        /// </summary>
        private byte[] image;

        /// <summary>
        /// Firmware version as "major.minor", e.g. "1.16".
        /// </summary>
        public string CurrentFw = "";

        /// <summary>
        /// Firmware type, e.g. "3E04"; its characters name the module's variant.
        /// </summary>
        public string CurrentFwType = "";

        public bool IsFcModule { get; set; }
        public bool IsSp4 { get; set; }
        public bool IsSp3V2 { get; set; }
        public bool IsSp3Andxxx4 { get { return moduleType == Cg17Type.Sp3 && CheckFwTypeFourthSimbol('4'); } }
        public bool IsSp3Fw116Andxxx2 { get; set; }
        public bool IsSp3Fw118Andxxx4 { get; set; }

        /// <summary>
        /// type is the module's own name for itself: "sp3" is an SP3, "fc" a CG17 FC module.
        /// </summary>
        public Cg17Panel(string type)
        {
            InitializeComponent();
            moduleType = type == "sp3" ? Cg17Type.Sp3 : Cg17Type.Cg17;
            IsFcModule = type == "fc";
            chbShowPassCG17.Content = Translator.GetTranslation("chbShowPassCG17", Globals.Language, Globals.mainWindow.dt);
            menuCg17 = new MenuCg17();
            grdMenu.Children.Add(menuCg17);
            readWrite = new Cg17ReadWrite(Globals.mainWindow.link, defaulPassword);
            foreach (Control c in Globals.FindLogicalChildren<Control>(menuCg17))
            {
                Translator.SetControlTranslation(c, Globals.Language, Globals.mainWindow.dt);
            }
            foreach (DataGrid grid in Globals.datagridsForTranslateCG17)
            {
                foreach (DataGridColumn column in grid.Columns)
                {
                    Translator.SetDataGridColumnTranslation(column, Globals.Language, Globals.mainWindow.dt);
                }
            }
        }

        /// <summary>
        /// Reads the configuration image and sets the screens up for this module.
        /// </summary>
        public void Read()
        {
            SetStatusAndEnableThis("msgReadingCG17", false);
            byte[] data = readWrite.ReadConfiguration();
            if (data == null)
            {
                SetStatusAndEnableThis("msgReadingFailedCG17", true);
                return;
            }
            image = data;
            Globals.cg17PutingDataToForms = true;
            bool isSp3 = moduleType == Cg17Type.Sp3;
            menuCg17.ZoneSettings.ReCreateForSp3(isSp3,
                isSp3 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 1, 16, false) && CheckFwTypeFourthSimbol('2'),
                IsSp3Andxxx4 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 1, 18, false));
            menuCg17.Users.CheckIfToShowButton(data);
            menuCg17.Users.GetDataContext.SetData(data);
            menuCg17.ZoneSettings.GetDataContext.SetProtEnableDisable(menuCg17.Users.GetDataContext.ProtegusEnable);
            menuCg17.Users.ReTextArea();
            menuCg17.RefreshUserListTelValues();
            menuCg17.Users2.GetDataContext.SetData(data);
            menuCg17.SysSystem.GetDataContext.SetData(data);
            menuCg17.SysSystem.ReTextArea();
            // A module type change rebuilds the lists that follow the modules, as on the screen.
            menuCg17.TransmModulesModules.GetDataContext.SetData(data);
            menuCg17.TransmModulesModules.ReTextArea();
            menuCg17.TransmModulesModules.RecheckToDisableRows();
            menuCg17.ZoneSettings.GetDataContext.RemakeZoneList();
            menuCg17.PgmOutput.GetDataContext.RemakeOutputList();
            menuCg17.Sensors.GetDataContext.RemakeHardwareList();
            menuCg17.TransmModulesInternal.GetDataContext.SetData(data);
            menuCg17.TransmModulesInternal.ReTextArea();
            menuCg17.TransmModulesInternal.ReTextZone();
            menuCg17.Zones.GetDataContext.SetData(data);
            menuCg17.G16FSystemOptions.GetDataContext.SetData(data);
            menuCg17.G16FBmsEvents.GetDataContext.SetData(data);
            menuCg17.G16FEventSummury.GetDataContext.SetData(data);
            Globals.cg17PutingDataToForms = false;
            SetStatusAndEnableThis("msgReadingDoneCG17", true);
        }

        /// <summary>
        /// Puts the screens' values back into the image read and writes it to the module.
        /// </summary>
        public void Write()
        {
            if (image == null)
                return;
            SetStatusAndEnableThis("msgWritingCG17", false);
            menuCg17.Users.GetDataContext.GetData(image);
            menuCg17.Users2.GetDataContext.GetData(image);
            menuCg17.SysSystem.GetDataContext.GetData(image);
            menuCg17.TransmModulesModules.GetDataContext.GetData(image);
            menuCg17.TransmModulesInternal.GetDataContext.GetData(image);
            menuCg17.Zones.GetDataContext.GetData(image);
            menuCg17.G16FSystemOptions.GetDataContext.GetData(image);
            menuCg17.G16FBmsEvents.GetDataContext.GetData(image);
            menuCg17.G16FEventSummury.GetDataContext.GetData(image);
            SetStatusAndEnableThis(readWrite.WriteConfiguration(image) ? "msgWritingDoneCG17" : "msgWritingFailedCG17", true);
        }

        public void SetStatusAndEnableThis(string msgKey, bool enable)
        {
            Globals.mainWindow.statusLabelStatus.Content = Translator.GetTranslation(msgKey, Globals.Language, Globals.mainWindow.dt);
            IsEnabled = enable;
        }

        /// <summary>
        /// True when ver ("major.minor") is at least major.minor; bl marks a bootloader version,
        /// written the same way.
        /// </summary>
        public bool CheckIfFwOrBlVersionIsBigerOrEqualThan(string ver, int major, int minor, bool bl)
        {
            if (ver == null)
                return false;
            string[] parts = ver.Split('.');
            int verMajor, verMinor;
            if (parts.Length != 2 || !int.TryParse(parts[0], out verMajor) || !int.TryParse(parts[1], out verMinor))
                return false;
            return verMajor > major || (verMajor == major && verMinor >= minor);
        }

        public bool CheckFwTypeSecoundSimbol(char symbol)
        {
            return CurrentFwType.Length > 1 && CurrentFwType[1] == symbol;
        }

        public bool CheckFwTypeThirdSimbol(char symbol)
        {
            return CurrentFwType.Length > 2 && CurrentFwType[2] == symbol;
        }

        public bool CheckFwTypeFourthSimbol(char symbol)
        {
            return CurrentFwType.Length > 3 && CurrentFwType[3] == symbol;
        }

        public bool CheckFwTypeFromStart(string start)
        {
            return CurrentFwType.StartsWith(start, StringComparison.Ordinal);
        }
    }
}
