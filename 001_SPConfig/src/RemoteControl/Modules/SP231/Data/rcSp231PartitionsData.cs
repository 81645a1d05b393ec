/*
 * Turns the remote-control module data into partition rows for the SP231 partitions grid and keeps
 * their state text and button mode current. SetData builds the rows from the register array
 * Globals.Data and the fifth comma field of Globals.valueRow, while SetStartingDataG16 builds them
 * from a string of two-character codes; RefreshData and RefreshDataG16 later update those same
 * rows in place. Both builders decode each code through SetStateAndMode, which needs StateList
 * filled first, then publish this object on Globals.rcSP231Partitions and rebind the grid on the
 * remote-control window's dispatcher thread. Each Partition raises PropertyChanged from every
 * setter, so bound cells follow in-place updates without a rebind.
 */
using SPConfig.RemoteControl.Modules.SP231.Data;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Management;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using SPConfig;

namespace SPConfig.RemoteControl.Modules.SP231.Data
{
    /// <summary>
    /// Holds two lists: partitionsList has only the rows the grid shows, and after SetData
    /// partitionsListFull has one entry per area, including areas the user may not control or that
    /// are switched off.
    /// </summary>
    public class rcSp231PartitionsData : INotifyPropertyChanged, INotifyCollectionChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Rows bound to the grid; after SetData a row's position here need not equal its ID - 1,
        /// because skipped areas leave gaps.
        /// </summary>
        private List<Partition> partitionsList;
        /// <summary>
        /// Filled only by SetData: areas 1..areaCount in order, where skipped areas carry only
        /// their ID.
        /// </summary>
        private List<Partition> partitionsListFull;
        /// <summary>
        /// State texts indexed by the decoded code, "00" using entry 0 up to "11" using entry 17,
        /// so it must hold at least 18 entries before any decode runs.
        /// </summary>
        public string[] StateList;

        public rcSp231PartitionsData()
        {
            partitionsList = new List<Partition>();
            partitionsListFull = new List<Partition>();
        }

        /// <summary>
        /// Number of areas SetData walks; Globals.rcUserRights.Partitions and
        /// PartitionsEnableStatus need at least this many entries and the valueRow field at least
        /// twice this many characters.
        /// </summary>
        public int areaCount = 8;

        /// <summary>
        /// These texts are looked up once when the object is built, so a later change of
        /// Globals.remoteControlLanguage only shows in a new instance.
        /// </summary>
        public string armTextTranstlated = Translator.GetTranslation("msgArm", Globals.remoteControlLanguage, Globals.remoteCondtrolDataTable);

        public string disarmTextTranstlated = Translator.GetTranslation("msgDisarm", Globals.remoteControlLanguage, Globals.remoteCondtrolDataTable);

        public string stayTextTranstlated = Translator.GetTranslation("msgStay", Globals.remoteControlLanguage, Globals.remoteCondtrolDataTable);
        public string sleepTextTranstlated = Translator.GetTranslation("msgSleep", Globals.remoteControlLanguage, Globals.remoteCondtrolDataTable);
        public string remoteDisabled = Translator.GetTranslation("msgPartitionRemoteDisable", Globals.remoteControlLanguage, Globals.remoteCondtrolDataTable);


