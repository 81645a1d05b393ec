/*
 * Edits one RS slave module's settings and its events grid through a WPF user control, with a
 * W17u_1DData object, built from this control and a slave index, as the binding source.
 * TranslateForm fills label texts and picks between the WiFi and DNS fields from modCode, the
 * firmware label and the module subtype. ReArangeByVersion sizes and shows grid columns for the
 * G16T_6 type. The grid handlers filter keystrokes and pad values by the selected cell's column
 * DisplayIndex. Set modCode before calling TranslateForm, since the translation keys and field
 * choices read it.
 */
using SPConfig.TConfig;
using SPConfig.TConfig.ChangeConfig;
using SPConfig.TConfig.ChangeConfig.G16m;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace SPConfig.G16M.G16mUserControls.RsModules
{
    /// <summary> Interaction logic for W17u_1D.xaml </summary>
    public partial class W17u_1D : UserControl
    {
        public W17u_1D(int slaveIndex)
        {
            InitializeComponent();
            // The data object is kept in a field and also made the DataContext, so code-behind and
            // bindings share the same instance.
            this.dataContext = new W17u_1DData(this, slaveIndex);
            this.DataContext = this.dataContext;
        }

        public void ReArangeByVersion()
        {
            // Defaults are 213-wide header columns with event columns 4, 5, 11 and 12 collapsed;
            // G16T_6 gets 293 and visible columns. Columns[n] is the position in the Columns
            // collection, while the grid handlers below compare DisplayIndex.
            int columnWidth = 213;
            Visibility visibility = Visibility.Collapsed;
            if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
            {
                columnWidth = 293;
                visibility = Visibility.Visible;
            }
            this.dtgEventsHeader.Columns[0].Width = columnWidth;
            this.dtgEventsHeader.Columns[1].Width = columnWidth;
            this.dtgEvents.Columns[4].Visibility = visibility;
            this.dtgEvents.Columns[5].Visibility = visibility;
            this.dtgEvents.Columns[11].Visibility = visibility;
            this.dtgEvents.Columns[12].Visibility = visibility;
        }

        /// <summary>
        /// The setter changes only the field; the DataContext assigned in the constructor is left
        /// as it was.
        /// </summary>
        public W17u_1DData GetDataContext
        {
            get { return this.dataContext; }
            set { this.dataContext = value; }
        }

        private void PreviewTextImputHex(object sender, TextCompositionEventArgs e)
        {
            // Any character outside 0-9, A-F and a-f marks the input handled, which cancels it.
            // For example "G" is dropped and "b" passes.
            Regex regex = new Regex("[^0-9A-Fa-f]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
        {
            // Space is blocked at the key level, apart from the character filters.
            e.Handled = (e.Key == Key.Space);
        }

        private void dtgEvents_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                // SelectedCells[0] throws when no cell is selected. The empty catch swallows that,
                // and also a failed TextBox cast when the key came from another element.
                int colIndex = dtgEvents.SelectedCells[0].Column.DisplayIndex;
                #region
                // Columns 3, 7, 10 and 14 take at most three characters, and CellEditEnding
                // left-pads them to three with zeros.
                if (colIndex == 3 || colIndex == 7 ||
                    colIndex == 10 || colIndex == 14)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    txb.MaxLength = 3;
                    e.Handled = (e.Key == Key.Space);
                }
                #endregion
                #region
                // These columns are capped at two characters, matching the two-character padding
                // in CellEditEnding.
                if (colIndex == 4 || colIndex == 5 ||
                    colIndex == 6 || colIndex == 11 ||
                    colIndex == 12 || colIndex == 13)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    txb.MaxLength = 2;
                    e.Handled = (e.Key == Key.Space);
                }
                #endregion
            }
            catch
            {

            }
        }

        public void TranslateForm()
        {
            // The label key is built from the module code, so modCode "36" looks up
            // "lblRsModule36".
            this.lblModuleNameRs.Content = Translator.GetTranslation("lblRsModule" + this.modCode, Globals.Language, Globals.mainWindow.dt);
            Visibility v = Visibility.Visible;
            Visibility vDns = Visibility.Collapsed;
            // Only code "36" hides the WiFi SSID and password fields. Every other code shows them
            // and keeps the DNS fields collapsed.
            if (this.modCode == "36")
            {
                v = Visibility.Collapsed;
                // && binds tighter than ||, so Ge16, GT and GTplus enable DNS at any firmware,
                // while x42 to x50 also need firmware 1.6 or newer read from the lblFw text.
                // _useDns is only ever set to true here, never reset.
                if (Globals.mainWindow.g16m.CheckIfFwVersionIsBigerOrEqualThan(Globals.mainWindow.g16m.lblFw.Content.ToString(), 1, 6) &&
                    (
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x42 ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x43 ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x45 ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x46 ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x47 ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x50
                    ) ||
                    (
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.Ge16 ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT ||
                     Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus
                    )
                  )
                {
                    this.dataContext._useDns = true;
                    vDns = Visibility.Visible;
                }
            }
            lblWifiSsidW17u.Visibility = v;
            lblWifiSsidW17uPass.Visibility = v;
            txbWifiSsidW17u.Visibility = v;
            txbWifiSsidW17uPass.Visibility = v;
            lblDns1W17u.Visibility = vDns;
            lblDns2W17u.Visibility = vDns;
            txbDns1W17u.Visibility = vDns;
            txbDns2W17u.Visibility = vDns;
            this.lblDhpsModeW17u.Content = Translator.GetTranslation("lblDhpsModeW17u", Globals.Language, Globals.mainWindow.dt);
            this.lblGatewayW17u.Content = Translator.GetTranslation("lblGatewayW17u", Globals.Language, Globals.mainWindow.dt);
            this.lblSerialIo.Content = Translator.GetTranslation("lblSerialIo", Globals.Language, Globals.mainWindow.dt);
            this.lblStaticIpW17u.Content = Translator.GetTranslation("lblStaticIpW17u", Globals.Language, Globals.mainWindow.dt);
            this.lblSubmaskW17u.Content = Translator.GetTranslation("lblSubmaskW17u", Globals.Language, Globals.mainWindow.dt);
            this.lblWifiSsidW17u.Content = Translator.GetTranslation("lblWifiSsidW17u", Globals.Language, Globals.mainWindow.dt);
            this.lblWifiSsidW17uPass.Content = Translator.GetTranslation("lblWifiSsidW17uPass", Globals.Language, Globals.mainWindow.dt);
            this.lblDns1W17u.Content = Translator.GetTranslation("lblDns1W17u", Globals.Language, Globals.mainWindow.dt);
            this.lblDns2W17u.Content = Translator.GetTranslation("lblDns2W17u", Globals.Language, Globals.mainWindow.dt);
            this.cmiDhpsModeDhpsW17u.Content = Translator.GetTranslation("cmiDhpsModeDhpsW17u", Globals.Language, Globals.mainWindow.dt);
            this.cmiDhpsModeStaticW17u.Content = Translator.GetTranslation("cmiDhpsModeStaticW17u", Globals.Language, Globals.mainWindow.dt);
            // Each column of both grids is translated separately, then the event code texts are
            // refreshed through the data object.
            foreach (DataGridColumn col in dtgEventsHeader.Columns)
                Translator.SetDataGridColumnTranslation(col, Globals.Language, Globals.mainWindow.dt);

            foreach (DataGridColumn col in dtgEvents.Columns)
                Translator.SetDataGridColumnTranslation(col, Globals.Language, Globals.mainWindow.dt);

            GetDataContext.TranslateEventCodes();
        }

        private void dtgEvents_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int colIndex = dtgEvents.SelectedCells[0].Column.DisplayIndex;
                #region Only allow numbers [0-9]
                // The three groups use disjoint column sets, so at most one filter applies to a
                // keystroke. Numeric columns are 3, 6, 7, 10, 13 and 14.
                if (colIndex == 3 || colIndex == 6 ||
                    colIndex == 7 || colIndex == 10 ||
                    colIndex == 13 || colIndex == 14)
                {
                    Regex regex = new Regex("[^0-9]+");
                    e.Handled = regex.IsMatch(e.Text);
                }
                #endregion
                #region Only allow letters [A-Za-z]
                // Columns 4 and 11 accept only ASCII letters.
                if (colIndex == 4 || colIndex == 11)
                {
                    Regex regex = new Regex("[^A-Za-z]+");
                    e.Handled = regex.IsMatch(e.Text);
                }
                #endregion
                #region Only allow hex [0-9a-fA-F]
                // Columns 5 and 12 accept only hex digits.
                if (colIndex == 5 || colIndex == 12)
                {
                    Regex regex = new Regex("[^0-9A-Fa-f]+");
                    e.Handled = regex.IsMatch(e.Text);
                }
                #endregion
            }
            catch
            {

            }
        }

        private void dtgEvents_CellEditEnding_1(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // The column is taken from the selected cell, not from e.Column. The text is
                // rewritten before the grid commits the edit.
                int colIndex = dtgEvents.SelectedCells[0].Column.DisplayIndex;
                #region
                // Three-digit columns are zero-padded: "7" becomes "007". Text already three or
                // more characters long is left as is.
                if (colIndex == 3 || colIndex == 7 ||
                    colIndex == 10 || colIndex == 14)
                {
                    TextBox txb = (TextBox)e.EditingElement;
                    txb.Text = txb.Text.PadLeft(3, '0');
                }
                #endregion
                #region
                if (colIndex == 5 || colIndex == 6 ||
                    colIndex == 12 || colIndex == 13)
                {
                    // Two-character columns are zero-padded and upper-cased: "a" in column 5
                    // becomes "0A".
                    TextBox txb = (TextBox)e.EditingElement;
                    txb.Text = txb.Text.PadLeft(2, '0').ToUpper();
                }
                #endregion
                #region
                if (colIndex == 4 || colIndex == 11)
                {
                    // Letter columns are padded with 'A' rather than '0': "b" becomes "Ab", then
                    // "AB".
                    TextBox txb = (TextBox)e.EditingElement;
                    txb.Text = txb.Text.PadLeft(2, 'A').ToUpper();
                }
                #endregion
            }
            catch
            {

            }
        }

        /// <summary>
        /// Created once in the constructor and shared through GetDataContext.
        /// </summary>
        private W17u_1DData dataContext;

        /// <summary>
        /// The empty default gives the key "lblRsModule" and the non-"36" layout until a code is
        /// set.
        /// </summary>
        private string _modCode = "";

        public string modCode
        {
            get { return this._modCode; }
            // Setting the code also pushes it into the data object's ModuleCode, keeping both
            // copies the same.
            set { this._modCode = value; this.GetDataContext.ModuleCode = this._modCode; }
        }
    }
}
