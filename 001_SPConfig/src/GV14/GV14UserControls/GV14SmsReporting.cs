/*
 * User control for GV14 SMS reporting; its only code builds the control from its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using SPConfig;
using SPConfig.GV14.Data;

namespace SPConfig.GV14.GV14UserControls
{
    /// <summary>
    /// Interaction logic for GV14SmsReporting.xaml
    /// </summary>
    public partial class GV14SmsReporting : System.Windows.Controls.UserControl
    {
        public GV14SmsReporting()
        {
            this.InitializeComponent();        
        }
    }
}
