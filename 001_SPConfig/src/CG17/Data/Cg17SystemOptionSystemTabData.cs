/*
 * Maps the system tab's settings to a fixed region of the configuration image, from byte 7800 to
 * the end of the second SIM record at 8107. SetData decodes every field from the image into the
 * properties, and each setter raises PropertyChanged so bound controls refresh. GetData encodes
 * the properties back into the caller's array in place and returns it. Strings go through the
 * Functions charset helpers with Globals.CodePage and fixed byte lengths, and times of day go
 * through PutTime. Bytes shared by several bits are rebuilt whole on write, and AreaText is not
 * touched by either method.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the system tab: the areas in test, the number of areas, the options and the SIM
    /// cards.
    /// </summary>
    public class Cg17SystemOptionSystemTabData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Image layout: the areas in test (one bit an area), the number of areas minus 1, then
        /// the options; the flags byte holds the test period, test start, clear events, use panel,
        /// system LED, siren squawk and summer time in bits 0-6. Times of day are an hour and a
        /// minute byte, periods little-endian UInt16. Two SIM records follow (PIN, APN, user,
        /// password, locked ICCID).
        /// </summary>
        public const int AreasInTestOffset = 7800, AreaOffset = 7801, ObjectNumberOffset = 7802, ObjectNumberLength = 4, ObjectNameOffset = 7806, ObjectNameLength = 32;
        /// <summary>
        /// TestTimeStartOffset covers two bytes, the hour at 7841 and the minute at 7842, which is
        /// why TimeSyncOffset is 7843.
        /// </summary>
        public const int FlagsOffset = 7838, TestTimeDaysOffset = 7839, TestTimeHoursOffset = 7840, TestTimeStartOffset = 7841, TimeSyncOffset = 7843, SmsCharOffset = 7844;
        /// <summary>
        /// SuspendEventPeriod (7846-7847) and RestoreEvent (7848-7849) are two-byte fields; the
        /// other offsets on this line are single bytes.
        /// </summary>
        public const int SuspendEventOffset = 7845, SuspendEventPeriodOffset = 7846, RestoreEventOffset = 7848, LowPowerVoltageOffset = 7850, CallTimesOffset = 7851;
        /// <summary>
        /// AcFailure is the two-byte field on this line, at 7856-7857; the others are single bytes.
        /// </summary>
        public const int UseCrowOffset = 7852, EolTypeOffset = 7853, CommunicatingPathOffset = 7854, CommunicatingPathTypeOffset = 7855, AcFailureOffset = 7856;
        /// <summary>
        /// ModemResetTime is the hour and minute at 7860-7861; SirenTime, EntryTime and ExitTime
        /// are two-byte values at 7862, 7864 and 7866.
        /// </summary>
        public const int ModemResetOffset = 7858, ModemResetHoursOffset = 7859, ModemResetTimeOffset = 7860, SirenTimeOffset = 7862, EntryTimeOffset = 7864, ExitTimeOffset = 7866;
        /// <summary>
        /// TimeZone is a 4-byte string at 7870-7873, and TamperMode at 7875 is the last byte before
        /// the first SIM record at 7876.
        /// </summary>
        public const int ControlTypeOffset = 7868, TimeSyncSp3Offset = 7869, TimeZoneOffset = 7870, TimeZoneLength = 4, AcFailureRestoreOffset = 7874, TamperModeOffset = 7875;
        /// <summary>
        /// Sim2Offset - Sim1Offset is 116, the size of one record (IccidAt 96 + IccidLength 20), so
        /// the two SIM records sit back to back at 7876-7991 and 7992-8107. The *At values are
        /// offsets inside a record.
        /// </summary>
        public const int Sim1Offset = 7876, Sim2Offset = 7992, PinAt = 0, PinLength = 4, ApnAt = 4, ApnLength = 32, UserAt = 36, UserLength = 32;
        /// <summary>
        /// Field spans inside one record are PIN 0-3, APN 4-35, user 36-67, password 68-95 and
        /// ICCID 96-115, with no gaps between them.
        /// </summary>
        public const int PasswordAt = 68, PasswordLength = 28, IccidAt = 96, IccidLength = 20;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Creates eight area items, one for each bit of the areas-in-test byte; item i maps to bit
        /// i in both SetData and GetData.
        /// </summary>
        public Cg17SystemOptionSystemTabData()
        {
            areaList = new ObservableCollection<ItemCombSystem>();
            for (int i = 0; i < 8; i++)
            {
                areaList.Add(new ItemCombSystem(i));
            }
            // AreaText starts empty; neither SetData nor GetData reads or writes it.
            areaText = "";
        }

        private ObservableCollection<ItemCombSystem> areaList;
        public ObservableCollection<ItemCombSystem> AreaList
        {
            get { return areaList; }
        }

        private string areaText;
        public string AreaText
        {
            get { return areaText; }
            set { areaText = value; OnPropertyChanged("AreaText"); }
        }

        /// <summary>
        /// Number of areas minus 1 (0..7), the index chosen in cmbSysAreas.
        /// </summary>
        private int area;
        public int Area
        {
            get { return area; }
            set { area = value; OnPropertyChanged("Area"); }
        }

        private string objectNumber = "";
        public string ObjectNumber
        {
            get { return objectNumber; }
            set { objectNumber = value; OnPropertyChanged("ObjectNumber"); }
        }

        private string objectName = "";
        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; OnPropertyChanged("ObjectName"); }
        }

        private bool testTimeEnable;
        public bool TestTimeEnable
        {
            get { return testTimeEnable; }
            set { testTimeEnable = value; OnPropertyChanged("TestTimeEnable"); }
        }

        private int testTimeDays;
        public int TestTimeDays
        {
            get { return testTimeDays; }
            // Stored in a single byte; the (byte) cast in GetData keeps only the low 8 bits, so
            // 256 would be written as 0.
            set { testTimeDays = value; OnPropertyChanged("TestTimeDays"); }
        }

        private int testTimeHours;
        public int TestTimeHours
        {
            get { return testTimeHours; }
            set { testTimeHours = value; OnPropertyChanged("TestTimeHours"); }
        }

        private bool testTimeStartEnable;
        public bool TestTimeStartEnable
        {
            get { return testTimeStartEnable; }
            set { testTimeStartEnable = value; OnPropertyChanged("TestTimeStartEnable"); }
        }

        private string testTimeStart = "00:00";
        public string TestTimeStart
        {
            get { return testTimeStart; }
            set { testTimeStart = value; OnPropertyChanged("TestTimeStart"); }
        }

        private int timeSync;
        public int TimeSync
        {
            get { return timeSync; }
            set { timeSync = value; OnPropertyChanged("TimeSync"); }
        }

        private bool clearEvents;
        public bool ClearEvents
        {
            get { return clearEvents; }
            set { clearEvents = value; OnPropertyChanged("ClearEvents"); }
        }

        private int smsChar;
        public int SmsChar
        {
            get { return smsChar; }
            set { smsChar = value; OnPropertyChanged("SmsChar"); }
        }

        private int suspendEvent;
        public int SuspendEvent
        {
            get { return suspendEvent; }
            set { suspendEvent = value; OnPropertyChanged("SuspendEvent"); }
        }

        private int suspendEventPeriod;
        /// <summary>
        /// Read as an unsigned 16-bit value (0-65535); GetData caps anything larger at 65535 before
        /// writing.
        /// </summary>
        public int SuspendEventPeriod
        {
            get { return suspendEventPeriod; }
            set { suspendEventPeriod = value; OnPropertyChanged("SuspendEventPeriod"); }
        }

        private int restoreEvent;
        public int RestoreEvent
        {
            get { return restoreEvent; }
            set { restoreEvent = value; OnPropertyChanged("RestoreEvent"); }
        }

        private int lowPowerVoltage;
        public int LowPowerVoltage
        {
            get { return lowPowerVoltage; }
            set { lowPowerVoltage = value; OnPropertyChanged("LowPowerVoltage"); }
        }

        private int callTimes;
        public int CallTimes
        {
            get { return callTimes; }
            set { callTimes = value; OnPropertyChanged("CallTimes"); }
        }

        private int useCrow;
        /// <summary>
        /// This one-byte value is stored separately from UseCrowEnable, which is bit 3 of the flags
        /// byte.
        /// </summary>
        public int UseCrow
        {
            get { return useCrow; }
            set { useCrow = value; OnPropertyChanged("UseCrow"); }
        }

        private bool useCrowEnable;
        public bool UseCrowEnable
        {
            get { return useCrowEnable; }
            set { useCrowEnable = value; OnPropertyChanged("UseCrowEnable"); }
        }

        private int eolType;
        public int EolType
        {
            get { return eolType; }
            set { eolType = value; OnPropertyChanged("EolType"); }
        }

        private int communicatingPath;
        public int CommunicatingPath
        {
            get { return communicatingPath; }
            set { communicatingPath = value; OnPropertyChanged("CommunicatingPath"); }
        }

        private int communicatingPathType;
        public int CommunicatingPathType
        {
            get { return communicatingPathType; }
            set { communicatingPathType = value; OnPropertyChanged("CommunicatingPathType"); }
        }

        private bool sysLed;
        public bool SysLed
        {
            get { return sysLed; }
            set { sysLed = value; OnPropertyChanged("SysLed"); }
        }

        private int acFailure;
        /// <summary>
        /// Read as an unsigned 16-bit value; GetData casts it without a cap, so only the low 16
        /// bits are kept and 65536 is written as 0.
        /// </summary>
        public int AcFailure
        {
            get { return acFailure; }
            set { acFailure = value; OnPropertyChanged("AcFailure"); }
        }

        private int modemReset;
        public int ModemReset
        {
            get { return modemReset; }
            set { modemReset = value; OnPropertyChanged("ModemReset"); }
        }

        private int modemResetHours;
        public int ModemResetHours
        {
            get { return modemResetHours; }
            set { modemResetHours = value; OnPropertyChanged("ModemResetHours"); }
        }

        private string modemResetTime = "00:00";
        public string ModemResetTime
        {
            get { return modemResetTime; }
            set { modemResetTime = value; OnPropertyChanged("ModemResetTime"); }
        }

        private int sirenTime;
        public int SirenTime
        {
            get { return sirenTime; }
            set { sirenTime = value; OnPropertyChanged("SirenTime"); }
        }

        private bool sirenSquawk;
        public bool SirenSquawk
        {
            get { return sirenSquawk; }
            set { sirenSquawk = value; OnPropertyChanged("SirenSquawk"); }
        }

        private int entryTime;
        public int EntryTime
        {
            get { return entryTime; }
            set { entryTime = value; OnPropertyChanged("EntryTime"); }
        }

        private int exitTime;
        public int ExitTime
        {
            get { return exitTime; }
            set { exitTime = value; OnPropertyChanged("ExitTime"); }
        }

        private int controlType;
        public int ControlType
        {
            get { return controlType; }
            set { controlType = value; OnPropertyChanged("ControlType"); }
        }

        private int timeSyncSp3;
        public int TimeSyncSp3
        {
            get { return timeSyncSp3; }
            set { timeSyncSp3 = value; OnPropertyChanged("TimeSyncSp3"); }
        }

        private string timeZone = "";
        public string TimeZone
        {
            get { return timeZone; }
            set { timeZone = value; OnPropertyChanged("TimeZone"); }
        }

        private bool summerTime;
        public bool SummerTime
        {
            get { return summerTime; }
            set { summerTime = value; OnPropertyChanged("SummerTime"); }
        }

        private int acFailureRestore;
        public int AcFailureRestore
        {
            get { return acFailureRestore; }
            set { acFailureRestore = value; OnPropertyChanged("AcFailureRestore"); }
        }

        private int tamperMode;
        public int TamperMode
        {
            get { return tamperMode; }
            set { tamperMode = value; OnPropertyChanged("TamperMode"); }
        }

        /// <summary>
        /// The Sim1 properties map to the record at 7876 and the Sim2 properties to the record at
        /// 7992, field for field.
        /// </summary>
        private string sim1Pin = "";
        public string Sim1Pin
        {
            get { return sim1Pin; }
            set { sim1Pin = value; OnPropertyChanged("Sim1Pin"); }
        }

        private string sim1Apn = "";
        public string Sim1Apn
        {
            get { return sim1Apn; }
            set { sim1Apn = value; OnPropertyChanged("Sim1Apn"); }
        }

        private string sim1User = "";
        public string Sim1User
        {
            get { return sim1User; }
            set { sim1User = value; OnPropertyChanged("Sim1User"); }
        }

        private string sim1Password = "";
        public string Sim1Password
        {
            get { return sim1Password; }
            set { sim1Password = value; OnPropertyChanged("Sim1Password"); }
        }

        private string sim1Iccid = "";
        public string Sim1Iccid
        {
            get { return sim1Iccid; }
            set { sim1Iccid = value; OnPropertyChanged("Sim1Iccid"); }
        }

        private string sim2Pin = "";
        public string Sim2Pin
        {
            get { return sim2Pin; }
            set { sim2Pin = value; OnPropertyChanged("Sim2Pin"); }
        }

        private string sim2Apn = "";
        public string Sim2Apn
        {
            get { return sim2Apn; }
            set { sim2Apn = value; OnPropertyChanged("Sim2Apn"); }
        }

        private string sim2User = "";
        public string Sim2User
        {
            get { return sim2User; }
            set { sim2User = value; OnPropertyChanged("Sim2User"); }
        }

        private string sim2Password = "";
        public string Sim2Password
        {
            get { return sim2Password; }
            set { sim2Password = value; OnPropertyChanged("Sim2Password"); }
        }

        private string sim2Iccid = "";
        public string Sim2Iccid
        {
            get { return sim2Iccid; }
            set { sim2Iccid = value; OnPropertyChanged("Sim2Iccid"); }
        }

        /// <summary>
        /// Every field is read from its fixed offset, so data must reach at least byte 8107, the
        /// end of the second SIM record, or an index falls outside the array. Each value is
        /// assigned through its property, so each setter runs and raises PropertyChanged.
        /// </summary>
        public void SetData(byte[] data)
        {
            for (int i = 0; i < areaList.Count; i++)
            {
                // Shift binds tighter than &, so this tests bit i: a byte of 0x05 checks areas 0
                // and 2.
                areaList[i].IsChecked = (data[AreasInTestOffset] >> i & 1) != 0;
            }
            // The raw byte is stored with no check that it lies in 0..7.
            Area = data[AreaOffset];
            ObjectNumber = Functions.GetStringFromBytesChangedCharset(data, ObjectNumberOffset, ObjectNumberLength, Globals.CodePage);
            ObjectName = Functions.GetStringFromBytesChangedCharset(data, ObjectNameOffset, ObjectNameLength, Globals.CodePage);
            // Bits 0-6 of the one flags byte each set a flag; bit 7 is not read, and GetData
            // writes it as 0.
            TestTimeEnable = (data[FlagsOffset] & 1) != 0;
            TestTimeStartEnable = (data[FlagsOffset] & 2) != 0;
            ClearEvents = (data[FlagsOffset] & 4) != 0;
            UseCrowEnable = (data[FlagsOffset] & 8) != 0;
            SysLed = (data[FlagsOffset] & 16) != 0;
            SirenSquawk = (data[FlagsOffset] & 32) != 0;
            SummerTime = (data[FlagsOffset] & 64) != 0;
            TestTimeDays = data[TestTimeDaysOffset];
            TestTimeHours = data[TestTimeHoursOffset];
            // The hour and minute bytes are padded to two digits: 9 and 30 give "09:30".
            TestTimeStart = data[TestTimeStartOffset].ToString("00") + ":" + data[TestTimeStartOffset + 1].ToString("00");
            TimeSync = data[TimeSyncOffset];
            SmsChar = data[SmsCharOffset];
            SuspendEvent = data[SuspendEventOffset];
            // BitConverter uses the machine's byte order; on a little-endian machine the bytes
            // 0x2C, 0x01 give 300.
            SuspendEventPeriod = BitConverter.ToUInt16(data, SuspendEventPeriodOffset);
            RestoreEvent = BitConverter.ToUInt16(data, RestoreEventOffset);
            LowPowerVoltage = data[LowPowerVoltageOffset];
            CallTimes = data[CallTimesOffset];
            UseCrow = data[UseCrowOffset];
            EolType = data[EolTypeOffset];
            CommunicatingPath = data[CommunicatingPathOffset];
            CommunicatingPathType = data[CommunicatingPathTypeOffset];
            // AcFailure is read as two bytes, 7856-7857, although its neighbours are single bytes.
            AcFailure = BitConverter.ToUInt16(data, AcFailureOffset);
            ModemReset = data[ModemResetOffset];
            ModemResetHours = data[ModemResetHoursOffset];
            ModemResetTime = data[ModemResetTimeOffset].ToString("00") + ":" + data[ModemResetTimeOffset + 1].ToString("00");
            SirenTime = BitConverter.ToUInt16(data, SirenTimeOffset);
            EntryTime = BitConverter.ToUInt16(data, EntryTimeOffset);
            ExitTime = BitConverter.ToUInt16(data, ExitTimeOffset);
            ControlType = data[ControlTypeOffset];
            TimeSyncSp3 = data[TimeSyncSp3Offset];
            TimeZone = Functions.GetStringFromBytesChangedCharset(data, TimeZoneOffset, TimeZoneLength, Globals.CodePage);
            AcFailureRestore = data[AcFailureRestoreOffset];
            TamperMode = data[TamperModeOffset];
            // SIM fields are read at the record base plus the field offset; for example, the
            // second record's APN is at 7992 + 4 = 7996.
            Sim1Pin = Functions.GetStringFromBytesChangedCharset(data, Sim1Offset + PinAt, PinLength, Globals.CodePage);
            Sim1Apn = Functions.GetStringFromBytesChangedCharset(data, Sim1Offset + ApnAt, ApnLength, Globals.CodePage);
            Sim1User = Functions.GetStringFromBytesChangedCharset(data, Sim1Offset + UserAt, UserLength, Globals.CodePage);
            Sim1Password = Functions.GetStringFromBytesChangedCharset(data, Sim1Offset + PasswordAt, PasswordLength, Globals.CodePage);
            Sim1Iccid = Functions.GetStringFromBytesChangedCharset(data, Sim1Offset + IccidAt, IccidLength, Globals.CodePage);
            Sim2Pin = Functions.GetStringFromBytesChangedCharset(data, Sim2Offset + PinAt, PinLength, Globals.CodePage);
            Sim2Apn = Functions.GetStringFromBytesChangedCharset(data, Sim2Offset + ApnAt, ApnLength, Globals.CodePage);
            Sim2User = Functions.GetStringFromBytesChangedCharset(data, Sim2Offset + UserAt, UserLength, Globals.CodePage);
            Sim2Password = Functions.GetStringFromBytesChangedCharset(data, Sim2Offset + PasswordAt, PasswordLength, Globals.CodePage);
            // The second record's ICCID ends at 8107, the highest byte this method reads.
            Sim2Iccid = Functions.GetStringFromBytesChangedCharset(data, Sim2Offset + IccidAt, IccidLength, Globals.CodePage);
        }

        /// <summary>
        /// A time that is not "HH:mm" leaves its stored bytes unchanged; periods above the range
        /// of their field are written as its largest value.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            // The byte is cleared first because the loop only sets bits; without this step, an
            // area unchecked since the last read would keep its old bit.
            data[AreasInTestOffset] = 0;
            for (int i = 0; i < areaList.Count; i++)
            {
                if (areaList[i].IsChecked)
                    data[AreasInTestOffset] |= (byte)(1 << i);
            }
            // Writes the low 8 bits of Area with no range check.
            data[AreaOffset] = (byte)Area;
            // Array.Copy takes exactly ObjectNumberLength bytes from the helper's result, so that
            // result must be at least that long or Copy throws.
            Array.Copy(Functions.getBytesFromStringChangedCharset(ObjectNumber, ObjectNumberLength, Globals.CodePage), 0, data, ObjectNumberOffset, ObjectNumberLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(ObjectName, ObjectNameLength, Globals.CodePage), 0, data, ObjectNameOffset, ObjectNameLength);
            // The whole flags byte is rebuilt from the seven booleans, so bit 7 always ends up 0
            // and any earlier value of the byte is lost.
            data[FlagsOffset] = (byte)((TestTimeEnable ? 1 : 0) | (TestTimeStartEnable ? 2 : 0) | (ClearEvents ? 4 : 0) | (UseCrowEnable ? 8 : 0) | (SysLed ? 16 : 0) | (SirenSquawk ? 32 : 0) | (SummerTime ? 64 : 0));
            data[TestTimeDaysOffset] = (byte)TestTimeDays;
            data[TestTimeHoursOffset] = (byte)TestTimeHours;
            // Writes the hour to 7841 and the minute to 7842, or neither if TestTimeStart does not
            // parse.
            PutTime(data, TestTimeStartOffset, TestTimeStart);
            data[TimeSyncOffset] = (byte)TimeSync;
            data[SmsCharOffset] = (byte)SmsChar;
            data[SuspendEventOffset] = (byte)SuspendEvent;
            // The value is capped at 65535 before the cast, so 70000 is written as bytes FF FF.
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(SuspendEventPeriod, ushort.MaxValue)), 0, data, SuspendEventPeriodOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(RestoreEvent, ushort.MaxValue)), 0, data, RestoreEventOffset, 2);
            data[LowPowerVoltageOffset] = (byte)LowPowerVoltage;
            data[CallTimesOffset] = (byte)CallTimes;
            data[UseCrowOffset] = (byte)UseCrow;
            data[EolTypeOffset] = (byte)EolType;
            data[CommunicatingPathOffset] = (byte)CommunicatingPath;
            data[CommunicatingPathTypeOffset] = (byte)CommunicatingPathType;
            // There is no cap here, so the cast keeps the low 16 bits: 65536 becomes 0 and 70000
            // becomes 4464.
            Array.Copy(BitConverter.GetBytes((ushort)AcFailure), 0, data, AcFailureOffset, 2);
            data[ModemResetOffset] = (byte)ModemReset;
            data[ModemResetHoursOffset] = (byte)ModemResetHours;
            // ModemResetTime goes to 7860-7861 under the same parsing rule as TestTimeStart.
            PutTime(data, ModemResetTimeOffset, ModemResetTime);
            // SirenTime, EntryTime and ExitTime are cast the same way as AcFailure, with no cap.
            Array.Copy(BitConverter.GetBytes((ushort)SirenTime), 0, data, SirenTimeOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)EntryTime), 0, data, EntryTimeOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)ExitTime), 0, data, ExitTimeOffset, 2);
            data[ControlTypeOffset] = (byte)ControlType;
            data[TimeSyncSp3Offset] = (byte)TimeSyncSp3;
            Array.Copy(Functions.getBytesFromStringChangedCharset(TimeZone, TimeZoneLength, Globals.CodePage), 0, data, TimeZoneOffset, TimeZoneLength);
            data[AcFailureRestoreOffset] = (byte)AcFailureRestore;
            data[TamperModeOffset] = (byte)TamperMode;
            // Each SIM field is copied to the record base plus its field offset, with exactly the
            // field's length, so both records use the same layout.
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim1Pin, PinLength, Globals.CodePage), 0, data, Sim1Offset + PinAt, PinLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim1Apn, ApnLength, Globals.CodePage), 0, data, Sim1Offset + ApnAt, ApnLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim1User, UserLength, Globals.CodePage), 0, data, Sim1Offset + UserAt, UserLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim1Password, PasswordLength, Globals.CodePage), 0, data, Sim1Offset + PasswordAt, PasswordLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim1Iccid, IccidLength, Globals.CodePage), 0, data, Sim1Offset + IccidAt, IccidLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim2Pin, PinLength, Globals.CodePage), 0, data, Sim2Offset + PinAt, PinLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim2Apn, ApnLength, Globals.CodePage), 0, data, Sim2Offset + ApnAt, ApnLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim2User, UserLength, Globals.CodePage), 0, data, Sim2Offset + UserAt, UserLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim2Password, PasswordLength, Globals.CodePage), 0, data, Sim2Offset + PasswordAt, PasswordLength);
            Array.Copy(Functions.getBytesFromStringChangedCharset(Sim2Iccid, IccidLength, Globals.CodePage), 0, data, Sim2Offset + IccidAt, IccidLength);
            // Returns the same array it was given; bytes outside the fields written above are left
            // as they were.
            return data;
        }

        /// <summary>
        /// Writes the hour and minute only when the text splits into exactly two parts that each
        /// parse as a byte. "7:5" gives 7 and 5, and "25:61" is accepted as 25 and 61. "12:30:00",
        /// "1230" or null leave both bytes unchanged.
        /// </summary>
        private static void PutTime(byte[] data, int offset, string time)
        {
            // null is treated as an empty string, which splits into one part and so fails the
            // two-part test.
            string[] parts = (time ?? "").Split(':');
            byte hour, minute;
            if (parts.Length == 2 && byte.TryParse(parts[0], out hour) && byte.TryParse(parts[1], out minute))
            {
                data[offset] = hour;
                data[offset + 1] = minute;
            }
        }
    }
}
