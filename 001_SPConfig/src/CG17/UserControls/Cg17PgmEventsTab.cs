/*
 * Drives a WPF grid of programmable-output events. The constructor binds the grid to a fresh
 * Cg17PGMEventsData and adds it to Globals.datagridsForTranslateCG17. The keyboard handlers limit
 * and filter what can be typed into the text cells of display columns 4 and 8, and the edit-ending
 * and lost-focus handlers clamp the finished column 8 value; a selected row whose Factor is 8
 * lifts the numeric rules on column 8. When the mouse enters a row, RowMouseEnter reads the zone,
 * sensor, timer, user, output and system-area data of other menus through Globals.mainWindow.cg17.
 * It then rewrites the IsVisible flags of the data context's option lists and rebuilds
 * NoListFiltered from the visible numbers.
 */
using Cg17Type = SPConfig.TConfig.ChangeConfig.CG17.Cg17Type;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for Cg17PgmEventsTab.xaml
    /// </summary>
    public partial class Cg17PgmEventsTab : UserControl
    {
        /// <summary>
        /// Backing store for GetDataContext; the constructor also makes it the control's WPF
        /// DataContext, so the grid's bindings read this same instance.
        /// </summary>
        Data.Cg17PGMEventsData dataContext;
        /// <summary>
        /// Read only by RowMouseEnter, where together with start index 8 (Factor 1) it shows
        /// StartList entries 10 and 11.
        /// </summary>
        public bool fw103 = false;
        public Cg17PgmEventsTab()
        {
            InitializeComponent();

            // Must run after InitializeComponent, which creates dtgPgmEvents.
            Globals.datagridsForTranslateCG17.Add(dtgPgmEvents);

            dataContext = new SPConfig.CG17.Data.Cg17PGMEventsData();
            this.DataContext = dataContext;
        }

        /// <summary>
        /// Exposes the bound data; the setter replaces only the field, not this.DataContext.
        /// </summary>
        public SPConfig.CG17.Data.Cg17PGMEventsData GetDataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        /// <summary>
        /// Runs after a key is released in an editing cell and sets the editor's MaxLength from the
        /// selected cell's display column. Any failure, such as having no selected cell, is
        /// swallowed by the empty catch.
        /// </summary>
        private void dtgPgmEvents_PreviewKeyUp_1(object sender, KeyEventArgs e)
        {
            try
            {
                // Only text editors are handled; other cell editors keep their defaults.
                if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

                // True only when the selected row's Factor is 8; such rows let column 8 take up to
                // 24 characters without the numeric filter.
                bool fwV102orLater = false;
                if (dtgPgmEvents.SelectedCells[0].Item is CG17.Data.Cg17PGMEventsData.Event)
                {
                    CG17.Data.Cg17PGMEventsData.Event ev = dtgPgmEvents.SelectedCells[0].Item as CG17.Data.Cg17PGMEventsData.Event;
                    if (ev.Factor == 8)
                        fwV102orLater = true;
                }

                // DisplayIndex is the column's current on-screen position, not its declaration
                // order.
                int columnIndex = dtgPgmEvents.SelectedCells[0].Column.DisplayIndex;
                // Column 4 holds a number up to 65535, so it needs at most five digits while
                // typing; the space key is suppressed on key-down.
                if (columnIndex == 4)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    tb.MaxLength = 5;
                    e.Handled = (e.Key == Key.Space);
                }

                // Column 8 is a five-character number unless the row's Factor is 8, which allows
                // 24 characters of any kind.
                if (columnIndex == 8)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;

                    if (!fwV102orLater)
                    {
                        tb.MaxLength = 5;
                        e.Handled = (e.Key == Key.Space);
                    }
                    else
                        tb.MaxLength = 24;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs before the key reaches the editor, so the text seen here does not yet include this
        /// key.
        /// </summary>
        private void dtgPgmEvents_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

                int columnIndex = dtgPgmEvents.SelectedCells[0].Column.DisplayIndex;
                // By key-up a space is already in the text, so the numeric columns drop it here.
                CG17.Data.Cg17PGMEventsData.Event row = dtgPgmEvents.SelectedCells[0].Item as CG17.Data.Cg17PGMEventsData.Event;
                // Example: a space is blocked in column 4 in every case, and in column 8 when the
                // row is missing or its Factor is not 8.
                if (e.Key == Key.Space && (columnIndex == 4 || (columnIndex == 8 && !(row != null && row.Factor == 8))))
                    e.Handled = true;
                if (columnIndex == 4)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    // An emptied column 4 becomes "0" and is fully selected, so the next digit
                    // replaces it instead of being appended.
                    if (tb.Text == "")
                    {
                        tb.Text = "0";
                        tb.SelectAll();
                    }


                    // Checks the text typed so far: after entering 70000, the next key press turns
                    // it into 65535 with the caret at the end. Text that Convert.ToInt32 cannot
                    // read throws, and the catch leaves it unchanged.
                    if (Convert.ToInt32(tb.Text) > 65535)
                    {
                        tb.Text = (65535).ToString();
                        tb.Focus();
                        tb.CaretIndex = tb.Text.Length;

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Filters each piece of typed text before it is inserted; setting Handled to true rejects
        /// it.
        /// </summary>
        private void dtgPgmEvents_PreviewTextInput_1(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

                bool fwV102orLater = false;
                if (dtgPgmEvents.SelectedCells[0].Item is CG17.Data.Cg17PGMEventsData.Event)
                {
                    CG17.Data.Cg17PGMEventsData.Event ev = dtgPgmEvents.SelectedCells[0].Item as CG17.Data.Cg17PGMEventsData.Event;
                    if (ev.Factor == 8)
                        fwV102orLater = true;
                }

                int columnIndex = dtgPgmEvents.SelectedCells[0].Column.DisplayIndex;
                if (columnIndex == 4)
                {
                    try
                    {
                        System.Text.RegularExpressions.Regex regex =
                            new System.Text.RegularExpressions.Regex("[^0-9]+");

                        // Any non-digit in the typed text rejects it, so column 4 accepts digits
                        // only.
                        e.Handled = regex.IsMatch(e.Text);
                    }
                    catch
                    {
                    }
                }

                // For rows whose Factor is not 8, column 8 accepts a signed decimal number; Factor
                // 8 rows are not filtered here.
                if (columnIndex == 8 && !fwV102orLater)
                {
                    // At most one decimal mark: once the text holds "." or ",", a further "." or
                    // "," is rejected, so "1.5" blocks a later ",".
                    if ((e.Text == ".") || (e.Text == ","))
                    {
                        if (((System.Windows.Controls.TextBox)e.OriginalSource).Text.Contains(".") ||
                            ((System.Windows.Controls.TextBox)e.OriginalSource).Text.Contains(","))
                            e.Handled = true;
                    }
                    else if (e.Text == "-")
                    {
                        // A minus sign is accepted only when the caret is at the very start of the
                        // text.
                        if (((System.Windows.Controls.TextBox)e.OriginalSource).CaretIndex != 0)
                            e.Handled = true;
                    }
                    else if (!Char.IsDigit(e.Text, e.Text.Length - 1))
                        e.Handled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Recomputes, for the hovered row's Event, which factors, numbers, start options, PGM
        /// outputs and actions are offered. It reads the current configuration of the other menus
        /// on each call, so the lists follow edits made there.
        /// </summary>
        private void RowMouseEnter(object sender, MouseEventArgs args)
        {
            DataGridRow row = sender as DataGridRow;
            if (row == null)
                return;

            if (row.Item is CG17.Data.Cg17PGMEventsData.Event)
            {
                CG17.Data.Cg17PGMEventsData.Event ev = row.Item as CG17.Data.Cg17PGMEventsData.Event;

                // FactorList 9 needs an Sp3 module whose current firmware passes the version check
                // with 1, 3.
                bool hasItemPositionFactor = false;
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 3, false))
                    hasItemPositionFactor = true;

                // Same check with 1, 10 on Sp3; further down it sets the visibility of FactorList
                // 10 and 11.
                bool hasItemPositionFactorInSp33 = false;
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 10, false))
                    hasItemPositionFactorInSp33 = true;

                // Cg17 modules passing the check with 1, 16; used below to show ActionList 4 for
                // Factor 8 rows.
                bool hasItemPositionFactorInSP43 = false;
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Cg17 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 16, false))
                    hasItemPositionFactorInSP43 = true;

                // FactorList 0 is offered only when some zone has an InputId above zero, and
                // FactorList 9 also needs the 1, 3 check.
                if (CheckIfAnyZoneExist())
                {
                    this.GetDataContext.FactorList[0].IsVisible = true;
                    if (hasItemPositionFactor)
                        this.GetDataContext.FactorList[9].IsVisible = true;
                    else
                        this.GetDataContext.FactorList[9].IsVisible = false;
                }
                else
                {
                    this.GetDataContext.FactorList[0].IsVisible = false;
                    this.GetDataContext.FactorList[9].IsVisible = false;
                }

                // Entries 1 and 4 both depend on at least one sensor with an HwId above zero.
                if (CheckIfAnySensorExist())
                {
                    this.GetDataContext.FactorList[1].IsVisible = true;
                    this.GetDataContext.FactorList[4].IsVisible = true;
                }
                else
                {
                    this.GetDataContext.FactorList[1].IsVisible = false;
                    this.GetDataContext.FactorList[4].IsVisible = false;
                }

                if (CheckIfAnyTimerExist())
                    this.GetDataContext.FactorList[2].IsVisible = true;
                else
                    this.GetDataContext.FactorList[2].IsVisible = false;

                // Entry 5 is hidden only on Sp3 modules with no user tag; other module types
                // always show it.
                if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 && !CheckIfAnyIButtonExist())
                    this.GetDataContext.FactorList[5].IsVisible = false;
                else
                    this.GetDataContext.FactorList[5].IsVisible = true;

                // FC modules that are not Sp4 hide entries 6 and 7; entries 3, 10 and 11 are
                // hidden for them at the end.
                if (Globals.mainWindow.cg17.IsFcModule && !Globals.mainWindow.cg17.IsSp4)
                    {
                        this.GetDataContext.FactorList[6].IsVisible = false;
                        this.GetDataContext.FactorList[7].IsVisible = false;
                    
                    }
                else
                {
                      this.GetDataContext.FactorList[6].IsVisible = true;
                        this.GetDataContext.FactorList[7].IsVisible = true; 
                }
                // These values choose a window of NoList for the row's Factor: entries startIndex
                // through startIndex + countNumbers - 1 are candidates, and startStartIndex is the
                // first of two StartList entries shown. Factors with no branch below, such as 8,
                // keep the defaults: a window of NoList entry 0 only, and StartList 0 and 1.
                int startIndex = 0;
                int countNumbers = 1;
                int startStartIndex = 0;
                if (ev.Factor == 0)// zona
                {
                    startIndex = 0;
                    countNumbers = 64;
                    startStartIndex = 0;
                }
                else if (ev.Factor == 1)// isejimo imitacija
                {
                    startIndex = 64;
                    countNumbers = 8;
                    startStartIndex = 8;
                }
                else if (ev.Factor == 2)//laikr
                {
                    startIndex = 72;
                    countNumbers = 10;
                    startStartIndex = 2;
                }
                else if (ev.Factor == 3)//baterija
                    startStartIndex = 4;
                else if (ev.Factor == 4)//davikliu apgadinimas // sensor short
                {
                    startIndex = 82;
                    countNumbers = 8;
                    startStartIndex = 6;
                }
                else if (ev.Factor == 5)//equip event
                {
                    startIndex = 90;
                    if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3)
                        countNumbers = 40;
                    else
                        countNumbers = 12;
                    startStartIndex = 0;
                }
                else if (ev.Factor == 6 || ev.Factor == 7 || ev.Factor == 10 || ev.Factor == 11)//  group - area
                {
                    startIndex = 130;
                    // The window grows with the system's Area setting: Area 3 gives NoList 130 to
                    // 133.
                    countNumbers = Globals.mainWindow.cg17.menuCg17.SysSystem.GetDataContext.Area + 1;
                    startStartIndex = 0;
                }
                else if (ev.Factor == 9)// pakeicia zonos busena // zone modified
                {
                    startIndex = 138;
                    countNumbers = 64;
                    startStartIndex = 0;
                }
                else if(ev.Factor == 12)//pgm
                    startStartIndex = 12;

                // addCounter counts from 0 inside the window, so NoList[startIndex + k] follows
                // item k of the source list; for Factor 2, NoList 75 follows TimerList[3].En.
                int addCounter = 0;
                for (int i = 0; i < this.GetDataContext.NoList.Count; i++)
                {
                    // Entries outside the window are always hidden; inside it, visibility follows
                    // the matching source item. A window entry whose Factor has no branch, such as
                    // entry 0 for Factor 8 or 12, keeps its earlier value.
                    if (i >= startIndex && i < startIndex + countNumbers)
                    {
                        if (ev.Factor == 0)// zona 
                        {
                            // Only zones that exist with a nonzero InputId are shown; the Count
                            // check hides window entries beyond the end of ZoneList.
                            if (Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList.Count > addCounter &&
                                Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList[addCounter].InputId != 0)
                                this.GetDataContext.NoList[i].IsVisible = true;
                            else
                                this.GetDataContext.NoList[i].IsVisible = false;
                        }
                        else if (ev.Factor == 1)// isejimo imitacija
                        {
                            // SensorList is indexed without a Count check, so it must hold at
                            // least eight items; the same holds for Factor 4.
                            if (Globals.mainWindow.cg17.menuCg17.Sensors.GetDataContext.SensorList[addCounter].HwId != 0)
                                this.GetDataContext.NoList[i].IsVisible = true;
                            else
                                this.GetDataContext.NoList[i].IsVisible = false;
                        }
                        else if (ev.Factor == 2)//laikr
                        {
                            // TimerList must hold at least ten items; a number is shown only for
                            // an enabled timer.
                            if (Globals.mainWindow.cg17.menuCg17.PgmTimer.GetDataContext.TimerList[addCounter].En)
                                this.GetDataContext.NoList[i].IsVisible = true;
                            else
                                this.GetDataContext.NoList[i].IsVisible = false;
                        }
                        else if (ev.Factor == 3)//baterija
                            this.GetDataContext.NoList[i].IsVisible = true;

                        else if (ev.Factor == 4)//davikliu apgadinimas
                        {
                            if (Globals.mainWindow.cg17.menuCg17.Sensors.GetDataContext.SensorList[addCounter].HwId != 0)
                                this.GetDataContext.NoList[i].IsVisible = true;
                            else
                                this.GetDataContext.NoList[i].IsVisible = false;
                        }
                        else if (ev.Factor == 5)//equip event
                        {
                            // On Sp3, a user number is shown only when that user's TagCode holds a
                            // character other than '0'; indexes beyond UserList, and every index
                            // on other module types, stay visible.
                            if (Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 &&
                                addCounter < Globals.mainWindow.cg17.menuCg17.Users.GetDataContext.UserList.Count)
                            {
                                if (Globals.mainWindow.cg17.menuCg17.Users.GetDataContext.UserList[addCounter].TagCode.Trim('0') == "")
                                    this.GetDataContext.NoList[i].IsVisible = false;
                                else
                                    this.GetDataContext.NoList[i].IsVisible = true;
                            
                            }
                            else
                                this.GetDataContext.NoList[i].IsVisible = true;
                        }
                        else if (ev.Factor == 6)//  group area
                        {
                            this.GetDataContext.NoList[i].IsVisible = true;
                        }
                        else if (ev.Factor == 7)//  group area
                        {
                            this.GetDataContext.NoList[i].IsVisible = true;
                        }

                        // Factor 9 repeats the zone test of Factor 0 over its own window, 138 to
                        // 201.
                        if (ev.Factor == 9)// pakeicia zonos busena
                        {
                            if (Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList.Count > addCounter &&
                                Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList[addCounter].InputId != 0)
                                this.GetDataContext.NoList[i].IsVisible = true;
                            else
                                this.GetDataContext.NoList[i].IsVisible = false;
                        }
                        else if (ev.Factor == 10)//  group area
                        {
                            this.GetDataContext.NoList[i].IsVisible = true;
                        }
                        else if (ev.Factor == 11)//  group area
                        {
                            this.GetDataContext.NoList[i].IsVisible = true;
                        }

                        // Advances only inside the window, which keeps it aligned with the source
                        // list.
                        addCounter++;
                    }
                    else
                        this.GetDataContext.NoList[i].IsVisible = false;
                }

                if (ev.Factor == 0 || ev.Factor == 1 || ev.Factor == 2 || ev.Factor == 4 || ev.Factor == 9)
                {
                    // For these factors the last NoList entry is shown as well, even though it
                    // lies outside the window.
                    this.GetDataContext.NoList[this.GetDataContext.NoList.Count - 1].IsVisible = true;
                }


                // Only the two StartList entries at startStartIndex and the next are shown; for
                // Factor 2 these are entries 2 and 3.
                for (int i = 0; i < this.GetDataContext.StartList.Count; i++)
                {
                    if (i == startStartIndex || (i == startStartIndex + 1))
                        this.GetDataContext.StartList[i].IsVisible = true;
                    else
                        this.GetDataContext.StartList[i].IsVisible = false;
                }

                bool hasMinSec = false;
                // Entries 10 and 11 are then overwritten, whatever the loop set: they are shown
                // only when the start index is 8 (Factor 1) and fw103 is set.
                if (startStartIndex == 8 && fw103)
                    hasMinSec = true;
                this.GetDataContext.StartList[10].IsVisible = hasMinSec;
                this.GetDataContext.StartList[11].IsVisible = hasMinSec;

                // PgmList[i] follows OutputList[i]: a PGM is offered when its output has an
                // OutputId above zero and Definition 1, so PgmList must be at least as long as
                // OutputList.
                for (int i = 0; i < Globals.mainWindow.cg17.menuCg17.PgmOutput.GetDataContext.OutputList.Count; i++)
                {
                    if (Globals.mainWindow.cg17.menuCg17.PgmOutput.GetDataContext.OutputList[i].OutputId > 0 &&
                        Globals.mainWindow.cg17.menuCg17.PgmOutput.GetDataContext.OutputList[i].Definition == 1)
                    {
                        this.GetDataContext.PgmList[i].IsVisible = true;
                    }
                    else
                        this.GetDataContext.PgmList[i].IsVisible = false;
                }

                // Entries 3 and 8 keep their current visibility, except on Sp3 modules whose
                // firmware type passes one of these checks, where both are hidden.
                bool hasItemCG17Factor3 = this.GetDataContext.FactorList[3].IsVisible;
                bool hasItemCG17Factor8 = this.GetDataContext.FactorList[8].IsVisible;
                if (Globals.mainWindow.cg17 != null && Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3)
                {
                    if (Globals.mainWindow.cg17.CheckFwTypeSecoundSimbol('M') ||
                        Globals.mainWindow.cg17.CheckFwTypeFromStart("3E0") ||
                        Globals.mainWindow.cg17.CheckFwTypeFromStart("3L0") ||
                         Globals.mainWindow.cg17.CheckFwTypeFromStart("100") ||
                        Globals.mainWindow.cg17.CheckFwTypeFromStart("200"))
                    {
                        hasItemCG17Factor3 = false;
                        hasItemCG17Factor8 = false;
                    }
                }

                this.GetDataContext.FactorList[3].IsVisible = hasItemCG17Factor3;
                this.GetDataContext.FactorList[8].IsVisible = hasItemCG17Factor8;

                ///Sp33 
                this.GetDataContext.FactorList[10].IsVisible = hasItemPositionFactorInSp33;
                this.GetDataContext.FactorList[11].IsVisible = hasItemPositionFactorInSp33;
                // Entry 12 is offered only on Sp3 firmware passing the 1, 19 check; hasMinSec is
                // reused here and below as a plain scratch flag.
                hasMinSec = false;
                if (Globals.mainWindow.cg17 != null && Globals.mainWindow.cg17.moduleType == Cg17Type.Sp3 && Globals.mainWindow.cg17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.cg17.CurrentFw, 1, 19, false))
                    hasMinSec = true;
                this.GetDataContext.FactorList[12].IsVisible = hasMinSec;
                ///

                ///Sp43 
                hasMinSec = false;
                // ActionList 4 is shown only for Factor 8 rows on Cg17 modules passing the 1, 16
                // check.
                if (hasItemPositionFactorInSP43 && ev.Factor == 8)
                    hasMinSec = true;
                this.GetDataContext.ActionList[4].IsVisible = hasMinSec;
                ///

                this.GetDataContext.NoListFiltered.Clear();

                // Rebuilt after the NoList flags are final and in their original order; the Clear
                // above drops the previous row's entries.
                for (int i = 0; i < this.GetDataContext.NoList.Count; i++)
                {
                    if (this.GetDataContext.NoList[i].IsVisible)
                        this.GetDataContext.NoListFiltered.Add(this.GetDataContext.NoList[i]);
                }

                // These overrides run last, so they win over earlier settings of entries 3, 10 and
                // 11; Sp4 modules hide entry 3 as well.
                if (Globals.mainWindow.cg17.IsFcModule && !Globals.mainWindow.cg17.IsSp4)
                {
                    this.GetDataContext.FactorList[3].IsVisible = false;
                    this.GetDataContext.FactorList[10].IsVisible = false;
                    this.GetDataContext.FactorList[11].IsVisible = false;

                }
                  if ( Globals.mainWindow.cg17.IsSp4)
                  {
                      this.GetDataContext.FactorList[3].IsVisible = false;
            
                }

            }
        }

        /// <summary>
        /// True at the first zone with an InputId above zero; an empty ZoneList gives false.
        /// </summary>
        private bool CheckIfAnyZoneExist()
        {
            for (int i = 0; i < Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList.Count; i++)
            {
                if (Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList[i].InputId > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True at the first enabled timer; an empty TimerList gives false.
        /// </summary>
        private bool CheckIfAnyTimerExist()
        {
            for (int i = 0; i < Globals.mainWindow.cg17.menuCg17.PgmTimer.GetDataContext.TimerList.Count; i++)
            {
                if (Globals.mainWindow.cg17.menuCg17.PgmTimer.GetDataContext.TimerList[i].En)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True at the first sensor with an HwId above zero; an empty SensorList gives false.
        /// </summary>
        private bool CheckIfAnySensorExist()
        {
            for (int i = 0; i < Globals.mainWindow.cg17.menuCg17.Sensors.GetDataContext.SensorList.Count; i++)
            {
                if (Globals.mainWindow.cg17.menuCg17.Sensors.GetDataContext.SensorList[i].HwId > 0)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// True when any user's TagCode holds a character other than '0'; a code made only of zeros
        /// counts as no tag.
        /// </summary>
        private bool CheckIfAnyIButtonExist()
        {
            for (int i = 0; i < Globals.mainWindow.cg17.menuCg17.Users.GetDataContext.UserList.Count; i++)
            {
                if (Globals.mainWindow.cg17.menuCg17.Users.GetDataContext.UserList[i].TagCode.Trim('0') != "")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// When a column 8 edit is committed for a row whose Factor is not 8, the text is
        /// normalised: empty text, a lone minus or unparsable text becomes "0", and numbers are
        /// clamped to the range -55 to 125.
        /// </summary>
        private void dtgPgmEvents_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditingElement.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

                int columnIndex = dtgPgmEvents.SelectedCells[0].Column.DisplayIndex;

                bool fwV102orLater = false;
                if (dtgPgmEvents.SelectedCells[0].Item is CG17.Data.Cg17PGMEventsData.Event)
                {
                    CG17.Data.Cg17PGMEventsData.Event ev = dtgPgmEvents.SelectedCells[0].Item as CG17.Data.Cg17PGMEventsData.Event;
                    if (ev.Factor == 8)
                        fwV102orLater = true;
                }

                if (columnIndex == 8)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.EditingElement;
                    if (!fwV102orLater)
                    {
                        // Both "." and "," are replaced by the current culture's decimal separator
                        // before parsing, so "12.5" and "12,5" read the same.
                        Char delimiter = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                        float floatValue;
                        // Example: "130" becomes "125,0", "-60" becomes "-55,0", "abc" becomes
                        // "0"; a value within range is left as typed.
                        if (tb.Text == "" || tb.Text == "-" || !float.TryParse(tb.Text.Replace('.', delimiter).Replace(',', delimiter), out floatValue))
                            tb.Text = "0";
                        else if (floatValue > 125)
                            tb.Text = "125,0";
                        else if (floatValue < -55)
                            tb.Text = "-55,0";
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Normalises the text again when the text box loses keyboard focus, but with an upper
        /// limit of 500: "600" becomes "500,0". It needs a selected cell, and OriginalSource must
        /// be a TextBox, because nothing here catches.
        /// </summary>
        private void SearchTermTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            bool fwV102orLater = false;
            if (dtgPgmEvents.SelectedCells[0].Item is CG17.Data.Cg17PGMEventsData.Event)
            {
                CG17.Data.Cg17PGMEventsData.Event ev = dtgPgmEvents.SelectedCells[0].Item as CG17.Data.Cg17PGMEventsData.Event;
                if (ev.Factor == 8)
                    fwV102orLater = true;
            }

            TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
            if (!fwV102orLater)
            {
                Char delimiter = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                float floatValue;
                if (tb.Text == "" || tb.Text == "-" || !float.TryParse(tb.Text.Replace('.', delimiter).Replace(',', delimiter), out floatValue))
                    tb.Text = "0";
                else if (floatValue > 500)
                    tb.Text = "500,0";
                else if (floatValue < -55)
                    tb.Text = "-55,0";
            }
        }
    }
}
