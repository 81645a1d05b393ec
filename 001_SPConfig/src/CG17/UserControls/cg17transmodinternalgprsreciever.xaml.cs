/*
 * Code-behind for the internal GPRS receiver form, together with a checkable item type for
 * one-based numbered choices. The control creates its own data object as the binding source and
 * exposes it through GetDataContext, which the other methods read and write. Input handlers allow
 * only digits, block spaces and refill boxes left empty. A checkbox click rebuilds the
 * comma-separated area and zone summaries from the checked items in each list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.CG17.Data;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace SPConfig.CG17.UserControls
{
    public class ItemCombBoolGprsRec : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ItemCombBoolGprsRec(int _id)
        {
            Id = _id;
            // The label is one-based, so Id 4 is shown as "5".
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
        /// <summary>
        /// Reading the handler once into a local means a subscriber detaching between the null
        /// check and the call cannot cause a null invocation.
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
    /// <summary>
    /// Interaction logic for Cg17TransModInternalGprsReciever.xaml
    /// </summary>
    public partial class Cg17TransModInternalGprsReciever : UserControl
    {
        private SPConfig.CG17.Data.Cg17TransModInternalGprsReciever dataContext;

        public Cg17TransModInternalGprsReciever()
        {
            InitializeComponent();
            dataContext = new SPConfig.CG17.Data.Cg17TransModInternalGprsReciever();
            DataContext = dataContext;
        }
        public SPConfig.CG17.Data.Cg17TransModInternalGprsReciever GetDataContext
        {
            get { return dataContext; }
        }

        private void PreviewTextImputNumbers(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit in the typed text, including a minus sign or a dot, cancels the input.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            e.Handled = (e.Key == Key.Space);
        }
        private void PreviewLostKeyboardFocusZero(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            // An emptied box is refilled with "0" and refocused with the caret at the end, so the
            // field is not left blank.
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length; ;
            }
        }

        /// <summary>
        /// The sender is not examined, so both summaries are rebuilt whichever checkbox was
        /// clicked.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ReTextArea();
            ReTextZone();

        }
        public void ReTextArea()
        {
            GetDataContext.AreaText = "";
            // Positions are written one-based, so checked indexes 0, 2 and 5 produce "1,3,6,", and
            // the trailing comma is trimmed afterwards.
            for (int i = 0; i < GetDataContext.AreaList.Count; i++)
            {
                if (GetDataContext.AreaList[i].IsChecked == true)
                {
                    GetDataContext.AreaText += (i + 1).ToString() + ",";
                }
            }
            // Only the trailing comma is removed. With nothing checked the text stays empty and
            // Remove is skipped, since Remove(-1) would throw.
            int SymbolCount = GetDataContext.AreaText.Length;
            if (SymbolCount > 0)
            {
                GetDataContext.AreaText = GetDataContext.AreaText.Remove(SymbolCount - 1);
            }
        }
        /// <summary>
        /// Works like ReTextArea, but over ZoneList and ZoneText.
        /// </summary>
        public void ReTextZone()
        {
            GetDataContext.ZoneText = "";
            for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
            {
                if (GetDataContext.ZoneList[i].IsChecked == true)
                {
                    GetDataContext.ZoneText += (i + 1).ToString() + ",";
                }
            }
            int SymbolCount = GetDataContext.ZoneText.Length;
            if (SymbolCount > 0)
            {
                GetDataContext.ZoneText = GetDataContext.ZoneText.Remove(SymbolCount - 1);
            }
        }

        private void txbServerPort_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length; ;
            }
            int port;
            // Empty text has already become "0" above. Text that fails to parse as an int, such as
            // "99999999999", or that exceeds 65535, the largest port number, is clamped to
            // "65535".
            if ((tb.Text.Length > 0) && (!int.TryParse(tb.Text, out port) || port > 65535))
            {
                tb.Text = "65535";
            }

        }
    }
}
