/*
 * Code-behind for the SP231 partitions tab: a DataGrid bound to an SP231SystemPartitionsTabData
 * instance, plus a row of enable checkboxes for partitions 1 to 8. The constructor publishes the
 * grid, the checkboxes and the labels through Globals so other code can recheck and translate
 * them. Key, text and focus handlers keep the numeric cells in range while editing. A double click
 * on a row opens a modal popup filled from that row, and its Save handler writes the values back
 * into the same row object. Unchecking an enable checkbox is refused while CheckIfUsed finds a
 * user, a wireless assignment, a zone or a schedule that still references that partition.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SPConfig.SP231.Data;
using System.Collections.ObjectModel;

namespace SPConfig.SP231.SP231UserControls
{
    /// <summary>
    /// class for System partitions tab in SP231
    /// </summary>
    public partial class SP231SystemPartitionsTab : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Tab data created in the constructor and used as DataContext; the grid rows are its
        /// SettingsList entries and the getter below hands the same instance to other code.
        /// </summary>
        SP231SystemPartitionsTabData systemPartitionsTabData;
        /// <summary>
        /// Row being edited in the popup. RowDoubleClick sets it and btnSave_click writes into it,
        /// so the two must run as a pair for the same row.
        /// </summary>
        SP231SystemPartitionsTabData.Settings rowItem;
        /// <summary>
        /// Popup for the current edit; a new one is built on each double click and set to null
        /// after a save.
        /// </summary>
        SP231SystemPartitionsTabPopup sp231SystemPartitionsTabPopup;

        /// <summary>
        /// Filled only by CheckIfUsed and read by PartitionEnableClick to choose the error message.
        /// CheckIfUsed clears all four first and returns at the first match, so at most one holds a
        /// value after a call.
        /// </summary>
        string uncheckedUser = null;
        string uncheckedZone = null;
        string uncheckedPartitionWirless = null;
        string uncheckedSchedule=null;

        public SP231SystemPartitionsTab()
        {
            InitializeComponent();

            // All three handlers sit on the same grid, so every paste into it runs all three in
            // turn; each passes Globals.CheckPasteGrid a different column index (3, 4, 5) with the
            // same pattern that matches non-digit runs.
            DataObject.AddPastingHandler(dtgSystemPartitions, new DataObjectPastingEventHandler((sender, e) =>
            {
                Globals.CheckPasteGrid(sender, e, "[^0-9]+", 3);
            }));
            DataObject.AddPastingHandler(dtgSystemPartitions, new DataObjectPastingEventHandler((sender, e) =>
            {
                Globals.CheckPasteGrid(sender, e, "[^0-9]+", 4);
            }));
            DataObject.AddPastingHandler(dtgSystemPartitions, new DataObjectPastingEventHandler((sender, e) =>
            {
                Globals.CheckPasteGrid(sender, e, "[^0-9]+", 5);
            }));

            // The data object must exist before it becomes the DataContext, or the grid bindings
            // would resolve against null.
            systemPartitionsTabData = new SP231SystemPartitionsTabData();
            this.DataContext = systemPartitionsTabData;

            // The order of the checkboxes matters: index 0 is partition 1 and index 7 is partition
            // 8. RowDoubleClick reads indexes 1 to 7 as partitions 2 to 8.
            Globals.partitionsGrid = dtgSystemPartitions;
            Globals.partitionsCheckboxs = new List<CheckBox>();
            Globals.partitionsCheckboxs.Add(chbP1);
            Globals.partitionsCheckboxs.Add(chbP2);
            Globals.partitionsCheckboxs.Add(chbP3);
            Globals.partitionsCheckboxs.Add(chbP4);
            Globals.partitionsCheckboxs.Add(chbP5);
            Globals.partitionsCheckboxs.Add(chbP6);
            Globals.partitionsCheckboxs.Add(chbP7);
            Globals.partitionsCheckboxs.Add(chbP8);

            // Registers the grid and the labels so the language switch can translate them later.
            Globals.datagridsForTranslateSP231.Add(dtgSystemPartitions);

            Globals.controlsForTranslateSP231.Add(lblP1);
            Globals.controlsForTranslateSP231.Add(lblP2);
            Globals.controlsForTranslateSP231.Add(lblP3);
            Globals.controlsForTranslateSP231.Add(lblP4);
            Globals.controlsForTranslateSP231.Add(lblP5);
            Globals.controlsForTranslateSP231.Add(lblP6);
            Globals.controlsForTranslateSP231.Add(lblP7);
            Globals.controlsForTranslateSP231.Add(lblP8);
            Globals.controlsForTranslateSP231.Add(lblPartitionEnable);
        }
        /// <summary>
        /// getter for System partitions tab data
        /// </summary>
        public SP231SystemPartitionsTabData GetSP231SystemPartitionsTabData
        {
            get
            {
                return systemPartitionsTabData;
            }
        }

        //grid cells characters validation
        private void dtgSystemPartitions_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // DisplayIndex is the on-screen column position, so moving columns changes which
                // rule applies. With no selected cell, or when the key comes from something other
                // than a TextBox, the access or the cast throws and the empty catch drops the key
                // rule.
                int columnIndex = dtgSystemPartitions.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 1)
                {
                    //User name max length 16
                    var textBox = (System.Windows.Controls.TextBox)e.OriginalSource;
                    textBox.MaxLength = 16;
                }
                if (columnIndex == 3 || columnIndex == 4)
                {
                    var textBox = (System.Windows.Controls.TextBox)e.OriginalSource;
                    textBox.MaxLength = 3;
                    // Spaces are rejected on key down for the numeric columns; the digit filter in
                    // PreviewTextInput covers typed characters.
                    e.Handled = e.Key == System.Windows.Input.Key.Space;
                }
                if (columnIndex == 5)
                {
                    var textBox = (System.Windows.Controls.TextBox)e.OriginalSource;
                    textBox.MaxLength = 5;
                    e.Handled = e.Key == System.Windows.Input.Key.Space;
                }
            }
            catch (Exception) { }
            
        }
        private void dtgSystemPartitions_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Columns 3, 4 and 5 take digits only. For example, typing "7" passes, while "a"
            // matches the non-digit pattern, so the input is marked handled and dropped.
            int columnIndex = dtgSystemPartitions.SelectedCells[0].Column.DisplayIndex;
            if (columnIndex == 3 || columnIndex == 4 || columnIndex == 5)
            {
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("[^0-9]+");
                e.Handled = rx.IsMatch(e.Text);
            }
        }
        private void dtgSystemPartitions_Sorting(object sender, System.Windows.Controls.DataGridSortingEventArgs e)
        {
            // Sorting fires before the rows are reordered, so the recheck is queued on the
            // dispatcher to run after the sort completes.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Globals.PartitionsRecheck();
            }));
        }
        //maximum input 1-255 for bell squwak and dial pop up 1-900
        private void dtgSystemPartitions_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Runs after each key, so an over-range value is clamped while the user is still
                // typing. For example, typing "300" in column 3 or 4 becomes "255". The caret is
                // moved to the end so typing continues after the clamped text.
                int columnIndex = dtgSystemPartitions.SelectedCells[0].Column.DisplayIndex;
                //max 255
                if (columnIndex == 3)
                {
                    try
                    {
                        var textBox = (System.Windows.Controls.TextBox)e.OriginalSource;
                        // The empty-text check comes before Convert.ToInt32 so a cleared cell is
                        // left alone here; any other parse failure is swallowed by the inner
                        // catch.
                        if (textBox.Text != "" && Convert.ToInt32(textBox.Text) > 255)
                        {
                            textBox.Text = 255.ToString();
                            textBox.Focus();
                            textBox.CaretIndex = textBox.Text.Length;
                        }
                    }
                    catch (Exception) { }
                }
                //max 255
                if (columnIndex == 4)
                {
                    try
                    {
                        var textBox = (System.Windows.Controls.TextBox)e.OriginalSource;
                        if (textBox.Text != "" && Convert.ToInt32(textBox.Text) > 255)
                        {
                            textBox.Text = 255.ToString();
                            textBox.Focus();
                            textBox.CaretIndex = textBox.Text.Length;
                        }
                    }
                    catch (Exception) { }
                }
                //max 65535 , grade1 max 900
                if (columnIndex == 5)
                {
                    try
                    {
                        var textBox = (System.Windows.Controls.TextBox)e.OriginalSource;
                        if (textBox.Text != "")
                        {
                            // Column 5 has an upper limit of 65535 normally and 900 when
                            // Globals.grade is set. For example, "1000" stays as typed without
                            // grade and becomes "900" with it.
                            if (!Globals.grade)
                            {
                                if (Convert.ToInt32(textBox.Text) > 65535)
                                {
                                    textBox.Text = 65535.ToString();
                                    textBox.Focus();
                                    textBox.CaretIndex = textBox.Text.Length;
                                }
                            }
                            else
                            {
                                if (Convert.ToInt32(textBox.Text) > 900)
                                {
                                    textBox.Text = 900.ToString();
                                    textBox.Focus();
                                    textBox.CaretIndex = textBox.Text.Length;
                                }
                            }
                        }
                        else
                        {
                            // A cleared column 5 is filled with "0" at once, so the cell never
                            // stays empty while it has focus.
                            textBox.Text = 0.ToString();
                            textBox.Focus();
                            textBox.CaretIndex = textBox.Text.Length;
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }
        //if value is empty set 1 second for entry,exit
        //if value is empty or less then 90 for dial pop up
        private void dtgSystemPartitions_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // Without a selected cell there is no column to check, so focus is allowed to
                // leave with no changes.
                if (dtgSystemPartitions.SelectedCells.Count == 0) return;

                int columnIndex = dtgSystemPartitions.SelectedCells[0].Column.DisplayIndex;

                //bell squwak & dial pop up
                if ((columnIndex == 4 || columnIndex == 3))
                {
                    // Only TextBox sources are corrected; focus changes from other elements in the
                    // cell are ignored.
                    if (e.OriginalSource.GetType() != typeof(TextBox)) return;

                    var textBox = (TextBox)e.OriginalSource;

                    // Sets the lower limit of 1 for columns 3 and 4 when the cell loses focus. For
                    // example, "" or "0" becomes "1", so together with the key-up clamp the range
                    // is 1 to 255.
                    if (textBox.Text == "" || Convert.ToInt32(textBox.Text) < 1)
                    {
                        textBox.Text = 1.ToString();
                    }
                }
                //dial pop up
                else if (columnIndex == 5)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox)) return;

                    var textBox = (TextBox)e.OriginalSource;

                    // Only with Globals.grade is there a lower limit of 90 for column 5, making
                    // the range 90 to 900 (for example, "45" becomes "90"). Without grade, only
                    // the key-up rule applies, so the range is 0 to 65535.
                    if(Globals.grade)
                        if (Convert.ToInt32(textBox.Text)<90)
                        {
                            textBox.Text = 90.ToString();
                        }
                }
            }
            catch (Exception)
            {
            }
        }
        
        //popup double click
        private void RowDoubleClick(object sender, RoutedEventArgs e)
        {
            //get the row
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // Walks up the visual tree from the clicked element. Double clicks on headers or empty
            // grid space have no DataGridCell ancestor and are ignored.
            while ((dep != null) && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null)
                return;

            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            // row.Item is the bound Settings object itself, so edits made through rowItem change
            // the grid's data directly.
            DataGridRow row = dep as DataGridRow;

            // rowIndex is the row's place in the list, so the partition number (rowIndex + 1)
            // stays right after sorting.
            rowItem = (SP231SystemPartitionsTabData.Settings)row.Item;
            int rowIndex = systemPartitionsTabData.SettingsList.IndexOf(rowItem);

            // A fresh popup per double click; nothing from an earlier edit carries over.
            sp231SystemPartitionsTabPopup = new SP231SystemPartitionsTabPopup();

            //set controls values here

            sp231SystemPartitionsTabPopup.lblPartEnable.Content = Translator.GetTranslation("lblPartEnable", Globals.Language, Globals.mainWindow.dt);            
            // Each label and group header is translated with the current Globals.Language from the
            // main window's translation table.
            sp231SystemPartitionsTabPopup.lblPartName.Content = Translator.GetTranslation("lblPartName", Globals.Language, Globals.mainWindow.dt);

            sp231SystemPartitionsTabPopup.grbPartitionTimes.Header = Translator.GetTranslation("lblPartitionTimes", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPartEntryTime.Content = Translator.GetTranslation("lblPartEntryTime", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPartExitTime.Content = Translator.GetTranslation("lblPartExitTime", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPartBellSquawk.Content = Translator.GetTranslation("lblPartBellSquawk", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPartBellDuration.Content = Translator.GetTranslation("lblPartBellDuration", Globals.Language, Globals.mainWindow.dt);

            sp231SystemPartitionsTabPopup.grbPartOpt.Header = Translator.GetTranslation("lblPartOpt", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblAllowArMDis.Content = Translator.GetTranslation("lblAllowArMDis", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblInputMode.Content = Translator.GetTranslation("lblInputMode", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblRemoteReARM.Content = Translator.GetTranslation("lblRemoteReARM", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblDialPop.Content = Translator.GetTranslation("lblDialPop", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart1.Content = Translator.GetTranslation("lblPart1", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart2.Content = Translator.GetTranslation("lblPart2", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart3.Content = Translator.GetTranslation("lblPart3", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart4.Content = Translator.GetTranslation("lblPart4", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart5.Content = Translator.GetTranslation("lblPart5", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart6.Content = Translator.GetTranslation("lblPart6", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart7.Content = Translator.GetTranslation("lblPart7", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.lblPart8.Content = Translator.GetTranslation("lblPart8", Globals.Language, Globals.mainWindow.dt);

            sp231SystemPartitionsTabPopup.grbPartArmDisOpt.Header = Translator.GetTranslation("lblPartArmDisOpt", Globals.Language, Globals.mainWindow.dt);
                    // These translations are format strings filled with the one-based partition
                    // number. For example, the third row in SettingsList (rowIndex 2) shows 3.
                    string strC = Translator.GetTranslation("lblPartAutoArm", Globals.Language, Globals.mainWindow.dt);
                    sp231SystemPartitionsTabPopup.lblPartAutoArm.Content = String.Format(strC, rowIndex + 1);

                    strC = Translator.GetTranslation("lblAutoDisarm", Globals.Language, Globals.mainWindow.dt);
                    sp231SystemPartitionsTabPopup.lblAutoDisarm.Content = String.Format(strC, rowIndex + 1);

                    strC = Translator.GetTranslation("lblPartSettingsTitle", Globals.Language, Globals.mainWindow.dt);
            sp231SystemPartitionsTabPopup.Title = String.Format(strC, rowIndex + 1);           

            // Copies the row's values into the popup controls. Names are paired as they stand, for
            // example chbAllowReARM takes RemDP.
            sp231SystemPartitionsTabPopup.chbEnable.IsChecked = rowItem.Enable;
            sp231SystemPartitionsTabPopup.txbName.Text = rowItem.Name;
            sp231SystemPartitionsTabPopup.txbEntryTime.Text = rowItem.Entry.ToString();
            sp231SystemPartitionsTabPopup.txbExitTime.Text = rowItem.Exit.ToString();
            sp231SystemPartitionsTabPopup.txbBell.Text = rowItem.Bell.ToString();
            sp231SystemPartitionsTabPopup.chbSquawk.IsChecked = rowItem.Squawk;
            sp231SystemPartitionsTabPopup.chbRemArm.IsChecked = rowItem.RemARM;
            sp231SystemPartitionsTabPopup.chbAllowReARM.IsChecked = rowItem.RemDP;
            sp231SystemPartitionsTabPopup.chbDial.IsChecked = rowItem.Dial;

            sp231SystemPartitionsTabPopup.partsValues = rowItem.PartsValues;

            // Reads the first eight entries of PartsValues, so the array must hold at least eight
            // values.
            sp231SystemPartitionsTabPopup.chbP1.IsChecked = rowItem.PartsValues[0];
            sp231SystemPartitionsTabPopup.chbP2.IsChecked = rowItem.PartsValues[1];
            sp231SystemPartitionsTabPopup.chbP3.IsChecked = rowItem.PartsValues[2];
            sp231SystemPartitionsTabPopup.chbP4.IsChecked = rowItem.PartsValues[3];
            sp231SystemPartitionsTabPopup.chbP5.IsChecked = rowItem.PartsValues[4];
            sp231SystemPartitionsTabPopup.chbP6.IsChecked = rowItem.PartsValues[5];
            sp231SystemPartitionsTabPopup.chbP7.IsChecked = rowItem.PartsValues[6];
            sp231SystemPartitionsTabPopup.chbP8.IsChecked = rowItem.PartsValues[7];

            // The Dial option stays editable only when the row has RemARM set and
            // Globals.dialPartitions is true; otherwise it is shown but locked.
            if (!rowItem.RemARM || !Globals.dialPartitions)
            {
                sp231SystemPartitionsTabPopup.chbDial.IsEnabled = false;
            }          

            ObservableCollection<string> modeList = new ObservableCollection<string>();
            
            // The combo gets the OcModeValue strings in modeList order, because SelectedIndex is
            // set from rowItem.OcModeIndex and saved back the same way. The two lists must stay in
            // the same order.
            for (int i = 0; i < systemPartitionsTabData.modeList.Count; i++)
            {
                modeList.Add(systemPartitionsTabData.modeList[i].OcModeValue);
            }

            sp231SystemPartitionsTabPopup.cmbOCMode.ItemsSource = modeList;

            sp231SystemPartitionsTabPopup.cmbOCMode.SelectedIndex = rowItem.OcModeIndex;

            // Copies the main-tab enabled state for partitions 2 to 8 (indexes 1 to 7) into the
            // popup. Index 0 is not set here.
            for (int i = 1; i < 8; i++)
            {
                sp231SystemPartitionsTabPopup.partsStatus[i] = Globals.partitionsCheckboxs[i].IsEnabled;
            }

            //disable enable when is part1
            if (rowIndex == 0)
            {
                // Partition 1 (rowIndex 0) cannot be disabled from the popup.
                sp231SystemPartitionsTabPopup.chbEnable.IsEnabled = false;
            }

            //hide partitions disable in main tab
            if (Globals.partitionsCheckboxs[1].IsChecked!=true)
            {
                // A partition whose main-tab checkbox is unchecked or null is hidden in the popup.
                // Hidden keeps its layout space, so the other rows do not shift. Partition 1 is
                // never hidden.
                sp231SystemPartitionsTabPopup.lblPart2.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP2.Visibility = Visibility.Hidden;
            }
            if (Globals.partitionsCheckboxs[2].IsChecked != true)
            {
                sp231SystemPartitionsTabPopup.lblPart3.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP3.Visibility = Visibility.Hidden;
            }
            if (Globals.partitionsCheckboxs[3].IsChecked != true)
            {
                sp231SystemPartitionsTabPopup.lblPart4.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP4.Visibility = Visibility.Hidden;
            }
            if (Globals.partitionsCheckboxs[4].IsChecked != true)
            {
                sp231SystemPartitionsTabPopup.lblPart5.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP5.Visibility = Visibility.Hidden;
            }
            if (Globals.partitionsCheckboxs[5].IsChecked != true)
            {
                sp231SystemPartitionsTabPopup.lblPart6.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP6.Visibility = Visibility.Hidden;
            }
            if (Globals.partitionsCheckboxs[6].IsChecked != true)
            {
                sp231SystemPartitionsTabPopup.lblPart7.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP7.Visibility = Visibility.Hidden;
            }
            if (Globals.partitionsCheckboxs[7].IsChecked!=true)
            {
                sp231SystemPartitionsTabPopup.lblPart8.Visibility = Visibility.Hidden;
                sp231SystemPartitionsTabPopup.chbP8.Visibility = Visibility.Hidden;
            }

            // One-based partition number for the popup's own use.
            sp231SystemPartitionsTabPopup.rowIndex = rowIndex + 1;

            // These popup methods are called only after every control has been filled with the
            // row's values.
            sp231SystemPartitionsTabPopup.DisableOrEnableControls();
            sp231SystemPartitionsTabPopup.EnDisInput();

            sp231SystemPartitionsTabPopup.btnSave.Content = Globals.mainWindow.sp231.btnSaveSp231.Content;
            // Save is wired to this popup instance only. ShowDialog blocks until the popup closes;
            // closing it any other way leaves rowItem unchanged.
            sp231SystemPartitionsTabPopup.btnSave.Click += new RoutedEventHandler(btnSave_click);
            sp231SystemPartitionsTabPopup.Owner = Globals.mainWindow;
            sp231SystemPartitionsTabPopup.ShowDialog();
        }
        //popup ok button click event
        private void btnSave_click(object sender, RoutedEventArgs e)
        {
            // Writes every popup value back into the same Settings object. Entry and Exit are
            // parsed as int and Bell as UInt16, so Bell ranges from 0 to 65535. P1 to P8 are set
            // one by one from the eight checkboxes.
            rowItem.Enable = sp231SystemPartitionsTabPopup.chbEnable.IsChecked.Value;
            rowItem.Name = sp231SystemPartitionsTabPopup.txbName.Text;
            rowItem.Entry = int.Parse(sp231SystemPartitionsTabPopup.txbEntryTime.Text);
            rowItem.Exit = int.Parse(sp231SystemPartitionsTabPopup.txbExitTime.Text);
            rowItem.Bell = UInt16.Parse(sp231SystemPartitionsTabPopup.txbBell.Text);
            rowItem.Squawk = sp231SystemPartitionsTabPopup.chbSquawk.IsChecked.Value;
            rowItem.RemARM = sp231SystemPartitionsTabPopup.chbRemArm.IsChecked.Value;
            rowItem.RemDP = sp231SystemPartitionsTabPopup.chbAllowReARM.IsChecked.Value;
            rowItem.Dial = sp231SystemPartitionsTabPopup.chbDial.IsChecked.Value;
            rowItem.P1 = sp231SystemPartitionsTabPopup.chbP1.IsChecked.Value;
            rowItem.P2 = sp231SystemPartitionsTabPopup.chbP2.IsChecked.Value;
            rowItem.P3 = sp231SystemPartitionsTabPopup.chbP3.IsChecked.Value;
            rowItem.P4 = sp231SystemPartitionsTabPopup.chbP4.IsChecked.Value;
            rowItem.P5 = sp231SystemPartitionsTabPopup.chbP5.IsChecked.Value;
            rowItem.P6 = sp231SystemPartitionsTabPopup.chbP6.IsChecked.Value;
            rowItem.P7 = sp231SystemPartitionsTabPopup.chbP7.IsChecked.Value;
            rowItem.P8 = sp231SystemPartitionsTabPopup.chbP8.IsChecked.Value;
            rowItem.OcModeIndex=sp231SystemPartitionsTabPopup.cmbOCMode.SelectedIndex;
           
            // Rechecks the partition state after the row changes, then closes the popup and drops
            // the reference so the next double click starts clean.
            Globals.PartitionsRecheck();
            sp231SystemPartitionsTabPopup.Close();
            sp231SystemPartitionsTabPopup = null;
        }
        
        //on checkbox header is clicked
        private void clmEnable_Handler(object sender, RoutedEventArgs e)
        {
            // Clicking the Enable column's header checkbox also triggers a recheck.
            Globals.PartitionsRecheck();
        }
        /// <summary>
        /// Checkboxes at top mini grid for partition enabling click event
        /// </summary>
        /// <param name="sender">checkbox</param>
        /// <param name="e">event</param>
        private void PartitionEnableClick(object sender, RoutedEventArgs e)
        {
            // Only unchecking is validated; checking a partition goes straight to the recheck.
            var chb = sender as CheckBox;
            if ((bool)chb.IsChecked == false)
            {
                // Takes the partition from the checkbox name. For chbP3, Substring(3, 2) gives
                // "P3", used as a User property name, and Substring(4, 1) gives "3", parsed to 3.
                // This works only for one-digit partition numbers.
                string partitionName = chb.Name.Substring(3, 2);
                int partitionNum = Int32.Parse(chb.Name.Substring(4, 1));

                // When the partition is still referenced, the box is checked again and an error
                // names the first match found. The return skips the recheck because nothing
                // changed.
                if (CheckIfUsed(partitionName, partitionNum) == true)
                {
                    chb.IsChecked = true;

                    string str = "";

                    if (!string.IsNullOrEmpty(uncheckedUser))
                    {
                        str = Translator.GetTranslation("msgPartitionUsedByUser", Globals.Language, Globals.mainWindow.dt) + "  " + uncheckedUser;
                        MessageBox.Show(str, Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (!string.IsNullOrEmpty(uncheckedPartitionWirless))
                    {
                        // A wireless assignment reuses the user message, followed by that user's
                        // UserType.
                        str = Translator.GetTranslation("msgPartitionUsedByUser", Globals.Language, Globals.mainWindow.dt) + "  " + uncheckedPartitionWirless;
                        MessageBox.Show(str, Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (!string.IsNullOrEmpty(uncheckedSchedule))
                    {
                        str = Translator.GetTranslation("msgPartitionUsedBySchedule", Globals.Language, Globals.mainWindow.dt) + "  " + uncheckedSchedule;
                        MessageBox.Show(str, Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        // The final branch is used when a zone matched, since the other three
                        // fields are empty.
                        str = Translator.GetTranslation("msgPartitionUsedByZone", Globals.Language, Globals.mainWindow.dt) + "  " + uncheckedZone;
                        MessageBox.Show(str, Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return;
                }
            }

            Globals.PartitionsRecheck();
        }
        /// <summary>
        /// check if partition is used
        /// </summary>
        /// <param name="partitionName">partition name</param>
        /// <param name="partitionNum">partition number</param>
        /// <returns>true or false</returns>
        private bool CheckIfUsed(string partitionName, int partitionNum)
        {
            // Clears results from any earlier call so a stale name cannot select the wrong
            // message.
            uncheckedUser = null;
            uncheckedZone = null;
            uncheckedPartitionWirless=null;
            uncheckedSchedule = null;

            //casting parent window
            var tmpUserTab = (SP231Users)Globals.mainWindow.sp231.sp231Menu.GetMenuItems["lmiUsersSP231"];

            bool tmpResult;
            for (int i = 0; i < tmpUserTab.GetSP231UsersData.UsersList.Count; i++)
            {
                // Reads the User's bool property named after the partition by reflection, for
                // example "P3". Every User must expose P1 to P8 as bool properties.
                tmpResult = (bool)typeof(User).GetProperty(partitionName).GetValue(tmpUserTab.GetSP231UsersData.UsersList[i], null);
                if (tmpResult)
                {
                    uncheckedUser = tmpUserTab.GetSP231UsersData.UsersList[i].UserType;
                    return true;
                }

                // The keyfob, dial, iButton and RF fields hold one-based partition numbers, so
                // they are compared with partitionNum as it is.
                if (tmpUserTab.GetSP231UsersData.UsersList[i].RfKeyfob == partitionNum ||
                    tmpUserTab.GetSP231UsersData.UsersList[i].DialP == partitionNum||
                    tmpUserTab.GetSP231UsersData.UsersList[i].IbuttP == partitionNum||
                    tmpUserTab.GetSP231UsersData.UsersList[i].RFP == partitionNum)
                {
                    uncheckedPartitionWirless=tmpUserTab.GetSP231UsersData.UsersList[i].UserType;

                    return true;
                }
            }
            
            // Zone PartsIndex is compared with partitionNum directly, while schedule PartsIndex
            // below gets +1 first. For partition 3, a zone with PartsIndex 3 matches, and so does
            // a schedule with PartsIndex 2.
            var tmpZonesSettingsTab = (SP231ZonesSettingsTab)Globals.mainWindow.sp231.sp231Menu.GetTabItems["tbiZonesSettingsTabSP231"];
            
            for (int i = 0; i < tmpZonesSettingsTab.GetSP231ZonesSettingsTabData.SettingsList.Count; i++)
            {
                if (tmpZonesSettingsTab.GetSP231ZonesSettingsTabData.SettingsList[i].PartsIndex == partitionNum)
                {
                    uncheckedZone=tmpZonesSettingsTab.GetSP231ZonesSettingsTabData.SettingsList[i].Zn.ToString();
                    return true;
                }
            }

            var tmpSystemSchedulerTab = (SP231SystemSchedulerTab)Globals.mainWindow.sp231.sp231Menu.GetTabItems["tbiSystemSchedulerTabSP231"];

            for (int i = 0; i < tmpSystemSchedulerTab.GetSP231SystemSchedulerTabData.ScheduleList.Count; i++)
            {
                if (tmpSystemSchedulerTab.GetSP231SystemSchedulerTabData.ScheduleList[i].PartsIndex+1 == partitionNum)
                {
                    uncheckedSchedule = tmpSystemSchedulerTab.GetSP231SystemSchedulerTabData.ScheduleList[i].ID.ToString();
                    return true;
                }
            }
            // No user, wireless assignment, zone or schedule refers to the partition, so
            // unchecking may go ahead.
            return false;
        }

        private void dtgSystemPartitions_PreviewMouseWheel_1(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Marking the preview wheel event handled stops it from reaching the grid, so the
            // mouse wheel never scrolls the grid.
            e.Handled = true;
        }
    }
}
