/*
 * Creates one G16mSimCardConnectionTypeData when the control is built and makes it the control's
 * DataContext for the XAML bindings. GetDataContext returns that same instance to callers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SPConfig.G16M.Data;


namespace SPConfig.G16M.G16mUserControls
{
    /// <summary>
    /// Interaction logic for G16mSimCardConnectionType.xaml
    /// </summary>
    public partial class G16mSimCardConnectionType : UserControl
    {
        private G16mSimCardConnectionTypeData dataContext;

        public G16mSimCardConnectionType()
        {
            InitializeComponent();

            dataContext = new G16mSimCardConnectionTypeData();
            this.DataContext = dataContext;
        }

        public G16mSimCardConnectionTypeData GetDataContext
        {
            get { return dataContext; }
        }
    }
}
