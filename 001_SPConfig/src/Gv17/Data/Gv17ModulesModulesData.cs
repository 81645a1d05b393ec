/*
 * Holds the modules joined to the GV17 and the module type choices, and copies them to and from
 * the configuration image. The constructor creates eight RsModule rows with ids 1-8. SetData reads
 * each 72-byte slot starting at 3840 into its row. GetData writes the same fields back into the
 * caller's array in place and returns it. Slot i starts at 3840 + i * 72, so the eight slots end
 * just before 4416.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The modules joined to the GV17: type (0 none, 1-3 as ModuleTypeList), 16-hex-digit GUID,
    /// name and utilities name.
    /// </summary>
    public class Gv17ModulesModulesData
    {
        public List<RsModule> RsModulesList { get; private set; }
        public List<Gv17ListItem> ModuleTypeList { get; private set; }

        /// <summary>
        /// The modules in the configuration image, ModuleLength bytes each: type, then GUID (16),
        /// name (24) and utilities name (28) as text.
        /// </summary>
        public const int ModulesOffset = 3840;
        /// <summary>
        /// Slot layout: type at +0, GUID at +1 to +16, name at +17 to +40, utilities name at +41 to
        /// +68. Bytes +69 to +71 are neither read nor written. For example, module 3 (index 2)
        /// starts at 3984, and its name starts at 4001.
        /// </summary>
        public const int ModuleLength = 72;

        public Gv17ModulesModulesData()
        {
            ModuleTypeList = new List<Gv17ListItem>();
            for (int i = 0; i < 4; i++)
            {
                // Id 0 is shown as "-" for no module, and 1-3 as numbers. This class does no
                // translation, so these names stay as set here.
                ModuleTypeList.Add(new Gv17ListItem(i, i == 0 ? "-" : i.ToString()));
            }
            RsModulesList = new List<RsModule>();
            for (int i = 0; i < 8; i++)
            {
                RsModulesList.Add(new RsModule { Id = i + 1 });
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < RsModulesList.Count; i++)
            {
                int index = ModulesOffset + i * ModuleLength;
                // The type is taken as a raw byte, with no check against ModuleTypeList.
                RsModulesList[i].ModuleTypeId = data[index];
                RsModulesList[i].Guid = Functions.GetStringFromBytesChangedCharset(data, index + 1, 16, Globals.CodePage);
                RsModulesList[i].Name = Functions.GetStringFromBytesChangedCharset(data, index + 17, 24, Globals.CodePage);
                RsModulesList[i].UtilitiesName = Functions.GetStringFromBytesChangedCharset(data, index + 41, 28, Globals.CodePage);
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < RsModulesList.Count; i++)
            {
                int index = ModulesOffset + i * ModuleLength;
                // The cast keeps the low byte. Each text is converted at its field length and
                // exactly that many bytes are copied, so one field never runs into the next.
                data[index] = (byte)RsModulesList[i].ModuleTypeId;
                Array.Copy(Functions.getBytesFromStringChangedCharset(RsModulesList[i].Guid, 16, Globals.CodePage), 0, data, index + 1, 16);
                Array.Copy(Functions.getBytesFromStringChangedCharset(RsModulesList[i].Name, 24, Globals.CodePage), 0, data, index + 17, 24);
                Array.Copy(Functions.getBytesFromStringChangedCharset(RsModulesList[i].UtilitiesName, 28, Globals.CodePage), 0, data, index + 41, 28);
            }
            return data;
        }

        /// <summary>
        /// One slot's fields. Id comes from the constructor and is not stored in the image.
        /// </summary>
        public class RsModule : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            private int moduleTypeId;
            public int ModuleTypeId { get { return moduleTypeId; } set { moduleTypeId = value; OnPropertyChanged("ModuleTypeId"); } }
            private string guid = "";
            public string Guid { get { return guid; } set { guid = value; OnPropertyChanged("Guid"); } }
            private string name = "";
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            private string utilitiesName = "";
            public string UtilitiesName { get { return utilitiesName; } set { utilitiesName = value; OnPropertyChanged("UtilitiesName"); } }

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
}
