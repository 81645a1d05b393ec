/*
 * Shows a password prompt for the E10 module and decides the user's role by comparing the entry
 * with the admin and installer passwords given to the constructor. A match stores the role,
 * password and remember choice in Globals and closes the window. A miss counts the failure in
 * Globals.countForPasswordTimeout and starts a thread that disables the window for a delay that
 * grows with that count. Because the failure count and Globals.waitComplete live in Globals, a
 * lockout that has not completed when the window closes is applied again to the next window
 * opened.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using SPConfig.E10.E10UserControls;

namespace SPConfig.E10.E10Functions
{
    /// <summary>
    /// Логика взаимодействия для InputPasswordWindow.xaml
    /// </summary>
    public partial class E10InputPasswordWindow : Window
    {
        //---- Password ----
        /// <summary>
        /// Пароль админа
        /// </summary>
        private string adminPass;

        /// <summary>
        /// Пароль инсталлера
        /// </summary>
        private string installerPass;

        /// <summary>
        /// Окно для ввода пароля
        /// </summary>
        public E10InputPasswordWindow inputPasswordClass = null;

        /// <summary>
        /// Sets the captions from the texts the caller passes in and keeps this instance in
        /// inputPasswordClass for the lockout thread. If an earlier lockout has not completed, it
        /// starts one at once, waiting again for the delay derived from the current failure count.
        /// </summary>
        public E10InputPasswordWindow(string title, string label, string ok,
                                    string checkBox, string adminPass, string installerPass)
        {
            InitializeComponent();

            this.Title = title;
            lblAccessCode.Text = label;
            btnOk.Content = ok;
            chbRemember.Content = checkBox;
            chbRemember.IsChecked = Globals.e10RememberPass;
            pswAccessCode.Focus();

            this.adminPass = adminPass;
            this.installerPass = installerPass;
            inputPasswordClass = this;

            //Контрол кнопки esc
            PreviewKeyDown += new KeyEventHandler(HandleKey);

            if (!Globals.waitComplete)
            {
                Thread lockoutThread = new Thread(this.Sleep);
                lockoutThread.Start();
            }
        }

        /// <summary>
        /// Контрол кнопки esc
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        /// <summary>
        /// Проверка введенного пароля
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            checkPass();
        }

        /// <summary>
        /// В процессе импорта проверка введенного пароля
        /// </summary>
        private void checkPass2()
        {
            // Used during import: it makes the same checks as checkPass but does not touch the
            // main window's role label or remember box. The admin password is checked first, so if
            // both passwords are equal the role is Admin.
            if (pswAccessCode.Password == this.adminPass)
            {
                Globals.e10CurrentRole = "Admin";
                Globals.e10RememberPass = chbRemember.IsChecked.Value;
                Globals.e10CurrentPass = pswAccessCode.Password;
                Globals.e10PassOk = true;
                Globals.countForPasswordTimeout = 0;                
                Close();
            }
            else if (pswAccessCode.Password == this.installerPass)
            {
                Globals.e10CurrentRole = "Installer";
                Globals.e10RememberPass = chbRemember.IsChecked.Value;
                Globals.e10CurrentPass = pswAccessCode.Password;
                Globals.e10PassOk = true;
                Globals.countForPasswordTimeout = 0;
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show(Translator.GetTranslation("msgInputPassBadPass", Globals.Language,
                 Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt),
                                       System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Globals.waitComplete = false;
                Globals.countForPasswordTimeout++;
                Thread lockoutThread = new Thread(this.Sleep);
                lockoutThread.Start();
            }
        }

        /// <summary>
        /// В процессе проверка введенного пароля для E10
        /// </summary>
        private void checkPass()
        {
            // Checks the admin password first, then the installer password. On a match the role
            // label on the main window is updated through its dispatcher. The remember choice goes
            // to the main window's check box when working locally, or only to Globals under remote
            // control.
            if (pswAccessCode.Password == this.adminPass)
            {
                Globals.e10CurrentRole = "Admin";
                Globals.e10RememberPass = chbRemember.IsChecked.Value;
                Globals.e10CurrentPass = pswAccessCode.Password;
                Globals.mainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate()
                {
                    Globals.mainWindow.e10.lblRole.Content = "Admin role";
                });

                if (!Globals.ThrouRemoteControl)
                    Globals.mainWindow.e10.chbRememberE10.IsChecked = chbRemember.IsChecked.Value;
                else
                    Globals.e10RememberPass = chbRemember.IsChecked.Value;

                Globals.e10PassOk = true;
                Globals.countForPasswordTimeout = 0;
                Close();
            }
            else if (pswAccessCode.Password == this.installerPass)
            {
                Globals.e10CurrentRole = "Installer";
                Globals.e10RememberPass = chbRemember.IsChecked.Value;
                Globals.e10CurrentPass = pswAccessCode.Password;
                Globals.mainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate()
                {
                    Globals.mainWindow.e10.lblRole.Content = "Installer role";
                });

                if (!Globals.ThrouRemoteControl)
                    Globals.mainWindow.e10.chbRememberE10.IsChecked = chbRemember.IsChecked.Value;
                else
                    Globals.e10RememberPass = chbRemember.IsChecked.Value;

                Globals.e10PassOk = true;
                Globals.countForPasswordTimeout = 0;
                Close();
            }
            else
            {
                // A wrong password shows an error, marks the wait as incomplete and raises the
                // failure count before the lockout thread starts, so the first failure waits 3
                // seconds.
                System.Windows.MessageBox.Show(Translator.GetTranslation("msgInputPassBadPass", Globals.Language,
                 Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt),
                                       System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Globals.waitComplete = false;
                Globals.countForPasswordTimeout++;
                Thread lockoutThread = new Thread(this.Sleep);
                lockoutThread.Start();
            }
        }

        /// <summary>
        /// Задержка после ввода неверного пароля
        /// </summary>
        public void Sleep()
        {
            // Runs on its own thread; the window is disabled and re-enabled through its dispatcher
            // because WPF controls can only be touched on the thread that owns them.
            inputPasswordClass.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate()
            {
                inputPasswordClass.DisableWindow();
            });

            // The delay is 3 seconds per recorded failure, capped at 12: one failure waits 3 s,
            // four or more wait 12 s, and a count of 0 re-enables the window at once.
            int sleepTimeMs = Globals.countForPasswordTimeout * 3000;
            if (sleepTimeMs > 12000)
                sleepTimeMs = 12000;
            Thread.Sleep(sleepTimeMs);

            inputPasswordClass.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate()
            {
                inputPasswordClass.EnableWindow();
            });
        }

        /// <summary>
        /// Включить окно
        /// </summary>
        public void EnableWindow()
        {
            // Marks the lockout as finished, so a window opened later does not restart it.
            Globals.waitComplete = true;
            this.IsEnabled = true;
            pswAccessCode.Focus();
        }

        /// <summary>
        /// Выключить окно
        /// </summary>
        public void DisableWindow()
        {
            this.IsEnabled = false;
        }
    }
}
