/*
 * Code-behind for a transmission parameters form. It creates its own data object as the binding
 * source and exposes that same instance to callers. It also filters keyboard input so that address
 * fields accept only digits and dots, and it refuses to let focus leave text that does not parse
 * as an IP address.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.CG17.Data;
using System.Text.RegularExpressions;
using System.Net;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for cg17transmitionparameters.xaml
    /// </summary>
    public partial class Cg17TransmitionParameters : UserControl
    {
        private Cg17TransmitionParametersData dataContext;

        public Cg17TransmitionParameters()
        {
            InitializeComponent();
            dataContext = new Cg17TransmitionParametersData();
            DataContext = dataContext;
        }
        public Cg17TransmitionParametersData GetDataContext
        {
            get { return dataContext; }
        }

        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            // Marking the key event handled stops the space from reaching the text box.
            e.Handled = (e.Key == Key.Space);
        }
        private void PreviewTextImputNumbersAndDot(object sender, TextCompositionEventArgs e)
        {
            // Typed text that contains any character other than a digit or a dot, such as "a" or
            // "-", is rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        private void IpFormat(object sender, KeyboardFocusChangedEventArgs e)
        {
            // This starting value never matters, because TryParse always writes its out parameter.
            IPAddress address = new IPAddress(new byte[] { 8, 8, 8, 8 }); //DNS google public

            TextBox tb = (TextBox)e.OriginalSource;

            if (!IPAddress.TryParse(tb.Text, out address))
            {
                // Handling the preview lost-focus event cancels the focus move, and Focus keeps
                // the caret in the bad field. The check runs again on each later attempt to leave
                // the field.
                e.Handled = true;
                tb.Focus();
                MessageBox.Show(Translator.GetTranslation("msgBadIPAddressFormat", Globals.Language, Globals.mainWindow.dt));
            }
        }
    }
}