        /// <summary>
        /// Rebuilds both lists from scratch. For each area it checks the user's right first, then
        /// the enable bit, and only areas passing both get texts, a name, the remote flag and a
        /// decoded state.
        /// </summary>
        public void SetData()
        {
            this.partitionsList.Clear();
            this.partitionsListFull.Clear();

            // word advances by 31 before it is used, so area 1 reads Globals.Data[20112], area 2
            // reads [20143] and area 8 reads [20329].
            int word = 20081;
            // Fifth comma-separated field of the row: two characters per area, area i+1 at
            // characters 2i and 2i+1.
            string data = Globals.valueRow.Split(',')[4];

            for (int i = 0; i < areaCount; i++)
            {
                word += 31;

                Partition part = new Partition();
                part.ID = i + 1;

                // Areas without the user's right keep their PartitionsEnableStatus entry unchanged
                // and appear only in the full list.
                if (!Globals.rcUserRights.Partitions[i])
                {
                    partitionsListFull.Add(part);
                    continue;
                }

                // The cast keeps the low 8 bits of the register, and BitArray index 0 is its least
                // significant bit. A value of 9 (binary 1001) gives an enabled area with Remote
                // true; 1 gives enabled but not remote.
                BitArray enableBitArray = new BitArray(new byte[] { (byte)Globals.Data[word] });
                if (!enableBitArray[0])
                {
                    Globals.rcUserRights.PartitionsEnableStatus[i] = false;
                    partitionsListFull.Add(part);
                    continue;
                }

                part.ArmText = this.armTextTranstlated;
                part.DisarmText = this.disarmTextTranstlated;

                part.StayText = this.stayTextTranstlated;
                part.SleepText = this.sleepTextTranstlated;

                Globals.rcUserRights.PartitionsEnableStatus[i] = true;

                part.Name = Functions.GetStringFromBytes(Globals.Data, word + 14, 16, 1257);
                part.Remote = enableBitArray[3];

                // Substring throws ArgumentOutOfRangeException when the field is shorter than
                // 2*(i+1) characters.
                string modeDigits = data.Substring(i * 2, 2);
                SetStateAndMode(part, modeDigits);

                partitionsList.Add(part);
                partitionsListFull.Add(part);
            }

            // Publishes this instance so code reaching Globals.rcSP231Partitions sees the freshly
            // built lists.
            Globals.rcSP231Partitions.RcPartitionsData = this;

            // Invoke runs the rebind synchronously on the window's UI thread, so it also works
            // when SetData is called off that thread; the call blocks until the rebind is done.
            Globals.mainRemoteControlWindow.Dispatcher.Invoke((MethodInvoker)delegate
            {
                // Clearing ItemsSource first makes the grid drop its old view; assigning the same
                // List again would not refresh it, since a List raises no change events.
                Globals.rcSP231Partitions.dtgPartitions.ItemsSource = null;
                Globals.rcSP231Partitions.dtgPartitions.ItemsSource = this.partitionsList;
            });
        }

        /// <summary>
        /// Builds rows from a string of two-character codes, one per area. It does not touch
        /// partitionsListFull and does not clear partitionsList, so rows are appended to whatever
        /// it already holds.
        /// </summary>
        public void SetStartingDataG16(string dataStr)
        {
            int partId = 1;

            // The test i + 1 < Length drops a trailing odd character: "0011X" gives two areas,
            // coded "00" and "11".
            for (int i = 0; i + 1 < dataStr.Length; i = i + 2)
            {
                string subPart = dataStr.Substring(i, 2);

                Partition part = new Partition();

                part.ID = partId++;
                part.Name = "Area " + part.ID;

                part.ArmText = this.armTextTranstlated;
                part.DisarmText = this.disarmTextTranstlated;

                // Remote is forced true here, so SetStateAndMode never yields the disabled mode 5
                // for these rows.
                part.Remote = true;
                part.StayZoneExists = false;

                // Stay and sleep texts and the stay-zone flag are set only for the SP3 relay
                // device; for SP2 and SK3 they stay null and false.
                if (Globals.relayDevice == Globals.RelayDevice.SP3)
                {
                    part.StayZoneExists = true;

                    part.StayText = this.stayTextTranstlated;
                    part.SleepText = this.sleepTextTranstlated;
                }

                SetStateAndMode(part, subPart);

                partitionsList.Add(part);
            }

            Globals.rcSP231Partitions.RcPartitionsData = this;

            Globals.mainRemoteControlWindow.Dispatcher.Invoke((MethodInvoker)delegate
            {
                Globals.rcSP231Partitions.dtgPartitions.ItemsSource = null;
                Globals.rcSP231Partitions.dtgPartitions.ItemsSource = this.partitionsList;

                // Any code outside "00".."11" collapses its row; when no row is visible, including
                // for an empty dataStr, the partitions tab is hidden.
                bool displayPartitions = false;
                for (int i = 0; i < this.partitionsList.Count; i++)
                {
                    if (this.partitionsList[i].RowVis == Visibility.Visible)
                    {
                        displayPartitions = true;
                        break;
                    }
                }

                if (displayPartitions == false)
                {
                    Globals.mainRemoteControlWindow.rcSp231.tbiPartitions.Visibility = Visibility.Collapsed;
                    // If the hidden tab was the selected one (index 0), selection moves to index 1
                    // so the control does not stay on a collapsed page.
                    if (Globals.mainRemoteControlWindow.rcSp231.tbcMainTabControl.SelectedIndex == 0)
                    {
                        Globals.mainRemoteControlWindow.rcSp231.tbcMainTabControl.SelectedIndex = 1;
                    }
                }
            });
        }

