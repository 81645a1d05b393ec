using SPConfig.CG17.Data;
using SPConfig.CG17.UserControls;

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

        public MenuCg17()
        {
            ZoneSettings = new Cg17ZoneSettingsTab();
            Zones = new G16FZone();
            PgmEvents = new Cg17PgmEventsTab();
            PgmTimer = new Cg17PgmTimerTab();
            Users = new Cg17Users();
            Users2 = new Cg17Users2Tab();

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
            RefreshUserListTelValues();
        }

        /// <summary>
        /// Copies the users' phone numbers into the SMS/RS485 reporting table.
        /// </summary>
        public void RefreshUserListTelValues()
        {
            UsersSmsRs485.GetDataContext.UserTelList.Clear();
            foreach (Cg17UsersData.User user in Users.GetDataContext.UserList)
            {
                UsersSmsRs485.GetDataContext.UserTelList.Add(new Cg17UsersSmsRs485Data.UserTel { IdStr = user.IdStr, Tel = user.Tel });
            }
        }
    }
}
