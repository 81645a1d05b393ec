/*
 * A WPF control for editing a grid of GPIO settings. The control and its handlers share one
 * Gv17GpioSettingsData instance, which is created in the constructor and bound as DataContext. The
 * key and text-input preview handlers pick their rules from the display index of the first
 * selected cell's column, and any exception they hit is swallowed. RowMouseEnter uses the hovered
 * row to rebuild the visibility flags of the shared ContactTypeList, TypeList and AssocList.
 * ReTextArea, which a checkbox click calls, rebuilds every setting's ShedText from its checked
 * ShedList items.
 */
using SPConfig.Gv17.Data;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using static SPConfig.Gv17.Data.Gv17GpioSettingsData;
using System.Text.RegularExpressions;
using SPConfig;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17GpioSettings.xaml
    /// </summary>
    public partial class Gv17GpioSettings : UserControl
    {
        private Gv17GpioSettingsData dataContext; //Контекст данных для заполнения при инициализации и последующей передачей в файл конфигурации.
        /// <summary>
        /// Returns the same object that the grid is bound to, so other code can read the edited
        /// values from it.
        /// </summary>
        public Gv17GpioSettingsData GetDataContext { get => dataContext; }

        public Gv17GpioSettings()
        {
            InitializeComponent();
            dataContext = new Data.Gv17GpioSettingsData();
            DataContext = dataContext;
            // Each control listed here gets its text from the main window's translation table for
            // Globals.Language, which can only happen after InitializeComponent has created the
            // named controls.
            foreach (Control control in new Control[] { grbGpioGroupBox, grbGpioTagGroupBox, lblGpioWiegand, cmiGpioWiegand1, cmiGpioWiegand2, cmiGpioWiegand3, chbWiegand, lblGpioIo3, lblGpioWorkStatus, lblGpioEntryExit, lblGpioGlich, lblGpioLowVoltage, lb1GpioLowVoltage, lb1GpioGlich })
            {
                Translator.SetControlTranslation(control, Globals.Language, Globals.mainWindow.dt);
            }
        }

        private void dtgGpioSettings_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only keys pressed inside a cell TextBox are handled; keys on any other element
                // pass through unchanged.
                if (e.OriginalSource.GetType() != typeof(TextBox))
                {
                    return;
                }
                // If no cell is selected, this indexer throws, and the empty catch lets the key
                // through.
                int cellColumn = dtgGpioSettings.SelectedCells[0].Column.DisplayIndex;

                if ((cellColumn == 2) || (cellColumn == 3) || (cellColumn == 4))
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    t.MaxLength = 28;
                }
                else if (cellColumn == 6)
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    t.MaxLength = 7;

                    // Space is blocked by handling the key itself, because WPF does not deliver
                    // Space through PreviewTextInput, where the digit filter runs.
                    e.Handled = e.Key == Key.Space;
                }
                else if (cellColumn == 13)
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    t.MaxLength = 3;

                    e.Handled = e.Key == Key.Space;
                }
                // For columns 6 and 10, an empty cell becomes a selected "0" so Convert.ToInt32
                // has text to parse and the next digit replaces it. A value over the limit (9999
                // for column 10, 2880 for column 6) is cut back to the limit, with the caret at
                // the end. The check sees the text before this key is applied, so "3000" in column
                // 6 becomes "2880" on the next key press.
                if ((cellColumn == 10) || (cellColumn == 6))
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    if (t.Text == "") { t.Text = "0"; t.SelectAll(); }
                    if ((cellColumn == 10) && (System.Convert.ToInt32(t.Text) > 9999))
                    {
                        t.Text = 9999.ToString();
                        t.Focus();
                        t.CaretIndex = t.Text.Length;
                    }
                    if ((cellColumn == 6) && (System.Convert.ToInt32(t.Text) > 2880))
                    {
                        t.Text = 2880.ToString();
                        t.Focus();
                        t.CaretIndex = t.Text.Length;
                    }
                }
            }
            catch { }
        }

        private void dtgGpioSettings_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox))
                {
                    return;
                }
                int cellColumn = dtgGpioSettings.SelectedCells[0].Column.DisplayIndex;

                // After each key release, columns 6 and 10 get MaxLength 4, which replaces the 7
                // that PreviewKeyDown set for column 6.
                if ((cellColumn == 10) || (cellColumn == 6))
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    t.MaxLength = 4;
                    e.Handled = e.Key == Key.Space;
                }

                // When column 7 is emptied it is refilled with a selected "0", but no upper limit
                // is applied to it.
                if(cellColumn == 7)
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    if (t.Text == "") { t.Text = "0"; t.SelectAll(); }
                }
            }
            catch{}
        }

        private void dtgGpioSettings_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int cellColumn = dtgGpioSettings.SelectedCells[0].Column.DisplayIndex;
                if ((cellColumn == 6) || (cellColumn == 10) || (cellColumn == 7) || (cellColumn == 13))
                {
                    try
                    {
                        if (e.OriginalSource.GetType() != typeof(TextBox))
                        {
                            return;
                        }
                        TextBox t = (TextBox)e.OriginalSource;
                        Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
                        // A typed chunk that contains any character outside 0-9 (such as "5a" or
                        // "-") is marked handled and dropped, while "42" passes.
                        e.Handled = regex.IsMatch(e.Text);
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// The three lists are shared by all rows, so their visibility always reflects the row
        /// hovered most recently, and this shapes the choices that row's dropdowns offer.
        /// </summary>
        void RowMouseEnter(object sender, MouseEventArgs args)
        {
            DataGridRow row = sender as DataGridRow;
            if (row == null) return; // the row was not found

            if (row.Item is Gv17GpioSettingsData.GpioSetting)
            {
                Gv17GpioSettingsData.GpioSetting setting = row.Item as Gv17GpioSettingsData.GpioSetting;

                // Entry 0 of ContactTypeList is never touched; every other entry is hidden first
                // and then shown again according to the row's Id.
                for (int i = 1; i < GetDataContext.ContactTypeList.Count; i++) GetDataContext.ContactTypeList[i].IsVisible = false;
                // Ids 0 to 4 each show their own contact type. Ids 0 and 1 add entry 5 only on a
                // Cwi module, while Id 2 adds entry 5 on any module.
                if (setting.Id == 0)
                {
                    GetDataContext.ContactTypeList[1].IsVisible = true;
                    if (Globals.mainWindow.gv17.moduleType == SPConfig.TConfig.ChangeConfig.Gv17.Gv17Type.Cwi)
                        GetDataContext.ContactTypeList[5].IsVisible = true;
                }
                if (setting.Id == 1)
                {
                    GetDataContext.ContactTypeList[2].IsVisible = true;
                    if (Globals.mainWindow.gv17.moduleType == SPConfig.TConfig.ChangeConfig.Gv17.Gv17Type.Cwi)
                        GetDataContext.ContactTypeList[5].IsVisible = true;
                }
                if (setting.Id == 2)
                {
                    GetDataContext.ContactTypeList[3].IsVisible = true;
                    GetDataContext.ContactTypeList[5].IsVisible = true;
                }
                if (setting.Id == 3)
                {
                    GetDataContext.ContactTypeList[4].IsVisible = true;
                    GetDataContext.ContactTypeList[6].IsVisible = true;
                    // Entry 8 is offered for Id 3 only when the firmware check on CurrentFw with 2
                    // and 1 passes.
                    if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 1))
                        GetDataContext.ContactTypeList[8].IsVisible = true;
                }
                if (setting.Id == 4)
                {
                    GetDataContext.ContactTypeList[7].IsVisible = true;
                }
                // Ids 5 to 20 follow a pattern by parity: odd Ids show entries 1 and 9, and even
                // Ids show entry 7. For example, Id 7 shows 1 and 9, and Id 8 shows 7.
                if (setting.Id > 4 && setting.Id < 21)
                {
                    if(setting.Id%2 == 1)
                    {
                        GetDataContext.ContactTypeList[1].IsVisible = true;
                        GetDataContext.ContactTypeList[9].IsVisible = true;
                    }

                    else
                        GetDataContext.ContactTypeList[7].IsVisible = true;

                }
                // The IoByte of the row's contact type selects a window of TypeList entries. A
                // value of 0 shows entries 4 and 5; 1 or 3 shows entries 1 to 3 (only 1 and 2 for
                // Ids 5 to 20); 2 shows only entry 0. Any other value leaves visibleColumn at 0,
                // which hides every entry.
                int minValue = 0, visibleColumn = 0;
                // ContactType is used as an index into ContactTypeList, so it must be less than
                // that list's Count.
                byte typeIo = GetDataContext.ContactTypeList[setting.ContactType].IoByte;

                if (typeIo == 0)
                {
                    minValue = 4;
                    visibleColumn = 2;
                }
                else if (typeIo == 1 || typeIo == 3)
                {
                    minValue = 1;
                    visibleColumn = 3;
                    if (setting.Id >= 5 && setting.Id < 21) visibleColumn--;

                }
                else if (typeIo == 2)
                {
                    minValue = 0;
                    visibleColumn = 1;
                }
                for (int i = 0; i < GetDataContext.TypeList.Count; i++)
                {
                    if (i >= minValue && i < minValue + visibleColumn)
                        GetDataContext.TypeList[i].IsVisible = true;
                    else
                        GetDataContext.TypeList[i].IsVisible = false;
                }

                // AssocList entry 0 stays visible; all other entries start hidden and are shown
                // only when the row is an output.
                for (int i = 1; i < GetDataContext.AssocList.Count; i++)
                {
                    GetDataContext.AssocList[i].IsVisible = false;
                }
                // For an output row, an input's association entry is offered only if no setting
                // already uses its value as Assoc or Confirm, so an input cannot be taken twice.
                if (setting.isOutput())
                {
                    for (int i = 0; i < GetDataContext.GpioSettingsList.Count; i++)
                    {
                        if (GetDataContext.GpioSettingsList[i].isInput())
                        {
                            // An input with index 0 to 4 maps to AssocList entry i + 1, and i + 1
                            // is also the value that is checked.
                            if (i < 5)
                            {
                                if (!GetDataContext.GpioSettingsList.Exists(x => x.Assoc == i + 1))
                                {
                                    if (!GetDataContext.GpioSettingsList.Exists(x => x.Confirm == i + 1))
                                    {
                                        GetDataContext.AssocList[i + 1].IsVisible = true;
                                    }
                                }
                            }
                            else if (i >= 5 && i < 21)
                            {
                                // Indexes 5 to 20 share AssocList entries through i / 2 + 3: 5
                                // maps to 5, 6 and 7 map to 6, and 20 maps to 13. Here the check
                                // uses the entry's Id, not its position.
                                int pos = i / 2 + 3;
                                int asocVal = GetDataContext.AssocList[pos].Id;
                                if (!GetDataContext.GpioSettingsList.Exists(x => x.Assoc == asocVal))
                                {
                                    if (!GetDataContext.GpioSettingsList.Exists(x => x.Confirm == asocVal))
                                    {
                                        GetDataContext.AssocList[pos].IsVisible = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A single checkbox click rebuilds ShedText for every setting, not only for the row that
        /// was clicked.
        /// </summary>
        void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ReTextArea();
        }

        /// <summary>
        /// Each ShedText becomes a comma-separated list of the 1-based positions of the checked
        /// ShedList items. For example, items 0 and 2 checked give "1,3", and nothing checked gives
        /// an empty string.
        /// </summary>
        public void ReTextArea()
        {
            for (int i = 0; i < GetDataContext.GpioSettingsList.Count; i++)
            {
                GetDataContext.GpioSettingsList[i].ShedText = "";
                for (int j = 0; j < GetDataContext.GpioSettingsList[i].ShedList.Count; j++)
                {
                    if (GetDataContext.GpioSettingsList[i].ShedList[j].IsChecked)
                    {
                        GetDataContext.GpioSettingsList[i].ShedText += (j + 1).ToString() + ",";
                    }
                }
                int count = GetDataContext.GpioSettingsList[i].ShedText.Length;
                // Removes the trailing comma. The count > 0 guard is needed because Remove(-1)
                // would throw on an empty string.
                if (count > 0) { GetDataContext.GpioSettingsList[i].ShedText = GetDataContext.GpioSettingsList[i].ShedText.Remove(count - 1); }
            }
        }
    }
}
