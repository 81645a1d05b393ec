/*
 * Builds the G16M screens in the constructor and adds each one as a tab under its translation key,
 * in this order: SIM connection type, RS module list, the RS module screen, ARC reporting. The
 * properties keep the screens so the panel can reach them and their data.
 */
using SPConfig.G16M.G16mUserControls;
using SPConfig.G16M.G16mUserControls.RsModules;

namespace SPConfig.G16M
{
    /// <summary>
    /// The G16M panel's screens, one tab each. The RS module screen is slave 0's.
    /// </summary>
    public class G16mMenu : ModuleMenu
    {
        public G16mSimCardConnectionType SimCardConnectionType { get; private set; }
        public G16mRsModulesListTab RsModulesList { get; private set; }
        public W17u_1D RsModule { get; private set; }
        public G16mArcReporting ArcReporting { get; private set; }

        public G16mMenu()
        {
            SimCardConnectionType = new G16mSimCardConnectionType();
            AddTabItem("tbiSimCardConnectionTypeG16M", SimCardConnectionType);
            RsModulesList = new G16mRsModulesListTab();
            AddTabItem("tbiRsModulesListTabG16M", RsModulesList);
            // The argument 0 is the slave index.
            RsModule = new W17u_1D(0);
            AddTabItem("tbiW17u_1DG16M", RsModule);
            ArcReporting = new G16mArcReporting();
            AddTabItem("tbiArcReportingG16M", ArcReporting);
        }
    }
}
