using SPConfig.SP231.SP231UserControls;

namespace SPConfig.SP231
{
    /// <summary>
    /// The SP231 panel's screens. Users, zones and schedules are looked up by the partitions tab
    /// and have no view of their own, so they get no tab.
    /// </summary>
    public class SP231Menu : ModuleMenu
    {
        public SP231Menu()
        {
            AddTabItem("tbiCMSReportingSP231", new SP231CMSReporting());
            AddTabItem("tbiSystemPartitionsTabSP231", new SP231SystemPartitionsTab());
            GetMenuItems["lmiUsersSP231"] = new SP231Users();
            GetTabItems["tbiZonesSettingsTabSP231"] = new SP231ZonesSettingsTab();
            GetTabItems["tbiSystemSchedulerTabSP231"] = new SP231SystemSchedulerTab();
        }
    }
}
