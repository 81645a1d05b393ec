using System.Collections.Generic;
using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// Numbers or names the module ignores, up to 64 characters each.
    /// </summary>
    public class Gv17UsersBlacklistData
    {
        public List<BlackListItem> BlackListLst { get; private set; }

        public Gv17UsersBlacklistData()
        {
            BlackListLst = new List<BlackListItem>();
            for (int i = 0; i < 50; i++)
            {
                BlackListLst.Add(new BlackListItem { Id = i + 1 });
            }
        }

        public class BlackListItem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            private string name = "";
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }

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
