/*
 * Holds the ten schedule timers that users point at by number, each a "HH:mm" start and end.
 * SetData fills them from four bytes per timer in the configuration image, and GetData writes them
 * back into the same image. Both methods index the timers by their place in TimersList. Timer
 * raises PropertyChanged on each edit, so bound views follow the values.
 */
using System;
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

        /// <summary>
        /// The timers in the configuration image, TimerLength bytes each: from hour, from minute,
        /// to hour, to minute.
        /// </summary>
        public const int TimersOffset = 3520;
        public const int TimerLength = 4;

        public Gv17UsersScheduleData()
        {
            TimersList = new List<Timer>();
            // The count is fixed at ten, and the Ids run 1 to 10 to match Schedule 1-10.
            for (int i = 0; i < 10; i++)
            {
                TimersList.Add(new Timer { Id = i + 1 });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < TimersList.Count; i++)
            {
                int index = TimersOffset + i * TimerLength;
                // For example, timer 3 (i = 2) starts at 3520 + 2 * 4 = 3528; bytes 7 and 30 give
                // "07:30", because "00" pads each byte to two digits.
                TimersList[i].From = data[index].ToString("00") + ":" + data[index + 1].ToString("00");
                TimersList[i].To = data[index + 2].ToString("00") + ":" + data[index + 3].ToString("00");
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < TimersList.Count; i++)
            {
                // Joining the two normalized times gives "HH:mm:HH:mm", and the split yields one
                // part per byte in image order. A part that is not a number from 0 to 255 makes
                // Convert.ToByte throw.
                string[] times = (Globals.CheckTimeFormat(TimersList[i].From) + ":" + Globals.CheckTimeFormat(TimersList[i].To)).Split(':');
                for (int j = 0; j < TimerLength; j++)
                {
                    data[TimersOffset + i * TimerLength + j] = Convert.ToByte(times[j]);
                }
            }
            // The same array that came in is patched in place and returned.
            return data;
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
