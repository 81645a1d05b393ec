/*
 * Code-behind for a WPF options panel that filters what users type, enforces minimum lengths when
 * fields lose focus, and clamps numeric fields. The constructor caps the lengths of three password
 * boxes and creates one G16FSystemOptionsData, which serves as both the WPF DataContext and the
 * object returned by GetDataContext. The remaining methods are input and focus event handlers.
 * Length failures show a translated error, mark the event handled and pull focus back. The
 * test-time handler reads the hours box and the days box together, so the two stay consistent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.CG17.Data;
using System.Text.RegularExpressions;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for G16FSystemOptions.xaml
    /// </summary>
    public partial class G16FSystemOptions : UserControl
    {
        /// <summary>
        /// Single data instance shared by the XAML bindings and by callers of GetDataContext.
        /// </summary>
        private G16FSystemOptionsData dataContext;

        public G16FSystemOptions()
        {
            // Must run before the MaxLength lines, because the named boxes only exist once the
            // XAML is loaded.
            InitializeComponent();

            (txbAdminCode.Child as PasswordBox).MaxLength = 6;
            (txbSimCardPin.Child as PasswordBox).MaxLength = 4;
            (txbPass1.Child as PasswordBox).MaxLength = 28;

            // Assigning the same object to the field and to DataContext means edits through the
            // bindings are visible to GetDataContext callers.
            dataContext = new G16FSystemOptionsData();
            DataContext = dataContext;
        }

        public G16FSystemOptionsData GetDataContext { get { return dataContext; } }

        /// <summary>
        /// Any character outside 0-9, A-F, a-f marks the input handled, which keeps it out of the
        /// box; "1f" passes, "g" is blocked.
        /// </summary>
        private void PreviewTextImputHex(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var regex = new Regex("[^0-9A-Fa-f]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// An empty field passes, so the value stays optional, but 1 to 3 characters are rejected:
        /// "12" shows the four-character message and marks the focus change handled so the field
        /// keeps focus.
        /// </summary>
        private void FourSimbols(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
                var txt = e.OriginalSource as TextBox;
                if (txt.Text.Length < 4 && txt.Text.Length != 0)
                {
                    MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt),
                        Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Hand);
                    e.Handled = true;
                    txt.Focus();
                    return;
                }
            }
            // PasswordBox exposes Password rather than Text, so it needs its own branch; the
            // exact-type checks mean only one branch can fire.
            if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                var txtPass = e.OriginalSource as PasswordBox;
                if (txtPass.Password.Length < 4 && txtPass.Password.Length != 0)
                {
                    MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt),
                        Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Hand);
                    e.Handled = true;
                    txtPass.Focus();
                    return;
                }

            }
        }

        /// <summary>
        /// Spaces are filtered by key here, separately from the text-input filters.
        /// </summary>
        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            e.Handled = e.Key == Key.Space;
        }

        /// <summary>
        /// Only 7-bit ASCII (0x00-0x7F) gets through; "é" is blocked.
        /// </summary>
        private void PreviewTextImputAscII(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex("[^\x00-\x7F]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void PreviewTextImputNumbers(object sender, TextCompositionEventArgs e)
        {
            // Digits only; "12" passes, "1a" is blocked.
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Runs on key up, so it clamps after the keystroke has landed. The box named txbTestTime
        /// is treated as hours, and every other sender is treated as the day count.
        /// </summary>
        private void PreviewKeyUpZeroTestTime(object sender, KeyEventArgs e)
        {
            var txt = (TextBox)e.OriginalSource;
            // Matches by element name, so renaming the hours box in XAML would send it to the days
            // branch.
            if (txt.Name == "txbTestTime")
            {
                // The boxes take two digits at most (MaxLength), so Convert.ToInt32 cannot overflow.
                if (txt.Text.Length > 0 && Convert.ToInt32(txt.Text) > 23)
                {
                    txt.Text = "23";
                }
                // When the days box holds exactly "10", hours are capped at 15 instead of 23.
                // Typing 10 days then 20 hours gives 15.
                if (txt.Text.Length > 0 && Convert.ToInt32(txt.Text) > 15 && txbTestTimeDays.Text == "10")
                {
                    txt.Text = "15";
                }
            }
            else
            {
                // Days are capped at 10; typing 12 gives 10.
                if (txt.Text.Length > 0 && Convert.ToInt32(txt.Text) >= 10)
                {
                    txt.Text = "10";
                }
                // Covers the reverse order: with 20 hours already entered, typing 10 days lowers
                // the hours to 15.
                if (txt.Text == "10" && txbTestTime.Text.Length > 0 && Convert.ToInt32(txbTestTime.Text) > 15)
                {
                    txbTestTime.Text = "15";
                }
            }

        }

        private void LostFocusTestTime(object sender, KeyboardFocusChangedEventArgs e)
        {
            var txt = (TextBox)e.OriginalSource;
            // An emptied field is refilled with "0" and the caret is placed after it, so the field
            // is never left blank.
            if (txt.Text == "")
            {
                txt.Text = "0";
                txt.Focus();
                txt.CaretIndex = txt.Text.Length;
            }
        }

        /// <summary>
        /// Unlike the four-character checks, an empty value is rejected here too. Combined with
        /// MaxLength 6 on the admin code box, only exactly six characters let focus leave.
        /// </summary>
        private void txbAdminCode_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                var txtPass = e.OriginalSource as PasswordBox;
                if (txtPass.Password.Length < 6)
                {
                    MessageBox.Show(Translator.GetTranslation("msgFieldMustBe6", Globals.Language, Globals.mainWindow.dt),
                        Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Hand);
                    e.Handled = true;
                    txtPass.Focus();
                }
            }
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
                var txt = e.OriginalSource as TextBox;
                if (txt.Text.Length < 6)
                {
                    MessageBox.Show(Translator.GetTranslation("msgFieldMustBe6", Globals.Language, Globals.mainWindow.dt),
                        Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Hand);
                    e.Handled = true;
                    txt.Focus();
                }
            }

        }

        private void SelectAllText(object sender, MouseButtonEventArgs e)
        {
            // Marking the click handled stops the default caret placement, so the whole content
            // stays selected.
            e.Handled = true;
            (sender as TextBox).SelectAll();
        }

        private void LostFocusPort(object sender, KeyboardFocusChangedEventArgs e)
        {
            var txt = (TextBox)e.OriginalSource;
            // As with the test-time fields, an empty port becomes "0" before the range check.
            if (txt.Text == "")
            {
                txt.Text = "0";
                txt.Focus();
                txt.CaretIndex = txt.Text.Length;

            }
            // Ports take five digits at most (MaxLength) and are clamped to 65535 only when focus
            // leaves, not while typing.
            if (txt.Text.Length > 0 && Convert.ToInt32(txt.Text) > 65535)
            {
                // "70000" becomes "65535".
                txt.Text = "65535";
            }

        }

        private void LostFocusTimes(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Same as FourSimbols except that empty text also fails, so at least four characters are
        /// required.
        /// </summary>
        private void FourSimbolsExecly(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
                var txt = e.OriginalSource as TextBox;
                if (txt.Text.Length < 4)
                {
                    MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt),
                        Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Hand);
                    e.Handled = true;
                    txt.Focus();
                    return;
                }
            }
            if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                var txtPass = e.OriginalSource as PasswordBox;
                if (txtPass.Password.Length < 4)
                {
                    MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt),
                        Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Hand);
                    e.Handled = true;
                    txtPass.Focus();
                }

            }
        }

    }
}
