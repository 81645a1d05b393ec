using System.Windows;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Shown while the module learns a wireless device, until its close button closes it. Nothing
    /// shows lblWirelessLearnUserAddedLabel, so it stays hidden.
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
