using System.ComponentModel;
using System.Windows;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// One dial target check box of a user: Id 3, 4 or 5 is output 3, 4 or 5 and bit 0, 1 or 2
    /// of the user's dial byte.
    /// </summary>
    public class ItemCombBoolGv17User : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int id;
        public int Id { get { return id; } set { id = value; OnPropertyChanged("Id"); } }

        private bool _isChecked;
        public bool IsChecked { get => _isChecked; set { _isChecked = value; OnPropertyChanged("IsChecked"); } }

        private Visibility visibility = Visibility.Visible;
        public Visibility Visibility { get => visibility; set { visibility = value; OnPropertyChanged("Visibility"); } }

        public ItemCombBoolGv17User(int _id)
        {
            Id = _id;
        }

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
