/*
 * Provides the second users tab, whose text grid is registered for translation and bound to a
 * Cg17Users2TabData created in the constructor. It also provides ItemCombBool, a numbered check
 * item that raises change notifications. Unlike the first users tab, the GetDataContext setter
 * here also rebinds DataContext.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPConfig.CG17.UserControls
{
    public partial class Cg17Users2Tab : UserControl
    {
        private Data.Cg17Users2TabData dataContext;

        public Cg17Users2Tab()
        {
            InitializeComponent();
            Globals.datagridsForTranslateCG17.Add(dtgTextAck);
            dataContext = new Data.Cg17Users2TabData();
            this.DataContext = dataContext;
        }
        public Data.Cg17Users2TabData GetDataContext
        {
            get { return dataContext; }
            set { dataContext = value; this.DataContext = value; }
        }

        /// <summary>
        /// Caps the editing TextBox in column 1 at 32 characters; with no selection,
        /// SelectedCells[0] throws into the empty catch and the cap is skipped.
        /// </summary>
        private void dtgTextAck_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                int columnIndex = dtgTextAck.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 1)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;
                    TextBox nameTextBox = (TextBox)e.OriginalSource;
                    nameTextBox.MaxLength = 32;
                }
            }
            catch { }
        }

        /// <summary>
        /// Never sets Handled, so all typed text is accepted.
        /// </summary>
        private void dtgTextAck_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
        }
    }

    /// <summary>
    /// Check item whose Name shows Id plus one, so ItemCombBool(0) displays "1".
    /// </summary>
    public class ItemCombBool : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        int id;
        string name;
        bool _isChecked;

        /// <summary>
        /// Name is derived from Id only in the constructors; setting Id later does not update Name.
        /// </summary>
        public ItemCombBool(int _id)
        {
            Id = _id;
            Name = (Id + 1).ToString();
        }
        
        public ItemCombBool(int _id, bool _isCheckedValue)
        {
            Id = _id;
            Name = (Id + 1).ToString();
            IsChecked = _isCheckedValue;
        }

        public int Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// The handler is copied first, so a subscriber removed between the null check and the call
        /// cannot cause a null invocation.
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
