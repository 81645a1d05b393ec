using System.Windows;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Shown while the module learns a wireless device; the receive path shows
    /// lblWirelessLearnUserAddedLabel when a user is added.
    /// </summary>
    public partial class Gv17UsersUsersWaitingWireless : Window
    {
        public Gv17UsersUsersWaitingWireless()
        {
            InitializeComponent();
        }

        private void btnWirelessLearnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
