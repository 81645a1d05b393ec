/*
 * Builds the CG17 panel's screens in its constructor and registers most of them as tabs through
 * AddTabItem, each under a key such as tbiZoneSettingsCg17. Every screen is also kept in a public
 * field. The transmission module screens are nested inside TransmModulesMain's own tab control
 * rather than getting separate tabs. The constructor ends by filling the SMS/RS485 phone list from
 * the users screen.
 */
using SPConfig.CG17.Data;
using SPConfig.CG17.UserControls;
using System.Windows.Controls;

namespace SPConfig.CG17
{
    /// <summary>
    /// The CG17 panel's screens, each a tab.
    /// </summary>
    public class MenuCg17 : ModuleMenu
    {
        public Cg17ZoneSettingsTab ZoneSettings;
        public G16FZone Zones;
        public Cg17PgmEventsTab PgmEvents;
        public Cg17PgmTimerTab PgmTimer;
        public Cg17Users Users;
        public Cg17Users2Tab Users2;

        public Cg17Reporting ZoneReporting;
        public Cg17Reporting PgmRepoorting;
        public Cg17Reporting EvSumReporting;
        public Cg17UsersSmsRs485 UsersSmsRs485;
        public Cg17Wireless Wireless;
        public Cg17TransmKeypads TransmKeypads;
        public Cg17ArcRep ArcRep;
        public Cg17PgmOutput PgmOutput;
        public Cg17Sensors Sensors;
        public Cg17ZoneRestore ZoneRestore;

        public Cg17SystemOptionsSystemTab SysSystem;
        public Cg17TransmitionModulesMain TransmModulesMain;
        public Cg17TransmitionModules TransmModulesModules;
        public Cg17TransmitionParameters TransmModulesParameters;
        public UserControls.Cg17TransModInternalGprsReciever TransmModulesInternal;
        public G16FSystemOptions G16FSystemOptions;
        public G16FBmsEvents G16FBmsEvents;
        public G16FEventSummury G16FEventSummury;

        public MenuCg17()
        {
            ZoneSettings = new Cg17ZoneSettingsTab();
            Zones = new G16FZone();
            PgmEvents = new Cg17PgmEventsTab();
            PgmTimer = new Cg17PgmTimerTab();
            Users = new Cg17Users();
            Users2 = new Cg17Users2Tab();

            // ZoneSettings must be built first because ZoneReporting is sized from its zone count.
            // The PGM and event summary reporting objects start with a count of 0.
            ZoneReporting = new Cg17Reporting(new Cg17ZoneReportingData(ZoneSettings.GetDataContext.ZoneList.Count));
            PgmRepoorting = new Cg17Reporting(new Cg17ZoneReportingData(0));
            EvSumReporting = new Cg17Reporting(new Cg17ZoneReportingData(0));
            UsersSmsRs485 = new Cg17UsersSmsRs485();
            Wireless = new Cg17Wireless();
            TransmKeypads = new Cg17TransmKeypads();
            ArcRep = new Cg17ArcRep();
            PgmOutput = new Cg17PgmOutput();
            Sensors = new Cg17Sensors();
            ZoneRestore = new Cg17ZoneRestore(64);

            AddTabItem("tbiZoneSettingsCg17", ZoneSettings);
            AddTabItem("tbiZonesG16F", Zones);
            AddTabItem("tbiPgmEventsCg17", PgmEvents);
            AddTabItem("tbiPgmTimerCg17", PgmTimer);
            AddTabItem("tbiUsersCg17", Users);
            AddTabItem("tbiUsers2Cg17", Users2);

            SysSystem = new Cg17SystemOptionsSystemTab();
            TransmModulesMain = new Cg17TransmitionModulesMain();
            TransmModulesModules = new Cg17TransmitionModules();
            TransmModulesParameters = new Cg17TransmitionParameters();
            TransmModulesInternal = new UserControls.Cg17TransModInternalGprsReciever();
            G16FSystemOptions = new G16FSystemOptions();
            G16FBmsEvents = new G16FBmsEvents();
            G16FEventSummury = new G16FEventSummury();
            AddTabItem("tbiSysSystemCg17", SysSystem);
            AddTabItem("tbiTransmModulesCg17", TransmModulesMain);
            // TransmKeypads and the three module screens are placed as children of grids inside
            // TransmModulesMain instead of being passed to AddTabItem.
            TransmModulesMain.grdTrasnModKeyPadTab.Children.Add(TransmKeypads);
            TransmModulesMain.grdTrasnModTab.Children.Add(TransmModulesModules);
            TransmModulesMain.grdTrasnModParametersTab.Children.Add(TransmModulesParameters);
            TransmModulesMain.grdTrasnModInternalTab.Children.Add(TransmModulesInternal);
            // The inner tabs of TransmModulesMain are translated here one by one with
            // Globals.Language and the main window's dt.
            foreach (TabItem tab in TransmModulesMain.tabTrasnModTab.Items)
            {
                Translator.SetControlTranslation(tab, Globals.Language, Globals.mainWindow.dt);
            }
            AddTabItem("tbiG16FSystemOptionsCg17", G16FSystemOptions);
            AddTabItem("tbiG16FBmsEventsCg17", G16FBmsEvents);
            AddTabItem("tbiG16FEventSummuryCg17", G16FEventSummury);
            // Runs last, after both Users and UsersSmsRs485 exist, because it reads the first and
            // fills the second.
            RefreshUserListTelValues();
        }

        /// <summary>
        /// Copies the users' phone numbers into the SMS/RS485 reporting table.
        /// </summary>
        public void RefreshUserListTelValues()
        {
            // Clearing first means repeated calls rebuild the list instead of appending duplicate
            // rows.
            UsersSmsRs485.GetDataContext.UserTelList.Clear();
            foreach (Cg17UsersData.User user in Users.GetDataContext.UserList)
            {
                // Each row is a new UserTel given the user's IdStr and Tel at this moment. A later
                // edit to a user does not change its row until this method runs again.
                UsersSmsRs485.GetDataContext.UserTelList.Add(new Cg17UsersSmsRs485Data.UserTel { IdStr = user.IdStr, Tel = user.Tel });
            }
        }
    }
}
