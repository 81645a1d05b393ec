/*
 * Holds the GPIO page of the GV17 configuration and converts it to and from the device's
 * configuration byte array. The constructor builds the fixed choice lists and 21 GpioSetting rows,
 * which all share one ContactTypeList. SetData fills the Wiegand type byte, the flag byte and
 * every row from the image. GetData writes the same values back into the caller's array in place.
 * Each GpioSetting reads and writes its own 100-byte slice, and it looks up the shared contact
 * types to decide whether it is an input or an output. Retranslate replaces the numeric
 * placeholder names with translated texts and can be called again after a language change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using SPConfig.Gv17.UserControls;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The module's inputs, outputs and button (entries 0-4, see GpioType) and its 16 LoRa IO
    /// (entries 5-20), with the choices their combo boxes offer.
    /// </summary>
    public class Gv17GpioSettingsData : INotifyPropertyChanged
    {
        /// <summary>
        /// Every setter in this class raises this event for its property on each set, even when the
        /// value is unchanged, so bound controls refresh after SetData.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// IoByte of each contact type by index: 0 not used, 1-2 inputs, 3-4 outputs, 5 input and
        /// output, 6 output, 7 button or LoRa input, 8 output 2 as siren, 9 LoRa output.
        /// </summary>
        private static readonly byte[] contactTypeIo = { 2, 1, 1, 0, 0, 3, 0, 1, 2, 0 };

        /// <summary>
        /// In the configuration image: the Wiegand type and the flags Wiegand to GlitchGv17 (bits
        /// 0-7) at OptionsOffset, then the entries, SettingLength bytes each, from SettingsOffset.
        /// </summary>
        public const int OptionsOffset = 1400;
        /// <summary>
        /// Entry i starts at 1408 + i * 100. Entry 5, the first LoRa IO, therefore starts at 1908,
        /// and entry 20 ends just before 3508, so SetData and GetData need an array of at least
        /// that length.
        /// </summary>
        public const int SettingsOffset = 1408;
        public const int SettingLength = 100;

        /// <summary>
        /// The items are shared by reference with every GpioSetting, so renaming or hiding one item
        /// affects every row's combo box.
        /// </summary>
        public List<Gv17ListItem> ContactTypeList { get; private set; }
        /// <summary>
        /// Six choices, 0-5, whose names Retranslate replaces.
        /// </summary>
        public List<Gv17ListItem> TypeList { get; private set; }
        /// <summary>
        /// Fourteen choices: 0 is shown as "-" for none and 1-13 as numbers. Retranslate leaves
        /// these names as they are.
        /// </summary>
        public List<Gv17ListItem> AssocList { get; private set; }
        public List<GpioSetting> GpioSettingsList { get; private set; }

        private int wiegandType;
        public int WiegandType { get { return wiegandType; } set { wiegandType = value; OnPropertyChanged("WiegandType"); } }
        private bool wiegand;
        public bool Wiegand { get { return wiegand; } set { wiegand = value; OnPropertyChanged("Wiegand"); } }
        private bool io3;
        public bool Io3 { get { return io3; } set { io3 = value; OnPropertyChanged("Io3"); } }
        private bool workStatus;
        public bool WorkStatus { get { return workStatus; } set { workStatus = value; OnPropertyChanged("WorkStatus"); } }
        private bool entryExit;
        public bool EntryExit { get { return entryExit; } set { entryExit = value; OnPropertyChanged("EntryExit"); } }
        private bool glitch;
        public bool Glitch { get { return glitch; } set { glitch = value; OnPropertyChanged("Glitch"); } }
        private bool lowVoltage;
        public bool LowVoltage { get { return lowVoltage; } set { lowVoltage = value; OnPropertyChanged("LowVoltage"); } }
        private bool lowVoltage1;
        public bool LowVoltage1 { get { return lowVoltage1; } set { lowVoltage1 = value; OnPropertyChanged("LowVoltage1"); } }
        private bool glitchGv17;
        public bool GlitchGv17 { get { return glitchGv17; } set { glitchGv17 = value; OnPropertyChanged("GlitchGv17"); } }

        public Gv17GpioSettingsData()
        {
            ContactTypeList = new List<Gv17ListItem>();
            for (int i = 0; i < contactTypeIo.Length; i++)
            {
                ContactTypeList.Add(new Gv17ListItem(i, i.ToString()) { IoByte = contactTypeIo[i] });
            }
            TypeList = new List<Gv17ListItem>();
            for (int i = 0; i < 6; i++)
            {
                TypeList.Add(new Gv17ListItem(i, i.ToString()));
            }
            AssocList = new List<Gv17ListItem>();
            for (int i = 0; i < 14; i++)
            {
                AssocList.Add(new Gv17ListItem(i, i == 0 ? "-" : i.ToString()));
            }
            GpioSettingsList = new List<GpioSetting>();
            for (int i = 0; i < 21; i++)
            {
                GpioSettingsList.Add(new GpioSetting(i, ContactTypeList));
            }
        }

        public void SetData(byte[] data)
        {
            // Takes the raw byte (0-255) with no check against any list.
            WiegandType = data[OptionsOffset];
            // BitArray maps bit 0 of the byte to flags[0]. For example, 0x11 sets Wiegand and
            // Glitch and clears the other six flags.
            BitArray flags = new BitArray(new byte[] { data[OptionsOffset + 1] });
            Wiegand = flags[0];
            Io3 = flags[1];
            WorkStatus = flags[2];
            EntryExit = flags[3];
            Glitch = flags[4];
            LowVoltage = flags[5];
            LowVoltage1 = flags[6];
            GlitchGv17 = flags[7];
            // The count of GpioSettingsList (21) fixes how many 100-byte entries are read.
            for (int i = 0; i < GpioSettingsList.Count; i++)
            {
                GpioSettingsList[i].SetData(data, SettingsOffset + i * SettingLength);
            }
        }

        /// <summary>
        /// Writes into the caller's array and returns that same array. Bytes outside the two option
        /// bytes and the 21 entries keep their values, so the image read from the device should be
        /// passed in.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            data[OptionsOffset] = (byte)WiegandType;
            // The element order matches the bit order SetData reads: Wiegand becomes bit 0 and
            // GlitchGv17 becomes bit 7. With only Wiegand and Glitch set, exactly one byte, 0x11,
            // is written at 1401.
            new BitArray(new bool[] { Wiegand, Io3, WorkStatus, EntryExit, Glitch, LowVoltage, LowVoltage1, GlitchGv17 }).CopyTo(data, OptionsOffset + 1);
            for (int i = 0; i < GpioSettingsList.Count; i++)
            {
                GpioSettingsList[i].GetData(data, SettingsOffset + i * SettingLength);
            }
            return data;
        }

        public void Retranslate()
        {
            for (int i = 0; i < ContactTypeList.Count; i++)
            {
                // Keys are built from the item index, msgGv17ContactType0 to msgGv17ContactType9.
                // The Name setter raises PropertyChanged, so bound combo boxes show the new text.
                // This needs Globals.mainWindow to be set.
                ContactTypeList[i].Name = Translator.GetTranslation("msgGv17ContactType" + i, Globals.Language, Globals.mainWindow.dt);
            }
            for (int i = 0; i < TypeList.Count; i++)
            {
                TypeList[i].Name = Translator.GetTranslation("msgGv17GpioType" + i, Globals.Language, Globals.mainWindow.dt);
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

        /// <summary>
        /// One input, output, button or LoRa IO. Assoc and Confirm are 1-based input ids, 0 none.
        /// </summary>
        public class GpioSetting : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The owner's ContactTypeList, which isInput and isOutput use to look up this row's
            /// IoByte.
            /// </summary>
            private readonly List<Gv17ListItem> contactTypes;

            /// <summary>
            /// Id 0-20 is the row's position in GpioSettingsList and therefore selects its slice of
            /// the image. IdStr is Id + 1, for display.
            /// </summary>
            public int Id { get; private set; }
            public string IdStr { get; private set; }
            /// <summary>
            /// Ten check boxes, one for each of bits 0-9 of bytes 14-15 of the entry.
            /// </summary>
            public ObservableCollection<ItemCombBoolSched> ShedList { get; private set; }

            private int contactType;
            public int ContactType { get { return contactType; } set { contactType = value; OnPropertyChanged("ContactType"); } }
            private int type;
            public int Type { get { return type; } set { type = value; OnPropertyChanged("Type"); } }
            private string name = "";
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            private string onText = "";
            public string OnText { get { return onText; } set { onText = value; OnPropertyChanged("OnText"); } }
            private string offText = "";
            public string OffText { get { return offText; } set { offText = value; OnPropertyChanged("OffText"); } }
            /// <summary>
            /// The numeric fields are kept as text for text box binding, and GetData parses them
            /// back to ushort.
            /// </summary>
            private string delay = "0";
            public string Delay { get { return delay; } set { delay = value; OnPropertyChanged("Delay"); } }
            private string duration = "0";
            public string Duration { get { return duration; } set { duration = value; OnPropertyChanged("Duration"); } }
            private int assoc;
            public int Assoc { get { return assoc; } set { assoc = value; OnPropertyChanged("Assoc"); } }
            private int confirm;
            public int Confirm { get { return confirm; } set { confirm = value; OnPropertyChanged("Confirm"); } }
            private string timeout = "0";
            public string Timeout { get { return timeout; } set { timeout = value; OnPropertyChanged("Timeout"); } }
            private string shedText = "";
            public string ShedText { get { return shedText; } set { shedText = value; OnPropertyChanged("ShedText"); } }
            private bool report;
            public bool Report { get { return report; } set { report = value; OnPropertyChanged("Report"); } }
            private string level = "0";
            public string Level { get { return level; } set { level = value; OnPropertyChanged("Level"); } }
            /// <summary>
            /// Used by the screen only; SetData and GetData neither read nor write it.
            /// </summary>
            private Visibility rowVis = Visibility.Visible;
            public Visibility RowVis { get { return rowVis; } set { rowVis = value; OnPropertyChanged("RowVis"); } }

            public GpioSetting(int id, List<Gv17ListItem> contactTypes)
            {
                this.contactTypes = contactTypes;
                Id = id;
                IdStr = (id + 1).ToString();
                ShedList = new ObservableCollection<ItemCombBoolSched>();
                for (int i = 0; i < 10; i++)
                {
                    ShedList.Add(new ItemCombBoolSched(i));
                }
            }

            /// <summary>
            /// ContactType, Type, Assoc, Confirm and Report in bytes 0-4; Delay, Duration, Timeout and
            /// Level as 16-bit numbers from byte 6; the schedules as bits 0-9 of bytes 14-15; Name,
            /// OnText and OffText, 28 bytes each, from byte 16. A contact type beyond ContactTypeList
            /// reads as 0, as the screens index that list with it.
            /// </summary>
            public void SetData(byte[] data, int index)
            {
                // With ten contact types, a byte of 12 reads as 0 and a byte of 7 stays 7. This
                // keeps the contactTypes lookups in isInput and isOutput in range. Type, Assoc and
                // Confirm are taken raw.
                ContactType = data[index] < contactTypes.Count ? data[index] : 0;
                Type = data[index + 1];
                Assoc = data[index + 2];
                Confirm = data[index + 3];
                // Only the value 1 reads as true, and any other byte reads as false. GetData
                // writes back 1 or 0.
                Report = data[index + 4] == 1;
                // BitConverter uses the machine's byte order, which is little-endian on Windows,
                // so bytes 6-7 holding 0x2C 0x01 read as "300". Byte 5 is skipped.
                Delay = BitConverter.ToUInt16(data, index + 6).ToString();
                Duration = BitConverter.ToUInt16(data, index + 8).ToString();
                Timeout = BitConverter.ToUInt16(data, index + 10).ToString();
                Level = BitConverter.ToUInt16(data, index + 12).ToString();
                // The two bytes give 16 bits. Schedules 0-7 are bits 0-7 of byte 14, schedules 8
                // and 9 are bits 0 and 1 of byte 15, and bits 10-15 are ignored.
                BitArray schedules = new BitArray(new byte[] { data[index + 14], data[index + 15] });
                for (int i = 0; i < ShedList.Count; i++)
                {
                    ShedList[i].IsChecked = schedules[i];
                }
                // Name takes bytes 16-43, OnText 44-71 and OffText 72-99, which fills the 100-byte
                // entry exactly.
                Name = Functions.GetStringFromBytesChangedCharset(data, index + 16, 28, Globals.CodePage);
                OnText = Functions.GetStringFromBytesChangedCharset(data, index + 44, 28, Globals.CodePage);
                OffText = Functions.GetStringFromBytesChangedCharset(data, index + 72, 28, Globals.CodePage);
            }

            /// <summary>
            /// A number that does not parse keeps the stored value.
            /// </summary>
            public void GetData(byte[] data, int index)
            {
                // Each cast keeps only the low byte. Values from the choice lists (at most 13) and
                // bytes read by SetData fit unchanged.
                data[index] = (byte)ContactType;
                data[index + 1] = (byte)Type;
                data[index + 2] = (byte)Assoc;
                data[index + 3] = (byte)Confirm;
                data[index + 4] = Report ? (byte)1 : (byte)0;
                // The array order fixes each value's slot at index + 6 + i * 2: Delay at 6,
                // Duration at 8, Timeout at 10, Level at 12. For example, a Duration of "300"
                // writes 0x2C 0x01 at bytes 8-9. A Duration of "70000" or "" fails TryParse and
                // leaves bytes 8-9 as they were.
                string[] numbers = { Delay, Duration, Timeout, Level };
                for (int i = 0; i < numbers.Length; i++)
                {
                    ushort number;
                    if (ushort.TryParse(numbers[i], out number))
                        Array.Copy(BitConverter.GetBytes(number), 0, data, index + 6 + i * 2, 2);
                }
                // The array is built with 16 bits so that CopyTo fills both byte 14 and byte 15.
                // Bits 10-15 are always written as 0.
                BitArray schedules = new BitArray(16);
                for (int i = 0; i < ShedList.Count; i++)
                {
                    schedules[i] = ShedList[i].IsChecked;
                }
                schedules.CopyTo(data, index + 14);
                // Array.Copy takes 28 bytes, so the helper's result must hold at least 28. The
                // three texts land at the same offsets SetData reads them from.
                Array.Copy(Functions.getBytesFromStringChangedCharset(Name, 28, Globals.CodePage), 0, data, index + 16, 28);
                Array.Copy(Functions.getBytesFromStringChangedCharset(OnText, 28, Globals.CodePage), 0, data, index + 44, 28);
                Array.Copy(Functions.getBytesFromStringChangedCharset(OffText, 28, Globals.CodePage), 0, data, index + 72, 28);
            }

            public bool isOutput()
            {
                // Contact types 3, 4, 6 and 9 have IoByte 0 and count as outputs. The > 0 test
                // runs first, so type 0 never counts and skips the lookup.
                return ContactType > 0 && contactTypes[ContactType].IoByte == 0;
            }

            public bool isInput()
            {
                // Types 1, 2 and 7 (IoByte 1) and type 5 (IoByte 3) count as inputs. Type 5 is
                // therefore an input but not an output, and type 8 (IoByte 2) is neither. The
                // lookup needs ContactType below ContactTypeList.Count, which SetData keeps for
                // the values it reads.
                return ContactType > 0 && (contactTypes[ContactType].IoByte == 1 || contactTypes[ContactType].IoByte == 3);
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
