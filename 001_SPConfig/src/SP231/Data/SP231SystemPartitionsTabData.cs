/*
 * Holds the bindable data of the partitions tab. The constructor fills SettingsList with eight
 * Settings rows, where row i stands for partition i+1, and builds modeList from three translated
 * texts. Settings raises PropertyChanged for Enable, Name, Squawk, Entry, Exit and Bell, so a
 * bound grid follows code changes to them; RemARM, RemDP, Dial, OcModeIndex and P1..P8 raise
 * nothing. P1..P8 are views over PartsValues, so writing either one changes the same slot. The
 * constructor reads Globals.mainWindow.dt, so Globals.mainWindow must be set before this object is
 * built; a null table only leaves the keys as the mode texts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.SP231.Data
{
    /// <summary>
    /// Data of the system partitions tab: one row for each of the 8 partitions, in partition
    /// order, and the input modes a partition can take.
    /// </summary>
    public class SP231SystemPartitionsTabData : INotifyPropertyChanged
    {
        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot turn the call into a null dereference.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        private ObservableCollection<Settings> settingsList;
        /// <summary>
        /// Only replacing the whole collection raises SettingsList; adding or removing rows is
        /// reported by the ObservableCollection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<Settings> SettingsList
        {
            get { return this.settingsList; }
            set { this.settingsList = value; this.OnPropertyChanged("SettingsList"); }
        }

        /// <summary>
        /// Index 0 is the mode a partition with remote arming keeps.
        /// </summary>
        public List<OcMode> modeList;

        public SP231SystemPartitionsTabData()
        {
            settingsList = new ObservableCollection<Settings>();
            // Eight rows match the eight slots of each row's PartsValues, so row i and slot i both
            // stand for partition i+1.
            for (int i = 0; i < 8; i++)
            {
                settingsList.Add(new Settings());
            }
            modeList = new List<OcMode>();
            // The list order fixes each mode's index: 0 disabled, 1 pulse, 2 level.
            foreach (string key in new string[] { "cmiOcModeDisabled", "cmiOcModePulse", "cmiOcModeLevel" })
            {
                // GetTranslation returns the key itself when the table has no text for it, so an
                // untranslated mode shows its key, e.g. "cmiOcModePulse".
                modeList.Add(new OcMode { OcModeValue = Translator.GetTranslation(key, Globals.Language, Globals.mainWindow.dt) });
            }
        }

        /// <summary>
        /// The text is set once at construction and raises no change event.
        /// </summary>
        public class OcMode
        {
            public string OcModeValue { get; set; }
        }

        public class Settings : INotifyPropertyChanged
        {
            #region Property Changed
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
            #endregion

            private bool enable;
            public bool Enable
            {
                get { return this.enable; }
                set { this.enable = value; this.OnPropertyChanged("Enable"); }
            }

            private string name;
            public string Name
            {
                get { return this.name; }
                set { this.name = value; this.OnPropertyChanged("Name"); }
            }

            private bool squawk;
            public bool Squawk
            {
                get { return this.squawk; }
                set { this.squawk = value; this.OnPropertyChanged("Squawk"); }
            }

            private int entry;
            public int Entry
            {
                get { return this.entry; }
                set { this.entry = value; this.OnPropertyChanged("Entry"); }
            }

            private int exit;
            public int Exit
            {
                get { return this.exit; }
                set { this.exit = value; this.OnPropertyChanged("Exit"); }
            }

            private ushort bell;
            public ushort Bell
            {
                get { return this.bell; }
                set { this.bell = value; this.OnPropertyChanged("Bell"); }
            }

            /// <summary>
            /// These four raise no PropertyChanged, so a bound view does not see changes made to
            /// them from code.
            /// </summary>
            public bool RemARM { get; set; }
            public bool RemDP { get; set; }
            public bool Dial { get; set; }
            public int OcModeIndex { get; set; }

            /// <summary>
            /// The partitions this one works with: index 0 is P1, index 7 is P8.
            /// </summary>
            public bool[] PartsValues = new bool[8];

            /// <summary>
            /// Each Pn reads and writes one slot of PartsValues and raises no event; setting P3 to
            /// true sets PartsValues[2].
            /// </summary>
            public bool P1 { get { return PartsValues[0]; } set { PartsValues[0] = value; } }
            public bool P2 { get { return PartsValues[1]; } set { PartsValues[1] = value; } }
            public bool P3 { get { return PartsValues[2]; } set { PartsValues[2] = value; } }
            public bool P4 { get { return PartsValues[3]; } set { PartsValues[3] = value; } }
            public bool P5 { get { return PartsValues[4]; } set { PartsValues[4] = value; } }
            public bool P6 { get { return PartsValues[5]; } set { PartsValues[5] = value; } }
            public bool P7 { get { return PartsValues[6]; } set { PartsValues[6] = value; } }
            public bool P8 { get { return PartsValues[7]; } set { PartsValues[7] = value; } }
        }
    }
}
