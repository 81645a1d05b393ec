/*
 * Builds every GV17 screen once and arranges them into tabs. The admin, user, schedule and
 * blacklist screens sit in grids of the Users screen, and the three module screens sit in the
 * Modules screen. Only the five top-level screens are registered as menu tabs. The panel reaches
 * the nested screens through these properties rather than through the tab lookup.
 */
using System.Windows.Controls;
using SPConfig.Gv17.UserControls;

namespace SPConfig.TConfig.ChangeConfig.Gv17
{
    /// <summary>
    /// The GV17 panel's screens. Users and modules are tabs of their own holding their screens.
    /// </summary>
    public class MenuGv17 : ModuleMenu
    {
        public Gv17Users Users { get; private set; }
        public Gv17UsersAdmins UsersAdmins { get; private set; }
        public Gv17UsersUsers UsersUsers { get; private set; }
        public Gv17UsersSchedule UsersSchedule { get; private set; }
        public Gv17UsersBlacklist UsersBlacklist { get; private set; }
        public Gv17Modules Modules { get; private set; }
        public Gv17ModulesModulesTab ModulesModules { get; private set; }
        public Gv17ModulesParameters ModulesParameters { get; private set; }
        public Gv17ModulesDoors ModulesDoors { get; private set; }
        public Gv17GpioSettings GpioSettings { get; private set; }
        public Gv17SystemEvents SystemEvents { get; private set; }
        public Gv17SystemOptions SystemOptions { get; private set; }

        public MenuGv17()
        {
            SystemOptions = new Gv17SystemOptions();
            GpioSettings = new Gv17GpioSettings();
            UsersAdmins = new Gv17UsersAdmins();
            UsersUsers = new Gv17UsersUsers();
            UsersSchedule = new Gv17UsersSchedule();
            UsersBlacklist = new Gv17UsersBlacklist();
            Users = new Gv17Users();
            // The nested screens become children of named grids, so they show inside the inner
            // tabs of their container.
            Users.grdAdmins.Children.Add(UsersAdmins);
            Users.grdUsers.Children.Add(UsersUsers);
            Users.grdSchedule.Children.Add(UsersSchedule);
            Users.grdBlackList.Children.Add(UsersBlacklist);
            ModulesModules = new Gv17ModulesModulesTab();
            ModulesParameters = new Gv17ModulesParameters();
            ModulesDoors = new Gv17ModulesDoors();
            Modules = new Gv17Modules();
            Modules.grdModulesModules.Children.Add(ModulesModules);
            Modules.grdModulesParameters.Children.Add(ModulesParameters);
            Modules.grdModulesDoors.Children.Add(ModulesDoors);
            SystemEvents = new Gv17SystemEvents();

            // AddTabItem uses each name both as the lookup key in GetTabItems and as the key of
            // the tab's caption.
            AddTabItem("tbiUsersGv17", Users);
            AddTabItem("tbiModulesGv17", Modules);
            AddTabItem("tbiGpioSettingsGv17", GpioSettings);
            AddTabItem("tbiSystemEventsGv17", SystemEvents);
            AddTabItem("tbiSystemOptionsGv17", SystemOptions);
            // The inner tabs are not added through AddTabItem, so their captions are translated
            // here instead.
            foreach (TabItem tab in new TabItem[] { Users.tbiUserAdmin, Users.tbiUserUsers, Users.tbiUsersSchedule, Users.tbiUsersBlackList, Modules.tbiModulesModulesTab, Modules.tbiModulesParametersTab, Modules.tbiModulesDoorsTab })
            {
                Translator.SetControlTranslation(tab, Globals.Language, Globals.mainWindow.dt);
            }
        }
    }
}
