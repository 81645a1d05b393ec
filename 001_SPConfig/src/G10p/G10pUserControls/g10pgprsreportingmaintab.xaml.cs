/*
 * Code-behind for a WPF user control; its constructor loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPConfig.G10p.G10pUserControls
{
    /// <summary>
    /// Interaction logic for G10pGprsReportingMainTab.xaml
    /// </summary>
    public partial class G10pGprsReportingMainTab : UserControl
    {
        public G10pGprsReportingMainTab()
        {
            // Named XAML elements remain null until this call.
            InitializeComponent();
        }
    }
}
