/*
 * Hosts the CG17 family screens and moves one configuration image between the module and them.
 * Read fetches the settings and the image through Cg17ReadWrite and keeps the image. It then picks
 * the zone screen's variant from the firmware version and type, and fills every screen. Write asks
 * each screen to put its values back into the kept image and sends it. The firmware helpers test
 * CurrentFw and CurrentFwType, which only a successful Read sets.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPConfig.TConfig.ChangeConfig.CG17;

namespace SPConfig.CG17
{
    /// <summary>
    /// The panel of a CG17 family module (CG17, SP3, FC): its screens as tabs, read and written
    /// over the module link.
    /// </summary>
    public partial class Cg17Panel : UserControl
    {
        /// <summary>
        /// Handed to Cg17ReadWrite once in the constructor; changing this field later does not
        /// reach readWrite, whose own password field is used for requests.
        /// </summary>
        public string defaulPassword = "123456";
        public MenuCg17 menuCg17;
        public Cg17ReadWrite readWrite;
        public Cg17Type moduleType;

        /// <summary>
        /// The image from the last successful Read, and null until then. Write does nothing while
        /// it is null and updates this same array in place.
        /// </summary>
        private byte[] configuration;

        /// <summary>
        /// Firmware version as "major.minor", e.g. "1.16".
        /// </summary>
        public string CurrentFw = "";

        /// <summary>
        /// Firmware type, e.g. "3E04"; its characters name the module's variant.
        /// </summary>
        public string CurrentFwType = "";

        public bool IsFcModule { get; set; }
        /// <summary>
        /// Both tests need CurrentFwType, which is empty before a Read, so IsSp4, IsSp3V2 and
        /// IsSp3Andxxx4 are all false until then. Example: an FC module whose type is "3E04" has
        /// '4' at index 3, so IsSp4 is true.
        /// </summary>
        public bool IsSp4 { get { return IsFcModule && CheckFwTypeFourthSimbol('4'); } }
        public bool IsSp3V2 { get { return moduleType == Cg17Type.Sp3 && CheckFwTypeFourthSimbol('2'); } }
        public bool IsSp3Andxxx4 { get { return moduleType == Cg17Type.Sp3 && CheckFwTypeFourthSimbol('4'); } }
        public bool IsSp3Fw116Andxxx2 { get; set; }
        public bool IsSp3Fw118Andxxx4 { get; set; }

        /// <summary>
        /// type is the module's own name for itself: "sp3" is an SP3, "cg17_21" a CG17_21, "fc" a CG17 FC module.
        /// </summary>
        public Cg17Panel(string type)
        {
            InitializeComponent();
            // Any text other than "sp3" or "cg17_21", "fc" included, maps to Cg17; an FC module is
            // told apart only by IsFcModule.
            moduleType = type == "sp3" ? Cg17Type.Sp3 : type == "cg17_21" ? Cg17Type.Cg17_21 : Cg17Type.Cg17;
            IsFcModule = type == "fc";
            chbShowPassCG17.Content = Translator.GetTranslation("chbShowPassCG17", Globals.Language, Globals.mainWindow.dt);
            btnWriteCG17.Content = Translator.GetTranslation("btnWriteCG17", Globals.Language, Globals.mainWindow.dt);
            menuCg17 = new MenuCg17();
            grdMenu.Children.Add(menuCg17);
            readWrite = new Cg17ReadWrite(Globals.mainWindow.link, defaulPassword);
            // Translates the menu's controls and every column of the shared CG17 grid list into
            // the language current at construction.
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
        /// Reads the module's firmware version and type ("fw", "fwtype") and the configuration
        /// image, sets the screens up for this module and puts the image into them.
        /// </summary>
        public void Read()
        {
            SetStatusAndEnableThis("msgReadingCG17", false);
            Dictionary<string, string> settings = readWrite.ReadSettings();
            byte[] data = readWrite.ReadConfiguration();
            // If either read fails, CurrentFw, CurrentFwType and the kept image stay as they were,
            // so an earlier image can still be written; the panel is enabled again.
            if (settings == null || data == null)
            {
                SetStatusAndEnableThis("msgReadingFailedCG17", true);
                return;
            }
            string value;
            CurrentFw = settings.TryGetValue("fw", out value) ? value : "";
            CurrentFwType = settings.TryGetValue("fwtype", out value) ? value : "";
            configuration = data;
            // Raised only while the screens below are filled, and lowered after the last SetData.
            Globals.cg17PutingDataToForms = true;
            bool isSp3 = moduleType == Cg17Type.Sp3;
            // The second flag is true for an SP3 at firmware 1.16 or later whose type has '2' at
            // index 3, e.g. "1.17" with "3E02". The third is true for an SP3 with '4' at index 3
            // at 1.18 or later, so "1.17" with "3E04" gives false for both.
            menuCg17.ZoneSettings.ReCreateForSp3(isSp3,
                isSp3 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 1, 16, false) && CheckFwTypeFourthSimbol('2'),
                IsSp3Andxxx4 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 1, 18, false));
            // The modules first; the zones, PGM outputs and sensors that point at an empty slot
            // are released once read.
            menuCg17.TransmModulesModules.GetDataContext.SetData(data);
            menuCg17.TransmModulesModules.ReTextArea();
            menuCg17.TransmModulesModules.RecheckToDisableRows();
            menuCg17.ZoneSettings.GetDataContext.SetData(data);
            menuCg17.ZoneSettings.GetDataContext.RemakeZoneList();
            menuCg17.ZoneSettings.ReTextZoneArea();
            menuCg17.PgmEvents.GetDataContext.SetData(data);
            menuCg17.PgmTimer.GetDataContext.SetData(data);
            menuCg17.PgmOutput.GetDataContext.SetData(data);
            menuCg17.Sensors.GetDataContext.SetData(data);
            // These two run after the modules, outputs and sensors are all filled. They compare
            // the slots just read against RsModulesList, reached through Globals.mainWindow.cg17,
            // and zero the ones whose slot is empty.
            menuCg17.PgmOutput.GetDataContext.RemakeOutputList();
            menuCg17.Sensors.GetDataContext.RemakeHardwareList();
            menuCg17.TransmKeypads.GetDataContext.SetData(data);
            menuCg17.ZoneRestore.GetDataContext.SetData(data);
            menuCg17.Users.CheckIfToShowButton(data);
            menuCg17.Users.GetDataContext.SetData(data);
            // Needs the users screen filled first, since it takes ProtegusEnable from that
            // screen's data.
            menuCg17.ZoneSettings.GetDataContext.SetProtEnableDisable(menuCg17.Users.GetDataContext.ProtegusEnable);
            menuCg17.Users.ReTextArea();
            menuCg17.RefreshUserListTelValues();
            menuCg17.Users2.GetDataContext.SetData(data);
            menuCg17.SysSystem.GetDataContext.SetData(data);
            menuCg17.SysSystem.ReTextArea();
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
        /// Puts the screens' values into the image read last and writes it to the module.
        /// </summary>
        public void Write()
        {
            // There is nothing to write into until a Read has kept an image.
            if (configuration == null)
            {
                return;
            }
            SetStatusAndEnableThis("msgWritingCG17", false);
            // Each GetData writes only its own rows into the array and returns it, so rows that no
            // screen covers keep the bytes from the read. The keypads have no GetData and are not
            // in this list.
            configuration = menuCg17.ZoneSettings.GetDataContext.GetData(configuration);
            configuration = menuCg17.PgmEvents.GetDataContext.GetData(configuration);
            configuration = menuCg17.PgmTimer.GetDataContext.GetData(configuration);
            configuration = menuCg17.PgmOutput.GetDataContext.GetData(configuration);
            configuration = menuCg17.Sensors.GetDataContext.GetData(configuration);
            configuration = menuCg17.ZoneRestore.GetDataContext.GetData(configuration);
            configuration = menuCg17.Users.GetDataContext.GetData(configuration);
            configuration = menuCg17.Users2.GetDataContext.GetData(configuration);
            configuration = menuCg17.SysSystem.GetDataContext.GetData(configuration);
            configuration = menuCg17.TransmModulesModules.GetDataContext.GetData(configuration);
            configuration = menuCg17.TransmModulesInternal.GetDataContext.GetData(configuration);
            configuration = menuCg17.Zones.GetDataContext.GetData(configuration);
            configuration = menuCg17.G16FSystemOptions.GetDataContext.GetData(configuration);
            configuration = menuCg17.G16FBmsEvents.GetDataContext.GetData(configuration);
            configuration = menuCg17.G16FEventSummury.GetDataContext.GetData(configuration);
            // The status names the outcome, and the panel is enabled again either way.
            SetStatusAndEnableThis(readWrite.WriteConfiguration(configuration) ? "msgWritingDoneCG17" : "msgWritingFailedCG17", true);
        }

        private void btnWriteCG17_Click(object sender, RoutedEventArgs e)
        {
            Write();
        }

        /// <summary>
        /// Setting IsEnabled to false greys the whole panel with its child screens, so nothing can
        /// be edited between the two status calls of Read or Write.
        /// </summary>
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
            // Exactly two integer parts are required; "1.16.2", "1.x" or "" give false.
            string[] parts = ver.Split('.');
            int verMajor, verMinor;
            if (parts.Length != 2 || !int.TryParse(parts[0], out verMajor) || !int.TryParse(parts[1], out verMinor))
                return false;
            // The minor part compares as a whole number, so "1.9" is below 1.16 and "2.0" is above
            // it.
            return verMajor > major || (verMajor == major && verMinor >= minor);
        }

        /// <summary>
        /// These helpers index CurrentFwType from zero, so "Fourth" is index 3, and a shorter
        /// string gives false instead of throwing. For "3E04", CheckFwTypeSecoundSimbol('E') and
        /// CheckFwTypeFourthSimbol('4') are both true.
        /// </summary>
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
            // An exact, case-sensitive comparison; an empty start matches any type.
            return CurrentFwType.StartsWith(start, StringComparison.Ordinal);
        }
    }
}
