using System.Windows;
using System.Windows.Controls;
using SPConfig.E10.E10Functions;

namespace SPConfig.E10.E10UserControls
{
    /// <summary>
    /// The E10's panel: the role the access code gave and whether the code is remembered.
    /// </summary>
    public partial class E10Panel : UserControl
    {
        /// <summary>
        /// The link password the access codes are read with: the module's default.
        /// </summary>
        public string defaulPassword = "123456";

        public E10ReadWrite readWrite;

        public E10Panel()
        {
            InitializeComponent();
            readWrite = new E10ReadWrite(Globals.mainWindow.link);
            chbRememberE10.IsChecked = Globals.e10RememberPass;
        }

        /// <summary>
        /// Reads the admin and installer codes, then asks the access code unless a remembered code
        /// is still one of them; the role is shown only for a code that matches.
        /// </summary>
        public void Read()
        {
            string[] codes = readWrite.ReadCodes(defaulPassword);
            if (codes == null)
            {
                Globals.mainWindow.statusLabelStatus.Content = T("msgModuleNotAnswering");
                return;
            }
            if (Globals.e10RememberPass && Globals.e10PassOk && (Globals.e10CurrentPass == codes[0] || Globals.e10CurrentPass == codes[1]))
            {
                lblRole.Content = Globals.e10CurrentRole + " role";
                return;
            }
            Globals.e10PassOk = false;
            E10InputPasswordWindow inputPassword = new E10InputPasswordWindow(T("tltInputPasswordE10"), T("lblAccessCodeE10"), T("btnOK"), T("chbRememberE10"), codes[0], codes[1]);
            inputPassword.Owner = Globals.mainWindow;
            inputPassword.ShowDialog();
        }

        private static string T(string key)
        {
            return Translator.GetTranslation(key, Globals.Language, Globals.mainWindow.dt);
        }

        private void chbRememberE10_Click(object sender, RoutedEventArgs e)
        {
            Globals.e10RememberPass = chbRememberE10.IsChecked == true;
        }
    }
}
