/*
 * Code-behind for a modules parameters view that creates and binds its own
 * Gv17ModulesParametersData and handles input for its text boxes: Space is blocked, only digits
 * and dots are typed, and an IP address is checked when focus leaves.
 */
namespace SPConfig.Gv17.UserControls
{
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Data;
    using System.Text.RegularExpressions;
    using SP231.Validations;
    /// <summary>
    /// Interaction logic for Gv17ModulesParameters.xaml
    /// </summary>
    public partial class Gv17ModulesParameters
    {
        private Gv17ModulesParametersData dataContext;

        public Gv17ModulesParameters() {
            InitializeComponent();

            this.dataContext = new Gv17ModulesParametersData();
            this.DataContext = this.dataContext;
        }

        public Gv17ModulesParametersData GetDataContext {
            get {
                return this.dataContext;
            }
        }
        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            e.Handled = (e.Key == Key.Space);
        }

        private void PreviewTextImputNumbersAndDot(object sender, TextCompositionEventArgs e)
        {
            // Only the new text is tested, so "1a" is rejected but "1..2" gets through and is left
            // to IpFormat.
            Regex regex = new Regex("[^0-9.]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        private void IpFormat(object sender, KeyboardFocusChangedEventArgs e)
        {
            var adr = new IPAddress(new byte[] { 8, 8, 8, 8 });
            var lastfocusedontb = (TextBox)e.OriginalSource;
            // TryParse overwrites the initial address, and a lone number such as 5 also parses.
            bool formatIsOk = IPAddress.TryParse(lastfocusedontb.Text, out adr);
            if (!formatIsOk)
            {
                // Handling the focus change cancels it, keeping the user in the box until the text
                // parses.
                e.Handled = true;
                lastfocusedontb.Focus();
                MessageBox.Show(Translator.GetTranslation("msgBadIPAddressFormat", Globals.Language, Globals.mainWindow.dt));
            }
        }
    }
}
