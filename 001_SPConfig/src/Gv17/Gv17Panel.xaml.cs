/*
 * Connects the GV17 screens to a module. Read fetches the settings, the configuration image and
 * the user list, and hands the image to each screen's data context in a set order. Write runs the
 * same screens' GetData over the image kept from that read, then sends the image and the user list
 * back. The configuration field is shared between Read and Write, and Write does nothing until a
 * read has fully succeeded. The firmware version read along the way decides which admin layout is
 * read and written.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPConfig.Gv17.UserControls;

namespace SPConfig.TConfig.ChangeConfig.Gv17
{
    /// <summary>
    /// The GV17 module's panel: its menu of screens, the link to the module and the module's
    /// type and versions the screens look at.
    /// </summary>
    public partial class Gv17Panel : UserControl
    {
        /// <summary>
        /// Decides which firmware checks apply; a Cwi skips the admin regions entirely.
        /// </summary>
        public Gv17Type moduleType = Gv17Type.Gv17;
        /// <summary>
        /// Filled from the module's "fw" and "bl" settings during Read.
        /// </summary>
        public string CurrentFw = "";
        public string CurrentBl = "";
        public bool moduleReadAtLeastOnce;
        /// <summary>
        /// Passed with every request to the module.
        /// </summary>
        public string defaulPassword = "123456";
        public Gv17ReadWrite readWrite;
        public MenuGv17 menuGv17;

        /// <summary>
        /// The image from the last read. Write changes it in place, so bytes that no screen writes
        /// go back exactly as they were read.
        /// </summary>
        private byte[] configuration;

        public Gv17Panel(ModuleLink link)
        {
            InitializeComponent();
            readWrite = new Gv17ReadWrite(link);
            menuGv17 = new MenuGv17();
            ccMenu.Content = menuGv17;
            btnWriteGv17.Content = Translator.GetTranslation("btnWriteGv17", Globals.Language, Globals.mainWindow.dt);
        }

        /// <summary>
        /// A version "major.minor" such as "2.16" against major.minor; false when there is no
        /// version.
        /// </summary>
        public bool CheckIfFwOrBlVersionIsBigerOrEqualThan(string version, int major, int minor)
        {
            // Minor numbers compare as integers, and anything after the second part is ignored.
            // For example, "2.16" against 2.8 gives 2 == 2 and 16 >= 8, so true. "1.17" against
            // 2.0 gives false. A null or "2" gives false.
            string[] parts = (version ?? "").Split('.');
            int verMajor;
            int verMinor;
            if (parts.Length < 2 || !int.TryParse(parts[0], out verMajor) || !int.TryParse(parts[1], out verMinor))
            {
                return false;
            }
            return verMajor > major || (verMajor == major && verMinor >= minor);
        }

        public bool IsWp17AndFw(int major, int minor)
        {
            return moduleType == Gv17Type.Wp17 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, major, minor);
        }

        public bool IsAP114AndFw(int major, int minor)
        {
            return moduleType == Gv17Type.AP114 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, major, minor);
        }

        public bool IsPt114AndFw(int major, int minor)
        {
            return moduleType == Gv17Type.Pt114 && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, major, minor);
        }

        /// <summary>
        /// The code page of the SMS charset chosen in the system options (its index in cmbSmsChar).
        /// </summary>
        public int GetCodecFromDataByte(int smsCharsetIndex)
        {
            int[] codePages = { 1252, 1251, 1257, 1250 };
            // Any index outside 0-3, including -1 for no selection, falls back to the first code
            // page.
            return smsCharsetIndex >= 0 && smsCharsetIndex < codePages.Length ? codePages[smsCharsetIndex] : codePages[0];
        }

        public void SetStatusAndEnableThis(string translationKey, bool enable)
        {
            lblStatus.Content = Translator.GetTranslation(translationKey, Globals.Language, Globals.mainWindow.dt);
            // The menu and the write button stay disabled while the module is busy; every path
            // through Read and Write turns them back on.
            menuGv17.IsEnabled = enable;
            btnWriteGv17.IsEnabled = enable;
        }

        /// <summary>
        /// Reads the module's versions, its configuration image and its user list, and hands them
        /// to the screens.
        /// </summary>
        public void Read()
        {
            SetStatusAndEnableThis("msgReadingGv17", false);
            Dictionary<string, string> settings = readWrite.ReadSettings(defaulPassword);
            configuration = readWrite.ReadConfiguration(defaulPassword);
            byte[] users = readWrite.ReadUserListFromModule(defaulPassword);
            // All three reads finish before any screen is touched, so a failed read leaves the
            // screens as they were.
            if (settings == null || configuration == null || users == null)
            {
                SetStatusAndEnableThis("msgReadingFailedGv17", true);
                return;
            }
            // A missing key sets the field to null, which the version check treats as no version.
            settings.TryGetValue("fw", out CurrentFw);
            settings.TryGetValue("bl", out CurrentBl);
            bool fw200 = CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 2, 0) && moduleType != Gv17Type.Cwi;
            // fw208 means firmware 2.08 or later, or for a Cwi 1.17 or later.
            bool fw208 = (CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 2, 8) && moduleType != Gv17Type.Cwi) || (moduleType == Gv17Type.Cwi && CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 1, 17));
            menuGv17.SystemOptions.cmbSmsChar.SelectedIndex = configuration[Gv17ReadWrite.SmsCharsetOffset];
            // The code page is taken from the combo box after the byte is set, so its bounds
            // fallback covers odd byte values.
            Globals.CodePage = GetCodecFromDataByte(menuGv17.SystemOptions.cmbSmsChar.SelectedIndex);
            // The GPIO settings come first: the users' and admins' column refreshes look at them.
            menuGv17.GpioSettings.GetDataContext.SetData(configuration);
            // Before firmware 2.00, the admins are also read in the old layout, and this happens
            // ahead of SetData.
            if (!fw200 && moduleType != Gv17Type.Cwi)
            {
                menuGv17.UsersAdmins.GetDataContext.SetDataOld(configuration);
            }
            menuGv17.UsersAdmins.GetDataContext.SetData(configuration);
            menuGv17.UsersSchedule.GetDataContext.SetData(configuration);
            menuGv17.UsersBlacklist.GetDataContext.SetData(configuration);
            menuGv17.ModulesModules.GetDataContext.SetData(configuration);
            // This is set before the user table is rebuilt and filled, so both steps see it.
            menuGv17.UsersUsers.GetDataContext.fwMorOrEqual107 = CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 1, 7);
            menuGv17.UsersUsers.RemakeUserTableIfNeed(fw200, fw208);
            menuGv17.UsersUsers.GetDataContext.SetData(configuration);
            menuGv17.UsersUsers.GetDataContext.SetDataUserlist(users, configuration);
            menuGv17.SystemEvents.GetDataContext.SetData(configuration);
            // The column and text refreshes wait until every screen has its data.
            menuGv17.UsersAdmins.RefreshColumnVisibilityAdminTable();
            menuGv17.GpioSettings.ReTextArea();
            Retranslate();
            // Set only here, after the full read has succeeded.
            moduleReadAtLeastOnce = true;
            SetStatusAndEnableThis("msgReadingDoneGv17", true);
        }

        /// <summary>
        /// Writes the screens' edits into the configuration image read last, then the image and
        /// the user list to the module.
        /// </summary>
        public void Write()
        {
            // Before a successful read there is no image to patch.
            if (!moduleReadAtLeastOnce)
            {
                return;
            }
            SetStatusAndEnableThis("msgWritingGv17", false);
            // The code page follows the current combo box choice before any GetData runs.
            Globals.CodePage = GetCodecFromDataByte(menuGv17.SystemOptions.cmbSmsChar.SelectedIndex);
            configuration[Gv17ReadWrite.SmsCharsetOffset] = (byte)menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
            // Each GetData takes the image and returns it with its own region written.
            configuration = menuGv17.GpioSettings.GetDataContext.GetData(configuration);
            configuration = menuGv17.UsersAdmins.GetDataContext.GetData(configuration);
            configuration = menuGv17.UsersSchedule.GetDataContext.GetData(configuration);
            configuration = menuGv17.UsersBlacklist.GetDataContext.GetData(configuration);
            configuration = menuGv17.ModulesModules.GetDataContext.GetData(configuration);
            configuration = menuGv17.UsersUsers.GetDataContext.GetData(configuration);
            configuration = menuGv17.SystemEvents.GetDataContext.GetData(configuration);
            // From firmware 2.00, the admins' settings come from the users screen; before that,
            // they come from the admins screen. A Cwi does neither, because that region holds its
            // system events.
            if (CheckIfFwOrBlVersionIsBigerOrEqualThan(CurrentFw, 2, 0) && moduleType != Gv17Type.Cwi)
            {
                configuration = menuGv17.UsersUsers.GetDataContext.GetDataOfAdmins(configuration);
            }
            else if (moduleType != Gv17Type.Cwi)
            {
                configuration = menuGv17.UsersAdmins.GetDataContext.GetDataOld(configuration);
            }
            // The && means the user list is sent only after the image write succeeds.
            bool success = readWrite.WriteConfiguration(configuration, defaulPassword)
                && readWrite.WriteUserListToModule(menuGv17.UsersUsers.GetDataContext.GetDataUserlist(), defaulPassword);
            SetStatusAndEnableThis(success ? "msgWritingDoneGv17" : "msgWritingFailedGv17", true);
        }

        public void Retranslate()
        {
            menuGv17.UsersUsers.GetDataContext.Retranslate();
            menuGv17.SystemEvents.GetDataContext.Retranslate();
            menuGv17.GpioSettings.GetDataContext.Retranslate();
        }

        private void btnWriteGv17_Click(object sender, RoutedEventArgs e)
        {
            Write();
        }
    }
}
