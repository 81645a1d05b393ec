/*
 * Holds the bindable settings of one slave module, selected by the slave index, and converts them
 * to and from a string dictionary keyed by hexadecimal values. SetData reads the network block
 * (address mode, static IP, mask, gateway, Wi-Fi, DNS) starting at 0xA0 + 8 × index. SetDataEvents
 * parses one event entry at "01" plus hex(0x20 + 24 × index + 3) and rebinds the form's event
 * grid. GetDataForCommunicator writes every value back under the same keys. Setting Serial also
 * copies it into the modules list tab's slave entry at this index, so that tab must be available
 * first.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using SPConfig.TConfig.ChangeConfig.G16m;
using SPConfig.G16M.G16mUserControls;
using SPConfig.G16M.G16mUserControls.RsModules;
using System.Collections.Generic;
namespace SPConfig.G16M.G16mUserControls.RsModules
{
    public class W17u_1DData: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compared against "36" in SetData and GetDataForCommunicator. With that value the Wi-Fi
        /// SSID and password keys are neither read nor written. The empty default counts as not
        /// "36".
        /// </summary>
        public string ModuleCode = "";

        private string serial = "000";
        /// <summary>
        /// SetData keeps this at 0 or 1. Through the DhpsMode setter, any value other than 1 makes
        /// DhpsNotChosen true.
        /// </summary>
        private int dhpsMode = 1;
        private string staticIp = "192.168.1.27";
        private string submask = "255.255.255.0";
        private string gateway = "192.168.1.254";
        private string wifiSsid = "";
        private string wifiSsidPass = "";
        private string dns1 = "";
        private string dns2 = "";
        /// <summary>
        /// Dark gray for a non-empty serial and red for an empty one; the Serial setter recomputes
        /// it.
        /// </summary>
        private SolidColorBrush serialColor = new SolidColorBrush(Colors.DarkGray);
        private bool dhpsNotChosen;

        /// <summary>
        /// SetDataEvents fills this with a single event. GetDataForCommunicator serializes it item
        /// by item and uses each item's position as the key offset.
        /// </summary>
        private List<Event> eventList = new List<Event>();

        /// <summary>
        /// Id and label pair for the code choices. The constructor fills in placeholder labels and
        /// TranslateEventCodes replaces them; ids 0 and 1 match the values SetDataEvents assigns to
        /// Event.Code and Code2.
        /// </summary>
        public struct Code
        {
            public int Id { get; set; }
            public string CodeValue { get; set; }
        }
        private List<Code> codeList;

        /// <summary>
        /// One event row with two contact configurations. The unsuffixed properties describe the
        /// first contact and the "2" properties the second. They are parsed from, and written to,
        /// the two comma-separated halves after the event name. Enable and Enable2 start true.
        /// </summary>
        public class Event : INotifyPropertyChanged
        {
            public Event()
            {
            }
            public event PropertyChangedEventHandler PropertyChanged;

            private int id;
            private string eventName = "";
            private bool active;
            private bool active2;
            private int code;
            private int code2;
            private string cid = "";
            private string cid2 = "";
            private string part = "";
            private string part2 = "";
            private string zone = "";
            private string zone2 = "";
            private string sia = "";
            private string fourTwo = "";
            private string sia2 = "";
            private string fourTwo2 = "";
            private bool enable = true;
            private bool enable2 = true;

            public string Sia
            {
                get
                {
                    return sia;
                }
                set
                {
                    sia = value;
                    OnPropertyChanged("Sia");
                }
            }
            public string Sia2
            {
                get
                {
                    return sia2;
                }
                set
                {
                    sia2 = value;
                    OnPropertyChanged("Sia2");
                }
            }
            public string FourTwo
            {
                get
                {
                    return fourTwo;
                }
                set
                {
                    fourTwo = value;
                    OnPropertyChanged("FourTwo");
                }
            }
            public string FourTwo2
            {
                get
                {
                    return fourTwo2;
                }
                set
                {
                    fourTwo2 = value;
                    OnPropertyChanged("FourTwo2");
                }
            }
            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
            public string EventName
            {
                get
                {
                    return eventName;
                }
                set
                {
                    eventName = value;
                    OnPropertyChanged("EventName");
                }
            }
            public bool Active
            {
                get
                {
                    return active;
                }
                set
                {
                    active = value;
                    OnPropertyChanged("Active");
                }
            }
            public bool Active2
            {
                get
                {
                    return active2;
                }
                set
                {
                    active2 = value;
                    OnPropertyChanged("Active2");
                }
            }
            public int Code
            {
                get
                {
                    return code;
                }
                set
                {
                    code = value;
                    OnPropertyChanged("Code");
                }
            }
            public int Code2
            {
                get
                {
                    return code2;
                }
                set
                {
                    code2 = value;
                    OnPropertyChanged("Code2");
                }
            }
            public string Cid
            {
                get
                {
                    return cid;
                }
                set
                {
                    cid = value;
                    OnPropertyChanged("Cid");
                }
            }
            public string Cid2
            {
                get
                {
                    return cid2;
                }
                set
                {
                    cid2 = value;
                    OnPropertyChanged("Cid2");
                }
            }
            public string Part
            {
                get
                {
                    return part;
                }
                set
                {
                    part = value;
                    OnPropertyChanged("Part");
                }
            }
            public string Part2
            {
                get
                {
                    return part2;
                }
                set
                {
                    part2 = value;
                    OnPropertyChanged("Part2");
                }
            }
            public string Zone
            {
                get
                {
                    return zone;
                }
                set
                {
                    zone = value;
                    OnPropertyChanged("Zone");
                }
            }
            public string Zone2
            {
                get
                {
                    return zone2;
                }
                set
                {
                    zone2 = value;
                    OnPropertyChanged("Zone2");
                }
            }
            public bool Enable
            {
                get
                {
                    return enable;
                }
                set
                {
                    enable = value;
                    OnPropertyChanged("Enable");
                }
            }
            public bool Enable2
            {
                get
                {
                    return enable2;
                }
                set
                {
                    enable2 = value;
                    OnPropertyChanged("Enable2");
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
        }

        /// <summary>
        /// Stores the owning form, whose event grid SetDataEvents rebinds, and the slave index that
        /// offsets every key. It then seeds CodeList with untranslated labels for ids 0 and 1.
        /// </summary>
        public W17u_1DData(W17u_1D form, int slaveIndex)
        {
            _form = form;
            _slaveIndex = slaveIndex;

            string[] tempString = { "E", "R" };

            CodeList = new List<Code>();
            for (int i = 0; i < tempString.Length; i++)
            {
                Code tempCode = new Code();
                tempCode.Id = i;
                tempCode.CodeValue = tempString[i];
                CodeList.Add(tempCode);
            }
        }

        private W17u_1D _form;
        private int _slaveIndex;

        public bool _useDns = false;

        /// <summary>
        /// Reads the network settings for this slave. Keys are the hex value padded to four digits:
        /// for slave index 2, startDataLine is 0xA0 + 16 = 0xB0, so DhpsMode comes from "00B1",
        /// StaticIp from "00B2" and the Wi-Fi password from "00B6". Offset 0 (the serial) is not
        /// read here; SetSerial sets it. Missing keys give empty strings, which replace the field
        /// defaults.
        /// </summary>
        public void SetData(Dictionary<string, string> _dataDic)
        {
            int startDataLine = (0xA0) + _slaveIndex * 8;

            string tstr;

            // Only the first character counts. '0' or '1' sets the mode, and a missing or empty
            // value forces 0. Any other first character leaves the previous mode in place.
            if (_dataDic.TryGetValue(String.Format("{0:X2}", startDataLine + 1).PadLeft(4, '0'), out tstr) && tstr.Length > 0)
            {
                if (tstr[0] == '0')
                    DhpsMode = 0;
                else if (tstr[0] == '1')
                    DhpsMode = 1;
            }
            else
                DhpsMode = 0;


            StaticIp = _dataDic.TryGetValue(String.Format("{0:X2}", startDataLine + 2).PadLeft(4, '0'), out tstr) ? tstr : "";

            Submask = _dataDic.TryGetValue(String.Format("{0:X2}", startDataLine + 3).PadLeft(4, '0'), out tstr) ? tstr : "";

            Gateway = _dataDic.TryGetValue(String.Format("{0:X2}", startDataLine + 4).PadLeft(4, '0'), out tstr) ? tstr : "";

            // Module code "36" skips the Wi-Fi keys, so WifiSsid and WifiSsidPass keep whatever
            // they held before.
            if (ModuleCode != "36")
            {
                WifiSsid = _dataDic.TryGetValue(String.Format("{0:X2}", startDataLine + 5).PadLeft(4, '0'), out tstr) ? tstr : "";

                WifiSsidPass = _dataDic.TryGetValue(String.Format("{0:X2}", startDataLine + 6).PadLeft(4, '0'), out tstr) ? tstr : "";
            }

            if(_useDns)
            {
                Dns1 = "0.0.0.0";
                Dns2 = "0.0.0.0";

                if (_dataDic.TryGetValue("00A7", out tstr))
                {
                    string[] arr = tstr.Split(',');

                    if (arr.Length == 2)
                    {
                        Dns1 = arr[0];
                        Dns2 = arr[1];
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds EventList from this slave's event entry. The key is "01" plus the two-digit hex
        /// of 0x20 + 24 × index + 3; for slave index 1 that is 0x3B, giving "013B". The value has
        /// the form name:first,second. Each contact is "00" when disabled, or otherwise a digit
        /// string read by position.
        /// </summary>
        public void SetDataEvents(Dictionary<string, string> _dataDic)
        {
            EventList.Clear();
            string tstr;

            int startDataLine = (0x20) + _slaveIndex * 24;
            // When the entry is absent, a default bus-fault entry built from the slave number is
            // added to the caller's own dictionary. That guarantees the lookup below succeeds.
            if (!_dataDic.ContainsKey("01" + String.Format("{0:X2}", startDataLine + 3).PadLeft(2, '0')))
                _dataDic.Add("01" + String.Format("{0:X2}", startDataLine + 3).PadLeft(2, '0'), "BUS_FAULT:0113339" + String.Format("{0}", _slaveIndex + 1) + "001,0133339" + (_slaveIndex + 1) + "001");
            if (_dataDic.TryGetValue("01" + String.Format("{0:X2}", startDataLine + 3).PadLeft(2, '0'), out tstr))
            {
                var data = new Event();

                // The value must contain a ':' and, after it, a ','; otherwise indexing into
                // events or contacts throws.
                string[] events = tstr.Split(':');
                string[] contacts = events[1].Split(',');

                data.EventName = events[0];

                string contactMain = contacts[0];
                // Positions in an enabled contact: index 1 '1' means Active, and index 2 '1' means
                // Code 0 (anything else gives Code 1). Indexes 3-5 hold Cid, 6-7 Part and 8-10
                // Zone; for G16T_6 modules, 11-12 hold Sia and 13-14 FourTwo when present. For
                // example, "01112304005" gives Active true, Code 0, Cid "123", Part "04", Zone
                // "005". Index 0 is not inspected, and an enabled contact shorter than 11
                // characters throws in Substring.
                if (contactMain == "00")
                {
                    data.Enable = false;
                }
                else
                {
                    data.Enable = true;
                    if (contactMain[1] == '1')
                        data.Active = true;
                    else
                        data.Active = false;

                    if (contactMain[2] == '1')
                        data.Code = 0;
                    else
                        data.Code = 1;

                    data.Cid = contactMain.Substring(3, 3);
                    data.Part = contactMain.Substring(6, 2);
                    data.Zone = contactMain.Substring(8, 3);

                    if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
                    {
                        if(contactMain.Length >= 13)
                            data.Sia = contactMain.Substring(11, 2);
                        if(contactMain.Length >= 15)
                            data.FourTwo = contactMain.Substring(13, 2);
                    }
                }

                string contactAdd = contacts[1];
                // The second contact also counts as disabled when it is a single "0"; the first
                // contact accepts only "00".
                if (contactAdd == "00" || contactAdd == "0")
                {
                    data.Enable2 = false;
                }
                else
                {
                    data.Enable2 = true;
                    if (contactAdd[1] == '1')
                        data.Active2 = true;
                    else
                        data.Active2 = false;

                    if (contactAdd[2] == '1')
                        data.Code2 = 0;
                    else
                        data.Code2 = 1;

                    data.Cid2 = contactAdd.Substring(3, 3);
                    data.Part2 = contactAdd.Substring(6, 2);
                    data.Zone2 = contactAdd.Substring(8, 3);

                    if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
                    {
                        if (contactAdd.Length >= 13)
                            data.Sia2 = contactAdd.Substring(11, 2);
                        if (contactAdd.Length >= 15)
                            data.FourTwo2 = contactAdd.Substring(13, 2);
                    }
                }
                EventList.Add(data);

                startDataLine++;
            }

            // Clearing ItemsSource first makes the grid re-read the list. Assigning the same List
            // instance again would not refresh it, because List raises no change notifications.
            _form.dtgEvents.ItemsSource = null;
            _form.dtgEvents.ItemsSource = EventList;
        }
        /// <summary>
        /// Writes this slave's settings and events into the given dictionary, adding any missing
        /// key first, and returns that same dictionary instance. The module type code is found by
        /// using the slave entry's ModuleTypeId as an index into the modules list tab's type list.
        /// </summary>
        public Dictionary<string, string> GetDataForCommunicator(Dictionary<string, string> _dataFromCommunicatorInDictionary)
        {
            int tempID = ((G16mRsModulesListTab)Globals.mainWindow.g16m.G16mMenu.GetTabItems["tbiRsModulesListTabG16M"]).GetDataContext.SlaveList[_slaveIndex].ModuleTypeId;
            string typeModule = ((G16mRsModulesListTab)Globals.mainWindow.g16m.G16mMenu.GetTabItems["tbiRsModulesListTabG16M"]).GetDataContext.ModuleTypeList[tempID].Code;

            int startDataLine = (0xA0) + _slaveIndex * 8;
            if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine).PadLeft(4, '0')))
                _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine).PadLeft(4, '0'), "");
            // The slave header is the module type code followed by the serial, cut to at most 16
            // characters and left-padded with '0' to 16. For example, serial "123" becomes the
            // code plus "0000000000000123".
            _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine).PadLeft(4, '0')] = typeModule + Serial.Substring(0, Serial.Length > 16 ? 16 : Serial.Length).PadLeft(16, '0');

            if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine + 1).PadLeft(4, '0')))
                _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine + 1).PadLeft(4, '0'), "");
            // Written as "0" or "1", the form SetData parses back from the first character.
            _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine + 1).PadLeft(4, '0')] = DhpsMode.ToString();

            if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine + 2).PadLeft(4, '0')))
                _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine + 2).PadLeft(4, '0'), "");
            _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine + 2).PadLeft(4, '0')] = StaticIp;

            if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine + 3).PadLeft(4, '0')))
                _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine + 3).PadLeft(4, '0'), "");
            _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine + 3).PadLeft(4, '0')] = Submask;

            if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine + 4).PadLeft(4, '0')))
                _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine + 4).PadLeft(4, '0'), "");
            _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine + 4).PadLeft(4, '0')] = Gateway;

            // Mirrors SetData: with module code "36" the Wi-Fi keys in the dictionary are left
            // untouched.
            if (ModuleCode != "36")
            {
                if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine + 5).PadLeft(4, '0')))
                    _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine + 5).PadLeft(4, '0'), "");
                _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine + 5).PadLeft(4, '0')] = WifiSsid;

                if (!_dataFromCommunicatorInDictionary.ContainsKey(String.Format("{0:X2}", startDataLine + 6).PadLeft(4, '0')))
                    _dataFromCommunicatorInDictionary.Add(String.Format("{0:X2}", startDataLine + 6).PadLeft(4, '0'), "");
                _dataFromCommunicatorInDictionary[String.Format("{0:X2}", startDataLine + 6).PadLeft(4, '0')] = WifiSsidPass;
            }

            if (_useDns)
            {
                if (!_dataFromCommunicatorInDictionary.ContainsKey("00A7"))
                    _dataFromCommunicatorInDictionary.Add("00A7", "");
                // Commas inside either address become dots. This keeps the single comma as the
                // only separator, so SetData splits the value into exactly two parts again.
                _dataFromCommunicatorInDictionary["00A7"] = Dns1.Replace(',', '.') + "," + Dns2.Replace(',', '.');
            }

            // Event keys follow the same layout as SetDataEvents, offset by list position. For
            // example, event i of slave 0 goes to "01" plus hex(0x23 + i).
            int startDataLineEvent = (0x20) + _slaveIndex * 24;
            for (int i = 0; i < eventList.Count; i++)
            {
                string tempKey = "01"
                    + String.Format("{0:X2}", startDataLineEvent + i + 3).PadLeft(2, '0');

                if (!_dataFromCommunicatorInDictionary.ContainsKey(tempKey))
                    _dataFromCommunicatorInDictionary.Add(tempKey, "");

                string tempValue = "";

                string contacts = "";
                // Encodes the inverse of SetDataEvents' parsing: "01" or "00" for Active, then "1"
                // for Code 0 or "3" otherwise. Cid, Part and Zone follow, left-padded with '0' to
                // 3, 2 and 3 characters, and longer values are not cut. For example, an Active
                // event with Code 0, Cid "5", Part "4" and Zone "12" becomes "01" + "1" + "005" +
                // "04" + "012" = "01100504012".
                if (eventList[i].Enable)
                {
                    if (eventList[i].Active)
                        contacts += "01";
                    else
                        contacts += "00";
                    if (eventList[i].Code == 0)
                        contacts += "1";
                    else
                        contacts += "3";

                    contacts += eventList[i].Cid.ToString().PadLeft(3, '0')
                        + eventList[i].Part.ToString().PadLeft(2, '0')
                        + eventList[i].Zone.ToString().PadLeft(3, '0');

                    // For G16T_6 modules, Sia is upper-cased and left-padded with 'A' to two
                    // characters. FourTwo is appended only when the subtype is not Ge16, GT or
                    // GTplus, so those subtypes get a 13-character contact.
                    if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
                    {
                        contacts += eventList[i].Sia.ToString().ToUpper().PadLeft(2, 'A');
                        if (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.Ge16
                            && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GT
                            && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GTplus)
                            contacts += eventList[i].FourTwo.ToString().ToUpper().PadLeft(2, '0');
                    }
                }
                else
                {
                    // A disabled contact is written as "00", which SetDataEvents reads back as
                    // disabled.
                    contacts = "00";
                }

                string contacts2 = "";
                if (eventList[i].Enable2)
                {
                    if (eventList[i].Active2)
                        contacts2 += "01";
                    else
                        contacts2 += "00";
                    if (eventList[i].Code2 == 0)
                        contacts2 += "1";
                    else
                        contacts2 += "3";

                    contacts2 += eventList[i].Cid2.ToString().PadLeft(3, '0')
                        + eventList[i].Part2.ToString().PadLeft(2, '0')
                        + eventList[i].Zone2.ToString().PadLeft(3, '0');

                    if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
                    {
                        contacts2 += eventList[i].Sia2.ToString().ToUpper().PadLeft(2, 'A');
                        if (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.Ge16
                            && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GT
                            && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GTplus)
                            contacts2 += eventList[i].FourTwo2.ToString().ToUpper().PadLeft(2, '0');
                    }
                }
                else
                {
                    contacts2 = "00";
                }

                // The final value is the name, ':', the first contact, ',' and the second contact,
                // matching what SetDataEvents splits.
                tempValue = eventList[i].EventName + ":" + contacts + "," + contacts2;

                _dataFromCommunicatorInDictionary[tempKey] = tempValue;
            }

            return _dataFromCommunicatorInDictionary;
        }

        /// <summary>
        /// Replaces the placeholder labels with translated texts for the current language and keeps
        /// ids 0 and 1.
        /// </summary>
        public void TranslateEventCodes()
        {
            // This rebuilds the list in the backing field; the change notification at the end
            // makes bound controls take the new list.
            codeList = new List<Code>();

            Code tempCode = new Code();

            tempCode = new Code();
            tempCode.Id = 0;
            tempCode.CodeValue = Translator.GetTranslation("lblCode1EvSum", Globals.Language, Globals.mainWindow.dt);
            codeList.Add(tempCode);

            tempCode = new Code();
            tempCode.Id = 1;
            tempCode.CodeValue = Translator.GetTranslation("lblCode2EvSum", Globals.Language, Globals.mainWindow.dt);
            codeList.Add(tempCode);
            OnPropertyChanged("CodeList");
        }

        /// <summary>
        /// Assigns only when the value differs. An unchanged serial therefore skips the setter's
        /// side effects: the write into the modules list tab, the brush swap and the notification.
        /// </summary>
        public void SetSerial(string str)
        {
            if (Serial != str)
                Serial = str;
        }
        public string Dns1
        {
            get
            {
                return dns1;
            }
            set
            {
                dns1 = value;
                OnPropertyChanged("Dns1");
            }
        }
        public string Dns2
        {
            get
            {
                return dns2;
            }
            set
            {
                dns2 = value;
                OnPropertyChanged("Dns2");
            }
        }
        public SolidColorBrush SerialColor
        {
            get
            {
                return serialColor;
            }
            set
            {
                serialColor = value;
                OnPropertyChanged("SerialColor");
            }
        }
        /// <summary>
        /// Besides storing the value, the setter writes it into SlaveList[_slaveIndex] of the
        /// modules list tab and recolours SerialColor, red when empty. That tab and slave entry
        /// must therefore exist whenever Serial is assigned.
        /// </summary>
        public string Serial
        {
            get
            {
                return serial;
            }
            set
            {
                serial = value;

                ((G16mRsModulesListTab)Globals.mainWindow.g16m.G16mMenu.GetTabItems["tbiRsModulesListTabG16M"]).GetDataContext.SlaveList[_slaveIndex].Serial = serial;

                if (value == "")
                {
                    SerialColor = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    SerialColor = new SolidColorBrush(Colors.DarkGray);
                }

                OnPropertyChanged("Serial");
            }
        }
        /// <summary>
        /// Setting the mode also sets DhpsNotChosen, after notifying DhpsMode; DhpsNotChosen is
        /// true for every value except 1.
        /// </summary>
        public int DhpsMode
        {
            get
            {
                return dhpsMode;
            }
            set
            {
                dhpsMode = value;
                OnPropertyChanged("DhpsMode");

                if (value == 1)
                {
                    DhpsNotChosen = false;
                }
                else
                {
                    DhpsNotChosen = true;
                }
            }
        }
        public string StaticIp
        {
            get
            {
                return staticIp;
            }
            set
            {
                staticIp = value;
                OnPropertyChanged("StaticIp");
            }
        }
        public string Submask
        {
            get
            {
                return submask;
            }
            set
            {
                submask = value;
                OnPropertyChanged("Submask");
            }
        }
        public string Gateway
        {
            get
            {
                return gateway;
            }
            set
            {
                gateway = value;
                OnPropertyChanged("Gateway");
            }
        }
        public string WifiSsid
        {
            get
            {
                return wifiSsid;
            }
            set
            {
                wifiSsid = value;
                OnPropertyChanged("WifiSsid");
            }
        }
        public string WifiSsidPass
        {
            get
            {
                return wifiSsidPass;
            }
            set
            {
                wifiSsidPass = value;
                OnPropertyChanged("WifiSsidPass");
            }
        }
        public bool DhpsNotChosen
        {
            get
            {
                return dhpsNotChosen;
            }
            set
            {
                dhpsNotChosen = value;
                OnPropertyChanged("DhpsNotChosen");
            }
        }
        /// <summary>
        /// Replacing the list notifies bindings. SetDataEvents instead changes the existing list in
        /// place and refreshes the grid through ItemsSource.
        /// </summary>
        public List<Event> EventList
        {
            get
            {
                return eventList;
            }
            set
            {
                eventList = value;
                OnPropertyChanged("EventList");
            }
        }
        public List<Code> CodeList
        {
            get
            {
                return codeList;
            }
            set
            {
                codeList = value;
                OnPropertyChanged("CodeList");
            }
        }
        /// <summary>
        /// The handler is copied to a local before the null check, so a subscriber removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
