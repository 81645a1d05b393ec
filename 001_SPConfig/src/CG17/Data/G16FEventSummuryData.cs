using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the G16F event summary tab: one row per system event with its enable flag, its
    /// 3-character hex code and its text, in the rows of the BMS events tab.
    /// </summary>
    public class G16FEventSummuryData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One record an event: enable byte, code (a little-endian UInt16), text. The names are
        /// the program's own.
        /// </summary>
        public const int EventOffset = 7450, EventLength = 35, CidAt = 1, TextAt = 3, TextLength = 32;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public G16FEventSummuryData()
        {
            eventList = new ObservableCollection<G16FBmsEventsData.Event>();
            for (int i = 0; i < 10; i++)
            {
                G16FBmsEventsData.Event ev = new G16FBmsEventsData.Event();
                ev.IdStr = (i + 1).ToString();
                ev.Name = Translator.GetTranslation("lblG16FEvSumEvent", Globals.Language, Globals.mainWindow.dt) + " " + (i + 1);
                ev.Cid = "000";
                ev.Text = "";
                eventList.Add(ev);
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < eventList.Count; i++)
            {
                int index = EventOffset + i * EventLength;
                eventList[i].Enable = data[index] != 0;
                eventList[i].Cid = BitConverter.ToUInt16(data, index + CidAt).ToString("X3");
                eventList[i].Text = Functions.GetStringFromBytesChangedCharset(data, index + TextAt, TextLength, Globals.CodePage);
            }
        }

        /// <summary>
        /// A code that does not parse leaves its stored bytes unchanged.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < eventList.Count; i++)
            {
                int index = EventOffset + i * EventLength;
                data[index] = (byte)(eventList[i].Enable ? 1 : 0);
                ushort cid;
                if (ushort.TryParse(eventList[i].Cid, System.Globalization.NumberStyles.HexNumber, null, out cid))
                    Array.Copy(BitConverter.GetBytes(cid), 0, data, index + CidAt, 2);
                Array.Copy(Functions.getBytesFromStringChangedCharset(eventList[i].Text, TextLength, Globals.CodePage), 0, data, index + TextAt, TextLength);
            }
            return data;
        }

        private ObservableCollection<G16FBmsEventsData.Event> eventList;
        public ObservableCollection<G16FBmsEventsData.Event> EventList
        {
            get { return eventList; }
        }
    }
}
