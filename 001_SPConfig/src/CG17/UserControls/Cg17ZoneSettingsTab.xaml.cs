/*
 * Backs a WPF tab that edits zone settings and an RS485 module grid, all through one
 * Cg17ZoneSettingsData instance set as DataContext. The grid's preview handlers find the edited
 * column by its display index, then apply per-column length limits, character filters,
 * empty-to-zero defaults, upper clamps and a two-character rule. A row mouse-enter handler
 * recomputes which zone type options are visible, using the module type, the firmware checks and
 * data from other tabs reached through Globals.mainWindow. Header checkbox handlers set one flag
 * on all zones at once, and helper methods rebuild each zone's comma-joined area and SHS texts
 * from its checked items. ReCreateForSp3 grows or shrinks the zone list, keeps two reporting rows
 * per zone in step with it, and resizes the columns of the reporting grids.
 */
using System;
using SPConfig;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.CG17.Data;
using SPConfig.TConfig.ChangeConfig.CG17;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for Cg17ZoneSettingsTab.xaml
    /// </summary>
    public partial class Cg17ZoneSettingsTab : UserControl
    {
        /// <summary>
        /// Creates a fresh data object and assigns it as DataContext, so data bound in XAML and the
        /// GetDataContext property start out referring to the same instance.
        /// </summary>
        public Cg17ZoneSettingsTab()
        {
            InitializeComponent();
            // Adds this grid to Globals.datagridsForTranslateCG17; each constructed tab adds one
            // more entry to that shared list.
            Globals.datagridsForTranslateCG17.Add(dtgRsModules);

            _dataContext = new Cg17ZoneSettingsData();
            DataContext = _dataContext;
        }

        #region Private fields
        private Cg17ZoneSettingsData _dataContext;
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the field and sets only the field; assigning a new object here does not change
        /// the control's DataContext.
        /// </summary>
        public Cg17ZoneSettingsData GetDataContext
        {
            get { return _dataContext; }
            set { _dataContext = value; }
        }
        #endregion


        #region Rs485 TextBox

        /// <summary>
        /// Runs before a key reaches an editing cell and acts only when the event came from a
        /// TextBox. The column is taken from the display index of the first selected cell, so
        /// reordering columns changes which rules apply. Column 1 gets a length limit only, while
        /// the other listed columns get a fixed limit and also reject Space. Any exception, for
        /// example an empty selection making SelectedCells[0] throw, is swallowed and the key
        /// passes through unchanged.
        /// </summary>
        private void dtgRsModules_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                // The type must match exactly, so a source that is a TextBox subclass is ignored
                // here and in the handlers below.
                if (e.OriginalSource.GetType() != typeof(TextBox))
                    return;

                int colIndex = dtgRsModules.SelectedCells[0].Column.DisplayIndex;
                //zonesam
                if (colIndex == 1)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    // The default limit is 23. The condition below raises it to 48 for Cg17
                    // modules whose firmware passes the 1.16 check and whose third firmware-type
                    // symbol is not '3', or for Cg17_21 modules whose firmware passes the 1.12
                    // check.
                    txb.MaxLength = 23;
                    //RTX2 RFUOXXX4
                    if ((Globals.mainWindow.cg17.moduleType == Cg17Type.Cg17
                        && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 16, false) && !Globals.mainWindow.cg17.CheckFwTypeThirdSimbol('3'))
                        || (Globals.mainWindow.cg17.moduleType == Cg17Type.Cg17_21 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 12, false)))
                        txb.MaxLength = 48;
                }

                //RS 485 table////////////////////////////////

                //Eil Nr
                if (colIndex == 12)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    txb.MaxLength = 7;
                    // Space is stopped at the key-down level, so these columns cannot take spaces.
                    // Column 1 has no such rule and keeps accepting them.
                    e.Handled = (e.Key == Key.Space) ? true : false;
                }
                //HwType
                else if (colIndex == 13)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    txb.MaxLength = 3;
                    e.Handled = (e.Key == Key.Space) ? true : false;
                }
                //AlarmStart
                else if (colIndex == 14)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    txb.MaxLength = 4;
                    e.Handled = (e.Key == Key.Space) ? true : false;
                }
                //ZoxDelayActvTime
                else if (colIndex == 18)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    txb.MaxLength = 6;
                    e.Handled = (e.Key == Key.Space) ? true : false;
                }
                //AlarmAttempts, RestoreDelay, SeqPrefix
                else if (colIndex == 20 || colIndex == 21 || colIndex == 22)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    // The two-character limit goes with the letters-only filter on columns 20 and
                    // 21 and the digits-only filter on column 22.
                    txb.MaxLength = 2;
                    e.Handled = (e.Key == Key.Space) ? true : false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters typed text per column by setting Handled, which drops the whole input when it
        /// contains any character outside the allowed set. Columns 12, 14, 18 and 22 take decimal
        /// digits, column 13 takes hexadecimal digits, and columns 20 and 21 take letters. Any
        /// other column accepts anything.
        /// </summary>
        private void dtgRsModules_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox))
                    return;

                int colIndex = dtgRsModules.SelectedCells[0].Column.DisplayIndex;

                if (colIndex == 12 || colIndex == 14 || colIndex == 18 || colIndex == 22)
                {
                    TextBox txb = (TextBox)e.OriginalSource;

                    // The negated class matches any disallowed character, so input "1a" is
                    // rejected as a whole while "12" passes.
                    Regex regex = new Regex("[^0-9]+");
                    e.Handled = regex.IsMatch(e.Text);
                }
                else if (colIndex == 13)
                {
                    TextBox txb = (TextBox)e.OriginalSource;

                    // Accepts 0-9 and A-F in either case; input such as "G" or "-" is dropped.
                    Regex regex = new Regex("[^0-9A-Fa-f]+");
                    e.Handled = regex.IsMatch(e.Text);
                }
                else if (colIndex == 20 || colIndex == 21)
                {
                    TextBox txb = (TextBox)e.OriginalSource;

                    // Letters only, so digits are dropped here. The lost-focus handler later
                    // forces these columns to exactly two characters.
                    Regex regex = new Regex("[^A-Za-z]+");
                    e.Handled = regex.IsMatch(e.Text);
                }

            }
            catch { }
        }

        /// <summary>
        /// Runs after a key has changed the text and repairs the value. A box left empty becomes
        /// "0", and columns 14 and 18 are clamped to 2880 and 999999. Example: typing 3000 in
        /// column 14 shows 2880 with the caret at the end. If the text is not an integer,
        /// Convert.ToInt32 throws; the catch discards the exception and the text stays as typed.
        /// </summary>
        private void dtgRsModules_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox))
                    return;

                int colIndex = dtgRsModules.SelectedCells[0].Column.DisplayIndex;

                if (colIndex == 13 || colIndex == 12 || colIndex == 22)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    if (txb.Text == "")
                    {
                        txb.Text = "0";
                        // Selecting the placeholder lets the next digit replace it instead of
                        // producing a leading zero such as "05".
                        txb.SelectAll();
                    }
                }
                else if (colIndex == 14)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    if (txb.Text == "")
                    {
                        txb.Text = "0";
                        txb.SelectAll();
                    }

                    // This runs after the empty check, so the conversion always sees at least "0".
                    if (Convert.ToInt32(txb.Text) > 2880)
                    {
                        txb.Text = 2880.ToString();
                        // Focus and caret are set again after Text is replaced, so typing
                        // continues at the end of the clamped value.
                        txb.Focus();
                        txb.CaretIndex = txb.Text.Length;
                    }
                }
                else if (colIndex == 18)
                {
                    TextBox txb = (TextBox)e.OriginalSource;
                    if (txb.Text == "")
                    {
                        txb.Text = "0";
                        txb.SelectAll();
                    }

                    if (Convert.ToInt32(txb.Text) > 999999)
                    {
                        txb.Text = 999999.ToString();
                        txb.Focus();
                        txb.CaretIndex = txb.Text.Length;
                    }
                }
            }
            catch { }
        }

        #endregion

        #region Zone type combobox
        /// <summary>
        /// Recomputes the visibility flags of TypeList entries 2 to 6 each time the pointer enters
        /// a zone row, so the type drop-down reflects that row's hardware source. The flags sit on
        /// the shared TypeList and not on each row, so they always describe the row entered last.
        /// Later rules in this method override earlier ones, so their order decides the result.
        /// </summary>
        private void RowMouseEnter(object sender, System.Windows.Input.MouseEventArgs args)
        {
            var row = sender as DataGridRow;
            if (row == null) return;
            if ((row.Item is Cg17ZoneSettingsData.Zone))
            {
                Cg17ZoneSettingsData.Zone currentZone = row.Item as Cg17ZoneSettingsData.Zone;

                bool isSp = false;
                // HwType 1 to 8 picks an entry of RsModulesList on the transmission modules tab at
                // HwType - 1; for example, HwType 3 reads entry 2. Any other HwType leaves option
                // 2 visible.
                if (currentZone.HwType > 0 && currentZone.HwType < 9)
                {
                    int moduleId = Globals.mainWindow.cg17.menuCg17.TransmModulesModules.GetDataContext.RsModulesList[currentZone.HwType - 1].ModuleTypeId;
                    // Only module type ids 4 and 14 show option 2. They also mark the zone as SP
                    // for the Sp3 rules below.
                    if (moduleId == 4 || moduleId == 14)      //CG17SP
                    {
                        GetDataContext.TypeList[2].IsVisible = true;
                        isSp = true;
                    }
                    else
                        GetDataContext.TypeList[2].IsVisible = false;
                }
                else
                    GetDataContext.TypeList[2].IsVisible = true;

                // Both flags start false, so for modules that are not Sp3, options 3, 4 and 5 are
                // hidden unless the Cg17 rule below shows option 3.
                bool is3EOL = false;
                bool isFus = false;
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3)
                {
                    //fw version bigger or equal 1.5
                    if (Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 5, false))
                    {
                        // InputList is indexed directly by the zone's InputId, so InputId must be
                        // a valid position in that list.
                        if (isSp && !GetDataContext.InputList[currentZone.InputId].IsAtzZone)
                        {
                            is3EOL = true;
                            isFus = true;
                        }
                    }

                    // HwType 0 with EilesNr above zero sets isFus whatever the firmware. With
                    // HwType 0 or 9, the same EilesNr test also sets is3EOL.
                    if (currentZone.HwType == 0 && currentZone.EilesNr > 0)
                    {
                        isFus = true;
                    }

                    if (currentZone.HwType == 0 || currentZone.HwType == 9)//pgal eil nr
                    {
                        if (currentZone.EilesNr > 0)
                        {
                            is3EOL = true;
                        }
                    }

                    //pgal eil nr jei esu keypade, ir klaviatura su relem
                    if (currentZone.HwType == 11)
                    {
                        // For HwType 11, EilesNr is read as a 1-based keypad number; for example,
                        // EilesNr 2 reads KeypadList[1].
                        string serSubStr = Globals.mainWindow.cg17.menuCg17.TransmKeypads.GetDataContext.KeypadList[currentZone.EilesNr - 1].KeyPadSN;
                        // Serials shorter than two characters are skipped, so Substring(0, 2)
                        // always has enough characters.
                        if (serSubStr.Length > 1)
                        {
                            serSubStr = serSubStr.Substring(0, 2);

                            // The first two characters of the keypad serial decide 3-EOL.
                            if (serSubStr == "1E" || serSubStr == "1F" || serSubStr == "1D")
                                is3EOL = true;
                        }
                    }
                }
                // Option 3 follows is3EOL, and options 4 and 5 both follow isFus. These
                // assignments replace whatever an earlier mouse-enter left.
                GetDataContext.TypeList[3].IsVisible = is3EOL;
                GetDataContext.TypeList[4].IsVisible = isFus;
                GetDataContext.TypeList[5].IsVisible = isFus;

                // For Cg17 modules whose firmware passes the 1.16 check, option 3 is shown for
                // HwType 0 zones, overriding the false value set just above.
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Cg17 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 16, false) && currentZone.HwType == 0)
                {
                    GetDataContext.TypeList[3].IsVisible = true;
                }

                //3-EOL, LRAMA, fw 1.14
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 14, false) && isFus != false)//isFus tas pats kas ir PGAL, SIUO atveju bus atidaryti visi flash pgal
                {
                    GetDataContext.TypeList[6].IsVisible = true;
                }
                else
                {
                    GetDataContext.TypeList[6].IsVisible = false;
                }

                //kai inputai 3eol, rodom nesvarbu ka
                if (GetDataContext.InputList[currentZone.InputId].DoShow3EOL)
                {
                    // DoShow3EOL on the zone's input turns option 6 on after the firmware rule,
                    // whatever that rule decided.
                    GetDataContext.TypeList[6].IsVisible = true;
                }

                // This check runs last, so for FC modules option 6 stays hidden whatever the
                // earlier rules set.
                if (Globals.mainWindow.cg17.IsFcModule)
                {
                    GetDataContext.TypeList[6].IsVisible = false;
                }
            }
        }


        #endregion

 
        #region Pre Checkbox on Header

        //state check
        public bool ChimeAllChecked = false;
        /// <summary>
        /// This flag, the ones below it and ChimeAllChecked above keep the last value applied by
        /// the matching header handler. ForseAllChecked is the one set by Force_Checked. Each flag
        /// is written after its loop has finished.
        /// </summary>
        public bool BypassAllChecked = false;
        public bool ForseAllChecked = false;
        public bool ArcAllChecked = false;
        public bool ProtAllChecked = false;

        /// <summary>
        /// Copies the header checkbox state to Chime on all zones. The cast requires IsChecked to
        /// be non-null, which holds for a two-state checkbox.
        /// </summary>
        public void Chime_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool val = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
                {
                    GetDataContext.ZoneList[i].Chime = val;
                }
                ChimeAllChecked = val;
            }
        }

        /// <summary>
        /// Same pattern as Chime_Checked, applied to the Bypass flag of all zones.
        /// </summary>
        public void chbBypass_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool val = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
                {
                    GetDataContext.ZoneList[i].Bypass = val;
                }
                BypassAllChecked = val;
            }
        }

        /// <summary>
        /// Same pattern, applied to Force; the remembered state goes into ForseAllChecked.
        /// </summary>
        public void Force_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool val = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
                {
                    GetDataContext.ZoneList[i].Force = val;
                }
                ForseAllChecked = val;
            }
        }

        /// <summary>
        /// Unlike Chime, Bypass and Force, this changes only zones with ArcEnable set, and the
        /// others keep their Arc value. ArcAllChecked still records the header value.
        /// </summary>
        public void Arc_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool val = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
                {
                    if (GetDataContext.ZoneList[i].ArcEnable)
                        GetDataContext.ZoneList[i].Arc = val;
                }
                ArcAllChecked = val;
            }
        }

        /// <summary>
        /// Changes Prot only on zones with ProtEnable set; ProtAllChecked records the header value
        /// either way.
        /// </summary>
        public void Prot_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                bool val = (bool)((CheckBox)sender).IsChecked;
                for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
                {
                    if (GetDataContext.ZoneList[i].ProtEnable)
                        GetDataContext.ZoneList[i].Prot = val;
                }
                ProtAllChecked = val;
            }
        }

        #endregion

        #region Zone SHS re-creator
        /// <summary>
        /// Any SHS checkbox click rebuilds the text of every zone, not just the clicked row.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ReTextZoneShs();
        }

        /// <summary>
        /// Rebuilds ZoneShsText for each zone by joining the names of its checked items with commas
        /// and then trimming the trailing comma. Example: checked names A and B build "A,B," and
        /// end as "A,B". A zone with nothing checked gets an empty string.
        /// </summary>
        public void ReTextZoneShs()
        {
            for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
            {
                GetDataContext.ZoneList[i].ZoneShsText = "";
                for (int j = 0; j < GetDataContext.ZoneList[i].ZoneShsList.Count; j++)
                {
                    if (GetDataContext.ZoneList[i].ZoneShsList[j].IsChecked)
                    {
                        GetDataContext.ZoneList[i].ZoneShsText += GetDataContext.ZoneList[i].ZoneShsList[j].Name + ",";
                    }
                }

                int length = GetDataContext.ZoneList[i].ZoneShsText.Length;
                if (length > 0)
                {
                    GetDataContext.ZoneList[i].ZoneShsText = GetDataContext.ZoneList[i].ZoneShsText.Remove(length - 1);
                }
            }
        }

        /// <summary>
        /// Keeps each zone's SHS list in step with which zones are in use; a zone counts as added
        /// when its InputId is above zero. For each other zone j, an item with Id j is appended to
        /// zone i's list when j is added and missing, and removed when j is not added. A zone never
        /// lists itself. The texts are rebuilt at the end so they match the updated lists.
        /// </summary>
        public void ReListZoneShs()//zone shs table
        {
            // Snapshot of the in-use zones, taken before any list changes; its index is the zone
            // index.
            List<bool> isAdded = new List<bool>();
            for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
            {
                if (GetDataContext.ZoneList[i].InputId > 0)
                    isAdded.Add(true);
                else
                    isAdded.Add(false);
            }

            for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
            {
                for (int j = 0; j < isAdded.Count; j++)
                {
                    if (i != j)
                    {
                        // Checking by Id keeps the lists free of duplicates when this method runs
                        // again with unchanged InputIds.
                        bool isListed = GetDataContext.ZoneList[i].ZoneShsList.Any(x => x.Id == j);
                        if (isAdded[j] == true && isListed == false)
                            GetDataContext.ZoneList[i].ZoneShsList.Add(new ItemCombBoolZoneShs(j));
                        else if (isAdded[j] == false)
                        {
                            if (isListed)
                            {
                                var itemForDel = GetDataContext.ZoneList[i].ZoneShsList.First(x => x.Id == j);
                                GetDataContext.ZoneList[i].ZoneShsList.Remove(itemForDel);
                            }
                        }
                    }
                }
            }
            ReTextZoneShs();
        }

        #endregion

        #region Fw create due to SP3
        /// <summary>
        /// Resizes the zone list for the detected firmware. Sp3 gets 32 zones, or 64 when either
        /// firmware flag is set, and any other module type is cut down to 12 zones; a shorter list
        /// is not extended in that case. Each zone has two rows in ZoneReporting's ZoneRepList, so
        /// rows are added and removed in pairs and the pairing between zones and reporting rows is
        /// kept. Prot enablement is applied again at the end from the ProtegusEnable setting on the
        /// Users tab.
        /// </summary>
        public void ReCreateForSp3(bool isSp3, bool xxx2and116fw, bool xxx4and118fw)//fw 1.16
        {
            // Both global flags are cleared first, so a call for a module that is not Sp3 leaves
            // them false.
            Globals.mainWindow.cg17.IsSp3Fw116Andxxx2 = false;//w8 fix
            Globals.mainWindow.cg17.IsSp3Fw118Andxxx4 = false;//SMS CID

            if (isSp3)
            {
                //w8 fix
                Globals.mainWindow.cg17.IsSp3Fw116Andxxx2 = xxx2and116fw;
                
                //SMS CID
                Globals.mainWindow.cg17.IsSp3Fw118Andxxx4 = xxx4and118fw;
                HideSmsColumnsFromReporting(xxx2and116fw, xxx4and118fw);

                // Example: Sp3 with only the 1.18 flag set gives 64 zones. With both flags false,
                // a 64-zone list is cut back to 32.
                int maxZones = 32;
                if (xxx2and116fw || xxx4and118fw)
                    maxZones = 64;

                while (GetDataContext.ZoneList.Count < maxZones)
                {
                    // The new zone's Id equals the current count, so Ids stay contiguous from 0
                    // when they already were.
                    int i = GetDataContext.ZoneList.Count;//zone Id
                    Cg17ZoneReportingData.ZoneRp zoneRep = new Cg17ZoneReportingData.ZoneRp();
                    // The row Id is the reporting list count before adding. When the list holds n
                    // pairs, the event row gets 2n and the restore row 2n+1.
                    zoneRep.Id = Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Count;
                    zoneRep.ZnStr = i.ToString() + Translator.GetTranslation("msgeventSimbol", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
                    zoneRep.Text = "Zone " + (i + 1).ToString();
                    Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Add(zoneRep);

                    zoneRep = new Cg17ZoneReportingData.ZoneRp();
                    zoneRep.Id = Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Count;
                    zoneRep.ZnStr = i.ToString() + Translator.GetTranslation("msgrestoreSimbol", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
                    zoneRep.Text = "Zone " + (i + 1).ToString() + " restore";
                    Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Add(zoneRep);


                    // New zones start with InputId 0, so ReListZoneShs leaves them out of other
                    // zones' SHS lists. Cid starts as "000".
                    Cg17ZoneSettingsData.Zone item = new Cg17ZoneSettingsData.Zone(i);
                    item.Id = i;
                    item.InputId = 0;
                    item.Definition = 0;
                    item.Type = 0;
                    item.Cid = "000";

                    GetDataContext.ZoneList.Add(item);
                }

                while (GetDataContext.ZoneList.Count > maxZones)
                {
                    // InputId is reset before removal, and the two rows at the end of ZoneRepList
                    // are removed with the zone.
                    GetDataContext.ZoneList[GetDataContext.ZoneList.Count - 1].InputId = 0;
                    GetDataContext.ZoneList.RemoveAt(GetDataContext.ZoneList.Count - 1);
                    Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.RemoveAt(Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Count - 1);
                    Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.RemoveAt(Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Count - 1);
                }
            }
            else
            {
                while (GetDataContext.ZoneList.Count > 12)
                {
                    GetDataContext.ZoneList[GetDataContext.ZoneList.Count - 1].InputId = 0;
                    GetDataContext.ZoneList.RemoveAt(GetDataContext.ZoneList.Count - 1);
                    Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.RemoveAt(Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Count - 1);
                    Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.RemoveAt(Globals.mainWindow.cg17.menuCg17.ZoneReporting.GetDataContext.ZoneRepList.Count - 1);
                }
            }

            Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.SetProtEnableDisable(Globals.mainWindow.cg17.menuCg17.Users.GetDataContext.ProtegusEnable);
        }


        #endregion

        #region Hide sms columns
        /// <summary>
        /// Sets column widths for eight groups on the zone, PGM and event summary reporting grids
        /// and on the SMS/RS485 users grid. When the 1.16 flag is set, SMS columns get width 0 and
        /// the neighbouring column widens to 45. In every case the pair's widths add up to the
        /// header width: 35+30=65 or 0+45=45. The 1.18 flag is passed in but does not affect any
        /// width here.
        /// </summary>
        private void HideSmsColumnsFromReporting(bool xxx2and116fw, bool xxx4and118fw)
        {
            int smsWidth = 35;//sms
            int restWidthFor8Cols = 30;//rs
            int widtHeader = 65;//header
            if (xxx2and116fw)
            {
                smsWidth = 0;
                restWidthFor8Cols = 45;
                widtHeader = 45;
            }

            for (int i = 0; i < 8; i++)
			{
                //Zone reporting
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZnRpHeader.Columns[i].Width = widtHeader;//header
                // Each group uses a pair of columns starting at column 2; for example, group 3
                // uses columns 8 and 9.
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZoneReporting.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZoneReporting.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZoneReportingCheckAll.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZoneReportingCheckAll.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZoneReportingData.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.ZoneReporting.dtgZoneReportingData.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;

                 //Pgm Reporting
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZnRpHeader.Columns[i].Width = widtHeader;//header
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZoneReporting.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZoneReporting.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZoneReportingCheckAll.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZoneReportingCheckAll.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZoneReportingData.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.PgmRepoorting.dtgZoneReportingData.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;

                //Event summary reporting
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZnRpHeader.Columns[i].Width = widtHeader;//header
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZoneReporting.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZoneReporting.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZoneReportingCheckAll.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZoneReportingCheckAll.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZoneReportingData.Columns[(2 + i * 2)].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.EvSumReporting.dtgZoneReportingData.Columns[(2 + i * 2) + 1].Width = restWidthFor8Cols;

                //SMS CID
                Globals.mainWindow.cg17.menuCg17.UsersSmsRs485.dtgSmsRs485Header.Columns[i].Width = widtHeader;//header
                // The users grid's pairs start one column later, at 3, so group 3 uses columns 9
                // and 10.
                Globals.mainWindow.cg17.menuCg17.UsersSmsRs485.dtgSmsRs485.Columns[3 + i * 2].Width = smsWidth;
                Globals.mainWindow.cg17.menuCg17.UsersSmsRs485.dtgSmsRs485.Columns[3 + i * 2 + 1].Width = restWidthFor8Cols;

			}

            Globals.mainWindow.cg17.menuCg17.RefreshUserListTelValues();

            //wireless, no fw SP3, SMS CID
            Globals.mainWindow.cg17.menuCg17.Wireless.lblWirelessNoFWModulSlected.Content = Translator.GetTranslation("lblWirelessNoFWModulSlected", Globals.Language, Globals.mainWindow.dt);
            // The label first gets the default translation, then switches to the alternate key
            // only for Sp3 modules whose fourth firmware-type symbol is '1'.
            if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckFwTypeFourthSimbol('1'))
            {
                Globals.mainWindow.cg17.menuCg17.Wireless.lblWirelessNoFWModulSlected.Content = Translator.GetTranslation("aaaWirelessNoFWModulSlectedRTX3", Globals.Language, Globals.mainWindow.dt);                
            }

        }
            
        #endregion

        #region Zone Area checker

        /// <summary>
        /// Rebuilds only the clicked row's area text. The parentRowId of the checkbox's data item
        /// is used as the zone index, so the checkbox's DataContext must be an ItemCombBoolZone.
        /// </summary>
        private void CheckBox_ClickArea(object sender, RoutedEventArgs e)
        {
            CheckBox thisCheckBox = sender as CheckBox;
            ItemCombBoolZone curItam = thisCheckBox.DataContext as ItemCombBoolZone;
            ReTextZoneArea(curItam.parentRowId);
        }

        /// <summary>
        /// Rebuilds AreaText for each zone from positions, not names: a checked area at position j
        /// appears as j + 1. Example: checked areas at positions 0 and 2 give "1,3".
        /// </summary>
        public void ReTextZoneArea()//on Protegus checked(nes zona prie keliu areu sito priskirta)
        {
            for (int i = 0; i < GetDataContext.ZoneList.Count; i++)
            {
                GetDataContext.ZoneList[i].AreaText = "";
                for (int j = 0; j < GetDataContext.ZoneList[i].AreaList.Count; j++)
                {
                    if (GetDataContext.ZoneList[i].AreaList[j].IsChecked)
                    {
                        GetDataContext.ZoneList[i].AreaText += (j + 1).ToString() + ",";
                    }
                }

                int length = GetDataContext.ZoneList[i].AreaText.Length;
                if (length > 0)
                {
                    GetDataContext.ZoneList[i].AreaText = GetDataContext.ZoneList[i].AreaText.Remove(length - 1);
                }
            }
        }

        /// <summary>
        /// Applies the same rule to one zone; zoneId indexes ZoneList directly, so it must be a
        /// valid position in that list.
        /// </summary>
        public void ReTextZoneArea(int zoneId)
        {
            GetDataContext.ZoneList[zoneId].AreaText = "";
            for (int j = 0; j < GetDataContext.ZoneList[zoneId].AreaList.Count; j++)
            {
                if (GetDataContext.ZoneList[zoneId].AreaList[j].IsChecked)
                {
                    GetDataContext.ZoneList[zoneId].AreaText += (j + 1).ToString() + ",";
                }
            }

            int length = GetDataContext.ZoneList[zoneId].AreaText.Length;
            if (length > 0)
            {
                GetDataContext.ZoneList[zoneId].AreaText = GetDataContext.ZoneList[zoneId].AreaText.Remove(length - 1);
            }
        }

        #endregion

        #region Fix 1wire addr COLA optimus
        //fix RX optima 1wire camera
        private void dtgRsModules_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // Unlike the other grid handlers, this one checks for an empty selection before
                // reading SelectedCells[0].
                if (dtgRsModules.SelectedCells.Count == 0)
                    return;

                int colIndex = dtgRsModules.SelectedCells[0].Column.DisplayIndex;

                // When the box loses focus, columns 20 and 21 must hold exactly two characters.
                // Text of any other length, empty included, is replaced by the fixed value "YO",
                // and two-character text is upper-cased, so "ab" becomes "AB".
                if (colIndex == 20 || colIndex == 21)
                {
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;
                    TextBox txb = (TextBox)e.OriginalSource;
                    if (txb.Text.Length != 2)
                        txb.Text = "YO";
                    else
                        txb.Text = txb.Text.ToUpper();
                }
            }
            catch { }
        }
        #endregion


    }

}
