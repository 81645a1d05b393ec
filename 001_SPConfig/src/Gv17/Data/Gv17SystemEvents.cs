/*
 * Keeps a list of ten system events with bindable settings and copies those settings between the
 * list and a configuration byte array. Each event occupies a 16-byte record, starting at offset
 * 8816 for a Gv17 module or 744 for a Cwi module. SetData reads the records and GetData writes
 * them back in place. Both act only for a Gv17 passing the version check with 2 and 16, or a Cwi
 * passing it with 1 and 22, and a Cwi skips the tenth event. Retranslate fills the event names
 * from the translator, with two names specific to Cwi.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using SPConfig.TConfig.ChangeConfig.Gv17;
using SPConfig;
using System.Windows.Controls;

namespace SPConfig.Gv17.Data
{
    public class Gv17SystemEvents : INotifyPropertyChanged
    {
        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        List<Event> eventList;
        public List<Event> EventList
        {
            get { return eventList; }
            set { this.eventList = value; this.OnPropertyChanged("EventList"); }
        }

        /// <summary>
        /// Most setters here raise PropertyChanged on every assignment. EventText and RestoreText
        /// raise it only when the text actually changes.
        /// </summary>
        public class Event : INotifyPropertyChanged
        {
            #region Property Changed
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
            #endregion

            private int id;

            private byte partition;
            public byte Partition
            {
                get { return partition; }
                set { this.partition = value; this.OnPropertyChanged("Partition"); }
            }

            public int Id
            {
                get { return this.id; } 
                // Keeps IdStr one greater than Id, so Id 0 shows as "1".
                set { this.id = value; this.IdStr = (this.id + 1).ToString(); this.OnPropertyChanged("Id"); }
            }

            private string idStr;
            public string IdStr
            {
                get { return this.idStr; }
                set { this.idStr = value; this.OnPropertyChanged("IdStr"); }
            }

            private string name;
            public string Name 
            {
                get { return this.name; }
                set { this.name = value; this.OnPropertyChanged("Name"); }
            }

            private bool enable;
            public bool Enable 
            {
                get { return this.enable; }
                set 
                { 
                    this.enable = value; 
                    // Enable drives both ArcEnable and ProtEnable, which their own setters may
                    // still force to false.
                    ArcEnable = value;
                    ProtEnable = value;

                    this.OnPropertyChanged("Enable");
                }
            }

            private bool enableRestore;
            public bool EnableRestore
            {
                get { return this.enableRestore; }
                set { this.enableRestore = value; this.OnPropertyChanged("EnableRestore"); }
            }

            private bool enableEvent;
            public bool EnableEvent
            {
                get { return this.enableEvent; }
                set { this.enableEvent = value; this.OnPropertyChanged("EnableEvent"); }
            }

            private string cid;
            public string Cid
            {
                get { return this.cid; } 
                set { this.cid = value; this.OnPropertyChanged("Cid"); }
            }

            private string eventText;
            public string EventText
            {
                get { return this.eventText; } 
                set { if (this.eventText == value)
                    return;
                
                    this.eventText = value; this.OnPropertyChanged("EventText");
                }
            }

            private string restoreText;
            public string RestoreText 
            {
                get { return this.restoreText; }
                set { 
                    if (this.restoreText == value)
                        return;

                    this.restoreText = value; this.OnPropertyChanged("RestoreText"); 
                }
            }

            bool arc = true;
            public bool Arc
            {
                get { return arc; }
                set { arc = value; OnPropertyChanged("Arc"); }
            }

            bool prot = true;
            public bool Prot
            {
                get { return prot; }
                set { prot = value; OnPropertyChanged("Prot"); }
            }

            private bool arcEnable;
            public bool ArcEnable
            {
                get { return this.arcEnable; }
                set 
                {
                    // For the event with Id 31, the flag is always stored as false, whatever value
                    // is assigned.
                    if (this.id == 31)
                        value = false;

                    this.arcEnable = value; 
                    this.OnPropertyChanged("ArcEnable"); 
                }
            }

            private bool protEnable;
            public bool ProtEnable
            {
                get { return this.protEnable; }
                set 
                {
                    if (this.id == 31)
                        value = false;

                    this.protEnable = value; 
                    this.OnPropertyChanged("ProtEnable"); 
                }
            }

            string loop = "0";
            public string Loop
            {
                get { return loop; }
                set { loop = value; OnPropertyChanged("Loop"); }
            }

            string siaEv = "FA";
            public string SiaEv
            {
                get { return siaEv; }
                set { siaEv = value; OnPropertyChanged("SiaEv"); }
            }

            string siaRe = "FR";
            public string SiaRe
            {
                get { return siaRe; }
                set { siaRe = value; OnPropertyChanged("SiaRe"); }
            }

            bool loopEnabled = true;
            public bool LoopEnabled
            {
                get { return loopEnabled; }
                set { loopEnabled = value; OnPropertyChanged("LoopEnabled"); }
            }

            /// <summary>
            /// A plain field, so changes to it raise no PropertyChanged.
            /// </summary>
            public bool Fw103 = true;

            private Visibility rowVis;
            public Visibility RowVis
            {
                get { return rowVis; }
                set { rowVis = value; OnPropertyChanged("RowVis"); }
            }
        }


        /// <summary>
        /// Creates events with Id 0 to 9 and Cid "100" to "109". GetData parses Cid as hexadecimal,
        /// so "100" would be written as 0x100, which is 256.
        /// </summary>
        public Gv17SystemEvents()
        {
            eventList = new List<Event>();
            for (int i = 0; i < 10; i++)
            {
                Event ev = new Event();
                ev.Id = i;
                ev.Cid = (100 + i).ToString();

                eventList.Add(ev);
            }
        }


        /// <summary>
        /// The array must reach the last record read. For a Gv17 the last record starts at 8816 + 9
        /// × 16 = 8960 and its byte 5 is read, so at least 8966 bytes are needed. For a Cwi the
        /// last read is at 744 + 8 × 16 + 5 = 877.
        /// </summary>
        public void SetData(byte[] data)
        {
            // Returns at once unless one of the two module and version pairs holds. Any other
            // module type is skipped.
            if ((Globals.mainWindow.gv17.moduleType != Gv17Type.Gv17 || !Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 16))
                &&
                    (Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi || !Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 22)))
            {
                return;
            }

            int index = 8816;
            if(Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
                index = 744;

            for (int i = 0; i < eventList.Count; i++)
            {
                // This skip happens only on the last pass, so the offsets of the first nine
                // records are unaffected and the tenth event keeps its current values.
                if (i == 9 && Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
                    continue;

                // A BitArray built from one byte puts the least significant bit at index 0, so
                // Enable comes from bit 0 of the record's first byte.
                BitArray bitA = new BitArray(new byte[] { data[index] });

                // Setting Enable also sets ArcEnable and ProtEnable to the same value.
                this.EventList[i].Enable = bitA[0];

                this.EventList[i].Partition = data[index + 1];

                // Bytes 2 and 3 hold a 16-bit value read in the machine's byte order and shown as
                // hex padded to three digits. For example, on a little-endian machine bytes 0x30
                // 0x01 give 0x0130 and "130", and bytes 0x05 0x00 give "05", which becomes "005".
                this.EventList[i].Cid = BitConverter.ToInt16(data, index + 2).ToString("X2").PadLeft(3, '0');

                // Bit 0 of record byte 5 is Arc and bit 1 is Prot; the other bits of that byte are
                // not read.
                bitA = new BitArray(new byte[] { data[index + 5] });
                this.EventList[i].Arc = bitA[0];
                this.EventList[i].Prot = bitA[1];

                // Records are 16 bytes apart, and bytes 4 and 6 to 15 of each are not used here.
                index += 16;
            }
        }

        /// <summary>
        /// Writes into the array it receives and returns that same array. Partition is read by
        /// SetData but not written back here.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            if ((Globals.mainWindow.gv17.moduleType != Gv17Type.Gv17 || !Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 16))
                &&
                   (Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi || !Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 22)))
            {
                return data;
            }

            int index = 8816;
            if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
                index = 744;

            for (int i = 0; i < eventList.Count; i++)
            {
                if (i == 9 && Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
                    continue;

                short newCid = 0;
                // Cid is parsed as hexadecimal. If parsing fails, for example for an empty or
                // non-hex string, the two Cid bytes keep their previous contents.
                if (Int16.TryParse(this.EventList[i].Cid, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out newCid))
                    Array.Copy(BitConverter.GetBytes(newCid), 0, data, index + 2, 2);

                // Loads the existing byte first, so bits 2 to 7 are preserved when only bits 0 and
                // 1 are replaced and copied back.
                BitArray bitA = new BitArray(new byte[] { data[index + 5] });
                bitA[0] = this.EventList[i].Arc;
                bitA[1] = this.EventList[i].Prot;
                bitA.CopyTo(data, index + 5);


                // Uses the same read-modify-write for bit 0 of the record's first byte, keeping
                // its other seven bits.
                bitA = new BitArray(new byte[] { data[index] });
                bitA[0] = this.EventList[i].Enable;
                bitA.CopyTo(data, index);

                index += 16;
            }

            return data;
        }


        public void Retranslate()
        { 
            for (int i = 0; i < eventList.Count; i++)
			{
                // Translation keys are numbered from 1, so event 0 uses key suffix 1.
                this.EventList[i].Name = Translator.GetTranslation("msgEvSumEventName" + (i + 1).ToString(), Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);			 
			}

            // For a Cwi, the eighth and ninth events take names from a separate key set,
            // overwriting the names set in the loop above.
            if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
            {
                this.EventList[7].Name = Translator.GetTranslation("msgEvSumEventNameWp17" + (8).ToString(), Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
                this.EventList[8].Name = Translator.GetTranslation("msgEvSumEventNameWp17" + (9).ToString(), Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);                
            }
        }
    }
}
