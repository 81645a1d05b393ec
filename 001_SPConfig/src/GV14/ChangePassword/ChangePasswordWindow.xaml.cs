/*
 * Dialog that lets the user change the password stored in the ChangePasswordData object passed in.
 * Confirming, by a click or by Return in the repeat box, accepts the entry only if both boxes
 * match and it is exactly six ASCII letters or digits. It then stores the password and closes;
 * otherwise it shows a translated message and stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace SPConfig.GV14.ChangePassword
{
    /// <summary>
    /// Interaction logic for ChangePasswordWindow.xaml
    /// </summary>
    public partial class ChangePasswordWindow : Window
    {
        private ChangePasswordData changePasswordData;

        public ChangePasswordWindow(ChangePasswordData changePasswordData)
        {
            InitializeComponent();

            this.changePasswordData = changePasswordData;

            this.Title = Translator.GetTranslation("tltChangePassword", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
            this.txbPassword.Focus();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (IsPasswordAgree())
            {
                changePasswordData.Password = txbPassword.Password;
                this.Close();
            }
        }

        private bool IsPasswordAgree()
        {
            // Matches any character outside 0-9, A-Z and a-z, so a match means the password
            // contains a forbidden character.
            Regex regx = new Regex(@"[^0-9A-Za-z]");

            regx.IsMatch(txbPassword.Password);

            bool agree = false;

            if (txbPassword.Password == txbRepeatPassword.Password
                && regx.IsMatch(txbPassword.Password) == false
                && txbPassword.Password.Length == 6)
            {
                agree = true;
            }
            else
            {
                // A mismatch is reported first. A matching entry with the wrong length or
                // characters gets the composition message instead.
                if (txbPassword.Password != txbRepeatPassword.Password)
                    MessageBox.Show(Translator.GetTranslation("msgPasswordsDoNotMatch", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt));
                else
                    MessageBox.Show(Translator.GetTranslation("msgPasswordsMustConsist", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt));

                agree = false;
            }

            return agree;
        }

        public void Translate()
        {
            // Queued on the window's dispatcher, so the visual tree walk runs on its UI thread
            // after the call returns; only named controls are translated.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                IEnumerable<Control> controls = Functions.FindVisualChildren<Control>(this);
                foreach (Control control in controls)
                {
                    if (control.Name != "")
                        Translator.SetControlTranslation(control, Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
                }
            }));
        }

        private void txbRepeatPassword_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return in the repeat box raises the change button's Click event, so it confirms
                // the same way a click does.
                this.btnChange.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
    }
}
