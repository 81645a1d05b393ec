/*
 * Holds sensors, outputs, zone restore events and keypads, each mapped onto fixed offsets of the
 * configuration image. SetData copies bytes into observable rows, and GetData (none for keypads)
 * copies them back into the same array and returns it. The sensor and output lists can also drop
 * references to RS485 slots that the transmission modules screen holds as empty. They must
 * therefore be remade after that screen's data is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    // Data of the CG17 screens that the other screens reach; only what they use.

    /// <summary>
    /// Sensors; HwId is the RS485 slot (1-8) of the sensor's module, 0 for none.
    /// </summary>
    public class Cg17SensorsData
    {
        /// <summary>
        /// Sensor i is the single byte at SensorsAt + i, so sensor 8 is byte 3729.
        /// </summary>
        public const int SensorsAt = 3722;

        public ObservableCollection<Sensor> SensorList { get; set; }

        public Cg17SensorsData()
        {
            SensorList = new ObservableCollection<Sensor>();
            // Fixed at 8 rows, matching the eight bytes the image reserves.
            for (int i = 0; i < 8; i++)
            {
                SensorList.Add(new Sensor { IdStr = (i + 1).ToString() });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < SensorList.Count; i++)
            {
                // Read as one byte, so HwId is 0-255; GetData keeps only the low byte of the int.
                SensorList[i].HwId = data[SensorsAt + i];
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < SensorList.Count; i++)
            {
                data[SensorsAt + i] = (byte)SensorList[i].HwId;
            }
            return data;
        }

        /// <summary>
        /// Frees the sensors whose module slot no longer holds a module.
        /// </summary>
        public void RemakeHardwareList()
        {
            var modules = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList;
            for (int i = 0; i < SensorList.Count; i++)
            {
                // Slot n lives at modules[n - 1]. A slot past the list, or one whose ModuleTypeId
                // is 0, sets the sensor back to 0. Example: HwId 3 with modules[2].ModuleTypeId 0
                // becomes 0, while HwId 0 is left as it is.
                if (SensorList[i].HwId > 0 && (SensorList[i].HwId > modules.Count || modules[SensorList[i].HwId - 1].ModuleTypeId == 0))
                    SensorList[i].HwId = 0;
            }
        }

        /// <summary>
        /// Row of SensorList; IdStr is the 1-based label given at construction.
        /// </summary>
        public class Sensor : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private int hwId;
            public string IdStr { get; set; }
            /// <summary>
            /// Raising PropertyChanged lets a bound grid show the reset made by RemakeHardwareList.
            /// </summary>
            public int HwId { get { return hwId; } set { hwId = value; OnPropertyChanged("HwId"); } }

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

    /// <summary>
    /// Outputs; OutputId 0 is no output, HwType the RS485 slot (0 the module itself), Definition
    /// 1 a PGM.
    /// </summary>
    public class Cg17PgmOutputData
    {
        /// <summary>
        /// Per output: +0 OutputId, +1 HwType, +2 Definition.
        /// </summary>
        public const int OutputsAt = 3698;
        public const int OutputLength = 3;

        public ObservableCollection<Output> OutputList { get; set; }

        public Cg17PgmOutputData()
        {
            OutputList = new ObservableCollection<Output>();
            for (int i = 0; i < 8; i++)
            {
                OutputList.Add(new Output { IdStr = (i + 1).ToString() });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < OutputList.Count; i++)
            {
                // Example: output 3 (i = 2) starts at 3698 + 2 * 3 = 3704, so its HwType is byte
                // 3705 and its Definition byte 3706.
                int at = OutputsAt + i * OutputLength;
                OutputList[i].OutputId = data[at];
                OutputList[i].HwType = data[at + 1];
                OutputList[i].Definition = data[at + 2];
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < OutputList.Count; i++)
            {
                int at = OutputsAt + i * OutputLength;
                data[at] = (byte)OutputList[i].OutputId;
                data[at + 1] = (byte)OutputList[i].HwType;
                data[at + 2] = (byte)OutputList[i].Definition;
            }
            return data;
        }

        /// <summary>
        /// Frees the outputs whose module slot no longer holds a module.
        /// </summary>
        public void RemakeOutputList()
        {
            var modules = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList;
            for (int i = 0; i < OutputList.Count; i++)
            {
                // Uses the same slot test as the sensors, but the output number is cleared too, so
                // the row becomes no output.
                if (OutputList[i].HwType > 0 && (OutputList[i].HwType > modules.Count || modules[OutputList[i].HwType - 1].ModuleTypeId == 0))
                {
                    OutputList[i].HwType = 0;
                    OutputList[i].OutputId = 0;
                }
            }
        }

        public class Output : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private int outputId;
            private int hwType;
            private int definition;
            public string IdStr { get; set; }
            public int OutputId { get { return outputId; } set { outputId = value; OnPropertyChanged("OutputId"); } }
            public int HwType { get { return hwType; } set { hwType = value; OnPropertyChanged("HwType"); } }
            public int Definition { get { return definition; } set { definition = value; OnPropertyChanged("Definition"); } }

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

    /// <summary>
    /// Restore events, one per zone; Part and Part2 name the area of the restore.
    /// </summary>
    public class Cg17ZoneRestoreData
    {
        /// <summary>
        /// Per event: +0 Part, +1 Part2, a character each.
        /// </summary>
        public const int EventsAt = 3858;
        public const int EventLength = 2;

        public ObservableCollection<Event> EventList { get; set; }

        public Cg17ZoneRestoreData(int zoneCount)
        {
            EventList = new ObservableCollection<Event>();
            // The row count follows zoneCount, so only that many two-byte events are read and
            // written; with 64 zones the last event ends at byte 3985.
            for (int i = 0; i < zoneCount; i++)
            {
                EventList.Add(new Event { IdStr = (i + 1).ToString(), Part = "", Part2 = "" });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < EventList.Count; i++)
            {
                int at = EventsAt + i * EventLength;
                // Each part is one byte, decoded with Globals.CodePage.
                EventList[i].Part = Functions.GetStringFromBytesChangedCharset(data, at, 1, Globals.CodePage);
                EventList[i].Part2 = Functions.GetStringFromBytesChangedCharset(data, at + 1, 1, Globals.CodePage);
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < EventList.Count; i++)
            {
                int at = EventsAt + i * EventLength;
                // A copy length of 1 takes only the first encoded byte of each part.
                Array.Copy(Functions.getBytesFromStringChangedCharset(EventList[i].Part, 1, Globals.CodePage), 0, data, at, 1);
                Array.Copy(Functions.getBytesFromStringChangedCharset(EventList[i].Part2, 1, Globals.CodePage), 0, data, at + 1, 1);
            }
            return data;
        }

        public class Event : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private string part;
            private string part2;
            public string IdStr { get; set; }
            public string Part { get { return part; } set { part = value; OnPropertyChanged("Part"); } }
            public string Part2 { get { return part2; } set { part2 = value; OnPropertyChanged("Part2"); } }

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

    /// <summary>
    /// Keypads; nothing edits their serial numbers, so they are only read.
    /// </summary>
    public class Cg17TransmKeypadsData
    {
        /// <summary>
        /// Keypad i's serial starts at 3730 + 16 * i, so keypad 2 (i = 1) takes bytes 3746-3761.
        /// </summary>
        public const int SerialsAt = 3730;
        public const int SerialLength = 16;

        public ObservableCollection<Keypad> KeypadList { get; set; }

        public Cg17TransmKeypadsData()
        {
            KeypadList = new ObservableCollection<Keypad>();
            for (int i = 0; i < 8; i++)
            {
                KeypadList.Add(new Keypad { IdStr = (i + 1).ToString(), KeyPadSN = "" });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < KeypadList.Count; i++)
            {
                // The whole item is replaced because Keypad raises no change events, so the
                // collection's replace notice is what a bound view sees. The existing IdStr is
                // carried over.
                KeypadList[i] = new Keypad
                {
                    IdStr = KeypadList[i].IdStr,
                    KeyPadSN = Functions.GetStringFromBytesChangedCharset(data, SerialsAt + i * SerialLength, SerialLength, Globals.CodePage)
                };
            }
        }

        public class Keypad
        {
            public string IdStr { get; set; }
            public string KeyPadSN { get; set; }
        }
    }

    /// <summary>
    /// Holds no image offsets; its one flag lives only in memory.
    /// </summary>
    public class Cg17ArcRepData
    {
        /// <summary>
        /// Set by the users screen's back-to-version-1 button (shown only while its fwForButtun is
        /// set); nothing reads it.
        /// </summary>
        public bool ResetProtegus { get; set; }
    }

    /// <summary>
    /// The users' phone numbers as the SMS/RS485 reporting table shows them.
    /// </summary>
    public class Cg17UsersSmsRs485Data
    {
        /// <summary>
        /// Starts empty in this constructor.
        /// </summary>
        public ObservableCollection<UserTel> UserTelList { get; set; }

        public Cg17UsersSmsRs485Data()
        {
            UserTelList = new ObservableCollection<UserTel>();
        }

        public class UserTel
        {
            public string IdStr { get; set; }
            public string Tel { get; set; }
        }
    }
}
