/*
 * Provides two bindable checkbox item types for numbered zone and area lists, and a WPF tab for
 * PGM timers. Both item classes raise PropertyChanged from every setter so bound lists refresh.
 * ItemCombBoolZone also updates the global cg17 zone settings and zone restore data for the row
 * given by parentRowId when it is checked. The tab creates its own Cg17PGMTimerData as
 * DataContext, adds its two grids to a global translation list, and corrects masked time input
 * when focus leaves a box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using System.Windows.Input;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// A numbered checkbox entry whose display text comes from its zero-based Id; ToString returns
    /// Name so lists and combo boxes show that number.
    /// </summary>
    public class ItemCombBoolZoneShs : INotifyPropertyChanged
    {
        private int id;
        private string name;
        private bool _isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public ItemCombBoolZoneShs(int _id)
        {
            Id = _id;
            // The display name is one-based, so Id 4 is shown as "5".
            Name = (Id + 1).ToString();
        }

        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public override string ToString()
        {
            return Name;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    public class ItemCombBoolZone : INotifyPropertyChanged
    {
        private int id;
        private string name;
        private bool _isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Index of the owning zone row, used to index ZoneList and EventList when the item is
        /// checked; the constructor sets it, and -1 remains only as the field's initial value.
        /// </summary>
        public int parentRowId = -1;

        public ItemCombBoolZone(int _id, int _parentRowId)
        {
            Id = _id;
            parentRowId = _parentRowId;
            Name = (Id + 1).ToString();
        }

        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Side effects run only when checking, not when unchecking, and they happen before
                // the new value is stored and announced.
                if (value)
                {
                    if (Globals.mainWindow.cg17 != null) //cg17 programos dalyje 
                    {
                        // The parent zone's areas are reset when its HwType is 0x0C with EilesNr
                        // 0, or whenever the device is an FC module.
                        if ((Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList[parentRowId].HwType == 0x0C 
                            && Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList[parentRowId].EilesNr == 0) 
                            || Globals.mainWindow.cg17.IsFcModule)
                        {
                            Globals.mainWindow.cg17.menuCg17.ZoneSettings.GetDataContext.ZoneList[parentRowId].ResetAreasList();
                        }

                        // Skipped while Globals.cg17PutingDataToForms is set, so filling forms
                        // from data does not rewrite restore events; the count check keeps
                        // parentRowId inside EventList.
                        if (Globals.mainWindow.cg17.IsFcModule && !Globals.cg17PutingDataToForms && parentRowId < Globals.mainWindow.cg17.menuCg17.ZoneRestore.GetDataContext.EventList.Count)
                        {
                            // Both parts get the one-based number of this item, e.g. Id 2 sets
                            // "3".
                            Globals.mainWindow.cg17.menuCg17.ZoneRestore.GetDataContext.EventList[parentRowId].Part = (Id + 1).ToString();
                            Globals.mainWindow.cg17.menuCg17.ZoneRestore.GetDataContext.EventList[parentRowId].Part2 = (Id + 1).ToString();
                        }
                    }
                }

                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public override string ToString()
        {
            return Name;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Interaction logic for Cg17PgmTimerTab.xaml
    /// </summary>
    public partial class Cg17PgmTimerTab : UserControl
    {
        private Data.Cg17PGMTimerData dataContext;

        public Cg17PgmTimerTab()
        {
            InitializeComponent();

            // Each constructed tab adds its grids to the shared CG17 translation list.
            Globals.datagridsForTranslateCG17.Add(dtgTimers);
            Globals.datagridsForTranslateCG17.Add(dtgTimerRpHeader);
            dataContext = new Data.Cg17PGMTimerData();
            DataContext = dataContext;
        }

        /// <summary>
        /// The setter only replaces the field; the control's DataContext keeps whatever object was
        /// assigned in the constructor.
        /// </summary>
        public Data.Cg17PGMTimerData GetDataContext
        {
            get
            {
                return dataContext;
            }
            set
            {
                dataContext = value;
            }
        }
        
        private void MaskedTextBox_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
            MaskedTextBox box = (MaskedTextBox)sender;
            
            // Unfilled mask positions become zeros before parsing, so "1_:5_" becomes "10:50".
            box.Text = box.Text.Replace('_', '0');

            string val = box.Text;

            try
            {
                // Hours are the first two characters and minutes the last two.
                int hour = Convert.ToInt32(val.Substring(0, 2));

                int minute = Convert.ToInt32(val.Substring(val.Length - 2, 2));

                // Out-of-range values are clamped, e.g. "25:75" becomes "23:75" here and then
                // "23:59" below.
                if (hour > 23) box.Text = "23" + box.Text.Substring(2);

                if (minute > 59)
                {
                    // Remove(3) keeps the hours and separator, and the minutes are replaced with
                    // 59.
                    box.Text = box.Text.Remove(3) + "59";
                }
            }
            catch
            {
                // If the text is too short or not numeric, marking the preview event handled keeps
                // keyboard focus in the box.
                e.Handled = true;
            }
        }
    }
}
