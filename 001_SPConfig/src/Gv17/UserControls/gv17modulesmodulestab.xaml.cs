/*
 * Code-behind for a modules grid tab that creates its own Gv17ModulesModulesData, binds it as
 * DataContext and exposes it through GetDataContext. Key handlers limit what the editing text
 * boxes of dtgRsModules accept, choosing the rule by the display index of the first selected
 * cell's column. RowMouseEnter uses the module list and the checks on Globals.mainWindow.gv17 to
 * reset which ModuleTypeList entries are visible each time the pointer enters a row.
 */
namespace SPConfig.Gv17.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Data;
    using SP231.Validations;

    /// <summary>
    /// Full modules parameters tab array. 
    /// </summary>
    public partial class Gv17ModulesModulesTab {
        private Gv17ModulesModulesData dataContext;

        public Gv17ModulesModulesTab() {
            InitializeComponent();

            this.dataContext = new Gv17ModulesModulesData();
            this.DataContext = this.dataContext;
        }

        public Gv17ModulesModulesData GetDataContext {
            get {
                return this.dataContext;
            }
        }

        // Modules list
        private void dtgRsModules_PreviewKeyDown_1(object sender, KeyEventArgs e) {
            try
            {
                // Exact type match, so keys from any other element, TextBox subclasses included,
                // pass unfiltered.
                if (e.OriginalSource.GetType() != typeof(TextBox))
                {
                    return;
                }

                // This throws when no cell is selected; the empty catch then lets the key through.
                int columnIndex = this.dtgRsModules.SelectedCells[0].Column.DisplayIndex;

                if (columnIndex == 2) //GUID
                {
                    TextBox lastfocusedontb = (TextBox)e.OriginalSource;
                    // The limit is set again on whichever TextBox raised the key, so it follows
                    // the column being edited: 16 characters here, 24 and 28 below, with Space
                    // blocked in all three.
                    lastfocusedontb.MaxLength = 16;
                    e.Handled = (e.Key == Key.Space);
                }
                else if (columnIndex == 3) //Name
                {
                    TextBox lastfocusedontb = (TextBox)e.OriginalSource;
                    lastfocusedontb.MaxLength = 24;
                    e.Handled = (e.Key == Key.Space);
                }
                else if (columnIndex == 4) //Utilities Name
                {
                    TextBox lastfocusedontb = (TextBox)e.OriginalSource;
                    lastfocusedontb.MaxLength = 28;
                    e.Handled = (e.Key == Key.Space);
                }
            }
            catch { };
        }

        private void dtgRsModules_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox))
                {
                    return;
                }
                int columnIndex = this.dtgRsModules.SelectedCells[0].Column.DisplayIndex;

                if (columnIndex == 2) //GUID
                {
                    // Starts true so that a throw while reading the TextBox or validating rejects
                    // the character.
                    bool inputValidation = true;
                    try
                    {
                        TextBox lastfocusedontb = (TextBox)e.OriginalSource;
                        inputValidation = ValidationFunctions.GetColumnValidation(lastfocusedontb.Text, lastfocusedontb.CaretIndex, e.Text, "[^0-9A-Fa-f]");
                    }
                    catch { };
                    // A true result drops the typed text; other columns get no character filter.
                    e.Handled = inputValidation;
                }
            }
            catch { };
        }

        private void dtgRsModules_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void RowMouseEnter(object sender, MouseEventArgs args)
        {
            DataGridRow dr = sender as DataGridRow;
            if (dr == null)
                return;
            if (dr.Item is Gv17ModulesModulesData.RsModule)
            {
                // True when any row already has ModuleTypeId 1 or 2; an empty list gives false.
                bool rsisInList = GetDataContext.RsModulesList.Exists(x => (x.ModuleTypeId == 1 || x.ModuleTypeId == 2));
                // ModuleTypeList must hold at least four entries, since nothing here catches an
                // index error.
                if (rsisInList
                    || Globals.mainWindow.gv17.IsWp17AndFw(1, 20)
                    || Globals.mainWindow.gv17.IsAP114AndFw(1, 20)
                    || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
                {
                    GetDataContext.ModuleTypeList[1].IsVisible = false;
                    GetDataContext.ModuleTypeList[2].IsVisible = false;
                }
                else
                {
                    GetDataContext.ModuleTypeList[1].IsVisible = true;
                    string firmwareVer = Globals.mainWindow.gv17.CurrentFw;
                    // With no such module, entry 2 shows only if this check on CurrentFw with 1, 6
                    // passes.
                    if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(firmwareVer, 1, 6))
                    {
                        GetDataContext.ModuleTypeList[2].IsVisible = true;
                    } else
                    {
                        GetDataContext.ModuleTypeList[2].IsVisible = false;
                    }
                }

                // Entry 3 is decided apart from entries 1 and 2, so it can be visible while they
                // are hidden.
                if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 12) 
                    || Globals.mainWindow.gv17.IsWp17AndFw(1, 20)
                    || Globals.mainWindow.gv17.IsAP114AndFw(1, 20)
                    || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
                {
                    GetDataContext.ModuleTypeList[3].IsVisible = true;
                }
                else
                {
                    GetDataContext.ModuleTypeList[3].IsVisible = false;
                }

            }
        }
    }
}
