/*
 * Builds the modules control and collapses its parameters and doors tabs as soon as
 * InitializeComponent returns, so both tabs start hidden.
 */
using SPConfig.Gv17.Data;
using System.Windows;
using System.Windows.Controls;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17Modules.xaml
    /// </summary>
    public partial class Gv17Modules : UserControl
    {
        
        public Gv17Modules()
        {
            InitializeComponent();
            tbiModulesParametersTab.Visibility = Visibility.Collapsed;
            tbiModulesDoorsTab.Visibility = Visibility.Collapsed;
        }
        
    }
}
