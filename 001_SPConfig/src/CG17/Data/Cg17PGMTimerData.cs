using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    public class Cg17PGMTimerData
    {
        public ObservableCollection<Timer> TimerList { get; set; }

        public Cg17PGMTimerData()
        {
            TimerList = new ObservableCollection<Timer>();
            for (int i = 0; i < 10; i++)
            {
                TimerList.Add(new Timer { IdStr = (i + 1).ToString(), Start = "00:00", Stop = "00:00" });
            }
        }

        /// <summary>
        /// A timer is on (En) between Start and Stop, both "HH:MM".
        /// </summary>
        public class Timer : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private bool en;
            private string start;
            private string stop;

            public string IdStr { get; set; }
            public bool En { get { return en; } set { en = value; OnPropertyChanged("En"); } }
            public string Start { get { return start; } set { start = value; OnPropertyChanged("Start"); } }
            public string Stop { get { return stop; } set { stop = value; OnPropertyChanged("Stop"); } }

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
