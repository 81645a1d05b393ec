/*
 * Holds the zone settings tab (twelve zones, the wiring type choices and the selectable inputs)
 * and converts it to and from the configuration byte array. SetData fills each zone's name,
 * settings record, custom texts and area bits, then sets the linked-zone bits in a second pass,
 * and finally calls ReTextZoneShs once. GetData writes the same fields back and returns the array.
 * Setting a zone's InputId calls ReListZoneShs on the main window's menu, which is why the linked
 * bits are applied only after every input is set. RemakeZoneList ties input visibility to the
 * RS485 slot types held by the modules tab.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    public class Cg17ZoneSettingsData
    {
        /// <summary>
        /// One bit per area in a zone's areas byte; the users' area lists use the same count.
        /// </summary>
        public const int AreaCount = 8;
        public const int NamesAt = 0;
        public const int NameLength = 23;
        /// <summary>
        /// Twelve zones at 48 bytes fill 0..575; with more than twelve zones, names take 23 bytes
        /// each.
        /// </summary>
        public const int LongNameLength = 48;

        /// <summary>
        /// Per zone: +0 input, +1 type, +2 definition, +3 areas (a bit each), +4 Chime, Bypass,
        /// Force, ARC, Protegus and delay (bits 0-5), +5 sequence prefix, +6 HW type (UInt16), +8
        /// alarm start (UInt16), +10 CID (UInt16), +12 Eil. Nr (Int32), +16 delay time (Int32),
        /// +20 alarm attempts and +22 restore delay (2 letters each).
        /// </summary>
        public const int SettingsAt = 1472;
        /// <summary>
        /// Twelve 24-byte records fill 1472..1759, and the 2-byte restore delay at +22 ends each
        /// record exactly.
        /// </summary>
        public const int SettingsLength = 24;

        /// <summary>
        /// Per zone: its linked zones, a bit each (UInt64).
        /// </summary>
        public const int LinkedAt = 8192;

        /// <summary>
        /// Per zone: custom alarm and custom restore, CustomLength characters each.
        /// </summary>
        public const int CustomAt = 8704;
        /// <summary>
        /// Each zone takes 2 × 4 = 8 bytes, so zone 3 (i = 2) has its custom alarm at 8720 and its
        /// custom restore at 8724.
        /// </summary>
        public const int CustomLength = 4;

        public ObservableCollection<Zone> ZoneList { get; set; }
        public ObservableCollection<Cg17ListItem> TypeList { get; set; }
        public ObservableCollection<Input> InputList { get; set; }

        public Cg17ZoneSettingsData()
        {
            TypeList = new ObservableCollection<Cg17ListItem>();
            // Type ids 0..6 are the positions in this array.
            string[] types = { "NC", "NO", "EOL", "3-EOL", "Fuse NC", "Fuse NO", "3-EOL LRAMA" };
            for (int i = 0; i < types.Length; i++)
            {
                TypeList.Add(new Cg17ListItem(i, types[i]));
            }

            InputList = new ObservableCollection<Input>();
            // Id 0 is the "no input" entry that zones fall back to.
            InputList.Add(new Input(0, "-"));
            // Slot 0 is the panel's own IN1..IN8 and slots 1..8 are the module inputs, so an
            // input's id is 1 + slot × 8 + (i − 1). For example, M2 IN3 gets 19, and the list ends
            // at 72. Only slot 0 starts visible.
            for (int slot = 0; slot <= 8; slot++)
            {
                for (int i = 1; i <= 8; i++)
                {
                    InputList.Add(new Input(InputList.Count, (slot == 0 ? "" : "M" + slot + " ") + "IN" + i) { HwType = slot, EilesNr = i, IsVisible = slot == 0 });
                }
            }

            ZoneList = new ObservableCollection<Zone>();
            // Twelve zones, so GetNameLength picks 48-byte names.
            for (int i = 0; i < 12; i++)
            {
                ZoneList.Add(new Zone(i));
            }
        }

        /// <summary>
        /// Input 0 is "no input"; the panel's own inputs follow, then 8 inputs for each RS485 slot,
        /// each at a fixed place. Shows the inputs of the used slots and releases the zones whose
        /// input is hidden.
        /// </summary>
        public void RemakeZoneList()
        {
            // Reaches into the modules tab, which must already be built; its eight slots are
            // indexed by HwType − 1 for HwType 1..8.
            var modules = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList;
            for (int i = 0; i < InputList.Count; i++)
            {
                // Inputs with HwType 0 keep whatever visibility they have.
                if (InputList[i].HwType > 0)
                    InputList[i].IsVisible = modules[InputList[i].HwType - 1].ModuleTypeId != 0;
            }
            for (int i = 0; i < ZoneList.Count; i++)
            {
                // InputId must lie within 0..72 to index InputList, and each reset goes through
                // the setter, so it re-lists the linked zones.
                if (!InputList[ZoneList[i].InputId].IsVisible)
                    ZoneList[i].InputId = 0;
            }
        }

        /// <summary>
        /// Takes the zones from the image: names from NamesAt, the rest from SettingsAt.
        /// </summary>
        public void SetData(byte[] data)
        {
            // With twelve zones the last byte read is 8799, the end of the custom texts, so a
            // shorter array throws.
            int nameLength = GetNameLength();
            for (int i = 0; i < ZoneList.Count; i++)
            {
                Zone zone = ZoneList[i];
                // Zone 2 (i = 1) reads its name from 48..95 and its settings record from 1496.
                int at = SettingsAt + i * SettingsLength;
                zone.Name = Functions.GetStringFromBytesChangedCharset(data, NamesAt + i * nameLength, nameLength, Globals.CodePage);
                // Each assignment runs the InputId setter, which re-lists every zone's linked-zone
                // choices.
                zone.InputId = data[at];
                zone.Type = data[at + 1];
                zone.Definition = data[at + 2];
                zone.Chime = (data[at + 4] & 1) != 0;
                zone.Bypass = (data[at + 4] & 2) != 0;
                zone.Force = (data[at + 4] & 4) != 0;
                zone.Arc = (data[at + 4] & 8) != 0;
                zone.Prot = (data[at + 4] & 16) != 0;
                zone.DelayEnable = (data[at + 4] & 32) != 0;
                zone.SeqPrefix = data[at + 5];
                zone.HwType = BitConverter.ToUInt16(data, at + 6);
                zone.AlarmStart = BitConverter.ToUInt16(data, at + 8);
                // X3 pads to at least three hex digits, so a stored 304 shows as "130" and 0x1A2B
                // shows as "1A2B".
                zone.Cid = BitConverter.ToUInt16(data, at + 10).ToString("X3");
                // Both Int32 fields are taken without range checks, in host byte order.
                zone.EilesNr = BitConverter.ToInt32(data, at + 12);
                zone.DelayTime = BitConverter.ToInt32(data, at + 16);
                // Two characters each, the same width as the two-letter default "YO".
                zone.AlarmAttempts = Functions.GetStringFromBytesChangedCharset(data, at + 20, 2, Globals.CodePage);
                zone.RestoreDelay = Functions.GetStringFromBytesChangedCharset(data, at + 22, 2, Globals.CodePage);
                zone.CustomAlarm = Functions.GetStringFromBytesChangedCharset(data, CustomAt + i * 2 * CustomLength, CustomLength, Globals.CodePage);
                zone.CustomRestore = Functions.GetStringFromBytesChangedCharset(data, CustomAt + (i * 2 + 1) * CustomLength, CustomLength, Globals.CodePage);
                // After HwType and EilesNr, which decide whether ticking an area unticks the others.
                for (int j = 0; j < AreaCount; j++)
                {
                    zone.AreaList[j].IsChecked = (data[at + 3] >> j & 1) != 0;
                }
            }
            // The linked zones' lists were re-listed as each zone's input was set.
            for (int i = 0; i < ZoneList.Count; i++)
            {
                // Zone i's mask sits at 8192 + 8i; bit n ticks the item whose Id is n, and bits
                // with no matching item are ignored.
                ulong linked = BitConverter.ToUInt64(data, LinkedAt + i * 8);
                foreach (ItemCombBoolZoneShs item in ZoneList[i].ZoneShsList)
                {
                    item.IsChecked = (linked >> item.Id & 1) != 0;
                }
            }
            // Runs once, after every zone's ticks are in place.
            Globals.mainWindow.cg17.menuCg17.ZoneSettings.ReTextZoneShs();
        }

        /// <summary>
        /// Puts the zones back into the image and returns it.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            // Only reads the zones, so unlike SetData it triggers no re-listing; it returns the
            // given array.
            int nameLength = GetNameLength();
            for (int i = 0; i < ZoneList.Count; i++)
            {
                Zone zone = ZoneList[i];
                int at = SettingsAt + i * SettingsLength;
                // Names are written with the same length SetData read them with, so both depend on
                // the zone count at call time.
                Array.Copy(Functions.getBytesFromStringChangedCharset(zone.Name, nameLength, Globals.CodePage), 0, data, NamesAt + i * nameLength, nameLength);
                data[at] = (byte)zone.InputId;
                data[at + 1] = (byte)zone.Type;
                data[at + 2] = (byte)zone.Definition;
                // Cleared first so that unticked areas do not keep their old bits.
                data[at + 3] = 0;
                for (int j = 0; j < AreaCount; j++)
                {
                    if (zone.AreaList[j].IsChecked)
                        data[at + 3] |= (byte)(1 << j);
                }
                // Bits 6 and 7 are always written as 0.
                data[at + 4] = (byte)((zone.Chime ? 1 : 0) | (zone.Bypass ? 2 : 0) | (zone.Force ? 4 : 0) | (zone.Arc ? 8 : 0) | (zone.Prot ? 16 : 0) | (zone.DelayEnable ? 32 : 0));
                data[at + 5] = (byte)zone.SeqPrefix;
                // The ushort casts keep the low 16 bits, so 70000 is stored as 4464.
                Array.Copy(BitConverter.GetBytes((ushort)zone.HwType), 0, data, at + 6, 2);
                Array.Copy(BitConverter.GetBytes((ushort)zone.AlarmStart), 0, data, at + 8, 2);
                ushort cid;
                // A CID that is no hex number leaves the stored one.
                if (ushort.TryParse(zone.Cid, System.Globalization.NumberStyles.HexNumber, null, out cid))
                    Array.Copy(BitConverter.GetBytes(cid), 0, data, at + 10, 2);
                Array.Copy(BitConverter.GetBytes(zone.EilesNr), 0, data, at + 12, 4);
                Array.Copy(BitConverter.GetBytes(zone.DelayTime), 0, data, at + 16, 4);
                Array.Copy(Functions.getBytesFromStringChangedCharset(zone.AlarmAttempts, 2, Globals.CodePage), 0, data, at + 20, 2);
                Array.Copy(Functions.getBytesFromStringChangedCharset(zone.RestoreDelay, 2, Globals.CodePage), 0, data, at + 22, 2);
                Array.Copy(Functions.getBytesFromStringChangedCharset(zone.CustomAlarm, CustomLength, Globals.CodePage), 0, data, CustomAt + i * 2 * CustomLength, CustomLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(zone.CustomRestore, CustomLength, Globals.CodePage), 0, data, CustomAt + (i * 2 + 1) * CustomLength, CustomLength);
                // A 64-bit mask built only from ticked items, so a bit read in SetData with no
                // item in the list is dropped here.
                ulong linked = 0;
                foreach (ItemCombBoolZoneShs item in zone.ZoneShsList)
                {
                    if (item.IsChecked)
                        linked |= 1UL << item.Id;
                }
                // Eight bytes per zone, the same place SetData reads from.
                Array.Copy(BitConverter.GetBytes(linked), 0, data, LinkedAt + i * 8, 8);
            }
            return data;
        }

        /// <summary>
        /// Names take NameLength characters; a module of 12 zones (CG17) takes LongNameLength.
        /// </summary>
        private int GetNameLength()
        {
            // With 12 zones this gives 48; with 16 it would give 23, so 16 names would take 368
            // bytes.
            return ZoneList.Count > 12 ? NameLength : LongNameLength;
        }

        /// <summary>
        /// Sets ProtEnable on every zone. Turning it off also clears each zone's Prot, while
        /// turning it on leaves Prot as it was.
        /// </summary>
        public void SetProtEnableDisable(bool protegusEnable)
        {
            for (int i = 0; i < ZoneList.Count; i++)
            {
                ZoneList[i].ProtEnable = protegusEnable;
                if (!protegusEnable)
                    ZoneList[i].Prot = false;
            }
        }

        /// <summary>
        /// HwType is the slot (0 for the panel's own inputs, 1..8 for modules), and EilesNr is the
        /// input number 1..8 on that slot. IsAtzZone and DoShow3EOL are not set by this class.
        /// </summary>
        public class Input : Cg17ListItem
        {
            public Input(int id, string name) : base(id, name)
            {
            }

            public int HwType { get; set; }
            public int EilesNr { get; set; }
            public bool IsAtzZone { get; set; }
            public bool DoShow3EOL { get; set; }
        }

        public class Zone : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private int id;
            private string name;
            private int inputId;
            private int definition;
            private int type;
            /// <summary>
            /// Null until set; with a null CID, the parse in GetData fails and the stored CID is
            /// kept.
            /// </summary>
            private string cid;
            private int hwType;
            private int eilesNr;
            private string areaText = "";
            private string zoneShsText = "";
            private bool chime;
            private bool bypass;
            private bool force;
            private bool arc;
            /// <summary>
            /// ArcEnable starts true, and ProtEnable starts false until SetProtEnableDisable runs.
            /// </summary>
            private bool arcEnable = true;
            private bool prot;
            private bool protEnable;
            private int alarmStart;
            private string customAlarm = "";
            private string customRestore = "";
            private int delayTime;
            private bool delayEnable;
            /// <summary>
            /// Two-letter defaults sized for the 2-byte fields.
            /// </summary>
            private string alarmAttempts = "YO";
            private string restoreDelay = "YO";
            private int seqPrefix;

            /// <summary>
            /// Builds one area item per area and an empty list of linked zones.
            /// </summary>
            public Zone(int id)
            {
                // Goes through the setter, which also notifies IdStr.
                Id = id;
                Name = "Zone " + (id + 1);
                AreaList = new ObservableCollection<ItemCombBoolZone>();
                for (int i = 0; i < AreaCount; i++)
                {
                    // Each area item gets its area index and this zone's id.
                    AreaList.Add(new ItemCombBoolZone(i, id));
                }
                // Empty until ReListZoneShs fills it.
                ZoneShsList = new ObservableCollection<ItemCombBoolZoneShs>();
            }

            public ObservableCollection<ItemCombBoolZone> AreaList { get; set; }
            public ObservableCollection<ItemCombBoolZoneShs> ZoneShsList { get; set; }

            /// <summary>
            /// IdStr is derived from id, so its change is raised here too.
            /// </summary>
            public int Id { get { return id; } set { id = value; OnPropertyChanged("Id"); OnPropertyChanged("IdStr"); } }
            public string IdStr { get { return (id + 1).ToString(); } }
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            /// <summary>
            /// A change re-lists the linked zones, which follow the zones' inputs.
            /// </summary>
            public int InputId { get { return inputId; } set { inputId = value; OnPropertyChanged("InputId"); Globals.mainWindow.cg17.menuCg17.ZoneSettings.ReListZoneShs(); } }
            public int Definition { get { return definition; } set { definition = value; OnPropertyChanged("Definition"); } }
            public int Type { get { return type; } set { type = value; OnPropertyChanged("Type"); } }
            public string Cid { get { return cid; } set { cid = value; OnPropertyChanged("Cid"); } }
            /// <summary>
            /// Also notifies HwTypeText, the hex view of the same value.
            /// </summary>
            public int HwType { get { return hwType; } set { hwType = value; OnPropertyChanged("HwType"); OnPropertyChanged("HwTypeText"); } }

            /// <summary>
            /// HwType as the hex text of its column.
            /// </summary>
            public string HwTypeText
            {
                // No padding, so 26 shows as "1A".
                get { return hwType.ToString("X"); }
                set
                {
                    int parsed;
                    // Text that is not hex, such as "G1", leaves HwType unchanged.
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

            /// <summary>
            /// Copies the handler to a local before the null check, so a listener removed in
            /// between cannot cause a null call.
            /// </summary>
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
