/*
 * Lets the user pick a keypad type from a combo box. Every caption is looked up through Translator
 * by key, in the current language, from the main window's table. The button handler copies the
 * selected index into Type and closes the window, so callers read Type after the window has
 * closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPConfig.CG17.UserControls.WirelessLearning
{
    /// <summary>
    /// Interaction logic for Sp3Keypad3BtypePicker.xaml
    /// </summary>

    public partial class Sp3Keypad3BtypePicker : Window
    {
        /// <summary>
        /// -1 means no choice was made. It stays when the window closes without the button, and
        /// SelectedIndex is itself -1 when nothing is selected.
        /// </summary>
        public int Type = -1;

        public Sp3Keypad3BtypePicker()
        {
            InitializeComponent();
            Title = Translator.GetTranslation("aaaSp3Keypad3BAskTypeTitle", Globals.Language, Globals.mainWindow.dt);
            lblSp3Keypad3BAskTypeButton.Content = Translator.GetTranslation("aaaSp3Keypad3BAskTypeButton", Globals.Language, Globals.mainWindow.dt);
            lblSp3Keypad3BAskTypeLabel.Text = Translator.GetTranslation("aaaSp3Keypad3BAskTypeLabel", Globals.Language, Globals.mainWindow.dt);
            cmiSp3Keypad3BAskType0.Content = Translator.GetTranslation("aaaSp3Keypad3BAskType0", Globals.Language, Globals.mainWindow.dt);
            cmiSp3Keypad3BAskType1.Content = Translator.GetTranslation("aaaSp3Keypad3BAskType1", Globals.Language, Globals.mainWindow.dt);
            cmiSp3Keypad3BAskType2.Content = Translator.GetTranslation("aaaSp3Keypad3BAskType2", Globals.Language, Globals.mainWindow.dt);
            cmiSp3Keypad3BAskType3.Content = Translator.GetTranslation("aaaSp3Keypad3BAskType3", Globals.Language, Globals.mainWindow.dt);
            cmiSp3Keypad3BAskType4.Content = Translator.GetTranslation("aaaSp3Keypad3BAskType4", Globals.Language, Globals.mainWindow.dt);
            cmiSp3Keypad3BAskType5.Content = Translator.GetTranslation("aaaSp3Keypad3BAskType5", Globals.Language, Globals.mainWindow.dt);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The position in the list is the result; the captions play no part.
            Type = cmbType.SelectedIndex;
            Close();
        }
    }
}
