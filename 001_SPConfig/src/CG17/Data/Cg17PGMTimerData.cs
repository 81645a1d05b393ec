/*
 * Keeps ten timers for editing and moves them to and from the configuration image, one 5-byte
 * record each starting at TimersAt. The constructor creates the timers. SetData copies each record
 * into its Timer, whose setters raise PropertyChanged for a bound view. GetData writes the timers
 * back into the caller's array in place and returns that same array.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    public class Cg17PGMTimerData
    {
        /// <summary>
        /// Per timer: +0 on (bit 0), +1 start hour, +2 start minute, +3 stop hour, +4 stop minute.
        /// </summary>
        public const int TimersAt = 3648;
        /// <summary>
        /// Record i starts at TimersAt + i * 5, so the first starts at 3648, the tenth (i = 9) at
        /// 3693, and the block ends at 3697.
        /// </summary>
        public const int TimerLength = 5;

        public ObservableCollection<Timer> TimerList { get; set; }

        public Cg17PGMTimerData()
        {
            TimerList = new ObservableCollection<Timer>();
            for (int i = 0; i < 10; i++)
            {
                TimerList.Add(new Timer { IdStr = (i + 1).ToString(), Start = "00:00", Stop = "00:00" });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < TimerList.Count; i++)
            {
                int at = TimersAt + i * TimerLength;
                // Only bit 0 is read here; GetData writes the whole byte as 1 or 0, so any other
                // bits in it are cleared on write.
                TimerList[i].En = (data[at] & 1) != 0;
                // Each byte is padded to two digits: hour 7 and minute 5 give "07:05".
                TimerList[i].Start = data[at + 1].ToString("00") + ":" + data[at + 2].ToString("00");
                TimerList[i].Stop = data[at + 3].ToString("00") + ":" + data[at + 4].ToString("00");
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < TimerList.Count; i++)
            {
                int at = TimersAt + i * TimerLength;
                data[at] = (byte)(TimerList[i].En ? 1 : 0);
                PutTime(TimerList[i].Start, data, at + 1);
                PutTime(TimerList[i].Stop, data, at + 3);
            }
            return data;
        }

        /// <summary>
        /// "HH:MM" as an hour byte and a minute byte; a part that is no number gives 0.
        /// </summary>
        private static void PutTime(string time, byte[] data, int at)
        {
            string[] parts = time.Split(':');
            byte.TryParse(parts[0], out data[at]);
            // With no colon there is only one part, so both bytes come from the same text: "12"
            // stores hour 12 and minute 12.
            byte.TryParse(parts[parts.Length - 1], out data[at + 1]);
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

            /// <summary>
            /// The handler is copied to a local before the null check, so a handler removed between
            /// the check and the call cannot lead to a call on null.
            /// </summary>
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
