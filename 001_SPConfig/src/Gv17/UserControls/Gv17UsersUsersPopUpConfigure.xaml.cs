/*
 * Opens a window over one user of the users grid. DataContext is the user object itself, so the
 * controls bind straight to it. Which fields show depends on the password visibility passed in and
 * on whether the user is an admin outside the top row. The lost-focus handlers normalize the time
 * and counter text.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.Gv17.Data;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Edits in place the user fields the users grid no longer shows from firmware 1.7: schedule,
    /// start and end, counters, code and greeting; for admins also their admin-only flags and
    /// their 48-character name.
    /// </summary>
    public partial class Gv17UsersUsersPopUpConfigure : Window
    {
        public Gv17UsersUsersPopUpConfigure(Gv17UsersUsersData.User user, bool isTopRow, Visibility showPass)
        {
            InitializeComponent();
            DataContext = user;
            // The schedule choices come from the same users data the grid uses.
            cmbPopUpSchedule.ItemsSource = Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.ScheduleList;
            txbPopUpCode.Visibility = showPass;
            // Exactly one of the plain and masked code boxes shows, depending on showPass.
            pwbPopUpCode.Visibility = showPass == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            // The admin flags and the long name show only for admins, and never for the top row.
            Visibility admin = user.IsAdmin && !isTopRow ? Visibility.Visible : Visibility.Collapsed;
            stpPopUpAdmin.Visibility = admin;
            txbPopUpName107.Visibility = admin;
            Title = user.IdStr + " " + user.Name;
            foreach (Control c in new Control[] { lblPopUpSchedule, chbPopUpStart, chbPopUpEnd, chbPopUpCounter, lblPopUpCode, chbPopUpGreet, chbPopUpTest, chbPopUpAck, chbPopUpFwd, btnPopUpClose })
            {
                Translator.SetControlTranslation(c, Globals.Language, Globals.mainWindow.dt);
            }
        }

        private void Numbers_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any typed text holding a non-digit is swallowed.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void Time_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            tb.Text = Globals.CheckTimeFormat(tb.Text);
        }

        /// <summary>
        /// Counters run 0-20.
        /// </summary>
        private void Counter_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int value;
            // Text that is not a number leaves value at 0. For example, "abc" becomes "0" and "35"
            // becomes "20".
            int.TryParse(tb.Text, out value);
            tb.Text = System.Math.Min(value, 20).ToString();
        }

        private void btnPopUpClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
