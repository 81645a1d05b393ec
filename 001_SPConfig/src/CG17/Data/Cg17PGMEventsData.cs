/*
 * Maps the twenty PGM event rows onto the image and builds the fixed choice lists their drop-downs
 * use. The constructor fills FactorList, StartList, ActionList, PgmList and the 203-entry NoList
 * so that each item's Id equals its position, which is the byte stored. SetData and GetData then
 * move each event's fields between its 32-byte slot and an observable Event.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// PGM events: each event's Factor picks the block of NoList it refers to (0-63 zones, 64-71
    /// and 82-89 sensors, 72-81 timers, 90-129 users, 130-137 area groups, 138-201 zones, last
    /// entry "any").
    /// </summary>
    public class Cg17PGMEventsData
    {
        /// <summary>
        /// Per event: +0 on (bit 0), +1 factor, +2 no., +3 time (UInt16), +5 start, +6 action, +7
        /// PGM, +8 value (ValueLength characters: a number, or the text of factor 8).
        /// </summary>
        public const int EventsAt = 3008;
        /// <summary>
        /// Event i starts at 3008 + 32 * i, so event 2 starts at 3040 and the twenty events end at
        /// 3647.
        /// </summary>
        public const int EventLength = 32;
        /// <summary>
        /// The 8 header bytes plus 24 value bytes fill the 32-byte slot exactly.
        /// </summary>
        public const int ValueLength = 24;

        public ObservableCollection<Event> EventList { get; set; }
        public ObservableCollection<Cg17ListItem> FactorList { get; set; }
        public ObservableCollection<Cg17ListItem> NoList { get; set; }
        public ObservableCollection<Cg17ListItem> NoListFiltered { get; set; }
        public ObservableCollection<Cg17ListItem> StartList { get; set; }
        public ObservableCollection<Cg17ListItem> ActionList { get; set; }
        public ObservableCollection<Cg17ListItem> PgmList { get; set; }

        public Cg17PGMEventsData()
        {
            // Ids are list positions, so the four "Area group" entries with the same name still
            // stay apart as factors 6, 7, 10 and 11.
            FactorList = MakeList(new string[] { "Zone", "Output imitation", "Timer", "Battery", "Sensor short", "User tag", "Area group", "Area group", "Text", "Zone state changed", "Area group", "Area group", "PGM" });
            StartList = MakeList(new string[] { "Alarm", "Restore", "On", "Off", "Low", "Restore", "Short", "Restore", "Above", "Below", "Minutes", "Seconds", "On", "Off" });
            ActionList = MakeList(new string[] { "Off", "On", "Pulse", "Toggle", "Message" });

            NoList = new ObservableCollection<Cg17ListItem>();
            AddNumbers("Zone ", 64);
            AddNumbers("Sensor ", 8);
            AddNumbers("Timer ", 10);
            AddNumbers("Sensor ", 8);
            AddNumbers("User ", 40);
            AddNumbers("Area group ", 8);
            AddNumbers("Zone ", 64);
            // Added last with Id 202, after 64 + 8 + 10 + 8 + 40 + 8 + 64 = 202 numbered entries.
            NoList.Add(new Cg17ListItem(NoList.Count, "Any"));
            // A separate collection over the same item objects: removing rows from it leaves
            // NoList whole, while IsVisible changes show in both.
            NoListFiltered = new ObservableCollection<Cg17ListItem>(NoList);

            PgmList = new ObservableCollection<Cg17ListItem>();
            for (int i = 0; i < 8; i++)
            {
                PgmList.Add(new Cg17ListItem(i, "PGM " + (i + 1)));
            }

            EventList = new ObservableCollection<Event>();
            for (int i = 0; i < 20; i++)
            {
                EventList.Add(new Event { IdStr = (i + 1).ToString() });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < EventList.Count; i++)
            {
                Event ev = EventList[i];
                int at = EventsAt + i * EventLength;
                // Only bit 0 is read; GetData writes back 0 or 1, which clears the byte's other
                // bits.
                ev.En = (data[at] & 1) != 0;
                ev.Factor = data[at + 1];
                ev.No = data[at + 2];
                // Read in BitConverter's byte order and kept as text for editing.
                ev.Time = BitConverter.ToUInt16(data, at + 3).ToString();
                ev.Start = data[at + 5];
                ev.Action = data[at + 6];
                ev.Pgm = data[at + 7];
                ev.Value = Functions.GetStringFromBytesChangedCharset(data, at + 8, ValueLength, Globals.CodePage);
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < EventList.Count; i++)
            {
                Event ev = EventList[i];
                int at = EventsAt + i * EventLength;
                data[at] = (byte)(ev.En ? 1 : 0);
                data[at + 1] = (byte)ev.Factor;
                data[at + 2] = (byte)ev.No;
                ushort time;
                // A failed parse leaves time at 0, so empty text, "abc" or "70000" is all written
                // as 0.
                ushort.TryParse(ev.Time, out time);
                Array.Copy(BitConverter.GetBytes(time), 0, data, at + 3, 2);
                data[at + 5] = (byte)ev.Start;
                data[at + 6] = (byte)ev.Action;
                data[at + 7] = (byte)ev.Pgm;
                // The value is encoded to ValueLength bytes in Globals.CodePage and copied in
                // whole.
                Array.Copy(Functions.getBytesFromStringChangedCharset(ev.Value, ValueLength, Globals.CodePage), 0, data, at + 8, ValueLength);
            }
            return data;
        }

        private static ObservableCollection<Cg17ListItem> MakeList(string[] names)
        {
            ObservableCollection<Cg17ListItem> list = new ObservableCollection<Cg17ListItem>();
            for (int i = 0; i < names.Length; i++)
            {
                list.Add(new Cg17ListItem(i, names[i]));
            }
            return list;
        }

        private void AddNumbers(string name, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Using NoList.Count as the Id keeps Ids continuous across blocks, so the second
                // "Sensor 1" gets Id 82.
                NoList.Add(new Cg17ListItem(NoList.Count, name + (i + 1)));
            }
        }

        public class Event : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private bool en;
            private int factor;
            private int no;
            /// <summary>
            /// The "0" defaults stand until SetData runs, so an event not yet read shows zero.
            /// </summary>
            private string time = "0";
            private int start;
            private int action;
            private int pgm;
            private string value = "0";

            public string IdStr { get; set; }
            public bool En { get { return en; } set { en = value; OnPropertyChanged("En"); } }
            public int Factor { get { return factor; } set { factor = value; OnPropertyChanged("Factor"); } }
            public int No { get { return no; } set { no = value; OnPropertyChanged("No"); } }
            public string Time { get { return time; } set { time = value; OnPropertyChanged("Time"); } }
            public int Start { get { return start; } set { start = value; OnPropertyChanged("Start"); } }
            public int Action { get { return action; } set { action = value; OnPropertyChanged("Action"); } }
            public int Pgm { get { return pgm; } set { pgm = value; OnPropertyChanged("Pgm"); } }
            public string Value { get { return value; } set { this.value = value; OnPropertyChanged("Value"); } }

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
