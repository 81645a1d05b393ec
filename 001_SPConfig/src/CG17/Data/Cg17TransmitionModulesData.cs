using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the RS485 modules tab: eight module slots, the module type choices (index ==
    /// ModuleTypeId) and the areas of the TLL group.
    /// </summary>
    public class Cg17TransmitionModulesData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public Cg17TransmitionModulesData()
        {
            rsModulesList = new List<RsModule>();
            for (int i = 0; i < 8; i++)
            {
                rsModulesList.Add(new RsModule(i + 1));
            }
            moduleTypeList = new ObservableCollection<Cg17ListItem>();
            for (int i = 0; i < 21; i++)
            {
                moduleTypeList.Add(new Cg17ListItem(i, Translator.GetTranslation("cmiCg17RsModuleType" + i, Globals.Language, Globals.mainWindow.dt)));
            }
            areaListTll = new ObservableCollection<ItemCombTrModules>();
            for (int i = 0; i < 8; i++)
            {
                areaListTll.Add(new ItemCombTrModules(i));
            }
            areaTextTll = "";
        }

        private List<RsModule> rsModulesList;
        public List<RsModule> RsModulesList
        {
            get { return rsModulesList; }
        }

        private ObservableCollection<Cg17ListItem> moduleTypeList;
        public ObservableCollection<Cg17ListItem> ModuleTypeList
        {
            get { return moduleTypeList; }
        }

        private ObservableCollection<ItemCombTrModules> areaListTll;
        public ObservableCollection<ItemCombTrModules> AreaListTll
        {
            get { return areaListTll; }
        }

        private string areaTextTll;
        public string AreaTextTll
        {
            get { return areaTextTll; }
            set { areaTextTll = value; OnPropertyChanged("AreaTextTll"); }
        }

        /// <summary>
        /// One RS485 slot. ModuleTypeId 0 is an empty slot.
        /// </summary>
        public class RsModule : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }

            public RsModule(int slave)
            {
                this.slave = slave;
                moduleSN = "";
                name = "";
                name2 = "";
                rowEnabled = true;
            }

            private int slave;
            public int Slave
            {
                get { return slave; }
            }

            private int moduleTypeId;
            public int ModuleTypeId
            {
                get { return moduleTypeId; }
                set { moduleTypeId = value; OnPropertyChanged("ModuleTypeId"); }
            }

            private string moduleSN;
            public string ModuleSN
            {
                get { return moduleSN; }
                set { moduleSN = value; OnPropertyChanged("ModuleSN"); }
            }

            private string name;
            public string Name
            {
                get { return name; }
                set { name = value; OnPropertyChanged("Name"); }
            }

            private string name2;
            public string Name2
            {
                get { return name2; }
                set { name2 = value; OnPropertyChanged("Name2"); }
            }

            private bool rowEnabled;
            public bool RowEnabled
            {
                get { return rowEnabled; }
                set { rowEnabled = value; OnPropertyChanged("RowEnabled"); }
            }
        }
    }
}
