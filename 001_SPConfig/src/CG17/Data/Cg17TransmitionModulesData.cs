/*
 * Mirrors the RS485 modules tab as bindable objects and copies it to and from the configuration
 * byte array. The constructor must run first, because it builds the eight slots, the 21 translated
 * type choices and the eight TLL area items that SetData and GetData index. SetData reads fixed
 * offsets into those objects through their property setters, so each change raises
 * PropertyChanged. GetData writes the same fields into the caller's array and returns that array.
 * Strings pass through the Functions codepage helpers into fixed-width fields, one-byte values
 * keep only their low 8 bits, and the two TLL times are capped at 65535.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the RS485 modules tab: eight module slots, the module type choices (index ==
    /// ModuleTypeId), the slave address, the FC interface and the TLL group with its areas.
    /// </summary>
    public class Cg17TransmitionModulesData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Image layout: one record a slot (module type, serial, name, name 2), the TLL areas
        /// (one bit an area), the slave address, the FC interface, connection and baud rate, the
        /// TLL flags (enable, tamper, 24 h, silent, arm in bits 0-4) and the TLL shot time and
        /// pause (little-endian UInt16).
        /// </summary>
        public const int ModuleOffset = 5816, ModuleLength = 69;
        /// <summary>
        /// Offsets inside one 69-byte slot record: byte 0 is the type, then serial 1..16, name
        /// 17..40 and name 2 41..68, so the four fields fill the record exactly (1 + 16 + 24 + 28 =
        /// 69).
        /// </summary>
        public const int ModuleSNAt = 1, ModuleSNLength = 16, NameAt = 17, NameLength = 24, Name2At = 41, Name2Length = 28;
        /// <summary>
        /// The eight slot records end at 5816 + 8 × 69 = 6368, where the TLL areas byte starts; the
        /// next four settings take one byte each.
        /// </summary>
        public const int AreasTllOffset = 6368, SlaveAddressOffset = 6369, FcInterfaceOffset = 6370, FcConnectionOffset = 6371, FcBaudrateOffset = 6372;
        /// <summary>
        /// The flags byte is followed by two 2-byte values, so this block's last byte is 6377.
        /// </summary>
        public const int TllFlagsOffset = 6373, TllTimeOffset = 6374, TllPauseOffset = 6376;

        /// <summary>
        /// Copies the handler to a local first, so a listener removed between the null check and
        /// the call cannot cause a null call.
        /// </summary>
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
            // Slot numbers are 1-based (Slave 1..8), while list positions and record positions are
            // 0-based.
            for (int i = 0; i < 8; i++)
            {
                rsModulesList.Add(new RsModule(i + 1));
            }
            moduleTypeList = new ObservableCollection<Cg17ListItem>();
            // Ids 0..20 match both the translation key suffix and the ModuleTypeId stored in a
            // slot, so id 0 is the empty-slot choice.
            for (int i = 0; i < 21; i++)
            {
                // Globals.mainWindow must already be set, since its dt is passed to the
                // translator.
                moduleTypeList.Add(new Cg17ListItem(i, Translator.GetTranslation("cmiCg17RsModuleType" + i, Globals.Language, Globals.mainWindow.dt)));
            }
            areaListTll = new ObservableCollection<ItemCombTrModules>();
            for (int i = 0; i < 8; i++)
            {
                // One item per bit of the TLL areas byte, indexes 0..7.
                areaListTll.Add(new ItemCombTrModules(i));
            }
            // Starts empty; nothing in this class rebuilds it from the area ticks.
            areaTextTll = "";
        }

        private List<RsModule> rsModulesList;
        /// <summary>
        /// A plain List raises no change events. SetData, GetData and RemakeZoneList in the zone
        /// settings all rely on its fixed count of eight, and RemakeZoneList indexes it by HwType −
        /// 1.
        /// </summary>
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

        private int slaveAddress;
        public int SlaveAddress
        {
            get { return slaveAddress; }
            // Like every setter here, it raises PropertyChanged even when the value is unchanged.
            set { slaveAddress = value; OnPropertyChanged("SlaveAddress"); }
        }

        private int fcInterface;
        public int FcInterface
        {
            get { return fcInterface; }
            set { fcInterface = value; OnPropertyChanged("FcInterface"); }
        }

        private int fcConnection;
        public int FcConnection
        {
            get { return fcConnection; }
            set { fcConnection = value; OnPropertyChanged("FcConnection"); }
        }

        private int fcBaudrate;
        public int FcBaudrate
        {
            get { return fcBaudrate; }
            set { fcBaudrate = value; OnPropertyChanged("FcBaudrate"); }
        }

        private bool tllEnable;
        public bool TllEnable
        {
            get { return tllEnable; }
            set { tllEnable = value; OnPropertyChanged("TllEnable"); }
        }

        /// <summary>
        /// Kept as an int; GetData stores at most 65535, so a time of 70000 is written and later
        /// read back as 65535.
        /// </summary>
        private int tllTime;
        public int TllTime
        {
            get { return tllTime; }
            set { tllTime = value; OnPropertyChanged("TllTime"); }
        }

        private int tllPause;
        public int TllPause
        {
            get { return tllPause; }
            set { tllPause = value; OnPropertyChanged("TllPause"); }
        }

        private bool tllTamper;
        public bool TllTamper
        {
            get { return tllTamper; }
            set { tllTamper = value; OnPropertyChanged("TllTamper"); }
        }

        private bool tll24h;
        public bool Tll24h
        {
            get { return tll24h; }
            set { tll24h = value; OnPropertyChanged("Tll24h"); }
        }

        private bool tllSilent;
        public bool TllSilent
        {
            get { return tllSilent; }
            set { tllSilent = value; OnPropertyChanged("TllSilent"); }
        }

        private bool tllArm;
        public bool TllArm
        {
            get { return tllArm; }
            set { tllArm = value; OnPropertyChanged("TllArm"); }
        }

        /// <summary>
        /// The array must reach index 6377, the TLL pause, or reading throws.
        /// </summary>
        public void SetData(byte[] data)
        {
            for (int i = 0; i < rsModulesList.Count; i++)
            {
                // For slot 3 (i = 2) the record starts at 5816 + 2 × 69 = 5954, so its name sits
                // at 5971..5994.
                int index = ModuleOffset + i * ModuleLength;
                // The type byte is taken as is, so a value above 20 has no matching entry in
                // ModuleTypeList.
                rsModulesList[i].ModuleTypeId = data[index];
                rsModulesList[i].ModuleSN = Functions.GetStringFromBytesChangedCharset(data, index + ModuleSNAt, ModuleSNLength, Globals.CodePage);
                rsModulesList[i].Name = Functions.GetStringFromBytesChangedCharset(data, index + NameAt, NameLength, Globals.CodePage);
                rsModulesList[i].Name2 = Functions.GetStringFromBytesChangedCharset(data, index + Name2At, Name2Length, Globals.CodePage);
            }
            for (int i = 0; i < areaListTll.Count; i++)
            {
                // Bit i ticks area i, so a byte of 0x05 ticks areas 0 and 2.
                areaListTll[i].IsChecked = (data[AreasTllOffset] >> i & 1) != 0;
            }
            SlaveAddress = data[SlaveAddressOffset];
            FcInterface = data[FcInterfaceOffset];
            FcConnection = data[FcConnectionOffset];
            FcBaudrate = data[FcBaudrateOffset];
            // A flags byte of 0x11 turns on TllEnable and TllArm and clears the other three.
            TllEnable = (data[TllFlagsOffset] & 1) != 0;
            TllTamper = (data[TllFlagsOffset] & 2) != 0;
            Tll24h = (data[TllFlagsOffset] & 4) != 0;
            TllSilent = (data[TllFlagsOffset] & 8) != 0;
            TllArm = (data[TllFlagsOffset] & 16) != 0;
            // BitConverter follows host byte order, which matches the little-endian layout on
            // little-endian machines; for example, bytes 0x2C 0x01 give 300.
            TllTime = BitConverter.ToUInt16(data, TllTimeOffset);
            TllPause = BitConverter.ToUInt16(data, TllPauseOffset);
        }

        /// <summary>
        /// Overwrites only this tab's bytes in the given array and returns that same array, so the
        /// rest of the image is kept.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < rsModulesList.Count; i++)
            {
                int index = ModuleOffset + i * ModuleLength;
                data[index] = (byte)rsModulesList[i].ModuleTypeId;
                // Array.Copy takes exactly the field width from the helper's result, so that
                // result must be at least that long or the copy throws.
                Array.Copy(Functions.getBytesFromStringChangedCharset(rsModulesList[i].ModuleSN, ModuleSNLength, Globals.CodePage), 0, data, index + ModuleSNAt, ModuleSNLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(rsModulesList[i].Name, NameLength, Globals.CodePage), 0, data, index + NameAt, NameLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(rsModulesList[i].Name2, Name2Length, Globals.CodePage), 0, data, index + Name2At, Name2Length);
            }
            // Cleared first so that areas unticked since the last read do not keep their old bits.
            data[AreasTllOffset] = 0;
            for (int i = 0; i < areaListTll.Count; i++)
            {
                if (areaListTll[i].IsChecked)
                    data[AreasTllOffset] |= (byte)(1 << i);
            }
            // The casts keep the low 8 bits, so a slave address of 300 is stored as 44.
            data[SlaveAddressOffset] = (byte)SlaveAddress;
            data[FcInterfaceOffset] = (byte)FcInterface;
            data[FcConnectionOffset] = (byte)FcConnection;
            data[FcBaudrateOffset] = (byte)FcBaudrate;
            // The whole byte is rebuilt, so bits 5..7 are always written as 0.
            data[TllFlagsOffset] = (byte)((TllEnable ? 1 : 0) | (TllTamper ? 2 : 0) | (Tll24h ? 4 : 0) | (TllSilent ? 8 : 0) | (TllArm ? 16 : 0));
            // Math.Min caps the value before the cast, so 70000 is stored as 65535 instead of
            // wrapping to 4464.
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(TllTime, ushort.MaxValue)), 0, data, TllTimeOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(TllPause, ushort.MaxValue)), 0, data, TllPauseOffset, 2);
            return data;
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

            /// <summary>
            /// Strings start empty rather than null, and the row starts enabled; ModuleTypeId stays
            /// 0, the empty-slot value, until it is set.
            /// </summary>
            public RsModule(int slave)
            {
                this.slave = slave;
                moduleSN = "";
                name = "";
                name2 = "";
                rowEnabled = true;
            }

            /// <summary>
            /// Fixed at construction; there is no setter.
            /// </summary>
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

            /// <summary>
            /// Set true by the constructor; SetData and GetData neither read nor write it.
            /// </summary>
            private bool rowEnabled;
            public bool RowEnabled
            {
                get { return rowEnabled; }
                set { rowEnabled = value; OnPropertyChanged("RowEnabled"); }
            }
        }
    }
}
