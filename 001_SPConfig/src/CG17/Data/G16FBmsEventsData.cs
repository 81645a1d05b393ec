/*
 * Holds ten BMS event rows for a grid and moves them to and from a configuration byte image. The
 * constructor fills placeholder rows. SetData overwrites each row's properties from the image, and
 * GetData writes them back into the same array. Row i lives at EventOffset + i * EventLength, so
 * the ten records span bytes 6840 to 7449 and end exactly where G16FEventSummuryData's records
 * begin at 7450. The nested Event type is also used for the event summary rows.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the G16F BMS events tab: one row per BMS event with its name, enable flag,
    /// 3-digit number, 3-character hex code and text.
    /// </summary>
    public class G16FBmsEventsData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One record an event: name, enable byte, number and code (each a little-endian
        /// UInt16), text.
        /// </summary>
        public const int EventOffset = 6840, EventLength = 61;
        /// <summary>
        /// Offsets are relative to a record's start: name 0-23, enable 24, number 25-26, code
        /// 27-28, text 29-60. TextAt + TextLength equals EventLength, so records sit back to back
        /// with no gap.
        /// </summary>
        public const int NameLength = 24, EnableAt = 24, NumberAt = 25, CidAt = 27, TextAt = 29, TextLength = 32;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value
            // even if a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public G16FBmsEventsData()
        {
            eventList = new ObservableCollection<Event>();
            // The row count fixed here drives the SetData and GetData loops, so the image must be
            // at least 6840 + 10 * 61 = 7450 bytes long.
            for (int i = 0; i < 10; i++)
            {
                Event ev = new Event();
                ev.IdStr = (i + 1).ToString();
                ev.Name = "";
                ev.Number = "0";
                ev.Cid = "000";
                ev.Text = "";
                eventList.Add(ev);
            }
        }

        private ObservableCollection<Event> eventList;
        public ObservableCollection<Event> EventList
        {
            get { return eventList; }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < eventList.Count; i++)
            {
                int index = EventOffset + i * EventLength;
                eventList[i].Name = Functions.GetStringFromBytesChangedCharset(data, index, NameLength, Globals.CodePage);
                eventList[i].Enable = data[index + EnableAt] != 0;
                // Number is shown in decimal and Cid as upper-case hex of at least three digits: a
                // stored 0x001A becomes "01A", while 0x1234 keeps all four digits as "1234".
                eventList[i].Number = BitConverter.ToUInt16(data, index + NumberAt).ToString();
                eventList[i].Cid = BitConverter.ToUInt16(data, index + CidAt).ToString("X3");
                eventList[i].Text = Functions.GetStringFromBytesChangedCharset(data, index + TextAt, TextLength, Globals.CodePage);
            }
        }

        /// <summary>
        /// A number or code that does not parse leaves its stored bytes unchanged.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < eventList.Count; i++)
            {
                int index = EventOffset + i * EventLength;
                Array.Copy(Functions.getBytesFromStringChangedCharset(eventList[i].Name, NameLength, Globals.CodePage), 0, data, index, NameLength);
                data[index + EnableAt] = (byte)(eventList[i].Enable ? 1 : 0);
                ushort value;
                if (ushort.TryParse(eventList[i].Number, out value))
                    Array.Copy(BitConverter.GetBytes(value), 0, data, index + NumberAt, 2);
                // Cid is parsed as hex without a 0x prefix, so "1a" writes bytes 0x1A, 0x00, while
                // "0x1A" or a value above FFFF fails the parse.
                if (ushort.TryParse(eventList[i].Cid, System.Globalization.NumberStyles.HexNumber, null, out value))
                    Array.Copy(BitConverter.GetBytes(value), 0, data, index + CidAt, 2);
                Array.Copy(Functions.getBytesFromStringChangedCharset(eventList[i].Text, TextLength, Globals.CodePage), 0, data, index + TextAt, TextLength);
            }
            // The caller's array is changed in place and returned, so other data classes can write
            // their regions into the same image.
            return data;
        }

        /// <summary>
        /// Every setter raises PropertyChanged with its property name, so grid cells bound to a row
        /// update when SetData replaces its values.
        /// </summary>
        public class Event : INotifyPropertyChanged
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

            private string idStr;
            public string IdStr
            {
                get { return idStr; }
                set { idStr = value; OnPropertyChanged("IdStr"); }
            }

            private string name;
            public string Name
            {
                get { return name; }
                set { name = value; OnPropertyChanged("Name"); }
            }

            private bool enable;
            public bool Enable
            {
                get { return enable; }
                set { enable = value; OnPropertyChanged("Enable"); }
            }

            private string number;
            public string Number
            {
                get { return number; }
                set { number = value; OnPropertyChanged("Number"); }
            }

            private string cid;
            public string Cid
            {
                get { return cid; }
                set { cid = value; OnPropertyChanged("Cid"); }
            }

            private string text;
            public string Text
            {
                get { return text; }
                set { text = value; OnPropertyChanged("Text"); }
            }
        }
    }
}
