/*
 * Backs the transmission-modules page of the CG17 configuration: it edits the RS module grid and
 * fills the module-type dropdown according to device type and firmware. Key and text handlers
 * limit what can be typed into serial and other text cells, and a lost-focus handler blocks
 * duplicate serials. When that check fails, it sets preventFocus and rowItemToFocus, which the
 * selection-changed handler then uses once to move the selection back to the serial cell. Edits to
 * columns 3 and 4 rebuild the zone, output and hardware lists on other pages. RecheckToDisableRows
 * and ReTextArea are public so other code can refresh row enabling and the area text.
 */
using SPConfig.CG17.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using SPConfig.SP231.Validations;
using ChangeConfig = SPConfig.TConfig.ChangeConfig;



namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for Cg17TransmitionModules.xaml
    /// </summary>
    public partial class Cg17TransmitionModules : UserControl
    {
        /// <summary>
        /// Created once in the constructor and also set as the WPF DataContext, so bindings and the
        /// GetDataContext property use the same object.
        /// </summary>
        Cg17TransmitionModulesData dataContext;
        public bool fwCg108AndMore;
        public bool preventInfinity;
        /// <summary>
        /// Set by the duplicate-serial check and cleared by the next SelectedCellsChanged event,
        /// which then moves the selection back to rowItemToFocus.
        /// </summary>
        private bool preventFocus = false;
        private Cg17TransmitionModulesData.RsModule rowItemToFocus;
        
        
        public Cg17TransmitionModules()
        {
            // Registers the grid in the global list of CG17 data grids that get translated, then
            // moves two group boxes to a fixed offset of 10 left and 220 top.
            InitializeComponent();
            Globals.datagridsForTranslateCG17.Add(dtgRsModules);
            grbFcModInterface2Grp.Margin = new Thickness(10, 220, 0, 0);
            grbTrMdTTLGroupbox.Margin = new Thickness(10, 220, 0, 0);

            dataContext = new Cg17TransmitionModulesData();
            this.DataContext = dataContext;
        }

        public Cg17TransmitionModulesData GetDataContext
        {
            get { return dataContext; }
        }

        
        /// <summary>
        /// Works only on text boxes in grid cells. The column is found from the first selected
        /// cell's DisplayIndex, so reordering columns changes which limit applies. With no selected
        /// cell, SelectedCells[0] throws and the outer catch ends the handler quietly.
        /// </summary>
        private void dtgRsModules_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox)) return;
                int columnIndex = dtgRsModules.SelectedCells[0].Column.DisplayIndex;



                TextBox txbNew;
                // Column 2 (serials) allows up to 16 characters, column 4 up to 23 and column 5 up
                // to 28. In all three, a Space key is marked handled so it never reaches the box.
                if (columnIndex == 2)// serials
                {
                    txbNew = (TextBox)e.OriginalSource;
                    txbNew.MaxLength = 16;
                    e.Handled = e.Key == Key.Space;

                }
                else if (columnIndex == 4)//nrs colums
                {
                    txbNew = (TextBox)e.OriginalSource;
                    txbNew.MaxLength = 23;
                    e.Handled = e.Key == Key.Space;
                }
                else if (columnIndex == 5)//holst colums
                {
                    txbNew = (TextBox)e.OriginalSource;
                    txbNew.MaxLength = 28;
                    e.Handled = e.Key == Key.Space;
                }

            }
            catch { return; }
        }

        /// <summary>
        /// Only column 2 is filtered here, and only to hexadecimal characters through the regex
        /// passed to GetColumnValidation. Its result goes straight into Handled, so true means the
        /// typed text is dropped.
        /// </summary>
        private void dtgRsModules_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int columnIndex = dtgRsModules.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 2)
                {
                    // Starts as true, so if the inner validation throws, the typed character is
                    // rejected. A source that is not a TextBox returns before Handled is set, so
                    // that input passes.
                    var reject = true;
                    try
                    {
                        if (e.OriginalSource.GetType() != typeof(TextBox)) return;
                        var txb = (TextBox)e.OriginalSource;
                        reject = ValidationFunctions.GetColumnValidation(txb.Text, txb.CaretIndex, e.Text, @"[^0-9A-Fa-f]");
                    }
                    catch { }
                    e.Handled = reject;
                }

            }
            catch { return; }

        }

        /// <summary>
        /// Runs as a cell editor is about to lose focus. For the serial column it checks that the
        /// edited row's serial is unique among rows of the same module type. For columns 3 and 4 it
        /// rebuilds the dependent lists on other pages.
        /// </summary>
        private void dtgRsModules_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            try
            {
                if (dtgRsModules.SelectedCells.Count == 0) return;
                DataGridCellInfo dataGridCellInfo = dtgRsModules.SelectedCells[0];
                int columnIndex = dataGridCellInfo.Column.DisplayIndex;
                if (columnIndex == 2)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox)) return;
                    var modifiedText = (TextBox)e.OriginalSource;

                    Cg17TransmitionModulesData.RsModule item = (Cg17TransmitionModulesData.RsModule)dtgRsModules.SelectedCells[0].Item;

                    for (int k = 0; k < GetDataContext.RsModulesList.Count; k++)
                    {
                        // Rows are matched by Slave, so the edited row is skipped by comparing
                        // Slave values. Rows whose ModuleTypeId is 0 are never checked.
                        if (GetDataContext.RsModulesList[k].Slave != item.Slave && item.ModuleTypeId != 0)
                        {
                            // A serial made only of '0' characters, or empty, trims to "" and is
                            // exempt. Example: if row A holds type 3 with "00AB" and row B is
                            // edited to type 3 with "00AB", B becomes "00A", the error box is
                            // shown, and focus is kept.
                            if (item.ModuleSN.Trim(new Char[] {'0'}) != "" && GetDataContext.RsModulesList[k].ModuleSN == item.ModuleSN && GetDataContext.RsModulesList[k].ModuleTypeId == item.ModuleTypeId)
                            {
                                // Dropping the last character makes the serial different at once.
                                // This assumes a non-empty serial, which the trim test above
                                // ensures.
                                item.ModuleSN = item.ModuleSN.Remove(item.ModuleSN.Length - 1);
                                System.Windows.Forms.MessageBox.Show(Translator.GetTranslation("msgModuleSnDublicate", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                // Handling the preview event keeps keyboard focus in the editor.
                                // preventFocus and rowItemToFocus let SelectedCellsChanged put the
                                // selection back on this row's serial cell.
                                e.Handled = true;
                                preventFocus = true;
                                rowItemToFocus = item;
                                return;
                                
                            }
                        }
                    }
                }
                // This is reached only when the serial check did not return early. Other pages
                // read these columns, so their zone, output and hardware lists are rebuilt from
                // the current module list.
                if(columnIndex == 3 || columnIndex == 4)
                {
                    Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.RemakeZoneList();
                    Globals.mainWindow.cg17.menuCg17.PgmOutput.GetDataContext.RemakeOutputList();
                    Globals.mainWindow.cg17.menuCg17.Sensors.GetDataContext.RemakeHardwareList();
                }

            }
            catch { return; }
        }

        /// <summary>
        /// Reads the module list through the main window's menu rather than dataContext. If any row
        /// has type 6, 7 or 20, every other row is disabled and those rows stay enabled; otherwise
        /// all rows are enabled.
        /// </summary>
        public void RecheckToDisableRows()
        {
            // FindIndex gives only the first match, so if the same type appears twice, only its
            // first row is exempt from disabling.
            int fuelIndx = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList.FindIndex(x => x.ModuleTypeId == 6);
            int fcIndx = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList.FindIndex(x => x.ModuleTypeId == 7);
            int mIndx = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList.FindIndex(x => x.ModuleTypeId == 20);
            bool onOff = true;
            if (fuelIndx >= 0 || fcIndx >= 0 || mIndx >= 0) onOff = false;
            for (int i = 0; i < Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList.Count; i++)
            {
                // Example: with type 7 at index 2 and no type 6 or 20, onOff is false, row 2 is
                // set enabled, and every other row is set disabled.
                if (i != fuelIndx && i != fcIndx && i != mIndx) Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList[i].RowEnabled = onOff;
                else Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList[i].RowEnabled = true;
            }

            // Fuel settings on the sensors page are shown exactly when some row has ModuleTypeId
            // 6.
            onOff = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList.Any(x => x.ModuleTypeId == 6);
            Globals.mainWindow.cg17.menuCg17.Sensors.ShowHideFuelSettings(onOff);
        }

        /// <summary>
        /// Despite the name, this returns true when any row has ModuleTypeId 7 or 20.
        /// </summary>
        public bool CheckIf0x03Or0x05selected()
        {

            for (int i = 0; i < GetDataContext.RsModulesList.Count; i++)
            {
                if (GetDataContext.RsModulesList[i].ModuleTypeId == 7 || GetDataContext.RsModulesList[i].ModuleTypeId == 20) return true;
            }

            return false;
        }

        public bool CheckIf0x05selected()
        {

            for (int i = 0; i < GetDataContext.RsModulesList.Count; i++)
            {
                if (GetDataContext.RsModulesList[i].ModuleTypeId == 20) return true;
            }

            return false;
        }

        /// <summary>
        /// Runs when the mouse enters a grid row and rebuilds the IsVisible flags of ModuleTypeList
        /// by index, so a row's type dropdown reflects the current device and module list. The
        /// blocks run in order and later ones overwrite earlier ones. For example, index 5 can be
        /// set here, hidden again for a '1' firmware-type symbol, and finally set by the FC or
        /// Sp3-xxx4 branch.
        /// </summary>
        private void RowMouseEnter(object sender, MouseEventArgs args)
        {
            DataGridRow senderDataGridRow = sender as DataGridRow;
            if (senderDataGridRow == null) return;
            if (senderDataGridRow.Item is Cg17TransmitionModulesData.RsModule)
            {
                //Hide FC Module and link pon/neon />
                bool showInOut = true;
                if (Globals.mainWindow.cg17.IsFcModule) showInOut = false;

                GetDataContext.ModuleTypeList[1].IsVisible = showInOut;
                GetDataContext.ModuleTypeList[2].IsVisible = showInOut;


                //multisensor ++ 
                string fw = Globals.mainWindow.cg17.CurrentFw;
                // Index 5 is offered only with fwCg108AndMore set, no row already of type 5, and a
                // device that is not Sp3V2, so type 5 can be chosen only once.
                bool multiSensorAlreadySelected = GetDataContext.RsModulesList.Exists(x => x.ModuleTypeId == 0x05);
                if (!fwCg108AndMore || multiSensorAlreadySelected || Globals.mainWindow.cg17.IsSp3V2) GetDataContext.ModuleTypeList[5].IsVisible = false;
                else GetDataContext.ModuleTypeList[5].IsVisible = true;

                bool logicAlreadySelected = GetDataContext.RsModulesList.Exists(x => x.ModuleTypeId == 15);
                // Index 15 is visible only when no row has type 15 and the device is Sp3V2.
                if (!(!logicAlreadySelected && Globals.mainWindow.cg17.IsSp3V2)) GetDataContext.ModuleTypeList[15].IsVisible = false;
                else GetDataContext.ModuleTypeList[15].IsVisible = true;
                //Hide 8 sirenu moduli jei sukonfigurjuotas tik 0x5 yrenu moduls, kitokiu atveju turi but pries pasirenkant nauja videoi panasiai
                bool hideSiren = GetDataContext.RsModulesList.Exists(x => x.ModuleTypeId == 0x08 || x.ModuleTypeId == 0x09);

                // Once any row holds type 8 or 9, both are hidden, which limits the list to one
                // module of either type.
                if (hideSiren)
                {
                    GetDataContext.ModuleTypeList[8].IsVisible = false;
                    GetDataContext.ModuleTypeList[9].IsVisible = false;
                }
                else if (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Sp3 || (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Cg17 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 13, false) || Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Cg17_21 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 8, false)))
                {
                    GetDataContext.ModuleTypeList[8].IsVisible = true;
                    GetDataContext.ModuleTypeList[9].IsVisible = true;
                    if (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Sp3)
                    {
                        GetDataContext.ModuleTypeList[9].IsVisible = false;
                    }
                }
                else
                {
                    GetDataContext.ModuleTypeList[8].IsVisible = false;
                    GetDataContext.ModuleTypeList[9].IsVisible = false;
                }

                /* Hide temperature and humidity -*/
                GetDataContext.ModuleTypeList[12].IsVisible = false;
                // 12, 13 and 19 start hidden, and only the later branches turn them on.
                GetDataContext.ModuleTypeList[13].IsVisible = false;
                GetDataContext.ModuleTypeList[19].IsVisible = false;
                /* show Temperature, Humidity and modulNC!!!  only from 1.12 version */
                if (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Sp3)
                {
                    // The same pattern as for types 8 and 9: any row of type 10, 11 or 19 hides 10
                    // and 11. Index 19 keeps the hidden state set above unless the firmware check
                    // with 1, 18 passes.
                    bool hideModulnc = GetDataContext.RsModulesList.Exists(x => x.ModuleTypeId == 10 || x.ModuleTypeId == 11 || x.ModuleTypeId == 19);
                    if (!hideModulnc)
                    {
                        GetDataContext.ModuleTypeList[10].IsVisible = true;
                        GetDataContext.ModuleTypeList[11].IsVisible = true;
                        if(Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 18, false)) GetDataContext.ModuleTypeList[19].IsVisible = true;
                    }
                    else
                    {
                        GetDataContext.ModuleTypeList[10].IsVisible = false;
                        GetDataContext.ModuleTypeList[11].IsVisible = false;
                    }

                    if (Globals.mainWindow.cg17.CheckFwTypeFourthSimbol('1'))
                    {
                        GetDataContext.ModuleTypeList[5].IsVisible = false;
                    }
                        
                    if (Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 12, false))
                    {
                        GetDataContext.ModuleTypeList[12].IsVisible = true;
                        GetDataContext.ModuleTypeList[13].IsVisible = true;
                    }
                }
                else
                {
                    /* Hide modulNC - be fw    */
                    GetDataContext.ModuleTypeList[10].IsVisible = false;
                    GetDataContext.ModuleTypeList[11].IsVisible = false;
                }

                // Example: an Sp3 that passes the firmware check with 1, 14 but not with 1, 15
                // shows 14 and hides 16 and 17.
                if (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 14, false))
                {
                    GetDataContext.ModuleTypeList[14].IsVisible = true;
                }
                else
                {
                    GetDataContext.ModuleTypeList[14].IsVisible = false;
                }

                /* Hide motion & door module for fw  1.15 sp3 & 0.18 */
                if (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 15, false))
                {
                    GetDataContext.ModuleTypeList[16].IsVisible = true;
                    GetDataContext.ModuleTypeList[17].IsVisible = true;
                }
                else
                {
                    GetDataContext.ModuleTypeList[16].IsVisible = false;
                    GetDataContext.ModuleTypeList[17].IsVisible = false;

                }
                // For Cg17 and Cg17_21 above the given firmware checks, this forces 13, 14, 16 and
                // 17 visible and overrides the Sp3-only choices made above.
                if ((Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Cg17 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 18, false)) || (Globals.mainWindow.cg17.moduleType == ChangeConfig.CG17.Cg17Type.Cg17_21 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 13, false)))
                {
                    GetDataContext.ModuleTypeList[13].IsVisible = true;
                    GetDataContext.ModuleTypeList[14].IsVisible = true;
                    GetDataContext.ModuleTypeList[16].IsVisible = true;
                    GetDataContext.ModuleTypeList[17].IsVisible = true;
                }
                /* End hiding module*/

                /* Glass break sp3/sp4 & xxx4*/
                bool show = false;
                // Index 18 is shown for IsSp3Andxxx4, or for IsSp3Fw116Andxxx2 when the current
                // firmware passes the check with 1, 16.
                if (Globals.mainWindow.cg17.IsSp3Andxxx4) show = true;
                if (Globals.mainWindow.cg17.IsSp3Fw116Andxxx2)
                    if (Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 16, false))
                        show = true;
                GetDataContext.ModuleTypeList[18].IsVisible = show;

                /* Fc modules only 4FC{x} */
                if (Globals.mainWindow.cg17.IsFcModule)
                {
                    // In this branch showInOut is always false, because it was cleared for FC
                    // modules at the start. So these entries are hidden while 12, 13, 14, 16 and
                    // 17 are forced visible, and IsSp4 then turns 10, 11, 18 and 19 back on.
                    GetDataContext.ModuleTypeList[3].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[5].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[6].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[8].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[9].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[10].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[11].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[12].IsVisible = true;
                    GetDataContext.ModuleTypeList[13].IsVisible = true;
                    GetDataContext.ModuleTypeList[14].IsVisible = true;
                    GetDataContext.ModuleTypeList[15].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[16].IsVisible = true;
                    GetDataContext.ModuleTypeList[17].IsVisible = true;
                    GetDataContext.ModuleTypeList[18].IsVisible = showInOut;
                    GetDataContext.ModuleTypeList[19].IsVisible = showInOut;
                    if(Globals.mainWindow.cg17.IsSp4)
                    {
                        GetDataContext.ModuleTypeList[10].IsVisible = true;
                        GetDataContext.ModuleTypeList[11].IsVisible = true;
                        GetDataContext.ModuleTypeList[18].IsVisible = true;
                        GetDataContext.ModuleTypeList[19].IsVisible = true;
                    }
                }
                else
                {
                    /* Hide 2 neon module only from sp3xxx4 */
                    if (Globals.mainWindow.cg17.IsSp3Andxxx4)
                    {
                        GetDataContext.ModuleTypeList[3].IsVisible = false;
                        GetDataContext.ModuleTypeList[5].IsVisible = false;
                    }
                } /* End Fc modules only 4FC{x}*/

            }
        }
        

        /// <summary>
        /// Consumes preventFocus once. It clears the selection and selects the remembered row in
        /// Columns[2]. That index is a collection index, while the checks above use DisplayIndex.
        /// </summary>
        private void dtgRsModules_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if(preventFocus)
            {
                preventFocus = false;
                dtgRsModules.SelectedCells.Clear();
                DataGridCellInfo dataGridCellInfoNew = new DataGridCellInfo(rowItemToFocus, dtgRsModules.Columns[2]);
                dtgRsModules.SelectedCells.Add(dataGridCellInfoNew);
            }
        }

        private void PreviewTextImputNumbers(object sender, TextCompositionEventArgs e)
        {

            // Rejects any typed text that contains a non-digit, so pasted text with mixed content
            // is blocked as a whole.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Ignoruojami tarpo simboliai.
        /// </summary>
        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            e.Handled = e.Key == Key.Space;
            /* if pressed space simbol ignored .*/
        }


        /// <summary>
        /// On focus loss, an empty box or one holding "0" is set to "1", so these fields never keep
        /// zero.
        /// </summary>
        private void txbEmptyToZero(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;
            if (txb.Text == "0" || txb.Text == "")
            {
                txb.Text = "1";
            }
        }

        private void txbNcsSlaveAdr_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;


            // Values above 63 are cut to 63 while typing, which keeps the range at 1..63 together
            // with the rule above. The caret is moved to the end so typing continues after the
            // clamped value. Pasted text that is no number is left to the binding.
            int value;
            if (int.TryParse(txb.Text, out value) && value > 63)
            {
                txb.Text = "63";
                txb.Focus();
                txb.CaretIndex = txb.Text.Length;
            }
        }

        /// <summary>
        /// Any area check box change rebuilds the comma-separated area text.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ReTextArea();
        }

        /// <summary>
        /// An empty lockout box is set to "0" on focus loss, Focus is called on it again, and the
        /// caret goes to the end.
        /// </summary>
        private void txbKeyPatLockout_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;

            if (txb.Text == "")
            {
                txb.Text = "0";
                txb.Focus();
                txb.CaretIndex = txb.Text.Length;
            }
        }

        /// <summary>
        /// Same rule as the handler above, for the second box that uses it.
        /// </summary>
        private void txbKeyPatLockout_Copy_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txb = (TextBox)e.OriginalSource;

            if (txb.Text == "")
            {
                txb.Text = "0";
                txb.Focus();
                txb.CaretIndex = txb.Text.Length;
            }
        }

        /// <summary>
        /// Builds AreaTextTll from the 1-based positions of checked areas. Example: with areas 1
        /// and 3 checked, it builds "1,3," and then trims it to "1,3". With none checked it stays
        /// "".
        /// </summary>
        public void ReTextArea()
        {
            GetDataContext.AreaTextTll = "";
            //AreaListTll
            for (int i = 0; i < GetDataContext.AreaListTll.Count; i++)
            {
                if (GetDataContext.AreaListTll[i].IsChecked) GetDataContext.AreaTextTll += (i + 1) + ",";
            }

            
            int length = GetDataContext.AreaTextTll.Length;
            // Removes only the trailing comma. The length test skips the removal when the text is
            // empty, where Remove(-1) would throw.
            if (length > 0) GetDataContext.AreaTextTll = GetDataContext.AreaTextTll.Remove(length - 1);
        }
    }
}
