/*
 * A WPF popup window that edits one partition's settings. Its numeric text boxes accept only
 * digits when typed or pasted, and their values are clamped to ranges on key-up and on focus loss.
 * The enable checkbox switches the other controls on or off, and the remote-arm checkbox pins the
 * OC mode combo to its first item and toggles the dial checkbox. Once content is rendered, the
 * partition checkbox whose name ends in rowIndex is disabled and kept in basePart, so later
 * re-enabling leaves it off. rowIndex must therefore be set before the window renders.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Media;

namespace SPConfig.SP231.SP231UserControls
{
    /// <summary>
    /// Interaction logic for SP231SystemPartitionsTabPopup.xaml
    /// </summary>
    public partial class SP231SystemPartitionsTabPopup : Window
    {
        public SP231SystemPartitionsTabPopup()
        {
            InitializeComponent();

            //paste event handler for entry time txb
            DataObject.AddPastingHandler(txbEntryTime, (sender, e) => Globals.CheckPaste(sender, e, "[^0-9]+"));
            //paste event handler for txbExitTime
            DataObject.AddPastingHandler(txbExitTime, (sender, e) => Globals.CheckPaste(sender, e, "[^0-9]+"));
            //paste event handler for txbBell
            DataObject.AddPastingHandler(txbBell, (sender, e) => Globals.CheckPaste(sender, e, "[^0-9]+"));

            //esc event
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        public bool[] partsValues = new bool[8];
        public bool[] partsStatus = new bool[8];

        //txbEntryTime event handler
        private void txbEntryTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;
            // Three characters is enough for the 0–255 range that the key-up handler enforces.
            txb.MaxLength = 3;            
            // Space is blocked at key-down, alongside the digit-only text filter.
            e.Handled = e.Key == Key.Space;

        }
        private void txbEntryTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text

            // Any non-digit character makes the match succeed, and marking the event handled drops
            // that input.
            e.Handled = regex.IsMatch(e.Text); //checks if entered text match the disallowed one
        }
        private void txbEntryTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txb = (TextBox)e.OriginalSource;
                if (txb.Text != "")
                {
                    // A value over the limit is replaced, e.g. "300" becomes "255", and the caret
                    // moves to the end so typing continues after the digits.
                    if (Convert.ToInt32(txb.Text) > 255)
                    {
                        txb.Text = 255.ToString();
                        txb.Focus();
                        txb.CaretIndex = txb.Text.Length;
                    }

                }
                else
                {
                    // An emptied box shows "0" instead of staying blank. A conversion failure,
                    // such as a number too large for int, falls into the empty catch and leaves
                    // the text as it is.
                    txb.Text = 0.ToString();
                    txb.Focus();
                    txb.CaretIndex = txb.Text.Length;
                }
            }
            catch { }
        }        

        //txbBell event handler
        private void txbBell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;
            // Five characters fits the largest bell value, 65535.
            txb.MaxLength = 5;
            e.Handled = e.Key == Key.Space;
        }
        private void txbBell_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txb = (TextBox)e.OriginalSource;
                if (txb.Text != "")
                {
                    // Globals.grade chooses the ceiling: 900 when set, otherwise 65535. For
                    // example, "70000" with grade off becomes "65535".
                    if (!Globals.grade)
                    {
                        if (Convert.ToInt32(txb.Text) > 65535)
                        {
                            txb.Text = 65535.ToString();
                            txb.Focus();
                            txb.CaretIndex = txb.Text.Length;
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(txb.Text) > 900)
                        {
                            txb.Text = 900.ToString();
                            txb.Focus();
                            txb.CaretIndex = txb.Text.Length;
                        }
                    }

                }
                else
                {
                    txb.Text = 0.ToString();
                    txb.Focus();
                    txb.CaretIndex = txb.Text.Length;
                }
            }
            catch { }

        }

        /// <summary>
        /// The visual tree is walked depth first, yielding each descendant of type T before that
        /// descendant's own children. A null root yields nothing, and the walk runs lazily as the
        /// caller enumerates.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        //partitions checkboxes "checked" event
        private void chbEnable_Click(object sender, RoutedEventArgs e)
        {
            DisableOrEnableControls();
        }

        public void DisableOrEnableControls()
        {
            // If IsChecked is null, neither branch runs and every control keeps its current state.
            if (chbEnable.IsChecked == false)
            {
                txbBell.IsEnabled = false;
                txbEntryTime.IsEnabled = false;
                txbExitTime.IsEnabled = false;
                txbName.IsEnabled = false;
                chbSquawk.IsEnabled = false;
                chbAllowReARM.IsEnabled = false;
                chbRemArm.IsEnabled = false;
                chbP1.IsEnabled = false;
                chbP2.IsEnabled = false;
                chbP3.IsEnabled = false;
                chbP4.IsEnabled = false;
                chbP5.IsEnabled = false;
                chbP6.IsEnabled = false;
                chbP7.IsEnabled = false;
                chbP8.IsEnabled = false;
                cmbOCMode.IsEnabled = false;
                lblPartEntryTime.IsEnabled = false;
            }
            if (chbEnable.IsChecked == true)
            {
                txbBell.IsEnabled = true;
                txbEntryTime.IsEnabled = true;
                txbExitTime.IsEnabled = true;
                txbName.IsEnabled = true;
                chbSquawk.IsEnabled = true;
                chbAllowReARM.IsEnabled = true;
                // Remote arm can be switched on only when Globals.grade is off.
                chbRemArm.IsEnabled = !Globals.grade;
                chbP1.IsEnabled = true;
                chbP2.IsEnabled = true;
                chbP3.IsEnabled = true;
                chbP4.IsEnabled = true;
                chbP5.IsEnabled = true;
                chbP6.IsEnabled = true;
                chbP7.IsEnabled = true;
                chbP8.IsEnabled = true;
                cmbOCMode.IsEnabled = true;
                lblPartEntryTime.IsEnabled = true;

                // The blanket enable above would also turn on this window's own partition
                // checkbox, so it is disabled again. basePart stays null until content has
                // rendered.
                if (basePart != null)
                {
                    basePart.IsEnabled = false;
                }

                // This applies the same rule as EnDisInput: when remote arm is checked, OC mode is
                // forced to index 0 and locked.
                if (chbRemArm.IsChecked.Value)
                {
                    cmbOCMode.SelectedIndex = 0;
                    cmbOCMode.IsEnabled = false;
                }
            }
        }

        public System.Windows.Controls.CheckBox basePart;
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            foreach (var chb in FindVisualChildren<CheckBox>(this))
            {
                // The checkbox is matched by name, e.g. rowIndex 3 selects chbP3. If no name
                // matches, basePart remains null.
                if (chb.Name.ToString() == "chbP" + rowIndex.ToString())
                {
                    basePart = chb;
                    basePart.IsEnabled = false;
                }
            }
        }

        public int rowIndex;
        private void chbRemArm_Click(object sender, RoutedEventArgs e)
        {
            EnDisInput();
        }

        public void EnDisInput()
        {
            // Dial becomes available only when remote arm is checked and Globals.dialPartitions is
            // set. Unchecking remote arm disables dial and frees OC mode.
            if (chbRemArm.IsChecked.Value)
            {
                cmbOCMode.SelectedIndex = 0;
                cmbOCMode.IsEnabled = false;
                if (Globals.dialPartitions)
                {
                    chbDial.IsEnabled = true;
                }
            }
            else
            {
                cmbOCMode.IsEnabled = true;
                chbDial.IsEnabled = false;
            }
        }

        private void txbBell_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txbBell = (TextBox)e.OriginalSource;

            // With grade on, values under 90 are raised to 90. Together with the key-up clamp,
            // this keeps the bell between 90 and 900.
            if (Globals.grade && Convert.ToInt32(txbBell.Text) < 90)
            {
                txbBell.Text = 90.ToString();
            }
        }

        /// <summary>
        /// Because the control is taken from e.OriginalSource, any text box can share this handler.
        /// A blank box or a value below 1 becomes "1" when focus leaves.
        /// </summary>
        private void ZeroToOne(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;

            if (txb.Text == "" || Convert.ToInt32(txb.Text) < 1)
            {
                txb.Text = 1.ToString();
            }
        }
    }
}
