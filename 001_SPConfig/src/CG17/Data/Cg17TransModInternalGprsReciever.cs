/*
 * Maps the internal GPRS receiver settings to bytes 6378-6428 of the configuration image. The
 * constructor builds 8 area items and 64 zone items. SetData decodes the area byte, the eight zone
 * bytes, the flags, the two-byte values and the server text into the properties and list items,
 * with the setters raising PropertyChanged. GetData encodes them back into the caller's array in
 * place and returns it. AreaText and ZoneText are not touched by either method.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the internal GPRS receiver tab: the checked areas and zones and their texts, the
    /// periods and the server.
    /// </summary>
    public class Cg17TransModInternalGprsReciever : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Image layout: the checked areas (one bit an area), the checked zones (one bit a zone),
        /// the flags (movement, alarm in bits 0-1), then the periods (little-endian UInt16), the
        /// server choice, host and port, the stop time.
        /// </summary>
        public const int AreasOffset = 6378, ZonesOffset = 6379, FlagsOffset = 6387, Reporting1Offset = 6388, Reporting2Offset = 6390;
        /// <summary>
        /// ZonesOffset spans 6379-6386, eight bytes for 64 zones, which is why FlagsOffset is 6387.
        /// Server at 6396 is the only single byte after the flags. The host takes 6397-6424, and
        /// Stop ends the block at 6427-6428.
        /// </summary>
        public const int MovementOffset = 6392, AlarmTimeOffset = 6394, ServerOffset = 6396, ServerHostOffset = 6397, ServerHostLength = 28, ServerPortOffset = 6425, StopOffset = 6427;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// 8 areas and 64 zones, all unchecked.
        /// </summary>
        public Cg17TransModInternalGprsReciever()
        {
            // The eight areas fill the single area byte, and the 64 zones fill the eight zone
            // bytes.
            areaList = new ObservableCollection<ItemCombBoolGprsRec>();
            for (int i = 0; i < 8; i++)
            {
                areaList.Add(new ItemCombBoolGprsRec(i));
            }
            zoneList = new ObservableCollection<ItemCombBoolGprsRec>();
            for (int i = 0; i < 64; i++)
            {
                zoneList.Add(new ItemCombBoolGprsRec(i));
            }
            areaText = "";
            zoneText = "";
        }

        private int reporting1;
        public int Reporting1
        {
            get { return reporting1; }
            set { reporting1 = value; OnPropertyChanged("Reporting1"); }
        }

        private int reporting2;
        public int Reporting2
        {
            get { return reporting2; }
            set { reporting2 = value; OnPropertyChanged("Reporting2"); }
        }

        private bool movementEnable;
        public bool MovementEnable
        {
            get { return movementEnable; }
            set { movementEnable = value; OnPropertyChanged("MovementEnable"); }
        }

        private int movement;
        public int Movement
        {
            get { return movement; }
            set { movement = value; OnPropertyChanged("Movement"); }
        }

        private bool alarmEnable;
        public bool AlarmEnable
        {
            get { return alarmEnable; }
            set { alarmEnable = value; OnPropertyChanged("AlarmEnable"); }
        }

        private int alarmTime;
        public int AlarmTime
        {
            get { return alarmTime; }
            set { alarmTime = value; OnPropertyChanged("AlarmTime"); }
        }

        private int server;
        public int Server
        {
            get { return server; }
            set { server = value; OnPropertyChanged("Server"); }
        }

        private string serverHost = "";
        public string ServerHost
        {
            get { return serverHost; }
            set { serverHost = value; OnPropertyChanged("ServerHost"); }
        }

        private int serverPort;
        public int ServerPort
        {
            get { return serverPort; }
            set { serverPort = value; OnPropertyChanged("ServerPort"); }
        }

        private int stop;
        public int Stop
        {
            get { return stop; }
            set { stop = value; OnPropertyChanged("Stop"); }
        }

        public void SetData(byte[] data)
        {
            // Reads fixed offsets up to Stop, so data must reach byte 6428.
            for (int i = 0; i < areaList.Count; i++)
            {
                areaList[i].IsChecked = (data[AreasOffset] >> i & 1) != 0;
            }
            for (int i = 0; i < zoneList.Count; i++)
            {
                // Zone i lives in byte ZonesOffset + i / 8 at bit i % 8: zone 10 is bit 2 of byte
                // 6380, and zone 63 is bit 7 of byte 6386.
                zoneList[i].IsChecked = (data[ZonesOffset + i / 8] >> i % 8 & 1) != 0;
            }
            MovementEnable = (data[FlagsOffset] & 1) != 0;
            AlarmEnable = (data[FlagsOffset] & 2) != 0;
            // The two-byte values are read in the machine's byte order by BitConverter.
            Reporting1 = BitConverter.ToUInt16(data, Reporting1Offset);
            Reporting2 = BitConverter.ToUInt16(data, Reporting2Offset);
            Movement = BitConverter.ToUInt16(data, MovementOffset);
            AlarmTime = BitConverter.ToUInt16(data, AlarmTimeOffset);
            Server = data[ServerOffset];
            ServerHost = Functions.GetStringFromBytesChangedCharset(data, ServerHostOffset, ServerHostLength, Globals.CodePage);
            ServerPort = BitConverter.ToUInt16(data, ServerPortOffset);
            Stop = BitConverter.ToUInt16(data, StopOffset);
        }

        public byte[] GetData(byte[] data)
        {
            // The byte is cleared before bits are OR-ed in, so unchecked areas end up 0.
            data[AreasOffset] = 0;
            for (int i = 0; i < areaList.Count; i++)
            {
                if (areaList[i].IsChecked)
                    data[AreasOffset] |= (byte)(1 << i);
            }
            for (int i = 0; i < zoneList.Count; i++)
            {
                // Each zone byte is cleared when the loop reaches its first zone (i = 0, 8, ...,
                // 56) and then only gains bits, so stale bits from the image are dropped.
                if (i % 8 == 0)
                    data[ZonesOffset + i / 8] = 0;
                if (zoneList[i].IsChecked)
                    data[ZonesOffset + i / 8] |= (byte)(1 << i % 8);
            }
            // The flags byte is rebuilt whole, so bits 2-7 are written as 0.
            data[FlagsOffset] = (byte)((MovementEnable ? 1 : 0) | (AlarmEnable ? 2 : 0));
            // The value is capped at 65535 before the cast, so 100000 is written as 65535.
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(Reporting1, ushort.MaxValue)), 0, data, Reporting1Offset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(Reporting2, ushort.MaxValue)), 0, data, Reporting2Offset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(Movement, ushort.MaxValue)), 0, data, MovementOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(AlarmTime, ushort.MaxValue)), 0, data, AlarmTimeOffset, 2);
            data[ServerOffset] = (byte)Server;
            // Copies exactly 28 bytes from the helper's result into 6397-6424; a shorter result
            // makes Array.Copy throw.
            Array.Copy(Functions.getBytesFromStringChangedCharset(ServerHost, ServerHostLength, Globals.CodePage), 0, data, ServerHostOffset, ServerHostLength);
            // ServerPort is cast without a cap, so only its low 16 bits are kept: 65536 would be
            // written as 0.
            Array.Copy(BitConverter.GetBytes((ushort)ServerPort), 0, data, ServerPortOffset, 2);
            Array.Copy(BitConverter.GetBytes((ushort)Math.Min(Stop, ushort.MaxValue)), 0, data, StopOffset, 2);
            // Returns the same array it was given, changed only at the fields above.
            return data;
        }

        private ObservableCollection<ItemCombBoolGprsRec> areaList;
        public ObservableCollection<ItemCombBoolGprsRec> AreaList
        {
            get { return areaList; }
        }

        /// <summary>
        /// Zone items are kept in index order, and that order decides each zone's byte and bit in
        /// the image.
        /// </summary>
        private ObservableCollection<ItemCombBoolGprsRec> zoneList;
        public ObservableCollection<ItemCombBoolGprsRec> ZoneList
        {
            get { return zoneList; }
        }

        private string areaText;
        public string AreaText
        {
            get { return areaText; }
            set { areaText = value; OnPropertyChanged("AreaText"); }
        }

        private string zoneText;
        public string ZoneText
        {
            get { return zoneText; }
            set { zoneText = value; OnPropertyChanged("ZoneText"); }
        }
    }
}
