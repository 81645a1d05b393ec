using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// One choice of a combo box column; IsVisible hides the choices that do not fit the row.
    /// IoByte tells what a contact type is: 0 output, 1 input, 3 input and output, 2 other.
    /// </summary>
    public class Gv17ListItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public byte IoByte { get; set; }

        private string name;
        public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }

        private bool isVisible = true;
        public bool IsVisible { get { return isVisible; } set { isVisible = value; OnPropertyChanged("IsVisible"); } }

        public Gv17ListItem(int id, string name)
        {
            Id = id;
            Name = name;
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
