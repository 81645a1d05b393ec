using SPConfig.SP231.SP231UserControls;

namespace SPConfig.SP231
{
    /// <summary>
    /// The SP231 panel's screens. Users, zones and schedules are looked up by the partitions tab
    /// and have no view of their own, so they get no tab.
    /// </summary>
    public class SP231Menu : ModuleMenu
    {
        public SP231CMSReporting CMSReporting { get; private set; }
        public SP231SystemPartitionsTab SystemPartitions { get; private set; }

        public SP231Menu()
        {
            CMSReporting = new SP231CMSReporting();
            AddTabItem("tbiCMSReportingSP231", CMSReporting);
            SystemPartitions = new SP231SystemPartitionsTab();
            AddTabItem("tbiSystemPartitionsTabSP231", SystemPartitions);
            GetMenuItems["lmiUsersSP231"] = new SP231Users();
            GetTabItems["tbiZonesSettingsTabSP231"] = new SP231ZonesSettingsTab();
            GetTabItems["tbiSystemSchedulerTabSP231"] = new SP231SystemSchedulerTab();
        }
    }
}
