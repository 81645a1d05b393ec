/*
 * Window shown for a found device, where the user ticks areas held in areaList. Each checkbox
 * click rebuilds cmb11's text as a comma-separated list of the 1-based positions of the checked
 * areas. The cancel button sets IsCanceled before closing, while the other button just closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;

namespace SPConfig.CG17.UserControls.WirelessLearning
{
    /// <summary>
    /// Interaction logic for Sp3LearnDeviceFound.xaml
    /// </summary>

    public partial class Sp3LearnDeviceFound : Window
    {
        public List<int> IndexList = new List<int>();
        public List<int> IndexList2 = new List<int>();
        public ObservableCollection<ItemCombSystem> areaList = new ObservableCollection<ItemCombSystem>();
        public bool IsCanceled = false;

        public Sp3LearnDeviceFound()
        {
            InitializeComponent();
            // cmb11 is moved and hidden at startup, yet its text is still the summary of the
            // checked areas.
            cmb11.Margin = new Thickness(146, 140, 0, 0);
            cmb11.Visibility = Visibility.Hidden;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsCanceled = true;
            Close();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            cmb11.Text = "";
            for (int a = 0; a < areaList.Count; a++)
            {
                if (areaList[a].IsChecked)
                {
                    cmb11.Text += (a + 1).ToString() + ",";
                }
            }
            int length = cmb11.Text.Length;
            if (length > 0)
            {
                // Drops the trailing comma. For example, checking items 0 and 2 gives "1,3," and
                // then "1,3". With nothing checked, the text stays empty.
                cmb11.Text = cmb11.Text.Remove(length - 1);
            }
        }
    }
}
