using System.Collections.Generic;
using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The 10 schedules a user's Schedule 1-10 refers to, each a time window "HH:mm".
    /// </summary>
    public class Gv17UsersScheduleData
    {
        public List<Timer> TimersList { get; private set; }

        public Gv17UsersScheduleData()
        {
            TimersList = new List<Timer>();
            for (int i = 0; i < 10; i++)
            {
                TimersList.Add(new Timer { Id = i + 1 });
            }
        }

        public class Timer : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            private string from = "00:00";
            public string From { get { return from; } set { from = value; OnPropertyChanged("From"); } }
            private string to = "00:00";
            public string To { get { return to; } set { to = value; OnPropertyChanged("To"); } }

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
