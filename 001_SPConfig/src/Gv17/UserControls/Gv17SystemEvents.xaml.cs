/*
 * Code-behind for a user control that edits a list of events in a data grid and binds it to a
 * fresh `Gv17.Data.Gv17SystemEvents` object. Preview keyboard and text handlers on the grid's cell
 * editors decide by column what may be typed. Key-down caps the length, text-input filters
 * characters, key-up refills an emptied numeric cell, and losing focus normalises the two-letter
 * columns. Three public handlers copy a header checkbox's state into every row and record it in
 * the `...CheckedAll` fields. All rules go by the column's `DisplayIndex`, so reordering the
 * columns moves which rule a column gets.
 */
using SPConfig.Gv17.Data;
using SPConfig.SP231.Data;
using SPConfig.SP231.Validations;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17SystemEvents.xaml
    /// </summary>
    public partial class Gv17SystemEvents : UserControl
    {
        /// <summary>
        /// The object created in the constructor, which is both the binding source and what
        /// `GetDataContext` returns.
        /// </summary>
        private Gv17.Data.Gv17SystemEvents dataContext;
        public Gv17SystemEvents()
        {
            InitializeComponent();
            dataContext = new Gv17.Data.Gv17SystemEvents();
            this.DataContext = dataContext;
        }

        /// <summary>
        /// The setter replaces only this field. `DataContext` keeps the object set in the
        /// constructor, so bindings and the checkbox handlers can then refer to different objects.
        /// </summary>
        public Gv17.Data.Gv17SystemEvents GetDataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        /// <summary>
        /// Sets `MaxLength` on the editing TextBox on every key press. Column 5 gets 3, columns 6–8
        /// get 2, and columns 9 and 10 get 27. Space is swallowed in columns 5–8.
        /// </summary>
        private void dtgEvSumEventes_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                // If no cell is selected, indexing throws and the empty catch leaves the key
                // unhandled.
                int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() == typeof(TextBox))
                {
                    if (columnIndex == 5)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        tb.MaxLength = 3;

                        if (e.Key == System.Windows.Input.Key.Space)
                            e.Handled = true;

                    }
                    if (columnIndex == 6 || columnIndex == 7 || columnIndex == 8)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        tb.MaxLength = 2;

                        if (e.Key == System.Windows.Input.Key.Space)
                            e.Handled = true;

                    }
                    if (columnIndex == 9)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        tb.MaxLength = 27;
                    }

                    if (columnIndex == 10)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        tb.MaxLength = 27;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Setting `Handled` to true drops the typed text. Leaving it false lets the text reach the
        /// cell.
        /// </summary>
        private void dtgEvSumEventes_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() == typeof(TextBox))
                {
                    if (columnIndex == 5)
                    {
                        // Starts as true, so if validation throws, the input is rejected rather
                        // than let through.
                        bool unSuccessErr = true;
                        try
                        {
                            TextBox tb = (TextBox)e.OriginalSource;
                            // The pattern matches any character that is not a hex digit. The
                            // result becomes `Handled` directly, so a true return rejects the
                            // text.
                            unSuccessErr = ValidationFunctions.GetColumnValidation(tb.Text, tb.CaretIndex, e.Text, @"[^0-9A-Fa-f]+");
                        }
                        catch
                        {
                        }
                        e.Handled = unSuccessErr;
                    }

                    if (columnIndex == 8)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        Regex regex = new Regex("[^0-9]+");
                        // Digits only. For example, "7" passes and "a" is rejected.
                        e.Handled = regex.IsMatch(e.Text);
                    }

                    if (columnIndex == 7 || columnIndex == 6)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        Regex regex = new Regex("[^A-Za-z]+");
                        // Latin letters only. For example, "b" passes here and is upper-cased when
                        // focus leaves the cell.
                        e.Handled = regex.IsMatch(e.Text);
                    }

                    // Columns 9 and 10 take any characters, limited only by the 27-character cap
                    // from key-down.
                    if (columnIndex == 9)
                    {
                        bool edit = false;

                        e.Handled = edit;
                    }
                    if (columnIndex == 10)
                    {
                        bool edit = false;

                        e.Handled = edit;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on key-up, after the key has changed the text, so `tb.Text` already reflects a
        /// deletion.
        /// </summary>
        private void dtgEvSumEventes_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() == typeof(TextBox))
                {
                    int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                    if (columnIndex == 8)
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        // An emptied numeric cell becomes "0" straight away, so the bound value
                        // never receives an empty string. For example, deleting "5" leaves "0",
                        // selected, so the next digit typed replaces it.
                        if (tb.Text == "")
                        {
                            tb.Text = "0";
                            tb.SelectAll();
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Hold the last state set by each header checkbox. They are only written here.
        /// </summary>
        public bool EnCheckedAll = false;
        public bool ArcCheckedAll = false;
        public bool ProtCheckedAll = false;
        /// <summary>
        /// Sets `Enable` on every row, with no per-row condition, then records the state.
        /// </summary>
        public void Enabled_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool ischecked = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.EventList.Count; i++)
                {
                    GetDataContext.EventList[i].Enable = ischecked;
                }
                EnCheckedAll = ischecked;
            }
        }

        public void Arc_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool ischecked = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.EventList.Count; i++)
                {
                    // Rows whose `ArcEnable` is false keep their current `Arc`. For example, with
                    // flags [true, false] and the box checked, only row 0 becomes true.
                    if (GetDataContext.EventList[i].ArcEnable == true)
                        GetDataContext.EventList[i].Arc = ischecked;
                }
                ArcCheckedAll = ischecked;
            }
        }

        public void Prot_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool ischecked = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.EventList.Count; i++)
                {
                    // As in `Arc_Checked`, only rows with `ProtEnable` true follow the header
                    // state.
                    if (GetDataContext.EventList[i].ProtEnable == true)
                        GetDataContext.EventList[i].Prot = ischecked;
                }
                ProtCheckedAll = ischecked;
            }
        }

        /// <summary>
        /// Normalises columns 6 and 7 as the editor loses focus, so only two-character values
        /// remain.
        /// </summary>
        private void dtgEvSumEventes_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (dtgEvSumEventes.SelectedCells.Count == 0)
                    return;
                int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 7 || columnIndex == 6)
                {
                    if (e.OriginalSource.GetType() == typeof(TextBox))
                    {
                        TextBox tb = (TextBox)e.OriginalSource;
                        // "ab" becomes "AB", while "a" or "" becomes "YO". A three-letter value
                        // cannot arise, because key-down caps these columns at 2.
                        if (tb.Text.Length != 2)
                            tb.Text = "YO";
                        else
                            tb.Text = tb.Text.ToUpper();
                    }
                }
            }
            catch
            {

            }
        }
    }
}
