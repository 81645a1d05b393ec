/*
 * Shows a warning window whose title, two texts and button caption all come from the caller, and
 * records in Accepted whether its button was used to close it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPConfig.CG17.UserControls
{
    public partial class Sp3FirmwareWarning : Window
    {
        /// <summary>
        /// Stays false if the window is closed any other way than the button.
        /// </summary>
        public bool Accepted = false;

        public Sp3FirmwareWarning(string title, string textRed, string text, string ok)
        {
            InitializeComponent();
            Title = title;
            lblWirelessLearnLabelRed.Text = textRed;
            lblWirelessLearnLabel.Text = text;
            btnOK.Content = ok;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            Accepted = true;
            this.Close();
        }
    }
}
