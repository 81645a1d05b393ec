/*
 * Holds the E10 system settings as bindable properties and converts them to and from a raw
 * configuration block. GetData writes every property into a byte array supplied by the caller, at
 * fixed offsets, and returns the same array. SetData reads the same offsets back into the
 * properties, so the two must keep matching offsets and encodings. Several setters do more than
 * store a value: the panel type setters translate between a list index and a stored code and show
 * or hide controls on the settings page and reporting tabs, and the output, DHCP and MAC setters
 * update the enabled flags the view binds to. The device model read from Globals.mainWindow.e10
 * changes how the account flag and the panel type byte are handled, and every change is announced
 * through PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Net;
using System.Collections;

namespace SPConfig.E10.E10Data
{
    /// <summary>
    /// Класс для работы с основными параметрами системы
    /// </summary>
    /// <date>07.02.2017 12:31</date>
    public class E10SystemSettingsData: INotifyPropertyChanged
    {
        /// <summary>
        /// Аккаунт
        /// </summary>
        private string accountName = "";

        /// <summary>
        /// Использовать Id (CID SP1) в качестве аккаунта
        /// </summary>
        private bool useAccountId = true;

        /// <summary>
        /// Аккаунт MID
        /// </summary>
        private string accountMID = ""; 

        /// <summary>
        /// Время тестирования
        /// </summary>
        private bool testTimeAskEnable = true;

        /// <summary>
        /// Время тестирования в мин
        /// </summary>
        private string testTime = ""; //время тестирования, мин

        /// <summary>
        /// Тип панели 
        /// </summary>
        private int panelType = 1;

        /// <summary>
        /// Тип панели для E16T
        /// </summary>
        private int panelTypeE16T;

        /// <summary>
        /// Код типа панели
        /// </summary>
        private byte panelTypeByte;

        /// <summary>
        /// Writes every setting into data in place and returns the same array; the highest index
        /// written is 1049, so data must hold at least 1050 bytes. AccountName is read as hex text
        /// padded to four digits, so "1A" becomes "001A", which is 26, stored as two bytes at 64 in
        /// BitConverter's host byte order. More than four hex digits overflow Int16 and throw.
        /// TestTime, PulseTime and CustomMac are also converted here, and a conversion that throws
        /// leaves data partly written.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            //Name
            Array.Copy(BitConverter.GetBytes(Convert.ToInt16(AccountName.PadLeft(4,'0'), 16)), 0, data, 64, 2);

            //use Id For Account
            data[0] = (byte)(UseAccountId ? 1 : 0);

            // For the E16T and E14 models the account flag at offset 0 is stored inverted, so
            // UseAccountId true writes 0; SetData applies the same flip when reading, which keeps
            // the round trip consistent.
            if (Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E16T ||
                Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E14)
            {
                data[0] = (byte)(UseAccountId ? 0 : 1);
            }

            //TestTimeEnable and TestTime
            if (TestTime.Length > 0 && TestTimeAskEnable == true)
            {
                // The test time is written only when asking for it is enabled and text is present;
                // the text must be a decimal number from 0 to 65535, e.g. "30" gives the bytes 30,
                // 0 on a little-endian host.
                Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(TestTime)), 0, data, 36, 2);
            }
            else
            {
                // A zero time is how SetData later recognises that the test time ask is disabled.
                Array.Copy(BitConverter.GetBytes(Convert.ToUInt16("0")), 0, data, 36, 2);
            }

            // Offset 85 holds the panel code: the E16T model stores its list index directly, while
            // the other models store the code that the PanelType setter derived from the list
            // index.
            if (Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E16T)
            {
                data[85] = (byte)PanelTypeE16T;
            }
            else
            {
                data[85] = PanelTypeByte;
            }

            //CodeUser and CodeAdmin
            Array.Copy(Encoding.ASCII.GetBytes(AdminCode.PadRight(7, '\0')), 0, data, 1036, 7);
            // Admin and user codes are ASCII, padded with NUL to seven bytes; longer text is cut
            // to its first seven bytes because only seven are copied. SetData reads them back from
            // 1024+12 and 1024+19, which are the same offsets.
            Array.Copy(Encoding.ASCII.GetBytes(UserCode.PadRight(7, '\0')), 0, data, 1043, 7);


            // первый байт имеет такой формат:
            // 7 6 5 4 3 2 1 0
            // 3-pri contact
            // 2-Eventsum
            // 1-Ethernal
            // 0-ARCsettings
            BitArray flagBits = new BitArray(new byte[] { data[1028] });
            // Only bits 0 to 3 of the flag byte at 1028 are replaced; bits 4 to 7 keep the value
            // already in data, because the BitArray starts from that byte. Bit 0 is the least
            // significant bit, so all four flags true on a zero byte give 0x0F.
            flagBits[0] = AccountNameAllow;
            flagBits[1] = ArcSettingsAllow;
            flagBits[2] = EthernalAllow;
            flagBits[3] = EventSummuryAllow;
            // A BitArray of eight bits copies back as exactly one byte at 1028.
            flagBits.CopyTo(data, 1028);

            //OutType
            data[80] = (byte)OutType;

            //Inverted
            data[82] = (byte)(Inverted ? 1 : 0);

            //OutMode
            data[112] = (byte)OutMode;

            //pulseTime
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(PulseTime)), 0, data, 96, 2);

            //ip configuration by dhcp or static
            data[130] = (byte)(UseDhcp ? 1 : 0);

            //CustomMacEnable and CustomMac
            data[3] = (byte)(CustomMacEnable ? 1 : 0);

            // The custom MAC is written whether or not CustomMacEnable is set, so CustomMac must
            // hold at least twelve hex digits. Each pair becomes one byte, e.g. "001122AABBCC"
            // fills offsets 28 to 33 with 0x00, 0x11, 0x22, 0xAA, 0xBB, 0xCC; shorter text throws
            // from Substring.
            data[28] = Byte.Parse(CustomMac.Substring(0, 2),
                                   System.Globalization.NumberStyles.AllowHexSpecifier);
            data[29] = Byte.Parse(CustomMac.Substring(2, 2),
                                   System.Globalization.NumberStyles.AllowHexSpecifier);
            data[30] = Byte.Parse(CustomMac.Substring(4, 2),
                                   System.Globalization.NumberStyles.AllowHexSpecifier);
            data[31] = Byte.Parse(CustomMac.Substring(6, 2),
                                   System.Globalization.NumberStyles.AllowHexSpecifier);
            data[32] = Byte.Parse(CustomMac.Substring(8, 2),
                                   System.Globalization.NumberStyles.AllowHexSpecifier);
            data[33] = Byte.Parse(CustomMac.Substring(10, 2),
                                   System.Globalization.NumberStyles.AllowHexSpecifier);

            //ip address
            byte[] t_ip = new byte[4];       //адрес устройства IP
            IPAddress ipAdress = new IPAddress(t_ip);
            if (InternalIp == null)
                InternalIp = "0.0.0.0";
            // TryParse sets its out argument to null on failure, which is why the zero address is
            // rebuilt in that branch.
            if (!IPAddress.TryParse(InternalIp, out ipAdress))
                ipAdress = new IPAddress(t_ip);
            byte[] adressBytes = ipAdress.GetAddressBytes();

            int index = 16;
            data[index] = adressBytes[0];
            data[index + 1] = adressBytes[1];
            data[index + 2] = adressBytes[2];
            data[index + 3] = adressBytes[3];

            //gateway
            byte[] t_gateway = new byte[4];  //сетевой шлюз
            // The gateway uses offsets 20 to 23, directly after the device address.
            ipAdress = new IPAddress(t_gateway);
            if (Gateway == null)
                Gateway = "0.0.0.0";
            if (!IPAddress.TryParse(Gateway, out ipAdress))
                ipAdress = new IPAddress(t_gateway);
            adressBytes = ipAdress.GetAddressBytes();

            index = 20;
            data[index] = adressBytes[0];
            data[index + 1] = adressBytes[1];
            data[index + 2] = adressBytes[2];
            data[index + 3] = adressBytes[3];

            //mask
            byte[] t_mask = new byte[4];     //маска сети
            // The mask fills offsets 24 to 27, which ends just before the custom MAC at 28.
            ipAdress = new IPAddress(t_mask);
            if (MaskIp == null)
                MaskIp = "0.0.0.0";
            if (!IPAddress.TryParse(MaskIp, out ipAdress))
                ipAdress = new IPAddress(t_mask);
            adressBytes = ipAdress.GetAddressBytes();

            index = 24;
            data[index] = adressBytes[0];
            data[index + 1] = adressBytes[1];
            data[index + 2] = adressBytes[2];
            data[index + 3] = adressBytes[3];


            //DNS 1
            byte[] dns_1 = new byte[4];       //DNS сервер
            // The DNS servers lie apart from the other addresses, at offsets 768 to 771 and 772 to
            // 775.
            ipAdress = new IPAddress(dns_1);
            if (Dns1 == null)
                Dns1 = "0.0.0.0";
            if (!IPAddress.TryParse(Dns1, out ipAdress))
                ipAdress = new IPAddress(dns_1);
            adressBytes = ipAdress.GetAddressBytes();

            index = 768;
            data[index] = adressBytes[0];
            data[index + 1] = adressBytes[1];
            data[index + 2] = adressBytes[2];
            data[index + 3] = adressBytes[3];

            //DNS 2
            byte[] dns_2 = new byte[4];       //DNS сервер
            ipAdress = new IPAddress(dns_2);
            if (Dns2 == null)
                Dns2 = "0.0.0.0";
            if (!IPAddress.TryParse(Dns2, out ipAdress))
                ipAdress = new IPAddress(dns_2);
            adressBytes = ipAdress.GetAddressBytes();

            index = 772;
            data[index] = adressBytes[0];
            data[index + 1] = adressBytes[1];
            data[index + 2] = adressBytes[2];
            data[index + 3] = adressBytes[3];

            // The returned array is the one passed in, not a copy.
            return data;
        }

        /// <summary>
        /// Reads every setting back from the same offsets GetData writes, so data must hold at
        /// least 1050 bytes. Each assignment goes through a property setter, so reading also runs
        /// the setters' side effects: the panel code can update the page's controls, and a DHCP
        /// change can show a warning. OutType is assigned before OutMode, so the OutMode of 1 that
        /// OutType 0 or 3 forces is then replaced by the stored byte.
        /// </summary>
        public void SetData(byte[] data)
        {
            //Name
            Int16 accountNameInt = BitConverter.ToInt16(data, 64);
            // The stored Int16 is shown as uppercase hex padded to four digits, so 26 becomes
            // "001A" and -1 becomes "FFFF", matching what GetData parses.
            AccountName = accountNameInt.ToString("X2").PadLeft(4, '0');

            //Use id
            UseAccountId = data[0] == 1 ? true : false;

            if (Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E16T ||
                Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E14)
            {
                // Undoes the inversion GetData applies for these two models; the property is set
                // twice, so PropertyChanged fires twice.
                UseAccountId = !UseAccountId;
            }

            //TestTimeAskEnable and TestTime
            UInt16 accountTestTime = BitConverter.ToUInt16(data, 36);
            TestTime = accountTestTime.ToString();
            // A stored zero means the test time ask was disabled, matching what GetData writes;
            // TestTime still shows "0".
            if (TestTime == "0")
            {
                TestTimeAskEnable = false;
            }
            else
            {
                TestTimeAskEnable = true;
            }

            // On E16T the byte is taken as the list index; on other models it goes through
            // PanelTypeByte, whose setter maps it to a PanelType index and, on E14, updates the
            // page.
            if (Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E16T)
            {
                PanelTypeE16T = data[85];
            }
            else
            {
                // A byte that matches no known code leaves PanelType unchanged.
                PanelTypeByte = data[85];
            }

            //CodeUser and CodeAdmin
            UInt16 PartCounter = 1024;
            // Offsets 1036 and 1043 match the ones GetData writes the two codes to.
            AdminCode = Functions.GetStringFromBytes(data, PartCounter + 12, 7, 1251);
            UserCode = Functions.GetStringFromBytes(data, PartCounter + 19, 7, 1251);

            // Only bits 0 to 3 of byte 1028 are read, in the same order GetData writes them.
            BitArray flagBits = new BitArray(new byte[] { data[PartCounter + 4] });
            AccountNameAllow = flagBits[0];
            ArcSettingsAllow = flagBits[1];
            EthernalAllow = flagBits[2];
            EventSummuryAllow = flagBits[3];

            //OutType
            OutType = data[80];

            //Inverted
            Inverted = data[82] == 1 ? true : false;

            //OutMode
            OutMode = data[112];

            //PulseTime
            UInt16 pulseTime = BitConverter.ToUInt16(data, 96);
            PulseTime = pulseTime.ToString();

            //ip configuration by dhcp or static
            UseDhcp = data[130] == 1 ? true : false;

            //CustomMacEnable, CustomMac
            CustomMacEnable = data[3] == 1 ? true : false;
            // The six MAC bytes become twelve uppercase hex digits, the form GetData parses back.
            CustomMac = data[28].ToString("X2") + data[29].ToString("X2") + data[30].ToString("X2") +
                        data[31].ToString("X2") + data[32].ToString("X2") + data[33].ToString("X2");

            //ip adress
            byte[] newipAdrees = new byte[4];       //адрес устройства IP
            newipAdrees[0] = data[0 + 16];
            newipAdrees[1] = data[1 + 16];
            newipAdrees[2] = data[2 + 16];
            newipAdrees[3] = data[3 + 16];
            IPAddress ipAdress = new IPAddress(newipAdrees);
            InternalIp = ipAdress.ToString();

            //gateway
            byte[] newGateway = new byte[4];       //сетевой шлюз
            newGateway[0] = data[0 + 20];
            newGateway[1] = data[1 + 20];
            newGateway[2] = data[2 + 20];
            newGateway[3] = data[3 + 20];
            ipAdress = new IPAddress(newGateway);
            Gateway = ipAdress.ToString();


            //network mask
            byte[] newNetworkMask = new byte[4];       //маска сети
            newNetworkMask[0] = data[0 + 24];
            newNetworkMask[1] = data[1 + 24];
            newNetworkMask[2] = data[2 + 24];
            newNetworkMask[3] = data[3 + 24];
            ipAdress = new IPAddress(newNetworkMask);
            MaskIp = ipAdress.ToString();

            //dns1
            byte[] newDns1 = new byte[4];       //DNS сервер
            newDns1[0] = data[0 + 768];
            newDns1[1] = data[1 + 768];
            newDns1[2] = data[2 + 768];
            newDns1[3] = data[3 + 768];
            ipAdress = new IPAddress(newDns1);
            Dns1 = ipAdress.ToString();

            //dns2
            byte[] newDns2 = new byte[4];       //DNS сервер
            newDns2[0] = data[0 + 772];
            newDns2[1] = data[1 + 772];
            newDns2[2] = data[2 + 772];
            newDns2[3] = data[3 + 772];
            ipAdress = new IPAddress(newDns2);
            Dns2 = ipAdress.ToString();
        }

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; OnPropertyChanged("AccountName"); }
        }

        public bool UseAccountId
        {
            get { return useAccountId; }
            set { useAccountId = value; OnPropertyChanged("UseAccountId"); }
        }

        public string AccountMID
        {
            get { return accountMID; }
            set { accountMID = value; OnPropertyChanged("AccountMID"); }
        }

        public bool TestTimeAskEnable
        {
            get { return testTimeAskEnable; }
            set { testTimeAskEnable = value; OnPropertyChanged("TestTimeAskEnable"); }
        }

        public string TestTime
        {
            get { return testTime; }
            set { testTime = value; OnPropertyChanged("TestTime"); }
        }

        /// <summary>
        /// Setting the E16T panel index also reshapes the settings page, but only when the E10 view
        /// exists and the device is an E16T. Index 1 collapses the output controls and the third
        /// menu entry, disables the CMS and Protegus reporting tabs and sets the CMS TCP protocol
        /// to 3. Any other index makes them visible and enabled again.
        /// </summary>
        public int PanelTypeE16T
        {
            get { return panelTypeE16T; }
            set 
            { 
                panelTypeE16T = value;
                // The null check lets the property be set before the E10 view is built; the
                // lookups below expect the page and tabs to be registered under these keys.
                if (Globals.mainWindow.e10 != null && 
                    Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E16T)
                {
                    var systemSettingsE10 = 
                        (E10UserControls.SystemSetingsE10)Globals.mainWindow.e10.menuE10.GetMenuItems["lmiSystemSettingsE10"];

                    // An index beyond the combo box items is reset to 0, e.g. with 2 items a value
                    // of 5 becomes 0, and the event below then reports 0.
                    if (panelTypeE16T >= systemSettingsE10.cmbPanelTypeE16T.Items.Count)
                        panelTypeE16T = 0;

                    Visibility visibility = Visibility.Visible;
                    bool visibilityBool = true;

                    if (panelTypeE16T == 1)
                    {
                        visibility = Visibility.Collapsed;
                        visibilityBool = false;
                    }

                    systemSettingsE10.grbOutputSysSetE10.Visibility = visibility;
                    systemSettingsE10.lblOutTypeSysSet.Visibility = visibility;
                    systemSettingsE10.cmbOutType.Visibility = visibility;
                    systemSettingsE10.lblInvertedSysSet.Visibility = visibility;
                    systemSettingsE10.chbInverted.Visibility = visibility;
                    systemSettingsE10.lblOutModeSysSet.Visibility = visibility;
                    systemSettingsE10.cmbOutMode.Visibility = visibility;
                    systemSettingsE10.lblPulseTimeSysSet.Visibility = visibility;
                    systemSettingsE10.txbPulseTime.Visibility = visibility;
                    systemSettingsE10.lblSecE10.Visibility = visibility;

                    // Output field disable on protocol tab
                    ((ListViewItem)Globals.mainWindow.e10.listViewMenuE10.Items[2]).Visibility = visibility;

                    // CMS tab disable on Panel qownership
                    var tab = (E10UserControls.ReportingCmsTabE10)Globals.mainWindow.e10.menuE10.GetTabItems["tbiReportingCmsTabE10"];
                    tab.IsEnabled = visibilityBool;

                    // The protocol is changed only on disabling; enabling again leaves whatever
                    // value the CMS tab holds.
                    if (!visibilityBool)
                        tab.DataContextCmsRepE10.TcpProtocol = 3;

                    var tabProtegus = (E10UserControls.ReportingProtegusTabE10)Globals.mainWindow.e10.menuE10.GetTabItems["tbiReportingProtegusTabE10"];
                    tabProtegus.IsEnabled = visibilityBool;
                }
                // The event is raised in every case, after any clamping, so bindings see the
                // stored value.
                OnPropertyChanged("PanelTypeE16T"); 
            }
        }

        /// <summary>
        /// Maps the list index to the panel code kept in panelTypeByte, e.g. index 2 gives 17 and
        /// index 0 gives 254; indexes outside 0 to 14 leave the code unchanged. On an E14 device,
        /// index 0 hides the output controls and disables the reporting tabs, in the same way the
        /// E16T setter does for its index 1.
        /// </summary>
        public int PanelType
        {
            get { return panelType; }
            set 
            {
                panelType = value;

                if (panelType == 0)
                    panelTypeByte = 254;
                else if (panelType == 1)
                    panelTypeByte = 1;
                else if (panelType == 2)
                    panelTypeByte = 17;
                else if (panelType == 3)
                    panelTypeByte = 18;
                else if (panelType == 4)
                    panelTypeByte = 33;
                else if (panelType == 5)
                    panelTypeByte = 34;
                else if (panelType == 6)
                    panelTypeByte = 35;
                else if (panelType == 7)
                    panelTypeByte = 38;
                else if (panelType == 8)
                    panelTypeByte = 36;
                else if (panelType == 9)
                    panelTypeByte = 37;
                else if (panelType == 10)
                    panelTypeByte = 39;
                else if (panelType == 11)
                    panelTypeByte = 49;
                else if (panelType == 12)
                    panelTypeByte = 50;
                else if (panelType == 13)
                    panelTypeByte = 65;
                else if (panelType == 14)
                    panelTypeByte = 81;

                // The event is raised before the page is updated, and for every model.
                OnPropertyChanged("PanelType");

                if (Globals.mainWindow.e10 != null && 
                    Globals.mainWindow.e10.TypeE10This == TConfig.ChangeConfig.E10.TypeE10.E14)
                {
                    Visibility visibility = Visibility.Visible;
                    bool visibilityBool = true;

                    // Only index 0 hides and disables; any other index shows and enables.
                    if (panelType == 0)
                    {
                        visibility = Visibility.Collapsed;
                        visibilityBool = false;
                    }

                    var systemSettingsE10 = (E10UserControls.SystemSetingsE10)Globals.mainWindow.e10.menuE10.GetMenuItems["lmiSystemSettingsE10"];

                    systemSettingsE10.grbOutputSysSetE10.Visibility = visibility;
                    systemSettingsE10.lblOutTypeSysSet.Visibility = visibility;
                    systemSettingsE10.cmbOutType.Visibility = visibility;
                    systemSettingsE10.lblInvertedSysSet.Visibility = visibility;
                    systemSettingsE10.chbInverted.Visibility = visibility;
                    systemSettingsE10.lblOutModeSysSet.Visibility = visibility;
                    systemSettingsE10.cmbOutMode.Visibility = visibility;
                    systemSettingsE10.lblPulseTimeSysSet.Visibility = visibility;
                    systemSettingsE10.txbPulseTime.Visibility = visibility;
                    systemSettingsE10.lblSecE10.Visibility = visibility;

                    // Output field disable on protocol tab
                    ((ListViewItem)Globals.mainWindow.e10.listViewMenuE10.Items[2]).Visibility = visibility;

                    // CMS tab disable on Panel qownership
                    var tab = (E10UserControls.ReportingCmsTabE10)Globals.mainWindow.e10.menuE10.GetTabItems["tbiReportingCmsTabE10"];
                    tab.IsEnabled = visibilityBool;

                    // During panel disable - cms tab set SIA. SIA dont support one way connection
                    // by IP address if receiver url dont define
                    if (!visibilityBool)
                        tab.DataContextCmsRepE10.TcpProtocol = 3;

                    var tabProtegus = (E10UserControls.ReportingProtegusTabE10)Globals.mainWindow.e10.menuE10.GetTabItems["tbiReportingProtegusTabE10"];
                    tabProtegus.IsEnabled = visibilityBool;
                }
            }
        }

        /// <summary>
        /// This is the reverse of the PanelType mapping. A known code sets PanelType, whose setter
        /// writes the same code back and runs its page updates, so both fields stay in step. An
        /// unknown code is stored, but PanelType keeps its previous index, and no PropertyChanged
        /// is raised for PanelTypeByte itself.
        /// </summary>
        public byte PanelTypeByte
        {
            get { return panelTypeByte; }
            set 
            {
                panelTypeByte = value;
                if (panelTypeByte == 254)
                    PanelType = 0;
                else if (panelTypeByte == 1)
                    PanelType = 1;
                else if (panelTypeByte == 17)
                    PanelType = 2;
                else if (panelTypeByte == 18)
                    PanelType = 3;
                else if (panelTypeByte == 33)
                    PanelType = 4;
                else if (panelTypeByte == 34)
                    PanelType = 5;
                else if (panelTypeByte == 35)
                    PanelType = 6;
                else if (panelTypeByte == 38)
                    PanelType = 7;
                else if (panelTypeByte == 36)
                    PanelType = 8;
                else if (panelTypeByte == 37)
                    PanelType = 9;
                else if (panelTypeByte == 39)
                    PanelType = 10;
                else if (panelTypeByte == 49)
                    PanelType = 11;
                else if (panelTypeByte == 50)
                    PanelType = 12;
                else if (panelTypeByte == 65)
                    PanelType = 13;
                else if (panelTypeByte == 81)
                    PanelType = 14;
            }
        }

        private string internalMac = "";
        public string InternalMac
        {
            get { return internalMac; }
            set { internalMac = value; OnPropertyChanged("InternalMac"); }
        }

        private bool customMacEnable = true;
        /// <summary>
        /// The MAC text box follows this flag only while UseDhcpEnebleRole is true; otherwise the
        /// box stays disabled whatever the flag is.
        /// </summary>
        public bool CustomMacEnable
        {
            get { return customMacEnable; }
            set 
            {
                customMacEnable = value;

                if (UseDhcpEnebleRole)
                    CustomMacEnableTextBox = value;
                else
                    CustomMacEnableTextBox = false; 

                OnPropertyChanged("CustomMacEnable"); 
            }
        }

        private string customMac = "";
        public string CustomMac
        {
            get { return customMac; }
            set { customMac = value; OnPropertyChanged("CustomMac"); }
        }

        private bool customMacEnableTextBox = true;
        public bool CustomMacEnableTextBox
        {
            get { return customMacEnableTextBox; }
            set { customMacEnableTextBox = value; OnPropertyChanged("CustomMacEnableTextBox"); }
        }

        private bool useDhcp = false;
        /// <summary>
        /// When a value already read from the device is changed during remote control, a warning is
        /// shown first, but the new value is stored in every case. UseDhcpEneble is then derived:
        /// it is true only when DHCP is off and UseDhcpEnebleRole allows it.
        /// </summary>
        public bool UseDhcp
        {
            get { return useDhcp; }
            set
            {
                if (Globals.ThrouRemoteControl && Globals.mainWindow.e10.wasReaded && useDhcp != value)
                    MessageBox.Show(Translator.GetTranslation("msgMightNotConnect", Globals.Language,
                         Globals.mainWindow.dt), Translator.GetTranslation("msgWarningTitle", Globals.Language, Globals.mainWindow.dt),
                                               MessageBoxButton.OK, MessageBoxImage.Asterisk);
                
                    useDhcp = value;

                if (value == true || UseDhcpEnebleRole == false)
                    UseDhcpEneble = false;
                else
                    UseDhcpEneble = true;
                
                OnPropertyChanged("UseDhcp");
            }
        }

        private string internalIp = "";
        public string InternalIp
        {
            get { return internalIp; }
            set { internalIp = value; OnPropertyChanged("InternalIp"); }
        }

        private string maskIp = "";
        public string MaskIp
        {
            get { return maskIp; }
            set { maskIp = value; OnPropertyChanged("MaskIp"); }
        }
        private string gateway = "";
        public string Gateway
        {
            get { return gateway; }
            set { gateway = value; OnPropertyChanged("Gateway"); }
        }

        private string adminCode = "";
        public string AdminCode
        {
            get { return adminCode; }
            set { adminCode = value; OnPropertyChanged("AdminCode"); }
        }

        private string userCode = "";
        public string UserCode
        {
            get { return userCode; }
            set { userCode = value; OnPropertyChanged("UserCode"); }
        }

        private string pulseTime = "";
        public string PulseTime
        {
            get { return pulseTime; }
            set { pulseTime = value; OnPropertyChanged("PulseTime"); }
        }

        private bool accountNameAllow = true;
        public bool AccountNameAllow
        {
            get { return accountNameAllow; }
            set { accountNameAllow = value; OnPropertyChanged("AccountNameAllow"); }
        }

        private bool arcSettingsAllow = true;
        public bool ArcSettingsAllow
        {
            get { return arcSettingsAllow; }
            set { arcSettingsAllow = value; OnPropertyChanged("ArcSettingsAllow"); }
        }

        private bool ethernalAllow = true;
        public bool EthernalAllow
        {
            get { return ethernalAllow; }
            set { ethernalAllow = value; OnPropertyChanged("EthernalAllow"); }
        }

        private bool eventSummuryAllow = true;
        public bool EventSummuryAllow
        {
            get { return eventSummuryAllow; }
            set { eventSummuryAllow = value; OnPropertyChanged("EventSummuryAllow"); }
        }

        private bool inverted = false;
        public bool Inverted
        {
            get { return inverted; }
            set { inverted = value; OnPropertyChanged("Inverted"); }
        }

        private int outType = 0;
        /// <summary>
        /// Types 0 and 3 turn the output off and force OutMode to 1, which in turn disables the
        /// pulse time; any other type enables the output but keeps the current mode.
        /// </summary>
        public int OutType
        {
            get { return outType; }
            set 
            { 
                outType = value;
                if (value == 0 || value == 3)
                {
                    OutEnabled = false;
                    OutMode = 1;
                }
                else
                    OutEnabled = true;

                OnPropertyChanged("OutType"); 
            }
        }

        private int outMode = 1;
        public int OutMode
        {
            get { return outMode; }
            set 
            { 
                outMode = value;
                // Only mode 0 uses the pulse time, so only then is its field enabled.
                if (value == 0)
                {
                    PulseTimeEnabled = true;
                }
                else
                {
                    PulseTimeEnabled = false;
                }
                OnPropertyChanged("OutMode"); 
            }
        }

        private bool pulseTimeEnabled = false;
        public bool PulseTimeEnabled
        {
            get { return pulseTimeEnabled; }
            set { pulseTimeEnabled = value; OnPropertyChanged("PulseTimeEnabled"); }
        }

        private bool outEnabled = false;
        public bool OutEnabled
        {
            get { return outEnabled; }
            set { outEnabled = value; OnPropertyChanged("OutEnabled"); }
        }

        private bool useDhcpEneble = true;
        public bool UseDhcpEneble
        {
            get { return useDhcpEneble; }
            set { useDhcpEneble = value; OnPropertyChanged("UseDhcpEneble"); }
        }

        /// <summary>
        /// A plain field with no change event: it is read only when UseDhcp or CustomMacEnable are
        /// next set, so changing it alone does not update the enabled flags.
        /// </summary>
        public bool UseDhcpEnebleRole = true;

        private string dns1 = "";
        public string Dns1
        {
            get { return dns1; }
            set { dns1 = value; OnPropertyChanged("Dns1"); }
        }

        private string dns2 = "";
        public string Dns2
        {
            get { return dns2; }
            set { dns2 = value; OnPropertyChanged("Dns2"); }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            // The null check covers the case where nothing has subscribed yet.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

    }
}
