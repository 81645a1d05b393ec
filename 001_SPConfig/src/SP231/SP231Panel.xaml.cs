using System.Windows.Controls;

namespace SPConfig.SP231
{
    /// <summary>
    /// The SP231 module's panel and its screens. Nothing of the module is read into them: the
    /// screens' data hold no module values. The Save caption is reused by the partition dialog.
    /// </summary>
    public partial class SP231Panel : UserControl
    {
        public SP231Menu sp231Menu;

        public SP231Panel()
        {
            InitializeComponent();
            sp231Menu = new SP231Menu();
            ccSp231Menu.Content = sp231Menu;
            Translator.SetControlTranslation(btnSaveSp231, Globals.Language, Globals.mainWindow.dt);
            foreach (Control c in Globals.controlsForTranslateSP231)
            {
                Translator.SetControlTranslation(c, Globals.Language, Globals.mainWindow.dt);
            }
            foreach (DataGrid grid in Globals.datagridsForTranslateSP231)
            {
                foreach (DataGridColumn column in grid.Columns)
                {
                    Translator.SetDataGridColumnTranslation(column, Globals.Language, Globals.mainWindow.dt);
                }
            }
            Globals.PartitionsRecheck();
        }
    }
}
