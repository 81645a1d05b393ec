/*
 * Defines a checkable list item and the user control for transmission modules. The item's display
 * name is its zero-based Id plus one, and it raises change notifications for Id, Name and
 * IsChecked. The control hides its parameters tab as soon as its XAML has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace SPConfig.CG17.UserControls
{
    public class ItemCombTrModules : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ItemCombTrModules(int _id)
        {
            Id = _id;
            // Name is derived from Id only here, so item 0 shows as "1"; changing Id later leaves
            // Name as it was.
            Name = (Id + 1).ToString();
        }

        private int id;
        public int Id {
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
            set { 
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Returning Name means a control that renders the item without a template shows the same
        /// one-based label.
        /// </summary>
        public override string ToString()
        {
 	        return Name;
        }
        protected void OnPropertyChanged(string name)
        {
            // Copying the event to a local first means the null check and the call see the same
            // handler list, even if the last subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
    /// <summary>
    /// Interaction logic for cg17transmitionmodulesmain.xaml
    /// </summary>
    public partial class Cg17TransmitionModulesMain : UserControl
    {
        public Boolean isE485selected;
        public Cg17TransmitionModulesMain()
        {
            InitializeComponent();
            // This has to come after InitializeComponent, because the named tab exists only once
            // the XAML has been loaded.
            tabTrasnModParametersTab.Visibility = Visibility.Collapsed;
        }
    }
}
