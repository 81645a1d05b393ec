using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    public class Cg17ZoneSettingsData
    {
        public const int AreaCount = 8;

        public ObservableCollection<Zone> ZoneList { get; set; }
        public ObservableCollection<Cg17ListItem> TypeList { get; set; }
        public ObservableCollection<Input> InputList { get; set; }

        public Cg17ZoneSettingsData()
        {
            TypeList = new ObservableCollection<Cg17ListItem>();
            string[] types = { "NC", "NO", "EOL", "3-EOL", "Fuse NC", "Fuse NO", "3-EOL LRAMA" };
            for (int i = 0; i < types.Length; i++)
            {
                TypeList.Add(new Cg17ListItem(i, types[i]));
            }

            InputList = new ObservableCollection<Input>();
            AddPanelInputs();

            ZoneList = new ObservableCollection<Zone>();
            for (int i = 0; i < 12; i++)
            {
                ZoneList.Add(new Zone(i));
            }
        }

        /// <summary>
        /// Input 0 is "no input"; the panel's own inputs follow.
        /// </summary>
        private void AddPanelInputs()
        {
            InputList.Add(new Input { Id = 0, Name = "-" });
            for (int i = 1; i <= 8; i++)
            {
                InputList.Add(new Input { Id = InputList.Count, Name = "IN" + i, HwType = 0, EilesNr = i });
            }
        }

        /// <summary>
        /// Rebuilds the inputs from the RS485 modules (8 inputs per used slot) and releases the
        /// zones whose input is gone.
        /// </summary>
        public void RemakeZoneList()
        {
            InputList.Clear();
            AddPanelInputs();
            var modules = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList;
            for (int slot = 0; slot < modules.Count; slot++)
            {
                if (modules[slot].ModuleTypeId == 0)
                    continue;
                for (int i = 1; i <= 8; i++)
                {
                    InputList.Add(new Input { Id = InputList.Count, Name = "M" + (slot + 1) + " IN" + i, HwType = slot + 1, EilesNr = i });
                }
            }
            for (int i = 0; i < ZoneList.Count; i++)
            {
                if (ZoneList[i].InputId >= InputList.Count)
                    ZoneList[i].InputId = 0;
            }
        }

        public void SetProtEnableDisable(bool protegusEnable)
        {
            for (int i = 0; i < ZoneList.Count; i++)
            {
                ZoneList[i].ProtEnable = protegusEnable;
                if (!protegusEnable)
                    ZoneList[i].Prot = false;
            }
        }

        public class Input
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int HwType { get; set; }
            public int EilesNr { get; set; }
            public bool IsAtzZone { get; set; }
            public bool DoShow3EOL { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        public class Zone : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private int id;
            private string name;
            private int inputId;
            private int definition;
            private int type;
            private string cid;
            private int hwType;
            private int eilesNr;
            private string areaText = "";
            private string zoneShsText = "";
            private bool chime;
            private bool bypass;
            private bool force;
            private bool arc;
            private bool arcEnable = true;
            private bool prot;
            private bool protEnable;
            private int alarmStart;
            private string customAlarm = "";
            private string customRestore = "";
            private int delayTime;
            private bool delayEnable;
            private string alarmAttempts = "YO";
            private string restoreDelay = "YO";
            private int seqPrefix;

            /// <summary>
            /// Builds one area item per area and an empty list of linked zones.
            /// </summary>
            public Zone(int id)
            {
                Id = id;
                Name = "Zone " + (id + 1);
                AreaList = new ObservableCollection<ItemCombBoolZone>();
                for (int i = 0; i < AreaCount; i++)
                {
                    AreaList.Add(new ItemCombBoolZone(i, id));
                }
                ZoneShsList = new ObservableCollection<ItemCombBoolZoneShs>();
            }

            public ObservableCollection<ItemCombBoolZone> AreaList { get; set; }
            public ObservableCollection<ItemCombBoolZoneShs> ZoneShsList { get; set; }

            public int Id { get { return id; } set { id = value; OnPropertyChanged("Id"); OnPropertyChanged("IdStr"); } }
            public string IdStr { get { return (id + 1).ToString(); } }
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            public int InputId { get { return inputId; } set { inputId = value; OnPropertyChanged("InputId"); } }
            public int Definition { get { return definition; } set { definition = value; OnPropertyChanged("Definition"); } }
            public int Type { get { return type; } set { type = value; OnPropertyChanged("Type"); } }
            public string Cid { get { return cid; } set { cid = value; OnPropertyChanged("Cid"); } }
            public int HwType { get { return hwType; } set { hwType = value; OnPropertyChanged("HwType"); OnPropertyChanged("HwTypeText"); } }

            /// <summary>
            /// HwType as the hex text of its column.
            /// </summary>
            public string HwTypeText
            {
                get { return hwType.ToString("X"); }
                set
                {
                    int parsed;
                    if (int.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out parsed))
                        HwType = parsed;
                }
            }

            public int EilesNr { get { return eilesNr; } set { eilesNr = value; OnPropertyChanged("EilesNr"); } }
            public string AreaText { get { return areaText; } set { areaText = value; OnPropertyChanged("AreaText"); } }
            public string ZoneShsText { get { return zoneShsText; } set { zoneShsText = value; OnPropertyChanged("ZoneShsText"); } }
            public bool Chime { get { return chime; } set { chime = value; OnPropertyChanged("Chime"); } }
            public bool Bypass { get { return bypass; } set { bypass = value; OnPropertyChanged("Bypass"); } }
            public bool Force { get { return force; } set { force = value; OnPropertyChanged("Force"); } }
            public bool Arc { get { return arc; } set { arc = value; OnPropertyChanged("Arc"); } }
            public bool ArcEnable { get { return arcEnable; } set { arcEnable = value; OnPropertyChanged("ArcEnable"); } }
            public bool Prot { get { return prot; } set { prot = value; OnPropertyChanged("Prot"); } }
            public bool ProtEnable { get { return protEnable; } set { protEnable = value; OnPropertyChanged("ProtEnable"); } }
            public int AlarmStart { get { return alarmStart; } set { alarmStart = value; OnPropertyChanged("AlarmStart"); } }
            public string CustomAlarm { get { return customAlarm; } set { customAlarm = value; OnPropertyChanged("CustomAlarm"); } }
            public string CustomRestore { get { return customRestore; } set { customRestore = value; OnPropertyChanged("CustomRestore"); } }
            public int DelayTime { get { return delayTime; } set { delayTime = value; OnPropertyChanged("DelayTime"); } }
            public bool DelayEnable { get { return delayEnable; } set { delayEnable = value; OnPropertyChanged("DelayEnable"); } }
            public string AlarmAttempts { get { return alarmAttempts; } set { alarmAttempts = value; OnPropertyChanged("AlarmAttempts"); } }
            public string RestoreDelay { get { return restoreDelay; } set { restoreDelay = value; OnPropertyChanged("RestoreDelay"); } }
            public int SeqPrefix { get { return seqPrefix; } set { seqPrefix = value; OnPropertyChanged("SeqPrefix"); } }

            /// <summary>
            /// Unticks every area, so that ticking one leaves only that one.
            /// </summary>
            public void ResetAreasList()
            {
                for (int i = 0; i < AreaList.Count; i++)
                {
                    AreaList[i].IsChecked = false;
                }
            }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }
    }
}
