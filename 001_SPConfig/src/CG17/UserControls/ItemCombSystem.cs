using System.ComponentModel;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Checkable area item of the system tab and of the learning window. Id is zero-based, Name
    /// one-based.
    /// </summary>
    public class ItemCombSystem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ItemCombSystem(int _id)
        {
            Id = _id;
            Name = (Id + 1).ToString();
        }

        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        public override string ToString()
        {
            return Name;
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
