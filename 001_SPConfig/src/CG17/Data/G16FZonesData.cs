/*
 * Keeps eight zones, each with a name and a type, and copies them to and from bytes 6430 to 6629
 * of the configuration image, just before the system options region. Zone rows reuse
 * Cg17ZoneSettingsData.Zone, and TypeList supplies the choices a type value indexes.
 */
using System;
using System.Collections.ObjectModel;

namespace SPConfig.CG17.Data
{
    public class G16FZonesData
    {
        /// <summary>
        /// One record a zone: its name, then its type.
        /// </summary>
        public const int ZoneOffset = 6430, ZoneLength = 25, NameLength = 24, TypeAt = 24;

        public ObservableCollection<Cg17ZoneSettingsData.Zone> ZoneList { get; set; }
        public ObservableCollection<Cg17ListItem> TypeList { get; set; }

        public G16FZonesData()
        {
            TypeList = new ObservableCollection<Cg17ListItem>();
            // Each type's value is its position in this array (NC 0, NO 1, EOL 2), and that value
            // is the byte stored at TypeAt.
            string[] types = { "NC", "NO", "EOL" };
            for (int i = 0; i < types.Length; i++)
            {
                TypeList.Add(new Cg17ListItem(i, types[i]));
            }

            ZoneList = new ObservableCollection<Cg17ZoneSettingsData.Zone>();
            for (int i = 0; i < 8; i++)
            {
                ZoneList.Add(new Cg17ZoneSettingsData.Zone(i));
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < ZoneList.Count; i++)
            {
                // The third zone, index 2, starts at 6430 + 2 * 25 = 6480 and has its type byte at
                // 6504.
                int index = ZoneOffset + i * ZoneLength;
                ZoneList[i].Name = Functions.GetStringFromBytesChangedCharset(data, index, NameLength, Globals.CodePage);
                ZoneList[i].Type = data[index + TypeAt];
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < ZoneList.Count; i++)
            {
                int index = ZoneOffset + i * ZoneLength;
                Array.Copy(Functions.getBytesFromStringChangedCharset(ZoneList[i].Name, NameLength, Globals.CodePage), 0, data, index, NameLength);
                data[index + TypeAt] = (byte)ZoneList[i].Type;
            }
            return data;
        }
    }
}