        /// <summary>
        /// Updates rows by position: row i takes characters 2i and 2i+1, stopping when either the
        /// rows or the code pairs run out; rows left over keep their old state.
        /// </summary>
        public void RefreshDataG16(string dataStr)
        {
            for (int i = 0; i < partitionsList.Count && i * 2 + 1 < dataStr.Length; i++)
            {
                string subPart = dataStr.Substring(i * 2, 2);
                SetStateAndMode(partitionsList[i], subPart);
            }
        }

        /// <summary>
        /// Decodes one two-character code. Remote is checked before the code, so a non-remote row
        /// always shows remoteDisabled with Mode 5. Codes map to StateList entries 0..17 and to
        /// Mode 1 for "00".."03", 2 for "04".."08" and "11", 3 for "09".."0C", and 4 for
        /// "0D".."10". Matching is exact and case-sensitive, so "0a" counts as unknown.
        /// </summary>
        private void SetStateAndMode(Partition part, string modeDigits)
        {
            // Made visible first, so a row collapsed by an earlier unknown code shows again once a
            // known code arrives.
            part.RowVis = Visibility.Visible;

            if (part.Remote == false)
            {
                part.State = remoteDisabled;
                part.Mode = 5;
                return;
            }

            if (modeDigits == "00")
            {
                part.State = StateList[0];
                part.Mode = 1;
            }
            else if (modeDigits == "01")
            {
                part.State = StateList[1];
                part.Mode = 1;
            }
            else if (modeDigits == "02")
            {
                part.State = StateList[2];
                part.Mode = 1;
            }
            else if (modeDigits == "03")
            {
                part.State = StateList[3];
                part.Mode = 1;
            }
            else if (modeDigits == "04")
            {
                part.State = StateList[4];
                part.Mode = 2;
            }
            else if (modeDigits == "05")
            {
                part.State = StateList[5];
                part.Mode = 2;
            }
            else if (modeDigits == "06")
            {
                part.State = StateList[6];
                part.Mode = 2;
            }
            else if (modeDigits == "07")
            {
                part.State = StateList[7];
                part.Mode = 2;
            }
            else if (modeDigits == "08")
            {
                part.State = StateList[8];
                part.Mode = 2;
            }
            else if (modeDigits == "09")
            {
                part.State = StateList[9];
                part.Mode = 3;
            }
            else if (modeDigits == "0A")
            {
                part.State = StateList[10];
                part.Mode = 3;
            }
            else if (modeDigits == "0B")
            {
                part.State = StateList[11];
                part.Mode = 3;
            }
            else if (modeDigits == "0C")
            {
                part.State = StateList[12];
                part.Mode = 3;
            }
            else if (modeDigits == "0D")
            {
                part.State = StateList[13];
                part.Mode = 4;
            }
            else if (modeDigits == "0E")
            {
                part.State = StateList[14];
                part.Mode = 4;
            }
            else if (modeDigits == "0F")
            {
                part.State = StateList[15];
                part.Mode = 4;
            }
            else if (modeDigits == "10")
            {
                part.State = StateList[16];
                part.Mode = 4;
            }
            else if (modeDigits == "11")
            {
                part.State = StateList[17];
                part.Mode = 2;
            }
            else
            {
                // An unknown code hides the row but leaves State and Mode as they were.
                part.RowVis = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Refreshes rows built by SetData from the current valueRow. It indexes by ID rather than
        /// by position because skipped areas have no row: with only areas 2 and 5 listed, it reads
        /// characters 2-3 and 8-9.
        /// </summary>
        public void RefreshData()
        {
            string data = Globals.valueRow.Split(',')[4];
            for (int i = 0; i < partitionsList.Count; i++)
            {
                string modeDigits = data.Substring((partitionsList[i].ID - 1) * 2, 2);
                SetStateAndMode(partitionsList[i], modeDigits);
            }
        }

        /// <summary>
        /// The methods here change the lists through the fields and rebind the grid themselves;
        /// PropertyChanged fires only when a caller uses these setters.
        /// </summary>
        public List<Partition> PartitionsList
        {
            get { return partitionsList; }
            set
            {
                partitionsList = value;
                OnPropertyChanged("PartitionsList");
            }
        }

        public List<Partition> PartitionsListFull
        {
            get { return partitionsListFull; }
            set
            {
                partitionsListFull = value;
                OnPropertyChanged("PartitionsListFull");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// One grid row. Every setter raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public class Partition : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }

            private int id;
            private string name;
            private string state;
            private int mode;
            private string armText;
            private string disarmText;
            private string stayText;
            private string sleepText;
            private bool stayZoneExists;
            /// <summary>
            /// The four button flags start true, and nothing in this class changes them.
            /// </summary>
            private bool armButonAvailable = true;
            private bool disarmButonAvailable = true;
            private bool stayButonAvailable = true;
            private bool sleepButonAvailable = true;
            private bool remote = true;
            /// <summary>
            /// Rows start collapsed and only SetStateAndMode makes them visible, so a Partition
            /// added without a decode stays hidden.
            /// </summary>
            private Visibility rowVis = Visibility.Collapsed;

            public Visibility RowVis
            {
                get { return rowVis; }
                set
                {
                    this.rowVis = value;
                    OnPropertyChanged("RowVis");
                }
            }

            public int ID
            {
                get { return id; }
                set
                {
                    this.id = value;
                    OnPropertyChanged("ID");
                }
            }

            public string Name
            {
                get { return name; }
                set
                {
                    this.name = value;
                    OnPropertyChanged("Name");
                }
            }

            public string State
            {
                get { return state; }
                set
                {
                    this.state = value;
                    OnPropertyChanged("State");
                }
            }

            public int Mode
            {
                get { return mode; }
                set
                {
                    this.mode = value;
                    OnPropertyChanged("Mode");
                }
            }

            public string ArmText
            {
                get { return armText; }
                set
                {
                    this.armText = value;
                    OnPropertyChanged("ArmText");
                }
            }

            public string DisarmText
            {
                get { return disarmText; }
                set
                {
                    this.disarmText = value;
                    OnPropertyChanged("DisarmText");
                }
            }

            public string StayText
            {
                get { return stayText; }
                set
                {
                    this.stayText = value;
                    OnPropertyChanged("StayText");
                }
            }

            public string SleepText
            {
                get { return sleepText; }
                set
                {
                    this.sleepText = value;
                    OnPropertyChanged("SleepText");
                }
            }

            public bool StayZoneExists
            {
                get { return stayZoneExists; }
                set
                {
                    this.stayZoneExists = value;
                    OnPropertyChanged("StayZoneExists");
                }
            }

            public bool Remote
            {
                get { return remote; }
                set
                {
                    this.remote = value;
                    OnPropertyChanged("Remote");
                }
            }

            public bool ArmButonAvailable
            {
                get { return armButonAvailable; }
                set
                {
                    this.armButonAvailable = value;
                    OnPropertyChanged("ArmButonAvailable");
                }
            }

            public bool DisarmButonAvailable
            {
                get { return disarmButonAvailable; }
                set
                {
                    this.disarmButonAvailable = value;
                    OnPropertyChanged("DisarmButonAvailable");
                }
            }

            public bool StayButonAvailable
            {
                get { return stayButonAvailable; }
                set
                {
                    this.stayButonAvailable = value;
                    OnPropertyChanged("StayButonAvailable");
                }
            }

            public bool SleepButonAvailable
            {
                get { return sleepButonAvailable; }
                set
                {
                    this.sleepButonAvailable = value;
                    OnPropertyChanged("SleepButonAvailable");
                }
            }
        }
    }
}
