using System.Collections.ObjectModel;

namespace SPConfig.CG17.Data
{
    public class G16FZonesData
    {
        public ObservableCollection<Cg17ZoneSettingsData.Zone> ZoneList { get; set; }
        public ObservableCollection<Cg17ListItem> TypeList { get; set; }

        public G16FZonesData()
        {
            TypeList = new ObservableCollection<Cg17ListItem>();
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
    }
}
