/*
 * Shows the RS module list. The constructor makes the data object the XAML's binding source and
 * translates each column of dtgRsModules. GetDataContext returns that same object, so the panel
 * fills what the grid is bound to.
 */
using System.Windows.Controls;
using SPConfig.G16M.Data;

namespace SPConfig.G16M.G16mUserControls
{
    /// <summary>
    /// Interaction logic for G16mRsModulesListTab.xaml
    /// </summary>
    public partial class G16mRsModulesListTab : UserControl
    {
        private G16mRsModulesListTabData dataContext;

        public G16mRsModulesListTab()
        {
            InitializeComponent();

            dataContext = new G16mRsModulesListTabData();
            this.DataContext = dataContext;
            foreach (DataGridColumn col in dtgRsModules.Columns)
                Translator.SetDataGridColumnTranslation(col, Globals.Language, Globals.mainWindow.dt);
        }

        public G16mRsModulesListTabData GetDataContext
        {
            get { return dataContext; }
        }
    }
}
