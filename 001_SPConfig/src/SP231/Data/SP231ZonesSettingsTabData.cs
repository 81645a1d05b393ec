using System.Collections.Generic;

namespace SPConfig.SP231.Data
{
    public class SP231ZonesSettingsTabData
    {
        public List<Settings> SettingsList = new List<Settings>();

        /// <summary>
        /// PartsIndex is the zone's partition number, counted from 1.
        /// </summary>
        public class Settings
        {
            public int Zn { get; set; }
            public int PartsIndex { get; set; }
        }
    }
}
