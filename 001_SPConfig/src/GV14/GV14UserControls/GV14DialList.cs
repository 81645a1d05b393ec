/*
 * Shows the GV14 phone list in a DataGrid bound to a GV14DialListData, and imports or exports it
 * as CSV; the folder of the last used file is remembered in the registry under OpenPath. Preview
 * keyboard handlers check input by column. Column 0 refuses ';' and ',' and takes at most 13
 * characters. Column 1 takes at most 16 characters, blocks space, passes typed text through
 * Functions.getHandledStatus and is checked when focus leaves it, with '+' standing for an empty
 * number. Each handler first reads the selected cell's column, and its empty catch ends it quietly
 * when no cell is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using SPConfig.GV14.Data;
using SPConfig.GV14.PhonesListCSV;
using Microsoft.Win32;
using System.IO;

namespace SPConfig.GV14.GV14UserControls
{
    /// <summary>
    /// Interaction logic for GV14DialList.xaml
    /// </summary>
    public partial class GV14DialList : UserControl
    {
        /// <summary>
        /// This object is the DataContext, and the grid's PhonesList binding reads from it.
        /// </summary>
        GV14DialListData dialListData;

        public GV14DialList()
        {
            this.InitializeComponent();
            dialListData = new GV14DialListData();
            this.DataContext = dialListData;
        }

        /// <summary>
        /// Resets the dial list data.
        /// </summary>
        public void ClearData()
        {
            // Replacing the DataContext as well as the field is what makes bound controls show the
            // new empty object.
            dialListData = new GV14DialListData();
            this.DataContext = dialListData;
        }

        /// <summary>
        /// Read/Write property.
        /// </summary>
        public GV14DialListData DialListData
        {
            get { return dialListData; }
            // Only the field changes here, so DataContext still points at the previous object.
            set { dialListData = value; }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            #region # Import file dialogue box settings #
            // Only .csv files are offered. The dialog starts in the stored path's folder, or in
            // the Documents folder when nothing is stored or that folder no longer exists.
            OpenFileDialog selectFile = new OpenFileDialog();
            selectFile.DefaultExt = ".csv";
            selectFile.Filter = " (.csv)|*.csv";

            string oldState = Functions.getFromRegistry("OpenPath");
            string path;
            if (oldState != null)
            {
                if (Directory.Exists(System.IO.Path.GetDirectoryName(oldState)))
                {
                    path = Functions.getOnlyPath(oldState);
                    selectFile.InitialDirectory = path;
                }
                else
                {
                    selectFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
            else
            {
                selectFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            #endregion

            Nullable<bool> result = selectFile.ShowDialog();
            if (result == true)
            {
                // The path is stored before importing, so it is remembered even if the CSV has
                // errors.
                Functions.writeToRegistry(selectFile.FileName, "OpenPath");
                ImportPhones import = new ImportPhones(selectFile.FileName);
                // When the import reports errors, the current list stays as it is.
                if (!import.GetCSVHasError)
                {
                    dialListData.PhonesList = import.GetPhonesList;
                    GV14DialList DialList = (GV14DialList)Globals.mainWindow.gv14Menu.GetMenuItems["lmiDialListGV14"];
                    // ItemsSource is cleared first so the grid rebinds even when the new list is
                    // the same instance; it is then bound to PhonesList again, so a later
                    // ClearData or DataContext shows its own list.
                    DialList.dtgDialList.ItemsSource = null;
                    DialList.dtgDialList.SetBinding(DataGrid.ItemsSourceProperty, "PhonesList");
                    MessageBox.Show(Translator.GetTranslation("msgImportingSuccessful", Globals.Language, Globals.mainWindow.dt));
                }

            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            #region SaveFileDialog Configuration
            SaveFileDialog selectFile = new SaveFileDialog();
            selectFile.DefaultExt = ".csv";
            selectFile.Filter = "Configuration file (.csv)|*.csv";

            string oldState = Functions.getFromRegistry("OpenPath");
            string path;
            if (oldState != null)
            {
                if (Directory.Exists(System.IO.Path.GetDirectoryName(oldState)))
                {
                    path = Functions.getOnlyPath(oldState);
                    selectFile.InitialDirectory = path;
                }
                else
                {
                    selectFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
            else
            {
                selectFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            #endregion

            Nullable<bool> result = selectFile.ShowDialog();
            if (result == true)
            {
                Functions.writeToRegistry(selectFile.FileName, "OpenPath");
                // Export and import share the OpenPath registry entry. Here ExportPhones is only
                // constructed with the current list and the chosen path, and the instance is not
                // kept.
                ExportPhones export = new ExportPhones(dialListData.PhonesList, selectFile.FileName);
            }
        }

        /// <summary>
        /// Becomes false after a number fails the status check; while it is false, leaving a cell
        /// in any column reruns the telephone checks until a number passes.
        /// </summary>
        bool isTelephoneAccept = true;

        private void dtgDialList_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // SelectedCells[0] throws when no cell is selected, and the empty catch then lets
                // the focus change pass unchecked. Only editing TextBoxes are checked.
                int columnIndex = dtgDialList.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() != typeof(TextBox))
                    return;

                TextBox tb = (TextBox)e.OriginalSource;
                Keyboard.Focus(tb);

                if (columnIndex == 1 || !isTelephoneAccept)
                {
                    isTelephoneAccept = Functions.lostFocusTelephoneNumberStatusGV14(tb.Text, e, tb);
                    Functions.lostFocusTelephoneNumberGV14(tb.Text, e, tb);
                }
            }
            catch { }
        }

        /// <summary>
        /// Method Name:LostFocusTelephoneNumber
        /// Description: Is called when lost focus for telephone number
        /// </summary>
        private void LostFocusTelephoneNumber(string telephone, KeyboardFocusChangedEventArgs e, TextBox textBox)
        {
            // The allowed length depends on the prefix: 11–12 characters after '+', 12–13 after
            // '00', otherwise 10–11. For example, '+' followed by 11 digits is 12 characters and
            // passes, while '+' followed by 9 digits fails.
            int leftBorder = 0;
            int rightBorder = 0;
            if (telephone.Length >= 1 && telephone[0] == '+')
            {
                leftBorder = 11;
                rightBorder = 12;
            }
            else if (telephone.Length >= 2 && telephone[0] == '0' && telephone[1] == '0')
            {
                leftBorder = 12;
                rightBorder = 13;
            }
            else
            {
                leftBorder = 10;
                rightBorder = 11;
            }
            // A lone '+' is the placeholder for an empty number and is never rejected.
            if (telephone == "+")
                return;

            if (telephone.Length < leftBorder || telephone.Length > rightBorder)
            {
                // Marking the focus change handled keeps the user in the textbox until the number
                // is corrected.
                e.Handled = true;
                textBox.Focus();
                MessageBox.Show(Translator.GetTranslation("msgBadTelephoneNumberFormat", Globals.Language, Globals.mainWindow.dt));

            }
        }

        private void dtgDialList_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                int columnIndex = dtgDialList.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 1)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;

                    TextBox tb2 = (TextBox)e.OriginalSource;
                    try
                    {
                        // An emptied phone cell is filled back with the '+' placeholder after each
                        // key release.
                        if (tb2.Text == null || tb2.Text == "+" || tb2.Text == "")
                            tb2.Text = "+";
                    }
                    catch { }
                    // The row's container can be null, for example when the row has no container
                    // yet. Scrolling it into view and waiting until the dispatcher is idle lets a
                    // container be generated before it is fetched again.
                    int currentIndex = dtgDialList.Items.IndexOf(dtgDialList.CurrentItem);
                    DataGridRow rowItem = (DataGridRow)dtgDialList.ItemContainerGenerator.ContainerFromIndex(currentIndex);

                    if (rowItem == null)
                    {
                        dtgDialList.ScrollIntoView(dtgDialList.Items[currentIndex]);
                        WaitFor(TimeSpan.Zero, System.Windows.Threading.DispatcherPriority.SystemIdle);
                        rowItem = (DataGridRow)dtgDialList.ItemContainerGenerator.ContainerFromIndex(currentIndex);
                    }
                }
            }
            catch { }
        }

        int lastRowIndex = -1;
        int currentRowIndex = -1;

        private void dtgDialList_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int columnIndex = dtgDialList.SelectedCells[0].Column.DisplayIndex;

                if (columnIndex == 0)
                {
                    bool handledTxtSt = false;
                    // These are the separators that RewriteByCharset splits phone rows on.
                    if (e.Text == ";" || e.Text == ",")
                        handledTxtSt = true;
                    else
                        handledTxtSt = false;

                    e.Handled = handledTxtSt;
                }
                if (columnIndex == 1)
                {
                    bool handledSt = true;

                    // getHandledStatus decides from the current text, the caret position and the
                    // typed text whether to block it. If the source is not a TextBox, the cast
                    // throws and the typed text alone is checked at position 0.
                    try
                    {
                        TextBox tempTB = (TextBox)e.OriginalSource;
                        handledSt = Functions.getHandledStatus(tempTB.Text, tempTB.CaretIndex, e.Text);
                    }
                    catch
                    {
                        handledSt = Functions.getHandledStatus(e.Text, 0, e.Text);
                    }

                    e.Handled = handledSt;
                 }

            }
            catch { }
        }

        private void dtgDialList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                int columnIndex = dtgDialList.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 0)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;
                    TextBox tb = (TextBox)e.OriginalSource;
                    tb.MaxLength = 13;
                }

                if (columnIndex == 1)
                {
                    if (e.Key == Key.Escape)
                    {
                        if (e.OriginalSource.GetType() != typeof(TextBox))
                            return;

                        TextBox tb2 = (TextBox)e.OriginalSource;
                        // Escape resets the number to the '+' placeholder. The block below leaves
                        // Handled false for Escape, so the grid still receives the key.
                        tb2.Text = "+";
                    }
                }

                if (columnIndex == 1)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;

                    TextBox tb = (TextBox)e.OriginalSource;
                    tb.MaxLength = 16;

                    // Only the space key is blocked here; other keys go on to PreviewTextInput.
                    e.Handled = (e.Key == Key.Space);
                }
            }
            catch { }
        }

        /// <summary>
        /// Blocks the caller in a nested dispatcher frame while messages are still processed. The
        /// timer fires once the interval has passed and the dispatcher reaches the given priority,
        /// and OnDispatched then ends the frame. With TimeSpan.Zero and SystemIdle, it returns
        /// after all pending higher-priority work.
        /// </summary>
        public static void WaitFor(TimeSpan time, System.Windows.Threading.DispatcherPriority priority)
        {
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer(priority);
            timer.Tick += new EventHandler(OnDispatched);
            timer.Interval = time;
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame(false);
            timer.Tag = frame;
            timer.Start();
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        public static void OnDispatched(object sender, EventArgs args)
        {
            System.Windows.Threading.DispatcherTimer timer = (System.Windows.Threading.DispatcherTimer)sender;
            // Unsubscribing and stopping make the timer fire only once, and setting Continue to
            // false makes PushFrame in WaitFor return.
            timer.Tick -= new EventHandler(OnDispatched);
            timer.Stop();
            System.Windows.Threading.DispatcherFrame frame = (System.Windows.Threading.DispatcherFrame)timer.Tag;
            frame.Continue = false;
        }

        private void dtgDialList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
