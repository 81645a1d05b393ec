/*
 * A bindable numbered checkbox item. Every setter raises PropertyChanged so WPF bindings refresh,
 * and Name is the 1-based form of Id, so Id 0 is shown as "1".
 */
using System.ComponentModel;

namespace SPConfig.Gv17.UserControls
{
    public class ItemCombBoolSched : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int id;
        public int Id { get { return id; } set { id = value; OnPropertyChanged("Id"); } }

        private string name;
        public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }

        private bool _isChecked;
        public bool IsChecked { get => _isChecked; set { _isChecked = value; OnPropertyChanged("IsChecked"); } }

        public ItemCombBoolSched(int _id)
        {
            Id = _id;
            // Name is set only here, so changing Id later does not update it.
            Name = (Id + 1).ToString();
        }

        public override string ToString()
        {
            return Name;
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first stops a concurrent unsubscribe from nulling it
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
