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

        private ObservableCollection<G16FBmsEventsData.Event> eventList;
        public ObservableCollection<G16FBmsEventsData.Event> EventList
        {
            get { return eventList; }
        }
    }
}
