using System.Windows.Controls;
using SPConfig.SP231.Data;

namespace SPConfig.SP231.SP231UserControls
{
    /// <summary>
    /// The zones settings tab, as far as the partitions tab uses it: its zones.
    /// </summary>
    public class SP231ZonesSettingsTab : UserControl
    {
        SP231ZonesSettingsTabData zonesSettingsTabData = new SP231ZonesSettingsTabData();

        public SP231ZonesSettingsTabData GetSP231ZonesSettingsTabData
        {
            get { return zonesSettingsTabData; }
        }
    }
}
