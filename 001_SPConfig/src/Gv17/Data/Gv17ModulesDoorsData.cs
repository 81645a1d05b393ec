/*
 * Holds eight door rows for binding, with ids 1-8, empty names, disabled, and an open time of "0".
 * The class neither reads nor writes the configuration image; the screens edit the rows through
 * Door's change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The doors the joined modules open: name (31 characters), whether it is used and its open
    /// time (0-9999).
    /// </summary>
    public class Gv17ModulesDoorsData
    {
        public List<Door> DoorsList { get; private set; }

        public Gv17ModulesDoorsData()
        {
            DoorsList = new List<Door>();
            for (int i = 0; i < 8; i++)
            {
                // Id is 1-based for display, so door i in the list has Id i + 1.
                DoorsList.Add(new Door { Id = i + 1 });
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set of Name, Enable or OpenTime. OpenTime is kept as
        /// text and is not range-checked here.
        /// </summary>
        public class Door : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            private string name = "";
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            private bool enable;
            public bool Enable { get { return enable; } set { enable = value; OnPropertyChanged("Enable"); } }
            private string openTime = "0";
            public string OpenTime { get { return openTime; } set { openTime = value; OnPropertyChanged("OpenTime"); } }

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
