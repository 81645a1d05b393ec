using System.Collections.Generic;
using System.Windows.Controls;

namespace SPConfig
{
    /// <summary>
    /// A module panel's menu: each screen is a tab, found again by the name the code uses, pages
    /// ("lmi...") in GetMenuItems and tabs ("tbi...") in GetTabItems. The name is the key of the
    /// tab's caption.
    /// </summary>
    public class ModuleMenu : TabControl
    {
        public Dictionary<string, UserControl> GetMenuItems = new Dictionary<string, UserControl>();
        public Dictionary<string, UserControl> GetTabItems = new Dictionary<string, UserControl>();

        public void AddMenuItem(string name, UserControl screen)
        {
            GetMenuItems[name] = screen;
            AddTab(name, screen);
        }

        public void AddTabItem(string name, UserControl screen)
        {
            GetTabItems[name] = screen;
            AddTab(name, screen);
        }

        private void AddTab(string name, UserControl screen)
        {
            Items.Add(new TabItem { Name = name, Header = Translator.GetTranslation(name, Globals.Language, Globals.mainWindow.dt), Content = screen });
        }
    }
}
