/*
 * Mirrors the system options held in one contiguous region of the configuration image, bytes 6630
 * to 6837, as bindable properties. SetData decodes each field through the property setters, so
 * every change raises PropertyChanged. GetData encodes the current values back into the caller's
 * array in place. Strings use the fixed-width charset helpers with Globals.CodePage, numbers are
 * single bytes or two-byte UInt16 values, and four enable flags share one byte. The region starts
 * right after the eight zone records of G16FZonesData and ends two bytes before the BMS event
 * records at 6840.
 */
using System;
using System.ComponentModel;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the G16F system options tab.
    /// </summary>
    public class G16FSystemOptionsData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Image layout; the flags byte holds the test period, primary, backup and GPRS ping
        /// enables in bits 0-3. Ports and times are little-endian UInt16.
        /// </summary>
        public const int ObjectNumberOffset = 6630, ObjectNumberLength = 4, FlagsOffset = 6634, TestTimeDaysOffset = 6635, TestTimeHoursOffset = 6636;
        /// <summary>
        /// The fields follow each other with no gaps: 6630 + 4 = 6634 for the flags byte, 6637 + 6
        /// = 6643 for SimPinOffset, 6643 + 4 = 6647 for ApnOffset, and so on up to TypeOffset 6837.
        /// </summary>
        public const int AdminCodeOffset = 6637, AdminCodeLength = 6, SimPinOffset = 6643, SimPinLength = 4;
        public const int ApnOffset = 6647, ApnLength = 32, SimUserOffset = 6679, SimUserLength = 32, SimPasswordOffset = 6711, SimPasswordLength = 28;
        /// <summary>
        /// Each host string is followed directly by its port: 6739 + HostLength 28 = 6767 =
        /// PrimaryPortOffset, and 6769 + 28 = 6797 = BackupPortOffset. Changing HostLength
        /// therefore means moving both ports and every offset after them.
        /// </summary>
        public const int PrimaryHostOffset = 6739, BackupHostOffset = 6769, HostLength = 28, PrimaryPortOffset = 6767, BackupPortOffset = 6797;
        /// <summary>
        /// ReturnToPrimary and GprsPing take two bytes each and BackupAfter only one, which is why
        /// BackupAfterOffset is 6803 and Dns1Offset follows at 6804.
        /// </summary>
        public const int ReturnToPrimaryOffset = 6799, GprsPingOffset = 6801, BackupAfterOffset = 6803;
        /// <summary>
        /// SmsChar and Type are single bytes at the end of the region. The highest byte touched is
        /// 6837, so data must be at least 6838 bytes long.
        /// </summary>
        public const int Dns1Offset = 6804, Dns2Offset = 6820, DnsLength = 16, SmsCharOffset = 6836, TypeOffset = 6837;

        protected void OnPropertyChanged(string name)
        {
            // The local copy keeps the null check and the invocation on the same delegate even if
            // a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// String fields start as empty strings, so reading a property before SetData never returns
        /// null.
        /// </summary>
        private string objectNumber = "";
        private bool testTimeEnable;
        private int testTimeDays;
        private int testTimeHours;
        private string adminCode = "";
        private string simPin = "";
        private string apn = "";
        private string simUser = "";
        private string simPassword = "";
        private string primaryHost = "";
        private int primaryPort;
        private bool primaryEnable;
        private string backupHost = "";
        private int backupPort;
        private bool backupEnable;
        private int returnToPrimary;
        private bool gprsPingEnable;
        private int gprsPing;
        private int backupAfter;
        private string dns1 = "";
        private string dns2 = "";
        private int smsChar;
        private int type;

        public string ObjectNumber { get { return objectNumber; } set { objectNumber = value; OnPropertyChanged("ObjectNumber"); } }
        public bool TestTimeEnable { get { return testTimeEnable; } set { testTimeEnable = value; OnPropertyChanged("TestTimeEnable"); } }
        public int TestTimeDays { get { return testTimeDays; } set { testTimeDays = value; OnPropertyChanged("TestTimeDays"); } }
        public int TestTimeHours { get { return testTimeHours; } set { testTimeHours = value; OnPropertyChanged("TestTimeHours"); } }
        public string AdminCode { get { return adminCode; } set { adminCode = value; OnPropertyChanged("AdminCode"); } }
        public string SimPin { get { return simPin; } set { simPin = value; OnPropertyChanged("SimPin"); } }
        public string Apn { get { return apn; } set { apn = value; OnPropertyChanged("Apn"); } }
        public string SimUser { get { return simUser; } set { simUser = value; OnPropertyChanged("SimUser"); } }
        public string SimPassword { get { return simPassword; } set { simPassword = value; OnPropertyChanged("SimPassword"); } }
        public string PrimaryHost { get { return primaryHost; } set { primaryHost = value; OnPropertyChanged("PrimaryHost"); } }
        public int PrimaryPort { get { return primaryPort; } set { primaryPort = value; OnPropertyChanged("PrimaryPort"); } }
        public bool PrimaryEnable { get { return primaryEnable; } set { primaryEnable = value; OnPropertyChanged("PrimaryEnable"); } }
        public string BackupHost { get { return backupHost; } set { backupHost = value; OnPropertyChanged("BackupHost"); } }
        public int BackupPort { get { return backupPort; } set { backupPort = value; OnPropertyChanged("BackupPort"); } }
        public bool BackupEnable { get { return backupEnable; } set { backupEnable = value; OnPropertyChanged("BackupEnable"); } }
        public int ReturnToPrimary { get { return returnToPrimary; } set { returnToPrimary = value; OnPropertyChanged("ReturnToPrimary"); } }
        public bool GprsPingEnable { get { return gprsPingEnable; } set { gprsPingEnable = value; OnPropertyChanged("GprsPingEnable"); } }
        public int GprsPing { get { return gprsPing; } set { gprsPing = value; OnPropertyChanged("GprsPing"); } }
        public int BackupAfter { get { return backupAfter; } set { backupAfter = value; OnPropertyChanged("BackupAfter"); } }
        public string Dns1 { get { return dns1; } set { dns1 = value; OnPropertyChanged("Dns1"); } }
        public string Dns2 { get { return dns2; } set { dns2 = value; OnPropertyChanged("Dns2"); } }
        public int SmsChar { get { return smsChar; } set { smsChar = value; OnPropertyChanged("SmsChar"); } }
        public int Type { get { return type; } set { type = value; OnPropertyChanged("Type"); } }

        public void SetData(byte[] data)
        {
            ObjectNumber = Functions.GetStringFromBytesChangedCharset(data, ObjectNumberOffset, ObjectNumberLength, Globals.CodePage);
            // Bit masks 1, 2, 4 and 8 select the four enables. For example, a flags byte of 0x05
            // turns on TestTimeEnable and BackupEnable and leaves PrimaryEnable and GprsPingEnable
            // off.
            TestTimeEnable = (data[FlagsOffset] & 1) != 0;
            PrimaryEnable = (data[FlagsOffset] & 2) != 0;
            BackupEnable = (data[FlagsOffset] & 4) != 0;
            GprsPingEnable = (data[FlagsOffset] & 8) != 0;
            // The test period is two separate bytes, days then hours, so each reads as 0-255.
            TestTimeDays = data[TestTimeDaysOffset];
            TestTimeHours = data[TestTimeHoursOffset];
            AdminCode = Functions.GetStringFromBytesChangedCharset(data, AdminCodeOffset, AdminCodeLength, Globals.CodePage);
            SimPin = Functions.GetStringFromBytesChangedCharset(data, SimPinOffset, SimPinLength, Globals.CodePage);
            Apn = Functions.GetStringFromBytesChangedCharset(data, ApnOffset, ApnLength, Globals.CodePage);
            SimUser = Functions.GetStringFromBytesChangedCharset(data, SimUserOffset, SimUserLength, Globals.CodePage);
            SimPassword = Functions.GetStringFromBytesChangedCharset(data, SimPasswordOffset, SimPasswordLength, Globals.CodePage);
            PrimaryHost = Functions.GetStringFromBytesChangedCharset(data, PrimaryHostOffset, HostLength, Globals.CodePage);
            // BitConverter reads the two bytes in the machine's byte order, which matches the
            // little-endian layout on little-endian hosts. The ushort widens to int without loss,
            // so ports load as 0-65535.
            PrimaryPort = BitConverter.ToUInt16(data, PrimaryPortOffset);
            BackupHost = Functions.GetStringFromBytesChangedCharset(data, BackupHostOffset, HostLength, Globals.CodePage);
            BackupPort = BitConverter.ToUInt16(data, BackupPortOffset);
            ReturnToPrimary = BitConverter.ToUInt16(data, ReturnToPrimaryOffset);
            GprsPing = BitConverter.ToUInt16(data, GprsPingOffset);
            // BackupAfter is read from one byte although the fields around it are UInt16, matching
            // the one-byte slot between GprsPingOffset + 2 and Dns1Offset.
            BackupAfter = data[BackupAfterOffset];
            Dns1 = Functions.GetStringFromBytesChangedCharset(data, Dns1Offset, DnsLength, Globals.CodePage);
            Dns2 = Functions.GetStringFromBytesChangedCharset(data, Dns2Offset, DnsLength, Globals.CodePage);
            SmsChar = data[SmsCharOffset];
            Type = data[TypeOffset];
        }

        /// <summary>
        /// Times and counts above their field's range are written as its largest value.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            Array.Copy(Functions.getBytesFromStringChangedCharset(ObjectNumber, ObjectNumberLength, Globals.CodePage), 0, data, ObjectNumberOffset, ObjectNumberLength);
            // The flags byte is rebuilt from the four booleans alone, so bits 4 to 7 are written
            // as zero whatever they held before. TestTimeEnable and BackupEnable alone give 1 | 4
            // = 5.
            data[FlagsOffset] = (byte)((TestTimeEnable ? 1 : 0) | (PrimaryEnable ? 2 : 0) | (BackupEnable ? 4 : 0) | (GprsPingEnable ? 8 : 0));
            data[TestTimeDaysOffset] = (byte)TestTimeDays;
            data[TestTimeHoursOffset] = (byte)TestTimeHours;
            Array.Copy(Functions.getBytesFromStringChangedCharset(AdminCode, AdminCodeLength, Globals.CodePage), 0, data, AdminCodeOffset, AdminCodeLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(SimPin, SimPinLength, Globals.CodePage), 0, data, SimPinOffset, SimPinLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Apn, ApnLength, Globals.CodePage), 0, data, ApnOffset, ApnLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(SimUser, SimUserLength, Globals.CodePage), 0, data, SimUserOffset, SimUserLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(SimPassword, SimPasswordLength, Globals.CodePage), 0, data, SimPasswordOffset, SimPasswordLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(PrimaryHost, HostLength, Globals.CodePage), 0, data, PrimaryHostOffset, HostLength);
            // Ports are written as two-byte UInt16 values in the same byte order BitConverter used
            // when reading them.
            Array.Copy(BitConverter.GetBytes((ushort)PrimaryPort), 0, data, PrimaryPortOffset, 2);
            Array.Copy(Functions.getBytesFromStringChangedCharset(BackupHost, HostLength, Globals.CodePage), 0, data, BackupHostOffset, HostLength);
            Array.Copy(BitConverter.GetBytes((ushort)BackupPort), 0, data, BackupPortOffset, 2);
            // ReturnToPrimary and GprsPing are capped with Math.Min before the cast, so a GprsPing
            // of 70000 is stored as 65535, bytes 0xFF, 0xFF.
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(ReturnToPrimary, ushort.MaxValue)), 0, data, ReturnToPrimaryOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(GprsPing, ushort.MaxValue)), 0, data, GprsPingOffset, 2);
            // BackupAfter is capped at 255 for its one-byte slot, so 300 is stored as 255.
            data[BackupAfterOffset] = (byte)Math.Min(BackupAfter, byte.MaxValue);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Dns1, DnsLength, Globals.CodePage), 0, data, Dns1Offset, DnsLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Dns2, DnsLength, Globals.CodePage), 0, data, Dns2Offset, DnsLength);
            data[SmsCharOffset] = (byte)SmsChar;
            data[TypeOffset] = (byte)Type;
            // The same array is returned after being changed in place, so the other G16F data
            // classes can write their own regions into it.
            return data;
        }
    }
}
