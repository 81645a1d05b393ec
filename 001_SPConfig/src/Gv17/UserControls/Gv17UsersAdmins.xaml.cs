/*
 * Code-behind for the admin table: it binds the dtgAdmins grid and its header grid dtgAdminsHeader
 * to one Gv17UsersAdminsData instance, which other code reaches through GetDataContext. Preview
 * key and text handlers on column 2 keep a telephone entry starting with "+" or "00", cap its
 * length by that prefix, and filter typed characters through SPConfig.Functions.getHandledStatus.
 * When that cell loses focus, the data context is asked to refresh its telephones.
 * RefreshColumnVisibilityAdminTable reads the GPIO contact settings held by the main window's
 * GpioSettings control, shows the matching columns among 3 to 12, and sizes the header columns
 * above them. Every handler swallows exceptions, including the index error thrown when no cell is
 * selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.Gv17.Data;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17UsersAdmins.xaml
    /// </summary>
    public partial class Gv17UsersAdmins : UserControl
    {
        /// <summary>
        /// Created once in the constructor and also set as DataContext, so the XAML bindings and
        /// the calls made through GetDataContext work on the same object.
        /// </summary>
        Gv17UsersAdminsData dataContext;

        public Gv17UsersAdmins()
        {
            InitializeComponent();

            dataContext = new Gv17UsersAdminsData();
            this.DataContext = dataContext;
            
            // All ten optional columns, 3 to 12, start hidden; RefreshColumnVisibilityAdminTable
            // shows the ones that match configured contacts.
            for (int i = 3; i <13; i++)
            {
                dtgAdmins.Columns[i].Visibility = Visibility.Collapsed;
            }

            // These header settings match what RefreshColumnVisibilityAdminTable produces when no
            // contact is configured: column 0 hidden and column 1 at its base width of 135.
            dtgAdminsHeader.Columns[0].Visibility = Visibility.Collapsed;
            dtgAdminsHeader.Columns[1].Width = 135;
        }

        public Gv17UsersAdminsData GetDataContext
        {
            get { return dataContext; }
        }

        /// <summary>
        /// Caps the TextBox being edited in column 1 of dtgTextAck at
        /// Gv17UsersAdminsData.TextAckLength before the key is processed; other columns are left
        /// alone.
        /// </summary>
        private void dtgTextAck_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {                
                int column = dtgTextAck.SelectedCells[0].Column.DisplayIndex;

                if (column == 1) // name value
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;

                    TextBox txt = (TextBox)e.OriginalSource;
                    txt.MaxLength = Gv17UsersAdminsData.TextAckLength;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs after the key has changed the text, so deleting the whole number with Backspace
        /// turns the cell back into "+" with the caret after it, and typing continues after the
        /// plus sign.
        /// </summary>
        private void dtgAdmins_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox))
                    return;

                int column = dtgAdmins.SelectedCells[0].Column.DisplayIndex;

                if (column == 2)
                {
                    TextBox txt = (TextBox)e.OriginalSource;

                    try
                    {
                        if ((txt.Text == null) || (txt.Text == "+") || (txt.Text == ""))
                        {
                            txt.Text = "+";
                            txt.Focus();                       
                            txt.CaretIndex = txt.Text.Length;
                        }                 
                    }
                    catch { }
                }
            }
            catch
            {

            }
        }

        private void dtgAdmins_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The selected cell is read before the TextBox check, so a key pressed with
                // nothing selected throws here and is ignored.
                int column = dtgAdmins.SelectedCells[0].Column.DisplayIndex;

                if (e.OriginalSource.GetType() != typeof(TextBox))
                    return;

                if (column == 1) // name
                {
                    TextBox txt = (TextBox)e.OriginalSource;
                    txt.MaxLength = 48;
                }

                if (column == 2) // telephone 1
                {
                    TextBox txt = (TextBox)e.OriginalSource;

                    // The length limit is chosen from the prefix only once the text has more than
                    // two characters; shorter text keeps the previous MaxLength. For example,
                    // "+00…" allows 19 characters, "00…" allows 18, "+7…" allows 17, and anything
                    // else allows 16.
                    if (txt.Text.Length > 2)
                    {
                        if (txt.Text[0] == '+' && txt.Text[1] == '0' && txt.Text[2] == '0')
                        { //user add +008(888) 88-88-88
                            txt.MaxLength = 19;
                        }
                        else if (txt.Text[1] == '0' && txt.Text[0] == '0')
                        { //user add 008(888) 88-88-88
                            txt.MaxLength = 18;
                        }
                        else if (txt.Text[0] == '+')
                        {
                            //1 use +
                            txt.MaxLength = 17;
                        }
                        else
                        {
                            txt.MaxLength = 16;
                        }
                    }

                    // Space is blocked at key-down, so it never reaches the text box in this
                    // column.
                    e.Handled = (e.Key == Key.Space);  //ignore SPACE characters in the input telephone number
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// When the telephone cell loses focus, a "+" is added in front of any non-empty number
        /// that does not already start with "+" or "00". For example, "79001234567" becomes
        /// "+79001234567", while "0044…" is kept as it is. RefreshTelephones is then called.
        /// </summary>
        private void dtgAdmins_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                int column = dtgAdmins.SelectedCells[0].Column.DisplayIndex;

                if (column == 2)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;

                    TextBox txt = (TextBox)e.OriginalSource;

                    if ((txt.Text.Length > 0) && (txt.Text[0] != '+') && !((txt.Text.Length >= 2) && (txt.Text[0] == '0') && (txt.Text[1] == '0')))
                        txt.Text = "+" + txt.Text;

                    this.GetDataContext.RefreshTelephones();
                }
            }
            catch
            {

            }
        }

        private void dtgAdmins_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int column = dtgAdmins.SelectedCells[0].Column.DisplayIndex;

                // если был выбран столбец с телефонными номерами
                if (column == 2)
                {
                    //проверяем правильность вводимых данных
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;

                    TextBox txt = (TextBox)e.OriginalSource;
                    // If the handler returns before getHandledStatus is called, e.Handled is not
                    // touched and the input goes through; a true result blocks the character.
                    bool inputHandledStatus = true;

                    try
                    {
                        inputHandledStatus = SPConfig.Functions.getHandledStatus(txt.Text, txt.CaretIndex, e.Text);
                    }
                    catch 
                    {
                        // If the call with the current text and caret throws, the check is
                        // repeated on the typed text alone at position 0.
                        inputHandledStatus = SPConfig.Functions.getHandledStatus(e.Text, 0, e.Text);
                    }

                    e.Handled = inputHandledStatus;  //false if need to show input value
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds column visibility from the GPIO settings. A ContactType above 0 counts as
        /// configured. Each configured input, output or button widens the header by 45 per grid
        /// column it adds.
        /// </summary>
        public void RefreshColumnVisibilityAdminTable()
        {
            // Header column 0 spans the output-only and button columns. Header column 1 starts at
            // 135 and grows by 45 for every configured input, output and button. For example, with
            // Input1 and Button configured, column 0 is 45 wide and column 1 is 225 wide.
            int headerColumn0WidthPlus = 0;
            int headerColumn1WidthPlus = 135;

            // Everything is hidden first, so a contact that has been unset since the last call
            // loses its column.
            for (int i = 3; i < 13; i++)
            {
                dtgAdmins.Columns[i].Visibility = Visibility.Collapsed;
            }

            //если заданы типы контактов
            if (SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Input1].ContactType > 0)
            {
                // Input1 adds column 6 and Input2 adds column 7; inputs only widen header column
                // 1.
                dtgAdmins.Columns[6].Visibility = Visibility.Visible;
                headerColumn1WidthPlus += 45;
            }

            if (SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Input2].ContactType > 0)
            {
                dtgAdmins.Columns[7].Visibility = Visibility.Visible;
                headerColumn1WidthPlus += 45;
            }

            if (SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Output1].ContactType > 0)
            {
                headerColumn1WidthPlus += 45;
                // The output's ContactType indexes ContactTypeList. An IoByte of 0 shows columns 3
                // and 9 and widens header column 0. An IoByte of 1 or 3 shows column 8 only. Any
                // other IoByte shows no column, but header column 1 has already been widened.
                int contactType = SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Output1].ContactType;
                byte ioByte = SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.ContactTypeList[contactType].IoByte;

                if (ioByte == 0)// only output
                {
                    headerColumn0WidthPlus += 45;
                    dtgAdmins.Columns[3].Visibility = Visibility.Visible;
                    dtgAdmins.Columns[9].Visibility = Visibility.Visible;
                }
                else if (ioByte == 1 || ioByte == 3)
                {
                    dtgAdmins.Columns[8].Visibility = Visibility.Visible;
                }

            }

            // Output2 follows the same rules with columns 4, 11 and 10, except that contact type 8
            // is excluded completely.
            if (SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Output2].ContactType > 0 && 
                    SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Output2].ContactType != 8)
            {
                headerColumn1WidthPlus += 45;
                int contactType = SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Output2].ContactType;
                byte ioByte = SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.ContactTypeList[contactType].IoByte;

                if (ioByte == 0)// only output
                {
                    headerColumn0WidthPlus += 45;
                    dtgAdmins.Columns[4].Visibility = Visibility.Visible;
                    dtgAdmins.Columns[11].Visibility = Visibility.Visible;
                }
                else if (ioByte == 1 || ioByte == 3)
                {
                    dtgAdmins.Columns[10].Visibility = Visibility.Visible;
                }
            }

            if (SPConfig.Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[(int)GpioType.Button].ContactType > 0)
            {
                // The button adds columns 5 and 12 and widens both header columns.
                dtgAdmins.Columns[5].Visibility = Visibility.Visible;
                dtgAdmins.Columns[12].Visibility = Visibility.Visible;
                headerColumn0WidthPlus += 45;
                headerColumn1WidthPlus += 45;
            }

            // Header column 0 is shown only when an output-only output or the button gave it
            // width.
            if (headerColumn0WidthPlus == 0)
            {
                dtgAdminsHeader.Columns[0].Visibility = Visibility.Collapsed;
            }
            else
            {
                dtgAdminsHeader.Columns[0].Visibility = Visibility.Visible;
                dtgAdminsHeader.Columns[0].Width = headerColumn0WidthPlus;
            }

            dtgAdminsHeader.Columns[1].Width = headerColumn1WidthPlus;
        }
    }
}
