using System.Collections.Generic;
using System.ComponentModel;

namespace SPConfig.G16M.Data
{
    /// <summary>
    /// The RS modules attached to the module, one row a slave index (the panel has one, slave 0),
    /// and the module types a slave can be (the type code is written ahead of the slave's serial).
    /// </summary>
    public class G16mRsModulesListTabData
    {
        public class Slave : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private string serial = "";
            private int moduleTypeId;

            public string Serial
            {
                get { return serial; }
                set { serial = value; OnPropertyChanged("Serial"); }
            }

            public int ModuleTypeId
            {
                get { return moduleTypeId; }
                set { moduleTypeId = value; OnPropertyChanged("ModuleTypeId"); }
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

        public class ModuleType
        {
            public int Id { get; set; }
            public string Code { get; set; }
        }

        public List<Slave> SlaveList { get; set; } = new List<Slave> { new Slave() };

        public List<ModuleType> ModuleTypeList { get; set; } = new List<ModuleType> { new ModuleType { Id = 0, Code = "36" } };

        /// <summary>
        /// The id of the type with this code; a code not in the list is added, so it is written
        /// back as it was read.
        /// </summary>
        public int GetModuleTypeId(string code)
        {
            int id = ModuleTypeList.FindIndex(t => t.Code == code);
            if (id < 0)
            {
                id = ModuleTypeList.Count;
                ModuleTypeList.Add(new ModuleType { Id = id, Code = code });
            }
            return id;
        }
    }
}
