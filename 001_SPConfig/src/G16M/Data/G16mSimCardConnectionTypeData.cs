/*
 * Holds a connection type and seventeen numbered on/off flags (B1 to B85) as bindable properties,
 * and converts them to and from a dictionary of strings keyed by four-character codes. SetData
 * reads keys "002B" and "002C" into ConnType and the flags. GetDataForCommunicator writes the same
 * two keys back into a dictionary passed in, and only overwrites keys that are already there. Both
 * methods do nothing unless Globals.mainWindow.g16m.GtWithM_117 is true. SelectAll and the flags
 * keep each other in step: setting SelectAll sets every flag, and clearing any flag clears
 * SelectAll. The dontChange field stops that clear from spreading back to the other flags.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Markup;

namespace SPConfig.G16M.Data
{
    public class G16mSimCardConnectionTypeData : INotifyPropertyChanged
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

        /// <summary>
        /// Starts true to match the flag fields below, which all default to true, so a new instance
        /// shows everything selected.
        /// </summary>
        bool selectAll = true;
        /// <summary>
        /// Set only while a flag setter pushes false into SelectAll. While it is true, the
        /// SelectAll setter changes just its own value and leaves the flags alone, so unchecking
        /// one flag does not uncheck all the others.
        /// </summary>
        bool dontChange = false;
        private int connType;

        public int ConnType
        {
            get { return connType; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set { this.connType = value; OnPropertyChanged("ConnType"); }
        }

        /// <summary>
        /// A missing key is treated as a default or empty value, not as an error.
        /// </summary>
        public void SetData(Dictionary<string, string> _dataDic)
        {
            // When the global flag is off, every property keeps its current value.
            if (Globals.mainWindow.g16m.GtWithM_117 == false)
                return;

            string output;
            // Only the exact string "0101" selects type 1. A missing key falls back to "0000",
            // which maps to 0 like any other text.
            string tmpStr = (_dataDic.TryGetValue("002B", out output)) ? output : "0000";
            if (tmpStr == "0101")
                this.ConnType = 1;
            else
                this.ConnType = 0;

            // The string is a run of three-character groups, each a state character followed by a
            // two-digit flag number. For example, "101005118" gives "101" (flag 1 on), "005" (flag
            // 5 off) and "118" (flag 18 on).
            tmpStr = (_dataDic.TryGetValue("002C", out output)) ? output : "";

            // Has one slot for each two-digit number from 0 to 99, all starting false. A flag not
            // named in the string, or named with a state other than '1', therefore ends up false.
            List<bool> Bn = new List<bool>(new bool[100]); //Pristup nakljucnom bajtu

            // Integer division drops a trailing group shorter than three characters. An empty
            // string runs no iterations, so every flag is cleared.
            for (int i = 0; i < tmpStr.Length / 3; i++)
            {
                string substr = tmpStr.Substring(i * 3, 3);

                string regNoStr = substr.Substring(1, 2);
                int regNo = 0;

                // A group is applied only if its number parses and its state character is '1'.
                if (
                    int.TryParse(regNoStr, out regNo)
                    &&
                    substr[0] == '1')
                {
                    Bn[regNo] = true;
                }
            }

            // Only these seventeen slots reach properties, and numbers parsed for other slots are
            // ignored. Each false assignment also clears SelectAll through the flag setter, while
            // true assignments leave SelectAll as it was.
            this.B1 = Bn[1];
            this.B2 = Bn[2];
            this.B3 = Bn[3];
            this.B4 = Bn[4];
            this.B5 = Bn[5];
            this.B8 = Bn[8];
            this.B12 = Bn[12];
            this.B13 = Bn[13];
            this.B18 = Bn[18];
            this.B19 = Bn[19];
            this.B20 = Bn[20];
            this.B25 = Bn[25];
            this.B26 = Bn[26];
            this.B27 = Bn[27];
            this.B28 = Bn[28];
            this.B66 = Bn[66];
            this.B85 = Bn[85];
        }

        /// <summary>
        /// Changes and returns the dictionary it receives. When the global flag is off, the
        /// dictionary comes back untouched.
        /// </summary>
        public Dictionary<string, string> GetDataForCommunicator(Dictionary<string, string> _dataFromCommunicatorInDictionary)
        {
            if (Globals.mainWindow.g16m.GtWithM_117 == false)
                return _dataFromCommunicatorInDictionary;

            string tmpStr = "";

            // Keys are only overwritten, never added, so a dictionary without "002B" or "002C"
            // still lacks them afterwards.
            if (_dataFromCommunicatorInDictionary.ContainsKey("002B"))
            {
                // Writes "0100" for type 0, which differs from the "0000" that SetData assumes for
                // a missing key.
                tmpStr = "0100";
                if (this.ConnType == 1)
                    tmpStr = "0101";

                _dataFromCommunicatorInDictionary["002B"] = tmpStr;
            }

            if (_dataFromCommunicatorInDictionary.ContainsKey("002C"))
            {
                // Builds seventeen groups in fixed ascending order, 51 characters in all, in the
                // same state-then-number layout that SetData parses. For example, with only B1 and
                // B85 on, the result starts "101002" and ends "185".
                tmpStr = "";

                string s = "0";
                if (this.B1)
                    s = "1";
                tmpStr += s + "01";

                s = "0";
                if (this.B2)
                    s = "1";
                tmpStr += s + "02";

                s = "0";
                if (this.B3)
                    s = "1";
                tmpStr += s + "03";

                s = "0";
                if (this.B4)
                    s = "1";
                tmpStr += s + "04";

                s = "0";
                if (this.B5)
                    s = "1";
                tmpStr += s + "05";

                s = "0";
                if (this.B8)
                    s = "1";
                tmpStr += s + "08";

                s = "0";
                if (this.B12)
                    s = "1";
                tmpStr += s + "12";

                s = "0";
                if (this.B13)
                    s = "1";
                tmpStr += s + "13";

                s = "0";
                if (this.B18)
                    s = "1";
                tmpStr += s + "18";

                s = "0";
                if (this.B19)
                    s = "1";
                tmpStr += s + "19";

                s = "0";
                if (this.B20)
                    s = "1";
                tmpStr += s + "20";

                s = "0";
                if (this.B25)
                    s = "1";
                tmpStr += s + "25";

                s = "0";
                if (this.B26)
                    s = "1";
                tmpStr += s + "26";

                s = "0";
                if (this.B27)
                    s = "1";
                tmpStr += s + "27";

                s = "0";
                if (this.B28)
                    s = "1";
                tmpStr += s + "28";

                s = "0";
                if (this.B66)
                    s = "1";
                tmpStr += s + "66";

                s = "0";
                if (this.B85)
                    s = "1";
                tmpStr += s + "85";

                _dataFromCommunicatorInDictionary["002C"] = tmpStr;
            }

            return _dataFromCommunicatorInDictionary;
        }

        public bool SelectAll
        {
            get { return selectAll; }
            // Pushes the value into every flag, unless a flag setter is running this setter with
            // dontChange set.
            set
            {
                if (dontChange == false)
                {
                    // Setting false here makes each flag setter call SelectAll = false itself.
                    // That nested call only sets selectAll, because dontChange is true while it
                    // runs.
                    B1 = value;
                    B2 = value;
                    B3 = value;
                    B4 = value;
                    B5 = value;
                    B8 = value;
                    B12 = value;
                    B13 = value;
                    B18 = value;
                    B19 = value;
                    B20 = value;
                    B25 = value;
                    B26 = value;
                    B27 = value;
                    B28 = value;
                    B66 = value;
                    B85 = value;
                }

                // Assigned after the flags, so the final value is the one requested, even though
                // the flag setters touched it in between.
                selectAll = value; OnPropertyChanged("SelectAll");        
            }
        }

        bool b1 = true;
        /// <summary>
        /// Every flag setter below follows this pattern: clearing a flag also clears SelectAll, but
        /// setting it true never sets SelectAll back, even if every flag is then on.
        /// </summary>
        public bool B1
        {
            get { return b1; }
            set
            {
                if (value == false)
                {
                    // Wraps the SelectAll assignment so the SelectAll setter changes only itself.
                    // Without it, unchecking this flag would uncheck all seventeen.
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b1 = value; OnPropertyChanged("B1");
            }
        }

        bool b2 = true;
        public bool B2
        {
            get { return b2; }
            set 
            { 
                if(value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b2 = value; OnPropertyChanged("B2"); 
            }
        }

        bool b3 = true;
        public bool B3
        {
            get { return b3; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b3 = value; OnPropertyChanged("B3"); 
            }
        }

        bool b4 = true;
        public bool B4
        {
            get { return b4; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b4 = value; OnPropertyChanged("B4");
            }
        }

        bool b5 = true;
        public bool B5
        {
            get { return b5; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b5 = value; OnPropertyChanged("B5");
            }
        }

        bool b8 = true;
        public bool B8
        {
            get { return b8; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b8 = value; OnPropertyChanged("B8");
            }
        }

        bool b12 = true;
        public bool B12
        {
            get { return b12; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b12 = value; OnPropertyChanged("B12");
            }
        }

        bool b13 = true;
        public bool B13
        {
            get { return b13; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b13 = value; OnPropertyChanged("B13");
            }
        }

        bool b18 = true;
        public bool B18
        {
            get { return b18; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b18 = value; OnPropertyChanged("B18");
            }
        }

        bool b19 = true;
        public bool B19
        {
            get { return b19; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b19 = value; OnPropertyChanged("B19");
            }
        }

        bool b20 = true;
        public bool B20
        {
            get { return b20; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b20 = value; OnPropertyChanged("B20");
            }
        }

        bool b25 = true;
        public bool B25
        {
            get { return b25; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b25 = value; OnPropertyChanged("B25");
            }
        }

        bool b26 = true;
        public bool B26
        {
            get { return b26; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b26 = value; OnPropertyChanged("B26");
            }
        }

        bool b27 = true;
        public bool B27
        {
            get { return b27; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b27 = value; OnPropertyChanged("B27");
            }
        }

        bool b28 = true;
        public bool B28
        {
            get { return b28; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b28 = value; OnPropertyChanged("B28");
            }
        }

        bool b66 = true;
        public bool B66
        {
            get { return b66; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b66 = value; OnPropertyChanged("B66");
            }
        }

        bool b85 = true;
        public bool B85
        {
            get { return b85; }
            set
            {
                if (value == false)
                {
                    dontChange = true;
                    this.SelectAll = value;
                    dontChange = false;
                }

                b85 = value; OnPropertyChanged("B85");
            }
        }
    }
}
