/*
 * Holds one SIM card's APN, login, password, DNS, ICCID, PIN and roaming settings as bindable
 * properties, and converts them to and from a dictionary of string-keyed values. SetData copies
 * values from the dictionary into the properties, and GetDataForCommunicator writes the properties
 * back into the dictionary it is given and returns that same instance. Both methods read the
 * module subtype and hardware label from Globals.mainWindow.g16m. They do nothing for unsupported
 * subtypes, or for the SIM 2 instance on GT and GTplus. The constructor flag chooses SIM 1 or SIM
 * 2 keys. Key "0005" is shared by both cards, so writing SIM 1 before SIM 2 produces the layout
 * SetData expects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using SPConfig.TConfig.ChangeConfig.G16m;

namespace SPConfig.G16M.Data
{
    public class G16mSimCardSim1Data : INotifyPropertyChanged
    {
        /// <summary>
        /// Every property setter raises this event with its own name, including when the new value
        /// equals the old one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Is Sim card 2
        /// </summary>
        private bool isSimCard2;

        /// <summary>
        /// The flag is fixed for the object's lifetime and selects which dictionary keys and which
        /// part of "0005" this instance uses.
        /// </summary>
        public G16mSimCardSim1Data(bool _isSimCard2)
        {
            isSimCard2 = _isSimCard2;
        }

        /// <summary>
        /// Tak nacztane z pliku konfiguracyjnego
        /// </summary>
        /// <param name="_dataDic"></param>
        public void SetData(Dictionary<string, string> _dataDic)
        {
            // Only the Ge16, GT, GTplus and x45 variants carry these settings. Any other variant
            // leaves the properties as they are.
            if (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.Ge16 && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GT && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GTplus && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.x45)
                return;

            // For GT and GTplus a SIM 2 instance is never loaded, so it keeps its field defaults
            // (PIN "1234", roaming on, empty strings).
            if (isSimCard2 && (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT || Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus))
                return;

            string tempValue;
            if (isSimCard2 == false)
            {
                // A missing text key becomes "????" rather than empty, while a missing ICCID below
                // becomes empty.
                Apn1 = _dataDic.TryGetValue("0030", out tempValue) ? tempValue : "????";
                User1 = _dataDic.TryGetValue("0031", out tempValue) ? tempValue : "????";
                Pass1 = _dataDic.TryGetValue("0032", out tempValue) ? tempValue : "????";

                Dns11 = _dataDic.TryGetValue("0036", out tempValue) ? tempValue : "????";
                Dns21 = _dataDic.TryGetValue("0037", out tempValue) ? tempValue : "????";

                IccdSim = _dataDic.TryGetValue("0070", out tempValue) ? tempValue : "";
            }
            else
            {
                Apn1 = _dataDic.TryGetValue("0033", out tempValue) ? tempValue : "????";
                User1 = _dataDic.TryGetValue("0034", out tempValue) ? tempValue : "????";
                Pass1 = _dataDic.TryGetValue("0035", out tempValue) ? tempValue : "????";

                Dns11 = _dataDic.TryGetValue("003E", out tempValue) ? tempValue : "????";
                Dns21 = _dataDic.TryGetValue("003F", out tempValue) ? tempValue : "????";

                IccdSim = _dataDic.TryGetValue("0071", out tempValue) ? tempValue : "";
            }

            // "0005" is laid out as SIM 1 PIN (chars 0-3), SIM 1 roaming (4), SIM 2 PIN (5-8) and
            // SIM 2 roaming (9). A value shorter than 4 characters leaves PIN and roaming
            // unchanged. For "123401111", SIM 1 gets PIN "1234" and roaming off. SIM 2 gets PIN
            // "1111" and keeps its roaming, because there is no char 9.
            if (_dataDic.TryGetValue("0005", out tempValue) && tempValue.Length >= 4)
            {
                if (isSimCard2 == false)
                {
                    SimPin = tempValue.Substring(0, 4);
                    if (tempValue.Length >= 5)
                    {
                        // Only '0' turns roaming off; any other character turns it on.
                        if (tempValue[4] == '0')
                            Roaming = false;
                        else
                            Roaming = true;
                    }
                }
                else
                {
                    if (tempValue.Length >= 9)
                        SimPin = tempValue.Substring(5, 4);
                    if (tempValue.Length >= 10)
                    {
                        if (tempValue[9] == '0')
                            Roaming = false;
                        else
                            Roaming = true;
                    }
                }
            }

            // On x45 with hardware label "0.09", the roaming value read from "0005" is discarded.
            // Roaming then comes from the second character of "0072" and defaults to off. A SIM 2
            // instance always ends up with roaming off here, and "0072" = "01" turns SIM 1 roaming
            // on.
            if(Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x45 && Globals.mainWindow.g16m.lblHw.Content.ToString() == "0.09")
            {
                Roaming = false; // default

                if (_dataDic.TryGetValue("0072", out tempValue) && tempValue.Length >= 2 && !isSimCard2)
                {
                    if (tempValue[1] == '1')
                        Roaming = true;
                }
                    
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="_dataFromCommunicatorInDictionary"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetDataForCommunicator(Dictionary<string, string> _dataFromCommunicatorInDictionary)
        {
            // Unsupported subtypes get the dictionary back untouched.
            if (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.Ge16 && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GT && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GTplus && Globals.mainWindow.g16m.ModuleSubType != G16mSubType.x45)
                return _dataFromCommunicatorInDictionary;

            if (isSimCard2 && (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT || Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus))
                return _dataFromCommunicatorInDictionary;

            if (isSimCard2 == false)
            {
                // Text values only replace keys that already exist; a missing key is not added,
                // unlike the ICCID key below.
                if (_dataFromCommunicatorInDictionary.ContainsKey("0030"))
                    _dataFromCommunicatorInDictionary["0030"] = Apn1;

                if (_dataFromCommunicatorInDictionary.ContainsKey("0031"))
                    _dataFromCommunicatorInDictionary["0031"] = User1;

                if (_dataFromCommunicatorInDictionary.ContainsKey("0032"))
                    _dataFromCommunicatorInDictionary["0032"] = Pass1;

                if (_dataFromCommunicatorInDictionary.ContainsKey("0036"))
                    _dataFromCommunicatorInDictionary["0036"] = Dns11;

                if (_dataFromCommunicatorInDictionary.ContainsKey("0037"))
                    _dataFromCommunicatorInDictionary["0037"] = Dns21;
                
                // Truncation to 20 characters also rewrites the property itself and raises
                // PropertyChanged. This assumes IccdSim is not null.
                if (IccdSim.Length > 20)
                    IccdSim = IccdSim.Remove(20);
                
                if (_dataFromCommunicatorInDictionary.ContainsKey("0070"))
                    _dataFromCommunicatorInDictionary["0070"] = IccdSim;
                else
                    _dataFromCommunicatorInDictionary.Add("0070", IccdSim);

                // The PIN is left-padded with zeros and followed by the roaming digit, replacing
                // the whole "0005" value, so SIM 1 "12" with roaming on gives "00121". A PIN
                // longer than 4 is not shortened. Nothing is written if "0005" is absent.
                string tempString = SimPin.PadLeft(4, '0');
                tempString += Roaming == true ? "1" : "0";
                if (_dataFromCommunicatorInDictionary.ContainsKey("0005"))
                    _dataFromCommunicatorInDictionary["0005"] = tempString;
            }
            else
            {
                if (_dataFromCommunicatorInDictionary.ContainsKey("0033"))
                    _dataFromCommunicatorInDictionary["0033"] = Apn1;

                if (_dataFromCommunicatorInDictionary.ContainsKey("0034"))
                    _dataFromCommunicatorInDictionary["0034"] = User1;

                if (_dataFromCommunicatorInDictionary.ContainsKey("0035"))
                    _dataFromCommunicatorInDictionary["0035"] = Pass1;

                if (_dataFromCommunicatorInDictionary.ContainsKey("003E"))
                    _dataFromCommunicatorInDictionary["003E"] = Dns11;

                if (_dataFromCommunicatorInDictionary.ContainsKey("003F"))
                    _dataFromCommunicatorInDictionary["003F"] = Dns21;

                if (IccdSim.Length > 20)
                    IccdSim = IccdSim.Remove(20);

                if (_dataFromCommunicatorInDictionary.ContainsKey("0071"))
                    _dataFromCommunicatorInDictionary["0071"] = IccdSim;
                else
                    _dataFromCommunicatorInDictionary.Add("0071", IccdSim);

                string tempValue;
                if (_dataFromCommunicatorInDictionary.TryGetValue("0005", out tempValue))
                {
                    // SIM 2 appends its PIN and roaming digit to the current "0005" value. After
                    // SIM 1 has written "00121", PIN "5678" with roaming off gives "0012156780",
                    // matching the offsets SetData reads. Running SIM 2 first would leave its part
                    // to be overwritten by SIM 1.
                    string tempString = tempValue + SimPin.PadLeft(4, '0');
                    tempString += Roaming == true ? "1" : "0";
                    _dataFromCommunicatorInDictionary["0005"] = tempString;
                }
            }


            // For x45 with hardware label "0.09", "0005" is cleared if present and roaming goes
            // into "0072" instead. "0072" is created as "00" when absent.
            if (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.x45 && Globals.mainWindow.g16m.lblHw.Content.ToString() == "0.09")
            {
                if (_dataFromCommunicatorInDictionary.ContainsKey("0005"))
                    _dataFromCommunicatorInDictionary["0005"] = "";
                if(!_dataFromCommunicatorInDictionary.ContainsKey("0072"))
                    _dataFromCommunicatorInDictionary.Add("0072", "00");


                // Padding guarantees index 1 exists, so "1" becomes "10"; characters beyond the
                // second are kept as they are.
                char[] flags = _dataFromCommunicatorInDictionary["0072"].PadRight(2, '0').ToCharArray();
                                
                // A SIM 2 instance changes no flag but still stores the padded value.
                if (!isSimCard2)
                {
                    if (Roaming)
                        flags[1] = '1';
                    else
                        flags[1] = '0';
                }
                _dataFromCommunicatorInDictionary["0072"] = new string(flags);
            }

            return _dataFromCommunicatorInDictionary;
        }

        /// <summary>
        /// Normally changed through ShowPass. Its backing field starts at the enum's zero value,
        /// Visibility.Visible, which is the opposite of showPass's initial Hidden.
        /// </summary>
        public Visibility HidePass
        {
            get { return hidePass; }
            set
            {
                hidePass = value;
                OnPropertyChanged("HidePass");
            }
        }
        Visibility hidePass;

        /// <summary>
        /// Setting this also sets HidePass to the opposite state (Visible gives Hidden, Collapsed
        /// or Hidden gives Visible), so the two stay complementary.
        /// </summary>
        public Visibility ShowPass
        {
            get { return showPass; }
            set
            {
                showPass = value;
                if (showPass == Visibility.Visible)
                    HidePass = Visibility.Hidden;
                else
                    HidePass = Visibility.Visible;
                OnPropertyChanged("ShowPass");
            }
        }
        private Visibility showPass = Visibility.Hidden;

        public string SimPin
        {
            get { return simPin; }
            set
            {
                simPin = value;
                OnPropertyChanged("SimPin");
            }
        }
        /// <summary>
        /// Kept when "0005" is missing or too short, and written back as "1234" by
        /// GetDataForCommunicator.
        /// </summary>
        private string simPin = "1234";

        public string Apn1
        {
            get { return apn1; }
            set
            {
                apn1 = value;
                OnPropertyChanged("Apn1");
            }
        }
        private string apn1 = "";

        public string User1
        {
            get { return user1; }
            set
            {
                user1 = value;
                OnPropertyChanged("User1");
            }
        }
        private string user1 = "";

        public string Pass1
        {
            get { return pass1; }
            set
            {
                pass1 = value;
                OnPropertyChanged("Pass1");
            }
        }
        private string pass1 = "";

        public bool Roaming
        {
            get { return roaming; }
            set
            {
                roaming = value;
                OnPropertyChanged("Roaming");
            }
        }
        /// <summary>
        /// Starts on, so an unloaded instance writes roaming digit "1".
        /// </summary>
        private bool roaming = true;

        public string Dns11
        {
            get { return dns11; }
            set
            {
                dns11 = value;
                OnPropertyChanged("Dns11");
            }
        }
        private string dns11 = "";

        public string Dns21
        {
            get { return dns21; }
            set
            {
                dns21 = value;
                OnPropertyChanged("Dns21");
            }
        }
        private string dns21 = "";

        public string IccdSim
        {
            get { return iccdSim; }
            set
            {
                iccdSim = value;
                OnPropertyChanged("IccdSim");
            }
        }
        private string iccdSim = "";


        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value
            // even if subscribers change in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
