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

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public G16FBmsEventsData()
        {
            eventList = new ObservableCollection<Event>();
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
