/*
 * Asks the user to classify an unknown wireless device, shown with its serial, by choosing from a
 * translated list of device kinds, and turns the choice into a group and type code pair. The
 * constructor stores the caller's group and type as defaults, fills the combo with nine entries
 * and preselects the first. The last entry is collapsed unless Globals.mainWindow.cg17.IsSp3V2 is
 * true. The save button maps the selected index to group and type and then closes, so callers read
 * the two public fields afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPConfig.CG17.UserControls.WirelessLearning
{
    /// <summary>
    /// Interaction logic for Sp3LearnPickDeviceType.xaml
    /// </summary>

    public partial class Sp3LearnPickDeviceType : Window
    {
        /// <summary>
        /// The defaults match the first list entry (group 1, type 0x31, which is 49). The
        /// constructor overwrites them with the caller's values, and those survive if the window is
        /// closed without saving.
        /// </summary>
        public int group = 0x01, type = 0x31;
        private string serial = "";

        public Sp3LearnPickDeviceType(int _group, int _type, string _serial)
        {
            InitializeComponent();
            group = _group;
            type = _type;
            serial = _serial;
            Title = Translator.GetTranslation("aaaSp3LrnUnTitle", Globals.Language, Globals.mainWindow.dt);
            lblSp3LrnUnUnknownDeviceFound.Content = Translator.GetTranslation("aaaSp3LrnUnUnknownDeviceFound", Globals.Language, Globals.mainWindow.dt) + " " + serial;
            lblSp3LrnUnSelectType.Content = Translator.GetTranslation("aaaSp3LrnUnSelectType", Globals.Language, Globals.mainWindow.dt);
            btnSp3LrnUnSave.Content = Translator.GetTranslation("aaaSp3LrnUnSave", Globals.Language, Globals.mainWindow.dt);

            ComboBoxItem item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList1", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList2", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList3", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList4", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList5", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList6", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            // The list keys skip 7 and jump from 9 to 18, so combo positions do not equal key
            // numbers. The index-to-code mapping in the save handler depends on this exact order.
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList8", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList9", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            item = new ComboBoxItem();
            item.Content = Translator.GetTranslation("aaaWrDeviseTypeList18", Globals.Language, Globals.mainWindow.dt);
            cmbType.Items.Add(item);
            // Because index 0 is preselected, saving without touching the combo yields group 1 and
            // type 49.
            cmbType.SelectedIndex = 0;
            if (!Globals.mainWindow.cg17.IsSp3V2)
            {
                ((ComboBoxItem)(cmbType.Items[8])).Visibility = Visibility.Collapsed;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Index 6 yields group 2 with type 0x45, and index 7 yields group 3 with type 51. The
            // rest are group 1 with types not in list order; for example, index 2 gives 56 and
            // index 8 gives 53.
            if (cmbType.SelectedIndex == 0)
            {
                group = 0x01;
                type = 49;
            }
            else if (cmbType.SelectedIndex == 1)
            {
                group = 0x01;
                type = 50;
            }
            else if (cmbType.SelectedIndex == 2)
            {
                group = 0x01;
                type = 56;
            }
            else if (cmbType.SelectedIndex == 3)
            {
                group = 0x01;
                type = 52;
            }
            else if (cmbType.SelectedIndex == 4)
            {
                group = 0x01;
                type = 54;
            }
            else if (cmbType.SelectedIndex == 5)
            {
                group = 0x01;
                type = 57;
            }
            else if (cmbType.SelectedIndex == 6)
            {
                group = 0x02;
                type = 0x45;
            }
            else if (cmbType.SelectedIndex == 7)
            {
                group = 0x03;
                type = 51;
            }
            else if (cmbType.SelectedIndex == 8)
            {
                group = 0x01;
                type = 53;
            }
            // If SelectedIndex is outside 0 to 8, no branch matches and the previous group and
            // type are kept.
            Close();
        }
    }
}
