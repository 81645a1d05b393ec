/*
 * Code-behind for a zone grid. The constructor adds the grid dtgRsModules to a list shared through
 * Globals and sets a new G16FZonesData as the DataContext. When the pointer enters a zone row, one
 * entry of the data's type list is shown or hidden according to that zone's HwType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.CG17.Data;
using Xceed.Wpf.Toolkit;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for Zones.xaml
    /// </summary>
    public partial class G16FZone : UserControl
    {
        private G16FZonesData dataContext;

        public G16FZone()
        {
            InitializeComponent();
            // Every constructed instance adds its own grid to this shared list.
            Globals.datagridsForTranslateCG17.Add(dtgRsModules);
            dataContext = new G16FZonesData();
            DataContext = dataContext;
        }

        public G16FZonesData GetDataContext { get { return dataContext; } set { dataContext = value; } }

        /// <summary>
        /// Rows whose item is not a Cg17ZoneSettingsData.Zone leave the type list unchanged.
        /// </summary>
        private void RowMouseEnter(object sender, MouseEventArgs args)
        {
            var row = sender as DataGridRow;
            if (row == null)
            {
                return;
            }
            if (row.Item is Cg17ZoneSettingsData.Zone)
            {
                var zone = row.Item as Cg17ZoneSettingsData.Zone;
                // The third TypeList entry is hidden when HwType is above zero and shown
                // otherwise; HwType 1 hides it, 0 shows it.
                if (zone.HwType > 0)
                {
                    GetDataContext.TypeList[2].IsVisible = false;
                }
                else
                {
                    GetDataContext.TypeList[2].IsVisible = true;
                }
            }
        }

        private void dtgRsModules_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {

        }

        private void dtgRsModules_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {

        }

    }
}
