/*
 * Hosts the users tab: a users grid and a tag grid, both registered for translation and bound to a
 * Cg17UsersData instance created in the constructor and exposed through GetDataContext. Preview
 * keyboard and text handlers read the display index of the first selected cell, then set a
 * MaxLength on the editing TextBox or filter characters before they are inserted. Most of these
 * handlers swallow exceptions, so when nothing is selected the check is skipped.
 * SetVisibilityOfControls switches between a compact layout of at most eight users and a wide
 * layout padded to forty, then adjusts controls and columns for the Cg17_21 module type.
 * ReTextArea rebuilds each user's area summary from its checked area items. CheckIfToShowButton
 * reads a raw configuration byte array to decide whether the back button appears.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

using System.Collections.Generic;

namespace SPConfig.CG17.UserControls
{
    public partial class Cg17Users : UserControl
    {
        /// <summary>
        /// Binding source for the control; the constructor also assigns it to DataContext, but the
        /// GetDataContext setter replaces only this field and leaves DataContext unchanged.
        /// </summary>
        private Data.Cg17UsersData dataContext;
        /// <summary>
        /// Raised while the too-short code message box is open, so that focus-loss events during
        /// that time return at once instead of showing a second box.
        /// </summary>
        private bool preventMessageBox;

        /// <summary>
        /// CheckIfToShowButton looks at its data only when this is true; otherwise the back button
        /// stays hidden.
        /// </summary>
        public bool fwForButtun = false;

        public Cg17Users()
        {
            InitializeComponent();
            // The control named txbProtegusCode is cast to its PasswordBox child so that input can
            // be capped at six characters.
            PasswordBox passBox = (PasswordBox)txbProtegusCode.Child;
            passBox.MaxLength = 6;
            // Both grids join the shared list used to translate CG17 grids.
            Globals.datagridsForTranslateCG17.Add(dtgUsers);
            Globals.datagridsForTranslateCG17.Add(dtgIButtons);


            dataContext = new Data.Cg17UsersData();
            this.DataContext = dataContext;

            // The back-to-V1 label and button start hidden; CheckIfToShowButton and the button's
            // click handler decide when they appear.
            lblUserLblBackToV1.Visibility = Visibility.Collapsed;
            btnUserBtnBackToV1.Visibility = Visibility.Collapsed;
            
        }

        public Data.Cg17UsersData GetDataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        /// <summary>
        /// Runs before each key reaches the cell editor. Column 1 is capped at 64 characters and
        /// column 3 at 63. Column 5 is capped at 12 and blocks space. Column 2 blocks space and
        /// takes a cap that depends on the current prefix. With no selection, SelectedCells[0]
        /// throws and the empty catch skips everything.
        /// </summary>
        private void dtgUsers_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                int columnIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() != typeof(TextBox)) 
                    return;

                if (columnIndex == 1)
                {
                    TextBox nameTextBox = (TextBox)e.OriginalSource;
                    nameTextBox.MaxLength = 64;
                }
                if (columnIndex == 2)
                {
                    TextBox telTextBox = (TextBox)e.OriginalSource;
                    // The prefix is examined only once the text has more than two characters;
                    // shorter text keeps whatever MaxLength it already had.
                    if (telTextBox.Text.Length > 2)
                    {
                        // Each branch leaves room for 16 characters after the prefix: "+00123"
                        // gets 19, "00123" gets 18, "+123" gets 17 and "123" gets 16. "+00" must
                        // be tested before "+", or it would only get 17.
                        if (telTextBox.Text[0] == '+' && telTextBox.Text[1] == '0' && telTextBox.Text[2] == '0')
                        {
                            telTextBox.MaxLength = 19;
                        }
                        else if (telTextBox.Text[1] == '0' && telTextBox.Text[0] == '0')
                        {
                            telTextBox.MaxLength = 18;
                        }
                        else if (telTextBox.Text[0] == '+')
                        {
                            telTextBox.MaxLength = 17;
                        }
                        else
                        {
                            telTextBox.MaxLength = 16;
                        }
                    }
                    // Space is swallowed in the phone column whatever the text length.
                    e.Handled = e.Key == Key.Space;
                }
                if (columnIndex == 3)
                {
                    TextBox emailTextBox = (TextBox)e.OriginalSource;
                    emailTextBox.MaxLength = 63;
                }
                if (columnIndex == 5)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;
                    TextBox nameTextBox = (TextBox)e.OriginalSource;
                    nameTextBox.MaxLength = 12;
                    e.Handled = e.Key == Key.Space;
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs when a users-grid editor loses focus and returns early when there is no selection.
        /// In the name column, any text containing '@' turns ProtegusEnable on; this handler never
        /// turns it off. In the phone column it may add a leading '+' and then refreshes the
        /// telephones.
        /// </summary>
        private void dtgUsers_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (dtgUsers.SelectedCells.Count == 0)
                    return;
                int columnIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;

                if (columnIndex == 1)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox)) return;
                    TextBox nameTextBox = (TextBox)e.OriginalSource;
                    if (nameTextBox.Text.Contains('@'))
                    {
                        GetDataContext.ProtegusEnable = true;
                    }
                }
                else if (columnIndex == 2)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox)) return;
                    TextBox telTextBox = (TextBox)e.OriginalSource;
                    // For module types other than Cg17_21, a number that does not start with '+'
                    // gets one prepended unless it starts with "00". So "123" becomes "+123",
                    // "0049" is left alone, and a lone "0" becomes "+0".
                    if (telTextBox.Text.Length > 0 && Globals.mainWindow.cg17.moduleType != TConfig.ChangeConfig.CG17.Cg17Type.Cg17_21 && telTextBox.Text[0] != '+')
                    {
                        if (telTextBox.Text.Length < 2 || (telTextBox.Text[0] != '0' || telTextBox.Text[1] != '0'))
                            telTextBox.Text = "+" + telTextBox.Text;
                    }
                    // Runs on every phone-column focus loss, even when the text is empty or
                    // unchanged.
                    GetDataContext.RefreshTelephones();
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters typed text before insertion. In the phone column, the decision is left to
        /// Functions.getHandledStatus with the current text, the caret position and the new text.
        /// In the tag column, anything that is not a hexadecimal digit is rejected.
        /// </summary>
        private void dtgUsers_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int columnIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 2)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;
                    TextBox telTextBox = (TextBox)e.OriginalSource;
                    bool status = true;
                    try
                    {
                        status = Functions.getHandledStatus(telTextBox.Text, telTextBox.CaretIndex, e.Text);
                    }
                    catch
                    {
                        // If the first check throws, the new text is checked again as if it were
                        // the whole content with the caret at 0.
                        status = Functions.getHandledStatus(e.Text, 0, e.Text);
                    }
                    e.Handled = status;
                }
                else if (columnIndex == 5)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;
                    // Any input containing a non-hex character, such as "G", is rejected whole
                    // rather than partly accepted.
                    Regex regex = new Regex("[^0-9A-Fa-f]+");//ITF TAG ID numbers

                    e.Handled = regex.IsMatch(e.Text);
                }
            }
            catch { }
        }

        /// <summary>
        /// In column 2 of the tag grid, the editor is capped at 12 characters and space is blocked,
        /// the same rules as the users grid's tag column.
        /// </summary>
        private void dtgIButtons_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                int columnIndex = dtgIButtons.SelectedCells[0].Column.DisplayIndex;

                if (columnIndex == 2)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox)) 
                        return;
                    TextBox nameTextBox = (TextBox)e.OriginalSource;
                    nameTextBox.MaxLength = 12;
                    e.Handled = e.Key == Key.Space;
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the hex-only filter without checking which column is being edited.
        /// </summary>
        private void dtgIButtons_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9A-Fa-f]+");//ITF TAG ID numbers
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Digits-only filter: any input containing another character is rejected.
        /// </summary>
        private void PreviewTextImputNumbers(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);

        }


        /// <summary>
        /// Caps the code editor at four characters, whether it is a TextBox or a PasswordBox, and
        /// swallows the space key.
        /// </summary>
        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
                TextBox textBox = (TextBox)e.OriginalSource;
                textBox.MaxLength = 4;
            }
            else if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                PasswordBox passwordBox = (PasswordBox)e.OriginalSource;
                passwordBox.MaxLength = 4;
            }
            e.Handled = e.Key == Key.Space;//Ignore space
        }

        /// <summary>
        /// When a code editor loses focus, a code of one to three characters is rejected: a
        /// translated error is shown, the event is marked handled and focus is put back. An empty
        /// code passes, as does any code of four or more characters.
        /// </summary>
        private void BindablePasswordBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (preventMessageBox) return;
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
                TextBox textBox = (TextBox)e.OriginalSource;
                if (textBox.Text.Length > 0 && textBox.Text.Length < 4 && !preventMessageBox)
                {
                    // The flag is raised around the modal box, so any focus-loss event raised
                    // while the box is shown returns at the top of this handler.
                    preventMessageBox = true;
                    MessageBox.Show(Translator.GetTranslation("msgUserCodeIsTooShort", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Handled = true;
                    textBox.Focus();
                    preventMessageBox = false;
                    return;
                }
            }
            else if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                PasswordBox passwordBox = (PasswordBox)e.OriginalSource;
                if (passwordBox.Password.Length > 0 && passwordBox.Password.Length < 4 && !preventMessageBox)
                {
                    preventMessageBox = true;
                    MessageBox.Show(Translator.GetTranslation("msgUserCodeIsTooShort", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Handled = true;
                    passwordBox.Focus();
                    preventMessageBox = false;
                }
            }
        }

        /// <summary>
        /// After each key release in the phone column, an empty editor or one holding only "+" is
        /// set to "+" with the caret after it. This keeps the prefix from being deleted away.
        /// </summary>
        private void dtgUsers_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox)) 
                    return;
                int columnIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 2)
                {
                    TextBox telTextBox = (TextBox)e.OriginalSource;
                    try
                    {
                        if (telTextBox.Text == null || telTextBox.Text == "+" || telTextBox.Text == "")
                        {
                            telTextBox.Text = "+";
                            telTextBox.Focus();
                            telTextBox.CaretIndex = telTextBox.Text.Length;
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }


        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ReTextArea();
        }

        /// <summary>
        /// Rebuilds AreaText for every user as the 1-based positions of its checked areas, joined
        /// by commas. For example, checked items at indexes 0, 2 and 3 give "1,3,4", and no checked
        /// items give an empty string.
        /// </summary>
        public void ReTextArea()
        {
            for (int i = 0; i < GetDataContext.UserList.Count; i++)
            {
                GetDataContext.UserList[i].AreaText = "";
                int j;
                for (j = 0; j < GetDataContext.UserList[i].AreaList.Count; j++)
                {
                    if (GetDataContext.UserList[i].AreaList[j].IsChecked)
                    {
                        GetDataContext.UserList[i].AreaText += (j + 1) + ",";
                    }
                }
                // Removes the trailing comma left by the loop; this is skipped when nothing was
                // appended.
                j = GetDataContext.UserList[i].AreaText.Length;
                if (j > 0)
                    GetDataContext.UserList[i].AreaText = GetDataContext.UserList[i].AreaText.Remove(j - 1);
            }
        }

        /// <summary>
        /// _isVisible true gives the compact layout: labels, group boxes, check boxes and text
        /// boxes are shown, the tag grid is shown, the users grid is narrower with a height cap of
        /// 200, and the list is cut to eight users. False gives the wide layout: those controls are
        /// hidden, the grid is wider, and the list is padded to forty users.
        /// </summary>
        public void SetVisibilityOfControls(bool _isVisible)
        {
            Visibility visibility = Visibility.Visible;
            Visibility wideLayoutVisibility = Visibility.Collapsed;
            if (!_isVisible)
            {
                visibility = Visibility.Collapsed;
                wideLayoutVisibility = Visibility.Visible;
            }
            dtgIButtons.Visibility = visibility;

            // Walks the logical tree; the phone group and the two code boxes keep their visibility
            // in both layouts.
            foreach (Control item in Globals.FindLogicalChildren<Control>(this))
            {
                if (item is Label || item is GroupBox || item is CheckBox || item is TextBox)
                {
                    if (item.Name == "grbUserPhoneNuberGrb" || item.Name== "txbProtegusCodePas" || item.Name == "txbProtegusCode" )
                        continue;
                    item.Visibility = visibility;
                }
            }

            int grbUserPhoneNuberWidth = 495;
            int usersGridWidth = 465;
            int dataGridMaxRowHeigh = 200;

            if (!_isVisible)
            {
                grbUserPhoneNuberWidth = 770;
                usersGridWidth = 748;
                dataGridMaxRowHeigh = 999;
            }
            grbUserPhoneNuberGrb.Width = grbUserPhoneNuberWidth;
            dtgUsers.Width = usersGridWidth;
            dtgUsers.MaxHeight = dataGridMaxRowHeigh;

            bool isWideLayout = !_isVisible;
            string isV1Text = "";
            if (isWideLayout)
            {
                isV1Text = "A";
                // Each new user gets an Id equal to its index and a 1-based default name, so
                // padding a list of eight adds User9 to User40 with Ids 8 to 39.
                while (GetDataContext.UserList.Count < 40)
                {
                    Data.Cg17UsersData.User newUser = new Data.Cg17UsersData.User();
                    newUser.Id = GetDataContext.UserList.Count;
                    newUser.Name = "User" + (GetDataContext.UserList.Count + 1);
                    newUser.Tel = "+";
                    newUser.Code = "";
                    GetDataContext.UserList.Add(newUser);
                }
            }
            else
            {
                // Users beyond the eighth are removed from the end, and their data goes with them.
                while (GetDataContext.UserList.Count > 8)
                {
                    GetDataContext.UserList.RemoveAt(GetDataContext.UserList.Count - 1);
                }
            }

            // This loop enables forwarding for all rows only in the compact layout. The next loop
            // then overrides the first eight rows: they always get FwdEnable, an IdStr of Id+1
            // plus the suffix ("1A" in the wide layout, "1" in the compact one), and a grey row
            // colour in the wide layout.
            for (int i = 0; i < GetDataContext.UserList.Count; i++)
            {
                GetDataContext.UserList[i].FwdEnable = !isWideLayout;
                GetDataContext.UserList[i].ColorRow = "White";
            }
            for (int i = 0; i < 8; i++)
            {
                GetDataContext.UserList[i].IdStr = (GetDataContext.UserList[i].Id + 1) + isV1Text;
                GetDataContext.UserList[i].FwdEnable = true;
                if (isWideLayout) GetDataContext.UserList[i].ColorRow = "#EBEBED";
            }

            // Columns are matched by full type name. The tag and email text columns appear only in
            // the wide layout, and the dgcUserPar5 check box column only in the compact one.
            foreach (DataGridColumn dataGridColumn in dtgUsers.Columns)
            {

                string name = dataGridColumn.GetType().ToString();
                if (name == "SPConfig.DataGridTextColumnNamed")
                {
                    DataGridTextColumnNamed myColumn = (DataGridTextColumnNamed)dataGridColumn;
                    if (myColumn.Name != null)
                        if (myColumn.Name == "dgcTagCodeUsers" ||myColumn.Name == "dgcEmailUsers")
                        {
                            dataGridColumn.Visibility = wideLayoutVisibility;
                        }
                }
                else if (name == "SPConfig.DataGridCheckBoxColumnNamed")
                {
                    DataGridCheckBoxColumnNamed myColumn = (DataGridCheckBoxColumnNamed)dataGridColumn;
                    if (myColumn.Name != null)
                    {
                        if (myColumn.Name == "dgcUserPar5" || myColumn.Name == "dgcUserPar5")
                        {
                            dataGridColumn.Visibility = visibility;
                        }
                    }
                }
            }

            int phoneColumnMaxWidth = 200;
            // For the Cg17_21 module, the tag group, the tag grid, the user 9 permission controls,
            // the code column and parameter columns 1, 2, 3 and 5 are hidden. Because this runs
            // after the layout settings above, it overrides them for these controls.
            if (Globals.mainWindow.cg17.moduleType == TConfig.ChangeConfig.CG17.Cg17Type.Cg17_21)
            {
                phoneColumnMaxWidth = 9999;
                Visibility visibilityForHide = Visibility.Collapsed;
                grbUserIbuttonGrb.Visibility = visibilityForHide;
                dtgIButtons.Visibility = visibilityForHide;

                grbUserNr9Permisions.Visibility = visibilityForHide;
                lblUserNr9Arm.Visibility = visibilityForHide;
                lblUserNr9Disarm.Visibility = visibilityForHide;
                chbUs9Arm.Visibility = visibilityForHide;
                chbUs9Disarm.Visibility = visibilityForHide;



                foreach (DataGridColumn dataGridColumn in dtgUsers.Columns)
                {

                    string name = dataGridColumn.GetType().ToString();

                    bool isHidden = false;
                    if (name == "SPConfig.DataGridTemplateColumnNamed")
                    {
                        DataGridTemplateColumnNamed myColumn = (DataGridTemplateColumnNamed)dataGridColumn;
                        if (myColumn.Name != null)
                            if (myColumn.Name == "dgcCodeUser")
                            {
                                isHidden = true;
                            }
                    }
                    else if (name == "SPConfig.DataGridCheckBoxColumnNamed")
                    {
                        DataGridCheckBoxColumnNamed myColumn = (DataGridCheckBoxColumnNamed)dataGridColumn;
                        if (myColumn.Name != null)
                        {
                            if (myColumn.Name == "dgcUserPar1" || myColumn.Name == "dgcUserPar2" || myColumn.Name == "dgcUserPar3" || myColumn.Name == "dgcUserPar5")
                            {
                                isHidden = true;
                            }
                        }
                    }

                    if (isHidden)
                    {
                        dataGridColumn.Visibility = visibilityForHide;
                    }

                }
            }
            // Columns[2], taken by collection index, gets a max width of 9999 for Cg17_21 or 200
            // otherwise, and a min width of 120.
            dtgUsers.Columns[2].MaxWidth = phoneColumnMaxWidth;
            dtgUsers.Columns[2].MinWidth = 120;
        }

        /// <summary>
        /// Rejects any input containing a character outside the 7-bit ASCII range.
        /// </summary>
        private void PreviewTextImputAscII(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex(@"[^\x00-\x7F]");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// When a cell enters edit mode, either the masked BindablePasswordBox or the plain TextBox
        /// in the editor is shown, following the main window's show-password check box. Keyboard
        /// focus then goes to the visible one; for the password box, it goes to the inner
        /// PasswordBox child.
        /// </summary>
        private void dtgUsers_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            bool showPass = Globals.mainWindow.cg17.chbShowPassCG17.IsChecked.Value;
            foreach (BindablePasswordBox box in Functions.FindVisualChildren<BindablePasswordBox>(e.EditingElement)) box.Visibility = showPass ? Visibility.Collapsed : Visibility.Visible;
            foreach (TextBox box in Functions.FindVisualChildren<TextBox>(e.EditingElement)) box.Visibility = showPass ? Visibility.Visible : Visibility.Collapsed;
            if (!Globals.mainWindow.cg17.chbShowPassCG17.IsChecked.Value)
            {
                UIElement element = GetVisualChild<BindablePasswordBox>(e.EditingElement);
                if (element != null)
                {
                    PasswordBox passwordBox = (PasswordBox)((BindablePasswordBox)element).Child;
                    Keyboard.Focus(passwordBox);
                    return;
                }

            }
            else
            {
                UIElement element = GetVisualChild<TextBox>(e.EditingElement);
                if (element != null)
                {
                    Keyboard.Focus(element);
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree. Each child is tested before its own subtree is
        /// searched, and the first descendant of type T is returned, or default when none is found.
        /// </summary>
        private static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Shows the label and sets ResetProtegus on the ArcRep data context of the CG17 menu;
        /// nothing in this control clears that flag again.
        /// </summary>
        private void btnUserBtnBackToV1_Click(object sender, RoutedEventArgs e)
        {
            lblUserLblBackToV1.Visibility = Visibility.Visible;
            Globals.mainWindow.cg17.menuCg17.ArcRep.GetDataContext.ResetProtegus = true; 
        }


        /// <summary>
        /// Hides the label and button first. The button is shown only when fwForButtun is set, the
        /// data holds at least 8149 bytes, the 16-bit value at offset 8148 reads 55000, and the
        /// 28-byte string at offset 8120, decoded with the global code page, differs from the host
        /// literal.
        /// </summary>
        public void CheckIfToShowButton(byte[] data)
        {
            lblUserLblBackToV1.Visibility = Visibility.Collapsed;
            btnUserBtnBackToV1.Visibility = Visibility.Collapsed;
            if (fwForButtun && data.Length >= 8149)
            {
                string firmwareVersion = BitConverter.ToUInt16(data, 8148).ToString();
                string host = Functions.GetStringFromBytesChangedCharset(data, 8120, 28, Globals.CodePage);
                if(firmwareVersion == "55000" && host != "ipcom.cloudservice.example")
                    btnUserBtnBackToV1.Visibility = Visibility.Visible;
            }
        }
    }
}
