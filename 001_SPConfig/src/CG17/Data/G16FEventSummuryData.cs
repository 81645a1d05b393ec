using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the G16F event summary tab: one row per system event with its enable flag, its
    /// 3-character hex code and its text.
    /// </summary>
    public class G16FEventSummuryData : INotifyPropertyChanged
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

        public G16FEventSummuryData()
        {
            eventList = new ObservableCollection<Event>();
            for (int i = 0; i < 10; i++)
            {
                Event ev = new Event();
                ev.IdStr = (i + 1).ToString();
                ev.Name = Translator.GetTranslation("lblG16FEvSumEvent", Globals.Language, Globals.mainWindow.dt) + " " + (i + 1);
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
